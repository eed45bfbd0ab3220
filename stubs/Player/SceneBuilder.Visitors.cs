// The start (stand-in for the Unity player), its part of the scenes: the visitors the handlers send (each prefab with
// the script the code gets from its copy and the Inspector values it reads), the customer kinds, the start screen, the
// menu, the fairs and the tutorials.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

public static partial class SceneBuilder
{
    static partial void Visitors()
    {
        // The splash's anvil hits (StartscreenScript.AnvilHit) and the menu's run slots, each labelled "New Game" or its
        // run type, with its delete button; the menu's panels open as the buttons open them.
        SceneData[(typeof(StartscreenScript), "anvilHits")] = 1;
        SceneData[(typeof(MenuScript), "runNames")] = 2;
        foreach (string panel in new[] { "loading", "chooseTutorial", "chooseRun", "chooseSave", "chooseType", "runDeleteSure" })
            Closed.Add((typeof(MenuScript), panel));
        // The in-game options translate their labels (SettingsManager.texts): one, reading the one key the language
        // tables hold.
        SceneData[(typeof(SettingsManager), "texts")] = (Func<object, object>)(options =>
        {
            var label = Child(((Component)options).gameObject, "Label").AddComponent<TMPro.TextMeshProUGUI>();
            label.text = "NewGameSlot";
            return new List<TMPro.TMP_Text> { label };
        });

        // The visitors walk at 1, the customers' speed (NPCScript.Start).
        foreach (Type walker in new[] { typeof(MidgetScript), typeof(AmbassadorScript), typeof(DaughterScript), typeof(BanditScript), typeof(BanditThugScript) })
            SceneData[(walker, "speed")] = (Func<object>)(() => 1f);

        // The customer kinds, in the order the code indexes them: the peasant first (the fairs' guessing visitors), the
        // torturer at 7 (SpawnTorturer); each an NPCScript ordering from Items/<kind>.
        SceneData[(typeof(SpawnHandler), "customers")] = (Func<object>)(() => new List<CustomerScript>
        {
            Kind<Peasant>(Titles.PEASANT, "Peasant"), Kind<Soldier>(Titles.SOLDIER, "Soldier"), Kind<Hunter>(Titles.HUNTER, "Hunter"),
            Kind<Knight>(Titles.KNIGHT, "Knight"), Kind<Reader>(Titles.READER, "Reader"), Kind<Merchant>(Titles.MERCHANT, "Merchant"),
            Kind<Monk>(Titles.MONK, "Monk"), Kind<Torturer>(Titles.CUSTOMER, "Torturer"), Kind<Witch>(Titles.WITCH, "Witch"),
            Kind<Vlad>(Titles.VLAD, "Vlad"), Kind<Aristocracy>(Titles.ARISTOCRACY, "Aristocracy"),
        });
        // A customer's art by the side it takes: the ruler's (bandits, England, France), the church's or the witches'; a
        // small picture for each item of a kind's list (the soldiers', hunters' and knights' 15, the Christmas customers').
        foreach (string field in new[] { "smallTextures", "itemFactionTextures", "ironFactionParts", "woodenFactionParts", "woodenTextures" })
            SceneData[(typeof(NPCScript), field)] = (Func<object>)(() => Sides(field == "smallTextures" ? 15 : 1));
        // The order window of an order of more items (the merchant's), by the first item's type (steel).
        SceneData[(typeof(NPCScript), "orderMenusBig")] = 1;
        SceneData[(typeof(NPCScript), "orderMenusBigProfitable")] = 1;
        // The order window by the item's type: the fairs' customers also order wooden, rusty and mixed items.
        SceneData[(typeof(NPCScript), "orderMenus")] = SceneData[(typeof(NPCScript), "orderMenusProfitable")] = (int)ItemTypes.NONE;

        // The campaign's merchant of day 3 (SpawnMerchant) with the midgets walking with him: his fifteen orders are
        // three items by name (names 0-2) with their pictures (itemTextures 3-5).
        SceneData[(typeof(SpawnHandler), "campaignMerchant")] = (Func<object>)(() => Visitor<NPCScript>("campaignMerchant", npc =>
        {
            npc.gameObject.tag = "campaignmerchant";
            npc.title = Titles.CAMPAIGNMERCHANT;
            npc.speed = 1f;
            npc.names = Enumerable.Repeat("", 3).ToList();
            npc.itemTextures = Enumerable.Range(0, 6).Select(i => new Texture2D()).ToList();
        }, typeof(Animator), typeof(AudioSource)));
        SceneData[(typeof(SpawnHandler), "midgets")] = (Func<object>)(() => Visitor<DaughterScript>("midgets", d => d.type = 1, typeof(Animator)));

        // The bandits come from the left (-30) and go back there: the leader a headman of the bandits' type 5
        // (SpawnBanditLeader) whom the dialogues send home by his tag, his two thugs, and the punisher, a thief like the
        // one a refused tax brings, who takes a free piece of furniture out by the left exit.
        Tags[typeof(BanditThugScript)] = "banditthug";
        Tags[typeof(BanditScript)] = "bandit";
        SceneData[(typeof(SpawnHandler), "banditLeader")] = (Func<object>)(() => Visitor<MidgetScript>("banditLeader", leader =>
        {
            leader.gameObject.tag = "banditambassador";
            leader.SetType(5);
        }, typeof(Animator)));
        SceneData[(typeof(SpawnHandler), "banditThug")] = (Func<object>)(() => Visitor<BanditThugScript>("banditThug", thug => thug.awayPos = -30f, typeof(Animator)));
        SceneData[(typeof(SpawnHandler), "banditPunisher")] = (Func<object>)(() => Visitor<BanditScript>("banditPunisher", null, typeof(Animator), typeof(AudioSource)));
        AfterFill.Add(scene =>
        {
            if (scene.name != "SampleScene" && scene.name != "Christmas") return;
            var exit = new GameObject("exitleft") { tag = "exitleft" };
            exit.transform.position = new Vector3(-30f, -2.26f, 0f);
            FillFields(exit.AddComponent<FurnitureScript>(), exit);
            exit.GetComponent<FurnitureScript>().locationRoom = null;   // out in the yard, in no room
            new GameObject("Campfire") { tag = "campfire" };
        });

        // The village SampleScene's code walks in: a villager and the house it goes home to at night, the ruler's flag
        // and a soldiers' tent, and the soldiers the flag's raising (and the scene's start) sends, who leave to the left.
        Tags[typeof(VillagerScript)] = "villager";
        Tags[typeof(HouseScript)] = "house";
        Tags[typeof(BackgroundTentScript)] = "tent";
        Tags[typeof(SoldierScript)] = "soldier";
        AddTo("SampleScene", new[] { typeof(VillagerScript), typeof(SpriteRenderer), typeof(Animator) }, new[] { typeof(HouseScript), typeof(Animator) },
            new[] { typeof(FlagScript), typeof(Animator) }, new[] { typeof(BackgroundTentScript), typeof(Animator) },
            new[] { typeof(ChickenScript), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D) },
            new[] { typeof(TorchScript), typeof(Animator) }, new[] { typeof(AudioEntity), typeof(AudioSource) });
        // A torch, lit at night, and the village's ambient sound, which the options' ambience level sets
        // (AudioController.SetSound sets every AudioEntity by its kind).
        SceneData[(typeof(AudioEntity), "type")] = (Func<object>)(() => AudioType.AMBIENCE);
        // The ruler a new game starts under (the fairs choose their own, FactionScript.Start): the Bandits.
        SceneData[(typeof(FactionScript), "currentFaction")] = (Func<object>)(() => new Faction { faction = FactionsEnum.BANDITS, name = "Bandits" });
        SceneData[(typeof(FactionScript), "flags")] = (Func<object, object>)(_ => Object.FindObjectsOfType<FlagScript>().Select(f => f.gameObject).ToList());
        SceneData[(typeof(FactionScript), "tents")] = (Func<object, object>)(_ => Object.FindObjectsOfType<BackgroundTentScript>().ToList());
        SceneData[(typeof(SpawnHandler), "soldier")] = (Func<object>)(() => Visitor<SoldierScript>("soldier", soldier =>
            SetField(soldier, "leftBorder", -30f), typeof(SpriteRenderer), typeof(Animator)));
        // The chicken of the easter egg (five quick clicks), with its explosion's sound.
        SceneData[(typeof(ChickenScript), "explosions")] = 1;

        // The unique visitors whose orders are in Items/ComplexOrders, each by the name the day's draw and the cheat panel
        // spawn him by (SpawnHandler.SpawnUniqueCustomer); no visitor's complex order is open at the start
        // (DayNightHandler.CalculateComplexOrder waits for none).
        SceneData[(typeof(SpawnHandler), "uniqueCustomers")] = (Func<object>)(() =>
            UniqueNames.ToDictionary(name => name, name => new UniqueCustomer { name = name, prefab = Unique(name) }));
        SceneData[(typeof(SpawnHandler), "uniqueCustomerPrefabs")] = (Func<object>)(() =>
            UniqueNames.Select(name => Unique(name).GetComponent<NPCScript>()).ToList());
        // Each order's art by its items folder: the item, the items and a picture for each season.
        SceneData[(typeof(ComplexOrdersHandler), "itemTextures")] = (Func<object>)(() => UniqueNames.ToDictionary(name => name, name => new Texture2D()));
        SceneData[(typeof(ComplexOrdersHandler), "itemsArtTextures")] = (Func<object>)(() =>
            UniqueNames.ToDictionary(name => name, name => new List<Texture2D> { new Texture2D() }));
        SceneData[(typeof(ComplexOrdersHandler), "orderTextures")] = (Func<object>)(() =>
            UniqueNames.ToDictionary(name => name, name => Enumerable.Range(0, 4).Select(i => new Texture2D()).ToList()));
        Empty.Add((typeof(GameHandler), "orderNPC"));

        // The dialogues' speakers: a portrait for each name their lines carry (none, and Arthur).
        SceneData[(typeof(DialogueManager), "portraitsList")] = (Func<object>)(() => new[] { "", "Arthur" }.Select(name =>
        {
            var portrait = new Portrait { name = name };
            FillFields(portrait, null);
            return portrait;
        }).ToList());

        // The fairs: the shop sign, the tent (furnished as the smithy's, FurnishTent), Arthur (the run's smith, loaded from the trip's
        // save) with one helper the tent's level may bring (FairInitialize, inactive until then), Jean calling out at his
        // stall (the headman of type 34 the contest's start sends off speaking, DialogueManager task 95) and his two
        // workers (types 35 and 36) with his furnace, the walkers who take Jean's orders (a customer kind's fakeCustomer), and the
        // slideshow's paintings, the last one's text the robbery's dialogue.
        foreach (string fair in new[] { "Fair", "Fair2" })
            AddTo(fair, new[] { typeof(SignScript), typeof(SpriteRenderer), typeof(Animator) }, new[] { typeof(TentScript), typeof(SpriteRenderer) },
                WorkerParts, WorkerParts, new[] { typeof(MidgetScript), typeof(Animator), typeof(FairSpeaker) },
                new[] { typeof(MidgetScript), typeof(Animator) }, new[] { typeof(MidgetScript), typeof(Animator) });
        SceneData[(typeof(TentScript), "furnaceColliderSizes")] = 4;     // by the fair's tent level 0-3 (FairState)
        SceneData[(typeof(TentScript), "furnaceColliderOffsets")] = 4;
        AfterFill.Add(scene =>
        {
            if (!scene.name.StartsWith("Fair")) return;
            SmithScript[] smiths = Object.FindObjectsOfType<SmithScript>();
            smiths[0].name = "Arthur";
            smiths[1].gameObject.SetActive(false);
            SetField(Object.FindObjectOfType<SpawnHandler>(), "fairWorkers", new List<SmithScript> { smiths[1] });
            Object.FindObjectOfType<FairSpeaker>().type = SpeakerType.JEAN;
            MidgetScript[] jeans = EngineHost.AllObjects.Select(go => go.GetComponent<MidgetScript>()).Where(m => m != null)
                .OrderBy(m => m.GetComponent<FairSpeaker>() == null).ToArray();   // Jean first
            for (int i = 0; i < jeans.Length; i++)
            {
                jeans[i].transform.position = new Vector3(10f - i, Ground, 0f);
                jeans[i].SetType(34 + i, 10f - i);
            }
            // Jean's furnace his worker lights (type 38, MidgetScript), at the second fair fed from his log rack.
            Put("FairFurnace", null, 13f, typeof(Animator)).AddComponent<FairFurnace>();
            // The first fair's stall stock, ingots for the orders Arthur takes: the tent's level only caps ore and ingots
            // there (and gives the second fair its wood, TentScript.SetVisual), and nothing at the fair brings them in.
            if (scene.name == "Fair2") Furniture(Put("LogRack", null, 6.8f, typeof(SpriteRenderer), typeof(BoxCollider2D)), "lograck", FurnitureTypes.LOGRACK);
            else SetField(Live<ResourcesAdder>(), "resources", new Dictionary<ResourcesType, int> { [ResourcesType.INGOTS] = 10 });
        });
        SceneData[(typeof(FairArtsController), "allArts")] = (Func<object>)(() => new List<Art>
        {
            new DefaultArt { ID = 0, name = "", text = "" },
            new DefaultArt { ID = 1, name = "", text = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Fair2"
                ? "Dialogues/Chapter2Fair/Robbery" : "Dialogues/Chapter1Fair/Robbery" },
        });
        // Fair2 carries its test panel (it reloads Fair2).
        AddTo("Fair2", new[] { typeof(Fair2Cheats) });

        // The campaign's prologue (Tutorial): the father watching, and the trader, his daughter and Jean whom its first
        // task brings (DialogueManager's trader, daughter, jean); the baron's guard, whom its tasks send off by his tag.
        Tags[typeof(LookingScript)] = "father";
        AddTo("Tutorial", new[] { typeof(LookingScript), typeof(Animator) }, WorkerParts);
        // His son, the worker, smelts at the stall's furnace (task 1) and forges the baron's orders at its anvil; the
        // orders' items are the scene's own (QuestsHandler's list, read from no file in this scene).
        AfterFill.Add(scene =>
        {
            if (scene.name != "Tutorial") return;
            SmithScript son = Live<SmithScript>();
            son.transform.position = new Vector3(-3f, Ground, 0f);
            (son.name, son.plot) = ("Arthur", true);   // the protagonist, who asks no pay (SmithScript.SalaryController)
            Worker(son);
            Furniture(Put("Furnace", null, -6f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource)), "furnace", FurnitureTypes.FURNACE);
            Furniture(Put("Anvil", null, -5f, typeof(SpriteRenderer), typeof(BoxCollider2D)), "anvil", FurnitureTypes.NONE);
            SetField(Live<ResourcesAdder>(), "resources", new Dictionary<ResourcesType, int> { [ResourcesType.ORE] = 1 });   // the ingot quest 10000 asks
            SetField(Live<QuestsHandler>(), "ironItems", new[] { "Brooch", "BroochEmpty", "BroochFake", "Ring", "RingFake" }.Select(n => new Item { name = n }).ToList());
        });
        SceneData[(typeof(DialogueManager), "trader")] = (Func<object>)(() => Visitor<NPCScript>("trader", npc =>
        {
            npc.gameObject.tag = "tutorialmerchant";
            npc.title = Titles.TUTORIALMERCHANT;
            npc.itemsFolder = "Peasant";
            npc.speed = 1f;
            npc.produceTime = 10f;
        }, typeof(Animator), typeof(AudioSource)));
        SceneData[(typeof(DialogueManager), "daughter")] = (Func<object>)(() => Visitor<DaughterScript>("daughter", d => d.gameObject.tag = "tutorialdaughter", typeof(Animator)));
        SceneData[(typeof(DialogueManager), "jean")] = (Func<object>)(() => Visitor<DaughterScript>("jean", d =>
        {
            d.gameObject.tag = "tutorialjean";
            d.type = 3;
        }, typeof(Animator)));
        SceneData[(typeof(SpawnHandler), "guard")] = (Func<object>)(() => Visitor<DaughterScript>("guard", d =>
        {
            d.gameObject.tag = "ambassador";
            d.type = 2;
        }, typeof(Animator)));
        // The father's tutorial is played in the smithy: its tent with the anvil and furnace, the worker who takes the
        // orders (chosenSmith), the rooms with their free slot to build.
        AddTo("TutorialFather", new[] { typeof(TentScript), typeof(SpriteRenderer) }, new[] { typeof(BuildRoom), typeof(SpriteRenderer), typeof(BoxCollider2D) },
            WorkerParts, new[] { typeof(RoomConstructionUI), typeof(AnchorUI) }, new[] { typeof(RoomTypeUI), typeof(AnchorUI) }, new[] { typeof(RoomColorUI), typeof(AnchorUI) });
        AfterFill.Add(scene =>
        {
            if (scene.name != "TutorialFather") return;
            FurnishSmithy();
            // The ingots of the first order (an item of the tutorial takes 3, NPCScript.Start.cs), and the coins its steps
            // spend: the ten ore (10), the room (100) and its chair, table and bed (10 each), as a new game's 200 (task 9999).
            SetField(Live<ResourcesAdder>(), "resources", new Dictionary<ResourcesType, int> { [ResourcesType.INGOTS] = 3, [ResourcesType.COINS] = 200 });
        });
        // The father's tutorial greys out all but the part of the interface each step needs: one for each tip it shows.
        SceneData[(typeof(TutorialHandler), "tutorialDictionary")] = (Func<object, object>)(handler =>
            new[] { TutorialType.BUILDING, TutorialType.MARKET, TutorialType.LIST, TutorialType.FURNITURE, TutorialType.CONSTRUCTION,
                TutorialType.ORDER, TutorialType.ORDERARROW, TutorialType.CAMERA, TutorialType.LEFTCLICK, TutorialType.RIGHTCLICK }
                .ToDictionary(type => type, type => new List<GameObject> { Child(((Component)handler).gameObject, type.ToString()) }));
    }

    /// <summary>The unique visitors the code spawns by name (CheatsHandler's panel, SpawnHandler.SpawnUniqueCustomer).</summary>
    static readonly string[] UniqueNames =
    {
        "Link", "Sparrow", "Batman", "Emmet", "Dracula", "Altair", "Walter", "Sherlock", "Dante", "Bloodborne", "Witcher", "Gow", "Dude",
        "Psoke", "Nitcher", "JohnDoe", "Mandarinian", "ParryHotter", "Sam", "DoctorWhat", "DoctorWhere", "DoctorWhen", "Tugs", "Death",
        "Diniana", "Dangalf",
    };

    /// <summary>A worker of the scene, as SampleScene's (tagged smith).</summary>
    static readonly Type[] WorkerParts = { typeof(SmithScript), typeof(SpriteRenderer), typeof(Animator), typeof(BoxCollider2D), typeof(AudioSource) };

    /// <summary>A unique visitor's prefab: an NPCScript titled UNIQUE ordering from Items/ComplexOrders/<name>, with its
    /// iron item's picture (NPCScript.Start takes it from christmasItemTextures by the item's place).</summary>
    static GameObject Unique(string name) =>
        CustomerPrefab(name, Titles.UNIQUE, npc => npc.christmasItemTextures = new List<Texture2D> { new Texture2D() });

    /// <summary>A customer's prefab: an NPCScript with its title and items folder, walking at 1 and patient for a work time
    /// of 10 (patience 100, NPCScript.Start).</summary>
    static GameObject CustomerPrefab(string folder, Titles title, Action<NPCScript> more = null) => Visitor<NPCScript>(folder, npc =>
    {
        npc.title = title;
        npc.itemsFolder = folder;
        npc.speed = 1f;
        npc.produceTime = 10f;
        more?.Invoke(npc);
    }, typeof(Animator), typeof(AudioSource));

    static readonly Dictionary<string, GameObject> visitors = new Dictionary<string, GameObject>();

    /// <summary>A visitor's prefab, kept out of the scene: a template carrying the script the code gets from its copy and
    /// these components, its fields filled as a scene fills them, then given the Inspector values set here.</summary>
    static GameObject Visitor<T>(string name, Action<T> set, params Type[] parts) where T : Component
    {
        if (visitors.TryGetValue(name, out GameObject go) && go != null) return go;
        go = new GameObject(name);
        EngineHost.MakePrefab(go);
        visitors[name] = go;
        if (Tags.TryGetValue(typeof(T), out string tag)) go.tag = tag;
        T script = go.AddComponent<T>();
        foreach (Type part in parts) go.AddComponent(part);
        FillFields(script, go, 1);
        set?.Invoke(script);
        return go;
    }

    /// <summary>A customer kind: its prefab (CustomerPrefab); at the fairs a walker of its kind takes Jean's orders.</summary>
    static CustomerScript Kind<T>(Titles title, string folder) where T : CustomerScript, new() => new T
    {
        title = title,
        customer = CustomerPrefab(folder, title),
        fakeCustomer = Visitor<MidgetScript>("fakeCustomer", null, typeof(Animator)).GetComponent<MidgetScript>(),
    };

    static Dictionary<FactionsEnum, List<Texture2D>> Sides(int pictures) =>
        new[] { FactionsEnum.BANDITS, FactionsEnum.ENGLAND, FactionsEnum.FRANCE, FactionsEnum.CHURCH, FactionsEnum.WITCHES }
            .ToDictionary(f => f, f => Enumerable.Range(0, pictures).Select(i => new Texture2D()).ToList());
}
