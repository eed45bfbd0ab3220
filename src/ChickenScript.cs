/*
 * Runs an ambient chicken that randomly wanders or idles along a fixed horizontal strip and
 * explodes after five quick clicks. Update picks walking, idle, clicked or exploding behaviour
 * from its flags. It uses unscaled time while a dialogue is open, so the chicken keeps moving
 * then. A click counter decays over real time, so the clicks must come quickly. The chicken saves
 * through the Salo helpers, storing its animator state as custom data and replaying it when
 * loaded.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChickenScript : MonoBehaviour, ISaloObject
{
    [SerializeField] private VillagerStates state;
    [SerializeField] private int type;

    /// <summary>
    /// count holds recent clicks; counterSwitcher is the real-time countdown that removes one click
    /// every 10 units.
    /// </summary>
    private int count;
    private float counterSwitcher;

    private bool exploding;
    private bool clicked;

    [SerializeField] private float targetPos;
    [SerializeField] private List<float> randomPositions;
    [SerializeField] private float speed;
    private float waitingTimer;

    [SerializeField] private List<AudioClip> explosions;

    [ES3NonSerializable] Animator anim;
    AudioSource thissource;
    VillagerScript speaker;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        thissource = GetComponent<AudioSource>();

        SetSound();
        Initialize();
    }

    private void SetSound() {
        float soundLevel = PlayerPrefs.GetFloat("OverallLevel",1);
        float actualSound = PlayerPrefs.GetFloat("SoundLevel",0.5f);
        thissource.volume = soundLevel*actualSound;
    }

    void SetTarget()
    {
        // There is a 25 in 100 chance to idle instead of walk. The integer Random.Range(300, 900)
        // gives 300–899, which at 30 per second means about 10–30 seconds.
        if (Random.Range(1, 101) <= 25)
        {
            state = VillagerStates.IDLE;
            waitingTimer = Random.Range(300, 900);

            return;
        }

        float xValue = Random.Range(-3f, 3f);

        // Offsets between -1 and 1, including small negative ones, become +1, so each walk covers
        // at least one unit.
        if (Mathf.Abs(xValue) < 1)
        {
            xValue = 1;
        }

        targetPos = transform.position.x + xValue;

        // Keeps the target within x 7 to 28; for example x 27.5 with an offset of +2 is clamped
        // from 29.5 to 28.
        if (targetPos > 28)
        {
            targetPos = 28;
        }

        if (targetPos < 7)
        {
            targetPos = 7;
        }

        state = VillagerStates.WALKING;
    }

    void Update()
    {
        //ANIMATOR IGNORES TIME SCALE WHILE DIALOGUE IS OPEN
        if (GameHandler.Instance.IsDialogueOpen())
        {
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
        }
        else
        {
            anim.updateMode = AnimatorUpdateMode.Normal;
        }

        if (exploding == false)
        {
            if (clicked == false)
            {
                switch (state)
                {
                    case VillagerStates.WALKING:
                        WalkingAnimation();

                        if (GameHandler.Instance.IsDialogueOpen())
                        {
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                        }
                        else
                        {
                            transform.position = Vector3.MoveTowards(transform.position, new Vector3(targetPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                        }

                        // Uses the opposite convention to the builder: a y rotation of 180 when
                        // the target lies to the left.
                        transform.eulerAngles = new Vector3(0, transform.position.x - targetPos > 0 ? 180 : 0, 0);

                        if (Vector2.Distance(transform.position, new Vector2(targetPos, transform.position.y)) <= 0)
                        {
                            state = VillagerStates.IDLE;
                            waitingTimer = Random.Range(300, 900);
                        }
                        break;

                    case VillagerStates.IDLE:
                        IdleAnimation();

                        if (GameHandler.Instance.IsDialogueOpen())
                        {
                            waitingTimer -= Time.unscaledDeltaTime * 30;
                        }
                        else
                        {
                            waitingTimer -= Time.deltaTime * 30;
                        }

                        if (waitingTimer <= 0)
                        {
                            SetTarget();
                        }

                        break;
                }
            }
            else
            {
                // The clicked animation plays until Clicked clears the flag; wandering is frozen
                // meanwhile.
                ClickedAnimation();
            }

            if (count > 0)
            {
                // Decays on unscaled time, so about one click is forgotten every third of a
                // second: 10 units at 30 per second.
                counterSwitcher -= Time.unscaledDeltaTime * 30;

                if (counterSwitcher <= 0)
                {
                    count -= 1;
                    counterSwitcher = 10;
                }
            }
        }
        else
        {
            ExplosionAnimation();
        }
    }

    void OnMouseOver()
    {
        // The fifth click counted before decay plays a random explosion clip and locks the chicken
        // into the explosion animation.
        if (Input.GetMouseButtonDown(0) && exploding == false)
        {
            count += 1;

            if (count >= 5)
            {
                thissource.PlayOneShot(explosions[Random.Range(0, explosions.Count)]);
                exploding = true;
            }
            else
            {
                clicked = true;
            }
        }
    }
    
    public VillagerStates GetState()
	{
		return state;
	}

	/// <summary>
	/// Destroying the object is the only way the exploding state ends.
	/// </summary>
	private void Exploded()
	{
		Destroy(gameObject);
	}

    private void Clicked() {
        clicked = false;
    }

    void WalkingAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("ChickenWalk");
                break;
            case 1:
                anim.Play("ChickenWalk2");
                break;
        }
	}

    void IdleAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("ChickenIdle");
                break;
            case 1:
                anim.Play("ChickenIdle2");
                break;
        }
	}

    void ClickedAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("ChickenClicked");
                break;
            case 1:
                anim.Play("ChickenClicked2");
                break;
        }
	}

    void ExplosionAnimation()
    {
        switch(type) {
            case 0:
                anim.Play("ChickenExplosion");
                break;
            case 1:
                anim.Play("ChickenExplosion2");
                break;
        }
	}

    public string ClassSaveName => nameof(ChickenScript);
    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    public bool Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    /// <summary>
    /// Restores speaker, then replays the saved animator state at its saved normalized time, but
    /// only when both stored strings parse.
    /// </summary>
    public void Initialize(SaloHelper reader)
    {
        reader.GetSaloField("speaker", ref speaker);

        if (int.TryParse(reader.GetCustomData("anim.fullPathHash"), out int stateHash))
        {
            float normalisedTime = -1;
            if (float.TryParse(reader.GetCustomData("anim.normalizedTime"), out normalisedTime)) anim?.Play(stateHash, 0, normalisedTime);
        }
    }

	public void Initialize()
	{
        // The integer Random.Range excludes 2, so type is 0 or 1, picking the plain or "2" clip
        // set.
        type = Random.Range(0, 2);
        speed = Random.Range(0.8f, 1f);
        SetTarget();
	}

	public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();

        // The animator state is written only when an enabled Animator exists; otherwise loading
        // leaves the animation as it is.
        if (!!anim && anim.enabled)
        {
            var animatorState = anim.GetCurrentAnimatorStateInfo(0);
            writer.AddCustomData("anim.fullPathHash", animatorState.fullPathHash.ToString());
            writer.AddCustomData("anim.normalizedTime", animatorState.normalizedTime.ToString());
        }
    }
}
