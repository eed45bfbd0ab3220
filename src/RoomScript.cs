/*
 * Controls one buildable room: it runs the construction timer and the step that finishes it,
 * redraws its wall, floor, roof and door sprites from its own IDs and its neighbours' built state,
 * and tracks whether its furniture meets its needs. Update drives the room each frame. While
 * building is set, an occupied room counts buildingTimer down and then calls RoomBuilt; otherwise
 * SetGraphics runs on a short unscaled-time throttle. RoomBuilt activates the room's children,
 * takes over a roof ID from the room below, widens its floor's walkable span in
 * GameHandler.borders through SetBorders, and rechecks furniture through SetNeeds. The GameHandler
 * singleton's open menu, previewed part and previewed room decide which sprite index is drawn, and
 * SetNeeds applies or undoes game-wide effects only when the room's functional state changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RoomScript : MonoBehaviour
{
    /// <summary>
    /// Purpose of the room as used by SetNeeds. NONE makes the room unconditional, and LIVINGROOM,
    /// WOODWORKING and TRAINING trigger extra effects when the room becomes functional. The wall
    /// and roof enums give the sprite group offsets in WallTypesCount and RoofTypesCount, and
    /// roofType also decides whether a neighbour's roof joins this one.
    /// </summary>
    [Header("Room type")]
    public RoomTypes roomType;
    public WallTypes wallType;
    public RoofTypes roofType;
    public DoorPositions doorPosition;
    public string roomTypeName;
    /// <summary>
    /// Furniture requirements checked by SetNeeds. Start creates an empty instance when none was
    /// loaded or assigned, so later code can add to needs.needs without a null check.
    /// </summary>
    public RoomNeeds needs;
    /// <summary>
    /// The BuildRoom this room belongs to. While the room-type choice menu targets this BuildRoom,
    /// its roofType and shownType replace this room's own values in the sprite offsets.
    /// </summary>
    public BuildRoom parentBuild;

    /// <summary>
    /// building means construction is in progress, occupied means the build timer is advancing
    /// (Update plays the working animation), and built is set once by RoomBuilt. Neighbours read
    /// built to choose their roof, door and border variants.
    /// </summary>
    [Header("State")]
    public bool building;
    public bool occupied;
    public bool built;
    /// <summary>
    /// Chooser shown by ShowTypeChoice. Start reuses a child that already has the component, or
    /// else instantiates typeChoicePrefab under this room.
    /// </summary>
    [SerializeField]
    RoomTypeChoiceScript typeChoice;
    [SerializeField]
    RoomTypeChoiceScript typeChoicePrefab;

    /// <summary>
    /// Ladders linked to this room. SetBorders writes their floor numbers, and it merges this room
    /// into the floor span only when both ladders are set.
    /// </summary>
    [Header("Ladders")]
    public LadderScript upperLadder;
    public LadderScript lowerLadder;
    /// <summary>
    /// Storey index. Negative values are underground mine rooms, which skip the child lookups in
    /// Awake and use mine animations and torches. Values above 0 toggle roomDoor. floor + 2 indexes
    /// GameHandler.borders, so floor -2 maps to entry 0.
    /// </summary>
    public int floor;
    /// <summary>
    /// World-space horizontal extent of the room. SetBorders treats both being zero as "not yet
    /// computed" and fills them from the transform on its first call.
    /// </summary>
    public float leftBorder;
    public float rightBorder;
    /// <summary>
    /// Remaining build work. Update subtracts 30 per scaled second while occupied, so the default
    /// 900 needs 30 seconds of occupied time before RoomBuilt fires.
    /// </summary>
    [Header("Building")]
    public float buildingTimer = 900;

    /// <summary>
    /// Index of the option currently previewed in a menu. SetGraphics uses it in place of the saved
    /// ID for the single part selected by customInt.
    /// </summary>
    [Header("Types")]
    public int tempType;
    
    /// <summary>
    /// Wall variant within a wall-type group of four. For underground rooms it also picks the mine
    /// animation and the torch layout, and RoomBuilt resets roomType to NONE for values below 2.
    /// </summary>
    public int type = 0;

    /// <summary>
    /// Saved part choices. roofID and type are offsets inside four-sprite groups, while floorID and
    /// doorID index the floor and door sprite lists directly.
    /// </summary>
    public int roofID = 0;
    public int floorID = 0;
    public int doorID = 0;
    [ES3NonSerializable]
    public GameObject mineEntrance;
    [ES3NonSerializable]
    public GameObject crate;

    /// <summary>
    /// Counts of placed furniture by kind. SetNeeds copies them into the matching RoomNeed.exists
    /// values; nothing in this class changes them.
    /// </summary>
    [Header("Furniture")]
    public int beds = 0;
    public int tables = 0;
    public int chairs = 0;
    public int workbenches = 0;
    public int grindstones = 0;
    public int woodworkbenches = 0;
    public int shelves = 0;
    public int bookshelves = 0;
    public int fireplaces = 0;
    public int bags = 0;
    public int basements = 0;
    public int chests = 0;
    public int logracks = 0;

    /// <summary>
    /// unconditional is true while any need is unmet or the room has no type, and it drives the
    /// blinking indicator. functional records that the one-time effects in SetNeeds have been
    /// applied, so they are applied and undone in pairs.
    /// </summary>
    public bool unconditional;
    public bool functional;

    /// <summary>
    /// Alpha driver for the blinking indicator, moving between 0 and 30 and divided by 30 into the
    /// sprite alpha.
    /// </summary>
    [SerializeField]
    float unconditionalTimer;
    [ES3NonSerializable]
    public SpriteRenderer unconditionalSR;
    /// <summary>
    /// Direction of the blink: 0 counts unconditionalTimer up and 1 counts it down. It starts at 1,
    /// so the first pass fades out from the current timer value.
    /// </summary>
    int unconditionalType = 1;

    /// <summary>
    /// Adjacent rooms. Their built flag and roofType choose this room's roof and door sprite
    /// variants, and the upper one hides the roof once it is built.
    /// </summary>
    [Header("Neighbours")]
    public RoomScript upperNeighbour;
    public RoomScript leftNeighbour;
    public RoomScript rightNeighbour;
    /// <summary>
    /// Child renderers for the roof, floor and doors. Awake finds them by child name for rooms on
    /// floor 0 and above.
    /// </summary>
    [Header("Parts")]
    [ES3NonSerializable]
    public SpriteRenderer roof;
    [ES3NonSerializable]
    public SpriteRenderer flooring;
    [ES3NonSerializable]
    public SpriteRenderer doors;
    /// <summary>
    /// Wall sprites laid out in consecutive groups of four, one group per wall type; the index is
    /// type + WallTypesCount().
    /// </summary>
    [Header("Wall sprites")]
    public List<Sprite> walls;
    [Header("Floor sprites")]
    public List<Sprite> floors;
    /// <summary>
    /// Roof sprites split by which sides join a neighbour, each list grouped in fours per roof type
    /// and indexed by roofID + RoofTypesCount().
    /// </summary>
    [Header("Roof sprites")]
    [ES3NonSerializable]
    public List<Sprite> noSidesRoof;
    [ES3NonSerializable]
    public List<Sprite> bothSidesRoof;
    [ES3NonSerializable]
    public List<Sprite> leftSideRoof;
    [ES3NonSerializable]
    public List<Sprite> rightSideRoof;
    /// <summary>
    /// Door sprites split by joined sides. Unlike roofs and walls, they are indexed by doorID (or
    /// tempType) with no type offset.
    /// </summary>
    [Header("Doors sprites")]
    [ES3NonSerializable]
    public List<Sprite> noSidesDoors;
    [ES3NonSerializable]
    public List<Sprite> bothSidesDoors;
    [ES3NonSerializable]
    public List<Sprite> leftSideDoor;
    [ES3NonSerializable]
    public List<Sprite> rightSideDoor;
    /// <summary>
    /// Separate door objects whose DoorScript.type follows the chosen door. Above floor 0,
    /// SetGraphics activates roomDoor exactly when the right neighbour is built.
    /// </summary>
    public GameObject roomDoor;
    public GameObject roomDoor2;
    /// <summary>
    /// Door ladder of this room. SetGraphics enables it, tints it, or hides it depending on the
    /// upper neighbour and the open menu.
    /// </summary>
    public LadderScript door;

    [ES3NonSerializable]
    public GUISkin typeSkin;
    [ES3NonSerializable]
    public GUISkin livingSkin;
    [ES3NonSerializable]
    public GUISkin kitchenSkin;
    [ES3NonSerializable]
    public GUISkin workshopSkin;
    [ES3NonSerializable]
    public GUISkin librarySkin;
    [ES3NonSerializable]
    public GUISkin trainingSkin;
    [ES3NonSerializable]
    public GUISkin mineSkin;
    [ES3NonSerializable]
    public GUISkin storageSkin;
    [ES3NonSerializable]
    public GUISkin furnitureSkin;
    [ES3NonSerializable]
    public GUISkin customizationSkin;
    [ES3NonSerializable]
    public GUISkin roomCustomizationSkin;
    [ES3NonSerializable]
    public GUISkin cancelSkin;
    [ES3NonSerializable]
    public GUISkin main;

    [ES3NonSerializable]
    public Texture2D backgroundTexture;
    [ES3NonSerializable]
    public Texture2D tutorialType;
    [ES3NonSerializable]
    public Texture2D tutorialFurniture;
    [ES3NonSerializable]
    public Texture2D tutorialSkin;
    /// <summary>
    /// Screen-space position of the room's transform, refreshed in OnGUI.
    /// </summary>
    public Vector3 screenPos;
    
    /// <summary>
    /// Pulsing tutorial arrow: arrowType 0 grows arrowScale and 1 shrinks it. Update flips the
    /// direction once the scale passes maxArrowScale or drops below zero.
    /// </summary>
    [Header("Tutorial")]
    int arrowType;
    float arrowScale;
    float maxArrowScale = 30;
    [ES3NonSerializable]
    public Texture2D arrow;

    float dist;

    [ES3NonSerializable]
    SpriteRenderer SR;
    Animator anim;

    [SerializeField]
    GameObject buildSparkle;

    /// <summary>
    /// Torch prefab for underground rooms. SetType clones it and records each clone in torches so
    /// that a later call can remove them.
    /// </summary>
    [Header("Underground rooms")]
    [SerializeField]
    GameObject torch;
    List<GameObject> torches = new List<GameObject>();

    bool mouseOverUI;
    /// <summary>
    /// Countdown in unscaled seconds until the next SetGraphics refresh.
    /// </summary>
    float updateTimer;

    /// <summary>
    /// Converts a percentage of the smaller screen dimension into pixels, scaled by 6 divided by
    /// the camera's orthographic size. Example: on a 1920x1080 screen with orthographic size 6,
    /// Perc(5) = 1080 / 100 * 5 / 1 = 54; with size 12 the result halves to 27.
    /// </summary>
    float Perc(float rate)
    {
        return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6);
    }

    private void Awake()
    {
        SR = GetComponent<SpriteRenderer>();
        anim = GetComponent<Animator>();
        // Rooms with a negative floor skip these lookups, so their renderers must come from
        // serialized data. floor has to hold its serialized value before Awake for this branch to
        // be chosen correctly.
        if(floor >= 0)
        {
            flooring = transform.Find("Floor").GetComponent<SpriteRenderer>();
            roof = transform.Find("Roof").GetComponent<SpriteRenderer>();
            doors = transform.Find("Walls").GetComponent<SpriteRenderer>();
            unconditionalSR = transform.Find("Unconditional").GetComponent<SpriteRenderer>();
        }
    }

    void Start()
    {
        // A save may restore the room without a needs object, so one is created before anything
        // adds to or reads from it.
        if(needs == null)
        {
            needs = new RoomNeeds();
        }
        // The two starting rooms are recognised by their GameObject names. Only on a new game do
        // they get their fixed needs and starter furniture; on a loaded game the saved needs and
        // counters are kept.
        if(name == "House")
        {
            roomTypeName = "mlMeZjbTVnZpBWtt";
            if(!Singleton<GameHandler>.Instance.isSave)
            {
                needs.needs.Add(new RoomNeed("uqIBEIJDtzwKTpal", FurnitureType.BED, 1));
                needs.needs.Add(new RoomNeed("TuqLVsABfQQCjooe", FurnitureType.TABLE, 1));
                needs.needs.Add(new RoomNeed("JZBgxxDKqyIrTZEV", FurnitureType.CHAIR, 1));
                // SetNeeds runs right after the needs are added so the room's functional state
                // reflects its current counters before the furniture coroutine adds anything.
                SetNeeds();
                StartCoroutine(SpawnFurniture());
            }
        }
        if(name == "Kitchen")
        {
            roomTypeName = "JmaSIvYLzBugNoXt";
            if (!Singleton<GameHandler>.Instance.isSave)
            {
                needs.needs.Add(new RoomNeed("SvEJEZHBOEtbxANj", FurnitureType.SHELF, 1));
                needs.needs.Add(new RoomNeed("RHZuAmYwECiQDKNC", FurnitureType.FIREPLACE, 1));
                needs.needs.Add(new RoomNeed("TuqLVsABfQQCjooe", FurnitureType.TABLE, 1));
                needs.needs.Add(new RoomNeed("JZBgxxDKqyIrTZEV", FurnitureType.CHAIR, 1));
                SetNeeds();
                StartCoroutine(SpawnFurniture());
            }
        }
        // After loading, the roof collider is refreshed after a delay. The animator of a built
        // above-ground room is switched off so it does not override the sprites that SetGraphics
        // sets.
        if(Singleton<GameHandler>.Instance.isSave)
        {
            SetUpdateRoof();
            if(built && floor >= 0)
            {
                anim.enabled = false;
            }
        }
        // Reuses an existing chooser child if there is one; otherwise it creates one at a fixed
        // local offset and links it back to this room. The catch path repeats the creation, so any
        // exception during the lookup still leaves the room with a chooser.
        try
        {
            typeChoice = GetComponentInChildren<RoomTypeChoiceScript>();
            if(typeChoice == null)
            {
                typeChoice = Instantiate(typeChoicePrefab, this.transform);
                typeChoice.transform.localPosition = new Vector3(0, -0.2803618f, -5);
                typeChoice.room = this;
            }

        }
        catch
        {
            typeChoice = Instantiate(typeChoicePrefab, this.transform);
            typeChoice.transform.localPosition = new Vector3(0, -0.2803618f, -5);
            typeChoice.room = this;
        }
    }

    public DoorPositions DoorPos()
    {
        return doorPosition;
    }

    /// <summary>
    /// True when there is no right neighbour or the right neighbour is not built yet.
    /// </summary>
    public bool Right()
    {
        return rightNeighbour == null || rightNeighbour != null && !rightNeighbour.built;
    }

    IEnumerator SpawnFurniture()
    {
        // Waiting until the end of the frame lets other objects finish their Start calls for this
        // frame before GameHandler places furniture in this room.
        yield return new WaitForEndOfFrame();

        // Scenes whose name contains "Tutorial" get no starter furniture. Otherwise each piece is
        // handed to GameHandler with this room, a position vector and a rotation; only the kitchen
        // chair gets a non-zero rotation, 180 around y.
        if (!SceneManager.GetActiveScene().name.Contains("Tutorial"))
        {
            if (name == "House")
            {
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.BED, this, new Vector3(-0.513f, -0.28f, -1), Vector3.zero);
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.TABLE, this, new Vector3(0, -0.28f, -1), Vector3.zero);
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.CHAIR, this, new Vector3(-0.218f, -0.28f, -1), Vector3.zero);
            }
            if (name == "Kitchen")
            {
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.TABLE, this, new Vector3(-0.232f, -0.28f, -1), Vector3.zero);
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.CHAIR, this, new Vector3(0, -0.28f, -1), new Vector3(0, 180, 0));
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.SHELF, this, new Vector3(0.242f, -0.28f, -1), Vector3.zero);
                Singleton<GameHandler>.Instance.SpawnFurniture(FurnitureType.FIREPLACE, this, new Vector3(0.562f, -0.28f, -1), Vector3.zero);
            }
        }
    }

    void OnDisable()
    {
    }

    /// <summary>
    /// Offset of this room's roof group inside each roof sprite list, four sprites per roof type.
    /// While the type choice menu previews this room's BuildRoom, the preview's roofType is used
    /// instead. Example: roofType value 2 gives offset 8, so roofID 1 selects sprite 9.
    /// </summary>
    int RoofTypesCount()
    {
        if(Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE && Singleton<GameHandler>.Instance.roomToBuild == parentBuild)
        {
            return 4 * parentBuild.roofType;
        }
        else
        {
            return 4 * (int)roofType;
        }
    }

    /// <summary>
    /// Offset of the wall group inside walls. Floors below 1 always use the first group. Above
    /// that, the preview's shownType or this room's wallType is multiplied by 4. Example: wallType
    /// 1 with type 3 selects walls[7].
    /// </summary>
    int WallTypesCount()
    {
        if(floor < 1)
        {
            return 0;
        }
        else
        {
            if(Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE && Singleton<GameHandler>.Instance.roomToBuild == parentBuild)
            {
                return 4 * parentBuild.shownType;
            }
            else
            {
                return 4 * (int)wallType;
            }
        }
    }

    void Update()
    {
        // The tutorial arrow pulses only while the current dialogue task type is 7, 8 or 9. It
        // uses unscaled time, so the pulse continues while the game is paused. At 60 per second a
        // full grow or shrink across the 0 to 30 range takes about half a second.
        if(Singleton<GameHandler>.Instance.tutorial)
        {
            if(Singleton<DialogueManager>.Instance.GetDialogue() != null && Singleton<DialogueManager>.Instance.GetDialogue().taskType >= 7 && Singleton<DialogueManager>.Instance.GetDialogue().taskType <= 9)
            {
                switch (arrowType)
                {
                    case 0:
                        arrowScale += Time.unscaledDeltaTime * 60;
                        break;
                    case 1:
                        arrowScale -= Time.unscaledDeltaTime * 60;
                        break;
                }

                if (arrowScale >= maxArrowScale || arrowScale < 0)
                {
                    arrowType++;
                    if (arrowType > 1)
                    {
                        arrowType = 0;
                    }
                }
            }
        }
        // The construction animation depends on occupied; mine rooms use their own pair of states.
        if(building)
        {
            if(floor >= 0)
            {
                anim.Play(occupied ? "RoomBuilding" : "RoomIdle");
            }
            else
            {
                anim.Play(occupied ? "MineBuilding" : "MineBuildingIdle");
            }

            if (occupied)
            {
                // Scaled time is used here, so construction stops while the game is paused.
                // RoomBuilt clears building, which keeps it from being called again on later
                // frames.
                buildingTimer -= Time.deltaTime * 30;
                if (buildingTimer <= 0)
                {
                    RoomBuilt();
                    occupied = false;
                }
            }
        }
        else
        {
            // Built or idle rooms refresh their sprites about every 0.075 s of real time rather
            // than every frame, so the preview stays responsive while the game is paused.
            updateTimer -= Time.unscaledDeltaTime;
            if(updateTimer <= 0)
            {
                SetGraphics();
                updateTimer = 0.075f;
            }
        }

        // During the father tutorial the indicator is always hidden; otherwise it is visible
        // exactly while the room is unconditional.
        if(Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            unconditionalSR.enabled = false;
        }
        else
        {
            unconditionalSR.enabled = unconditional;
        }

        if(unconditional)
        {
            // Blinks the indicator: at 30 per unscaled second the timer crosses 0 to 30 in about
            // one second, and the direction flips at each end. Example: with the timer at 15, the
            // alpha is 0.5.
            switch(unconditionalType)
            {
                case 0:
                    unconditionalTimer += Time.unscaledDeltaTime * 30;
                    if(unconditionalTimer >= 30)
                    {
                        unconditionalType++;
                    }
                    break;
                case 1:
                    unconditionalTimer -= Time.unscaledDeltaTime * 30;
                    if(unconditionalTimer <= 0)
                    {
                        unconditionalType--;
                    }
                    break;
            }
            unconditionalSR.color = new Color(1, 1, 1, unconditionalTimer / 30);
        }
    }

    /// <summary>
    /// Chooses every visible sprite of the room from its saved IDs, its neighbours' built state and
    /// the menu currently open, and is called from Update on a timer.
    /// </summary>
    void SetGraphics()
    {
        // tempBool is true only when this room is the one being previewed, either by the
        // customization menu for this room or by the type choice menu for its BuildRoom. customInt
        // then picks the previewed part: 1 roof, 2 walls, 3 doors, 4 floor.
        bool tempBool = Singleton<GameHandler>.Instance.menuOpen && ((Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION
&& Singleton<GameHandler>.Instance.roomToCustomize == this) || (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE
&& Singleton<GameHandler>.Instance.roomToBuild == parentBuild));


        // While walls are previewed, tempType replaces type; the wall-type offset is added either
        // way.
        SR.sprite = walls[tempBool && Singleton<GameHandler>.Instance.customInt == 2 ? tempType + WallTypesCount() : type + WallTypesCount()];
        flooring.sprite = floors[tempBool && Singleton<GameHandler>.Instance.customInt == 4 ? tempType : floorID];

        if(door != null)
        {
            // The door ladder's behaviour runs when no menu is open or when the customization menu
            // is open.
            door.GetComponent<LadderScript>().enabled = !Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION);
            // The door is shown when the room above is built, under construction or absent, or
            // when a placement or replacement menu targets this room, or when the customization
            // menu is open. Otherwise the else-if below hides it.
            if (upperNeighbour != null && (upperNeighbour.built || upperNeighbour.building) || ((upperNeighbour == null || (Singleton<GameHandler>.Instance.menuOpen 
                && ((Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.PLACEMENT && Singleton<GameHandler>.Instance.roomToCustomize == this)
                || (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.REPLACEMENT && Singleton<GameHandler>.Instance.roomToCustomize == this)
                || (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION))))))
            {
                // Normal door when nothing unfinished sits above. Its collider is enabled when no
                // menu is open, or when a placement or replacement menu targets this room.
                if (upperNeighbour != null && (upperNeighbour.built || upperNeighbour.building) || upperNeighbour == null)
                {
                    door.enabled = true;
                    door.GetComponent<SpriteRenderer>().enabled = true;
                    door.GetComponent<BoxCollider2D>().enabled = Singleton<GameHandler>.Instance.menuOpen 
                        && ((Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.PLACEMENT || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.REPLACEMENT)
                        && Singleton<GameHandler>.Instance.roomToCustomize == this) || !Singleton<GameHandler>.Instance.menuOpen;
                    door.GetComponent<Animator>().enabled = true;
                }
                else
                {
                    // An unfinished room above, reached only while one of those menus is open, is
                    // drawn with the forbidden tint and default material.
                    door.GetComponent<SpriteRenderer>().enabled = true;
                    door.GetComponent<BoxCollider2D>().enabled = true;
                    door.GetComponent<Animator>().enabled = true;
                    door.GetComponent<SpriteRenderer>().color = Singleton<GameHandler>.Instance.forbiddenColor;
                    door.GetComponent<SpriteRenderer>().material = Singleton<GameHandler>.Instance.defMat;
                }
            }
            else if (door.enabled || door.GetComponent<SpriteRenderer>().enabled)
            {
                door.enabled = false;
                door.GetComponent<SpriteRenderer>().enabled = false;
                door.GetComponent<BoxCollider2D>().enabled = false;
                door.GetComponent<Animator>().enabled = false;
                door.GetComponent<SpriteRenderer>().color = Color.white;
                door.GetComponent<SpriteRenderer>().material = Singleton<GameHandler>.Instance.shadowMat;
            }
            // The closed door animation is replayed only when doorID differs from the door's
            // current type, which avoids restarting it on every refresh.
            if(door.enabled && door.doorType != doorID)
            {
                door.doorType = doorID;
                door.PlayClosed(doorID);
            }
        }

        // With both neighbours present, the four checks below split on which neighbours are built
        // and exactly one of them runs. The roof is cleared whenever the room above is built.
        // Above floor 0, roomDoor is active only in the variants where the right neighbour is
        // built.
        if(floor >= 0)
        {
            if (leftNeighbour != null && rightNeighbour != null)
            {
                if(!leftNeighbour.built && !rightNeighbour.built)
                {
                    if(upperNeighbour != null && upperNeighbour.built)
                    {
                        roof.sprite = null;
                    }
                    else
                    {
                        roof.sprite = noSidesRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                    }
                    doors.sprite = noSidesDoors[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];
                    
                    if(roomDoor != null)
                    {
                        if(floor > 0)
                        {
                            roomDoor.SetActive(false);
                        }
                        roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                    if(roomDoor2 != null)
                    {
                        roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                }
                if(leftNeighbour.built && rightNeighbour.built)
                {
                    if (upperNeighbour != null && upperNeighbour.built)
                    {
                        roof.sprite = null;
                    }
                    else
                    {
                        roof.sprite = bothSidesRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                    }
                    doors.sprite = bothSidesDoors[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                    if (roomDoor != null)
                    {
                        if (floor > 0)
                        {
                            roomDoor.SetActive(true);
                        }
                        roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                    if (roomDoor2 != null)
                    {
                        roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                }
                if (leftNeighbour.built && !rightNeighbour.built)
                {
                    if (upperNeighbour != null && upperNeighbour.built)
                    {
                        roof.sprite = null;
                    }
                    else
                    {
                        roof.sprite = leftSideRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                    }
                    doors.sprite = leftSideDoor[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                    if (roomDoor != null)
                    {
                        if (floor > 0)
                        {
                            roomDoor.SetActive(false);
                        }
                        roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                    if (roomDoor2 != null)
                    {
                        roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                }
                if (!leftNeighbour.built && rightNeighbour.built)
                {
                    if (upperNeighbour != null && upperNeighbour.built)
                    {
                        roof.sprite = null;
                    }
                    else
                    {
                        roof.sprite = rightSideRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                    }
                    doors.sprite = rightSideDoor[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                    if (roomDoor != null)
                    {
                        if (floor > 0)
                        {
                            roomDoor.SetActive(true);
                        }
                        roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                    if (roomDoor2 != null)
                    {
                        roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                    }
                }
            }
            else
            {
                // With at most one neighbour present, the checks below look only at the neighbours
                // that exist, and a built neighbour joins this room only if its roofType is not
                // NONE and does not face away (LEFT for the right neighbour, RIGHT for the left
                // one). With no neighbours neither branch runs and the sprites stay as they are.
                if (rightNeighbour != null)
                {
                    if (rightNeighbour.built && rightNeighbour.roofType != RoofTypes.NONE && rightNeighbour.roofType != RoofTypes.LEFT)
                    {
                        if (upperNeighbour != null && upperNeighbour.built)
                        {
                            roof.sprite = null;
                        }
                        else
                        {
                            roof.sprite = rightSideRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                        }
                        doors.sprite = rightSideDoor[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                        if (roomDoor != null)
                        {
                            if (floor > 0)
                            {
                                roomDoor.SetActive(true);
                            }
                            roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                        if (roomDoor2 != null)
                        {
                            roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                    }
                    else
                    {
                        if (upperNeighbour != null && upperNeighbour.built)
                        {
                            roof.sprite = null;
                        }
                        else
                        {
                            roof.sprite = noSidesRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                        }
                        doors.sprite = noSidesDoors[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                        if (roomDoor != null)
                        {
                            if (floor > 0)
                            {
                                roomDoor.SetActive(false);
                            }
                            roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                        if (roomDoor2 != null)
                        {
                            roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                    }
                }
                if(leftNeighbour != null)
                {
                    if (leftNeighbour.built && leftNeighbour.roofType != RoofTypes.NONE && leftNeighbour.roofType != RoofTypes.RIGHT)
                    {
                        if (upperNeighbour != null && upperNeighbour.built)
                        {
                            roof.sprite = null;
                        }
                        else
                        {
                            roof.sprite = leftSideRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                        }
                        doors.sprite = leftSideDoor[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                        if (roomDoor != null)
                        {
                            if (floor > 0)
                            {
                                roomDoor.SetActive(true);
                            }
                            roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                        if (roomDoor2 != null)
                        {
                            roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                    }
                    else
                    {
                        if (upperNeighbour != null && upperNeighbour.built)
                        {
                            roof.sprite = null;
                        }
                        else
                        {
                            roof.sprite = noSidesRoof[tempBool && Singleton<GameHandler>.Instance.customInt == 1 ? tempType + RoofTypesCount() : roofID + RoofTypesCount()];
                        }
                        doors.sprite = bothSidesDoors[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

                        if (roomDoor != null)
                        {
                            if (floor > 0)
                            {
                                roomDoor.SetActive(false);
                            }
                            roomDoor.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                        if (roomDoor2 != null)
                        {
                            roomDoor2.GetComponent<DoorScript>().type = tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID;
                        }
                    }
                }
            }
        }
        else
        {
            // Underground rooms use the no-sides door sprite. Their animator stays on unless the
            // customization menu is open, and type 0 to 3 selects one of four mine animations;
            // other types leave the animator state unchanged.
            doors.sprite = noSidesDoors[tempBool && Singleton<GameHandler>.Instance.customInt == 3 ? tempType : doorID];

            anim.enabled = !Singleton<GameHandler>.Instance.menuOpen || !(Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION);
            if (anim.enabled)
            {
                switch (type)
                {
                    case 0:
                        anim.Play("Mine");
                        break;
                    case 1:
                        anim.Play("Mine2");
                        break;
                    case 2:
                        anim.Play("Mine3");
                        break;
                    case 3:
                        anim.Play("Mine4");
                        break;
                }
            }
        }
    }

    /// <summary>
    /// On the first call it fixes the room's extent and ladder floors, then widens
    /// GameHandler.borders[floor + 2] so it covers this room and any built neighbours. The floor
    /// span is only ever extended, never shrunk.
    /// </summary>
    public void SetBorders()
    {
        // The extent runs from 0.49 left to 0.99 right of the transform. Example: a room at x = 3
        // gets leftBorder 2.51 and rightBorder 3.99.
        if (leftBorder == 0 && rightBorder == 0)
        {
            leftBorder = this.transform.position.x - 0.49f;
            rightBorder = this.transform.position.x + 0.99f;
            if (floor >= 0)
            {
                // Above ground, the upper ladder records this floor and the one below it, in
                // reverse order to the lower ladder. Underground rooms set only upperLadder,
                // linking this floor to the one above.
                if(upperLadder != null && lowerLadder != null)
                {
                    upperLadder.lowerFloor = floor;
                    upperLadder.upperFloor = floor - 1;
                    lowerLadder.lowerFloor = floor - 1;
                    lowerLadder.upperFloor = floor;
                }
            }
            else
            {
                upperLadder.lowerFloor = floor;
                upperLadder.upperFloor = floor + 1;
            }
        }
        // Each case picks the outer border of a built neighbour, or this room's own border if the
        // neighbour is not built. Both stored ends are replaced when both are exceeded; otherwise
        // each end is widened separately. Example: stored (0, 5), own right border 5.99, built
        // left neighbour at 3.51: only y changes, giving (0, 5.99).
        if(upperLadder != null && lowerLadder != null)
        {
            if (leftNeighbour != null && rightNeighbour != null)
            {
                if (!leftNeighbour.built && !rightNeighbour.built)
                {
                    if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                    {
                        Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftBorder, rightBorder);
                    }
                    else
                    {
                        if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] = 
                                new Vector2(leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                        }
                        if (rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightBorder);
                        }
                    }
                }
                if (leftNeighbour.built && rightNeighbour.built)
                {
                    if (leftNeighbour.leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightNeighbour.rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                    {
                        Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftNeighbour.leftBorder, rightNeighbour.rightBorder);
                    }
                    else
                    {
                        if (leftNeighbour.leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(leftNeighbour.leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                        }
                        if (rightNeighbour.rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightNeighbour.rightBorder);
                        }
                    }
                }
                if (leftNeighbour.built && !rightNeighbour.built)
                {
                    if (leftNeighbour.leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                    {
                        Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftNeighbour.leftBorder, rightBorder);
                    }
                    else
                    {
                        if (leftNeighbour.leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(leftNeighbour.leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                        }
                        if (rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightBorder);
                        }
                    }
                }
                if (!leftNeighbour.built && rightNeighbour.built)
                {
                    if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightNeighbour.rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                    {
                        Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftBorder, rightNeighbour.rightBorder);
                    }
                    else
                    {
                        if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                        }
                        if (rightNeighbour.rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] =
                                new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightNeighbour.rightBorder);
                        }
                    }
                }
            }
            else
            {
                // When at most one neighbour exists, the same widening runs once per existing
                // neighbour. Its border is used only if that neighbour is built; otherwise this
                // room's own border is used.
                if (rightNeighbour != null)
                {
                    if(rightNeighbour.built)
                    {
                        if(leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightNeighbour.rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftBorder, rightNeighbour.rightBorder);
                        }
                        else
                        {
                            if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                            }
                            if (rightNeighbour.rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightNeighbour.rightBorder);
                            }
                        }
                    }
                    else
                    {
                        if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftBorder, rightBorder);
                        }
                        else
                        {
                            if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                            }
                            if (rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightBorder);
                            }
                        }
                    }
                }
                if (leftNeighbour != null)
                {
                    if (leftNeighbour.built)
                    {
                        if (leftNeighbour.leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftNeighbour.leftBorder, rightBorder);
                        }
                        else
                        {
                            if (leftNeighbour.leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(leftNeighbour.leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                            }
                            if (rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightBorder);
                            }
                        }
                    }
                    else
                    {
                        if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x
                        && rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                        {
                            Singleton<GameHandler>.Instance.borders[floor + 2] = new Vector2(leftBorder, rightBorder);
                        }
                        else
                        {
                            if (leftBorder < Singleton<GameHandler>.Instance.borders[floor + 2].x)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(leftBorder, Singleton<GameHandler>.Instance.borders[floor + 2].y);
                            }
                            if (rightBorder > Singleton<GameHandler>.Instance.borders[floor + 2].y)
                            {
                                Singleton<GameHandler>.Instance.borders[floor + 2] =
                                    new Vector2(Singleton<GameHandler>.Instance.borders[floor + 2].x, rightBorder);
                            }
                        }
                    }
                }
            }
        }
        // Every entry in smiths gets its own SetBorders call afterwards, including when this room
        // skipped the merge because a ladder was missing.
        foreach(var b in Singleton<GameHandler>.Instance.smiths)
        {
            b.SetBorders();
        }
    }
    /// <summary>
    /// Rebuilds the torches of an underground room for its current type. Old torches are destroyed
    /// and the list is cleared first, so repeated calls do not stack them.
    /// </summary>
    public void SetType()
    {
        foreach (var b in torches)
        {
            Destroy(b);
        }

        torches.Clear();

        // Torches sit 0.15 below the room and 1 unit nearer on z, and are parented to the room so
        // they move with it. Type 0 places one torch at +2, type 1 places four, types 2 and 3
        // place two at +0.55 and -0.7, and other types place none.
        switch (type)
        {
            case 0:
                GameObject torch1 = Instantiate(torch, new Vector3(this.transform.position.x + 2, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch1.transform.SetParent(this.transform);
                torches.Add(torch1);
                break;
            case 1:
                GameObject torch2 = Instantiate(torch, new Vector3(this.transform.position.x + 1.8f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch2.transform.SetParent(this.transform);
                torches.Add(torch2);
                GameObject torch3 = Instantiate(torch, new Vector3(this.transform.position.x + 0.55f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch3.transform.SetParent(this.transform);
                torches.Add(torch3);
                GameObject torch4 = Instantiate(torch, new Vector3(this.transform.position.x - 0.7f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch4.transform.SetParent(this.transform);
                torches.Add(torch4);
                GameObject torch5 = Instantiate(torch, new Vector3(this.transform.position.x - 1.95f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch5.transform.SetParent(this.transform);
                torches.Add(torch5);
                break;
            case 2:
                GameObject torch6 = Instantiate(torch, new Vector3(this.transform.position.x + 0.55f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch6.transform.SetParent(this.transform);
                torches.Add(torch6);
                GameObject torch7 = Instantiate(torch, new Vector3(this.transform.position.x - 0.7f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch7.transform.SetParent(this.transform);
                torches.Add(torch7);
                break;
            case 3:
                GameObject torch8 = Instantiate(torch, new Vector3(this.transform.position.x + 0.55f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch8.transform.SetParent(this.transform);
                torches.Add(torch8);
                GameObject torch9 = Instantiate(torch, new Vector3(this.transform.position.x - 0.7f, this.transform.position.y - 0.15f, this.transform.position.z - 1), this.transform.rotation);
                torch9.transform.SetParent(this.transform);
                torches.Add(torch9);
                break;
        }

        
    }

    /// <summary>
    /// Recomputes whether the room's furniture meets its needs and applies the effect of any change
    /// in functional state. It is called from Start for the starting rooms and at the end of
    /// RoomBuilt.
    /// </summary>
    public void SetNeeds()
    {
        for (int j = 0; j < needs.needs.Count; j++)
        {
            switch (needs.needs[j].type)
            {
                case FurnitureType.BED:
                    needs.needs[j].exists= beds;
                    break;
                case FurnitureType.TABLE:
                    needs.needs[j].exists = tables;
                    break;
                case FurnitureType.CHAIR:
                    needs.needs[j].exists = chairs;
                    break;
                case FurnitureType.WORKBENCH:
                    needs.needs[j].exists = workbenches;
                    break;
                case FurnitureType.GRINDSTONE:
                    // Workbenches also count toward a grindstone need. Example: 0 grindstones and
                    // 1 workbench give exists = 1.
                    needs.needs[j].exists = grindstones + workbenches;
                    break;
                case FurnitureType.WOODWORKBENCH:
                    needs.needs[j].exists = woodworkbenches;
                    break;
                case FurnitureType.SHELF:
                    needs.needs[j].exists = shelves;
                    break;
                case FurnitureType.BOOKSHELF:
                    needs.needs[j].exists = bookshelves;
                    break;
                case FurnitureType.FIREPLACE:
                    needs.needs[j].exists = fireplaces;
                    break;
                case FurnitureType.PUNCHINGBAG:
                    needs.needs[j].exists = bags;
                    break;
                case FurnitureType.MINE:
                    needs.needs[j].exists = basements;
                    break;
                case FurnitureType.CHEST:
                    needs.needs[j].exists = chests;
                    break;
                case FurnitureType.LOGSRACK:
                    needs.needs[j].exists = logracks;
                    break;
            }
        }
        // A room with no type is always unconditional, and so is any room with a need whose exists
        // is below its count. A need type not listed in the switch keeps its previous exists
        // value.
        unconditional = roomType == RoomTypes.NONE;
        for (int j = 0; j < needs.needs.Count; j++)
        {

            if (needs.needs[j].exists < needs.needs[j].count)
            {
                unconditional = true;
            }
        }
        // Effects run only on the change to functional, so repeated calls do not add workers or
        // quest progress twice.
        if(!functional && !unconditional)
        {
            if (roomType == RoomTypes.LIVINGROOM)
            {
                Singleton<GameHandler>.Instance.workersCount++;
                if (Singleton<GameHandler>.Instance.campaign)
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(5, 1);
                }
            }
            if (roomType == RoomTypes.WOODWORKING && Singleton<GameHandler>.Instance.workbenchesCount > 0)
            {
                Singleton<GameHandler>.Instance.woodenItems = true;
                // Looks up the sign whose research type is WOOD and opens it.
                FindObjectsOfType<SignScript>().Where(x => x.GetType() == ResearchType.WOOD).FirstOrDefault().OpenWood();
                if (Singleton<GameHandler>.Instance.campaign)
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(7, 1);
                }
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(142, 1);
            }
            if(roomType == RoomTypes.TRAINING && Singleton<GameHandler>.Instance.campaign)
            {
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(18, 1);
            }
            functional = true;
        }
        else
        {
            // Losing functionality removes the living-room worker (the count is never taken below
            // zero) and the wooden-items flag. Quest increments from the earlier step are not
            // reversed.
            if (unconditional && functional)
            {
                if (roomType == RoomTypes.LIVINGROOM)
                {
                    if(Singleton<GameHandler>.Instance.workersCount > 0)
                    {
                        Singleton<GameHandler>.Instance.workersCount--;
                    }
                }
                if (roomType == RoomTypes.WOODWORKING)
                {
                    Singleton<GameHandler>.Instance.woodenItems = false;
                }
                functional = false;
            }
        }
    }

    /// <summary>
    /// Finishes construction. It is called from Update when buildingTimer runs out, and may be
    /// called directly; it sets built before the sprite, border and needs code that reads it runs.
    /// </summary>
    public void RoomBuilt()
    {
        occupied = false;
        building = false;
        built = true;

        // Ladder children are shown by enabling their renderer and collider; every other child is
        // activated.
        foreach(Transform child in transform)
        {
            if(child.GetComponent<LadderScript>() == null)
            {
                child.gameObject.SetActive(true);
            }
            else
            {
                child.GetComponent<SpriteRenderer>().enabled = true;
                child.GetComponent<BoxCollider2D>().enabled = true;
            }
        }
        // For rooms above ground, this finds the BuildRoom whose room has this room as its upper
        // neighbour and moves that room's roof ID up to this room. Example: the room below has
        // roofID 3, so this room takes 3 and the lower room drops to 0. Any exception here is
        // logged and construction still completes.
        if(floor > 0)
        {
            try
            {
                BuildRoom build = FindObjectsOfType<BuildRoom>().ToList().Find(x => x.room != null && x.room.GetComponent<RoomScript>().upperNeighbour != null && x.room.GetComponent<RoomScript>().upperNeighbour == this);
                if (build != null)
                {
                    if (build.room.GetComponent<RoomScript>().roofID > 0)
                    {
                        roofID = build.room.GetComponent<RoomScript>().roofID;
                        Singleton<GameHandler>.Instance.roofs[roofID].rooms.Add(this);
                        build.room.GetComponent<RoomScript>().roofID = 0;
                        // The collider refresh is delayed, and invoked by name, so the new roof
                        // sprite can be applied first; renaming UpdateRoof would silently break
                        // this call.
                        Invoke("UpdateRoof", 0.1f);
                    }
                }
            }
            catch(System.Exception e)
            {
                Debug.Log(e);
            }
        }

        if(!Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(4, 1);
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(6, 1);
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(53, 1);
        }

        // Stopping the animator keeps it from overwriting the sprites that SetGraphics assigns.
        // Underground rooms instead get their torches for the current type.
        if (floor >= 0)
        {
            anim.enabled = false;
        }
        else
        {
            SetType();
        }

        // A finished room is pushed 2 units further along z than it sat during construction.
        this.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z + 2);

        if(door != null)
        {
            door.GetComponent<BoxCollider2D>().enabled = true;
        }
        // Types 0 and 1 reset roomType to NONE, so these rooms start with no chosen purpose and
        // SetNeeds, called below, marks them unconditional until a type is chosen.
        if(type < 2)
        {
            roomType = RoomTypes.NONE;
        }

        // The floor span is widened now that the room exists, and then needs are rechecked with
        // the roomType that was just set.
        SetBorders();
        SetNeeds();
    }

    /// <summary>
    /// Forwards to the chooser that Start found or created.
    /// </summary>
    public void ShowTypeChoice(int _type)
    {
        typeChoice.SetShown(_type);
    }

    /// <summary>
    /// The one-second delay gives a loaded room time to get its sprites before the collider is
    /// reshaped.
    /// </summary>
    public void SetUpdateRoof()
    {
        Invoke("UpdateRoof", 1);
    }

    /// <summary>
    /// Plays the rebuild sound and places a sparkle on the part that changed. _type uses the same
    /// numbering as customInt: 1 roof, 2 walls (one unit below the room), 3 doors (the door ladder
    /// if present, otherwise the door renderer), 4 floor. Any other value plays only the sound.
    /// </summary>
    public void Rebuilt(int _type)
    {
        SerializedSingleton<AudioController>.Instance.PlayOneShot("Rebuilt");
        switch (_type)
        {
            case 1:
                Instantiate(buildSparkle, this.roof.transform.position+new Vector3(0, 0, -2), buildSparkle.transform.rotation);
                break;
            case 2:
                Instantiate(buildSparkle, this.transform.position + new Vector3(0, -1, -2), buildSparkle.transform.rotation);
                break;
            case 3:
                if(door != null)
                {
                    Instantiate(buildSparkle, this.door.transform.position + new Vector3(0, 0, -2), buildSparkle.transform.rotation);
                }
                else
                {
                    Instantiate(buildSparkle, this.doors.transform.position + new Vector3(0, 0, -2), buildSparkle.transform.rotation);
                }
                break;
            case 4:
                Instantiate(buildSparkle, this.flooring.transform.position + new Vector3(0, 0, -2), buildSparkle.transform.rotation);
                break;
        }
    }

    /// <summary>
    /// Reshapes the first PolygonCollider2D found on this object or its children to match that
    /// object's sprite, and does nothing if there is none.
    /// </summary>
    void UpdateRoof()
    {
        if(GetComponentInChildren<PolygonCollider2D>() != null)
        {
            Collider2DExtensions.TryUpdateShapeToAttachedSprite(GetComponentInChildren<PolygonCollider2D>());
        }
    }

    /// <summary>
    /// OnGUI can run several times per frame, so screenPos always holds the room's latest screen
    /// position.
    /// </summary>
    private void OnGUI()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
    }

    public bool MouseOverUI()
    {
        return mouseOverUI;
    }
}
