/*
 * Moves a priest along the x axis through WALKING, RUNNING and IDLE, choosing clips from the
 * Christmas flag and the day-night modifier. Start fetches the Animator and picks a first walking
 * target. Arriving after a walk switches to IDLE with a 900 to 1499 timer, which then triggers a
 * new walk. RUNNING moves at 1.5 times speed, and on arrival either walks on or idles. Animator
 * state is saved as custom data and replayed after loading.
 */
using UnityEngine;

public class PriestScript : MonoBehaviour, ISaloObject
{
  public float speed;
  [SerializeField]
  private VillagerStates state;
  [SerializeField]
  private float targetPos;
  private float waitingTimer;
  [ES3NonSerializable]
  private Animator anim;

  public string ClassSaveName => "PriestScript";

  public SerializableGUID GUID => this.GetComponent<SaloGUID>().FindLocal(this);

  private void Start()
  {
    this.anim = this.GetComponent<Animator>();
    this.SetTarget();
  }

  private void SetTarget()
  {
    // The integer Random.Range excludes its upper bound, so walk targets are whole numbers from
    // -20 to 28.
    this.targetPos = Random.Range(-20, 29);
    this.state = VillagerStates.WALKING;
  }

  private void SetRun()
  {
    // Once Blend passes 0.75, no run starts and the current state and target are left as they
    // were; otherwise the run target is a whole number from -32 to 31.
    if (SerializedSingleton<DayNightHandler>.Instance.Blend > 0.75)
      return;
    this.targetPos = Random.Range(-32, 32);
    this.state = VillagerStates.RUNNING;
    this.waitingTimer = Random.Range(1200, 2100);
  }

  private void Update()
  {
    // During dialogue the animator runs on unscaled time, and so do both movement branches below.
    if (Singleton<GameHandler>.Instance.IsDialogueOpen())
      this.anim.updateMode = AnimatorUpdateMode.UnscaledTime;
    else
      this.anim.updateMode = AnimatorUpdateMode.Normal;
    switch (this.state)
    {
      case VillagerStates.IDLE:
        // Idle plays a clip and counts the waiting timer down by 30 a second; at zero the priest
        // walks to a new spot.
        this.IdleAnimation();
        this.waitingTimer -= Time.deltaTime * 30f;
        if (this.waitingTimer <= 0.0)
          this.SetTarget();
        break;
      case VillagerStates.WALKING:
        this.WalkingAnimation();
        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
          this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.targetPos, this.transform.position.y, this.transform.position.z), this.speed * Time.unscaledDeltaTime);
        else
          this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.targetPos, this.transform.position.y, this.transform.position.z), this.speed * Time.deltaTime);
        // The priest faces yaw 0 when its target lies to the left and 180 otherwise.
        this.transform.eulerAngles = new Vector3(0.0f, this.transform.position.x - this.targetPos > 0.0 ? 0.0f : 180f, 0.0f);
        // MoveTowards snaps exactly onto the target on the final step, which lets this
        // zero-distance test detect arrival.
        if (Vector2.Distance(this.transform.position, new Vector2(this.targetPos, this.transform.position.y)) <= 0.0)
        {
          this.state = VillagerStates.IDLE;
          // At 30 units per second, 900 to 1499 keeps the priest idle for 30 to 50 seconds.
          this.waitingTimer = Random.Range(900, 1500);
          break;
        }
        break;
      case VillagerStates.RUNNING:
        this.RunningAnimation();
        // Running uses the same movement as walking with the speed scaled by 1.5; for example,
        // speed 2 covers 3 units per second.
        if (Singleton<GameHandler>.Instance.IsDialogueOpen())
          this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.targetPos, this.transform.position.y, this.transform.position.z), this.speed * 1.5f * Time.unscaledDeltaTime);
        else
          this.transform.position = Vector3.MoveTowards(this.transform.position, new Vector3(this.targetPos, this.transform.position.y, this.transform.position.z), this.speed * 1.5f * Time.deltaTime);
        this.transform.eulerAngles = new Vector3(0.0f, this.transform.position.x - this.targetPos > 0.0 ? 0.0f : 180f, 0.0f);
        if (Vector2.Distance(this.transform.position, new Vector2(this.targetPos, this.transform.position.y)) <= 0.0)
        {
          // Random.Range(1, 3) returns 1 or 2, so half the arrivals start a new walk at once and
          // half go idle.
          if (Random.Range(1, 3) == 1)
          {
            this.SetTarget();
            break;
          }
          this.state = VillagerStates.IDLE;
          this.waitingTimer = Random.Range(900, 1500);
          break;
        }
        break;
    }
  }

  public VillagerStates GetState() => this.state;

  private void WalkingAnimation()
  {
    // During Christmas, LOCALFIGHTS, LONGRAIN and WILDFIRE pick the Christmas, Blizzard and
    // Eclipse clips, and any other modifier, FOOLS included, gets the plain walk. The Jester walk
    // is chosen only outside Christmas.
    if (Singleton<GameHandler>.Instance.IsChristmas())
    {
      switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
      {
        case GlobalTitles.LOCALFIGHTS:
          this.anim.Play("PriestChristmasWalk");
          return;
        case GlobalTitles.LONGRAIN:
          this.anim.Play("PriestBlizzardWalk");
          return;
        case GlobalTitles.WILDFIRE:
          this.anim.Play("PriestEclipseWalk");
          return;
        default:
          this.anim.Play("PriestWalk");
          return;
      }
    }
    else
    {
      switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
      {
        case GlobalTitles.FOOLS:
          this.anim.Play("PriestJesterWalk");
          return;
        default:
          this.anim.Play("PriestWalk");
          return;
      }
    }
  }

  private void IdleAnimation()
  {
    // Idle clips follow the same selection as walking: the Christmas variants first, and the
    // Jester idle only outside Christmas under FOOLS.
    if (Singleton<GameHandler>.Instance.IsChristmas())
    {
      switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
      {
        case GlobalTitles.LOCALFIGHTS:
          this.anim.Play("PriestChristmasIdle");
          return;
        case GlobalTitles.LONGRAIN:
          this.anim.Play("PriestBlizzardIdle");
          return;
        case GlobalTitles.WILDFIRE:
          this.anim.Play("PriestEclipseIdle");
          return;
        default:
          this.anim.Play("PriestIdle");
          return;
      }
    }
    else
    {
      switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
      {
        case GlobalTitles.FOOLS:
          this.anim.Play("PriestJesterIdle");
          return;
        default:
          this.anim.Play("PriestIdle");
          return;
      }
    }
  }

  private void RunningAnimation()
  {
    // Running follows the same pattern, but its default clip is named "PriestRunning" rather than
    // following the "Run" suffix of the variants.
    if (Singleton<GameHandler>.Instance.IsChristmas())
    {
      switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
      {
        case GlobalTitles.LOCALFIGHTS:
          this.anim.Play("PriestChristmasRun");
          return;
        case GlobalTitles.LONGRAIN:
          this.anim.Play("PriestBlizzardRun");
          return;
        case GlobalTitles.WILDFIRE:
          this.anim.Play("PriestEclipseRun");
          return;
        default:
          this.anim.Play("PriestRunning");
          return;
      }
    }
    else
    {
      switch (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle())
      {
        case GlobalTitles.FOOLS:
          this.anim.Play("PriestJesterRun");
          return;
        default:
          this.anim.Play("PriestRunning");
          return;
      }
    }
  }

  public bool Load(SaloHelper reader) => reader.DefaultLoadComponent();

  public void Initialize(SaloHelper reader)
  {
    int result;
    // Both the state hash and the normalized time must parse, or the Animator is left as it is.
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
    // Saving the animator values is skipped when the Animator is missing or disabled, leaving only
    // the default component data.
    if (!(this.anim && this.anim.enabled))
      return;
    AnimatorStateInfo stateInfo = this.anim.GetCurrentAnimatorStateInfo(0);
    writer.AddCustomData("anim.fullPathHash", stateInfo.fullPathHash.ToString());
    writer.AddCustomData("anim.normalizedTime", stateInfo.normalizedTime.ToString());
  }
}
