/*
 * Saves and loads the ComplexOrdersHandler component with Easy Save 3. The two public order lists
 * are written as typed List<ComplexOrder> properties, and the private serializationData field is
 * written by name. ReadComponent matches each saved name to a field and skips any name it does not
 * know.
 */
using UnityEngine;
using System.Collections.Generic;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute(new string[]{"allOrders", "currentOrders", "serializationData"})]
	public class ES3UserType_ComplexOrdersHandler : ES3ComponentType
	{
		public static ES3Type Instance = null;

		public ES3UserType_ComplexOrdersHandler() : base(typeof(ComplexOrdersHandler)){ Instance = this; priority = 1; }

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (ComplexOrdersHandler)obj;
			
			writer.WriteProperty("allOrders", instance.allOrders, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<ComplexOrder>), true));
			writer.WriteProperty("currentOrders", instance.currentOrders, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<ComplexOrder>), true));
			// WritePrivateField finds the field by its name string, so renaming serializationData
			// in ComplexOrdersHandler stops it being saved or loaded.
			writer.WritePrivateField("serializationData", instance);
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (ComplexOrdersHandler)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "allOrders":
						instance.allOrders = reader.Read<System.Collections.Generic.List<ComplexOrder>>();
						break;
					case "currentOrders":
						instance.currentOrders = reader.Read<System.Collections.Generic.List<ComplexOrder>>();
						break;
					case "serializationData":
						// SetPrivateField returns the updated object, and that object replaces the
						// local so that any later cases in the loop write to it.
						instance = (ComplexOrdersHandler)reader.SetPrivateField("serializationData", reader.Read<Sirenix.Serialization.SerializationData>(), instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}

	public class ES3UserType_ComplexOrdersHandlerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_ComplexOrdersHandler.Instance must already be set when this runs, because it
		/// is read here as the element serializer.
		/// </summary>
		public ES3UserType_ComplexOrdersHandlerArray() : base(typeof(ComplexOrdersHandler[]), ES3UserType_ComplexOrdersHandler.Instance)
		{
			Instance = this;
		}
	}
}
