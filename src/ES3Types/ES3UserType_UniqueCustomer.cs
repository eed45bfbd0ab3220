/*
 * Saves and loads UniqueCustomer objects as eight named fields: a string name, three ints and four
 * bools. WriteObject emits each field under a fixed key, and ReadObject matches those same keys
 * back onto an instance, so a key changed on only one side stops that field from loading.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties(new string[]{"name", "modifierType", "spawned", "needsGrindstone", "needsShop", "needsWood", "minTime", "maxTime"})]
	public class ES3UserType_UniqueCustomer : ES3ObjectType
	{
		// Set by the constructor, and read by the array serializer for its elements, so it stays
		// null until this class has been constructed.
		public static ES3Type Instance = null;

		public ES3UserType_UniqueCustomer() : base(typeof(UniqueCustomer))
		{ 
			Instance = this;
			priority = 1;
		}

		
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (UniqueCustomer)obj;
			writer.WriteProperty("name", instance.name, ES3Type_string.Instance);
			writer.WriteProperty("modifierType", instance.modifierType, ES3Type_int.Instance);
			writer.WriteProperty("spawned", instance.spawned, ES3Type_bool.Instance);
			writer.WriteProperty("needsGrindstone", instance.needsGrindstone, ES3Type_bool.Instance);
			writer.WriteProperty("needsShop", instance.needsShop, ES3Type_bool.Instance);
			writer.WriteProperty("needsWood", instance.needsWood, ES3Type_bool.Instance);
			writer.WriteProperty("minTime", instance.minTime, ES3Type_int.Instance);
			writer.WriteProperty("maxTime", instance.maxTime, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (UniqueCustomer)obj;
			// Only properties present in the saved data are visited; a field with no saved entry
			// keeps the value the instance already had.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "name":
						instance.name = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "modifierType":
						instance.modifierType = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "spawned":
						instance.spawned = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "needsGrindstone":
						instance.needsGrindstone = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "needsShop":
						instance.needsShop = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "needsWood":
						instance.needsWood = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "minTime":
						instance.minTime = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "maxTime":
						instance.maxTime = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					// An unrecognised key has its value skipped so the reader moves on to the next
					// property instead of failing.
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Builds a fresh UniqueCustomer and fills it through the overload above, so keys missing
		// from the save leave the constructor's defaults.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new UniqueCustomer();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
}
