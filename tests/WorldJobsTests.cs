using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The clock, day and night, the sky and the game speed; the end of the day; the
/// global modifier rotation; the camera; the village life behind the smithy.</summary>
public class WorldJobsTests : Engine
{
    static T Get<T>(object target, string field) =>
        (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>A new sandbox SampleScene, its starting dialogue closed.</summary>
    static DayNightHandler Sandbox()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        return DayNightHandler.Instance;
    }

    /// <summary>The night's random-modifier event (901) comes due: the id of the intro it starts (the scene's event that
    /// becomes the current one), which is then finished as its end finishes it, so that it can come again; or -1.</summary>
    static int Draw(DayNightHandler clock)
    {
        clock.ClearEvents();
        clock.SetEventToHappen(new DailyEvent(false, clock.Days, 0, 901));
        EngineHost.Step();
        LocalEvent intro = EventHandler.Instance.GetCurrentEvent();
        if (intro == null) return -1;
        Assert.Equal(EventStates.HAPPENING, intro.eventState);
        int id = EventHandler.Instance.allEvents.IndexOf(intro);
        EventHandler.Instance.FinishEvent(true, id);
        return id;
    }

    [Fact]
    public void DrawNeverRepeatsKeepsContestAndFoolsToTheirRulerAndOpensIntrosUnlessInTheDemo()
    {
        DayNightHandler clock = Sandbox();
        FactionScript.Instance.currentFaction = FactionScript.Instance.GetFaction("England");
        var applied = new List<GlobalTitles>();
        var opened = new List<int>();
        for (int i = 0; i < 300; i++)
        {
            GlobalTitles before = clock.currentModifier.GetTitle();
            int intro = Draw(clock);
            if (intro >= 0)
            {
                Assert.Equal(before, clock.currentModifier.GetTitle());   // the intro's own decisions set it later
                opened.Add(intro);
            }
            else
            {
                Assert.NotEqual(before, clock.currentModifier.GetTitle());
                applied.Add(clock.currentModifier.GetTitle());
            }
        }
        // Every intro but FOOLS' (14, France only); the titles without one apply at once; an active one may end in NONE.
        Assert.Equal(new[] { 12, 13, 15, 16, 17, 18, 19, 20, 21, 23, 41, 42, 43, 44, 45, 46 }, opened.Distinct().OrderBy(x => x));
        Assert.Equal(new[] { GlobalTitles.NONE, GlobalTitles.QUIETPLACE, GlobalTitles.HOLIDAY, GlobalTitles.REFUGEES,
            GlobalTitles.FAIR, GlobalTitles.LEAFFALL }, applied.Distinct().OrderBy(x => x));

        GameHandler.Instance.demo = true;                                // the demo build skips the intros
        applied.Clear();
        for (int i = 0; i < 200; i++)
        {
            GlobalTitles before = clock.currentModifier.GetTitle();
            Assert.Equal(-1, Draw(clock));
            Assert.NotEqual(before, clock.currentModifier.GetTitle());
            applied.Add(clock.currentModifier.GetTitle());
        }
        Assert.Contains(GlobalTitles.LONGRAIN, applied);
        Assert.Contains(GlobalTitles.CONTEST, applied);
        Assert.DoesNotContain(GlobalTitles.FOOLS, applied);
        Assert.Empty(exceptions);
    }

    /// <summary>The trading house's offer (902, the scene's event 47) is read and refused, which sets it back (its
    /// FinishEvent resets it) for the next one.</summary>
    static void Refuse(LocalEvent offer)
    {
        Assert.Equal(EventStates.HAPPENING, offer.eventState);
        Assert.True(DialogueManager.Instance.IsDialogueShown("Dialogues/GlobalOrders/StartingDialogue1"));
        while (GameHandler.Instance.IsDialogueOpen()) Space();
        Button(GUI.LastFrameButtons.Single(b => b.EndsWith(". Refuse")));
        Button("Confirm");
        while (GameHandler.Instance.IsDialogueOpen()) Space();
        Assert.Equal(EventStates.NEVERHAPPENED, offer.eventState);
    }

    [Fact]
    public void ScheduledEventComesOnceAtItsTimeOnItsDayAndTheNightClearsItAndAOnceOnlyTradingBan()
    {
        DayNightHandler clock = Sandbox();
        LocalEvent offer = EventHandler.Instance.allEvents[47];
        clock.SetEventToHappen(new DailyEvent(false, 1, 500, 902));      // a trading-house offer: event 47
        clock.SetEventToHappen(new DailyEvent(false, 2, 500, 902));      // dropped: one event an id
        clock.Timer = 490f;
        EngineHost.RunFrames(30);
        Assert.Equal(EventStates.NEVERHAPPENED, offer.eventState);
        EngineHost.RunFrames(120);
        Assert.Same(offer, EventHandler.Instance.GetCurrentEvent());
        Refuse(offer);

        clock.currentModifier.tradingOnce = clock.currentModifier.tradingForbidden = 1;
        clock.Timer = 3001f;                                             // the night comes
        EngineHost.Step();
        Assert.Equal(2, clock.Days);
        Assert.False(clock.currentModifier.TradingForbidden());

        clock.Timer = 490f;
        EngineHost.RunFrames(120);
        Assert.Equal(EventStates.NEVERHAPPENED, offer.eventState);       // the dropped one never comes
        clock.SetEventToHappen(new DailyEvent(false, 2, 520, 902));      // the fired one was cleared at night
        EngineHost.RunFrames(120);
        Refuse(offer);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void DemoCampaignEndsWhenDayElevenBegins()
    {
        PlayerPrefs.SetInt("Campaign", 1);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(2);
        Space();
        GameHandler.Instance.demo = true;                                // the Inspector's demo build
        DayNightHandler clock = DayNightHandler.Instance;
        clock.Days = 9;
        clock.Timer = 3001f;
        EngineHost.Step();
        Assert.Equal(10, clock.Days);
        Assert.False(InterfaceHandler.Instance.final);
        clock.Timer = 3001f;
        EngineHost.Step();
        Assert.Equal(11, clock.Days);
        Assert.True(InterfaceHandler.Instance.final);
    }

    [Fact]
    public void SpeedButtonsPaceTheClockWhichStandsWhileADialogueIsOpen()
    {
        PlayerPrefs.SetInt("Campaign", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.RunFrames(60);
        DayNightHandler clock = DayNightHandler.Instance;
        Assert.Equal(0f, clock.Timer);                                   // the starting dialogue is open
        Space();
        float Pace() { float t = clock.Timer; EngineHost.RunFrames(60); return clock.Timer - t; }
        InterfaceHandler ui = InterfaceHandler.Instance;
        List<Button> buttons = Get<List<Button>>(ui, "speedButtons");
        List<Image> pressed = Get<List<Image>>(ui, "speedButtonsPressed");

        Assert.Equal(10f, Pace(), 2);                                    // play, chosen at the start: 10 a second
        ui.SetTime(2);
        Assert.Equal(20f, Pace(), 2);
        Assert.Equal((false, true), (buttons[2].gameObject.activeSelf, pressed[2].gameObject.activeSelf));
        Assert.Equal((true, false), (buttons[1].gameObject.activeSelf, pressed[1].gameObject.activeSelf));
        ui.SetTime(0);
        Assert.Equal(0f, Pace());
        ui.SetTime(9);                                                   // past the last button: the last one
        Assert.Equal(20f, Pace(), 2);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void SkyTakesTheSeasonsDayColourByDayItsNightColourAtNightAndBlendsAtDawnAndDusk()
    {
        DayNightHandler clock = Sandbox();
        Season season = SeasonsHandler.Instance.GetCurrentSeason();
        Color Sky(float timer) { clock.Timer = timer; EngineHost.Step(); return Camera.main.backgroundColor; }

        Assert.Equal(season.DayColor(), Sky(1000f));
        Assert.Equal((0f, 0f), (clock.Blend, clock.SunsetBlend));
        Assert.Equal(season.NightColor(), Sky(2800f));
        Assert.Equal((1f, 0f), (clock.Blend, clock.SunsetBlend));

        Color dusk = Sky(2350f);
        Assert.Equal(0.5f, clock.Blend, 2);
        Assert.Equal(0.6f, clock.SunsetBlend, 2);                        // the sunset glows most in between
        Assert.Equal(Color.Lerp(season.DayColor(), season.NightColor(), clock.Blend), dusk);
        Sky(575f);
        Assert.Equal(0.5f, clock.Blend, 2);
        Assert.Equal(0.25f, clock.SunsetBlend, 2);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void KeysPanTheCameraWithinItsBordersTheWheelZoomsFromFiveToEightAndPauseHoldsIt()
    {
        Sandbox();
        CameraController camera = CameraController.Instance;
        ParallaxVertical layer = camera.parallaxes[0];                   // the scene's background layer
        float hills = layer.transform.position.x;
        void Hold(KeyCode key, int frames)
        {
            Input.HostHoldKey(key, true);
            EngineHost.RunFrames(frames);
            Input.HostHoldKey(key, false);
            EngineHost.Step();
        }

        float x = camera.transform.position.x;
        Hold(KeyCode.D, 30);
        Assert.Equal(x + 0.5f, camera.transform.position.x, 1);   // the scene's pan speed, 1 a second
        Assert.True(layer.transform.position.x > hills);                 // the layer follows
        Hold(KeyCode.RightArrow, 3000);
        Assert.InRange(camera.transform.position.x, 12f, 12.2f);         // the right border
        Hold(KeyCode.A, 6000);
        Assert.InRange(camera.transform.position.x, -7.2f, -7f);
        Hold(KeyCode.W, 3000);
        Assert.InRange(camera.transform.position.y, 2f, 2.2f);
        Hold(KeyCode.DownArrow, 6000);
        Assert.InRange(camera.transform.position.y, -9.2f, -9f);

        camera.StartMoving(new Vector2(50f, -20f));                      // to an arrival, kept within the borders
        for (int i = 0; i < 6000 && camera.moving; i++) EngineHost.Step();
        Assert.Equal((12f, -7f), (camera.transform.position.x, camera.transform.position.y));

        Camera view = Camera.main;
        for (int i = 0; i < 30; i++) { Input.HostSetAxis("Mouse ScrollWheel", -0.1f); EngineHost.Step(); }
        Assert.InRange(view.orthographicSize, 8f, 8.2f);
        for (int i = 0; i < 30; i++) { Input.HostSetAxis("Mouse ScrollWheel", 0.1f); EngineHost.Step(); }
        Assert.InRange(view.orthographicSize, 4.8f, 5f);

        Button("Pause");
        Vector3 paused = camera.transform.position;
        Hold(KeyCode.D, 60);
        Assert.Equal(paused, camera.transform.position);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AtNightTorchesAndHouseLightsComeOnAndAVillagerGoesIndoorsToComeOutInTheMorning()
    {
        DayNightHandler clock = Sandbox();
        HouseScript house = Object.FindObjectOfType<HouseScript>();       // the village's house and villager
        float door = house.transform.position.x + house.doorPos;
        TorchScript torch = Object.FindObjectOfType<TorchScript>();
        VillagerScript villager = Object.FindObjectOfType<VillagerScript>();
        villager.transform.position = new Vector3(door + 3f, 0f, 0f);      // out in the village, three steps from its door
        villager.GetComponent<SpriteRenderer>().enabled = true;            // (it went in in the dark before the day began)
        clock.Timer = 1000f;
        EngineHost.RunFrames(2);
        Assert.False(house.light.activeSelf);
        Assert.True(Playing(torch, "TorchIdle"));

        clock.Timer = 2800f;
        EngineHost.RunFrames(2);
        Assert.True(house.light.activeSelf);
        Assert.True(Playing(torch, "TorchAnimation"));
        Assert.Equal((VillagerStates.WALKING, door), (villager.state, villager.targetPos));   // to its door
        // The soldiers come with the ruler's flag; those not sitting at the campfire head for their tent.
        float tent = Object.FindObjectOfType<BackgroundTentScript>().transform.position.x;
        SoldierScript[] walking = Object.FindObjectsOfType<SoldierScript>().Where(s => Get<VillagerStates>(s, "state") != VillagerStates.TALKING).ToArray();
        Assert.NotEmpty(walking);
        Assert.All(walking, s => Assert.Equal(tent, s.targetPos));
        for (int i = 0; i < 600 && Mathf.Abs(villager.transform.position.x - door) >= 0.9f; i++) EngineHost.Step();
        EngineHost.Step();
        Assert.True(Playing(house, "HouseOpen"));                        // the door opens for it
        for (int i = 0; i < 120 && villager.GetComponent<SpriteRenderer>().enabled; i++) EngineHost.Step();
        EngineHost.Step();
        Assert.False(villager.GetComponent<SpriteRenderer>().enabled);   // indoors
        Assert.True(Playing(house, "HouseClose"));

        clock.Timer = 1000f;
        EngineHost.RunFrames(2);
        Assert.True(villager.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(VillagerStates.IDLE, villager.state);
        Assert.False(house.light.activeSelf);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AnIdleVillagerLooksPastABusyOneForAnIdleOneToTalkWith()
    {
        Smithy.Start();
        VillagerScript busy = Object.FindObjectOfType<VillagerScript>();
        VillagerScript idle = Object.Instantiate(busy.gameObject).GetComponent<VillagerScript>();
        VillagerScript looking = Object.Instantiate(busy.gameObject).GetComponent<VillagerScript>();
        DayNightHandler.Instance.Timer = 1000f;             // day: no one goes home
        EngineHost.RunFrames(2);
        busy.state = VillagerStates.WALKING;                // the first the search finds
        busy.targetPos = 28f;
        idle.state = VillagerStates.IDLE;
        idle.waitingTimer = 10000f;
        looking.state = VillagerStates.IDLE;
        looking.waitingTimer = 0f;                          // done waiting: walk or talk
        Random.InitState(2);                                // its roll: talk
        EngineHost.Step();
        Assert.Equal((VillagerStates.TALKING, VillagerStates.TALKING), (looking.state, idle.state));
        Assert.Same(idle, looking.speaker);
        Assert.Same(looking, idle.speaker);
        Assert.Empty(exceptions);
    }
}
