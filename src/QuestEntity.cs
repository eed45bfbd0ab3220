/*
 * Holds one quest's progress counters, timing limit, texts and dialogue addresses, and takes part
 * in the save system under a GUID. The full constructor fills the fields, replaces an apprentice
 * placeholder in the text, derives the time limit from days or a direct time, and registers a new
 * GUID. Load swaps that registration for the GUID stored in the save.
 */
using System;
using UnityEngine;

[Serializable]
public class QuestEntity : ISaloObject
{
	public QuestEntity()
	{
	}

	/// <summary>
	/// Progress is amount against maxAmount, which the constructor takes from its amount parameter.
	/// </summary>
	public bool IsComplete()
	{
		return this.amount >= this.maxAmount;
	}

	public bool InCompleteBook()
	{
		return this.successDescription.Length > 0 || this.failDescription.Length > 0;
	}

	public bool InBook()
	{
		return this.description.Length > 0;
	}

	public QuestEntity(int _ID, int _chapter, int _amount, string _title, string _text, int _additional = 0, int _days = 0, float _time = 0f, string _initialText = "", string _description = "", string _successDescription = "", string _failDescription = "", string _requirements = "", string _successResult = "", string _failResult = "", QuestType _type = QuestType.DEFAULT, string _questItems = "", string _finishDialogue = "", string _failureDialogue = "")
	{
		this.ID = _ID;
		this.chapter = _chapter;
		this.maxAmount = _amount;
		this.type = _type;
		this.title = _title;
		this.text = _text;
		// Each smith check that passes localizes the text and puts that name in place of the
		// placeholder.
		if (this.text.Contains("#apprentice"))
		{
			if (Singleton<GameHandler>.Instance.HasSmith("YiqOrDjXqcQKRNBS"))
			{
				this.text = L.G(this.text).Replace("#apprentice", L.G("Therys"));
			}
			if (Singleton<GameHandler>.Instance.HasSmith("ZcTQBsgVyiIjBraF"))
			{
				this.text = L.G(this.text).Replace("#apprentice", L.G("Monty"));
			}
			if (Singleton<GameHandler>.Instance.HasSmith("HqDjcDFcaSKgbTRN"))
			{
				this.text = L.G(this.text).Replace("#apprentice", L.G("Stone"));
			}
		}
		this.additional = _additional;
		this.description = _description;
		this.successDescription = _successDescription;
		this.failDescription = _failDescription;
		this.successResult = _successResult;
		this.failResult = _failResult;
		this.requirements = _requirements;
		this.days = _days;
		this.time = _time;
		// Days count as 3000 timer units each, with the current day counting only its remaining
		// part. For 2 days with the timer at 1000, maxTime is 3000 plus 2000, or 5000. With no
		// days and a zero time, maxTime stays at its default.
		if (this.days > 0)
		{
			this.maxTime = (_days - 1) * 3000 + (3000f - SerializedSingleton<DayNightHandler>.Instance.Timer);
		}
		else if (this.time != 0f)
		{
			this.maxTime = this.time;
		}
		this.initialText = _initialText;
		this.questItems = _questItems;
		this.finishDialogueAddress = _finishDialogue;
		this.failureDialogueAddress = _failureDialogue;
		// With no initial text given, the text after placeholder replacement is used.
		if (this.initialText == string.Empty)
		{
			this.initialText = this.text;
		}
		this.GUID = SerializableGUID.NewGuid();
		SaloGUIDManager.Register(this.GUID, this);
	}

	public string ClassSaveName
	{
		get
		{
			return "QuestEntity";
		}
	}

	public SerializableGUID GUID { get; private set; }

	public void Initialize(SaloHelper reader)
	{
	}

	public void Initialize()
	{
		this.GUID = SerializableGUID.NewGuid();
		SaloGUIDManager.Register(this.GUID, this);
	}

	/// <summary>
	/// The default load fills the fields, and the GUID registered at construction is replaced by
	/// the saved root GUID, so lookups resolve to this object.
	/// </summary>
	public bool Load(SaloHelper reader)
	{
		reader.DefaultLoadComponent();
		SerializableGUID rootGUID = reader.RootGUID;
		SaloGUIDManager.Remove(this.GUID);
		this.GUID = rootGUID;
		SaloGUIDManager.Register(this.GUID, this);
		return true;
	}

	public void Save(SaloHelper writer)
	{
		writer.DefaultSaveComponent();
	}

	public int ID;

	public int chapter;

	public int days;

	public QuestType type;

	public float maxTime;

	public float time;

	public int amount;

	public int maxAmount;

	public string title;

	public string text;

	public string description = "";

	public string successDescription = "";

	public string failDescription = "";

	public string requirements = "";

	public string successResult = "";

	public string failResult = "";

	public string initialText;

	public bool complete;

	public bool failed;

	public int hasDescription;

	public int additional;

	public string finishDialogueAddress = "";

	public string failureDialogueAddress = "";

	public string questItems = "";
}
