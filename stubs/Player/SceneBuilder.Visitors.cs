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
        // A customer's art by the side it takes: the ruler's (bandits, England, France), the church's or the witches'.
        foreach (string field in new[] { "smallTextures", "itemFactionTextures", "ironFactionParts", "woodenFactionParts", "woodenTextures" })
            SceneData[(typeof(NPCScript), field)] = (Func<object>)(() => Sides(field == "smallTextures" ? 1 : 0));
        // The order window of an order of more items (the merchant's), by the first item's type (steel).
        SceneData[(typeof(NPCScript), "orderMenusBig")] = 1;
        SceneData[(typeof(NPCScript), "orderMenusBigProfitable")] = 1;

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
            if (scene.name != "SampleScene") return;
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
            new[] { typeof(ChickenScript), typeof(Animator), typeof(AudioSource), typeof(BoxCollider2D) });
        SceneData[(typeof(FactionScript), "flags")] = (Func<object, object>)(_ => Object.FindObjectsOfType<FlagScript>().Select(f => f.gameObject).ToList());
        SceneData[(typeof(FactionScript), "tents")] = (Func<object, object>)(_ => Object.FindObjectsOfType<BackgroundTentScript>().ToList());
        SceneData[(typeof(SpawnHandler), "soldier")] = (Func<object>)(() => Visitor<SoldierScript>("soldier", soldier =>
            typeof(SoldierScript).GetField("leftBorder", Hidden).SetValue(soldier, -30f), typeof(SpriteRenderer), typeof(Animator)));
        // The chicken of the easter egg (five quick clicks), with its explosion's sound.
        SceneData[(typeof(ChickenScript), "explosions")] = 1;
    }

    const System.Reflection.BindingFlags Hidden = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;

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

    /// <summary>A customer kind: its prefab an NPCScript with its title and items folder, walking at 1 and patient for a
    /// work time of 10 (patience 100, NPCScript.Start).</summary>
    static CustomerScript Kind<T>(Titles title, string folder) where T : CustomerScript, new() => new T
    {
        title = title,
        customer = Visitor<NPCScript>(folder, npc =>
        {
            npc.title = title;
            npc.itemsFolder = folder;
            npc.speed = 1f;
            npc.produceTime = 10f;
        }, typeof(Animator), typeof(AudioSource)),
    };

    static Dictionary<FactionsEnum, List<Texture2D>> Sides(int pictures) =>
        new[] { FactionsEnum.BANDITS, FactionsEnum.ENGLAND, FactionsEnum.FRANCE, FactionsEnum.CHURCH, FactionsEnum.WITCHES }
            .ToDictionary(f => f, f => Enumerable.Range(0, pictures).Select(i => new Texture2D()).ToList());
}
