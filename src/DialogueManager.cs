/*
 * Runs the in-game dialogue box. LoadDialogue reads a list of Dialogue entries from a JSON
 * resource path, gives each entry a speaker name and portrait, and records the path in
 * shownDialogues so it plays only once unless forced. If another dialogue or decision menu is
 * already open, the path is queued instead. DialogueOpener marks the GameHandler menu as DIALOGUE
 * and starts typing entry 0. DialogueNext advances dialogueIndex and fires cutscene moves for some
 * task types. TextFiller, WriteText and Update share isFilling, fillerString and currentDialogue
 * to reveal text one character at a time, and IsSkippable reads that state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sirenix.Serialization;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class DialogueManager : Singleton<DialogueManager>, ISaloObject
{
	public string ClassSaveName
	{
		get
		{
			return "DialogueManager";
		}
	}

	public SerializableGUID GUID
	{
		get
		{
			return GetComponent<SaloGUID>().FindLocal(this);
		}
	}

	/// <summary>
	/// Paths that have played, in the order they were added. Start replays the last one when a save
	/// is loaded with the dialogue menu open.
	/// </summary>
	public List<string> shownDialogues;

	/// <summary>
	/// Entries of the current dialogue file. LoadDialogue replaces this list, and dialogueIndex
	/// points into it.
	/// </summary>
	public List<Dialogue> dialogues;

	[SerializeField]
	private GameObject trader;

	[SerializeField]
	private GameObject daughter;

	[SerializeField]
	private GameObject jean;

	[SerializeField]
	private GameObject tooth;

	[SerializeField]
	private LookingScript father;

	[SerializeField]
	private int dialogueIndex;

	/// <summary>
	/// True while WriteText is typing. TextFiller refuses to start another fill while this is set.
	/// </summary>
	private bool isFilling;

	/// <summary>
	/// Full text of the current entry. Update jumps straight to it, and IsSkippable compares
	/// against its length.
	/// </summary>
	private string fillerString;

	private Vector2 dialoguePos;

	[ES3NonSerializable]
	public Texture2D background;

	/// <summary>
	/// Text revealed so far. Every visible character carries its own copy of the open and close
	/// rich-text tags.
	/// </summary>
	public string currentDialogue;

	/// <summary>
	/// GameObject name of the smith that fills the "#DrunkWorker" placeholder.
	/// </summary>
	public string drunkWorker;

	private char currentChar;

	private string startTag;

	private string endTag;

	[SerializeField]
	[SaLoIgnorable]
	private GUISkin main;

	[SerializeField]
	[SaLoIgnorable]
	private GUISkin continueSkin;

	private NPCScript orderNPC;

	public bool mixedLoaded;

	/// <summary>
	/// Returns rate percent of the smaller screen side. For example, on 1920x1080, Perc(23) = 1080
	/// / 100 * 23 = 248.4.
	/// </summary>
	public static float Perc(float rate)
	{
		return ((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate;
	}

	private void Start()
	{
		if (Singleton<GameHandler>.Instance.isSave)
		{
			Singleton<GameHandler>.Instance.enabled = true;
			if (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE)
			{
				// The last shown path is removed first, because LoadDialogue does nothing for a
				// path already in shownDialogues.
				string text = this.shownDialogues[this.shownDialogues.Count - 1];
				this.RemoveDialogue(text);
				this.LoadDialogue(text, true, false);
			}
			return;
		}
		if (Singleton<GameHandler>.Instance.tutorial)
		{
			if (SceneManager.GetActiveScene().name == "Tutorial")
			{
				// Once one of these loads opens the box, the menu is DIALOGUE. Any later match in
				// this chain is then queued rather than shown, unless its path contains "Robbery".
				this.LoadDialogue("Dialogues/FairDialogue", true, false);
				if (PlayerPrefs.GetInt("Tutorial") == 0)
				{
					this.DialogueNext(false);
				}
			}
			if (SceneManager.GetActiveScene().name == "SampleScene")
			{
				this.LoadDialogue("Dialogues/StartingDialogue", true, false);
			}
			if (Singleton<GameHandler>.Instance.IsFair())
			{
				if (SceneManager.GetActiveScene().name == "Fair")
				{
					if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
					{
						this.LoadDialogue("Dialogues/Chapter1Fair/BaronFirst", true, false);
					}
					else
					{
						this.LoadDialogue("Dialogues/Chapter1Fair/BaronFirstEng", true, false);
					}
				}
				else if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
				{
					this.LoadDialogue("Dialogues/Chapter2Fair/BaronFirstEng", true, false);
				}
				else
				{
					this.LoadDialogue("Dialogues/Chapter2Fair/BaronFirst", true, false);
				}
			}
			if (Singleton<GameHandler>.Instance.IsChristmas())
			{
				this.LoadDialogue("Dialogues/Christmas/StartingDialogue", true, false);
			}
			if (Singleton<GameHandler>.Instance.IsFatherTutorial())
			{
				this.LoadDialogue("Dialogues/Tutorial/StartingDialogue", true, false);
			}
			// TextFiller returns at once if a fill opened above is still running, so this only
			// starts typing when none is.
			this.TextFiller(L.G(this.GetDialogue().text));
			SerializedSingleton<InterfaceHandler>.Instance.ActivateCanvas(false);
			Singleton<GameHandler>.Instance.menuOpen = true;
			Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.DIALOGUE;
			Singleton<GameHandler>.Instance.Fade(120f, 0);
		}
		// Example on 1920x1080: x = 960 - 365.58 = 594.42 and y = 1080 - 248.4 = 831.6.
		// Screen.width / 2 is integer division.
		this.dialoguePos = new Vector2(Screen.width / 2 - Perc(33.85f), Screen.height - Perc(23f));
	}

	public bool IsDialogueShown(string path)
	{
		return this.shownDialogues.Contains(path);
	}

	public void RemoveDialogue(string path)
	{
		if (this.IsDialogueShown(path))
		{
			this.shownDialogues.Remove(path);
		}
	}

	public void LoadDialogue(string path, bool shouldOpen = true, bool mandatory = false)
	{
		// A mandatory load drops the path from the history so that the check below lets it play
		// again.
		if (mandatory && this.shownDialogues.Contains(path))
		{
			this.shownDialogues.Remove(path);
		}
		if (!this.IsDialogueShown(path))
		{
			// The file loads now if no menu is open, or the open menu is neither a dialogue nor a
			// decision choice, or the path contains "Robbery". Otherwise it falls through to the
			// queue at the bottom.
			if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE) || path.Contains("Robbery"))
			{
				this.dialogueIndex = 0;
				this.dialogues.Clear();
				// Resetting the index and clearing the list means the entries of the previous file
				// are discarded.
				this.dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Dialogue>(path));
				foreach (Dialogue dialogue in this.dialogues)
				{
					// Names whose L.E form contains "#" are placeholders filled from a worker.
					// Every other name is looked up in portraitsList, and Find gives null when no
					// portrait matches.
					if (L.E(dialogue.name).Contains("#"))
					{
						string workerTag;
						if ((workerTag = L.E(dialogue.name)) != null)
						{
							if (!(workerTag == "#RandomWorkerName"))
							{
								if (workerTag == "#DrunkWorker")
								{
									// Picks the first SmithScript in the scene whose GameObject
									// name equals drunkWorker.
									SmithScript drunkSmith = (from x in UnityEngine.Object.FindObjectsOfType<SmithScript>()
									where x.name == this.drunkWorker
									select x).FirstOrDefault<SmithScript>();
									dialogue.name = drunkSmith.name;
									dialogue.portrait = drunkSmith.GetDialoguePortrait();
								}
							}
							else
							{
								// The flood event's worker is used when that event exists and has
								// one. Any exception falls back to a random smith. Random.Range
								// with int bounds excludes the upper bound, so any index in the
								// list can be picked. With an empty
								// list, the else branch still indexes [0] and throws.
								try
								{
									Flood3 flood = SerializedSingleton<EventHandler>.Instance.allEvents[2] as Flood3;
									dialogue.name = L.N(flood.worker.name);
									dialogue.portrait = flood.worker.GetDialoguePortrait();
								}
								catch
								{
									SmithScript smithScript = null;
									if (Singleton<GameHandler>.Instance.smiths.Count > 0)
									{
										smithScript = Singleton<GameHandler>.Instance.smiths[UnityEngine.Random.Range(0, Singleton<GameHandler>.Instance.smiths.Count)];
										dialogue.name = L.N(smithScript.name);
										dialogue.portrait = smithScript.GetDialoguePortrait();
									}
									else
									{
										smithScript = Singleton<GameHandler>.Instance.smiths[0];
										dialogue.name = L.N(smithScript.name);
										dialogue.portrait = smithScript.GetDialoguePortrait();
									}
								}
							}
						}
					}
					else
					{
						Portrait portrait = this.portraitsList.Find((Portrait x) => x.name == L.E(dialogue.name));
						dialogue.portrait = portrait;
					}
				}
				this.dialoguePos = new Vector2(Screen.width / 2 - Perc(33.85f), Screen.height - Perc(23f));
				// The portrait of entry 0 is set up for that same entry before the box opens.
				this.CurrentPortrait().ChoosePortrait(this.GetDialogue());
				// Paths containing "Warning" are never recorded, so they can be shown any number
				// of times.
				if (!path.Contains("Warning"))
				{
					this.shownDialogues.Add(path);
				}
				SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(this.GetDialogue().HasInterface());
				// A path that was queued earlier is taken out of the queue and opened even when
				// shouldOpen is false.
				if (this.dialogueQueue.Contains(path))
				{
					this.dialogueQueue.Remove(path);
					if (!shouldOpen)
					{
						this.DialogueOpener(null);
					}
				}
				if (shouldOpen)
				{
					this.DialogueOpener(null);
				}
				Debug.Log(string.Format("Loading dialogue: {0}. Has interface: {1}", path, this.GetDialogue().HasInterface()));
				return;
			}
			// The queue keeps each path once. Queued paths are not added to shownDialogues, so a
			// later call can still load them.
			if (!this.dialogueQueue.Contains(path))
			{
				this.dialogueQueue.Add(path);
			}
		}
	}

	/// <summary>
	/// Quest 57 is added only together with the first request for this dialogue, and only if the
	/// quest does not already exist.
	/// </summary>
	public void LoadPrestigeDialogue()
	{
		if (!this.IsDialogueShown("Dialogues/StartingDialoguePrestige"))
		{
			this.LoadDialogue("Dialogues/StartingDialoguePrestige", true, false);
			if (!SerializedSingleton<QuestsHandler>.Instance.QuestExists(57))
			{
				SerializedSingleton<QuestsHandler>.Instance.AddQuest(57, 0);
			}
		}
	}

	/// <summary>
	/// mixedLoaded makes this one-shot, so the ingots and wood are granted once even if it is
	/// called again.
	/// </summary>
	public void LoadMixedDialogue(int ingots, int wood)
	{
		if (!this.mixedLoaded)
		{
			this.LoadDialogue("Dialogues/MixedDialogue", true, false);
			this.TextFiller(L.G(this.dialogues[0].text));
			this.mixedLoaded = true;
			Singleton<GameHandler>.Instance.tutorial = true;
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, ingots, true);
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, wood, true);
		}
	}

	/// <summary>
	/// For CHURCH, ChurchTaxes plays only while the Church's firstScot is unset. For any other
	/// value, the file is chosen from FactionScript's current faction, not from _faction.
	/// </summary>
	public void LoadScotDialogue(FactionsEnum _faction)
	{
		if (_faction == FactionsEnum.CHURCH)
		{
			if (!Singleton<FactionScript>.Instance.GetFaction("Church").firstScot)
			{
				this.LoadDialogue("Dialogues/ChurchTaxes", true, false);
				return;
			}
		}
		else
		{
			switch (Singleton<FactionScript>.Instance.currentFaction.faction)
			{
			case FactionsEnum.FRANCE:
				this.LoadDialogue("Dialogues/FrenchTaxes", true, false);
				return;
			case FactionsEnum.ENGLAND:
				this.LoadDialogue("Dialogues/EnglishTaxes", true, false);
				return;
			case FactionsEnum.BANDITS:
				this.LoadDialogue("Dialogues/BanditTaxes", true, false);
				return;
			default:
				return;
			}
		}
	}

	/// <summary>
	/// Owning the Church's first spell selects the Church refusal. Otherwise the current faction's
	/// refusal plays. In both cases firstScot is set afterwards, so each refusal plays once per
	/// faction, and the else branch sets the flag even for factions the switch ignores.
	/// </summary>
	public void LoadScotRefuseDialogue()
	{
		if (SerializedSingleton<SpellsHandler>.Instance.HasFirstSpell(FactionsEnum.CHURCH))
		{
			if (!Singleton<FactionScript>.Instance.GetFaction("Church").firstScot)
			{
				this.LoadDialogue("Dialogues/ChurchRefuse", true, false);
				Singleton<FactionScript>.Instance.GetFaction("Church").firstScot = true;
				return;
			}
		}
		else if (!Singleton<FactionScript>.Instance.currentFaction.firstScot)
		{
			switch (Singleton<FactionScript>.Instance.currentFaction.faction)
			{
			case FactionsEnum.FRANCE:
				this.LoadDialogue("Dialogues/FrenchRefuse", true, false);
				break;
			case FactionsEnum.ENGLAND:
				this.LoadDialogue("Dialogues/EnglishRefuse", true, false);
				break;
			case FactionsEnum.BANDITS:
				this.LoadDialogue("Dialogues/BanditRefuse", true, false);
				break;
			}
			Singleton<FactionScript>.Instance.currentFaction.firstScot = true;
		}
	}

	/// <summary>
	/// Acts only when no dialogue or decision menu is open. It closes the popup, clears the other
	/// menu flags, switches the game to DEFAULT mode with a DIALOGUE menu, and starts typing entry
	/// 0.
	/// </summary>
	public void DialogueOpener(NPCScript _orderNPC = null)
	{
		if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE))
		{
			SerializedSingleton<InterfaceHandler>.Instance.ClosePopup(0.1f, false);
			this.TextFiller(L.G(this.dialogues[0].text));
			Singleton<GameHandler>.Instance.unitMenu = false;
			Singleton<GameHandler>.Instance.marketMenu = false;
			Singleton<GameHandler>.Instance.journalMenu = false;
			Singleton<GameHandler>.Instance.roomToCustomize = null;
			Singleton<GameHandler>.Instance.menuOpen = true;
			Singleton<GameHandler>.Instance.gameMode = GameHandler.GameModes.DEFAULT;
			Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.DIALOGUE;
			SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(this.dialogues[0].HasInterface());
			// A null argument leaves any earlier orderNPC in place.
			if (_orderNPC != null)
			{
				this.orderNPC = _orderNPC;
			}
		}
	}

	private void Update()
	{
		// A click, or releasing Space, during typing shows the full text at once.
		// StopAllCoroutines ends every coroutine on this component, including WriteText.
		if (this.isFilling && (Input.GetMouseButtonDown(0) || Input.GetKeyUp(KeyCode.Space)))
		{
			this.currentDialogue = this.fillerString;
			this.isFilling = false;
			base.StopAllCoroutines();
		}
	}

	/// <summary>
	/// Appends one visible character at a time, waiting 0.02 real seconds after each; tags take no
	/// time. Trace for "a&lt;b&gt;xy&lt;/b&gt;": 'a' is added plain. At index 1 the tag "&lt;b&gt;"
	/// is gathered into startTag, i moves to the '&gt;', and "&lt;/b&gt;" is read into endTag. 'x'
	/// and 'y' are then added as "&lt;b&gt;x&lt;/b&gt;&lt;b&gt;y&lt;/b&gt;". At the closing '&lt;',
	/// the code skips to its '&gt;' and clears both tags.
	/// </summary>
	private IEnumerator WriteText(string text)
	{
		this.startTag = string.Empty;
		this.endTag = string.Empty;
		int i = 0;
		while (i < text.Length)
		{
			this.currentChar = text[i];
			if (this.currentChar == '<')
			{
				if (string.IsNullOrEmpty(this.startTag))
				{
					int tagEnd = i;
					int scan = tagEnd;
					while (scan < text.Length)
					{
						this.startTag += text[scan].ToString();
						if (text[scan] == '>')
						{
							tagEnd = scan;
							i = tagEnd;
							// Moves tagEnd forward to the next '<', so endTag is read from the
							// closing tag.
							int next = tagEnd;
							while (next < text.Length && text[next] != '<')
							{
								tagEnd++;
								next++;
							}
							break;
						}
						scan++;
					}
					int j = tagEnd;
					while (j < text.Length)
					{
						this.endTag += text[j].ToString();
						if (text[j] == '>')
						{
							break;
						}
						j++;
					}
				}
				else
				{
					int k = i;
					while (k < text.Length)
					{
						if (text[k] == '>')
						{
							i = k;
							break;
						}
						k++;
					}
					this.startTag = string.Empty;
					this.endTag = string.Empty;
				}
			}
			else
			{
				this.currentDialogue += string.Format("{0}{1}{2}", this.startTag, this.currentChar, this.endTag);
				yield return new WaitForSecondsRealtime(0.02f);
			}
			i++;
		}
		this.isFilling = false;
		yield break;
	}

	/// <summary>
	/// Recomputes the anchor when focus changes. Right-side entries sit at width - Perc(80), for
	/// example 1920 - 864 = 1056 on 1920x1080.
	/// </summary>
	private void OnApplicationFocus(bool focus)
	{
		if (this.GetDialogue() != null)
		{
			if (this.GetDialogue().IsRight())
			{
				this.dialoguePos = new Vector2(Screen.width - DialogueManager.Perc(80f), Screen.height - DialogueManager.Perc(23f));
				return;
			}
			this.dialoguePos = new Vector2(Screen.width / 2 - DialogueManager.Perc(33.85f), Screen.height - DialogueManager.Perc(23f));
		}
	}

	/// <summary>
	/// Returns "" when the history is empty.
	/// </summary>
	private string LastShownDialogue()
	{
		if (this.shownDialogues.Count < 1)
		{
			return "";
		}
		return this.shownDialogues[this.shownDialogues.Count - 1];
	}

	/// <summary>
	/// Returns the second-to-last path, or "" when fewer than two have been recorded.
	/// </summary>
	private string PrelastShownDialogue()
	{
		if (this.shownDialogues.Count < 2)
		{
			return "";
		}
		return this.shownDialogues[this.shownDialogues.Count - 2];
	}

	public Dialogue GetDialogue()
	{
		// Returns null for a missing or empty list. Otherwise it returns the entry at
		// dialogueIndex without a bounds check.
		if (this.dialogues == null || this.dialogues.Count < 1)
		{
			return null;
		}
		return this.dialogues[this.dialogueIndex];
	}

	public Portrait CurrentPortrait()
	{
		return this.dialogues[this.dialogueIndex].portrait;
	}

	public int GetDialogueIndex()
	{
		return this.dialogueIndex;
	}

	public void DialogueNext(bool _cutScene = false)
	{
		SerializedSingleton<InterfaceHandler>.Instance.ClosePopup(0.1f, false);
		// While text is still typing, only taskType 2 entries advance. For any other entry the
		// call just closes the popup, so the first click during typing does not skip the line.
		if (this.isFilling && !_cutScene)
		{
			if (this.GetDialogue().taskType == 2)
			{
				this.dialogueIndex++;
				this.CurrentPortrait().ChoosePortrait(this.GetDialogue());
				// isFilling is cleared before TextFiller is called, because TextFiller ignores
				// calls while a fill is running.
				this.isFilling = false;
				base.StopAllCoroutines();
				this.TextFiller(L.G(this.GetDialogue().text));
				this.dialoguePos = new Vector2(Screen.width / 2 - DialogueManager.Perc(33.85f), Screen.height - DialogueManager.Perc(23f));
			}
			return;
		}
		// Checks made before the increment act on the entry being left. Those after it act on the
		// entry just reached.
		if (this.GetDialogue().taskType == 10)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("smith");
			Singleton<GameHandler>.Instance.chosenSmith = gameObject.GetComponent<SmithScript>();
		}
		if (this.GetDialogue().taskType == 19)
		{
			// Each smith is moved inside its own try block. If Find returns null, the resulting
			// exception is swallowed and the other moves still run.
			try
			{
				Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "YiqOrDjXqcQKRNBS").SetMovingForMovie(new Vector2(14f, -2.26f), 0);
			}
			catch (Exception)
			{
			}
			try
			{
				Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "ZcTQBsgVyiIjBraF").SetMovingForMovie(new Vector2(14f, -2.26f), 0);
			}
			catch (Exception)
			{
			}
			try
			{
				Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "HqDjcDFcaSKgbTRN").SetMovingForMovie(new Vector2(14f, -2.26f), 0);
			}
			catch (Exception)
			{
			}
		}
		if (this.GetDialogue().taskType == 21)
		{
			Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "Arthur").SetMovingForMovie(new Vector2(13f, -2.26f), 0);
		}
		this.dialogueIndex++;
		// The UI state follows the newly reached entry, not the previous one.
		SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(this.dialogues[this.dialogueIndex].HasInterface());
		this.CurrentPortrait().ChoosePortrait(this.GetDialogue());
		this.TextFiller(L.G(this.GetDialogue().text));
		if (Singleton<GameHandler>.Instance.IsChristmas() && this.GetDialogue().taskType == 2031)
		{
			// The "headman" character moves to half a unit left of the first smith's x position.
			this.FindCharacter("headman", 16).SetMovingAlarmed(Singleton<GameHandler>.Instance.smiths[0].transform.position.x - 0.5f);
		}
		if (this.GetDialogue().taskType == 4720)
		{
			Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "Arthur").SetMovingForMovie(new Vector2(-9.1f, -2.26f), 2);
		}
		if (this.GetDialogue().taskType == 5203)
		{
			Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "Arthur").SetMovingForMovie(new Vector2(-9.1f, -2.26f), 2);
		}
		if (this.GetDialogue().taskType == 50760)
		{
			Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "Arthur").SetMovingForMovie(new Vector2(-7.75f, -2.26f), 3);
		}
		if (this.GetDialogue().taskType == 52030)
		{
			Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "Arthur").SetMovingForMovie(new Vector2(-9.1f, -2.26f), 8);
		}
		// Right-side entries anchor near the right edge. All others anchor at the centered
		// position also used in Start.
		if (this.GetDialogue().IsRight())
		{
			this.dialoguePos = new Vector2(Screen.width - DialogueManager.Perc(80f), Screen.height - DialogueManager.Perc(23f));
		}
		else
		{
			this.dialoguePos = new Vector2(Screen.width / 2 - DialogueManager.Perc(33.85f), Screen.height - DialogueManager.Perc(23f));
		}
	}

	public void DialogueDoTask()
	{
		this.GetDialogue().DoTask();
	}

	public bool IsSkippable()
	{
		if (Singleton<GameHandler>.Instance.IsFatherTutorial())
		{
			// In the father tutorial, five task types can never be skipped. Other entries can be
			// skipped once the shown text equals the full text or is at least as long as
			// fillerString.
			return this.GetDialogue().taskType != 2001 && this.GetDialogue().taskType != 2002 && this.GetDialogue().taskType != 2003 && this.GetDialogue().taskType != 20004 && this.GetDialogue().taskType != 20008 && (this.currentDialogue == L.G(this.GetDialogue().text) || !(this.currentDialogue.Length < this.fillerString.Length));
		}
		if (Singleton<GameHandler>.Instance.IsChristmas())
		{
			// Task types 2031 and 200031 block skipping only while a smith named "Oscar" exists.
			if (this.GetDialogue().taskType != 20032 && this.GetDialogue().taskType != 20033 && this.GetDialogue().taskType != 2026 && this.GetDialogue().taskType != 2027 && this.GetDialogue().taskType != 2030 && ((this.GetDialogue().taskType != 2031 && this.GetDialogue().taskType != 200031) || !(Singleton<GameHandler>.Instance.smiths.Find((SmithScript x) => x.name == "Oscar") != null)))
			{
				return this.currentDialogue == L.G(this.GetDialogue().text) || !(this.currentDialogue.Length < this.fillerString.Length);
			}
			return false;
		}
		else
		{
			// Read as (allowed task type AND typing finished) OR IsSkippableAfterTask(). The last
			// term allows skipping regardless of typing or task type. Allowed types are below 1, a
			// fixed set from 4 to 21, and 23 and above except 9007, 4720, 5203, 50760 and 52030.
			return (this.GetDialogue().taskType < 1 || this.GetDialogue().taskType == 4 || this.GetDialogue().taskType == 7 || this.GetDialogue().taskType == 10 || this.GetDialogue().taskType == 11 || this.GetDialogue().taskType == 12 || this.GetDialogue().taskType == 13 || this.GetDialogue().taskType == 17 || this.GetDialogue().taskType == 18 || this.GetDialogue().taskType == 19 || this.GetDialogue().taskType == 21 || (this.GetDialogue().taskType >= 23 && this.GetDialogue().taskType != 9007 && this.GetDialogue().taskType != 4720 && this.GetDialogue().taskType != 5203 && this.GetDialogue().taskType != 50760 && this.GetDialogue().taskType != 52030)) && (this.currentDialogue == L.G(this.GetDialogue().text) || this.currentDialogue.Length >= this.fillerString.Length) || this.GetDialogue().IsSkippableAfterTask();
		}
	}

	private void TextFiller(string text)
	{
		// Only one fill runs at a time. Callers that need to restart clear isFilling first, as
		// DialogueNext does.
		if (!this.isFilling)
		{
			this.currentDialogue = string.Empty;
			this.isFilling = true;
			// fillerString keeps the L.G form of the argument. WriteText types from it, and Update
			// jumps to it.
			this.fillerString = L.G(text);
			base.StartCoroutine(this.WriteText(this.fillerString));
		}
	}
}
