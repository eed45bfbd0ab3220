using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The story's chains, each run from its start as a player plays it: a dialogue's last line carries the task
/// the code expects there, which loads the next dialogue or scene, adds a quest, spawns a visitor or sets a choice.
/// Each line shown names its own dialogue. Days are jumped as the player's set command jumps them.</summary>
public class ChainTests : Engine
{
    static DialogueManager Dialogues => DialogueManager.Instance;
    static bool Shown(string path) => Dialogues.IsDialogueShown(path);
    static string Scene => SceneManager.GetActiveScene().name;
    static DayNightHandler Clock => DayNightHandler.Instance;

    static void Menu(string start)
    {
        EngineHost.LoadScene("MenuScene");
        EngineHost.RunFrames(2);
        Click<MenuScript>("LoadGame", 0);
        Click<MenuScript>("TutorialChoice", 0);          // a campaign
        Click<MenuScript>(start);
        EngineHost.RunFrames(3);
    }

    static void Campaign(int day)
    {
        PlayerPrefs.SetInt("Campaign", 1);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        Night(day);
    }

    /// <summary>The game played on until done: each talk read, a side quest's offer answered with its first choice, the
    /// order a visitor offers taken.</summary>
    static void Play(System.Func<bool> done, int frames = 3000)
    {
        for (int i = 0; i < frames && !done(); i++)
        {
            if (GameHandler.Instance.IsDialogueOpen()) Space();
            else if (GameHandler.Instance.menuType == GameHandler.BuildTypes.DECISIONCHOICE) Button("Confirm");
            else if (GameHandler.Instance.menuType == GameHandler.BuildTypes.COMPLEXORDER) Button("Accept");
            else EngineHost.Step();
        }
        Assert.True(done());
    }

    /// <summary>The right mouse button over a piece of furniture: the chosen worker goes to work there.</summary>
    static void WorkAt(string furniture)
    {
        GameObject target = Object.FindObjectsOfType<FurnitureScript>().First(f => f.name == furniture).gameObject;
        EngineHost.HostPoint(Camera.main.WorldToScreenPoint(target.transform.position), target);
        EngineHost.Step();
        Input.HostPressKey(KeyCode.Mouse1);
        EngineHost.RunFrames(2);
    }

    /// <summary>The fair's 25 slots played out (the player's set SpawnHandler.spawnCounter 25) and the shop opened at its
    /// sign: the result comes while the line is empty.</summary>
    static void ContestOver()
    {
        typeof(SpawnHandler).GetField("spawnCounter", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(SpawnHandler.Instance, 25);
        Sign();
        Until(() => Dialogues.GetDialogue().text.Contains("Won") || Dialogues.GetDialogue().text.Contains("Draw"));
    }

    /// <summary>The result's dialogues read to the slideshow, whose paintings end in the robbery's talk, read too: the
    /// fair's dialogues shown.</summary>
    static string[] ResultToTheRobbery(string fair)
    {
        Until(() =>                                      // 120/119, 117: Finley comes; 121, 118: Olivia; 124
        {
            if (GameHandler.Instance.IsDialogueOpen()) Space();
            else EngineHost.Step();
            return InterfaceHandler.Instance.final;
        });
        FairArtsController arts = FairArtsController.Instance;
        Until(() => { EngineHost.SendMessage(arts, "MoveNext"); EngineHost.Step(); return Shown("Dialogues/" + fair + "/Robbery"); }, 10);
        string[] shown = Dialogues.shownDialogues.ToArray();
        Space();                                         // 127
        return shown;
    }

    // ------------------------------------------------------------------ the father tutorial

    [Fact]
    public void FatherTutorialRunsThroughTheMarketSmeltingTheSecondOrderBuildingAndFurnitureToTheCampaign()
    {
        Menu("StartTutorial");
        Assert.Equal("Tutorial/StartingDialogue", Dialogues.GetDialogue().text);
        var tips = (System.Collections.Generic.Dictionary<TutorialType, System.Collections.Generic.List<GameObject>>)typeof(TutorialHandler)
            .GetField("tutorialDictionary", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(TutorialHandler.Instance);
        bool Lit(TutorialType type) => tips[type][0].activeSelf;
        Space();                                         // task 2000: quest 0, open the shop
        Assert.True(Lit(TutorialType.LEFTCLICK) && !Lit(TutorialType.MARKET));
        Sign();                                          // quest 0: two customers come
        Assert.True(Shown("Dialogues/Tutorial/StartingCustomer"));
        Assert.False(Lit(TutorialType.LEFTCLICK));       // every tip put away again
        Until(() => Dialogues.GetDialogueIndex() == 1);  // 2001: the first at the door; 2002 waits for his order
        Press(GameHandler.Instance.queue[0], true);
        Space();                                         // 2004: quest 1, forge it
        WorkAt("Anvil");
        SmithScript oscar = Object.FindObjectOfType<SmithScript>();
        Until(() => oscar.GetState() == SmithScript.States.WORKING);
        EngineHost.SendMessage(oscar, "AnvilWorking");   // the hammer's blow (the working animation's event) takes its time
        Until(() => Shown("Dialogues/Tutorial/StartingShop"));   // quest 1: the order forged, of the tutorial's 3 ingots
        Space();                                         // 2005: quest 2, the market
        Assert.True(QuestsHandler.Instance.QuestExists(2));
        Assert.True(Lit(TutorialType.MARKET));
        Assert.False(GameHandler.Instance.IsDialogueOpen());
        foreach (string button in new[] { "Market", "Buy ORE10", "Order" }) Button(button);   // its one good
        Until(() => Object.FindObjectOfType<PorterScript>() != null, 1200);
        PorterScript porter = Object.FindObjectOfType<PorterScript>();
        foreach (string clip in new[] { "StartTaking", "StartCarrying", "GiveResources", "GetAway" })
        {
            EngineHost.Step();                           // the porter's clips' events
            EngineHost.SendMessage(porter, clip);
        }
        Until(() => Shown("Dialogues/Tutorial/StartingIngots"), 1200);   // quest 2: the ore brought, the courier gone
        Assert.Equal(10, Count(ResourcesType.ORE));
        Space();                                         // 2006: quest 3, smelt
        WorkAt("Furnace");
        SmithScript son = GameHandler.Instance.smiths[0];
        Until(() => { EngineHost.SendMessage(son, "Melting"); EngineHost.Step(); return Shown("Dialogues/Tutorial/StartingSecondOrder"); });
        Space();                                         // 2007: quest 4, the second customer's order
        Input.HostHoldKey(KeyCode.A, true);              // the camera panned to him, left of the screen
        EngineHost.RunFrames(120);
        Input.HostHoldKey(KeyCode.A, false);
        Press(GameHandler.Instance.queue.Last(), true);  // the first is on his way out
        WorkAt("Furnace");                               // its three ingots
        Until(() => { EngineHost.SendMessage(son, "Melting"); EngineHost.Step(); return Count(ResourcesType.INGOTS) >= 3; });
        WorkAt("Anvil");
        Until(() => son.GetState() == SmithScript.States.WORKING);
        EngineHost.SendMessage(son, "AnvilWorking");
        Until(() => Shown("Dialogues/Tutorial/StartingBuilding"));
        Space();                                         // 2008: quest 5, a room
        Button("Build");
        Smithy.Click(Smithy.Live<BuildRoom>(2));
        Object.FindObjectOfType<RoomConstructionUI>().Apply();
        Assert.True(Shown("Dialogues/Tutorial/StartingFurniture"));   // quest 5, the talk kept over the closed menus
        Space();                                         // 2009: quests 6-8, the house's chair, table and bed
        Smithy.Sign("House", 0, "Furniture");
        Smithy.Buy("CHAIR", -0.3f);
        Smithy.Buy("TABLE", 0f);
        Smithy.Buy("BED", 0.4f);
        Assert.True(Shown("Dialogues/Tutorial/StartingFinal"));
        Space();                                         // 2010: the end, into the campaign's prologue
        EngineHost.RunFrames(240);
        Assert.Equal("Tutorial", Scene);
    }

    // ------------------------------------------------------------------ the campaign prologue

    [Fact]
    public void CampaignPrologueRunsFromTheFairToTheVillage()
    {
        Menu("StartGame");
        Assert.Equal("Tutorial", Scene);
        Space();
        Space();                                         // task 7: the trader, his daughter and Jean come
        Assert.Equal(1, Dialogues.GetDialogue().taskType);   // task 1: quest 10000, smelt
        WorkAt("Furnace");
        SmithScript son = Object.FindObjectOfType<SmithScript>();
        Until(() => son.GetState() == SmithScript.States.MELTING);
        EngineHost.SendMessage(son, "Melting");          // the smelting animation's event starts a cycle
        Until(() => Dialogues.GetDialogue().taskType == 9000);   // the ingot moves it on
        Space();                                         // +50 coins and the baron
        Space();
        Until(() => Shown("Dialogues/FairBaron"));
        Space();                                         // task 10: Fair1's choices
        Button("Confirm");                               // the first: quest 10001, the brooch
        WorkAt("Anvil");
        Until(() => Shown("Dialogues/FairDialogueSuccess"));
        Space();                                         // the choices after it
        Button("Confirm");                               // the baron hears there is no gem
        Space();                                         // 9005: the end
        Until(() => Shown("Dialogues/FairEnd"), 300);
        Space();                                         // 9008
        Assert.Equal("SampleScene", Scene);
        Assert.True(SaveLoadManager.IsNewGame);
    }

    // ------------------------------------------------------------------ chapter 1 to the fair

    [Fact]
    public void ChapterOneVisitorsComeOnTheirDaysTheRefusedOrderIsAJournalPageAndTheTwentiethGoesToTheFair()
    {
        Campaign(4);
        Play(() => Shown("Dialogues/Chapter1/JeanDialogue"));
        Night(8);
        Play(() => Shown("Dialogues/Chapter1/DelakurFirst"));   // task 49 of the headman's talk sends him
        Space();                                         // task 51: France's order, its choices
        Button("2. Refuse");
        Button("Confirm");
        Assert.True(Shown("Dialogues/Chapter1/DelakurRefuse"));
        Space();                                         // task 53
        Assert.Equal(PlotStatus.DECLINED, PlotHandler.Instance.GetChoice(0, "FrenchOrder"));
        BookEntity page = Assert.Single(QuestsHandler.Instance.completeQuests);
        Assert.Equal(("FrenchDeclinedChapterOne", 0), (page.title, page.chapter));
        Night(20);
        Play(() => Shown("Dialogues/Chapter1/FairFail"), 10);
        Space();                                         // task 9000: saved, then the fair
        EngineHost.RunFrames(240);
        Assert.Equal("Fair", Scene);
    }

    [Fact]
    public void AcceptedFrenchOrderSendsItsEnvoyHomeWithItsQuestsAndTheEnglishOneRefusedGoesHomeToo()
    {
        Campaign(8);
        Play(() => Shown("Dialogues/Chapter1/DelakurFirst"));
        Space();                                         // task 51: France's order, its choices
        Button("1. Accept");
        Button("Confirm");
        Space();                                         // task 55: the order's quests, and the envoy home
        Assert.Equal(new[] { 203, 204 }, QuestsHandler.Instance.GetQuests().Select(q => q.ID).Where(id => id > 200));
        Play(() => Shown("Dialogues/Chapter1/MonthomeryFirst"), 6000);   // England's comes later that day
        Space();                                         // task 52: his order, its choices
        Button("2. Refuse");
        Button("Confirm");
        Assert.True(Shown("Dialogues/Chapter1/MonthomeryRefuseFrance"));
        Space();                                         // task 54
        Until(() => !Object.FindObjectsOfType<MidgetScript>().Any(m => m.GetType() == 9 || m.GetType() == 10), 3000);
    }

    // ------------------------------------------------------------------ the fair's contest, result and the way home

    [Fact]
    public void FairsContestEndsInItsResultTheSlideshowAndTheRobberyBringTheRunHome()
    {
        Campaign(20);
        Assert.False(ES3.FileExists("Saves/0/campaign_20.es3"));   // no nightly save on day 20
        Space();                                         // task 9000: saved, then the fair
        Assert.True(ES3.FileExists("Saves/0/campaign_20.es3"));
        EngineHost.RunFrames(240);
        Assert.Equal("Fair", Scene);
        Space();                                         // task 95: Jean and his workers go to their stall
        ContestOver();
        Assert.Equal(new[] { "BaronFirstEng", "JeanDraw", "FinleyBad", "OliviaBad", "OliviaBadFinleyBad", "Robbery" },
            ResultToTheRobbery("Chapter1Fair").Select(d => d.Substring("Dialogues/Chapter1Fair/".Length)));   // no points: a draw
        EngineHost.RunFrames(2);
        Assert.Equal("SampleScene", Scene);
        Assert.Equal(20, Clock.Days);
        Assert.Equal(1, PlayerPrefs.GetInt("Fromfair"));
        Assert.Equal((int)PlotStatus.FAILED, PlayerPrefs.GetInt("0_Chapter1Fair"));   // the result kept for the run
    }

    // ------------------------------------------------------------------ chapter 2: the second fair and the chapter's end

    [Fact]
    public void SecondFairsResultEndsTheChapterOnTheEndScreen()
    {
        Campaign(40);
        Assert.Equal("Chapter2/FairFail", Dialogues.GetDialogue().text);   // no helper was found for this fair either
        Space();                                         // task 9000: saved, then the fair
        EngineHost.RunFrames(240);
        Assert.Equal("Fair2", Scene);
        Until(() => { Space(); return !GameHandler.Instance.IsDialogueOpen(); }, 10);   // the greeting: 951, 952, 953
        ContestOver();
        ResultToTheRobbery("Chapter2Fair");
        Assert.True(InterfaceHandler.Instance.deathCanvas.gameObject.activeSelf);   // FinishChapter
    }

    [Fact]
    public void SecondFairComesOnlyOnTheNightDayFortyBegins()
    {
        Campaign(41);
        Assert.False(Shown("Dialogues/Chapter2/FairFail"));
        Assert.Empty(exceptions);
    }

    // ------------------------------------------------------------------ taxes and defeat

    [Fact]
    public void ChurchTaxTalkStopsOnceItsRefusalHasBeenHeard()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        FactionScript.Instance.AddFame("Church", 100);   // the church's first spell held
        Dialogues.LoadScotDialogue(FactionsEnum.CHURCH);   // the collector at the door
        Assert.Equal("ChurchTaxes", Dialogues.GetDialogue().text);
        Space();
        Dialogues.LoadScotRefuseDialogue();              // the tax panel's Refuse
        Assert.Equal("ChurchRefuse", Dialogues.GetDialogue().text);
        Space();
        Dialogues.LoadScotDialogue(FactionsEnum.CHURCH);
        Assert.False(GameHandler.Instance.IsDialogueOpen());
    }

    [Fact]
    public void ExecutionersTalkEndsTheRunInPrison()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        Dialogues.LoadDialogue("Dialogues/Defeat/FranceDefeat");   // the French executioner at the door
        Assert.Equal(10002, Dialogues.GetDialogue().taskType);
        Space();
        Assert.True(InterfaceHandler.Instance.final);
        Assert.Equal(1, PlayerPrefs.GetInt("prison"));
    }
}
