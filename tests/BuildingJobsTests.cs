using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameHandler;

/// <summary>Jobs D1–D5: a bought room built by the builder, its type, its looks, its furniture, the forge tent.
/// The rooms, panels and prefabs are made as a scene holds them; their Inspector lists get blank entries.</summary>
public class BuildingJobsTests : Engine
{
    readonly List<string> exceptions = new List<string>();

    public BuildingJobsTests() => EngineHost.Logged += (level, text) => { if (level == "Exception") exceptions.Add(text); };

    static List<Sprite> Blank(int n) => Enumerable.Range(0, n).Select(_ => new Sprite()).ToList();
    static List<GameObject> Plain(int n) => Enumerable.Range(0, n).Select(i => new GameObject("Row" + i)).ToList();

    /// <summary>Rows of a picker, each offering that many choices open from tent level 0.</summary>
    static List<GameObject> Rows(int n, int choices) => Plain(n).Select(row =>
    {
        SmallScene.SetSerialized(row.AddComponent<RoomtypeRawUI>(), "raws", Enumerable.Range(0, choices).Select(_ => new RawUI()).ToList());
        return row;
    }).ToList();

    static GameObject Obj(string name, Transform parent, bool collider = false)
    {
        var go = new GameObject(name);
        go.AddComponent<SpriteRenderer>();
        if (collider) go.AddComponent<BoxCollider2D>();
        if (parent != null) go.transform.SetParent(parent);
        return go;
    }

    /// <summary>A panel on the world canvas that follows its room.</summary>
    static T Panel<T>(params (string field, object value)[] lists) where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        go.AddComponent<AnchorUI>();
        T panel = go.AddComponent<T>();
        foreach (var (field, value) in lists) SmallScene.SetSerialized(panel, field, value);
        SceneBuilder.FillFields(panel, go);
        go.SetActive(true);
        return panel;
    }

    static RoomTypeChoiceScript Chooser(int type, Transform parent)
    {
        GameObject go = Obj("TypeChoice", null, true);
        go.SetActive(false);
        var chooser = go.AddComponent<RoomTypeChoiceScript>();
        SmallScene.SetSerialized(chooser, "type", type);
        SmallScene.SetSerialized(chooser, "defaultSprites", Blank(10));
        SmallScene.SetSerialized(chooser, "hoverSprites", Blank(10));
        if (parent != null) go.transform.SetParent(parent); else EngineHost.MakePrefab(go);
        go.SetActive(true);
        return chooser;
    }

    /// <summary>A room of the house with its parts, its sprite lists and its type-choice prefab; a built one is in the
    /// scene, an unbuilt one waits inactive for its slot.</summary>
    static RoomScript Room(string name, int floor, bool built, params GameObject[] children)
    {
        GameObject go = Obj(name, null);
        go.SetActive(false);
        go.AddComponent<Animator>();
        var parts = new[] { "Floor", "Roof", "Walls", "Unconditional" }.Select(p => Obj(p, go.transform).GetComponent<SpriteRenderer>()).ToArray();
        foreach (GameObject child in children) child.transform.SetParent(go.transform);
        RoomScript room = go.AddComponent<RoomScript>();
        room.floor = floor;
        room.built = built;
        room.roomType = RoomTypes.NONE;
        room.needs = new RoomNeeds();
        (room.flooring, room.roof, room.doors, room.unconditionalSR) = (parts[0], parts[1], parts[2], parts[3]);
        room.walls = Blank(2);
        room.floors = Blank(2);
        room.noSidesDoors = Blank(2);
        SmallScene.SetSerialized(room, "typeChoicePrefab", Chooser(0, null));
        SmallScene.SetSerialized(room, "buildSparkle", new GameObject("Sparkle"));
        SmallScene.SetSerialized(room, "torch", new GameObject("Torch"));
        go.SetActive(built);
        return room;
    }

    static void SetQuests(params int[] ids) => SmallScene.SetSerialized(SerializedSingleton<QuestsHandler>.Instance, "quests",
        ids.Select(id => new QuestEntity { ID = id, maxAmount = 10, text = "" }).ToList());

    static int Quest(int id) => SerializedSingleton<QuestsHandler>.Instance.GetQuests().Single(q => q.ID == id).amount;

    static void ClickMouse(GameObject go, string message)
    {
        Input.HostClickMouse(0);
        EngineHost.SendMouse(go, message);
    }

    static GameObject Prefab(string name, string tag, params System.Type[] components)
    {
        var go = new GameObject(name) { tag = tag };
        go.SetActive(false);
        foreach (System.Type c in components) go.AddComponent(c);
        EngineHost.MakePrefab(go);
        go.SetActive(true);
        return go;
    }

    /// <summary>The small game scene, its opening dialogue over, with the faction and sound handlers a game scene holds.</summary>
    static GameHandler Scene()
    {
        GameHandler game = SmallScene.Build();
        game.tutorial = false;
        SmallScene.Make<FactionScript>();
        var sound = new GameObject("AudioController");
        sound.SetActive(false);
        sound.AddComponent<AudioSource>();
        SceneBuilder.FillFields(sound.AddComponent<AudioController>(), sound);
        sound.SetActive(true);
        return game;
    }

    static BuildRoom Slot(int index, RoomScript room, float x)
    {
        GameObject go = Obj("Slot" + index, null, true);
        go.SetActive(false);
        go.transform.position = new Vector3(x, -1f, 0f);
        BuildRoom slot = go.AddComponent<BuildRoom>();
        (slot.index, slot.room, slot.shown) = (index, room.gameObject, true);
        SceneBuilder.FillFields(slot, go);
        go.SetActive(true);
        return slot;
    }

    static RoomTypeUI TypePanel() => Panel<RoomTypeUI>(("customTypes", Rows(4, 4)), ("customHighlights", Plain(4)));

    static FurnitureScript Piece(string name, FurnitureTypes state, Transform parent)
    {
        FurnitureScript piece = Obj(name, parent, true).AddComponent<FurnitureScript>();
        (piece.state, piece.sprites, piece.states) = (state, Blank(1), new List<FurnitureTypes> { state });
        return piece;
    }

    [Fact]
    public void BoughtCellarIsBuiltByTheBuilderWhoClimbsDownToItAndThenLeaves()
    {
        GameHandler game = Scene();
        RoomConstructionUI shapes = Panel<RoomConstructionUI>(("customTypes", Plain(4)), ("roofHighlightsUnder", Plain(1)), ("wallHighlightsUnder", Plain(1)));
        GameObject ladderObject = Obj("Ladder", null, true);
        ladderObject.tag = "ladder";
        ladderObject.transform.position = new Vector3(29f, -3f, 0f);
        LadderScript ladder = ladderObject.AddComponent<LadderScript>();
        (ladder.lowerFloor, ladder.upperFloor, ladder.lowerPos, ladder.upperPos) = (-1, 0, -3f, -2.24f);
        RoomScript cellar = Room("Cellar", -1, false, ladderObject);
        cellar.upperLadder = ladder;
        BuildRoom[] slots = { Slot(0, cellar, 28f), Slot(1, Room("Upstairs", 1, false), 26f) };
        game.roomsBuilt = new List<bool> { false, false };
        game.roomsAdder = slots.Select(s => s.gameObject).ToList();
        GameObject builder = Prefab("Builder", "builder", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BuilderScript));
        builder.GetComponent<BuilderScript>().speed = 1f;
        SmallScene.SetSerialized(SpawnHandler.Instance, "builder", builder);
        GameObject exit = Obj("Exit", null);
        exit.tag = "exit";
        exit.AddComponent<FurnitureScript>().transform.position = new Vector3(32f, -2.24f, 0f);
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 100, true);
        EngineHost.RunFrames(2);
        game.roomsLimit = 2;
        SetQuests(53);                                   // the first room must be dug below ground

        SmallScene.Click("Build");
        ClickMouse(slots[1].gameObject, "OnMouseOver");
        Assert.Equal(BuildTypes.DEFAULT, game.menuType);
        ClickMouse(slots[0].gameObject, "OnMouseOver");
        Assert.Equal(BuildTypes.ROOMTYPECHOICE, game.menuType);
        shapes.Apply();
        Assert.True(cellar.building);
        Assert.False(ladderObject.GetComponent<SpriteRenderer>().enabled);

        EngineHost.RunFrames(300);                       // to the ladder, down it, into the cellar
        BuilderScript worker = Object.FindObjectOfType<BuilderScript>();
        Assert.Equal(-1, worker.floor);
        Assert.True(cellar.occupied);
        Assert.False(cellar.built);

        EngineHost.RunFrames(1800);                      // 900 counted down at 30 a second
        Assert.True(cellar.built);
        Assert.False(cellar.building);
        // A new room has no purpose yet: it waits for its type (its sign shows).
        Assert.Equal((RoomTypes.NONE, true), (cellar.roomType, cellar.unconditional));
        Assert.True(ladderObject.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(1, Quest(53));

        EngineHost.RunFrames(400);                       // up the ladder and out
        Assert.Empty(GameObject.FindGameObjectsWithTag("builder"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void UnassignedRoomIsMadeALivingRoomFromItsWarningSign()
    {
        GameHandler game = Scene();
        RoomTypeUI types = TypePanel();
        RoomScript room = Room("Room", 0, true);
        GameObject sign = room.unconditionalSR.gameObject;
        sign.AddComponent<BoxCollider2D>();
        sign.AddComponent<UnconditionalScript>();
        room.SetNeeds();                                 // as a finished room without a type: its warning shows
        EngineHost.RunFrames(2);
        Assert.True(sign.GetComponent<BoxCollider2D>().enabled);

        Input.HostClickMouse(0);
        EngineHost.Step();                               // the button comes up the frame after
        EngineHost.SendMouse(sign, "OnMouseOver");
        Assert.Equal(BuildTypes.TYPECHOICE, game.menuType);

        types.SetRoomCustomType(0);
        types.SetTempRoomType(0);
        types.Apply();
        Assert.Equal(RoomTypes.LIVINGROOM, room.roomType);
        Assert.Equal(new[] { FurnitureType.BED, FurnitureType.TABLE, FurnitureType.CHAIR }, room.needs.needs.Select(n => n.type));
        Assert.True(room.unconditional);                 // nothing of it is furnished yet
        Assert.Equal((BuildTypes.LOCATION, GameModes.TYPECHOICE), (game.menuType, game.gameMode));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FurnishedLivingRoomTurnedIntoALibraryGivesUpItsWorkerPlace()
    {
        GameHandler game = Scene();
        RoomTypeUI types = TypePanel();
        RoomScript room = Room("Room", 0, true);
        RoomTypeChoiceScript chooser = Chooser(2, room.transform);
        room.roomType = RoomTypes.LIVINGROOM;
        room.needs.needs.Add(new RoomNeed("", FurnitureType.BED, 1));
        room.beds = 1;
        room.SetNeeds();
        Assert.Equal(1, game.workersCount);
        EngineHost.RunFrames(2);

        SmallScene.Click("Build");
        SmallScene.Click("RoomType");
        Assert.True(chooser.Shown());
        EngineHost.SendMouse(chooser.gameObject, "OnMouseDown");
        types.SetRoomCustomType(2);
        types.SetTempRoomType(0);
        types.Apply();
        Assert.Equal(RoomTypes.LIBRARY, room.roomType);
        Assert.Equal(0, game.workersCount);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RestyledWallIsPaidOnceRaisesTheRenownCapOnceAndCountsTheCampaignQuest()
    {
        GameHandler game = Scene();
        SpellsHandler spells = SmallScene.Make<SpellsHandler>();
        spells.GetSpell(FactionsEnum.ENGLAND, spells.GetFactionSpells(FactionsEnum.ENGLAND).Count / 2 + 1).cooldown = 10000f;   // England's second debuff (parts cost half as much again) is not in force
        RoomColorUI styles = Panel<RoomColorUI>(("customTypes", Rows(7, 2)));
        game.backs = new List<RoomPart> { new RoomPart { name = "" }, new RoomPart { name = "", price = 30, fame = 5 } };
        RoomScript room = Room("Room", 0, true);
        GameObject wall = Obj("WallPart", room.transform, true);
        wall.AddComponent<RoomPartScript>().type = RoomPartType.WALLS;
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 20, true);
        EngineHost.RunFrames(2);
        game.campaign = true;
        SetQuests((int)Quests.CAMPAIGNUPGRADEWALL);
        GlobalModifier day = DayNightHandler.Instance.currentModifier;

        SmallScene.Click("Build");
        day.designForbidden = 1;
        SmallScene.Click("Paint");
        Assert.Equal(BuildTypes.DEFAULT, game.menuType);
        day.designForbidden = 0;
        SmallScene.Click("Paint");
        Assert.Equal(BuildTypes.CUSTOMIZATION, game.menuType);

        EngineHost.SendMouse(wall, "OnMouseDown");
        styles.SetTempRoomType(1);
        styles.Apply();                                  // 20 coins do not pay 30
        Assert.Equal((0, 20), (room.type, SmallScene.Coins));
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 20, true);
        styles.Apply();
        Assert.Equal((1, 10), (room.type, SmallScene.Coins));
        Assert.Equal(5, ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.REKNOWN));
        Assert.Equal(1, Quest((int)Quests.CAMPAIGNUPGRADEWALL));
        Assert.Equal(BuildTypes.CUSTOMIZATION, game.menuType);

        foreach (int style in new[] { 0, 1 })           // back and forth: the style is the room's already
        {
            EngineHost.SendMouse(wall, "OnMouseDown");
            styles.SetTempRoomType(style);
            styles.Apply();
        }
        Assert.Equal((1, 10), (room.type, SmallScene.Coins));
        Assert.Equal(5, ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.REKNOWN));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FurnitureIsSoldInPlacementModeForHalfItsPriceAndHalfItsBooks()
    {
        GameHandler game = Scene();
        game.bookshelves = new List<Furniture> { new Furniture() };
        RoomScript room = Room("Library", 0, true);
        FurnitureScript shelf = Piece("Bookshelf", FurnitureTypes.BOOKSHELF, room.transform);
        shelf.SetType(0, room, 100);                    // placed at a price of 100
        Assert.Equal(1, room.bookshelves);
        shelf.AddBook(new Book { price = 30, bookType = (BookTypes)0 });
        shelf.AddBook(new Book { price = 21, bookType = (BookTypes)1 });
        EngineHost.RunFrames(2);

        RoomTypeChoiceScript furnish = Chooser(0, room.transform);
        SmallScene.Click("Build");
        SmallScene.Click("Furniture");
        EngineHost.SendMouse(furnish.gameObject, "OnMouseDown");   // the room's shop opens over the toolbar
        Assert.Equal((BuildTypes.furniture, room), (game.menuType, game.roomToCustomize));
        SmallScene.Click("SellFurniture");
        ClickMouse(shelf.gameObject, "OnMouseOver");
        Assert.Equal(BuildTypes.SELLITEM, game.menuType);
        SmallScene.Click("Cancel");
        Assert.Equal(BuildTypes.PLACEMENT, game.menuType);

        ClickMouse(shelf.gameObject, "OnMouseOver");
        Assert.Equal(50 + 15 + 10, shelf.price);
        SmallScene.Click("Sell");
        Assert.Equal(75, SmallScene.Coins);
        Assert.True(shelf == null);
        Assert.Equal(0, room.bookshelves);
        Assert.Equal(BuildTypes.PLACEMENT, game.menuType);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void BedBoughtInALivingRoomsShopStandsWhereTheMouseClicksAndIsPaid()
    {
        GameHandler game = Scene();
        game.beds = new List<Furniture> { new Furniture { name = "Bed", furnitureType = FurnitureTypes.BED, price = 40, size = new Vector2(0.4f, 0.3f) } };
        game.bed = Prefab("Bed", "Untagged", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator), typeof(FurnitureScript));
        FurnitureScript design = game.bed.GetComponent<FurnitureScript>();
        (design.sprites, design.states) = (Blank(1), new List<FurnitureTypes> { FurnitureTypes.BED });
        RoomScript room = Room("Room", 0, true);
        room.roomType = RoomTypes.LIVINGROOM;
        room.needs.needs.AddRange(new[] { FurnitureType.BED, FurnitureType.TABLE, FurnitureType.CHAIR }.Select(t => new RoomNeed("", t, 1)));
        room.SetBorders();                               // as RoomBuilt leaves a finished room
        room.SetNeeds();
        RoomTypeChoiceScript furnish = Chooser(0, room.transform);
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 100, true);
        EngineHost.RunFrames(2);

        SmallScene.Click("Build");
        SmallScene.Click("Furniture");
        EngineHost.SendMouse(furnish.gameObject, "OnMouseDown");
        SmallScene.Click("Bed");
        Assert.Equal(BuildTypes.PLACEMENT, game.menuType);
        Assert.Equal(100, SmallScene.Coins);             // paid when it is placed

        Vector3 spot = room.transform.position + new Vector3(0.3f, 0f, 0f);
        Input.HostSetMousePosition(Camera.main.WorldToScreenPoint(spot));
        Input.HostClickMouse(0);
        EngineHost.RunFrames(2);
        FurnitureScript placed = room.GetComponentsInChildren<FurnitureScript>().Single();
        Assert.Equal(1, room.beds);
        Assert.Equal(60, SmallScene.Coins);
        Assert.Equal(1, room.needs.needs.Single(n => n.type == FurnitureType.BED).exists);
        Assert.Equal((FurnitureTypes.BED, 20), (placed.state, placed.price));
        Assert.Equal(spot.x, placed.transform.position.x, 3);
        Assert.Equal((BuildTypes.furniture, room), (game.menuType, game.roomToCustomize));   // the shop again

        SmallScene.Click("Bed");                         // a second bed cannot stand on the first
        Input.HostClickMouse(0);
        EngineHost.RunFrames(2);
        Input.HostClickMouse(1);                         // and is given up unpaid
        EngineHost.RunFrames(2);
        Assert.Equal((1, 60, BuildTypes.furniture), (room.beds, SmallScene.Coins, game.menuType));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FoodAndCandlesAreThrownAwayFromTheTable()
    {
        GameHandler game = Scene();
        FurnitureScript table = Piece("Table", FurnitureTypes.TABLE, null);
        GameObject plate = Obj("Food", table.transform, true);
        plate.SetActive(false);
        plate.AddComponent<FoodScript>().flies = new GameObject("Flies");
        plate.SetActive(true);
        GameObject candle = Obj("Candle", table.transform, true);
        candle.AddComponent<CandleScript>();
        EngineHost.RunFrames(2);
        Assert.Same(plate.GetComponent<FoodScript>(), table.foodList[0]);

        SmallScene.Click("Build");
        SmallScene.Click("SellFurniture");
        ClickMouse(plate, "OnMouseOver");
        Assert.Equal(BuildTypes.SELLFOOD, game.menuType);
        SmallScene.Click("ThrowAway");
        Assert.True(plate == null);
        Assert.Null(table.foodList[0]);

        ClickMouse(candle, "OnMouseOver");
        Assert.Equal(BuildTypes.SELLCANDLE, game.menuType);
        SmallScene.Click("ThrowAway");
        Assert.True(candle == null);
        Assert.True(table != null);
        Assert.Equal(BuildTypes.PLACEMENT, game.menuType);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TentUpgradeWaitsForRenownAndAnAllowedDayThenCountsItsCampaignQuests()
    {
        GameHandler game = Scene();
        GameObject tentObject = Obj("Tent", null);
        tentObject.SetActive(false);
        TentScript tent = tentObject.AddComponent<TentScript>();
        SceneBuilder.FillFields(tent, tentObject);
        tentObject.SetActive(true);
        (tent.roomLevels, tent.ingotsLimit, tent.woodLimit) = (new List<int> { 1, 3 }, new List<int> { 0, 10 }, new List<int> { 0, 10 });
        (game.tentPrices, game.tentReknown) = (new List<int> { 50, 100 }, new List<int> { 10, 20 });
        RoomTypeChoiceScript upgrade = Chooser(3, tent.transform);
        GameObject headman = Prefab("Headman", "Untagged", typeof(MidgetScript));
        SmallScene.SetSerialized(SpawnHandler.Instance, "headman", headman);
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 80, true);
        EngineHost.RunFrames(2);
        game.campaign = true;
        SetQuests(17, 57);
        GlobalModifier day = DayNightHandler.Instance.currentModifier;

        SmallScene.Click("Build");
        SmallScene.Click("RoomType");
        Assert.True(upgrade.Shown());
        EngineHost.SendMouse(upgrade.gameObject, "OnMouseDown");   // renown 0 of 10
        Assert.Equal((0, 80), (game.tentLevel, SmallScene.Coins));

        ResourcesAdder.Instance.AddResources(ResourcesType.REKNOWN, 10, true);
        day.upgradeForbidden = 1;
        EngineHost.SendMouse(upgrade.gameObject, "OnMouseDown");
        Assert.Equal((0, 80), (game.tentLevel, SmallScene.Coins));

        day.upgradeForbidden = 0;
        EngineHost.SendMouse(upgrade.gameObject, "OnMouseDown");
        Assert.Equal((1, 30), (game.tentLevel, SmallScene.Coins));
        Assert.Equal(3, game.roomsLimit);
        Assert.Equal(10, ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.INGOTS));
        Assert.Equal((1, 1), (Quest(17), Quest(57)));
        Assert.Equal(173, Object.FindObjectOfType<MidgetScript>().GetType());
    }
}
