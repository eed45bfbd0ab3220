/*
 * Saves and loads the EventHandler component with Easy Save 3. Public lists of events, textures
 * and description strings are written through list types looked up for their element types. The
 * question texture is written by reference. smokes, currentEvents and serializationData are
 * private fields written by name. On load, allEvents goes through SetEvents, the private fields go
 * through SetPrivateField, and the rest are assigned directly.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute(new string[]{"allEvents", "smokes", "currentEvents", "mainTextures", "changesTextures", "changesDescriptions", "modifierTextures", "modifierDescriptions", "questionTexture", "serializationData"})]
	public class ES3UserType_EventHandler : ES3ComponentType
	{
		public static ES3Type Instance = null;

		public ES3UserType_EventHandler() : base(typeof(EventHandler)){ Instance = this; priority = 1; }

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (EventHandler)obj;
			
			writer.WriteProperty("allEvents", instance.allEvents, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<LocalEvent>), true));
			// smokes and currentEvents are private, so they are written by field name; renaming
			// either field in EventHandler stops it from round-tripping.
			writer.WritePrivateField("smokes", instance);
			writer.WritePrivateField("currentEvents", instance);
			// mainTextures, changesTextures and modifierTextures are all written as
			// List<Texture2D> and read back as the same list type.
			writer.WriteProperty("mainTextures", instance.mainTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Texture2D>), true));
			writer.WriteProperty("changesTextures", instance.changesTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Texture2D>), true));
			// The two description lists are List<String>, each paired by name with a texture list.
			writer.WriteProperty("changesDescriptions", instance.changesDescriptions, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<System.String>), true));
			writer.WriteProperty("modifierTextures", instance.modifierTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Texture2D>), true));
			writer.WriteProperty("modifierDescriptions", instance.modifierDescriptions, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<System.String>), true));
			writer.WritePropertyByRef("questionTexture", instance.questionTexture);
			writer.WritePrivateField("serializationData", instance);
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (EventHandler)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					case "allEvents":
						// Unlike the other public fields, allEvents is not assigned here but
						// passed to SetEvents, so what allEvents holds after a load depends on
						// that method.
						instance.SetEvents(reader.Read<System.Collections.Generic.List<LocalEvent>>());
						break;
					case "smokes":
						// The List<GameObject> read here has to fit the private smokes field's
						// type, since nothing else in this class states that type.
						instance = (EventHandler)reader.SetPrivateField("smokes", reader.Read<System.Collections.Generic.List<UnityEngine.GameObject>>(), instance);
						break;
					case "currentEvents":
						instance = (EventHandler)reader.SetPrivateField("currentEvents", reader.Read<System.Collections.Generic.List<LocalEvent>>(), instance);
						break;
					case "mainTextures":
						instance.mainTextures = reader.Read<System.Collections.Generic.List<Texture2D>>();
						break;
					case "changesTextures":
						instance.changesTextures = reader.Read<System.Collections.Generic.List<Texture2D>>();
						break;
					case "changesDescriptions":
						instance.changesDescriptions = reader.Read<System.Collections.Generic.List<System.String>>();
						break;
					case "modifierTextures":
						instance.modifierTextures = reader.Read<System.Collections.Generic.List<Texture2D>>();
						break;
					case "modifierDescriptions":
						instance.modifierDescriptions = reader.Read<System.Collections.Generic.List<System.String>>();
						break;
					case "questionTexture":
						// questionTexture was written by reference but is read with the Texture2D
						// serializer passed explicitly.
						instance.questionTexture = reader.Read<Texture2D>(ES3Type_Texture2D.Instance);
						break;
					case "serializationData":
						// SetPrivateField returns the updated object, which replaces the local so
						// later cases keep writing to it.
						instance = (EventHandler)reader.SetPrivateField("serializationData", reader.Read<Sirenix.Serialization.SerializationData>(), instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}

	public class ES3UserType_EventHandlerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Reads ES3UserType_EventHandler.Instance as the element serializer, so that type must be
		/// constructed first.
		/// </summary>
		public ES3UserType_EventHandlerArray() : base(typeof(EventHandler[]), ES3UserType_EventHandler.Instance)
		{
			Instance = this;
		}
	}
}
