using System.Linq;
using UnityEngine;
using Xunit;
using static GameHandler;

/// <summary>Building in the smithy as the player builds SampleScene: a room bought on the free slot and built by the
/// builder, a room's purpose, its looks, its furniture, the tent's upgrade.</summary>
public class BuildingJobsTests : Engine
{
    static GameHandler Game => GameHandler.Instance;
    static int Coins => Count(ResourcesType.COINS);
    static RoomScript Room(string name) => Smithy.Named<RoomScript>(name);

    [Fact]
    public void ARoomIsBoughtWithItsPriceAndBuiltByTheBuilderAndTheNextRefusedWithoutIt()
    {
        Smithy.Start();
        BuildRoom slot = Smithy.Live<BuildRoom>(2);
        Button("Build");
        Assert.True(slot.GetComponent<BoxCollider2D>().enabled);   // beside the kitchen, shown to build on
        Smithy.Click(slot);
        Assert.Equal(BuildTypes.ROOMTYPECHOICE, Game.menuType);    // 100 coins it costs, the start's 200 there
        Object.FindObjectOfType<RoomConstructionUI>().Apply();
        Assert.Equal((1, 100), (Game.roomsCount, Coins));
        Smithy.Cheat(KeyCode.Keypad5);                             // the tent upgraded (10 coins): room for one more
        Smithy.Sign("House", 3, "RoomType");
        Button("Close");
        Button("Build");
        Smithy.Click(Smithy.Live<BuildRoom>(3));
        Assert.Equal(BuildTypes.DEFAULT, Game.menuType);           // 100 coins it costs, 90 there
        RoomScript room = Room("Room2");
        Assert.True(room.building);
        Until(() => room.occupied, 1800);                    // the builder walks in from the right
        Until(() => room.built, 1900);                       // 900 counted down at 30 a second
        Assert.Equal((RoomTypes.NONE, true), (room.roomType, room.unconditional));   // its purpose is chosen next
        Until(() => GameObject.FindGameObjectsWithTag("builder").Length == 0, 1200);   // out of the exit
        Assert.Empty(exceptions);
    }

    [Fact]
    public void APurposeChangeCountsTheWorkerPlacesOfTheNewPurpose()
    {
        Smithy.Start();
        Assert.Equal(1, Game.workersCount);                         // the house's bed, table and chair
        Smithy.Sign("Kitchen", 2, "RoomType");
        RoomTypeUI types = Object.FindObjectOfType<RoomTypeUI>();
        types.SetRoomCustomType(0);
        types.SetTempRoomType(0);
        types.Apply();                                              // a living room with no bed yet
        Assert.Equal((RoomTypes.LIVINGROOM, true, 1), (Room("Kitchen").roomType, Room("Kitchen").unconditional, Game.workersCount));
        Smithy.Cheat(KeyCode.Keypad1);                              // the bed's 10 coins
        Smithy.Sign("Kitchen", 0, "Furniture");
        Smithy.Buy("BED", 2.85f);
        Assert.Equal(2, Game.workersCount);
        Button("Close");

        Smithy.Sign("House", 2, "RoomType");
        types.SetRoomCustomType(0);
        types.Apply();                                              // nothing picked: nothing changes
        Assert.Equal((RoomTypes.LIVINGROOM, 2), (Room("House").roomType, Game.workersCount));
        Smithy.Sign("House", 2, "RoomType");
        Assert.Equal(BuildTypes.TYPECHOICE, Game.menuType);
        types.SetRoomCustomType(2);
        types.SetTempRoomType(0);
        types.Apply();
        Assert.Equal(RoomTypes.LIBRARY, Room("House").roomType);
        Assert.Equal(new[] { FurnitureType.BOOKSHELF, FurnitureType.TABLE, FurnitureType.CHAIR }, Room("House").needs.needs.Select(n => n.type));
        Assert.Equal(1, Game.workersCount);
        Assert.Equal((BuildTypes.LOCATION, GameModes.TYPECHOICE), (Game.menuType, Game.gameMode));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AWallRestyledIsPaidOnceAndRaisesTheRenownCapOnce()
    {
        Smithy.Start();
        RoomScript house = Room("House");
        RoomPartScript wall = house.GetComponentsInChildren<RoomPartScript>().Single(p => p.type == RoomPartType.WALLS);
        RoomColorUI styles = Object.FindObjectOfType<RoomColorUI>();
        Button("Build");
        Button("Paint");
        Assert.Equal(BuildTypes.CUSTOMIZATION, Game.menuType);
        foreach (int style in new[] { 1, 0, 1 })                   // a new style, the old one again, the new one again
        {
            Smithy.Click(wall);
            styles.SetTempRoomType(style);
            styles.Apply();
        }
        Assert.Equal(1, house.type);
        Assert.Equal(200 - 10 - 10, Coins);                         // each style paid the first time the room takes it
        Assert.Equal(2, ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.REKNOWN));
        Assert.Equal(BuildTypes.CUSTOMIZATION, Game.menuType);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ABedIsBoughtPlacedWhereTheMouseClicksNotOnAnotherAndSoldForHalf()
    {
        Smithy.Start();
        RoomScript house = Room("House");
        Smithy.Sign("House", 0, "Furniture");
        Assert.Equal((BuildTypes.furniture, house), (Game.menuType, Game.roomToCustomize));
        Smithy.Buy("BED", 0.5f);
        FurnitureScript bed = house.GetComponentsInChildren<FurnitureScript>().Last();
        Assert.Equal((FurnitureTypes.BED, 2), (bed.state, house.beds));
        Assert.Equal(0.5f, bed.transform.position.x, 2);
        Assert.Equal(190, Coins);
        Smithy.Buy("BED", 0.55f);                                   // a second bed cannot stand on it
        Assert.Equal(BuildTypes.PLACEMENT, Game.menuType);
        Smithy.ClickGround(0.55f, 1);                               // and is given up unpaid
        Assert.Equal((BuildTypes.furniture, 2, 190), (Game.menuType, house.beds, Coins));

        Button("Close");
        Button("SellFurniture");
        Smithy.Click(bed);
        Assert.Equal(BuildTypes.SELLITEM, Game.menuType);
        Button("Sell");
        Assert.Equal((195, 1), (Coins, house.beds));
        Assert.True(bed == null);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ALogRackAndAWoodBenchMakeAWoodworkingRoomUsableAndOpenTheWoodenShop()
    {
        Smithy.Start();
        RoomScript room = Smithy.Room(2, "Room2", 1, 1);          // row 1, choice 1: woodworking
        Smithy.Buy("LOGRACK", 3.6f);
        Smithy.Buy("WOODWORKBENCH", 4f);
        Assert.Equal((true, 200 - 100 - 10 - 10), (room.functional, Coins));   // the bench placed and paid
        Assert.True(Game.woodenItems && Game.woodOpen);                         // its sign opened
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheTentIsUpgradedWithItsPriceAndRenownAndAllowsMoreRooms()
    {
        Smithy.Start();
        Smithy.Cheat(KeyCode.Keypad1);                              // 300 coins, the start's and 100
        BuildRoom second = Smithy.Live<BuildRoom>(2), third = Smithy.Live<BuildRoom>(3);
        Button("Build");
        Smithy.Click(second);
        Object.FindObjectOfType<RoomConstructionUI>().Apply();
        Assert.Equal((1, 200), (Game.roomsCount, Coins));
        Assert.True(third.shown);                                   // the neighbour of a bought room can be built on
        Button("Build");
        Smithy.Click(third);                                        // 100 coins it costs, 200 there: the limit says no
        Assert.Equal(BuildTypes.DEFAULT, Game.menuType);

        Smithy.Sign("House", 3, "RoomType");                        // the tent's sign: renown 0 of 1
        Assert.Equal((0, 200), (Game.tentLevel, Coins));
        Smithy.Cheat(KeyCode.Keypad5);
        Smithy.Click(Room("House").GetComponentsInChildren<RoomTypeChoiceScript>().First(s => s.name == "Sign3"));
        Assert.Equal((1, 190), (Game.tentLevel, Coins));
        Assert.Equal(2, Game.roomsLimit);
        Assert.Equal((20, 20), (ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.INGOTS), ResourcesAdder.Instance.ResourceMaxCount(ResourcesType.WOOD)));
        Button("Close");
        Button("Build");
        Smithy.Click(third);
        Assert.Equal(BuildTypes.ROOMTYPECHOICE, Game.menuType);
        Assert.Same(third, Game.roomToBuild);
        Assert.Empty(exceptions);
    }
}
