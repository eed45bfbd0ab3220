/*
 * Drives a faction soldier that wanders a horizontal strip, idles, gathers at campfires and
 * shelters in tents. Update runs it as a per-frame state machine over WALKING, IDLE and TALKING.
 * Start fixes the soldier's faction, one of five looks and a first wander target. Update moves it
 * along x toward targetPos, while FindHouse and FindCampfire pick new targets and set the state.
 * When the current faction moves away from the soldier's own, or the QUIETPLACE modifier is
 * active, all other behaviour stops: the soldier walks to leftBorder and destroys itself there.
 * Save and Initialize carry the tent reference and the playing animator state through the save
 * helper.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SoldierScript : MonoBehaviour, ISaloObject
{
    /// <summary>
    /// World x the soldier walks toward; only x matters, and y and z keep the current position.
    /// </summary>
    public float targetPos;
    /// <summary>
    /// Tent chosen by FindHouse. While it is non-null the soldier may keep walking when Blend is at
    /// or above 0.75, and it is cleared on a daytime arrival.
    /// </summary>
    private BackgroundTentScript house;
    [SerializeField] private VillagerStates state;
    /// <summary>
    /// Faction captured once in Start; Update compares it each frame with the current faction to
    /// decide whether the soldier leaves.
    /// </summary>
    [SerializeField] private FactionsEnum currentFaction;
    /// <summary>
    /// Look variant 0 to 4, selecting which numbered animation set the three animation methods
    /// play.
    /// </summary>
    [SerializeField] private int type;
    /// <summary>
    /// Campfire offset slot from RandomExcept, never 0; its sign decides which way the soldier
    /// faces while standing at the fire.
    /// </summary>
    private int distance;
    /// <summary>
    /// The x position of the exit; reaching it in the leaving branch destroys the soldier.
    /// </summary>
    [SerializeField] private float leftBorder;
    [SerializeField] private float speed;
    /// <summary>
    /// Countdown in units of 30 per second of scaled time, used by IDLE and TALKING.
    /// </summary>
    private float waitingTimer;
    /// <summary>
    /// Both components are fetched again in Start, so they are kept out of ES3 serialization.
    /// </summary>
    [ES3NonSerializable]
    private Animator anim;
    [ES3NonSerializable]
    private SpriteRenderer SR;

    public string ClassSaveName => "SoldierScript";
    public SerializableGUID GUID => GetComponent<SaloGUID>().GUID;

    private void Start()
    {
        anim = GetComponent<Animator>();
        SR = GetComponent<SpriteRenderer>();
        currentFaction = Singleton<FactionScript>.Instance.currentFaction.faction;
        // The int Range excludes its max, so type is 0 to 4, matching the five cases in each
        // animation switch.
        type = Random.Range(0, 5);
        speed = 0.9f;
        SetTarget();
    }

    private void SetTarget()
    {
        // The int overload gives whole-number targets from -20 to 28.
        targetPos = UnityEngine.Random.Range(-20, 29);
        state = VillagerStates.WALKING;
    }

    public FactionsEnum GetFaction()
    {
        return currentFaction;
    }

    private void Update()
    {
        // While a dialogue is open, the animator and the movement below use unscaled time, so
        // soldiers keep animating and walking regardless of Time.timeScale; the wait timers still
        // use scaled deltaTime.
        if (!Singleton<GameHandler>.Instance.IsDialogueOpen())
            anim.updateMode = AnimatorUpdateMode.Normal;
        else
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;

        // Leaving branch: taken when the soldier no longer belongs to the current faction or the
        // QUIETPLACE modifier is active, and it replaces the state machine entirely.
        if (currentFaction != Singleton<FactionScript>.Instance.currentFaction.faction || SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.QUIETPLACE)
        {
            WalkingAnimation();
            if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(leftBorder, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
            else
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(leftBorder, transform.position.y, transform.position.z), speed * Time.deltaTime);
            // Rotation y is 0 when the target lies at lower x and 180 otherwise, flipping the
            // sprite to face the direction of travel.
            transform.eulerAngles = new Vector3(0, transform.position.x - leftBorder > 0 ? 0 : 180, 0);
            // MoveTowards lands exactly on the target once the remaining distance fits in one
            // step, so the zero-distance test fires on arrival.
            if (Vector2.Distance(transform.position, new Vector2(leftBorder, transform.position.y)) <= 0.00f)
                Destroy(gameObject);
        }
        else
        {
            switch (state)
            {
                case VillagerStates.WALKING:
                    // Keep walking while Blend is below 0.75, or at or above it once a tent has
                    // been chosen; otherwise FindHouse picks one first.
                    if (SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75f || (SerializedSingleton<DayNightHandler>.Instance.Blend >= 0.75f && house != null))
                    {
                        WalkingAnimation();
                        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                        else
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                        transform.eulerAngles = new Vector3(0, transform.position.x - targetPos > 0 ? 0 : 180, 0);

                        // On arrival below 0.75 the soldier settles into IDLE. At or above 0.75 it
                        // has reached its tent and hides its sprite.
                        if (Vector2.Distance(transform.position, new Vector2(targetPos, transform.position.y)) <= 0.00f)
                        {
                            if (SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75f)
                            {
                                // Clearing the tent makes the next search, once Blend reaches 0.75
                                // again, look for a fresh nearest tent. A soldier hidden in a tent
                                // stays WALKING at its target and leaves through this branch,
                                // visible again, once Blend drops below 0.75.
                                house = null;
                                SR.enabled = true;
                                state = VillagerStates.IDLE;
                                // 300 to 899 units at 30 per second of scaled time: roughly 10 to
                                // 30 seconds of idling.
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
                case VillagerStates.IDLE:
                    IdleAnimation();
                    // The timer only runs below 0.75 Blend; at or above it the soldier heads for a
                    // tent instead.
                    if (SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75f)
                    {
                        waitingTimer -= Time.deltaTime * 30;
                        if (waitingTimer <= 0)
                        {
                            // Range(1, 3) returns 1 or 2, so wandering and going to a campfire are
                            // equally likely.
                            if (UnityEngine.Random.Range(1, 3) == 1)
                            {
                                SetTarget();
                            }
                            else
                            {
                                // FindCampfire leaves the state at WALKING, so TALKING has to be
                                // assigned after it. TALKING then covers both the walk to the fire
                                // and the stay there.
                                FindCampfire();
                                state = VillagerStates.TALKING;
                                // 900 to 1799 units, about 30 to 60 seconds at the fire.
                                waitingTimer = UnityEngine.Random.Range(900, 1800);
                            }
                        }
                    }
                    else
                    {
                        FindHouse();
                    }
                    break;
                case VillagerStates.TALKING:
                    // At the campfire spot the soldier faces the fire and counts down; until then
                    // it walks toward the spot.
                    if (Vector2.Distance(transform.position, new Vector2(targetPos, transform.position.y)) <= 0.00f)
                    {
                        ChillAnimation();
                        // A positive slot places the soldier right of the fire, so rotation 0 (the
                        // facing used when moving toward lower x) turns it toward the fire; a
                        // negative slot uses 180.
                        if (distance > 0)
                            transform.eulerAngles = new Vector3(0, 0, 0);
                        else
                            transform.eulerAngles = new Vector3(0, 180, 0);
                        // TALKING has no Blend check, so a soldier at the fire stays until this
                        // timer runs out even when Blend is at or above 0.75.
                        waitingTimer -= Time.deltaTime * 30;
                        if (waitingTimer <= 0)
                        {
                            if (UnityEngine.Random.Range(1, 3) == 1)
                            {
                                SetTarget();
                            }
                            else
                            {
                                // A new search can pick the same fire again with a new offset
                                // slot.
                                FindCampfire();
                                state = VillagerStates.TALKING;
                                waitingTimer = UnityEngine.Random.Range(900, 1800);
                            }
                        }
                    }
                    else
                    {
                        WalkingAnimation();
                        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                        else
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                        transform.eulerAngles = new Vector3(0, transform.position.x - targetPos > 0 ? 0 : 180, 0);
                    }
                    break;
                case VillagerStates.RUNNING:
                    // Nothing is moved or animated in RUNNING.
                    break;
            }
        }
    }

    /// <summary>
    /// Sets targetPos to the x of the nearest tent whose BackgroundTentScript type is not 2, stores
    /// that tent and switches to WALKING.
    /// </summary>
    private void FindHouse()
    {
        List<GameObject> possibleHouses = GameObject.FindGameObjectsWithTag("tent").ToList();

        // Indexes are collected first and removed in reverse. Each RemoveAt then leaves the lower
        // indexes still pointing at the right entries, whereas removing in ascending order would
        // shift them.
        List<int> tentIndexes = new List<int>();
        for (int i = 0; i < possibleHouses.Count; i++)
        {
            if (possibleHouses[i].GetComponent<BackgroundTentScript>().type == 2)
                tentIndexes.Add(i);
        }

        for (int i = tentIndexes.Count - 1; i >= 0; i--)
        {
            possibleHouses.RemoveAt(tentIndexes[i]);
        }

        // The random start stays chosen only if no other tent is strictly closer; otherwise the
        // loop ends on the first nearest tent in list order, so the result is always a nearest
        // tent by 2D distance.
        GameObject chosenHouse = possibleHouses[UnityEngine.Random.Range(0, possibleHouses.Count)];
        foreach (GameObject g in possibleHouses)
        {
            if (Vector2.Distance(g.transform.position, transform.position) < Vector2.Distance(chosenHouse.transform.position, transform.position))
            {
                chosenHouse = g;
            }
        }
        // Only x is used, so the soldier walks to the tent's horizontal position.
        targetPos = chosenHouse.transform.position.x;
        state = VillagerStates.WALKING;
        house = chosenHouse.GetComponent<BackgroundTentScript>();
    }

    /// <summary>
    /// Targets a slot beside the nearest campfire, found by the same random-start nearest search as
    /// FindHouse, and sets WALKING.
    /// </summary>
    private void FindCampfire()
    {
        List<GameObject> possibleVillies = GameObject.FindGameObjectsWithTag("campfire").ToList();
        GameObject chosenOne = possibleVillies[UnityEngine.Random.Range(0, possibleVillies.Count)];
        foreach (GameObject g in possibleVillies)
        {
            if (Vector2.Distance(g.transform.position, transform.position) < Vector2.Distance(chosenOne.transform.position, transform.position))
            {
                chosenOne = g;
            }
        }
        distance = RandomExcept(-3, 4, 0);
        // Slots sit 0.4 apart: distance -2 puts the target 0.8 left of the fire, and 3 puts it 1.2
        // right.
        targetPos = chosenOne.transform.position.x + (distance * 0.4f);
        state = VillagerStates.WALKING;
    }

    /// <summary>
    /// Returns an int in [min, max) other than except. For (-3, 4, 0), Range(-3, 3) gives -3 to 2,
    /// and values at or above 0 shift up by one. The results are therefore -3, -2, -1, 1, 2 or 3,
    /// each equally likely.
    /// </summary>
    int RandomExcept(int min, int max, int except)
    {
        int result = Random.Range(min, max - 1);
        if (result >= except)
            result++;

        return result;
    }

    public VillagerStates GetState()
    {
        return state;
    }

    /// <summary>
    /// Plays the idle state for the soldier's faction and type, such as BanditsIdle for type 0 or
    /// BanditsIdle3 for type 2; factions other than the three listed play nothing.
    /// </summary>
    private void IdleAnimation()
    {
        switch (currentFaction)
        {
            case FactionsEnum.BANDITS:
                switch (type)
                {
                    case 0:
                        anim.Play("BanditsIdle");
                        break;
                    case 1:
                        anim.Play("BanditsIdle2");
                        break;
                    case 2:
                        anim.Play("BanditsIdle3");
                        break;
                    case 3:
                        anim.Play("BanditsIdle4");
                        break;
                    case 4:
                        anim.Play("BanditsIdle5");
                        break;
                }
                break;
            case FactionsEnum.ENGLAND:
                switch (type)
                {
                    case 0:
                        anim.Play("EnglishIdle");
                        break;
                    case 1:
                        anim.Play("EnglishIdle2");
                        break;
                    case 2:
                        anim.Play("EnglishIdle3");
                        break;
                    case 3:
                        anim.Play("EnglishIdle4");
                        break;
                    case 4:
                        anim.Play("EnglishIdle5");
                        break;
                }
                break;
            case FactionsEnum.FRANCE:
                switch (type)
                {
                    case 0:
                        anim.Play("FrenchIdle");
                        break;
                    case 1:
                        anim.Play("FrenchIdle2");
                        break;
                    case 2:
                        anim.Play("FrenchIdle3");
                        break;
                    case 3:
                        anim.Play("FrenchIdle4");
                        break;
                    case 4:
                        anim.Play("FrenchIdle5");
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Same faction-and-type lookup for the walk states. Animator.Play on a state that is already
    /// playing continues it, so the per-frame calls don't restart the cycle.
    /// </summary>
    private void WalkingAnimation()
    {
        switch (currentFaction)
        {
            case FactionsEnum.BANDITS:
                switch (type)
                {
                    case 0:
                        anim.Play("BanditsWalk");
                        break;
                    case 1:
                        anim.Play("BanditsWalk2");
                        break;
                    case 2:
                        anim.Play("BanditsWalk3");
                        break;
                    case 3:
                        anim.Play("BanditsWalk4");
                        break;
                    case 4:
                        anim.Play("BanditsWalk5");
                        break;
                }
                break;
            case FactionsEnum.ENGLAND:
                switch (type)
                {
                    case 0:
                        anim.Play("EnglishWalk");
                        break;
                    case 1:
                        anim.Play("EnglishWalk2");
                        break;
                    case 2:
                        anim.Play("EnglishWalk3");
                        break;
                    case 3:
                        anim.Play("EnglishWalk4");
                        break;
                    case 4:
                        anim.Play("EnglishWalk5");
                        break;
                }
                break;
            case FactionsEnum.FRANCE:
                switch (type)
                {
                    case 0:
                        anim.Play("FrenchWalk");
                        break;
                    case 1:
                        anim.Play("FrenchWalk2");
                        break;
                    case 2:
                        anim.Play("FrenchWalk3");
                        break;
                    case 3:
                        anim.Play("FrenchWalk4");
                        break;
                    case 4:
                        anim.Play("FrenchWalk5");
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Same lookup for the chill states shown while standing at a campfire.
    /// </summary>
    private void ChillAnimation()
    {
        switch (currentFaction)
        {
            case FactionsEnum.BANDITS:
                switch (type)
                {
                    case 0:
                        anim.Play("BanditsChill");
                        break;
                    case 1:
                        anim.Play("BanditsChill2");
                        break;
                    case 2:
                        anim.Play("BanditsChill3");
                        break;
                    case 3:
                        anim.Play("BanditsChill4");
                        break;
                    case 4:
                        anim.Play("BanditsChill5");
                        break;
                }
                break;
            case FactionsEnum.ENGLAND:
                switch (type)
                {
                    case 0:
                        anim.Play("EnglishChill");
                        break;
                    case 1:
                        anim.Play("EnglishChill2");
                        break;
                    case 2:
                        anim.Play("EnglishChill3");
                        break;
                    case 3:
                        anim.Play("EnglishChill4");
                        break;
                    case 4:
                        anim.Play("EnglishChill5");
                        break;
                }
                break;
            case FactionsEnum.FRANCE:
                switch (type)
                {
                    case 0:
                        anim.Play("FrenchChill");
                        break;
                    case 1:
                        anim.Play("FrenchChill2");
                        break;
                    case 2:
                        anim.Play("FrenchChill3");
                        break;
                    case 3:
                        anim.Play("FrenchChill4");
                        break;
                    case 4:
                        anim.Play("FrenchChill5");
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Restores the component's default saved data through the helper and returns its result.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    public void Initialize(SaloHelper reader)
    {
        // Reconnects the saved tent reference.
        reader.GetSaloField("house", ref house);

        int animFullPathHash;
        // Save writes both values only when the animator was enabled; if either is missing or
        // doesn't parse, the animator state is left as it is.
        if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out animFullPathHash))
        {
            float normalizedTime = -1f;
            if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out normalizedTime))
            {
                // Resumes layer 0 at the saved state and point. anim is only assigned in Start, so
                // this is skipped while it is still null.
                anim?.Play(animFullPathHash, 0, normalizedTime);
            }

        }
    }
    public void Initialize()
    {
        ;
    }

    /// <summary>
    /// Saves the default data plus the current layer-0 animator state as a path hash and a
    /// normalized time, which Initialize reads back.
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
