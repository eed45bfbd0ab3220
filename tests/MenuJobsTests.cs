/*
 * Tests that drive the main menu and the in-game options by calling the same handlers their
 * buttons call, then check the active scene, PlayerPrefs and component state. OpenMenu loads the
 * menu scene and steps one frame before looking up the MenuScript. Field reads serialized fields
 * by reflection, so tests can reach sliders, dropdowns and panels the classes do not expose.
 * Handlers read their controls, so each test sets a control's value first and only then calls the
 * handler. PlayerPrefs carry state from one step of a test to the next, and Locale's static
 * language is reset in the constructor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>From the menu: the run slots and their saves, a new campaign, the volume
/// sliders, display and language, leaving the game, and a saved day loaded through the menu's own save button. UI
/// buttons are called as their onClick calls them.</summary>
public class MenuJobsTests : Engine
{
    // The language is a static of Locale; each test starts in the default one.
    public MenuJobsTests() => Locale.currentLanguage = Locale.DefaultLanguage;

    /// <summary>
    /// Looks up a public or non-public instance field on the runtime type. A misspelled name makes
    /// GetField return null, so GetValue throws, and a wrong T makes the cast throw.
    /// </summary>
    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    static MenuScript OpenMenu()
    {
        EngineHost.LoadScene("MenuScene");
        // The step lets the scene's start-up code run, so the menu's lists and controls are filled
        // before the tests read them.
        EngineHost.Step();
        return Object.FindObjectOfType<MenuScript>();
    }

    /// <summary>A slider of the panel moved to that value, as the player drags it.</summary>
    static Slider Slide(object panel, string field, float value)
    {
        Slider slider = Field<Slider>(panel, field);
        slider.value = value;
        // The slider is returned so a call can pass it straight to a handler that takes the moved
        // slider.
        return slider;
    }

    /// <summary>
    /// One label per run slot, in list order, so index 0 is slot 0.
    /// </summary>
    static List<string> Slots(MenuScript menu) => Field<List<Run>>(menu, "runNames").ConvertAll(run => run.text.text);

    [Fact]
    public void MenuLabelsEachRunSlotListsItsSavesAndDeletesOne()
    {
        // Saves made in the sample scene go to the slot named by RunID, here slot 1.
        PlayerPrefs.SetInt("RunID", 1);
        EngineHost.LoadScene("SampleScene");
        EngineHost.Step();
        foreach (int day in new[] { 5, 10, 11, 12 })     // slot 1 holds a sandbox run, saved night by night
        {
            DayNightHandler.Instance.Days = day;
            // Each Save records the current day, so four saves go into slot 1.
            Singleton<SaveHandler>.Instance.Save();
        }
        MenuScript menu = OpenMenu();
        // The empty slot 0 reads "New Game", and the filled slot shows its mode.
        Assert.Equal(new List<string> { "New Game", "sandbox" }, Slots(menu));
        // An empty slot offers nothing to delete.
        Assert.False(Field<List<Run>>(menu, "runNames")[0].deleteButton.interactable);
        Assert.False(Field<GameObject>(menu, "chooseRun").activeSelf);   // the panels open as the buttons open them
        Click<MenuScript>("LoadGame", 1);
        // Checkpoints stay (day 10, as day 11 follows it); day 12 replaced day 11; days sort by number.
        Assert.Equal(new[] { "5", "10", "12" }, Object.FindObjectsOfType<SaveButtonScript>().Select(b => b.GetComponentInChildren<TMP_Text>().text));

        // Deleting goes through a confirmation panel; only DeleteRunAccept clears the slot, after
        // which both slots read "New Game".
        Click<MenuScript>("OpenRuns");
        Click<MenuScript>("DeleteRun", 1);
        Assert.True(Field<GameObject>(menu, "runDeleteSure").activeSelf);
        Click<MenuScript>("DeleteRunAccept");
        Assert.Equal(new List<string> { "New Game", "New Game" }, Slots(menu));
    }

    [Fact]
    public void NewCampaignOnAnEmptySlotOpensThePrologue()
    {
        MenuScript menu = OpenMenu();
        GameObject chooseType = Field<GameObject>(menu, "chooseType"), chooseTutorial = Field<GameObject>(menu, "chooseTutorial");
        Assert.False(chooseType.activeSelf);

        // Choosing an empty slot opens the game-type chooser instead of a list of saves.
        Click<MenuScript>("LoadGame", 1);
        Assert.True(chooseType.activeSelf);
        Click<MenuScript>("TutorialChoice", 0);
        Assert.True(chooseTutorial.activeSelf);
        Click<MenuScript>("StartGame");
        // StartGame writes the chosen slot, campaign flag and tutorial flag before the new scene
        // loads.
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("RunID"), PlayerPrefs.GetInt("Campaign"), PlayerPrefs.GetInt("Tutorial")));

        // The scene switch takes effect only after a frame.
        EngineHost.Step();
        Assert.Equal("Tutorial", SceneManager.GetActiveScene().name);
        Assert.True(Singleton<GameHandler>.Instance.campaign);
        Assert.Equal(GameHandler.GameModes.campaign, Singleton<GameHandler>.Instance.gameMode);
    }

    [Fact]
    public void MenuSlidersSetTheMusicVolumeAndComeBackWhenTheMenuReopens()
    {
        MenuScript menu = OpenMenu();
        AudioSource music = menu.GetComponent<AudioSource>();
        Assert.Equal(0.5, music.volume, 3);   // defaults: overall 1 × music 0.5

        // Each slider is moved first and then its handler is called with it, as the slider's
        // callback would do.
        Click<MenuScript>("SetOverall", Slide(menu, "overallScroll", 0.5f));
        Click<MenuScript>("SetMusic", Slide(menu, "musicScroll", 0.2f));
        Click<MenuScript>("SetSound", Slide(menu, "soundScroll", 0.3f));
        Click<MenuScript>("SetAmbience", Slide(menu, "ambienceScroll", 0.4f));
        // The menu's music is overall × music, 0.5 × 0.2 = 0.1; the sound and ambience levels do
        // not change it.
        Assert.Equal(0.1, music.volume, 3);   // only the music plays in the menu
        // The default of 0f means a level that was never stored fails the comparison.
        Assert.Equal((0.5f, 0.3f, 0.2f, 0.4f), (PlayerPrefs.GetFloat("OverallLevel", 0f), PlayerPrefs.GetFloat("SoundLevel", 0f),
            PlayerPrefs.GetFloat("MusicLevel", 0f), PlayerPrefs.GetFloat("AmbienceLevel", 0f)));

        // Reloading the menu restores both the sliders and the music volume from the stored
        // levels.
        menu = OpenMenu();
        Assert.Equal(0.1, menu.GetComponent<AudioSource>().volume, 3);
        Assert.Equal((0.5f, 0.3f, 0.2f, 0.4f), (Field<Slider>(menu, "overallScroll").value, Field<Slider>(menu, "soundScroll").value,
            Field<Slider>(menu, "musicScroll").value, Field<Slider>(menu, "ambienceScroll").value));
    }

    [Fact]
    public void OptionsSlidersInGameSetTheMusicTheWorkersAndEachSoundOfItsKind()
    {
        EngineHost.LoadScene("SampleScene");
        EngineHost.Step();
        AudioSource ambience = Object.FindObjectOfType<AudioEntity>().GetComponent<AudioSource>();   // the village's
        SettingsManager options = Object.FindObjectOfType<SettingsManager>();
        AudioSource music = Object.FindObjectOfType<AudioController>().GetComponent<AudioSource>();
        AudioSource worker = Object.FindObjectOfType<SmithScript>().GetComponent<AudioSource>();

        Click<SettingsManager>("SetOverall", Slide(options, "overallScroll", 0.5f));
        // Each kind starts at 0.5, so an overall of 0.5 gives 0.5 × 0.5 = 0.25 for the music, the
        // worker and the ambience.
        Assert.Equal((0.25, 0.25, 0.25), ((double)music.volume, (double)worker.volume, (double)ambience.volume));

        Click<SettingsManager>("SetSound", Slide(options, "soundScroll", 0.8f));
        Click<SettingsManager>("SetMusic", Slide(options, "musicScroll", 0.2f));
        Click<SettingsManager>("SetAmbience", Slide(options, "ambienceScroll", 0.4f));
        // Each source is overall × its own kind: music 0.5 × 0.2 = 0.1, the worker's sound 0.5 ×
        // 0.8 = 0.4, ambience 0.5 × 0.4 = 0.2.
        Assert.Equal(0.1, music.volume, 3);
        Assert.Equal(0.4, worker.volume, 3);
        Assert.Equal(0.2, ambience.volume, 3);
    }

    [Fact]
    public void MenuResolutionWaitsOutTheFirstSecondAndFullscreenKeepsTheSize()
    {
        MenuScript menu = OpenMenu();
        TMP_Dropdown resolution = Field<TMP_Dropdown>(menu, "resolutionDropdown");
        resolution.value = 0;
        // The call comes inside the first second, so the resolution is left as it was.
        Click<MenuScript>("SetResolution", 0);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));   // the dropdown being filled on start

        // Running 61 frames carries the menu past the first-second guard, so the next call applies
        // entry 0, 1280×720.
        EngineHost.RunFrames(61);
        Click<MenuScript>("SetResolution", 0);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));

        Field<Toggle>(menu, "fullScreenToggle").isOn = false;
        // Two frames are run before checking, then the window must have left fullscreen while
        // keeping 1280×720.
        Click<MenuScript>("SetFullscreen");
        EngineHost.RunFrames(2);
        Assert.False(Screen.fullScreen);
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    [Fact]
    public void OptionsFitTheInterfaceToANarrowScreenAndChangeTheResolutionAfterTheFirstSecond()
    {
        // The resolution is set before the scene loads so the scaler's start-up check sees a 4:3
        // screen.
        Screen.SetResolution(1024, 768, true);   // a 4:3 screen
        EngineHost.LoadScene("SampleScene");
        CanvasScaler scaler = Object.FindObjectOfType<CanvasScaler>();   // the interface's, matched on height
        Assert.Equal(1f, scaler.matchWidthOrHeight);
        EngineHost.Step();
        // 1024 / 768 ≈ 1.33 is below 3:2, so the scaler switches from matching the height (1) to
        // matching the width (0).
        Assert.Equal(0f, scaler.matchWidthOrHeight);   // narrower than 3:2 matches the width

        SettingsManager options = Object.FindObjectOfType<SettingsManager>();
        Field<TMP_Dropdown>(options, "resolutionDropdown").value = 3;
        // Entry 3 of the options' list is 1920×1080, but like the menu's list it is ignored until
        // the first second has passed.
        Click<SettingsManager>("SetResolution", 3);
        Assert.Equal((1024, 768), (Screen.width, Screen.height));
        EngineHost.RunFrames(61);
        Click<SettingsManager>("SetResolution", 3);
        Assert.Equal((1920, 1080), (Screen.width, Screen.height));
    }

    [Fact]
    public void LanguageChosenInTheMenuTranslatesTheGameAndTheOneChosenThereTheMenu()
    {
        MenuScript menu = OpenMenu();
        // Language entry 1 is chosen in the menu, then a game is started in slot 0 so the options
        // panel can be checked in play.
        Field<TMP_Dropdown>(menu, "languageDropdown").value = 1;
        Click<MenuScript>("SetLanguage");
        Click<MenuScript>("LoadGame", 0);
        Click<MenuScript>("TutorialChoice", 1);
        Click<MenuScript>("StartGame");
        EngineHost.Step();

        SettingsManager options = Object.FindObjectOfType<SettingsManager>();
        TMP_Text label = Field<List<TMP_Text>>(options, "texts")[0];   // the options' label
        // A further frame lets the options translate their labels into the stored language.
        EngineHost.Step();
        TMP_Dropdown language = Field<TMP_Dropdown>(options, "languageDropdown");
        Assert.Equal((1, "Новая игра"), (language.value, label.text));

        language.value = 0;
        Click<SettingsManager>("SetLanguage");
        // Switching back in the options relabels at once and stores index 0 under the language key
        // the menu reads.
        Assert.Equal(("New Game", 0), (label.text, PlayerPrefs.GetInt("HammerAndHandLanguageInt")));

        Click<InterfaceHandler>("LoadMenu");
        EngineHost.Step();
        menu = Object.FindObjectOfType<MenuScript>();
        EngineHost.Step();
        // The reopened menu shows the stored language in its dropdown and labels the empty slot 1
        // in it.
        Assert.Equal((0, "New Game"), (Field<TMP_Dropdown>(menu, "languageDropdown").value, Slots(menu)[1]));
    }

    [Fact]
    public void MenuButtonLeavesAStoppedGameForARunningMenuWhichOpensTheSocialLinkAndQuits()
    {
        EngineHost.LoadScene("SampleScene");
        EngineHost.Step();
        // With the game stopped, leaving for the menu must still leave the menu running at a time
        // scale of 1.
        Singleton<GameHandler>.Instance.SetTime(0);   // the game stopped
        Click<InterfaceHandler>("LoadMenu");
        EngineHost.Step();
        Assert.Equal("MenuScene", SceneManager.GetActiveScene().name);
        // The GameHandler does not outlive the scene it belongs to.
        Assert.Null(Object.FindObjectOfType<GameHandler>());
        Assert.Equal(1f, Time.timeScale);

        var log = new List<string>();
        // Engine messages are captured so the URL request made by Open can be checked.
        EngineHost.Logged += (level, text) => log.Add(text);
        Object.FindObjectOfType<SocialButton>().link = "https://example.org/smithy";   // the Inspector's link
        Click<SocialButton>("Open");
        Assert.Contains("OpenURL: https://example.org/smithy", log);

        Click<MenuScript>("Quit");
        Assert.True(EngineHost.QuitRequested);
    }

    /// <summary>
    /// Pieces come in the order GetComponentsInChildren returns them, so the comparison after
    /// loading also checks that the order is kept.
    /// </summary>
    static List<(FurnitureTypes, float)> Pieces(string room) =>
        Smithy.Named<RoomScript>(room).GetComponentsInChildren<FurnitureScript>().Select(f => (f.state, f.transform.position.x)).ToList();

    /// <summary>Saved with a dialogue open (the hint the first click on a hired worker plays), as the save before the
    /// fair is made in a dialogue; a room built and furnished in play, one of its pieces sold.</summary>
    [Fact]
    public void SavedDayComesBackThroughTheMenusSaveButtonWithItsWorkersRoomsCoinsAndDialogueAndWithoutErrors()
    {
        // The day is saved into slot 0, which the menu's LoadGame then opens.
        PlayerPrefs.SetInt("RunID", 0);
        Smithy.Start();
        RoomScript room = Smithy.SecondLivingRoom();
        Button("Build");
        Button("SellFurniture");
        // The last piece in the room is the chair, sold through the sell dialog.
        Smithy.Click(room.GetComponentsInChildren<FurnitureScript>().Last());   // the chair
        Button("Sell");
        Button("Close");
        List<(FurnitureTypes, float)> pieces = Pieces("Room2");
        SmithScript newcomer = SpawnHandler.Instance.SpawnSmith(new Smith("Name1", 5, 0, 0, 1, 0, 0, 0, 0, null, null));
        // Clicking the newly hired worker opens the hint dialogue, which stays open through the
        // save.
        Smithy.Click(newcomer);
        float at = newcomer.transform.position.x;
        // The position and coin count are taken just before saving, to compare once the day is
        // loaded.
        int coins = Count(ResourcesType.COINS);
        DayNightHandler.Instance.Days = 4;
        Singleton<SaveHandler>.Instance.Save();

        OpenMenu();
        Click<MenuScript>("LoadGame", 0);
        // The save button stores the slot, day and mode in PlayerPrefs before the scene loads.
        Click<SaveButtonScript>("OnClick");
        Assert.Equal((0, 4, "sandbox"), (PlayerPrefs.GetInt("RunID"), PlayerPrefs.GetInt("DayID"), PlayerPrefs.GetString("Mode")));
        // Five frames give the scene time to load and restore its saved state.
        EngineHost.RunFrames(5);

        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        GameHandler game = Singleton<GameHandler>.Instance;
        Assert.Equal((4, coins), (DayNightHandler.Instance.Days, Count(ResourcesType.COINS)));
        room = Smithy.Named<RoomScript>("Room2");
        Assert.True(room.gameObject.activeSelf && room.built);
        Assert.Equal(new[] { FurnitureTypes.BED, FurnitureTypes.TABLE }, pieces.Select(piece => piece.Item1));   // the chair sold
        Assert.Equal(pieces, Pieces("Room2"));
        Assert.Equal(new[] { "Arthur", "Name1" }, game.smiths.Select(s => s.name));
        Assert.Equal(2, Object.FindObjectsOfType<SmithScript>().Length);
        // With a precision of 0, both positions are rounded to whole units before they are
        // compared.
        Assert.Equal(at, game.smiths[1].transform.position.x, 0);   // where he stood
        Assert.True(game.smiths[0].isSave);
        Assert.NotEmpty(game.smiths[0].preferredEquipment);
        Assert.True(game.IsDialogueOpen());
        // The list of exceptions must stay empty for the whole run.
        Assert.Empty(exceptions);
    }
}
