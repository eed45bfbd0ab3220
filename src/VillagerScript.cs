/*
 * Drives a villager that wanders a horizontal strip, idles, pairs with another idle villager to
 * talk and heads to the nearest house door. Update runs it as a per-frame state machine over
 * WALKING, IDLE and TALKING. Start picks one of nine looks, a speed and a first target; FindHouse
 * and FindSpeaker choose new targets. A talking pair link to each other through speaker and share
 * the same starting wait. The animation methods build state names from the day modifier, the
 * Christmas check, the current faction and type. Save and Initialize carry the house, the partner
 * and the animator state.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;

public class VillagerScript : MonoBehaviour, ISaloObject
{
    /// <summary>
    /// World x to walk to; y and z keep the current position.
    /// </summary>
    public float targetPos;
    /// <summary>
    /// House chosen by FindHouse. It lets walking continue while Blend is at or above 0.75 and is
    /// cleared on a daytime arrival.
    /// </summary>
    private HouseScript house;
    /// <summary>
    /// Public because a partner villager sets it directly when starting a conversation.
    /// </summary>
    public VillagerStates state;
    /// <summary>
    /// Look variant 0 to 8, selecting the numbered animation set.
    /// </summary>
    [SerializeField] protected int type;
    [SerializeField] protected float speed;
    /// <summary>
    /// Countdown in units of 30 per second of scaled time; a partner receives a copy of this value
    /// when a talk starts.
    /// </summary>
    public float waitingTimer;
    protected Animator anim;
    protected SpriteRenderer SR;
    /// <summary>
    /// Conversation partner; each side of a pair points at the other.
    /// </summary>
    public VillagerScript speaker;
    public string ClassSaveName => "VillagerScript";
    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    /// <summary>
    /// Collects the active objects carrying any of the given tags, in tag order, so objects with
    /// the first tag come first.
    /// </summary>
    protected List<GameObject> FindGameObjectsWithTags(string[] tags)
    {
        List<GameObject> gameObjectsList = new List<GameObject>();
        for (int i = 0; i < tags.Length; i++)
        {
            GameObject[] taggedGameObjects = GameObject.FindGameObjectsWithTag(tags[i]);

            for (int j = 0; j < taggedGameObjects.Length; j++)
            {
                gameObjectsList.Add(taggedGameObjects[j]);
            }
        }
        return gameObjectsList;
    }

    protected virtual void Start()
    {
        anim = GetComponent<Animator>();
        SR = GetComponent<SpriteRenderer>();
        // The int Range gives 0 to 8, one value per case in the animation switches.
        type = Random.Range(0, 9);
        // The float Range includes both ends, so speed lies between 0.85 and 1 unit per second.
        speed = UnityEngine.Random.Range(0.85f, 1f);
        SetTarget();
    }

    protected void SetTarget()
    {
        // Whole-number target from -20 to 28.
        targetPos = UnityEngine.Random.Range(-20, 29);
        state = VillagerStates.WALKING;
    }

    private void Update()
    {
        // An open dialogue switches animation and movement to unscaled time, so villagers move
        // regardless of Time.timeScale; the wait timers keep scaled time.
        if (!Singleton<GameHandler>.Instance.IsDialogueOpen())
            anim.updateMode = AnimatorUpdateMode.Normal;
        else
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;

        switch (state)
        {
            case VillagerStates.WALKING:
                // Walk while Blend is below 0.75, or at or above it once a house is chosen;
                // otherwise FindHouse picks one.
                if (SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75f || (SerializedSingleton<DayNightHandler>.Instance.Blend >= 0.75f && house != null))
                {
                    WalkingAnimation();
                    if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                    else
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    // Rotation y 0 faces travel toward lower x, and 180 faces travel toward higher
                    // x.
                    transform.eulerAngles = new Vector3(0, transform.position.x - targetPos > 0 ? 0 : 180, 0);

                    // MoveTowards lands exactly on the target, so zero distance means arrival. At
                    // or above 0.75 Blend the villager hides at the door and stays WALKING; once
                    // Blend drops, this branch shows it again and sets IDLE.
                    if (Vector2.Distance(transform.position, new Vector2(targetPos, transform.position.y)) <= 0.00f)
                    {
                        if (SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75f)
                        {
                            house = null;
                            SR.enabled = true;
                            state = VillagerStates.IDLE;
                            // About 10 to 30 seconds: 300 to 899 units at 30 per second.
                            waitingTimer = UnityEngine.Random.Range(300, 900);
                        }
                        else
                        {
                            SR.enabled = false;
                        }
                    }
                }
                else
                {
                    FindHouse();
                }
                break;
            case VillagerStates.TALKING:
                // With no partner the villager does nothing in TALKING.
                if (speaker != null)
                {
                    // Walks toward the partner until within 1 unit on x, then talks. Both partners
                    // run this, so they approach each other at the same time.
                    if (Vector2.Distance(transform.position, new Vector2(speaker.transform.position.x, transform.position.y)) > 1.00f)
                    {
                        WalkingAnimation();
                        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(speaker.transform.position.x, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                        else
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(speaker.transform.position.x, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    }
                    else
                    {
                        TalkingAnimation();
                        waitingTimer -= Time.deltaTime * 30;
                        // Each partner counts down its own copy of the shared start value.
                        // Returning to IDLE leaves speaker set until FindSpeaker clears it on the
                        // next search.
                        if (waitingTimer <= 0)
                        {
                            state = VillagerStates.IDLE;
                        }
                    }
                    // Faces the partner whether walking or talking.
                    transform.eulerAngles = new Vector3(0, transform.position.x - speaker.transform.position.x > 0 ? 0 : 180, 0);
                }
                break;
            case VillagerStates.IDLE:
                IdleAnimation();
                // The timer runs only below 0.75 Blend; otherwise the villager heads for a house.
                if (SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75f)
                {
                    waitingTimer -= Time.deltaTime * 30;
                    if (waitingTimer <= 0)
                    {
                        // 1 or 2 with equal odds: wander, or try to start a conversation.
                        if (UnityEngine.Random.Range(1, 3) == 1)
                        {
                            SetTarget();
                        }
                        else
                        {
                            // If no idle partner exists, speaker stays null and the villager stays
                            // IDLE with a timer at or below 0, so the 50/50 choice is retried on
                            // the next frame.
                            FindSpeaker();
                            if (speaker != null)
                            {
                                state = VillagerStates.TALKING;
                                // The partner switches straight into TALKING with a link back
                                // here. It therefore leaves IDLE and can't be picked by another
                                // villager's search.
                                speaker.state = VillagerStates.TALKING;
                                speaker.speaker = this;
                                waitingTimer = UnityEngine.Random.Range(300, 900);
                                // Both start from the same value of 300 to 899 units.
                                speaker.waitingTimer = waitingTimer;
                            }
                        }
                    }
                }
                else
                {
                    FindHouse();
                }
                break;
            case VillagerStates.RUNNING:
                break;
        }
    }

    /// <summary>
    /// The first IDLE villager found that is not this one; speaker stays null when there is none.
    /// </summary>
    protected void FindSpeaker()
    {
        // Clearing first makes a failed search report null rather than an earlier partner.
        speaker = null;
        // Villager tags are searched before refugee tags, so an idle villager is preferred over an
        // idle refugee.
        var possibleVillies = FindGameObjectsWithTags(new string[] { "villager", "refugee" });
        foreach (GameObject g in possibleVillies)
        {
            if (g != gameObject)
            {
                // Only IDLE candidates qualify, which excludes villagers that are walking,
                // sheltering or already talking.
                if (g.GetComponent<VillagerScript>().GetState() == VillagerStates.IDLE)
                {
                    speaker = g.GetComponent<VillagerScript>();
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Targets the door of the nearest house. The random starting pick stays only if no house is
    /// strictly closer; otherwise the first nearest in array order wins.
    /// </summary>
    void FindHouse()
    {
        GameObject[] possibleHouses = GameObject.FindGameObjectsWithTag("house");
        GameObject chosenHouse = possibleHouses[UnityEngine.Random.Range(0, possibleHouses.Length)];
        foreach (GameObject g in possibleHouses)
        {
            if (Vector2.Distance(g.transform.position, transform.position) < Vector2.Distance(chosenHouse.transform.position, transform.position))
            {
                chosenHouse = g;
            }
        }
        house = chosenHouse.GetComponent<HouseScript>();
        // doorPos is an x offset from the house position: a house at 10 with doorPos -1.5 gives a
        // target of 8.5.
        targetPos = house.transform.position.x + house.doorPos;
        state = VillagerStates.WALKING;
    }

    public VillagerStates GetState()
    {
        return state;
    }

    void IdleAnimation()
    {
        // Jester names replace the normal prefix while the FOOLS modifier is active.
        string animPrefix = SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.FOOLS ? "VillagerJesterIdle" : "VillagerIdle";

        // When IsChristmas holds and a modifier is active, three modifiers map to their own
        // prefixes, and any other keeps the Jester or normal prefix. Bandit-specific names are not
        // used in this branch.
        if (Singleton<GameHandler>.Instance.IsChristmas() && SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() != GlobalTitles.NONE)
        {
            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
            {
                case GlobalTitles.LOCALFIGHTS:
                    animPrefix = "VillagerChristmasIdle";
                    break;
                case GlobalTitles.LONGRAIN:
                    animPrefix = "VillagerBlizzardIdle";
                    break;
                case GlobalTitles.WILDFIRE:
                    animPrefix = "VillagerEclipseIdle";
                    break;
                default:
                    break;
            }

            // The parentheses add before concatenating, so type 3 plays VillagerChristmasIdle4;
            // without them the suffix would be 31. Type 0 uses the bare prefix.
            if (type > 0)
                anim.Play(animPrefix + (type + 1));
            else
                anim.Play(animPrefix);
        }
        else
        {
            // The numbered suffix is type + 1. Types 0, 1, 3 and 5 have separate bandit states,
            // which replace the normal and Jester names when the current faction is BANDITS.
            switch (type)
            {
                case 0:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerIdleBandits");
                    else
                        anim.Play(animPrefix);
                    break;
                case 1:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerIdleBandits2");
                    else
                        anim.Play(animPrefix + "2");
                    break;
                case 2:
                    anim.Play(animPrefix + "3");
                    break;
                case 3:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerIdleBandits4");
                    else
                        anim.Play(animPrefix + "4");
                    break;
                case 4:
                    anim.Play(animPrefix + "5");
                    break;
                case 5:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerIdleBandits6");
                    else
                        anim.Play(animPrefix + "6");
                    break;
                case 6:
                    anim.Play(animPrefix + "7");
                    break;
                case 7:
                    anim.Play(animPrefix + "8");
                    break;
                case 8:
                    anim.Play(animPrefix + "9");
                    break;
            }
        }
    }

    /// <summary>
    /// Walk counterpart with the same prefix and type rules. Animator.Play on the state already
    /// playing continues it, so the per-frame calls don't restart the walk.
    /// </summary>
    void WalkingAnimation()
    {
        string animPrefix = SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.FOOLS ? "VillagerJesterWalk" : "VillagerWalk";

        if (Singleton<GameHandler>.Instance.IsChristmas() && SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() != GlobalTitles.NONE)
        {
            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
            {
                case GlobalTitles.LOCALFIGHTS:
                    animPrefix = "VillagerChristmasWalk";
                    break;
                case GlobalTitles.LONGRAIN:
                    animPrefix = "VillagerBlizzardWalk";
                    break;
                case GlobalTitles.WILDFIRE:
                    animPrefix = "VillagerEclipseWalk";
                    break;
                default:
                    break;
            }

            if (type > 0)
                anim.Play(animPrefix + (type + 1));
            else
                anim.Play(animPrefix);
        }
        else
        {
            switch (type)
            {
                case 0:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerWalkBandits");
                    else
                        anim.Play(animPrefix);
                    break;
                case 1:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerWalkBandits2");
                    else
                        anim.Play(animPrefix + "2");
                    break;
                case 2:
                    anim.Play(animPrefix + "3");
                    break;
                case 3:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerWalkBandits4");
                    else
                        anim.Play(animPrefix + "4");
                    break;
                case 4:
                    anim.Play(animPrefix + "5");
                    break;
                case 5:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerWalkBandits6");
                    else
                        anim.Play(animPrefix + "6");
                    break;
                case 6:
                    anim.Play(animPrefix + "7");
                    break;
                case 7:
                    anim.Play(animPrefix + "8");
                    break;
                case 8:
                    anim.Play(animPrefix + "9");
                    break;
            }
        }
    }

    /// <summary>
    /// Talk counterpart, played while within 1 unit of the partner.
    /// </summary>
    void TalkingAnimation()
    {
        string animPrefix = SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.FOOLS ? "VillagerJesterTalk" : "VillagerTalk";

        if (Singleton<GameHandler>.Instance.IsChristmas() && SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() != GlobalTitles.NONE)
        {
            switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
            {
                case GlobalTitles.LOCALFIGHTS:
                    animPrefix = "VillagerChristmasTalk";
                    break;
                case GlobalTitles.LONGRAIN:
                    animPrefix = "VillagerBlizzardTalk";
                    break;
                case GlobalTitles.WILDFIRE:
                    animPrefix = "VillagerEclipseTalk";
                    break;
                default:
                    break;
            }

            if (type > 0)
                anim.Play(animPrefix + (type + 1));
            else
                anim.Play(animPrefix);
        }
        else
        {
            switch (type)
            {
                case 0:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerTalkBandits");
                    else
                        anim.Play(animPrefix);
                    break;
                case 1:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerTalkBandits2");
                    else
                        anim.Play(animPrefix + "2");
                    break;
                case 2:
                    anim.Play(animPrefix + "3");
                    break;
                case 3:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerTalkBandits4");
                    else
                        anim.Play(animPrefix + "4");
                    break;
                case 4:
                    anim.Play(animPrefix + "5");
                    break;
                case 5:
                    if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BANDITS)
                        anim.Play("VillagerTalkBandits6");
                    else
                        anim.Play(animPrefix + "6");
                    break;
                case 6:
                    anim.Play(animPrefix + "7");
                    break;
                case 7:
                    anim.Play(animPrefix + "8");
                    break;
                case 8:
                    anim.Play(animPrefix + "9");
                    break;
            }
        }
    }

    /// <summary>
    /// Loads the component's default saved data and returns the helper's result.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    public void Initialize(SaloHelper reader)
    {
        // Reconnects the house and the conversation partner, so a saved pair keeps pointing at
        // each other.
        reader.GetSaloField("house", ref house);
        reader.GetSaloField("speaker", ref speaker);

        int animFullPathHash;
        // Save writes both keys only for an enabled animator; if either is missing or doesn't
        // parse, the current state is kept.
        if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out animFullPathHash))
        {
            float normalizedTime = -1f;
            if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out normalizedTime))
            {
                // anim is assigned in Start, and while it is null the restore is skipped.
                anim?.Play(animFullPathHash, 0, normalizedTime);
            }

        }
    }

    public void Initialize()
    {
        ;
    }

    /// <summary>
    /// Saves the default data plus the layer-0 animator state as a path hash and a normalized time,
    /// which Initialize reads back.
    /// </summary>
    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();

        if (anim && anim.enabled)
        {
            var state = anim.GetCurrentAnimatorStateInfo(0);
            writer.AddCustomData("anim.fullPathHash", state.fullPathHash.ToString());
            writer.AddCustomData("anim.normalizedTime", state.normalizedTime.ToString());
        }
    }
}
