/*
 * Drives a thief through a per-frame state machine. It picks unoccupied furniture and walks to it,
 * using ladders or paired doors when the furniture is on another floor. It counts down a work
 * timer, hands the furniture to Sell at zero price, then carries it to the left exit and destroys
 * itself. SetTarget and FindFurniture choose the goal, FindLadder picks a connecting ladder or
 * door for the current ladderState, and StartClimbing and Climbed chain climbs until the goal
 * floor is reached. The workToDo, futureState and ladderState fields carry that plan across
 * frames, so Climbed depends on what StartClimbing or SetTarget left in them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class BanditScript : MonoBehaviour
{
    //FIELDS
    [Header("Moving & climbing")]
    public bool workToDo;
    /// <summary>
    /// Set once the furniture has been sold; it divides walking speed by 1.5 and switches every
    /// animation to its carrying variant.
    /// </summary>
    private bool carrying;
    public int floor;
    /// <summary>
    /// Floor on the far side of the chosen ladder, written by FindLadder and compared with floor to
    /// decide which door of a pair opens which way.
    /// </summary>
    public int futureFloor;
    public float speed;
    [SerializeField]
    private float workTimer;
    public Vector2 target;
    /// <summary>
    /// Furniture being stolen; it is null before one is chosen and again after the sale, which
    /// makes MOVING and StartClimbing head for the exit instead.
    /// </summary>
    public FurnitureScript furniture;
    public FurnitureScript exit;
    /// <summary>
    /// Current ladder or door; any object whose LadderScript gives upper and lower floors and
    /// positions.
    /// </summary>
    public GameObject ladder;

    [Header("Doors")]
    public bool moved;
    /// <summary>
    /// Makes the near door's OpenUp or OpenDown run only once per transit.
    /// </summary>
    private bool openingDoor;
    /// <summary>
    /// Drops 20 per second; each time it reaches zero the far door's open call is repeated and the
    /// timer resets to 10, which is every half second.
    /// </summary>
    public float doorTimer;

    [Header("States")]
    [SerializeField]
    private BuilderStates state;
    [SerializeField]
    private BuilderStates futureState;
    [SerializeField]
    private LadderStates ladderState;

    [ES3NonSerializable]
    private Animator anim;
    [ES3NonSerializable]
    private AudioSource thissource;

    //METHODS
    public GameObject[] FindGameObjectsByTags(string[] tags)
    {
        // Results are appended tag by tag, so the returned array is grouped in the order the tags
        // are given.
        List<GameObject> gos = new List<GameObject>();
        foreach (string tag in tags)
        {
            gos.AddRange(GameObject.FindGameObjectsWithTag(tag));
        }
        return gos.ToArray();
    }

    void Start()
    {
        anim = GetComponent<Animator>();
        thissource = GetComponent<AudioSource>();

        // Needs an object tagged exitleft carrying a FurnitureScript, because GetComponent is
        // called on the found object directly; the exit's floor is later compared like a furniture
        // floor.
        exit = GameObject.FindGameObjectWithTag("exitleft").GetComponent<FurnitureScript>();
        // Chooses the furniture and initial state and also resets workTimer.
        SetTarget();
        SetSound();
    }

    void SetSound()
    {
        // Volume is the product of both stored settings; with the defaults it is 1 × 0.5 = 0.5.
        float overal = PlayerPrefs.GetFloat("OverallLevel", 1f);
        float soundle = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
        thissource.volume = overal * soundle;
    }

    void Update()
    {
        switch (state)
        {
            case BuilderStates.MOVING:
                WalkingAnimation();

                // Having no furniture (already sold) or furniture on another floor both mean the
                // bandit must reach a ladder first; until one is found, FindLadder is retried
                // every frame.
                if (furniture == null || (furniture != null && furniture.floor != floor))
                {
                    if (ladder == null)
                    {
                        FindLadder();
                    }
                    else
                    {
                        // Only x changes; carrying divides the speed, so a speed of 3 becomes 2
                        // units per second.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(ladder.transform.position.x, transform.position.y, transform.position.z), (carrying ? speed / 1.5f : speed) * Time.deltaTime);
                        // Y rotation is 0 while the ladder lies to the left and 180 when it lies
                        // to the right or at the same x.
                        transform.eulerAngles = new Vector3(0, (transform.position.x - ladder.transform.position.x > 0 ? 0 : 180), 0);

                        // MoveTowards lands exactly on its target, so an exact zero distance works
                        // as the arrival test.
                        if (Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y)) <= 0.0f)
                        {
                            // Without furniture the climb leads toward the exit; otherwise the
                            // climb ends in WORKING.
                            StartClimbing(furniture == null ? BuilderStates.LEAVING : BuilderStates.WORKING);
                        }
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.x, transform.position.y, transform.position.z), (carrying ? speed / 1.5f : speed) * Time.deltaTime);
                    transform.eulerAngles = new Vector3(0, (transform.position.x - target.x > 0 ? 0 : 180), 0);

                    // Reaching the target x on the furniture's own floor starts the work countdown
                    // next frame.
                    if (Vector2.Distance(transform.position, new Vector2(target.x, transform.position.y)) <= 0.0f)
                    {
                        state = BuilderStates.WORKING;
                    }
                }
                break;

            case BuilderStates.CLIMBING:

                // Being off the ladder's x, for example after Climbed picked another ladder, sends
                // the bandit back to MOVING with workToDo set and futureState set to CLIMBING.
                if (Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y)) > 0.0f)
                {
                    state = BuilderStates.MOVING;
                    workToDo = true;
                    futureState = BuilderStates.CLIMBING;
                }
                else
                {
                    // Only LADDER types are climbed gradually; any other type, such as a door,
                    // moves the bandit instantly once it opens.
                    if (ladder.GetComponent<LadderScript>().type == Types.LADDER)
                    {
                        ClimbingAnimation();

                        // Climbs at half speed toward upperPos when going UP or lowerPos when
                        // going DOWN, until the height matches exactly.
                        if (Mathf.Abs(transform.position.y - (ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos)) > 0.0f)
                        {
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(transform.position.x, (ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos), transform.position.z), (speed / 2.0f) * Time.deltaTime);
                        }
                        else
                        {
                            Climbed();
                        }
                    }
                    else
                    {
                        // Door transit: the near door is opened once, the paired door is reopened
                        // on every doorTimer expiry, and the bandit idles until the near door
                        // reports open.
                        if (!moved)
                        {
                            if (!openingDoor)
                            {
                                // Going up opens the near door upward and its secondLadder
                                // downward; going down reverses both.
                                if (futureFloor > floor)
                                {
                                    ladder.GetComponent<LadderScript>().OpenUp();
                                }
                                else
                                {
                                    ladder.GetComponent<LadderScript>().OpenDown();
                                }
                                openingDoor = true;
                            }

                            if (doorTimer <= 0)
                            {
                                if (futureFloor > floor)
                                {
                                    ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().OpenDown();
                                }
                                else
                                {
                                    ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().OpenUp();
                                }

                                doorTimer = 10.0f;
                            }
                            else
                            {
                                doorTimer -= (Time.deltaTime * 20);
                            }

                            if (ladder.GetComponent<LadderScript>().open)
                            {
                                // Jumps straight to the far height in one frame instead of moving
                                // gradually.
                                transform.position = new Vector3(transform.position.x, (ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos), transform.position.z);
                                openingDoor = false;
                                moved = true;
                            }
                            IdleAnimation();
                        }
                        else
                        {
                            // The frame after the jump finishes the climb and clears moved so the
                            // next door transit starts fresh.
                            Climbed();
                            moved = false;
                        }
                    }
                }
                break;

            case BuilderStates.WORKING:

                // Any offset from the target x, for instance after a new target was set, returns
                // the bandit to MOVING.
                if (Vector2.Distance(transform.position, new Vector2(target.x, transform.position.y)) > 0.0f)
                {
                    state = BuilderStates.MOVING;
                }
                else
                {
                    WorkingAnimation();
                    if (!furniture.occupied)
                    {
                        furniture.occupied = true;
                    }
                    // Counts 60 per second, so the 450 set by SetTarget lasts 7.5 seconds.
                    workTimer -= Time.deltaTime * 60;
                    if (workTimer <= 0)
                    {
                        // The faction's stolen flag stays set until the bandit reaches the exit
                        // and is destroyed.
                        Singleton<FactionScript>.Instance.stolen = true;
                        furniture.price = 0;
                        // Any smith whose workObject is this furniture is stopped before the sale.
                        SmithScript tempSmith = Singleton<GameHandler>.Instance.smiths.Find(x => x.workObject == furniture.gameObject);
                        if (tempSmith != null)
                        {
                            tempSmith.StopWorking(false);
                        }
                        Singleton<GameHandler>.Instance.Sell(furniture);
                        // Clearing furniture makes later MOVING, StartClimbing and FindLadder
                        // calls treat the exit as the goal.
                        furniture = null;

                        // Floor 0 is treated as the exit's floor here, so the bandit walks out
                        // directly; on any other floor it climbs first.
                        if (floor == 0)
                        {
                            state = BuilderStates.LEAVING;
                        }
                        else
                        {
                            StartClimbing(BuilderStates.LEAVING);
                        }

                        carrying = true;
                    }
                }
                break;

            case BuilderStates.LEAVING:
                WalkingAnimation();

                // Vector2.MoveTowards drops z, so z becomes 0 when the result is assigned to
                // position.
                transform.position = Vector2.MoveTowards(transform.position, new Vector2(exit.transform.position.x, transform.position.y), (carrying ? speed / 1.5f : speed) * Time.deltaTime);
                transform.eulerAngles = new Vector3(0, (transform.position.x - exit.transform.position.x > 0 ? 0 : 180), 0);

                if (Vector2.Distance(transform.position, new Vector2(exit.transform.position.x, transform.position.y)) <= 0.0f)
                {
                    // Clears the theft flag just before the bandit removes itself.
                    Singleton<FactionScript>.Instance.stolen = false;

                    Destroy(this.gameObject);
                }
                break;
        }
    }

    void IdleAnimation()
    {
        anim.Play(carrying ? "BanditCarryingIdle" : "BanditIdle");
    }

    void WalkingAnimation()
    {
        anim.Play(carrying ? "BanditCarrying" : "BanditWalk");
    }

    void WorkingAnimation()
    {
        anim.Play("BanditWorking");
    }

    void ClimbingAnimation()
    {
        anim.Play(carrying ? "BanditCarryingClimbing" : "BanditClimbing");
    }

    /// <summary>
    /// Records the goal state and enters CLIMBING. If the goal (the exit when leaving, otherwise
    /// the furniture) is on another floor, it picks a direction and ladder and sets workToDo. When
    /// the goal is on the same floor, no ladder is sought and workToDo keeps its previous value.
    /// </summary>
    void StartClimbing(BuilderStates nextState)
    {
        futureState = nextState;
        state = BuilderStates.CLIMBING;
        if (nextState == BuilderStates.LEAVING)
        {
            if (exit.GetComponent<FurnitureScript>() != null && exit.GetComponent<FurnitureScript>().floor > floor)
            {
                ladderState = LadderStates.UP;
                FindLadder();
                workToDo = true;
            }
            else if (exit.GetComponent<FurnitureScript>() != null && exit.GetComponent<FurnitureScript>().floor < floor)
            {
                ladderState = LadderStates.DOWN;
                FindLadder();
                workToDo = true;
            }
        }
        else
        {
            if (furniture != null && furniture.floor > floor)
            {
                ladderState = LadderStates.UP;
                FindLadder();
                workToDo = true;
            }
            else if (furniture != null && furniture.floor < floor)
            {
                ladderState = LadderStates.DOWN;
                FindLadder();
                workToDo = true;
            }
        }
    }

    void Climbed()
    {
        // The new floor comes from the ladder end in the climb direction; for example, going UP a
        // ladder spanning floors 1 to 2 sets floor 2.
        floor = ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperFloor : ladder.GetComponent<LadderScript>().lowerFloor;

        // With a pending plan, climbs are chained through FindLadder while state stays CLIMBING;
        // only when the goal's floor matches does the bandit enter futureState and clear workToDo.
        if (workToDo)
        {
            if (futureState == BuilderStates.LEAVING)
            {
                if (exit.GetComponent<FurnitureScript>() != null && exit.GetComponent<FurnitureScript>().floor > floor)
                {
                    ladderState = LadderStates.UP;
                    FindLadder();
                }
                else if (exit.GetComponent<FurnitureScript>() != null && exit.GetComponent<FurnitureScript>().floor < floor)
                {
                    ladderState = LadderStates.DOWN;
                    FindLadder();
                }
                else
                {
                    state = futureState;
                    workToDo = false;
                }
            }
            else
            {
                if (furniture != null && furniture.floor > floor)
                {
                    ladderState = LadderStates.UP;
                    FindLadder();
                }
                else if (furniture != null && furniture.floor < floor)
                {
                    ladderState = LadderStates.DOWN;
                    FindLadder();
                }
                else
                {
                    state = futureState;
                    workToDo = false;
                }
            }
        }
        else
        {
            // Without a pending plan the bandit heads out, walking if on floor 0 and otherwise
            // starting another climb.
            if (floor == 0)
            {
                state = BuilderStates.LEAVING;
            }
            else
            {
                StartClimbing(BuilderStates.LEAVING);
            }
        }
    }

    public void FindLadder()
    {
        // A tag search runs when there is no furniture, the furniture is above floor 0, or it is
        // more than one floor away; furniture on floor 0 and within one floor uses its room's
        // upperLadder directly.
        if (furniture == null || furniture.floor > 0 || Mathf.Abs(furniture.floor - floor) > 1)
        {
            GameObject[] gos = FindGameObjectsByTags(new string[] { "ladder", "door" });

            List<GameObject> temp = new List<GameObject>();

            for (int i = 0; i < gos.Length; i++)
            {
                // Every object tagged ladder or door must carry a LadderScript. Only enabled ones
                // count: UP needs one that starts on this floor and reaches higher, and DOWN needs
                // one that ends on this floor and reaches lower.
                if (gos[i].GetComponent<LadderScript>().enabled)
                {
                    if (ladderState == LadderStates.UP)
                    {
                        if (gos[i].GetComponent<LadderScript>().lowerFloor == floor && gos[i].GetComponent<LadderScript>().upperFloor > floor)
                        {
                            temp.Add(gos[i]);
                        }
                    }
                    else
                    {
                        if (gos[i].GetComponent<LadderScript>().upperFloor == floor && gos[i].GetComponent<LadderScript>().lowerFloor < floor)
                        {
                            temp.Add(gos[i]);
                        }
                    }
                }
            }
            
            // With no candidate, ladder and futureFloor keep their previous values.
            if (temp.Count != 0)
            {
                // A random candidate seeds the search and the loop replaces it with any strictly
                // nearer one, so the result is a nearest candidate; ties keep whichever was found
                // first.
                ladder = temp[UnityEngine.Random.Range(0, temp.Count - 1)];

                if (ladder != null)
                {
                    foreach (GameObject gameObj in temp)
                    {
                        if (Vector2.Distance(transform.position, gameObj.transform.position) < Vector2.Distance(transform.position, ladder.transform.position))
                        {
                            ladder = gameObj;
                        }
                    }

                    if (ladderState == LadderStates.UP)
                    {
                        futureFloor = ladder.GetComponent<LadderScript>().upperFloor;
                    }
                    else
                    {
                        futureFloor = ladder.GetComponent<LadderScript>().lowerFloor;
                    }
                    return;
                }

            }

        }
        else if (furniture.locationRoom.upperLadder != null)
        {
            // This path sets only the ladder; futureFloor is left unchanged.
            ladder = furniture.locationRoom.upperLadder.gameObject;
        }
    }

    /// <summary>
    /// While LEAVING, this only resets the timer. Without furniture it delegates to FindFurniture.
    /// With furniture already assigned, it marks it occupied and starts MOVING, then either plans a
    /// climb or, on the same floor, stops the worker.
    /// </summary>
    public void SetTarget()
    {
        if (state != BuilderStates.LEAVING)
        {
            if (furniture == null)
            {
                FindFurniture();
            }
            else
            {
                target = furniture.transform.position;
                furniture.occupied = true;
                state = BuilderStates.MOVING;

                if (furniture.floor != floor)
                {
                    ladderState = furniture.floor > floor ? LadderStates.UP : LadderStates.DOWN;
                    FindLadder();
                }
                else
                {
                    if (furniture.worker != null)
                    {
                        // The worker object must carry a SmithScript.
                        furniture.worker.GetComponent<SmithScript>().StopWorking(false);
                    }
                }
            }

        }

        workTimer = 450f;
    }

    public BuilderStates GetState()
    {
        return state;
    }

    void FindFurniture()
    {
        //Find all furniture with these tags
        List<GameObject> objectsList = FindGameObjectsByTags(new string[] { "chair", "table", "bed", "bookshelf" }).ToList();

        //List for taken furniture
        List<int> takenFurnitures = new List<int>();
        // Occupied indices are collected in ascending order.
        for (int i = 0; i < objectsList.Count; i++)
        {
            if (objectsList[i].GetComponent<FurnitureScript>().occupied)
            {
                takenFurnitures.Add(i);
            }
        }

        //Remove all occupied furniture from list
        for (int i = takenFurnitures.Count - 1; i >= 0; i--)
        {
            // Removal runs from the highest index down; for indices [1, 4], removing 1 first would
            // shift the item at 4 down to 3.
            objectsList.RemoveAt(takenFurnitures[i]);
        }

        //Random furniture is chosen if there are any avaibile
        if (objectsList.Count > 0)
        {
            // The integer Range excludes its upper bound, so each free item from index 0 to Count
            // - 1 can be picked.
            int randomFurniture = UnityEngine.Random.Range(0, objectsList.Count);

            target = objectsList[randomFurniture].transform.position;
            furniture = objectsList[randomFurniture].GetComponent<FurnitureScript>();
            furniture.occupied = true;
            state = BuilderStates.MOVING;

            if (furniture.floor != floor)
            {
                FindLadder();
            }
        }
        else
        {
            // With nothing left to steal, the bandit leaves through the same floor-0 check used
            // after a sale.
            if (floor == 0)
            {
                state = BuilderStates.LEAVING;
            }
            else
            {
                StartClimbing(BuilderStates.LEAVING);
            }
        }
    }
}
