/*
 * Lets the player open the market by clicking a book object on a bookshelf, and shows a hint panel
 * on hover when the shelf holds no books. The parent's FurnitureScript supplies the book list and
 * the room whose unconditional flag turns clicking off. The hover flag set in OnMouseOver and
 * cleared in OnMouseExit drives what OnGUI draws.
 */
using UnityEngine;
using DG.Tweening;
using System.Linq;

public class BookUnconditionalScript : MonoBehaviour
{
    public bool shown;
    public GUISkin main;
    public Texture2D backgroundTexture;
    private FurnitureScript bookshelf;
    private BoxCollider2D BC;
    private SpriteRenderer SR;
    /// <summary>
    /// Scales a GUI size from a percentage of the shorter screen side, divided by the zoom relative
    /// to orthographic size 6; e.g. 1080 px, size 6 and rate 26 give 280.8 px, and size 8 gives
    /// 210.6 px.
    /// </summary>
    private float Perc(float rate) { return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6f); }

    // Start is called before the first frame update
    void Start()
    {
        // Assumes the parent carries a FurnitureScript; Update and the mouse handlers use it
        // without a null check.
        bookshelf = transform.parent.GetComponent<FurnitureScript>();
        BC = GetComponent<BoxCollider2D>();
        SR = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // The collider, and with it the mouse events, exists only while the sprite is visible and
        // the room is not flagged unconditional.
        BC.enabled = SR.enabled && !bookshelf.locationRoom.unconditional;
    }

    private void OnMouseOver()
    {
        if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.gameMode != GameHandler.GameModes.PLACEMENT)
        {
            shown = true;
            if (Input.GetMouseButtonDown(0) && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.marketMenu && !bookshelf.locationRoom.unconditional)
            {
                Singleton<GameHandler>.Instance.marketMenu = true;
                Singleton<GameHandler>.Instance.marketInt = 3;
                Singleton<GameHandler>.Instance.menuOpen = false;
            }
        }
    }

    private void OnMouseExit()
    {
        shown = false;
    }

    void OnGUI()
    {
        GUI.skin = main;
        if (shown && SR.enabled && !Singleton<GameHandler>.Instance.menuOpen && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu)
        {
            // The hint is drawn only for an empty shelf.
            if (bookshelf.books.Count < 1)
            {
                UI.DrawPanel(Perc(26f), Perc(13f), "RXBjslqgQTRvRLNT", backgroundTexture, true);
            }
        }
    }
}
