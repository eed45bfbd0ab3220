using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Issue 6: resources, global orders and the data files, through the scripts that use them.</summary>
public class GameDataTests : Engine
{
    static int Ore => ResourcesAdder.Instance.ResourceCount(ResourcesType.ORE);

    /// <summary>The courier's load (PorterContainer, on the camera) put down at the tent's chest, as the porter's
    /// GiveResources does.</summary>
    static void Deliver(GoodTypes good)
    {
        PorterContainer courier = Camera.main.GetComponent<PorterContainer>();
        courier.goods.Add(new Good { goodType = good });
        courier.AddResources();
    }

    [Fact]
    public void DeliveredOreIsCountedUpToTheRoomOfTheChestsAndAGiftBeyondItStays()
    {
        EngineHost.LoadScene("SampleScene");
        EngineHost.Step();
        Deliver(GoodTypes.ORE5);
        Assert.Equal(5, Ore);
        Deliver(GoodTypes.ORE10);                        // the tent's chest holds 10
        Assert.Equal(10, Ore);
        ResourcesAdder.Instance.AddExtraResources(ResourcesType.ORE, 20);
        Deliver(GoodTypes.ORE5);                         // a later delivery does not cut the gift back
        Assert.Equal(30, Ore);
    }

    [Fact]
    public void RecoveredOrderIsFoundByItsItemsAndDecliningRemovesItWithItsQuest()
    {
        GameHandler game = Smithy.Start();
        QuestsHandler quests = QuestsHandler.Instance;
        GlobalOrdersHandler orders = GlobalOrdersHandler.Instance;
        var sword = new Item { name = "Sword (England)" };
        var axe = new Item { name = "Axe (France)" };
        game.items.AddRange(new[] { sword, axe });
        foreach (int id in new[] { 1001, 1002 })
        {
            var quest = new QuestEntity(id, 0, 1, "", "");
            quests.GetQuests().Add(quest);
            orders.RecoverOrder(quest);
        }

        GlobalOrder english = orders.OrderWithThisItem(sword);
        Assert.Equal(FactionsEnum.ENGLAND, english.faction.faction);
        english.Decline();

        Assert.Null(orders.OrderWithThisItem(sword));
        Assert.DoesNotContain(sword, game.items);
        Assert.False(quests.QuestExists(1001));
        Assert.True(quests.QuestExists(1002));
        Assert.Equal(FactionsEnum.FRANCE, orders.OrderWithThisItem(axe).faction.faction);
    }

    /// <summary>Every dialogue path the scripts name as a literal (outside the events' and Christmas folders) loads,
    /// and each of its lines names it.</summary>
    [Fact]
    public void EveryDialogueTheScriptsNameLoadsAndItsLinesNameIt()
    {
        string src = System.IO.Path.GetFullPath(System.IO.Path.Combine(System.AppContext.BaseDirectory, "../../../../src"));
        string[] others = { "Dialogues/Events/", "Dialogues/Modifiers/", "Dialogues/Sidequests/", "Dialogues/GlobalOrders/", "Dialogues/Christmas" };
        List<string> paths = System.IO.Directory.GetFiles(src, "*.cs", System.IO.SearchOption.AllDirectories)
            .SelectMany(f => System.Text.RegularExpressions.Regex.Matches(System.IO.File.ReadAllText(f), "\"(Dialogues/[^\"{}]*[^/\"{}])\"")
                .Select(m => m.Groups[1].Value))
            .Distinct().Where(p => !others.Any(p.StartsWith)).ToList();
        Assert.True(paths.Count > 250);
        foreach (string path in paths)
        {
            Dialogue[] lines = TypeArrayDeserializer.LoadResourceFromJson<Dialogue>(path);
            Assert.True(lines != null && lines.Length > 0, path);
            Assert.All(lines, line => Assert.Equal(path.Substring("Dialogues/".Length), line.text));
        }
    }

    /// <summary>The cheat's snowman day is a title GlobalModifiers holds.</summary>
    [Fact]
    public void SnowmanModifierIsOneTheDataHolds()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        DayNightHandler.Instance.SetModifier(GlobalTitles.SNOWMAN, true);
        Assert.Equal(GlobalTitles.SNOWMAN, DayNightHandler.Instance.currentModifier.GetTitle());
    }
}
