/*
 * Drives an options menu. It fills the resolution dropdown from the display's modes, restores the
 * saved language and volume levels, and answers UI callbacks by storing values in PlayerPrefs and
 * reapplying them. Each volume callback saves its slider and then calls SetSound, which pushes all
 * stored levels back into the sliders and notifies AudioController. Resolution and fullscreen
 * changes end in SetUISize, which refits every CanvasScaler for the new aspect ratio. Translation
 * relies on InitTranslation having captured the original texts before TextChange runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class SettingsManager : MonoBehaviour {
	[Range(0.0f, 1.0f)]
	public float overallLevel;
	[Range(0.0f, 1.0f)]
	public float soundLevel;
	[Range(0.0f, 1.0f)]
	public float musicLevel;
	[Range(0.0f, 1.0f)]
	public float ambienceLevel;
    [SerializeField]
    private Toggle fullScreenToggle;
    [SerializeField]
    private Slider overallScroll;
    [SerializeField]
    private Slider soundScroll;
    [SerializeField]
    private Slider musicScroll;
    [SerializeField]
    private Slider ambienceScroll;
    public List<Vector2Int> resolutions;
    [SerializeField]
    private TMP_Dropdown resolutionDropdown;
    [SerializeField]
    private TMP_Dropdown languageDropdown;
    [SerializeField]
    private List<TMP_Text> texts;
    [SerializeField]
    private List<string> defaultTexts = new List<string>();

    /// <summary>
    /// Returns rate percent of the shorter screen side; at 1920x1080, Perc(10) is 108.
    /// </summary>
    public static float Perc(float rate) {
        float min = Screen.height > Screen.width ? Screen.width : Screen.height;
        return (min / 100) * rate;
    }

    /// <summary>
    /// Counts down 30 units per second in Update, so it runs out about one second after load.
    /// SetResolution does nothing until then, so the dropdown value assigned in Start does not
    /// resize the screen.
    /// </summary>
    private float startingTimer = 30.0f;

    private void Start() {
        resolutionDropdown.ClearOptions();
        
        for(int i = 0; i < Screen.resolutions.Length; i++) {
            // Find returns (0,0) when no entry matches, so only resolutions not yet listed are
            // added. Options and list grow together, which keeps each dropdown index equal to its
            // list index.
            if(resolutions.Find(x => x.x == Screen.resolutions[i].width && x.y == Screen.resolutions[i].height) == new Vector2Int(0, 0)) {
                resolutionDropdown.options.Add(new TMP_Dropdown.OptionData() { text = Screen.resolutions[i].width + "x" + Screen.resolutions[i].height });
                resolutions.Add(new Vector2Int(Screen.resolutions[i].width, Screen.resolutions[i].height));
            }
        }

        // If the current resolution is not listed, Find gives (0,0) and IndexOf then gives -1.
        resolutionDropdown.value = resolutions.IndexOf(resolutions.Find(x => x.x == Screen.currentResolution.width && x.y == Screen.currentResolution.height));
        fullScreenToggle.isOn = Screen.fullScreen;
        // Captures the untranslated texts before SetLanguage translates them.
        InitTranslation();
        languageDropdown.value = PlayerPrefs.GetInt("HammerAndHandLanguageInt");

        SetLanguage();
        SetSound();
        SetUISize();
    }

    private void Update() {
        if(startingTimer > 0.0f) {
            startingTimer -= Time.deltaTime * 30.0f;
        }
    }

    public void StartGame() {
        Application.LoadLevel(2);
    }

    public void SetLanguage() {
        Locale.SetLanguage(languageDropdown.value);
        PlayerPrefs.SetInt("HammerAndHandLanguageInt", languageDropdown.value);
        TextChange();
    }

    private void SetUISize() {
        string aspect = "";

        // For example, 1920/1080 is about 1.78, giving 16:9 and leaving the scalers untouched;
        // 1440/960 is 1.5, giving 3:2; 1024/768 is about 1.33, giving 4:3. The last two set every
        // CanvasScaler to match width.
        if(Camera.main.aspect >= 1.7f) {
            aspect = "16:9";
        }else if(Camera.main.aspect >= 1.5f) {
            aspect = "3:2";
        }else{
            aspect = "4:3";
        }

        switch(aspect) {
            case "16:9":
                break;
            case "3:2":
                foreach(CanvasScaler scaler in FindObjectsOfType<CanvasScaler>()) {
                    scaler.matchWidthOrHeight = 0f;
                }
                break;
            case "4:3":
                foreach(CanvasScaler scaler in FindObjectsOfType<CanvasScaler>()) {
                    scaler.matchWidthOrHeight = 0f;
                }
                break;
        }
    }

    private void InitTranslation() {
        defaultTexts.Clear();

        foreach(TMP_Text txt in texts) {
            defaultTexts.Add(txt.text);
        }
    }

    /// <summary>
    /// Texts and defaultTexts are paired by index, so InitTranslation must have run over the same
    /// texts list. While the default language is active, the translated strings replace the stored
    /// originals.
    /// </summary>
    public void TextChange() {
        int counter = 0;

        foreach(TMP_Text txt in texts) {
            txt.text = L.G(defaultTexts[counter]);
            counter++;
        }

        if(Locale.currentLanguage == Locale.DefaultLanguage) {
            defaultTexts.Clear();
            
            foreach(TMP_Text txt in texts) {
                defaultTexts.Add(txt.text);
            }
        }

        InterfaceHandler.Instance.UpdateOrderPanelLanguage();
    }

    private void SetSound() {
        float overall = PlayerPrefs.GetFloat("OverallLevel", 1.0f);
        float sound = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
        float music = PlayerPrefs.GetFloat("MusicLevel", 0.5f);
        float ambience = PlayerPrefs.GetFloat("AmbienceLevel", 0.5f);


        // Reloads the stored values into the sliders so they match PlayerPrefs before
        // AudioController.SetSound is called.
        overallScroll.value = overall;
        soundScroll.value = sound;
        musicScroll.value = music;
        ambienceScroll.value = ambience;

        AudioController.Instance.SetSound();
    }

    public void SetResolution(int value) {
        if(startingTimer <= 0.0f) {
            // Uses the dropdown's current index, not the value argument, as the index into
            // resolutions.
            Screen.SetResolution(resolutions[resolutionDropdown.value].x, resolutions[resolutionDropdown.value].y, Screen.fullScreen);
            SetUISize();
        }
    }

    public void SetFullscreen() {
        StartCoroutine(WaitForScreenChange(fullScreenToggle.isOn));
    }

    private IEnumerator WaitForScreenChange(bool fullscreen) {
        // Records the size before toggling, waits two frames for the mode switch, then reapplies
        // that size with the new fullscreen flag and refits the UI.
        int width = Screen.width;
        int height = Screen.height;

        Screen.fullScreen = fullscreen;

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        Screen.SetResolution(width, height, Screen.fullScreen);
        SetUISize();
    }

    public void SetOverall(Slider lvl) {
        overallLevel = lvl.value;
        PlayerPrefs.SetFloat("OverallLevel", overallLevel);
        SetSound();
    }

    public void SetSound(Slider lvl) {
        soundLevel = lvl.value;
        PlayerPrefs.SetFloat("SoundLevel", soundLevel);
        SetSound();
    }

    public void SetMusic(UnityEngine.UI.Slider lvl) {
        musicLevel = lvl.value;
        PlayerPrefs.SetFloat("MusicLevel", musicLevel);
        SetSound();
    }

    public void SetAmbience(UnityEngine.UI.Slider lvl) {
        ambienceLevel = lvl.value;
        PlayerPrefs.SetFloat("AmbienceLevel", ambienceLevel);
        SetSound();
    }
}
