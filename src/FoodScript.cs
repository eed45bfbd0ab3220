/*
 * Food on a table that rots when its timer runs out, then shows flies and the rotten sprite, and
 * is highlighted while hovered. Right-clicking sends the chosen smith to fetch it through GetFood,
 * which sets the smith's target and chooses, from the smith's and table's floors and its climbing
 * state, between a plain walk and a ladder route. Left-clicking in placement mode marks it as the
 * food to throw and opens the sell-food menu. Start must find the table and register with it
 * first.
 */
using DG.Tweening;
using UnityEngine;

public class FoodScript : MonoBehaviour
{
    [SerializeField]
    float timer = 1200;
    bool shown = false;
    SpriteRenderer SR;
    [SerializeField]
    Sprite normalSprite;
    [SerializeField]
    Sprite rottenSprite;
    public FoodStates state;
    public GameObject flies;
    public Vector3 screenPos;
    public FurnitureScript table;
    public Material chosenmat;
    public Material defmat;
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        if(table == null)
        {
            table = transform.parent.GetComponent<FurnitureScript>();
        }
        // With no table set in the Inspector, the parent must carry a FurnitureScript, or this
        // call throws.
        table.SetFood(this);
    }

    // Update is called once per frame
    void Update()
    {
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (SR != null)
        {
            // shown is set by OnMouseOver and cleared by OnMouseExit, so the highlight material
            // follows the cursor.
            SR.material = shown ? chosenmat : defmat;
            SR.sprite = state == FoodStates.ROTTEN ? rottenSprite : normalSprite;
        }
        flies.SetActive(state == FoodStates.ROTTEN);
        if (state == FoodStates.NORMAL)
        {
            // At 30 units per second, the default 1200 rots the food after 40 seconds; the state
            // only ever moves from NORMAL to ROTTEN here.
            timer -= Time.deltaTime * (60 / 2f);
            if (timer <= 0)
            {
                timer = 0;
                state = FoodStates.ROTTEN;
            }
        }
    }

    private void OnMouseOver()
    {
        // Highlights when no menu is open, or in placement mode while no sale, candle throw or
        // food throw is pending.
        if (!GameHandler.Instance.menuOpen || (GameHandler.Instance.menuOpen && GameHandler.Instance.gameMode == GameHandler.GameModes.PLACEMENT && GameHandler.Instance.itemToSell == null && GameHandler.Instance.candleToThrow == null && GameHandler.Instance.foodToThrow == null))
        {
            GameHandler.Instance.itemHover = true;
            shown = true;
        }
        if (Input.GetMouseButtonDown(1) && !GameHandler.Instance.menuOpen && !GameHandler.Instance.chosenSmith.carryingFood)
        {
            GameHandler.Instance.chosenSmith.StopWorking(false);
            GetFood(GameHandler.Instance.chosenSmith);
        }
        if(Input.GetMouseButtonDown(0) && GameHandler.Instance.menuOpen && GameHandler.Instance.gameMode == GameHandler.GameModes.PLACEMENT && GameHandler.Instance.itemToSell == null && GameHandler.Instance.candleToThrow == null && GameHandler.Instance.foodToThrow == null)
        {
            GameHandler.Instance.foodToThrow = this;
            GameHandler.Instance.menuOpen = true;
            GameHandler.Instance.menuType = GameHandler.BuildTypes.SELLFOOD;
        }
    }

    public void GetFood(SmithScript _smith)
    {
        _smith.workObject = gameObject;
        _smith.target = transform.position;
        _smith.moveInt = 13;
        // The smith is rerouted from scratch unless it is mid-climb; a climb still counts as
        // interruptible when the ladder is a door or the smith stands off the ladder's x position.
        if (_smith.GetState() != SmithScript.States.CLIMBING || (_smith.GetState() == SmithScript.States.CLIMBING && _smith.ladder != null && (_smith.ladder.GetComponent<LadderScript>().type == Types.DOOR || Vector2.Distance(_smith.transform.position, new Vector2(_smith.ladder.transform.position.x, _smith.transform.position.y)) > 0f)))
        {
            // On the same floor it just walks; otherwise the direction follows which floor is
            // higher, workToDo is set and the smith looks for a ladder.
            if (_smith.floor == table.floor)
            {
                _smith.SetState(SmithScript.States.MOVING);
                return;
            }
            if (_smith.floor < table.floor)
            {
                _smith.SetLadderState(LadderStates.UP);
            }
            else
            {
                _smith.SetLadderState(LadderStates.DOWN);
            }
            _smith.workToDo = true;
            _smith.SetState(SmithScript.States.CLIMBING);
            _smith.FindLadder();
            return;
        }
        // Here the smith is already climbing, so only its direction is flipped when it points away
        // from the table's floor; the current climb goes on.
        if (_smith.floor == table.floor)
        {
            if (_smith.GetLadderState() == LadderStates.DOWN && _smith.futureFloor == table.floor - 1)
            {
                _smith.SetLadderState(LadderStates.UP);
            }
            if (_smith.GetLadderState() == LadderStates.UP && _smith.futureFloor == table.floor + 1)
            {
                _smith.SetLadderState(LadderStates.DOWN);
            }
            _smith.workToDo = true;
        }
        if (_smith.floor > table.floor)
        {
            if (_smith.GetLadderState() == LadderStates.UP)
            {
                _smith.SetLadderState(LadderStates.DOWN);
            }
            _smith.workToDo = true;
        }
        if (_smith.floor < table.floor)
        {
            if (_smith.GetLadderState() == LadderStates.DOWN)
            {
                _smith.SetLadderState(LadderStates.UP);
            }
            _smith.workToDo = true;
        }
    }

    private void OnMouseExit()
    {
        shown = false;
    }
}
