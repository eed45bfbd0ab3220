using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A small game scene built by hand: the camera carries what the game scene's camera carries, the
/// handlers the rules below go through stand on their own objects, and every field a scene fills gets the
/// player's blank placeholder.</summary>
static class SmallScene
{
    public static GameHandler Build()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.SetActive(false);
        camera.AddComponent<Camera>();
        foreach (Component c in new Component[] { camera.AddComponent<QuestsHandler>(), camera.AddComponent<DayNightHandler>(), camera.AddComponent<PorterContainer>() })
            SceneBuilder.FillFields(c, camera);
        camera.SetActive(true);
        new GameObject("WorldCanvas").AddComponent<Canvas>();
        Make<InterfaceHandler>();
        Make<ResourcesAdder>();
        Make<SpawnHandler>();
        return Make<GameHandler>();
    }

    /// <summary>Awake runs once the placeholders are in, as when a scene loads.</summary>
    public static T Make<T>() where T : Component
    {
        var go = new GameObject(typeof(T).Name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        SceneBuilder.FillFields(c, go);
        go.SetActive(true);
        return c;
    }

    /// <summary>A private serialized field, as the Inspector or a save fills it.</summary>
    public static void SetSerialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}

public class GameHandlerTests : Engine
{
    static BuildRoom Slot(int index, bool shown)
    {
        var room = new GameObject("Room" + index);
        room.SetActive(false);
        foreach (string part in new[] { "Floor", "Roof", "Walls", "Unconditional" })
            new GameObject(part).AddComponent<SpriteRenderer>().transform.SetParent(room.transform);
        room.AddComponent<SpriteRenderer>();
        SceneBuilder.FillFields(room.AddComponent<RoomScript>(), room);

        var go = new GameObject("Slot" + index);
        go.SetActive(false);
        go.AddComponent<SpriteRenderer>();
        go.AddComponent<BoxCollider2D>();
        BuildRoom slot = go.AddComponent<BuildRoom>();
        slot.index = index;
        slot.room = room;
        slot.shown = shown;
        SceneBuilder.FillFields(slot, go);
        go.SetActive(true);
        return slot;
    }

    static void ClickSlot(BuildRoom slot)
    {
        Input.HostClickMouse(0);
        EngineHost.SendMouse(slot.gameObject, "OnMouseOver");
    }

    [Fact]
    public void RoomsAreBoughtUntilTheTentsLimit()
    {
        GameHandler game = SmallScene.Build();
        RoomConstructionUI shapes = SmallScene.Make<RoomConstructionUI>();
        TentScript tent = SmallScene.Make<TentScript>();
        tent.roomLevels = new List<int> { 1, 3 };
        tent.ingotsLimit = new List<int> { 0, 0 };
        tent.woodLimit = new List<int> { 0, 0 };
        game.tentPrices = new List<int> { 50, 100 };
        game.tentReknown = new List<int> { 0, 0 };
        BuildRoom first = Slot(0, true), second = Slot(1, false);
        first.neighbours = new List<GameObject> { second.gameObject };
        game.roomsBuilt = new List<bool> { false, false };
        game.roomsAdder = new List<GameObject> { first.gameObject, second.gameObject };
        new GameObject("Builder") { tag = "builder" };   // a builder is already about
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 250, true);
        EngineHost.RunFrames(2);
        game.tutorial = false;                            // the opening dialogue is over
        Assert.Equal(1, game.roomsLimit);                 // tent level 0

        Smithy.Button("Build");
        ClickSlot(first);
        Assert.Equal(GameHandler.BuildTypes.ROOMTYPECHOICE, game.menuType);
        shapes.Apply();
        Assert.Equal(1, game.roomsCount);
        Assert.Equal(150, Smithy.Count(ResourcesType.COINS));
        Assert.Equal(new[] { first }, game.roomsBuilding);
        Assert.True(second.shown);                        // the neighbour of a bought room can be built on

        Smithy.Button("Build");
        ClickSlot(second);                                // 150 coins would pay, the limit says no
        Assert.Equal(GameHandler.BuildTypes.DEFAULT, game.menuType);

        EngineHost.SendMessage(tent, "UpgradeTent");
        Assert.Equal(3, game.roomsLimit);
        ClickSlot(second);
        Assert.Equal(GameHandler.BuildTypes.ROOMTYPECHOICE, game.menuType);
        Assert.Same(second, game.roomToBuild);
    }

    static Decision Choice(LocalEvent ev, int id, string variant, params int[] next)
    {
        var d = new Decision { ID = id, text = variant, decisionVariant = variant, changesTextures = new List<Texture2D>(), changesDescriptions = new List<string>() };
        d.nextDecisionsIndexes.AddRange(next);
        d.SetLocalEvent(ev);
        return d;
    }

}
