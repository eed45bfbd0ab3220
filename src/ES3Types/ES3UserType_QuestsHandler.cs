/*
 * Saves and restores the QuestsHandler component's lists of QuestEntity, BookEntity and Item,
 * along with a bool and four ints. Public members go through WriteProperty with an explicit
 * serializer, and non-public ones go by field name. ReadComponent dispatches on each saved name.
 * Most cases assign straight into a field, but sideQuests goes through SetSideQuests, so that
 * method runs during loading at the point where its entry appears.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
	/// <summary>
	/// A new member needs its name here, a write call and a read case, all using the same string.
	/// </summary>
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("quests", "allQuests", "sideQuests", "completeQuests", "currentQuests", "allBookQuests", "ironItems", "woodenItems", "mixedIronItems", "mixedWoodenItems", "questPanelOpened", "questIndex", "completeQuestIndex", "jeanScore", "arthurScore")]
	public class ES3UserType_QuestsHandler : ES3ComponentType
	{
		public static ES3Type Instance;

		public ES3UserType_QuestsHandler() : base(typeof(QuestsHandler))
		{ 
			Instance = this;
			priority = 1;
		}

		/// <summary>
		/// The order of entries here becomes the order ReadComponent sees. That matters for
		/// sideQuests: in data written by this method, quests and allQuests are already restored
		/// when SetSideQuests is called.
		/// </summary>
		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (QuestsHandler)obj;
			
			writer.WritePrivateField("quests", instance);
			writer.WritePrivateField("allQuests", instance);
			writer.WritePrivateField("sideQuests", instance);
			// The three BookEntity lists share one declared type, List<BookEntity>, and so one
			// serializer that ES3TypeMgr finds or builds.
			writer.WriteProperty("completeQuests", instance.completeQuests, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<BookEntity>), true));
			writer.WriteProperty("currentQuests", instance.currentQuests, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<BookEntity>), true));
			writer.WriteProperty("allBookQuests", instance.allBookQuests, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<BookEntity>), true));
			writer.WritePrivateField("ironItems", instance);
			writer.WritePrivateField("woodenItems", instance);
			writer.WritePrivateField("mixedIronItems", instance);
			writer.WritePrivateField("mixedWoodenItems", instance);
			writer.WritePrivateField("questPanelOpened", instance);
			writer.WriteProperty("questIndex", instance.questIndex, ES3Type_int.Instance);
			writer.WriteProperty("completeQuestIndex", instance.completeQuestIndex, ES3Type_int.Instance);
			writer.WritePrivateField("jeanScore", instance);
			writer.WritePrivateField("arthurScore", instance);
		}

		/// <summary>
		/// Fills the existing component; members whose names are missing from the data keep their
		/// values, and unknown names are skipped.
		/// </summary>
		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (QuestsHandler)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "quests":
					// SetPrivateField returns the object, which is cast back into instance so
					// later cases use it.
					instance = (QuestsHandler)reader.SetPrivateField("quests", reader.Read<System.Collections.Generic.List<QuestEntity>>(), instance);
					break;
					case "allQuests":
					instance = (QuestsHandler)reader.SetPrivateField("allQuests", reader.Read<System.Collections.Generic.List<QuestEntity>>(), instance);
					break;
					case "sideQuests":
					// Instead of a field assignment, the list read here is handed to
					// SetSideQuests. Whatever that method does happens mid-load, before
					// completeQuests and the later entries written above are applied.
					instance.SetSideQuests(reader.Read<System.Collections.Generic.List<QuestEntity>>());
					break;
					case "completeQuests":
					instance.completeQuests = reader.Read<System.Collections.Generic.List<BookEntity>>();
					break;
					case "currentQuests":
					instance.currentQuests = reader.Read<System.Collections.Generic.List<BookEntity>>();
					break;
					case "allBookQuests":
					instance.allBookQuests = reader.Read<System.Collections.Generic.List<BookEntity>>();
					break;
					case "ironItems":
					instance = (QuestsHandler)reader.SetPrivateField("ironItems", reader.Read<System.Collections.Generic.List<Item>>(), instance);
					break;
					case "woodenItems":
					instance = (QuestsHandler)reader.SetPrivateField("woodenItems", reader.Read<System.Collections.Generic.List<Item>>(), instance);
					break;
					case "mixedIronItems":
					instance = (QuestsHandler)reader.SetPrivateField("mixedIronItems", reader.Read<System.Collections.Generic.List<Item>>(), instance);
					break;
					case "mixedWoodenItems":
					instance = (QuestsHandler)reader.SetPrivateField("mixedWoodenItems", reader.Read<System.Collections.Generic.List<Item>>(), instance);
					break;
					case "questPanelOpened":
					instance = (QuestsHandler)reader.SetPrivateField("questPanelOpened", reader.Read<System.Boolean>(), instance);
					break;
					case "questIndex":
					// Both indexes are restored as plain ints, independent of the lists restored
					// above.
					instance.questIndex = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "completeQuestIndex":
					instance.completeQuestIndex = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "jeanScore":
					instance = (QuestsHandler)reader.SetPrivateField("jeanScore", reader.Read<System.Int32>(), instance);
					break;
					case "arthurScore":
					instance = (QuestsHandler)reader.SetPrivateField("arthurScore", reader.Read<System.Int32>(), instance);
					break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	public class ES3UserType_QuestsHandlerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Takes ES3UserType_QuestsHandler.Instance at construction, which is null if that type has
		/// not yet been constructed.
		/// </summary>
		public ES3UserType_QuestsHandlerArray() : base(typeof(QuestsHandler[]), ES3UserType_QuestsHandler.Instance)
		{
			Instance = this;
		}
	}
}
