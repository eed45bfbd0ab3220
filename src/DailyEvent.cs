/*
 * Represents a scheduled event identified by an ID, with a day and time to happen. EventStart
 * turns that ID into a game action: spawning a visitor or headman, loading a dialogue, starting an
 * EventHandler event, or changing a day modifier. Some IDs branch on dialogues already shown or on
 * a random roll. Two IDs route through a private StartEvent, which hands the event back to
 * DayNightHandler for reset when its target cannot start but can be reset. The object registers
 * under a GUID with SaloGUIDManager and is saved and loaded through SaloHelper's default routines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DailyEvent : ISaloObject
{
    /// <summary>
    /// Used by EventStart only for ID 900, as the argument to SpawnUniqueCustomer.
    /// </summary>
    public string title;

    /// <summary>
    /// EventStart reads and sets this only for ID 902, where it lets that event start once.
    /// </summary>
    public bool eventHappened;
    /// <summary>
    /// Not read inside this class. EventStart does not check day or time, so callers decide when to
    /// run it.
    /// </summary>
    public int dayToHappen;
    public int timeToHappen;
    /// <summary>
    /// Selects the branch in EventStart.
    /// </summary>
    public int ID;

    public string ClassSaveName => "DailyEvent";
    public SerializableGUID GUID { get; private set; }

    public DailyEvent()
    {
    }

    /// <summary>
    /// Unlike the parameterless constructor, this one creates and registers a GUID straight away.
    /// </summary>
    public DailyEvent(bool _eventHappened, int _dayToHappen, int _timeToHappen, int _ID, string _title = "")
    {
        this.eventHappened = _eventHappened;
        this.dayToHappen = _dayToHappen;
        this.timeToHappen = _timeToHappen;
        this.ID = _ID;
        this.title = _title;
		GUID = SerializableGUID.NewGuid();
		SaloGUIDManager.Register(GUID, this);
	}

    /// <summary>
    /// Runs the action for this ID on every call. Nothing here marks the event as done, apart from
    /// ID 902.
    /// </summary>
    public void EventStart()
    {
        // Cases are not in numeric order. The four-digit IDs 1341 and 1450 sit next to 134 and 145
        // but are separate cases.
        switch (ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnMerchant();
                break;

            case 1:
                // Starts event 4 directly, without the possibility check that the private
                // StartEvent does.
                SerializedSingleton<EventHandler>.Instance.StartEvent(4);
                break;

            case 2:
                // The three smith checks are independent, so owning several of these smiths loads
                // several dialogues in turn.
                if (Singleton<GameHandler>.Instance.HasSmith("Therys"))
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FirstDialogueTherys", true);
                }
                if (Singleton<GameHandler>.Instance.HasSmith("Monty"))
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FirstDialogueMonty", true);
                }
                if (Singleton<GameHandler>.Instance.HasSmith("Stone"))
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FirstDialogueStone", true);
                }
                break;

            case 3:
                SerializedSingleton<SpawnHandler>.Instance.SpawnMidget();
                break;

            case 4:

                // Find returns null when no smith has that name, so this case expects that smith
                // to be in the list.
                Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "Arthur").AddModifier(ModifiersType.ILL);

                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/TenthDialogue", true);
                break;

            case 5:
                // Most headman spawns pass one of two fixed argument pairs, (31, 16) or (-24,
                // -8.5). Calls with only the headman ID leave the rest to SpawnHandler.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(1, 31, 16);
                break;

            case 7:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(10, -24, -8.5f);
                break;

            case 8:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(9, -24, -8.5f);
                break;

            case 101:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(101, -24, -8.5f);
                break;

            case 102:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(102, -24, -8.5f);
                break;

            case 103:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(110, -24, -8.5f);
                break;

            case 104:
                {
                    // The int overload of Range(1, 101) excludes the upper bound, giving 1–100. So
                    // chance <= 55 is a 55% roll for the dialogue and 45% for the spawn.
                    int chance = UnityEngine.Random.Range(1, 101);
                    if (chance <= 55)
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/NothingFourth", true);
                    }
                    else
                    {
                        // This branch passes only the headman ID.
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(106);
                    }
                }
                break;

            case 106:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(107);
                break;

            case 107:
                // The modifier is turned off before the headman spawns; both happen on every call.
                SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.QUIETPLACE, false);
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(108);
                break;

            case 108:

                // Goes through the private StartEvent, which checks the target event first, unlike
                // the direct EventHandler calls in most other cases.
                StartEvent(1);

                break;

            case 109:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(112, 31, 16);
                break;

            case 110:
                {
                    // Three outcomes from one roll: 1–60 spawns 115 (60%), 61–85 spawns 119 (25%),
                    // and 86–100 spawns 120 (15%).
                    int chance = UnityEngine.Random.Range(1, 101);
                    if (chance <= 60)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(115, 31, 16);
                    }
                    else if (chance <= 85)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(119, 31, 16);
                    }
                    else
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(120, 31, 16);
                    }
                }
                break;

            case 111:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/FrenchSecond", true);
                break;

            case 112:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(114, 31, 16);
                break;

            case 113:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(117, 31, 16);
                break;

            case 114:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(118, 31, 16);
                break;

            case 115:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(116, 31, 16);
                break;

            case 116:
                {
                    // 1–75 spawns 115 and 76–100 spawns 119.
                    int chance = UnityEngine.Random.Range(1, 101);
                    if (chance <= 75)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(115, 31, 16);
                    }
                    else
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(119, 31, 16);
                    }
                }
                break;

            case 117:
                // Same checked path as ID 108, with event 2.
                StartEvent(2);
                break;

            case 118:
                {
                    int chance = UnityEngine.Random.Range(1, 101);
                    // 1–70 loads the first dialogue, and 71–100 loads the second.
                    if (chance <= 70)
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood3/NothingSecond", true);
                    }
                    else
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood3/MadFirst", true);
                    }
                }
                break;

            case 119:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood3/WitchesSecond", true);
                break;

            case 120:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(25, -24, -8.5f);
                break;
            case 121:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(134, 31, 16);
                break;

            case 122:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(135, -24, -8.5f);
                break;
            case 123:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(136, -24, -8.5f);
                break;
            case 124:
                // IDs 124, 125 and 126 spawn with 70%, 50% and 30% chance. A failed roll does
                // nothing, and nothing here retries it.
                if(UnityEngine.Random.Range(1, 101) <= 70)
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(138, -24, -8.5f);
                }
                break;
            case 125:
                if (UnityEngine.Random.Range(1, 101) <= 50)
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(139, -24, -8.5f);
                }
                break;
            case 126:
                if (UnityEngine.Random.Range(1, 101) <= 30)
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(140, -24, -8.5f);
                }
                break;
            case 127:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(144, -24, -8.5f);
                break;
            case 128:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(145, -24, -8.5f);
                break;
            case 129:
                SerializedSingleton<EventHandler>.Instance.StartEvent(26, true);
                break;
            case 130:
                SerializedSingleton<EventHandler>.Instance.StartEvent(25, true);
                break;
            case 131:
                // Picks event 30 or event 40 depending on whether the listed dialogue has been
                // shown.
                if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/ThirdFirstChoice"))
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(30);
                }
                else
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(40);
                }
                break;
            case 132:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(154, -24, -8.5f);
                break;
            case 133:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(155, -24, -8.5f);
                break;
            case 134:
                SerializedSingleton<EventHandler>.Instance.StartEvent(28, true);
                break;
            case 1341:
                SerializedSingleton<EventHandler>.Instance.StartEvent(34, true);
                break;
            case 135:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/ThirdChoiceResult", true);
                break;

            case 136:
                // One of the two result dialogues is loaded, then the WILDFIRE modifier is turned
                // off in both cases.
                if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Witch/SecondFirstChoiceFinished"))
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Witch/SecondFirstChoiceResult", true);
                }
                else
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Witch/SecondSecondChoiceResult", true);
                }
                SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                break;
            case 137:
                SerializedSingleton<EventHandler>.Instance.StartEvent(33);
                break;
            case 138:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(164, -24, -8.5f);
                break;
            case 139:
                SerializedSingleton<EventHandler>.Instance.StartEvent(32);
                break;
            case 140:
                SerializedSingleton<EventHandler>.Instance.StartEvent(36);
                break;
            case 141:
                SerializedSingleton<EventHandler>.Instance.StartEvent(35);
                break;
            case 142:
                SerializedSingleton<EventHandler>.Instance.StartEvent(37);
                break;
            case 143:
                SerializedSingleton<EventHandler>.Instance.StartEvent(39);
                break;
            case 144:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(230, -24, -8.5f);
                break;
            case 145:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(229, -24, -8.5f);
                break;
            case 1450:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(27, -24, -8.5f);
                break;
            case 146:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(238, -24, -8.5f);
                break;
            case 147:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(241, -24, -8.5f);
                break;
            case 148:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(251, -24, -8.5f);
                break;
            case 149:
                SerializedSingleton<EventHandler>.Instance.StartEvent(76, true);
                break;
            case 150:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(256, -24, -8.5f);
                break;
            case 151:
                SerializedSingleton<EventHandler>.Instance.StartEvent(70, true);
                break;
            case 152:

                // Spawns 264 if the listed dialogue has been shown, else 263. ID 153 spawns 264
                // unconditionally.
                if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Chapter2/BaronGoodComplete"))
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(264, -24, -8.5f);
                }
                else
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(263, -24, -8.5f);
                }

                break;
            case 153:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(264, -24, -8.5f);
                break;
            case 154:
                SerializedSingleton<EventHandler>.Instance.StartEvent(68, true);
                break;
            case 155:
                SerializedSingleton<EventHandler>.Instance.StartEvent(72);
                break;
            case 156:
                SerializedSingleton<EventHandler>.Instance.StartEvent(77, true);
                break;
            case 157:
                SerializedSingleton<EventHandler>.Instance.StartEvent(73);
                break;
            case 158:
                SerializedSingleton<EventHandler>.Instance.StartEvent(80, true);
                break;
            case 159:
                // Starts event 78 only if neither listed dialogue has been shown; otherwise the
                // case does nothing.
                if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SecondChoice") && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/RagnarFail"))
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(78, true);
                }
                break;
            // Starts two events in order, 83 and then 81.
            case 160:
                SerializedSingleton<EventHandler>.Instance.StartEvent(83);
                SerializedSingleton<EventHandler>.Instance.StartEvent(81);
                break;
            case 161:
                // IDs 161 and 163 choose between two events on the same dialogue check: 74 or 69,
                // and 76 or 71.
                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/StartingDialogue"))
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(74, true);
                }
                else
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(69, true);
                }
                break;
            case 162:
                // Like ID 159, but a third dialogue also blocks event 79.
                if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SecondChoice") && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/RagnarFail")
                    && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SecondSecondChoice"))
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(79, true);
                }
                break;
            case 163:
                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/StartingDialogue"))
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(76, true);
                }
                else
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(71, true);
                }
                break;
            case 164:
                SerializedSingleton<EventHandler>.Instance.StartEvent(82, true);
                break;
            case 165:
                SerializedSingleton<EventHandler>.Instance.StartEvent(84, true);
                break;
            case 166:
                SerializedSingleton<EventHandler>.Instance.StartEvent(85, true);
                break;
            case 167:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(271, 31, 16);
                break;
            case 168:
                SerializedSingleton<EventHandler>.Instance.StartEvent(86, true);
                break;

            case 1000:

                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FinalDialogue", true);

                break;

            case 900:
                try
                {
                    // Any exception from the spawn is caught and dropped, so a failed unique spawn
                    // leaves no log.
                    SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer(title);
                }
                catch
                {
                }
                break;

            case 901:
                // Leaves the choice of modifier to DayNightHandler; nothing is spawned.
                SerializedSingleton<DayNightHandler>.Instance.ChooseRandomModifier();
                break;

            case 902:
                // Starts event 47 only while eventHappened is false, then sets it, so repeat calls
                // on the same object do nothing.
                if (!eventHappened)
                {
                    SerializedSingleton<EventHandler>.Instance.StartEvent(47, true);
                    eventHappened = true;
                }
                break;

            case 999:
                // Spawns through FactionScript rather than SpawnHandler.
                Singleton<FactionScript>.Instance.SpawnAmbassador();
                break;

            case 9999:
                SerializedSingleton<SpawnHandler>.Instance.SpawnSubsidies();
                break;

            // Any ID without a case, such as 6, does nothing.
            default:
                break;
        }
    }

    void StartEvent(int eventID)
    {
        // Indexes allEvents directly by eventID, so the ID must be valid for that collection.
        if(SerializedSingleton<EventHandler>.Instance.allEvents[eventID].IsPossible())
        {
            SerializedSingleton<EventHandler>.Instance.StartEvent(eventID);
        }
        else if(SerializedSingleton<EventHandler>.Instance.allEvents[eventID].CanBeReset())
        {
            // Hands this DailyEvent to ResetEvent with 1. If the target is neither possible nor
            // resettable, nothing happens.
            SerializedSingleton<DayNightHandler>.Instance.ResetEvent(this, 1);
        }
    }

    /// <summary>
    /// Schedules each object tagged "refugee" to run RefugeeScript's Destruction method after 0.1
    /// seconds through Unity's Invoke. Every tagged object needs that component.
    /// </summary>
    public void RemoveRefugees()
    {
        foreach(var refugee in GameObject.FindGameObjectsWithTag("refugee"))
        {
            refugee.GetComponent<RefugeeScript>().Invoke("Destruction", 0.1f);
        }
    }

	/// <summary>
	/// Both Initialize overloads are empty. The GUID comes from the full constructor or from Load.
	/// </summary>
	public void Initialize(SaloHelper reader)
	{
	}

	public void Initialize()
	{
	}

	/// <summary>
	/// Loads data.
	/// </summary>
	/// <param name="reader"></param>
	public bool Load(SaloHelper reader)
	{
		reader.DefaultLoadComponent();
		// Assign loaded GUID
		var newGUID = reader.RootGUID;
		// Moves the registration from the current GUID to the loaded root GUID, so the object is
		// found under the ID read from the save.
		SaloGUIDManager.Remove(GUID);
		GUID = newGUID;
		SaloGUIDManager.Register(GUID, this);
		return true;
	}

	/// <summary>
	/// Saves data.
	/// </summary>
	/// <param name="writer"></param>
	public void Save(SaloHelper writer)
	{
		writer.DefaultSaveComponent();
	}
}
