using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The developer cheat panel and its hotkeys, and bandits, thieves and beggars (with
/// achievements and the chicken).</summary>
public class CheatsAndMiscTests : Engine
{
    /// <summary>A new game in the main scene, its starting dialogue closed.</summary>
    void StartGame()
    {
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(10);
        Space();
    }

    /// <summary>A developer build (debugMode set in the Inspector) with the panel opened by its key.</summary>
    static CheatsHandler OpenPanel()
    {
        CheatsHandler cheats = CheatsHandler.Instance;
        cheats.debugMode = true;
        Press(KeyCode.KeypadPlus);
        return cheats;
    }

    static Faction Faction(string name) => FactionScript.Instance.GetFaction(name);

    static int Live(string name) => EngineHost.AllObjects.Count(go => go.name == name + "(Clone)");

    [Fact]
    public void CheatKeysDoNothingOutsideDebugModeAndOtherwiseToggleThePanelGiveCoinsHideTheUiAndEndTheDay()
    {
        StartGame();
        CheatsHandler cheats = CheatsHandler.Instance;
        foreach (KeyCode key in new[] { KeyCode.KeypadPlus, KeyCode.Keypad1, KeyCode.Backspace, KeyCode.Alpha6 }) Press(key);
        Assert.False(cheats.debugPanel);
        Assert.Empty(GUI.LastFrameButtons.Where(b => b == "Выбрать сезон"));
        Assert.Equal(200, Count(ResourcesType.COINS));  // the start's (task 9999), no more
        Assert.False(cheats.uiDisabled);
        Assert.Equal(1, DayNightHandler.Instance.Days);

        OpenPanel();
        Assert.Contains("Выбрать сезон", GUI.LastFrameButtons);
        Press(KeyCode.Keypad1);
        Assert.Equal(300, Count(ResourcesType.COINS));

        EngineHost.RunFrames(30);                                     // the interface fades back in after the dialogue
        CanvasGroup[] canvases = Object.FindObjectsOfType<CanvasGroup>();   // the interface's panels
        Press(KeyCode.KeypadEnter);
        Assert.True(cheats.uiDisabled);
        Assert.All(canvases, canvas => Assert.Equal(0f, canvas.alpha));
        Press(KeyCode.Backspace);
        Assert.All(canvases, canvas => Assert.Equal(1f, canvas.alpha));

        Press(KeyCode.Alpha6);
        Assert.Equal(2, DayNightHandler.Instance.Days);
        Press(KeyCode.KeypadPlus);
        Assert.DoesNotContain("Выбрать сезон", GUI.LastFrameButtons);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WorldCheatsSetTheSeasonModifierAndRulerAndAddResourcesAndFame()
    {
        StartGame();
        OpenPanel();
        Button("Выбрать сезон");
        Button("Лето");
        Assert.Equal(2, SeasonsHandler.Instance.GetCurrentSeason().SeasonID);

        Button("Выбрать модификатор");
        Button("Урожай");
        Assert.Equal(GlobalTitles.HARVEST, DayNightHandler.Instance.currentModifier.GetTitle());

        Button("Выбрать фракцию");
        Button("Англия");
        Assert.Equal(FactionsEnum.ENGLAND, FactionScript.Instance.currentFaction.faction);
        Assert.Equal(50, Faction("England").Fame);           // the new ruler keeps its fame (every side starts at 50)

        Button("Добавить ресурсы");
        Button("10 руды");
        Button("10 еды");
        Assert.Equal(10, Count(ResourcesType.ORE));
        Assert.Equal(10, Count(ResourcesType.FOOD));

        Button("Добавить репутацию");
        Button("+ репутация с Францией");
        Assert.Equal(60, Faction("France").Fame);
        Button("- репутация с Францией");
        Assert.Equal(50, Faction("France").Fame);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void VisitorCheatSendsTheBanditLeaderInFromTheLeft()
    {
        StartGame();
        OpenPanel();
        Button("Выбрать событие");
        Button("Бандиты");
        Assert.True(SpawnHandler.Instance.HasCharacter(15));
        MidgetScript leader = Object.FindObjectsOfType<MidgetScript>().Single(m => m.GetType() == 15);
        Assert.InRange(leader.transform.position.x, -24f, -23.9f);   // in from the left, bound for the door
        Assert.Equal(-8.5f, leader.doorPos);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void HeadmanVisitorWalksInFromTheRightAndTalksAtTheDoor()
    {
        StartGame();
        OpenPanel();
        Button("Выбрать событие");
        Button("Приезд командиров");
        MidgetScript headman = Object.FindObjectsOfType<MidgetScript>().Single(m => m.GetType() == 8);
        EngineHost.RunFrames(300);
        Assert.InRange(headman.transform.position.x, 16.5f, 30f);   // walking in at 1 a second
        EngineHost.RunFrames(700);
        Assert.Equal(16f, headman.transform.position.x);
        Assert.True(DialogueManager.Instance.IsDialogueShown("Dialogues/Chapter1/HeadmanFirst"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SceneCheatsJumpToChapterTwoAndLoadTheFairForThisRun()
    {
        StartGame();
        PlayerPrefs.SetInt("RunID", 3);
        OpenPanel();
        Button("Загрузить сцену");
        Button("Вторая глава");
        Assert.Equal(20, DayNightHandler.Instance.Days);
        Assert.True(DayNightHandler.Instance.Timer < 10f);    // set back to 1, the start of the night

        Button("Ярмарка 2");
        Assert.Equal("Fair2", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("3_ToFair"));
    }

    [Fact]
    public void ARefusedBanditTaxSendsAThiefWhoTakesFreeFurnitureUnpaidAndLeavesByTheLeftExit()
    {
        StartGame();
        int furniture = Object.FindObjectsOfType<FurnitureScript>().Length;   // the house's and the kitchen's
        Faction bandits = Faction("Bandits");
        FactionScript.Instance.ChangeFaction(bandits);
        bandits.firstScot = true;                             // refused before: no dialogue this time
        int coins = Count(ResourcesType.COINS);

        EngineHost.SendMessage(FactionScript.Instance, "RefuseScot");
        EngineHost.RunFrames(120);
        Assert.Equal(25, bandits.Fame);                       // 25 of the starting 50 drained
        Assert.Equal(1, Live("bandit"));
        // From -21 to the house at the visitors' pace of 1, 7.5 s at the piece, then out at -30 slowed by his load.
        Until(() => Object.FindObjectsOfType<FurnitureScript>().Length == furniture - 1, 2400);   // a chair, table or bed taken
        Assert.True(FactionScript.Instance.stolen);
        Assert.Equal(coins, Count(ResourcesType.COINS));      // nobody is paid for stolen furniture
        Until(() => Live("bandit") == 0, 3600);
        Assert.False(FactionScript.Instance.stolen);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheBanditPunisherComesEveryThirdNightOnlyWhileTheBanditsFirstDebuffHolds()
    {
        StartGame();
        OpenPanel();
        Assert.Equal(0, Punishers());                         // day 2
        Assert.Equal(0, Punishers());                         // day 3: the ruling bandits' 50 is above their first debuff's 40
        Button("Добавить репутацию");
        Button("- репутация с бандитами");                    // 40: the debuff holds
        Assert.Equal(0, Punishers());                         // day 4
        Assert.Equal(0, Punishers());                         // day 5
        Assert.Equal(1, Punishers());                         // day 6: one comes from the left for a free piece
        Assert.NotNull(Object.FindObjectOfType<BanditScript>().furniture);

        Button("+ репутация с бандитами");                    // 50 lifts the debuff
        Button("Загрузить сцену");
        Button("Вторая глава");                     // day 20
        Assert.Equal(0, Punishers());
        Assert.Equal(21, DayNightHandler.Instance.Days);
        Assert.Empty(exceptions);
    }

    /// <summary>The night ends (Alpha6): the bandit punishers that came in its first frame.</summary>
    static int Punishers()
    {
        int before = Live("banditPunisher");
        Input.HostPressKey(KeyCode.Alpha6);
        EngineHost.Step();
        int count = Live("banditPunisher") - before;
        EngineHost.Step();
        return count;
    }

    [Fact]
    public void BanditFameSeatsAGruntByTheSmithyWhoStandsUpAndLeavesWhenItIsLost()
    {
        StartGame();
        Spell grunt = SpellsHandler.Instance.GetSpell(FactionsEnum.BANDITS, 1);   // their second spell, from 80 fame
        OpenPanel();
        Button("Добавить репутацию");
        for (int i = 0; i < 3; i++) Button("+ репутация с бандитами");            // 80 of the starting 50
        BeggarScript beggar = FactionScript.Instance.currentBeggar;
        Assert.Equal(FactionsEnum.BANDITS, beggar.GetFaction());
        Assert.True(grunt.IsActive());
        EngineHost.RunFrames(1300);
        Assert.Equal(States.WAITING, beggar.state);           // walked in from the left and sat down

        Button("- репутация с бандитами");
        Assert.Equal(States.RETURNING, beggar.state);
        EngineHost.RunFrames(10);
        Assert.True(beggar != null);                          // still getting up
        EngineHost.SendMessage(beggar, "SwitchSit");          // the stand-up animation's event
        EngineHost.RunFrames(10);
        Assert.True(beggar == null);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FameAtTheTopStoresItsAchievementAndTheCheatPanelClearsIt()
    {
        StartGame();
        string stats = System.IO.Path.Combine(Application.persistentDataPath, "SteamUserStats.txt");
        Faction("England").AddFame(100);                      // Eng_top
        EngineHost.Step();
        Assert.Contains("Eng_top", System.IO.File.ReadAllLines(stats));

        OpenPanel();
        Button("Разное");
        Button("Очистка достижений");
        Assert.Empty(System.IO.File.ReadAllLines(stats));
        Assert.Empty(exceptions);
    }

    /// <summary>The mouse on the chicken, its button pressed and released, then some frames.</summary>
    static void ClickChicken(ChickenScript chicken, int frames)
    {
        EngineHost.HostPoint(Vector3.zero, chicken.gameObject);
        Input.HostPressKey(KeyCode.Mouse0);
        EngineHost.RunFrames(2 + frames);
    }

    [Fact]
    public void AChickenClickedQuicklyExplodesButNotOneClickedSlowly()
    {
        StartGame();
        ChickenScript chicken = Object.FindObjectOfType<ChickenScript>();   // the village's chicken
        for (int i = 0; i < 8; i++) ClickChicken(chicken, 60);   // a click a second: the count falls back between
        Assert.False(chicken.GetComponent<AudioSource>().isPlaying);

        EngineHost.RunFrames(60);
        for (int i = 0; i < 4; i++) ClickChicken(chicken, 0);
        Assert.False(chicken.GetComponent<AudioSource>().isPlaying);
        ClickChicken(chicken, 0);                             // the fifth quick click
        Assert.True(chicken.GetComponent<AudioSource>().isPlaying);   // the explosion's sound
        EngineHost.SendMessage(chicken, "Exploded");          // the explosion animation's last event
        EngineHost.Step();
        Assert.True(chicken == null);
        Assert.Empty(exceptions);
    }
}
