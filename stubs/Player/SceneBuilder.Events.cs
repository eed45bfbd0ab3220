// The start (stand-in for the Unity player): the events of each game scene. EventHandler.allEvents is the scene's
// Inspector list of events (Odin keeps plain classes in scene data); an event's id is its place in that list, and each
// id below is the one the code starts, finishes or checks that event by (EventHandler.StartEvent, HasHappened and
// IsHappening calls, the DailyEvent schedule, the nightly draw's intros, the cheat panel).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static partial class SceneBuilder
{
    /// <summary>The smithy's events (SampleScene and TutorialFather), by id.</summary>
    static LocalEvent[] SmithyEvents() => new LocalEvent[]
    {
        new Flood1(), new Flood2(), new Flood3(), new Comet1(), new NewWorker(),                        // 0-4
        new Chapter1Baron(), new Chapter1France(), new Chapter1England(), new Chapter1Bandits(),       // 5-8
        new Chapter1Finley(), new Chapter1Olivia(), new Chapter1OliviaEarrings(),                      // 9-11
        new Localfights(), new Longrain(), new Fools(), new Contest(), new Celebration(), new Building(), // 12-17
        new Mercenaries(), new Harvest(), new Wildfire(), new Sowing(), new ContestBet(), new Hunt(),  // 18-23
        new Chapter1Fair(), new VladFirst(), new VladSecond(),                                         // 24-26
        new HobinFirst(), new HobinSecond(), new HobinThird(), new HobinFourth(),                      // 27-30
        new JoanFirst(), new WitchFirst(), new WitchSecond(), new JoanSecond(), new MonkFirst(),       // 31-35
        new MonkSecond(), new MonkWitchFirst(), new MonkWitchSecond(), new Hobbits(),                  // 36-39
        new HobinFourthRefused(),                                                                      // 40
        new Christmas(), new Halloween(), new Wine(), new Valentine(), new Blizzard(), new Eclipse(),  // 41-46
        new GlobalOrderEvent(), new GlobalOrderEventMoney(),                                           // 47-48
        new Chapter2France(), new Chapter2England(), new Chapter2Abelard(), new Chapter2Brunhilde(),   // 49-52
        new Chapter2Bandits(), new Chapter2BaronFirst(), new Chapter2AbelardSecond(),                  // 53-55
        new Chapter2BrunhildeSecond(), new Chapter2Elder(), new BanditsBag(), new BanditsBagSecond(),  // 56-59
        new Chapter2Olivia(), new Chapter2OliviaSecond(), new Chapter2FranceSecond(),                  // 60-62
        new Chapter2EnglandSecond(), new Chapter2JeanSecond(), new Chapter2AbelardThird(),             // 63-65
        new Chapter2BrunhildThird(), new SwordsFirst(), new SwordsSecond(),                            // 66-68
        new JoanThird(), new JoanFourth(), new JoanFifth(), new VladThird(), new VladFourth(),         // 69-73
        new HobinFifth(), new HobinSixth(), new HobinSeventh(),                                        // 74-76
        new RagnarFirst(), new RagnarSecond(), new RagnarThird(),                                      // 77-79
        new TrueKingArthurFirst(), new TrueKingArthurSecond(),                                         // 80-81
        new KingArthurFirst(), new KingArthurSecond(), new KingArthurThird(), new KingArthurFourth(),  // 82-85
        new Dwarves(), new Chapter2Fair(), new Chapter1Louis(), new Chapter2Louis(),                   // 86-89
        // No id in the code: the free place after the last (the Christmas orders are the Christmas scene's 0-2).
        new IllWorker(),                                                                               // 90
    };

    /// <summary>Each game scene's list: the fairs keep their three orders at 0-2 and the Tutorial scene its fair at 0.</summary>
    static readonly Dictionary<string, Func<LocalEvent[]>> SceneEvents = new Dictionary<string, Func<LocalEvent[]>>
    {
        ["SampleScene"] = SmithyEvents,
        ["TutorialFather"] = SmithyEvents,
        ["Tutorial"] = () => new LocalEvent[] { new Fair1() },
        ["Fair"] = () => new LocalEvent[] { new FirstOrder(), new SecondOrder(), new ThirdOrder() },
        ["Fair2"] = () => new LocalEvent[] { new Fair2FirstOrder(), new Fair2SecondOrder(), new Fair2ThirdOrder() },
    };

    /// <summary>The side quests the nightly roll of the sandbox draws from (DayNightHandler.CalculateSideQuest): those
    /// that nothing else starts there. A later part that an earlier part's dialogue or visitor starts is not drawn.</summary>
    static readonly int[] SideQuests = { 25, 27, 31, 32, 35, 37, 39, 67, 68, 69, 71, 72, 73, 74, 75, 77, 78, 79, 80, 81, 82, 86 };

    /// <summary>The modifier intros (RandomizeModifier's ids).</summary>
    static readonly HashSet<int> Replayable = new HashSet<int> { 12, 13, 14, 15, 16, 17, 18, 19, 20, 21, 22, 23, 41, 42, 43, 44, 45, 46 };

    static partial void Events()
    {
        SceneData[(typeof(DayNightHandler), "questEventIDs")] = (Func<object>)(() => SideQuests.ToList());
        // What the game sets as it plays: the running decision, and the worker the third flood takes.
        Empty.Add((typeof(LocalEvent), "currentDecision"));
        Empty.Add((typeof(Flood3), "worker"));
        AfterFill.Add(scene =>
        {
            EventHandler handler = Object.FindObjectOfType<EventHandler>();
            if (handler == null || !SceneEvents.TryGetValue(scene.name, out Func<LocalEvent[]> events)) return;
            // The scene's cemetery (shown when an event ends with an action) starts hidden.
            var cemetery = new GameObject("cemetery");
            cemetery.SetActive(false);
            handler.allEvents = events().ToList();
            foreach (LocalEvent ev in handler.allEvents)
            {
                ev.GetType().GetField("cemetery")?.SetValue(ev, cemetery);
                // The modifier intros come back: their FinishEvent resets them (and Reset clears their dialogues) when replayable.
                ev.replayable = Replayable.Contains(handler.allEvents.IndexOf(ev));
                FillFields(ev, handler.gameObject);
            }
        });
    }
}
