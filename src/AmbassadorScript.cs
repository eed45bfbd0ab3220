/*
 * Drives an ambassador who walks to the door, waits out a tax talk, then walks away and destroys
 * itself. Update runs a three-state machine (MOVING, WAITING, RETURNING) that is read each frame.
 * FactionScript.scot is the shared flag between them: arrival sets it through SetScot, and the
 * ambassador leaves once it is false again. Delay and StrikeWithLightning can cut the wait short.
 * While a strike is in progress, movement is paused until Struck clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class AmbassadorScript : MonoBehaviour
{
    /// <summary>
    /// Current phase, advanced only by Update, Delay and StrikeWithLightning.
    /// </summary>
    public States state;
    public FactionsEnum factionType;
    public GameObject lightning;
    /// <summary>
    /// X coordinate the ambassador walks to on arrival; only x is targeted, y and z are kept.
    /// </summary>
    public float doorPos = -9.5f;
    /// <summary>
    /// X coordinate of the exit point; reaching it destroys the object.
    /// </summary>
    public float awayPos = -21f;
    public bool arrived;
    /// <summary>
    /// Set by Delay so the exit also calls DayNightHandler.SetScotDelay.
    /// </summary>
    private bool delay;
    /// <summary>
    /// After a strike, walking uses the "Hit" animation variants.
    /// </summary>
    private bool struck;
    /// <summary>
    /// While true, Update only plays the hit animation and does not move.
    /// </summary>
    private bool isBeingStruck;
    public float speed;
    [SerializeField] AudioSource thisSource;
    [SerializeField] AudioClip taxClip;
    [SerializeField] AudioClip lightningClip;
    [ES3NonSerializable] Animator anim;
    /// <summary>
    /// When true, Start keeps the stored factionType instead of rolling it again.
    /// </summary>
    public bool isSave = false;

    void Awake()
    {
        thisSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        SetSound();
    }

    /// <summary>
    /// Final volume is overall times sound level; with the defaults, 1 × 0.5 gives 0.5.
    /// </summary>
    public void SetSound()
    {
        float OL = PlayerPrefs.GetFloat("OverallLevel", 1f);
        float SL = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
        thisSource.volume = OL * SL;
    }

    void Start()
    {
        // The faction is CHURCH if the player has the first Church spell, and the current faction
        // otherwise. isSave is then set so later Starts keep it.
        if (!isSave)
        {
            factionType = Singleton<FactionScript>.Instance.currentFaction.faction;
            if (SerializedSingleton<SpellsHandler>.Instance.HasFirstSpell(FactionsEnum.CHURCH))
            {
                factionType = FactionsEnum.CHURCH;
            }
            else
            {
                factionType = Singleton<FactionScript>.Instance.currentFaction.faction;
            }
            isSave = true;
        }
    }
    void Update()
    {
        // The lightning animation takes priority over the state machine. Position and state stay
        // frozen until Struck runs.
        if (isBeingStruck)
        {
            LightningAnimation();
            return;
        }

        switch (state)
        {
            case States.MOVING:
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                // Faces y=0 while the target lies to the left (x greater than the target), and 180
                // otherwise. For example, at x=-5 walking to -9.5 the difference is 4.5 > 0, so
                // y=0.
                transform.eulerAngles = new Vector3(0, transform.position.x - doorPos > 0 ? 0 : 180, 0);
                // MoveTowards lands exactly on the target, so a distance of zero marks arrival.
                arrived = Vector3.Distance(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z)) <= 0;
                if (arrived)
                {
                    state = States.WAITING;
                    thisSource.PlayOneShot(taxClip);
                    // Raises FactionScript.scot for this faction. The WAITING state then holds
                    // until something clears it.
                    Singleton<FactionScript>.Instance.SetScot(factionType);
                }
                else
                {
                    WalkingAnimation();
                }
                break;

            case States.WAITING:
                IdleAnimation();
                if (!Singleton<FactionScript>.Instance.scot)
                {
                    // Leaving waits while a dialogue menu is open. It also needs either a real
                    // faction, or NONE with stolen set.
                    if (!(Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE))
                    {
                        if (Singleton<FactionScript>.Instance.currentFaction.faction != FactionsEnum.NONE || Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.NONE && Singleton<FactionScript>.Instance.stolen)
                        {
                            state = States.RETURNING;
                        }
                    }
                }
                break;

            case States.RETURNING:
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                transform.eulerAngles = new Vector3(0, transform.position.x - awayPos > 0 ? 0 : 180, 0);
                WalkingAnimation();
                if (Vector3.Distance(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z)) <= 0)
                {
                    // Only an ambassador sent off by Delay triggers the day/night delay when it
                    // exits.
                    if (delay)
                    {
                        SerializedSingleton<DayNightHandler>.Instance.SetScotDelay();
                    }
                    Destroy(gameObject);
                }
                break;
        }
    }

    /// <summary>
    /// Picks the walk clip by faction, using the hit variants after a strike. Factions not listed
    /// here play nothing new.
    /// </summary>
    void WalkingAnimation()
    {
        if (struck)
        {
            switch (factionType)
            {
                case FactionsEnum.BANDITS:
                    anim.Play("AmbassadorWalkHitBandit");
                    break;
                case FactionsEnum.ENGLAND:
                    anim.Play("AmbassadorWalkHitEnglish");
                    break;
                case FactionsEnum.FRANCE:
                    anim.Play("AmbassadorWalkHitFrench");
                    break;
                case FactionsEnum.CHURCH:
                    anim.Play("AmbassadorWalkHitChurch");
                    break;
            }
        }
        else
        {
            switch (factionType)
            {
                case FactionsEnum.BANDITS:
                    anim.Play("AmbassadorWalkBandit");
                    break;
                case FactionsEnum.ENGLAND:
                    anim.Play("AmbassadorWalkEnglish");
                    break;
                case FactionsEnum.FRANCE:
                    anim.Play("AmbassadorWalkFrench");
                    break;
                case FactionsEnum.CHURCH:
                    anim.Play("AmbassadorWalkChurch");
                    break;
            }
        }
    }

    void LightningAnimation()
    {
        switch (factionType)
        {
            case FactionsEnum.BANDITS:
                anim.Play("AmbassadorHitBandit");
                break;
            case FactionsEnum.ENGLAND:
                anim.Play("AmbassadorHitEnglish");
                break;
            case FactionsEnum.FRANCE:
                anim.Play("AmbassadorHitFrench");
                break;
            case FactionsEnum.CHURCH:
                anim.Play("AmbassadorHitChurch");
                break;
        }
    }

    /// <summary>
    /// Sends the ambassador away at once and clears scot, so WAITING's exit check is bypassed.
    /// </summary>
    public void Delay()
    {
        state = States.RETURNING;
        Singleton<FactionScript>.Instance.scot = false;
        delay = true;
    }

    /// <summary>
    /// Spawns the lightning as a child at a fixed local offset. It forces RETURNING and clears
    /// scot, and sets isBeingStruck so Update loops the hit clip until Struck is called.
    /// </summary>
    public void StrikeWithLightning()
    {
        GameObject currentLighting = Instantiate(lightning, transform);
        currentLighting.transform.localPosition = new Vector2(-0.15f, 1.4f);
        state = States.RETURNING;
        Singleton<FactionScript>.Instance.scot = false;
        isBeingStruck = true;
        thisSource.PlayOneShot(lightningClip);
    }

    /// <summary>
    /// Ends the hit pause. Walking resumes in RETURNING with the hit variants.
    /// </summary>
    void Struck()
    {
        isBeingStruck = false;
        struck = true;
    }

    /// <summary>
    /// Sets the animator's Talking bool, which IdleAnimation reads to switch from start-talking to
    /// talking clips.
    /// </summary>
    void Talking()
    {
        anim.SetBool("Talking", true);
    }

    void IdleAnimation()
    {
        switch (factionType)
        {
            case FactionsEnum.BANDITS:
                // Bandits show the talking clip only while a dialogue menu is open, and idle
                // otherwise.
                if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE)
                {
                     anim.Play("AmbassadorIdleBandit");
                }
                else
                {
                     anim.Play("AmbassadorTalkingBandit");
                }
                
                break;
            case FactionsEnum.ENGLAND:
                // The other factions play the start-talking clip until the Talking bool is set,
                // then loop the talking clip.
                if (!anim.GetBool("Talking"))
                {
                     anim.Play("AmbassadorStartTalkingEnglish");
                }
                else
                {
                     anim.Play("AmbassadorTalkingEnglish");
                }  
                break;
            case FactionsEnum.FRANCE:
                if (!anim.GetBool("Talking"))
                {
                     anim.Play("AmbassadorStartTalkingFrench");
                }
                else
                {
                     anim.Play("AmbassadorTalkingFrench");
                }
                break;
            case FactionsEnum.CHURCH:
                if (!anim.GetBool("Talking"))
                {
                     anim.Play("AmbassadorStartTalkingChurch");
                }
                else
                {
                     anim.Play("AmbassadorTalkingChurch");
                }
                break;
        }
    }
}
