/*
 * Saves and restores an NPCScript component's state with Easy Save 3 (ES3). WriteComponent writes
 * one named entry per member: public members through their value with an explicit ES3 serializer,
 * and non-public ones by field name. ReadComponent walks the names found in the saved data and
 * sends each to the matching member, skipping names it has no case for. Reading matches by name,
 * not position, so entries may come in any order, and members with no entry keep their existing
 * values. The array companion takes the element serializer's static Instance when it is
 * constructed, so the element type has to be constructed first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using ES3Internal;

namespace ES3Types
{
	/// <summary>
	/// [Preserve] stops Unity's managed code stripping from removing this class, which the shown
	/// code never constructs directly. The attribute lists every member this type handles, so a new
	/// member needs its name here, a write call and a read case that all use the same string.
	/// </summary>
	[UnityEngine.Scripting.Preserve]
	[ES3PropertiesAttribute("arrived", "uiArrived", "emotions", "animShown", "emotionsInt", "type", "minGrind", "maxGrind", "emotionsTimer", "doorPos", "awayPos", "waitingTimer", "maxWaitingTimer", "speed", "mercenary", "factionSet", "state", "gender", "title", "faction", "items", "debtItem", "produceTime", "names", "smallNames", "woodenNames", "itemsFolder", "ironItems", "woodenItems", "ironPartItems", "woodenPartItems", "uniqueItems", "eventSmallTextures", "eventItemTextures", "eventIronParts", "eventWoodenParts", "eventWoodenItemTextures", "acceptskin", "declineskin", "orderMenus", "orderMenusBig", "orderMenusProfitable", "orderMenusBigProfitable", "emotionsTextures", "dialogueWindow", "dialogueText", "guessing", "isSave", "guessingDialoguePaths", "leaving", "dialogueHelper", "textDuration", "debtReturning", "debtTimer", "screenPos", "itemType", "serializationData")]
	public class ES3UserType_NPCScript : ES3ComponentType
	{
		/// <summary>
		/// Shared handle to the most recently constructed serializer of this type. The array type
		/// below passes it on as its element serializer, and it stays null until the constructor
		/// has run.
		/// </summary>
		public static ES3Type Instance;

		/// <summary>
		/// Passing typeof(NPCScript) to the ES3ComponentType base ties this serializer to that
		/// component type; the constructor then publishes itself through Instance.
		/// </summary>
		public ES3UserType_NPCScript() : base(typeof(NPCScript))
		{ 
			Instance = this;
			priority = 1;
		}

		/// <summary>
		/// Each entry is written under a string key that must equal a case label in ReadComponent.
		/// A key spelled differently on one side falls to reader.Skip on load, and that member
		/// keeps its value. WritePrivateField and WritePrivateFieldByRef look the member up on
		/// instance by name, so their strings must also match the field names declared in
		/// NPCScript.
		/// </summary>
		protected override void WriteComponent(object obj, ES3Writer writer)
		{
			var instance = (NPCScript)obj;
			
			writer.WriteProperty("arrived", instance.arrived, ES3Type_bool.Instance);
			// uiArrived is written by name from the object, not as a value taken through a member
			// access like arrived above.
			writer.WritePrivateField("uiArrived", instance);
			writer.WriteProperty("emotions", instance.emotions, ES3Type_bool.Instance);
			writer.WriteProperty("animShown", instance.animShown, ES3Type_bool.Instance);
			// Written with the enum serializer; ReadComponent reads it back as CustomerEmotions,
			// so the two types must agree.
			writer.WriteProperty("emotionsInt", instance.emotionsInt, ES3Type_enum.Instance);
			writer.WriteProperty("type", instance.type, ES3Type_int.Instance);
			writer.WriteProperty("minGrind", instance.minGrind, ES3Type_int.Instance);
			writer.WriteProperty("maxGrind", instance.maxGrind, ES3Type_int.Instance);
			writer.WritePrivateField("emotionsTimer", instance);
			writer.WriteProperty("doorPos", instance.doorPos, ES3Type_float.Instance);
			writer.WriteProperty("awayPos", instance.awayPos, ES3Type_float.Instance);
			writer.WriteProperty("waitingTimer", instance.waitingTimer, ES3Type_float.Instance);
			writer.WriteProperty("maxWaitingTimer", instance.maxWaitingTimer, ES3Type_float.Instance);
			writer.WriteProperty("speed", instance.speed, ES3Type_float.Instance);
			writer.WritePrivateField("mercenary", instance);
			writer.WritePrivateField("factionSet", instance);
			writer.WriteProperty("state", instance.state, ES3Type_enum.Instance);
			writer.WriteProperty("gender", instance.gender, ES3Type_enum.Instance);
			writer.WriteProperty("title", instance.title, ES3Type_enum.Instance);
			// For Faction and the collection types, ES3TypeMgr.GetOrCreateES3Type finds or builds
			// a serializer for the exact declared type. The matching read cases pass no serializer
			// and name only the type argument.
			writer.WriteProperty("faction", instance.faction, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(Faction), true));
			writer.WriteProperty("items", instance.items, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Item>), true));
			// debtItem uses ES3UserType_Item.Instance directly, so that serializer must already
			// have been constructed when this runs. Its read case below has the same requirement.
			writer.WriteProperty("debtItem", instance.debtItem, ES3UserType_Item.Instance);
			writer.WriteProperty("produceTime", instance.produceTime, ES3Type_float.Instance);
			writer.WriteProperty("names", instance.names, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<string>), true));
			writer.WriteProperty("smallNames", instance.smallNames, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<string>), true));
			writer.WriteProperty("woodenNames", instance.woodenNames, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<string>), true));
			writer.WriteProperty("itemsFolder", instance.itemsFolder, ES3Type_string.Instance);
			writer.WriteProperty("ironItems", instance.ironItems, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Item>), true));
			writer.WriteProperty("woodenItems", instance.woodenItems, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Item>), true));
			writer.WriteProperty("ironPartItems", instance.ironPartItems, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Item>), true));
			writer.WriteProperty("woodenPartItems", instance.woodenPartItems, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<Item>), true));
			writer.WriteProperty("uniqueItems", instance.uniqueItems, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.List<UniqueItem>), true));
			// Each of these five dictionaries maps a GlobalTitles key to a list of Texture2D. They
			// share one declared type, and therefore one serializer, which is looked up on each
			// call.
			writer.WriteProperty("eventSmallTextures", instance.eventSmallTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>), true));
			writer.WriteProperty("eventItemTextures", instance.eventItemTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>), true));
			writer.WriteProperty("eventIronParts", instance.eventIronParts, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>), true));
			writer.WriteProperty("eventWoodenParts", instance.eventWoodenParts, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>), true));
			writer.WriteProperty("eventWoodenItemTextures", instance.eventWoodenItemTextures, ES3Internal.ES3TypeMgr.GetOrCreateES3Type(typeof(System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>), true));
			// The two GUISkin members are stored as references to existing Unity objects rather
			// than by value. On load, Read<GUISkin>() brings back the referenced object.
			writer.WritePropertyByRef("acceptskin", instance.acceptskin);
			writer.WritePropertyByRef("declineskin", instance.declineskin);
			// On load, the four order-menu lists come back as List<Texture> and emotionsTextures
			// as List<Texture2D>, each stored through SetPrivateField.
			writer.WritePrivateField("orderMenus", instance);
			writer.WritePrivateField("orderMenusBig", instance);
			writer.WritePrivateField("orderMenusProfitable", instance);
			writer.WritePrivateField("orderMenusBigProfitable", instance);
			writer.WritePrivateField("emotionsTextures", instance);
			// dialogueWindow is the only non-public member written as a reference; ReadComponent
			// reads it back as a Texture2D.
			writer.WritePrivateFieldByRef("dialogueWindow", instance);
			writer.WritePrivateField("dialogueText", instance);
			writer.WriteProperty("guessing", instance.guessing, ES3Type_bool.Instance);
			writer.WriteProperty("isSave", instance.isSave, ES3Type_bool.Instance);
			writer.WritePrivateField("guessingDialoguePaths", instance);
			writer.WritePrivateField("leaving", instance);
			writer.WritePrivateField("dialogueHelper", instance);
			writer.WritePrivateField("textDuration", instance);
			writer.WriteProperty("debtReturning", instance.debtReturning, ES3Type_bool.Instance);
			writer.WritePrivateField("debtTimer", instance);
			writer.WritePrivateField("screenPos", instance);
			writer.WritePrivateField("itemType", instance);
			// serializationData holds a Sirenix SerializationData value. It is written last, like
			// any other non-public field, and read back with that same type.
			writer.WritePrivateField("serializationData", instance);
		}

		/// <summary>
		/// Fills the existing NPCScript passed as obj instead of creating one. Names arrive in the
		/// order they were stored, which for data from WriteComponent is its write order. Example:
		/// data holding arrived, an unknown name and then speed sets arrived, skips the unknown
		/// entry and sets speed; every member not named keeps its current value.
		/// </summary>
		protected override void ReadComponent<T>(ES3Reader reader, object obj)
		{
			var instance = (NPCScript)obj;
			// Every branch, the default one included, either reads or skips the value that follows
			// its name.
			foreach(string propertyName in reader.Properties)
			{
				switch(propertyName)
				{
					
					case "arrived":
					instance.arrived = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "uiArrived":
					// SetPrivateField assigns the named non-public field and returns the object.
					// The result is cast back and stored in instance, so later cases work on
					// whatever it returned.
					instance = (NPCScript)reader.SetPrivateField("uiArrived", reader.Read<System.Boolean>(), instance);
					break;
					case "emotions":
					instance.emotions = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "animShown":
					instance.animShown = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "emotionsInt":
					instance.emotionsInt = reader.Read<CustomerEmotions>(ES3Type_enum.Instance);
					break;
					case "type":
					instance.type = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "minGrind":
					instance.minGrind = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "maxGrind":
					instance.maxGrind = reader.Read<System.Int32>(ES3Type_int.Instance);
					break;
					case "emotionsTimer":
					instance = (NPCScript)reader.SetPrivateField("emotionsTimer", reader.Read<System.Single>(), instance);
					break;
					case "doorPos":
					instance.doorPos = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "awayPos":
					instance.awayPos = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "waitingTimer":
					instance.waitingTimer = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "maxWaitingTimer":
					instance.maxWaitingTimer = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "speed":
					instance.speed = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "mercenary":
					instance = (NPCScript)reader.SetPrivateField("mercenary", reader.Read<System.Boolean>(), instance);
					break;
					case "factionSet":
					instance = (NPCScript)reader.SetPrivateField("factionSet", reader.Read<System.Boolean>(), instance);
					break;
					case "state":
					instance.state = reader.Read<States>(ES3Type_enum.Instance);
					break;
					case "gender":
					// Gender is an enum nested inside NPCScript, read with the shared enum
					// serializer.
					instance.gender = reader.Read<NPCScript.Gender>(ES3Type_enum.Instance);
					break;
					case "title":
					instance.title = reader.Read<Titles>(ES3Type_enum.Instance);
					break;
					case "faction":
					// No serializer is passed here, so the type argument Faction alone decides how
					// the value is read.
					instance.faction = reader.Read<Faction>();
					break;
					case "items":
					// The list read here replaces the field's current list as a whole; it is not
					// merged into it.
					instance.items = reader.Read<System.Collections.Generic.List<Item>>();
					break;
					case "debtItem":
					instance.debtItem = reader.Read<Item>(ES3UserType_Item.Instance);
					break;
					case "produceTime":
					instance.produceTime = reader.Read<System.Single>(ES3Type_float.Instance);
					break;
					case "names":
					instance.names = reader.Read<System.Collections.Generic.List<System.String>>();
					break;
					case "smallNames":
					instance.smallNames = reader.Read<System.Collections.Generic.List<System.String>>();
					break;
					case "woodenNames":
					instance.woodenNames = reader.Read<System.Collections.Generic.List<System.String>>();
					break;
					case "itemsFolder":
					instance.itemsFolder = reader.Read<System.String>(ES3Type_string.Instance);
					break;
					case "ironItems":
					instance.ironItems = reader.Read<System.Collections.Generic.List<Item>>();
					break;
					case "woodenItems":
					instance.woodenItems = reader.Read<System.Collections.Generic.List<Item>>();
					break;
					case "ironPartItems":
					instance.ironPartItems = reader.Read<System.Collections.Generic.List<Item>>();
					break;
					case "woodenPartItems":
					instance.woodenPartItems = reader.Read<System.Collections.Generic.List<Item>>();
					break;
					case "uniqueItems":
					instance.uniqueItems = reader.Read<System.Collections.Generic.List<UniqueItem>>();
					break;
					case "eventSmallTextures":
					// The whole dictionary is replaced by the one read, keyed by GlobalTitles like
					// the four that follow.
					instance.eventSmallTextures = reader.Read<System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>>();
					break;
					case "eventItemTextures":
					instance.eventItemTextures = reader.Read<System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>>();
					break;
					case "eventIronParts":
					instance.eventIronParts = reader.Read<System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>>();
					break;
					case "eventWoodenParts":
					instance.eventWoodenParts = reader.Read<System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>>();
					break;
					case "eventWoodenItemTextures":
					instance.eventWoodenItemTextures = reader.Read<System.Collections.Generic.Dictionary<GlobalTitles, System.Collections.Generic.List<UnityEngine.Texture2D>>>();
					break;
					case "acceptskin":
					// Read<GUISkin>() resolves the reference that WritePropertyByRef stored and
					// assigns the resulting object.
					instance.acceptskin = reader.Read<UnityEngine.GUISkin>();
					break;
					case "declineskin":
					instance.declineskin = reader.Read<UnityEngine.GUISkin>();
					break;
					case "orderMenus":
					instance = (NPCScript)reader.SetPrivateField("orderMenus", reader.Read<System.Collections.Generic.List<UnityEngine.Texture>>(), instance);
					break;
					case "orderMenusBig":
					instance = (NPCScript)reader.SetPrivateField("orderMenusBig", reader.Read<System.Collections.Generic.List<UnityEngine.Texture>>(), instance);
					break;
					case "orderMenusProfitable":
					instance = (NPCScript)reader.SetPrivateField("orderMenusProfitable", reader.Read<System.Collections.Generic.List<UnityEngine.Texture>>(), instance);
					break;
					case "orderMenusBigProfitable":
					instance = (NPCScript)reader.SetPrivateField("orderMenusBigProfitable", reader.Read<System.Collections.Generic.List<UnityEngine.Texture>>(), instance);
					break;
					case "emotionsTextures":
					instance = (NPCScript)reader.SetPrivateField("emotionsTextures", reader.Read<System.Collections.Generic.List<UnityEngine.Texture2D>>(), instance);
					break;
					case "dialogueWindow":
					// Written with WritePrivateFieldByRef; here it is read as a Texture2D and
					// stored through SetPrivateField.
					instance = (NPCScript)reader.SetPrivateField("dialogueWindow", reader.Read<UnityEngine.Texture2D>(), instance);
					break;
					case "dialogueText":
					instance = (NPCScript)reader.SetPrivateField("dialogueText", reader.Read<System.String>(), instance);
					break;
					case "guessing":
					instance.guessing = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "isSave":
					instance.isSave = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "guessingDialoguePaths":
					// Read as a dictionary from FactionsEnum to lists of strings. The writer takes
					// the type from the field itself, so the two must describe the same declared
					// type.
					instance = (NPCScript)reader.SetPrivateField("guessingDialoguePaths", reader.Read<System.Collections.Generic.Dictionary<FactionsEnum, System.Collections.Generic.List<System.String>>>(), instance);
					break;
					case "leaving":
					instance = (NPCScript)reader.SetPrivateField("leaving", reader.Read<System.Boolean>(), instance);
					break;
					case "dialogueHelper":
					instance = (NPCScript)reader.SetPrivateField("dialogueHelper", reader.Read<System.Boolean>(), instance);
					break;
					case "textDuration":
					instance = (NPCScript)reader.SetPrivateField("textDuration", reader.Read<System.Single>(), instance);
					break;
					case "debtReturning":
					instance.debtReturning = reader.Read<System.Boolean>(ES3Type_bool.Instance);
					break;
					case "debtTimer":
					instance = (NPCScript)reader.SetPrivateField("debtTimer", reader.Read<System.Single>(), instance);
					break;
					case "screenPos":
					// screenPos comes back as a Vector3 and is stored into the non-public field.
					instance = (NPCScript)reader.SetPrivateField("screenPos", reader.Read<UnityEngine.Vector3>(), instance);
					break;
					case "itemType":
					// itemType is read with no serializer argument, typed only by ItemTypes.
					instance = (NPCScript)reader.SetPrivateField("itemType", reader.Read<ItemTypes>(), instance);
					break;
					case "serializationData":
					// Because the Sirenix type name appears here, the Sirenix serialization
					// assembly is needed for this file to compile.
					instance = (NPCScript)reader.SetPrivateField("serializationData", reader.Read<Sirenix.Serialization.SerializationData>(), instance);
					break;
					// Names with no case have their values skipped, so the reader moves past them
					// to the next name.
					default:
						reader.Skip();
						break;
				}
			}
		}
	}


	/// <summary>
	/// Serializer for NPCScript[] that hands each element to ES3UserType_NPCScript.
	/// </summary>
	public class ES3UserType_NPCScriptArray : ES3ArrayType
	{
		public static ES3Type Instance;

		/// <summary>
		/// ES3UserType_NPCScript.Instance is read at the moment this constructor runs; if that
		/// serializer has not been constructed yet, the base receives null as the element
		/// serializer.
		/// </summary>
		public ES3UserType_NPCScriptArray() : base(typeof(NPCScript[]), ES3UserType_NPCScript.Instance)
		{
			Instance = this;
		}
	}
}
