using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>Jobs E1–E7: the workers, in the game scene the player builds (one worker, the protagonist), with the
/// furniture a job needs standing in it as the rooms would hold it.</summary>
public class WorkerJobsTests : Engine
{
    readonly List<string> exceptions = new List<string>();

    public WorkerJobsTests() =>
        EngineHost.Logged += (level, text) => { if (level == "Exception") exceptions.Add(text); };

    static GameHandler Game => GameHandler.Instance;
    static int Count(ResourcesType type) => ResourcesAdder.Instance.ResourceCount(type);

    /// <summary>A new sandbox game in the game scene, furnished before its first frame; the starting dialogue closed.</summary>
    static SmithScript Open(Action furnish = null)
    {
        EngineHost.LoadScene("SampleScene");
        furnish?.Invoke();
        EngineHost.RunFrames(2);
        Space();
        return Object.FindObjectOfType<SmithScript>();
    }


    /// <summary>Space through the dialogues that are up or waiting.</summary>
    static void CloseDialogues() { for (int line = 0; line < 6 && Game.IsDialogueOpen(); line++) Space(); }

    /// <summary>A piece of furniture on the ground floor, in a room.</summary>
    static FurnitureScript Furniture(string tag, FurnitureTypes state, float x, int maxCapacity = 0)
    {
        var go = new GameObject(state.ToString()) { tag = tag };
        go.SetActive(false);
        go.transform.position = new Vector3(x, 0f, 0f);
        foreach (Type part in new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource) }) go.AddComponent(part);
        FurnitureScript furniture = go.AddComponent<FurnitureScript>();
        furniture.state = state;
        furniture.maxCapacity = maxCapacity;
        SceneBuilder.FillFields(furniture, go);
        furniture.worker = null;
        furniture.sprites.Add(null);                       // its pictures, blank
        furniture.levels.AddRange(new Sprite[3]);
        go.SetActive(true);
        return furniture;
    }

    /// <summary>A worker comes as the hire menu and the story events send one (SpawnHandler.SpawnSmith).</summary>
    static SmithScript Hire(int smithLevel = 1) =>
        SpawnHandler.Instance.SpawnSmith(new Smith("", 5, 0, 0, smithLevel, 0, 0, 0, 0, null, null));

    /// <summary>A click (0) or right click (1) on a worker or a piece of furniture, then the pointer moves off it.</summary>
    static void Click(Component target, int button = 0)
    {
        Input.HostClickMouse(button);
        EngineHost.SendMouse(target.gameObject, "OnMouseOver");
        EngineHost.Step();
        EngineHost.SendMouse(target.gameObject, "OnMouseExit");
    }

    static void RightClickGround(float x)
    {
        Input.HostSetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(x, 0f, 0f)));
        Input.HostClickMouse(1);
        EngineHost.Step();
    }

    /// <summary>The scene's own modifier: this one lasts until it is taken away (10000, as Modifier reads it).</summary>
    static void Lasting(ModifiersType type)
    {
        Modifier modifier = Game.modifiers.Find(x => x.type == type);
        modifier.duration = modifier.maxDuration = 10000;
    }

    static void Night() { DayNightHandler.Instance.Timer = 3001f; EngineHost.Step(); }

    static int Bonus(SmithScript smith, SkillType skill) => smith.GetSkill(skill).GetLevel() - smith.GetSkill(skill).GetBasicLevel();

    [Fact]
    public void ClickChoosesAWorkerAndRightClickWalksItWithinItsFloor()
    {
        SmithScript hero = Open();
        SmithScript apprentice = Hire();
        EngineHost.RunFrames(2);
        Assert.Same(hero, Game.chosenSmith);
        Click(apprentice);
        Assert.Same(apprentice, Game.chosenSmith);
        Assert.True(Game.IsDialogueOpen());                // an apprentice's first choice explains it
        Space();
        apprentice.leftBorder = -5f;                       // the floor's span, as the scene gives it
        apprentice.rightBorder = 5f;
        RightClickGround(3f);
        Assert.Equal(SmithScript.States.MOVING, apprentice.GetState());
        Assert.Equal(3f, apprentice.target.x);
        Assert.Equal(SmithScript.States.IDLE, hero.GetState());   // only the chosen one goes
        RightClickGround(9f);                              // beyond the floor: to its end
        Assert.Equal(5f, apprentice.target.x);
        EngineHost.RunFrames(900);
        Assert.Equal(5f, apprentice.transform.position.x);
        Assert.Equal(SmithScript.States.IDLE, apprentice.GetState());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RightClickOnAMineMinesOreCarriesItToTheChestAndGoesBack()
    {
        FurnitureScript mine = null, chest = null;
        SmithScript hero = Open(() =>
        {
            mine = Furniture("mine", FurnitureTypes.MINE, 4f);
            chest = Furniture("tentchest", FurnitureTypes.CHEST, -3f, 10);
        });
        Assert.Equal(10, ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.ORE));   // the chests hold the ore
        Click(mine, 1);
        EngineHost.RunFrames(300);
        Assert.Equal(SmithScript.States.MINING, hero.GetState());
        Assert.True(mine.occupied);
        EngineHost.RunFrames(1000);                        // 500 at 30 a second, then out with the ore
        Assert.True(hero.carrying);
        Assert.False(mine.occupied);
        Assert.Equal(0, Count(ResourcesType.ORE));
        EngineHost.RunFrames(600);
        Assert.True(Count(ResourcesType.ORE) > 0);
        Assert.Equal(Count(ResourcesType.ORE), chest.capacity);
        Assert.Equal(3, hero.moveInt);                     // the chest has room: back to the mine
        Assert.Equal(mine.transform.position.x, hero.target.x);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WorkerWhoseToolsDoNotFitTheMineSaysSoAndDoesNotMine()
    {
        FurnitureScript mine = null;
        SmithScript hero = Open(() =>
        {
            mine = Furniture("mine", FurnitureTypes.MINE, 3f);
            Game.equipment[0] = new Equipment(Equipment.EquipmentTypes.MELT, 0, 0, 0, 1, 0, 0, null, "", "Tongs");
        });
        Click(mine, 1);
        Assert.NotEqual(3, hero.moveInt);
        EngineHost.RunFrames(90);
        Assert.Contains("Unsuitableitems", GUI.LastFrameLabels);   // typed over the worker's head
        EngineHost.RunFrames(300);
        Assert.Equal(SmithScript.States.IDLE, hero.GetState());
        Assert.False(mine.occupied);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FurnaceSmeltsAnOreAnIngotAndTheWoodBenchCutsALogFetchedFromTheRack()
    {
        FurnitureScript furnace = null, rack = null, bench = null;
        SmithScript hero = Open(() =>
        {
            furnace = Furniture("furnace", FurnitureTypes.FURNACE, 2f);
            rack = Furniture("lograck", FurnitureTypes.LOGRACK, -2f, 5);
            bench = Furniture("workbench", FurnitureTypes.WOODWORKBENCH, 5f);
            // The scene's first tool (every new worker gets it; mining gear cannot smelt or saw) and its stores.
            Game.equipment[0] = new Equipment(Equipment.EquipmentTypes.INSTRUMENTS, 0, 0, 0, 1, 0, 0, null, "", "Tongs");
            SmallScene.SetSerialized(ResourcesAdder.Instance, "maxResources",
                new Dictionary<ResourcesType, int> { [ResourcesType.INGOTS] = 10, [ResourcesType.WOOD] = 10 });
        });
        ResourcesAdder.Instance.AddResources(ResourcesType.ORE, 2, true);
        Click(furnace, 1);
        EngineHost.RunFrames(420);
        Assert.Equal(SmithScript.States.MELTING, hero.GetState());
        Assert.Equal(0, Count(ResourcesType.INGOTS));      // the furnace waits for the worker's blow
        for (int cycle = 1; cycle <= 3; cycle++)
        {
            EngineHost.SendMessage(hero, "Melting");       // the smelting animation's event starts a cycle
            EngineHost.RunFrames(300);
        }
        Assert.Equal(2, Count(ResourcesType.INGOTS));
        Assert.Equal(0, Count(ResourcesType.ORE));
        Assert.Equal(SmithScript.States.MELTING, hero.GetState());   // it waits for more ore
        rack.capacity = 1;                                 // a log bought at the market
        ResourcesAdder.Instance.AddResources(ResourcesType.LOGS, 1, true);
        Click(bench, 1);                                   // an empty bench: fetch a log first
        Assert.False(furnace.occupied);
        Assert.Same(rack.gameObject, hero.workObject);
        EngineHost.RunFrames(1500);
        Assert.Equal(0, rack.capacity);
        Assert.Equal(0, Count(ResourcesType.LOGS));
        Assert.Same(bench.gameObject, hero.workObject);
        Assert.True(Count(ResourcesType.WOOD) > 0);
        Assert.InRange(bench.capacity + Count(ResourcesType.WOOD), 11, 18);   // a log is 11–18 wood
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WorkersMenuHiresTonightsCandidateForItsPriceWhileThereIsRoom()
    {
        Open();
        Game.workersCount = 2;                             // a furnished living room houses one more
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 500, true);
        Night();                                           // new candidates every night
        Assert.Equal(3, Game.smithsForHire.Count);
        Smith candidate = Game.smithsForHire[0];
        SmallScene.Click("Workers");
        SmallScene.Click("Hire " + L.N(candidate.name));
        Assert.Equal(500 - candidate.price, Count(ResourcesType.COINS));
        SmithScript hired = Game.smiths.Last();
        Assert.Equal(2, Game.smiths.Count);
        Assert.Equal(candidate.salary, hired.salary);
        Assert.Equal(candidate.smithLevel, hired.GetSkill(SkillType.SMITH).GetBasicLevel());
        SmallScene.Click("Hire " + L.N(Game.smithsForHire[1].name));   // no room left
        Assert.Equal(2, Game.smiths.Count);
        Assert.Equal(500 - candidate.price, Count(ResourcesType.COINS));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NewWorkerEventSpawnsThePickedStoryWorker()
    {
        Open();
        List<Portrait> portraits = DialogueManager.Instance.portraitsList;   // the speaker's portrait in the scene
        portraits.Add(new Portrait { name = "Arthur", rightPortraits = portraits[0].rightPortraits });
        EventHandler.Instance.StartEvent(4);               // the new worker, at its id: the first dialogue, then the choice
        CloseDialogues();
        Assert.Equal(GameHandler.BuildTypes.DECISIONCHOICE, Game.menuType);
        int france = FactionScript.Instance.GetFaction("France").Fame;
        SmallScene.Click("1. YiqOrDjXqcQKRNBS");
        SmallScene.Click("Confirm");
        SmithScript therys = Game.GetSmith("YiqOrDjXqcQKRNBS");
        Assert.True(therys.plot);
        Assert.Equal(TraitsType.WEAK, therys.trait.type);
        Assert.Equal("Therys", PlayerPrefs.GetString("0_FairWorker"));
        Assert.Equal(france + 5, FactionScript.Instance.GetFaction("France").Fame);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void OnlyAHiredWorkerOutOfTheStoryAndWellCanBeFiredItGivesBackItsToolAndWalksOut()
    {
        FurnitureScript exit = null;
        SmithScript hero = Open(() => exit = Furniture("exit", FurnitureTypes.NONE, 8f));
        Assert.False(hero.CanFire());                      // the only one
        SmithScript apprentice = Hire();
        EngineHost.RunFrames(2);
        InterfaceHandler.Instance.FireSmith();             // the protagonist is chosen: nothing is asked
        EngineHost.RunFrames(2);
        Assert.DoesNotContain("Fire", GUI.LastFrameButtons);
        apprentice.plot = true;
        Assert.False(apprentice.CanFire());
        apprentice.plot = false;
        Lasting(ModifiersType.ILL);
        apprentice.AddModifier(ModifiersType.ILL, false);
        Assert.False(apprentice.CanFire());
        apprentice.Cure();
        CloseDialogues();                                  // its first modifiers explained
        var tool = new Equipment(Equipment.EquipmentTypes.INSTRUMENTS, 1, 0, 0, 0, 0, 0, null, "", "Hammer");
        Game.equipment.Add(tool);
        Game.GiveEquipment(tool, apprentice);
        Click(apprentice);
        Space();
        InterfaceHandler.Instance.FireSmith();
        SmallScene.Click("Fire");
        Assert.True(apprentice.leaving);
        Assert.Equal(1, tool.count);                       // back in the store
        Assert.Same(hero, Game.chosenSmith);
        Assert.Equal(exit.transform.position.x, apprentice.target.x);
        EngineHost.RunFrames(900);
        Assert.True(apprentice == null);                   // gone through the door
        Assert.Equal(new[] { hero }, Game.smiths);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void EquipmentPanelFitsTheChosenToolAndItsBonusesReplaceTheOldOnes()
    {
        SmithScript hero = Open();
        var hammer = new Equipment(Equipment.EquipmentTypes.INSTRUMENTS, 2, 1, 0, 3, 0, 30, null, "", "Hammer");
        Game.equipment.Add(hammer);
        InterfaceHandler.Instance.OpenSmithEquipment();
        InstrumentChoiceUI card = Object.FindObjectsOfType<InstrumentChoiceUI>().Single(x => x.tool == hammer);
        card.ButtonPressed();                              // the tool's card
        InterfaceHandler.Instance.SetEquipment();          // the "fit" button
        Assert.Same(hammer, hero.equipment);
        Assert.Equal(0, hammer.count);
        Assert.Equal((2, 1, 3), (Bonus(hero, SkillType.SMITH), Bonus(hero, SkillType.ORE), Bonus(hero, SkillType.MELT)));
        EngineHost.Step();
        Assert.True(card == null);                         // none left in the store
        Object.FindObjectsOfType<InstrumentChoiceUI>().Single(x => x.tool == Game.equipment[0]).ButtonPressed();
        InterfaceHandler.Instance.SetEquipment();          // back to the first tool: its bonuses, not both
        Assert.Same(Game.equipment[0], hero.equipment);
        Assert.Equal((0, 0, 0), (Bonus(hero, SkillType.SMITH), Bonus(hero, SkillType.ORE), Bonus(hero, SkillType.MELT)));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WorkerSentToBedSleepsUntilRestedThenGetsUp()
    {
        FurnitureScript bed = null;
        SmithScript hero = Open(() => bed = Furniture("bed", FurnitureTypes.BED, 2f));
        hero.sleep = 97;
        Click(bed, 1);
        EngineHost.RunFrames(120);
        Assert.Equal(SmithScript.States.SLEEPING, hero.GetState());
        Assert.True(Game.IsDialogueOpen());                // the first night explains sleep
        Space();
        Assert.True(bed.occupied);
        EngineHost.RunFrames(400);                         // a point each 1.5 s in a plain bed
        Assert.Equal(100f, hero.sleep);
        Assert.Equal(SmithScript.States.IDLE, hero.GetState());
        Assert.False(bed.occupied);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NewWorkerAsksForItsSalaryPaidItCostsCoinsRefusedItAnnoysAGreedyOneLeaves()
    {
        Open();
        // The Bandits' first spell (no salaries) is locked until their fame reaches its limit.
        SpellsHandler.Instance.factionSpells[FactionsEnum.BANDITS][0].fameLimit = 101;
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 100, true);
        Furniture("exit", FurnitureTypes.NONE, 8f);
        SmithScript first = Hire(smithLevel: 2);
        EngineHost.Step();                                 // a new worker asks at once
        Assert.Same(first, FactionScript.Instance.scotSmith);
        Assert.Equal(14, first.salary);                    // 10 + 2 a level
        SmallScene.Click("Pay");
        Assert.Equal(86, Count(ResourcesType.COINS));
        Assert.False(FactionScript.Instance.scot);
        SmithScript second = Hire();
        EngineHost.Step();
        second.SetTrait(TraitsType.STRONG);
        Assert.Same(second, FactionScript.Instance.scotSmith);
        SmallScene.Click("Refuse");
        Assert.Equal(1, second.annoyance);
        Assert.Equal(86, Count(ResourcesType.COINS));
        Assert.False(second.leaving);
        SmithScript greedy = Hire();
        EngineHost.Step();
        greedy.SetTrait(TraitsType.GREEDY);
        SmallScene.Click("Refuse");                        // a greedy worker takes it four times as badly
        Assert.Equal(3, greedy.annoyance);
        Assert.True(greedy.leaving);                       // at three it quits
        Assert.Empty(exceptions);
    }

    [Fact]
    public void StarvedWorkerFallsIllDiesOnTheSecondNightAndTheLastOneToDieEndsTheGame()
    {
        SmithScript hero = Open();
        Lasting(ModifiersType.ILL);
        SmithScript apprentice = Hire();
        apprentice.hp = 1f;
        apprentice.satiety = 21f;
        EngineHost.Step();                                 // hungry: damage it cannot take while others work
        Assert.True(apprentice.Ill());
        CloseDialogues();                                  // hunger, then its traits
        Night();
        Assert.Equal(1, apprentice.daysTillDeath);
        Night();
        Assert.True(apprentice.IsDead());
        EngineHost.SendMessage(apprentice, "DeathEnd");    // the death animation's end
        EngineHost.RunFrames(2);
        Assert.True(apprentice == null);
        Assert.Equal(new[] { hero }, Game.smiths);
        Assert.False(InterfaceHandler.Instance.final);
        hero.hp = 1f;                                      // alone, the same hunger kills at once
        hero.satiety = 21f;
        EngineHost.RunFrames(620);
        Assert.True(hero.IsDead());
        EngineHost.SendMessage(hero, "DeathEnd");
        Assert.True(InterfaceHandler.Instance.final);      // game over
        Assert.True(hero != null);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DoctorComesToTheIllWorkerAndCuresIt()
    {
        Open(() => Furniture("exit", FurnitureTypes.NONE, 8f));
        Lasting(ModifiersType.ILL);
        var doctor = (GameObject)typeof(SpawnHandler).GetField("doctor", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(SpawnHandler.Instance);
        doctor.GetComponent<HealerScript>().speed = 3f;    // the doctor's walk, as his prefab sets it
        SmithScript apprentice = Hire();
        EngineHost.RunFrames(2);
        apprentice.hp = 10f;
        apprentice.daysTillDeath = 1;
        apprentice.AddModifier(ModifiersType.ILL, false);
        Assert.True(apprentice.Ill());
        SpawnHandler.Instance.SpawnDoctor();
        EngineHost.RunFrames(9100);                        // 1500 at the clock's speed of 10
        HealerScript healer = Object.FindObjectOfType<HealerScript>();
        Assert.Same(apprentice, healer.ill);
        EngineHost.RunFrames(1800);
        Assert.False(apprentice.Ill());
        Assert.Equal(2, apprentice.daysTillDeath);
        Assert.Equal(60f, apprentice.hp);
        Assert.Equal(BuilderStates.LEAVING, healer.GetState());
        Assert.Empty(exceptions);
    }
}
