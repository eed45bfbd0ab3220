using System;
using UnityEngine;

/// <summary>
/// Horse that walks along x to toPos, stops and spawns a porter, then later walks back to fromPos
/// and removes itself; Update drives this from the current state.
/// </summary>
public class HorseScript : MonoBehaviour, ISaloObject
{
    public HorseStates state;
    [SerializeField]
    private float speed;
    [SerializeField]
    private float toPos;
    [SerializeField]
    private float fromPos;
    [SerializeField]
    private GameObject porter;

    [ES3NonSerializable]
    private Animator anim;

    public String ClassSaveName { get { return "HorseScript"; } }
    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    private void Awake()
    {
        anim = GetComponent<Animator>();

        // Sets toPos from the built rooms before the first Update, so the walk target is known
        // when the horse first moves.
        Initialize();
    }

    private void Update()
    {
        switch (state)
        {
            case HorseStates.WALK:
                anim.Play("HorseWalk");
                // Only x changes; y and z stay fixed. MoveTowards does not overshoot, so x ends
                // exactly at toPos.
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(toPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                // Faces 0 degrees while at or right of the target and 180 while left of it, e.g. x
                // = 5 with toPos = 8.5 gives 180.
                transform.eulerAngles = new Vector3(0, (transform.position.x - toPos >= 0 ? 0 : 180), 0);
                // The distance reaches exactly zero because MoveTowards lands exactly on the
                // target.
                if (Vector2.Distance(transform.position, new Vector2(toPos, transform.position.y)) <= 0)
                {
                    SpawnPorter();
                    // Switching to IDLE on the arrival frame means the porter is spawned only
                    // once.
                    SetState(HorseStates.IDLE);
                }
                break;
            case HorseStates.IDLE:
                transform.eulerAngles = new Vector3(0, 0, 0);
                anim.Play("HorseIdle");
                break;
            case HorseStates.RETURN:
                anim.Play("HorseWalk");
                transform.position = Vector3.MoveTowards(transform.position, new Vector3(fromPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                transform.eulerAngles = new Vector3(0, (transform.position.x - fromPos >= 0 ? 0 : 180), 0);
                if (Vector2.Distance(transform.position, new Vector2(fromPos, transform.position.y)) <= 0)
                {
                    // GameHandler is notified before the object is destroyed.
                    Singleton<GameHandler>.Instance.OnTraderLeft();
                    Destroy(gameObject);
                }
                break;
        }
    }

    private void SpawnPorter()
    {
        // The porter appears 2 units right of the horse, at a fixed height, 8 units nearer on z,
        // and gets a back-reference to this horse.
        PorterScript porterScript = Instantiate(porter, new Vector3(transform.position.x + 2, -1.96f, transform.position.z - 6 - 2), transform.rotation).GetComponent<PorterScript>();
        porterScript.horse = this;
    }

    public void SetState(HorseStates _state)
    {
        state = _state;
    }

    public bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    public void Initialize(SaloHelper reader)
    {
        // Animator playback is restored only when both saved values parse; otherwise the default
        // animation continues.
        reader.GetField("porter", ref porter);

        int value1;
        if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out value1))
        {
            float value2 = -1;
            if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out value2))
            {
                anim?.Play(value1, 0, value2);
            }
        }
    }

    public void Initialize()
    {
        // Index 8 takes priority over index 7, e.g. with both built toPos becomes 21.5.
        if (Singleton<GameHandler>.Instance.roomsBuilt[8])
        {
            toPos = 21.5f;
        }
        else if (Singleton<GameHandler>.Instance.roomsBuilt[7])
        {
            toPos = 15;
        }
        else
        {
            toPos = 8.5f;
        }
    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();

        // Animator state is written only while the animator exists and is enabled.
        if (anim && anim.enabled)
        {
            AnimatorStateInfo info = anim.GetCurrentAnimatorStateInfo(0);
            writer.AddCustomData("anim.fullPathHash", info.fullPathHash.ToString());
            writer.AddCustomData("anim.normalizedTime", info.normalizedTime.ToString());
        }
    }
}
