/*
 * Saves and restores a ModifiersUI component for ES3. The two Image fields are stored as
 * references to existing UI components, and the description as a string. Reading works on a
 * component that already exists and sets only the fields whose keys appear in the save.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties("timerUI", "modifierUI", "description")]
	public class ES3UserType_ModifiersUI : ES3ComponentType
	{
		public static ES3Type Instance;

		public ES3UserType_ModifiersUI() : base(typeof(ModifiersUI))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (ModifiersUI)obj;

			// Both Images are written by reference, so the save holds links to the components
			// rather than their contents.
			writer.WritePropertyByRef("timerUI", instance.timerUI);
			writer.WritePropertyByRef("modifierUI", instance.modifierUI);
			writer.WriteProperty("description", instance.description, ES3Type_string.Instance);
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (ModifiersUI)obj;
			foreach (string propertyName in reader.Properties)
			{
				switch (propertyName)
				{
					case "timerUI":
						// Reads the reference back with ES3Type_Image.Instance, the ES3 type for
						// UI Image.
						instance.timerUI = reader.Read<UnityEngine.UI.Image>(ES3Type_Image.Instance);
						break;
					case "modifierUI":
						instance.modifierUI = reader.Read<UnityEngine.UI.Image>(ES3Type_Image.Instance);
						break;
					case "description":
						instance.description = reader.Read<string>(ES3Type_string.Instance);
						break;
					default:
						// Keys not listed here are skipped so the other fields still load.
						reader.Skip();
						break;
				}
			}
		}
	}

	public class ES3UserType_ModifiersUIArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_ModifiersUIArray() : base(typeof(ModifiersUI[]), ES3UserType_ModifiersUI.Instance)
		{
			Instance = this;
		}
	}
}
