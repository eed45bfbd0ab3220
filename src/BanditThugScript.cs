/*
 * Walks a thug to doorPos, keeps it waiting there facing a side fixed by its type, and after
 * SetReturning walks it to awayPos and destroys it. SetType supplies the door position and the
 * animation set, so it is meant to run before the first MOVING frame. Save and Load go through the
 * Salo helper's defaults and add the animator's current state hash and normalized time, which
 * Initialize replays.
 */
using UnityEngine;
using Sirenix.Serialization;

public class BanditThugScript : MonoBehaviour, ISaloObject {
  public int floor;
  public float speed;
  public float doorPos;
  public float awayPos;

  [SerializeField] private int type;
  [SerializeField] private States state;

  [ES3NonSerializable] private QuestsHandler QH;
  [ES3NonSerializable] private DayNightHandler DH;
  [ES3NonSerializable] private Animator anim;

  void Awake() {
    QH  = Camera.main.GetComponent<QuestsHandler>();
    DH = Camera.main.GetComponent<DayNightHandler>();
    anim  = GetComponent<Animator>();
  }

  /// <summary>
  /// Types 0 and 1 have animations; any other value plays none and faces 180 while waiting.
  /// </summary>
  public void SetType(int _type, float _doorPos) {
    type = _type; doorPos = _doorPos;
  }

  void Update() {
    switch (state) {
      case States.MOVING:
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, (transform.position.x - doorPos > 0 ? 0 : 180), 0);
        WalkingAnimation();

        // MoveTowards lands exactly on doorPos, so zero distance marks arrival.
        if (Vector3.Distance(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z)) <= 0.0f) {
          state = States.WAITING;
        }
        break;

      case States.WAITING:
        IdleAnimation();
        // Type 0 faces rotation 0 while waiting; every other type faces 180.
        transform.eulerAngles = new Vector3(0, (type == 0 ? 0 : 180), 0);
        break;

      case States.RETURNING:
        transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
        transform.eulerAngles = new Vector3(0, (transform.position.x - awayPos > 0 ? 0 : 180), 0);
        WalkingAnimation();

        if (Vector3.Distance(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z)) <= 0.0f) {
          // Reaching awayPos removes the thug.
          Destroy(this.gameObject);
        }
        break;
    }
  }

  public void SetReturning() {
    state = States.RETURNING;
  }

  void WalkingAnimation() {
    switch (type) {
      case 0:
        anim.Play("ThugWalk");
        break;
      case 1:
        anim.Play("ThugWalk2");
        break;
    }
  }

  void IdleAnimation() {
    switch (type) {
      case 0:
        anim.Play("ThugIdle");
        break;
      case 1:
        anim.Play("ThugIdle2");
        break;
    }
  }


  public string ClassSaveName { get { return "BanditThugScript"; } }

  public SerializableGUID GUID { get { return GetComponent<SaloGUID>().FindLocal(this); } }

  public bool Load(SaloHelper reader) {
    return reader.DefaultLoadComponent();
  }

  public void Initialize(SaloHelper reader) {
    // Both stored values must parse, or the animator keeps its default state; this local state
    // hides the state field.
    if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out int state)) {
        float time = -1;
        if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out time)) {
            anim?.Play(state, 0, time);
        }
    }
  }

  public void Initialize() {

  }

  public void Save(SaloHelper writer) {
    writer.DefaultSaveComponent();
    // Animator data is written only when an enabled Animator exists, matching the optional restore
    // in Initialize.
    if (anim && anim.enabled) {
        var animState = anim.GetCurrentAnimatorStateInfo(0);
        writer.AddCustomData("anim.fullPathHash", animState.fullPathHash.ToString());
        writer.AddCustomData("anim.normalizedTime", animState.normalizedTime.ToString());
    }
  }
}
