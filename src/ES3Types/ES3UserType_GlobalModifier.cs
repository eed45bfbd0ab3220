/*
 * Saves and loads GlobalModifier objects with ES3 by naming each field explicitly. WriteObject
 * emits each value under a string key. ReadObject<T>(reader, obj) walks whatever keys the saved
 * data holds and uses a switch to send each one back to the same field. Because of this, the key
 * strings in the ES3Properties list, in the writer and in the switch must stay identical.
 * ReadObject<T>(reader) builds a fresh GlobalModifier and fills it through the same path.
 * ES3UserType_GlobalModifierArray reuses this type's static Instance to handle GlobalModifier[].
 */
using System.Collections.Generic;
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties("title", "description", "tag", "objects", "forbiddenSeasonIDs", "forbiddenFactions", "seasonHelper", "factionHelper", "hasUniqueItems", "firstTimeModifierChanged", "name", "phrasesPath", "buildingForbidden", "noBandits", "tradingForbidden", "tradingOnce", "designForbidden", "upgradeForbidden", "badOre", "longDelivery", "vegetables", "woodCoef", "ingotsCoef", "oreCoef", "foodCoef", "furnitureCoef", "orderPriceCoef", "debtRate", "doubleSpawnRate", "peasantSpawnRate", "soldierSpawnRate", "torturerSpawnRate", "hunterSpawnRate", "knightSpawnRate", "monkSpawnRate", "witchSpawnRate", "merchantSpawnRate")]
	public class ES3UserType_GlobalModifier : ES3ObjectType
	{
		/// <summary>
		/// Set by the constructor, so it stays null until this type is constructed; the array type
		/// below reads it during its own construction.
		/// </summary>
		public static ES3Type Instance;

		public ES3UserType_GlobalModifier() : base(typeof(GlobalModifier))
		{
			Instance = this;
			// Sets the base class's priority field to 1, the same value every non-array type in
			// these files uses.
			priority = 1;
		}

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			// The cast throws InvalidCastException if this type is handed anything that is not a
			// GlobalModifier.
			var instance = (GlobalModifier)obj;

			// The first nine fields go through WritePrivateField, which finds the field on the
			// instance by the given name string. Renaming one of those fields in GlobalModifier
			// without changing the string here and in the read switch stops it from
			// round-tripping.
			writer.WritePrivateField("title", instance);
			writer.WritePrivateField("description", instance);
			writer.WritePrivateField("tag", instance);
			writer.WritePrivateField("objects", instance);
			writer.WritePrivateField("forbiddenSeasonIDs", instance);
			writer.WritePrivateField("forbiddenFactions", instance);
			writer.WritePrivateField("seasonHelper", instance);
			writer.WritePrivateField("factionHelper", instance);
			writer.WritePrivateField("hasUniqueItems", instance);
			// From here on, values are read straight off the instance and written with an explicit
			// ES3 type, which fixes how each is stored; for example, longDelivery goes out as a
			// float while the flags beside it go out as ints.
			writer.WriteProperty("firstTimeModifierChanged", instance.firstTimeModifierChanged, ES3Type_bool.Instance);
			writer.WriteProperty("name", instance.name, ES3Type_string.Instance);
			writer.WriteProperty("phrasesPath", instance.phrasesPath, ES3Type_string.Instance);
			writer.WriteProperty("buildingForbidden", instance.buildingForbidden, ES3Type_int.Instance);
			writer.WriteProperty("noBandits", instance.noBandits, ES3Type_int.Instance);
			writer.WriteProperty("tradingForbidden", instance.tradingForbidden, ES3Type_int.Instance);
			writer.WriteProperty("tradingOnce", instance.tradingOnce, ES3Type_int.Instance);
			writer.WriteProperty("designForbidden", instance.designForbidden, ES3Type_int.Instance);
			writer.WriteProperty("upgradeForbidden", instance.upgradeForbidden, ES3Type_int.Instance);
			writer.WriteProperty("badOre", instance.badOre, ES3Type_int.Instance);
			writer.WriteProperty("longDelivery", instance.longDelivery, ES3Type_float.Instance);
			writer.WriteProperty("vegetables", instance.vegetables, ES3Type_int.Instance);
			writer.WriteProperty("woodCoef", instance.woodCoef, ES3Type_float.Instance);
			writer.WriteProperty("ingotsCoef", instance.ingotsCoef, ES3Type_float.Instance);
			writer.WriteProperty("oreCoef", instance.oreCoef, ES3Type_float.Instance);
			writer.WriteProperty("foodCoef", instance.foodCoef, ES3Type_float.Instance);
			writer.WriteProperty("furnitureCoef", instance.furnitureCoef, ES3Type_float.Instance);
			writer.WriteProperty("orderPriceCoef", instance.orderPriceCoef, ES3Type_float.Instance);
			writer.WriteProperty("debtRate", instance.debtRate, ES3Type_int.Instance);
			writer.WriteProperty("doubleSpawnRate", instance.doubleSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("peasantSpawnRate", instance.peasantSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("soldierSpawnRate", instance.soldierSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("torturerSpawnRate", instance.torturerSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("hunterSpawnRate", instance.hunterSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("knightSpawnRate", instance.knightSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("monkSpawnRate", instance.monkSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("witchSpawnRate", instance.witchSpawnRate, ES3Type_int.Instance);
			writer.WriteProperty("merchantSpawnRate", instance.merchantSpawnRate, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (GlobalModifier)obj;
			// Iterates keys in the order they appear in the saved data, not the order WriteObject
			// used. A key missing from the save leaves that field at whatever value the instance
			// already had.
			foreach (string propertyName in reader.Properties)
			{
				switch (propertyName)
				{
					case "title":
						// SetPrivateField returns the object it wrote to, and the cast result
						// replaces instance, so later cases keep working on that returned object.
						// Read<GlobalTitles>() gets no explicit ES3 type, so the reader resolves
						// one for GlobalTitles itself.
						instance = (GlobalModifier)reader.SetPrivateField("title", reader.Read<GlobalTitles>(), instance);
						break;
					case "description":
						instance = (GlobalModifier)reader.SetPrivateField("description", reader.Read<string>(), instance);
						break;
					case "tag":
						instance = (GlobalModifier)reader.SetPrivateField("tag", reader.Read<string>(), instance);
						break;
					case "objects":
						instance = (GlobalModifier)reader.SetPrivateField("objects", reader.Read<List<GameObject>>(), instance);
						break;
					case "forbiddenSeasonIDs":
						instance = (GlobalModifier)reader.SetPrivateField("forbiddenSeasonIDs", reader.Read<List<int>>(), instance);
						break;
					case "forbiddenFactions":
						instance = (GlobalModifier)reader.SetPrivateField("forbiddenFactions", reader.Read<List<string>>(), instance);
						break;
					case "seasonHelper":
						instance = (GlobalModifier)reader.SetPrivateField("seasonHelper", reader.Read<string>(), instance);
						break;
					case "factionHelper":
						instance = (GlobalModifier)reader.SetPrivateField("factionHelper", reader.Read<string>(), instance);
						break;
					case "hasUniqueItems":
						instance = (GlobalModifier)reader.SetPrivateField("hasUniqueItems", reader.Read<int>(), instance);
						break;
					case "firstTimeModifierChanged":
						// Public fields are assigned directly, each read with the same explicit
						// ES3 type its WriteProperty call used; the two must match for the value
						// to come back as written.
						instance.firstTimeModifierChanged = reader.Read<bool>(ES3Type_bool.Instance);
						break;
					case "name":
						instance.name = reader.Read<string>(ES3Type_string.Instance);
						break;
					case "phrasesPath":
						instance.phrasesPath = reader.Read<string>(ES3Type_string.Instance);
						break;
					case "buildingForbidden":
						instance.buildingForbidden = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "noBandits":
						instance.noBandits = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "tradingForbidden":
						instance.tradingForbidden = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "tradingOnce":
						instance.tradingOnce = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "designForbidden":
						instance.designForbidden = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "upgradeForbidden":
						instance.upgradeForbidden = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "badOre":
						instance.badOre = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "longDelivery":
						// longDelivery sits among int flags but is a float, so its read here and
						// its write in WriteObject must both keep ES3Type_float.
						instance.longDelivery = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "vegetables":
						instance.vegetables = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "woodCoef":
						instance.woodCoef = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "ingotsCoef":
						instance.ingotsCoef = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "oreCoef":
						instance.oreCoef = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "foodCoef":
						instance.foodCoef = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "furnitureCoef":
						instance.furnitureCoef = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "orderPriceCoef":
						instance.orderPriceCoef = reader.Read<float>(ES3Type_float.Instance);
						break;
					case "debtRate":
						instance.debtRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "doubleSpawnRate":
						instance.doubleSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "peasantSpawnRate":
						instance.peasantSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "soldierSpawnRate":
						instance.soldierSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "torturerSpawnRate":
						instance.torturerSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "hunterSpawnRate":
						instance.hunterSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "knightSpawnRate":
						instance.knightSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "monkSpawnRate":
						instance.monkSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "witchSpawnRate":
						instance.witchSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					case "merchantSpawnRate":
						instance.merchantSpawnRate = reader.Read<int>(ES3Type_int.Instance);
						break;
					default:
						// A key without a case, such as a field name the save holds but this
						// switch does not list, is skipped so the remaining keys still load.
						reader.Skip();
						break;
				}
			}
		}

		protected override object ReadObject<T>(ES3Reader reader)
		{
			// Creates the object with GlobalModifier's parameterless constructor, so any field
			// absent from the save keeps its initial value, then fills it through the overload
			// above.
			var instance = new GlobalModifier();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_GlobalModifierArray : ES3ArrayType
	{
		/// <summary>
		/// Null until the array type's constructor runs.
		/// </summary>
		public static ES3Type Instance;

		/// <summary>
		/// Passes ES3UserType_GlobalModifier.Instance as the element type, so that type must
		/// already be constructed; otherwise the array type receives null.
		/// </summary>
		public ES3UserType_GlobalModifierArray() : base(typeof(GlobalModifier[]), ES3UserType_GlobalModifier.Instance)
		{
			Instance = this;
		}
	}
}
