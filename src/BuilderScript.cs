/*
 * Drives one builder worker through its job: it takes the next room from the game handler's
 * building queue, walks to it on the same floor, and climbs ladders or goes through doors when the
 * room is on another floor. It then stays hidden in the room with the work sound playing until the
 * room's building timer runs out, and repeats. When the queue is empty it walks off through the
 * exit and destroys itself. Update is a state machine over MOVING, CLIMBING, WORKING and LEAVING.
 * SetTarget, StartClimbing, FindLadder and Climbed share the room, ladder, floor, ladderState and
 * futureState fields to plan and chain floor changes.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

public class BuilderScript : MonoBehaviour
{
    public bool isSave;

    /// <summary>
    /// Picks the animation set: 0 plays the "Builder…" clips and 1 the "Builder2…" clips; any other
    /// value plays no clip.
    /// </summary>
    public int type;

    [Header("Moving & climbing")]
    public bool workToDo;
    public int floor;
    /// <summary>
    /// Floor the chosen ladder leads to, copied from the ladder in FindLadder; the door logic
    /// compares it with floor to decide which way to open.
    /// </summary>
    public int futureFloor;
    public float speed;
    public Vector2 target;
    public RoomScript room;
    public FurnitureScript exit;
    public GameObject ladder;

    [Header("Doors")]
    public bool moved;
    private bool openingDoor;
    /// <summary>
    /// Counts down at 20 units per second from 10, so the second door is re-triggered about every
    /// half second while waiting.
    /// </summary>
    public float doorTimer;

    [Header("States")]
    [SerializeField] private BuilderStates state;
    [SerializeField] private BuilderStates futureState;
    [SerializeField] private LadderStates ladderState;

    [ES3NonSerializable] Animator anim;
    [ES3NonSerializable] AudioSource thissource;
    [ES3NonSerializable] SpriteRenderer SR;

    /// <summary>
    /// Concatenates GameObject.FindGameObjectsWithTag for each tag in order, so an empty tag array
    /// gives an empty result.
    /// </summary>
    public static GameObject[] FindGameObjectsByTags(string[] tags)
    {
        List<GameObject> foundObjects = new List<GameObject>();

        foreach (string tag in tags)
        {
            foundObjects.AddRange(GameObject.FindGameObjectsWithTag(tag));
        }

        return foundObjects.ToArray();
    }

    void Awake()
    {
        anim = GetComponent<Animator>();
        thissource = GetComponent<AudioSource>();
        SR = GetComponent<SpriteRenderer>();

        // Volume is OverallLevel × SoundLevel, defaulting to 1 × 0.5 = 0.5 when neither preference
        // has been saved.
        SetSound();
    }

    void Start()
    {
        // Needs a FurnitureScript on the object tagged "exit"; LEAVING and the floor checks read
        // its position and floor.
        exit = GameObject.FindGameObjectWithTag("exit").GetComponent<FurnitureScript>();

        // Takes a room from the queue straight away, or starts leaving if the queue is empty.
        SetTarget();
    }

    private void SetSound() {
        float soundLevel = PlayerPrefs.GetFloat("OverallLevel",1);
        float actualSound = PlayerPrefs.GetFloat("SoundLevel",0.5f);
        thissource.volume = soundLevel*actualSound;
    }

    void Update()
    {
        switch (state)
        {
            case BuilderStates.MOVING:
                WalkingAnimation();

                // A ladder is needed when the room is on another floor, or when the room is
                // already built and the builder is heading for the exit.
                if (room.floor != floor || room.built)
                {
                    // FindLadder may leave ladder null when nothing suitable exists; the builder
                    // then retries on every frame.
                    if (ladder == null)
                    {
                        FindLadder();

                        break;
                    }

                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(ladder.transform.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    // Faces the sprite with a y rotation of 0 when the goal lies to the left and
                    // 180 otherwise.
                    transform.eulerAngles = new Vector3(0, transform.position.x - ladder.transform.position.x > 0 ? 0 : 180, 0);

                    // An exact zero comparison works because MoveTowards snaps onto the goal once
                    // it is within one step.
                    if (Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y)) <= 0)
                    {
                        if (room.built == true)
                        {
                            StartClimbing(BuilderStates.LEAVING);
                        }
                        else
                        {
                            StartClimbing(BuilderStates.WORKING);
                        }
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    transform.eulerAngles = new Vector3(0, transform.position.x - target.x > 0 ? 0 : 180, 0);

                    if (Vector2.Distance(transform.position, new Vector2(target.x, transform.position.y)) <= 0)
                    {
                        room.occupied = true;

                        state = BuilderStates.WORKING;
                    }
                }

                break;
            case BuilderStates.CLIMBING:
                // If the builder has drifted off the ladder's x position, for example because
                // Climbed picked the next ladder in a chain, it walks there first and climbs again
                // on arrival.
                if (Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y)) > 0)
                {
                    state = BuilderStates.MOVING;
                    workToDo = true;
                    futureState = BuilderStates.CLIMBING;

                    break;
                }

                // A LADDER is climbed smoothly at half walking speed; any other type is treated as
                // a door that teleports the builder once it opens.
                if (ladder.GetComponent<LadderScript>().type == Types.LADDER)
                {
                    ClimbingAnimation();

                    //LADDER
                    if (Mathf.Abs(transform.position.y - (ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos)) > 0)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, 
                            new Vector3(transform.position.x, 
                                        ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos, 
                                        transform.position.z), speed / 2 * Time.deltaTime);
                    }
                    else
                    {
                        Climbed();
                    }

                    break;
                }
                else if (moved == false)
                {
                    // Opens this door only once per ride; openingDoor is cleared after the door
                    // reports open.
                    if (openingDoor == false)
                    {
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

                    // Going up opens the linked door downward, and going down opens it upward, so
                    // both ends of the passage open.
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

                        doorTimer = 10;
                    }
                    else
                    {
                        doorTimer -= Time.deltaTime * 20;
                    }

                    if (ladder.GetComponent<LadderScript>().open)
                    {
                        // Jumps straight to the target height instead of animating, and
                        // IdleAnimation plays while the builder waits.
                        transform.position = new Vector3(transform.position.x, ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos, transform.position.z);
                        openingDoor = false;
                        moved = true;
                    }

                    IdleAnimation();
                }
                else
                {
                    // Runs on the frame after the teleport, so Climbed sees the new height.
                    Climbed();
                    moved = false;
                }

                break;
            case BuilderStates.WORKING:
                // A builder pushed off the room's x position walks back before it resumes working.
                if (Vector2.Distance(transform.position, new Vector2(target.x, transform.position.y)) > 0)
                {
                    state = BuilderStates.MOVING;
                }
                else
                {
                    if (room.occupied == false)
                    {
                        room.occupied = true;
                    }

                    // Moves on only when the room finishes; SetTarget either takes the next queued
                    // room or starts leaving.
                    if (room.buildingTimer <= 0)
                    {
                        SetTarget();
                    }
                }

                break;
            case BuilderStates.LEAVING:
                WalkingAnimation();
                
                // Work queued while the builder is leaving sends it back to work instead of out.
                if (GameHandler.Instance.roomsBuilding.Count > 0)
                {
                    SetTarget();
                }
                else
                {
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(exit.transform.position.x, transform.position.y), speed * Time.deltaTime);
                    transform.eulerAngles = new Vector3(0, transform.position.x - exit.transform.position.x > 0 ? 0 : 180, 0);

                    if (Vector2.Distance(transform.position, new Vector2(exit.transform.position.x, transform.position.y)) <= 0)
                    {
                        Destroy(gameObject);
                    }
                }

                break;
        }

        this.SpriteController();
    }

    private void SpriteController() {
        // The builder is hidden inside the room while WORKING and shown in every other state.
        SR.enabled = (state!=BuilderStates.WORKING)?true:false;

        // At night the sound is neither started nor stopped, so it keeps whatever state it had.
        if (GameHandler.Instance.curTime != Times.NIGHT) {
            if (state == BuilderStates.WORKING) {
                if (!thissource.isPlaying) {
                    thissource.Play();
                }
            } else {
                if (thissource.isPlaying) {
                    thissource.Stop();
                }
            }
        }
    }

    void IdleAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("BuilderIdle");
                break;
            case 1:
                anim.Play("Builder2Idle");
                break;
        }
    }

    void WalkingAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("BuilderWalk");
                break;
            case 1:
                anim.Play("Builder2Walk");
                break;
        }
    }

    void ClimbingAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("BuilderClimbing");
                break;
            case 1:
                anim.Play("Builder2Climbing");
                break;
        }
    }

    /// <summary>
    /// Records where to go after climbing and picks the climbing direction. For LEAVING it compares
    /// the exit's floor with the builder's, and otherwise the room's floor. When the floors match,
    /// no ladder is searched and the state stays CLIMBING.
    /// </summary>
    void StartClimbing(BuilderStates nextState)
    {
        futureState = nextState;
        state = BuilderStates.CLIMBING;

        if (nextState == BuilderStates.LEAVING)
        {
            //world building
            if (exit.GetComponent<FurnitureScript>() != null && exit.GetComponent<FurnitureScript>().floor > floor)
            {
                ladderState = LadderStates.UP;
                FindLadder();
                workToDo = true;

                return;
            }
            else if (exit.GetComponent<FurnitureScript>() != null && exit.GetComponent<FurnitureScript>().floor < floor)
            {
                ladderState = LadderStates.DOWN;
                FindLadder();
                workToDo = true;

                return;
            }
        }
        else
        {
            //room building
            if (room.GetComponent<RoomScript>() != null && room.GetComponent<RoomScript>().floor > floor)
            {
                //going up
                ladderState = LadderStates.UP;
                FindLadder();
                workToDo = true;
            }
            else if (room.GetComponent<RoomScript>() != null && room.GetComponent<RoomScript>().floor < floor)
            {
                //going down
                ladderState = LadderStates.DOWN;
                FindLadder();
                workToDo = true;
            }
        }
    }

    void Climbed()
    {
        // The new floor comes from the ladder's end, so a door joining floors 0 and 2 lands the
        // builder on 2 even though it used one ladder.
        floor = ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperFloor : ladder.GetComponent<LadderScript>().lowerFloor;

        // When the destination floor is still not reached, another ladder is chosen and the state
        // stays CLIMBING for the next leg. Otherwise futureState takes over.
        if (workToDo == true)
        {
            if (futureState == BuilderStates.LEAVING)
            {
                if (exit != null && exit.floor > floor)
                {
                    ladderState = LadderStates.UP;
                    FindLadder();
                }
                else if (exit != null && exit.floor < floor)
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
                if (room != null && room.floor > floor)
                {
                    ladderState = LadderStates.UP;
                    FindLadder();
                }
                else if (room != null && room.floor < floor)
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
    }

    public void FindLadder()
    {
        // Searches every ladder and door in these cases: there is no room, the room is built, the
        // room is above ground floor, the room is more than one floor away, or the builder is on
        // floor -1 with the room on 0. In the remaining cases it uses the room's own upperLadder,
        // if any.
        if (room == null || (room != null && (room.built == true || room.floor > 0 || Mathf.Abs(room.floor - floor) > 1)) || (floor == -1 && room.floor == 0))
        {
            GameObject[] allLadders = FindGameObjectsByTags(new string[] { "ladder", "door" });
            List<GameObject> suitableLadders = new List<GameObject>();

            //find suitable ladders (ordered)
            for (int currentLadder = 0; currentLadder < allLadders.Length; currentLadder++)
            {
                // Only enabled LadderScripts count. Going UP a ladder must start on this floor and
                // end higher; going DOWN it must end on this floor and start lower.
                if (allLadders[currentLadder].GetComponent<LadderScript>().enabled == true)
                {
                    if (ladderState == LadderStates.UP)
                    {
                        if (allLadders[currentLadder].GetComponent<LadderScript>().lowerFloor == floor && allLadders[currentLadder].GetComponent<LadderScript>().upperFloor > floor)
                        {
                            suitableLadders.Add(allLadders[currentLadder]);
                        }
                    }
                    else
                    {
                        if (allLadders[currentLadder].GetComponent<LadderScript>().upperFloor == floor && allLadders[currentLadder].GetComponent<LadderScript>().lowerFloor < floor)
                        {
                            suitableLadders.Add(allLadders[currentLadder]);
                        }
                    }
                }
            }

            if (suitableLadders.Count > 0)
            {
                // Starts from a random suitable ladder, then the loop below replaces it with any
                // strictly closer one, so the nearest ladder wins.
                ladder = suitableLadders[Random.Range(0, suitableLadders.Count - 1)];

                if (ladder != null)
                {
                    //get closest ladder
                    foreach(GameObject curLadder in suitableLadders)
                    {
                        if (Vector2.Distance(transform.position, curLadder.transform.position) < Vector2.Distance(transform.position, ladder.transform.position))
                        {
                            ladder = curLadder;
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
                }
            }
        }
        else if (room.upperLadder != null)
        {
            //go to upper ladder
            ladder = room.upperLadder.gameObject;
        }
    }

    public void SetTarget()
    {
        if (GameHandler.Instance.roomsBuilding.Count > 0)
        {
            // Takes the first queued room and removes it, so each queued room is handed to a
            // single builder.
            target = GameHandler.Instance.roomsBuilding.First().transform.position;
            room = GameHandler.Instance.roomsBuilding.First().room.GetComponent<RoomScript>();
            GameHandler.Instance.roomsBuilding.RemoveAt(0);
            
            state = BuilderStates.MOVING;

            if (room.floor != floor)
            {
                // Example: a builder on floor 0 with the room on floor 2 gets UP and looks for a
                // ladder starting at 0.
                ladderState = room.floor > floor ? LadderStates.UP : LadderStates.DOWN;
                FindLadder();
            }
        }
        else
        {
            // A builder on ground floor walks straight to the exit; on any other floor it climbs
            // first.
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
    
    public BuilderStates GetState()
	{
		return state;
	}
}
