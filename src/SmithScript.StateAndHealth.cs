/*
 * Credits a smith's harvest of ore or logs, shuts down its work, dismisses it, handles illness and
 * damage, selects it on click and draws the immediate-mode GUI overlays above it. OreGained adds
 * the haul to storage, capped by any crate being filled, and rolls random traits. It then sends
 * the smith back to a mine or calls StopWorking. StopWorking is the shared reset that Fired,
 * GetDamage and the harvest loop call: it frees the furniture this smith claimed and puts an
 * unfinished book back on its shelf. OnGUI and the Show*bar checks use the same chain of interface
 * gates. The item and book pickers drawn in OnGUI set item, workTimer, state and moveInt, which
 * the smith acts on later.
 */
using DG.Tweening;
using Sirenix.Serialization;
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = System.Object;
using Random = UnityEngine.Random;

public partial class SmithScript : MonoBehaviour
{
    /// <summary>
    /// Runs when a smith delivers a load. carryInt 0 means ore and any other value means logs. The
    /// amount is credited, a trait may be rolled, and the smith either heads back to a mine or
    /// stops working.
    /// </summary>
    void OreGained()
    {
        // The integer Random.Range excludes its maximum, so the base yield is 1 or 2. The matching
        // skill level is then added, so level 3 gives 4 or 5.
        int amount = Random.Range(1, 3);

        if (carryInt == 0)
            amount += GetSkill(SkillType.ORE).GetLevel();
        else
            amount += GetSkill(SkillType.LOGS).GetLevel();

        // When a crate is being filled, the haul goes into it first. If it would overflow, the
        // amount is cut to the space left and the crate reference is dropped. Example: capacity 8,
        // max 10 and amount 4 give amount 2, capacity 10 and crate null.
        if (crate != null)
        {
            if (crate.GetComponent<FurnitureScript>().capacity + amount <= crate.GetComponent<FurnitureScript>().maxCapacity)
            {
                crate.GetComponent<FurnitureScript>().capacity += amount;
                crate.GetComponent<FurnitureScript>().SetSprite();
            }
            else
            {
                // The clamped amount is also what gets credited to resources and quests below, so
                // a nearly full crate lowers the credited haul.
                amount = crate.GetComponent<FurnitureScript>().maxCapacity - crate.GetComponent<FurnitureScript>().capacity;
                crate.GetComponent<FurnitureScript>().capacity += amount;
                crate.GetComponent<FurnitureScript>().SetSprite();
                crate = null;
            }
        }

        // Only ore deliveries advance quests and give ORE experience. Logs just add to the LOGS
        // resource.
        if (carryInt == 0)
        {
            if (Singleton<GameHandler>.Instance.IsChristmas())
            {
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(0, amount);
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(12, amount);
            }    
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.ORE, amount);
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(147, amount);
            AddExperience(SkillType.ORE, Random.Range(4, 8));
        }
        else
        {
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.LOGS, amount);
        }

        // Clearing carrying before deciding the next step makes a fresh trip start empty-handed.
        carrying = false;
        
        SetEmotions(2);

        // Ore smiths keep mining while ore storage is below its maximum. Full storage falls
        // through to the else-if, where carryInt != 1 is true, so StopWorking runs.
        if (carryInt == 0 && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.ORE) < SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.ORE))
        {
            FindMine();
            // workObject is read right after FindMine. It counts only when it is a MINE, so a
            // stale non-mine reference ends the loop through StopWorking.
            if (workObject != null && workObject.GetComponent<FurnitureScript>().state == FurnitureTypes.MINE)
            {
                // On the same floor the smith walks straight to the mine. Otherwise it picks the
                // ladder direction by comparing floors and enters CLIMBING with workToDo set, so
                // the job resumes after the climb.
                if (floor == workObject.GetComponent<FurnitureScript>().floor)
                {
                    target = workObject.transform.position;
                    state = States.MOVING;
                }
                else
                {
                    if (floor < workObject.GetComponent<FurnitureScript>().floor) ladderState = LadderStates.UP;
                    else ladderState = LadderStates.DOWN;
                    workToDo = true;
                    SetState(States.CLIMBING);
                    FindLadder();
                }
   
                // moveInt 3 marks this trip as heading to a mine.
                moveInt = 3;
                // DWELLER smiths eat a shroom at satiety 50 or less and skip the SPIDERS and
                // GOLDRUSH rolls entirely. Range(1, 101) yields 1 to 100, so "<= 10" is a 10%
                // chance and "<= 5" is 5%.
                if (HasModifier(ModifiersType.DWELLER))
                {
                    if (satiety <= 50) EatShroom();
                }
                else
                {
                    if (HasModifier(ModifiersType.SPIDERS) && Random.Range(1, 101) <= 10) Scared();
                    if (HasModifier(ModifiersType.GOLDRUSH) && Random.Range(1, 101) <= 5) AddExtraCoins(Random.Range(3, 5));
                }
            }
            else StopWorking(); //NO MORE MINES
        }
        else if (carryInt != 1 || SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.LOGS) >= SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.LOGS)) StopWorking();

        //random modifiers when smith gain ore
        if (UnityEngine.Random.Range(1, 101) <= 15) //15% chance
        {
            // Two independent groups are rolled in the same 15% event, so a smith can gain one
            // performance trait and one behaviour trait at once. A group is rolled only when the
            // smith holds none of its traits.
            int random = 0;
            //performance traits
            if (!HasModifier(ModifiersType.RUSHOFPOWER) && !HasModifier(ModifiersType.GOLDRUSH) && !HasModifier(ModifiersType.DWELLER) && !HasModifier(ModifiersType.OWL) && !HasModifier(ModifiersType.SPIDERS))
            {
                // Range(1, 6) gives 1 to 5. OWL is skipped if EARLYBIRD is already held, and
                // EARLYBIRD below is skipped if OWL is held, so these two never come from this
                // roll together.
                random = UnityEngine.Random.Range(1, 6); //1 rush of power, 2 gold rush, 3 dweller, 4 owl, 5 spiders
                switch (random)
                {
                    case 1:
                        AddModifier(ModifiersType.RUSHOFPOWER);
                        break;
                    case 2:
                        AddModifier(ModifiersType.GOLDRUSH);
                        break;
                    case 3:
                        AddModifier(ModifiersType.DWELLER);
                        break;
                    case 4:
                        if (!HasModifier(ModifiersType.EARLYBIRD)) AddModifier(ModifiersType.OWL);
                        break;
                    case 5:
                        AddModifier(ModifiersType.SPIDERS, false);
                        break;
                }
            }

            //behaviour traits
            if (!HasModifier(ModifiersType.MENTOR) && !HasModifier(ModifiersType.GODLY) && !HasModifier(ModifiersType.EARLYBIRD) && !HasModifier(ModifiersType.PACIFIST))
            {
                // Range(1, 5) gives 1 to 4. Outcomes 3 and 4 can add nothing if their extra
                // conditions fail, so a roll does not always grant a trait.
                random = UnityEngine.Random.Range(1, 5); //1 mentor, 2 godly, 3 early, 4 pacifist
                switch (random)
                {
                    case 1:
                        AddModifier(ModifiersType.MENTOR);
                        break;
                    case 2:
                        AddModifier(ModifiersType.GODLY, false);
                        break;
                    case 3:
                        if (!HasModifier(ModifiersType.OWL))
                            AddModifier(ModifiersType.EARLYBIRD);
                        break;
                    case 4:
                        // PACIFIST needs a smith other than the named one, more than 5 elapsed
                        // days and no BLADEMASTER modifier.
                        if (name is not "Arthur" && SerializedSingleton<DayNightHandler>.Instance.Days > 5 && !HasModifier(ModifiersType.BLADEMASTER))
                            AddModifier(ModifiersType.PACIFIST, false);
                        break;
                }
            }
        }

        // GODLY smiths have a 10% chance to pray after half a second. Invoke finds the method by
        // its string name, so renaming Praying would silently break this.
        if(HasModifier(ModifiersType.GODLY) && UnityEngine.Random.Range(1, 101) <= 10) Invoke("Praying", .5f);
    }
    
    /// <summary>
    /// Resets a smith out of its current job. With temp set, the chosen item is kept so the same
    /// work can resume. Called from OreGained, Fired and GetDamage.
    /// </summary>
    public void StopWorking(bool temp = false)
    {
        if (state is States.PRAYING) SetEmotions(1);

        // Stops this smith's audio source and clears moveInt so no trip purpose lingers.
        thissource.Stop();
        moveInt = 0;

        // A climbing smith keeps its target, state and workObject, so the ladder trip that
        // workToDo depends on is not cut off. The flags after this block are still cleared.
        if (state is not States.CLIMBING)
        {
            toMove = false;
            // Both branches end in IDLE, so the net effect is that any state except DEATH becomes
            // IDLE.
            if (state is States.WORKING or States.MELTING) state = States.IDLE;
            else if (state is not States.DEATH) state = States.IDLE;
            if (!temp) item = null;
            SR.enabled = true;

            // The furniture is released only if this smith is its recorded worker, so another
            // smith's claim on the same object is never cleared here.
            if (workObject != null)
            {
                if (workObject.GetComponent<FurnitureScript>() != null && workObject.GetComponent<FurnitureScript>().worker == gameObject)
                {
                    workObject.GetComponent<FurnitureScript>().death = false;
                    workObject.GetComponent<FurnitureScript>().occupied = false;
                    workObject.GetComponent<FurnitureScript>().worker = null;
                }
                workObject = null;
            }
        }
        // Door and choice state is reset in every case, which closes the item and book pickers
        // drawn by OnGUI.
        doorTimer = 10;
        openingDoor = false;
        workToDo = false;
        itemChoice = false;
        bookChoice = false;

        // A book taken from a shelf in OnGUI is put back here if the reading is interrupted. The
        // Contains check stops it being listed twice.
        if(currentBook is not null && currentBook.bookshelf != null)
        {
            if (!currentBook.bookshelf.books.Contains(currentBook)) currentBook.bookshelf.books.Add(currentBook);
            currentBook = null;
        }
    }
    
    /// <summary>
    /// Firing needs at least two smiths, a non-protagonist trait, no plot flag and no illness.
    /// </summary>
    public bool CanFire()
    {
        return Singleton<GameHandler>.Instance.smiths.Count > 1 && trait.type is not TraitsType.PROTAGONIST && !plot && !Ill();
    }

    /// <summary>
    /// Sends the smith to an exit and marks it as leaving. plotFire skips the CanFire rules for
    /// scripted dismissals.
    /// </summary>
    public void Fired(bool plotFire = false)
    {
        if (CanFire() || plotFire)
        {
            // StopWorking runs before FindExit because it nulls workObject, which FindExit then
            // overwrites with the exit.
            StopWorking();
            FindExit();

            // The smith's equipment count is raised by one when it leaves.
            if (equipment is not null) equipment.count++;

            if (workObject != null && workObject.tag is "exit")
            {
                // moveInt 6 marks the trip as leaving. During the fair the smith walks straight to
                // the exit whatever its floor; otherwise a different floor means a ladder trip.
                moveInt = 6;
                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                {
                    target = workObject.transform.position;
                    state = States.MOVING;
                }
                else
                {
                    if (floor < workObject.GetComponent<FurnitureScript>().floor) ladderState = LadderStates.UP;
                    else ladderState = LadderStates.DOWN;
                    workToDo = true;
                    SetState(States.CLIMBING);
                    FindLadder();
                }
            }

            carrying = false;
            carryingFood = false;
            carryingProducts = false;
            leaving = true;
            RemoveQuestsWithThis();

            // If the departing smith was selected, the selection moves to the first entry in the
            // smith list.
            if (Singleton<GameHandler>.Instance.chosenSmith == this) Singleton<GameHandler>.Instance.chosenSmith = Singleton<GameHandler>.Instance.smiths[0];

            // Each of these two quests, if already complete, is marked incomplete and added again
            // with 0.
            if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(235))
            {
                SerializedSingleton<QuestsHandler>.Instance.GetAllQuests(235).complete = false;
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(235, 0);
            }
            if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(236))
            {
                SerializedSingleton<QuestsHandler>.Instance.GetAllQuests(236).complete = false;
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(236, 0);
            }
        }
    }

    /// <summary>
    /// Removes time from workTimer in steps of 2, waiting about half a millisecond between steps by
    /// starting a new copy of itself. Example: _amount 5 goes 5, 3, 1, -1, so workTimer drops by 6
    /// in total.
    /// </summary>
    IEnumerator AddWorktimer(float _amount)
    {
        workTimer -= 2;
        _amount -= 2;
        yield return new WaitForSeconds(.0005f);
        if (_amount > 0) StartCoroutine(AddWorktimer(_amount));
    }

    /// <summary>
    /// Picks an exit tagged "exit" at random and stores it in workObject for Fired to walk to.
    /// </summary>
    void FindExit()
    {
        GameObject[] exits = GameObject.FindGameObjectsWithTag("exit");
        workObject = exits[Random.Range(0, exits.Length - 1)];
    }

    /// <summary>
    /// Borders are stored two slots above the floor number, so floor -2 uses borders[0] and floor 0
    /// uses borders[2]. x is the left limit and y the right.
    /// </summary>
    public void SetBorders()
    {
        leftBorder = Singleton<GameHandler>.Instance.borders[floor + 2].x;
        rightBorder = Singleton<GameHandler>.Instance.borders[floor + 2].y;
    }

    public LadderStates GetLadderState()
    {
        return ladderState;
    }

    public void SetLadderState(LadderStates newState)
    {
        ladderState = newState;
    }

    public States GetState()
    {
        return state;
    }    

    public void SetState(States newState)
    {
        state = newState;
    }

    /// <summary>
    /// Does nothing unless the smith has the ILL modifier. Otherwise it restores minimum needs and
    /// removes the illness.
    /// </summary>
    public void Cure()
    {
        Modifier ill = modifiers.Find(x => x.type is ModifiersType.ILL);
        if (ill is not null)
        {
            // In the campaign, curing the named smith while quest 12 exists loads a story
            // dialogue.
            if (Singleton<GameHandler>.Instance.campaign && SerializedSingleton<QuestsHandler>.Instance.QuestExists(12) && name is "Arthur")
            {
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter3/SecondDialogue");
            }

            // Satiety and sleep are raised to at least 20, and hp to at least 60. Values already
            // higher are kept.
            if (satiety < 20) satiety = 20;
            if (sleep < 20) sleep = 20;

            //satiety / sleep mod remove
            try
            {
                // HUNGRY and EXHAUSTED are dropped along with the illness. Any exception in this
                // block is swallowed so the cure still finishes.
                Modifier tempmod = modifiers.Find(x => x.type is ModifiersType.HUNGRY);
                if (tempmod is not null) modifiers.Remove(tempmod);

                tempmod = modifiers.Find(x => x.type is ModifiersType.EXHAUSTED);
                if (tempmod is not null) modifiers.Remove(tempmod);
            }
            catch
            {
            }
            if (hp < 60) hp = 60;
            // daysTillDeath is reset to 2 and annoyance is lowered by one step.
            daysTillDeath = 2;
            modifiers.Remove(ill);

            AnnoyanceController(-1);
        }
    }

    /// <summary>
    /// Marks the smith to be slapped. _slapInt is stored for whatever performs the slap.
    /// </summary>
    public void StartSlapping(int _slapInt = 0)
    {
        slapped = true;
        slapInt = _slapInt;
    }

    /// <summary>
    /// Applies 5 damage and ends the slap, then stops the action of the character that did it and
    /// moves the dialogue on.
    /// </summary>
    public void GetSlapped()
    {
        GetDamage(5);
        slapped = false;

        // FirstOrDefault returns null when nothing matches, so StopAction throws and control falls
        // to the second lookup. A failure there is ignored.
        try { UnityEngine.Object.FindObjectsOfType<DaughterScript>().Where(x => x.type is 2 or 52 or 91).FirstOrDefault().StopAction(); } catch
        {
            try { UnityEngine.Object.FindObjectsOfType<MidgetScript>().Where(x => x.GetType() is 156).FirstOrDefault().StopAction(); } catch
            {

            }
        }
        
            Singleton<DialogueManager>.Instance.DialogueNext();
    }

    /// <summary>
    /// Damage is ignored entirely during the fair. _ill chooses between sickness and death when hp
    /// drops below 1.
    /// </summary>
    public void GetDamage(float _amount, bool _ill = true)
    {
        if (!Singleton<GameHandler>.Instance.IsFair())
        {
            hp -= _amount;
            if (hp < 1)
            {
                // In any scene whose name contains "Tutorial", hp is pinned at 1 so the smith
                // cannot fall ill or die there.
                if (SceneManager.GetActiveScene().name.Contains("Tutorial"))
                {
                    hp = 1f;
                    return;
                }
                // With other smiths present, a dying smith becomes ILL instead, provided it isn't
                // already. An already ill smith takes no further action here. A lone smith, or a
                // call with _ill false, goes straight to Death. Example: hp 3 and 5 damage give
                // -2, which means illness when two smiths exist.
                if (_ill && Singleton<GameHandler>.Instance.smiths.Count > 1)
                {
                    if (!Ill())
                    {
                        StopWorking();
                        AddModifier(ModifiersType.ILL);
                    }
                }
                else Death();
            }
        }
    }

    public bool Ill()
    {
        return HasModifier(ModifiersType.ILL);
    }

    /// <summary>
    /// Makes this smith the selected one and opens its panel. The apprentice intro dialogue is
    /// loaded once, only for smiths other than the named one, and the item picker is closed.
    /// </summary>
    public void Choose()
    {
        Singleton<GameHandler>.Instance.chosenSmith = this;
        SerializedSingleton<InterfaceHandler>.Instance.OpenSmith(this);
        if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/StartingDialogueApprentice") && name is not "Arthur") Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/StartingDialogueApprentice");
        itemChoice = false;
    }

    /// <summary>
    /// Maps annoyance 0 to 3 to a mood sprite. Any other value, negative or above 3, shows the good
    /// mood.
    /// </summary>
    public Sprite GetMood()
    {
        switch (annoyance)
        {
            case 0:
                return goodMood;
            case 1:
                return normalMood;
            case 2:
                return badMood;
            case 3:
                return awfulMood;
            default:
                return goodMood;
        }
    }

    /// <summary>
    /// Hover and click selection only work in the default game mode. The smith must not be leaving,
    /// ill or busy with an action (actionInt 1 or more), and no market, unit or journal menu may be
    /// open.
    /// </summary>
    private void OnMouseOver()
    {
        if (Singleton<GameHandler>.Instance.gameMode is GameHandler.GameModes.DEFAULT && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown())
        {
            // While a menu is open, selection is still allowed in the tutorial during specific
            // dialogue tasks or quests, so the tutorial can ask the player to click a smith.
            if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.tutorial && (Singleton<DialogueManager>.Instance.GetDialogue().taskType is 1 || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004) || SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005) || Singleton<DialogueManager>.Instance.GetDialogue().taskType is 15)))
            {
                if (!Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !leaving && !Ill() && actionInt < 1)
                {
                    if (Input.GetMouseButtonDown(0) && !SerializedSingleton<InterfaceHandler>.Instance.final)
                    {
                        Choose();
                    }
                    // shown is set while hovered even without a click, and OnMouseExit clears it.
                    shown = true;
                }
            }
        }
    }

    private void OnMouseExit()
    {
        shown = false;
    }

    /// <summary>
    /// Both thresholds are inclusive, so a value of exactly 20 counts as hungry or sleepy.
    /// </summary>
    public bool IsHungry()
    {
        return satiety <= 20;
    }

    public bool IsSleepy()
    {
        return sleep <= 20;
    }

    /// <summary>
    /// Uses the same interface gates as OnGUI, then shows the sleep bar only while the smith
    /// sleeps.
    /// </summary>
    public bool ShowSleepbar()
    {
        if (!SerializedSingleton<InterfaceHandler>.Instance.final && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown())
        {
            if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.IsFatherTutorial() || (Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.menuType is not GameHandler.BuildTypes.PAUSED))
            {
                if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled)
                {
                    if (!Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen() && state is not States.DEATH)
                    {
                        return state is States.SLEEPING;
                    }
                }
            }
        }

        return false;
    }

    public bool ShowWorkbar()
    {
        if (!SerializedSingleton<InterfaceHandler>.Instance.final && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown())
        {
            if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.IsFatherTutorial() || (Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.menuType is not GameHandler.BuildTypes.PAUSED))
            {
                if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled)
                {
                    if (!Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen() && state is not States.DEATH)
                    {
                        // The work bar shows for WORKING when the chosen item is still affordable
                        // in its mode (wood, ingots, or always for grinding). It also shows while
                        // melting at a furnace or wood workbench whose output storage isn't full,
                        // and during mining, reading, cooking, eating or training. && binds
                        // tighter than ||, so each clause is tested as a separate case.
                        return
                            (state is States.WORKING &&
                                item is not null 
                                && ((woodWorking && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) >= item.value)
                                || (!woodWorking && !grindWorking && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) >= item.value)
                                || grindWorking
                                ))
                                || (state is States.MELTING && workObject != null && workObject.GetComponent<FurnitureScript>().state is FurnitureTypes.FURNACE && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) < SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.INGOTS)
                                || state is States.MELTING && workObject != null && workObject.GetComponent<FurnitureScript>().state is FurnitureTypes.WOODWORKBENCH && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) < SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.WOOD))
                                || state is States.MINING or States.READING or States.COOKING or States.EATING or States.TRAINING;
                    }
                }
            }
        }
            
        return false;
    }

    /// <summary>
    /// Draws the item picker, the book picker and the speech bubble in screen space above the
    /// smith. The skin and label size are reset at the start of every call.
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = main;
        main.label.alignment = TextAnchor.UpperCenter;
        main.label.fontSize = Mathf.FloorToInt(Perc(2.5f));

        // WorldToScreenPoint measures y from the bottom, while GUI rects measure from the top,
        // hence every Screen.height - screenPos.y below.
        screenPos = Camera.main.WorldToScreenPoint(transform.position);

        if (!SerializedSingleton<InterfaceHandler>.Instance.final && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown())
        {
            if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.IsFatherTutorial() || (Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.menuType is not GameHandler.BuildTypes.PAUSED))
            {
                if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled)
                {
                    if (!Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen() && state is not States.DEATH)
                    {
                        GUI.skin.label.alignment = TextAnchor.UpperLeft;
                        GUI.depth = 0;
                        GUI.color = new Color(1, 1, 1, 1);
                        if (itemChoice)
                        {
                            GUI.skin = orderSkin;

                            // At most 6 tiles, each Perc(9.6f) wide, centred on the smith. Odd
                            // counts shift by half a tile. Example: 3 tiles start at x minus 4.8
                            // minus 1 times 9.6 (x minus 14.4), and 4 tiles start at x minus 19.2.
                            // n / 2 is integer division.
                            for (int i = 0; i < (workList.Count < 6 ? workList.Count : 6); i++)
                            {
                                if (GUI.Button(new Rect(screenPos.x - ((workList.Count < 6 ? workList.Count : 6) % 2 == 0 ? 0 : Perc(4.8f)) - (workList.Count < 6 ? workList.Count : 6) / 2 * Perc(9.6f) + i * Perc(9.6f), Screen.height - screenPos.y - Perc(25), Perc(9.6f), Perc(20)), ""))
                                {
                                    // Resources are checked again at click time. Too little
                                    // switches the smith to IDLE with no item instead of starting
                                    // work.
                                    if ((woodWorking && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) >= workList[i].value)
                                        || (!woodWorking && !grindWorking && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) >= workList[i].value)
                                        || grindWorking)
                                    {
                                        item = workList[i];
                                        workTimer = item.time;
                                        // OWL at night and EARLYBIRD by day each have an
                                        // independent 20% chance to halve the work time.
                                        if(HasModifier(ModifiersType.OWL) && SerializedSingleton<DayNightHandler>.Instance.IsNight())
                                        {
                                            if(UnityEngine.Random.Range(1, 101) <= 20) workTimer /= 2;
                                        }
                                        if (HasModifier(ModifiersType.EARLYBIRD) && SerializedSingleton<DayNightHandler>.Instance.IsDay())
                                        {
                                            if (UnityEngine.Random.Range(1, 101) <= 20) workTimer /= 2;
                                        }
                                        // maxWorkTimer is taken after any halving, so the progress
                                        // bar measures against the shortened time.
                                        maxWorkTimer = workTimer;
                                        transform.eulerAngles = new Vector3(0, 0, 0);
                                        transform.position = new Vector3(transform.position.x, transform.position.y, 0);

                                        // The furniture is claimed for this smith, which lets
                                        // StopWorking release it later.
                                        workObject.GetComponent<FurnitureScript>().occupied = true;
                                        workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                        state = States.WORKING;

                                        defective = false;
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                        item = null;
                                    }
                                    itemChoice = false;
                                }

                                // Items with an owner show a waiting bar whose width is
                                // waitingTimer over maxWaitingTimer, plus the owner's portrait.
                                // Example: max 100 and waiting 8 is below a tenth, so the bar uses
                                // the healthBar texture.
                                if (workList[i].owner != null)
                                {
                                    GUI.DrawTexture(new Rect(screenPos.x - ((workList.Count < 6 ? workList.Count : 6) % 2 == 0 ? -Perc(.4f) : Perc(4.3f)) - (workList.Count < 6 ? workList.Count : 6) / 2 * Perc(9.6f) + i * Perc(9.6f), Screen.height - screenPos.y - Perc(24.5f), Perc(8.8f) * (workList[i].owner.waitingTimer / workList[i].owner.maxWaitingTimer), Perc(1)), workList[i].owner.waitingTimer > workList[i].owner.maxWaitingTimer / 10 ? progressColor : healthBar);
                                    GUI.DrawTexture(new Rect(screenPos.x - ((workList.Count < 6 ? workList.Count : 6) % 2 == 0 ? -Perc(2) : Perc(3)) - (workList.Count < 6 ? workList.Count : 6) / 2 * Perc(9.6f) + i * Perc(9.6f), Screen.height - screenPos.y - Perc(22), Perc(6), Perc(6)), workList[i].owner.portrait.texture);
                                }
                                else GUI.DrawTexture(new Rect(screenPos.x - ((workList.Count < 6 ? workList.Count : 6) % 2 == 0 ? -Perc(.4f) : Perc(4.3f)) - (workList.Count < 6 ? workList.Count : 6) / 2 * Perc(9.6f) + i * Perc(9.6f), Screen.height - screenPos.y - Perc(24.5f), Perc(8.8f), Perc(1)), progressColor);

                                GUI.DrawTexture(new Rect(screenPos.x - ((workList.Count < 6 ? workList.Count : 6) % 2 == 0 ? -Perc(2) : Perc(3)) - (workList.Count < 6 ? workList.Count : 6) / 2 * Perc(9.6f) + i * Perc(9.6f), Screen.height - screenPos.y - Perc(14), Perc(6), Perc(6)), workList[i].texture);
                            }
                            
                            GUI.skin = main;
                            // Tooltips are drawn in a second pass so they land over every tile,
                            // not under later tiles. The required amount turns red when stock is
                            // below the item's value.
                            for (int i = 0; i < (workList.Count < 6 ? workList.Count : 6); i++)
                            {
                                if (new Rect(screenPos.x - ((workList.Count < 6 ? workList.Count : 6) % 2 == 0 ? 0 : Perc(4.8f)) - (workList.Count < 6 ? workList.Count : 6) / 2 * Perc(9.6f) + i * Perc(9.6f), Screen.height - screenPos.y - Perc(25), Perc(9.6f), Perc(20)).Contains(Event.current.mousePosition))
                                {
                                    if(woodWorking) UI.DrawPanel(Perc(24), Perc(12), string.Format(L.G(@"<b><color=yellow>{0}</color></b>
{1}
{2}"), L.G(workList[i].name), string.Format(SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) >= workList[i].value ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", workList[i].value), workList[i].cost), bigBox);
                                    if (grindWorking) UI.DrawPanel(Perc(22), Perc(11), string.Format(L.G(@"<b><color=yellow>{0}</color></b>
{1}"), L.G(workList[i].name), workList[i].cost), bigBox);
                                    if (!woodWorking && !grindWorking) UI.DrawPanel(Perc(24), Perc(12), string.Format(L.G(@"<b><color=yellow>{0}</color></b>
{1}
{2}"), L.G(workList[i].name), string.Format(SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) >= workList[i].value ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", workList[i].value), workList[i].cost), bigBox);
                                }
                            }
                        }

                        // Book tiles are Perc(6) wide and centred the same way. Picking one
                        // removes it from the furniture's list and starts a walk (moveInt 8)
                        // toward a chair. StopWorking returns it if the reading is cut short.
                        if (bookChoice)
                        {
                            GUI.skin = main;
                            for (int i = 0; i < availableBooks.Count; i++)
                            {
                                if (UI.Button(screenPos.x - (availableBooks.Count % 2 == 0 ? 0 : Perc(2.5f)) - (availableBooks.Count) / 2 * Perc(6) + i * Perc(6), Screen.height - screenPos.y - Perc(12), Perc(6), Perc(6), main))
                                {
                                    currentBook = availableBooks[i];
                                    state = States.MOVING;
                                    moveInt = 8;

                                    workObject.GetComponent<FurnitureScript>().books.Remove(currentBook);
                                    FindObject("chair");

                                    defective = false;
                                    bookChoice = false;
                                }
                                GUI.DrawTexture(new Rect(screenPos.x - (availableBooks.Count % 2 == 0 ? -Perc(.5f) : Perc(2)) - (availableBooks.Count) / 2 * Perc(6) + i * Perc(6), Screen.height - screenPos.y - Perc(11), Perc(4.8f), Perc(4.2f)), Singleton<GameHandler>.Instance.bookst[availableBooks[i].number]);
                            }

                            for(int i = 0; i < availableBooks.Count; i++)
                            {
                                if (new Rect(screenPos.x - (availableBooks.Count % 2 == 0 ? 0 : Perc(2.5f)) - (availableBooks.Count) / 2 * Perc(6) + i * Perc(6), Screen.height - screenPos.y - Perc(12), Perc(6), Perc(6)).Contains(Event.current.mousePosition))
                                {
                                    UI.DrawPanel(Perc(24), Perc(12), L.G(availableBooks[i].name), bigBox);
                                }
                            }
                        }
                    }
                }
            }
        }
        // The speech bubble needs non-empty dialogueText and is blocked by the pause,
        // decision-choice and none menu types. It sits higher while the smith is in a work state.
        if (!SerializedSingleton<InterfaceHandler>.Instance.final && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown() && dialogueText.Length > 0)
        {
            if (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled)
            {
                if (!Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen())
                {
                    if (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.PAUSED && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.none))
                    {
                        GUI.color = new Color(1, 1, 1, 1);
                        GUI.depth = -1;
                        main.label.alignment = TextAnchor.UpperCenter;
                        main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                        
                        GUI.DrawTexture(new Rect(screenPos.x - Perc(10), Screen.height - screenPos.y - (state is States.WORKING or States.MELTING or States.MINING or States.COOKING or States.EATING ? Perc(18) : Perc(13)), Perc(20), Perc(10)), bigBox);
                        GUI.Label(new Rect(screenPos.x - Perc(9), Screen.height - screenPos.y - (state is States.WORKING or States.MELTING or States.MINING or States.COOKING or States.EATING ? Perc(17) : Perc(12)), Perc(18), Perc(8)), dialogueText);
                        
                        // The label alignment and size are restored afterwards because the shared
                        // main skin is changed in place.
                        main.label.alignment = TextAnchor.UpperLeft;
                        main.label.fontSize = Mathf.FloorToInt(Perc(3));
                    }
                }
            }
        }
    }

    /// <summary>
    /// Portraits are indexed by the smith's type, so type must be a valid index into
    /// dialoguePortraits.
    /// </summary>
    public Portrait GetDialoguePortrait()
    {
        return Singleton<GameHandler>.Instance.dialoguePortraits[type];
    }

    /// <summary>
    /// Fills textures for the trait, each modifier, the portrait and the ill portrait. Each
    /// modifier lookup has its own try, so one failure does not stop the rest.
    /// </summary>
    void InitTextures()
    {
        trait.texture = Singleton<TraitsTextures>.Instance.Get((int)trait.type);
        foreach (Modifier modifier in modifiers)
        {
            try
            {
                modifier.texture = Singleton<ModifiersTextures>.Instance.Get(modifier.typeSetter);
            }
            catch { }
        }
        portrait = Singleton<GameHandler>.Instance.portraits[type];
        illPortrait = Singleton<GameHandler>.Instance.illPortraits[type];
    }
}
