/*
 * Saves and loads DailyEvent objects with Easy Save 3. Its five fields, one string, one bool and
 * three ints, are written as named properties. ReadObject assigns each saved property back by name
 * and skips unknown ones. The one-argument overload builds a new DailyEvent and fills it the same
 * way, and the array type handles DailyEvent[] through this type's Instance.
 */
using System;
using UnityEngine;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute(new string[]{"title", "eventHappened", "dayToHappen", "timeToHappen", "ID"})]
	public class ES3UserType_DailyEvent : ES3ObjectType
	{
		public static ES3Type Instance = null;

		public ES3UserType_DailyEvent() : base(typeof(DailyEvent)){ Instance = this; priority = 1; }

		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (DailyEvent)obj;
			
			writer.WriteProperty("title", instance.title, ES3Type_string.Instance);
			writer.WriteProperty("eventHappened", instance.eventHappened, ES3Type_bool.Instance);
			writer.WriteProperty("dayToHappen", instance.dayToHappen, ES3Type_int.Instance);
			writer.WriteProperty("timeToHappen", instance.timeToHappen, ES3Type_int.Instance);
			writer.WriteProperty("ID", instance.ID, ES3Type_int.Instance);
		}

		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (DailyEvent)obj;
			// A save that lacks, say, ID leaves instance.ID at the value the DailyEvent held
			// before the read, because only names present in the save reach a case.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "title":
						instance.title = reader.Read<System.String>(ES3Type_string.Instance);
						break;
					case "eventHappened":
						instance.eventHappened = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "dayToHappen":
						instance.dayToHappen = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "timeToHappen":
						instance.timeToHappen = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					case "ID":
						instance.ID = reader.Read<System.Int32>(ES3Type_int.Instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}

		// Used when no existing DailyEvent is supplied; the new object is filled in place by the
		// two-argument overload and then returned.
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new DailyEvent();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}

	public class ES3UserType_DailyEventArray : ES3ArrayType
	{
		public static ES3Type Instance;

		public ES3UserType_DailyEventArray() : base(typeof(DailyEvent[]), ES3UserType_DailyEvent.Instance)
		{
			Instance = this;
		}
	}
}
