/*
 * Registers GlobalOrdersHandler as an ES3 component type that stores no fields. Writing emits
 * nothing and reading skips every key the save may hold, so the component is recognized without
 * any of its state being saved.
 */
using UnityEngine;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3Properties()]
	public class ES3UserType_GlobalOrdersHandler : ES3ComponentType
	{
		public static ES3Type Instance;

		public ES3UserType_GlobalOrdersHandler() : base(typeof(GlobalOrdersHandler))
		{
			Instance = this;
			priority = 1;
		}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (GlobalOrdersHandler)obj;
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (GlobalOrdersHandler)obj;
			foreach (string propertyName in reader.Properties)
			{
				switch (propertyName)
				{
					default:
						// With no cases, every key is skipped, which moves the reader past each
						// stored value.
						reader.Skip();
						break;
				}
			}
		}
	}

	public class ES3UserType_GlobalOrdersHandlerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_GlobalOrdersHandlerArray() : base(typeof(GlobalOrdersHandler[]), ES3UserType_GlobalOrdersHandler.Instance)
		{
			Instance = this;
		}
	}
}
