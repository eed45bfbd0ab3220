/*
 * Saves and loads the DayNightHandler component with Easy Save 3. The public fields
 * buildingAllowed, currentModifier and Timer go through their typed serializers. The day counters,
 * scotDelay, eventHappened and the events list are private, so they are written and set by field
 * name. On load, each saved property name selects a case; private values are read as Int32,
 * Boolean or List<DailyEvent> and stored through SetPrivateField, whose returned object replaces
 * the local.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using ES3Types;

namespace ES3Types
{
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute(new string[]{"buildingAllowed", "days", "lastComplexDay", "lastQuestDay", "lastChangeDay", "lastModifierDay", "scotDelay", "currentModifier", "Timer", "eventHappened", "events"})]
	public class ES3UserType_DayNightHandler : ES3ComponentType
	{
		public static ES3Type Instance = null;

		public ES3UserType_DayNightHandler() : base(typeof(DayNightHandler)){ Instance = this; priority = 1; }

		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (DayNightHandler)obj;
			
			writer.WriteProperty("buildingAllowed", instance.buildingAllowed, ES3Type_bool.Instance);
			writer.WritePrivateField("days", instance);
			writer.WritePrivateField("lastComplexDay", instance);
			writer.WritePrivateField("lastQuestDay", instance);
			writer.WritePrivateField("lastChangeDay", instance);
			writer.WritePrivateField("lastModifierDay", instance);
			writer.WritePrivateField("scotDelay", instance);
			// currentModifier uses ES3UserType_GlobalModifier.Instance on both write and read, so
			// it relies on that type's static Instance having been set.
			writer.WriteProperty("currentModifier", instance.currentModifier, ES3UserType_GlobalModifier.Instance);
			writer.WriteProperty("Timer", instance.Timer, ES3Type_float.Instance);
			writer.WritePrivateField("eventHappened", instance);
			writer.WritePrivateField("events", instance);
		}

		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (DayNightHandler)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "buildingAllowed":
						instance.buildingAllowed = reader.Read<System.Boolean>(ES3Type_bool.Instance);
						break;
					case "days":
						// The generic argument here is the only place that states the private
						// field's type; if days changes type, this Read has to change with it.
						instance = (DayNightHandler)reader.SetPrivateField("days", reader.Read<System.Int32>(), instance);
						break;
					case "lastComplexDay":
						instance = (DayNightHandler)reader.SetPrivateField("lastComplexDay", reader.Read<System.Int32>(), instance);
						break;
					case "lastQuestDay":
						instance = (DayNightHandler)reader.SetPrivateField("lastQuestDay", reader.Read<System.Int32>(), instance);
						break;
					case "lastChangeDay":
						instance = (DayNightHandler)reader.SetPrivateField("lastChangeDay", reader.Read<System.Int32>(), instance);
						break;
					case "lastModifierDay":
						instance = (DayNightHandler)reader.SetPrivateField("lastModifierDay", reader.Read<System.Int32>(), instance);
						break;
					case "scotDelay":
						// scotDelay and eventHappened are private bools, read as Boolean, unlike
						// the Int32 day counters above.
						instance = (DayNightHandler)reader.SetPrivateField("scotDelay", reader.Read<System.Boolean>(), instance);
						break;
					case "currentModifier":
						instance.currentModifier = reader.Read<GlobalModifier>(ES3UserType_GlobalModifier.Instance);
						break;
					case "Timer":
						instance.Timer = reader.Read<System.Single>(ES3Type_float.Instance);
						break;
					case "eventHappened":
						instance = (DayNightHandler)reader.SetPrivateField("eventHappened", reader.Read<System.Boolean>(), instance);
						break;
					case "events":
						// events is read as a List<DailyEvent>, the element type that the
						// DailyEvent serializer in this namespace handles.
						instance = (DayNightHandler)reader.SetPrivateField("events", reader.Read<System.Collections.Generic.List<DailyEvent>>(), instance);
						break;
					default:
						reader.Skip();
						break;
				}
			}
		}
	}

	public class ES3UserType_DayNightHandlerArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// Reads ES3UserType_DayNightHandler.Instance, so the component type has to be constructed
		/// first or the element serializer is null.
		/// </summary>
		public ES3UserType_DayNightHandlerArray() : base(typeof(DayNightHandler[]), ES3UserType_DayNightHandler.Instance)
		{
			Instance = this;
		}
	}
}
