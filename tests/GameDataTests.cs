using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 6: resources, seasons, global orders and localisation, through the scripts that use them.</summary>
public class GameDataTests : Engine
{
    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);

    static TMP_Text Label(string text = "") { var t = new GameObject("Label").AddComponent<TextMeshProUGUI>(); t.text = text; return t; }

    /// <summary>The stock side of the game scene: GameHandler, the resource counters and one ore chest of 20.</summary>
    static (PorterContainer courier, TMP_Text oreCounter) Stock()
    {
        GameHandler game = SmallScene.Make<GameHandler>();
        TMP_Text oreCounter = Label();
        Get<Dictionary<ResourcesType, TMP_Text>>(SmallScene.Make<InterfaceHandler>(), "resourcesCounters")[ResourcesType.ORE] = oreCounter;
        FurnitureScript chest = new GameObject("Chest").AddComponent<FurnitureScript>();
        chest.state = FurnitureTypes.CHEST;
        chest.maxCapacity = 20;
        game.CountMaxore();
        return (SmallScene.Make<PorterContainer>(), oreCounter);
    }

    static void Deliver(PorterContainer courier, GoodTypes good)
    {
        courier.goods.Add(new Good { goodType = good });
        courier.AddResources();
    }

    [Fact]
    public void DeliveredOreIsCountedUpToTheRoomOfTheChests()
    {
        var (courier, counter) = Stock();

        Deliver(courier, GoodTypes.ORE10);
        Assert.Equal(10, ResourcesAdder.Instance.ResourceCount(ResourcesType.ORE));
        Assert.Equal("10/20", counter.text);

        Deliver(courier, GoodTypes.ORE20);
        Assert.Equal(20, ResourcesAdder.Instance.ResourceCount(ResourcesType.ORE));
        Assert.Equal("20/20", counter.text);
    }

    [Fact]
    public void GiftBeyondTheMaximumIsNotCutBackByALaterDelivery()
    {
        var (courier, _) = Stock();
        ResourcesAdder.Instance.AddExtraResources(ResourcesType.ORE, 30);

        Deliver(courier, GoodTypes.ORE5);

        Assert.Equal(30, ResourcesAdder.Instance.ResourceCount(ResourcesType.ORE));
    }

    [Fact]
    public void SeasonTurnsOnTheFirstDayOfEachSpanAndComesRound()
    {
        SmallScene.Make<GameHandler>();
        SmallScene.Make<SeasonsHandler>();
        InterfaceHandler ui = SmallScene.Make<InterfaceHandler>();
        List<Sprite> icons = Enumerable.Range(0, 4).Select(_ => Sprite.Create(new Texture2D(), new Rect(0, 0, 34, 34), Vector2.zero)).ToList();
        SmallScene.SetSerialized(ui, "seasonTextures", icons);
        DayNightHandler clock = SmallScene.Make<DayNightHandler>();
        clock.currentModifier = new GlobalModifier();

        var changes = new List<(int, string)>();
        string season = SeasonsHandler.Instance.GetCurrentSeason().GetTitle();
        while (clock.Days < 41)
        {
            clock.Days++;
            if (SeasonsHandler.Instance.GetCurrentSeason().GetTitle() != season)
                changes.Add((clock.Days, season = SeasonsHandler.Instance.GetCurrentSeason().GetTitle()));
        }

        Assert.Equal(new[] { (11, "Spring"), (21, "Summer"), (31, "Autumn"), (41, "Winter") }, changes);
        Assert.Equal("41", Get<TMP_Text>(ui, "daysCounter").text);
        Assert.Same(icons[0], Get<Image>(ui, "modifierTexture").sprite);
    }

    [Fact]
    public void RecoveredOrderIsFoundByItsItemsAndDecliningRemovesItWithItsQuest()
    {
        GameHandler game = SmallScene.Make<GameHandler>();
        SmallScene.Make<FactionScript>().factions = new List<Faction>
        {
            new Faction { faction = FactionsEnum.ENGLAND, name = "England" }, new Faction { faction = FactionsEnum.FRANCE, name = "France" },
        };
        QuestsHandler quests = SmallScene.Make<QuestsHandler>();
        SmallScene.Make<InterfaceHandler>();
        GlobalOrdersHandler orders = SmallScene.Make<GlobalOrdersHandler>();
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

    [Fact]
    public void MenuTextsComeFromTheChosenLanguageAndHiddenKeysStayKeys()
    {
        var go = new GameObject("Menu");
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        MenuScript menu = go.AddComponent<MenuScript>();
        SceneBuilder.FillFields(menu, go);
        var slot = new Run { text = Label(), deleteButton = new GameObject("Delete").AddComponent<Button>() };
        SmallScene.SetSerialized(menu, "runNames", new List<Run> { slot });
        TMP_Text hidden = Label("kauLGoCKNiSaMfGa");
        SmallScene.SetSerialized(menu, "texts", new List<TMP_Text> { hidden });
        go.SetActive(true);
        EngineHost.Step();

        Assert.Equal(("New Game", "kauLGoCKNiSaMfGa"), (slot.text.text, hidden.text));

        TMP_Dropdown language = Get<TMP_Dropdown>(menu, "languageDropdown");
        language.value = 1;
        menu.SetLanguage();
        Assert.Equal(("Новая игра", "kauLGoCKNiSaMfGa"), (slot.text.text, hidden.text));
        language.value = 0;
        menu.SetLanguage();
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
