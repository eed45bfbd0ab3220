/*
 * Saves and restores a QuestEntity, a plain object rather than a component, with ES3. WriteObject
 * writes each member under its name. ReadObject either fills an object passed in or, in the
 * overload without one, creates a new QuestEntity and fills that. Reading matches entries by name,
 * skips unknown ones and leaves members that have no entry at their prior values.
 */
using UnityEngine;
using System;
using ES3Internal;

namespace ES3Types
{
	/// <summary>
	/// The last name is the hidden field behind an auto-implemented GUID property. Since that field
	/// cannot be named in source, it is written and read by this exact string.
	/// </summary>
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("ID", "days", "type", "maxTime", "time", "amount", "maxAmount", "title", "text", "initialText", "complete", "failed", "hasDescription", "description", "successDescription", "failDescription", "requirements", "successResult", "failResult", "finishDialogueAddress", "failureDialogueAddress", "questItems", "additional", "<GUID>k__BackingField")]
	public class ES3UserType_QuestEntity : ES3ObjectType
	{
		/// <summary>
		/// Read by ES3UserType_QuestEntityArray when it is constructed; null until this constructor
		/// has run.
		/// </summary>
		public static ES3Type Instance;

		public ES3UserType_QuestEntity() : base(typeof(QuestEntity))
		{ 
			Instance = this;
			priority = 1;
		}

		/// <summary>
		/// Writes numbers, bools and strings with explicit ES3 serializers, then writes the GUID
		/// backing field last by name.
		/// </summary>
		protected override void WriteObject(object obj, ES3Writer writer)
		{
			var instance = (QuestEntity)obj;
			
			writer.WriteProperty("ID", instance.ID, ES3Type_int.Instance);
			writer.WriteProperty("days", instance.days, ES3Type_int.Instance);
			// type is an enum written with the enum serializer and read back as QuestType, so the
			// two must agree.
			writer.WriteProperty("type", instance.type, ES3Type_enum.Instance);
			writer.WriteProperty("maxTime", instance.maxTime, ES3Type_float.Instance);
			writer.WriteProperty("time", instance.time, ES3Type_float.Instance);
			writer.WriteProperty("amount", instance.amount, ES3Type_int.Instance);
			writer.WriteProperty("maxAmount", instance.maxAmount, ES3Type_int.Instance);
			writer.WriteProperty("title", instance.title, ES3Type_string.Instance);
			writer.WriteProperty("text", instance.text, ES3Type_string.Instance);
			writer.WriteProperty("initialText", instance.initialText, ES3Type_string.Instance);
			writer.WriteProperty("complete", instance.complete, ES3Type_bool.Instance);
			writer.WriteProperty("failed", instance.failed, ES3Type_bool.Instance);
			// hasDescription is an int and uses the int serializer on both write and read.
			writer.WriteProperty("hasDescription", instance.hasDescription, ES3Type_int.Instance);
			writer.WriteProperty("description", instance.description, ES3Type_string.Instance);
			writer.WriteProperty("successDescription", instance.successDescription, ES3Type_string.Instance);
			writer.WriteProperty("failDescription", instance.failDescription, ES3Type_string.Instance);
			writer.WriteProperty("requirements", instance.requirements, ES3Type_string.Instance);
			writer.WriteProperty("successResult", instance.successResult, ES3Type_string.Instance);
			writer.WriteProperty("failResult", instance.failResult, ES3Type_string.Instance);
			writer.WriteProperty("finishDialogueAddress", instance.finishDialogueAddress, ES3Type_string.Instance);
			writer.WriteProperty("failureDialogueAddress", instance.failureDialogueAddress, ES3Type_string.Instance);
			writer.WriteProperty("questItems", instance.questItems, ES3Type_string.Instance);
			writer.WriteProperty("additional", instance.additional, ES3Type_int.Instance);
			// The string must match the backing field exactly, including the angle brackets and
			// the k__BackingField suffix; ReadObject uses the same string.
			writer.WritePrivateField("<GUID>k__BackingField", instance);
		}

		/// <summary>
		/// Fills an existing QuestEntity, with each saved name selecting one assignment, so entry
		/// order in the data does not matter. Example: data holding only ID and complete leaves
		/// days, time and all the strings at whatever obj already held.
		/// </summary>
		protected override void ReadObject<T>(ES3Reader reader, object obj)
		{
			var instance = (QuestEntity)obj;
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "ID":
					instance.ID = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "days":
					instance.days = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "type":
					instance.type = reader.Read<QuestType>(ES3Type_enum.Instance);
					break;
					case "maxTime":
					instance.maxTime = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "time":
					instance.time = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "amount":
					instance.amount = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "maxAmount":
					instance.maxAmount = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "title":
					instance.title = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "text":
					instance.text = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "initialText":
					instance.initialText = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "complete":
					instance.complete = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "failed":
					instance.failed = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "hasDescription":
					instance.hasDescription = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "description":
					instance.description = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "successDescription":
					instance.successDescription = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "failDescription":
					instance.failDescription = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "requirements":
					instance.requirements = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "successResult":
					instance.successResult = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "failResult":
					instance.failResult = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "finishDialogueAddress":
					instance.finishDialogueAddress = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "failureDialogueAddress":
					instance.failureDialogueAddress = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "questItems":
					instance.questItems = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "additional":
					instance.additional = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "<GUID>k__BackingField":
					// The GUID comes back as a SerializableGUID and is stored directly into the
					// backing field through SetPrivateField, whose returned object replaces
					// instance.
					instance = (QuestEntity)reader.SetPrivateField("<GUID>k__BackingField", reader.Read<SerializableGUID>(), instance);
					break;
					// Values under unmatched names are skipped, so the next name lines up with its
					// own value.
					default:
						reader.Skip();
						break;
				}
			}
		}

		/// <summary>
		/// Creates the object itself, which needs an accessible parameterless QuestEntity
		/// constructor, then delegates to the filling overload so both paths share the same
		/// per-name handling.
		/// </summary>
		protected override object ReadObject<T>(ES3Reader reader)
		{
			var instance = new QuestEntity();
			ReadObject<T>(reader, instance);
			return instance;
		}
	}


	public class ES3UserType_QuestEntityArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// The element serializer is taken from ES3UserType_QuestEntity.Instance at construction,
		/// so that type has to be constructed before this one.
		/// </summary>
		public ES3UserType_QuestEntityArray() : base(typeof(QuestEntity[]), ES3UserType_QuestEntity.Instance)
		{
			Instance = this;
		}
	}
}
