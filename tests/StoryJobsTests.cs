using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Dialogues, quests and the journal, the campaign story and its choices, decision
/// events, modifier intros, side quests, village incidents (the chains and the end screens: ChainTests; Christmas:
/// ChristmasTests).</summary>
public class StoryJobsTests : Engine
{
    /// <summary>A new game scene as the player builds it (its events at their ids in EventHandler.allEvents), its
    /// starting dialogue closed.</summary>
    static GameHandler Scene(bool campaign)
    {
        PlayerPrefs.SetInt("Campaign", campaign ? 1 : 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space(2);
        return GameHandler.Instance;
    }

    static DialogueManager Dialogues => DialogueManager.Instance;

    [Fact]
    public void DialogueTypesItsLinesMovesOnByButtonOrSpaceThenPlaysTheOneThatWaited()
    {
        GameHandler game = Scene(false);
        Dialogues.LoadDialogue("Dialogues/Chapter3/FirstDialogue");
        EngineHost.Step();
        Assert.True(game.IsDialogueOpen());
        Assert.Same(Dialogues.portraitsList[0], Dialogues.CurrentPortrait());   // found by the speaker's name ("")
        Assert.Equal("C", Dialogues.currentDialogue);                          // typed a letter at a time
        Assert.DoesNotContain("", GUI.LastFrameButtons);                        // no continue button while typing

        Dialogues.LoadDialogue("Dialogues/Chapter3/FourthDialogue");             // waits for this one to close
        Assert.False(Shown("Dialogues/Chapter3/FourthDialogue"));
        Input.HostPressKey(KeyCode.Space);                                      // Space shows the whole line
        EngineHost.RunFrames(2);
        Assert.Equal("Chapter3/FirstDialogue", Dialogues.currentDialogue);
        Assert.Equal(0, Dialogues.GetDialogueIndex());
        Assert.Contains("<color=yellow>:</color> Chapter3/FirstDialogue", GUI.LastFrameLabels);
        Assert.Contains("", GUI.LastFrameButtons);

        Button("");                                                   // the continue button
        Assert.Equal(1, Dialogues.GetDialogueIndex());
        Space(1);                                                                // the last line closes it
        Assert.True(Shown("Dialogues/Chapter3/FourthDialogue"));                 // and the waiting one opens
        Assert.True(game.IsDialogueOpen());
        Space(1);
        Assert.False(game.menuOpen);
    }

    static int[] Quests => QuestsHandler.Instance.GetQuests().Select(q => q.ID).ToArray();

    [Fact]
    public void QuestsAreTrackedToTheirEndOrUntilTheirDaysRunOutAndTheJournalKeepsTheirPages()
    {
        GameHandler game = Scene(false);
        QuestsHandler quests = QuestsHandler.Instance;
        quests.AddQuest(57);                             // the renown hint's: upgrade the tent (TentScript counts it)
        quests.AddQuest(5);                              // and one with a day to do it in
        Assert.Equal(new[] { 51, 57, 5 }, Quests);      // after the start's (task 9999: an order to forge)
        Assert.Equal(new[] { "Quests/51", "Quests/57", "Quests/5" }, quests.currentQuests.Select(p => p.title));

        // The quest panel's book button (the second quest's, under the start's) opens the journal on that quest's page.
        Input.HostSetMousePosition(new Vector3(350f, Screen.height - 395f));
        for (int i = 0; i < UI.maxTicks && !game.journalMenu; i++)
        {
            Input.HostClickMouse(0);
            EngineHost.RunFrames(2);
        }
        Assert.True(game.journalMenu);
        EngineHost.Step();
        Assert.Contains(GUI.LastFrameLabels, l => l.StartsWith("Quests/57\n"));
        Button("Close");
        Assert.False(game.journalMenu);

        quests.QuestIncrement(57);                       // the tent is upgraded
        Assert.True(quests.QuestComplete(57));
        Assert.Equal(new[] { 51, 5 }, Quests);
        Assert.Equal(new[] { "Quests/57" }, quests.completeQuests.Select(p => p.title));

        DayNightHandler.Instance.Timer = 3001f;          // night: the other one's day is over
        EngineHost.Step();
        Assert.Equal(new[] { 51 }, Quests);
        Assert.True(quests.QuestFailed(5));
        Assert.Equal(new[] { "Quests/51" }, quests.currentQuests.Select(p => p.title));
        Assert.Equal(new[] { "Quests/57", "Quests/5" }, quests.completeQuests.Select(p => p.title));
        Assert.Contains("QuestFailed\nQuests/5", GUI.LastFrameLabels);   // the note on screen
    }

    /// <summary>The visitors about (SpawnHandler.SpawnHeadman's), by their type.</summary>
    static int[] Visitors => Object.FindObjectsOfType<MidgetScript>().Select(m => m.GetType()).ToArray();

    /// <summary>The cheat panel of a developer build: the event chosen under "Выбрать событие".</summary>
    static void CheatEvent(string button)
    {
        CheatsHandler.Instance.debugMode = true;
        Press(KeyCode.KeypadPlus);
        Button("Выбрать событие");
        Button(button);
        Press(KeyCode.KeypadPlus);
    }

    static bool Shown(string path) => Dialogues.IsDialogueShown(path);

    /// <summary>Space shows the whole line, then moves on, until the dialogue closes.</summary>
    static void Read()
    {
        for (int i = 0; i < 8 && GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE; i++)
            Space(1);
        EngineHost.Step();                               // what shows next is drawn
    }

    [Fact]
    public void CampaignsSecondDayBringsTheNewWorkerChoiceAndThePickIsKeptForTheRun()
    {
        GameHandler game = Scene(true);
        PlayerPrefs.SetInt("RunID", 3);
        Night(2);
        DayNightHandler.Instance.Timer = 899f;           // its time on day 2
        EngineHost.RunFrames(2);
        Until(() => Shown("Dialogues/Chapter1/FirstDialogue"));
        Read();
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, game.menuType);
        Button("2. ZcTQBsgVyiIjBraF");
        Button("Confirm");
        Assert.True(Shown("Dialogues/Chapter1/SecondDialogueMonty"));
        Assert.True(game.GetSmith("ZcTQBsgVyiIjBraF").plot);
        Assert.Equal("Monty", PlayerPrefs.GetString("3_FairWorker"));   // for the fair to take along
        Read();
        Night(3);
        DayNightHandler.Instance.Timer = 899f;           // day 3 at 900: the merchant, and the midgets with him
        Until(() => Object.FindObjectOfType<DaughterScript>() != null);
        Assert.Contains(Object.FindObjectsOfType<NPCScript>(), npc => npc.title == Titles.CAMPAIGNMERCHANT);
        Assert.True(Shown("Dialogues/Chapter1/FourthDialogueMonty"));
        Read();
        DayNightHandler.Instance.Timer = 3001f;          // and the day ends
        EngineHost.Step();
        Assert.Equal(4, DayNightHandler.Instance.Days);
    }

    static bool Drawn(string text) => GUI.LastFrameLabels.Any(l => l != null && l.Contains(text));

    [Fact]
    public void DecisionEventOffersTheRulersChoicesAndTakesOnlyAnAffordableOne()
    {
        GameHandler game = Scene(false);
        FactionScript.Instance.currentFaction = FactionScript.Instance.GetFaction("England");
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 20 - Count(ResourcesType.COINS), true);
        game.horseArrived = true;                        // the courier is out: the broken cart cannot come
        EventHandler.Instance.StartEvent(1);
        Assert.False(EventHandler.Instance.EventInProcess());
        game.horseArrived = false;
        EventHandler.Instance.StartEvent(1);             // as the flood chain's day 108 starts it
        Until(() => Shown("Dialogues/Events/Flood2/StartingDialogue"));
        Read();
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, game.menuType);
        Assert.Contains("1. Nothing", GUI.LastFrameButtons);
        Assert.Contains("2. Money", GUI.LastFrameButtons);
        Assert.DoesNotContain("3. French", GUI.LastFrameButtons);   // France does not rule

        Button("2. Money");
        Assert.True(Drawn("<color=red>30</color>"));   // 20 coins do not pay for it
        Button("Confirm");
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, game.menuType);
        Button("1. Nothing");
        Assert.True(Drawn("RandomConsequences"));   // no known consequence

        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 10, true);
        Button("2. Money");
        Button("Confirm");
        Assert.True(Shown("Dialogues/Events/Flood2/MoneyFirst"));
        Assert.Equal(2, EventHandler.Instance.GetCurrentEvent().currentDecision.ID);
        Read();
        Assert.Equal(0, Count(ResourcesType.COINS));               // paid to the carter, who goes his way
    }

    [Fact]
    public void NightlyModifierDrawStartsItsIntroWhoseRefusalBringsTheModifier()
    {
        GameHandler game = Scene(false);
        Random.InitState(96);                            // the night's rolls are random: on this one the modifier changes
        Night(4);                                        // and the draw lands on construction, whose headman comes
        DayNightHandler.Instance.Timer = 1500f;
        EngineHost.Step();
        Assert.Contains(129, Visitors);
        Until(() => Shown("Dialogues/BanditTaxes"));      // the tax collector's day: paid on the way
        Read();
        Button("Pay");
        Until(() => Shown("Dialogues/Modifiers/Building/StartingDialogue"));
        Read();
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, game.menuType);
        Button("2. RefuseOrder");
        Button("Confirm");
        Until(() => Shown("Dialogues/Modifiers/Building/RefuseOrder"));
        Read();
        Until(() => !Visitors.Contains(1292));           // home again
        Assert.Equal(GlobalTitles.CONSTRUCTION, DayNightHandler.Instance.currentModifier.GetTitle());
        Assert.Equal(EventStates.NEVERHAPPENED, EventHandler.Instance.allEvents[17].eventState);   // it can come again
        Assert.False(Shown("Dialogues/Modifiers/Building/StartingDialogue"));
    }

    [Fact]
    public void ModifierIntrosAcceptedOrderEndsItsVisitWhenItsItemIsForged()
    {
        GameHandler game = Scene(false);
        CheatEvent("Буря");   // the blizzard's intro from the cheat panel
        Until(() => Shown("Dialogues/Modifiers/Blizzard/StartingDialogue"));
        Read();
        Button("1. AcceptOrder");
        Button("Confirm");
        Until(() => Shown("Dialogues/Modifiers/Blizzard/AcceptOrder"));
        Read();
        Assert.Equal(new[] { 51, 155 }, Quests);         // the mirror's order: the visitor waits at the door for it
        Assert.Equal(States.WAITING, Object.FindObjectsOfType<MidgetScript>().Single(m => m.GetType() == 205).GetState());

        Smithy.Click(Smithy.Named<FurnitureScript>("Anvil"), 1);
        Press(KeyCode.Keypad3);                          // a developer build's ingots
        Until(() => game.smiths[0].GetState() == SmithScript.States.WORKING, 600);
        EngineHost.SendMessage(game.smiths[0], "AnvilWorking");   // the hammer's blow
        Until(() => Shown("Dialogues/Modifiers/Blizzard/FinishOrder"));   // the quest's finish dialogue
        Read();
        Until(() => !Visitors.Contains(205));            // home again
        Assert.False(EventHandler.Instance.EventInProcess());  // the intro is over
        Assert.Equal(GlobalTitles.BLIZZARD, DayNightHandler.Instance.currentModifier.GetTitle());
    }

    [Fact]
    public void SideQuestComesOnASummerNightAndHelpingHobinBringsItsNextStep()
    {
        Scene(false);
        Assert.False(EventHandler.Instance.IsPossible(27));   // winter: Hobin does not come
        SeasonsHandler.Instance.SetSeason(Seasons.SUMMER);
        Random.InitState(5);                             // the roll draws one of the possible side quests: here Hobin
        Night(14);
        Assert.Contains(147, Visitors);
        Until(() => Shown("Dialogues/Sidequests/Hobin/StartingDialogue"));
        Read();
        int coins = Count(ResourcesType.COINS);
        Button("1. Help");
        Button("Confirm");
        Until(() => Shown("Dialogues/Sidequests/Hobin/FirstChoice"));
        Read();
        Assert.Equal(coins + 300, Count(ResourcesType.COINS));
        Until(() => Visitors.Contains(151));             // 300 on the clock later, the next step's visitor
        Assert.Equal(EventStates.HAPPENING, EventHandler.Instance.allEvents[28].eventState);
    }

    [Fact]
    public void SideQuestsFirstChoiceSendsItsVisitorHomeAndFinishesThePart()
    {
        Scene(false);
        CheatEvent("Ведьма 1");   // the witch from the cheat panel
        Until(() => Shown("Dialogues/Sidequests/Witch/StartingDialogue"));
        Read();
        int coins = Count(ResourcesType.COINS);
        Button("1. FirstChoice");
        Button("Confirm");
        Until(() => Shown("Dialogues/Sidequests/Witch/FirstChoice"));
        Read();
        Assert.Equal(coins + 50, Count(ResourcesType.COINS));
        Assert.Equal(EventStates.PASSED, EventHandler.Instance.allEvents[32].eventState);
        Until(() => !Visitors.Contains(159));            // she goes home
    }

    [Fact]
    public void AnOrderTakenInsteadFailsTheOtherSidesQuestKeepingItsProgress()
    {
        Scene(false);
        QuestsHandler quests = QuestsHandler.Instance;
        quests.AddQuest(252);                            // the witch's order: 2 of its 6 forged
        quests.QuestIncrement(252, 2);
        SpawnHandler.Instance.SpawnHeadman(227, 31, 16);
        EngineHost.Step();
        Dialogues.LoadDialogue("Dialogues/Chapter2/AbelardSecondAcceptInstead");   // task 5207: the monk's taken instead
        Read();
        Assert.True(quests.QuestFailed(252));
        Assert.Equal(2, quests.GetAllQuests(252).amount);
        Assert.Equal(new[] { 51, 251 }, Quests);
    }

    [Fact]
    public void CheatPanelStartsEachIncident()
    {
        GameHandler game = Scene(false);
        CheatsHandler.Instance.debugMode = true;
        Input.HostPressKey(KeyCode.KeypadPlus);
        EngineHost.RunFrames(2);
        Button("Выбрать событие");
        Button("Беженцы");
        Button("Сломанная телега");
        Button("Комета");
        Assert.Equal(new[] { 105, 111, 121 }, Visitors.OrderBy(t => t));   // the flood's, the carter, the comet's watcher
        Input.HostPressKey(KeyCode.KeypadPlus);          // the panel closes
        Until(() => Shown("Dialogues/Events/Flood1/StartingDialogue"));   // the first to come asks
        Read();
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, game.menuType);
        Assert.Equal(3, EventHandler.Instance.allEvents.Count(e => e.eventState == EventStates.HAPPENING));
        Button("1. Nothing");                  // the flood left alone brings refugees: only peasants come
        Button("Confirm");
        Until(() => Shown("Dialogues/Events/Flood1/NothingFirst"));
        Assert.False(SpawnHandler.Instance.onlyPeasants);
        Read();
        Assert.True(SpawnHandler.Instance.onlyPeasants);
    }
}
