using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Jobs I1–I3, J1–J4 and K1–K3: the tax collector, reputation and the ruling faction, faction spells; the trip
/// to the fair, the contest, the epilogue and the way home, the fair test panel; the father's tutorial, the campaign
/// prologue and the first-time hints.</summary>
public class FactionFairTutorialTests : Engine
{
    static bool Shown(string path) => DialogueManager.Instance.IsDialogueShown(path);
    static string Scene => SceneManager.GetActiveScene().name;
    static int Pref(string key) => PlayerPrefs.GetInt("0_" + key);
    static FactionScript Factions => FactionScript.Instance;
    static DayNightHandler Clock => DayNightHandler.Instance;
    static IEnumerable<int> Visitors => Object.FindObjectsOfType<MidgetScript>().Select(m => m.GetType());

    /// <summary>The game scene as a new run starts it, its opening dialogue closed.</summary>
    static void GameScene(bool campaign)
    {
        PlayerPrefs.SetInt("Campaign", campaign ? 1 : 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
    }

    /// <summary>The ruler a scene starts under, and the spells as its Inspector sets them: each names its faction and
    /// comes with 50 of its fame.</summary>
    static void Ruler(string faction)
    {
        Factions.currentFaction = Factions.GetFaction(faction);
        foreach (KeyValuePair<FactionsEnum, List<Spell>> spells in SpellsHandler.Instance.factionSpells)
            foreach (Spell spell in spells.Value)
            {
                spell.factionName = Factions.GetFactionByEnum(spells.Key);
                spell.fameLimit = 50;
            }
    }

    /// <summary>The animator plays that state (its hash is the one Play records).</summary>
    static bool Playing(Animator animator, string state)
    {
        Animator probe = new GameObject("Probe").AddComponent<Animator>();
        probe.Play(state);
        return animator.GetCurrentAnimatorStateInfo(0).fullPathHash == probe.GetCurrentAnimatorStateInfo(0).fullPathHash;
    }

    static void Night()
    {
        Clock.Timer = 3001f;
        EngineHost.Step();
    }

    /// <summary>The collector set for the night comes at 900 on the clock and walks to the door.</summary>
    static AmbassadorScript CollectorArrives()
    {
        Clock.Timer = 900f;
        EngineHost.Step();
        AmbassadorScript collector = Object.FindObjectOfType<AmbassadorScript>();
        EngineHost.RunFrames(200);
        return collector;
    }

    // ------------------------------------------------------------------ I. Factions

    [Fact]
    public void TaxCollectorComesOnEvenNightsAndIsPaidOrRefusedAtTheTaxPanel()
    {
        GameScene(false);
        Ruler("England");
        Factions.ambassador.speed = 5f;                  // the collector prefab's pace
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 10, true);
        Faction england = Factions.GetFaction("England");
        Factions.AddFame("England", 40);                 // the favour it has by now

        Night();                                         // day 2: a visit is set for 900
        AmbassadorScript collector = CollectorArrives();
        Assert.True(Factions.scot);
        Assert.Equal(2, Factions.cost);                  // the day plus five a room
        Assert.True(Shown("Dialogues/EnglishTaxes"));
        Space();
        SmallScene.Click("Pay");
        Assert.Equal(8, SmallScene.Coins);
        Assert.Equal(45, england.Fame);
        EngineHost.RunFrames(200);
        Assert.True(collector == null);                  // gone home

        Night();
        Night();                                         // day 4
        CollectorArrives();
        Space();
        SmallScene.Click("Refuse");
        EngineHost.RunFrames(90);                        // 25 fame drains over a second
        Assert.Equal(8, SmallScene.Coins);
        Assert.Equal(20, england.Fame);
        Assert.False(Shown("Dialogues/EnglishRefuse"));  // its refusal talk only comes before a first payment
    }

    [Fact]
    public void TributeGoesHalvedToTheChurchWithItsPerkAndBanditsAskHalfAgainMore()
    {
        GameScene(false);
        Ruler("Bandits");
        Factions.ambassador.speed = 5f;
        Factions.AddFame("Bandits", 40);
        Spell churchPerk = SpellsHandler.Instance.GetSpell(FactionsEnum.CHURCH, 0);
        churchPerk.fameLimit = 0;                        // the Church's first perk is held
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 5, true);

        Night();
        CollectorArrives();
        Assert.True(Shown("Dialogues/ChurchTaxes"));     // the Church's man comes instead
        Assert.Equal(1, Factions.cost);                  // (2 + 0 rooms) / 2
        Space();
        SmallScene.Click("Pay");
        Assert.Equal(4, SmallScene.Coins);
        Assert.Equal(5, Factions.GetFaction("Church").Fame);
        Assert.Equal(40, Factions.GetFaction("Bandits").Fame);

        churchPerk.fameLimit = 50;
        EngineHost.RunFrames(200);
        Night();
        Night();
        CollectorArrives();                              // day 4
        Assert.True(Shown("Dialogues/BanditTaxes"));
        Assert.Equal(6, Factions.cost);                  // 4 * 1.5
        Space();
        SmallScene.Click("Pay");                         // 4 coins do not pay it
        Assert.True(Factions.scot);
        SmallScene.Click("Refuse");
        EngineHost.RunFrames(90);
        Assert.Equal(4, SmallScene.Coins);
        Assert.Equal(15, Factions.GetFaction("Bandits").Fame);
    }

    [Fact]
    public void RulerLosingFavourIsWarnedOnceThenExecutionerEndsTheRun()
    {
        GameScene(false);
        Ruler("England");
        GameObject headman = (GameObject)typeof(SpawnHandler).GetField("headman", System.Reflection.BindingFlags.Instance
            | System.Reflection.BindingFlags.NonPublic).GetValue(SpawnHandler.Instance);
        headman.GetComponent<MidgetScript>().speed = 5f;  // the visitors' pace

        Factions.AddFame("England", 20);
        Factions.AddFame("England", -6);                 // 14: a warning
        Factions.AddFame("England", -5);                 // no second while the last is fresh
        Assert.Equal(new[] { 180 }, Visitors);
        Factions.AddFame("France", -1);                  // below zero, but France does not rule
        Assert.Equal(0, Factions.GetFaction("France").Fame);
        Factions.AddFame("England", -30);
        Assert.Equal(1, Factions.GetFaction("England").Fame);
        Factions.AddFame("England", -2);                 // the ruler below zero: the executioner
        Factions.AddFame("England", -2);
        Assert.Equal(new[] { 177 }, Visitors.Where(v => v != 180));
        Assert.Single(Object.FindObjectsOfType<DaughterScript>());   // with his guard

        EngineHost.RunFrames(240);                       // both at the door; the warning talk first
        Space();
        Assert.True(Shown("Dialogues/Defeat/EnglandDefeat"));
        Space();
        Assert.True(InterfaceHandler.Instance.final);    // death
    }

    [Fact]
    public void SandboxNightSwitchesTheRulerByFameAndTheFlagsFollow()
    {
        GameScene(false);
        Ruler("England");
        var flag = new GameObject("Flag");               // a flag of the village, as the scene holds them
        Animator cloth = flag.AddComponent<Animator>();
        FlagScript flagScript = flag.AddComponent<FlagScript>();
        flagScript.torch = new GameObject("Torch");
        Factions.flags.Add(flag);
        Factions.AddFame("France", 60);

        Clock.Days = 13;                                 // fourteen days since the last change: it is certain
        Night();
        Assert.Equal(FactionsEnum.FRANCE, Factions.currentFaction.faction);
        Assert.True(Playing(cloth, "EnglishFlagBurning"));
        EngineHost.SendMessage(flagScript, "Burned");    // the burning clip's last frame
        Assert.True(Playing(cloth, "FrenchFlagRise"));
        Assert.False(flagScript.torch.activeSelf);
    }

    [Fact]
    public void FranceAndWitchesSpellsSendTheCollectorAwayUnpaid()
    {
        GameScene(false);
        Ruler("England");
        Factions.ambassador.speed = 5f;
        Spell delay = SpellsHandler.Instance.GetSpell(FactionsEnum.FRANCE, 0);
        delay.maxCooldown = 600f;

        Night();
        CollectorArrives();
        Space();
        Assert.DoesNotContain("PaymentDelay", GUI.LastFrameButtons);   // France's favour is too low
        Factions.AddFame("France", 50);
        EngineHost.Step();
        SmallScene.Click("PaymentDelay");
        Assert.False(Factions.scot);
        Assert.Equal(600f, delay.cooldown, 0);
        EngineHost.RunFrames(200);
        Assert.Null(Object.FindObjectOfType<AmbassadorScript>());   // gone unpaid
        Assert.Equal(0, SmallScene.Coins);
        Assert.Equal(0, Factions.GetFaction("England").Fame);

        Night();
        Night();
        CollectorArrives();                              // day 4
        Space();
        Assert.Contains("Pay", GUI.LastFrameButtons);
        Assert.DoesNotContain("PaymentDelay", GUI.LastFrameButtons);   // still cooling down

        Factions.AddFame("Witches", 50);
        SmallScene.Click("Lightning");                   // the witches strike him instead
        Assert.False(Factions.scot);
        AmbassadorScript struck = Object.FindObjectOfType<AmbassadorScript>();
        EngineHost.RunFrames(60);
        Assert.Equal(-9.5f, struck.transform.position.x); // stunned until the lightning clip ends
        EngineHost.SendMessage(struck, "Struck");
        EngineHost.RunFrames(200);
        Assert.True(struck == null);
        Assert.Equal(0, SmallScene.Coins);
    }

    // ------------------------------------------------------------------ J. Fair

    [Fact]
    public void DayTwentySavesTheRunThenTravelsToTheFair()
    {
        GameScene(true);
        Clock.Days = 19;
        Night();
        Assert.True(Shown("Dialogues/Chapter1/FairFail"));   // no helper was found for the fair
        Assert.Equal(1, Pref("ToFair"));
        Assert.Equal(1, Pref("FairState"));
        Assert.Equal("None", PlayerPrefs.GetString("0_FairWorker"));
        string save = Path.Combine(Application.persistentDataPath, "Saves", "0", "campaign_20.es3");
        Assert.False(File.Exists(save));                 // no nightly save on day 20
        Space();                                         // the last line packs up
        Assert.True(File.Exists(save));
        EngineHost.RunFrames(240);                       // the fade, then the fair
        Assert.Equal("Fair", Scene);
        Assert.True(ES3.KeyExists("ArthurFair"));
    }

    [Fact]
    public void FairOpensOnTheRunsChoicesAndStoresTheContestResult()
    {
        PlayerPrefs.SetInt("0_Chapter1France", (int)PlotStatus.COMPLETE);
        EngineHost.LoadScene("Fair");
        EngineHost.RunFrames(2);
        Assert.Same(Factions.factions[1], Factions.currentFaction);   // France hosts it
        Assert.Equal(GlobalTitles.FAIR, Clock.currentModifier.GetTitle());
        Assert.True(Shown("Dialogues/Chapter1Fair/BaronFirst"));
        Space();
        float time = Clock.Timer;
        EngineHost.RunFrames(60);
        Assert.Equal(time, Clock.Timer);                 // the clock stands at the fair

        // What SpawnHandler calls after the last slot. The schedule cannot get there here: the guessing round
        // (slots 9-12) waits for SpawnHandler.AddSpawnCounter, which nothing in the code calls.
        QuestsHandler.Instance.FairFinished();
        Assert.True(Shown("Dialogues/Chapter1Fair/JeanDraw"));        // 0 to 0, no baron's favour
        Space();                                         // its second line tells the result
        Assert.Equal((int)PlotStatus.FAILED, Pref("Chapter1Fair"));
        Assert.Equal(0, PlayerPrefs.GetInt("Faircoins", -1));
    }

    [Fact]
    public void FairEpilogueShowsTheArtsThenTakesTheRunHomeToDayTwenty()
    {
        GameScene(true);                                 // the day-20 save the trip leaves
        Clock.Days = 20;
        SaveHandler.Instance.Save(true);
        PlayerPrefs.SetInt("0_Chapter1France", (int)PlotStatus.COMPLETE);
        PlayerPrefs.SetInt("Faircoins", 40);             // what the contest paid
        EngineHost.LoadScene("Fair");
        EngineHost.RunFrames(2);
        Space();
        FairArtsController arts = FairArtsController.Instance;
        arts.allArts = new List<Art> { new DefaultArt { ID = 0, name = "", text = "" }, new DefaultArt { ID = 1, name = "", text = "Dialogues/Chapter1Fair/Robbery" } };
        SpawnHandler.Instance.SpawnHeadman(58, 6.75f, 4.25f);           // Olivia, come to say goodbye
        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/OliviaBadFinleyBad");
        Space();
        Assert.True(InterfaceHandler.Instance.final);   // the paintings
        Assert.Equal(2, arts.toShow.Count);
        EngineHost.SendMessage(arts, "MoveNext");        // the last one tells what waits at home
        EngineHost.Step();
        Assert.True(Shown("Dialogues/Chapter1Fair/Robbery"));
        Space(3);
        Assert.Equal("SampleScene", Scene);
        Assert.Equal(1, PlayerPrefs.GetInt("Fromfair"));
        Assert.Equal(20, PlayerPrefs.GetInt("Faircoins"));
        Assert.True(GameHandler.Instance.isSave);
        Assert.Equal(20, Clock.Days);
    }

    [Fact]
    public void Fair2PanelWritesTheRunsChoicesAndReloadsTheFair()
    {
        EngineHost.LoadScene("Fair2");
        new GameObject("Fair2Cheats").AddComponent<Fair2Cheats>();      // dropped into the scene to try the fair out
        EngineHost.RunFrames(2);
        foreach (string label in new[] { "Хозяева ярмарки", "Монахи", "Палатка", "Уровень 2", "Хозяева провинции", "Франция" })
            SmallScene.Click(label);
        Assert.Equal(1, Pref("Chapter2Monks"));
        Assert.Equal(3, Pref("Chapter2Witches"));
        Assert.Equal(2, Pref("FairState"));
        Assert.Equal((int)PlotStatus.FAILED, Pref("Chapter1France"));
        SmallScene.Click("Загрузить ярмарку");
        Assert.Equal("Fair2", Scene);
        Assert.Null(Object.FindObjectOfType<Fair2Cheats>());
        EngineHost.RunFrames(2);
        Assert.Same(Factions.factions[3], Factions.currentFaction);   // the monks host it
        Assert.Equal(PlotStatus.COMPLETE, PlotHandler.Instance.GetChoice(1, "FairFactionMonks"));
        Assert.True(Shown("Dialogues/Chapter2Fair/BaronFirst"));      // France rules the province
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
    public void FatherTutorialTeachesTheShopThenSkipsOnToTheCampaignPrologue()
    {
        Menu(0);
        Click<MenuScript>("StartTutorial");
        EngineHost.RunFrames(3);
        Assert.Equal("TutorialFather", Scene);
        Assert.True(Shown("Dialogues/Tutorial/StartingDialogue"));
        var tips = new[] { TutorialType.LEFTCLICK, TutorialType.MARKET }.ToDictionary(type => type, type =>
        {
            var tip = new GameObject(type.ToString());   // a button of the interface, as the tutorial lists them
            tip.AddComponent<UnityEngine.UI.Image>();
            tip.AddComponent<UnityEngine.UI.Button>();
            return new List<GameObject> { tip };
        });
        SmallScene.SetSerialized(TutorialHandler.Instance, "tutorialDictionary", tips);
        bool Lit(TutorialType type) => tips[type][0].GetComponent<UnityEngine.UI.Button>().interactable;
        Space();
        Assert.True(QuestsHandler.Instance.QuestExists(0));   // open the shop
        Assert.True(Lit(TutorialType.LEFTCLICK) && !Lit(TutorialType.MARKET));

        GameObject sign = Object.FindObjectOfType<SignScript>().gameObject;
        EngineHost.SendMouse(sign, "OnMouseOver");
        EngineHost.SendMouse(sign, "OnMouseDown");
        Assert.True(GameHandler.Instance.shopOpen);
        Assert.True(QuestsHandler.Instance.QuestComplete(0));
        Assert.True(Shown("Dialogues/Tutorial/StartingCustomer"));
        Assert.False(Lit(TutorialType.LEFTCLICK));       // every tip greyed again

        SmallScene.Click("SkipTutorial");
        EngineHost.RunFrames(240);                       // the fade, then the campaign's prologue
        Assert.Equal("Tutorial", Scene);
    }

    [Fact]
    public void CampaignPrologueEndsInTheVillageAsANewGame()
    {
        Menu(0);
        Click<MenuScript>("StartGame");
        EngineHost.RunFrames(3);
        Assert.Equal("Tutorial", Scene);
        Assert.True(Shown("Dialogues/FairDialogue"));
        Space();
        Assert.Equal("SampleScene", Scene);
        Assert.True(SaveLoadManager.IsNewGame);
        EngineHost.RunFrames(2);
        Assert.True(GameHandler.Instance.campaign);
        Assert.True(Shown("Dialogues/StartingDialogue"));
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
