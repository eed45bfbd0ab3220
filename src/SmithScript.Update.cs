/*
 * Runs one frame of a smith's behaviour: it matches audio pitch and animator timing to game speed
 * and dialogue pauses, then rebuilds workList from the global item catalogue for the smith's
 * assigned station. For the chosen smith, a right-click starts a move; then a switch on state runs
 * the current activity. MOVING walks toward target and, on arrival, reads moveInt to claim a
 * station, set workTimer and maxWorkTimer and enter a timed state. The timed states count
 * workTimer down and, at zero, call out to award results, release the station or resume a queued
 * futureWork. Sprite colour and the needs, salary and equipment controllers run last, so any early
 * return in the frame skips them.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steamworks;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;
using Sirenix.Serialization;
using DG.Tweening.Core;
using UnityEngine.Rendering;

public partial class SmithScript : MonoBehaviour
{
    // Update is called once per frame on the object.
    private void Update()
    {
        // The audio source's pitch follows game speed, so at Time.timeScale 2 clips play at pitch
        // 2 and at 0.5 they play at pitch 0.5; the null check lets a smith with no source skip
        // this block entirely.
        if (thissource != null)
        {

            // Sleeping is the one state kept at pitch 1, so a snore started from the SLEEPING
            // branch plays at normal speed whatever the current time scale is.
            if (state != States.SLEEPING)
            {
                thissource.pitch = Time.timeScale;
            }
            else
            {
                thissource.pitch = 1f;
            }
        }
        BC.enabled = Singleton<GameHandler>.Instance.chosenSmith != this;
        // workList is emptied every frame and refilled only inside the workObject block below, so
        // a smith without a station always reaches the state switch with an empty list, and
        // WORKING's count checks see zero.
        workList.Clear();
        // This branch runs only when the open dialogue reports that it pauses; a non-pausing
        // dialogue takes the else path and leaves the animator on normal scaled time.
        if (Singleton<GameHandler>.Instance.IsDialogueOpen() && Singleton<DialogueManager>.Instance.GetDialogue().IsPausing())
        {
            // With UnscaledTime the animator advances on real time, so the slap and idle clips
            // below keep moving while game time is held by the pausing dialogue.
            anim.updateMode = AnimatorUpdateMode.UnscaledTime;
            // A slapped smith plays a slap clip chosen by slapInt (0 for the plain slap, 1 for the
            // pan), with an ill variant when Ill() is true; any other slapInt value plays nothing
            // but still returns.
            if (slapped)
            {
                switch (slapInt)
                {
                    case 0:
                        if (Ill()) anim.Play("IllSlapped");
                        else anim.Play("SmithSlapped");
                        break;
                    case 1:
                        if (Ill()) anim.Play("IllSlappedPan");
                        else anim.Play("SmithSlappedPan");
                        break;
                }
                // Returning here skips the work-list rebuild, the state switch and the needs
                // controllers, so a slapped smith's timers, sleep and satiety all stay frozen for
                // as long as the pausing dialogue is open.
                return;
            }
            else
            if ((state != States.MOVING || moveInt != 0) && state != States.CLIMBING && (!Ill()|| Ill() && name == "Arthur"))
            {
                // Only smiths that are not climbing, not walking with moveInt 0, and not ill (one
                // named smith excepted even when ill) reach this point. The rest fall through to
                // the state switch, which moves them on unscaled time.
                if (actionInt > 0)
                {
                    // The pending action counts down on real time at 60 per second, so an action
                    // with workTimer 30 fires after half a real second even while the game is
                    // paused.
                    workTimer -= Time.unscaledDeltaTime * 60;
                    if (workTimer <= 0)
                    {
                        // ActionSwitcher runs before actionInt is reset, so it still sees which
                        // action was pending; the reset then stops the countdown from firing again
                        // next frame.
                        ActionSwitcher();
                        actionInt = 0;
                    }
                }
                // Sleeping smiths get no idle animation here; every other frozen smith idles, and
                // the return after this keeps their state logic from running during the pause.
                if (state == States.SLEEPING) SR.enabled = false;
                else
                {
                    SR.enabled = true;
                    IdleAnimation();
                }
                return;
            }
        }
        else
        {
            // Without a pausing dialogue the animator goes back to Normal, so clips speed up and
            // slow down with Time.timeScale again.
            anim.updateMode = AnimatorUpdateMode.Normal;
        }
        
        // The catalogue is scanned only while the smith has a station; the scan runs over every
        // item in GameHandler.items on each frame.
        if (workObject != null)
        {
            foreach (Item i in Singleton<GameHandler>.Instance.items)
            {
                // The station kind filters the catalogue: woodworking takes WOODEN items, grinding
                // takes RUSTY items, and a plain forge takes STEEL items.
                if ((!woodWorking && !grindWorking && i.type == ItemTypes.STEEL) || (woodWorking && i.type == ItemTypes.WOODEN) || (grindWorking && i.type == ItemTypes.RUSTY))
                {
                    // IsFit(this) decides per smith whether the item can be made here, and unfit
                    // items still reach the hint logic below, which can show why nothing is
                    // workable.
                    if (i.IsFit(this))
                    {
                        // An item is skipped only when some entry already has its name and some
                        // entry already has its owner. For example, with {sword, owner X} listed,
                        // a second sword for owner Y is added because no entry has owner Y.
                        if (workList.Find(x => x.name == i.name) == null || workList.Find(x => x.owner == i.owner) == null)
                        {
                            // Steel work needs the ingot stock to cover item.value unless the item
                            // has priority 0, which is added regardless; with value 3 and 2
                            // ingots, a priority-1 item is left out and a priority-0 item goes in.
                            if (i.type == ItemTypes.STEEL || i.type == ItemTypes.MIXED)
                            {
                                if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) >= i.value || i.priority == 0)
                                {
                                    workList.Add(i);
                                }
                            }
                            else
                            if (i.type == ItemTypes.WOODEN)
                            {
                                // Wooden items follow the same rule against the wood stock, so
                                // with value 4 and 4 wood the item is added because the comparison
                                // is greater-or-equal.
                                if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) >= i.value || i.priority == 0)
                                {
                                    workList.Add(i);
                                }
                            }
                            else
                            if (i.type == ItemTypes.RUSTY || i.type == ItemTypes.MIXEDRUSTY)
                            {
                                // Rusty items go on the list with no stock check, which matches
                                // WORKING treating grindWorking as always having enough material.
                                workList.Add(i);
                            }
                        }
                    }
                    
                    // Hints run only for the player-chosen smith while it is WORKING. Because they
                    // sit inside the catalogue loop, they are tried once per matching item, and
                    // each Show call is guarded by an empty dialogueText or a timer so it does not
                    // repeat every item.
                    if (Singleton<GameHandler>.Instance.chosenSmith == this && state == States.WORKING)
                    {
                        if (i.owner != null)
                        {
                            if (i.owner.title == Titles.SOLDIER || i.owner.title == Titles.KNIGHT)
                            {
                                // The pacifist bubble needs a soldier or knight owner, no text
                                // already showing and pacifistTimer at zero or below;
                                // pacifistTimer is counted down further down this block.
                                if (HasModifier(ModifiersType.PACIFIST))
                                {
                                    if (dialogueText.Length <= 0 && pacifistTimer <= 0) ShowPacifist();
                                }
                            }
                        }
                        // Through the else-if, a twist bubble takes precedence: while the twist
                        // check passes, the bought-item and book hints for this item are not
                        // tried.
                        if (HasModifier(ModifiersType.TWIST) && dialogueText.Length <= 0) ShowTwist();
                        else if (workList.Count < 1)
                        {
                            // workList.Count is read mid-loop, so it counts only items added so
                            // far in this scan; an early unfit item can trigger a hint even if a
                            // later item would have filled the list.
                            if (!i.IsFit(this) && i.NeedsBoughtItem()) ShowBoughtItem();

                            // The book hint is shown only when the item does not also need a
                            // bought item, so a missing purchase always takes priority over a
                            // missing book.
                            if (!i.IsFit(this) && !i.NeedsBoughtItem() && i.NeedsBook()) ShowBook();
                        }
                    }
                }
            }
            // Every bubble cooldown drains at 30 per second of scaled time, so a timer of 90
            // clears in 3 seconds at normal speed. The cooldowns drain only while a station is
            // assigned and stop while time is paused.
            if (pacifistTimer > 0) pacifistTimer -= Time.deltaTime * 30;
            if (twistTimer > 0) twistTimer -= Time.deltaTime * 30;
            if (boughtTimer > 0) boughtTimer -= Time.deltaTime * 30;
            if (bookTimer > 0) bookTimer -= Time.deltaTime * 30;
            if (unsuitableTimer > 0) unsuitableTimer -= Time.deltaTime * 30;
            if (darkTimer > 0) darkTimer -= Time.deltaTime * 30;
            if (noReadingTimer > 0) noReadingTimer -= Time.deltaTime * 30;
        }
        // A right-click move is accepted only for the chosen smith outside the tutorial, with no
        // hover, menu, market, unit or journal panel active, and only if the smith is neither
        // leaving nor ill.
        if (!Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.chosenSmith == this && !Singleton<GameHandler>.Instance.itemHover && !Singleton<GameHandler>.Instance.chosenHover && !Singleton<GameHandler>.Instance.menusHover && !Singleton<GameHandler>.Instance.uiHover && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.menuOpen && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !leaving && !Ill())
        {
            // GetMouseButtonDown(1) is true only on the frame the right button goes down, so
            // holding the button issues one move, not one per frame.
            if (Input.GetMouseButtonDown(1))
            {
                // A climbing smith can be redirected only at a door, or while still walking toward
                // the ladder's x; once aligned on a real ladder (distance 0), right-clicks are
                // ignored so the climb cannot be broken off midway.
                if (state != States.CLIMBING ||  state == States.CLIMBING && (ladder.GetComponent<LadderScript>().type == Types.DOOR || Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y) ) > 0))
                  if (!shown)
                    {
                        // workAnim is cleared so the IDLE branch resumes its own processing. The
                        // click is converted from screen pixels to world space before being handed
                        // to SetMoving with 0 as the second argument.
                        workAnim = false;;
                        SetMoving(Camera.main.ScreenToWorldPoint(Input.mousePosition), 0);
                    }
            }

        }
        // Each state owns its animation and timer logic; most timed states turn workTimer reaching
        // zero into a result and then StopWorking or a hand-off to futureWork.
        switch (state)
        {
            case States.IDLE:
                // While workAnim is set, IDLE does nothing at all: no idle clip, no sleep attempt,
                // no queued step and no action countdown.
                if (!workAnim)
                {
                    // A smith with hp at 0 or below skips the idle clip; the rest of the branch
                    // still runs.
                    if (hp > 0)
                        IdleAnimation();
                    // An ill smith only tries to sleep, so a queued toMove step or a pending
                    // action is held until it is no longer ill.
                    if (Ill())
                    {
                        TryToSleep();
                    }
                    else
                    if (toMove)
                    {
                        // The queued step drains at 45 per second; with the 15 set after laying
                        // food on a table, it fires after about a third of a second at normal
                        // speed.
                        toMoveTimer -= Time.deltaTime * 45;
                        if (toMoveTimer <= 0)
                        {
                            state = States.MOVING;
                            // The step is one unit toward x = 0, so a smith at x = -3.2 gets
                            // target -2.2 and one at x = 4 gets 3. At exactly 0 it steps to -1
                            // because 0 is not less than 0.
                            target = new Vector2(transform.position.x + ((transform.position.x < 0f) ? 1 : -1), transform.position.y);
                            toMove = false;
                        }
                    }
                    else
                            if (actionInt > 0)
                    {
                        // In IDLE the action countdown uses scaled time at 60 per second, unlike
                        // the paused-dialogue path, which uses real time at the same rate.
                        workTimer -= Time.deltaTime * 60;
                        if (workTimer <= 0)
                        {
                            ActionSwitcher();
                            actionInt = 0;
                        }
                    }
                }
                break;

            case States.MOVING:
                // MOVING walks along x only: the target's y is replaced by the smith's own y, so
                // floor changes must go through CLIMBING.
                WalkingAnimation();
                // During any open dialogue, pausing or not, walking uses unscaled time so the
                // smith still reaches its spot when game time is stopped.
                if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(target.x, transform.position.y), SpeedController() * Time.unscaledDeltaTime);
                else
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(target.x, transform.position.y), SpeedController() * Time.deltaTime);
                // The smith faces y = 0 when the target is to its left or level with it and y =
                // 180 when it is to its right; at x 5 heading to 2 the difference is 3, giving 0.
                transform.eulerAngles = new Vector3(0, (transform.position.x - target.x) >= 0f ? 0 : 180, 0f);
                // Arrival is exact equality; MoveTowards lands precisely on the target x once the
                // remaining distance is within one step, so distance becomes 0 and this fires once
                // per trip.
                if (Vector2.Distance(transform.position, new Vector2(target.x, transform.position.y)) <= 0)
                {

                    // Arrival can advance a dialogue that is waiting for a walk: specific task
                    // types move on only when particular named smiths arrive, and one task type
                    // moves on for any smith.
                    if (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE)
                    {
                        if(Singleton<DialogueManager>.Instance.GetDialogue().taskType == 20)
                        {
                            if(name == "YiqOrDjXqcQKRNBS" || name == "ZcTQBsgVyiIjBraF" || name == "HqDjcDFcaSKgbTRN")
                            {
                                Singleton<DialogueManager>.Instance.DialogueNext(true);
                            }
                        }
                        if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 22)
                        {
                            if (name == "Arthur")
                            {
                                Singleton<DialogueManager>.Instance.DialogueNext(true);
                            }
                        }
                        if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2030)
                        {
                                Singleton<DialogueManager>.Instance.DialogueNext(true);
                        }
                    }
                    // moveInt records why the smith walked here. Most cases check that workObject
                    // exists, is free and is on this floor (any floor at the fair), then claim it
                    // by setting occupied and worker before entering a timed state.
                    switch (moveInt)
                    {
                        case 1:
                            // Case 1 takes a crafting station. A missing workObject calls
                            // StopWorking, while an occupied station or one on another floor just
                            // drops to IDLE.
                            if (workObject != null)
                            {
                                if (!workObject.GetComponent<FurnitureScript>().occupied)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        // Facing is set from the direction travelled since the
                                        // last arrival, turning to 180 when the smith moved right
                                        // of prevPos, matching the walking rule above.
                                        transform.eulerAngles = new Vector3(0, (transform.position.x - prevPos.x) > 0 ? 180 : 0, 0f);
                                        // With nothing workable, the smith still claims the
                                        // station and enters WORKING, where it idles until the
                                        // list fills and an item is picked.
                                        if (workList.Count < 1)
                                        {
                                            transform.position = new Vector3(transform.position.x, transform.position.y, 0) ;
                                            workObject.GetComponent<FurnitureScript>().occupied = true;
                                            workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                        }
                                        else
                                        {
                                            // GetItem chooses from the freshly built workList, and
                                            // the item's time becomes the full work budget, which
                                            // WORKING drains at a skill-based rate.
                                            item = GetItem();
                                            workTimer = item.time;
                                            transform.position = new Vector3(transform.position.x, transform.position.y, 0);
                                            workObject.GetComponent<FurnitureScript>().occupied = true;
                                            workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                            // Random.Range(1, 101) on ints yields 1 to 100, so "<=
                                            // 20" is a 20% chance. OWL at night or EARLYBIRD by
                                            // day halves the budget, turning an item time of 600
                                            // into 300.
                                            if (HasModifier(ModifiersType.OWL) && SerializedSingleton<DayNightHandler>.Instance.IsNight() && Random.Range(1, 101) <= 20) workTimer /= 2;
                                            if (HasModifier(ModifiersType.EARLYBIRD) && SerializedSingleton<DayNightHandler>.Instance.IsDay() && Random.Range(1, 101) <= 20) workTimer /= 2;
                                            // maxWorkTimer is taken after the halving, so any
                                            // progress measured against it counts from the
                                            // shortened budget.
                                            maxWorkTimer = workTimer;
                                        }
                                        // HOBBYWORKER turns hasSalary on whenever a smith takes a
                                        // forge, melting, mining or crafting station through these
                                        // cases.
                                        if (HasModifier(ModifiersType.HOBBYWORKER)) hasSalary = true;
                                        state = States.WORKING;
                                        // defective and workAnim are cleared so each new job
                                        // starts without a carried-over flag or a suppressed work
                                        // animation.
                                        defective = false;
                                        workAnim = false;
                                    }
                                    else
                                    {
                                        // Failing the floor check only changes state to IDLE: the
                                        // station is not claimed and workObject is kept, so
                                        // nothing needs releasing.
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    state = States.IDLE;
                                }
                            }
                            else
                            {
                                // With no station at all, StopWorking is called instead of just
                                // going idle, so whatever StopWorking resets is cleared too.
                                StopWorking(false);
                            }
                            break;
                        case 2:
                            if (workObject != null)
                            {
                                if (!workObject.GetComponent<FurnitureScript>().occupied)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        // Case 2 starts melting with a 120 budget; the MELTING
                                        // branch decides between the forge and wood-bench paths
                                        // from the station's FurnitureTypes.
                                        defective = false;
                                        workTimer = 120;
                                        maxWorkTimer = workTimer;
                                        state = States.MELTING;
                                        transform.eulerAngles = new Vector3(0, (transform.position.x - prevPos.x) > 0 ? 180 : 0, 0f);
                                        // Depth is set by side: z = 0 when the smith stands right
                                        // of the station and z = -3 when it stands at or left of
                                        // it.
                                        transform.position = new Vector3(transform.position.x, transform.position.y, ((transform.position.x - workObject.transform.position.x) > 0 ? 0 : -3));
                                        workObject.GetComponent<FurnitureScript>().occupied = true;
                                        workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                        if (HasModifier(ModifiersType.HOBBYWORKER)) hasSalary = true;
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    state = States.IDLE;
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 3:
                            if (workObject != null)
                            {
                                if (!workObject.GetComponent<FurnitureScript>().occupied)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        // Case 3 enters MINING with a 500 budget, which MINING
                                        // drains at a rate tied to ore skill and sleep.
                                        SR.enabled = false;
                                        workTimer = 500;
                                        maxWorkTimer = workTimer;
                                        state = States.MINING;
                                        workObject.GetComponent<FurnitureScript>().occupied = true;
                                        workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                        if (HasModifier(ModifiersType.HOBBYWORKER)) hasSalary = true;
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    state = States.IDLE;
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 4:
                            // Case 4 hands arrival straight to OreGained with no station checks.
                            OreGained();
                            break;
                        case 5:
                            if (workObject != null)
                            {
                                if (!workObject.GetComponent<FurnitureScript>().occupied)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        
                                        SR.enabled = false;
                                        // Case 5 puts the smith to sleep with a 60 budget, and
                                        // SLEEPING resets that to a bed-dependent value after each
                                        // point of sleep.
                                        workTimer = 60;
                                        maxWorkTimer = workTimer;
                                        // The tired dialogue loads at most once, since
                                        // IsDialogueShown blocks repeats, and never at the fair or
                                        // in the Christmas mode.
                                        if (!Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsChristmas() && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/StartingDialogueTired"))
                                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/StartingDialogueTired", true);
                                        // In the Christmas mode or the father tutorial, sleeping
                                        // advances quest 16 by one when that quest exists and
                                        // first zeroes sleep.
                                        if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                                        {
                                            if(SerializedSingleton<QuestsHandler>.Instance.QuestExists(16))
                                            {
                                                sleep = 0;
                                                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(16, 1) ;
                                            }
                                        }
                                            
                                        state = States.SLEEPING;
                                        workObject.GetComponent<FurnitureScript>().occupied = true;
                                        workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    state = States.IDLE;
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;

                        case 6:
                            // Destroy is carried out at the end of the frame, so the rest of this
                            // Update, including prevPos and the controllers, still runs once more.
                            Destroy(gameObject);
                            break;
                        case 7:
                            // Case 7 is the bookshelf visit: with no available books the smith
                            // idles, and with several it defers to BooksChoice.
                            if(availableBooks.Count() > 0)
                            {
                                if (workObject != null)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        if(availableBooks.Count() == 1)
                                        {
                                            // With a single book, that book becomes currentBook
                                            // and the state stays MOVING with moveInt 8, so the
                                            // next arrival, at the chair found here, starts
                                            // reading.
                                            currentBook = availableBooks[availableBooks.Count() - 1];
                                            state = States.MOVING;
                                            moveInt = 8;
                                            FindObject("chair");
                                            defective = false;
                                        }
                                        else
                                        {
                                            // Choosing among several books is left to BooksChoice,
                                            // which this branch does not follow up, so state and
                                            // moveInt stay as they were.
                                            BooksChoice();
                                        }
                                       
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                state = States.IDLE;
                            }
                            break;

                        case 8:
                            // Case 8 begins reading with a 1200 budget; READING drains it at 30
                            // per second, taking 40 seconds at normal speed.
                            if (!workObject.GetComponent<FurnitureScript>().occupied)
                            {
                                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                {
                                    workTimer = 1200;
                                    maxWorkTimer = workTimer;
                                    state = States.READING;
                                    workObject.GetComponent<FurnitureScript>().occupied = true;
                                    workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 9:
                            if(workObject != null)
                            {
                                if (!workObject.GetComponent<FurnitureScript>().occupied)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        // Case 9 takes from a stock only when capacity is above 0;
                                        // the 60 budget in TAKING lasts 2 seconds at normal speed.
                                        if(workObject.GetComponent<FurnitureScript>().capacity > 0)
                                        {
                                            workTimer = 60;
                                            maxWorkTimer = workTimer;
                                            state = States.TAKING;
                                            workObject.GetComponent<FurnitureScript>().occupied = true;
                                            workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                        }
                                        else
                                        {
                                            state = States.IDLE;
                                        }
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    state = States.IDLE;
                                }
                            }
                            else
                            {
                                state = States.IDLE;
                            }
                            break;
                        case 10:
                            if (workObject != null && !workObject.GetComponent<FurnitureScript>().occupied)
                            {
                                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                {
                                    // Case 10 starts cooking with a 300 budget (10 seconds at 30
                                    // per second), and foodState is reset to NORMAL so a fresh
                                    // dish starts good.
                                    workTimer = 300;
                                    maxWorkTimer = workTimer;
                                    state = States.COOKING;
                                    foodState = FoodStates.NORMAL;
                                    workObject.GetComponent<FurnitureScript>().occupied = true;
                                    workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 11:
                            if (workObject != null && !workObject.GetComponent<FurnitureScript>().occupied)
                            {
                                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                {
                                    // Case 11 eats at a chair with a 600 budget, 20 seconds at
                                    // normal speed.
                                    workTimer = 600;
                                    maxWorkTimer = workTimer;
                                    state = States.EATING;
                                    workObject.GetComponent<FurnitureScript>().occupied = true;
                                    workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 12:
                            // Case 12 delivers carried food, but only to a table whose IsEmpty()
                            // is true; otherwise the smith stops and still counts as carrying
                            // food.
                            if (workObject != null && workObject.GetComponent<FurnitureScript>().IsEmpty())
                            {
                                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                {
                                    workObject.GetComponent<FurnitureScript>().AddFood(foodState);
                                    carryingFood = false;
                                    StopWorking(false);
                                    // After placing the dish, a queued one-unit step is armed with
                                    // toMoveTimer 15, so the IDLE branch nudges the smith off the
                                    // table a moment later.
                                    toMove = true;
                                    toMoveTimer = 15;
                                    moveInt = 0;
                                    // Queued work resumes unless it was another cook job
                                    // (futureInt 10); in either case futureWork ends false, and
                                    // the else path also clears futureObject.
                                    if (futureWork && futureInt != 10) 
                                    { 
                                        SetFutureWork();
                                        futureWork = false; 
                                    }
                                    else 
                                    { 
                                        futureWork = false; futureObject = null;
                                        // Resetting target to the current position keeps a later
                                        // MOVING frame from heading back toward an old
                                        // destination.
                                        target = transform.position;
                                    }
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 13:
                            if (workObject != null)
                            {
                                if(workObject.GetComponent<FoodScript>() != null)
                                {
                                    // Case 13 picks a dish off a table: the dish's slot in its
                                    // table's foodList is nulled by index before the dish object
                                    // is destroyed, so the table stops referencing it.
                                    int i = Array.IndexOf(workObject.GetComponent<FoodScript>().table.foodList, workObject.GetComponent<FoodScript>());
                                    workObject.GetComponent<FoodScript>().table.foodList[i] = null;
                                    food = workObject.GetComponent<FoodScript>();
                                    // The dish's state is copied into foodState first, since
                                    // EATING later uses foodState to choose the good or bad
                                    // outcome.
                                    foodState = food.state;
                                    Destroy(workObject);
                                    FindObject("chair");
                                    // The budget is restored from maxWorkTimer, and moveInt 11
                                    // means arriving at the chair from FindObject starts EATING
                                    // with its own 600.
                                    workTimer = maxWorkTimer;
                                    carryingFood = true;
                                    moveInt = 11;
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 14:
                            if (!workObject.GetComponent<FurnitureScript>().occupied)
                            {
                                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                {
                                    // Case 14 starts training with a 900 budget; TRAINING drains
                                    // it by BasicWorkTime when rested or a flat 20 when tired, so
                                    // at 20 per second it takes 45 seconds.
                                    workTimer = 900;
                                    maxWorkTimer = workTimer;
                                    state = States.TRAINING;
                                    workObject.GetComponent<FurnitureScript>().occupied = true;
                                    workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        case 15:
                            if (workObject != null)
                            {
                                // Case 15 handles a log stash. A smith carrying a log (carryInt 1)
                                // drops it, adding one to capacity and one LOGS resource outside
                                // the second fair, but only below maxCapacity; at full capacity
                                // the log is simply discarded.
                                if (carrying && carryInt == 1)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().capacity < workObject.GetComponent<FurnitureScript>().maxCapacity)
                                    {
                                        workObject.GetComponent<FurnitureScript>().capacity++;
                                        workObject.GetComponent<FurnitureScript>().SetSprite();
                                        if(!Singleton<GameHandler>.Instance.IsSecondFair())
                                            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.LOGS, 1, true);
                                    }
                                    carrying = false;
                                    carryInt = 0;
                                    StopWorking(false);
                                }
                                // Dropping a log does not end the case: after StopWorking it goes
                                // on to the take check in the same frame, so the smith can
                                // immediately start TAKING from the stash again.
                                if (!workObject.GetComponent<FurnitureScript>().occupied)
                                {
                                    if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        if (workObject.GetComponent<FurnitureScript>().capacity > 0)
                                        {
                                            workTimer = 60;
                                            maxWorkTimer = workTimer;
                                            state = States.TAKING;
                                            workObject.GetComponent<FurnitureScript>().occupied = true;
                                            workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                        }
                                        else
                                        {
                                            state = States.IDLE;
                                        }
                                    }
                                    else
                                    {
                                        state = States.IDLE;
                                    }
                                }
                                else
                                {
                                    state = States.IDLE;
                                }
                            }
                            else
                            {
                                state = States.IDLE;
                            }
                            break;
                        case 16:
                            if (!workObject.GetComponent<FurnitureScript>().occupied)
                            {
                                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                                {
                                    if (carrying && carryInt == 1)
                                    {
                                        // Case 16 refills a wood bench: arriving with a log sets
                                        // capacity to Random.Range(11, 19), an int from 11 to 18,
                                        // replacing any old value instead of adding to it.
                                        workObject.GetComponent<FurnitureScript>().capacity = Random.Range(11, 19);
                                        carrying = false;
                                        carryInt = 0;
                                    }
                                    else
                                    if (workObject.GetComponent<FurnitureScript>().capacity < 1)
                                    {
                                        StopWorking(false);
                                        // With no log and an empty bench, the return skips prevPos
                                        // and every controller at the end of this frame.
                                        return;
                                    }
                                    // A bench with logs enters MELTING with a 300 budget, and
                                    // MELTING sends it down the wood path because its type is
                                    // WOODWORKBENCH.
                                    workTimer = 300;
                                    maxWorkTimer = workTimer;
                                    state = States.MELTING;
                                    workObject.GetComponent<FurnitureScript>().occupied = true;
                                    workObject.GetComponent<FurnitureScript>().worker = gameObject;
                                }
                                else
                                {
                                    StopWorking(false);
                                }
                            }
                            else
                            {
                                StopWorking(false);
                            }
                            break;
                        default:
                            // Any other moveInt, including 0 from a plain walk, ends the trip in
                            // IDLE facing the direction travelled.
                            state = States.IDLE;
                            transform.eulerAngles = new Vector3(0, (transform.position.x - prevPos.x) > 0 ? 180 : 0, 0f);
                            break;
                    }
                    // prevPos is updated on every arrival that does not return early, so the next
                    // arrival's facing is judged from this stop.
                    prevPos = transform.position;
                }
                break;

            case States.WORKING:
                // WORKING needs a current item; without one it picks from workList when the list
                // is non-empty.
                if (item != null)
                {
                    // Material must cover item.value for the station kind: wood for woodworking,
                    // ingots for a plain forge, while grinding always passes.
                    if ((woodWorking && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) >= item.value) || (!woodWorking && !grindWorking && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) >= item.value) || (grindWorking))
                    {
                        if (woodWorking || grindWorking)
                        {
                            // Work drains at BasicWorkTime plus the station's skill bonus per
                            // second; at 3 plus 2, an item time of 100 takes 20 seconds at normal
                            // speed.
                            if (woodWorking) workTimer -= (BasicWorkTime() + WoodWorkTime())  * Time.deltaTime;
                            else workTimer -= (BasicWorkTime() + GrindWorkTime()) * Time.deltaTime;
                            // type selects the smith's animation set from 0 to 7, with type 5
                            // swapping to a fair clip at the fair; any other type plays nothing
                            // here.
                            switch (type)
                            {
                                case 0:
                                    anim.Play("SmithCarpenting");
                                    break;
                                case 1:
                                    anim.Play("Smith2Carpenting");
                                    break;
                                case 2:
                                    anim.Play("Smith3Carpenting");
                                    break;
                                case 3:
                                    anim.Play("Smith4Carpenting");
                                    break;
                                case 4:
                                    anim.Play("Smith05Carpenting");
                                    break;
                                case 5:
                                    if(Singleton<GameHandler>.Instance.IsFair())
                                        anim.Play("SmithFairCarpenting");
                                    else
                                        anim.Play("Smith6Carpenting");
                                    break;
                                case 6:
                                    anim.Play("Smith7Carpenting");
                                    break;
                                case 7:
                                    anim.Play("Smith8Carpenting");
                                    break;
                            }
                        }
                        else 
                        {
                            // In the Christmas mode or the father tutorial, type 0 uses its own
                            // festive clip in place of the regular per-type table.
                            if((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                            {
                                anim.Play("OscarWorking");
                            }
                            else
                            switch (type)
                            {
                                case 0:
                                    // Type 0 in the scene named "Tutorial" with the tutorial flag
                                    // set plays the son's clip; everywhere else it plays the
                                    // standard one.
                                    anim.Play( Singleton<GameHandler>.Instance.tutorial && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial" ? "SonWorking" :"SmithWorking");
                                    break;
                                case 1:
                                    anim.Play("Smith2Working");
                                    break;
                                case 2:
                                    anim.Play("Smith3Working");
                                    break;
                                case 3:
                                    anim.Play("Smith4Working");
                                    break;
                                case 4:
                                    anim.Play("Smith05Working");
                                    break;
                                case 5:
                                    if (Singleton<GameHandler>.Instance.IsFair())
                                        anim.Play("SmithFairWorking");
                                    else
                                        anim.Play("Smith6Working");
                                    break;
                                case 6:
                                    anim.Play("Smith7Working");
                                    break;
                                case 7:
                                    anim.Play("Smith8Working");
                                    break;
                            }
                        }
                        // On completion ItemFinished runs first, and the auto sleep and eat
                        // controllers are then called with true, in that order.
                        if (workTimer <= 0)
                        { 
                            ItemFinished();
                            AutoSleepController(true);
                            AutoEatController(true);
                        }

                    }
                    else
                    {
                        // When materials fall short, another item is picked and its budget set, so
                        // the resource check runs again next frame against the new item.
                        if(!workAnim)IdleAnimation();
                        item = GetItem();
                        workTimer = item.time;
                        // The same 20% OWL and EARLYBIRD halving applies to each newly picked
                        // item, and maxWorkTimer is recorded after it.
                        if (HasModifier(ModifiersType.OWL) && SerializedSingleton<DayNightHandler>.Instance.IsNight() && Random.Range(1, 101) <= 20) workTimer /= 2;
                        if (HasModifier(ModifiersType.EARLYBIRD) && SerializedSingleton<DayNightHandler>.Instance.IsDay() && Random.Range(1, 101) <= 20) workTimer /= 2;
                        maxWorkTimer = workTimer;
                    }
                }
                else
                {
                    // Without a current item, one is picked only when workList is non-empty;
                    // otherwise the smith idles unless workAnim is set.
                    if (workList.Count > 0)
                    {
                        item = GetItem();
                        workTimer = item.time;
                        if (HasModifier(ModifiersType.OWL) && SerializedSingleton<DayNightHandler>.Instance.IsNight() && Random.Range(1, 101) <= 20) workTimer /= 2;
                        if (HasModifier(ModifiersType.EARLYBIRD) && SerializedSingleton<DayNightHandler>.Instance.IsDay() && Random.Range(1, 101) <= 20) workTimer /= 2;
                        maxWorkTimer = workTimer;
                    }
                    else if (!workAnim) IdleAnimation();
                }
                break;

            case States.MELTING:
                // MELTING does nothing while mining equipment is worn: no clip, no timer change,
                // no result.
                if(equipment.equipmentType != Equipment.EquipmentTypes.MINING) 
                {
                    // On a wood bench, capacity holds the logs inside; processing continues only
                    // while the wood stock is below its maximum, and otherwise the smith idles.
                    if (workObject.GetComponent<FurnitureScript>().state == FurnitureTypes.WOODWORKBENCH)
                    {
                        if(workObject.GetComponent<FurnitureScript>().capacity > 0)
                        {
                            if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) < SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.WOOD))
                            {
                                switch (type)
                                {
                                    case 0:
                                        anim.Play("SmithCarpenting");
                                        break;
                                    case 1:
                                        anim.Play("Smith2Carpenting");
                                        break;
                                    case 2:
                                        anim.Play("Smith3Carpenting");
                                        break;
                                    case 3:
                                        anim.Play("Smith4Carpenting");
                                        break;
                                    case 4:
                                        anim.Play("Smith05Carpenting");
                                        break;
                                    case 5:
                                        if (Singleton<GameHandler>.Instance.IsFair())
                                            anim.Play("SmithFairCarpenting");
                                        else
                                            anim.Play("Smith6Carpenting");
                                        break;
                                    case 6:
                                        anim.Play("Smith7Carpenting");
                                        break;
                                    case 7:
                                        anim.Play("Smith8Carpenting");
                                        break;
                                }
                                // The bench rate is BasicWorkTime plus twice the LOGS skill level;
                                // with 3 and level 2 it is 7 per second, so a 300 budget takes
                                // about 43 seconds.
                                workTimer -= Time.deltaTime * (BasicWorkTime() + 2 * GetSkill(SkillType.LOGS).GetLevel());
                                if (workTimer <= 0)
                                {
                                    // WoodGained awards the result, and the budget resets to 300
                                    // so the bench keeps producing while logs and storage allow.
                                    WoodGained();
                                    workTimer = 300;
                                    maxWorkTimer = workTimer;
                                }
                            }
                            else
                            {
                                IdleAnimation();
                            }
                        }
                        else
                        {

                            // An empty bench stops the smith with emotion 7 only when the wood
                            // stock is full; with room left the smith waits idle at the bench.
                            if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.WOOD) >= SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.WOOD))
                            {
                                StopWorking(false);
                                SetEmotions(7);
                            }
                            else IdleAnimation();
                        }
                    }
                    else
                    if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.ORE) > 0)
                    {
                        // A forge smelts only while ore is above zero and ingots are below their
                        // maximum; if ingots are full, the smith idles at the station.
                        if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) < SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.INGOTS))
                        {
                            // The timer drains at BasicWorkTime plus twice the MELT level only
                            // while it is below 120, playing the idle clip; at 120 or above this
                            // code plays the melting clip and leaves the timer unchanged.
                            if (workTimer < 120)
                            {
                                IdleAnimation();
                                workTimer -= Time.deltaTime * (BasicWorkTime() + 2 * GetSkill(SkillType.MELT).GetLevel());
                            }
                            else
                            {
                                if((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                                {
                                    // The tired variant plays when sleep or satiety is 20 or
                                    // below, so sleep 25 with satiety 18 still shows the tired
                                    // clip.
                                    anim.Play(sleep > 20 && satiety > 20 ? "OscarMelting" : "OscarMeltingTired");
                                }
                                else
                                switch (type)
                                {
                                
                                    case 0:
                                        // Unlike the other types, regular type 0 checks only
                                        // sleep, so a hungry but rested type-0 smith plays the
                                        // normal melting clip.
                                        anim.Play(Singleton<GameHandler>.Instance.tutorial && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Tutorial" ? "SonMelting" : sleep > 20 ? "SmithMelting" : "SmithMeltingTired");
                                        break;
                                    case 1:
                                        anim.Play(sleep > 20 && satiety > 20 ? "Smith2Melting" : "Smith2MeltingTired");
                                        break;
                                    case 2:
                                        anim.Play(sleep > 20 && satiety > 20 ? "Smith3Melting" : "Smith3MeltingTired");
                                        break;
                                    case 3:
                                        anim.Play(sleep > 20 && satiety > 20 ? "Smith4Melting" : "Smith4MeltingTired");
                                        break;
                                    case 4:
                                        anim.Play(sleep > 20 && satiety > 20 ? "Smith05Melting" : "Smith05MeltingTired");
                                        break;
                                    case 5:
                                        if (Singleton<GameHandler>.Instance.IsFair())
                                            anim.Play("SmithFairMelting");
                                        else
                                            anim.Play(sleep > 20 && satiety > 20 ? "Smith6Melting" : "Smith6MeltingTired");
                                        break;
                                    case 6:
                                        anim.Play(sleep > 20 && satiety > 20 ? "Smith7Melting" : "Smith7MeltingTired");
                                        break;
                                    case 7:
                                        anim.Play(sleep > 20 && satiety > 20 ? "Smith8Melting" : "Smith8MeltingTired");
                                        break;
                                }
                            }
                            // Each finished batch calls IngotsGained and resets the budget to 120.
                            if (workTimer <= 0)
                            {
                                IngotsGained();
                                workTimer = 120;
                                maxWorkTimer = workTimer;
                            }
                        }
                        else
                        {
                            IdleAnimation();
                        }
                    } else
                    {
                        // With no ore left, the smith stops with emotion 5 only if ingots are at
                        // maximum; otherwise it idles in place waiting for ore.
                        if(SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.INGOTS) >= SerializedSingleton<ResourcesAdder>.Instance.ResourceMaxCount(ResourcesType.INGOTS))
                        {
                            StopWorking(false);
                            SetEmotions(5);
                        }
                        else IdleAnimation();
                    }
                }
                break;

            case States.MINING:
                // Mining drains at BasicWorkTime plus twice the ORE level, minus (20 - sleep) once
                // sleep is 20 or below; with 10, level 2 and sleep 15, that is 10 + 4 - 5 = 9 per
                // second.
                workTimer -= Time.deltaTime * (BasicWorkTime() + 2 * GetSkill(SkillType.ORE).GetLevel() - (sleep > 20 ? 0 : 20 - sleep));
                SR.enabled = false;
                if (workTimer <= 0)
                {
                    // A finished dig releases the mine spot, sends the smith toward a crate via
                    // FindCrate with carrying set and carryInt 0, and resets the budget to 500 for
                    // the next dig.
                    SR.enabled = true;
                    workObject.GetComponent<FurnitureScript>().occupied = false;
                    FindCrate();
                    carrying = true;
                    carryInt = 0;
                    workTimer = 500;
                    maxWorkTimer = workTimer;
                }
                break;

            case States.SLEEPING:
                // Sleep drains at 40 plus 5 per bed type; each time it empties, sleep rises by
                // one. With bed type 2 the rate is 50 and the reset is 70, so roughly one point
                // every 1.4 seconds.
                workTimer -= Time.deltaTime * (40 + workObject.GetComponent<FurnitureScript>().type * 5);
                SR.enabled = false;
                if (workTimer <= 0)
                {
                    // The reset budget grows with bed type as well, so better beds raise both the
                    // drain rate and the budget.
                    workTimer = 60 + workObject.GetComponent<FurnitureScript>().type * 5;
                    // Each APNOE block scales the budget by 1.1 and starts a snore if the source
                    // is idle; the two blocks together make it 1.21 times, so 70 becomes 84.7.
                    if (trait.type == TraitsType.APNOE)
                    {
                        workTimer *= 1.1f;
                        if (!thissource.isPlaying) thissource.PlayOneShot(snoreSound);
                    }
                    if (trait.type == TraitsType.APNOE)
                    {
                        workTimer *= 1.1f;
                        if (!thissource.isPlaying) thissource.PlayOneShot(snoreSound);
                    }
                    // While the church faction's first debuff is active, sleep cycles pass without
                    // adding any sleep.
                    if (!SerializedSingleton<SpellsHandler>.Instance.FirstDebuff(FactionsEnum.CHURCH).IsActive())
                    {
                        sleep++;
                        // EXHAUSTED is removed once sleep climbs above 20, so it clears after the
                        // 21st point.
                        if (sleep > 20 && HasModifier(ModifiersType.EXHAUSTED))
                        {
                            modifiers.Remove(modifiers.Find(x => x.type == ModifiersType.EXHAUSTED));
                        }
                        // Sleep is clamped at maxsleep. A healthy smith then wakes and resumes
                        // queued work, while an ill smith stays asleep at full sleep.
                        if (sleep >= maxsleep)
                        {
                            sleep = maxsleep;
                            if (!Ill())
                            {
                                StopWorking(false);
                                if (futureWork)
                                {
                                    SetFutureWork();
                                    futureWork = false;
                                }
                            }
                        }
                    }
                }
                break;
            case States.CLIMBING:
                // Climbing first walks horizontally to the ladder's x, on unscaled time during
                // dialogue, before any vertical movement starts.
                if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(ladder.transform.position.x, transform.position.y), SpeedController() * Time.unscaledDeltaTime);
                else
                    transform.position = Vector2.MoveTowards(transform.position, new Vector2(ladder.transform.position.x, transform.position.y), SpeedController() * Time.deltaTime);
                // Facing is 0 while the ladder is to the left and 180 once it is to the right or
                // directly level.
                transform.eulerAngles = new Vector3(0, (transform.position.x - ladder.transform.position.x) > 0 ? 0 : 180, 0f);
                // Only at the ladder's exact x does the climb or door logic run; until then the
                // walking clip plays through the else below.
                if (Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y) ) <= 0)
                {
                    // LADDER moves vertically to upperPos or lowerPos; ladderState 0 goes up and
                    // anything else goes down. Climbed runs once the exact height is reached.
                    if (ladder.GetComponent<LadderScript>().type == Types.LADDER)
                    {
                        // Climb clips switch on carrying, and smiths in mining gear use the Mine
                        // clip set in place of the Smith set.
                        if((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                        {
                            anim.Play(!carrying ? "OscarClimbing" : "OscarClimbingCarrying");
                        }
                        else if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) 
                        {
                            switch (type)
                            {
                                case 0:
                                    anim.Play(!carrying ? "SmithClimbing" : "SmithClimbingCarrying");
                                    break;
                                case 1:
                                    anim.Play(!carrying ? "Smith2Climbing" : "Smith2ClimbingCarrying");
                                    break;
                                case 2:
                                    anim.Play(!carrying ? "Smith3Climbing" : "Smith3ClimbingCarrying");
                                    break;
                                case 3:
                                    anim.Play(!carrying ? "Smith4Climbing" : "Smith4ClimbingCarrying");
                                    break;
                                case 4:
                                    anim.Play(!carrying ? "Smith05Climbing" : "Smith05ClimbingCarrying");
                                    break;
                                case 5:
                                    anim.Play(!carrying ? "Smith6Climbing" : "Smith6ClimbingCarrying");
                                    break;
                                case 6:
                                    anim.Play(!carrying ? "Smith7Climbing" : "Smith7ClimbingCarrying");
                                    break;
                                case 7:
                                    anim.Play(!carrying ? "Smith8Climbing" : "Smith8ClimbingCarrying");
                                    break;
                            }
                        }
                        else if(equipment.equipmentType == Equipment.EquipmentTypes.MINING) 
                        {
                            switch (type)
                            {
                                case 0:
                                    anim.Play(!carrying ? "MineClimbing" : "MineClimbingCarrying");
                                    break;
                                case 1:
                                    anim.Play(!carrying ? "Mine2Climbing" : "Mine2ClimbingCarrying");
                                    break;
                                case 2:
                                    anim.Play(!carrying ? "Mine3Climbing" : "Mine3ClimbingCarrying");
                                    break;
                                case 3:
                                    anim.Play(!carrying ? "Mine4Climbing" : "Mine4ClimbingCarrying");
                                    break;
                                case 4:
                                    anim.Play(!carrying ? "Mine5Climbing" : "Mine5ClimbingCarrying");
                                    break;
                                case 5:
                                    anim.Play(!carrying ? "Mine6Climbing" : "Mine6ClimbingCarrying");
                                    break;
                                case 6:
                                    anim.Play(!carrying ? "Mine7Climbing" : "Mine7ClimbingCarrying");
                                    break;
                                case 7:
                                    anim.Play(!carrying ? "Mine8Climbing" : "Mine8ClimbingCarrying");
                                    break;
                            }
                        }
                        
                        // The smith moves vertically toward upperPos or lowerPos and calls Climbed
                        // only on the frame the y difference reaches exactly 0.
                        if (Mathf.Abs(transform.position.y - (ladderState == 0 ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos)) > 0)
                        {
                            if (Singleton<GameHandler>.Instance.IsDialogueOpen())
                                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, ladderState == 0 ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos), SpeedController() * Time.unscaledDeltaTime);
                            else
                                transform.position = Vector2.MoveTowards(transform.position, new Vector2(transform.position.x, ladderState == 0 ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos), SpeedController() * Time.deltaTime);
                        }
                        else Climbed();
                    }
                    
                    // A door does not animate a climb: it opens, waits until open, then jumps the
                    // smith to the target height in one step.
                    if (Vector2.Distance(transform.position, new Vector2(ladder.transform.position.x, transform.position.y)) <= 0 && ladder.GetComponent<LadderScript>().type == Types.DOOR)
                    {
                        if (!moved)
                        {
                            if (!openingDoor)
                            {
                                // The near door opens once, toward the destination floor, and
                                // openingDoor stops it from being re-triggered each frame.
                                if (futureFloor > floor)
                                    ladder.GetComponent<LadderScript>().OpenUp();
                                else
                                    ladder.GetComponent<LadderScript>().OpenDown();
                                openingDoor = true;
                            }
                            // The partner door is opened again every time doorTimer runs out; at
                            // 30 per second, the reset value of 10 re-opens it every third of a
                            // second.
                            if (doorTimer <= 0)
                            {
                                if (futureFloor > floor)
                                    ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().OpenDown();
                                else
                                    ladder.GetComponent<LadderScript>().secondLadder.GetComponent<LadderScript>().OpenUp();
                                doorTimer = 10;
                            }
                            else doorTimer -= Time.deltaTime * 30;

                            // Once the near door is open, y is set directly, and moved makes the
                            // next frame call Climbed and reset moved for the next door.
                            if (ladder.GetComponent<LadderScript>().open)
                            {
                                transform.position = new Vector3(transform.position.x, ladderState == 0 ? ladder.GetComponent<LadderScript>().upperPos : ladder.GetComponent<LadderScript>().lowerPos, transform.position.z);
                                openingDoor = false;
                                moved = true;
                            }
                            else
                            {
                                IdleAnimation();
                            }
                        }
                        else
                        {
                            Climbed();
                            moved = false;
                        }
                    }
                }
                else WalkingAnimation();
                break;

            case States.READING:
                // The reading clip is picked by type, with the festive type 0 clip in the
                // Christmas mode or the father tutorial.
                if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                {
                    anim.Play("OscarReading");
                }
                else
                switch (type)
                {
                    case 0:
                        anim.Play("SmithReading");
                        break;
                    case 1:
                        anim.Play("Smith2Reading");
                        break;
                    case 2:
                        anim.Play("Smith3Reading");
                        break;
                    case 3:
                        anim.Play("Smith4Reading");
                        break;
                    case 4:
                        anim.Play("Smith05Reading");
                        break;
                    case 5:
                        anim.Play("Smith6Reading");
                        break;
                    case 6:
                        anim.Play("Smith7Reading");
                        break;
                    case 7:
                        anim.Play("Smith8Reading");
                        break;
                }
                if (workObject != null)
                {
                    // Reading progresses only while workObject is tagged "chair", at 30 per
                    // second, and the smith faces the chair's rotation.
                    if (workObject.tag == "chair")
                    {
                        transform.eulerAngles = new Vector3(0, workObject.transform.eulerAngles.y, 0f);
                        workTimer -= Time.deltaTime * 30;
                        if (workTimer <= 0)
                        {
                            // Any exception while applying the book is swallowed, so StopWorking
                            // below still runs and the smith is never stuck in READING.
                            try
                            {
                                switch (currentBook.bookType)
                                {
                                    case BookTypes.ARMOR:
                                        AddModifier(ModifiersType.ARMORREAD);
                                        // Each book type grants its matching read modifier; armor
                                        // books show emotion 2, and the other types show emotion
                                        // 0.
                                        SetEmotions(2);
                                        break;

                                    case BookTypes.CARPENTING:
                                        AddModifier(ModifiersType.CARPENTINGREAD);
                                        SetEmotions(0);
                                        break;

                                    case BookTypes.JEWELRY:
                                        AddModifier(ModifiersType.JEWELRYREAD);
                                        SetEmotions(0);
                                        break;

                                    case BookTypes.MECHS:
                                        AddModifier(ModifiersType.MECHSREAD);
                                        SetEmotions(0);
                                        break;

                                    case BookTypes.WEAPONS:
                                        AddModifier(ModifiersType.WEAPONSREAD);
                                        SetEmotions(0);
                                        break;

                                    case BookTypes.TOOLS:
                                        AddModifier(ModifiersType.TOOLSREAD);
                                        SetEmotions(0);
                                        break;
                                        
                                }
                                // The book is recorded on both sides, the smith's readBooks and
                                // the book's readers, so either side can tell who has read what.
                                readBooks.Add(currentBook);
                                currentBook.readers.Add(this);
                                // If the book came from a bookshelf, it is returned there and the
                                // reference is cleared so it is not returned twice.
                                if (bookshelf != null)
                                {
                                    bookshelf.AddBook(currentBook);
                                    bookshelf = null;
                                }
                            }
                            catch
                            {

                            }
                            // The budget is restored from maxWorkTimer before stopping, so the
                            // next read starts from a full budget.
                            workTimer = maxWorkTimer;
                            StopWorking(false);
                        }
                    }
                }
                break;

            case States.TAKING:
                // TAKING removes one unit from a stock every 2 seconds (60 at 30 per second);
                // moveInt still holds the arrival case, which tells log stashes from food stocks.
                if (workObject != null)
                {
                    if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    {
                        anim.Play("OscarTaking");
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            anim.Play("SmithTaking");
                            break;
                        case 1:
                            anim.Play("Smith2Taking");
                            break;
                        case 2:
                            anim.Play("Smith3Taking");
                            break;
                        case 3:
                            anim.Play("Smith4Taking");
                            break;
                        case 4:
                            anim.Play("Smith05Taking");
                            break;
                        case 5:
                            if(Singleton<GameHandler>.Instance.IsFair())
                                anim.Play("FairSmithTaking");
                            else
                                anim.Play("Smith6Taking");
                            break;
                        case 6:
                            anim.Play("Smith7Taking");
                            break;
                        case 7:
                            anim.Play("Smith8Taking");
                            break;
                    }
                    workTimer -= Time.deltaTime * 30;
                    if (workTimer <= 0)
                    {
                        // Capacity drops by one, and SetSprite refreshes the stock's look to match
                        // the new count.
                        workObject.GetComponent<FurnitureScript>().capacity--;
                        workObject.GetComponent<FurnitureScript>().SetSprite();
                        // From a log stash (moveInt 15), the smith takes a log, gives back one
                        // LOGS resource outside the second fair, and heads for a wood bench with
                        // moveInt 16, but only if FindObject found one.
                        if(moveInt == 15)
                        {
                            if (!Singleton<GameHandler>.Instance.IsSecondFair())
                                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.LOGS, -1, true);

                            StopWorking(false);
                            carrying = true;
                            carryInt = 1;
                            FindObject("workbench", FurnitureTypes.WOODWORKBENCH);
                            if (workObject != null)
                            {
                                state = States.MOVING;
                                moveInt = 16;
                            }
                        }
                        else
                        {
                            // Any other stock sends the smith, carrying produce, to a fireplace
                            // with moveInt 10 to cook it.
                            StopWorking(false);
                            FindObject("workbench", FurnitureTypes.FIREPLACE);
                            state = States.MOVING;
                            moveInt = 10;
                            carryingProducts = true;
                            defective = false;
                        }
                    }
                }
                break;
            case States.COOKING:
                // Cooking runs only at a fireplace, with a 300 budget drained at 30 per second.
                if (workObject != null && workObject.GetComponent<FurnitureScript>().state == FurnitureTypes.FIREPLACE)
                {
                    if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    {
                        anim.Play("OscarCooking");
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            anim.Play("SmithCooking");
                            break;
                        case 1:
                            anim.Play("Smith2Cooking");
                            break;
                        case 2:
                            anim.Play("Smith3Cooking");
                            break;
                        case 3:
                            anim.Play("Smith4Cooking");
                            break;
                        case 4:
                            anim.Play("Smith05Cooking");
                            break;
                        case 5:
                            anim.Play("Smith6Cooking");
                            break;
                        case 6:
                            anim.Play("Smith7Cooking");
                            break;
                        case 7:
                            anim.Play("Smith8Cooking");
                            break;
                    }
                    workTimer -= Time.deltaTime * 30;
                    if (workTimer <= 0)
                    {
                            // After cooking, the smith stops work, clears carryingProducts and
                            // marks carryingFood before deciding where the dish goes.
                            StopWorking(false);
                            workAnim = false;
                            carryingProducts = false;
                            carryingFood = true;
                        // At satiety 30 or below, the smith eats the dish itself; above that, it
                        // walks to a table to leave it with moveInt 12.
                        if(satiety <= 30)
                        {
                            TryToEat();
                        }
                        else
                        {
                            FindTable();
                            moveInt = 12;
                            state = States.MOVING;
                        }
                        
                    }
                }
                break;

            case States.EATING:
                // Eating clips vary by tiredness (sleep and satiety both above 20), by food state
                // and by mining gear, using Mine clips when mining equipment is on.
                if(sleep > 20 && satiety > 20)
                {
                    if((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    {
                        anim.Play(foodState == FoodStates.NORMAL ? 
                                 (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "OscarEating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "MineEating" : "SmithEating")) : 
                                 (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "OscarEatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "MineEatingBad" : "SmithEatingBad")));
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "SmithEating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "MineEating" : "SmithEating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "SmithEatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "MineEatingBad" : "SmithEatingBad")));

                            break;
                        case 1:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith2Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine2Eating" : "Smith2Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith2EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine2EatingBad" : "Smith2EatingBad")));

                            break;
                        case 2:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith3Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine3Eating" : "Smith3Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith3EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine3EatingBad" : "Smith3EatingBad")));
                            break;
                        case 3:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith4Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine4Eating" : "Smith4Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith4EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine4EatingBad" : "Smith4EatingBad")));
                            break;
                        case 4:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith05Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine5Eating" : "Smith05Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith05EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine5EatingBad" : "Smith05EatingBad")));
                            break;
                        case 5:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith6Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine6Eating" : "Smith6Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith6EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine6EatingBad" : "Smith6EatingBad")));
                            break;
                        case 6:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith7Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine7Eating" : "Smith7Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith7EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine7EatingBad" : "Smith7EatingBad")));
                            break;
                        case 7:
                            anim.Play(foodState == FoodStates.NORMAL ?
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith8Eating" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine8Eating" : "Smith8Eating")) :
                                     (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "Smith8EatingBad" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "Mine8EatingBad" : "Smith8EatingBad")));
                            break;
                    }
                }
                else
                {
                    if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    {
                        anim.Play(foodState == FoodStates.NORMAL ?
                                 (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "OscarEatingTired" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "MineEatingTired" : "OscarEatingTired")) :
                                 (equipment.equipmentType != Equipment.EquipmentTypes.MINING ? "OscarEatingBadTired" : (equipment.equipmentType == Equipment.EquipmentTypes.MINING ? "MineEatingBadTired" : "OscarEatingBadTired")));
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "SmithEatingTired" : "SmithEatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "MineEatingTired" : "MineEatingBadTired");
                            break;
                        case 1:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith2EatingTired" : "Smith2EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine2EatingTired" : "Mine2EatingBadTired");
                            break;
                        case 2:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith3EatingTired" : "Smith3EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine3EatingTired" : "Mine3EatingBadTired");
                            break;
                        case 3:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith4EatingTired" : "Smith4EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine4EatingTired" : "Mine4EatingBadTired");
                            break;
                        case 4:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith05EatingTired" : "Smith05EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine5EatingTired" : "Mine5EatingBadTired");
                            break;
                        case 5:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith6EatingTired" : "Smith6EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine6EatingTired" : "Mine6EatingBadTired");
                            break;
                        case 6:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith7EatingTired" : "Smith7EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine7EatingTired" : "Mine7EatingBadTired");
                            break;
                        case 7:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Smith8EatingTired" : "Smith8EatingBadTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(foodState == FoodStates.NORMAL ? "Mine8EatingTired" : "Mine8EatingBadTired");
                            break;
                    }
                }
                if (workObject != null)
                {
                    // The meal counts down only on a chair-tagged object, at 30 per second, with
                    // the smith facing the chair.
                    if (workObject.tag == "chair")
                    {
                        transform.eulerAngles = new Vector3(0, workObject.transform.eulerAngles.y, 0f);
                        workTimer -= Time.deltaTime * 30;
                        if (workTimer <= 0)
                        {
                            // Finishing resets the budget, drops the carried food and stops work
                            // before the food effect is applied.
                            workTimer = maxWorkTimer;
                            carryingFood = false;
                            food = null;
                            StopWorking(false);
                            // Normal food, or any food with the IRONGUTS trait, removes HUNGRY,
                            // fills satiety to maximum, records the current day and adds FULL.
                            if (foodState == FoodStates.NORMAL || trait.type == TraitsType.IRONGUTS)
                            {
                                if (HasModifier(ModifiersType.HUNGRY)) 
                                {
                                    Modifier modifier = modifiers.Find(x => x.type == ModifiersType.HUNGRY);
                                    modifiers.Remove(modifier);
                                }
                                satiety = maxsatiety;
                                lastTimeAte = SerializedSingleton<DayNightHandler>.Instance.Days;
                                AddModifier(ModifiersType.FULL);
                                SetEmotions(8);
                            }
                            else 
                            {

                                // Bad food removes FULL, deals 20 damage through GetDamage(20,
                                // true), shows emotion 1 and adds POISONED.
                                if (HasModifier(ModifiersType.FULL))
                                {
                                    Modifier modifier = modifiers.Find(x => x.type == ModifiersType.FULL);
                                    modifiers.Remove(modifier);
                                }
                                GetDamage(20, true);
                                SetEmotions(1);
                                AddModifier(ModifiersType.POISONED, false);
                            }
                        }

                    }
                }
                break;

            case States.TRAINING:
                // Training runs only at a punching bag; types 4 to 7 all share the type-4 fighting
                // clip.
                if (workObject != null && workObject.GetComponent<FurnitureScript>().state == FurnitureTypes.PUNCHINGBAG)
                {
                    switch (type)
                    {
                        case 0:
                            anim.Play(sleep > 20 && satiety > 20 ? "SmithFighting" : "SmithFightingTired");
                            break;
                        case 1:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith2Fighting" : "Smith2FightingTired");
                            break;
                        case 2:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith3Fighting" : "Smith3FightingTired");
                            break;
                        case 3:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith4Fighting" : "Smith4FightingTired");
                            break;
                        case 4:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith05Fighting" : "Smith05FightingTired");
                            break;
                        case 5:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith05Fighting" : "Smith05FightingTired");
                            break;
                        case 6:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith05Fighting" : "Smith05FightingTired");
                            break;
                        case 7:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith05Fighting" : "Smith05FightingTired");
                            break;
                    }
                    transform.eulerAngles = new Vector3(0, workObject.transform.eulerAngles.y, 0f);
                    // Rested smiths train at BasicWorkTime per second, and tired ones at a flat
                    // 20.
                    workTimer -= Time.deltaTime * (sleep > 20 ? BasicWorkTime() : 20);
                    if (workTimer <= 0)
                    {
                        // A finished session grants TRAINED and emotion 8, restores the budget and
                        // stops work.
                        AddModifier(ModifiersType.TRAINED);
                        SetEmotions(8);
                        workTimer = maxWorkTimer;
                        StopWorking(false);
                    }
                }
                break;
            case States.FIGHTING:
                // Fighting resets rotation to face 0 and leaves animation to FightingAnimation,
                // with no timer.
                transform.eulerAngles = new Vector3(0, 0, 0f);
                FightingAnimation();
                break;

            case States.ITCHING:
                // Itching plays an ill clip when ill and otherwise a tired or rested clip; type
                // 4's tired clip is played by the name shown.
                if (Ill())
                {
                    switch (type)
                    {
                        case 0:
                            anim.Play("SmithItchIll");
                            break;
                        case 1:
                            anim.Play("Smith2ItchIll");
                            break;
                        case 2:
                            anim.Play("Smith3ItchIll");
                            break;
                        case 3:
                            anim.Play("Smith4ItchIll");
                            break;
                        case 4:
                            anim.Play("Smith05ItchIll");
                            break;
                        case 5:
                            anim.Play("Smith6ItchIll");
                            break;
                        case 6:
                            anim.Play("Smith7ItchIll");
                            break;
                        case 7:
                            anim.Play("Smith8ItchIll");
                            break;
                    }
                }
                else
                {

                    if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    {
                        anim.Play(sleep > 20 && satiety > 20 ? "OscarItch" : "OscarItchTired");
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            anim.Play(sleep > 20 && satiety > 20 ? "SmithItch" : "SmithItchTired");
                            break;
                        case 1:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith2Itch" : "Smith2ItchTired");
                            break;
                        case 2:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith3Itch" : "Smith3ItchTired");
                            break;
                        case 3:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith4Itch" : "Smith4ItchTired");
                            break;
                        case 4:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith05Itch" : "Smith05tchTired");
                            break;
                        case 5:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith6Itch" : "Smith6ItchTired");
                            break;
                        case 6:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith7Itch" : "Smith7ItchTired");
                            break;
                        case 7:
                            anim.Play(sleep > 20 && satiety > 20 ? "Smith8Itch" : "Smith8ItchTired");
                            break;
                    }
                }
                // The itch timer drains at 30 per second. Only queued futureWork ends it; without
                // it the state stays ITCHING and the timer keeps falling.
                workTimer -= Time.deltaTime * 30;
                if (workTimer <= 0 && futureWork)
                {
                    // The hand-off sends the smith to futureObject with futureInt as the arrival
                    // case and clears futureWork.
                    workObject = futureObject;
                    target = workObject.transform.position;
                    state = States.MOVING;
                    moveInt = futureInt;
                    futureWork = false;
                }
                break;

            case States.SCARED:
                // Scared uses the same ill, tired and mining-gear clip choice as the other
                // reaction states.
                if (Ill())
                {
                    switch (type)
                    {
                        case 0:
                            anim.Play("SmithFearIll");
                            break;
                        case 1:
                            anim.Play("Smith2FearIll");
                            break;
                        case 2:
                            anim.Play("Smith3FearIll");
                            break;
                        case 3:
                            anim.Play("Smith4FearIll");
                            break;
                        case 4:
                            anim.Play("Smith05FearIll");
                            break;
                        case 5:
                            anim.Play("Smith6FearIll");
                            break;
                        case 6:
                            anim.Play("Smith7FearIll");
                            break;
                        case 7:
                            anim.Play("Smith8FearIll");
                            break;
                    }
                }
                else
                {
                    if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    {
                        anim.Play(sleep > 20 && satiety > 20 ? "OscarFear" : "OscarFearTired");
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "SmithFear" : "SmithFearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "MineFear" : "MineFearTired");
                            break;
                        case 1:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith2Fear" : "Smith2FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine2Fear" : "Mine2FearTired");
                            break;
                        case 2:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith3Fear" : "Smith3FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine3Fear" : "Mine3FearTired");
                            break;
                        case 3:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith4Fear" : "Smith4FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine4Fear" : "Mine4FearTired");
                            break;
                        case 4:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith05Fear" : "Smith05FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine5Fear" : "Mine5FearTired");
                            break;
                        case 5:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith6Fear" : "Smith6FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine6Fear" : "Mine6FearTired");
                            break;
                        case 6:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith7Fear" : "Smith7FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine7Fear" : "Mine7FearTired");
                            break;
                        case 7:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith8Fear" : "Smith8FearTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine8Fear" : "Mine8FearTired");
                            break;
                    }
                }
                // As with itching, only queued futureWork leaves SCARED when the timer runs out.
                workTimer -= Time.deltaTime * 30;
                if (workTimer <= 0 && futureWork)
                {
                    workObject = futureObject;
                    target = workObject.transform.position;
                    state = States.MOVING;
                    moveInt = futureInt;
                    futureWork = false;
                }
                break;
            case States.MINEEATING:
                // MINEEATING only picks a clip; no timer or exit is handled here.
                if (Ill())
                {
                    switch (type)
                    {
                        case 0:
                            anim.Play("SmithShroomIll");
                            break;
                        case 1:
                            anim.Play("Smith2ShroomIll");
                            break;
                        case 2:
                            anim.Play("Smith3ShroomIll");
                            break;
                        case 3:
                            anim.Play("Smith4ShroomIll");
                            break;
                        case 4:
                            anim.Play("Smith05ShroomIll");
                            break;
                        case 5:
                            anim.Play("Smith6ShroomIll");
                            break;
                        case 6:
                            anim.Play("Smith7ShroomIll");
                            break;
                        case 7:
                            anim.Play("Smith8ShroomIll");
                            break;
                    }
                }
                else
                {
                    if (Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial())
                    {
                        if (type == 0)
                        {
                            anim.Play(sleep > 20 && satiety > 20 ? "OscarShroom" : "OscarShroomTired");
                            // This break leaves the whole state case, so the festive type 0 clip
                            // is not overwritten by the regular table below.
                            break;
                        }
                    }
                    switch (type)
                    {
                        case 0:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "SmithShroom" : "SmithShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "MineShroom" : "MineShroomTired");
                            break;
                        case 1:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith2Shroom" : "Smith2ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine2Shroom" : "Mine2ShroomTired");
                            break;
                        case 2:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith3Shroom" : "Smith3ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine3Shroom" : "Mine3ShroomTired");
                            break;
                        case 3:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith4Shroom" : "Smith4ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine4Shroom" : "Mine4ShroomTired");
                            break;
                        case 4:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith05Shroom" : "Smith05ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine5Shroom" : "Mine5ShroomTired");
                            break;
                        case 5:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith6Shroom" : "Smith6ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine6Shroom" : "Mine6ShroomTired");
                            break;
                        case 6:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith7Shroom" : "Smith7ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine7Shroom" : "Mine7ShroomTired");
                            break;
                        case 7:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith8Shroom" : "Smith8ShroomTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine8Shroom" : "Mine8ShroomTired");
                            break;
                    }
                }
                break;

            case States.PRAYING:
                // Praying picks its clip by illness, festive type 0, tiredness and mining gear,
                // like the other reaction states.
                if (Ill())
                {
                    switch (type)
                    {
                        case 0:
                            anim.Play("SmithPrayIll");
                            break;
                        case 1:
                            anim.Play("Smith2PrayIll");
                            break;
                        case 2:
                            anim.Play("Smith3PrayIll");
                            break;
                        case 3:
                            anim.Play("Smith4PrayIll");
                            break;
                        case 4:
                            anim.Play("Smith05PrayIll");
                            break;
                        case 5:
                            anim.Play("Smith6PrayIll");
                            break;
                        case 6:
                            anim.Play("Smith7PrayIll");
                            break;
                        case 7:
                            anim.Play("Smith8PrayIll");
                            break;
                    }
                }
                else
                {
                    if ((Singleton<GameHandler>.Instance.IsChristmas() || Singleton<GameHandler>.Instance.IsFatherTutorial()) && type == 0)
                    { 
                        anim.Play(sleep > 20 && satiety > 20 ? "OscarPray" : "OscarPrayTired");
                    }
                    else
                    switch (type)
                    {
                        case 0:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "SmithPray" : "SmithPrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "MinePray" : "MinePrayTired");
                            break;
                        case 1:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith2Pray" : "Smith2PrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine2Pray" : "Mine2PrayTired");
                            break;
                        case 2:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith3Pray" : "Smith3PrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine3Pray" : "Mine3PrayTired");
                            break;
                        case 3:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith4Pray" : "Smith4PrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine4Pray" : "Mine4PrayTired");
                            break;
                        case 4:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith05Pray" : "Smith05PrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine5Pray" : "Mine5PrayTired");
                            break;
                        case 5:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith6Pray" : "Smith6PrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine6Pray" : "Mine6PrayTired");
                            break;
                        case 6:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith7Pray" : "Smith7PrayTired");
                            else if (equipment.equipmentType == Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Mine7Pray" : "Mine7PrayTired");
                            break;
                        case 7:
                            if (equipment.equipmentType != Equipment.EquipmentTypes.MINING) anim.Play(sleep > 20 && satiety > 20 ? "Smith8Pray" : "Smith8PrayTired");
                            else if(equipment.equipmentType == Equipment.EquipmentTypes.MINING)anim.Play(sleep > 20 && satiety > 20 ? "Mine8Pray" : "Mine8PrayTired");
                            break;
                    }
                }
                // Prayer drains at 30 per second; on completion it shows emotion 8 and lowers
                // annoyance by one.
                workTimer -= Time.deltaTime * 30;
                if (workTimer <= 0)
                {
                    if(state == States.PRAYING)
                    {
                        SetEmotions(8);
                        AnnoyanceController(-1);
                    }
                    // Unlike itching and scared, praying also checks futureObject for null and
                    // falls back to StopWorking when nothing is queued.
                    if (futureWork && futureObject != null)
                    {
                        workObject = futureObject;
                        target = workObject.transform.position;
                        state = States.MOVING;
                        moveInt = futureInt;
                        futureWork = false;
                    }
                    else
                    {
                        StopWorking(false);
                    }
                }
                break;
            case States.DEATH:
                // Death plays a per-type clip; type 4 uses the name without the leading zero used
                // by its other clips.
                switch (type)
                {
                    case 0:
                        anim.Play("SmithDeath");
                        break;
                    case 1:
                        anim.Play("Smith2Death");
                        break;
                    case 2:
                        anim.Play("Smith3Death");
                        break;
                    case 3:
                        anim.Play("Smith4Death");
                        break;
                    case 4:
                        anim.Play("Smith5Death");
                        break;
                    case 5:
                        anim.Play("Smith6Death");
                        break;
                    case 6:
                        anim.Play("Smith7Death");
                        break;
                    case 7:
                        anim.Play("Smith8Death");
                        break;
                }
                break;
        }
        // Sprite colour is updated every frame that reaches the end, whatever the state.
        SpriteColorController();
        // The needs, salary and equipment controllers are skipped at the fair, in the father
        // tutorial, while leaving and while an action is pending, so sleep and satiety do not
        // change then.
        if (!Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsFatherTutorial() && !leaving && actionInt < 1)
        {
            SleepController();
            SatietyController();
            ModifiersController();
            SalaryController();
            EquipmentController();
        }
    }
}
