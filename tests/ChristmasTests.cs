using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The Christmas build's game, in its own scene as the player builds it: the starting dialogue, the
/// order of the side with the most fame on day 3 (Krampus' while no side has any), its result and the demo's end.</summary>
public class ChristmasTests : Engine
{
    static GameHandler Game => GameHandler.Instance;

    static bool Shown(string path) => DialogueManager.Instance.IsDialogueShown(path);

    static MidgetScript Visitor(int type) => Object.FindObjectsOfType<MidgetScript>().FirstOrDefault(m => m.GetType() == type);

    static void Talk()
    {
        while (Game.IsDialogueOpen()) Space();
    }

    /// <summary>Frames run, the dialogues that open on the way read to their end, until it is done.</summary>
    static void ReadingUntil(System.Func<bool> done, int frames)
    {
        for (int i = 0; i < frames && !done(); i++)
            if (Game.IsDialogueOpen()) Space();
            else EngineHost.Step();
        Assert.True(done());
    }

    /// <summary>A Christmas game to day 3, when Krampus comes with his order and its first choice is taken.</summary>
    static void KrampusOrderTaken()
    {
        EngineHost.LoadScene("Christmas");
        EngineHost.RunFrames(2);
        Assert.True(Shown("Dialogues/Christmas/StartingDialogue"));
        Talk();
        Night();                                         // day 2: Krampus comes to greet
        ReadingUntil(() => Shown("Dialogues/Christmas/StartingDialogueKrampus") && !Game.IsDialogueOpen(), 3000);
        Night();                                         // day 3: his order
        ReadingUntil(() => Game.menuType == GameHandler.BuildTypes.DECISIONCHOICE, 3000);
        Assert.Equal("KrampusOrder", EventHandler.Instance.GetCurrentEvent().ClassSaveName);
        Button("1. Choice1");
        Button("Confirm");
        Talk();
        Assert.True(QuestsHandler.Instance.QuestExists(13));
        Assert.Equal(new[] { "Cage", "Cage" }, Game.items.Select(i => i.name));
    }

    [Fact]
    public void KrampusOrderForgedBringsItsResultAndTheWorkersNightEndsTheDemo()
    {
        KrampusOrderTaken();
        SmithScript oscar = Smithy.Live<SmithScript>();
        Smithy.Click(oscar);
        Talk();                                          // the apprentice's hint
        foreach (int cage in new[] { 1, 0 })
        {
            Smithy.Cheat(KeyCode.Keypad3);               // 10 ingots: a cage takes 7
            Smithy.Click(Smithy.Named<FurnitureScript>("Anvil"), 1);
            Until(() => oscar.GetState() == SmithScript.States.WORKING, 600);
            for (int hit = 0; hit < 40 && Game.items.Count > cage; hit++)   // the hammer's blows (the animation's event)
            {
                EngineHost.SendMessage(oscar, "AnvilWorking");
                EngineHost.RunFrames(20);
            }
        }
        ReadingUntil(() => Shown("Dialogues/Christmas/KrampusOrder/OrderComplete"), 1500);   // Krampus comes back pleased
        Talk();
        Assert.True(QuestsHandler.Instance.QuestExists(16));
        Smithy.Click(Smithy.Named<FurnitureScript>("bed(Clone)"), 1);                     // to bed: the night's quest
        Until(() => InterfaceHandler.Instance.final, 900);
        Until(() => InterfaceHandler.Instance.finalCanvas.gameObject.activeSelf, 400);
    }

    [Fact]
    public void KrampusOrderNotForgedBringsHimForTheWorkerAndHisWayHomeEndsTheDemo()
    {
        KrampusOrderTaken();
        Night();                                         // day 4: the order's day is over
        ReadingUntil(() => Shown("Dialogues/Christmas/KrampusOrder/OrderFailed"), 1500);
        Space();                                         // his next line sends him for the worker, and waits
        MidgetScript krampus = Visitor(16);
        Until(() => krampus.GetType() == 22, 600);   // reached him: the alarm branch
        Assert.True(Game.IsDialogueOpen());
        EngineHost.SendMessage(krampus, "Bagging");      // the bag animation's events
        EngineHost.SendMessage(krampus, "AlarmedAction");
        Assert.False(Game.smiths[0].gameObject.activeSelf);
        Until(() => InterfaceHandler.Instance.final, 1500);   // home with him
        Until(() => InterfaceHandler.Instance.finalCanvas.gameObject.activeSelf, 400);
    }

    [Fact]
    public void TheSignsTalkAsksForTheShopAloneAndTheWoodenSignOpensOnlyTheWoodenShop()
    {
        EngineHost.LoadScene("Christmas");
        EngineHost.RunFrames(2);
        Talk();
        DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueSign");   // quest 1 done (task 2003)
        Talk();
        Assert.Equal(new[] { 0, 2 }, QuestsHandler.Instance.GetQuests().Select(q => q.ID));
        Game.woodenItems = true;                         // a woodworking room works: its sign is up
        GameObject wood = Object.FindObjectsOfType<SignScript>().Single(s => s.GetType() == SignScript.WindowsTypes.WOODENTOOLS).gameObject;
        EngineHost.SendMouse(wood, "OnMouseOver");
        EngineHost.SendMouse(wood, "OnMouseDown");
        EngineHost.RunFrames(2);
        Assert.Equal((false, true), (Game.shopOpen, Game.woodOpen));
        Assert.Empty(exceptions);
    }
}
