/*
 * Shows short speech bubbles above a fair speaker. Awake loads a phrase list from JSON resources
 * under Phrases/Faircontest. Once StartSpeaking sets active, Update counts a timer down and, with
 * speakingChance percent odds, starts Speaking. Speaking picks a random phrase, types it into
 * dialogueText through chained TextAdder coroutines, and clears speaking after the text has been
 * up long enough. OnGUI draws the bubble over the speaker's screen position while it speaks and
 * the game UI allows it; CryName swaps in a cry phrase set and speaks at once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FairSpeaker : MonoBehaviour
{
    /// <summary>
    /// Percent chance, on a 1 to 100 roll, that an expired timer leads to speech.
    /// </summary>
    public int speakingChance = 50;
    public SpeakerType type;
    private bool active, speaking;

    [SaLoIgnorable, SerializeField]
    private Texture2D dialogueWindow;
    [SaLoIgnorable, SerializeField]
    private string dialogueText;
    private float textDuration;

    [SerializeField]
    private List<Phrase> dialogues;
    [SerializeField]
    private GUISkin main;
    [SerializeField]
    private string itemsFolder;

    private float speakTimer;
    private Vector3 screenPos;

    /// <summary>
    /// Turns a percentage of the shorter screen side into pixels, shrinking as the camera zooms
    /// out. Example: 1920x1080 at orthographic size 6 gives Perc(10) = 108; at size 12 it gives 54.
    /// </summary>
    private float Perc(float rate)
    {
        float screenSize = Screen.height > Screen.width ? Screen.width : Screen.height;
        return screenSize / 100f * rate / (Camera.main.orthographicSize / 6f);
    }

    private void Awake()
    {
        if (type == SpeakerType.JEAN)
        {
            itemsFolder = "JeanPhrases";
        }
        else
        {
            // Random.Range(1, 101) yields 1 to 100, so non-Jean speakers use the Jean set 75% of
            // the time and Arthur's otherwise.
            itemsFolder = Random.Range(1, 101) <= 75 ? "Jean" : "Arthur";
        }
        // AddRange appends to whatever the serialized list already holds.
        dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Faircontest/" + itemsFolder));
    }

    private void Update()
    {
        if (active && !speaking)
        {
            // The timer drops 30 per unscaled second. The 90 to 149 reset gives about 3 to 5
            // seconds between attempts, and StartSpeaking's 200 to 349 gives about 6.7 to 11.6
            // seconds before the first.
            speakTimer -= Time.unscaledDeltaTime * 30f;
            if (speakTimer <= 0f)
            {
                if (Random.Range(1, 101) <= speakingChance)
                {
                    if (type == SpeakerType.JEAN)
                    {
                        string path = "Phrases/Faircontest/";
                        dialogues.Clear();
                        // Phrases are reloaded before each speech, and a tie in points picks the
                        // losing set.
                        if (SerializedSingleton<QuestsHandler>.Instance.GetPoints(1) > SerializedSingleton<QuestsHandler>.Instance.GetPoints(0))
                        {
                            itemsFolder = "JeanPhrases";
                        }
                        else
                        {
                            itemsFolder = "JeanPhrasesLosing";
                        }
                        dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>(path + itemsFolder));
                    }
                    StartCoroutine(Speaking());
                }
                speakTimer = Random.Range(90, 150);
            }
        }
    }

    public void StartSpeaking()
    {
        active = true;
        speakTimer = Random.Range(200, 350);
        StartCoroutine(Speaking());
    }

    public void CryName(int index)
    {
        string path = "Phrases/Faircontest/";
        active = speaking = false;
        StopAllCoroutines();
        dialogues.Clear();
        switch (index)
        {
            case 0:
                itemsFolder = "ArthurCry";
                break;
            case 1:
                itemsFolder = "JeanCry";
                break;
        }
        // An index other than 0 or 1 leaves itemsFolder unchanged, so the previous set is
        // reloaded.
        dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>(path + itemsFolder));
        active = true;
        // With the timer at 0, Update tries another speech as soon as this cry ends; for JEAN that
        // attempt first reloads the normal phrases.
        speakTimer = 0f;
        StartCoroutine(Speaking());
    }

    private IEnumerator Speaking()
    {
        // Needs at least one phrase, since Random.Range(0, Count) never returns Count.
        string text = dialogues[Random.Range(0, dialogues.Count)].phrase;
        ShowDialogueWindow(L.G(text));
        speaking = true;
        // ShowDialogueWindow sets textDuration before this wait reads it.
        yield return new WaitForSecondsRealtime(textDuration + 0.15f);
        speaking = false;
    }

    private void ShowDialogueWindow(string text)
    {
        dialogueText = string.Empty;
        StartCoroutine(TextAdder(text, 0));
        // Typing takes 0.1 s per character, so length/10 covers it and the extra 1 s keeps the
        // text readable. A 30-character phrase types for 3 s and stays up about 4.15 s in total.
        textDuration = text.Length / 10f + 1f;
    }

    /// <summary>
    /// Each call adds one character and starts the next call, so StopAllCoroutines ends the chain.
    /// Needs a non-empty string.
    /// </summary>
    private IEnumerator TextAdder(string finalText, int i)
    {
        dialogueText += finalText[i].ToString();
        yield return new WaitForSecondsRealtime(0.1f);
        int j = i;
        i = j + 1;
        if (i < finalText.Length)
        {
            StartCoroutine(TextAdder(finalText, i));
        }
    }

    private void OnGUI()
    {
        if (!speaking || SerializedSingleton<CheatsHandler>.Instance.uiDisabled || SerializedSingleton<InterfaceHandler>.Instance.final || !SerializedSingleton<InterfaceHandler>.Instance.CanBeShown() || Singleton<GameHandler>.Instance.menuOpen)
        {
            return;
        }
        if (Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.PAUSED)
        {
            return;
        }
        if (Singleton<GameHandler>.Instance.optionsCanvas.activeSelf || dialogueText.Length <= 0)
        {
            return;
        }

        GUI.skin = main;
        main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
        main.label.alignment = TextAnchor.UpperCenter;
        main.label.normal.textColor = Color.white;
        // WorldToScreenPoint counts y from the bottom while GUI counts from the top, hence
        // Screen.height - screenPos.y below.
        screenPos = Camera.main.WorldToScreenPoint(transform.position);
        if (type == SpeakerType.JEAN)
        {
            if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE)
            {
                // The bubble is centred on the speaker with its top Perc(20) above it. It is 20
                // wide here and 16 for other speakers, with the label inset by Perc(1) on each
                // side.
                GUI.DrawTexture(new Rect(screenPos.x - Perc(10f), Screen.height - screenPos.y - Perc(20f), Perc(20f), Perc(10f)), dialogueWindow);
                GUI.Label(new Rect(screenPos.x - Perc(9f), Screen.height - screenPos.y - Perc(19f), Perc(18f), Perc(8f)), dialogueText);
            }
        }
        else
        {
            GUI.DrawTexture(new Rect(screenPos.x - Perc(8f), Screen.height - screenPos.y - Perc(19f), Perc(16f), Perc(10f)), dialogueWindow);
            GUI.Label(new Rect(screenPos.x - Perc(7f), Screen.height - screenPos.y - Perc(18f), Perc(14f), Perc(8f)), dialogueText);
        }
    }
}
