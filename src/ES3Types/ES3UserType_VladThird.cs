/*
 * Saves and loads VladThird objects as twelve named fields. The SpriteRenderer, Material and event
 * Texture2D are written by reference. The ints, bools and enum use fixed serializers, while the
 * Decision and collection fields use serializers that ES3TypeMgr looks up or creates for their
 * types. ReadObject maps each saved key back to its field, so WriteObject and ReadObject must use
 * the same key strings.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties(new string[]{"dentist", "normalMat", "textureID", "textureIDs", "replayable", "currentDecision", "allDecisions", "nextDecisions", "eventState", "eventTexture", "factionEventTextures", "textures"})]
	public class ES3UserType_VladThird : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_VladThird() : base(typeof(VladThird))
		{ 
			Instance = this;
			priority = 1;
		}

		
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (VladThird)obj;
			// These three Unity objects go through WritePropertyByRef, and the read side gets them
			// back with the matching SpriteRenderer, Material and Texture2D serializers.
			writer.WritePropertyByRef("dentist", instance.dentist);
			writer.WritePropertyByRef("normalMat", instance.normalMat);
			writer.WriteProperty("textureID", instance.textureID, ES3Type_int.Instance);
			// Serializers for generic and custom types are fetched from ES3TypeMgr on each write,
			// and one is created if none is registered yet.
			writer.WriteProperty("textureIDs", instance.textureIDs, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<System.Int32>)));
			writer.WriteProperty("replayable", instance.replayable, ES3Type_bool.Instance);
			writer.WriteProperty("currentDecision", instance.currentDecision, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Decision)));
			writer.WriteProperty("allDecisions", instance.allDecisions, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Decision>)));
			writer.WriteProperty("nextDecisions", instance.nextDecisions, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Decision>)));
			// Written through the shared enum serializer and read back as EventStates.
			writer.WriteProperty("eventState", instance.eventState, ES3Type_enum.Instance);
			writer.WritePropertyByRef("eventTexture", instance.eventTexture);
			writer.WriteProperty("factionEventTextures", instance.factionEventTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.Dictionary<FactionsEnum, UnityEngine.Texture2D>)));
			writer.WriteProperty("textures", instance.textures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<UnityEngine.Texture2D>)));
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (VladThird)obj;
			// Keys absent from the save leave their field unchanged, so a field with no saved
			// entry keeps its current value.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "dentist":
						instance.dentist = reader.Read<UnityEngine.SpriteRenderer>(ES3Type_SpriteRenderer.Instance);
						break;
					case "normalMat":
						instance.normalMat = reader.Read<UnityEngine.Material>(ES3Type_Material.Instance);
						break;
					case "textureID":
						instance.textureID = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "textureIDs":
						// Collection and Decision reads pass no serializer, so the reader resolves
						// one for the requested type, matching the lookup used on write.
						instance.textureIDs = reader.Read<System.Collections.Generic.List<System.Int32>>();
						break;
					case "replayable":
						instance.replayable = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "currentDecision":
						instance.currentDecision = reader.Read<Decision>();
						break;
					case "allDecisions":
						instance.allDecisions = reader.Read<System.Collections.Generic.List<Decision>>();
						break;
					case "nextDecisions":
						instance.nextDecisions = reader.Read<System.Collections.Generic.List<Decision>>();
						break;
					case "eventState":
						instance.eventState = reader.Read<EventStates>(ES3Type_enum.Instance);
						break;
					case "eventTexture":
						instance.eventTexture = reader.Read<UnityEngine.Texture2D>(ES3Type_Texture2D.Instance);
						break;
					case "factionEventTextures":
						instance.factionEventTextures = reader.Read<System.Collections.Generic.Dictionary<FactionsEnum, UnityEngine.Texture2D>>();
						break;
					case "textures":
						instance.textures = reader.Read<System.Collections.Generic.List<UnityEngine.Texture2D>>();
						break;
					// Unknown keys are skipped so reading continues with the next property.
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Creates a new VladThird and fills it through the overload above; fields with no saved
		// key keep their constructor values.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new VladThird();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}
}
