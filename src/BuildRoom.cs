/*
 * Represents a room slot that has not been built yet. While the build menu is open it draws a
 * clickable outline and a price tooltip on hover, and a click opens the room-type choice menu for
 * this slot. When the choice is confirmed, Build activates the linked room, deducts coins, marks
 * the slot as built in the game handler and joins an upper-floor room to the roof group of the
 * room below it. The game handler's menuOpen, menuType, gameMode and roomToBuild fields decide
 * what is drawn each frame. The SaLo methods save the component and restore its room and neighbour
 * references.
 */
using System.Collections.Generic;
using SaloExtension;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Sirenix.Serialization;

[System.Serializable]
public class BuildRoom : MonoBehaviour, ISaloObject
{
    /// <summary>
    /// Set from outside this script; it gates drawing, the collider and click handling.
    /// </summary>
    public bool shown;
    /// <summary>
    /// Set by OnMouseOver and cleared by OnMouseExit; it picks the hover sprite and the tooltip.
    /// </summary>
    public bool mouseOver;
    public bool roomChoice;
    /// <summary>
    /// Index of this slot in the game handler's roomsBuilt array.
    /// </summary>
    public int index;
    /// <summary>
    /// Wall choice shown in the preview; it indexes roomSprites and is cast to WallTypes on build.
    /// </summary>
    public int shownType;
    /// <summary>
    /// Roof choice; it indexes roofSprites and is cast to RoofTypes on build.
    /// </summary>
    public int roofType;
    public GameObject room;
    public Vector3 screenPos;
    [SerializeField] private SpriteRenderer roofSR;

    /// <summary>
    /// Adjacent build slots; Build searches them for the slot directly below this room.
    /// </summary>
    public List<GameObject> neighbours;

    [ES3NonSerializable]
    public Sprite defaultSprite;
    [ES3NonSerializable]
    public Sprite hoverSprite;
    [ES3NonSerializable]
    public List<Sprite> roomSprites;
    [ES3NonSerializable]
    public List<Sprite> roofSprites;

    [ES3NonSerializable]
    public GUISkin main, buySkin, cancel;
    [ES3NonSerializable]
    public Texture2D frame;
    [SaLoIgnorable] [SerializeField] private SpriteRenderer SR;
    [SaLoIgnorable] [SerializeField] private BoxCollider2D BC;

    #region GUI fields
    [ES3NonSerializable]
    public Texture2D backgroundTexture;
    [ES3NonSerializable]
    public Texture2D rightTexture;
    [ES3NonSerializable]
    public Texture2D roomBuildBackground;
    [SerializeField]
    private GameObject buildSparkle;
    #endregion

    public string ClassSaveName => "BuildRoom";
    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    /// <summary>
    /// Converts a percentage of the shorter screen side into pixels, shrinking as the camera zooms
    /// out past size 6.
    /// </summary>
    private float Perc(float rate) { return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6f); }

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        BC = GetComponent<BoxCollider2D>();
        // When no roof renderer is assigned in the inspector, the last child whose name contains
        // "Roof" supplies it.
        if (roofSR == null)
        {
            foreach (Transform t in transform)
            {
                if (t.name.Contains("Roof"))
                    roofSR = t.GetComponent<SpriteRenderer>();
            }
        }
    }

    public int GetPrice()
    {
        // Price tiers by rooms already counted: 0 to 4 cost 100, 5 to 8 cost 200, 9 or more cost
        // 300; e.g. with 6 rooms the next one costs 200.
        if (Singleton<GameHandler>.Instance.roomsCount >= 9)
            return 300;
        if (Singleton<GameHandler>.Instance.roomsCount >= 5)
            return 200;
        return 100;
    }

    // Update is called once per frame
    void Update()
    {
        if (!Singleton<GameHandler>.Instance.roomsBuilt[index])
        {
            if (BC != null)
            {
                // The outline and collider appear in the default menu in building mode, or in the
                // type-choice menu only for the slot being built; the roof preview appears only in
                // that second case.
                SR.enabled = (shown && Singleton<GameHandler>.Instance.menuOpen && (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DEFAULT && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.BUILDING || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE && Singleton<GameHandler>.Instance.roomToBuild == this));
                BC.enabled = (shown && Singleton<GameHandler>.Instance.menuOpen && (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DEFAULT && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.BUILDING || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE && Singleton<GameHandler>.Instance.roomToBuild == this));
                roofSR.enabled = (shown && Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE && Singleton<GameHandler>.Instance.roomToBuild == this);
            }
            if (Singleton<GameHandler>.Instance.menuOpen)
            {
                if (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.ROOMTYPECHOICE)
                {
                    // The preview shows the chosen wall and roof, so shownType and roofType must
                    // be valid indices into these lists.
                    SR.sprite = roomSprites[shownType];
                    roofSR.sprite = roofSprites[roofType];
                }
                if (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DEFAULT)
                {
                    // While QuestExists(53) holds, every slot except index 3 is dimmed.
                    if (QuestsHandler.Instance.QuestExists(53) && index != 3)
                        SR.color = new Color(0.6f, 0.6f, 0.6f, 0.8f);
                    else
                        SR.color = new Color(1, 1, 1, 1);
                    SR.sprite = mouseOver ? hoverSprite : defaultSprite;
                }
            }
        }
        else
        {
            // Once the slot is built only the collider is switched off here, because Build has
            // already hidden the sprite and roof.
            BC.enabled = false;
        }
    }

    private void OnMouseOver()
    {
        mouseOver = true;
        // Either the left or the right mouse button starts a purchase.
        if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
        {
            if (shown && !Singleton<GameHandler>.Instance.roomsBuilt[index] && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.BUILDING)
            {
                // During the tutorial only slot 3 responds.
                if (!Singleton<GameHandler>.Instance.tutorial || (Singleton<GameHandler>.Instance.tutorial && index == 3))
                {
                    // Pans the camera to the slot when the slot sits more than 2 units below the
                    // camera. This runs before the affordability checks, so the pan happens even
                    // when the purchase is refused.
                    if (Camera.main.transform.position.y - transform.position.y > 2f)
                        Singleton<CameraController>.Instance.StartMoving(transform.position);
                    // A purchase needs coins for the current price, a room count under the limit,
                    // and a day modifier that allows building.
                    if (ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS) >= GetPrice() 
                        && Singleton<GameHandler>.Instance.roomsCount < Singleton<GameHandler>.Instance.roomsLimit
                        && !DayNightHandler.Instance.currentModifier.BuildingForbidden())
                    {
                        // While QuestExists(53) holds, only rooms on a floor below zero can be
                        // chosen.
                        if (!QuestsHandler.Instance.QuestExists(53) || room.GetComponent<RoomScript>().floor < 0)
                        {
                            // With ROOMTYPECHOICE set and roomToBuild pointing here, Update shows
                            // this slot's preview and hides every other unbuilt slot.
                            Singleton<GameHandler>.Instance.menuOpen = true;
                            Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.ROOMTYPECHOICE;
                            Singleton<GameHandler>.Instance.roomToBuild = this;
                            FindObjectOfType<RoomConstructionUI>().Initialize(room.GetComponent<RoomScript>());
                            Singleton<GameHandler>.Instance.Fade(15f, 2);
                        }
                    }
                }
            }
        }
    }

    private void OnMouseExit()
    {
        mouseOver = false;
    }

    /// <summary>
    /// Commits the choice made in the type-choice menu; it assumes room has a RoomScript and that
    /// SR and BC were found in Start.
    /// </summary>
    public void Build()
    {
        room.SetActive(true);
        room.GetComponent<RoomScript>().building = true;

        // Every child except ladders is deactivated while the room is under construction; ladders
        // stay active but have no visible sprite and no collider.
        foreach (Transform t in room.transform)
        {
            if (t.GetComponent<LadderScript>() == null)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                t.gameObject.SetActive(true);
                t.GetComponent<SpriteRenderer>().enabled = false;
                t.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        SpawnHandler.Instance.SpawnBuilder();
        // Once the slot is marked built, Update stops drawing its outline from the next frame.
        Singleton<GameHandler>.Instance.roomsBuilt[index] = true;
        Singleton<GameHandler>.Instance.roomsBuilding.Add(this);
        Singleton<GameHandler>.Instance.RoomsChecker();
        SR.enabled = false;
        BC.enabled = false;
        if (roofSR != null)
        {
            roofSR.enabled = false;
        }
        // Casts the preview indices to the room's enums, so the sprite list order must match the
        // enum values.
        room.GetComponent<RoomScript>().wallType = (WallTypes)shownType;
        room.GetComponent<RoomScript>().roofType = (RoofTypes)roofType;
        room.GetComponent<RoomScript>().parentBuild = this;
        // The price is read before roomsCount increments, so the charge uses the tier for the
        // count before this room; e.g. at 4 rooms this one costs 100 and the next costs 200.
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, -GetPrice(), true);
        Singleton<GameHandler>.Instance.roomsCount++;
        if (room.GetComponent<RoomScript>().floor > 0)
        {
            // Finds the neighbour whose room lists this room as its upper neighbour. This room
            // then takes over that room's roof group, and the lower room's roofID becomes 0.
            BuildRoom lower = neighbours.Find(x => x.GetComponent<BuildRoom>().room.GetComponent<RoomScript>().upperNeighbour.gameObject == room)?.GetComponent<BuildRoom>();
            if (lower != null)
            {
                room.GetComponent<RoomScript>().roofID = lower.room.GetComponent<RoomScript>().roofID;
                Singleton<GameHandler>.Instance.roofs[room.GetComponent<RoomScript>().roofID].rooms.Add(room.GetComponent<RoomScript>());
                lower.room.GetComponent<RoomScript>().roofID = 0;
            }
        }
        else
        {
            // For a room on floor 0 or below in campaign play, the building dialogue loads only
            // once while QuestExists(53) holds, and all menus close back to building mode.
            if (Singleton<GameHandler>.Instance.campaign)
            {
                if (QuestsHandler.Instance.QuestExists(53) && !DialogueManager.Instance.IsDialogueShown("Dialogues/StartingDialogueBuilding"))
                {
                    DialogueManager.Instance.LoadDialogue("Dialogues/StartingDialogueBuilding", true, false);
                    Singleton<GameHandler>.Instance.CloseAll(GameHandler.GameModes.BUILDING, true);
                    InterfaceHandler.Instance.ActivateConstructionPanel(false);
                }
            }
        }
        // When IsFatherTutorial is true, each build adds 1 to quest 5.
        if (Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            QuestsHandler.Instance.QuestIncrement(5, 1);
        }
    }

    /// <summary>
    /// Reapplies the stored wall and roof choices to the room without charging or spawning a
    /// builder.
    /// </summary>
    public void Rebuild()
    {
        room.GetComponent<RoomScript>().wallType = (WallTypes)shownType;
        room.GetComponent<RoomScript>().roofType = (RoofTypes)roofType;
    }

    /// <summary>
    /// Stores the roof choice and asks the room to refresh its roof.
    /// </summary>
    public void SetRoofType(int _ID)
    {
        roofType = _ID;
        room.GetComponent<RoomScript>().SetUpdateRoof();
    }

    private void OnGUI()
    {
        GUI.skin = main;
        // The label size follows Perc, so tooltip text scales with the screen and the zoom.
        main.label.fontSize = (int)Mathf.Floor(Perc(2.25f));
        main.label.alignment = TextAnchor.UpperLeft;
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        // Unity draws lower GUI.depth values on top, so the tooltip at depth 1 sits behind depth-0
        // GUI; the depth is reset afterwards.
        GUI.depth = 1;
        if (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DEFAULT && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.BUILDING)
        {
            if (shown)
            {
                if (mouseOver)
                {
                    // Below the limit, the tooltip shows the price in yellow when the player can
                    // afford it and in red when not; at the limit it shows the maximum-rooms
                    // message instead.
                    if (Singleton<GameHandler>.Instance.roomsCount < Singleton<GameHandler>.Instance.roomsLimit)
                    {
                        UI.DrawPanel(Perc(20f), Perc(10f), L.G("EXVPnEqpjUqkkysy") + string.Format(ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS) >= GetPrice() ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", GetPrice()), backgroundTexture, true);
                    }
                    else
                    {
                        UI.DrawPanel(Perc(26f), Perc(13f), string.Format(L.G("Build Room Max"), L.G("QYBmcfevtagGKUtB")), backgroundTexture, true);
                    }
                }
            }
        }
        GUI.depth = 0;
    }

    /// <summary>
    /// Like the public Build, but it also sets the room's borders and resets roomChoice, and it
    /// leaves coins, the room count and the wall and roof types untouched.
    /// </summary>
    private void Build(int i)
    {
        room.SetActive(true);
        room.GetComponent<RoomScript>().building = true;
        room.GetComponent<RoomScript>().SetBorders();

        foreach (Transform t in room.transform)
        {
            if (t.GetComponent<LadderScript>() == null)
            {
                t.gameObject.SetActive(false);
            }
            else
            {
                t.gameObject.SetActive(true);
                t.GetComponent<SpriteRenderer>().enabled = false;
                t.GetComponent<BoxCollider2D>().enabled = false;
            }
        }
        SpawnHandler.Instance.SpawnBuilder();
        Singleton<GameHandler>.Instance.roomsBuilding.Add(this);
        Singleton<GameHandler>.Instance.roomsBuilt[index] = true;
        Singleton<GameHandler>.Instance.RoomsChecker();
        if (Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            QuestsHandler.Instance.QuestIncrement(5, 1);
        }
        SR.enabled = false;
        BC.enabled = false;
        roomChoice = false;
    }

    public bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    /// <summary>
    /// Restores the room and neighbour references by the field names "room" and "neighbours", which
    /// must match the names held in the saved data.
    /// </summary>
    public void Initialize(SaloHelper reader)
    {
        reader.GetField("room", ref room);
        reader.ReadGameObjectListField("neighbours", ref neighbours);
    }

    /// <summary>
    /// The parameterless initialization has nothing to do for this component.
    /// </summary>
    public void Initialize()
    {

    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
