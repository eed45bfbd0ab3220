using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>The smithy as the player builds SampleScene, and what a user presses in it: the mouse over an object or a
/// point of the ground, its buttons, the IMGUI buttons, the cheat keys of a developer build.</summary>
static class Smithy
{
    /// <summary>A new sandbox game, its starting dialogue closed (once its line has finished typing).</summary>
    public static GameHandler Start()
    {
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Engine.Space();
        return GameHandler.Instance;
    }

    /// <summary>The n-th live object with that component (as the player's "point Type n").</summary>
    public static T Live<T>(int n = 0) where T : Component => EngineHost.AllObjects.Select(go => go.GetComponent<T>()).Where(c => c != null).ElementAt(n);

    public static T Named<T>(string name) where T : Component => EngineHost.AllObjects.Single(go => go.name == name).GetComponent<T>();

    /// <summary>A mouse button (0 left, 1 right) pressed over the object, or over a point of the ground floor.</summary>
    public static void Click(Component target, int button = 0)
    {
        EngineHost.HostPoint(Camera.main.WorldToScreenPoint(target.transform.position), target.gameObject);
        EngineHost.Step();
        Engine.Press(KeyCode.Mouse0 + button);
    }

    public static void ClickGround(float x, int button)
    {
        EngineHost.HostPoint(Camera.main.WorldToScreenPoint(new Vector3(x, -2.26f, 0f)), null);
        EngineHost.Step();
        Engine.Press(KeyCode.Mouse0 + button);
    }

    /// <summary>A developer build's 100 coins (Keypad1) or 250 renown (Keypad5).</summary>
    public static void Cheat(KeyCode key)
    {
        CheatsHandler.Instance.debugMode = true;
        Engine.Press(key);
    }

    /// <summary>A worker the story sends (SpawnHandler.SpawnSmith, as NewWorker and the dialogues do), come in and paid.</summary>
    public static SmithScript Newcomer()
    {
        SmithScript smith = SpawnHandler.Instance.SpawnSmith(new Smith("Name1", 5, 0, 0, 1, 0, 0, 0, 0, null, null));
        EngineHost.Step();
        if (FactionScript.Instance.scotSmith == smith) Engine.Button("Refuse");
        return smith;
    }

    /// <summary>Build mode, a room's sign of that kind (0 furniture, 2 purpose, 3 the tent's upgrade) clicked.</summary>
    public static void Sign(string room, int type, string mode)
    {
        Engine.Button("Build");
        Engine.Button(mode);
        Click(Named<RoomScript>(room).GetComponentsInChildren<RoomTypeChoiceScript>().First(s => s.name == "Sign" + type));
    }

    /// <summary>The room's shop: the design bought, then put down at that x of the room (a left click there).</summary>
    public static void Buy(string design, float x)
    {
        Engine.Button(design);
        ClickGround(x, 0);
    }

    /// <summary>A free slot (n-th) bought with the 200 coins given and built, its purpose (a row of the purpose panel and
    /// a choice in it) chosen at its warning sign, and its furniture shop opened.</summary>
    public static RoomScript Room(int slot, string name, int row, int choice)
    {
        Engine.Button("Build");
        Click(Live<BuildRoom>(slot));
        Object.FindObjectOfType<RoomConstructionUI>().Apply();
        RoomScript room = Named<RoomScript>(name);
        Engine.Until(() => room.built, 4000);
        Click(room.GetComponentInChildren<UnconditionalScript>());   // its warning sign: no purpose yet
        EngineHost.Step();                                            // (the sign takes the button's release)
        RoomTypeUI types = Object.FindObjectOfType<RoomTypeUI>();
        types.SetRoomCustomType(row);
        types.SetTempRoomType(choice);
        types.Apply();
        Engine.Button("Furniture");
        Click(room.GetComponentsInChildren<RoomTypeChoiceScript>().First());
        return room;
    }

    /// <summary>The free slot bought and built, made a living room and furnished: the house has room for two.</summary>
    public static RoomScript SecondLivingRoom()
    {
        RoomScript room = Room(2, "Room2", 0, 0);
        Buy("BED", 3.6f);
        Buy("TABLE", 4f);
        Buy("CHAIR", 4.4f);
        Engine.Button("Close");
        Engine.Button("Close");
        return room;
    }
}

/// <summary>The worker the scene holds, the protagonist, and those hired.</summary>
public class WorkerJobsTests : Engine
{
    static GameHandler Game => GameHandler.Instance;
    static SmithScript Arthur => Smithy.Live<SmithScript>();

    [Fact]
    public void ClickChoosesAWorkerAndRightClickWalksItWithinTheFloor()
    {
        Smithy.Start();
        Smithy.Click(Arthur);
        Assert.Same(Arthur, Game.chosenSmith);
        Smithy.ClickGround(2f, 1);
        Assert.Equal((SmithScript.States.MOVING, 2f), (Arthur.GetState(), Arthur.target.x));
        Smithy.ClickGround(20f, 1);                       // beyond the ground floor: to its end
        Assert.Equal(8f, Arthur.target.x);
        Until(() => Arthur.GetState() == SmithScript.States.IDLE, 900);
        Assert.Equal(8f, Arthur.transform.position.x);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TentFurnaceSmeltsTheOreIntoIngotsUpToTheTentsStore()
    {
        Smithy.Start();
        FurnitureScript furnace = Smithy.Named<FurnitureScript>("Furnace");
        Smithy.Cheat(KeyCode.Keypad2);                    // 10 ore
        Smithy.Click(furnace, 1);
        Until(() => Arthur.GetState() == SmithScript.States.MELTING, 600);
        for (int blow = 0; blow < 12; blow++)             // the smelting animation's event starts a cycle
        {
            EngineHost.SendMessage(Arthur, "Melting");
            EngineHost.RunFrames(300);
        }
        Assert.Equal(10, Count(ResourcesType.INGOTS));   // the tent's store at level 0
        Assert.Equal(0, Count(ResourcesType.ORE));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ARoomBuiltBelowGroundMadeAMineSendsTheWorkerDownItsLadderForOre()
    {
        Smithy.Start();
        RoomScript mine = Smithy.Room(4, "Room4", 1, 0);           // the slot under the house; below ground row 1 is mine, storage
        Assert.Equal((-1, RoomTypes.MINE), (mine.floor, mine.roomType));
        Smithy.Buy("MINE", -0.3f);
        Smithy.Buy("CHEST", 0.5f);
        Button("Close");
        Button("Close");
        Assert.True(mine.functional);
        Smithy.Click(Arthur);
        Smithy.Click(mine.GetComponentsInChildren<FurnitureScript>().Single(f => f.state == FurnitureTypes.MINE), 1);
        Until(() => Count(ResourcesType.ORE) > 0, 3000);           // mined, and carried to the mine's chest
        Assert.Equal(-1, Arthur.floor);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AfterANightACandidateIsHiredForItsPriceWhileTheHouseHasABedForHim()
    {
        Smithy.Start();
        Smithy.SecondLivingRoom();
        Assert.Equal(2, Game.workersCount);
        Night();                                          // new candidates every night
        Smithy.Cheat(KeyCode.Keypad1);
        int coins = Count(ResourcesType.COINS);
        Smith candidate = Game.smithsForHire[0];
        Button("Workers");
        Button("Hire " + candidate.name);
        Assert.Equal(coins - candidate.price, Count(ResourcesType.COINS));
        SmithScript hired = Game.smiths.Last();
        Assert.Equal((2, candidate.salary), (Game.smiths.Count, hired.salary));
        Assert.Same(hired, FactionScript.Instance.scotSmith);   // a newcomer asks for his pay at once
        Button("Pay");
        Assert.Equal(coins - candidate.price - candidate.salary, Count(ResourcesType.COINS));
        Button("Hire " + Game.smithsForHire[1].name);    // no bed left
        Assert.Equal(2, Game.smiths.Count);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AToolBoughtIsFittedToTheChosenWorkerAndReplacesTheBasicOnesBonuses()
    {
        Smithy.Start();
        Equipment tool = Game.equipment[1];
        tool.count = 1;                                   // as the courier brings it (CustomerJobsTests)
        InterfaceHandler.Instance.OpenSmithEquipment();
        InstrumentChoiceUI card = Object.FindObjectsOfType<InstrumentChoiceUI>().Single(c => c.tool == tool);
        card.ButtonPressed();
        InterfaceHandler.Instance.SetEquipment();          // the "fit" button
        Assert.Same(tool, Arthur.equipment);
        Assert.Equal((0, 1), (tool.count, Arthur.GetSkill(SkillType.SMITH).GetLevel() - Arthur.GetSkill(SkillType.SMITH).GetBasicLevel()));
        Object.FindObjectsOfType<InstrumentChoiceUI>().Single(c => c.tool == Game.equipment[0]).ButtonPressed();
        InterfaceHandler.Instance.SetEquipment();          // back to the basic tool: its bonuses, not both
        Assert.Equal(0, Arthur.GetSkill(SkillType.SMITH).GetLevel() - Arthur.GetSkill(SkillType.SMITH).GetBasicLevel());
        Button("Market");
        Button("MarketEquipment");
        Assert.Contains("Buy Equipment1", GUI.LastFrameButtons);
        Assert.DoesNotContain(GUI.LastFrameButtons, b => b == "Buy " || b == "Buy");   // the basic tool is never for sale
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AToolCardDraggedOntoAWorkersFreeSlotIsFittedToHim()
    {
        Smithy.Start();
        Equipment tool = Game.equipment[1];
        tool.count = 1;
        InterfaceHandler.Instance.OpenSmithEquipment();
        InstrumentChoiceUI card = Object.FindObjectsOfType<InstrumentChoiceUI>().Single(c => c.tool == tool);
        Transform slot = Object.FindObjectsOfType<WorkerEquipmentUI>().Single().GetEquipmentList()[1].transform;   // his free one
        var pointer = new UnityEngine.EventSystems.PointerEventData(null) { position = slot.position };
        EngineHost.SendMessage(card, "OnBeginDrag", pointer);
        EngineHost.SendMessage(card, "OnDrag", pointer);
        EngineHost.SendMessage(card, "OnEndDrag", pointer);
        Assert.Equal(new[] { Game.equipment[0], tool }, Arthur.preferredEquipment);
        Assert.Equal(0, tool.count);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void OnlyAHiredWorkerOutOfTheStoryAndWellIsFiredItGivesBackItsToolAndWalksOutOfTheExit()
    {
        Smithy.Start();
        Assert.False(Arthur.CanFire());                   // the protagonist, and alone
        SmithScript newcomer = Smithy.Newcomer();
        Assert.False(Arthur.CanFire());
        newcomer.plot = true;
        Assert.False(newcomer.CanFire());
        newcomer.plot = false;
        Equipment tool = Game.equipment[1];
        tool.count = 1;
        Game.GiveEquipment(tool, newcomer);
        Smithy.Click(newcomer);
        Space();
        Button("Workers");
        Button("Fire");
        Button("Fire");                            // confirmed
        Assert.True(newcomer.leaving);
        Assert.Equal(1, tool.count);                      // back in the store
        Assert.Equal(12f, newcomer.target.x);             // the exit door
        Until(() => newcomer == null, 900);
        EngineHost.Step();
        Assert.Equal(new[] { Arthur }, Game.smiths);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AWorkerLeftToHimselfEatsWhatHeCooksInTheKitchenAndSleepsInTheHousesBed()
    {
        Smithy.Start();
        SmithScript newcomer = Smithy.Newcomer();
        Smithy.Cheat(KeyCode.KeypadPlus);                 // the cheat panel's 10 food, put on the kitchen's shelf
        Button("Добавить ресурсы");
        Button("10 еды");
        Press(KeyCode.KeypadPlus);
        FurnitureScript shelf = Smithy.Named<RoomScript>("Kitchen").GetComponentsInChildren<FurnitureScript>().Single(f => f.state == FurnitureTypes.SHELF);
        Assert.Equal(10, shelf.capacity);
        newcomer.satiety = 25;                            // hungry after a day's work
        Until(() => Game.IsDialogueOpen(), 700);
        Space();                                   // hunger explained
        Until(() => newcomer.GetState() == SmithScript.States.EATING, 4000);
        Assert.Equal(9, shelf.capacity);                  // taken, cooked at the fireplace, served on the table
        Until(() => newcomer.GetState() != SmithScript.States.EATING, 1200);
        Assert.True(newcomer.satiety > 25);

        newcomer.sleep = 15;                              // tired too
        Until(() => newcomer.GetState() == SmithScript.States.SLEEPING || Game.IsDialogueOpen(), 1500);
        Space();                                   // the first night explains sleep
        Until(() => newcomer.GetState() == SmithScript.States.SLEEPING, 1500);
        Assert.Same(Smithy.Named<RoomScript>("House").GetComponentsInChildren<FurnitureScript>().Single(f => f.state == FurnitureTypes.BED).gameObject,
            newcomer.workObject);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheDoctorWalksInAndCuresTheIllWorker()
    {
        Smithy.Start();
        SmithScript newcomer = Smithy.Newcomer();
        newcomer.hp = 10f;
        newcomer.AddModifier(ModifiersType.ILL, false);
        Arthur.AddModifier(ModifiersType.ILL, false);
        Assert.True(newcomer.Ill());
        SpawnHandler.Instance.SpawnDoctor();              // as quest 12 sends him (QuestsHandler.OnQuestComplete)
        InterfaceHandler.Instance.SetTime(2);             // the fast button: 1500 on the clock at 20 a second
        Until(() => Object.FindObjectOfType<HealerScript>() != null, 4600);
        HealerScript doctor = Object.FindObjectOfType<HealerScript>();
        Assert.Equal(26f, doctor.transform.position.x);   // from the right, where visitors come
        Until(() => !newcomer.Ill() || !Arthur.Ill(), 3000);
        SmithScript second = newcomer.Ill() ? newcomer : Arthur;
        Until(() => doctor.GetState() == BuilderStates.WORKING, 1200);
        EngineHost.RunFrames(10);
        Assert.True(second.Ill());                        // each patient takes the doctor his whole working time
        Until(() => !second.Ill(), 1200);
        Assert.Equal(60f, newcomer.hp);
        Assert.Equal(BuilderStates.LEAVING, doctor.GetState());
        Until(() => doctor == null, 1200);         // out of the exit
        Assert.Empty(exceptions);
    }

    [Fact]
    public void EachWorkersModifierRunsOutOnItsOwn()
    {
        Smithy.Start();
        SmithScript newcomer = Smithy.Newcomer();
        Game.modifiers.Find(m => m.type == ModifiersType.FULL).duration = 600f;
        newcomer.AddModifier(ModifiersType.FULL);
        EngineHost.RunFrames(300);
        Arthur.AddModifier(ModifiersType.FULL);
        Assert.Equal(600f, Arthur.modifiers.Find(m => m.type == ModifiersType.FULL).duration);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void StarvedWorkerFallsIllDiesOnTheSecondNightAndTheLastOneToDieEndsTheGame()
    {
        Smithy.Start();
        SmithScript newcomer = Smithy.Newcomer();
        (newcomer.hp, newcomer.satiety) = (1f, 21f);
        EngineHost.RunFrames(620);                        // hungry: damage it cannot take while others work
        Assert.True(newcomer.Ill());
        while (Game.IsDialogueOpen()) Space();
        Night();
        Night();
        Assert.True(newcomer.IsDead());
        EngineHost.SendMessage(newcomer, "DeathEnd");     // the death animation's end
        EngineHost.RunFrames(2);
        Assert.True(newcomer == null);
        Assert.False(InterfaceHandler.Instance.final);
        (Arthur.hp, Arthur.satiety) = (1f, 21f);          // alone, the same hunger kills at once
        EngineHost.RunFrames(620);
        Assert.True(Arthur.IsDead());
        EngineHost.SendMessage(Arthur, "DeathEnd");
        Assert.True(InterfaceHandler.Instance.final);     // game over
        Assert.Empty(exceptions);
    }

}
