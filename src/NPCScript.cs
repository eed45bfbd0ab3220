/*
 * Holds the state, assets and on-screen helpers for one NPC customer, as a partial Unity behaviour
 * whose fields are tagged for the ES3 save system and for Odin serialization. Awake caches the
 * camera's QuestsHandler and this object's audio and animator components. Dialogue is shown
 * typewriter-style: ShowDialogueWindow clears the text and starts a chain of coroutines, each
 * appending one character. It also sets how long the text should stay up. Perc converts a
 * percentage into a pixel size that follows screen size and camera zoom.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public partial class NPCScript : SerializedMonoBehaviour
{
	[Header("Behaviour")]
	public bool arrived;

	public bool queueArrived;

	private bool uiArrived;

	public bool emotions;

	[HideInInspector]
	public bool animShown;

	public CustomerEmotions emotionsInt;

	public int type;

	private float emotionsTimer;

	public float doorPos;

	public float awayPos;

	public float waitingTimer;

	public float maxWaitingTimer;

	public float speed;

	public bool mercenary;

	private bool factionSet;

	/// <summary>
	/// State and gender are explicitly serialized for ES3 saves, so a loaded NPC keeps its progress
	/// and look.
	/// </summary>
	[SerializeField]
	[ES3Serializable]
	public States state;

	[SerializeField]
	[ES3Serializable]
	public NPCScript.Gender gender;

	public Titles title;

	public Faction faction;

	public List<Item> items;

	public Item debtItem;

	[Header("Item")]
	public float produceTime;

	/// <summary>
	/// Cached references are excluded from saving because InitComponents fetches them again on
	/// every Awake.
	/// </summary>
	[ES3NonSerializable]
	private QuestsHandler QH;

	[ES3NonSerializable]
	private Animator anim;

	public List<string> names;

	public List<string> smallNames;

	public List<string> woodenNames;

	public string itemsFolder;

	[SaLoIgnorable]
	[SerializeField]
	public Dictionary<GlobalTitles, List<Texture2D>> eventSmallTextures;


	[SaLoIgnorable]
	[SerializeField]
	public Dictionary<GlobalTitles, List<Texture2D>> eventItemTextures;

	[SaLoIgnorable]
	[SerializeField]
	public Dictionary<GlobalTitles, List<Texture2D>> eventIronParts;

	[SaLoIgnorable]
	[SerializeField]
	public Dictionary<GlobalTitles, List<Texture2D>> eventWoodenParts;

	[SaLoIgnorable]
	[SerializeField]
	public Dictionary<GlobalTitles, List<Texture2D>> eventWoodenItemTextures;

	/// <summary>
	/// Faction-keyed texture tables are scene assets excluded from saving, unlike the event-keyed
	/// tables above, which carry a different attribute.
	/// </summary>
	[ES3NonSerializable]
	public Dictionary<FactionsEnum, List<Texture2D>> smallTextures;
	[ES3NonSerializable]
	public Dictionary<FactionsEnum, List<Texture2D>> woodenTextures;

	[ES3NonSerializable]
	public Dictionary<FactionsEnum, List<Texture2D>> grindItemTextures;


	[ES3NonSerializable]
	public Dictionary<FactionsEnum, List<Texture2D>> itemFactionTextures;

	[ES3NonSerializable]
	public Dictionary<FactionsEnum, List<Texture2D>> ironFactionParts;

	[ES3NonSerializable]
	public Dictionary<FactionsEnum, List<Texture2D>> woodenFactionParts;

	[ES3NonSerializable]
	public List<Texture2D> itemTextures;

	[ES3NonSerializable]
	public List<Texture2D> ironParts;

	[ES3NonSerializable]
	public List<Texture2D> woodenParts;

	[ES3NonSerializable]
	public List<Texture2D> woodenItemTextures;

	[ES3NonSerializable]
	public List<Texture2D> christmasItemTextures;

	[ES3NonSerializable]
	public List<Sprite> portraits;

	[Header("Sounds")]
	[ES3NonSerializable]
	public AudioSource thissource;

	[ES3NonSerializable]
	public List<AudioClip> arrivalSounds;

	[ES3NonSerializable]
	public AudioClip spitSound;

	[ES3NonSerializable]
	public AudioClip snoreSound;

	[ES3NonSerializable]
	public List<AudioClip> pleasedSounds;

	[ES3NonSerializable]
	public List<AudioClip> pleasedSoundsWoman;

	[ES3NonSerializable]
	public List<AudioClip> displeasedSounds;

	[ES3NonSerializable]
	public List<AudioClip> displeasedSoundsWoman;

	[ES3NonSerializable]
	public List<AudioClip> yawnSounds;

	[ES3NonSerializable]
	public List<AudioClip> sneezeSounds;

	[ES3NonSerializable]
	public List<AudioClip> fluteSounds;

	[ES3NonSerializable]
	public AudioClip animSound1;

	[ES3NonSerializable]
	public AudioClip animSound2;

	[ES3NonSerializable]
	public AudioClip chew1;

	[ES3NonSerializable]
	public AudioClip chew2;

	[ES3NonSerializable]
	public AudioClip chew3;

	[ES3NonSerializable]
	public AudioClip chew4;

	[Header("UI")]
	[ES3NonSerializable]
	public GUISkin main;

	public GUISkin acceptskin;

	public GUISkin declineskin;

	[ES3NonSerializable]
	public Sprite portrait;

	[SaLoIgnorable]
	[SerializeField]
	private List<Texture> orderMenus;

	[SaLoIgnorable]
	[SerializeField]
	private List<Texture> orderMenusBig;

	[SaLoIgnorable]
	[SerializeField]
	private List<Texture> orderMenusProfitable;

	[SaLoIgnorable]
	[SerializeField]
	private List<Texture> orderMenusBigProfitable;

	[ES3NonSerializable]
	public Texture2D orderFrame;

	[ES3NonSerializable]
	public Texture2D bigBox;

	[ES3NonSerializable]
	public Texture2D orderLocked;

	[ES3NonSerializable]
	public Texture2D tutorialBlack;

	[ES3NonSerializable]
	public Texture2D tutorialTotalBlack;

	[ES3NonSerializable]
	public Texture2D coint;

	[ES3NonSerializable]
	public Texture2D cupt;

	[ES3NonSerializable]
	public Texture2D ingott;

	[ES3NonSerializable]
	public Texture2D woodt;

	[ES3NonSerializable]
	public Texture2D vegetablest;

	[SerializeField]
	private List<Texture2D> emotionsTextures;

	[SaLoIgnorable]
	[SerializeField]
	private Texture2D dialogueWindow;

	[SaLoIgnorable]
	[SerializeField]
	private string dialogueText;

	public bool guessing;
	public bool isSave;

	private bool leaving;

	private bool dialogueHelper;

	private float textDuration;

	public bool debtReturning;

	private float debtTimer;

	private Vector3 screenPos;

	private ItemTypes itemType;

	public bool tradeable;

	[SerializeField]
	private NpcProgressUI npcBar;

	[SerializeField]
	private NpcProgressUI npcBarThis;
	/// <summary>
	/// Takes rate percent of the shorter screen side and scales it by 6 divided by the camera's
	/// orthographic size. For example, on a 1080x1920 screen with rate 10 the result is 108; at
	/// orthographicSize 12 it is 54, so UI shrinks as the camera zooms out.
	/// </summary>
	float Perc(float rate)
	{
		return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6f);
	}

	void Awake()
	{
		// Components are resolved in Awake so they exist before any Start or Update code on this
		// object uses them.
		InitComponents();
	}

	void InitComponents()
	{
		// Relies on a camera tagged MainCamera carrying QuestsHandler; Camera.main is null without
		// such a camera, and this line would then throw.
		QH = Camera.main.GetComponent<QuestsHandler>();
		thissource = GetComponent<AudioSource>();
		anim = GetComponent<Animator>();
		emotionsInt = CustomerEmotions.NONE;
		// SetSound runs after thissource is assigned, so it can use the cached AudioSource.
		SetSound();
	}
	void ShowDialogueWindow(string text) {
		// The text is reset before the coroutine starts because TextAdder appends to dialogueText
		// rather than replacing it.
		dialogueText = String.Empty;
		StartCoroutine(TextAdder(text, 0));
		// Typing takes 0.1 s per character, so this allows the full typing time plus one second. A
		// 30-character line gives 4 s: 3 s of typing and 1 s fully shown.
		textDuration = (text.Length / 10f) + 1f;
	}
	/// <summary>
	/// Appends character i, waits 0.1 s, then starts a fresh coroutine for the next index instead
	/// of looping. The chain ends once i reaches the text length. The text must be non-empty,
	/// because index 0 is read immediately.
	/// </summary>
	IEnumerator TextAdder(string finalText, int i) {
		dialogueText += finalText[i].ToString();
		yield return new WaitForSeconds(0.1f);
		if (++i < finalText.Length) {
			StartCoroutine(TextAdder(finalText, i));
		}
	}
}
