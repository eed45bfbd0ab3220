/*
 * Saves and loads Item objects for ES3, field by field under string keys. WriteObject stores
 * primitives with explicit ES3 types, enums and QuestEntity with types fetched from ES3TypeMgr,
 * the private inDebt by name, and owner as a reference. ReadObject<T>(reader, obj) walks the saved
 * keys and sets each matching field, and ReadObject<T>(reader) does the same on a new Item.
 * ES3UserType_ItemArray handles Item[] using this type's static Instance.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties("amount", "finished", "modifierType", "priority", "name", "boughtItem", "description", "increased", "inDebt", "minCost", "maxCost", "minTrade", "maxTrade", "cost", "oldCost", "minValue", "maxValue", "value", "statsWood", "type", "costType", "time", "owner", "quest", "textureID", "parentTextureID")]
	public class ES3UserType_Item : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_Item() : base(typeof(Item))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (Item)obj;

			writer.WriteProperty("amount", instance.amount, ES3Type_int.Instance);
			writer.WriteProperty("finished", instance.finished, ES3Type_bool.Instance);
			writer.WriteProperty("modifierType", instance.modifierType, ES3Type_int.Instance);
			writer.WriteProperty("priority", instance.priority, ES3Type_int.Instance);
			writer.WriteProperty("name", instance.name, ES3Type_string.Instance);
			writer.WriteProperty("boughtItem", instance.boughtItem, ES3Type_string.Instance);
			writer.WriteProperty("description", instance.description, ES3Type_string.Instance);
			writer.WriteProperty("increased", instance.increased, ES3Type_bool.Instance);
			// inDebt is the only field written by name as a private field; its read case restores
			// it through SetPrivateField as a bool.
			writer.WritePrivateField("inDebt", instance);
			writer.WriteProperty("minCost", instance.minCost, ES3Type_int.Instance);
			writer.WriteProperty("maxCost", instance.maxCost, ES3Type_int.Instance);
			writer.WriteProperty("minTrade", instance.minTrade, ES3Type_int.Instance);
			writer.WriteProperty("maxTrade", instance.maxTrade, ES3Type_int.Instance);
			writer.WriteProperty("cost", instance.cost, ES3Type_int.Instance);
			writer.WriteProperty("oldCost", instance.oldCost, ES3Type_int.Instance);
			writer.WriteProperty("minValue", instance.minValue, ES3Type_int.Instance);
			writer.WriteProperty("maxValue", instance.maxValue, ES3Type_int.Instance);
			writer.WriteProperty("value", instance.value, ES3Type_int.Instance);
			writer.WriteProperty("statsWood", instance.statsWood, ES3Type_int.Instance);
			// Enum fields get their ES3 type from ES3TypeMgr, which returns the type for ItemTypes
			// or creates it.
			writer.WriteProperty("type", instance.type, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(ItemTypes), true));
			writer.WriteProperty("costType", instance.costType, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(CostTypes), true));
			writer.WriteProperty("time", instance.time, ES3Type_float.Instance);
			// owner is written by reference, not as a copy of the NPCScript's own fields.
			writer.WritePropertyByRef("owner", instance.owner);
			// Unlike owner, quest is written in full through the QuestEntity type from ES3TypeMgr.
			writer.WriteProperty("quest", instance.quest, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(QuestEntity), true));
			writer.WriteProperty("textureID", instance.textureID, ES3Type_int.Instance);
			writer.WriteProperty("parentTextureID", instance.parentTextureID, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Item)obj;
			// Keys arrive in saved order; any field whose key is absent keeps its current value on
			// the instance.
			foreach (string propertyName in reader.Properties)
			{
				switch (propertyName)
				{
					case "amount":
						instance.amount = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "finished":
						instance.finished = reader.Read<bool>(ES3Type_bool.Instance);
						break;
					case "modifierType":
						instance.modifierType = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "priority":
						instance.priority = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "name":
						instance.name = reader.Read<string>(ES3Type_string.Instance);
						break;
					case "boughtItem":
						instance.boughtItem = reader.Read<string>(ES3Type_string.Instance);
						break;
					case "description":
						instance.description = reader.Read<string>(ES3Type_string.Instance);
						break;
					case "increased":
						instance.increased = reader.Read<bool>(ES3Type_bool.Instance);
						break;
					case "inDebt":
						// SetPrivateField hands back the object it set; assigning that to instance
						// keeps the later cases working on it.
						instance = (Item)reader.SetPrivateField("inDebt", reader.Read<bool>(), instance);
						break;
					case "minCost":
						instance.minCost = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "maxCost":
						instance.maxCost = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "minTrade":
						instance.minTrade = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "maxTrade":
						instance.maxTrade = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "cost":
						instance.cost = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "oldCost":
						instance.oldCost = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "minValue":
						instance.minValue = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "maxValue":
						instance.maxValue = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "value":
						instance.value = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "statsWood":
						instance.statsWood = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "type":
						instance.type = reader.Read<ItemTypes>();
						break;
					case "costType":
						instance.costType = reader.Read<CostTypes>();
						break;
					case "time":
						instance.time = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "owner":
						// Read with ES3UserType_NPCScript.Instance to pair with the by-reference
						// write of owner.
						instance.owner = reader.Read<NPCScript>(ES3UserType_NPCScript.Instance);
						break;
					case "quest":
						instance.quest = reader.Read<QuestEntity>();
						break;
					case "textureID":
						instance.textureID = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "parentTextureID":
						instance.parentTextureID = reader.Read<int>(ES3Type_int.Instance);
						break;
					default:
						// Keys with no case are skipped so an unknown entry does not stop the rest
						// of the item from loading.
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			// New Item from the parameterless constructor, then filled by the overload above; keys
			// missing from the save leave initial values.
			var instance = new Item();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_ItemArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Needs ES3UserType_Item.Instance to be set first, or the element type passed in is null.
		/// </summary>
		public ES3UserType_ItemArray() : base(typeof(Item[]), ES3UserType_Item.Instance)
		{
			Instance = this;
		}
	}
}
