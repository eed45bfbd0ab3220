// The start (stand-in for the Unity player): SampleScene's smithy, as the scene holds it for the code that looks it up —
// the tent with its anvil, furnace and chest and its level data; the shops' signs; the house and the kitchen, built
// rooms of two slots, two free slots beside them and one below ground; the panels these open; the furniture prefabs and
// designs; the exit door and each floor's span; the market's goods and tools; the courier; the builder; and the worker
// as the code expects the protagonist.
// Plain numbers where the code gives none (a price of 10, a speed of 1), blank art.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class SceneBuilder
{
    /// <summary>The ground floor: where workers and visitors walk (SpawnHandler.SpawnSmith), and a room's centre above it
    /// (RoomScript.SpawnFurniture puts its furniture 0.28 lower).</summary>
    const float Ground = -2.26f, RoomY = Ground + 0.28f;

    /// <summary>How far below the ground floor floor -1 lies.</summary>
    const float FloorHeight = 3f;

    /// <summary>The ground floor's span (GameHandler.borders at floor + 2): the tent on the left, the rooms on the right.</summary>
    static readonly Vector2 GroundSpan = new Vector2(-8f, 8f);

    /// <summary>Floor -1's span: its one room's, under the house (as RoomScript.SetBorders gives a room at x 0).</summary>
    static readonly Vector2 UndergroundSpan = new Vector2(-0.49f, 0.99f);

    static partial void Smithy()
    {
        // The tent's levels: an upgrade's price and renown (the smithy's tent goes up to 2), and the rooms, ingots and
        // wood each level allows, for the levels 0 to 3 a fair's tent takes (its FairState, TentScript.SetVisual).
        SceneData[(typeof(GameHandler), "tentPrices")] = (Func<object>)(() => new List<int> { 10, 10 });
        SceneData[(typeof(GameHandler), "tentReknown")] = (Func<object>)(() => new List<int> { 1, 1 });
        SceneData[(typeof(TentScript), "roomLevels")] = (Func<object>)(() => new List<int> { 1, 2, 3, 4 });
        SceneData[(typeof(TentScript), "ingotsLimit")] = (Func<object>)(() => new List<int> { 10, 20, 30, 40 });
        SceneData[(typeof(TentScript), "woodLimit")] = (Func<object>)(() => new List<int> { 10, 20, 30, 40 });
        // The stores at level 0 (the chests and racks give ore and logs theirs, GameHandler.CountMaxore).
        SceneData[(typeof(ResourcesAdder), "maxResources")] = (Func<object>)(() =>
            new Dictionary<ResourcesType, int> { [ResourcesType.INGOTS] = 10, [ResourcesType.WOOD] = 10 });
        // One span per floor, by floor + 2 (floor -2 has no rooms). A room below ground does not widen its floor's span
        // (RoomScript.SetBorders does so only for a room with a ladder up and one down), so floor -1 holds its own.
        SceneData[(typeof(GameHandler), "borders")] = (Func<object>)(() => new List<Vector2> { Vector2.zero, UndergroundSpan, GroundSpan });
        SceneData[(typeof(CameraController), "speed")] = (Func<object>)(() => 1f);
        // A background layer the camera's pan moves along (CameraController.parallaxes), at the camera's own pace.
        SceneData[(typeof(CameraController), "parallaxes")] = (Func<object>)(() =>
        {
            ParallaxVertical layer = new GameObject("Parallax").AddComponent<ParallaxVertical>();
            SetField(layer, "coefficient", 1f);
            SetField(layer, "coefficientHorizontal", 1f);
            return new List<ParallaxVertical> { layer };
        });
        // The names the night's three candidates take (GameHandler.SmithsAdder draws them from 1 on), enough for them
        // beside a worker in each living place the five slots allow.
        SceneData[(typeof(GameHandler), "names")] = (Func<object>)(() => Enumerable.Range(0, 9).Select(i => "Name" + i).ToList());

        // Room styles, each list two (the style a room has and one more), with a price and the renown cap they raise.
        foreach (string parts in new[] { "roofs", "backs", "doors", "floors", "minebacks", "ladders", "minefloors" })
            SceneData[(typeof(GameHandler), parts)] = (Func<object>)(() => new List<RoomPart> { new RoomPart { price = 10, fame = 1 }, new RoomPart { price = 10, fame = 1 } });

        // Furniture: a prefab for each kind the code spawns or sells, and the designs the shop lists; a design's place in
        // its list is its place in its prefab's states (FurnitureScript.SetType). The shelf is a state of the crate
        // prefab (shelves and chests are both tagged "crate"); a log rack is design 5 of the chests (SetType: t - 5);
        // a place no design of a list's kinds takes holds one of NONE.
        SceneData[(typeof(GameHandler), "bed")] = (Func<object>)(() => FurniturePrefab("bed", "bed", 1, FurnitureTypes.BED, FurnitureTypes.BED));
        SceneData[(typeof(GameHandler), "chair")] = (Func<object>)(() => FurniturePrefab("chair", "chair", 1, FurnitureTypes.CHAIR, FurnitureTypes.CHAIR));
        SceneData[(typeof(GameHandler), "table")] = (Func<object>)(() => FurniturePrefab("table", "table", 1, FurnitureTypes.TABLE, FurnitureTypes.TABLE));
        SceneData[(typeof(GameHandler), "chest")] = (Func<object>)(() => FurniturePrefab("chest", "crate", 6, FurnitureTypes.CHEST, FurnitureTypes.CHEST, FurnitureTypes.SHELF));
        SceneData[(typeof(GameHandler), "bookshelf")] = (Func<object>)(() => FurniturePrefab("bookshelf", "bookshelf", 1, FurnitureTypes.BOOKSHELF, FurnitureTypes.BOOKSHELF));
        SceneData[(typeof(GameHandler), "workbench")] = (Func<object>)(() => FurniturePrefab("workbench", "workbench", 4, FurnitureTypes.WORKBENCH,
            FurnitureTypes.WORKBENCH, FurnitureTypes.GRINDSTONE, FurnitureTypes.FIREPLACE, FurnitureTypes.PUNCHINGBAG));
        SceneData[(typeof(GameHandler), "woodworkbench")] = (Func<object>)(() => FurniturePrefab("woodworkbench", "workbench", 1, FurnitureTypes.WOODWORKBENCH));
        SceneData[(typeof(GameHandler), "lograck")] = (Func<object>)(() => FurniturePrefab("lograck", "lograck", 1, FurnitureTypes.LOGRACK));
        SceneData[(typeof(GameHandler), "mineEntrance")] = (Func<object>)(() => FurniturePrefab("mineEntrance", "mine", 1, FurnitureTypes.MINE, FurnitureTypes.MINE));
        SceneData[(typeof(GameHandler), "beds")] = (Func<object>)(() => Designs(FurnitureTypes.BED));
        SceneData[(typeof(GameHandler), "chairs")] = (Func<object>)(() => Designs(FurnitureTypes.CHAIR));
        SceneData[(typeof(GameHandler), "tables")] = (Func<object>)(() => Designs(FurnitureTypes.TABLE));
        SceneData[(typeof(GameHandler), "chests")] = (Func<object>)(() =>
            Designs(FurnitureTypes.CHEST, FurnitureTypes.NONE, FurnitureTypes.NONE, FurnitureTypes.NONE, FurnitureTypes.NONE, FurnitureTypes.LOGRACK));
        SceneData[(typeof(GameHandler), "foodracks")] = (Func<object>)(() => Designs(FurnitureTypes.NONE, FurnitureTypes.SHELF));
        SceneData[(typeof(GameHandler), "bookshelves")] = (Func<object>)(() => Designs(FurnitureTypes.BOOKSHELF));
        SceneData[(typeof(GameHandler), "workbenches")] = (Func<object>)(() => Designs(FurnitureTypes.WORKBENCH, FurnitureTypes.GRINDSTONE,
            FurnitureTypes.FIREPLACE, FurnitureTypes.PUNCHINGBAG, FurnitureTypes.WOODWORKBENCH));
        SceneData[(typeof(GameHandler), "minebenches")] = (Func<object>)(() => Designs(FurnitureTypes.MINE));
        SceneData[(typeof(GameHandler), "chestsCapacity")] = (Func<object>)(() => Enumerable.Repeat(10, 6).ToList());   // a chest's at t + 5
        SceneData[(typeof(GameHandler), "logracksCapacity")] = (Func<object>)(() => new List<int> { 10 });
        // A plate of food on a table (FurnitureScript.AddFood), and what the furniture and food find for themselves.
        Prefabs[(typeof(FurnitureScript), "food")] = new[] { typeof(FoodScript), typeof(SpriteRenderer), typeof(BoxCollider2D) };
        Tags[typeof(FoodScript)] = "food";
        foreach (var field in new[] { (typeof(FurnitureScript), "worker"), (typeof(FurnitureScript), "locationRoom"), (typeof(FoodScript), "table"),
                     (typeof(RoomPartScript), "room"), (typeof(BuildRoom), "room"), (typeof(BuildRoom), "SR"), (typeof(BuildRoom), "BC"),
                     (typeof(TentScript), "anvilSR"), (typeof(TentScript), "chestSR"), (typeof(TentScript), "furnaceCollider"),
                     (typeof(BuilderScript), "room"), (typeof(BuilderScript), "exit"), (typeof(BuilderScript), "ladder"),
                     (typeof(HealerScript), "ill"), (typeof(HealerScript), "exit"), (typeof(HealerScript), "ladder") })
            Empty.Add(field);

        // The panels a room opens: its shape (rows 0-1 above ground, 2-3 below; four roofs, two walls), its purpose (four
        // rows of four) and its styles (seven rows, one for each kind of part, of two styles), all open from tent level 0.
        // (A worker's emotion bubble is its own follower, not one of these: SmithScript.SetEmotions copies it.)
        SceneData[(typeof(SmithScript), "emotionsUI")] = (Func<object>)(() => Template(typeof(AnchorUI), 1).GetComponent<AnchorUI>());
        AddTo("SampleScene", new[] { typeof(RoomConstructionUI), typeof(AnchorUI) }, new[] { typeof(RoomTypeUI), typeof(AnchorUI) },
            new[] { typeof(RoomColorUI), typeof(AnchorUI) });
        foreach (string rows in new[] { "customTypes", "roofHighlights", "roofHighlightsUnder" }) SceneData[(typeof(RoomConstructionUI), rows)] = 4;
        foreach (string rows in new[] { "wallHighlights", "wallHighlightsUnder" }) SceneData[(typeof(RoomConstructionUI), rows)] = 2;
        SceneData[(typeof(RoomTypeUI), "customTypes")] = (Func<object, object>)(ui => Rows((Component)ui, 4, 4));
        SceneData[(typeof(RoomTypeUI), "customHighlights")] = 4;
        SceneData[(typeof(RoomColorUI), "customTypes")] = (Func<object, object>)(ui => Rows((Component)ui, 7, 2));

        // The market: a good of each shelf (and the ten ore, the one good of the father tutorial, Good.IsAvailable), a tool
        // besides the basic one, a book. The basic tool, which every new worker is given (SmithScript.Start), is held
        // without end (a count over 900, which the store shows as ∞).
        SceneData[(typeof(GameHandler), "consumables")] = (Func<object>)(() => new List<Good> { Good(GoodTypes.ORE), Good(GoodTypes.ORE10) });
        SceneData[(typeof(GameHandler), "foods")] = (Func<object>)(() => new List<Good> { Good(GoodTypes.FOOD) });
        SceneData[(typeof(GameHandler), "woods")] = (Func<object>)(() => new List<Good> { Good(GoodTypes.LOGS) });
        SceneData[(typeof(GameHandler), "books")] = (Func<object>)(() => new List<Book> { new Book { name = "Book1", price = 10 } });
        SceneData[(typeof(GameHandler), "equipment")] = (Func<object>)(() => new List<Equipment>
        {
            new Equipment(Equipment.EquipmentTypes.INSTRUMENTS, 0, 0, 0, 0, 0, 0, Sprites(1)[0], "", "") { count = 901 },
            new Equipment(Equipment.EquipmentTypes.INSTRUMENTS, 1, 0, 0, 0, 0, 10, Sprites(1)[0], "", "Equipment1") { count = 0 },
            // The grandfather's mining tools, given at the end of the first mine's quest (QuestsHandler, quest 53).
            new Equipment(Equipment.EquipmentTypes.MINING, 0, 1, 0, 0, 0, 10, Sprites(1)[0], "", "GrandpaMiningInstruments") { count = 0 },
        });
        // The picture a tool card shows under the mouse while it is dragged: the tool's own on its child (OnBeginDrag).
        foreach (Type card in new[] { typeof(InstrumentChoiceUI), typeof(EquipmentChoiceUI) })
            SceneData[(card, "instrumentDragPrefab")] = (Func<object>)(() =>
            {
                GameObject drag = Prefab("instrumentDrag", new[] { typeof(UnityEngine.UI.Image) }, 0);
                if (drag.transform.childCount == 0) Child(drag, "Picture").AddComponent<UnityEngine.UI.Image>();
                return drag.GetComponent<UnityEngine.UI.Image>();
            });
        // A slot's pictures: by wall type (a room's shape) and by roof type.
        (SceneData[(typeof(BuildRoom), "roomSprites")], SceneData[(typeof(BuildRoom), "roofSprites")]) = (2, 4);
        // The builder who builds a bought room, walking in from the right.
        SceneData[(typeof(SpawnHandler), "builder")] = (Func<object>)(() =>
        {
            GameObject builder = Prefab("builder", new[] { typeof(BuilderScript), typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource) }, 0);
            (builder.tag, builder.GetComponent<BuilderScript>().speed) = ("builder", 1f);
            return builder;
        });
        // The courier: the horse walks in from the right, its porter carries the goods to the tent's chest.
        SceneData[(typeof(GameHandler), "horse")] = (Func<object>)Courier;

        // Lasting modifiers (10000, as Modifier reads it): an illness lasts until the doctor cures it, hunger until the
        // worker eats (SmithScript.Cure takes both away), and a worker keeps his traits (the groups SmithScript rolls them
        // in, each holding at most one: RUSHOFPOWER to MEASURER, less the punisher's PUNISHED).
        SceneData[(typeof(GameHandler), "modifiers")] = (Func<object>)(() =>
        {
            var templates = (List<Modifier>)Blanks(typeof(List<Modifier>), Enum.GetValues(typeof(ModifiersType)).Length, "type,typeSetter", null, 0);
            foreach (Modifier m in templates.Where(m => m.type == ModifiersType.ILL || m.type == ModifiersType.HUNGRY
                         || m.type >= ModifiersType.RUSHOFPOWER && m.type <= ModifiersType.MEASURER && m.type != ModifiersType.PUNISHED))
                m.duration = m.maxDuration = 10000f;
            return templates;
        });

        // The factions' spells, three perks and three debuffs each (SpellsHandler: the debuffs are the second half), of
        // the faction they belong to; the perks hold from fame 60, 80 and 100 (Faction.HasFirstSpell..HasThirdSpell), the
        // debuffs at or below 40, 20 and 0.
        SceneData[(typeof(SpellsHandler), "factionSpells")] = (Func<object>)(() =>
            new[] { ("Bandits", FactionsEnum.BANDITS), ("England", FactionsEnum.ENGLAND), ("France", FactionsEnum.FRANCE),
                    ("Church", FactionsEnum.CHURCH), ("Witches", FactionsEnum.WITCHES) }
                .ToDictionary(f => f.Item2, f => ((List<Spell>)Blanks(typeof(List<Spell>), 6, "index", null, 0)).Select(spell =>
                {
                    (spell.factionName, spell.debuff) = (f.Item1, spell.index >= 3);
                    spell.fameLimit = spell.debuff ? 40 - 20 * (spell.index - 3) : 60 + 20 * spell.index;
                    return spell;
                }).ToList()));
        // Fame shows on a counter for each faction.
        SceneData[(typeof(InterfaceHandler), "factionsCounters")] = (Func<object, object>)(ui =>
            new[] { FactionsEnum.BANDITS, FactionsEnum.ENGLAND, FactionsEnum.FRANCE, FactionsEnum.CHURCH, FactionsEnum.WITCHES }
                .ToDictionary(f => f, f => (TMPro.TMP_Text)Child(((Component)ui).gameObject, f + "Counter").AddComponent<TMPro.TextMeshProUGUI>()));

        AfterFill.Add(scene => { if (scene.name == "SampleScene") FurnishSmithy(); });
        AfterFill.Add(scene => { if (scene.name.StartsWith("Fair")) FurnishTent(); });   // the fairs' tent works as the smithy's
    }

    /// <summary>The tent (x -6) with its anvil, furnace and chest as furniture the workers use. The anvil stands in no
    /// room, so it has no room-purpose hint (the second fair makes it a workbench, whose hint reads its room).</summary>
    static void FurnishTent()
    {
        TentScript tent = Live<TentScript>();
        tent.transform.position = new Vector3(-6f, RoomY, 0f);
        FurnitureScript anvil = Furniture(Put("Anvil", tent.transform, -5f, typeof(SpriteRenderer), typeof(BoxCollider2D)), "anvil", FurnitureTypes.NONE);
        anvil.unconditionalSR = null;
        tent.anvilSR = anvil.GetComponent<SpriteRenderer>();
        tent.furnaceCollider = Furniture(Put("Furnace", tent.transform, -6f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource)),
            "furnace", FurnitureTypes.FURNACE).GetComponent<BoxCollider2D>();
        FurnitureScript chest = Furniture(Put("Chest", tent.transform, -7f, typeof(SpriteRenderer), typeof(BoxCollider2D)), "tentchest", FurnitureTypes.CHEST);
        chest.maxCapacity = 10;
        tent.chestSR = chest.GetComponent<SpriteRenderer>();
    }

    /// <summary>The scene's smithy: the tent's furniture, the signs, the two starting rooms, two free slots and one below
    /// ground, the exit; the worker as the protagonist; the builder, the doctor and the hired worker's prefabs.</summary>
    static void FurnishSmithy()
    {
        GameHandler game = Live<GameHandler>();
        Camera.main.transform.position = new Vector3(-2f, 0f, Camera.main.transform.position.z);   // over the tent, its door and the rooms
        SpawnHandler spawner = Live<SpawnHandler>();

        FurnishTent();
        Live<SignScript>().transform.position = new Vector3(-8f, RoomY, 0f);
        // The wooden shop's sign (SignScript type 1), shown and opened once a woodworking room works (RoomScript.SetNeeds,
        // FurnitureScript.SetType).
        GameObject woodSign = Put("WoodSign", null, -9f, typeof(SpriteRenderer), typeof(Animator));
        woodSign.transform.position = new Vector3(-9f, RoomY, 0f);
        SignScript wood = woodSign.AddComponent<SignScript>();
        SetField(wood, "type", 1);
        FillFields(wood, woodSign);
        Furniture(Put("Exit", null, 12f, typeof(SpriteRenderer), typeof(BoxCollider2D)), "exit", FurnitureTypes.EXIT);

        // The house and the kitchen, furnished by RoomScript.Start by their names, and two free slots beside them. Each
        // slot's neighbours are shown for building once it is built (GameHandler.RoomsChecker).
        BuildRoom[] slots = { Live<BuildRoom>(), Slot(), Slot(), Slot() };
        RoomScript[] rooms =
        {
            Room("House", slots[0], 0f, RoomTypes.LIVINGROOM), Room("Kitchen", slots[1], 2f, RoomTypes.KITCHEN), Room("Room2", slots[2], 4f, RoomTypes.NONE),
            Room("Room3", slots[3], 6f, RoomTypes.NONE),
        };
        for (int i = 0; i < slots.Length; i++)
        {
            (slots[i].index, slots[i].room) = (i, rooms[i].gameObject);
            slots[i].transform.position = rooms[i].transform.position;
            slots[i].neighbours = slots.Where((s, j) => Math.Abs(i - j) == 1).Select(s => s.gameObject).ToList();
            Saved(slots[i], rooms[i]);
            (rooms[i].leftNeighbour, rooms[i].rightNeighbour) = (i > 0 ? rooms[i - 1] : null, i + 1 < rooms.Length ? rooms[i + 1] : null);
            game.roomsBuilt[i] = rooms[i].built;
        }
        Chooser(3, rooms[0].transform);   // the tent's upgrade sign, under a room as every sign
        // A free slot below ground, under the house (floor -1), shown for building as the house is built; its room is
        // reached by its own ladder down from the ground floor.
        BuildRoom under = Slot();
        RoomScript mine = Room("Room4", under, 0f, RoomTypes.NONE, -1);
        (under.index, under.room, under.neighbours) = (slots.Length, mine.gameObject, new List<GameObject> { slots[0].gameObject });
        under.transform.position = mine.transform.position;
        Saved(under, mine);
        slots[0].neighbours.Add(under.gameObject);
        game.roomsAdder = slots.Append(under).Select(s => s.gameObject).ToList();

        SmithScript smith = Live<SmithScript>();
        smith.transform.position = new Vector3(-3f, Ground, 0f);
        (smith.name, smith.hasSalary) = ("Arthur", true);   // the protagonist; this period's pay he has (he first asks a period on)
        Worker(smith);

        // The hired worker (the scene's worker again) and the doctor, who cures an ill worker (HealerScript).
        var prefab = (GameObject)typeof(SpawnHandler).GetField("smith", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawner);
        Worker(prefab.GetComponent<SmithScript>());
        if (prefab.GetComponent<ES3Internal.ES3Prefab>() == null)   // hired workers are saved with the scene and made again on load
        {
            prefab.AddComponent<ES3AutoSave>();
            prefab.AddComponent<ES3Internal.ES3Prefab>().prefabId = 1;
        }
        var doctor = (GameObject)typeof(SpawnHandler).GetField("doctor", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(spawner);
        doctor.GetComponent<HealerScript>().speed = 1f;
    }

    /// <summary>The protagonist's health (SmithScript.Cure gives back 60 of it) and the floor he walks; left to himself he
    /// goes to eat and to sleep (SmithScript.AutoEatController, AutoSleepController).</summary>
    static void Worker(SmithScript smith)
    {
        (smith.hp, smith.maxhp, smith.autoSleep) = (100f, 100f, true);
        (smith.leftBorder, smith.rightBorder) = (GroundSpan.x, GroundSpan.y);
    }

    static T Live<T>() where T : Component => EngineHost.AllObjects.Select(go => go.GetComponent<T>()).First(c => c != null);

    static GameObject Put(string name, Transform parent, float x, params Type[] parts)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        go.transform.position = new Vector3(x, Ground, 0f);
        foreach (Type part in parts) go.AddComponent(part);
        return go;
    }

    static List<Sprite> Sprites(int count) => Enumerable.Range(0, count).Select(_ => new Sprite()).ToList();

    static void SetField(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);

    /// <summary>A piece of furniture with its tag and kind; a prefab one also the kinds it can be made as, by their place.</summary>
    static FurnitureScript Furniture(GameObject go, string tag, FurnitureTypes state, int sprites = 1, params FurnitureTypes[] states)
    {
        go.tag = tag;
        FurnitureScript furniture = go.AddComponent<FurnitureScript>();
        (furniture.state, furniture.states, furniture.sprites, furniture.levels) = (state, states.ToList(), Sprites(sprites), Sprites(3));
        FillFields(furniture, go);
        return furniture;
    }

    static readonly Dictionary<string, GameObject> furniturePrefabs = new Dictionary<string, GameObject>();

    /// <summary>A furniture prefab of that kind; with the kinds it is made as, by their place (SetType's states[t]), or
    /// none for one made for its own kind alone (the wood bench, the log rack: GameHandler.SpawnFurniture).</summary>
    static GameObject FurniturePrefab(string name, string tag, int sprites, FurnitureTypes state, params FurnitureTypes[] states)
    {
        if (furniturePrefabs.TryGetValue(name, out GameObject go) && go != null) return go;
        go = new GameObject(name);
        EngineHost.MakePrefab(go);
        foreach (Type part in new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(AudioSource) }) go.AddComponent(part);
        Furniture(go, tag, state, sprites, states);
        go.AddComponent<ES3AutoSave>();   // pieces bought in play are saved with the scene and made again on load
        go.AddComponent<ES3Internal.ES3Prefab>().prefabId = 100 + (long)state;   // the hired worker's is 1
        return furniturePrefabs[name] = go;
    }

    /// <summary>A design for each kind, at its place.</summary>
    static List<Furniture> Designs(params FurnitureTypes[] kinds) => kinds.Select(kind => new Furniture
    {
        name = kind.ToString(), furnitureType = kind, price = kind == FurnitureTypes.NONE ? 0 : 10, maxCapacity = 10,
        size = new Vector2(0.2f, 0.2f),
    }).ToList();

    static Good Good(GoodTypes type)
    {
        var good = new Good { goodType = type };
        SetField(good, "price", 10);
        return good;
    }

    /// <summary>Rows of a picker, each a RoomtypeRawUI of that many choices open from tent level 0.</summary>
    static List<GameObject> Rows(Component ui, int rows, int choices) => Enumerable.Range(0, rows).Select(i =>
    {
        GameObject row = Child(ui.gameObject, "Row" + i);
        SetField(row.AddComponent<RoomtypeRawUI>(), "raws", Enumerable.Range(0, choices).Select(_ => new RawUI()).ToList());
        return row;
    }).ToList();

    static SpriteRenderer Part(GameObject room, string name) => room.transform.Find(name).GetComponent<SpriteRenderer>();

    /// <summary>A room built in play is saved built and its slot taken; a save refers to each slot by its own name.</summary>
    static void Saved(BuildRoom slot, RoomScript room)
    {
        slot.name = "BuildRoom" + slot.index;
        slot.gameObject.AddComponent<ES3AutoSave>();
        room.gameObject.AddComponent<ES3AutoSave>();
    }

    static BuildRoom Slot()
    {
        GameObject go = Put("BuildRoom", null, 0f, typeof(SpriteRenderer), typeof(BoxCollider2D));
        BuildRoom slot = go.AddComponent<BuildRoom>();
        FillFields(slot, go);
        return slot;
    }

    /// <summary>A room with the children a room carries: its floor, roof, walls and warning sign, the signs of its
    /// furniture, shape and purpose, its clickable parts and its door; built, or waiting for its slot. One below ground
    /// is given its parts (RoomScript.Awake looks them up only above ground) and its ladder up to the ground floor.</summary>
    static RoomScript Room(string name, BuildRoom slot, float x, RoomTypes type, int floor = 0)
    {
        bool built = type != RoomTypes.NONE;
        GameObject go = Put(name, null, x, typeof(SpriteRenderer), typeof(Animator));
        go.transform.position = new Vector3(x, RoomY, 0f);
        foreach (string part in new[] { "Floor", "Roof", "Walls" }) Put(part, go.transform, x, typeof(SpriteRenderer));
        GameObject warning = Put("Unconditional", go.transform, x, typeof(SpriteRenderer), typeof(BoxCollider2D));
        FillFields(warning.AddComponent<UnconditionalScript>(), warning);
        for (int sign = 0; sign < 3; sign++) Chooser(sign, go.transform);
        foreach (RoomPartType kind in Enum.GetValues(typeof(RoomPartType)))
        {
            GameObject part = Put(kind.ToString(), go.transform, x, typeof(SpriteRenderer), typeof(BoxCollider2D));
            part.AddComponent<RoomPartScript>().type = kind;
            FillFields(part.GetComponent<RoomPartScript>(), part);
        }
        GameObject door = Put("Door", go.transform, x, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator));
        RoomScript room = go.AddComponent<RoomScript>();
        (room.built, room.roomType, room.parentBuild, room.needs) = (built, type, slot, new RoomNeeds());
        room.door = door.AddComponent<LadderScript>();
        room.door.type = Types.DOOR;
        if (built) (room.leftBorder, room.rightBorder) = (x - 0.49f, x + 0.99f);   // as RoomScript.SetBorders gives a room
        // Sprites by style and shape: walls four to a wall type, roofs four to a roof type (RoomScript.SetGraphics).
        (room.walls, room.floors) = (Sprites(8), Sprites(2));
        (room.noSidesRoof, room.bothSidesRoof, room.leftSideRoof, room.rightSideRoof) = (Sprites(16), Sprites(16), Sprites(16), Sprites(16));
        (room.noSidesDoors, room.bothSidesDoors, room.leftSideDoor, room.rightSideDoor) = (Sprites(2), Sprites(2), Sprites(2), Sprites(2));
        SetField(room, "typeChoicePrefab", SignPrefab());
        SetField(room, "buildSparkle", Prefab("buildSparkle", new[] { typeof(SpriteRenderer) }, 0));
        SetField(room, "torch", Prefab("torch", new[] { typeof(SpriteRenderer) }, 0));
        if (floor < 0)
        {
            room.floor = floor;
            (room.flooring, room.roof, room.doors) = (Part(go, "Floor"), Part(go, "Roof"), Part(go, "Walls"));
            room.unconditionalSR = warning.GetComponent<SpriteRenderer>();
            GameObject ladder = Put("Ladder", go.transform, x, typeof(SpriteRenderer), typeof(BoxCollider2D));
            ladder.tag = "ladder";
            room.upperLadder = ladder.AddComponent<LadderScript>();
            (room.upperLadder.type, room.upperLadder.lowerFloor, room.upperLadder.upperFloor) = (Types.LADDER, floor, 0);
            (room.upperLadder.lowerPos, room.upperLadder.upperPos) = (Ground + floor * FloorHeight, Ground);
            go.transform.position += new Vector3(0f, floor * FloorHeight, 0f);
        }
        go.SetActive(built);
        return room;
    }

    /// <summary>A sign of a room (RoomTypeChoiceScript): 0 furniture, 1 shape, 2 purpose, 3 the tent's upgrade; its
    /// pictures by purpose (RoomTypes + 1) and the tent's at 9.</summary>
    static RoomTypeChoiceScript Chooser(int type, Transform room)
    {
        GameObject go = Put("Sign" + type, room, room != null ? room.position.x : 0f, typeof(SpriteRenderer), typeof(BoxCollider2D));
        RoomTypeChoiceScript sign = go.AddComponent<RoomTypeChoiceScript>();
        SetField(sign, "type", type);
        SetField(sign, "defaultSprites", Sprites(10));
        SetField(sign, "hoverSprites", Sprites(10));
        FillFields(sign, go);
        return sign;
    }

    static RoomTypeChoiceScript signPrefab;

    /// <summary>The sign a room makes for itself when none of its own is up as it starts (RoomScript.Start).</summary>
    static RoomTypeChoiceScript SignPrefab()
    {
        if (signPrefab != null) return signPrefab;
        signPrefab = Chooser(0, null);
        EngineHost.MakePrefab(signPrefab.gameObject);
        return signPrefab;
    }

    static GameObject Courier()
    {
        GameObject horse = Prefab("horse", new[] { typeof(HorseScript), typeof(Animator) }, 0);
        GameObject porter = Prefab("porter", new[] { typeof(PorterScript), typeof(Animator) }, 0);
        horse.transform.position = new Vector3(26f, Ground, 0f);
        SetField(horse.GetComponent<HorseScript>(), "speed", 1f);
        SetField(horse.GetComponent<HorseScript>(), "fromPos", 26f);
        SetField(horse.GetComponent<HorseScript>(), "porter", porter);
        SetField(porter.GetComponent<PorterScript>(), "speed", 1f);
        return horse;
    }
}
