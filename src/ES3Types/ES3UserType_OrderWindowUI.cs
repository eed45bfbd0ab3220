/*
 * Registers OrderWindowUI with ES3 but stores none of its members: WriteComponent writes nothing,
 * and ReadComponent skips every entry it finds.
 */
using UnityEngine;
using ES3Internal;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute()]
	public class ES3UserType_OrderWindowUI : ES3ComponentType
	{
		public static ES3Type Instance;

		public ES3UserType_OrderWindowUI() : base(typeof(OrderWindowUI))
		{ 
			Instance = this;
			priority = 1;
		}

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (OrderWindowUI)obj;
			
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (OrderWindowUI)obj;
			foreach(string propertyName in reader.Properties)
			{
				// Skipping each value keeps the reader in step with the data even if saved entries
				// exist.
				reader.Skip();
			}
		}
	}


	public class ES3UserType_OrderWindowUIArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_OrderWindowUIArray() : base(typeof(OrderWindowUI[]), ES3UserType_OrderWindowUI.Instance)
		{
			Instance = this;
		}
	}
}
