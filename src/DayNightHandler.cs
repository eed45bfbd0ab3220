/*
 * Runs the in-game clock. Update adds frame time times speed to Timer, derives the Blend and
 * SunsetBlend lighting values from it, and fires each scheduled DailyEvent once its day and time
 * arrive. When Timer passes 3000 it rolls the day over. The Days setter and the rollover block
 * then drive achievements, season checks, smith upkeep, faction countdowns, random daily rolls,
 * day-numbered campaign or holiday scripting, and finally a save. Start fills the modifier table
 * that SetModifier, the random modifier picks and the rollover all read. The two fair methods
 * write run-scoped PlayerPrefs keys from quest and plot results.
 */
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Steamworks;

/// <summary>
/// Saved and loaded through the ISaloObject members below, which hand the work to the helper's
/// default component routines under the class save name "DayNightHandler".
/// </summary>
public class DayNightHandler : SerializedSingleton<DayNightHandler>, ISaloObject
{
    /// <summary>
    /// Current day number, starting at 1. Assign through Days rather than this field so the per-day
    /// side effects in the setter run.
    /// </summary>
    [SerializeField] private int days = 1;
    /// <summary>
    /// Compared with Days in the setter: a gap of 10 or more days, while the shop is closed and
    /// wooden items are on, grants an achievement.
    /// </summary>
    public int lastIronDay = 0;
    /// <summary>
    /// Timer units added per real second. At the default of 10, a full day of 3000 units lasts 300
    /// seconds while time is running.
    /// </summary>
    public float speed = 10f;
    
    /// <summary>
    /// Each last*Day field holds the day a random roll last succeeded. The matching Calculate
    /// method turns Days minus that field into a chance that grows with the gap. Most reset their
    /// field on success, but lastModifierDay is reset in ChooseRandomModifier instead.
    /// </summary>
    [SerializeField] private int lastComplexDay = 0;
    [SerializeField] private int lastQuestDay = 0;
    [SerializeField] private int lastChangeDay = 0;
    [SerializeField] private int lastModifierDay = 0;
    [SerializeField] private int lastOptDay = 0;

    /// <summary>
    /// One-shot flag set by SetScotDelay. Outside Christmas mode it forces the event with ID 999
    /// onto the next rollover, then is cleared.
    /// </summary>
    private bool scotDelay = false;

    /// <summary>
    /// Modifier now in effect, changed through SetModifier. Every rollover reads it for permissions
    /// and the trading flag.
    /// </summary>
    public GlobalModifier currentModifier;
    /// <summary>
    /// Modifiers keyed by title, filled in Start from a JSON resource. SetModifier, GetModifier and
    /// IsModifierAvailable all look titles up here.
    /// </summary>
    [SerializeField] private Dictionary<GlobalTitles, GlobalModifier> allModifiers;
    public bool buildingAllowed = false;

    /// <summary>
    /// Time of day, from 0 to just over 3000. IsNight, IsDay, the Blend ramps and event trigger
    /// times all compare against it.
    /// </summary>
    public float Timer;
    /// <summary>
    /// Night amount for the sky. It is 0 in full day (800 to 2000), 1 in full night (below 350 or
    /// above 2700), and ramps in between. It is used as the lerp factor for the camera colour.
    /// </summary>
    public float Blend;
    /// <summary>
    /// Sunset tint strength from 0 to 1, derived from Blend each frame. Morning (Timer below 2000)
    /// and evening use separate formulas.
    /// </summary>
    public float SunsetBlend;

    /// <summary>
    /// Pending day-bound events. Each fires at most once in EventsHandler and is removed at the
    /// next rollover by EventsClear.
    /// </summary>
    [SerializeField] private List<DailyEvent> events = new List<DailyEvent>();
    private bool eventHappened = false;

    /// <summary>
    /// Event IDs that can be drawn as random side quests in CalculateSideQuest; only those
    /// EventHandler reports as possible are eligible.
    /// </summary>
    [SerializeField] private List<int> questEventIDs = new List<int>();

    /// <summary>
    /// Setting the day runs every per-day side effect: achievements, the season check, the
    /// interface day display, and dropping the modifier once it is no longer available. The
    /// rollover in Update goes through here via Days++.
    /// </summary>
    public int Days
    {
        get { return days; }
        set
        {
            days = value;

            if (!Singleton<GameHandler>.Instance.campaign)
            {
                // Marathon achievements only count outside the campaign. Both checks use >=, so
                // each call repeats on every later day.
                if (days >= 50) Singleton<GameHandler>.Instance.GiveAchievement("Marathon");
                if (days >= 100) Singleton<GameHandler>.Instance.GiveAchievement("BiggerMarathon");
            }

            // Reprofiling needs three things together: the shop closed, wooden items on, and Days
            // minus lastIronDay at 10 or more.
            if (!Singleton<GameHandler>.Instance.shopOpen && Singleton<GameHandler>.Instance.woodenItems &&
                days - lastIronDay >= 10) Singleton<GameHandler>.Instance.GiveAchievement("Reprofiling");

            // The season handler receives the new day number on every assignment, not just at
            // rollover.
            SerializedSingleton<SeasonsHandler>.Instance.CheckSeasonChange(days);

            // SetDays is passed 0 here, not the day number.
            SerializedSingleton<InterfaceHandler>.Instance.SetDays(0);

            // Any exception in this step is swallowed, including currentModifier still being null
            // before Start has filled it, so assigning Days never fails here. An unavailable
            // modifier is replaced by NONE.
            try
            {
                if (!currentModifier.IsAvailable())
                {
                    SetModifier(GlobalTitles.NONE, false);
                }
            }
            catch { }
        }
    }

    string ISaloObject.ClassSaveName { get => "DayNightHandler"; }
    SerializableGUID ISaloObject.GUID { get => GetComponent<SaloGUID>().FindLocal(this); }

    /// <summary>
    /// Builds the modifier table, restores or resets the active modifier, schedules the campaign's
    /// fixed events and applies the fair override. The Tutorial scene skips everything except the
    /// fair check at the end.
    /// </summary>
    private void Start()
    {
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            allModifiers = new Dictionary<GlobalTitles, GlobalModifier>();

            List<GlobalModifier> items = new List<GlobalModifier>();

            // Only one of the two JSON sets is loaded. A title absent from the chosen file
            // therefore takes SetModifier's fallback path when requested.
            if (Singleton<GameHandler>.Instance.IsChristmas())
            {
                items.AddRange(TypeArrayDeserializer.LoadResourceFromJson<GlobalModifier>("GlobalModifiersChristmas"));
            }
            else items.AddRange(TypeArrayDeserializer.LoadResourceFromJson<GlobalModifier>("GlobalModifiers"));

            // Each modifier is initialized before it is stored. Dictionary.Add throws on a
            // repeated key, so every title in the file must be unique.
            foreach (GlobalModifier item in items)
            {
                item.Initialize();
                allModifiers.Add(item.GetTitle(), item);
            }

            // A new game starts on NONE. A loaded game keeps the saved currentModifier and
            // re-applies its activation, spawn rate and permissions directly, without going
            // through SetModifier, so no info popup opens.
            if (!Singleton<GameHandler>.Instance.isSave)
            {
                SetModifier(GlobalTitles.NONE, false);
            }
            else
            {
                // The restored modifier is initialized here because it did not pass through the
                // table-building loop above.
                currentModifier.Initialize();

                currentModifier.SetActive();
                // After a 0.11 s wait, the coroutine pushes the modifier texture and permissions
                // to the interface again.
                StartCoroutine(LoadTexture());

                SerializedSingleton<SpawnHandler>.Instance.SetSpawnRate(currentModifier);
                SerializedSingleton<InterfaceHandler>.Instance.SetPermissions(currentModifier);
            }

            // Fixed campaign events, each given as day, Timer value and event ID; for example, the
            // first fires on day 2 once Timer reaches 900. SetEventToHappen skips any ID already
            // pending, so these are not duplicated when events already holds them.
            if (!Singleton<GameHandler>.Instance.IsChristmas() && !Singleton<GameHandler>.Instance.IsFatherTutorial() && Singleton<GameHandler>.Instance.campaign)
            {
                SetEventToHappen(new DailyEvent(false, 2, 900, 1));//war
            SetEventToHappen(new DailyEvent(false, 3, 900, 0));//plague

            SetEventToHappen(new DailyEvent(false, 6, 900, 130));//vampires
            SetEventToHappen(new DailyEvent(false, 7, 600, 141));
            SetEventToHappen(new DailyEvent(false, 9, 2400, 139));//baron
            SetEventToHappen(new DailyEvent(false, 16, 900, 142));//witches
            SetEventToHappen(new DailyEvent(false, 17, 1500, 143));//satyr + church
            SetEventToHappen(new DailyEvent(false, 21, 900, 154));//tournament
            SetEventToHappen(new DailyEvent(false, 22, 900, 168));//bandits
            SetEventToHappen(new DailyEvent(false, 25, 900, 155));//firstbride
            SetEventToHappen(new DailyEvent(false, 27, 600, 156));//finley
            SetEventToHappen(new DailyEvent(false, 28, 600, 164));//antonio
            SetEventToHappen(new DailyEvent(false, 29, 900, 157));//medic
            SetEventToHappen(new DailyEvent(false, 30, 600, 158));//firstwitches
            SetEventToHappen(new DailyEvent(false, 31, 900, 159));//firstchurch
            SetEventToHappen(new DailyEvent(false, 33, 900, 160));//olivia
            SetEventToHappen(new DailyEvent(false, 34, 900, 161));//ghost
            SetEventToHappen(new DailyEvent(false, 35, 900, 162));//fire/book
            SetEventToHappen(new DailyEvent(false, 37, 900, 163));//witches

            }

            // A stored Fromfair flag of 1 calls SmithsAdder once at scene start. The flag is only
            // read here, not cleared.
            if (PlayerPrefs.GetInt("Fromfair", 0) == 1)
            {
                Singleton<GameHandler>.Instance.SmithsAdder();
            }

        }

        // In the fair scene the FAIR modifier is forced. Elsewhere, a FAIR modifier left over from
        // a save is swapped for CELEBRATION with the info popup suppressed.
        if (Singleton<GameHandler>.Instance.IsFair())
        {
            SetModifier(GlobalTitles.FAIR,false);
        }
        else
        {
            if(currentModifier != null && currentModifier.GetTitle() == GlobalTitles.FAIR)
            {
                SetModifier(GlobalTitles.CELEBRATION, true);
            }
        }
    }



    public void ClearEvents()
    {
        events.Clear();
    }

    IEnumerator LoadTexture()
    {
        yield return new WaitForSeconds(0.11f);

        SerializedSingleton<InterfaceHandler>.Instance.SetModifierTexture();
        SerializedSingleton<InterfaceHandler>.Instance.SetPermissions(currentModifier);
    }

    /// <summary>
    /// Called from outside to force one extra event 999 at the next rollover, regardless of the
    /// usual every-second or every-fourth-day rule.
    /// </summary>
    public void SetScotDelay()
    {
        scotDelay = true;
    }

    /// <summary>
    /// Switches the active modifier by title. A different title, or any call while the current one
    /// is NONE, runs the full changeover. Asking for the current non-NONE title again does nothing:
    /// with HARVEST active, SetModifier(HARVEST) changes nothing. Unknown or unavailable titles
    /// fall back to NONE by a recursive call and log a message. _noInterface only suppresses the
    /// first-time info popup.
    /// </summary>
    public void SetModifier(GlobalTitles _modifierTitle, bool _noInterface = false)
    {
        GlobalModifier lastModifier = currentModifier;

        // TryGetValue writes straight into currentModifier, which is why the previous modifier is
        // captured first so it can be deactivated.
        if (allModifiers.TryGetValue(_modifierTitle, out currentModifier))
        {
            if (currentModifier.IsAvailable())
            {
                if (lastModifier.GetTitle() != currentModifier.GetTitle() || lastModifier.GetTitle() == GlobalTitles.NONE)
                {
                    // buildingAllowed is reset on every real change; nothing in this class ever
                    // sets it back to true.
                    buildingAllowed = false;
                    lastModifier.SetInactive();

                    SerializedSingleton<SpawnHandler>.Instance.SetSpawnRate(currentModifier);

                    // Scenery objects whose name contains Tree and that are not tagged christmas
                    // are hidden while CHRISTMAS is active and shown under any other modifier.
                    foreach (SpriteController controller in SerializedSingleton<SeasonsHandler>.Instance.GetSpriteControllers())
                    {
                        if (controller.tag != "christmas" && controller.gameObject.name.Contains("Tree"))
                        {
                            controller.gameObject.SetActive(currentModifier.GetTitle() != GlobalTitles.CHRISTMAS);
                        }
                    }

                    currentModifier.SetActive();
                    if (currentModifier.GetTitle() != GlobalTitles.NONE)
                    {
                        
                        SerializedSingleton<InterfaceHandler>.Instance.SetModifierTexture(currentModifier.modifierTexture);
                        // The first-time flag is set even when the popup was held back by the UI
                        // toggle or _noInterface. A modifier whose popup was suppressed therefore
                        // never shows it later.
                        if (!currentModifier.firstTimeModifierChanged)
                        {
                            if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled && !_noInterface) Singleton<GameHandler>.Instance.OpenModifierInfo();
                            currentModifier.firstTimeModifierChanged = true;
                        }

                        // In Christmas mode the audio controller follows the modifier: LONGRAIN
                        // selects index 2 plus ambience 3, WILDFIRE index 1, and every other title
                        // index 0. Outside Christmas mode audio is left unchanged.
                        if (Singleton<GameHandler>.Instance.IsChristmas())
                        {
                            switch (_modifierTitle)
                            {
                                case GlobalTitles.LONGRAIN://rain
                                    SerializedSingleton<AudioController>.Instance.SetPlaying(2);
                                    SerializedSingleton<AudioController>.Instance.SetPlayingAmbience(3);
                                    break;
                                case GlobalTitles.WILDFIRE://wind
                                    SerializedSingleton<AudioController>.Instance.SetPlaying(1);
                                    break;
                                default:
                                    SerializedSingleton<AudioController>.Instance.SetPlaying(0);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // NONE clears the interface texture through the overload that takes no
                        // argument.
                        SerializedSingleton<InterfaceHandler>.Instance.SetModifierTexture();
                    }

                    // Permissions are pushed after activation, so the interface reads the new
                    // modifier's rules.
                    SerializedSingleton<InterfaceHandler>.Instance.SetPermissions(currentModifier);
                }
            }
            else
            {
                // Unavailable titles and unknown titles both end in NONE; only the log message
                // differs.
                SetModifier(GlobalTitles.NONE, false);
                Debug.Log($"{_modifierTitle} is currently unavailable!");
            }
        }
        else
        {
            SetModifier(GlobalTitles.NONE, false);
            Debug.Log($"There is no modifier with {_modifierTitle} title!");
        }
    }

    /// <summary>
    /// Returns the stored modifier for a title without activating it, or null when the title is not
    /// in the table.
    /// </summary>
    public GlobalModifier GetModifier(GlobalTitles _modifierTitle)
    {
        GlobalModifier modifier;
        if (allModifiers.TryGetValue(_modifierTitle, out modifier))
        {
            return modifier;
        }
        else return null;
    }

    /// <summary>
    /// Load and Save defer entirely to the helper's default component routines; both Initialize
    /// overloads do nothing.
    /// </summary>
    bool ISaloObject.Load(SaloHelper reader)
    {
        return reader.DefaultLoadComponent();
    }

    void ISaloObject.Initialize(SaloHelper reader)
    {
        
    }

    void ISaloObject.Initialize()
    {
        
    }

    void ISaloObject.Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }

    /// <summary>
    /// Ignores the new event when any pending event has the same ID, even one for a different day.
    /// At most one entry per ID is added through this method.
    /// </summary>
    public void SetEventToHappen(DailyEvent _event)
    {
        if (events.Find(x => x.ID == _event.ID) == null)
        {
            events.Add(_event);
        }
    }

    /// <summary>
    /// Adds a copy of the pending event with the same ID and time, daysCount days after the
    /// original's day; for example, ID 145 due on day 27 with daysCount 3 gives a copy due on day
    /// 30. It adds directly, skipping the ID check, and leaves the original in place. Nothing
    /// happens when no event with that ID is pending.
    /// </summary>
    public void ResetEvent(DailyEvent _event, int daysCount)
    {
        DailyEvent tmp = events.Find(x => x.ID == _event.ID);
        if(tmp != null)
        {
            events.Add(new DailyEvent(false, tmp.dayToHappen + daysCount, tmp.timeToHappen, tmp.ID));
        }
    }

    private void RemoveEvent(DailyEvent _event)
    {
        events.Remove(_event);
    }

    public float TimeSpeed()
    {
        return speed;
    }

    /// <summary>
    /// Night is Timer below 400 or above 2700, and IsDay covers 800 to 2000. In the gaps, 400 to
    /// 800 and 2000 to 2700, both return false.
    /// </summary>
    public bool IsNight()
    {
        return Timer < 400f || Timer > 2700f;
    }

    public bool IsDay()
    {
        return Timer > 800f && Timer < 2000f;
    }

    /// <summary>
    /// Each frame: advance the clock unless paused, tick the current event's decision timer, fire
    /// due events, recompute lighting, and roll the day over past 3000.
    /// </summary>
    void Update()
    {
        // Time stops while a dialogue menu is open, and in the fair and father-tutorial modes.
        // Events, lighting and rollover still run every frame, but only react to an unchanged
        // Timer.
        if(!(Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE))
        {
            if (!(Singleton<GameHandler>.Instance.IsFair() || Singleton<GameHandler>.Instance.IsFatherTutorial()))
            {
                Timer += Time.deltaTime * speed;

                // Quests receive the same scaled amount as Timer, so quest timers share the
                // clock's units.
                SerializedSingleton<QuestsHandler>.Instance.UpdateQuestsConstantly(Time.deltaTime * speed);

                // A decision timer above -1 counts down in Timer units. On the frame it reaches -1
                // or below, OnTimeOut fires, and the > -1 guard stops it firing again. Example: a
                // timer of 5 at speed 10 with 0.1 s frames drops by 1 per frame and times out on
                // the sixth frame.
                if (SerializedSingleton<EventHandler>.Instance.GetCurrentEvent() != null && SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision != null &&
                   SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision.timer > -1f)
                {
                    SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision.timer -= Time.deltaTime * speed;
                    if (SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision.timer <= -1f)
                    {
                        SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().OnTimeOut();
                    }
                }
            }


        }

        // Debug-mode key that jumps Timer past 3000. EventsHandler runs first in the same frame,
        // so every remaining event of the day fires before the rollover below.
        if (Input.GetKeyDown(KeyCode.Alpha6) && (SerializedSingleton<CheatsHandler>.Instance.debugMode))
        {
            Timer = 3001;
        }

        EventsHandler();

        // Blend ramps from 1 to 0 through the morning (350 to 800): Timer 575 gives 1 − 225/450 =
        // 0.5. It ramps from 0 to 1 through the evening (2000 to 2700): Timer 2350 gives 350/700 =
        // 0.5. At exactly 350, 800, 2000 or 2700 no branch matches, and Blend keeps the previous
        // frame's value.
        if (Timer > 350 && Timer < 800)
        {
            Blend = 1 - (Timer - 350) / 450;
        }
        if (Timer > 2000 && Timer < 2700)
        {
            Blend = (Timer - 2000) / 700;
        }
        if (Timer < 350 || Timer > 2700)
        {
            Blend = 1;
        }
        if (Timer > 800 && Timer < 2000)
        {
            Blend = 0;
        }


        // Morning and evening are told apart by Timer below or above 2000. Morning: Blend 0.4
        // gives (0.6 − 0.4) × 2.5 = 0.5 and Blend 0.1 gives 0.1 × 5 = 0.5, so the tint peaks at 1
        // at Blend 0.2. Evening: Blend 0.4 gives (0.4 − 0.2) × 2 = 0.4 and Blend 0.8 gives (1 −
        // 0.8) × 2.5 = 0.5, reaching 0 at full night.
        if (Blend > 0.2f && Blend < 0.6f)
        {
            if (Timer < 2000)
            {
                SunsetBlend = (0.6f - Blend) * 2.5f;
            }
            else
            {
                SunsetBlend = (Blend - 0.2f) * 2f;
            }
        }
        else
        {
            // The Blend != 0 test keeps full day at zero tint. Early night, Timer below 350, has
            // Blend 1 and lands in the 0 branch.
            if (Timer < 2000)
            {
                if (Blend <= 0.2f && Blend != 0)
                {
                    SunsetBlend = Blend * 5;
                }
                else
                {
                    SunsetBlend = 0f;
                }
            }
            else
            {
                if (Blend >= 0.6f)
                {

                    SunsetBlend = (1f - Blend) * 2.5f;
                }
                else
                {
                    SunsetBlend = 0f;
                }
            }
        }





        // The sky colour moves from the current season's day colour to its night colour as Blend
        // goes from 0 to 1.
        Camera.main.backgroundColor = Color.Lerp(SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().DayColor(),
                                                SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().NightColor(), Blend);

        // Day rollover. Days++ runs the setter first, so every check below sees the new day
        // number; Timer then restarts at 0.
        if (Timer > 3000)
        {
            Singleton<GameHandler>.Instance.SmithsAdder();
            Days++;
            Timer = 0;
            // Any smith 10 or more days past its last meal triggers the NoFood achievement. Ill
            // smiths lose one day of daysTillDeath and die when it reaches 0.
            foreach(SmithScript smith in Singleton<GameHandler>.Instance.smiths)
            {
                if(Days - smith.lastTimeAte >= 10)
                {
                    Singleton<GameHandler>.Instance.GiveAchievement("NoFood");
                }
                if (smith.Ill())
                {
                    smith.daysTillDeath--;
                    if (smith.daysTillDeath <= 0)
                    {
                        smith.Death();
                    }
                }
            }


            // Faction warning delays count down once per day and stop at 0.
            foreach(Faction faction in Singleton<FactionScript>.Instance.factions)
            {
                if (faction.warningDelay > 0) faction.warningDelay--;
            }


            

            // Random daily rolls start on day 4 and skip day 20. Faction switches and side quests
            // roll only outside the campaign.
            if (Days > 3 && Days != 20)
            {

                CalculateComplexOrder();

                

                //random optional event
                CalculateOpt();

                if (!Singleton<GameHandler>.Instance.campaign)
                {
                    CalculateFactionSwitch();
                    CalculateSideQuest();
                }
                CalculateModifierSwitch();
            }

            // Permissions are refreshed every day, even when the modifier has not changed.
            SerializedSingleton<InterfaceHandler>.Instance.SetPermissions(currentModifier);

            // tradingForbidden is cleared at rollover only when the modifier reports both
            // TradingOnce and TradingForbidden.
            if (currentModifier.TradingOnce() && currentModifier.TradingForbidden())
            {
                currentModifier.tradingForbidden = 0;
            }

            // The daily quest update runs before the day-scripted spawns and events below.
            SerializedSingleton<QuestsHandler>.Instance.UpdateQuestsDaily();
            //QUEST

            if (Singleton<GameHandler>.Instance.IsChristmas())
            {
                // Christmas mode scripts its own spawns. Day 2 spawns headman 1. Day 3 spawns a
                // headman chosen by the highest faction: 10 for England, 3 for France, 15 for any
                // other.
                if (Days == 2)
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(1, -24, -8.5f);//first headsmen
                }

                if (Days == 3)
                {
                    if(Singleton<FactionScript>.Instance.GetHighestFaction().faction == FactionsEnum.ENGLAND)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(10, -24, -8.5f);
                    }
                    else if (Singleton<FactionScript>.Instance.GetHighestFaction().faction == FactionsEnum.FRANCE)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(3, -24, -8.5f);
                    }
                    else
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(15, -24, -8.5f);
                    }
                }
            }
            else
            {
                // The campaign script is keyed on exact day numbers. Every check is an equality,
                // so block order does not matter; day 30 appears before day 29. Spawns use two
                // positions, (-24, -8.5) and (31, 16).
                if (Singleton<GameHandler>.Instance.campaign)
                {
                    // The literal 012 is decimal 12; C# has no octal literals.
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(012);
                    if (Days == 4)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(6, -24, -8.5f);//tutorial monks chapter 1
                    }
                    if (Days == 5)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(7, -24, -8.5f);//nun
                    }
                    if (Days == 8)
                    {
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(8, 31, 16f);//baron merc for day 9 event
                    }

                    // In the demo, FinishDemo is called on the day-11 rollover and every later
                    // one, and the full-game spawns below never run.
                    if (Singleton<GameHandler>.Instance.demo)
                    {
                        if (Days >= 11)
                        {
                            SerializedSingleton<InterfaceHandler>.Instance.FinishDemo();
                        }
                    }
                    else
                    {
                        if (Days == 11)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(15, -24, -8.5f);//continue quest  //wind
                        }
                        if (Days == 13)
                        {
                            // GetFactionByEnum returns a name string, which is compared with
                            // "France" to pick headman 18 or 19. The order giver becomes the
                            // current faction first.
                            string _orderGiver = SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder") == true ? Singleton<FactionScript>.Instance.GetFactionByEnum(FactionsEnum.FRANCE) : Singleton<FactionScript>.Instance.GetFactionByEnum(FactionsEnum.ENGLAND);

                            Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction(_orderGiver));
                            if (_orderGiver == "France")
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(18, -24, -8.5f);
                            }
                            else
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(19, -24, -8.5f);
                            }
                        }
                        if (Days == 15)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(20, -24, -8.5f);
                        }
                        if (Days == 17)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(26, -24, -8.5f);//stranger
                        }
                        // Events scheduled here use the already-incremented Days, so they fire
                        // later the same day once Timer reaches their time, 300 in this case.
                        if (Days == 18)
                        {
                            SetEventToHappen(new DailyEvent(false, Days, 300, 1450));
                        }
                        if (Days == 19)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(30, -24, -8.5f);//alchemist
                        }
                        // Day 20 runs FirstFair; that day also skips the random rolls above and
                        // the save below.
                        if (Days == 20)
                        {
                            FirstFair();
                        }
                        if (Days == 21)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(218, -24, -8.5f);
                        }
                        if (Days == 22)
                        {
                            if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "BanditsOrder"))
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(219, -24, -8.5f);
                            }
                        }
                        if (Days == 23)
                        {
                            if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(0, "FrenchOrder"))
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(220, -24, -8.5f);
                            }
                            else
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(221, -24, -8.5f);
                            }
                        }
                        if (Days == 24)
                        {
                            // A tie in fame goes to the Church branch.
                            if (Singleton<FactionScript>.Instance.GetFaction("Church").Fame >= Singleton<FactionScript>.Instance.GetFaction("Witches").Fame)
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(222, -24, -8.5f);
                            }
                            else
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(223, 31, 16f);
                            }
                        }
                        if (Days == 25)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(224, -24, -8.5f);
                        }
                        if (Days == 26)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(225, -24, -8.5f);
                        }
                        if (Days == 27)
                        {
                            SetEventToHappen(new DailyEvent(false, Days, 900, 145));
                        }
                        if (Days == 30)
                        {
                            if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "MonksOrder"))
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(226, -24, -8.5f);
                            }
                            else
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(227, 31, 16f);
                            }
                        }
                        if (Days == 29)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(228, 31, 16f);
                        }
                        if (Days == 32)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(231, -24, -8.5f);
                        }
                        if (Days == 33)
                        {
                            // The day-33 spawn happens unless both plot choices were declined.
                            if(SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FinleyOrder") != PlotStatus.DECLINED ||
                                SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace") != PlotStatus.DECLINED)
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(232, 31, 16f);
                            }
                        }
                        if (Days == 34)
                        {
                            // On day 34 the faction changes to one of two factions looked up by
                            // name, chosen by whether the current one is England. LOCALFIGHTS is
                            // then forced with its info popup allowed.
                            if(Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND)
                            {
                                Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm"));
                            }
                            else
                            {
                                Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa"));
                            }
                            SetModifier(GlobalTitles.LOCALFIGHTS);
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(233, -24, -8.5f);
                        }
                        if (Days == 35)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(234, -24, -8.5f);
                        }
                        if (Days == 36)
                        {
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(235, -24, -8.5f);
                            SetEventToHappen(new DailyEvent(false, Days, 1200, 146));
                        }
                        if (Days == 37)
                        {
                            if (SerializedSingleton<PlotHandler>.Instance.PositiveChoice(1, "MonksSecondOrder"))
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(239, -24, -8.5f);
                            }
                            else
                            {
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(240, 31, 16f);
                            }
                        }
                        if (Days == 39)
                        {
                            SetEventToHappen(new DailyEvent(false, Days, 750, 147));
                        }
                        // SecondFair runs once, on the night day 40 begins.
                        if (Days == 40)
                        {
                            SecondFair();
                        }
                    }
                }


                // Event 999 is scheduled every fourth day while England's second spell is held,
                // every second day otherwise, or whenever scotDelay is set. Day 6 schedules it
                // without the spell but not with it. This runs in the campaign and free play
                // alike, but not in Christmas mode.
                if ((SerializedSingleton<SpellsHandler>.Instance.HasSecondSpell(FactionsEnum.ENGLAND) && Days % 4 == 0) || (!SerializedSingleton<SpellsHandler>.Instance.HasSecondSpell(FactionsEnum.ENGLAND) && Days % 2 == 0) || scotDelay)
                {
                    //WARING INVASION
                    SetEventToHappen(new DailyEvent(false, Days, 900, 999));
                    // scotDelay is consumed here, so each SetScotDelay call adds only one extra
                    // scheduling.
                    if (scotDelay) scotDelay = false;
                }

                // France's second debuff costs 7 renown every day.
                if (SerializedSingleton<SpellsHandler>.Instance.HasSecondDebuff(FactionsEnum.FRANCE))
                {
                    SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, -7);
                }

                if (SerializedSingleton<SpellsHandler>.Instance.HasFirstDebuff(FactionsEnum.ENGLAND))
                {
                    Singleton<GameHandler>.Instance.forbiddenGoods.Clear();

                    // Random.Range(3, 7) is re-rolled at every loop test, so the count is not
                    // uniform over 3 to 6. At least 3 goods are always added, and each further one
                    // needs a fresh roll above the current count. Goods are drawn with
                    // replacement, so the list can hold repeats.
                    for (int i = 0; i < Random.Range(3, 7); i++)
                    {
                        Singleton<GameHandler>.Instance.forbiddenGoods.Add((GoodTypes)Random.Range(0, System.Enum.GetValues(typeof(GoodTypes)).Length));
                    }
                }

                // England's third spell schedules event 9999 at Timer 350 every day.
                if (SerializedSingleton<SpellsHandler>.Instance.HasThirdSpell(FactionsEnum.ENGLAND))
                {
                    SetEventToHappen(new DailyEvent(false, Days, 350, 9999));
                }

                // Bandits' first debuff spawns a punisher on days divisible by 3.
                if (Days % 3 == 0 && SerializedSingleton<SpellsHandler>.Instance.HasFirstDebuff(FactionsEnum.BANDITS))
                {
                    SerializedSingleton<SpawnHandler>.Instance.SpawnBanditPunisher();
                }
            }

            // Events that fired are removed once per day here; unfired ones stay pending, and
            // their IDs keep blocking SetEventToHappen.
            EventsClear();
            eventHappened = false;

            // Saves after every rollover except campaign days 20 and 21.
            if (!Singleton<GameHandler>.Instance.campaign || (Singleton<GameHandler>.Instance.campaign && (Days != 20 && Days != 21))) Singleton<GameHandler>.Instance.Save();
        }
    }
 
    /// <summary>
    /// The percent chance grows with d = Days − lastModifierDay as (0.05d − 0.5(1 − 0.35d)) × 100.
    /// d = 2 gives −5 (never), d = 3 gives 17.5 (18 of 101 outcomes), d = 4 gives 40, and d = 7
    /// gives 107.5 (certain). Success only schedules event 901 at a random time from 100 to 1499.
    /// </summary>
    private void CalculateModifierSwitch()
    {
        var num = ((Days - lastModifierDay) * 0.05 - 0.5 * ((1 - (Days - lastModifierDay) * 0.35)))*100;

        if (Random.Range(0, 101) <= num)
        {
            SetEventToHappen(new DailyEvent(false, Days, Random.Range(100, 1500), 901));
        }
    }

    /// <summary>
    /// With a modifier active, drops to NONE on 36 of 101 rolls and otherwise picks a random
    /// modifier. Either way lastModifierDay becomes today, restarting the chance in
    /// CalculateModifierSwitch.
    /// </summary>
    public void ChooseRandomModifier()
    {
        if (Random.Range(0, 101) <= 35 && (currentModifier.GetTitle() != GlobalTitles.NONE))
        {
            SetModifier(GlobalTitles.NONE, false);
        }
        else
        {
            RandomizeModifier();
        }
        lastModifierDay = Days;
    }

    /// <summary>
    /// Rolls only while no order NPC is present. The chance is 20 × days since the last complex
    /// order against a roll of 0 to 100: one day gives 21 of 101, and five or more days is certain.
    /// lastComplexDay moves only when a unique customer is found, so otherwise the chance keeps
    /// growing.
    /// </summary>
    public void CalculateComplexOrder()
    {
        if (Singleton<GameHandler>.Instance.GetOrderNPC() == null)
        {
            var temp = 20;
            if (Random.Range(0, 101) <= temp * (Days - lastComplexDay))
            {
                UniqueCustomer npc = SerializedSingleton<SpawnHandler>.Instance.GetRandomUniqueCustomer();

                if (npc != null)
                {
                    lastComplexDay = Days;

                    // Integer Random.Range excludes its maximum, so the time runs from minTime to
                    // maxTime − 1. The event uses ID 900 and carries the customer's name.
                    int timeToHappen = Random.Range(npc.minTime, npc.maxTime);
                    SetEventToHappen(new DailyEvent(false, Days, timeToHappen, 900, npc.name));
                }
            }
        }
    }

    /// <summary>
    /// The chance against a roll of 0 to 99 is 5 + 10 × days since the last side quest: one day
    /// gives 16 in 100, ten or more days is certain. A possible quest starts at once rather than
    /// being scheduled, and lastQuestDay moves only when one exists.
    /// </summary>
    public void CalculateSideQuest()
    {
        int condition = 5;

        if (Random.Range(0, 100) <= condition + (Days - lastQuestDay) * 10)
        {
            List<int> possibleQuests = new List<int>();

            foreach (int ID in questEventIDs)
            {
                if (SerializedSingleton<EventHandler>.Instance.IsPossible(ID))
                {
                    possibleQuests.Add(ID);
                }
            }

            if (possibleQuests.Count > 0)
            {
                SerializedSingleton<EventHandler>.Instance.StartEvent(possibleQuests[Random.Range(0, possibleQuests.Count)]);
                lastQuestDay = Days;
            }
        }
    }

    /// <summary>
    /// Runs in free play, or in the campaign once the AntonioOrder choice is no longer NONE.
    /// lastOptDay is raised to at least 3, so the gap is counted from day 3 at the earliest.
    /// </summary>
    private void CalculateOpt()
    {
        if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "AntonioOrder") != PlotStatus.NONE || !Singleton<GameHandler>.Instance.campaign)
        {
            if (lastOptDay < 3)
            {
                lastOptDay = 3;
            }

            // Floor makes this all-or-nothing. A gap of 1 to 3 days gives at most floor(0.99) = 0,
            // which no roll from 1 to 100 meets; 4 or more days gives at least 100, which is
            // certain. With lastOptDay at 3, day 7 therefore always schedules event 902 at a time
            // from 450 to 2300.
            if (Random.Range(1, 101) <= Mathf.Floor((Days - lastOptDay) * 0.33f) * 100)
            {

                int timeToHappen = Random.Range(450, 2301);

                SetEventToHappen(new DailyEvent(false, Days, timeToHappen, 902));
                lastOptDay = Days;
            }
        }
    }

    /// <summary>
    /// Free play only. The chance is (1 − 0.15 × (14 − d)) × 100, where d is days since the last
    /// switch: up to 7 days gives nothing, 8 gives 10, and 14 gives 100. On success the faction
    /// moves to one of the other two, weighted by their Fame.
    /// </summary>
    private void CalculateFactionSwitch()
    {
        if (Random.Range(0, 101) <= (1 - (14 - (Days - lastChangeDay)) * 0.5 * 0.3) * 100)
        {
            // Read once before any change, so each check below compares against the faction held
            // when the roll began.
            Faction currentFaction = Singleton<FactionScript>.Instance.currentFaction;

            if (currentFaction.faction == FactionsEnum.FRANCE)
            {
                Faction newFaction = Singleton<FactionScript>.Instance.GetFaction("Bandits");
                Faction newFaction2 = Singleton<FactionScript>.Instance.GetFaction("England");
                // The first candidate wins when a roll between 0 and the summed Fame lands at or
                // below its own Fame, which weights the pick roughly by Fame. With both at 0 the
                // roll is 0, so the first candidate is chosen.
                if (Random.Range(0, newFaction.Fame + newFaction2.Fame) <= newFaction.Fame)
                {
                    Singleton<FactionScript>.Instance.ChangeFaction(newFaction);
                }
                else
                {
                    Singleton<FactionScript>.Instance.ChangeFaction(newFaction2);
                }
            }
            if (currentFaction.faction == FactionsEnum.ENGLAND)
            {
                Faction newFaction = Singleton<FactionScript>.Instance.GetFaction("Bandits");
                Faction newFaction2 = Singleton<FactionScript>.Instance.GetFaction("France");
                if (Random.Range(0, newFaction.Fame + newFaction2.Fame) <= newFaction.Fame)
                {   
                    Singleton<FactionScript>.Instance.ChangeFaction(newFaction);
                }
                else
                {
                    Singleton<FactionScript>.Instance.ChangeFaction(newFaction2);
                }
            }
            if (currentFaction.faction == FactionsEnum.BANDITS)
            {
                Faction newFaction = Singleton<FactionScript>.Instance.GetFaction("England");
                Faction newFaction2 = Singleton<FactionScript>.Instance.GetFaction("France");
                if (Random.Range(0, newFaction.Fame + newFaction2.Fame) <= newFaction.Fame)
                {
                    Singleton<FactionScript>.Instance.ChangeFaction(newFaction);
                }
                else
                {
                    Singleton<FactionScript>.Instance.ChangeFaction(newFaction2);
                }
            }

            lastChangeDay = Days;
        }
    }

    /// <summary>
    /// The active modifier is never offered again. FOOLS also requires the current faction to be
    /// France, and CONTEST requires England; every other title defers to the modifier's own
    /// IsAvailable.
    /// </summary>
    private bool IsModifierAvailable(GlobalTitles title)
    {
        if (currentModifier.GetTitle() == title)
        {
            return false;
        }

        if (title == GlobalTitles.FOOLS)
        {
            if (Singleton<FactionScript>.Instance.currentFaction.faction != FactionsEnum.FRANCE)
            {
                return false;
            }
            else
            {
                return allModifiers.FirstOrDefault(x => x.Key == title).Value.IsAvailable();
            }
        }
        else if (title == GlobalTitles.CONTEST)
        {
            if (Singleton<FactionScript>.Instance.currentFaction.faction != FactionsEnum.ENGLAND)
            {
                return false;
            }
            else
            {
                return allModifiers.FirstOrDefault(x => x.Key == title).Value.IsAvailable();
            }
        }
        else
        {
            return allModifiers.FirstOrDefault(x => x.Key == title).Value.IsAvailable();
        }
    }

    /// <summary>
    /// Draws a title from 0 to 22 and retries recursively until IsModifierAvailable accepts one.
    /// Outside the demo, the listed titles start an event by ID instead of being set here. Unlisted
    /// titles, and every pick in the demo, call SetModifier directly.
    /// </summary>
    private void RandomizeModifier()
    {
        GlobalTitles title = (GlobalTitles)Random.Range(0, 23);

        if (IsModifierAvailable(title))
        {
            if (!Singleton<GameHandler>.Instance.demo)
            {
                switch (title)
                {
                    case GlobalTitles.LOCALFIGHTS:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(12); 
                        break;

                    case GlobalTitles.LONGRAIN:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(13);
                        break;

                    case GlobalTitles.FOOLS:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(14);
                        break;

                    case GlobalTitles.CONTEST:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(15);
                        break;

                    case GlobalTitles.CELEBRATION:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(16); 
                        break;

                    case GlobalTitles.CONSTRUCTION:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(17); 
                        break;

                    case GlobalTitles.MERCENARIES:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(18); 
                        break;

                    case GlobalTitles.HARVEST:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(19); 
                        break;

                    case GlobalTitles.WILDFIRE:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(20); 
                        break;

                    case GlobalTitles.SOWING:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(21); 
                        break;

                    case GlobalTitles.HUNTING:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(23); 
                        break;

                    case GlobalTitles.CHRISTMAS:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(41);
                        break;

                    case GlobalTitles.HALLOWEEN:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(42);
                        break;

                    case GlobalTitles.WINE:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(43);
                        break;

                    case GlobalTitles.VALENTINE:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(44);
                        break;

                    case GlobalTitles.BLIZZARD:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(45);
                        break;

                    case GlobalTitles.ECLIPSE:
                        SerializedSingleton<EventHandler>.Instance.StartEvent(46);
                        break;

                    default:
                        SetModifier(title, false);
                        break;

                }
            }
            else
            {
                SetModifier(title, false);
            }
        }
        else
        {
            RandomizeModifier();
        }
    }

    /// <summary>
    /// Fires each pending event whose day equals Days and whose time Timer has reached. It marks
    /// the event so it cannot fire again before EventsClear removes it. An event for any other day
    /// is skipped, including one whose day has already passed.
    /// </summary>
    private void EventsHandler()
    {
        foreach (DailyEvent _event in events)
        {
            if (!_event.eventHappened && _event.dayToHappen == Days && Timer >= _event.timeToHappen)
            {
                _event.EventStart();
                _event.eventHappened = true;
            }
        }
    }

    /// <summary>
    /// Collects fired events first and removes them afterwards, because removing from events while
    /// a foreach enumerates it would throw.
    /// </summary>
    private void EventsClear()
    {
        List<DailyEvent> clearEvents = new List<DailyEvent>();

        foreach (DailyEvent _event in events)
        {
            if (_event.eventHappened)
            {
                clearEvents.Add(_event);
            }
        }

        foreach (DailyEvent clearEvent in clearEvents)
        {
            RemoveEvent(clearEvent);
        }

        clearEvents.Clear();
    }

    /// <summary>
    /// Records the first fair's outcome in run-scoped PlayerPrefs keys, formed from RunID, an
    /// underscore and a name; run 5 gives "5_ToFair". The quest checks are ordered, and the first
    /// match sets FairState and FairWorkers, deducts coins and loads a dialogue. Quest 232 done
    /// gives state 1 for 150 coins, 233 and 235 give state 2 for 300, and 234 and 236 give state 3
    /// for 500.
    /// </summary>
    public void FirstFair()
    {
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "ToFair", 1);
        if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(232))//first to ally
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 1);
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 0);
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -150);
            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FairAlone", true);
        }
        else
        {
            if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(233) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(235))
            {
                PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 2);
                PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 0);
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -300);
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FairWorkers", true);
            }
            else
            {
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(234) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(236))
                {
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 3);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 1);
                    SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -500);
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FairWorkers", true);
                }
                else
                {
                    // Failure cases. If quest 232 was never started, the result is state 1 with
                    // FairFail and no charge. Otherwise it is state 0, 232 is marked failed, and
                    // FairFailAlone loads. Both cases then fail quests 233 to 236.
                    if (!SerializedSingleton<QuestsHandler>.Instance.QuestExists(232))//if didnt try to make ally
                    {

                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 1);
                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 1);

                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FairFail", true);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 0);
                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 1);
                        SerializedSingleton<QuestsHandler>.Instance.QuestFailed(232);
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FairFailAlone", true);
                    }
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(233);
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(234);
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(235);
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(236);
                }

            }
        }

        // The fair worker is the first of three named smiths found, checked in this fixed order.
        // It is stored both as a display name in PlayerPrefs and as a SmithScript under the ES3
        // key ApprenticeFair; when none is found, that key holds an empty string.
        if (Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "YiqOrDjXqcQKRNBS") != null)//therys
        {
            PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "Therys");
            ES3.Save<SmithScript>("ApprenticeFair", Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "YiqOrDjXqcQKRNBS"));
        }
        else
        {
            if (Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "ZcTQBsgVyiIjBraF") != null)//monty
            {
                PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "Monty");
                ES3.Save<SmithScript>("ApprenticeFair", Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "ZcTQBsgVyiIjBraF"));
            }
            else
            {
                if (Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "HqDjcDFcaSKgbTRN") != null)//stone
                {
                    PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "Stone");
                    ES3.Save<SmithScript>("ApprenticeFair", Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "HqDjcDFcaSKgbTRN"));
                }
                else
                {
                    PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "None");
                    ES3.Save<string>("ApprenticeFair", "");
                }
            }
        }

        // Each chapter-1 choice is stored only while its key still reads 0, which is also what
        // GetInt returns for a missing key, so an earlier nonzero value is kept. Values are
        // PlotStatus cast to int.
        if (PlayerPrefs.GetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1France") == 0)
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1France", (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FrenchOrder"));
        if (PlayerPrefs.GetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1Olivia") == 0)
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1Olivia", (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "OliviaOrder"));
        if (PlayerPrefs.GetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1OliviaEarrings") == 0)
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1OliviaEarrings", (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "OliviaOrderEarrings"));
        if (PlayerPrefs.GetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1Finley") == 0)
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1Finley", (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "FinleyOrder"));
        if (PlayerPrefs.GetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1Bandits") == 0)
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter1Bandits", (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "BanditsOrder"));
    }

    /// <summary>
    /// Follows the same flow as FirstFair, with ToFair set to 2 and chapter-2 dialogue paths. It
    /// shares the FairState, FairWorkers, FairWorker and ApprenticeFair keys, so the second fair
    /// overwrites the first fair's results.
    /// </summary>
    public void SecondFair()
    {
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "ToFair", 2);
        if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(232))//first to ally
        {
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 1);
            PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 0);
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -150);
            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FairAlone", true);
        }
        else
        {
            if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(233) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(235))
            {
                PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 2);
                PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 0);
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -300);
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FairWorkers", true);
            }
            else
            {
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(234) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(236))
                {
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 3);
                    PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 1);
                    SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -500);
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FairWorkers", true);
                }
                else
                {
                    if (!SerializedSingleton<QuestsHandler>.Instance.QuestExists(232))//if didnt try to make ally
                    {

                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 1);
                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 1);

                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FairFail", true);
                    }
                    else
                    {
                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairState", 0);
                        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorkers", 1);
                        SerializedSingleton<QuestsHandler>.Instance.QuestFailed(232);
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/FairFailAlone", true);
                    }
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(233);
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(234);
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(235);
                    SerializedSingleton<QuestsHandler>.Instance.QuestFailed(236);
                }

            }
        }

        if (Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "YiqOrDjXqcQKRNBS") != null)//therys
        {
            PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "Therys");
            ES3.Save<SmithScript>("ApprenticeFair", Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "YiqOrDjXqcQKRNBS"));
        }
        else
        {
            if (Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "ZcTQBsgVyiIjBraF") != null)//monty
            {
                PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "Monty");
                ES3.Save<SmithScript>("ApprenticeFair", Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "ZcTQBsgVyiIjBraF"));
            }
            else
            {
                if (Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "HqDjcDFcaSKgbTRN") != null)//stone
                {
                    PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "Stone");
                    ES3.Save<SmithScript>("ApprenticeFair", Singleton<GameHandler>.Instance.smiths.Find(x => x.name == "HqDjcDFcaSKgbTRN"));
                }
                else
                {
                    PlayerPrefs.SetString(PlayerPrefs.GetInt("RunID", 0) + "_" + "FairWorker", "None");
                    ES3.Save<string>("ApprenticeFair", "");
                }
            }
        }

        //chapter 2 prefs
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2Bag",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "BanditsBag"));
        // Chapter-2 choices, including the BanditsBag value above, are written unconditionally on
        // every call, unlike the chapter-1 keys.
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2Bandits",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "BanditsOrder"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2Baron",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "BaronOrder"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2BaronSecond",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "BaronSecondOrder"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2France",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FrenchOrder"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2OliviaNecklace",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "OliviaNecklace"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2Finley",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "FinleyOrder"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2Monks",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "MonksThirdOrder"));
        PlayerPrefs.SetInt(PlayerPrefs.GetInt("RunID", 0) + "_" + "Chapter2Witches",
            (int)SerializedSingleton<PlotHandler>.Instance.GetChoice(1, "WitchesThirdOrder"));
    }
}
