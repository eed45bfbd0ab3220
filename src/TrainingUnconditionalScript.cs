/*
 * Acts as a clickable marker on a child of a furniture object: hovering draws a localized
 * "AreaIssue" panel, and a left click while no other menu is open sends the parent's
 * FurnitureScript to the sell-item menu. The collider follows the sprite's visibility and the menu
 * state.
 */
using UnityEngine;


public class TrainingUnconditionalScript : MonoBehaviour
{
    public bool shown;
    public GUISkin main;
    public Texture2D backgroundTexture;
    FurnitureScript bag;
    BoxCollider2D BC;
    SpriteRenderer SR;

    float Perc(float rate)
    {
        // Turns a percentage of the shorter screen side into pixels, scaled by 6 /
        // orthographicSize; e.g. a 1080-pixel short side, size 6 and rate 26 give 280.8.
        return ((Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate) / (Camera.main.orthographicSize / 6f);
    }

    // Start is called before the first frame update
    void Start()
    {
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();
        // The parent must hold a FurnitureScript; it is looked up once, at Start.
        bag = transform.parent.GetComponent<FurnitureScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // The collider is off while the sprite is hidden, or while a menu is open in placement
        // mode.
        BC.enabled = SR.enabled && (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.gameMode != GameHandler.GameModes.PLACEMENT);
    }

    private void OnMouseOver()
    {
        shown = true;
        // The sell menu opens on the press of the left button, and only when no menu, unit, market
        // or options screen is open.
        if (Input.GetMouseButtonDown(0) && !Singleton<GameHandler>.Instance.menuOpen && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf)
        {
            Singleton<GameHandler>.Instance.itemToSell = bag;
            Singleton<GameHandler>.Instance.menuOpen = true;
            Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.SELLITEM;
        }
    }
    private void OnMouseExit()
    {
        shown = false;
    }

    private void OnGUI()
    {
        GUI.skin = main;
        // The hover flag alone is not enough; the panel is also hidden behind any open menu,
        // including the journal.
        if (shown && SR.enabled && !Singleton<GameHandler>.Instance.menuOpen && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf)
        {
            UI.DrawPanel(Perc(26), Perc(13), L.G("AreaIssue"), backgroundTexture, true);
        }
    }
}
