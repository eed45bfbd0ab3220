/*
 * Saves and loads GlobalOrder objects for ES3. It writes a mix of public fields and non-public
 * fields named by string, then reads them back through a key switch that must use the same names.
 * Enum-typed and list fields get their ES3 type from ES3TypeMgr at write time, while the reader
 * resolves them from the generic argument alone. ES3UserType_GlobalOrderArray covers GlobalOrder[]
 * by borrowing this type's Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties("title", "rewardType", "coins", "fameCount", "accepted", "faction", "days", "orderItems", "itemsDictionary", "factionName", "itemKey", "tentLevel")]
	public class ES3UserType_GlobalOrder : ES3ObjectType
	{
		public static ES3Type Instance;

		public ES3UserType_GlobalOrder() : base(typeof(GlobalOrder))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (GlobalOrder)obj;

			// GetOrCreateES3Type fetches the ES3 type for Titles, or builds one, so no prebuilt
			// type instance is needed for this game enum.
			writer.WriteProperty("title", instance.title, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Titles), true));
			writer.WriteProperty("rewardType", instance.rewardType, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(RewardType), true));
			writer.WritePrivateField("coins", instance);
			writer.WritePrivateField("fameCount", instance);
			writer.WriteProperty("accepted", instance.accepted, ES3Type_bool.Instance);
			writer.WriteProperty("faction", instance.faction, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Faction), true));
			writer.WriteProperty("days", instance.days, ES3Type_int.Instance);
			// Each element of this list is an Item, the type that ES3UserType_Item serializes.
			writer.WriteProperty("orderItems", instance.orderItems, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(List<Item>), true));
			// itemsDictionary is written by name as a private field; the read switch restores it
			// as a Dictionary<string, int>.
			writer.WritePrivateField("itemsDictionary", instance);
			writer.WritePrivateField("factionName", instance);
			writer.WritePrivateField("itemKey", instance);
			writer.WritePrivateField("tentLevel", instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (GlobalOrder)obj;
			foreach (string propertyName in reader.Properties)
			{
				switch (propertyName)
				{
					case "title":
						instance.title = reader.Read<Titles>();
						break;
					case "rewardType":
						instance.rewardType = reader.Read<RewardType>();
						break;
					case "coins":
						// The object returned by SetPrivateField replaces instance, so the
						// private-field cases and the direct assignments all act on that same
						// object.
						instance = (GlobalOrder)reader.SetPrivateField("coins", reader.Read<int>(), instance);
						break;
					case "fameCount":
						instance = (GlobalOrder)reader.SetPrivateField("fameCount", reader.Read<int>(), instance);
						break;
					case "accepted":
						instance.accepted = reader.Read<bool>(ES3Type_bool.Instance);
						break;
					case "faction":
						instance.faction = reader.Read<Faction>();
						break;
					case "days":
						instance.days = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "orderItems":
						instance.orderItems = reader.Read<List<Item>>();
						break;
					case "itemsDictionary":
						instance = (GlobalOrder)reader.SetPrivateField("itemsDictionary", reader.Read<Dictionary<string, int>>(), instance);
						break;
					case "factionName":
						instance = (GlobalOrder)reader.SetPrivateField("factionName", reader.Read<string>(), instance);
						break;
					case "itemKey":
						instance = (GlobalOrder)reader.SetPrivateField("itemKey", reader.Read<string>(), instance);
						break;
					case "tentLevel":
						instance = (GlobalOrder)reader.SetPrivateField("tentLevel", reader.Read<int>(), instance);
						break;
					default:
						// Unlisted keys are skipped so the rest of the order still loads.
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			// A fresh GlobalOrder from its parameterless constructor; fields not present in the
			// save keep their initial values.
			var instance = new GlobalOrder();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_GlobalOrderArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Depends on ES3UserType_GlobalOrder.Instance already being set; otherwise the element
		/// type passed in is null.
		/// </summary>
		public ES3UserType_GlobalOrderArray() : base(typeof(GlobalOrder[]), ES3UserType_GlobalOrder.Instance)
		{
			Instance = this;
		}
	}
}
