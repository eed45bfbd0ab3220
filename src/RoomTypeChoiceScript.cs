/*
 * Turns a clickable sprite under a room into one of several actions chosen by its serialized type:
 * types 0 to 3 open furniture placement, open the construction panel, open the RoomTypeUI picker,
 * or upgrade the tent. Start reads the parent RoomScript and derives artType, the index shared by
 * both sprite lists that the pointer handlers swap between on hover. Each frame Shown() checks
 * GameHandler's menu state and toggles sprite and collider together. OnGUI draws a cost panel
 * while the pointer is over the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class RoomTypeChoiceScript : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    bool mouseOver;

    [SerializeField]
    private int type;
    /// <summary>
    /// Index into both defaultSprites and hoverSprites, so the two lists must line up entry for
    /// entry.
    /// </summary>
    [SerializeField]
    private int artType;
    [SerializeField]
    private List<Sprite> defaultSprites;
    [SerializeField]
    private List<Sprite> hoverSprites;

    [SerializeField]
    private GUISkin main;
    [SerializeField]
    private Texture2D backgroundTexture;

    public RoomScript room;

    SpriteRenderer SR;
    BoxCollider2D BC;

    /// <summary>
    /// Converts a percentage of the shorter screen side into GUI pixels, scaled down as the camera
    /// zooms out relative to an orthographic size of 6. Example: on a 1920x1080 screen with size 6,
    /// Perc(2.25f) is 1080 / 100 * 2.25 = 24.3, and with size 12 it halves to 12.15.
    /// </summary>
    float Perc(float rate)
    {
        return ((Screen.height > Screen.width ? Screen.width : Screen.height) / 100f) * rate /
                (Camera.main.orthographicSize / 6);
    }

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        BC = GetComponent<BoxCollider2D>();
        room = transform.parent.GetComponent<RoomScript>();
        // Types 0 and 1 share sprite 0, type 2 uses the room's type enum value plus one, and types
        // from 3 upward start at 9, so type 4 gives 10.
        if (type == 0 || type == 1)
        {
            artType = 0;
        }
        if (type == 2)
        {
            artType = ((int)room.roomType) + 1;
        }
        if (type >= 3)
        {
            artType = 9 + (type - 3);
        }
        SR.sprite = defaultSprites[artType];
    }

    void Update()
    {
        // Disabling the collider together with the sprite stops OnMouseDown from firing while the
        // button is hidden.
        SR.enabled = BC.enabled = Shown();
    }

    void OnMouseDown()
    {
        // Each case sets the GameHandler fields its panel reads before opening it; type 1 passes
        // the room's parentBuild, while types 0 and 2 pass the room itself.
        switch (type)
        {
            case 0:
                Singleton<GameHandler>.Instance.roomToCustomize = room;
                Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.furniture;
                Singleton<GameHandler>.Instance.furnitureType = 0;
                break;

            case 1:
                Singleton<GameHandler>.Instance.roomToBuild = room.parentBuild;
                Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.ROOMTYPECHOICE;
                FindObjectOfType<RoomConstructionUI>().Initialize(room);
                break;

            case 2:
                Singleton<GameHandler>.Instance.roomToCustomize = room;
                Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.TYPECHOICE;
                Singleton<GameHandler>.Instance.gameMode = GameHandler.GameModes.DEFAULT;
                FindObjectOfType<RoomTypeUI>().Initialize(room);
                break;

            case 3:
                FindObjectOfType<TentScript>().UpgradeTent();
                break;

            default:
                break;
        }

        // Runs after every case, unknown types included: the camera only moves when it sits more
        // than 2 units above the room.
        if (Camera.main.transform.position.y - room.transform.position.y > 2)
        {
            Singleton<CameraController>.Instance.StartMoving(room.transform.position);
        }

        SR.sprite = defaultSprites[artType];
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        mouseOver = true;
        SR.sprite = hoverSprites[artType];
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        mouseOver = false;
        SR.sprite = defaultSprites[artType];
    }

    /// <summary>
    /// Requires an open menu and either a built room or no room at all. Types 0 to 2 also need the
    /// LOCATION menu with their own game mode, type 3 needs BuildingAvailable plus the LOCATION or
    /// CUSTOMIZATION menu, and any other type stays hidden.
    /// </summary>
    public bool Shown()
    {
        bool val = false;

        if (Singleton<GameHandler>.Instance.menuOpen)
        {
            if (room == null || room.built)
            {
                switch (type)
                {
                    case 0:
                        if ((Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.LOCATION) && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.FURNITURECHOICE)
                            val = true;
                        break;

                    case 1:
                        if ((Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.LOCATION) && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.CONSTRUCTIONCHOICE)
                            val = true;
                        break;

                    case 2:
                        if ((Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.LOCATION) && Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.TYPECHOICE)
                            val = true;
                        break;

                    case 3:
                        val = BuildingAvailable() && (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.LOCATION || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION);
                        break;

                    default:
                        break;
                }
            }
        }

        return val;
    }

    /// <summary>
    /// Changes the type and recomputes artType with the same mapping as Start, but only when
    /// IsValid finds the current index wrong for the new type. SR is assigned in Start, so this
    /// needs Start to have run first.
    /// </summary>
    public void SetShown(int _type)
    {
        type = _type;
        if (!IsValid(_type))
        {
            if (type == 0 || type == 1)
            {
                artType = 0;
            }
            if (type == 2)
            {
                artType = (int)room.roomType + 1;
            }
            if (type >= 3)
            {
                artType = 9 + (type - 3);
            }
            SR.sprite = defaultSprites[artType];
        }
    }

    bool IsValid(int _type)
    {
        if (_type == 0)
            return artType == 0;
        if (_type == 1)
            return artType == 0;
        if (_type == 2)
            return artType == ((int)room.roomType) + 1;
        return artType == 9 + (type - 3);
    }

    void OnGUI()
    {
        if (Singleton<GameHandler>.Instance.menuOpen)
        {
            if (Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.LOCATION || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.CUSTOMIZATION)
            {
                // BuildingAvailable is false for every type but 3, so only the tent button draws
                // this panel.
                if (mouseOver && BuildingAvailable())
                {
                    GUI.skin = main;
                    main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                    main.label.alignment = TextAnchor.UpperLeft;
                    GUI.depth = 1;
                    UI.DrawPanel(Perc(26f), Perc(13f), GetText(), backgroundTexture, true);
                    GUI.depth = 0;
                }
            }
        }
    }

    bool BuildingAvailable()
    {
        bool val = false;
        switch (type)
        {
            case 3:
                // An upgrade is offered while tentLevel is below both the number of prices and 2,
                // so levels 0 and 1 qualify when at least two prices exist; this also keeps
                // GetText's tentPrices index in range.
                val = Singleton<GameHandler>.Instance.tentLevel < Singleton<GameHandler>.Instance.tentPrices.Count && Singleton<GameHandler>.Instance.tentLevel < 2;
                break;
        }
        return val;
    }

    string GetText()
    {
        string val = "";
        switch (type)
        {
            case 3:
                // Builds three lines: a heading from L.G, the coin price and the REKNOWN
                // requirement, each amount inserted into an L.G template. An amount is wrapped in
                // a yellow color tag when the player's ResourceCount reaches it and in red
                // otherwise; with a price of 50 and 40 coins it reads <color=red>50</color>.
                val = L.G("") + "\n" + string.Format(L.G("sFMWkimkcERCAzNN"), string.Format(SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.COINS) >= Singleton<GameHandler>.Instance.tentPrices[Singleton<GameHandler>.Instance.tentLevel] ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", Singleton<GameHandler>.Instance.tentPrices[Singleton<GameHandler>.Instance.tentLevel])) + "\n" + string.Format(L.G(""), string.Format(SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= Singleton<GameHandler>.Instance.tentReknown[Singleton<GameHandler>.Instance.tentLevel] ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", Singleton<GameHandler>.Instance.tentReknown[Singleton<GameHandler>.Instance.tentLevel]));
                break;
        }
        return val;
    }
}
