/*
 * Clickable area on a shelf that opens the market menu at index 2 and, while hovered with the
 * shelf empty, draws an info panel. The collider is toggled each frame so clicks count only while
 * the sprite shows, the shelf's room is not unconditional and the game is outside placement mode.
 * Shelves on negative floors remove it at start.
 */
using UnityEngine;

public class FoodUnconditionalScript : MonoBehaviour
{
    public bool shown;
    FurnitureScript shelf;
    BoxCollider2D BC;
    SpriteRenderer SR;
    public GUISkin main;
    public Texture2D backgroundTexture;

    /// <summary>
    /// Takes a percentage of the shorter screen side and scales it by 6 over the orthographic size;
    /// at size 6 a 1080-pixel-high landscape screen gives Perc(26) = 280.8.
    /// </summary>
    float Perc(float rate)
    {
        //percentage proportion
        return ((Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate) / (Camera.main.orthographicSize / 6);
    }
    private void Start()
    {
        shelf = transform.parent.GetComponent<FurnitureScript>();
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();
        if(shelf.floor < 0)
        {
            Destroy(this.gameObject);
        }    
    }

    // Update is called once per frame
    void Update()
    {
        BC.enabled = SR.enabled && !shelf.locationRoom.unconditional && !(GameHandler.Instance.gameMode == GameHandler.GameModes.PLACEMENT);
    }

    private void OnMouseOver()
    {
        shown = true;
        if(Input.GetMouseButtonUp(0) && !GameHandler.Instance.menuOpen && !GameHandler.Instance.unitMenu && !GameHandler.Instance.marketMenu && !GameHandler.Instance.optionsCanvas.activeSelf && !shelf.locationRoom.unconditional)
        {
            GameHandler.Instance.marketMenu = true;
            GameHandler.Instance.marketInt = 2;
        }    
    }

    private void OnMouseExit()
    {
        shown = false;
    }

    private void OnGUI()
    {
        GUI.skin = main;
        if (shown && SR.enabled && !GameHandler.Instance.menuOpen && !GameHandler.Instance.marketMenu && !GameHandler.Instance.unitMenu && !GameHandler.Instance.journalMenu && !GameHandler.Instance.optionsCanvas.activeSelf && shelf.capacity < 1)
        {
            UI.DrawPanel(Perc(26), Perc(13), "GUXdTOoqUbuBIcAW", backgroundTexture, true);
        }
    }
}
