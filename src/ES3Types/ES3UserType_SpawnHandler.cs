/*
 * Saves and restores a SpawnHandler component with ES3: two public bools, a non-public dictionary
 * from string to UniqueCustomer and a non-public float, each under its own name. Unknown names are
 * skipped on load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("onlyPeasants", "mixedSpawned", "doctorSpawn", "uniqueCustomers", "doctorTimer")]
	public class ES3UserType_SpawnHandler : ES3ComponentType
	{
		public static ES3Type Instance;

		public ES3UserType_SpawnHandler() : base(typeof(SpawnHandler))
		{ 
			Instance = this;
			priority = 1;
		}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (SpawnHandler)obj;
			
			writer.WriteProperty("onlyPeasants", instance.onlyPeasants, ES3Type_bool.Instance);
			// The write sequence covers four names. Any other name in the data, including others
			// listed in the attribute above, has no read case and goes to reader.Skip.
			writer.WriteProperty("doctorSpawn", instance.doctorSpawn, ES3Type_bool.Instance);
			writer.WritePrivateField("uniqueCustomers", instance);
			writer.WritePrivateField("doctorTimer", instance);
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (SpawnHandler)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "onlyPeasants":
					instance.onlyPeasants = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "doctorSpawn":
					instance.doctorSpawn = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "uniqueCustomers":
					// The whole dictionary is replaced by the one read and set through
					// SetPrivateField, whose returned object replaces instance.
					instance = (SpawnHandler)reader.SetPrivateField("uniqueCustomers", reader.Read<System.Collections.Generic.Dictionary<System.String, UniqueCustomer>>(), instance);
					break;
					case "doctorTimer":
					instance = (SpawnHandler)reader.SetPrivateField("doctorTimer", reader.Read<System.Single>(), instance);
					break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}
}
