/*
 * Declares the enums and shared fields of the GameHandler singleton. They cover menu and mode
 * state, game-mode flags, time, building and room customisation, furniture catalogues, market
 * goods, selling, fading, quests, local events and many Texture2D and GUISkin assets for Unity's
 * immediate-mode GUI. Unity attributes decide where each value comes from. Public and
 * [SerializeField] fields are filled in the inspector and [Header] groups them there, while plain
 * private fields start at their C# defaults on every run. Easy Save 3 attributes divide the state
 * further: [ES3NonSerializable] keeps asset references and open-menu flags out of saved data.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.UI;
using NaughtyAttributes;
using System;
using System.Collections.Generic;

public partial class GameHandler : Singleton<GameHandler>
{
    #region Enums
    /// <summary>
    /// The members have no explicit values, so they are numbered from 0 in declaration order: none
    /// is 0, customise is 11, DIALOGUE is 12 and PART is 27. Unity serializes enum fields such as
    /// menuType by that integer. Inserting or reordering members therefore makes values already
    /// stored in scenes or prefabs resolve to a different member.
    /// </summary>
    public enum BuildTypes
    {
        /// <summary>
        /// As member 0, none is what any BuildTypes field, array slot or default(BuildTypes) holds
        /// until something assigns it.
        /// </summary>
        none,
        roof,
        back,
        floor,
        furniture,
        doors,
        finish,
        crane,
        month,
        anvil,
        grind,
        customise,
        DIALOGUE,
        PAUSED,
        ROOMTYPECHOICE,
        DECISIONCHOICE,
        CUSTOMIZATION,
        /// <summary>
        /// BUILDING, DEFAULT, PLACEMENT and TYPECHOICE also appear in GameModes, but with different
        /// numbers: 17, 18, 20 and 22 here against 3, 5, 4 and 8 there. An integer cast between the
        /// two enums therefore does not keep the member name; (GameModes)BuildTypes.BUILDING is not
        /// GameModes.BUILDING.
        /// </summary>
        BUILDING,
        DEFAULT,
        LOCATION,
        PLACEMENT,
        REPLACEMENT,
        TYPECHOICE,
        SELLITEM,
        COMPLEXORDER,
        SELLCANDLE,
        SELLFOOD,
        PART
    }


    /// <summary>
    /// Numbered 0 to 8 in declaration order: tutorial 0, campaign 1, demo 2, then BUILDING 3
    /// through TYPECHOICE 8. Because tutorial is 0, it is the value an unassigned gameMode field
    /// reads as.
    /// </summary>
    public enum GameModes
    {
        tutorial,
        campaign,
        demo,
        BUILDING,
        PLACEMENT,
        DEFAULT,
        CONSTRUCTIONCHOICE,
        FURNITURECHOICE,
        TYPECHOICE
    }
    #endregion

    #region Variables
    /// <summary>
    /// These are independent booleans, separate from the gameMode enum declared further down.
    /// Nothing in these declarations links their values, so keeping them consistent is up to
    /// whatever assigns them.
    /// </summary>
    [Header("Game modes")]
    public bool debugMode;
    public bool tutorial;
    public bool campaign;
    public bool demo;
    public bool isSave;

    // ITEMS
    [Header("Items")]
    public int tentLevel;
    /// <summary>
    /// Both are inspector-filled List&lt;int&gt; with independent lengths. Reading an index at or
    /// past Count throws ArgumentOutOfRangeException rather than returning 0.
    /// </summary>
    public List<int> tentPrices;
    public List<int> tentReknown;
    /// <summary>
    /// Private without [SerializeField], so Unity does not serialize it. Like uniqueID below, it
    /// starts at its C# default (false, 0) on every run.
    /// </summary>
    bool hasAvailableItem;
    int uniqueID;

    /// <summary>
    /// These six layout floats are private and unserialized. Each starts at 0 on every run and
    /// holds no inspector value until code assigns it.
    /// </summary>
    float buttonX;
    float buttonY;
    float buttonWidth;
    float buttonHeight;
    float buttonGapX;
    float buttonGapY;


    //ARTIFACTS
    [Header("Modifiers")]
    public bool woodenItems;
    public bool grindItems;
    /// <summary>
    /// Plain public ints with no range attribute. Unity serializes them, and because they lack
    /// [ES3NonSerializable], Easy Save 3 includes them in saved data too.
    /// </summary>
    public int workbenchesCount;
    public int grindStonesCount;

    // SETTINGS
    [ES3NonSerializable] public GameObject optionsCanvas;

    // TIME
    [Header("Time")]
    public int curTime;
    /// <summary>
    /// Private and unserialized, so it starts at 0 on each run, whereas curTime above is public and
    /// keeps whatever Unity or a load gives it.
    /// </summary>
    int prevTime;

    // BUILDING
    [Header("Building")]
    [ES3NonSerializable] public bool menuOpen;
    /// <summary>
    /// Unity stores this field as the integer of its BuildTypes member, so the order of that enum
    /// matters for values already set in scenes or prefabs. An unset field reads as none.
    /// </summary>
    public BuildTypes menuType;
    /// <summary>
    /// An unset field reads as GameModes.tutorial, member 0.
    /// </summary>
    public GameModes gameMode;

    public List<bool> roomsBuilt;
    public List<GameObject> roomsAdder;

    /// <summary>
    /// [SerializeField] lets Unity serialize this private list and show it in the inspector, while
    /// other classes still cannot reach it directly. The same holds for every private
    /// [SerializeField] field below.
    /// </summary>
    [SerializeField] List<RoomScript> rooms;
    public Sprite candleSprite;

    public int expense;
    public bool woodOpen;

    /// <summary>
    /// marketMenu, unitMenu and journalMenu carry [ES3NonSerializable], as menuOpen does above.
    /// Easy Save 3 therefore leaves them out of saved data, and saved data records no open menu.
    /// The journal counters below have no such attribute and are saved.
    /// </summary>
    [ES3NonSerializable] public bool marketMenu;
    [ES3NonSerializable] public bool unitMenu;
    [ES3NonSerializable] public bool journalMenu;
    /// <summary>
    /// For a serialized field, Unity applies the = 0 initializer only when the component is first
    /// created or reset. After that, the value stored in the scene or prefab wins, so editing these
    /// initializers does not change existing instances.
    /// </summary>
    public int journalInt = 0;
    public int journalType = 0;
    public int journalIntPrevious = 0;
    public int journalIntStats = 0;
    public int journalIntChapter = 0;

    public bool uiHover;
    public bool resourcesHover;
    public bool chosenHover;
    public bool menusHover;
    public bool itemHover;

    public List<Vector2> borders;

    // NAMES
    public List<string> names;
    public List<string> femaleNames;

    [ES3NonSerializable] public List<Portrait> dialoguePortraits;

    // SPRITES
    [ES3NonSerializable] public List<Sprite> portraits;
    [ES3NonSerializable] public List<Sprite> illPortraits;

    /// <summary>
    /// Public and without [ES3NonSerializable], so Easy Save 3 writes this list of SmithScript
    /// references along with the object's other public state.
    /// </summary>
    public List<SmithScript> smiths;

    /// <summary>
    /// A single reference kept apart from the smiths list. Nothing in these declarations requires
    /// it to be one of that list's entries, and it may be null.
    /// </summary>
    public SmithScript chosenSmith;

    public GameObject smith;

    // SOUND
    [Header("Sound")]
    public AudioSource soundSource;
    public AudioSource ambienceSource;
    public AudioClip paymentSound;
    public AudioClip dayAmbient;
    public AudioClip nightAmbient;
    public AudioClip questCompleteSound;
    public AudioClip questFailedSound;

    #region Style
    // BOOKS AND BOOKSHELVES
    [Header("Books and bookshelves")]
    public FurnitureScript bookshelfToFill;
    public List<string> bookNames;
    [ES3NonSerializable] public List<Texture2D> bookst;
    [ES3NonSerializable] public List<Texture2D> uniqueItemst;
    #endregion

    #region CUSTOMISATION AND TYPES AND FURNITURE
    // CUSTOMISATION AND TYPES
    [Header("Customisation, types and furniture")]
    public RoomScript roomToCustomize;
    public BuildRoom roomToBuild;
    public bool forbiddenToPlace;
    public float forbiddenTimer;
    public int customInt;
    /// <summary>
    /// The seven RoomPart lists are separate inspector lists with independent lengths. An index
    /// that is valid for roofs may be out of range for ladders or minefloors.
    /// </summary>
    public List<RoomPart> roofs;
    public List<RoomPart> backs;
    public List<RoomPart> doors;
    public List<RoomPart> floors;
    public List<RoomPart> minebacks;
    public List<RoomPart> ladders;
    public List<RoomPart> minefloors;
    public int customPrice;
    /// <summary>
    /// Private and unserialized, so it is Vector3.zero until code assigns it.
    /// </summary>
    Vector3 roomPos;

    [ES3NonSerializable] public Material defMat;
    [ES3NonSerializable] public Material shadowMat;

    [ES3NonSerializable] public Color allowedColor;
    [ES3NonSerializable] public Color forbiddenColor;

    #region Textures
    #region Customisation
    public Vector2 furnitureSize;
    public Vector2 furnitureOffset;

    public Texture2D customBackground;
    public Texture2D typeChoiceBackground;
    public Texture2D typeChoiceForeground;
    public Texture2D roomTypeChoiceForeground;
    public Texture2D roomTypeChoiceDownForeground;
    public Texture2D frame;
    #endregion

    #region Building
    /// <summary>
    /// Each of the eight outline textures (roof, flat roof, back, doors, floor, back door, mine
    /// back, ladder) has a Hover counterpart declared after it. returnBack has none.
    /// </summary>
    public Texture2D outlineRoof;
    public Texture2D outlineRoofFlat;
    public Texture2D outlineBack;
    public Texture2D outlineDoors;
    public Texture2D outlineFloor;
    public Texture2D outlineBackDoor;
    public Texture2D outlineRoofHover;
    public Texture2D outlineRoofFlatHover;
    public Texture2D outlineBackHover;
    public Texture2D outlineDoorsHover;
    public Texture2D outlineFloorHover;
    public Texture2D outlineBackDoorHover;
    public Texture2D outlineMineBack;
    public Texture2D outlineLadder;
    public Texture2D outlineMineBackHover;
    public Texture2D outlineLadderHover;
    public Texture2D returnBack;
    #endregion
    #endregion

    #region Styles
    #region Room styles
    #region Customisation
    public GUISkin customRoof;
    public GUISkin customDoor;
    public GUISkin customFloor;
    public GUISkin customWalls;
    #endregion

    #region Room parts
    /// <summary>
    /// The room-part skins come in numbered sets of four for roof, back, backUnder, doors, ladders,
    /// floor and floorUnder. They are separate fields rather than lists, so they cannot be picked
    /// by index, and a fifth style needs a new field in each set.
    /// </summary>
    public GUISkin roof1;
    public GUISkin roof2;
    public GUISkin roof3;
    public GUISkin roof4;

    public GUISkin back1;
    public GUISkin back2;
    public GUISkin back3;
    public GUISkin back4;
    public GUISkin backUnder1;
    public GUISkin backUnder2;
    public GUISkin backUnder3;
    public GUISkin backUnder4;

    public GUISkin doors1;
    public GUISkin doors2;
    public GUISkin doors3;
    public GUISkin doors4;
    public GUISkin ladders1;
    public GUISkin ladders2;
    public GUISkin ladders3;
    public GUISkin ladders4;

    public GUISkin floor1;
    public GUISkin floor2;
    public GUISkin floor3;
    public GUISkin floor4;
    public GUISkin floorUnder1;
    public GUISkin floorUnder2;
    public GUISkin floorUnder3;
    public GUISkin floorUnder4;
    #endregion

    #region Misc
    public GUISkin skinLocked;
    public GUISkin skinLockedBig;
    public GUISkin skinReturn;
    #endregion

    #region Unit menus
    public GUISkin unitmenubutton;
    public GUISkin unitmenubuttonChosen;
    public GUISkin unitmenubuttonIll;
    #endregion

    #region Type choice
    /// <summary>
    /// Private and unserialized, so it is null until code assigns it, unlike the [SerializeField]
    /// skins below that the inspector fills. roomCustomType likewise starts at 0 on every run.
    /// </summary>
    GUISkin tmpSkin;
    public int tempRoomType;
    int roomCustomType;

    [SerializeField] GUISkin roofLeft;
    [SerializeField] GUISkin roofMid;
    [SerializeField] GUISkin roofRight;
    [SerializeField] GUISkin roofNone;

    [SerializeField] GUISkin roomMain;
    [SerializeField] GUISkin roomBalcony;

    [SerializeField] GUISkin livingRooms;
    [SerializeField] GUISkin workingRooms;
    [SerializeField] GUISkin trainingRooms;

    public GUISkin livingRoom;
    public GUISkin kitchen;
    public GUISkin library;
    public GUISkin trainingRoom;
    public GUISkin workshop;
    public GUISkin logroom;
    public GUISkin mine;
    public GUISkin storage;
    #endregion
    #endregion

    #region Furniture 
    // FURNITURE 
    public GameObject furnitureObject;
    public Texture2D furnitureBack;

    /// <summary>
    /// A LayerMask is a bitmask with one bit per Unity layer, chosen in the inspector. A mask of 0
    /// matches no layer at all.
    /// </summary>
    public LayerMask furnitureLayer;

    public int furnitureType;
    public int furnitureIndex;
    public int furniturePrice;

    public float leftBorderPlacement;
    public float rightBorderPlacement;
    public float lowerPos;

    /// <summary>
    /// Private and unserialized, so it starts at 0 each run.
    /// </summary>
    float mousePosX;
    [ES3NonSerializable] public GameObject bed;
    [ES3NonSerializable] public GameObject chair;
    [ES3NonSerializable] public GameObject table;
    [ES3NonSerializable] public GameObject chest;
    [ES3NonSerializable] public GameObject bookshelf;
    [ES3NonSerializable] public GameObject workbench;
    [ES3NonSerializable] public GameObject woodworkbench;
    [ES3NonSerializable] public GameObject lograck;
    [ES3NonSerializable] public GameObject candle;
    [ES3NonSerializable] public GameObject mineEntrance;

    /// <summary>
    /// These Furniture lists carry no [ES3NonSerializable] and so are written to saved data, while
    /// the Sprite and Texture2D lists of the same eight categories below are excluded. Each list's
    /// length is set separately in the inspector, so nothing here keeps equal indices in step
    /// across them.
    /// </summary>
    public List<Furniture> beds;
    public List<Furniture> chairs;
    public List<Furniture> tables;
    public List<Furniture> chests;
    public List<Furniture> bookshelves;
    public List<Furniture> workbenches;
    public List<Furniture> minebenches;
    public List<Furniture> foodracks;

    [ES3NonSerializable] public List<Sprite> bedss;
    [ES3NonSerializable] public List<Sprite> chairss;
    [ES3NonSerializable] public List<Sprite> tabless;
    [ES3NonSerializable] public List<Sprite> chestss;
    [ES3NonSerializable] public List<Sprite> bookshelvess;
    [ES3NonSerializable] public List<Sprite> workbenchess;
    [ES3NonSerializable] public List<Sprite> minebenchess;
    [ES3NonSerializable] public List<Sprite> foodrackss;

    [ES3NonSerializable] public List<Texture2D> bedst;
    [ES3NonSerializable] public List<Texture2D> chairst;
    [ES3NonSerializable] public List<Texture2D> tablest;
    [ES3NonSerializable] public List<Texture2D> chestst;
    [ES3NonSerializable] public List<Texture2D> bookshelvest;
    [ES3NonSerializable] public List<Texture2D> workbenchest;
    [ES3NonSerializable] public List<Texture2D> minebenchest;
    [ES3NonSerializable] public List<Texture2D> foodrackst;

    public List<int> chestsCapacity;
    public List<int> logracksCapacity;

    #region STYLE
    [ES3NonSerializable] public GUISkin bedsSkin;
    [ES3NonSerializable] public GUISkin chestSkin;
    [ES3NonSerializable] public GUISkin kitchenSkin;
    [ES3NonSerializable] public GUISkin chairsSkin;
    [ES3NonSerializable] public GUISkin tablesSkin;
    [ES3NonSerializable] public GUISkin workshopSkin;

    [ES3NonSerializable] public GUISkin furnitureSkin;
    [ES3NonSerializable] public GUISkin furnitureSkinHighlight;
    [ES3NonSerializable] public GUISkin furnitureUnavailable;
    [ES3NonSerializable] public GUISkin foodRoomSkin;

    [ES3NonSerializable] public Texture2D bedSkinChosen;
    [ES3NonSerializable] public Texture2D chestChosen;
    [ES3NonSerializable] public Texture2D kitchenChosen;
    [ES3NonSerializable] public Texture2D chairsChosen;
    [ES3NonSerializable] public Texture2D tablesChosen;
    [ES3NonSerializable] public Texture2D workshopChosen;
    [ES3NonSerializable] public Texture2D foodRoomChosen;
    #endregion
    #endregion

    #region Statistics
    // STATS
    [Header("Statistics")]
    public List<Statistics> stats;

    [ES3NonSerializable] public Texture2D statisticsIcons;

    /// <summary>
    /// Eleven portrait textures are declared here, but only seven Forbidden variants follow. Four
    /// of these portraits have no Forbidden counterpart to fall back on.
    /// </summary>
    [ES3NonSerializable] public Texture2D peasantPortrait;
    [ES3NonSerializable] public Texture2D soldierPortrait;
    [ES3NonSerializable] public Texture2D knightPortrait;
    [ES3NonSerializable] public Texture2D hunterPortrait;
    [ES3NonSerializable] public Texture2D monkPortrait;
    [ES3NonSerializable] public Texture2D witchPortrait;
    [ES3NonSerializable] public Texture2D mixedMerchantPortrait;
    [ES3NonSerializable] public Texture2D campaignMerchantPortrait;
    [ES3NonSerializable] public Texture2D merchantPortrait;
    [ES3NonSerializable] public Texture2D vladPortrait;
    [ES3NonSerializable] public Texture2D readerPortrait;

    [ES3NonSerializable] public Texture2D peasantPortraitForbidden;
    [ES3NonSerializable] public Texture2D soldierPortraitForbidden;
    [ES3NonSerializable] public Texture2D knightPortraitForbidden;
    [ES3NonSerializable] public Texture2D hunterPortraitForbidden;
    [ES3NonSerializable] public Texture2D monkPortraitForbidden;
    [ES3NonSerializable] public Texture2D witchPortraitForbidden;
    [ES3NonSerializable] public Texture2D merchantPortraitForbidden;
    #endregion
    #endregion
    #endregion

    #region MARKET
    // MARKET
    [Header("Market")]
    public bool horseArrived;
    public GameObject horse;
    public int marketInt;
    public int consumableInt;
    public int equipmentInt;
    public int woodsInt;
    [SerializeField] PorterContainer PC;

    #region STYLE
    [ES3NonSerializable] public Texture2D marketBackground;
    [ES3NonSerializable] public Texture2D othersBackground;
    [ES3NonSerializable] public Texture2D marketArt;
    [ES3NonSerializable] public Texture2D englandArt;
    [ES3NonSerializable] public Texture2D tradingUnavailable;

    [ES3NonSerializable] public List<Texture2D> consumablest;
    [ES3NonSerializable] public List<Texture2D> consumablestwicet;
    [ES3NonSerializable] public List<Texture2D> woodst;
    [ES3NonSerializable] public List<Texture2D> woodstwicet;
    /// <summary>
    /// Unlike the texture lists around it, this Sprite list has no [ES3NonSerializable], so Easy
    /// Save 3 includes it when the object is saved.
    /// </summary>
    public List<Sprite> equipmentst;
    [ES3NonSerializable] public List<Texture2D> foodt;

    [SerializeField] List<Good> consumables;
    [SerializeField] List<Good> foods;
    [SerializeField] List<Good> woods;

    public GUISkin oreSkin;
    public GUISkin equipmentSkin;
    public GUISkin foodmarketSkin;
    public GUISkin bookmarketSkin;
    public GUISkin antoniomarketSkin;
    public GUISkin logSkin;

    #endregion
    #region THE REST

    // items
    [ES3Serializable]
    public List<Equipment> equipment;

    [ES3NonSerializable] public Texture2D equipmentBack;
    [ES3NonSerializable] public Texture2D noEquipment;
    [ES3NonSerializable] public Texture2D miningtFirst;
    [ES3NonSerializable] public Texture2D guardtFirst;

    /// <summary>
    /// [Header] only draws the Filter label above forbiddenTitles in the inspector and has no
    /// effect at run time.
    /// </summary>
    [Header("Filter")] 
    public List<Titles> forbiddenTitles;
    public GUISkin filterNo;
    public GUISkin filterYes;
    #endregion
    #endregion

    #region SELLING AN ITEM
    // SELLING AN ITEM
    [Header("Sell an item")]
    public FurnitureScript itemToSell;
    public FoodScript foodToThrow;
    public CandleScript candleToThrow;
    /// <summary>
    /// Private and unserialized, so it is Vector3.zero until assigned and is not restored by either
    /// Unity serialization or a load.
    /// </summary>
    Vector3 oldPos;
    #endregion

    #region Fading
    // FADING
    [Header("Fade")]
    public Texture2D fadeTexture;
    public int fadeType;
    /// <summary>
    /// [HideInInspector] hides the field from the inspector, but Unity still serializes it, so a
    /// value already stored in the scene keeps loading even though it can no longer be edited
    /// there.
    /// </summary>
    [HideInInspector] public bool faded;
    public bool fadingOut;
    [SerializeField] float fadeDuration;
    [SerializeField] float maxFadeDuration;
    /// <summary>
    /// Both are private and unserialized, so arrowType and arrowScale start at 0 on every run.
    /// </summary>
    int arrowType;
    float arrowScale;
    #endregion

    #region UI
    // UI
    [Header("UI")]
    public GUISkin main;

    #region Textures
    #region Styles
    public GUISkin moveItem;
    public GUISkin buildSkin;
    public GUISkin marketSkin;
    public GUISkin unitSkin;
    public GUISkin journalSkin;
    public GUISkin cancel;
    public GUISkin tick;
    public GUISkin tickHighlight;
    public GUISkin leftArrow;
    public GUISkin rightArrow;
    public GUISkin fireSkin;
    #endregion

    public Texture2D chosent;
    public Texture2D chosentblack;
    public Texture2D chosentblackModifier;
    public Texture2D chosentblackEnergy;
    public Texture2D chosentblackHunger;
    public Texture2D chosentEquipment;
    public Texture2D chosentMood;
    public Texture2D whiteOutline;
    public Texture2D arrow;

    // BOXES
    public Texture2D smallBox;
    public Texture2D mediumBox;
    public Texture2D bigBox;
    #endregion

    #region Random other UI
    // TUTORIAL
    public Texture2D tutorialMenu;
    public Texture2D tutorialMenu2;
    public Texture2D tutorialFame;
    public Texture2D tutorialOre;
    public Texture2D itemTexture;

    // RESOURCES
    public Texture2D coint;
    public Texture2D ingotst;
    public Texture2D woodt;
    public Texture2D vegetablest;
    #endregion

    #region Journal
    public Texture2D journalOutline;

    public Texture2D journalBack;
    public Texture2D journalBackStats;
    public Texture2D journalBackWorkers;
    public Texture2D journalBackOrders;
    public Texture2D journalBackSkills;
    public Texture2D journalBackQuests;
    public Texture2D journalBackChapter;

    public Texture2D chapterMark;
    public Texture2D globalOrderBackgroundEng;
    public Texture2D globalOrderBackgroundFr;
    public Texture2D globalOrderBackgroundBandits;
    public Texture2D globalOrderBackgroundChurch;
    public Texture2D globalOrderBackgroundWitches;
    public Texture2D journalLine;
    public Texture2D orderMark;
    public Texture2D noQuests;

    public List<Texture2D> globalOrdersModifiers;

    public GUISkin closeBook;
    public GUISkin leftArrowBook;
    public GUISkin homeBook;
    public GUISkin rightArrowBook;
    public GUISkin switchBook;
    public GUISkin switchBookBack;
    public GUISkin switchBookStats;
    public GUISkin switchBookWorkers;
    public GUISkin switchBookOrders;
    public GUISkin switchBookSkills;
    public GUISkin switchBookSaga;
    public GUISkin switchBookList;
    public GUISkin acceptOrder;
    public GUISkin declineOrder;
    #endregion

    #region Misc buttons
    public GUISkin autoSleep;
    public GUISkin autoSleepOn;
    public GUISkin autoAnvil;
    public GUISkin autoWork;
    public GUISkin autoFurnace;
    public GUISkin autoGrind;

    public GUISkin buySkin;
    public GUISkin buyMarketSkin;
    public GUISkin buyMarketSkinHighlight;
    public GUISkin sellSkin;
    public GUISkin trySkin;

    public GUISkin rerollSkin;
    public GUISkin bookSkin;
    public GUISkin foodSkin;
    public GUISkin candleSkin;
    public GUISkin throwSkin;
    #endregion

    #region Misc UI items
    public Texture2D sellTextureBack;
    public Texture2D sellTextureForbidden;
    public Texture2D sellTexture;
    public Texture2D lockTexture;
    public Texture2D lockTextureSmall;
    public Texture2D soldTexture;
    public Texture2D black;
    public Texture2D white;
    public Texture2D pauseBackground;
    public GUISkin pauseskin;
    public GUISkin pauseskinGray;

    public Texture2D sellItemTexture;
    public Texture2D sellBookshelfTexture;
    public Texture2D upItemTexture;

    public Texture2D foodTexture;

    public Texture2D crown;
    public Texture2D scotTexture;
    public Texture2D scotWideTexture;

    /// <summary>
    /// A UnityEngine.UI Image, so unlike the GUISkin and Texture2D fields around it, this refers to
    /// a canvas-based UI component in the scene rather than an asset for immediate-mode drawing.
    /// </summary>
    [SerializeField] Image choiceImage;

    public Texture2D banditsFlag;
    public Texture2D churchFlag;
    public Texture2D englishFlag;
    public Texture2D frenchFlag;

    public Texture2D whitet;
    public GUISkin equipmentButton;
    public GUISkin basketButton;

    public GUISkin lightning;
    public GUISkin timeout;

    [SerializeField] Texture2D spellActive;
    [SerializeField] Texture2D sixthSenseTexture;
    #endregion

    // MENU BACKGROUNDS
    [SerializeField] Texture2D orderConfirmBackground;
    [SerializeField] Texture2D orderConfirmForward;
    [SerializeField] Texture2D taxConfirmBackground;
    [SerializeField] Texture2D taxConfirmForward;
    [SerializeField] Texture2D taxFlagBandits;
    [SerializeField] Texture2D taxFlagEngland;
    [SerializeField] Texture2D taxFlagFrance;
    [SerializeField] Texture2D taxFlagChurch;
    [SerializeField] Texture2D taxFlagWitches;
    [SerializeField] Texture2D taxLocked;

    [SerializeField] GUISkin orderConfirm;
    [SerializeField] GUISkin orderDecline;

    #region Pause, building, painting and furniture
    [SerializeField] GUISkin skinPainting;
    [SerializeField] GUISkin skinBuilding;
    [SerializeField] GUISkin skinPlacing;
    [SerializeField] GUISkin skinFurniture;
    [SerializeField] GUISkin skinConstruction;
    [SerializeField] GUISkin skinType;
    #endregion

    #region Pause
    [SerializeField] Texture2D pauseTexture;
    #endregion

    #region Questing system
    [SerializeField] Texture2D questBackground;
    [SerializeField] Texture2D questComplete;
    [SerializeField] Texture2D questFailed;
    [SerializeField] Texture2D modifierBackground;
    [SerializeField] Texture2D modifierForeground;

    /// <summary>
    /// France and England each get three debuff textures, three buff textures and a Good/Bad pair.
    /// Bandits, church and witches below get only two of each, so a third tier exists only for
    /// France and England.
    /// </summary>
    [SerializeField] Texture2D franceDebuff;
    [SerializeField] Texture2D franceDebuffTwo;
    [SerializeField] Texture2D franceDebuffThree;
    [SerializeField] Texture2D franceBuffOne;
    [SerializeField] Texture2D franceBuffTwo;
    [SerializeField] Texture2D franceBuffThree;
    [SerializeField] Texture2D franceGood;
    [SerializeField] Texture2D franceBad;

    [SerializeField] Texture2D englandDebuff;
    [SerializeField] Texture2D englandDebuffTwo;
    [SerializeField] Texture2D englandDebuffThree;
    [SerializeField] Texture2D englandBuffOne;
    [SerializeField] Texture2D englandBuffTwo;
    [SerializeField] Texture2D englandBuffThree;
    [SerializeField] Texture2D englandGood;
    [SerializeField] Texture2D englandBad;

    [SerializeField] Texture2D banditsDebuff;
    [SerializeField] Texture2D banditsDebuffTwo;
    [SerializeField] Texture2D banditsBuffOne;
    [SerializeField] Texture2D banditsBuffTwo;
    [SerializeField] Texture2D banditsGood;
    [SerializeField] Texture2D banditsBad;

    [SerializeField] Texture2D churchDebuff;
    [SerializeField] Texture2D churchDebuffTwo;
    [SerializeField] Texture2D churchBuffOne;
    [SerializeField] Texture2D churchBuffTwo;
    [SerializeField] Texture2D churchGood;
    [SerializeField] Texture2D churchBad;

    [SerializeField] Texture2D witchesDebuff;
    [SerializeField] Texture2D witchesDebuffTwo;
    [SerializeField] Texture2D witchesBuffOne;
    [SerializeField] Texture2D witchesBuffTwo;
    [SerializeField] Texture2D witchesGood;
    [SerializeField] Texture2D witchesBad;

    /// <summary>
    /// The Up/Down pairs cover bandits, England, France, witches, monks and money. There is no
    /// church pair among them.
    /// </summary>
    [SerializeField] Texture2D banditsUp;
    [SerializeField] Texture2D banditsDown;

    [SerializeField] Texture2D englandUp;
    [SerializeField] Texture2D englandDown;

    [SerializeField] Texture2D franceUp;
    [SerializeField] Texture2D franceDown;

    [SerializeField] Texture2D witchesUp;
    [SerializeField] Texture2D witchesDown;

    [SerializeField] Texture2D monksUp;
    [SerializeField] Texture2D monksDown;

    [SerializeField] Texture2D moneyUp;
    [SerializeField] Texture2D moneyDown;

    [SerializeField] QuestEntity uiQuest;
    AudioController AC;
    #endregion

    #region Local events
    [SerializeField] LocalEvent currentEvent;
    [SerializeField] Texture2D decisionBackground;
    [SerializeField] Texture2D decisionForeground;
    [SerializeField] Texture2D decisionBigBackground;
    [SerializeField] Texture2D decisionBigForeground;
    /// <summary>
    /// A serialized int, so a fresh component and an unset inspector entry both hold 0.
    /// </summary>
    [SerializeField] int chosenDecision;
    [SerializeField] GUISkin decisionButton;
    [SerializeField] GUISkin okButton;
    [SerializeField] GUISkin addButton;
    [SerializeField] GUISkin workersButton;
    [SerializeField] Texture2D chosenDecisionTexture;
    [SerializeField] Texture2D okButtonLocked;

    [SerializeField] bool workersChoice;
    [SerializeField] float workersChoiceY;
    #endregion

    #region NPCs
    [SerializeField] NPCScript orderNPC;
    #endregion

    #region Complexity
    [SerializeField] Texture2D complexBackground;
    [SerializeField] Texture2D complexForeground;
    [SerializeField] Texture2D doctorComing;
    [SerializeField] GUISkin acceptComplex;
    [SerializeField] GUISkin refuseComplex;
    [SerializeField] GUISkin refuseComplexDisabled;
    [SerializeField] GUISkin ironItem;
    [SerializeField] GUISkin woodenItem;
    [SerializeField] GUISkin complexItem;
    [SerializeField] int orderType;
    #endregion

    /// <summary>
    /// Private counters whose explicit zero initializers run on every construction. Unity does not
    /// serialize them, so they always start at 0 and nothing from a scene or load overrides them.
    /// </summary>
    int debuffCount = 0;
    int buffCount = 0;

    int factionIndex;
    bool storeStats;
    bool rotated;
    /// <summary>
    /// Private and unserialized. factionIndex starts at 0, storeStats and rotated at false, and
    /// adderTimer at 0 on every run.
    /// </summary>
    float adderTimer;
    #endregion
    #endregion
}
