/*
 * Drives a porter that walks from the horse to the tent chest and back, using a per-frame state
 * machine. StartTaking and StartCarrying set the state from outside. GiveResources and GetAway,
 * which nothing in this class calls, deposit the load through PorterContainer and end the trip by
 * handing control back to the horse. While a bad-ore modifier is active and the container holds
 * ore or ingots, the porter types out a random phrase one character at a time, and OnGUI draws it
 * as a bubble above it.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using ES3Types;

public class PorterScript : MonoBehaviour, ISaloObject
{
    public string ClassSaveName
    {
        get { return "PorterScript"; }
    }

    public SerializableGUID GUID => GetComponent<SaloGUID>().FindLocal(this);

    public PorterStates state;
    public HorseScript horse;

    [SerializeField] private float speed;

    [SerializeField] private Vector2 tent;

    [ES3NonSerializable] private Animator anim;

    private PorterContainer PC;

    [SerializeField] private GUISkin main;

    [ES3NonSerializable] private List<Phrase> dialogues = new List<Phrase>();

    [SaLoIgnorable] [SerializeField] private Texture2D dialogueWindow;

    [SaLoIgnorable] [SerializeField] string dialogueText;

    private float textDuration;

    private Vector3 screenPos;

    /// <summary>
    /// Takes rate percent of the shorter screen side, scaled by orthographicSize/6. On a 1080x1920
    /// screen with size 6, Perc(2.25) is 1080/100*2.25/1 = 24.3. With size 12 the result halves.
    /// </summary>
    float Perc(float rate) // расчет проценто
    {
        return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate / (Camera.main.orthographicSize / 6f);
    }

    // Use this for initialization
    void Start()
    {
        InitComponents();
    }

    void InitComponents()
    {
        anim = GetComponent<Animator>();
        PC = Camera.main.GetComponent<PorterContainer>();


        // An object tagged tentchest must exist here, otherwise reading transform on the null
        // result throws.
        tent = GameObject.FindGameObjectWithTag("tentchest").transform.position;


        if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.BadOre())
        {
            try
            {
                // The resource path is "Phrases/", then the modifier's phrasesPath when it is
                // non-empty, then "Porter". A load failure is caught and logged below, and so is
                // indexing an empty list (Random.Range(0, 0) yields 0).
                dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/" + (SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath != string.Empty ? SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath : "") + "Porter"));

                if (PC.OreCount() > 0 || PC.IngotsCount() > 0)
                {
                    // L.G is applied to the randomly chosen phrase before it is shown.
                    ShowDialogueWindow(L.G(dialogues[UnityEngine.Random.Range(0, dialogues.Count)].phrase));
                }
            }
            catch (Exception)
            {
                UnityEngine.Debug.Log("This character doesn't have dialogues: Porter");
            }
        }

        if (horse == null)
            horse = FindObjectOfType<HorseScript>();
    }

    void ShowDialogueWindow(string text)
    {
        dialogueText = string.Empty;
        StartCoroutine(TextAdder(text, 0));
        // The duration allows 0.1 s per character plus one second. For example, 30 characters give
        // 4 seconds, matching TextAdder's typing rate.
        textDuration = text.Length / 10f + 1f;
    }

    /// <summary>
    /// Appends character i, waits 0.1 s, then starts a fresh coroutine for i+1, so characters
    /// arrive one per 0.1 s. finalText must be non-empty because index 0 is read unchecked.
    /// </summary>
    private IEnumerator TextAdder(string finalText, int i)
    {
        dialogueText += finalText[i];
        yield return new WaitForSeconds(0.1f);

        if (++i < finalText.Length)
        {
            StartCoroutine(TextAdder(finalText, i));
        }
    }

    // Update is called once per frame
    void Update()
    {
        switch (state)
        {
            case PorterStates.CLIMBING:
                anim.Play("PorterClimbing");
                transform.eulerAngles = new Vector3(0, 0, 0);
                break;
            case PorterStates.TAKING:
                // The Distance > 0 test ends only on exact arrival. This works because MoveTowards
                // lands exactly on the target once within one step. The target keeps the porter's
                // own y and sits 2.1 units right of the horse.
                if (Vector2.Distance(transform.position, new Vector2(horse.transform.position.x + 2.1f, transform.position.y)) > 0)
                {
                    anim.Play("PorterWalk");
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(horse.transform.position.x + 2.1f, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    // Yaw is 0 while the target lies to the left, and 180 when it lies to the
                    // right or has just been reached.
                    transform.eulerAngles = new Vector3(0, ((transform.position.x - (horse.transform.position.x + 2.1f) > 0) ? 0 : 180), 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    anim.Play("PorterTaking");
                }

                break;

            case PorterStates.CARRYING:
                // The carry target is 0.5 units right of the tent position cached in
                // InitComponents, so later tent movement is ignored.
                if (Vector2.Distance(transform.position, new Vector2(tent.x + 0.5f, transform.position.y)) > 0)
                {
                    anim.Play("PorterCarrying");
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(tent.x + 0.5f, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    transform.eulerAngles = new Vector3(0, ((transform.position.x - (tent.x + 0.5f) > 0) ? 0 : 180), 0);
                }
                else
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                    anim.Play("PorterPutting");
                }

                break;
            case PorterStates.RETURN:
                // The return target uses a 2.0 offset, not the 2.1 used when taking.
                if (Vector2.Distance(transform.position, new Vector2(horse.transform.position.x + 2f, transform.position.y)) > 0)
                {
                    anim.Play("PorterWalk");
                    transform.position = Vector3.MoveTowards(transform.position, new Vector3(horse.transform.position.x + 2F, transform.position.y, transform.position.z), speed * Time.deltaTime);
                    transform.eulerAngles = new Vector3(0, ((transform.position.x - (horse.transform.position.x + 2f) > 0) ? 0 : 180), 0);
                }
                else
                {
                    anim.Play("PorterClimbingBack");
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }

                break;
            default:
                break;
        }
    }

    void OnGUI()
    {
        // The bubble stays hidden once the porter is returning.
        if (dialogueText.Length > 0 && state != PorterStates.RETURN)
        {
            GUI.skin = main;
            main.label.alignment = TextAnchor.UpperCenter;
            main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
            main.label.normal.textColor = Color.white;
            // GUI y runs downward, so screen y is flipped. The window is 22 by 11 Perc units
            // centred over the porter, and the label sits one unit inside it.
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            GUI.DrawTexture(new Rect(screenPos.x - Perc(11), (Screen.height - screenPos.y) - Perc(13.5f), Perc(22f), Perc(11f)), dialogueWindow);
            GUI.Label(new Rect(screenPos.x - Perc(10), (Screen.height - screenPos.y) - Perc(12.5f), Perc(20f), Perc(8f)), dialogueText);
        }
    }

    void GiveResources()
    {
        PC.AddResources();
        state = PorterStates.RETURN;
        // Each delivery makes later movement 0.25 faster, including this return walk.
        speed += 0.25f;
    }

    void GetAway()
    {
        // The horse is switched to RETURN before the porter is destroyed.
        horse.SetState(HorseStates.RETURN);
        Destroy(this.gameObject);
    }

    public void StartTaking()
    {
        // Every call shifts z by a further -2, so repeated calls accumulate.
        transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z - 2);
        state = PorterStates.TAKING;
    }

    public void StartCarrying()
    {
        state = PorterStates.CARRYING;
    }
}
