/*
 * Declares the game's enums. Most use implicit values that count up from zero in declaration
 * order, so inserting or reordering members shifts the integer of every later member and changes
 * what any stored or cast integer means. Several enums add an alias that reuses an earlier value,
 * which makes the two names equal. Enum.ToString on such a value may return either name, and a
 * switch can label only one of them.
 */
using System;

public enum ArrowType
{
	DOWN,
	LEFT,
	UP
}

public enum AudioType
{
	SOUND,
	MUSIC,
	AMBIENCE
}

public enum BookTypes
{
	ARMOR,
	CARPENTING,
	JEWELRY,
	MECHS,
	WEAPONS,
	TOOLS
}

public enum BuildState
{
	STEAM,
	OTHER
}

public enum ButtonTypes
{
	NotDefined,
	Previous,
	Next
}

public enum BuilderStates
{
	MOVING,
	WORKING,
	CLIMBING,
	LEAVING
}

public enum ButtonState
{
	DEFAULT,
	ACTIVE,
	PRESSED
}

public enum CostTypes
{
	COINS,
	WOOD,
	INGOTS,
	VEGETABLES
}

/// <summary>
/// PLUS entries run 0 to 4, MINUS entries 5 to 9, then PLEASED 10, DISPLEASED 11 and NONE 12; ANGRY
/// is 4, so moving a MINUS entry ahead of WITCHESPLUS would make it read as pleased.
/// </summary>
public enum CustomerEmotions
{
	BANDITSPLUS,
	ENGLANDPLUS,
	FRANCEPLUS,
	CHURCHPLUS,
	WITCHESPLUS,
	BANDITSMINUS,
	ENGLANDMINUS,
	FRANCEMINUS,
	CHURCHMINUS,
	WITCHESMINUS,
	PLEASED,
	DISPLEASED,
	NONE,
	// The last PLUS entry: NPCScript reads emotionsInt <= ANGRY as pleased and above it as angry.
	ANGRY = WITCHESPLUS
}

public enum DoorPositions
{
	LEFT,
	RIGHT
}

public enum ElementType
{
	NONE,
	MODIFIER,
	GOLD,
	BUILDING,
	MARKET,
	FIRE,
	LOCKED,
	EQUIPMENT,
	LOCKEDPAINT
}

public enum Emotions
{
	NONE,
	HAPPY,
	UPSET,
	ANGRY
}

public enum EventStates
{
	NEVERHAPPENED,
	HAPPENING,
	PASSED
}

public enum FactionsEnum
{
	BANDITS,
	ENGLAND,
	FRANCE,
	CHURCH,
	WITCHES,
	BARON,
	FINLEY,
	OLIVIA,
	NONE,
	DESERTORS,
	SULTANATE
}

/// <summary>
/// GOOD and NORMAL are both 0 and ROTTEN is 1, so an unassigned field reads as fresh, and a switch
/// may use only one of the two fresh names as a case label.
/// </summary>
public enum FoodStates
{
	NORMAL,
	// SmithScript names the fresh state GOOD.
	GOOD = NORMAL,
	ROTTEN
}

/// <summary>
/// NONE equals ANVIL (0), so an unset FurnitureTypes field holds the anvil value rather than an
/// empty one, and any check against NONE also matches ANVIL.
/// </summary>
public enum FurnitureTypes
{
	ANVIL,
	FURNACE,
	MINE,
	BED,
	CHAIR,
	TABLE,
	EXIT,
	WORKBENCH,
	GRINDSTONE,
	FIREPLACE,
	CHEST,
	SHELF,
	BOOKSHELF,
	PUNCHINGBAG,
	LOGRACK,
	WOODWORKBENCH,
	// FurnitureScript names the anvil NONE (its anvil branches, IsFit, SendToWork); SmithScript names it ANVIL.
	NONE = ANVIL
}

/// <summary>
/// Orders its members differently from FurnitureTypes, so one integer names different furniture in
/// each: 0 is CHAIR here but ANVIL there, and 4 is SHELF here but CHAIR there.
/// </summary>
public enum FurnitureType
{
	CHAIR,
	TABLE,
	BED,
	WORKBENCH,
	SHELF,
	BOOKSHELF,
	FIREPLACE,
	PUNCHINGBAG,
	MINE,
	CHEST,
	GRINDSTONE,
	LOGSRACK,
	WOODWORKBENCH
}

[Serializable]
public enum GlobalTitles
{
	NONE,
	LOCALFIGHTS,
	LONGRAIN,
	CONSTRUCTION,
	CELEBRATION,
	MERCENARIES,
	WILDFIRE,
	QUIETPLACE,
	HARVEST,
	SOWING,
	FOOLS,
	CONTEST,
	HUNTING,
	HOLIDAY,
	REFUGEES,
	FAIR,
	HALLOWEEN,
	CHRISTMAS,
	BLIZZARD,
	ECLIPSE,
	LEAFFALL,
	WINE,
	VALENTINE,
	SNOWMAN
}

public enum GoodTypes
{
	ORE,
	ORE5,
	ORE10,
	ORE20,
	INGOT,
	INGOT5,
	INGOT10,
	INGOT20,
	WOOD,
	WOOD5,
	WOOD10,
	WOOD20,
	FOOD,
	FOOD3,
	FOOD5,
	FOOD10,
	LOGS,
	LOGS5,
	LOGS10,
	LOGS20
}

public enum HelperState
{
	Save,
	Load
}

public enum HorseStates
{
	WALK,
	IDLE,
	RETURN
}

[Serializable]
public enum ItemTypes
{
	STEEL,
	WOODEN,
	RUSTY,
	MIXED,
	MIXEDRUSTY,
	NONE
}

public enum LadderStates
{
	UP,
	DOWN
}

public enum Language
{
	RUSSIAN,
	ENGLISH
}

public enum ModifiersType
{
	FULL,
	ARMORREAD,
	CARPENTINGREAD,
	JEWELRYREAD,
	MECHSREAD,
	WEAPONSREAD,
	TOOLSREAD,
	ANGRY,
	EXHAUSTED,
	POISONED,
	TRAINED,
	ILL,
	HUNGRY,
	RUSHOFPOWER,
	GOLDRUSH,
	DWELLER,
	OWL,
	SPIDERS,
	GOODNEWS,
	TALANTED,
	CALLOSITY,
	SPLINTERS,
	NEGOTIATORWOOD,
	THRIFTY,
	BLADEMASTER,
	NEGOTIATORIRON,
	GIFTED,
	TWIST,
	MENTOR,
	GODLY,
	EARLYBIRD,
	PACIFIST,
	PUNISHED,
	SAVER,
	WASTEFUL,
	GOODCARPENTER,
	HOBBYWORKER,
	SAWMASTER,
	MEASURER,
	DRUNK
}

public enum OrderFilter
{
	ALL,
	IRON,
	GRIND,
	WOOD
}

public enum PlotStatus
{
	NONE,
	COMPLETE,
	IDEAL,
	DECLINED,
	FAILED,
	ACTIVE
}

public enum PorterStates
{
	CLIMBING,
	TAKING,
	CARRYING,
	RETURN
}

public enum QuestType
{
	DEFAULT,
	GOLD,
	PRESTIGE,
	WORKERS
}

public enum ResourcesType
{
	INGOTS,
	ORE,
	WOOD,
	COINS,
	REKNOWN,
	FOOD,
	LOGS
}

public enum RewardType
{
	COINS,
	FAME
}

public enum RoofTypes
{
	DEFAULT,
	LEFT,
	RIGHT,
	NONE
}

public enum RoomPartType
{
	ROOFS,
	WALLS,
	DOORS,
	FLOORS
}

public enum RoomTypes
{
	MINE,
	STORAGE,
	NONE,
	LIVINGROOM,
	KITCHEN,
	WORKSHOP,
	LIBRARY,
	TRAINING,
	WOODWORKING
}

/// <summary>
/// Each level is its own bit, so levels combine with |; for example, Warning | Error is 6. None is
/// 0, so HasFlag(None) is true for every value.
/// </summary>
[Flags]
public enum SaLoInfoLevel
{
	None = 0x0,
	Info = 0x1,
	Warning = 0x2,
	Error = 0x4
}

/// <summary>
/// Success is 0, so a SaveLoadState that was never assigned reads as Success.
/// </summary>
public enum SaveLoadState
{
	Success,
	InProgress,
	IOError,
	Currupted,
	FileMissed,
	UnknownError
}

public enum SkillCheckType
{
	SMITH,
	MINE,
	WOOD,
	FIGHT
}

/// <summary>
/// After the alias, MELT continues from IRON and gets 1, so SMITH and IRON share 0 and GRIND
/// through LOGS take 2 through 6.
/// </summary>
public enum SkillType
{
	SMITH,
	// SmithScript.SetEquipment names the smithing skill IRON.
	IRON = SMITH,
	MELT,
	GRIND,
	ORE,
	WOOD,
	EAT,
	LOGS
}

public enum SlotType
{
	NewGame,
	OldType,
	NewType
}

public enum SpeakerType
{
	DEFAULT,
	JEAN
}

/// <summary>
/// QUEUE and MOVING are both 0, so a customer in line and one walking hold the same value and
/// cannot be told apart by it.
/// </summary>
public enum States
{
	MOVING,
	WAITING,
	RETURNING,
	// NPCScript.OnGUI shows the order window while a customer stands in line at the door, which is MOVING.
	QUEUE = MOVING
}

public enum Titles
{
	PEASANT,
	SOLDIER,
	KNIGHT,
	HUNTER,
	MONK,
	WITCH,
	MERCHANT,
	TUTORIALMERCHANT,
	MIXEDMERCHANT,
	CAMPAIGNMERCHANT,
	UNIQUE,
	VLAD,
	READER,
	ARISTOCRACY,
	CUSTOMER,
	NONE,
	COMMON,
	UNKNOWNMERCHANT
}

public enum TraitsType
{
	SMART,
	STUPID,
	STRONG,
	WEAK,
	SELFLESS,
	GREEDY,
	AGILE,
	CLUMSY,
	VIGOROUS,
	SLEEPY,
	PROTAGONIST,
	OCCULT,
	SEMINARIST,
	HUNTSMAN,
	DARKPAST,
	ABSENTMINDED,
	GLUTTONOUS,
	ASCETIC,
	NOREADING,
	IRONGUTS,
	DARKFEAR,
	GASTROPHOBIC,
	APNOE,
	CRAZY
}

public enum TutorialType
{
	BUILDING,
	MARKET,
	LIST,
	FURNITURE,
	CONSTRUCTION,
	ORDER,
	ORDERARROW,
	NONE,
	CAMERA,
	LEFTCLICK,
	RIGHTCLICK
}

public enum Types
{
	LADDER,
	DOOR
}

public enum VillagerStates
{
	WALKING,
	RUNNING,
	TALKING,
	IDLE,
	EATING
}

public enum WallTypes
{
	DEFAULT,
	BALCONY
}
