/*
 * Serves as the clickable overlay of a room: hovering shows an info panel, and releasing the left
 * button opens the construction panel for the parent RoomScript, with the room-type choice for a
 * room with no type and the furniture menu otherwise. It also moves the camera toward rooms well
 * below it. For saving it implements ISaloObject, passing Load and Save to the helper's default
 * component routines, and takes its GUID from a SaloGUID component on the same object. The
 * collider is enabled only while the sprite is visible.
 */
using Sirenix.Serialization;
using UnityEngine;

[System.Serializable]
public class UnconditionalScript : MonoBehaviour, ISaloObject
{
    public bool shown;
    /// <summary>
    /// ES3NonSerializable keeps these asset references out of the Easy Save data.
    /// </summary>
    [ES3NonSerializable]
    public GUISkin main;
    [ES3NonSerializable]
    public Texture2D backgroundTexture;
    RoomScript room;
    BoxCollider2D BC;
    SpriteRenderer SR;

    public string ClassSaveName => "UnconditionalScript";

    /// <summary>
    /// The GUID is looked up on every access, so the object must carry a SaloGUID component.
    /// </summary>
    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    float Perc(float rate)
    {
        return ((Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate) / (Camera.main.orthographicSize / 6f);
    }

    // Start is called before the first frame update
    void Start()
    {
        // The parent must hold a RoomScript; it is read once, at Start, and used for both clicks
        // and the panel.
        room = transform.parent.GetComponent<RoomScript>();
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        BC.enabled = SR.enabled;
    }

    private void OnMouseOver()
    {
        // Hover and clicks are ignored only when a menu is open in placement mode.
        if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.gameMode != GameHandler.GameModes.PLACEMENT)
        {
            shown = true;
            // The action runs on release of the left button, not on press, and is skipped while
            // IsFatherTutorial is true.
            if (Input.GetMouseButtonUp(0) && !Singleton<GameHandler>.Instance.IsFatherTutorial())
            {
                // An open menu whose menuType is the enum's zero value still counts as free for
                // opening construction.
                if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == 0))
                {
                    if (!Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf)
                    {
                        // With the equipment view open the click does nothing, and the room and
                        // menu state stay unchanged.
                        if (SerializedSingleton<InterfaceHandler>.Instance.EquipmentOpen())
                            return;
                        Singleton<GameHandler>.Instance.roomToCustomize = room;
                        Singleton<GameHandler>.Instance.menuOpen = true;
                        SerializedSingleton<InterfaceHandler>.Instance.ActivateConstructionPanel(true);
                        if(room.roomType == RoomTypes.NONE)
                        {
                            Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.TYPECHOICE;
                            FindObjectOfType<RoomTypeUI>().Initialize(room);
                        }
                        else
                        {
                            Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.furniture;
                            Singleton<GameHandler>.Instance.furnitureType = 0;
                        }
                        // The camera moves only when it is more than 2 units above the room; e.g.
                        // camera y 10 and room y 7 gives 3, so it moves, while a room above the
                        // camera gives a negative gap and no move.
                        if (Camera.main.transform.position.y - room.transform.position.y > 2)
                            Singleton<CameraController>.Instance.StartMoving(room.transform.position);
                    }
                }
            }
        }        
    }
    private void OnMouseExit()
    {
        shown = false;
    }

    private void OnGUI()
    {
        GUI.skin = main;
        if (shown && SR.enabled && !SerializedSingleton<InterfaceHandler>.Instance.EquipmentOpen())
        {
            // The panel also stays visible while the furniture menu is open, so hovering a room
            // shows its needs during furnishing.
            if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuOpen && (Singleton<GameHandler>.Instance.menuType == 0 || Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.furniture)))
            {
                if (!Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf)
                {
                    if (room.roomType == RoomTypes.NONE)
                        UI.DrawPanel(Perc(24), Perc(12), L.G(""), backgroundTexture, true);
                    else
                        UI.DrawPanel(Perc(30), Perc(15) + Perc(room.needs.needs.Count), L.G("") + string.Format("<color=yellow>{0}</color>.", L.G(room.roomTypeName)) + "\n" + L.G("") + "\n" + room.needs.ToString(), backgroundTexture, true);
                }
            }
        }
    }

    /// <summary>
    /// Loading succeeds or fails exactly as the helper's default component load reports.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    public void Initialize(SaloHelper reader)
    {
        
    }

    public void Initialize()
    {
        
    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
