using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The tax collector, reputation and the ruling faction; the fair's customers,
/// its guessing round, the prize paid at home, the fair test panel; the father's tutorial skipped, the first-time hints
/// (the trip to the fair, the contest's result and the prologue: ChainTests). Each scene is the one the player builds.</summary>
public class FactionFairTutorialTests : Engine
{
    static bool Shown(string path) => DialogueManager.Instance.IsDialogueShown(path);
    static string Scene => SceneManager.GetActiveScene().name;
    static int Pref(string key) => PlayerPrefs.GetInt("0_" + key);
    static FactionScript Factions => FactionScript.Instance;
    static DayNightHandler Clock => DayNightHandler.Instance;
    static IEnumerable<int> Visitors => Object.FindObjectsOfType<MidgetScript>().Select(m => m.GetType());

    static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>The game scene as a new run starts it, its opening dialogue closed.</summary>
    static void GameScene(bool campaign)
    {
        PlayerPrefs.SetInt("Campaign", campaign ? 1 : 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
    }

    /// <summary>The collector set for the day comes at 900 on the clock and walks from the left to the door.</summary>
    static AmbassadorScript CollectorArrives()
    {
        Clock.Timer = 900f;
        EngineHost.Step();
        AmbassadorScript collector = Object.FindObjectOfType<AmbassadorScript>();
        EngineHost.RunFrames(880);
        return collector;
    }

    // ------------------------------------------------------------------ I. Factions

    [Fact]
    public void TaxCollectorWalksToTheDoorWherePayNeedsTheCoinsAndRefuseClosesThePanel()
    {
        GameScene(false);
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, -Count(ResourcesType.COINS), true);   // the start's coins spent
        Clock.Days = 3;
        Night();                                         // day 4: a visit is set for 900 (every 2nd or 4th day)
        AmbassadorScript collector = CollectorArrives();
        Assert.Equal(-9.5f, collector.transform.position.x);
        Assert.True(Factions.scot);
        Space();                                         // the ruler's tax talk
        Assert.Contains("Pay", GUI.LastFrameButtons);
        Button("Pay");                         // no coins: not taken
        Assert.True(Factions.scot);
        Button("Refuse");
        Assert.False(Factions.scot);
        Assert.EndsWith("Refuse", DialogueManager.Instance.GetDialogue().text);   // the ruler's refusal talk
        Space();
        Space();
        EngineHost.RunFrames(700);
        Assert.True(collector == null);                  // gone home

        CheatsHandler.Instance.debugMode = true;
        Input.HostPressKey(KeyCode.Keypad1);             // +100 coins
        EngineHost.RunFrames(2);
        Clock.Days = 6;
        Night();
        Night();                                         // day 8
        CollectorArrives();
        Space();
        Button("Pay");
        Assert.False(Factions.scot);
        Assert.Equal(100 - Factions.cost, Count(ResourcesType.COINS));
    }

    [Fact]
    public void RulerLosingFavourIsWarnedOnceThenExecutionerEndsTheRun()
    {
        GameScene(false);
        Factions.ChangeFaction(Factions.GetFaction("England"));   // as the cheat panel's England does
        Factions.AddFame("England", -36);                // 14 of the starting 50: a warning
        Factions.AddFame("England", -5);                 // no second while the last is fresh
        Assert.Equal(new[] { 180 }, Visitors.Where(v => v >= 177));
        Factions.AddFame("France", -50);                 // a fall from above 1 stops at 1
        Factions.AddFame("France", -2);                  // below zero, but France does not rule
        Assert.Equal(0, Factions.GetFaction("France").Fame);
        Factions.AddFame("England", -30);
        Assert.Equal(1, Factions.GetFaction("England").Fame);
        Factions.AddFame("England", -2);                 // the ruler below zero: the executioner
        Factions.AddFame("England", -2);
        Assert.Equal(new[] { 177 }, Visitors.Where(v => v >= 177 && v != 180));
        Assert.Contains(Object.FindObjectsOfType<DaughterScript>(), guard => guard.fatherTut.GetType() == 177);

        EngineHost.RunFrames(940);                       // both walk in from the left; the warning talk first
        Space();
        Assert.True(Shown("Dialogues/Defeat/EnglandDefeat"));
        Space();
        Assert.True(InterfaceHandler.Instance.final);    // death
    }

    [Fact]
    public void SandboxNightSwitchesTheRulerByFameAndItsFlagRisesWithItsSoldiers()
    {
        GameScene(false);
        Factions.ChangeFaction(Factions.GetFaction("England"));
        GameObject flag = Factions.flags.Single();       // the village's flag
        Factions.AddFame("France", 60);

        Clock.Days = 13;                                 // fourteen days since the last change: it is certain
        Night();
        Assert.Equal(FactionsEnum.FRANCE, Factions.currentFaction.faction);
        Assert.True(Playing(flag.transform, "EnglishFlagBurning"));
        EngineHost.SendMessage(flag.GetComponent<FlagScript>(), "Burned");   // the burning clip's last frame
        Assert.True(Playing(flag.transform, "FrenchFlagRise"));
        EngineHost.RunFrames(5);
        Assert.Contains(Object.FindObjectsOfType<SoldierScript>(), s => s.GetFaction() == FactionsEnum.FRANCE);
    }

    // ------------------------------------------------------------------ J. Fair

    /// <summary>The fair as the trip opens it, its greeting closed and the shop opened at its sign.</summary>
    static SpawnHandler OpenFair()
    {
        EngineHost.LoadScene("Fair");
        EngineHost.RunFrames(2);
        Space();
        EngineHost.HostPoint(Vector3.zero, Object.FindObjectOfType<SignScript>().gameObject);
        EngineHost.Step();
        Input.HostPressKey(KeyCode.Mouse0);
        EngineHost.RunFrames(2);
        return SpawnHandler.Instance;
    }

    [Fact]
    public void FairShopOpensAtItsSignAndCustomersComeToArthurAndToJean()
    {
        PlayerPrefs.SetInt("0_Chapter1France", (int)PlotStatus.COMPLETE);
        SpawnHandler spawns = OpenFair();
        Assert.Same(Factions.factions[1], Factions.currentFaction);   // France hosts it
        Assert.Equal(GlobalTitles.FAIR, Clock.currentModifier.GetTitle());
        Assert.True(GameHandler.Instance.shopOpen);
        Assert.Equal("Arthur", Object.FindObjectOfType<SmithScript>().name);
        float time = Clock.Timer;
        EngineHost.RunFrames(600);
        Assert.Equal(time, Clock.Timer);                 // the clock stands at the fair
        Assert.NotEmpty(GameHandler.Instance.queue);     // Arthur's customers
        Assert.Contains(Visitors, type => type >= 40 && type < 50);   // Jean's
        Assert.True(Field<int>(spawns, "spawnCounter") > 0);
    }

    [Fact]
    public void GuessingRoundGoesOnOnlyWhenTheGuessingVisitorLeaves()
    {
        SpawnHandler spawns = OpenFair();
        typeof(SpawnHandler).GetField("spawnCounter", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(spawns, 9);
        EngineHost.RunFrames(800);                       // the next slot: the round starts
        Assert.True(Shown("Dialogues/Chapter1Fair/GuessingStartEng"));
        Space();
        Space();
        Assert.False(GameHandler.Instance.IsDialogueOpen());
        NPCScript guest = GameHandler.Instance.queue.Single(npc => npc.guessing);
        Assert.Equal(9, Field<int>(spawns, "spawnCounter"));
        EngineHost.RunFrames(1400);                      // to the door behind the first, then out of patience (100 at 30 a second)
        Assert.Equal(10, Field<int>(spawns, "spawnCounter"));
        Assert.Contains(GameHandler.Instance.queue, npc => npc.guessing && npc != guest);   // the round's second
    }

    [Fact]
    public void FairEpilogueShowsTheArtsThenTakesTheRunHomeToDayTwentyWithThePrizePaid()
    {
        GameScene(true);                                 // the day-20 save the trip leaves
        Clock.Days = 20;
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 7, true);
        SaveHandler.Instance.Save(true);
        PlayerPrefs.SetInt("Faircoins", 40);             // what the contest paid
        EngineHost.LoadScene("Fair");
        EngineHost.RunFrames(2);
        Space();
        SpawnHandler.Instance.SpawnHeadman(58, 6.75f, 4.25f);           // Olivia, come to say goodbye
        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/OliviaBadFinleyBad");
        Space();
        Space();                                         // its last line: task 124
        FairArtsController arts = FairArtsController.Instance;
        Assert.True(InterfaceHandler.Instance.final);   // the paintings
        Assert.Equal(2, arts.toShow.Count);
        EngineHost.SendMessage(arts, "MoveNext");        // the last one tells what waits at home
        EngineHost.Step();
        Assert.True(Shown("Dialogues/Chapter1Fair/Robbery"));
        Space(3);
        Assert.Equal("SampleScene", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Fromfair"));
        Assert.True(GameHandler.Instance.isSave);
        Assert.Equal(20, Clock.Days);
        Assert.Equal(200 + 7 + 20, Count(ResourcesType.COINS));    // the start's coins, and half the prize
    }

    [Fact]
    public void Fair2PanelWritesTheRunsChoicesAndReloadsTheFair()
    {
        EngineHost.LoadScene("Fair2");
        EngineHost.RunFrames(2);
        foreach (string label in new[] { "Хозяева ярмарки", "Монахи", "Палатка", "Уровень 3", "Хозяева провинции", "Франция", "Работник", "Терис" })
            Button(label);
        Assert.Equal(1, Pref("Chapter2Monks"));
        Assert.Equal(3, Pref("Chapter2Witches"));
        Assert.Equal(3, Pref("FairState"));
        Assert.Equal((int)PlotStatus.FAILED, Pref("Chapter1France"));
        Button("Загрузить ярмарку");
        Assert.Equal("Fair2", Scene);
        EngineHost.RunFrames(2);
        Assert.Same(Factions.factions[3], Factions.currentFaction);   // the monks host it
        Assert.Equal(PlotStatus.COMPLETE, PlotHandler.Instance.GetChoice(1, "FairFactionMonks"));
        Assert.True(Shown("Dialogues/Chapter2Fair/BaronFirst"));      // France rules the province
        Assert.Equal(3, GameHandler.Instance.tentLevel);   // the top level, which the tent shows
        TentScript tent = Object.FindObjectOfType<TentScript>();
        Assert.Same(tent.levelSprites[3], tent.GetComponent<SpriteRenderer>().sprite);
        SmithScript helper = Field<List<SmithScript>>(SpawnHandler.Instance, "fairWorkers").Single();
        Assert.True(helper.gameObject.activeSelf);       // the tent's level brings Therys
        Assert.Equal("YiqOrDjXqcQKRNBS", helper.name);
    }

    // ------------------------------------------------------------------ K. Tutorial

    static void Menu(int campaignOrSandbox)
    {
        EngineHost.LoadScene("MenuScene");
        EngineHost.RunFrames(2);
        Click<MenuScript>("LoadGame", 0);
        Click<MenuScript>("TutorialChoice", campaignOrSandbox);
    }

    [Fact]
    public void FatherTutorialStartsFromTheMenuAndIsSkippedOnToTheCampaignPrologue()
    {
        Menu(0);
        Click<MenuScript>("StartTutorial");
        Assert.Equal((0, 1, 1), (PlayerPrefs.GetInt("RunID"), PlayerPrefs.GetInt("Campaign"), PlayerPrefs.GetInt("Tutorial")));
        EngineHost.RunFrames(3);
        Assert.Equal("TutorialFather", Scene);
        Assert.True(GameHandler.Instance.campaign && GameHandler.Instance.tutorial);
        Assert.True(Shown("Dialogues/Tutorial/StartingDialogue"));
        for (int i = 0; i < 600 && Typing(DialogueManager.Instance); i++) EngineHost.Step();   // the line typed: skippable
        Button("SkipTutorial");
        EngineHost.RunFrames(240);                       // the fade, then the campaign's prologue
        Assert.Equal("Tutorial", Scene);
    }

    [Fact]
    public void FirstChosenApprenticeBringsItsHintOnlyOnce()
    {
        GameScene(false);
        GameObject smith = SpawnHandler.Instance.SpawnSmith(new Smith("", 5, 0, 0, 1, 0, 0, 0, 0, null, null)).gameObject;   // not the protagonist
        EngineHost.RunFrames(2);
        Input.HostClickMouse(0);
        EngineHost.SendMouse(smith, "OnMouseOver");
        Assert.True(GameHandler.Instance.IsDialogueOpen());
        Assert.True(Shown("Dialogues/StartingDialogueApprentice"));
        Space();
        Input.HostClickMouse(0);
        EngineHost.SendMouse(smith, "OnMouseOver");
        Assert.Same(smith.GetComponent<SmithScript>(), GameHandler.Instance.chosenSmith);
        Assert.False(GameHandler.Instance.IsDialogueOpen());
    }
}
