/*
 * Runs one piece of placeable furniture: SetType or the delayed SetTypeDefault pick its sprite,
 * collider and capacity from the type index and register it with its room, and Start sends objects
 * restored from a save through AfterLoad a frame later to relink workers and repair occupancy.
 * Each frame Update chooses the highlight material, animation clip and tutorial-arrow bobbing from
 * occupied, shown and the game singletons, and OnGUI draws arrows, missing-resource icons and
 * capacity labels. OnMouseOver and OnMouseExit maintain shown; a right-click becomes orders for
 * GameHandler's chosenSmith, filtered by IsFit, while a placement-mode left-click opens the sell
 * menu.
 */
using Sirenix.OdinInspector;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static Equipment;
using static GameHandler;

/// <summary>
/// One component covers every furniture kind. The state field picks which branch of each method
/// runs, and type indexes the per-kind sprite lists and the GameHandler size, offset and capacity
/// tables, so both must agree with the prefab's lists.
/// </summary>
public class FurnitureScript : MonoBehaviour
{
    /// <summary>
    /// Start sets this to true on the first run and returns at once, so a freshly placed object
    /// skips AfterLoad. An object that comes back with the flag already true runs AfterLoad
    /// instead.
    /// </summary>
    public bool isSave;
    /// <summary>
    /// Toggled with occupied every frame for furnaces, fireplaces and mines, so those prefabs must
    /// have it assigned or Update throws.
    /// </summary>
    [ES3NonSerializable] public GameObject fire;
    /// <summary>
    /// The smith GameObject using this furniture. AfterLoad points the smith's workObject back
    /// here, the bed animation reads its SmithScript type, and DeathEnd forwards to it.
    /// </summary>
    public GameObject worker;
    /// <summary>
    /// Set by Death and not cleared anywhere here; once true, an occupied bed picks its clip from
    /// the death clip set instead of the sleeping clip set.
    /// </summary>
    public bool death;
    public int floor;
    /// <summary>
    /// Index into sprites, levels and the GameHandler tables. For log racks it is stored five below
    /// the index SetType receives.
    /// </summary>
    public int type;
    /// <summary>
    /// SetType and SetTypeDefault set both prices to half the value passed in; a bookshelf's price
    /// is rebuilt on each sell click from startingPrice plus half of each book's price.
    /// </summary>
    public int price;
    public int startingPrice;
    /// <summary>
    /// True while a smith uses the furniture. It drives fire, sound and animation in Update, and
    /// occupied furniture is never shown as clickable by CanBeShown.
    /// </summary>
    public bool occupied;
    /// <summary>
    /// Awake forces 7 for fireplaces; no other code here assigns it.
    /// </summary>
    public float heightCoef;
    public RoomScript locationRoom;

    /// <summary>
    /// Update assigns one of these three to the sprite renderer every frame: defmat when idle,
    /// chosenmat when highlighted, shownmat when hovered in placement mode.
    /// </summary>
    [ES3NonSerializable] public Material defmat;
    [ES3NonSerializable] public Material chosenmat;
    [ES3NonSerializable] public Material shownmat;

    /// <summary>
    /// The tutorial arrow bobs as arrowScale moves between 0 and this value; OnGUI divides by it,
    /// so it must stay above zero.
    /// </summary>
    [SerializeField] float maxArrowScale = 30f;
    int arrowType;
    /// <summary>
    /// Direction of the indicator pulse: 1 fades the indicator out, 0 fades it back in. Starting at
    /// 1 with the timer at 30, the alpha falls from 1 to 0 over one second of unscaled time.
    /// </summary>
    int unconditionalType = 1;
    float unconditionalTimer = 30f;
    /// <summary>
    /// Current bob position of the tutorial arrow, 0 to maxArrowScale, with arrowType holding the
    /// direction.
    /// </summary>
    [SerializeField] float arrowScale = 0f;
    /// <summary>
    /// Set while the pointer is over the collider and cleared by OnMouseExit; Update, OnGUI and the
    /// right-click handling all read it.
    /// </summary>
    [SerializeField] bool shown = false;
    bool unconditional = false;
    /// <summary>
    /// Furniture kind. SetType can overwrite it from states, so the value set on the prefab is only
    /// the starting kind.
    /// </summary>
    public FurnitureTypes state;
    /// <summary>
    /// Per-type sprites. Shelves use three per type (empty, partly filled, full) at type * 3 +
    /// level; other kinds use one per type.
    /// </summary>
    [ES3NonSerializable] public List<Sprite> sprites;
    /// <summary>
    /// Fill-level sprites for chests and log racks, three per type outside the second fair and five
    /// fixed steps during it.
    /// </summary>
    [ES3NonSerializable] public List<Sprite> levels;
    /// <summary>
    /// Read by SetType alongside sprites, so both lists must be indexed the same way.
    /// </summary>
    [ES3NonSerializable] public List<FurnitureTypes> states;
    /// <summary>
    /// Screen position of the furniture, refreshed by OnGUI before each draw.
    /// </summary>
    public Vector3 screenPos;
    [Header("Table")]
    public FoodScript[] foodList = new FoodScript[3];
    /// <summary>
    /// Books stored on a bookshelf; AddBook keeps at most one book per bookType.
    /// </summary>
    public List<Book> books = new List<Book>();
    [Header("Bookshelf")]
    [ES3NonSerializable] public SpriteRenderer unconditionalSR;

    /// <summary>
    /// Prefab instantiated by AddFood for each plate placed on a table.
    /// </summary>
    public GameObject food;

    [Header("Crates and chests")]
    public int capacity;
    /// <summary>
    /// Filled from GameHandler tables by SetType and SetTypeDefault; SetSprite and the OnGUI label
    /// compare capacity against it.
    /// </summary>
    public int maxCapacity;

    [Header("Tutorial")]
    [ES3NonSerializable] public Texture2D arrow;

    [Header("Tutorial")]
    [ES3NonSerializable] public Texture2D noResource;

    [Header("Tutorial")]
    [ES3NonSerializable] public Texture2D bigBox;

    /// <summary>
    /// Skin used for the capacity label; OnGUI changes its label style in place.
    /// </summary>
    [SerializeField] GUISkin main;

    /// <summary>
    /// Cached in Awake and fetched again by SetType and SetTypeDefault, which can run before Awake
    /// has cached them.
    /// </summary>
    [ES3NonSerializable] BoxCollider2D BC;
    [ES3NonSerializable] SpriteRenderer SR;
    [ES3NonSerializable] Animator anim;

    AudioSource thissource;

    /// <summary>
    /// Converts a percentage of the smaller screen side into pixels, scaled down as the camera
    /// zooms out. On a 1920 x 1080 screen with orthographicSize 6, Perc(7.5) is 1080 / 100 * 7.5 /
    /// 1 = 81 px; at orthographicSize 12 it is 40.5 px.
    /// </summary>
    float Perc(float rate)
    {
        return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6f);
    }

    void Awake()
    {
        // The AudioSource and Animator are optional and cached only when present. Code paths for
        // grindstones, furnaces, fireplaces, mines, beds, punching bags and wood workbenches call
        // anim directly, and furnaces also use thissource, so those prefabs need the components.
        if (GetComponent<AudioSource>() != null)
        {
            thissource = GetComponent<AudioSource>();
        }

        if (GetComponent<Animator>() != null)
        {
            anim = GetComponent<Animator>();
        }

        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();

        // Fireplaces get a fixed height coefficient here; every other kind keeps its serialized
        // value.
        if (state == FurnitureTypes.FIREPLACE)
        {
            heightCoef = 7f;
        }

        // Volume is read from PlayerPrefs only here, so this source keeps the level it had when it
        // was created.
        if (thissource != null)
        {
            SetSound();
        }

        // Grindstones show a static sprite rather than an animation; AfterLoad and SetType disable
        // the Animator again and set sprites[type].
        if (state == FurnitureTypes.GRINDSTONE)
        {
            anim.enabled = false;
        }

        // During Christmas every piece except the listed tags rebuilds its sprite and collider 0.1
        // s later. Invoke calls SetTypes by its name string, so renaming that method breaks this
        // call without a compile error.
        if (Singleton<GameHandler>.Instance.IsChristmas()
            && tag != "furnace"
            && tag != "exit"
            && tag != "exitleft"
            && tag != "anvil"
            && tag != "tentchest")
        {
            Invoke("SetTypes", .1f);
        }
    }

    /// <summary>
    /// Matches by book name, not by reference, so a different Book instance with the same name
    /// counts as present. AddBook, by contrast, deduplicates by bookType.
    /// </summary>
    public bool HasBook(Book _book)
    {
        bool fit = false;

        fit = books.Find(x => x.name == _book.name) != null;

        return fit;
    }

    /// <summary>
    /// Decides whether a smith's preferred equipment suits this furniture. A null argument falls
    /// back to GameHandler's chosenSmith. Unlike the Equipment overload, this one never treats
    /// universal equipment as a match, and an empty preferredEquipment list gives false for every
    /// kind checked below.
    /// </summary>
    public bool IsFit(SmithScript _targetSmith = null)
    {
        bool fit = false;

        if (_targetSmith == null)
        {
            _targetSmith = Singleton<GameHandler>.Instance.chosenSmith;
        }

        // Bench kinds: a TWIST modifier rules the smith out, otherwise any preferred item other
        // than NONE or MELT fits, except that SAW fits only a wood workbench and WOOD fits only a
        // workbench. A smith preferring only SAW fits a WOODWORKBENCH but not a GRINDSTONE.
        if (state == FurnitureTypes.NONE
            || state == FurnitureTypes.WORKBENCH
            || state == FurnitureTypes.GRINDSTONE
            || state == FurnitureTypes.WOODWORKBENCH)
        {
            if (!_targetSmith.HasModifier(ModifiersType.TWIST))
            {
                foreach (Equipment _equipment in _targetSmith.preferredEquipment)
                {
                    if (_equipment.equipmentType != EquipmentTypes.NONE
                        && _equipment.equipmentType != EquipmentTypes.MELT)
                    {
                        // The empty blocks mean the item is skipped; fit stays as it was, so a
                        // later item in the list can still set it.
                        if (state != FurnitureTypes.WOODWORKBENCH
                            && _equipment.equipmentType == EquipmentTypes.SAW)
                        { }
                        else if (state != FurnitureTypes.WORKBENCH
                            && _equipment.equipmentType == EquipmentTypes.WOOD)
                        { }
                        else
                        {
                            fit = true;
                        }
                    }
                }
                return fit;
            }
            else
            {
                return false;
            }
        }
        else if (state == FurnitureTypes.BOOKSHELF)
        {
            // Bookshelves accept any preferred item other than NONE, MELT, SAW and WOOD. The TWIST
            // modifier is not checked for this kind.
            foreach (Equipment _equipment in _targetSmith.preferredEquipment)
            {
                if (_equipment.equipmentType != EquipmentTypes.NONE
                    && _equipment.equipmentType != EquipmentTypes.MELT
                    && _equipment.equipmentType != EquipmentTypes.SAW
                    && _equipment.equipmentType != EquipmentTypes.WOOD)
                {
                    fit = true;
                }
            }
            return fit;
        }
        else if (state == FurnitureTypes.FURNACE)
        {
            // Furnaces accept MELT but reject NONE, SAW and WOOD.
            foreach (Equipment _equipment in _targetSmith.preferredEquipment)
            {
                if (_equipment.equipmentType != EquipmentTypes.NONE
                    && _equipment.equipmentType != EquipmentTypes.SAW
                    && _equipment.equipmentType != EquipmentTypes.WOOD)
                {
                    fit = true;
                }
            }
            return fit;
        }
        else if (state == FurnitureTypes.MINE)
        {
            // Mines accept NONE but reject MELT, SAW and WOOD; a smith with only MELT preferences
            // does not fit.
            foreach (Equipment _equipment in _targetSmith.preferredEquipment)
            {
                if (_equipment.equipmentType != EquipmentTypes.MELT
                    && _equipment.equipmentType != EquipmentTypes.SAW
                    && _equipment.equipmentType != EquipmentTypes.WOOD)
                {
                    fit = true;
                }
            }
            return fit;
        }
        else
        {
            // Kinds not listed above, such as beds, tables and chests, fit any smith.
            return true;
        }
    }

    /// <summary>
    /// Same table as the smith overload applied to a single item, except that universal equipment
    /// passes first for every kind and no TWIST check is made. Example: a SAW item on a WORKBENCH
    /// returns false unless IsUniversal is true.
    /// </summary>
    public bool IsFit(Equipment _equipment)
    {
        bool fit = false;

        if (_equipment.IsUniversal())
        {
            return true;
        }

        if (state == FurnitureTypes.WORKBENCH
            || state == FurnitureTypes.NONE
            || state == FurnitureTypes.GRINDSTONE
            || state == FurnitureTypes.WOODWORKBENCH)
        {
            if (_equipment.equipmentType != EquipmentTypes.NONE
                && _equipment.equipmentType != EquipmentTypes.MELT)
            {
                if (state != FurnitureTypes.WOODWORKBENCH
                    && _equipment.equipmentType == EquipmentTypes.SAW)
                { }
                else if (state != FurnitureTypes.WORKBENCH
                    && _equipment.equipmentType == EquipmentTypes.WOOD)
                { }
                else
                {
                    fit = true;
                }
            }
            return fit;
        }
        else if (state == FurnitureTypes.BOOKSHELF)
        {
            if (_equipment.equipmentType != EquipmentTypes.NONE
                && _equipment.equipmentType != EquipmentTypes.MELT
                && _equipment.equipmentType != EquipmentTypes.SAW
                && _equipment.equipmentType != EquipmentTypes.WOOD)
            {
                fit = true;
            }
            return fit;
        }
        else if (state == FurnitureTypes.FURNACE)
        {
            if (_equipment.equipmentType != EquipmentTypes.NONE
                && _equipment.equipmentType != EquipmentTypes.SAW
                && _equipment.equipmentType != EquipmentTypes.WOOD)
            {
                fit = true;
            }
            return fit;
        }
        else if (state == FurnitureTypes.MINE)
        {
            if (_equipment.equipmentType != EquipmentTypes.MELT
                && _equipment.equipmentType != EquipmentTypes.SAW
                && _equipment.equipmentType != EquipmentTypes.WOOD)
            {
                fit = true;
            }
            return fit;
        }
        else
        {
            return true;
        }
    }

    /// <summary>
    /// On first run only flags the object for later loads; the coroutine runs when the object comes
    /// back with isSave already true.
    /// </summary>
    void Start()
    {
        if (!isSave)
        {
            isSave = true;
            return;
        }

        StartCoroutine(AfterLoad());
    }

    /// <summary>
    /// Repairs a restored object after a frame, when the objects present at load have already run
    /// their Start. Each block handles one kind; kinds not listed pass through untouched.
    /// </summary>
    IEnumerator AfterLoad()
    {
        yield return new WaitForEndOfFrame();

        // Capacity is restored but the displayed fill sprite is not, so it is recomputed from
        // capacity.
        if (state == FurnitureTypes.SHELF 
            || state == FurnitureTypes.LOGRACK)
        {
            SetSprite();
        }

        // Links the restored worker back to this object; the bed and mine checks below rely on
        // this link.
        if (worker != null)
        {
            worker.GetComponent<SmithScript>().workObject = gameObject;
        }

        // A bed keeps its worker and stays occupied only if that worker is currently SLEEPING; any
        // other state or a missing worker clears both fields.
        if (state == FurnitureTypes.BED)
        {
            if (worker == null || worker != null && worker.GetComponent<SmithScript>().GetState() != SmithScript.States.SLEEPING)
            {
                worker = null;
                occupied = false;
            }
            if (worker != null && worker.GetComponent<SmithScript>().GetState() == SmithScript.States.SLEEPING)
            {
                occupied = true;
            }
        }

        // Grindstones get their static sprite back and the Animator turned off, matching what
        // Awake did before the load finished.
        if (state == FurnitureTypes.GRINDSTONE)
        {
            anim.enabled = false;
            SR.sprite = sprites[type];
        }

        // Each book's reader list is rebuilt from every SmithScript in the scene;
        // FindObjectsOfType runs once per book.
        if (state == FurnitureTypes.BOOKSHELF)
        {
            foreach (Book _book in books)
            {
                _book.UpdateReaders(FindObjectsOfType<SmithScript>().ToList());
            }
        }

        // The relink above has just pointed the worker at this mine, so the first test holds and
        // the worker stays only while CLIMBING or MINING. With no worker the mine is marked free.
        if (state == FurnitureTypes.MINE)
        {
            if (worker != null)
            {
                if (worker.GetComponent<SmithScript>().workObject == gameObject
                    && (worker.GetComponent<SmithScript>().GetState() != SmithScript.States.CLIMBING
                    && worker.GetComponent<SmithScript>().GetState() != SmithScript.States.MINING))
                {
                    worker = null;
                    occupied = false;
                }
            }
            else
            {
                occupied = false;
            }
        }

        // Food placed by AddFood is parented to the table, so a table with no children has no food
        // and a leftover positive capacity is reset to 0.
        if (state == FurnitureTypes.TABLE)
        {
            if (capacity > 0 && transform.childCount < 1)
            {
                capacity = 0;
            }
        }
    }

    /// <summary>
    /// Passes startingPrice doubled because SetTypeDefault halves it again, so prices survive
    /// unchanged: startingPrice 40 becomes 80, then price and startingPrice are set back to 40.
    /// </summary>
    void SetTypes()
    {
        SetTypeDefault(type, startingPrice * 2);
    }

    /// <summary>
    /// Per-frame visual state: the highlight material first, then one animation block per furniture
    /// kind, then the indicator pulse, then up to three blocks that advance the tutorial arrow bob.
    /// </summary>
    void Update()
    {
        if (SR != null)
        {
            // In placement mode every piece that CanBeShown allows, other than NONE and FURNACE,
            // is marked: shownmat under the pointer, chosenmat otherwise. While GameHandler holds
            // an itemToSell, candleToThrow or foodToThrow, all pieces drop back to defmat.
            if (Singleton<GameHandler>.Instance.gameMode == GameModes.PLACEMENT)
            {
                if (CanBeShown()
                    && state != FurnitureTypes.NONE
                    && state != FurnitureTypes.FURNACE
                    && Singleton<GameHandler>.Instance.itemToSell == null
                    && Singleton<GameHandler>.Instance.candleToThrow == null
                    && Singleton<GameHandler>.Instance.foodToThrow == null)
                {
                    SR.material = shown ? shownmat : chosenmat;
                }
                else
                {
                    SR.material = defmat;
                }
            }
            else
            {
                // Outside placement mode only the hovered piece is highlighted, and only when the
                // pointer is not over its room's UI.
                if (CanBeShown() && shown && !MouseOverUI())
                {
                    SR.material = chosenmat;
                }
                else
                {
                    SR.material = defmat;
                }
            }
        }

        // Fire, sound and clip follow occupied. The clip is chosen by tentLevel, stepping one
        // level lower during a fair: tentLevel 2 plays FurnaceFire3 normally and FurnaceFire2 at a
        // fair. Level 3 at a fair uses the FurnaceFair clips, and a tentLevel above 3 plays
        // nothing new.
        if (state == FurnitureTypes.FURNACE)
        {
            fire.SetActive(occupied);
            thissource.enabled = occupied;

            switch (Singleton<GameHandler>.Instance.tentLevel)
            {
                case 0:
                    anim.Play(occupied ? "FurnaceFire" : "FurnaceIdle");
                    break;
                case 1:
                    if (Singleton<GameHandler>.Instance.IsFair())
                    {
                        anim.Play(occupied ? "FurnaceFire" : "FurnaceIdle");
                    }
                    else
                    {
                        anim.Play(occupied ? "FurnaceFire2" : "FurnaceIdle2");
                    }
                    break;
                case 2:
                    if (Singleton<GameHandler>.Instance.IsFair())
                    {
                        anim.Play(occupied ? "FurnaceFire2" : "FurnaceIdle2");
                    }
                    else
                    {
                        anim.Play(occupied ? "FurnaceFire3" : "FurnaceIdle3");
                    }
                    break;
                case 3:
                    if (Singleton<GameHandler>.Instance.IsFair())
                    {
                        anim.Play(occupied ? "FurnaceFairFire3" : "FurnaceFairIdle3");
                    }
                    else
                    {
                        anim.Play(occupied ? "FurnaceFire4" : "FurnaceIdle4");
                    }
                    break;
            }
        }

        // With wood loaded, the work clip plays only while occupied and the wood stock is below
        // its maximum; otherwise the loaded idle clip plays. A bench with capacity 0 shows the
        // empty idle clip.
        if (state == FurnitureTypes.WOODWORKBENCH)
        {
            if (capacity > 0)
            {
                if(occupied && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) < SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.WOOD))
                {
                    anim.Play("WoodbenchWork");
                }
                else
                {
                    anim.Play("WoodworkWoodIdle");
                }
            }
            else
            {
                anim.Play("WoodbenchIdle");
            }
        }

        if (state == FurnitureTypes.FIREPLACE)
        {
            fire.SetActive(occupied);
            anim.Play(occupied ? "FireplaceFire" : "FireplaceIdle");
        }

        if (state == FurnitureTypes.MINE)
        {
            fire.SetActive(occupied);
            anim.Play(occupied ? "MineEntrance" : "MineEntranceEmpty");
        }

        // Only the idle clip is forced here; while occupied the bag keeps whatever clip Punched
        // last started.
        if (state == FurnitureTypes.PUNCHINGBAG && !occupied)
        {
            anim.Play("PunchingBagIdle");
        }

        // The Animator runs only while the bed is occupied; an empty bed, or one whose worker is
        // null, shows the static sprites[type] instead.
        if (state == FurnitureTypes.BED)
        {
            anim.enabled = occupied;

            if (occupied && worker != null)
            {
                // On Christmas a smith of type 0 plays one dedicated clip regardless of bed type
                // or death.
                if (Singleton<GameHandler>.Instance.IsChristmas() && worker.GetComponent<SmithScript>().type == 0)
                {
                    anim.Play("OscarSleeping");
                }
                else if (death)
                {
                    // Smith type 0 has its own clip names per bed type, with bed types 2 to 4
                    // sharing one death clip. Other smiths use Smith + (smith type + 1) +
                    // SleepingDeath + bed suffix, where bed type 1 has no suffix: smith type 2 in
                    // bed type 3 plays Smith3SleepingDeath3, in bed type 1 Smith3SleepingDeath.
                    if (worker.GetComponent<SmithScript>().type < 1)
                    {
                        switch (type)
                        {
                            case 0:
                                anim.Play("SmithSleepingDeath0");
                                break;
                            case 1:
                                anim.Play("SmithSleepingDeath");
                                break;
                            case 2:
                                anim.Play("SmithSleepingDeath2");
                                break;
                            case 3:
                                anim.Play("SmithSleepingDeath2");
                                break;
                            case 4:
                                anim.Play("SmithSleepingDeath2");
                                break;
                        }
                    }
                    else
                    {
                        anim.Play("Smith" + (worker.GetComponent<SmithScript>().type + 1) + "SleepingDeath" + (type == 1 ? "" : type.ToString()));
                    }
                }
                else
                {
                    // Same naming as the death clips, using Sleeping: smith type 1 in bed type 0
                    // plays Smith2Sleeping0. A bed type outside 0 to 4 for smith type 0 matches no
                    // case and leaves the current clip playing.
                    if (worker.GetComponent<SmithScript>().type < 1)
                    {
                        switch (type)
                        {
                            case 0:
                                anim.Play("SmithSleeping0");
                                break;
                            case 1:
                                anim.Play("SmithSleeping");
                                break;
                            case 2:
                                anim.Play("SmithSleeping2");
                                break;
                            case 3:
                                anim.Play("SmithSleeping3");
                                break;
                            case 4:
                                anim.Play("SmithSleeping4");
                                break;
                        }
                    }
                    else if (worker.GetComponent<SmithScript>().type == 4)
                    {
                        // Smith type 4 always appends the bed type, including 1, giving
                        // Smith5Sleeping1 where other smiths drop the suffix.
                        anim.Play("Smith5Sleeping" + type);
                    }
                    else
                    {
                        anim.Play("Smith" + (worker.GetComponent<SmithScript>().type + 1) + "Sleeping" + (type == 1 ? "" : type.ToString()));
                    }
                }
            }
            else
            {
                SR.sprite = sprites[type];
            }
        }

        // The indicator is shown when the furniture is empty or misplaced: a bookshelf with no
        // books or a shelf with no stock (hidden while a menu is open in placement mode), a
        // punching bag outside a TRAINING room, or a workbench outside a WORKSHOP room.
        if (unconditionalSR != null)
        {
            if(state == FurnitureTypes.BOOKSHELF
                || state == FurnitureTypes.SHELF
                || state == FurnitureTypes.PUNCHINGBAG
                || state == FurnitureTypes.WORKBENCH)
            {
                switch (state)
                {
                    case FurnitureTypes.BOOKSHELF:
                        unconditionalSR.enabled = books.Count < 1 && (!Singleton<GameHandler>.Instance.menuOpen || !(Singleton<GameHandler>.Instance.gameMode == GameModes.PLACEMENT));
                        break;
                    case FurnitureTypes.SHELF:
                        unconditionalSR.enabled = capacity < 1 && (!Singleton<GameHandler>.Instance.menuOpen || !(Singleton<GameHandler>.Instance.gameMode == GameModes.PLACEMENT));
                        break;
                    case FurnitureTypes.PUNCHINGBAG:
                        // Punching bags and workbenches read locationRoom here, so they need a
                        // room assigned by SetType before Update runs with the indicator set.
                        unconditionalSR.enabled = !(locationRoom.roomType == RoomTypes.TRAINING);
                        break;
                    case FurnitureTypes.WORKBENCH:
                        unconditionalSR.enabled = !(locationRoom.roomType == RoomTypes.WORKSHOP);
                        break;
                }

                // The timer moves 30 units per second of unscaled time between 0 and 30, and the
                // alpha is timer / 30, so the indicator fades fully in one second and back in the
                // next, even while the game is paused through timeScale. It only advances while
                // the indicator is enabled.
                if (unconditionalSR.enabled)
                {
                    switch (unconditionalType)
                    {
                        case 0:
                            unconditionalTimer += Time.unscaledDeltaTime * 30f;
                            if (unconditionalTimer >= 30f)
                            {
                                unconditionalType++;
                            }
                            break;
                        case 1:
                            unconditionalTimer -= Time.unscaledDeltaTime * 30f;
                            if (unconditionalTimer <= 0f)
                            {
                                unconditionalType--;
                            }
                            break;
                    }
                    unconditionalSR.color = new Color(1f, 1f, 1f, unconditionalTimer / 30f);
                }
            }
        }

        // Both tutorial blocks move arrowScale 60 units per second and flip direction at the
        // bounds without snapping the value back; with maxArrowScale 30 each half of the bob takes
        // half a second.
        if (Singleton<GameHandler>.Instance.tutorial == true)
        {
            if(Singleton<DialogueManager>.Instance.GetDialogue() != null)
            {
                // Dialogue task 1 points at furnaces only.
                if(Singleton<DialogueManager>.Instance.GetDialogue().taskType == 1 && state == FurnitureTypes.FURNACE)
                {
                    switch (arrowType)
                    {
                        case 0:
                            arrowScale += Time.unscaledDeltaTime * 60f;
                            break;
                        case 1:
                            arrowScale -= Time.unscaledDeltaTime * 60f;
                            break;
                    }
                    if (arrowScale >= maxArrowScale || arrowScale <= 0f)
                    {
                        arrowType++;
                        if (arrowType > 1) arrowType = 0;
                    }
                }
            }

            // Quests 10001 to 10005, or dialogue tasks 6, 15 and 16, bob the arrow over NONE and
            // WORKBENCH pieces, occupied or not; OnGUI decides whether it is drawn.
            if ((SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001)
                || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002)
                || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003)
                || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004)
                || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005)
                || (Singleton<DialogueManager>.Instance.GetDialogue() != null
                && (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 6
                || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 15
                || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 16)))
                && (state == FurnitureTypes.NONE || state == FurnitureTypes.WORKBENCH))
            {
                switch (arrowType)
                {
                    case 0:
                        arrowScale += Time.unscaledDeltaTime * 60f;
                        break;
                    case 1:
                        arrowScale -= Time.unscaledDeltaTime * 60f;
                        break;
                }
                if (arrowScale >= maxArrowScale || arrowScale <= 0f)
                {
                    arrowType++;
                    if (arrowType > 1) arrowType = 0;
                }
            }
        }

        // Bobs the arrow for: a furnace with no ore, a NONE piece with no ingots, Christmas with
        // quest 0 outside pause and dialogue menus, quest 1 for any piece, or the father tutorial
        // with quest 3 on furnaces or quest 1 or 4 on NONE pieces. When several blocks match in
        // one frame, arrowScale moves by each of them.
        if (state == FurnitureTypes.FURNACE && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.ORE) < 1
            || (state == FurnitureTypes.NONE && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) < 1
            || (Singleton<GameHandler>.Instance.IsChristmas() 
                && ((!Singleton<GameHandler>.Instance.menuOpen 
                    || (Singleton<GameHandler>.Instance.menuType != BuildTypes.PAUSED
                    && Singleton<GameHandler>.Instance.menuType != BuildTypes.DIALOGUE))
                && SerializedSingleton<QuestsHandler>.Instance.QuestExists(0)))
            || (SerializedSingleton<QuestsHandler>.Instance.QuestExists(1)
                 || (Singleton<GameHandler>.Instance.IsFatherTutorial() 
                    && (state == FurnitureTypes.FURNACE && SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)
                    || (state == FurnitureTypes.NONE && (SerializedSingleton<QuestsHandler>.Instance.QuestExists(1)
                    || SerializedSingleton<QuestsHandler>.Instance.QuestExists(4))))))))
        {
            switch (arrowType)
            {
                case 0:
                    arrowScale += Time.unscaledDeltaTime * 60f;
                    break;
                case 1:
                    arrowScale -= Time.unscaledDeltaTime * 60f;
                    break;
            }
            // This block snaps to the bounds: reaching the top sets arrowType 1 and arrowScale to
            // maxArrowScale; reaching the bottom wraps arrowType to 0 and arrowScale to 0, keeping
            // the value in range.
            if (arrowScale >= maxArrowScale || arrowScale <= 0f)
            {
                arrowType++;
                if (arrowType > 1)
                {
                    arrowScale = 0;
                    arrowType = 0;
                }
                else
                    arrowScale = maxArrowScale;
            }
        }
    }

    /// <summary>
    /// Only raises the flag; the bed picks the death clips from it on the next Update.
    /// </summary>
    public void Death()
    {
        death = true;
    }

    /// <summary>
    /// Hands the end of the death sequence to the worker's SmithScript; with no worker nothing
    /// happens.
    /// </summary>
    void DeathEnd()
    {
        if (worker != null)
        {
            worker.GetComponent<SmithScript>().DeathEnd();
        }
    }

    /// <summary>
    /// Starts the hit clip; Update does not replace it while the bag is occupied.
    /// </summary>
    public void Punched()
    {
        anim.Play("PunchingBagActive");
    }

    /// <summary>
    /// Gives chosenSmith a new moveInt only when it carries neither food nor products. For moveInt
    /// 16 the smith's current workObject must already be set, as the wood workbench right-click
    /// does before calling: with wood on that bench, or while carrying with carryInt 1, the smith
    /// looks for a wood workbench, otherwise moveInt becomes 15 and it looks for a log rack.
    /// </summary>
    void SendToWork(int _moveInt)
    {
        if (!Singleton<GameHandler>.Instance.chosenSmith.carryingFood
            && !Singleton<GameHandler>.Instance.chosenSmith.carryingProducts)
        {
            Singleton<GameHandler>.Instance.chosenSmith.moveInt = _moveInt;

            if (_moveInt == 16)
            {
                if (Singleton<GameHandler>.Instance.chosenSmith.workObject.GetComponent<FurnitureScript>().capacity > 0 
                    || (Singleton<GameHandler>.Instance.chosenSmith.carrying && Singleton<GameHandler>.Instance.chosenSmith.carryInt == 1))
                {
                    Singleton<GameHandler>.Instance.chosenSmith.FindObject("workbench", FurnitureTypes.WOODWORKBENCH);
                }
                else
                {
                    Singleton<GameHandler>.Instance.chosenSmith.moveInt = 15;
                    Singleton<GameHandler>.Instance.chosenSmith.FindObject("lograck", FurnitureTypes.LOGRACK);
                }
            }
        }
        // A smith carrying food cannot start now, so the job is queued in futureWork, futureInt
        // and futureObject, workObject is cleared and FindTable looks for a table. moveInt 12 is
        // set only if FindTable assigned a workObject.
        if (Singleton<GameHandler>.Instance.chosenSmith.carryingFood)
        {
            Singleton<GameHandler>.Instance.chosenSmith.futureWork = true;
            Singleton<GameHandler>.Instance.chosenSmith.futureInt = _moveInt;
            Singleton<GameHandler>.Instance.chosenSmith.futureObject = gameObject;
            Singleton<GameHandler>.Instance.chosenSmith.workObject = null;
            Singleton<GameHandler>.Instance.chosenSmith.FindTable();
            if (Singleton<GameHandler>.Instance.chosenSmith.workObject != null)
            {
                Singleton<GameHandler>.Instance.chosenSmith.moveInt = 12;
            }
        }
        // Cleared on every call, whichever branch ran.
        Singleton<GameHandler>.Instance.chosenSmith.workAnim = false;
    }

    /// <summary>
    /// Sets the wood and grind flags from the item type before anything else, so STEEL clears both.
    /// Unlike the single-argument overload it has no moveInt 16 routing.
    /// </summary>
    void SendToWork(int _moveInt, ItemTypes itemType)
    {
        Singleton<GameHandler>.Instance.chosenSmith.woodWorking = itemType == ItemTypes.WOODEN;
        Singleton<GameHandler>.Instance.chosenSmith.grindWorking = itemType == ItemTypes.RUSTY;
        if (!Singleton<GameHandler>.Instance.chosenSmith.carryingFood
            && !Singleton<GameHandler>.Instance.chosenSmith.carryingProducts)
        {
            Singleton<GameHandler>.Instance.chosenSmith.moveInt = _moveInt;
        }

        if (Singleton<GameHandler>.Instance.chosenSmith.carryingFood)
        {
            Singleton<GameHandler>.Instance.chosenSmith.futureWork = true;
            Singleton<GameHandler>.Instance.chosenSmith.futureInt = _moveInt;
            Singleton<GameHandler>.Instance.chosenSmith.futureObject = gameObject;
            Singleton<GameHandler>.Instance.chosenSmith.workObject = null;
            Singleton<GameHandler>.Instance.chosenSmith.FindTable();
            if (Singleton<GameHandler>.Instance.chosenSmith.workObject != null)
            {
                Singleton<GameHandler>.Instance.chosenSmith.moveInt = 12;
            }
        }
        Singleton<GameHandler>.Instance.chosenSmith.workAnim = false;
    }

    /// <summary>
    /// Without a room there is no room UI to block the pointer, so this reports false.
    /// </summary>
    bool MouseOverUI()
    {
        if (locationRoom == null)
        {
            return false;
        }

        return locationRoom.MouseOverUI();
    }

    /// <summary>
    /// Gates highlighting and orders. Any of these passes: no menu open; the father tutorial before
    /// quest 3, or on the furnace while quest 3 exists; a menu open in placement mode; any shelf or
    /// bookshelf; or a tutorial target matching the arrow rules. Null dialogues compare unequal
    /// through ?. and fail their tests. Occupied pieces and the tentchest tag return false in every
    /// case.
    /// </summary>
    bool CanBeShown()
    {
        if (!Singleton<GameHandler>.Instance.menuOpen
            || (Singleton<GameHandler>.Instance.IsFatherTutorial() && (!SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(3) && state == FurnitureTypes.FURNACE))
            || (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.gameMode == GameModes.PLACEMENT
            || state == FurnitureTypes.SHELF || state == FurnitureTypes.BOOKSHELF)
            || (Singleton<GameHandler>.Instance.tutorial && ((state == FurnitureTypes.FURNACE && Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 1)
            || (!occupied && ((SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001) 
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002) 
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003) 
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004) 
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005) 
            || Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 6 
            || Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 15) 
            && state == FurnitureTypes.NONE
            || (Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 16 
            && state == FurnitureTypes.WORKBENCH))))))
        {
            if (!occupied && tag != "tentchest")
                return true;
            else
                return false;
        }
        else
            return false;
    }
    /// <summary>
    /// Unity calls this every frame while the pointer is over the collider. The first test sets
    /// shown and the shared itemHover flag; its conditions overlap CanBeShown but are a separate
    /// list, and nothing here clears shown, which only OnMouseExit does.
    /// </summary>
    void OnMouseOver()
    {
        if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.gameMode == GameModes.PLACEMENT
            || (Singleton<GameHandler>.Instance.tutorial && ((state == FurnitureTypes.FURNACE && Singleton<DialogueManager>.Instance.GetDialogue().taskType == 1)
            || (!occupied && ((SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001)
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002)
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003)
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004)
            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005)
            || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 6
            || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 15)
            && state == FurnitureTypes.NONE
            || (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 16
            && state == FurnitureTypes.WORKBENCH)))))
            || (state == FurnitureTypes.NONE && (Singleton<GameHandler>.Instance.IsFatherTutorial() && SerializedSingleton<QuestsHandler>.Instance.QuestExists(1)))
            )
        {
            Singleton<GameHandler>.Instance.itemHover = true;
            shown = true;
        }

        // A left-click in placement mode on an eligible piece opens the sell menu for it, closing
        // the unit, market and journal menus and storing this object as GameHandler's itemToSell.
        if (Singleton<GameHandler>.Instance.gameMode == GameModes.PLACEMENT)
        {
            if (!Singleton<GameHandler>.Instance.marketMenu
                && !Singleton<GameHandler>.Instance.journalMenu
                && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf
                && CanBeShown()
                && state != FurnitureTypes.NONE
                && state != FurnitureTypes.FURNACE
                && Input.GetMouseButtonDown(0)
                && !MouseOverUI()
                && Singleton<GameHandler>.Instance.itemToSell == null
                && Singleton<GameHandler>.Instance.candleToThrow == null && Singleton<GameHandler>.Instance.foodToThrow == null)
            {
                Singleton<GameHandler>.Instance.unitMenu = false;
                Singleton<GameHandler>.Instance.marketMenu = false;
                Singleton<GameHandler>.Instance.journalMenu = false;
                Singleton<GameHandler>.Instance.menuOpen = true;
                Singleton<GameHandler>.Instance.itemToSell = this;
                Singleton<GameHandler>.Instance.menuType = BuildTypes.SELLITEM;

                // A bookshelf sells for startingPrice plus half of each book's price, with integer
                // division per book: startingPrice 50 and books priced 30 and 15 give 50 + 15 + 7
                // = 72.
                if(state == FurnitureTypes.BOOKSHELF)
                {
                    price = startingPrice;
                    foreach(Book _book in books)
                    {
                        price += _book.price / 2;
                    }
                }
            }
        }
        else
        {
            // Right-click orders need the hover flag and a free piece; during the tutorial only
            // the tutorial targets listed below accept them.
            if (shown && !occupied)
            {
                if (!MouseOverUI() && Input.GetMouseButtonDown(1))
                {
                    if (!Singleton<GameHandler>.Instance.tutorial || (Singleton<GameHandler>.Instance.tutorial
                        && ((state == FurnitureTypes.FURNACE
                        && Singleton<DialogueManager>.Instance.GetDialogue().taskType == 1)
                        || (!occupied 
                        && (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005)
                        || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 6
                        || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 15)
                        && state == FurnitureTypes.NONE)
                        || (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 16
                        && state == FurnitureTypes.WORKBENCH))))
                    {
                        // A smith that is leaving ignores orders, and an ill smith can only be
                        // sent to a bed.
                        if (!Singleton<GameHandler>.Instance.chosenSmith.leaving)
                        {
                            if (!Singleton<GameHandler>.Instance.chosenSmith.Ill() || state == FurnitureTypes.BED)
                            {
                                // The current job is stopped before any field below is changed, so
                                // the new target and moveInt are not overwritten by it.
                                Singleton<GameHandler>.Instance.chosenSmith.StopWorking(false);
                                // Shelves never become the workObject here, and chests do so only
                                // when the smith is carrying; the shelf branch below sets
                                // workObject itself.
                                if (state != FurnitureTypes.CHEST || (state == FurnitureTypes.CHEST && Singleton<GameHandler>.Instance.chosenSmith.carrying))
                                {
                                    if (state != FurnitureTypes.SHELF)
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.workObject = gameObject;
                                    }
                                }

                                Singleton<GameHandler>.Instance.chosenSmith.target = transform.position;

                                // Without food, tables and chairs reset moveInt to 0; a log rack
                                // sets 15 unless the smith carries something with carryInt 0.
                                if (!Singleton<GameHandler>.Instance.chosenSmith.carryingFood)
                                {
                                    if (state == FurnitureTypes.TABLE || state == FurnitureTypes.CHAIR)
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 0;
                                    }
                                    if (state == FurnitureTypes.LOGRACK && (!Singleton<GameHandler>.Instance.chosenSmith.carrying || Singleton<GameHandler>.Instance.chosenSmith.carryInt != 0))
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 15;
                                    }
                                }
                                else
                                {
                                    // With food, a table is taken only if IsEmpty finds a free
                                    // plate slot; a chair is always taken.
                                    if (state == FurnitureTypes.TABLE && IsEmpty())
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.workObject = gameObject;
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 12;
                                    }
                                    if (state == FurnitureTypes.CHAIR)
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.workObject = gameObject;
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 11;
                                    }
                                }

                                // For NONE, WORKBENCH and GRINDSTONE the order of checks is TWIST
                                // first, then IsFit, then tutorial gating. IsFit also fails for
                                // TWIST, so the earlier check is what makes ShowTwist appear
                                // instead of the unsuitable-instrument message.
                                if (state == FurnitureTypes.NONE)
                                {
                                    if (!Singleton<GameHandler>.Instance.chosenSmith.HasModifier(ModifiersType.TWIST))
                                    {
                                        if (IsFit())
                                        {
                                            // In the father tutorial this piece accepts work only
                                            // while quest 1 or 4 exists; outside that tutorial it
                                            // always does.
                                            if (!Singleton<GameHandler>.Instance.IsFatherTutorial()
                                            || (Singleton<GameHandler>.Instance.IsFatherTutorial()
                                            && (SerializedSingleton<QuestsHandler>.Instance.QuestExists(1)
                                            || SerializedSingleton<QuestsHandler>.Instance.QuestExists(4))))
                                            {
                                                SendToWork(1, ItemTypes.STEEL);
                                            }
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowTwist();
                                    }
                                }

                                if (state == FurnitureTypes.WORKBENCH)
                                {
                                    if (!Singleton<GameHandler>.Instance.chosenSmith.HasModifier(ModifiersType.TWIST))
                                    {
                                        if (IsFit())
                                        {
                                            // In the father tutorial workbenches and grindstones
                                            // refuse work while quest 2 or 3 exists.
                                            if (!Singleton<GameHandler>.Instance.IsFatherTutorial()
                                            || (Singleton<GameHandler>.Instance.IsFatherTutorial()
                                            && !SerializedSingleton<QuestsHandler>.Instance.QuestExists(2)
                                            && !SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)))
                                            {
                                                SendToWork(1, ItemTypes.WOODEN);
                                            }
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowTwist();
                                    }
                                }

                                if (state == FurnitureTypes.GRINDSTONE)
                                {
                                    if (!Singleton<GameHandler>.Instance.chosenSmith.HasModifier(ModifiersType.TWIST))
                                    {
                                        if (IsFit())
                                        {
                                            if (!Singleton<GameHandler>.Instance.IsFatherTutorial()
                                            || (Singleton<GameHandler>.Instance.IsFatherTutorial()
                                            && !SerializedSingleton<QuestsHandler>.Instance.QuestExists(2)
                                            && !SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)))
                                            {
                                                SendToWork(1, ItemTypes.RUSTY);
                                            }
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowTwist();
                                    }
                                }
                                // Furnaces have no TWIST check. In the father tutorial they accept
                                // work only once quest 3 exists or is complete, and the same test
                                // is repeated inside the IsFit branch.
                                if (state == FurnitureTypes.FURNACE)
                                {
                                    if (!Singleton<GameHandler>.Instance.IsFatherTutorial()
                                        || Singleton<GameHandler>.Instance.IsFatherTutorial()
                                        && (SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)
                                    || SerializedSingleton<QuestsHandler>.Instance.QuestComplete(3)))
                                    {
                                        if (IsFit())
                                        {
                                            if (!Singleton<GameHandler>.Instance.IsFatherTutorial()
                                                || Singleton<GameHandler>.Instance.IsFatherTutorial()
                                                && (SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)
                                                || SerializedSingleton<QuestsHandler>.Instance.QuestComplete(3)))
                                            {
                                                SendToWork(2);
                                            }
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                        }
                                    }
                                }
                                // Passes 16 so SendToWork can reroute to a log rack when this
                                // bench has no wood; workObject was set to this bench above, which
                                // that check reads.
                                if(state == FurnitureTypes.WOODWORKBENCH)
                                {
                                    if (!Singleton<GameHandler>.Instance.chosenSmith.HasModifier(ModifiersType.TWIST))
                                    {
                                        if (IsFit())
                                        {
                                            SendToWork(16);
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowTwist();
                                    }
                                }
                                // Mines in an unconditional room ignore the order. Here IsFit
                                // comes before TWIST, so a smith that is both unfit and twisted
                                // gets the unsuitable-instrument message.
                                if (state == FurnitureTypes.MINE && !locationRoom.unconditional)
                                {
                                    if (IsFit())
                                    {
                                        if (!Singleton<GameHandler>.Instance.chosenSmith.HasModifier(ModifiersType.TWIST))
                                        {
                                            // The DARKFEAR trait blocks mining with its own
                                            // message; only the remaining smiths are sent with
                                            // moveInt 3.
                                            if (Singleton<GameHandler>.Instance.chosenSmith.trait.type == TraitsType.DARKFEAR)
                                            {
                                                Singleton<GameHandler>.Instance.chosenSmith.ShowDarkFear();
                                            }
                                            else
                                            {
                                                SendToWork(3);
                                            }
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowTwist();
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                    }
                                }
                                // A carried load with carryInt 0 redirects to the chest;
                                // workObject was already set to this chest because the smith is
                                // carrying.
                                if (Singleton<GameHandler>.Instance.chosenSmith.carrying && Singleton<GameHandler>.Instance.chosenSmith.carryInt == 0 && state == FurnitureTypes.CHEST)
                                {
                                    Singleton<GameHandler>.Instance.chosenSmith.moveInt = 4;
                                }

                                // Beds take any smith, ill or not, and go through SendToWork so a
                                // food carrier queues the bed as future work.
                                if (state == FurnitureTypes.BED)
                                {
                                    SendToWork(5);
                                }
                                if (state == FurnitureTypes.BOOKSHELF && !locationRoom.unconditional)
                                {
                                    if (IsFit())
                                    {
                                        if (Singleton<GameHandler>.Instance.chosenSmith.trait.type == TraitsType.NOREADING)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowNoReading();
                                        }
                                        else
                                        {
                                            SendToWork(7);
                                            // Runs after SendToWork so the smith is already sent
                                            // when its selectable books are set from this shelf.
                                            Singleton<GameHandler>.Instance.chosenSmith.SetAvailableBooks(this);
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowUnsuitableInstrument();
                                    }
                                }
                                // Fireplaces in unconditional rooms are skipped. A smith without
                                // products is first sent to find a crate-tagged shelf with moveInt
                                // 9; one carrying products works the fireplace itself with moveInt
                                // 10.
                                if (state == FurnitureTypes.FIREPLACE && !locationRoom.unconditional)
                                {
                                    if (Singleton<GameHandler>.Instance.chosenSmith.trait.type == TraitsType.GASTROPHOBIC)
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.ShowGastrophobia();
                                    }
                                    else if (!Singleton<GameHandler>.Instance.chosenSmith.carryingProducts)
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.FindObject("crate", FurnitureTypes.SHELF);
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 9;
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.workObject = gameObject;
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 10;
                                    }
                                }
                                // Training needs a smith whose equipment is null or not of type
                                // NONE, a TRAINING room, and no TRAINED modifier; every other case
                                // only resets moveInt to 0.
                                if (state == FurnitureTypes.PUNCHINGBAG)
                                {
                                    if (Singleton<GameHandler>.Instance.chosenSmith.equipment == null
                                        || Singleton<GameHandler>.Instance.chosenSmith.equipment.equipmentType != EquipmentTypes.NONE)
                                    {
                                        if (locationRoom.roomType == RoomTypes.TRAINING)
                                        {
                                            if (Singleton<GameHandler>.Instance.chosenSmith.modifiers.Find(x => x.type == ModifiersType.TRAINED) == null)
                                            {
                                                SendToWork(14);
                                                // SendToWork does not touch target, so this offset
                                                // stays: a bag at x 4 with y rotation below 90 sends
                                                // the smith to 4.75, a bag turned 180 degrees to
                                                // 3.25.
                                                if (transform.eulerAngles.y < 90)
                                                {
                                                    Singleton<GameHandler>.Instance.chosenSmith.target.x += .75f;
                                                }
                                                else
                                                {
                                                    Singleton<GameHandler>.Instance.chosenSmith.target.x -= .75f;
                                                }
                                            }
                                            else
                                            {
                                                Singleton<GameHandler>.Instance.chosenSmith.moveInt = 0;
                                            }
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.moveInt = 0;
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 0;
                                    }
                                }

                                // Shelves in unconditional rooms, or a smith carrying food or
                                // anything else, only get workObject set with moveInt 0. Otherwise
                                // the smith without products takes from this shelf with moveInt 9,
                                // and one already carrying products looks for a fireplace object
                                // with moveInt 10.
                                if (state == FurnitureTypes.SHELF)
                                {
                                    if (!Singleton<GameHandler>.Instance.chosenSmith.carryingFood && !Singleton<GameHandler>.Instance.chosenSmith.carrying && !locationRoom.unconditional)
                                    {
                                        if (Singleton<GameHandler>.Instance.chosenSmith.trait.type == TraitsType.GASTROPHOBIC)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.ShowGastrophobia();
                                        }
                                        else if (!Singleton<GameHandler>.Instance.chosenSmith.carryingProducts)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.moveInt = 9;
                                            Singleton<GameHandler>.Instance.chosenSmith.workObject = gameObject;
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.FindObject("workbench", FurnitureTypes.FIREPLACE);
                                            Singleton<GameHandler>.Instance.chosenSmith.moveInt = 10;
                                        }
                                    }
                                    else
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.moveInt = 0;
                                        Singleton<GameHandler>.Instance.chosenSmith.workObject = gameObject;
                                    }
                                }

                                // A smith that is not climbing, or climbs through a DOOR-type
                                // ladder, or is on a ladder but not exactly at its x position
                                // (horizontal distance above 0), is routed from scratch. A smith
                                // on a non-door ladder at its x falls to the else branch and only
                                // has its climb direction adjusted.
                                if (Singleton<GameHandler>.Instance.chosenSmith.GetState() != SmithScript.States.CLIMBING
                                    || (Singleton<GameHandler>.Instance.chosenSmith.GetState() == SmithScript.States.CLIMBING
                                    && Singleton<GameHandler>.Instance.chosenSmith.ladder != null
                                    && (Singleton<GameHandler>.Instance.chosenSmith.ladder.GetComponent<LadderScript>().type == Types.DOOR
                                    || Vector2.Distance(Singleton<GameHandler>.Instance.chosenSmith.transform.position, new Vector2(Singleton<GameHandler>.Instance.chosenSmith.ladder.transform.position.x, Singleton<GameHandler>.Instance.chosenSmith.transform.position.y)) > 0f)))
                                {
                                    // Same floor, a fair, or this object being the smith's queued
                                    // futureObject lets the smith walk directly. A food carrier
                                    // queued by SendToWork above takes this path and walks first.
                                    if (Singleton<GameHandler>.Instance.chosenSmith.floor == floor
                                        || Singleton<GameHandler>.Instance.IsFair()
                                        || (Singleton<GameHandler>.Instance.chosenSmith.futureWork && gameObject == Singleton<GameHandler>.Instance.chosenSmith.futureObject))
                                    {
                                        Singleton<GameHandler>.Instance.chosenSmith.SetState(SmithScript.States.MOVING);
                                    }
                                    else
                                    {
                                        // Otherwise the ladder direction follows the floor
                                        // difference: a smith on floor 0 sent to floor 2 climbs
                                        // UP. workToDo is set before climbing starts and
                                        // FindLadder is called last.
                                        if (Singleton<GameHandler>.Instance.chosenSmith.floor < floor)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.SetLadderState(LadderStates.UP);
                                        }
                                        else
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.SetLadderState(LadderStates.DOWN);
                                        }
                                        Singleton<GameHandler>.Instance.chosenSmith.workToDo = true;
                                        Singleton<GameHandler>.Instance.chosenSmith.SetState(SmithScript.States.CLIMBING);
                                        Singleton<GameHandler>.Instance.chosenSmith.FindLadder();
                                    }
                                }
                                else
                                {
                                    // Reached when already on a ladder. If the smith is heading to
                                    // the floor next to this one, away from it, the direction
                                    // reverses: furniture on floor 2 with the smith descending
                                    // toward futureFloor 1 switches to UP.
                                    if (Singleton<GameHandler>.Instance.chosenSmith.floor == floor
                                        || Singleton<GameHandler>.Instance.IsFair()
                                        || (Singleton<GameHandler>.Instance.chosenSmith.futureWork && gameObject == Singleton<GameHandler>.Instance.chosenSmith.futureObject))
                                    {
                                        if (Singleton<GameHandler>.Instance.chosenSmith.GetLadderState() == LadderStates.DOWN && Singleton<GameHandler>.Instance.chosenSmith.futureFloor == floor - 1)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.SetLadderState(LadderStates.UP);
                                        }
                                        if (Singleton<GameHandler>.Instance.chosenSmith.GetLadderState() == LadderStates.UP && Singleton<GameHandler>.Instance.chosenSmith.futureFloor == floor + 1)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.SetLadderState(LadderStates.DOWN);
                                        }
                                        Singleton<GameHandler>.Instance.chosenSmith.workToDo = true;
                                    }
                                    // Independent of the check above: the direction is forced
                                    // toward this object's floor and workToDo is set. At a fair on
                                    // a different floor both this and the block above can run.
                                    if (Singleton<GameHandler>.Instance.chosenSmith.floor > floor)
                                    {
                                        if (Singleton<GameHandler>.Instance.chosenSmith.GetLadderState() == LadderStates.UP)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.SetLadderState(LadderStates.DOWN);
                                        }
                                        Singleton<GameHandler>.Instance.chosenSmith.workToDo = true;
                                    }
                                    if (Singleton<GameHandler>.Instance.chosenSmith.floor < floor)
                                    {
                                        if (Singleton<GameHandler>.Instance.chosenSmith.GetLadderState() == LadderStates.DOWN)
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.SetLadderState(LadderStates.UP);
                                        }
                                        Singleton<GameHandler>.Instance.chosenSmith.workToDo = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// IMGUI drawing for this piece; Unity can call it several times per frame, and all rects use
    /// Perc so they scale with screen size and zoom. Nothing is drawn while cheats disable the UI,
    /// the options canvas is active, or any of the checked menus is open.
    /// </summary>
    void OnGUI()
    {
        if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled)
        {
            if (!Singleton<GameHandler>.Instance.optionsCanvas.activeSelf)
            {
                if (!SerializedSingleton<InterfaceHandler>.Instance.final && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown() && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen()
                    && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu)
                {
                    // GUI rects measure y from the top while screen points measure it from the
                    // bottom, so every rect below uses Screen.height - screenPos.y.
                    screenPos = Camera.main.WorldToScreenPoint(transform.position);

                    // The tutorial arrow follows the same targets as the tutorial arrow blocks in
                    // Update, plus the father-tutorial furnace and NONE cases, and is hidden while
                    // the pause menu is open.
                    if (Singleton<GameHandler>.Instance.tutorial && ((!Singleton<GameHandler>.Instance.menuOpen
                        || Singleton<GameHandler>.Instance.menuType != BuildTypes.PAUSED)
                        && ((Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 1 && state == FurnitureTypes.FURNACE)
                        || (!occupied && ((SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005)
                        || Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 6
                        || Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 15) && state == FurnitureTypes.NONE
                        || (Singleton<DialogueManager>.Instance.GetDialogue()?.taskType == 16 && state == FurnitureTypes.WORKBENCH)))))
                        || (Singleton<GameHandler>.Instance.IsFatherTutorial() && (state == FurnitureTypes.FURNACE && SerializedSingleton<QuestsHandler>.Instance.QuestExists(3)
                        || (state == FurnitureTypes.NONE && (SerializedSingleton<QuestsHandler>.Instance.QuestExists(1)
                        || SerializedSingleton<QuestsHandler>.Instance.QuestExists(4))))))
                    {
                        // The arrow is centred on the furniture, Perc(15) above it, and moves down
                        // by up to Perc(1) as arrowScale rises. With Perc(1) = 10.8 on a
                        // 1080-pixel-high screen and the furniture at screen y 300, its top moves
                        // between 618 and 628.8.
                        GUI.DrawTexture(new Rect(screenPos.x - Perc(3.75f), Screen.height - screenPos.y - Perc(15f) + Perc(1f) * (arrowScale / maxArrowScale), Perc(7.5f), Perc(7.5f)), arrow);
                    }
                    else if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != BuildTypes.PAUSED
                        && Singleton<GameHandler>.Instance.menuType != BuildTypes.CUSTOMIZATION)
                    {
                        // Outside the tutorial arrow case, an occupied furnace with no ore or an
                        // occupied NONE piece with no ingots shows the missing-resource icon in
                        // the arrow's place, unless the pause or customization menu is open.
                        if (occupied)
                        {
                            if ((state == FurnitureTypes.FURNACE && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.ORE) < 1
                                || (state == FurnitureTypes.NONE && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) < 1)))
                            {
                                GUI.DrawTexture(new Rect(screenPos.x - Perc(3.75f), Screen.height - screenPos.y - Perc(15f) + Perc(1f) * (arrowScale / maxArrowScale), Perc(6.4f), Perc(6f)), noResource);
                            }
                        }
                    }
                    // Christmas arrows point at a free mine while quest 0 exists and a free
                    // furnace while quest 1 exists; they can be drawn in addition to the arrow
                    // above.
                    if (Singleton<GameHandler>.Instance.IsChristmas())
                    {
                        if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuType != BuildTypes.PAUSED
                            && Singleton<GameHandler>.Instance.menuType != BuildTypes.DIALOGUE && Singleton<GameHandler>.Instance.menuType != BuildTypes.DECISIONCHOICE))
                        {
                            if (state == FurnitureTypes.MINE)
                            {
                                if (!occupied)
                                {
                                    if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(0))
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(3.75f), Screen.height - screenPos.y - Perc(15f) + Perc(1f) * (arrowScale / maxArrowScale), Perc(7.5f), Perc(7.5f)), arrow);
                                    }
                                }
                            }
                            if (state == FurnitureTypes.FURNACE)
                            {
                                if (!occupied)
                                {
                                    if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(1))
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(3.75f), Screen.height - screenPos.y - Perc(15f) + Perc(1f) * (arrowScale / maxArrowScale), Perc(7.5f), Perc(7.5f)), arrow);
                                    }
                                }
                            }
                        }
                    }

                    // Hovered shelves and chests other than the tentchest show their stock as
                    // capacity/maxCapacity, for example 3/9; nothing is drawn at capacity 0.
                    if (shown)
                    {
                        if (state == FurnitureTypes.SHELF || (state == FurnitureTypes.CHEST && tag != "tentchest"))
                        {
                            if (capacity > 0)
                            {
                                // The label style belongs to the shared skin asset, so the
                                // alignment and font size set here apply to every other user of
                                // that skin.
                                GUI.skin = main;
                                if (main != null)
                                {
                                    if (main.label != null)
                                    {
                                        main.label.alignment = TextAnchor.UpperCenter;
                                        main.label.fontSize = Mathf.FloorToInt(Perc(4f));
                                    }
                                }
                                // A box Perc(12) wide centred on the furniture, Perc(8) above its
                                // screen position.
                                GUI.Label(new Rect(screenPos.x - Perc(6f), Screen.height - screenPos.y - Perc(8f), Perc(12f), Perc(6f)), capacity + "/" + maxCapacity);
                            }
                        }
                    }
                }                
            }
        }
    }

    /// <summary>
    /// Places one plate in the first free slot and stops; a table with all three slots filled gets
    /// nothing. Plates sit at x offsets -0.32, 0.03 and 0.38 from the table for slots 0, 1 and 2,
    /// and 0.225 below it.
    /// </summary>
    public void AddFood(FoodStates _foodState = FoodStates.NORMAL)
    {
        for (int i = 0; i < foodList.Length; i++)
        {
            if (foodList[i] == null)
            {
                GameObject _food = Instantiate(food, new Vector2(transform.position.x - 0.32f + 0.35f * i, transform.position.y - 0.225f), transform.rotation);
                // Parenting the plate to the table is what AfterLoad's childCount test relies on
                // to detect leftover food.
                _food.transform.SetParent(transform);
                _food.GetComponent<FoodScript>().table = this;
                foodList[i] = _food.GetComponent<FoodScript>();

                _food.GetComponent<FoodScript>().state = _foodState;

                // The witches' first debuff overrides the requested state, so every plate added
                // while it is active starts ROTTEN.
                if (SerializedSingleton<SpellsHandler>.Instance.FirstDebuff(FactionsEnum.WITCHES).IsActive())
                {
                    _food.GetComponent<FoodScript>().state = FoodStates.ROTTEN;
                }

                break;
            }
        }
    }

    /// <summary>
    /// Registers an existing plate in the first free slot unless it is already listed. A full table
    /// ignores it, and neither its parent nor its table reference is changed here.
    /// </summary>
    public void SetFood(FoodScript _food)
    {
        if (!foodList.Contains(_food))
        {
            for (int i = 0; i < foodList.Length; i++)
            {
                if (foodList[i] == null)
                {
                    foodList[i] = _food;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds the book only if no stored book shares its bookType, so a second copy of a type is
    /// dropped.
    /// </summary>
    public void AddBook(Book book)
    {
        if (books.Find(x => x.bookType == book.bookType) == null)
        {
            books.Add(book);
        }
    }

    /// <summary>
    /// True when at least one slot is free, not when all are empty: [plate, null, plate] gives
    /// true, three plates give false.
    /// </summary>
    public bool IsEmpty()
    {
        bool empty = false;
        for (int i = 0; i < foodList.Length; i++)
        {
            if (foodList[i] == null)
            {
                empty = true;
            }
        }
        return empty;
    }

    /// <summary>
    /// Reapplies sprite, collider and capacity for the current state and type without changing the
    /// state or the room counters, then refreshes the room's needs. Prices are set from p / 2 with
    /// integer division, so p 75 gives 37.
    /// </summary>
    void SetTypeDefault(int t, int p)
    {
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();
        startingPrice = price = p / 2;

        // Set before the kind-specific switch; chests, shelves and log racks replace it again
        // through SetSprite.
        SR.sprite = sprites[t];

        if (BC != null && SR != null)
        {
            switch (state)
            {
                case FurnitureTypes.BED:
                    BC.size = Singleton<GameHandler>.Instance.beds[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.beds[t].offset;
                    break;
                case FurnitureTypes.CHAIR:
                    BC.size = Singleton<GameHandler>.Instance.chairs[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.chairs[t].offset;
                    break;
                case FurnitureTypes.TABLE:
                    BC.size = Singleton<GameHandler>.Instance.tables[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.tables[t].offset;
                    break;
                case FurnitureTypes.CHEST:
                    BC.size = Singleton<GameHandler>.Instance.chests[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.chests[t].offset;
                    // The capacity table is read five places further than the collider table, the
                    // same offset SetType uses for chests.
                    maxCapacity = Singleton<GameHandler>.Instance.chestsCapacity[t + 5];
                    Singleton<GameHandler>.Instance.CountMaxore();
                    SetSprite();
                    break;
                case FurnitureTypes.SHELF:
                    BC.size = Singleton<GameHandler>.Instance.foodracks[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.foodracks[t].offset;
                    maxCapacity = Singleton<GameHandler>.Instance.foodracks[t].maxCapacity;
                    // The base sprite for a shelf type is at t * 3; SetSprite then moves to the
                    // partly filled or full sprite when stock allows.
                    SR.sprite = sprites[t * 3];
                    SetSprite();
                    break;
                case FurnitureTypes.BOOKSHELF:
                    BC.size = Singleton<GameHandler>.Instance.bookshelves[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.bookshelves[t].offset;
                    break;
                case FurnitureTypes.WORKBENCH:
                    BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                    break;
                case FurnitureTypes.GRINDSTONE:
                    // Grindstones, fireplaces, punching bags and wood workbenches all take their
                    // collider from the workbenches table.
                    BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                    Singleton<GameHandler>.Instance.grindItems = true;
                    anim.enabled = false;
                    break;
                case FurnitureTypes.FIREPLACE:
                    BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                    break;
                case FurnitureTypes.PUNCHINGBAG:
                    BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                    break;
                case FurnitureTypes.MINE:
                    BC.size = Singleton<GameHandler>.Instance.minebenches[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.minebenches[t].offset;
                    break;
                case FurnitureTypes.LOGRACK:
                    // Log racks read the chests table five entries further on, the same index
                    // SetType receives for log racks before subtracting five.
                    BC.size = Singleton<GameHandler>.Instance.chests[t + 5].size;
                    BC.offset = Singleton<GameHandler>.Instance.chests[t + 5].offset;
                    // Uses the stored type. For log racks t is the stored type, five below the
                    // index SetType gets (see SetType).
                    maxCapacity = Singleton<GameHandler>.Instance.logracksCapacity[type];
                    Singleton<GameHandler>.Instance.CountMaxlogs();
                    SetSprite();
                    break;
                case FurnitureTypes.WOODWORKBENCH:
                    BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                    break;
            }
        }

        // SetNeeds runs only when the piece already has a room, which SetType assigns.
        if (locationRoom != null)
        {
            locationRoom.SetNeeds();
        }
    }

    /// <summary>
    /// Configures a newly placed piece and counts it in its room. With secondTime set, price, type,
    /// sprite and state are left as they are, and chests, log racks and shelves also keep their
    /// collider and capacity, but room counters still rise on every call that passes a room.
    /// </summary>
    public void SetType(int t, RoomScript room, int p, bool secondTime = false, bool isChest = false)
    {
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();
        if (!secondTime)
        {
            startingPrice = price = p / 2;
            // Log racks store five less than the index they receive: t 6 gives type 1, while the
            // collider below still uses chests[6] and the capacity uses logracksCapacity[1].
            if (state == FurnitureTypes.LOGRACK)
            {
                type = t - 5;
            }
            else
            {
                type = t;
            }
            // Wood workbenches and log racks keep the sprite and state from the prefab; other
            // kinds take both from sprites and states at t, or at t + 5 for a chest flagged
            // isChest. The switch below runs on the state set here.
            if (state != FurnitureTypes.WOODWORKBENCH && state != FurnitureTypes.LOGRACK)
            {
                if (state == FurnitureTypes.CHEST && isChest)
                {
                    SR.sprite = sprites[t + 5];
                    state = states[t + 5];
                }
                else
                {
                    SR.sprite = sprites[t];
                    state = states[t];
                }
            }
        }

        switch (state)
        {
            case FurnitureTypes.BED:
                if (room != null)
                {
                    // Each case increments the matching room counter, so placing the same piece
                    // twice in one room counts it twice.
                    room.beds++;
                }
                BC.size = Singleton<GameHandler>.Instance.beds[t].size;
                BC.offset = Singleton<GameHandler>.Instance.beds[t].offset;
                break;
            case FurnitureTypes.CHAIR:
                if (room != null)
                {
                    room.chairs++;
                }
                BC.size = Singleton<GameHandler>.Instance.chairs[t].size;
                BC.offset = Singleton<GameHandler>.Instance.chairs[t].offset;
                break;
            case FurnitureTypes.TABLE:
                if (room != null)
                {
                    room.tables++;
                }
                BC.size = Singleton<GameHandler>.Instance.tables[t].size;
                BC.offset = Singleton<GameHandler>.Instance.tables[t].offset;
                break;
            case FurnitureTypes.CHEST:
                if (room != null)
                {
                    room.chests++;
                }
                // A chest also resets type to t and sets its fill sprite; CountMaxore runs in both
                // first and second calls.
                if (!secondTime)
                {
                    BC.size = Singleton<GameHandler>.Instance.chests[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.chests[t].offset;
                    maxCapacity = Singleton<GameHandler>.Instance.chestsCapacity[t + 5];
                    type = t;
                    SetSprite();
                }
                Singleton<GameHandler>.Instance.CountMaxore();
                break;
            case FurnitureTypes.LOGRACK:
                if (room != null)
                {
                    room.logracks++;
                }
                // On a first call the collider uses chests[t] and the capacity uses the type
                // already reduced by five; CountMaxlogs runs every time.
                if (!secondTime)
                {
                    BC.size = Singleton<GameHandler>.Instance.chests[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.chests[t].offset;
                    maxCapacity = Singleton<GameHandler>.Instance.logracksCapacity[type];
                    SetSprite();
                }
                Singleton<GameHandler>.Instance.CountMaxlogs();
                break;
            case FurnitureTypes.SHELF:
                if (room != null)
                {
                    room.shelves++;
                }
                if (!secondTime)
                {
                    BC.size = Singleton<GameHandler>.Instance.foodracks[t].size;
                    BC.offset = Singleton<GameHandler>.Instance.foodracks[t].offset;
                    maxCapacity = Singleton<GameHandler>.Instance.foodracks[t].maxCapacity;
                    // Shelves get their empty-stock sprite at t * 3 and no SetSprite call here.
                    SR.sprite = sprites[t * 3];
                }
                break;
            case FurnitureTypes.BOOKSHELF:
                if (room != null)
                {
                    room.bookshelves++;
                }
                BC.size = Singleton<GameHandler>.Instance.bookshelves[t].size;
                BC.offset = Singleton<GameHandler>.Instance.bookshelves[t].offset;
                break;
            case FurnitureTypes.WORKBENCH:
                if (room != null)
                {
                    room.workbenches++;
                    // The quest counter is incremented only when a room is given.
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(143, 1);
                }
                BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                break;
            case FurnitureTypes.GRINDSTONE:
                // The global grindstone count rises even without a room, while the room counter
                // and quest increment need one.
                Singleton<GameHandler>.Instance.grindStonesCount++;
                if (room != null)
                {
                    room.grindstones++;
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(140, 1);
                }
                BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                Singleton<GameHandler>.Instance.grindItems = true;
                anim.enabled = false;
                break;
            case FurnitureTypes.FIREPLACE:
                if (room != null)
                {
                    room.fireplaces++;
                }
                BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                break;
            case FurnitureTypes.PUNCHINGBAG:
                if (room != null)
                {
                    room.bags++;
                }
                BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                break;
            case FurnitureTypes.MINE:
                if (room != null)
                {
                    room.basements++;
                }
                BC.size = Singleton<GameHandler>.Instance.minebenches[t].size;
                BC.offset = Singleton<GameHandler>.Instance.minebenches[t].offset;
                break;
            case FurnitureTypes.WOODWORKBENCH:
                Singleton<GameHandler>.Instance.workbenchesCount++;
                if (room != null)
                {
                    room.woodworkbenches++;
                    // Placing a wood workbench in a WOODWORKING room unlocks wooden items and
                    // opens the wood window on the first sign of type WOODENTOOLS; such a sign
                    // must exist in the scene for this call to complete.
                    if (room.roomType == RoomTypes.WOODWORKING)
                    {
                        Singleton<GameHandler>.Instance.woodenItems = true;
                        FindObjectsOfType<SignScript>().Where(x => x.GetType() == SignScript.WindowsTypes.WOODENTOOLS).FirstOrDefault().OpenWood();
                    }
                }
                BC.size = Singleton<GameHandler>.Instance.workbenches[t].size;
                BC.offset = Singleton<GameHandler>.Instance.workbenches[t].offset;
                break;
        }
        // The room is recorded last, so the switch above cannot use locationRoom, and SetNeeds
        // runs before locationRoom points at the room.
        if (room != null)
        {
            floor = room.floor;
            room.SetNeeds();
            locationRoom = room;
        }
    }
    /// <summary>
    /// Picks the fill-level sprite from capacity. The tentchest tag keeps its own sprite.
    /// </summary>
    public void SetSprite()
    {
        if (state == FurnitureTypes.CHEST || state == FurnitureTypes.LOGRACK)
        {            
            if (tag != "tentchest")
            {
                // During the second fair fixed steps apply: 0 shows no sprite, 1 levels[0], 2
                // levels[1], 4 levels[2], 9 levels[4], and any other count, such as 3, 5 to 8 or
                // above 9, levels[3].
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    if(capacity == 9)
                    {
                        SR.sprite = levels[4];
                    }
                    else if (capacity <= 1)
                    {
                        if (capacity < 1)
                        {
                            SR.sprite = null;
                        }
                        else
                        {
                            SR.sprite = levels[0];
                        }
                    }
                    else if (capacity == 2)
                    {
                        SR.sprite = levels[1];
                    }
                    else if (capacity == 4)
                    {
                        SR.sprite = levels[2];
                    }
                    else
                    {
                        SR.sprite = levels[3];
                    }
                }
                else
                {
                    // Otherwise thirds of maxCapacity with integer division: for maxCapacity 9 and
                    // type 1, capacity 0 to 2 shows levels[3], 3 to 8 levels[4], and 9 or more
                    // levels[5].
                    if (capacity < maxCapacity / 3)
                    {
                        SR.sprite = levels[type * 3];
                    }
                    else if (capacity < maxCapacity)
                    {
                        SR.sprite = levels[type * 3 + 1];
                    }
                    else // full
                    {
                        SR.sprite = levels[type * 3 + 2];
                    }
                }
            }
        }
        if (state == FurnitureTypes.SHELF)
        {
            int a = 0;

            // Shelves use 0 when empty, 1 up to half plus one exclusive, 2 above: for maxCapacity
            // 6 the threshold is 4, so stock 1 to 3 gives offset 1 and 4 or more gives offset 2
            // into sprites[type * 3 + offset].
            if (capacity < maxCapacity / 2 + 1 && capacity > 0)
            {
                a = 1;
            }
            if (capacity >= maxCapacity / 2 + 1)
            {
                a = 2;
            }

            SR.sprite = sprites[type * 3 + a];
        }
    }

    void SetSound()
    {
        float _global = PlayerPrefs.GetFloat("OverallLevel", 1);
        float _ambience = PlayerPrefs.GetFloat("AmbienceLevel", 0.5f);

        // Master and ambience levels multiply, with defaults 1 and 0.5 when the keys are missing:
        // a master of 0.8 gives a volume of 0.4.
        thissource.volume = _global * _ambience;
    }

    /// <summary>
    /// Clears the shared hover flag whichever object set it, along with this object's own hover
    /// state.
    /// </summary>
    void OnMouseExit()
    {
        Singleton<GameHandler>.Instance.itemHover = false;
        shown = false;
    }
}
