/*
 * Drives one scripted visitor that walks along the x axis to a stop point, waits there, then walks
 * back to an exit point and destroys itself. The integer type field decides nearly everything
 * about a visitor: what fires on arrival, which animator clips play while walking and idling,
 * which way it faces, and what runs as it leaves. The public setters write doorPos, awayPos, type
 * and state, and Update reads those fields every frame to move the object and pick its clips. The
 * ISaloObject members save and restore the component's fields plus the current animator state.
 */
using DG.Tweening;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each instance moves through three States values: MOVING toward doorPos, WAITING once there, and
/// RETURNING toward awayPos, at the end of which the GameObject is destroyed. Facing is never done
/// by flipping scale; every branch sets the y rotation to either 0 or 180 degrees. A few types skip
/// rotation entirely and use separate left and right clips instead, as listed in Mirrored.
/// </summary>
public class MidgetScript : MonoBehaviour, ISaloObject
{
    /// <summary>
    /// False only for a freshly placed instance. Start uses it to record the spawn x as awayPos and
    /// to roll waitingTimer once, then sets it true. An instance whose saved fields come back with
    /// this flag already true keeps its stored awayPos and waitingTimer instead of taking new
    /// values.
    /// </summary>
    public bool isSave;

    /// <summary>
    /// Read only by IdleAnimation for type 156, where true replaces the ordinary idle clip with a
    /// different one. StartAction and StopAction are the only writers shown here, and the change
    /// takes effect on the next frame that plays an idle clip.
    /// </summary>
    public bool action;

    /// <summary>
    /// Distance per second passed to Vector3.MoveTowards on both legs of the visit. It is
    /// multiplied by Time.deltaTime normally and by Time.unscaledDeltaTime while a fair dialogue is
    /// open, so the same value gives different real speeds when the time scale is changed.
    /// </summary>
    public float speed;

    /// <summary>
    /// World x coordinate the MOVING leg walks to; y and z are copied from the current position
    /// every frame, so only x matters. Its sign also selects one of the two facing rules while
    /// moving, and it feeds the facing formula used while waiting or frozen by a dialogue.
    /// </summary>
    public float doorPos;

    /// <summary>
    /// World x coordinate of the RETURNING leg, reached just before Destroy. Start sets it to the
    /// spawn x for fresh instances. SetReturning replaces it only when given a nonzero value, so
    /// the alarmed branch writes 0 straight into this field when a visitor must leave toward x 0.
    /// </summary>
    public float awayPos;

    [SerializeField]
    private float waitingTimer;
    [SerializeField]
    private bool alarmed;

    [SerializeField]
    private int type;

    [SerializeField]
    private States state;

    [SerializeField]
    private GameObject story;

    [ES3NonSerializable]
    private Animator anim;

    /// <summary>
    /// One-shot flag for type 34. The two-argument SetMoving sets it, and the arrival case clears
    /// it right after loading dialoguePath, so a second arrival of the same visitor loads nothing
    /// unless SetMoving is called with a path again.
    /// </summary>
    private bool dialogue;

    /// <summary>
    /// Dialogue resource path supplied by the two-argument SetMoving. It is read only by the type
    /// 34 arrival case and only while the dialogue flag is still set.
    /// </summary>
    private string dialoguePath;

    #region ISaloObject Implementation

    /// <summary>
    /// Fixed name this component reports to the save system through ISaloObject.
    /// </summary>
    public string ClassSaveName => "MidgetScript";

    /// <summary>
    /// Looked up on every access, so the SaloGUID component must be on the same object.
    /// </summary>
    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    #endregion

    // Start is called before the first frame update
    void Start()
    {
        // Cached once here. Update and both animation helpers call anim.Play with no null check,
        // so an Animator must sit on the same GameObject before the first Update.
        anim = GetComponent<Animator>();
        // A fresh instance treats its spawn point as its exit: spawned at x 40, it later walks
        // back to 40 unless SetReturning with a nonzero value or the alarmed branch replaces
        // awayPos.
        if (!isSave)
        {
            awayPos = transform.position.x;
            // Random.Range with int arguments excludes the upper bound, so this yields 250 to 599.
            // SetType may overwrite it later for types 52, 54 and 56, but a SetType call made
            // before Start runs is itself overwritten here while isSave is false.
            waitingTimer = UnityEngine.Random.Range(250, 600);
            // Marks the two assignments above as done, so an instance that comes back with this
            // flag set skips them and keeps its stored values.
            isSave = true;
        }
        else
        {
            // Only on the path where isSave was already true do types 7 and 26 register this
            // object with the scene's DaughterScript. A DaughterScript must exist in the scene
            // here, because the result of FindObjectOfType is used directly.
            if (type == 7 || type == 26)
            {
                FindObjectOfType<DaughterScript>().SetFatherTut(gameObject);
            }
        }
    }

    /// <summary>
    /// Exposes the leg the visitor is on; the second-fair queue shift in Update uses it to leave
    /// out visitors already RETURNING.
    /// </summary>
    public States GetState()
    {
        return state;
    }

    /// <summary>
    /// Turns on the alternate idle clip for type 156. It has no effect on other types and does not
    /// change state or position.
    /// </summary>
    public void StartAction()
    {
        action = true;
    }

    /// <summary>
    /// Returns type 156 to its ordinary idle clip on the next idle frame.
    /// </summary>
    public void StopAction()
    {
        action = false;
    }

    /// <summary>
    /// Changes only the code; state and positions are untouched, so the current leg continues while
    /// the new type's walk or idle clip is chosen from the next frame on. The arrival or leave
    /// action that runs later is the one for the new value.
    /// </summary>
    public void SetType(int _type)
    {
        type = _type;
        // Types 52, 54 and 56 get a fresh waiting time of 350 to 599 in place of Start's 250 to
        // 599 roll. Because Start overwrites waitingTimer while isSave is false, this roll
        // survives only if it happens after Start or on an instance with isSave already true.
        if (type == 52 || type == 54 || type == 56)
        {
            waitingTimer = UnityEngine.Random.Range(350, 600);
        }
    }

    /// <summary>
    /// Sets code and target without entering MOVING. If the visitor is already MOVING it simply
    /// heads for the new x; otherwise it stays in its current state until a later call changes it.
    /// Unlike the single-argument overload, this one never rerolls waitingTimer.
    /// </summary>
    public void SetType(int _type, float _doorPos)
    {
        type = _type;
        doorPos = _doorPos;
    }

    /// <summary>
    /// Sends the visitor toward _doorPos in alarmed mode, so on arrival the alarmed branch runs
    /// instead of the per-type switch. State is forced to MOVING even if the visitor was waiting or
    /// returning.
    /// </summary>
    public void SetMovingAlarmed(float _doorPos)
    {
        alarmed = true;
        doorPos = _doorPos;
        state = States.MOVING;
        // Type 229 also hands the same target to the DaughterScript whose fatherTut refers to this
        // object. Exactly such a DaughterScript is expected, since FirstOrDefault's result is used
        // directly; the alarmed arrival branch later looks it up again the same way to pass the
        // exit position.
        if (type == 229)
        {
            FindObjectsOfType<DaughterScript>().Where(x => x.fatherTut == this).FirstOrDefault().SetDoorPos(doorPos);
        }
    }

    /// <summary>
    /// Plain walk order to _doorPos. Arrival runs the per-type switch unless alarmed is still true
    /// from an earlier SetMovingAlarmed, because this method does not clear it. The second-fair
    /// type 38 arrival calls this with 13.3.
    /// </summary>
    public void SetMoving(float _doorPos)
    {
        doorPos = _doorPos;
        state = States.MOVING;
    }

    /// <summary>
    /// Walk order that also arms a one-time dialogue. Only type 34 reads the flag and path on
    /// arrival; for any other type they are stored but have no effect.
    /// </summary>
    public void SetMoving(float _doorPos, string _dialoguePath)
    {
        doorPos = _doorPos;
        state = States.MOVING;
        dialogue = true;
        dialoguePath = _dialoguePath;
    }

    /// <summary>
    /// Clears alarmed and parks the visitor in WAITING wherever it stands, even part-way along a
    /// walk. It stays there, idling, until a setter or the queue shift changes state again.
    /// </summary>
    public void AlarmOff()
    {
        alarmed = false;
        state = States.WAITING;
    }

    /// <summary>
    /// Returns the type code, not a System.Type. It hides object.GetType, so calls made through a
    /// MidgetScript reference, like those in the fair queue query, reach this int version.
    /// </summary>
    public int GetType()
    {
        return type;
    }

    // Update is called once per frame
    void Update()
    {
        // Outside the fair and the tutorial, an open dialogue freezes the visitor: it idles, is
        // turned toward the door side, and the return below skips the state switch, so no
        // movement, timer or arrival logic runs that frame. In the fair or the tutorial this block
        // is skipped entirely.
        if (!Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsTutorial())
        {
            if (Singleton<GameHandler>.Instance.IsDialogueOpen())
            {
                // UnscaledTime makes the animator ignore Time.timeScale, so the idle clip keeps
                // playing whatever the time scale is during the dialogue.
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                IdleAnimation();
                if (type != 110)
                {
                    // Yaw 0 when doorPos is positive and the type is either below 1000 and none of
                    // 39, 52, 54, 56, 520, 540, 560, or exactly 9000; every other case gets 180.
                    // Example: type 38 with doorPos 13.3 faces 0, type 1000 faces 180, and type
                    // 9000 faces 0 with doorPos 5 but 180 with doorPos -3. Where the visitor
                    // stands plays no part.
                    transform.eulerAngles = new Vector3(0f, (doorPos > 0 && (type < 1000 && type != 39 && type != 52 && type != 54 && type != 56 && type != 520 && type != 540 && type != 560 || type == 9000) ? 0 : 180), 0f);
                }
                else
                {
                    // Type 110 is held at yaw 0 in every state; its direction comes from separate
                    // left and right walk clips instead of rotation.
                    transform.eulerAngles = new Vector3(0f, 0f, 0f);
                }
                return;
            }
            else
            {
                // Once the dialogue closes, the animator goes back to scaled time, so clip speed
                // follows Time.timeScale again.
                anim.updateMode = AnimatorUpdateMode.Normal;
            }
        }
        // MOVING walks toward doorPos and acts on arrival, WAITING idles and runs the fair queue
        // timer, and RETURNING walks toward awayPos, runs the leave action and destroys the
        // object. Any other state value does nothing.
        switch (state)
        {
            case States.MOVING:
                // Only at the fair does the step depend on whether a dialogue is open; everywhere
                // else, including the tutorial, the walk uses scaled deltaTime.
                if (Singleton<GameHandler>.Instance.IsFair())
                {
                    // The fair queue types, 40 to 56 and 510 through 560 in steps of ten, are left
                    // out here: their animator update mode is not touched, and they stand still
                    // during a dialogue instead of walking.
                    if (!(type >= 40 && type <= 56 || type == 510 || type == 520 || type == 530 || type == 540 || type == 550 || type == 560))
                    {
                        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                        {
                            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                        }
                        else
                        {
                            anim.updateMode = AnimatorUpdateMode.Normal;
                        }
                    }
                    // With a fair dialogue open, queue types idle in place while every other type
                    // keeps walking on unscaled time, so its progress does not depend on
                    // Time.timeScale.
                    if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                    {
                        if (type >= 40 && type <= 56 || type == 510 || type == 520 || type == 530 || type == 540 || type == 550 || type == 560)
                        {
                            IdleAnimation();
                        }
                        else
                        {
                            // MoveTowards never overshoots: a step longer than the remaining gap
                            // lands exactly on the target. That is what lets the exact
                            // zero-distance arrival test below succeed. Example: speed 3 with an
                            // unscaled frame time of 0.02 moves 0.06 per frame.
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                        }
                    }
                    else
                    {
                        // Same step on scaled time; with Time.timeScale at 0 the visitor does not
                        // advance.
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    }
                }
                else
                {
                    // Outside the fair, including the tutorial where the early dialogue freeze is
                    // skipped, the walk always uses scaled time.
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                }
                if (type != 110)
                {
                    // Both branches give yaw 180 while the target lies to the right and 0 while it
                    // lies to the left. They differ only once the visitor stands exactly on
                    // doorPos: a positive doorPos then gives 0, a zero or negative one gives 180.
                    // Example with doorPos 13.3: at x 10 the yaw is 180, at x 15 it is 0.
                    if (doorPos > 0)
                    {
                        transform.eulerAngles = new Vector3(0f, (transform.position.x - doorPos < 0 ? 180 : 0), 0f);
                    }
                    else
                    {
                        transform.eulerAngles = new Vector3(0f, (transform.position.x - doorPos > 0 ? 0 : 180), 0f);
                    }
                }
                else
                {
                    // Type 110 never rotates while walking; WalkingAnimation gives it separate
                    // clips for each direction.
                    transform.eulerAngles = new Vector3(0f, 0f, 0f);
                }
                // The walk clip is chosen again every moving frame from the current type and
                // state, so a SetType call mid-walk changes the clip immediately.
                WalkingAnimation();
                // Only x can differ, because the target copies the current y and z, and
                // MoveTowards lands exactly on doorPos, so an exact 0 is reached. The block runs
                // once per arrival, since state leaves MOVING right away.
                if (Vector3.Distance(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z)) <= 0f)
                {
                    // Set before the per-type switch so that cases calling SetMoving, such as type
                    // 38, can put the visitor straight back into MOVING without being overwritten.
                    state = States.WAITING;
                    // Alarmed arrivals skip every dialogue below and take the branch after this
                    // switch instead.
                    if (!alarmed)
                    {
                        // Per-type arrival action. Most cases load one dialogue path; some choose
                        // between paths by Christmas mode, faction, plot choice, quest state, a
                        // random roll or a dialogue already shown. A type with no case does
                        // nothing here and stays WAITING until something else changes its state.
                        switch (type)
                        {
                            case 0:
                                // In Christmas mode type 0 only loads a dialogue; the story object
                                // and the two scheduled events below belong to the other branch.
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueSanta");
                                }
                                else
                                {
                                    // Reveals the story object, which SetReturning hides again
                                    // when this visitor leaves.
                                    story.SetActive(true);
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/EighthDialogue");
                                    // Queues two follow-up DailyEvents, one and three days ahead,
                                    // at the current Timer rounded down. Example: on day 6 with
                                    // Timer 123.7 they are set for day 7 and day 9, both at 123.
                                    // The fourth arguments, 4 and 5, are what tell the two events
                                    // apart.
                                    SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 4, ""));
                                    SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 3, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 5, ""));
                                }
                                break;
                            // Types 1 to 7 and 10 to 19 pair a Christmas-mode path with a chapter
                            // path. Which one loads depends only on IsChristmas at the moment of
                            // arrival.
                            case 1:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueKrampus");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/EleventhDialogue");
                                }
                                break;
                            case 2:
                                // Type 2 loads the same path in both modes, unlike its neighbours.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter3/FourthDialogue");
                                break;
                            case 3:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/OrderDialogueQueen");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter3/FifthDialogue");
                                }
                                break;
                            case 4:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/QueenOrder/OrderFailed");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter3/SeventhDialogue");
                                }
                                break;
                            case 5:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/QueenOrder/OrderComplete");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter3/EighthDialogue");
                                }
                                break;
                            case 6:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/QueenOrder/OrderSanta");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/JeanDialogue");
                                }
                                break;
                            case 7:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/QueenOrder/OrderKrampus");
                                }
                                else
                                {
                                    // Types 7 and 26 are also the ones Start links to the
                                    // DaughterScript when the instance comes back with isSave set.
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BaronDialogue");
                                }
                                break;
                            // In Christmas mode, types 8, 9, 20 and 21 call DialogueNext to
                            // advance the dialogue already in progress instead of loading a new
                            // path.
                            case 8:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.DialogueNext();
                                }
                                else
                                {
                                    // Compares the Fame of two named factions. Only a strictly
                                    // greater value picks the first path, so equal fame falls to
                                    // the second.
                                    if (Singleton<FactionScript>.Instance.GetFaction("England").Fame > Singleton<FactionScript>.Instance.GetFaction("France").Fame)
                                    {
                                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/HeadmanFirstEng");
                                    }
                                    else
                                    {
                                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/HeadmanFirst");
                                    }
                                }
                                break;
                            case 9:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.DialogueNext();
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/DelakurFirst");
                                }
                                break;
                            case 10:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/OrderDialogueSanta");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/MonthomeryFirst");
                                }
                                break;
                            case 11:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/SantaOrder/OrderFailed");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/DelakurFailed");
                                }
                                break;
                            case 12:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/SantaOrder/OrderComplete");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/MonthomeryFailed");
                                }
                                break;
                            case 13:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/SantaOrder/OrderQueen");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/DelakurComplete");
                                }
                                break;
                            case 14:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/SantaOrder/OrderKrampus");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/MonthomeryComplete");
                                }
                                break;
                            case 15:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/OrderDialogueKrampus");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BanditFirst");
                                }
                                break;
                            case 16:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/KrampusOrder/OrderFailed");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BanditComplete");
                                }
                                break;
                            case 17:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/KrampusOrder/OrderComplete");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BanditFailed");
                                }
                                break;
                            case 18:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/KrampusOrder/OrderSanta");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/DelakurVictory");
                                }
                                break;
                            case 19:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/KrampusOrder/OrderQueen");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/MonthomeryVictory");
                                }
                                break;
                            case 20:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.DialogueNext();
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FinleyFirst");
                                }
                                break;
                            case 21:
                                if (Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.DialogueNext();
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FinleyFail");
                                }
                                break;
                            // Type 22 does nothing on arrival in Christmas mode. In that mode it
                            // is also the type an alarmed 16 is turned into, and its departure
                            // calls FinishDemo.
                            case 22:
                                if (!Singleton<GameHandler>.Instance.IsChristmas())
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaFirst");
                                }
                                break;
                            // Types 23 and 24 load their path with no mode check.
                            case 23:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaFail");
                                break;
                            case 24:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaComplete");
                                break;
                            case 25:
                                // The half-way dialogue is checked first: once it has been shown,
                                // the third path loads whatever quest 212's state. Otherwise quest
                                // 212 being complete picks the first path and anything else the
                                // second.
                                if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Chapter1/OliviaHalf"))
                                {
                                    if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(212))
                                    {
                                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FinleyCompleteGood");
                                    }
                                    else
                                    {
                                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FinleyComplete");
                                    }
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FinleyHalf");
                                }
                                break;
                            case 26:
                                // The first path loads when either of two chapter-0 plot choices
                                // has the status named in the test; otherwise the alternate path
                                // loads. Type 28 uses the same test with its own pair of paths.
                                if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == PlotStatus.COMPLETE || SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "EnglishOrder") == PlotStatus.FAILED)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BaronSecond");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BaronSecondEng");
                                }
                                break;
                            case 27:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/JeanDialogueTwo");
                                break;
                            case 28:
                                if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder") == PlotStatus.COMPLETE || SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "EnglishOrder") == PlotStatus.FAILED)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BaronSecondComplete");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BaronSecondCompleteEng");
                                }
                                break;
                            case 29:
                                // Types 29 to 33 each load one fixed path with no mode or plot
                                // check.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/BaronSecondFailed");
                                break;
                            case 30:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsFirst");
                                break;
                            case 31:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsFailed");
                                break;
                            case 32:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsCompleteIdeal");
                                break;
                            case 33:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsComplete");
                                break;
                            case 34:
                                // Loads the path given to the two-argument SetMoving exactly once.
                                // Clearing the flag means a later arrival with the same type loads
                                // nothing unless that overload is called again.
                                if (dialogue)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue(dialoguePath);
                                    dialogue = false;
                                }
                                break;
                            case 38:
                                // In the second fair, arriving at the log rack takes one unit from
                                // it and sends the visitor on to x 13.3 as type 3800, whose own
                                // arrival adds 5 to the FairFurnace. With rack capacity 0 the type
                                // still changes to 3800, but SetMoving is skipped, so the visitor
                                // stays WAITING and nothing is added.
                                if (Singleton<GameHandler>.Instance.IsSecondFair())
                                {
                                    // An object tagged lograck carrying a FurnitureScript must
                                    // exist, since the lookup result is used directly.
                                    FurnitureScript component = GameObject.FindGameObjectWithTag("lograck").GetComponent<FurnitureScript>();
                                    if (component.capacity > 0)
                                    {
                                        component.capacity--;
                                        // Refreshes the rack's sprite so it matches the capacity
                                        // just reduced.
                                        component.SetSprite();
                                        SetMoving(13.3f);
                                    }
                                    // Coming after SetMoving, this switches the code while leaving
                                    // the new MOVING state and doorPos in place, so the next
                                    // arrival runs case 3800. This overload rerolls waitingTimer
                                    // only for 52, 54 and 56, so 3800 keeps its timer.
                                    SetType(3800);
                                }
                                else
                                {
                                    // Outside the second fair, arrival only sets the activated
                                    // flag on the scene's FairFurnace; one must exist.
                                    FindObjectOfType<FairFurnace>().activated = true;
                                }
                                break;
                            // Fair order starters come in pairs: 51, 53 and 55 use one fair
                            // folder, 510, 530 and 550 the other. None of these six is in the
                            // WAITING timer list, so they do not leave on their own.
                            case 51:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/OrderStart");
                                break;
                            case 510:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/OrderStart");
                                break;
                            case 53:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/OrderStart");
                                break;
                            case 530:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/OrderStart");
                                break;
                            case 55:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/OrderStart");
                                break;
                            case 550:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/OrderStart");
                                break;
                            // Types 101 to 120 each load one fixed event path with no conditions.
                            case 101:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/EnglishSecond");
                                break;
                            case 102:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/FrenchSecond");
                                break;
                            case 103:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/EnglishThird");
                                break;
                            case 104:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/FrenchThird");
                                break;
                            case 105:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/StartingDialogue");
                                break;
                            case 106:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/NothingSecond");
                                break;
                            case 107:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/ChurchSecond");
                                break;
                            case 108:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/EndingDialogueFirst");
                                break;
                            case 109:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/EndingDialogueSecond");
                                break;
                            case 110:
                                // Type 110 is also the type held at yaw 0 in every state and
                                // listed in Mirrored.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood1/RefugeeDialogue");
                                break;
                            case 111:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/StartingDialogue");
                                break;
                            case 112:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/NothingSecond");
                                break;
                            case 113:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/FrenchSecond");
                                break;
                            case 114:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/FrenchThird");
                                break;
                            case 115:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/MoneySecond");
                                break;
                            case 116:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/MoneyReturn");
                                break;
                            case 117:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/ChurchSecond");
                                break;
                            case 118:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/ChurchThird");
                                break;
                            case 119:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/MoneyLuck");
                                break;
                            case 120:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Flood2/MoneyUnluck");
                                break;
                            case 121:   //Comets
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Comet1/StartingDialogue");
                                break;
                            case 122:
                                // Types 122 to 124 start the local-fights set. Each of them, when
                                // it leaves, clears the LOCALFIGHTS modifier and finishes event
                                // 12.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/StartingDialogueFrance");
                                break;
                            case 123:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/StartingDialogueEngland");
                                break;
                            case 124:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/StartingDialogueBandits");
                                break;
                            case 125:
                                // Types 125 to 134 load modifier start or result paths on arrival.
                                // Their four-digit relatives, such as 1250 to 1332, have no
                                // arrival case and act only when they leave.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Longrain/StartingDialogue");
                                break;
                            case 126:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Fools/StartingDialogue");
                                break;
                            case 127:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Contest/StartingDialogue");
                                break;
                            case 128:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Celebration/StartingDialogue");
                                break;
                            case 129:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Building/StartingDialogue");
                                break;
                            case 130:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Mercenaries/StartingDialogue");
                                break;
                            case 131:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Harvest/StartingDialogue");
                                break;
                            case 132:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Wildfire/StartingDialogue");
                                break;
                            case 133:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Sowing/StartingDialogue");
                                break;
                            case 134:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Sowing/ResultOrder");
                                break;
                            case 135:
                                // Random.Range(1, 101) returns 1 to 100, so <= 50 is a 50 percent
                                // chance. The same idiom with 30, 70, 80 or 90 gives those
                                // percentages throughout the leave actions.
                                if (UnityEngine.Random.Range(1, 101) <= 50)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/ContestBet/AcceptWin");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/ContestBet/AcceptLose");
                                }
                                break;
                            case 136:
                                if (UnityEngine.Random.Range(1, 101) <= 50)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/ContestBet/AcceptBigWin");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/ContestBet/AcceptBigLose");
                                }
                                break;
                            case 137:
                                // Type 137 loads the start here and, when it leaves, clears
                                // HUNTING and finishes event 23. Types 138 to 140 only load result
                                // paths.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Hunt/StartingDialogue");
                                break;
                            case 138:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Hunt/ResultRabbit");
                                break;
                            case 139:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Hunt/ResultDuck");
                                break;
                            case 140:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Hunt/ResultBoar");
                                break;
                            case 141:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/StartingDialogue");
                                break;
                            case 144:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/FirstChoiceResult");
                                break;
                            case 145:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/SecondChoiceResult");
                                break;
                            case 146:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/SecondStartingDialogue");
                                break;
                            case 147:
                                // Types 147, 151, 152, 154 and 155 load paths from one sidequest
                                // folder. Values between them such as 148, 149, 150 and 153 have
                                // no arrival case; 148 acts only when it leaves.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/StartingDialogue");
                                break;
                            case 151:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/SecondStartingDialogue");
                                break;
                            case 152:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/FourthStartingDialogue");
                                break;
                            case 154:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/FifthGood");
                                break;
                            case 155:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/FifthBad");
                                break;
                            case 156:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/StartingDialogue");
                                break;
                            case 158:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Witch/StartingDialogue");
                                break;
                            case 160:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Witch/SecondStartingDialogue");
                                break;
                            case 162:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/SecondStartingDialogue");
                                break;
                            case 164:
                                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Joan/SecondSecondChoiceFinished"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/SecondSecondChoiceResult");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/SecondFirstChoiceResult");
                                }
                                break;
                            case 165:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/StartingDialogue");
                                break;
                            case 167:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/SecondStartingDialogue");
                                break;
                            case 168:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/MonkWitch/StartingDialogue");
                                break;
                            case 169:
                                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/MonkWitch/FirstChoice"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/MonkWitch/SecondStartingDialogue");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/MonkWitch/SecondStartingDialogueDeclined");
                                }
                                break;
                            case 170:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/MonkWitch/SecondFirstChoiceResult");
                                // Loads the result dialogue and turns back toward x 40 in the same
                                // frame, so this visitor does not wait at the door like the
                                // others.
                                SetReturning(40f);
                                break;
                            case 172:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobbits/StartingDialogue");
                                break;
                            case 173:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/SirPhilipp/StartingDialogue");
                                break;
                            case 175:
                                // Either of quests 140 or 141 having failed picks the first path.
                                if (SerializedSingleton<QuestsHandler>.Instance.QuestFailed(140) || SerializedSingleton<QuestsHandler>.Instance.QuestFailed(141))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/SirPhilipp/SecondStartingDialogueBad");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/SirPhilipp/SecondStartingDialogue");
                                }
                                break;
                            case 177:
                                // Types 177 to 179 load their paths unconditionally.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/EnglandDefeat");
                                break;
                            case 178:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/FranceDefeat");
                                break;
                            case 179:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/BanditsDefeat");
                                break;
                            case 180:
                                // For types 180 to 182, the first path loads only when
                                // FactionScript's current faction matches the faction the case
                                // checks; any other faction gets the second.
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/EnglandWarningVillage");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/EnglandWarning");
                                }
                                break;
                            case 181:
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/FranceWarningVillage");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/FranceWarning");
                                }
                                break;
                            case 182:
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/BanditsWarningVillage");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Defeat/BanditsWarning");
                                }
                                break;
                            case 183:
                                // Type 183 loads a start path here. Types 184 to 186 have no
                                // arrival case and act only when they leave.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/StartingDialogue");
                                break;
                            case 187:
                                // Type 187 has no leave action. Types 188 to 190 act only when
                                // leaving, where SpawnHeadman is called with 191 to 194, the same
                                // values that load result paths here on arrival.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Halloween/StartingDialogue");
                                break;
                            case 191:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Halloween/ResultBaskets");
                                break;
                            case 192:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Halloween/ResultSharpKnives");
                                break;
                            case 193:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Halloween/ResultKnivesGood");
                                break;
                            case 194:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Halloween/ResultKnivesBad");
                                break;
                            case 195:
                                // Type 195 loads a start dialogue on arrival and, as it leaves,
                                // has a 30 percent chance to set WINE and call SpawnHeadman with
                                // 201.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Wine/StartingDialogue");
                                break;
                            case 198:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Wine/ResultOrder");
                                break;
                            case 199:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Wine/IronResult");
                                break;
                            case 200:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Wine/IronResultBad");
                                break;
                            case 201:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Wine/RefuseResult");
                                break;
                            case 202:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Valentine/StartingDialogue");
                                break;
                            case 205:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Blizzard/StartingDialogue");
                                break;
                            case 206:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Blizzard/ChristmasResult");
                                break;
                            case 207:
                                // Type 207 loads a start path. Types 208 to 210 act only on
                                // leaving, calling SpawnHeadman with 211 to 214 or 217, the values
                                // that load the matching result paths here.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Eclipse/StartingDialogue");
                                break;
                            case 211:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Eclipse/ResultOrder");
                                break;
                            case 212:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Eclipse/SantaResult");
                                break;
                            case 213:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Eclipse/SantaResultBad");
                                break;
                            case 214:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Eclipse/QueenResult");
                                break;
                            case 217:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Eclipse/QueenResultBad");
                                break;
                            case 218:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/JeanDialogue");
                                break;
                            case 219:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditBonus");
                                break;
                            case 220:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/DelakurFirst");
                                break;
                            case 221:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/MonthomeryFirst");
                                break;
                            case 222:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/AbelardFirst");
                                break;
                            case 223:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BrunhildFirst");
                                break;
                            case 224:
                                // PositiveChoice on a chapter-0 plot entry picks between two
                                // paths; types 225, 231 and 233 follow the same shape with their
                                // own keys and chapter index.
                                if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "BanditsOrder"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditFirst");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditBadFirst");
                                }
                                break;
                            case 225:
                                if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FairWin"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BaronFirst");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BaronBadFirst");
                                }
                                break;
                            case 226:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/AbelardSecond");
                                break;
                            case 227:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BrunhildSecond");
                                break;
                            case 228:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderFirst");
                                break;
                            case 229:
                                // Type 229 reaches this case only when not alarmed; the alarmed
                                // branch instead sends it out toward x 45.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBag");
                                break;
                            case 230:
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagEnglish");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagFrench");
                                }
                                break;
                            case 231:
                                if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "OliviaOrderEarrings"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/OliviaFirst");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/OliviaBadFirst");
                                }
                                break;
                            case 232:
                                // Two plot choices from chapter index 1 pick the path. IDEAL and
                                // COMPLETE are handled alike on both choices, NONE on the outer
                                // choice behaves like DECLINED, and an inner ACTIVE or any status
                                // without a case loads nothing, leaving the visitor waiting with
                                // no dialogue. Example: outer FAILED with inner DECLINED loads the
                                // same path as outer DECLINED with inner FAILED.
                                switch (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FinleyOrder"))
                                {
                                    case PlotStatus.IDEAL:
                                        switch (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace"))
                                        {
                                            case PlotStatus.ACTIVE:
                                                break;
                                            case PlotStatus.IDEAL:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOlivia");
                                                break;
                                            case PlotStatus.COMPLETE:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOlivia");
                                                break;
                                            case PlotStatus.DECLINED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOliviaDeclined");
                                                break;
                                            case PlotStatus.FAILED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOliviaFailed");
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case PlotStatus.COMPLETE:
                                        switch (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace"))
                                        {
                                            case PlotStatus.ACTIVE:
                                                break;
                                            case PlotStatus.IDEAL:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOlivia");
                                                break;
                                            case PlotStatus.COMPLETE:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOlivia");
                                                break;
                                            case PlotStatus.DECLINED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOliviaDeclined");
                                                break;
                                            case PlotStatus.FAILED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyOliviaFailed");
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case PlotStatus.FAILED:
                                        switch (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace"))
                                        {
                                            case PlotStatus.ACTIVE:
                                                break;
                                            case PlotStatus.IDEAL:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyFailedOlivia");
                                                break;
                                            case PlotStatus.COMPLETE:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyFailedOlivia");
                                                break;
                                            case PlotStatus.DECLINED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondAllFailed");
                                                break;
                                            case PlotStatus.FAILED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondAllFailed");
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case PlotStatus.DECLINED:
                                        switch (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace"))
                                        {
                                            case PlotStatus.ACTIVE:
                                                break;
                                            case PlotStatus.IDEAL:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyDeclinedOlivia");
                                                break;
                                            case PlotStatus.COMPLETE:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyDeclinedOlivia");
                                                break;
                                            case PlotStatus.DECLINED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondAllFailed");
                                                break;
                                            case PlotStatus.FAILED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondAllFailed");
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    case PlotStatus.NONE:
                                        switch (SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace"))
                                        {
                                            case PlotStatus.ACTIVE:
                                                break;
                                            case PlotStatus.IDEAL:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyDeclinedOlivia");
                                                break;
                                            case PlotStatus.COMPLETE:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondFinleyDeclinedOlivia");
                                                break;
                                            case PlotStatus.DECLINED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondAllFailed");
                                                break;
                                            case PlotStatus.FAILED:
                                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/ElderSecondAllFailed");
                                                break;
                                            default:
                                                break;
                                        }
                                        break;
                                    default:
                                        break;
                                }
                                break;
                            case 233:
                                if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "BanditsBag"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagSecond");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagBadSecond");
                                }
                                break;
                            case 234:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/OliviaSecond");
                                break;
                            case 235:
                                // Here FRANCE picks the first path and any other faction the
                                // second; types 236 to 238 use the same test.
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/DelakurSecond");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/MonthomerySecond");
                                }
                                break;
                            case 236:
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/DelakurSecondComplete");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/MonthomerySecondComplete");
                                }
                                break;
                            case 237:
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/DelakurSecondFailure");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/MonthomerySecondFailure");
                                }
                                break;
                            case 238:
                                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE)
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/JeanSecondFranceDialogue");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/JeanSecondEnglandDialogue");
                                }
                                break;
                            case 239:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/AbelardThird");
                                break;
                            case 240:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BrunhildThird");
                                break;
                            case 241:
                                // Checked in order: the first positive choice wins, and if neither
                                // choice is positive the plain path loads.
                                if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "MonksThirdOrder"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BaronSecondChurch");
                                }
                                else if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "WitchesThirdOrder"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BaronSecondWitches");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BaronSecond");
                                }
                                break;
                            case 242:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Swords/StartingDialogue");
                                break;
                            case 243:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Swords/SecondStartingDialogue");
                                break;
                            case 244:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/ThirdStartingDialogue");
                                break;
                            case 245:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/FourthStartingDialogue");
                                break;
                            case 246:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Joan/FifthStartingDialogue");
                                break;
                            case 247:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/ThirdStartingDialogue");
                                break;
                            case 249:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/FourthStartingDialogue");
                                break;
                            case 251:
                                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladFourthSecondChoiceFinished"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/VladFourthSecondChoiceResult");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/VladFourthFirstChoiceResult");
                                }
                                break;
                            case 252:
                                // Priority order by which earlier dialogues have been shown: the
                                // first check wins even if the second dialogue was also shown, and
                                // with neither shown the third path loads.
                                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SecondChoice"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/FifthStartingDialogueContest");
                                }
                                else if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/FourthSecondChoiceFinished"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/FifthStartingDialogueHelped");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/FifthStartingDialogueFailed");
                                }
                                break;
                            case 254:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/SixthStartingDialogue");
                                break;
                            case 255:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/SeventhStartingDialogue");
                                break;
                            case 256:
                                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SeventhThirdChoice"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/SeventhThirdResult");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobin/SeventhSecondResult");
                                }
                                break;
                            case 257:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/StartingDialogue");
                                break;
                            case 259:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/SecondStartingDialogue");
                                break;
                            case 261:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/ThirdStartingDialogue");
                                break;
                            case 263:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/ThirdFirstChoiceResult");
                                break;
                            case 264:
                                // Same priority pattern: the first shown dialogue wins, then the
                                // second, and with neither shown the last path loads.
                                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/ThirdSecondChoice"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/BaronVeryGood");
                                }
                                else if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Chapter2/BaronGoodComplete"))
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/BaronGood");
                                }
                                else
                                {
                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/BaronVeryBad");
                                }
                                break;
                            case 265:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/TrueKing/StartingDialogue");
                                break;
                            case 266:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/TrueKing/SecondStartingDialogue");
                                break;
                            case 267:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/KingArthur/StartingDialogue");
                                break;
                            case 268:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/KingArthur/SecondStartingDialogue");
                                break;
                            case 269:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/KingArthur/ThirdStartingDialogue");
                                break;
                            case 270:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/KingArthur/FourthStartingDialogue");
                                break;
                            case 271:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/KingArthur/FourthResult");
                                break;
                            case 272:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Dwarves/StartingDialogue");
                                break;
                            case 273:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/LouisFirst");
                                break;
                            case 274:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/LouisFirst");
                                break;
                            // Types 1000 and 1001 load one path each; IdleAnimation also gives
                            // them a sword clip while alarmed is true.
                            case 1000:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaron");
                                break;
                            case 1001:
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronAlone");
                                break;
                            case 3800:
                                // Second leg of the type 38 delivery: adds 5 to the FairFurnace,
                                // after which the visitor waits with no further action of its own.
                                FindObjectOfType<FairFurnace>().AddCapacity(5);
                                break;
                            case 9000:
                                // Appends a number from 1 to 10, since the upper bound is
                                // exclusive; a roll of 7 loads the path ending in
                                // StartingDialogue7.
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/GlobalOrders/StartingDialogue" + UnityEngine.Random.Range(1, 11));
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        // Reads the tutorial field; when it is set, the object tagged smith is
                        // switched to its FIGHTING state. That tagged object must carry a
                        // SmithScript.
                        if (Singleton<GameHandler>.Instance.tutorial)
                        {
                            GameObject.FindGameObjectWithTag("smith").GetComponent<SmithScript>().SetState(SmithScript.States.FIGHTING);
                        }
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            // In Christmas mode an alarmed 16 becomes 22. From then on its clips
                            // are the 22 ones, and its later departure calls FinishDemo.
                            if (type == 16)
                            {
                                type = 22;
                            }
                        }
                        else
                        {
                            // Type 229 leaves toward x 45, and the linked DaughterScript is given
                            // 2 less, x 43, as its own exit.
                            if (type == 229)
                            {
                                awayPos = 45f;
                                FindObjectsOfType<DaughterScript>().Where(x => x.fatherTut == this).FirstOrDefault().SetAwayPos(awayPos - 2f);
                                // The default argument 0 keeps the awayPos just assigned.
                                SetReturning();
                            }
                            else if (type == 230)
                            {
                                // SetReturning treats 0 as keep-current, so an exit at x 0 has to
                                // be written to the field before the call. For 230 this also
                                // switches on the carrying clip, which needs RETURNING together
                                // with awayPos <= 0.
                                awayPos = 0f;
                                SetReturning();
                            }
                            else if (type == 233)
                            {
                                // Same direct write so type 233 leaves toward x 0.
                                awayPos = 0f;
                                SetReturning();
                            }
                        }
                    }
                }
                break;
            case States.WAITING:
                // Plays the idle clip every waiting frame; outside Christmas mode any type not
                // listed in IdleAnimation gets the generic headman idle.
                IdleAnimation();
                // Queue types 40 to 50 plus 52, 54, 56, 520, 540 and 560 leave on their own once
                // waitingTimer runs out. Every other type, including 51, 53, 55 and 510, 530, 550,
                // waits until something else changes its state.
                if ((type >= 40 && type <= 50) || (type == 52 || type == 54 || type == 56 || type == 520 || type == 540 || type == 560))
                {
                    if (waitingTimer > 0)
                    {
                        // The countdown pauses only while a menu of type DIALOGUE is open; no
                        // menu, or any other menu type, lets it run.
                        if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE)
                        {
                            if (Singleton<GameHandler>.Instance.IsSecondFair())
                            {
                                // The second fair counts 20 units per second and every other case
                                // 60, so a roll of 450 lasts 22.5 or 7.5 seconds.
                                waitingTimer -= Time.deltaTime * 20f;
                            }
                            else
                            {
                                waitingTimer -= Time.deltaTime * 60f;
                            }
                            // Runs once, because on later frames the waitingTimer > 0 guard above
                            // is already false.
                            if (waitingTimer <= 0)
                            {
                                // Awards fair points; the int Range(1, 3) gives 1 or 2 for the
                                // second argument.
                                SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(1, UnityEngine.Random.Range(1, 3), 50);
                                // Called before the queue query below, so this visitor is already
                                // RETURNING and is left out of the shift.
                                SetReturning();
                                if (Singleton<GameHandler>.Instance.IsSecondFair())
                                {
                                    // In the second fair, every other visitor of types 40 to 50
                                    // not yet leaving moves its target 1.5 closer, never below
                                    // 18.75, and walks there. Example: doorPos 21 becomes 19.5,
                                    // while 19.5 would become 18.0 and is raised to 18.75. Types
                                    // 52, 54, 56 and 520, 540, 560 are not shifted.
                                    foreach (var item in FindObjectsOfType<MidgetScript>().Where(x => (x.GetType() >= 40) && (x.GetType() <= 50) && (x.GetState() != States.RETURNING)))
                                    {
                                        item.doorPos -= 1.5f;
                                        if (item.doorPos < 18.75f)
                                        {
                                            item.doorPos = 18.75f;
                                        }
                                        // Forcing MOVING makes each shifted visitor arrive again;
                                        // types 40 to 50 have no arrival case, so only the state
                                        // changes back to WAITING, and their waitingTimer carries
                                        // on from where it was.
                                        item.state = States.MOVING;
                                    }
                                }
                            }
                        }
                    }
                }

                if (type != 110)
                {
                    // Same formula as the dialogue freeze at the top of Update: it depends only on
                    // doorPos and type, not on where the visitor stands.
                    transform.eulerAngles = new Vector3(0f, (doorPos > 0 && (type < 1000 && type != 39 && type != 52 && type != 54 && type != 56 && type != 520 && type != 540 && type != 560 || type == 9000) ? 0 : 180), 0f);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0f, 0f, 0f);
                }
                break;
            case States.RETURNING:
                // The exit leg mirrors MOVING's timing rules, with awayPos as the target.
                if (Singleton<GameHandler>.Instance.IsFair())
                {
                    if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                    {
                        // As in MOVING: during a fair dialogue, queue types idle in place and
                        // every other type keeps walking on unscaled time.
                        if (!(type >= 40 && type <= 56 || type == 510 || type == 520 || type == 530 || type == 540 || type == 550 || type == 560))
                        {
                            // Always true inside the outer dialogue check, so this path always
                            // leaves the animator on UnscaledTime.
                            if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                            {
                                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                            }
                            else
                            {
                                anim.updateMode = AnimatorUpdateMode.Normal;
                            }
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                        }
                        else
                        {
                            IdleAnimation();
                        }
                    }
                    else
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    }
                }
                else
                {
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                }
                // Mirrored types keep their current yaw on the way out and rely on
                // direction-specific return clips. The rest face 0 while the exit lies to the left
                // and 180 otherwise, including when standing exactly on it.
                if (!Mirrored())
                {
                    transform.eulerAngles = new Vector3(0f, (transform.position.x - awayPos > 0 ? 0 : 180), 0f);
                }
                WalkingAnimation();
                // On reaching awayPos, the leave action matching the type runs and the object is
                // destroyed. The checks are separate ifs on distinct values, so at most one
                // matches a given type.
                if (Vector3.Distance(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z)) <= 0f)
                {
                    // FinishDemo is reached only by type 22 in Christmas mode, such as an alarmed
                    // 16 converted on arrival.
                    if (Singleton<GameHandler>.Instance.IsChristmas() && type == 22)
                    {
                        SerializedSingleton<InterfaceHandler>.Instance.FinishDemo();
                    }
                    if (type == 122 || type == 123 || type == 124)
                    {
                        //Local fights
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LOCALFIGHTS, false);
                        // The local-fights visitors all finish the same event, 12, when they
                        // leave.
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 12);
                    }
                    // 50 percent chance to clear LONGRAIN; the event is finished either way. Type
                    // 1251 clears the modifier unconditionally.
                    if (type == 1250)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 50)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 13);
                    }
                    if (type == 1251)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 13);
                    }
                    if (type == 1260)
                    {
                        // 1260 favours FOOLS 90 to 10, 1261 favours LOCALFIGHTS 70 to 30, and 1262
                        // favours LOCALFIGHTS 90 to 10; all three finish event 14.
                        if (UnityEngine.Random.Range(1, 101) <= 90)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.FOOLS, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LOCALFIGHTS, false);
                        }

                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 14);
                    }
                    if (type == 1261)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 70)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LOCALFIGHTS, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.FOOLS, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 14);
                    }
                    if (type == 1262)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 90)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LOCALFIGHTS, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.FOOLS, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 14);
                    }
                    // Types 1270 and 1271 clear CONTEST and finish event 15; 1272 only finishes
                    // the event.
                    if (type == 1270)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONTEST, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 15);
                    }
                    if (type == 1271)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONTEST, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 15);
                    }
                    if (type == 1272)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 15);
                    }
                    if (type == 1280)
                    {
                        // 1280 favours CELEBRATION 70 to 30, 1281 favours WILDFIRE 70 to 30, and
                        // 1282 favours WILDFIRE 90 to 10; all finish event 16. Types 1320 to 1322
                        // repeat the same split with event 20.
                        if (UnityEngine.Random.Range(1, 101) <= 70)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 16);
                    }
                    if (type == 1281)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 70)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 16);
                    }
                    if (type == 1282)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 90)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 16);
                    }
                    if (type == 1290)
                    {
                        // Besides the modifier, 1290 re-enables building and refreshes interface
                        // permissions from currentModifier, which is read after SetModifier has
                        // already run.
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONSTRUCTION, false);
                        SerializedSingleton<DayNightHandler>.Instance.buildingAllowed = true;
                        SerializedSingleton<InterfaceHandler>.Instance.SetPermissions(SerializedSingleton<DayNightHandler>.Instance.currentModifier);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 17);
                    }
                    if (type == 1291 || type == 1292)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONSTRUCTION, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 17);
                    }
                    // The three mercenary codes share one leave action.
                    if (type == 1300 || type == 1301 || type == 1302)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.MERCENARIES, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 18);
                    }
                    // Type 1310 also clears HARVEST; 1311 and 1312 only finish event 19.
                    if (type == 1310)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HARVEST, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 19);
                    }
                    if (type == 1311 || type == 1312)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 19);
                    }
                    if (type == 1320)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 70)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 20);
                    }
                    if (type == 1321)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 70)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 20);
                    }
                    if (type == 1322)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 90)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 20);
                    }
                    if (type == 1330)
                    {
                        // Schedules a DailyEvent for the next day at the fixed Timer value 300,
                        // unlike the other scheduled events here, which reuse the current Timer
                        // rounded down.
                        SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, 300, 121, ""));
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.SOWING, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 21);
                    }
                    if (type == 1331 || type == 1332)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.SOWING, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 21);
                    }
                    if (type == 137)
                    {
                        //Hunting report
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HUNTING, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 23);
                    }
                    if (type == 146)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 26);
                    }
                    if (type == 148)
                    {
                        // Type 148 also adds a completion page to QuestsHandler as it leaves,
                        // besides clearing CONTEST and finishing event 27.
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONTEST, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 27);
                        SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("HobinContestTitle");
                    }
                    if (type == 156)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 31);
                    }
                    if (type == 159)
                    {
                        // Type 159 only clears LONGRAIN; no event is finished.
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                    }
                    if (type == 163)
                    {
                        // Schedules its follow-up two days ahead at the current Timer rounded
                        // down.
                        SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 2, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 138, ""));
                    }
                    if (type == 171)
                    {
                        // Type 171 loads its dialogue as it leaves rather than on arrival.
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/MonkWitch/SecondSecondChoiceResult");
                    }
                    if (type == 184)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CHRISTMAS, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 41);
                    }
                    if (type == 185)
                    {
                        // Rolls 1 to 50 pick the first path (50 percent), 51 to 75 the second
                        // (25), and 76 to 100 the third (25). Type 186 uses the same split; both
                        // finish event 41.
                        int check2 = UnityEngine.Random.Range(1, 101);
                        if (check2 <= 50)
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/ResultIceBlizzard");
                        }
                        else if (check2 <= 75)
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/ResultIceChristmas");
                        }
                        else
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/ResultIceNothing");
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 41);
                    }
                    if (type == 186)
                    {
                        int check3 = UnityEngine.Random.Range(1, 101);
                        if (check3 <= 50)
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/ResultCoalEclipse");
                        }
                        else if (check3 <= 75)
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/ResultCoalChristmas");
                        }
                        else
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Christmas/ResultCoalNothing");
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 41);
                    }
                    if (type == 188)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HALLOWEEN, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 42);

                        // The first SpawnHeadman argument is a value that also has a case in the
                        // arrival switch; 31f and 16f are passed unchanged in every call in this
                        // class.
                        if (UnityEngine.Random.Range(1, 101) <= 50)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(191, 31f, 16f);
                        }
                    }
                    if (type == 189)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HALLOWEEN, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 42);

                        if (UnityEngine.Random.Range(1, 101) <= 50)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(192, 31f, 16f);
                        }
                    }
                    if (type == 190)
                    {
                        // Always calls SpawnHeadman with one of two values, 50 to 50, but
                        // HALLOWEEN is cleared only together with the first.
                        if (UnityEngine.Random.Range(1, 101) <= 50)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HALLOWEEN, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(193, 31f, 16f);
                        }
                        else
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(194, 31f, 16f);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 42);
                    }
                    if (type == 195)
                    {
                        // 30 percent chance of clearing WINE and spawning; the event finishes
                        // regardless.
                        if (UnityEngine.Random.Range(1, 101) <= 30)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WINE, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(201, 31f, 16f);

                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 43);
                    }
                    if (type == 196)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WINE, false);
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(198, 31f, 16f);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 43);
                    }
                    if (type == 197)
                    {
                        // 70 percent chance of clearing WINE together with one spawn; the other 30
                        // percent spawns a different value without touching the modifier.
                        if (UnityEngine.Random.Range(1, 101) <= 70)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WINE, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(199, 31f, 16f);
                        }
                        else
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(200, 31f, 16f);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 43);
                    }
                    if (type == 203)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 30)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.VALENTINE, false);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 44);
                    }
                    if (type == 204)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.VALENTINE, false);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 44);
                    }
                    if (type == 208)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.ECLIPSE, false);
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(211, 31f, 16f);
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 46);
                    }
                    if (type == 209)
                    {
                        // 80 to 20 split, each outcome setting a different modifier and spawning a
                        // different follow-up; type 210 has the same shape.
                        if (UnityEngine.Random.Range(1, 101) <= 80)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CHRISTMAS, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(212, 31f, 16f);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.ECLIPSE, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(213, 31f, 16f);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 46);
                    }
                    if (type == 210)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 80)
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.BLIZZARD, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(214, 31f, 16f);
                        }
                        else
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.ECLIPSE, false);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(217, 31f, 16f);
                        }
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 46);
                    }
                    if (type == 238)
                    {
                        // Type 238 starts an event as it leaves rather than finishing one.
                        SerializedSingleton<EventHandler>.Instance.StartEvent(87, true);
                    }
                    if (type == 247)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 72);
                    }
                    if (type == 248)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 72);
                    }
                    if (type == 249)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 73);
                    }
                    if (type == 250)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 73);
                    }
                    if (type == 252)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 74);
                    }
                    if (type == 253)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 74);
                        // Finishes one event and schedules another for the next day at the current
                        // Timer rounded down.
                        SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 149, ""));
                    }
                    if (type == 255)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(false, 76);
                        // The follow-up event is scheduled only if that choice dialogue was shown.
                        if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SeventhThirdChoice"))
                        {
                            SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + 1, Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer), 150, ""));
                        }
                    }
                    if (type == 257)
                    {
                        // From type 257 on, the first FinishEvent argument is true, where every
                        // earlier leave action passes false.
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 77);
                    }
                    if (type == 258)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 77);
                    }
                    if (type == 259)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 78);
                    }
                    if (type == 260)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 78);
                    }
                    if (type == 261)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 79);
                    }
                    if (type == 262)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 79);
                    }
                    if (type == 265)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 80);
                    }
                    if (type == 266)
                    {
                        SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 81);
                    }

                    // Every visitor that finishes its exit leg is destroyed here, whatever its
                    // type; types with no leave action simply disappear.
                    Destroy(gameObject);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Types that the RETURNING leg must not rotate: 0 outside Christmas mode, 110 to 116, 119, 120
    /// and 172. Each of them has state-dependent clips in WalkingAnimation that show the direction
    /// instead.
    /// </summary>
    bool Mirrored()
    {
        return (type == 0 && !Singleton<GameHandler>.Instance.IsChristmas()) || (type == 110) || (type == 111) || (type == 112) || (type == 113) || (type == 114) || (type == 115) || (type == 116) || (type == 119) || (type == 120) || (type == 172);
    }

    /// <summary>
    /// Starts the exit leg. A nonzero argument replaces awayPos, while 0, the default, keeps the
    /// current value, so this method can never set the exit to x 0. It also hides the story object
    /// if one is assigned, and calling it while already returning just retargets the walk.
    /// </summary>
    public void SetReturning(float _awayPos = 0f)
    {
        if (_awayPos != 0)
        {
            awayPos = _awayPos;
        }
        state = States.RETURNING;
        if (story != null)
        {
            story.SetActive(false);
        }
    }

    /// <summary>
    /// Chooses the walk clip by type, checking Christmas mode first. In that mode only types 0 to
    /// 22 have clips, and any other type returns without calling Play, so it keeps whatever clip
    /// was playing. Outside that mode, unlisted types fall to the generic headman walk.
    /// </summary>
    void WalkingAnimation()
    {
        if (Singleton<GameHandler>.Instance.IsChristmas())
        {

            switch (type)
            {
                default:

                    return;
                case 0:
                    // Type 0 has a separate clip for the way back in both modes.
                    anim.Play(state == States.RETURNING ? "SantaBack" : "SantaQueenWalk");
                    return;
                case 1:
                    anim.Play("KrampusWalk");
                    return;
                case 2:
                    anim.Play("SantaWalk");
                    return;
                case 3:
                    anim.Play("QueenWalk");
                    return;
                case 4:
                    anim.Play("QueenWalk");
                    return;
                case 5:
                    anim.Play("QueenWalk");
                    return;
                case 6:
                    anim.Play("QueenWalk");
                    return;
                case 7:
                    anim.Play("QueenWalk");
                    return;
                case 8:
                    anim.Play("SantaWalk");
                    return;
                case 9:
                    anim.Play("KrampusWalk");
                    return;
                case 10:
                    anim.Play("SantaWalk");
                    return;
                case 11:
                    anim.Play("SantaWalk");
                    return;
                case 12:
                    anim.Play("SantaWalk");
                    return;
                case 13:
                    anim.Play("QueenWalk");
                    return;
                case 14:
                    anim.Play("KrampusWalk");
                    return;
                case 15:
                    anim.Play("KrampusBigWalk");
                    return;
                case 16:
                    anim.Play("KrampusBigWalk");
                    return;
                case 17:
                    anim.Play("KrampusBigWalk");
                    return;
                case 18:
                    anim.Play("KrampusBigWalk");
                    return;
                case 19:
                    anim.Play("KrampusBigWalk");
                    return;
                case 20:
                    anim.Play("SantaWalk");
                    return;
                case 21:
                    anim.Play("QueenWalk");
                    return;
                case 22:
                    anim.Play("KrampusBagWalk");
                    return;
            }
        }
        // Many types share a clip. A few pick theirs at call time from the faction, a plot choice,
        // quest state, an already-shown dialogue, the stored fair worker or the visitor's own
        // state.
        switch (type)
        {
            case 0:
                anim.Play(state == States.RETURNING ? "MidgetWalkRight" : "MidgetWalk");
                return;
            case 3:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 5:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 6:
                anim.Play("JeanWalk");
                return;
            case 7:
                anim.Play("BaronWalk");
                return;
            case 9:
                anim.Play("DelakurWalk");
                return;
            case 10:
                anim.Play("MonthomeryWalk");
                return;
            case 11:
                anim.Play("FrenchSoldierWalk");
                return;
            case 12:
                anim.Play("EnglishSoldierWalk");
                return;
            case 13:
                anim.Play("FrenchSoldierWalk");
                return;
            case 14:
                anim.Play("EnglishSoldierWalk");
                return;
            case 15:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 16:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 17:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 18:
                anim.Play("FrenchSoldierWalk");
                return;
            case 19:
                anim.Play("EnglishSoldierWalk");
                return;
            case 20:
                anim.Play("MerchantWalk");
                return;
            case 21:
                anim.Play("MerchantWalk");
                return;
            case 22:
                anim.Play("OliviaWalk");
                return;
            case 23:
                anim.Play("OliviaWalk");
                return;
            case 24:
                anim.Play("OliviaWalk");
                return;
            case 25:
                anim.Play("MerchantWalk");
                return;
            case 26:
                anim.Play("BaronWalk");
                return;
            case 27:
                anim.Play("JeanWalk");
                return;
            case 28:
                anim.Play("BaronWalk");
                return;
            case 29:
                anim.Play("BaronWalk");
                return;
            case 30:
                anim.Play("OliviaWalk");
                return;
            case 31:
                anim.Play("OliviaWalk");
                return;
            case 32:
                anim.Play("OliviaWalk");
                return;
            case 33:
                anim.Play("OliviaWalk");
                return;
            case 34:
                anim.Play("JeanWalk");
                return;
            case 35:
                // The key is the run id from PlayerPrefs followed by _FairWorker, so run 3 reads
                // 3_FairWorker and a missing run id reads 0_FairWorker. A missing key returns an
                // empty string, which lands in the default case. Types 35 to 38 and 3800 all
                // select on this value.
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Smith05Walk");
                        return;
                    case "Monty":
                        anim.Play("Smith05Walk");
                        return;
                    case "Stone":
                        anim.Play("Smith3Walk");
                        return;
                    default:
                        anim.Play("Smith05Walk");
                        return;
                }
            case 36:
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Smith4Walk");
                        return;
                    case "Monty":
                        anim.Play("Smith3Walk");
                        return;
                    case "Stone":
                        anim.Play("Smith4Walk");
                        return;
                    default:
                        anim.Play("Smith4Walk");
                        return;
                }
            case 37:
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Smith05Walk");
                        return;
                    case "Monty":
                        anim.Play("Smith3Walk");
                        return;
                    case "Stone":
                        anim.Play("Smith3Walk");
                        return;
                    default:
                        anim.Play("Smith05Walk");
                        return;
                }
            case 38:
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Smith4Walk");
                        return;
                    case "Monty":
                        anim.Play("Smith05Walk");
                        return;
                    case "Stone":
                        anim.Play("Smith4Walk");
                        return;
                    default:
                        anim.Play("Smith4Walk");
                        return;
                }
            case 3800:
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Logs4Walk");
                        return;
                    case "Monty":
                        anim.Play("Logs5Walk");
                        return;
                    case "Stone":
                        anim.Play("Logs4Walk");
                        return;
                    default:
                        anim.Play("Logs4Walk");
                        return;
                }
            case 39:
                anim.Play("JeanWalk");
                return;
            case 40:
                // Queue types 40 to 50 pick their clip by fair first. In the second fair the test
                // is CHURCH faction versus any other; otherwise it is ENGLAND versus any other.
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk1" : "WitchWalk1");
                    return;
                }
                else
                { 
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierWalk3" : "SoldierWalk2");
                    return;
                }
            case 41:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk2" : "WitchWalk2");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierWalk8" : "SoldierWalk4");
                    return;
                }
            case 42:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk3" : "WitchWalk3");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierWalk11" : "SoldierWalk9");
                    return;
                }
            case 43:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk4" : "WitchWalk4");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierWalk13" : "SoldierWalk12");
                    return;
                }
            case 44:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk5" : "WitchWalk1");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightWalk3" : "KnightWalk2");
                    return;
                }
            case 45:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk6" : "WitchWalk2");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightWalk10" : "KnightWalk4");
                    return;
                }
            case 46:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk1" : "WitchWalk3");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightWalk13" : "KnightWalk8");
                    return;
                }
            case 47:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk2" : "WitchWalk4");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightWalk13" : "KnightWalk11");
                    return;
                }
            case 48:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk3" : "WitchWalk1");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantWalk3" : "MerchantWalk2");
                    return;
                }
            case 49:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk4" : "WitchWalk2");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantWalk5" : "MerchantWalk4");
                    return;
                }
            case 50:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkWalk5" : "WitchWalk3");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantWalk9" : "MerchantWalk6");
                    return;
                }
            case 51:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "PeasantWalk3" : "PeasantWalk2");
                return;
            case 510:
                // The x10 variants pick by a chapter-0 plot choice rather than by the current
                // faction, using the same clip pair as their base type.
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "PeasantWalk3" : "PeasantWalk2");
                return;
            case 52:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "PeasantWalk3" : "PeasantWalk2");
                return;
            case 520:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "PeasantWalk3" : "PeasantWalk2");
                return;
            case 53:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantWalk1" : "MerchantWalk4");
                return;
            case 530:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "MerchantWalk1" : "MerchantWalk4");
                return;
            case 54:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantWalk1" : "MerchantWalk4");
                return;
            case 540:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "MerchantWalk1" : "MerchantWalk4");
                return;
            case 55:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "HunterWalk7" : "HunterWalk2");
                return;
            case 550:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "HunterWalk7" : "HunterWalk2");
                return;
            case 56:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "HunterWalk7" : "HunterWalk2");
                return;
            case 560:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "HunterWalk7" : "HunterWalk2");
                return;
            case 57:
                anim.Play("MerchantWalk");
                return;
            case 58:
                anim.Play("OliviaWalk");
                return;
            case 101:
                anim.Play("EnglishSoldierWalk");
                return;
            case 102:
                anim.Play("FrenchSoldierWalk");
                return;
            case 103:
                anim.Play("EnglishSoldierWalk");
                return;
            case 104:
                anim.Play("FrenchSoldierWalk");
                return;
            case 110:
                // Type 110 has one clip per direction, chosen by whether it is on the exit leg.
                anim.Play(state == States.RETURNING ? "RefugeeFamilyWalkLeft" : "RefugeeFamilyWalkRight");
                return;
            case 111:
                anim.Play(state == States.RETURNING ? "MidgetsWalkRight" : "MidgetsWalkLeft");
                return;
            case 112:
                anim.Play(state == States.RETURNING ? "MidgetsWalkRight" : "MidgetsWalkLeft");
                return;
            case 113:
                anim.Play(state == States.RETURNING ? "MidgetsWalkRight" : "MidgetsWalkLeft");
                return;
            case 114:
                anim.Play(state == States.RETURNING ? "MidgetsWalkRight" : "MidgetsWalkLeft");
                return;
            case 115:
                anim.Play(state == States.RETURNING ? "MidgetsWalkRight" : "MidgetsWalkLeft");
                return;
            case 116:
                anim.Play(state == States.RETURNING ? "MidgetsWalkRight" : "MidgetsWalkLeft");
                return;
            case 117:
                anim.Play("MonkQuestWalk");
                return;
            case 118:
                anim.Play("MonkQuestWalk");
                return;
            case 119:
                anim.Play(state == States.RETURNING ? "TrinityWalkRight" : "TrinityWalkLeft");
                return;
            case 120:
                anim.Play(state == States.RETURNING ? "TrinityWalkRight" : "TrinityWalkLeft");
                return;
            case 122:
                anim.Play("FrenchSoldierWalk");
                return;
            case 123:
                anim.Play("EnglishSoldierWalk");
                return;
            case 124:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 126:
                anim.Play("FrenchSoldierWalk");
                return;
            case 127:
                anim.Play("EnglishSoldierWalk");
                return;
            case 129:
                anim.Play("ConstructionWalk");
                return;
            case 130:
                anim.Play("MercenaryWalk3");
                return;
            case 131:
                anim.Play("HarvestWalk");
                return;
            case 133:
                anim.Play("HarvestWalk");
                return;
            case 134:
                anim.Play("HarvestWalk");
                return;
            case 135:
                anim.Play("EnglishSoldierWalk");
                return;
            case 136:
                anim.Play("EnglishSoldierWalk");
                return;
            case 137:
                anim.Play("HuntWalk");
                return;
            case 138:
                anim.Play("HuntCarry");
                return;
            case 139:
                anim.Play("HuntCarry");
                return;
            case 140:
                anim.Play("HuntCarry");
                return;
            case 141:
                anim.Play("VladHoodedWalk");
                return;
            case 142:
                anim.Play("VladCarry");
                return;
            case 143:
                anim.Play("VladWalk");
                return;
            case 144:
                anim.Play("VladWalk");
                return;
            case 145:
                anim.Play("VladGoodWalk");
                return;
            case 146:
                anim.Play("VladGoodWalk");
                return;
            case 147:
                anim.Play("HobinWalk");
                return;
            case 148:
                anim.Play("HobinWalk");
                return;
            case 149:
                anim.Play("HobinCarry");
                return;
            case 150:
                anim.Play("HobinWalk");
                return;
            case 151:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 152:
                anim.Play("HobinWalk");
                return;
            case 153:
                anim.Play("HobinCarry");
                return;
            case 154:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 155:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 156:
                anim.Play("JoanWalk");
                return;
            case 157:
                anim.Play("JoanCarry");
                return;
            case 158:
                anim.Play("WitchWalk1");
                return;
            case 159:
                anim.Play("WitchCarry1");
                return;
            case 160:
                anim.Play("WitchWalk1");
                return;
            case 161:
                anim.Play("WitchCarry1");
                return;
            case 162:
                anim.Play("JoanWalkArmor");
                return;
            case 163:
                // The clip depends on whether an earlier choice dialogue has been shown; type 164
                // uses the same test.
                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Joan/SecondSecondChoiceFinished"))
                {
                    anim.Play("JoanCarryGlasses");
                    return;
                }
                else
                {
                    anim.Play("JoanCarryArmor");
                    return;
                }
            case 164:
                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Joan/SecondSecondChoiceFinished"))
                {
                    anim.Play("JoanWalkGlasses");
                    return;
                }
                else
                {
                    anim.Play("JoanWalkArmor");
                    return;
                }
            case 165:
                anim.Play("MonkWalk2");
                return;
            case 166:
                anim.Play("MonkCarry2");
                return;
            case 167:
                anim.Play("MonkWalk2");
                return;
            case 168:
                anim.Play("WitchWalk1");
                return;
            case 169:
                anim.Play("MonkWalk2");
                return;
            case 170:
                anim.Play("MonkWalk2");
                return;
            case 171:
                anim.Play("MonkWalk2");
                return;
            case 172:
                anim.Play(state == States.RETURNING ? "HobbitsBack" : "HobbitsWalk");
                return;
            case 173:
                anim.Play("PhilippWalk");
                return;
            case 174:
                anim.Play("PhilippCarry");
                return;
            case 175:
                anim.Play("PhilippWalk");
                return;
            case 176:
                anim.Play("PhilippCarry");
                return;
            case 177:
                anim.Play("EnglishSoldierWalk");
                return;
            case 178:
                anim.Play("FrenchSoldierWalk");
                return;
            case 179:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 180:
                anim.Play("EnglishSoldierWalk");
                return;
            case 181:
                anim.Play("FrenchSoldierWalk");
                return;
            case 182:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 183:
                anim.Play("SantaWalk");
                return;
            case 184:
                anim.Play("SantaWalk");
                return;
            case 185:
                anim.Play("SantaWalk");
                return;
            case 186:
                anim.Play("SantaWalk");
                return;
            case 195:
                anim.Play("VintnerWalk");
                return;
            case 196:
                anim.Play("VintnerCarry");
                return;
            case 197:
                anim.Play("VintnerCarry");
                return;
            case 198:
                anim.Play("VintnerWalk");
                return;
            case 199:
                anim.Play("VintnerWalk");
                return;
            case 200:
                anim.Play("VintnerWalk");
                return;
            case 201:
                anim.Play("VintnerWalk");
                return;
            case 205:
                anim.Play("QueenWalk");
                return;
            case 206:
                anim.Play("SantaWalk");
                return;
            case 207:
                anim.Play("KrampusWalk");
                return;
            case 208:
                anim.Play("KrampusWalk");
                return;
            case 209:
                anim.Play("KrampusWalk");
                return;
            case 210:
                anim.Play("KrampusWalk");
                return;
            case 211:
                anim.Play("KrampusBigWalk");
                return;
            case 212:
                anim.Play("SantaWalk");
                return;
            case 213:
                anim.Play("KrampusBigWalk");
                return;
            case 214:
                anim.Play("QueenWalk");
                return;
            case 215:
                anim.Play("KrampusBigWalk");
                return;
            case 217:
                anim.Play("KrampusBigWalk");
                return;
            case 218:
                anim.Play("JeanWalk");
                return;
            case 219:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 220:
                anim.Play("DelakurWalk");
                return;
            case 221:
                anim.Play("MonthomeryWalk");
                return;
            case 222:
                // A carrying clip once the given quest is complete; 223, 226, 227, 239 and 240
                // follow the same pattern with their own quest ids.
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(241))
                {
                    anim.Play("AbelardCarry");
                }
                else
                {
                    anim.Play("AbelardWalk");
                }
                return;
            case 223:
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(242))
                {
                    anim.Play("BrunhildCarry");
                }
                else
                {
                    anim.Play("BrunhildWalk");
                }
                return;
            case 224:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 225:
                anim.Play("BaronWalk");
                return;
            case 226:
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(251))
                {
                    anim.Play("AbelardCarry");
                }
                else
                {
                    anim.Play("AbelardWalk");
                }
                return;
            case 227:
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(252))
                {
                    anim.Play("BrunhildCarry");
                }
                else
                {
                    anim.Play("BrunhildWalk");
                }
                return;
            case 229:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 230:
                // The carrying clip needs both RETURNING and awayPos <= 0. The alarmed branch
                // arranges that for 230 by writing awayPos 0; 236 uses the same test.
                if (state == States.RETURNING && awayPos <= 0f)
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "EnglishSoldierCarrying" : "FrenchSoldierCarrying");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "EnglishSoldierWalk" : "FrenchSoldierWalk");
                    return;
                }
            case 231:
                anim.Play("OliviaWalk");
                return;
            case 233:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 234:
                anim.Play("OliviaWalk");
                return;
            case 235:
                // Here FRANCE picks the first clip and any other faction the second.
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE ? "DelakurWalk" : "MonthomeryWalk");
                return;
            case 236:
                if (state == States.RETURNING && awayPos <= 0f)
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "EnglishSoldierCarrying" : "FrenchSoldierCarrying");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "EnglishSoldierWalk" : "FrenchSoldierWalk");
                    return;
                }
            case 237:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE ? "FrenchSoldierWalk" : "EnglishSoldierWalk");
                return;
            case 238:
                anim.Play("JeanWalk");
                return;
            case 239:
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(265))
                {
                    anim.Play("AbelardCarry");
                }
                else
                {
                    anim.Play("AbelardWalk");
                }
                return;
            case 240:
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(266))
                {
                    anim.Play("BrunhildCarry");
                }
                else
                {
                    anim.Play("BrunhildWalk");
                }
                return;
            case 241:
                anim.Play("BaronWalk");
                return;
            case 242:
                anim.Play("BaronSoldierWalk");
                return;
            case 243:
                anim.Play("BaronSoldierWalk");
                return;
            case 244:
                anim.Play("JoanWalkArmor");
                return;
            case 245:
                anim.Play("JoanWalk");
                return;
            case 246:
                anim.Play("JoanWalkArmor");
                return;
            case 247:
                anim.Play("VladGoodWalk");
                return;
            case 248:
                anim.Play("VladGoodWalk");
                return;
            case 249:
                anim.Play("VladGoodWalk");
                return;
            case 250:
                anim.Play("VladGoodWalk");
                return;
            case 251:
                anim.Play("VladGoodWalk");
                return;
            case 252:
                anim.Play("HobinWalk");
                return;
            case 253:
                anim.Play("HobinCarry");
                return;
            case 254:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 255:
                anim.Play("HobinWalk");
                return;
            case 256:
                anim.Play("AmbassadorWalkBandit");
                return;
            case 257:
                anim.Play("RagnarWalk");
                return;
            case 258:
                anim.Play("RagnarCarry");
                return;
            case 259:
                anim.Play("RagnarWalk");
                return;
            case 260:
                anim.Play("RagnarCarry");
                return;
            case 261:
                anim.Play("RagnarWalk");
                return;
            case 262:
                anim.Play("RagnarCarry");
                return;
            case 263:
                // The walk clip once the named result dialogue has been shown, the carrying clip
                // before.
                anim.Play(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/ThirdFirstChoiceResult") ? "RagnarWalk" : "RagnarCarry");
                return;
            case 264:
                anim.Play("BaronWalk");
                return;
            case 265:
                anim.Play("TrueKingArthurWalk");
                return;
            case 266:
                anim.Play("TrueKingArthurWalk");
                return;
            case 267:
                anim.Play("BumArthurWalk");
                return;
            case 268:
                anim.Play("KingArthurWalk");
                return;
            case 269:
                anim.Play("EnglishSoldierWalk");
                return;
            case 270:
                anim.Play("SmithArthurWalk");
                return;
            case 272:
                anim.Play("DwarvesWalk");
                return;
            case 273:
                // Types 273 and 274 switch to a carrying clip once their completion dialogue has
                // been shown.
                anim.Play(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Chapter1/LouisComplete") ? "LouisCarry" : "LouisWalk");
                return;
            case 274:
                anim.Play(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Chapter2/LouisComplete") ? "LouisCarry" : "LouisWalk");
                return;

            case 1260:
                anim.Play("FrenchSoldierWalk");
                return;
            case 1261:
                anim.Play("FrenchSoldierWalk");
                return;
            case 1262:
                anim.Play("FrenchSoldierWalk");
                return;
            case 1270:
                anim.Play("EnglishSoldierWalk");
                return;
            case 1271:
                anim.Play("EnglishSoldierWalk");
                return;
            case 1272:
                anim.Play("EnglishSoldierWalk");
                return;
            case 1290:
                anim.Play("ConstructionCarry");
                return;
            case 1291:
                anim.Play("ConstructionWalk");
                return;
            case 1292:
                anim.Play("ConstructionWalk");
                return;
            case 1300:
                anim.Play("MercenaryWalk3");
                return;
            case 1301:
                anim.Play("MercenaryWalk3");
                return;
            case 1302:
                anim.Play("MercenaryWalk3");
                return;
            case 1310:
                anim.Play("HarvestCarry");
                return;
            case 1311:
                anim.Play("HarvestWalk");
                return;
            case 1312:
                anim.Play("HarvestWalk");
                return;
            case 1330:
                anim.Play("HarvestCarry");
                return;
            case 1331:
                anim.Play("HarvestWalk");
                return;
            case 1332:
                anim.Play("HarvestWalk");
                return;
            case 1000:
                anim.Play("BaronWalk");
                return;
            case 1001:
                anim.Play("BaronWalk");
                return;
            case 9000:
                anim.Play("Merchant3Walk");
                return;
            case 10000:
                anim.Play("EnglishSoldierWalk");
                return;
            default:
                // Fallback for every type without its own case outside Christmas mode.
                anim.Play("HeadmanWalk");
                return;
        }
    }

    /// <summary>
    /// Idle counterpart of WalkingAnimation, used while WAITING and whenever a dialogue holds the
    /// visitor still. Same Christmas-first structure: in that mode types outside 0 to 22 return
    /// without playing anything, otherwise unlisted types get the generic headman idle.
    /// </summary>
    void IdleAnimation()
    {
        if (Singleton<GameHandler>.Instance.IsChristmas())
        {
            switch (type)
            {
                default:
                    return;
                case 0:
                    anim.Play("SantaQueenIdle");
                    return;
                case 1:
                    anim.Play("KrampusIdle");
                    return;
                case 2:
                    anim.Play("SantaIdle");
                    return;
                case 3:
                    anim.Play("QueenIdle");
                    return;
                case 4:
                    anim.Play("QueenIdle");
                    return;
                case 5:
                    anim.Play("QueenIdle");
                    return;
                case 6:
                    anim.Play("QueenIdle");
                    return;
                case 7:
                    anim.Play("QueenIdle");
                    return;
                case 8:
                    anim.Play("SantaIdle");
                    return;
                case 9:
                    anim.Play("KrampusIdle");
                    return;
                case 10:
                    anim.Play("SantaIdle");
                    return;
                case 11:
                    anim.Play("SantaIdle");
                    return;
                case 12:
                    anim.Play("SantaIdle");
                    return;
                case 13:
                    anim.Play("QueenIdle");
                    return;
                case 14:
                    anim.Play("KrampusIdle");
                    return;
                case 15:
                    anim.Play("KrampusBigIdle");
                    return;
                case 16:
                    anim.Play("KrampusBigIdle");
                    return;
                case 17:
                    anim.Play("KrampusBigIdle");
                    return;
                case 18:
                    anim.Play("KrampusBigIdle");
                    return;
                case 19:
                    anim.Play("KrampusBigIdle");
                    return;
                case 20:
                    anim.Play("SantaIdle");
                    return;
                case 21:
                    anim.Play("QueenIdle");
                    return;
                case 22:
                    anim.Play("KrampusBag");
                    return;
            }
        }
        switch (type)
        {
            case 0:
                anim.Play("MidgetIdle");
                return;
            case 3:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 5:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 6:
                anim.Play("JeanIdle");
                return;
            case 7:
                anim.Play("BaronIdle");
                return;
            case 9:
                anim.Play("DelakurIdle");
                return;
            case 10:
                anim.Play("MonthomeryIdle");
                return;
            case 11:
                anim.Play("FrenchSoldierIdle");
                return;
            case 12:
                anim.Play("EnglishSoldierIdle");
                return;
            case 13:
                anim.Play("FrenchSoldierIdle");
                return;
            case 14:
                anim.Play("EnglishSoldierIdle");
                return;
            case 15:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 16:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 17:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 18:
                anim.Play("FrenchSoldierIdle");
                return;
            case 19:
                anim.Play("EnglishSoldierIdle");
                return;
            case 20:
                anim.Play("MerchantIdle");
                return;
            case 21:
                anim.Play("MerchantIdle");
                return;
            case 22:
                anim.Play("OliviaIdle");
                return;
            case 23:
                anim.Play("OliviaIdle");
                return;
            case 24:
                anim.Play("OliviaIdle");
                return;
            case 25:
                anim.Play("MerchantIdle");
                return;
            case 26:
                anim.Play("BaronIdle");
                return;
            case 27:
                anim.Play("JeanIdle");
                return;
            case 28:
                anim.Play("BaronIdle");
                return;
            case 29:
                anim.Play("BaronIdle");
                return;
            case 30:
                anim.Play("OliviaIdle");
                return;
            case 31:
                anim.Play("OliviaIdle");
                return;
            case 32:
                anim.Play("OliviaIdle");
                return;
            case 33:
                anim.Play("OliviaIdle");
                return;
            case 34:
                anim.Play("JeanIdle");
                return;
            case 35:
                // Same PlayerPrefs key as in WalkingAnimation; an empty or unknown value uses the
                // default case.
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Smith05Idle");
                        return;
                    case "Monty":
                        anim.Play("Smith3Idle");
                        return;
                    case "Stone":
                        anim.Play("Smith3Idle");
                        return;
                    default:
                        anim.Play("Smith05Idle");
                        return;
                }
            case 36:
                switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                {
                    case "Therys":
                        anim.Play("Smith4Idle");
                        return;
                    case "Monty":
                        anim.Play("Smith05Idle");
                        return;
                    case "Stone":
                        anim.Play("Smith4Idle");
                        return;
                    default:
                        anim.Play("Smith4Idle");
                        return;
                }
            case 37:
                // Types 37, 38 and 3800 first choose a clip family by fair, then read the stored
                // worker value.
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                    {
                        case "Therys":
                            anim.Play("StoneFairWood");
                            return;
                        case "Monty":
                            anim.Play("TherysFairWood");
                            return;
                        case "Stone":
                            anim.Play("TherysFairWood");
                            return;
                        default:
                            anim.Play("StoneFairWood");
                            return;
                    }
                }
                else
                {
                    switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                    {
                        case "Therys":
                            anim.Play("StoneFairWorking");
                            return;
                        case "Monty":
                            anim.Play("TherysFairWorking");
                            return;
                        case "Stone":
                            anim.Play("TherysFairWorking");
                            return;
                        default:
                            anim.Play("StoneFairWorking");
                            return;
                    }
                }
                
            case 38:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                    {
                        case "Therys":
                            anim.Play("MontyFairWood");
                            return;
                        case "Monty":
                            anim.Play("StoneFairWood");
                            return;
                        case "Stone":
                            anim.Play("MontyFairWood");
                            return;
                        default:
                            anim.Play("MontyFairWood");
                            return;
                    }
                }
                else
                {
                    switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                    {
                        case "Therys":
                            anim.Play("MontyFairMelting");
                            return;
                        case "Monty":
                            anim.Play("StoneFairMelting");
                            return;
                        case "Stone":
                            anim.Play("MontyFairMelting");
                            return;
                        default:
                            anim.Play("MontyFairMelting");
                            return;
                    }
                }
                
            // Type 3800 uses exactly the same idle mapping as 38.
            case 3800:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                    {
                        case "Therys":
                            anim.Play("MontyFairWood");
                            return;
                        case "Monty":
                            anim.Play("StoneFairWood");
                            return;
                        case "Stone":
                            anim.Play("MontyFairWood");
                            return;
                        default:
                            anim.Play("MontyFairWood");
                            return;
                    }
                }
                else
                {
                    switch (PlayerPrefs.GetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker"))
                    {
                        case "Therys":
                            anim.Play("MontyFairMelting");
                            return;
                        case "Monty":
                            anim.Play("StoneFairMelting");
                            return;
                        case "Stone":
                            anim.Play("MontyFairMelting");
                            return;
                        default:
                            anim.Play("MontyFairMelting");
                            return;
                    }
                }
                
            case 39:
                anim.Play("JeanIdle");
                return;
            case 40:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    // Same fair-then-faction split as the walk clips for 40 to 50.
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle1" : "WitchIdle1");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierIdle3" : "SoldierIdle2");
                    return;
                }
            case 41:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle2" : "WitchIdle2");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierIdle8" : "SoldierIdle4");
                    return;
                }
            case 42:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle3" : "WitchIdle3");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierIdle11" : "SoldierIdle9");
                    return;
                }
            case 43:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle4" : "WitchIdle4");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "SoldierIdle13" : "SoldierIdle12");
                    return;
                }
            case 44:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle5" : "WitchIdle1");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightIdle3" : "KnightIdle2");
                    return;
                }
            case 45:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle6" : "WitchIdle2");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightIdle10" : "KnightIdle4");
                    return;
                }
            case 46:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle1" : "WitchIdle3");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightIdle13" : "KnightIdle8");
                    return;
                }
            case 47:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle2" : "WitchIdle4");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "KnightIdle13" : "KnightIdle11");
                    return;
                }
            case 48:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle3" : "WitchIdle1");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantIdle3" : "MerchantIdle2");
                    return;
                }
            case 49:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle4" : "WitchIdle2");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantIdle5" : "MerchantIdle4");
                    return;
                }
            case 50:
                if (Singleton<GameHandler>.Instance.IsSecondFair())
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH ? "MonkIdle5" : "WitchIdle3");
                    return;
                }
                else
                {
                    anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantIdle9" : "MerchantIdle6");
                    return;
                }
            case 51:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "PeasantIdle3" : "PeasantIdle2");
                return;
            case 52:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "PeasantIdle3" : "PeasantIdle2");
                return;
            case 53:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantIdle1" : "MerchantIdle4");
                return;
            case 510:
                // The x10 variants again pick by the chapter-0 plot choice instead of the current
                // faction.
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "PeasantIdle3" : "PeasantIdle2");
                return;
            case 520:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "PeasantIdle3" : "PeasantIdle2");
                return;
            case 530:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "MerchantIdle1" : "MerchantIdle4");
                return;
            case 540:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "MerchantIdle1" : "MerchantIdle4");
                return;
            case 550:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "HunterIdle7" : "HunterIdle2");
                return;
            case 560:
                anim.Play(SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") ? "HunterIdle7" : "HunterIdle2");
                return;
            case 54:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "MerchantIdle1" : "MerchantIdle4");
                return;
            case 55:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "HunterIdle7" : "HunterIdle2");
                return;
            case 56:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "HunterIdle7" : "HunterIdle2");
                return;
            case 57:
                anim.Play("MerchantIdle");
                return;
            case 58:
                anim.Play("OliviaIdle");
                return;
            case 101:
                anim.Play("EnglishSoldierIdle");
                return;
            case 102:
                anim.Play("FrenchSoldierIdle");
                return;
            case 103:
                anim.Play("EnglishSoldierIdle");
                return;
            case 104:
                anim.Play("FrenchSoldierIdle");
                return;
            case 110:
                anim.Play("RefugeeFamilyIdle");
                return;
            case 111:
                anim.Play("MidgetsTwoIdle");
                return;
            case 112:
                anim.Play("MidgetsTwoIdle");
                return;
            case 113:
                anim.Play("MidgetsTwoIdle");
                return;
            case 114:
                anim.Play("MidgetsTwoIdle");
                return;
            case 115:
                anim.Play("MidgetsTwoIdle");
                return;
            case 116:
                anim.Play("MidgetsTwoIdle");
                return;
            case 117:
                anim.Play("MonkQuestIdle");
                return;
            case 118:
                anim.Play("MonkQuestIdle");
                return;
            case 119:
                anim.Play("TrinityIdle");
                return;
            case 120:
                anim.Play("TrinityIdle");
                return;
            case 122:
                anim.Play("FrenchSoldierIdle");
                return;
            case 123:
                anim.Play("EnglishSoldierIdle");
                return;
            case 124:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 126:
                anim.Play("FrenchSoldierIdle");
                return;
            case 127:
                anim.Play("EnglishSoldierIdle");
                return;
            case 129:
                anim.Play("ConstructionIdle");
                return;
            case 130:
                anim.Play("MercenaryIdle3");
                return;
            case 131:
                anim.Play("HarvestIdle");
                return;
            case 133:
                anim.Play("HarvestIdle");
                return;
            case 134:
                anim.Play("HarvestIdle");
                return;
            case 135:
                anim.Play("EnglishSoldierIdle");
                return;
            case 136:
                anim.Play("EnglishSoldierIdle");
                return;
            case 137:
                anim.Play("HuntIdle");
                return;
            case 138:
                anim.Play("HuntIdle");
                return;
            case 139:
                anim.Play("HuntIdle");
                return;
            case 140:
                anim.Play("HuntIdle");
                return;
            case 141:
                anim.Play("VladHoodedIdle");
                return;
            case 142:
                anim.Play("VladIdle");
                return;
            case 144:
                anim.Play("VladIdle");
                return;
            case 145:
                anim.Play("VladGoodIdle");
                return;
            case 146:
                anim.Play("VladGoodIdle");
                return;
            case 147:
                anim.Play("HobinIdle");
                return;
            case 148:
                anim.Play("HobinIdle");
                return;
            case 149:
                anim.Play("HobinIdle");
                return;
            case 151:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 152:
                anim.Play("HobinIdle");
                return;
            case 153:
                anim.Play("HobinIdle");
                return;
            case 154:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 155:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 156:
                // While action is true, type 156 plays its alternate idle clip.
                if (action)
                {
                    anim.Play("JoanSlap");
                    return;
                }
                anim.Play("JoanIdle");
                return;
            case 157:
                anim.Play("JoanIdle");
                return;
            case 158:
                anim.Play("WitchIdle1");
                return;
            case 159:
                anim.Play("WitchIdle1");
                return;
            case 160:
                anim.Play("WitchIdle1");
                return;
            case 161:
                anim.Play("WitchIdle1");
                return;
            case 162:
                anim.Play("JoanIdleArmor");
                return;
            case 163:
                anim.Play("JoanIdleArmor");
                return;
            case 164:
                if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Joan/SecondSecondChoiceFinished"))
                {
                    anim.Play("JoanIdleGlasses");
                    return;
                }
                else
                {
                    anim.Play("JoanIdleArmor");
                    return;
                }
            case 165:
                anim.Play("MonkIdle2");
                return;
            case 166:
                anim.Play("MonkIdle2");
                return;
            case 167:
                anim.Play("MonkIdle2");
                return;
            case 168:
                anim.Play("WitchIdle1");
                return;
            case 169:
                anim.Play("MonkIdle2");
                return;
            case 170:
                anim.Play("MonkIdle2");
                return;
            case 171:
                anim.Play("MonkWalk2");
                return;
            case 172:
                anim.Play("HobbitsIdle");
                return;
            case 173:
                anim.Play("PhilippIdle");
                return;
            case 174:
                anim.Play("PhilippIdle");
                return;
            case 175:
                anim.Play("PhilippIdle");
                return;
            case 176:
                anim.Play("PhilippIdle");
                return;
            case 177:
                anim.Play("EnglishSoldierIdle");
                return;
            case 178:
                anim.Play("FrenchSoldierIdle");
                return;
            case 179:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 180:
                anim.Play("EnglishSoldierIdle");
                return;
            case 181:
                anim.Play("FrenchSoldierIdle");
                return;
            case 182:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 183:
                anim.Play("SantaIdle");
                return;
            case 195:
                anim.Play("VintnerIdle");
                return;
            case 198:
                anim.Play("VintnerIdle");
                return;
            case 199:
                anim.Play("VintnerIdle");
                return;
            case 200:
                anim.Play("VintnerIdle");
                return;
            case 201:
                anim.Play("VintnerIdle");
                return;
            case 205:
                anim.Play("QueenIdle");
                return;
            case 206:
                anim.Play("SantaIdle");
                return;
            case 207:
                anim.Play("KrampusIdle");
                return;
            case 208:
                anim.Play("KrampusIdle");
                return;
            case 209:
                anim.Play("KrampusIdle");
                return;
            case 210:
                anim.Play("KrampusIdle");
                return;
            case 211:
                anim.Play("KrampusBigIdle");
                return;
            case 212:
                anim.Play("SantaIdle");
                return;
            case 213:
                anim.Play("KrampusBigIdle");
                return;
            case 214:
                anim.Play("QueenIdle");
                return;
            case 215:
                anim.Play("KrampusBag");
                return;
            case 217:
                anim.Play("KrampusBigIdle");
                return;
            case 216:
                anim.Play("KrampusBigIdle");
                return;
            case 218:
                anim.Play("JeanIdle");
                return;
            case 219:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 220:
                anim.Play("DelakurIdle");
                return;
            case 221:
                anim.Play("MonthomeryIdle");
                return;
            case 222:
                anim.Play("AbelardIdle");
                return;
            case 223:
                anim.Play("BrunhildIdle");
                return;
            case 224:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 225:
                anim.Play("BaronIdle");
                return;
            case 226:
                anim.Play("AbelardIdle");
                return;
            case 227:
                anim.Play("BrunhildIdle");
                return;
            case 229:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 230:
                // Type 230 picks its idle by ENGLAND versus any other faction, matching its walk
                // clips.
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND ? "EnglishSoldierIdle" : "FrenchSoldierIdle");
                return;
            case 231:
                anim.Play("OliviaIdle");
                return;
            case 233:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 234:
                anim.Play("OliviaIdle");
                return;
            case 235:
                // Types 235 to 237 test FRANCE versus any other here.
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE ? "DelakurIdle" : "MonthomeryIdle");
                return;
            case 236:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE ? "FrenchSoldierIdle" : "EnglishSoldierIdle");
                return;
            case 237:
                anim.Play(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.FRANCE ? "FrenchSoldierIdle" : "EnglishSoldierIdle");
                return;
            case 238:
                anim.Play("JeanIdle");
                return;
            case 239:
                anim.Play("AbelardIdle");
                return;
            case 240:
                anim.Play("BrunhildIdle");
                return;
            case 241:
                anim.Play("BaronIdle");
                return;
            case 242:
                anim.Play("BaronSoldierIdle");
                return;
            case 243:
                anim.Play("BaronSoldierIdle");
                return;
            case 244:
                anim.Play("JoanIdleArmor");
                return;
            case 245:
                anim.Play("JoanIdle");
                return;
            case 246:
                anim.Play("JoanIdleArmor");
                return;
            case 247:
                anim.Play("VladGoodIdle");
                return;
            case 248:
                anim.Play("VladGoodIdle");
                return;
            case 249:
                anim.Play("VladGoodIdle");
                return;
            case 250:
                anim.Play("VladGoodIdle");
                return;
            case 251:
                anim.Play("VladGoodIdle");
                return;
            case 252:
                anim.Play("HobinIdle");
                return;
            case 253:
                anim.Play("HobinIdle");
                return;
            case 254:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 255:
                anim.Play("HobinIdle");
                return;
            case 256:
                anim.Play("AmbassadorTalkingBandit");
                return;
            case 257:
                anim.Play("RagnarIdle");
                return;
            case 258:
                anim.Play("RagnarIdle");
                return;
            case 259:
                anim.Play("RagnarIdle");
                return;
            case 260:
                anim.Play("RagnarIdle");
                return;
            case 261:
                anim.Play("RagnarIdle");
                return;
            case 262:
                anim.Play("RagnarIdle");
                return;
            case 263:
                anim.Play("RagnarIdle");
                return;
            case 264:
                anim.Play("BaronIdle");
                return;
            case 265:
                anim.Play("TrueKingArthurIdle");
                return;
            case 266:
                anim.Play("TrueKingArthurIdle");
                return;
            case 267:
                anim.Play("BumArthurIdle");
                return;
            case 268:
                anim.Play("KingArthurIdle");
                return;
            case 269:
                anim.Play("EnglishSoldierIdle");
                return;
            case 270:
                anim.Play("SmithArthurIdle");
                return;
            case 272:
                anim.Play("DwarvesIdle");
                return;
            case 273:
                anim.Play("LouisIdle");
                return;
            case 274:
                anim.Play("LouisIdle");
                return;
            case 1000:
                // Types 1000 and 1001 swap to a sword idle while alarmed is set.
                anim.Play(alarmed ? "BaronSwordIdle" : "BaronIdle");
                return;
            case 1001:
                anim.Play(alarmed ? "BaronSwordIdle" : "BaronIdle");
                return;
            case 1290:
                anim.Play("ConstructionIdle");
                return;
            case 1291:
                anim.Play("ConstructionIdle");
                return;
            case 1292:
                anim.Play("ConstructionIdle");
                return;
            case 1300:
                anim.Play("MercenaryIdle3");
                return;
            case 1301:
                anim.Play("MercenaryIdle3");
                return;
            case 1302:
                anim.Play("MercenaryIdle3");
                return;
            case 9000:
                anim.Play("Merchant3Idle");
                return;
            case 10000:
                // Type 10000 has its own clip here and a soldier walk in WalkingAnimation.
                anim.Play("EnglishSoldierGold");
                return;
            default:
                anim.Play("HeadmanIdle");
                return;
        }
    }
    /// <summary>
    /// Pays coins that grow with the day count and the number of smiths, then starts the exit leg:
    /// 20 plus 2 per day plus 5 per smith, so day 10 with 3 smiths pays 20 + 20 + 15 = 55.
    /// </summary>
    public void GiveGold()
    {
        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 20 + SerializedSingleton<DayNightHandler>.Instance.Days * 2 + Singleton<GameHandler>.Instance.smiths.Count * 5);
        SetReturning();
    }

    /// <summary>
    /// Deactivates the GameObject of the first smith in GameHandler's list; the list must hold at
    /// least one entry, because index 0 is read.
    /// </summary>
    void Bagging()
    {
        Singleton<GameHandler>.Instance.smiths[0].gameObject.SetActive(false);
    }

    /// <summary>
    /// Christmas mode starts the exit leg, and type 215 calls Death(false). The two checks are
    /// independent, so type 215 in Christmas mode does both.
    /// </summary>
    void AlarmedAction()
    {
        if (Singleton<GameHandler>.Instance.IsChristmas())
        {
            SetReturning();
        }
        if (type == 215)
        {
            SerializedSingleton<InterfaceHandler>.Instance.Death(false);
        }
    }

    #region ISaloObject Implementation

    /// <summary>
    /// Passes the load to the default component loader and returns its result; nothing else is
    /// restored here.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        bool success = reader.DefaultLoadComponent();


        return success;
    }

    /// <summary>
    /// Second restore step: reconnects the story reference, then replays the saved animator state
    /// if one was stored.
    /// </summary>
    public void Initialize(SaloHelper reader)
    {
        reader.GetField("story", ref story);

        // Both values come from Save as strings. If either is missing or fails to parse, the
        // animator is left as it is.
        if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out int resultFullPathHash))
        {
            float normalizedTime = -1;
            if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out normalizedTime))
            {
                // Plays the saved state on layer 0 at the saved point. The null-conditional skips
                // the call while anim is still unassigned, since anim is only filled in Start.
                this.anim?.Play(resultFullPathHash, 0, normalizedTime);
            }
        }
    }

    /// <summary>
    /// Parameterless ISaloObject overload; nothing is needed here.
    /// </summary>
    public void Initialize()
    {
    }

    /// <summary>
    /// Writes the default component data, then the layer-0 animator state as two custom entries
    /// that Initialize reads back.
    /// </summary>
    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();

        // Without an enabled Animator only the default data is written; Initialize then finds no
        // hash and skips the replay.
        if (!this.anim || !this.anim.enabled) return;
        var animState = this.anim.GetCurrentAnimatorStateInfo(0);
        writer.AddCustomData("anim.fullPathHash", animState.fullPathHash.ToString());
        // normalizedTime can exceed 1 on a looping clip, where its integer part counts completed
        // loops; the value is stored as it is and handed back to Play on restore.
        writer.AddCustomData("anim.normalizedTime", animState.normalizedTime.ToString());
    }
    #endregion
}
