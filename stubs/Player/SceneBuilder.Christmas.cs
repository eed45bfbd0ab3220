// The start (stand-in for the Unity player): the Christmas build's scene (GameHandler.IsChristmas: the scene named
// "Christmas"). It holds what SampleScene holds, built the same way, with what the Christmas branches of the code look
// up there: the worker is Oscar (DialogueManager.IsSkippable, task 2030), a mine for the first quest's ore (quest 0:
// OreGained, FurnitureScript's arrow over the mine), the three orders at the ids its dialogues start them by (tasks
// 2006, 2013 and 2021: QueenOrder 0, SantaOrder 1, KrampusOrder 2), and the four tracks SetModifier plays by title
// (DayNightHandler: music 0-2, the rain's ambience 3).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static partial class SceneBuilder
{
    static partial void Christmas()
    {
        Scenes["Christmas"] = Scenes["SampleScene"];
        SceneEvents["Christmas"] = () => new LocalEvent[] { new QueenOrder(), new SantaOrder(), new KrampusOrder() };
        // Its list holds no side quest for the nightly roll to draw (DayNightHandler.CalculateSideQuest).
        var sideQuests = (Func<object>)SceneData[(typeof(DayNightHandler), "questEventIDs")];
        SceneData[(typeof(DayNightHandler), "questEventIDs")] = (Func<object>)(() => IsChristmas() ? new List<int>() : sideQuests());
        SceneData[(typeof(AudioController), "soundtracks")] = (Func<object, object>)(audio =>
            Blanks(typeof(List<AudioClip>), IsChristmas() ? 4 : 1, null, ((Component)audio).gameObject, 0));
        // A Christmas customer's item and its picture, five for each side's customers (NPCScript.Start: bandits 0-4,
        // England 5-9, France 10-14); the soldiers', hunters' and knights' item lists hold as many.
        SceneData[(typeof(NPCScript), "christmasItemTextures")] = 15;
        AfterFill.Add(scene =>
        {
            if (scene.name != "Christmas") return;
            FurnishSmithy();
            Live<SmithScript>().name = "Oscar";
            // The mine, in the house (a mine's room must meet its needs: FurnitureScript.OnMouseDown).
            RoomScript house = GameObject.Find("House").GetComponent<RoomScript>();
            Furniture(Put("Mine", house.transform, 0.5f, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Animator)), "mine",
                FurnitureTypes.MINE, 1, FurnitureTypes.MINE).locationRoom = house;
        });
    }

    static bool IsChristmas() => SceneManager.GetActiveScene().name == "Christmas";
}
