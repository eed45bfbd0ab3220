/*
 * Defines a worker character that holds its needs, skills, equipment, books, salary, work state
 * and speech, and sets itself up when it appears in a scene. Awake caches components, applies the
 * saved volume, and fills empty phrase pools from JSON resources. Start then branches on isSave: a
 * new worker gets its stats, trait and equipment and is flagged as saved, while a loaded worker
 * has its dialogue cooldowns cleared, its furniture claim and equipment skill bonuses restored,
 * and some fixes deferred to the end of the frame. The dialogue methods pick a random phrase, pass
 * it through L.G, and reveal it one character at a time with a timed clear. The work-time helpers
 * turn skill levels and modifiers into durations.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using Sirenix.Serialization;
using UnityEngine.SceneManagement;

public partial class SmithScript : MonoBehaviour
{

    /// <summary>
    /// Display name; when it is empty, StatsSetter picks one from GameHandler's name lists, and
    /// Start compares it with four fixed names to decide whether a new worker gets a random trait.
    /// </summary>
    [Header("Stats")] public string name;
    /// <summary>
    /// Variant index: 7 draws from the female name list in StatsSetter, and values above 4 select
    /// controllers[type - 5] in Start outside the tutorial and the special modes.
    /// </summary>
    public int type;
    /// <summary>
    /// Found by type through GetSkill; Start treats a sum of zero levels as a worker that still
    /// needs StatsSetter.
    /// </summary>
    public List<SkillLevel> skillLevels;
    public float hp;
    public float maxhp;
    public int daysTillDeath = 2;
    /// <summary>
    /// StatsSetter starts sleep at a whole number from 90 to 100 with a maximum of 100;
    /// BasicWorkTime checks sleep and satiety against 75 for RUSHOFPOWER.
    /// </summary>
    public float sleep;
    public float maxsleep;
    public float satiety;
    public float maxsatiety;
    public float sleeptimer;
    private float sleepDelta;
    private float satietyTimer;
    private float equipmentTimer;

    [Header("Traits")] public Trait trait;

    public string equipmentString;

    /// <summary>
    /// On load, its bonuses are copied onto the matching skills through SetBonusLevel, and
    /// SetEquipmentAfterLoading adds it to preferredEquipment when no entry has the same title.
    /// </summary>
    [Header("Modifiers")] public Equipment equipment;
    public List<Equipment> preferredEquipment;

    /// <summary>
    /// Read by HasModifier in the work-time helpers; after a fair load, the modifiers whose
    /// IsFulfilled returns true are removed.
    /// </summary>
    public List<Modifier> modifiers;

    [SerializeField] private FoodScript food;
    public bool slapped;
    private int slapInt;
    public int lastTimeAte;
    public bool autoSleep;
    public bool carrying;
    public int carryInt;
    public bool carryingFood;
    public bool carryingProducts;
    public bool bookChoice;

    [SerializeField] private BuffScript buff;

    [Header("Reading")] public List<Book> readBooks;
    public List<Book> availableBooks;
    public Book currentBook;
    public FurnitureScript bookshelf;

    /// <summary>
    /// ES3NonSerializable keeps this asset reference out of Easy Save data, so loading a save into
    /// the component does not overwrite it.
    /// </summary>
    [ES3NonSerializable] public Texture2D bookLock;

    [Header("Salary")] public bool justCame;
    public bool hasSalary;
    public bool plot;
    public int salary;
    public int annoyance;
    /// <summary>
    /// The field is private, so the ES3Serializable attribute is what makes Easy Save store it with
    /// the public fields.
    /// </summary>
    [ES3Serializable] private float salaryTimer;
    [ES3NonSerializable] public Sprite badMood;
    [ES3NonSerializable] public Sprite normalMood;
    [ES3NonSerializable] public Sprite goodMood;
    [ES3NonSerializable] public Sprite goodMoodBig;
    [ES3NonSerializable] public Sprite awfulMood;

    [Header("Work")] public List<Item> workList;
    public bool workAnim;

    [SerializeField] public bool defective;

    public bool leaving;
    public bool workToDo;
    public bool moveToDo;
    public GameObject futureObject;
    public bool futureWork;
    public int futureInt;

    public bool woodWorking;
    public bool grindWorking;

    public GameObject workObject;
    public GameObject ladder;
    public GameObject crate;

    public float speed;
    public Vector2 target;
    public Vector2 finalTarget;
    private Vector2 prevPos;

    public FoodStates foodState;

    [ES3NonSerializable] public GameObject sparkles;

    public float workTimer;
    public float maxWorkTimer;

    /// <summary>
    /// BasicWorkTime gives DWELLER a shorter time on floor 0 and above, and a longer one on
    /// negative floors.
    /// </summary>
    public int floor;
    public int futureFloor;
    public int moveInt;
    public int workToDoInt;
    public int actionInt;

    public bool itemChoice;

    public bool shown;

    /// <summary>
    /// On a loaded save, Start uses MOVING and CLIMBING to leave a worker's route and furniture
    /// claim alone, and uses WORKING to resolve the current item again.
    /// </summary>
    public enum States
    {
        IDLE,
        CLIMBING,
        WORKING,
        SLEEPING,
        DEATH,
        MELTING,
        COOKING,
        MINING,
        EATING,
        TAKING,
        READING,
        TRAINING,
        MINEEATING,
        PRAYING,
        ITCHING,
        SCARED,
        LEAVING,
        FIGHTING,
        MOVING
    }

    [SerializeField] private States state;

    [SerializeField] private LadderStates ladderState;

    [Header("Doors")] public bool moved;
    private bool openingDoor;
    private float doorTimer;

    [Header("Idle")] public bool toMove;
    private float toMoveTimer;

    [Header("Emotions & skills")] [SerializeField]
    private AnchorUI emotionsUI;

    [ES3NonSerializable] public Texture2D smithUp;
    [ES3NonSerializable] public Texture2D oreUp;
    [ES3NonSerializable] public Texture2D fightUp;
    [ES3NonSerializable] public Texture2D badWork;
    [ES3NonSerializable] public Texture2D ingotsAdd;
    [ES3NonSerializable] public Texture2D noOre;
    [ES3NonSerializable] public Texture2D noIngots;
    [ES3NonSerializable] public Texture2D noWood;
    [ES3NonSerializable] public Texture2D coinsUp;
    [ES3NonSerializable] public Texture2D coinsDown;

    [ES3NonSerializable] public Texture2D plusWood;

    public float leftBorder;
    public float rightBorder;

    /// <summary>
    /// Converts a percentage of the shorter screen side into pixels and scales it by camera zoom
    /// relative to an orthographic size of 6. For example, a 1080x1920 screen with orthographicSize
    /// 12 gives 1080 / 100 * rate / 2, so Perc(10) is 54.
    /// </summary>
    private float Perc(float rate)
    {
        float scr_size = Screen.height > Screen.width ? Screen.width : Screen.height;
        return scr_size / 100 * rate / (Camera.main.orthographicSize / 6f);
    }

    /// <summary>
    /// Joins the FindGameObjectsWithTag results for each tag in order; a tag passed twice lists its
    /// objects twice, and no tags give an empty array.
    /// </summary>
    public static GameObject[] FindGameObjectsByTags(params string[] tags)
    {
        List<GameObject> objs = new List<GameObject>();
        foreach (var tag in tags)
        {
            objs.AddRange(GameObject.FindGameObjectsWithTag(tag).ToList());
        }

        return objs.ToArray();
    }

    /// <summary>
    /// Cached in Awake and kept out of saves, since they are components of this same GameObject.
    /// </summary>
    [ES3NonSerializable] private Animator anim;
    [ES3NonSerializable] private BoxCollider2D BC;
    [ES3NonSerializable] private SpriteRenderer SR;

    [ES3NonSerializable] private AudioSource thissource;

    [ES3NonSerializable] public Material defmat;
    [ES3NonSerializable] public Material shownmat;
    [ES3NonSerializable] public Material chosenmat;

    public Item item;

    [Header("Sounds")] [ES3NonSerializable]
    public AudioClip anvil1;

    [ES3NonSerializable] public AudioClip anvil2;
    [ES3NonSerializable] public AudioClip anvil3;
    [ES3NonSerializable] public AudioClip anvil4;

    [ES3NonSerializable] public AudioClip anvilBad;

    [ES3NonSerializable] public AudioClip hammerFallen;

    [ES3NonSerializable] public AudioClip snoreSound;

    [ES3NonSerializable] public AudioClip carpenting1;
    [ES3NonSerializable] public AudioClip carpenting2;
    [ES3NonSerializable] public AudioClip carpenting3;
    [ES3NonSerializable] public AudioClip carpenting4;

    [ES3NonSerializable] public AudioClip buffSound;
    [ES3NonSerializable] public AudioClip debuffSound;

    [ES3NonSerializable] public List<AudioClip> yawnSounds;
    [ES3NonSerializable] public List<AudioClip> sneezeSounds;

    [Header("UI")] [ES3NonSerializable] public GUISkin main;
    /// <summary>
    /// Holds the text TextAdder has revealed so far; it is emptied in Awake, on a loaded Start, and
    /// by DialogueClear after the last character.
    /// </summary>
    [SaLoIgnorable] [SerializeField] string dialogueText;
    /// <summary>
    /// Set to text length / 10 + 1, so a 30-character phrase gives 4.
    /// </summary>
    private float textDuration;
    /// <summary>
    /// Cooldowns for the Show* dialogue methods, which set them to 600 or 900 after showing; a
    /// loaded Start resets them all to zero.
    /// </summary>
    [SerializeField] private float pacifistTimer;
    [SerializeField] private float twistTimer;
    [SerializeField] private float boughtTimer;
    [SerializeField] private float bookTimer;
    [SerializeField] private float unsuitableTimer;
    [SerializeField] private float noReadingTimer;
    [SerializeField] private float darkTimer;
    /// <summary>
    /// Awake fills each empty pool from the matching JSON resource under Phrases, so contents
    /// already set on the prefab or restored by a load are not duplicated.
    /// </summary>
    public List<Phrase> badOreDialogues;
    public List<Phrase> pacifistDialogues;
    public List<Phrase> twistDialogues;
    public List<Phrase> boughtItemDialogues;
    public List<Phrase> bookDialogues;
    public List<Phrase> unsuitableItemDialogues;
    public List<Phrase> noreadingDialogues;
    public List<Phrase> darkFearDialogues;
    public List<Phrase> gastroDialogues;
    public List<Phrase> buildingForbiddenDialogues;
    public List<Phrase> shoppingForbiddenDialogues;

    [ES3NonSerializable] public GUISkin orderSkin;
    [ES3NonSerializable] public Texture2D bigBox;
    [ES3NonSerializable] public Texture2D progressColor;
    [ES3NonSerializable] public Texture2D healthBar;
    [ES3NonSerializable] public Texture2D energyBar;
    [ES3NonSerializable] public Texture2D foodBar;
    [ES3NonSerializable] public Texture2D expBar;

    [ES3NonSerializable] public Texture2D sleepy;
    [ES3NonSerializable] public Texture2D sleepyMuch;
    [ES3NonSerializable] public Texture2D hungry;
    [ES3NonSerializable] public Texture2D hungryMuch;

    [ES3NonSerializable] public Sprite portrait;
    [ES3NonSerializable] public Sprite illPortrait;

    /// <summary>
    /// Runs before Start, so the component references, lists and phrase pools are ready when Start
    /// uses them.
    /// </summary>
    void Awake()
    {
        anim = GetComponent<Animator>();
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();

        thissource = GetComponent<AudioSource>();

        SetSound();

        // In the tutorial the child BuffScript is not looked up, so buff keeps its serialized
        // value.
        if (!Singleton<GameHandler>.Instance.tutorial)
        {
            buff = GetComponentInChildren<BuffScript>();
        }

        // InitList only replaces null lists, so the repeat call in Start for a new worker leaves
        // these unchanged.
        if (!isSave)
            InitList();

        dialogueText = string.Empty;

        if (badOreDialogues.Count < 1)
        {
            badOreDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Badore"));
        }

        if (pacifistDialogues.Count < 1)
        {
            pacifistDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Pacifist"));
        }

        if (twistDialogues.Count < 1)
        {
            twistDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Twist"));
        }

        if (boughtItemDialogues.Count < 1)
        {
            boughtItemDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Boughtitems"));
        }

        if (bookDialogues.Count < 1)
        {
            bookDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Books"));
        }

        if (unsuitableItemDialogues.Count < 1)
        {
            unsuitableItemDialogues.AddRange(
                TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Unsuitableitems"));
        }

        if (noreadingDialogues.Count < 1)
        {
            noreadingDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Noreading"));
        }

        if (darkFearDialogues.Count < 1)
        {
            darkFearDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/DarkFear"));
        }

        if (gastroDialogues.Count < 1)
        {
            gastroDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Gastrophobia"));
        }

        if (buildingForbiddenDialogues.Count < 1)
        {
            buildingForbiddenDialogues.AddRange(
                TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Buildingforbidden"));
        }

        if (shoppingForbiddenDialogues.Count < 1)
        {
            shoppingForbiddenDialogues.AddRange(
                TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Shoppingforbidden"));
        }
    }

    /// <summary>
    /// Creates the floating UI first; then a new worker is built from scratch, while a loaded
    /// worker has its transient state cleared and its links to furniture, UI, books and equipment
    /// rebuilt.
    /// </summary>
    void Start()
    {
        // A WorldCanvas object must exist in the scene; the new UI instance receives this worker
        // through Initialize.
        Instantiate(smithUI, GameObject.Find("WorldCanvas").transform).Initialize(this);

        if (!isSave)
        {
            InitList();
            trait?.Initialize();

            // Sums all skill levels; zero means no skills were assigned yet, so StatsSetter rolls
            // the needs, possibly a name, and four skill points.
            int a = 0;
            foreach (var sk in skillLevels)
            {
                a += sk.GetLevel();
            }

            if (a == 0)
            {
                StatsSetter();
            }

            // SetSmith sets justCame when the worker is built from a Smith definition. Such a
            // worker gets a random trait outside the tutorial unless its name matches one of the
            // four literals; a worker without the flag gets the PROTAGONIST trait with texture 10.
            if (justCame)
            {
                if (SceneManager.GetActiveScene().name != "Tutorial")
                {
                    if (name != "YiqOrDjXqcQKRNBS" && name != "ZcTQBsgVyiIjBraF" && name != "HqDjcDFcaSKgbTRN" &&
                        name != "SmithArthurShort")
                    {
                        AddRandomTrait();
                    }
                }
                else
                {
                    trait = null;
                }
            }
            else if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                // Requires GameHandler.traits to contain a PROTAGONIST trait, because the next
                // line dereferences the result of Find.
                trait = Singleton<GameHandler>.Instance.traits.Find(x => x.type == TraitsType.PROTAGONIST);
                trait.texture = Singleton<TraitsTextures>.Instance.Get(10);
            }
            else
            {
                trait = null;
            }

            if (SceneManager.GetActiveScene().name != "Tutorial")
            {
                // Outside the tutorial, the first entry of GameHandler's equipment list is given.
                // In the tutorial, a new INSTRUMENTS equipment with every value set to 1 is built
                // and marked as preferred instead.
                Singleton<GameHandler>.Instance.GiveEquipment(Singleton<GameHandler>.Instance.equipment[0], this);
            }
            else
            {
                equipment = new Equipment(Equipment.EquipmentTypes.INSTRUMENTS, 1, 1, 1, 1, 1, 1, null, "", "");
                preferredEquipment.Add(equipment);
            }

            // Marks the worker as initialized, so a later load takes the else branch instead of
            // rerolling stats and traits.
            isSave = true;
        }
        else
        {
            dialogueText = string.Empty;

            pacifistTimer = 0f;
            twistTimer = 0f;
            boughtTimer = 0f;
            bookTimer = 0f;
            unsuitableTimer = 0f;
            noReadingTimer = 0f;
            darkTimer = 0f;

            // With no workObject, the worker is stopped unless it is still MOVING or CLIMBING.
            if (workObject == null)
            {
                if (state != States.MOVING && state != States.CLIMBING)
                {
                    StopWorking(false);
                }
            }
            else
            {
                // Reclaims the furniture only if it has no worker and is not a MINE. occupied is
                // set only when the worker is not MOVING or CLIMBING, that is, when it is already
                // at the furniture.
                workAnim = false;
                if (workObject.GetComponent<FurnitureScript>().worker == null &&
                    workObject.GetComponent<FurnitureScript>().state != FurnitureTypes.MINE)
                {
                    workObject.GetComponent<FurnitureScript>().worker = gameObject;
                    if (state != States.MOVING && state != States.CLIMBING)
                        workObject.GetComponent<FurnitureScript>().occupied = true;
                }

                // SetItemAfterLoading resolves the item at the end of the frame, after the Start
                // calls of that frame have run.
                if (state == States.WORKING)
                {
                    StartCoroutine(SetItemAfterLoading());
                }
            }

            InitTextures();

            //give equipment values
            for (int i = 0; i < skillLevels.Count; i++)
            {
                // SMITH maps to workBonus, ORE to mineBonus and LOGS to sawBonus; GRIND, MELT and
                // WOOD use the bonuses of the same name, and other skill types are left as they
                // are. equipment must be non-null here.
                if (skillLevels[i].type == SkillType.SMITH)
                {
                    skillLevels[i].SetBonusLevel(equipment.workBonus);
                }

                if (skillLevels[i].type == SkillType.GRIND)
                {
                    skillLevels[i].SetBonusLevel(equipment.grindBonus);
                }

                if (skillLevels[i].type == SkillType.MELT)
                {
                    skillLevels[i].SetBonusLevel(equipment.meltBonus);
                }

                if (skillLevels[i].type == SkillType.ORE)
                {
                    skillLevels[i].SetBonusLevel(equipment.mineBonus);
                }

                if (skillLevels[i].type == SkillType.WOOD)
                {
                    skillLevels[i].SetBonusLevel(equipment.woodBonus);
                }

                if (skillLevels[i].type == SkillType.LOGS)
                {
                    skillLevels[i].SetBonusLevel(equipment.sawBonus);
                }
            }

            // Reopens the info panel if this worker was the chosen one.
            if (Singleton<GameHandler>.Instance.chosenSmith == this)
            {
                SerializedSingleton<InterfaceHandler>.Instance.OpenSmith(this);
            }

            // A book in progress whose bookshelf was lost is bound to the first bookshelf for
            // which HasBook returns false; it stays null if no such shelf exists, and an exception
            // is swallowed by the empty catch.
            if (currentBook != null && currentBook.name != "" && currentBook.bookshelf == null)
            {
                try
                {
                    currentBook.bookshelf = FindObjectsOfType<FurnitureScript>()
                        .FirstOrDefault(x => x.state == FurnitureTypes.BOOKSHELF && !x.HasBook(currentBook));
                }
                catch
                {
                }
            }

            StartCoroutine(SetEquipmentAfterLoading());
        }

        // Outside fair, father-tutorial and Christmas modes and outside the Tutorial scene, types
        // 5 and up swap in controllers[type - 5], so type 7 uses controllers[2].
        if (!Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsFatherTutorial() &&
            !Singleton<GameHandler>.Instance.IsChristmas())
        {
            if (SceneManager.GetActiveScene().name != "Tutorial" && type > 4)
            {
                anim.runtimeAnimatorController = controllers[type - 5];
            }
        }

        if (Singleton<GameHandler>.Instance.IsFair())
        {
            StartCoroutine(LoadAtFair());
        }
    }

    /// <summary>
    /// Waits for the end of the frame, then sets item through GetItem, which returns FindMinItem.
    /// </summary>
    IEnumerator SetItemAfterLoading()
    {
        yield return new WaitForEndOfFrame();
        item = GetItem();
    }

    /// <summary>
    /// Adds the equipment unless preferredEquipment already has an entry with the same non-empty
    /// title; equipment with an empty title is always added.
    /// </summary>
    IEnumerator SetEquipmentAfterLoading()
    {
        yield return new WaitForEndOfFrame();

        if (preferredEquipment.Find(x => x.title == equipment.title && x.title != "") == null)
        {
            preferredEquipment.Add(equipment);
        }
    }

    /// <summary>
    /// After one frame, loads fair save data into this component. The worker with the literal name
    /// checked here reads the ArthurFair key; any other worker reads ApprenticeFair, but only if
    /// that key exists and the run's FairWorker preference is not None.
    /// </summary>
    IEnumerator LoadAtFair()
    {
        yield return new WaitForEndOfFrame();
        if (name == "Arthur")
        {
            try
            {
                ES3.LoadInto<SmithScript>("ArthurFair", this);
                InitTextures();
                // Modifiers whose IsFulfilled is true are collected first and removed in a second
                // loop, because removing them inside the foreach would invalidate its enumerator.
                List<Modifier> temp = new List<Modifier>();
                foreach (var m in modifiers)
                {
                    if (m.IsFulfilled(this))
                    {
                        temp.Add(m);
                    }
                }

                foreach (var t in temp)
                {
                    modifiers.Remove(t);
                }

                // Carrying flags are cleared and work is stopped after the load; if anything
                // throws, the empty catch skips the remaining steps without reporting.
                carrying = false;
                carryingFood = false;
                carryingProducts = false;
                StopWorking(false);
            }
            catch
            {
            }
        }
        else if (PlayerPrefs.GetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}") != "None" &&
                 ES3.KeyExists("ApprenticeFair"))
        {
            try
            {
                ES3.LoadInto<SmithScript>("ApprenticeFair", this);
                InitTextures();
                List<Modifier> temp = new List<Modifier>();
                foreach (var m in modifiers)
                {
                    if (m.IsFulfilled(this))
                    {
                        temp.Add(m);
                    }
                }

                foreach (var t in temp)
                {
                    modifiers.Remove(t);
                }

                carrying = false;
                carryingFood = false;
                carryingProducts = false;
                StopWorking(false);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Replaces only null lists, so existing contents are kept and repeated calls change nothing.
    /// </summary>
    void InitList()
    {
        if (modifiers == null)
        {
            modifiers = new List<Modifier>();
        }

        if (workList == null)
        {
            workList = new List<Item>();
        }

        if (readBooks == null)
        {
            readBooks = new List<Book>();
        }

        if (availableBooks == null)
        {
            availableBooks = new List<Book>();
        }
    }

    /// <summary>
    /// Stops every coroutine on this component, including a running TextAdder chain, and any
    /// pending clear, then empties the text and starts revealing at index 0. text must be
    /// non-empty, because TextAdder reads index 0 before any check.
    /// </summary>
    private void ShowDialogueWindow(string text)
    {
        StopAllCoroutines();
        CancelInvoke("DialogueClear");
        dialogueText = string.Empty;
        StartCoroutine(TextAdder(text, 0));
        textDuration = text.Length / 10f + 1f;
    }

    /// <summary>
    /// Copies the name and portraits from a Smith definition and sets justCame, which makes Start
    /// for a new worker consider a random trait.
    /// </summary>
    public void SetSmith(Smith _smith)
    {
        name = _smith.name;
        justCame = true;

        portrait = _smith.portrait;
        illPortrait = _smith.illPortrait;
    }

    public void ShowBuildingForbidden()
    {
        // Random.Range with ints excludes the upper bound, so any index it gives is valid; an
        // empty pool would throw.
        ShowDialogueWindow(L.G(buildingForbiddenDialogues[Random.Range(0, buildingForbiddenDialogues.Count)].phrase));
    }

    public void ShowShoppingForbidden()
    {
        ShowDialogueWindow(L.G(shoppingForbiddenDialogues[Random.Range(0, shoppingForbiddenDialogues.Count)].phrase));
    }

    public void ShowPacifist()
    {
        ShowDialogueWindow(L.G(pacifistDialogues[Random.Range(0, pacifistDialogues.Count)].phrase));
        pacifistTimer = 600f;
    }

    /// <summary>
    /// Shows a phrase only when twistTimer is at or below zero, then sets it to 600 so the phrase
    /// does not repeat right away.
    /// </summary>
    public void ShowTwist()
    {
        if (twistTimer <= 0f)
        {
            ShowDialogueWindow(L.G(twistDialogues[Random.Range(0, twistDialogues.Count)].phrase));
            twistTimer = 600f;
        }
    }

    public void ShowBoughtItem()
    {
        if (boughtTimer <= 0f)
        {
            ShowDialogueWindow(L.G(boughtItemDialogues[Random.Range(0, boughtItemDialogues.Count)].phrase));
            boughtTimer = 900f;
        }
    }

    public void ShowBook()
    {
        if (bookTimer <= 0f)
        {
            ShowDialogueWindow(L.G(bookDialogues[Random.Range(0, bookDialogues.Count)].phrase));
            bookTimer = 900f;
        }
    }

    public void ShowUnsuitableInstrument()
    {
        if (unsuitableTimer <= 0f)
        {
            ShowDialogueWindow(L.G(unsuitableItemDialogues[Random.Range(0, unsuitableItemDialogues.Count)].phrase));
            unsuitableTimer = 600f;
        }
    }

    public void ShowNoReading()
    {
        if (noReadingTimer <= 0f)
        {
            ShowDialogueWindow(L.G(noreadingDialogues[Random.Range(0, noreadingDialogues.Count)].phrase));
            noReadingTimer = 600f;
        }
    }

    public void ShowDarkFear()
    {
        if (darkTimer <= 0f)
        {
            ShowDialogueWindow(L.G(darkFearDialogues[Random.Range(0, darkFearDialogues.Count)].phrase));
            darkTimer = 600f;
        }
    }

    public void ShowGastrophobia()
    {
        if (darkTimer <= 0f)
        {
            ShowDialogueWindow(L.G(gastroDialogues[Random.Range(0, gastroDialogues.Count)].phrase));
            darkTimer = 600f;
        }
    }

    /// <summary>
    /// Appends one character and waits 0.1 s of unscaled time, then starts a new coroutine for the
    /// next index instead of looping. After the last character, DialogueClear is scheduled through
    /// Invoke, whose 2 s delay follows Time.timeScale. A 20-character phrase takes about 2 s to
    /// appear.
    /// </summary>
    IEnumerator TextAdder(string finalText, int i)
    {
        dialogueText += finalText[i];
        yield return new WaitForSecondsRealtime(0.1f);
        if (++i < finalText.Length)
        {
            StartCoroutine(TextAdder(finalText, i));
        }
        else
        {
            Invoke("DialogueClear", 2f);
            yield break;
        }
    }

    private void DialogueClear()
    {
        dialogueText = string.Empty;
    }

    /// <summary>
    /// Volume is OverallLevel times SoundLevel, with defaults of 1 and 0.5; stored values of 0.8
    /// and 0.5 give 0.4. The AudioSource is fetched here if it is not cached yet.
    /// </summary>
    public void SetSound()
    {
        float volumeLevel = PlayerPrefs.GetFloat("OverallLevel", 1f);
        float soloVolumeLevel = PlayerPrefs.GetFloat("SoundLevel", 0.5f);

        if (thissource == null) thissource = GetComponent<AudioSource>();
        thissource.volume = volumeLevel * soloVolumeLevel;
    }

    /// <summary>
    /// Needs are always reset; only a worker with an empty name also gets a random name and skill
    /// points.
    /// </summary>
    private void StatsSetter()
    {
        sleep = Random.Range(90, 101);
        maxsleep = 100;
        satiety = 100f;
        maxsatiety = 100;

        if (name.Length < 1)
        {
            if (type == 7)
            {
                name = Singleton<GameHandler>.Instance.femaleNames[
                    Random.Range(0, Singleton<GameHandler>.Instance.femaleNames.Count)];
            }
            else
            {
                // Male names are drawn from index 1 upward, so entry 0 of names is never picked,
                // while the female list can use index 0.
                name = Singleton<GameHandler>.Instance.names[
                    Random.Range(1, Singleton<GameHandler>.Instance.names.Count)];
            }

            // Four AddLevel calls go to random skills with repeats allowed, so one skill can
            // receive all four.
            int skillToGive = 4;
            for (int i = 0; i < skillToGive; i++)
            {
                skillLevels[Random.Range(0, skillLevels.Count)].AddLevel();
            }
        }
    }

    /// <summary>
    /// Returns the first skill of that type, or null. The work-time helpers call GetLevel on the
    /// result without checking, so every skill type they use must exist.
    /// </summary>
    public SkillLevel GetSkill(SkillType _type)
    {
        return skillLevels.Find(x => x.type == _type);
    }

    #region Work time

    /// <summary>
    /// Starts at 30. DWELLER gives 27 on floor 0 or above and 33 below. RUSHOFPOWER, with satiety
    /// and sleep both at least 75, then adds 30 %, so 27 becomes 35.1.
    /// </summary>
    private float BasicWorkTime()
    {
        float wtime = 30f;
        if (HasModifier(ModifiersType.DWELLER))
        {
            wtime += floor >= 0 ? -3 : 3;
        }

        if (HasModifier(ModifiersType.RUSHOFPOWER) && satiety >= 75f && sleep >= 75f)
        {
            wtime += wtime * 0.3f;
        }

        return wtime;
    }

    /// <summary>
    /// Three per SMITH level, so level 4 gives 12; the grind and log helpers use the same rule for
    /// their own skills.
    /// </summary>
    private float AnvilWorkTime()
    {
        return 3 * GetSkill(SkillType.SMITH).GetLevel();
    }

    /// <summary>
    /// CALLOSITY adds a flat 3 after the level multiple, so level 2 gives 9.
    /// </summary>
    private float WoodWorkTime()
    {
        float wtime = 3 * GetSkill(SkillType.WOOD).GetLevel();
        if (HasModifier(ModifiersType.CALLOSITY))
        {
            wtime += 3;
        }

        return wtime;
    }

    private float GrindWorkTime()
    {
        return 3 * GetSkill(SkillType.GRIND).GetLevel();
    }

    private float LogWorkTime()
    {
        return 3 * GetSkill(SkillType.LOGS).GetLevel();
    }

    #endregion

    #region Furniture settings

    /// <summary>
    /// Used by SetItemAfterLoading to restore item for a worker loaded in the WORKING state.
    /// </summary>
    private Item GetItem()
    {
        return FindMinItem();
    }

    #endregion

    /// <summary>
    /// Indexed by type - 5 in Start.
    /// </summary>
    [SerializeField] private List<RuntimeAnimatorController> controllers;
    /// <summary>
    /// Instantiated under WorldCanvas once in each Start call.
    /// </summary>
    [SerializeField] private SmithAnchorUI smithUI;

    /// <summary>
    /// False until Start has set up a new worker; a true value restored from a save makes Awake
    /// skip InitList and Start take the load branch.
    /// </summary>
    public bool isSave;

    private Vector3 screenPos;
}
