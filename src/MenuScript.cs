/*
 * Runs the main menu. Awake saves the untranslated label texts, and Start fills the resolution,
 * fullscreen and language controls, applies the stored volumes and labels the run slots. Picking
 * an empty slot opens game-type selection; picking a filled slot opens its saves, four per page.
 * slotIndex and sceneType hold the player's earlier picks until a start method writes them to
 * PlayerPrefs and loads a scene asynchronously.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.SceneManagement;

/// <summary>
/// One run-slot row; its position in runNames is the slot ID that LoadRuns passes to HasRun and
/// GetRunType.
/// </summary>
[Serializable]
public class Run
{
    public TMP_Text text;
    public Button deleteButton;
    public Image deletePicture;
}

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// Set by TutorialChoice and 0 until then; the start methods store Campaign 1 for type 0 and
    /// Campaign 0 for type 1.
    /// </summary>
    private int sceneType;

    [Range(0f, 1f)]
    public float overallLevel; 
    [Range(0f, 1f)]
    public float soundLevel;
    [Range(0f, 1f)]
    public float musicLevel;
    [Range(0f, 1f)]
    public float ambienceLevel;

    // Resolutions feature
    public List<Vector2Int> resolutions;
    // Metric for settings
    public static float Perc(float rate)
    {
        // Gives rate percent of the shorter screen side, e.g. at 1920x1080 with rate 10: 1080 /
        // 100 * 10 = 108.
        return (Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate;
    }

    /// <summary>
    /// Original text of each entry in texts, in the same order; TextChange uses these as lookup
    /// keys.
    /// </summary>
    public List<string> defaultTexts = new List<string>();

    [SerializeField]
    private Slider overallScroll;
    [SerializeField]
    private Slider soundScroll;

    [SerializeField]
    private Slider musicScroll;

    [SerializeField]
    private Slider ambienceScroll;

    [SerializeField]
    private Toggle fullScreenToggle;

    [SerializeField]
    private TMP_Text versionText;

    [SerializeField]
    private TMP_Dropdown resolutionDropdown;

    [SerializeField]
    private TMP_Dropdown languageDropdown;

    [SerializeField]
    private List<TMP_Text> texts;

    private AudioSource thissource;

    [SerializeField]
    private GameObject loading;

    [SerializeField]
    private GameObject chooseTutorial;

    [SerializeField]
    private GameObject chooseRun;

    [SerializeField]
    private GameObject chooseSave;

    [SerializeField]
    private GameObject chooseType;

    [SerializeField]
    private GameObject runDeleteSure;

    [SerializeField]
    private List<Run> runNames;

    [SerializeField]
    private RectTransform saveGrid;

    [SerializeField]
    private SaveButtonScript saveButton;


    private int saveIndex = 0;
    /// <summary>
    /// Slot chosen in LoadGame or DeleteRun; later stored as RunID and used to fetch that slot's
    /// saves.
    /// </summary>
    public int slotIndex = 0;

    /// <summary>
    /// Update lowers this by 30 per second, so SetResolution does nothing for about the first
    /// second after load.
    /// </summary>
    private float startingTimer = 30f;

    private void Awake()
    {
        PlayerPrefs.SetInt("Fromfair", 0);

        // Runs in Awake, before Start reaches TextChange, so the keys are captured before the
        // labels are overwritten with translations.
        InitTranslation();
        SaveLoadManager.IsNewGame = true;
        // Default time flow for this scene
        Time.timeScale = 1f;
        versionText.text = ApplicationVersion.GetVersion();
    }

    // Start is called before the first frame update
    void Start()
    {
        L.Init();
        Translation();
    }
    

    private void Translation()
    {
        thissource = GetComponent<AudioSource>();

        resolutionDropdown.ClearOptions();

        for (int i = 0; i < Screen.resolutions.Length; i++)
        {
            // Find returns the default (0,0) when no stored size matches, so each width and height
            // is added once, even when Screen.resolutions lists it at several refresh rates.
            if (resolutions.Find(x => x.x == Screen.resolutions[i].width && x.y == Screen.resolutions[i].height) == (new Vector2Int(0, 0)))
            {
                resolutionDropdown.options.Add(new TMP_Dropdown.OptionData() { text = Screen.resolutions[i].width + "x" + Screen.resolutions[i].height });
                resolutions.Add(new Vector2Int(Screen.resolutions[i].width, Screen.resolutions[i].height));
            }
        }

        // Options and list entries are appended in step, so the list index of the current
        // resolution selects its matching option.
        resolutionDropdown.value = resolutions.IndexOf(resolutions.Find(x => x.x == Screen.currentResolution.width && x.y == Screen.currentResolution.height));

        fullScreenToggle.isOn = Screen.fullScreen;

        bool isRussianLanguage = Application.systemLanguage == SystemLanguage.Russian;
        languageDropdown.value = PlayerPrefs.GetInt("HammerAndHandLanguageInt", isRussianLanguage ? 1 : 0);

        SetLanguage();
        SetSound();
        
        LoadRuns();
    }

    /// <summary>
    /// A stored run shows its run type and enables its delete button; an empty slot shows the
    /// translated new-game label with deletion disabled.
    /// </summary>
    private void LoadRuns()
    {
        for(int i = 0; i < runNames.Count; i++)
        {
            if(Singleton<MenuSaveHandler>.Instance.HasRun(i))
            {
                runNames[i].text.text = Singleton<MenuSaveHandler>.Instance.GetRunType(i);
                runNames[i].deleteButton.interactable = true;
            }
            else
            {
                runNames[i].text.text = L.G("NewGameSlot");
                runNames[i].deleteButton.interactable = false;
            }

        }
    }

    public void OpenRuns()
    {
        // Empties the save grid; ChooseSave only adds buttons, so this gives it a blank page.
        foreach (Transform child in this.saveGrid.transform)
            GameObject.Destroy(child.gameObject);
        chooseRun.SetActive(true);
    }


    // Update is called once per frame
    void Update()
    {
        if (startingTimer > 0)
        {
            startingTimer -= Time.deltaTime * 30;
        }
    }

    public void LoadGame(int slotID)
    {
        // Set before branching because ChooseSave and the later start methods read slotIndex.
        slotIndex = slotID;
        chooseRun.SetActive(false);
        if (!Singleton<MenuSaveHandler>.Instance.HasRun(slotID))
        {
            ChooseType();
        }
        else
        {
            ChooseSave();
        }
    }

    public void DeleteRun(int slotID)
    {
        slotIndex = slotID;
        chooseRun.SetActive(false);
        runDeleteSure.SetActive(true);
        LoadRuns();
    }

    public void DeleteRunAccept()
    {
        Singleton<MenuSaveHandler>.Instance.DeleteRun(slotIndex);
        runDeleteSure.SetActive(false);
        chooseRun.SetActive(true);
        LoadRuns();
    }

    public void DeleteRunCancel()
    {
        runDeleteSure.SetActive(false);
        chooseRun.SetActive(true);
        LoadRuns();
    }

    /// <summary>
    /// Stores the slot, the save's day and its mode string in PlayerPrefs, then shows the loading
    /// overlay and loads SampleScene.
    /// </summary>
    public void LoadSave(SaveInfo saveInfo)
    {
        PlayerPrefs.SetInt("RunID", slotIndex);
        PlayerPrefs.SetInt("DayID", saveInfo.day);
        PlayerPrefs.SetString("Mode", saveInfo.modeInfo);
        loading.SetActive(true);
        SceneManager.LoadSceneAsync("SampleScene");
    }

    private void ChooseType()
    {
        chooseRun.SetActive(false);
        chooseType.SetActive(true);
    }

    private void ChooseSave()
    {
        chooseRun.SetActive(false);
        chooseSave.SetActive(true);
        saveIndex = 0;
        // Both branches show page 0 as saves 0 through min(count, 4) - 1; e.g. 6 saves give
        // buttons 0 to 3.
        if (Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex).Count >= 4)
            for (int i = 0; i < Math.Min(Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex).Count, 4); i++)
            {
                InitSaveButton(i);
            }
        else
        {
            for (int i = 0; i < Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex).Count; i++)
            {
                InitSaveButton(i);
            }
        }
    }

    public void SaveRightButton()
    {
        // Advances only if saves exist past this page. With 10 saves: page 0 goes to 1 (10 > 4),
        // page 1 goes to 2 (10 > 8), and page 2 stays (10 > 12 fails). Page 2 shows saves 8 and 9.
        if (Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex).Count > (saveIndex * 4 + 4))
        {
            foreach (Transform child in saveGrid.transform)
                GameObject.Destroy(child.gameObject);
            saveIndex += 1;
            for (int i = saveIndex * 4; i < Math.Min(Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex).Count, (saveIndex * 4 + 4)); i++)
            {
                InitSaveButton(i);
            }
        }
    }

    public void SaveLeftButton()
    {
        if (saveIndex > 0)
        {
            foreach (Transform child in saveGrid.transform)
                GameObject.Destroy(child.gameObject);
            saveIndex -= 1;
            for (int i = saveIndex * 4; i < Math.Min(Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex).Count, (saveIndex * 4 + 4)); i++)
            {
                InitSaveButton(i);
            }
        }
    }


    private void InitSaveButton(int ID)
    {
        // Clones the template into the grid, attaches save ID of the current slot and shows its
        // ToString on the first child; ID must be below the save count.
        var newButton = Instantiate<SaveButtonScript>(saveButton, saveGrid);               
        newButton.thisInfo = Singleton<MenuSaveHandler>.Instance.GetSavesList(slotIndex)[ID];
        newButton.transform.GetChild(0).GetComponent<TMP_Text>().text = newButton.thisInfo.ToString();
    }

    public void TutorialChoice(int _type)
    {
        sceneType = _type;
        chooseTutorial.SetActive(true);
    }

    public void StartTutorial()
    {
        PlayerPrefs.SetInt("RunID", slotIndex);
        switch (sceneType)
        {
            case 0:
                PlayerPrefs.SetInt("Campaign", 1);
                break;
            case 1:
                PlayerPrefs.SetInt("Campaign", 0);
                break;
        }
        PlayerPrefs.SetInt("Tutorial", 1);
        SceneManager.LoadSceneAsync("TutorialFather");
    }

    public void StartGame()
    {
        PlayerPrefs.SetInt("RunID", slotIndex);
        PlayerPrefs.SetInt("Tutorial", 0);
        loading.SetActive(true);
        // Type 0 loads SampleScene if the slot already has a run and the Tutorial scene if it does
        // not; type 1 always loads SampleScene.
        switch (sceneType)
        {
            case 0:
                PlayerPrefs.SetInt("Campaign", 1);
                if (Singleton<MenuSaveHandler>.Instance.HasRun(slotIndex))
                {
                    SceneManager.LoadSceneAsync("SampleScene");
                }
                else
                {
                    SceneManager.LoadSceneAsync("Tutorial");
                }
                break;
            case 1:
                PlayerPrefs.SetInt("Campaign", 0);
                SceneManager.LoadSceneAsync("SampleScene");
                break;
        }
    }

    public void SetLanguage()
    {
        Debug.LogError("Language set: " + languageDropdown.value);
        Locale.SetLanguage(languageDropdown.value);
        // Uses the same key Translation reads, then relabels the texts and the slot names in the
        // new language.
        PlayerPrefs.SetInt("HammerAndHandLanguageInt", languageDropdown.value);
        TextChange();
        LoadRuns();
    }

    private void InitTranslation()
    {
        defaultTexts.Clear();
        foreach (var text in texts)
        {
            defaultTexts.Add(text.text);
        }
    }

    private void TextChange()
    {
        int i = 0;
        foreach (var text in texts)
        {
            // Looks up each label by its original text, so texts and defaultTexts must keep the
            // same length and order.
            text.text = L.G(defaultTexts[i]);
            i += 1;
        }
    }
    
    private void SetSound()
    {
        // Stored levels default to 1 overall and 0.5 for the rest; the menu source plays at
        // overall times music, e.g. 1 * 0.5 = 0.5.
        float overall = PlayerPrefs.GetFloat("OverallLevel", 1f);
        float sound = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
        float music = PlayerPrefs.GetFloat("MusicLevel", 0.5f);
        float ambience = PlayerPrefs.GetFloat("AmbienceLevel", 0.5f);

        thissource.volume = overall * music;

        overallScroll.value = overall;
        soundScroll.value = sound;
        musicScroll.value = music;
        ambienceScroll.value = ambience;
    }

    public void Quit()
    {
        Application.Quit();
    }

    public void SetResolution(int value)
    {
        // Takes the index from the dropdown, not from the argument, and keeps the current
        // fullscreen state.
        if (startingTimer <= 0)
            Screen.SetResolution(resolutions[resolutionDropdown.value].x, resolutions[resolutionDropdown.value].y, Screen.fullScreen);
    }

    public void SetFullscreen()
    {
        StartCoroutine(WaitForScreenChange(fullScreenToggle.isOn));
    }

    /// <summary>
    /// Saves the window size before the mode switch, waits two end-of-frame points, then reapplies
    /// that size with the new fullscreen state.
    /// </summary>
    IEnumerator WaitForScreenChange(bool fullscreen)
    {
        int width = Screen.width;
        int height = Screen.height;
        Screen.fullScreen = fullscreen;
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        Screen.SetResolution(width, height, Screen.fullScreen);
    }

    /// <summary>
    /// Overall and music feed the menu source volume, so these two setters call SetSound() again
    /// after saving.
    /// </summary>
    public void SetOverall(Slider lvl)
    {
        overallLevel = lvl.value;
        PlayerPrefs.SetFloat("OverallLevel", overallLevel);
        SetSound();
    }

    public void SetSound(Slider lvl)
    {
        soundLevel = lvl.value;
        PlayerPrefs.SetFloat("SoundLevel", soundLevel);
    }
    public void SetMusic(Slider lvl)
    {
        musicLevel = lvl.value;
        PlayerPrefs.SetFloat("MusicLevel", musicLevel);
        SetSound();
    }
    public void SetAmbience(Slider lvl)
    {
        ambienceLevel = lvl.value;
        PlayerPrefs.SetFloat("AmbienceLevel", ambienceLevel);
    }
}
