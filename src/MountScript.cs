/*
 * Moves a background mount, cart or army sprite across the scene, alternating between WALKING and
 * IDLE. The type field decides both when movement is allowed (MovementConditions) and which clip
 * plays. Types 6 and 7 start from startPos, take their direction from the season, and always idle
 * on a fixed 2500 timer. While dialogue is open, the animator and the movement switch to unscaled
 * time instead of scaled time. Animator state is saved as custom data and replayed after loading.
 */
using UnityEngine;

public class MountScript : MonoBehaviour, ISaloObject
{
  [SerializeField]
  private int type;
  public float speed;
  [SerializeField]
  private float startPos;
  [SerializeField]
  private VillagerStates state;
  [SerializeField]
  private float targetPos;
  [SerializeField]
  private float waitingTimer;
  [ES3NonSerializable]
  private Animator anim;

  public string ClassSaveName => "MountScript";

  /// <summary>
  /// Unlike the other components, GUID reads the SaloGUID's GUID property directly rather than
  /// calling FindLocal.
  /// </summary>
  public SerializableGUID GUID => this.GetComponent<SaloGUID>().GUID;

  private void Awake()
  {
    this.anim = this.GetComponent<Animator>();
    // If movement is not allowed at start, the mount idles with whatever waitingTimer value was
    // serialized.
    if (this.MovementConditions())
      this.SetTarget();
    else
      this.state = VillagerStates.IDLE;
  }

  private void SetTarget()
  {
    // The target is the edge on the far side: x -3 heads for 35, while x 3, and also x 0, heads
    // for -35.
    this.targetPos = this.transform.position.x < 0.0 ? 35f : -35f;
    // Types 6 and 7 override that target. In Autumn they are placed at -startPos with yaw 0 and
    // head for -35; in other seasons they are placed at startPos with yaw 180 and head for 35.
    // Their animation speed is also randomised between 0.85 and 1.1.
    if (this.type == 6 || this.type == 7)
    {
      if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().GetTitle() == "Autumn")
      {
        this.transform.position = new Vector3(-this.startPos, this.transform.position.y, this.transform.position.z);
        this.transform.eulerAngles = new Vector3(0.0f, 0.0f, 0.0f);
        this.targetPos = -35f;
      }
      else
      {
        this.transform.position = new Vector3(this.startPos, this.transform.position.y, this.transform.position.z);
        this.transform.eulerAngles = new Vector3(0.0f, 180f, 0.0f);
        this.targetPos = 35f;
      }
      this.anim.speed = Random.Range(0.85f, 1.1f);
    }
    this.state = VillagerStates.WALKING;
  }

  private void Update()
  {
    if (Singleton<GameHandler>.Instance.IsDialogueOpen())
      this.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    else
      this.anim.updateMode = AnimatorUpdateMode.Normal;
    switch (this.state)
    {
      case VillagerStates.IDLE:
        // The timer drops by 30 per second, so 2500 lasts about 83 seconds and the integer range
        // 900 to 1499 lasts 30 to 50 seconds.
        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
          this.waitingTimer -= Time.unscaledDeltaTime * 30f;
        else
          this.waitingTimer -= Time.deltaTime * 30f;
        if (this.waitingTimer > 0.0)
          break;
        // If movement is still not allowed when the timer runs out, the timer is refilled, so the
        // conditions are rechecked only each time it expires.
        if (this.MovementConditions())
        {
          this.SetTarget();
          break;
        }
        if (this.type == 6 || this.type == 7)
        {
          this.waitingTimer = 2500f;
          break;
        }
        this.waitingTimer = Random.Range(900, 1500);
        break;
      case VillagerStates.WALKING:
        this.WalkingAnimation();
        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
          this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.targetPos, this.transform.position.y, this.transform.position.z), this.MovementSpeed() * Time.unscaledDeltaTime);
        else
          this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.targetPos, this.transform.position.y, this.transform.position.z), this.MovementSpeed() * Time.deltaTime);
        // Yaw 0 when the target lies to the left (x greater than the target), 180 otherwise.
        this.transform.eulerAngles = new Vector3(0.0f, this.transform.position.x - this.targetPos > 0.0 ? 0.0f : 180f, 0.0f);
        // MoveTowards lands exactly on the target once the remaining distance fits in one step, so
        // this zero-distance test fires on arrival.
        if (Vector2.Distance(this.transform.position, new Vector2(this.targetPos, this.transform.position.y)) <= 0.0)
        {
          this.state = VillagerStates.IDLE;
          if (this.type == 6 || this.type == 7)
          {
            this.waitingTimer = 2500f;
            break;
          }
          this.waitingTimer = Random.Range(900, 1500);
          break;
        }
        break;
    }
  }

  private float MovementSpeed()
  {
    // A type 1 mount stays in WALKING during LONGRAIN but moves at zero speed; every other type
    // always uses speed.
    return this.type == 1 ? (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() != GlobalTitles.LONGRAIN ? this.speed : 0.0f) : this.speed;
  }

  public VillagerStates GetState() => this.state;

  /// <summary>
  /// Types 2 and 3 move only under LOCALFIGHTS, and type 6 in any season but Winter. Every other
  /// type, 7 included, moves only while Blend is under 0.75 and the modifier is not QUIETPLACE.
  /// </summary>
  private bool MovementConditions()
  {
    switch (this.type)
    {
      case 2:
        return SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.LOCALFIGHTS;
      case 3:
        return SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.LOCALFIGHTS;
      case 6:
        return SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().GetTitle() != "Winter";
      default:
        return SerializedSingleton<DayNightHandler>.Instance.Blend < 0.75 && SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() != GlobalTitles.QUIETPLACE;
    }
  }

  private void WalkingAnimation()
  {
    // Types 0 and 1 pick their clip from the Christmas flag and the modifier. Type 2 follows the
    // faction and plays nothing for other factions. Types 6, 7 and any above 5 get no clip from
    // here, so their Animator stays in whatever state it is in.
    switch (this.type)
    {
      case 0:
        if (Singleton<GameHandler>.Instance.IsChristmas())
        {
          switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
          {
            case GlobalTitles.LOCALFIGHTS:
              this.anim.Play("MountChristmasWalk");
              return;
            case GlobalTitles.LONGRAIN:
              this.anim.Play("MountBlizzardWalk");
              return;
            case GlobalTitles.WILDFIRE:
              this.anim.Play("MountEclipseWalk");
              return;
            default:
              this.anim.Play("MountWalk");
              return;
          }
        }
        else
        {
          this.anim.Play("MountWalk");
          break;
        }
      case 1:
        if (Singleton<GameHandler>.Instance.IsChristmas())
        {
          switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
          {
            case GlobalTitles.LOCALFIGHTS:
              this.anim.Play("CartChristmasWalk");
              return;
            case GlobalTitles.LONGRAIN:
              this.anim.Play("CartBlizzardWalk");
              return;
            case GlobalTitles.WILDFIRE:
              this.anim.Play("CartEclipseWalk");
              return;
            default:
              this.anim.Play("CartWalk");
              return;
          }
        }
        else
        {
          // Outside Christmas the cart shows harvest and sowing variants, and a broken cart during
          // LONGRAIN, which matches the zero speed in MovementSpeed.
          switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
          {
            case GlobalTitles.HARVEST:
              this.anim.Play("CartWalkHarvest");
              return;
            case GlobalTitles.SOWING:
              this.anim.Play("CartWalkSowing");
              return;
            case GlobalTitles.LONGRAIN:
              this.anim.Play("CartBroken");
              return;
            default:
              this.anim.Play("CartWalk");
              return;
          }
        }
      case 2:
        switch (Singleton<FactionScript>.Instance.currentFaction.faction)
        {
          case FactionsEnum.BANDITS:
            this.anim.Play("BanditArmyWalk");
            return;
          case FactionsEnum.ENGLAND:
            this.anim.Play("EnglishArmyWalk");
            return;
          case FactionsEnum.FRANCE:
            this.anim.Play("FrenchArmyWalk");
            return;
          default:
            return;
        }
      case 3:
        this.anim.Play("WoundedCartWalk");
        break;
      case 4:
        this.anim.Play("HuntingWalk");
        break;
      case 5:
        this.anim.Play("HolidayWalk");
        break;
    }
  }

  public bool Load(SaloHelper reader) => reader.DefaultLoadComponent();

  public void Initialize(SaloHelper reader)
  {
    int result;
    // The saved state is replayed only when both custom values parse.
    if (!int.TryParse(reader.GetCustomData("anim.fullPathHash"), out result))
      return;
    float result1 = -1f;
    if (!float.TryParse(reader.GetCustomData("anim.normalizedTime"), out result1))
      return;
    this.anim?.Play(result, 0, result1);
  }

  public void Initialize()
  {
  }

  public void Save(SaloHelper writer)
  {
    writer.DefaultSaveComponent();
    // Nothing beyond the default data is saved while the Animator is missing or disabled.
    if (!(this.anim && this.anim.enabled))
      return;
    AnimatorStateInfo stateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
    writer.AddCustomData("anim.fullPathHash", stateInfo.fullPathHash.ToString());
    writer.AddCustomData("anim.normalizedTime", stateInfo.normalizedTime.ToString());
  }
}
