using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The story's chains, each run from its start as a player plays it: a dialogue's last line carries the task
/// the code expects there, which loads the next dialogue or scene, adds a quest, spawns a visitor or sets a choice.
/// Each line shown names its own dialogue.</summary>
public class ChainTests : Engine
{
    static DialogueManager Dialogues => DialogueManager.Instance;
    static bool Shown(string path) => Dialogues.IsDialogueShown(path);
    static string Scene => SceneManager.GetActiveScene().name;
    static DayNightHandler Clock => DayNightHandler.Instance;

    static void Until(System.Func<bool> done, int frames = 3000)
    {
        for (int i = 0; i < frames && !done(); i++) EngineHost.Step();
        Assert.True(done());
    }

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
        Clock.Days = day - 1;
        Clock.Timer = 3001f;                             // the night before that day
        EngineHost.Step();
    }

    static void ClickSign()
    {
        GameObject sign = Object.FindObjectOfType<SignScript>().gameObject;
        EngineHost.SendMouse(sign, "OnMouseOver");
        EngineHost.SendMouse(sign, "OnMouseDown");
    }

    // ------------------------------------------------------------------ the father tutorial

    [Fact]
    public void FatherTutorialOpensTheShopThenItsFirstCustomerWaitsForTheOrder()
    {
        Menu("StartTutorial");
        Assert.Equal("Tutorial/StartingDialogue", Dialogues.GetDialogue().text);
        Space();                                         // task 2000: quest 0, open the shop
        Assert.True(QuestsHandler.Instance.QuestExists(0));
        ClickSign();
        Assert.True(QuestsHandler.Instance.QuestComplete(0));
        Assert.True(Shown("Dialogues/Tutorial/StartingCustomer"));
        Until(() => Dialogues.GetDialogueIndex() == 1);  // task 2001: the customer's arrival moves it on
        Assert.Equal(2002, Dialogues.GetDialogue().taskType);   // and it waits for the order to be taken
        Assert.False(Dialogues.IsSkippable());
    }

    [Fact(Skip = "needs issue 13: the TutorialFather worker's AudioSource (SmithScript.StopWorking when the order is taken, NPCScript.10.cs:268), a market good counting quest 2, a build slot and furniture")]
    public void FatherTutorialRunsToItsEndAndLandsInTheCampaignPrologue()
    {
        Menu("StartTutorial");
        Space();
        ClickSign();
        Until(() => Dialogues.GetDialogueIndex() == 1);
        NPCScript customer = Object.FindObjectsOfType<NPCScript>().First();
        customer.AcceptOrder();                           // what the order window's accept button calls
        Space();                                          // task 2004: quest 1, forge it
        QuestsHandler quests = QuestsHandler.Instance;
        SmithScript smith = GameHandler.Instance.chosenSmith;
        Until(() => Shown("Dialogues/Tutorial/StartingShop"));           // quest 1: the order forged
        Space();                                          // 2005: quest 2, the market
        Until(() => Shown("Dialogues/Tutorial/StartingIngots"));
        Space();                                          // 2006: quest 3, smelt
        Until(() => Shown("Dialogues/Tutorial/StartingSecondOrder"));
        Space();                                          // 2007: quest 4, the second order
        Until(() => Shown("Dialogues/Tutorial/StartingBuilding"));
        Space();                                          // 2008: quest 5, build
        Until(() => Shown("Dialogues/Tutorial/StartingFurniture"));
        Space();                                          // 2009: quests 6, 7, 8, furnish
        Until(() => Shown("Dialogues/Tutorial/StartingFinal"));
        Space();                                          // 2010: the tutorial's end
        Assert.True(InterfaceHandler.Instance.final);
        EngineHost.RunFrames(240);
        Assert.Equal("Tutorial", Scene);
        Assert.NotNull(smith);
        Assert.NotNull(quests);
    }

    // ------------------------------------------------------------------ the campaign prologue

    [Fact(Skip = "needs issue 13: DialogueManager's trader, daughter and jean prefabs with their DaughterScript (task 7, DialogueManager.2.cs:57) and the tutorial's tagged objects; issue 14: Fair1 at 0 in the Tutorial scene")]
    public void CampaignPrologueRunsFromTheFairToTheVillage()
    {
        Menu("StartGame");
        Assert.Equal("Tutorial", Scene);
        Assert.True(Shown("Dialogues/FairDialogue"));
        Space();
        Space();                                         // task 7: the trader, his daughter and Jean come
        Assert.Equal(1, Dialogues.GetDialogue().taskType);   // task 1: quest 10000, smelt
        Assert.True(QuestsHandler.Instance.QuestExists(10000));
        Until(() => Dialogues.GetDialogue().taskType == 9000);   // the ingot moves it on
        Space();                                         // +50 coins and the baron
        Space();
        Until(() => Shown("Dialogues/FairBaron"));
        Space();                                         // task 10: Fair1, its choices
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, GameHandler.Instance.menuType);
    }

    // ------------------------------------------------------------------ chapter 1 to the fair

    [Fact(Skip = "needs issue 13: the headman prefab's pace (MidgetScript.speed 0, so no visitor reaches the door); issue 14: the campaign's events at their ids")]
    public void ChapterOneVisitorsComeOnTheirDaysAndTheTwentiethTakesTheRunToTheFair()
    {
        Campaign(4);
        Until(() => Shown("Dialogues/Chapter1/JeanDialogue"));
        Space();                                         // task 44: Jean goes home
        Campaign(8);
        Until(() => Shown("Dialogues/Chapter1/HeadmanFirst"));
        Space();                                         // task 49: the French envoy comes
        Until(() => Shown("Dialogues/Chapter1/DelakurFirst"));
        Clock.Days = 19;
        Clock.Timer = 3001f;
        EngineHost.Step();
        Assert.True(Shown("Dialogues/Chapter1/FairFail"));
        Space();                                         // task 9000: saved, then the fair
        EngineHost.RunFrames(240);
        Assert.Equal("Fair", Scene);
    }

    // ------------------------------------------------------------------ the fair's contest, result and the way home

    [Fact(Skip = "needs issue 13: the fair's barons and Jean (headman types 34-36, task 95) and FairArtsController.allArts (FairArtsController.cs:39)")]
    public void FairsContestEndsInItsResultTheSlideshowAndTheRobberyBringTheRunHome()
    {
        Campaign(20);
        SaveHandler.Instance.Save(true);
        PlayerPrefs.SetInt("0_Chapter1France", (int)PlotStatus.COMPLETE);
        EngineHost.LoadScene("Fair");
        EngineHost.RunFrames(2);
        Space();                                         // task 95: the contest starts
        QuestsHandler.Instance.FairFinished();           // what SpawnHandler calls after the last slot
        Assert.True(Shown("Dialogues/Chapter1Fair/JeanDraw"));
        Space();
        Space();
        Space();                                         // 120 lost; 117: Finley
        Assert.True(Shown("Dialogues/Chapter1Fair/FinleyBad"));
        Space();
        Space();
        Space();                                         // 121 Olivia comes; 118
        Assert.True(Shown("Dialogues/Chapter1Fair/OliviaBad"));
        Space();                                         // 123
        Assert.True(Shown("Dialogues/Chapter1Fair/OliviaBadFinleyBad"));
        Space();                                         // 124: the paintings
        Assert.True(InterfaceHandler.Instance.final);
        FairArtsController arts = FairArtsController.Instance;
        while (arts.toShow.Count > 1 && !Shown("Dialogues/Chapter1Fair/Robbery"))
        {
            EngineHost.SendMessage(arts, "MoveNext");
            EngineHost.Step();
        }
        Space(3);                                        // 127: home
        Assert.Equal("SampleScene", Scene);
        Assert.Equal(20, Clock.Days);
    }

    // ------------------------------------------------------------------ chapter 2: the second fair and the chapter's end

    [Fact]
    public void SecondFairNightPacksUpAndTravelsToFairTwo()
    {
        Campaign(40);
        Assert.Equal(2, PlayerPrefs.GetInt("0_ToFair"));
        Assert.True(Shown("Dialogues/Chapter2/FairFail"));   // no helper was found for this fair either
        Assert.Equal("Chapter2/FairFail", Dialogues.GetDialogue().text);
        Space();                                          // task 9000: saved, then the fair
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Saves", "0", "campaign_40.es3")));
        EngineHost.RunFrames(240);
        Assert.Equal("Fair2", Scene);
        Assert.True(Shown("Dialogues/Chapter2Fair/BaronFirst"));
    }

    [Fact(Skip = "needs issue 13: the fair's barons (headman types 34-36) for the greeting's tasks 951-953, and FairArtsController.allArts")]
    public void SecondFairsResultEndsTheChapterOnTheEndScreen()
    {
        PlayerPrefs.SetInt("Campaign", 1);
        EngineHost.LoadScene("Fair2");
        EngineHost.RunFrames(2);
        Until(() => { Space(); return !GameHandler.Instance.IsDialogueOpen(); }, 10);   // the greeting, then the contest
        QuestsHandler.Instance.FairFinished();
        for (int i = 0; i < 3; i++) Space();             // 120, then 117: Finley
        for (int i = 0; i < 3; i++) Space();             // 121, then 118: Olivia
        Space();                                         // 124: the paintings
        Assert.True(InterfaceHandler.Instance.final);
        FairArtsController arts = FairArtsController.Instance;
        while (!Shown("Dialogues/Chapter2Fair/Robbery"))
        {
            EngineHost.SendMessage(arts, "MoveNext");
            EngineHost.Step();
        }
        Space();                                         // 127: the chapter's end
        Assert.True(InterfaceHandler.Instance.deathCanvas.gameObject.activeSelf);
    }

    // ------------------------------------------------------------------ taxes, defeat, hints, the journal

    [Fact]
    public void ChurchTaxTalkStopsOnceItsRefusalHasBeenHeard()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        Dialogues.LoadScotDialogue(FactionsEnum.CHURCH);   // the collector at the door
        Assert.Equal("ChurchTaxes", Dialogues.GetDialogue().text);
        Space();
        Dialogues.LoadScotRefuseDialogue();              // the tax panel's Refuse: the church's perk is the scene's
        Assert.Equal("ChurchRefuse", Dialogues.GetDialogue().text);
        Space();
        Assert.True(FactionScript.Instance.GetFaction("Church").firstScot);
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

    [Fact(Skip = "needs issue 13: a build slot (BuildRoom with its RoomScript) for the mine; quest 51 comes only from task 9999, whose dialogue the code does not name")]
    public void FirstMineBringsItsHintsInTurn()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        QuestsHandler.Instance.QuestIncrement(51);       // the first ingot
        Assert.True(Shown("Dialogues/StartingDialogueMine"));
        Space();
        Object.FindObjectOfType<BuildRoom>().Build();
        Until(() => Shown("Dialogues/StartingDialogueMine2"));
    }

    [Fact]
    public void ChapterOneRefusalIsKeptAsAJournalPage()
    {
        Campaign(8);
        SpawnHandler.Instance.SpawnHeadman(9, -24f, -8.5f);   // the French envoy, as task 49 sends him
        Dialogues.LoadDialogue("Dialogues/Chapter1/DelakurRefuse");
        Space();                                         // task 53
        Assert.Equal(PlotStatus.DECLINED, PlotHandler.Instance.GetChoice(0, "FrenchOrder"));
        BookEntity page = Assert.Single(QuestsHandler.Instance.completeQuests);
        Assert.Equal(("FrenchDeclinedChapterOne", 0), (page.title, page.chapter));
    }
}
