/*
 * Saves and loads Equipment objects with Easy Save 3: a sprite, two strings, an enum type and ten
 * integer stats. WriteObject writes them in the order of the properties attribute. ReadObject sets
 * each one back by name in whatever order they appear in the save, skipping names it does not
 * recognise. The one-argument ReadObject creates a new Equipment before filling it, and the array
 * type handles Equipment[] using this type's Instance.
 */
using System;
using UnityEngine;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute(new string[]{"texture", "title", "description", "equipmentType", "workBonus", "mineBonus", "grindBonus", "fightBonus", "woodBonus", "sawBonus", "meltBonus", "count", "level", "price"})]
	public class ES3UserType_Equipment : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_Equipment() : base(typeof(Equipment)){ Instance = this; priority = 1; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (Equipment)obj;
			
			// texture is written by reference, while the read side passes ES3Type_Sprite.Instance
			// to get it back as a Sprite.
			writer.WritePropertyByRef("texture", instance.texture);
			writer.WriteProperty("title", instance.title, ES3Type_string.Instance);
			writer.WriteProperty("description", instance.description, ES3Type_string.Instance);
			// equipmentType uses the general enum serializer; on read, the target type comes from
			// Equipment.EquipmentTypes in the Read call.
			writer.WriteProperty("equipmentType", instance.equipmentType, ES3Type_enum.Instance);
			// The seven bonus stats, then count, level and price, are all plain ints written with
			// ES3Type_int.
			writer.WriteProperty("workBonus", instance.workBonus, ES3Type_int.Instance);
			writer.WriteProperty("mineBonus", instance.mineBonus, ES3Type_int.Instance);
			writer.WriteProperty("grindBonus", instance.grindBonus, ES3Type_int.Instance);
			writer.WriteProperty("fightBonus", instance.fightBonus, ES3Type_int.Instance);
			writer.WriteProperty("woodBonus", instance.woodBonus, ES3Type_int.Instance);
			writer.WriteProperty("sawBonus", instance.sawBonus, ES3Type_int.Instance);
			writer.WriteProperty("meltBonus", instance.meltBonus, ES3Type_int.Instance);
			writer.WriteProperty("count", instance.count, ES3Type_int.Instance);
			writer.WriteProperty("level", instance.level, ES3Type_int.Instance);
			writer.WriteProperty("price", instance.price, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (Equipment)obj;
			// The switch matches by name, so a save made before a bonus field existed still loads:
			// the missing field keeps its current value, and names that no longer exist fall to
			// Skip.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "texture":
						instance.texture = reader.Read<Sprite>(ES3Type_Sprite.Instance);
						break;
					case "title":
						instance.title = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "description":
						instance.description = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "equipmentType":
						instance.equipmentType = reader.Read<Equipment.EquipmentTypes>(ES3Type_enum.Instance);
						break;
					case "workBonus":
						instance.workBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "mineBonus":
						instance.mineBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "grindBonus":
						instance.grindBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "fightBonus":
						instance.fightBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "woodBonus":
						instance.woodBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "sawBonus":
						instance.sawBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "meltBonus":
						instance.meltBonus = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "count":
						instance.count = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "level":
						instance.level = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "price":
						instance.price = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Used when no existing Equipment is supplied; the new object is filled in place by the
		// two-argument overload and returned.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new Equipment();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_EquipmentArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_Equipment.Instance is read here, so the Equipment type object must exist
		/// before this array type is constructed.
		/// </summary>
		public ES3UserType_EquipmentArray() : base(typeof(Equipment[]), ES3UserType_Equipment.Instance)
		{
			Instance = this;
		}
	}
}
