/*
 * Makes a candle on a table selectable in placement mode. Candles are highlighted while nothing is
 * picked for selling or throwing, and a left click picks this candle and opens the candle-selling
 * menu. Once a candle is picked the shared condition fails, so every candle goes back to the
 * default material.
 */
using UnityEngine;
using DG.Tweening;

public class CandleScript : MonoBehaviour
{
    private bool shown;
    [ES3NonSerializable]
    private SpriteRenderer SR;
    public Vector3 screenPos;
    public FurnitureScript table;
    [ES3NonSerializable]
    public Material chosenmat;
    [ES3NonSerializable]
    public Material defmat;
    [ES3NonSerializable]
    public Material shownmat;

    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        // Falls back to the parent's FurnitureScript when no table is assigned; a candle with no
        // parent keeps a null table.
        if (table == null && transform.parent != null)
            table = transform.parent.GetComponent<FurnitureScript>();
    }

    void Update()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.PLACEMENT && Singleton<GameHandler>.Instance.itemToSell == null && Singleton<GameHandler>.Instance.candleToThrow == null && Singleton<GameHandler>.Instance.foodToThrow == null)
        {
            // The hovered candle gets shownmat, and every other selectable candle gets chosenmat.
            SR.material = shown ? shownmat : chosenmat;
        }
        else
        {
            SR.material = defmat;
        }
    }

    private void OnMouseOver()
    {
        if (Singleton<GameHandler>.Instance.gameMode == GameHandler.GameModes.PLACEMENT && Singleton<GameHandler>.Instance.itemToSell == null && Singleton<GameHandler>.Instance.candleToThrow == null && Singleton<GameHandler>.Instance.foodToThrow == null)
        {
            Singleton<GameHandler>.Instance.itemHover = true;
            shown = true;
            // The click is ignored while the options canvas is active.
            if (Input.GetMouseButtonDown(0) && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf)
            {
                // Setting candleToThrow selects this candle and, through the check above, stops
                // any candle from being highlighted or picked until it is cleared.
                Singleton<GameHandler>.Instance.candleToThrow = this;
                Singleton<GameHandler>.Instance.menuOpen = true;
                Singleton<GameHandler>.Instance.menuType = GameHandler.BuildTypes.SELLCANDLE;
            }
        }
    }

    private void OnMouseExit()
    {
        shown = false;
    }
}
