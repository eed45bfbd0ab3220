/*
 * Drives one customer NPC each frame: it walks the NPC to its door position, runs the one-time
 * arrival logic, drains patience while the NPC waits, and walks it away to be destroyed or sent
 * back into the queue. Update switches on the state field through MOVING, WAITING and RETURNING.
 * It reads and writes shared state on the GameHandler, DialogueManager, FactionScript,
 * QuestsHandler and SpawnHandler singletons. Arrived must run only once per visit; uiArrived
 * guards this, because Update calls Arrived only while that flag is false. SetEmotions starts the
 * short emotion display that Update counts down.
 */
using DG.Tweening;
using Sirenix.OdinInspector;
using Sirenix.Serialization;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public partial class NPCScript : SerializedMonoBehaviour
{
    /// <summary>
    /// Runs the one-time effects when the NPC first reaches the door: an arrival sound, the complex
    /// menu for UNIQUE customers, a guessing dialogue at the fair, and a tutorial step. At the end
    /// it raises the flags that keep Update from calling it again.
    /// </summary>
    private void Arrived()
    {
        // The count check stops Random.Range(0, 0) from indexing an empty list.
        if (arrivalSounds.Count > 0)
        {
            thissource.PlayOneShot(arrivalSounds[Random.Range(0, arrivalSounds.Count)]);
        }
        if (title == Titles.UNIQUE)
        {
            Singleton<GameHandler>.Instance.LoadComplexMenu(this, itemsFolder);
        }
        if (guessing && Singleton<GameHandler>.Instance.IsFair())
        {
            // TryGetValue hands back the list stored in the dictionary, so removing paths below
            // also shrinks that stored list for every later NPC of this faction.
            List<string> paths;
            List<string> removePaths = new();
            if (guessingDialoguePaths.TryGetValue(faction.faction, out paths))
            {
                foreach (string path in paths)
                {
                    if (Singleton<DialogueManager>.Instance.IsDialogueShown(path))
                    {
                        removePaths.Add(path);
                    }
                }

                // Shown paths are collected first and removed in a second loop, because removing
                // from a List while a foreach walks it throws InvalidOperationException.
                foreach (string removePath in removePaths)
                {
                    paths.Remove(removePath);
                }

                // If every guessing dialogue for the faction has already been shown, the NPC stops
                // guessing and is served like a normal customer.
                if (paths.Count > 0)
                {
                    // Outside the second fair, every item this guessing NPC asks for is set to
                    // cost 5.
                    if (!Singleton<GameHandler>.Instance.IsSecondFair())
                    {
                        foreach (Item item in items)
                        {
                            item.cost = 5;
                        }
                    }
                    Singleton<DialogueManager>.Instance.LoadDialogue(paths[Random.Range(0, paths.Count)]);
                    Singleton<DialogueManager>.Instance.DialogueOpener(this);
                }
                else guessing = false;
            }
        }

        // During the father tutorial, an open dialogue at task 2001 is moved on to its next line
        // as soon as a customer arrives.
        if (Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            if (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE)
            {
                if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2001)
                {
                    Singleton<DialogueManager>.Instance.DialogueNext(_cutScene: false);
                }
            }
        }

        queueArrived = true;
        uiArrived = true;
    }

    /// <summary>
    /// Exposes the current state without letting callers change it.
    /// </summary>
    public States GetState()
    {
        return state;
    }

    /// <summary>
    /// Runs once per frame. An open dialogue outside the fair and tutorial freezes every NPC except
    /// the campaign merchant; otherwise the state machine moves, animates and times the NPC.
    /// </summary>
    private void Update()
    {
        if (thissource != null)
        {
            // Audio pitch follows the game speed, so sounds slow down or speed up with it; only
            // type-1 French NPCs with no title keep normal pitch.
            if (type == 1 && title == Titles.NONE && faction.faction == FactionsEnum.FRANCE)
                thissource.pitch = 1;
            else
                thissource.pitch = Time.timeScale;
        }
        // The emotion timer drops by 60 per second and falls back to unscaled time while the game
        // is paused, so an emotion still expires. With the 100 set in SetEmotions it lasts about
        // 1.7 seconds.
        if (emotions)
        {
            if (Time.timeScale == 0)
                emotionsTimer -= Time.unscaledDeltaTime * 60f;
            else
                emotionsTimer -= Time.deltaTime * 60f;
            if (emotionsTimer <= 0)
                emotions = false;
        }
        // Only the x axis is compared. The test uses "<= 0" because MoveTowards places the NPC
        // exactly on doorPos once the remaining distance is within one step.
        arrived = Vector3.Distance(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z)) <= 0;
        if (!Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsTutorial())
        {
            // While a dialogue is open the animator runs on unscaled time and the rest of Update
            // is skipped, so the NPC idles even if timeScale is 0.
            if (Singleton<GameHandler>.Instance.IsDialogueOpen() && title != Titles.CAMPAIGNMERCHANT)
            {
                anim.updateMode = AnimatorUpdateMode.UnscaledTime;
                WaitingAnimation(faction.faction);
                return;
            }
            else
                anim.updateMode = AnimatorUpdateMode.Normal;
        }
        switch (state)
        {
            case States.MOVING:
                if (!leaving)
                {
                    // The campaign merchant keeps walking on unscaled time while a dialogue is
                    // open, since the early return above does not apply to it.
                    if (title == Titles.CAMPAIGNMERCHANT && Singleton<GameHandler>.Instance.IsDialogueOpen())
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.unscaledDeltaTime);
                    else
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(doorPos, transform.position.y, transform.position.z), speed * Time.deltaTime);

                    // Facing is yaw 0 when the NPC is right of the door and yaw 180 when it is
                    // left. Exactly at the door, ordinary NPCs face 180, while campaign and unique
                    // merchants face 0.
                    if (title != Titles.CAMPAIGNMERCHANT && title != Titles.UNIQUE)
                        transform.eulerAngles = new Vector3(0, transform.position.x - doorPos > 0 ? 0 : 180, 0);
                    else
                        transform.eulerAngles = new Vector3(0, transform.position.x - doorPos >= 0 ? 0 : 180, 0);
                }
                if (arrived)
                {
                    // In the tutorial, an arriving NPC is only processed while the current
                    // dialogue task is 5, 9 or 16; at any other task it falls through to the
                    // tutorial branch below.
                    if (!Singleton<GameHandler>.Instance.tutorial || (Singleton<GameHandler>.Instance.tutorial && (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 5 || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 9 || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 16)))
                    {
                        // An NPC returning to repay a debt skips the ordering flow and hands
                        // control to the DebtReturning coroutine.
                        if (debtReturning)
                        {
                            state = States.WAITING;
                            StartCoroutine(DebtReturning());
                        }
                        else if (!Singleton<GameHandler>.Instance.forbiddenTitles.Contains(title))
                        {
                            // uiArrived is false only on the first arrived frame, so the offer
                            // coroutines and Arrived start once. items[0] requires the NPC to hold
                            // at least one item.
                            if (!uiArrived)
                            {
                                if (items[0].InDebt())
                                    StartCoroutine(DebtOffer());
                                else if (items[0].costType == CostTypes.VEGETABLES)
                                    StartCoroutine(VegetablesOffer());
                                Arrived();
                            }

                            if (guessing)
                                WaitingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                            else
                                WaitingAnimation(faction.faction);
                            if (!Singleton<GameHandler>.Instance.tutorial)
                            {
                                if (!Singleton<GameHandler>.Instance.IsFatherTutorial() || (Singleton<GameHandler>.Instance.IsFatherTutorial() && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(4)))
                                {
                                    // && binds tighter than ||, so patience drains when no menu is
                                    // open or the open menu is neither a dialogue, a decision choice
                                    // nor a complex order; mixed and campaign merchants never lose
                                    // patience here.
                                    if ((!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.COMPLEXORDER) && (title != Titles.MIXEDMERCHANT && title != Titles.CAMPAIGNMERCHANT) && !debtReturning && !leaving)
                                    {
                                        // Patience drains 30 units per second and pauses while
                                        // dialogueHelper is set. For example, 300 units would run
                                        // out in 10 seconds.
                                        if (!dialogueHelper)
                                            waitingTimer -= Time.deltaTime * 30f;
                                        if (waitingTimer <= 0)
                                        {
                                            // Running out of patience while still ordering sends
                                            // the NPC away displeased and marks its emotion
                                            // animation as shown.
                                            SetReturning();
                                            emotionsInt = CustomerEmotions.DISPLEASED;
                                            AnimShown();
                                        }
                                    }
                                }
                            }
                            // Once any of this NPC's items is in GameHandler's item list, the
                            // order counts as taken and the NPC switches to WAITING.
                            if (items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)))
                            {
                                state = States.WAITING;
                            }
                        }
                        else
                        {
                            // An NPC whose title is forbidden leaves at once, displeased, with a
                            // sound chosen by gender. Genders other than male and female play no
                            // sound.
                            SetReturning();
                            SetEmotions(CustomerEmotions.DISPLEASED);
                            thissource.Stop();
                            switch (gender)
                            {
                                case Gender.MALE:
                                    thissource.PlayOneShot(displeasedSounds[Random.Range(0, displeasedSounds.Count)]);
                                    break;
                                case Gender.FEMALE:
                                    thissource.PlayOneShot(displeasedSoundsWoman[Random.Range(0, displeasedSoundsWoman.Count)]);
                                    break;
                            }
                        }
                    }
                    else
                    {
                        // Outside the father tutorial, reaching the door advances a dialogue at
                        // task 3 and performs a dialogue at task 8.
                        if (!Singleton<GameHandler>.Instance.IsFatherTutorial())
                        {
                            if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 3)
                                Singleton<DialogueManager>.Instance.DialogueNext(_cutScene: false);
                            if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 8)
                                Singleton<DialogueManager>.Instance.DialogueDoTask();
                        }
                        if (guessing)
                            WaitingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                        else
                            WaitingAnimation(faction.faction);
                    }
                }
                else
                {
                    // A leaving NPC that has not yet been switched to RETURNING stands in its
                    // waiting pose instead of walking.
                    if (!leaving)
                    {
                        if (guessing)
                            WalkingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                        else
                            WalkingAnimation(faction.faction);
                    }
                    else
                    {
                        if (guessing)
                            WaitingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                        else
                            WaitingAnimation(faction.faction);
                    }

                }
                break;

            case States.RETURNING:
                // On entering RETURNING, one reaction animation plays before the NPC walks away.
                // Here animShown is set only for NONE.
                if (!animShown)
                {
                    // The emotion checks rely on the enum's numeric order: values at or below
                    // ANGRY, and PLEASED, get the happy animation. Values above ANGRY, other than
                    // PLEASED and NONE, get the angry one.
                    if (emotionsInt <= CustomerEmotions.ANGRY || emotionsInt == CustomerEmotions.PLEASED)
                    {
                        if (guessing)
                            HappyAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                        else
                            HappyAnimation(faction.faction);
                    }
                    if (emotionsInt > CustomerEmotions.ANGRY && emotionsInt != CustomerEmotions.PLEASED && emotionsInt != CustomerEmotions.NONE)
                    {
                        if (guessing)
                            AngryAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                        else
                            AngryAnimation(faction.faction);
                    }
                    else if (emotionsInt == CustomerEmotions.NONE)
                    {
                        animShown = true;
                    }
                }
                else
                {
                    // The campaign merchant stops walking away while a dialogue menu is open; all
                    // other NPCs keep moving.
                    if (title != Titles.CAMPAIGNMERCHANT || !Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE)
                    {
                        transform.position = Vector3.MoveTowards(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z), speed * Time.deltaTime);
                        transform.eulerAngles = new Vector3(0, transform.position.x - awayPos > 0 ? 0 : 180, 0);
                        // NPCs with no emotion, or a displeased or faction-minus emotion, walk
                        // away empty-handed; all others use the carrying animation.
                        if (emotionsInt == CustomerEmotions.NONE || emotionsInt == CustomerEmotions.DISPLEASED || emotionsInt == CustomerEmotions.BANDITSMINUS || emotionsInt == CustomerEmotions.CHURCHMINUS || emotionsInt == CustomerEmotions.WITCHESMINUS || emotionsInt == CustomerEmotions.ENGLANDMINUS || emotionsInt == CustomerEmotions.FRANCEMINUS)
                        {
                            if (guessing)
                                WalkingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                            else
                                WalkingAnimation(faction.faction);
                        }
                        else
                        {
                            if (guessing)
                                CarryingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                            else
                                CarryingAnimation(faction.faction);
                        }

                        if (Vector3.Distance(transform.position, new Vector3(awayPos, transform.position.y, transform.position.z)) <= 0)
                        {
                            // A debt-returning NPC with no emotion waits off-screen until
                            // debtTimer, which drops by 60 per second, reaches zero. It then
                            // rejoins the queue once and walks back.
                            if (emotionsInt == CustomerEmotions.NONE && debtReturning)
                            {
                                debtTimer -= 60f * Time.deltaTime;
                                if (debtTimer <= 0)
                                {
                                    if (!Singleton<GameHandler>.Instance.queue.Contains(this))
                                        Singleton<GameHandler>.Instance.queue.Add(this);
                                    QueueSetter();
                                    state = States.MOVING;
                                }
                            }
                            else
                            {
                                // If any smith has the GOODNEWS modifier, Random.Range(1, 101)
                                // yields 1 to 100, so values of 10 or less give a 10 percent
                                // chance of an immediate spawn.
                                if (Singleton<GameHandler>.Instance.smiths.Find(x => x.HasModifier(ModifiersType.GOODNEWS)) != null)
                                {
                                    int random = Random.Range(1, 101);
                                    if (random <= 10)
                                        SerializedSingleton<SpawnHandler>.Instance.SpawnImmediately(false);
                                }
                                // The NPC's bar object is destroyed along with the NPC so it is
                                // not left behind.
                                if (npcBarThis != null)
                                    Destroy(npcBarThis.gameObject);
                                Destroy(gameObject);
                            }
                        }
                    }
                }
                break;
            case States.WAITING:
                // If the NPC has been moved off the door, it goes back to MOVING unless it is
                // leaving for a reason other than a debt return.
                if (!arrived)
                {
                    if (!leaving || debtReturning)
                        state = States.MOVING;
                }
                else
                {
                    if (guessing)
                        WaitingAnimation(Singleton<FactionScript>.Instance.currentFaction.faction);
                    else
                        WaitingAnimation(faction.faction);
                    if (!Singleton<GameHandler>.Instance.tutorial)
                    {
                        if (!Singleton<GameHandler>.Instance.IsFatherTutorial() || (Singleton<GameHandler>.Instance.IsFatherTutorial() && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(4)))
                        {
                            // Unlike the MOVING check, only dialogue and decision-choice menus
                            // pause patience here, and dialogueHelper does not stop the drain.
                            if (!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE)
                            {
                                if (title != Titles.MIXEDMERCHANT && title != Titles.CAMPAIGNMERCHANT)
                                    waitingTimer -= Time.deltaTime * 30f;
                            }
                        }
                    }
                    // This timeout check sits outside the tutorial gate, so a timer already at or
                    // below zero fires even in the tutorial.
                    if (waitingTimer <= 0)
                    {
                        // Any smith still holding one of this NPC's items is cleared.
                        foreach (GameObject go in GameObject.FindGameObjectsWithTag("smith"))
                        {
                            SmithScript _smithScript = go.GetComponent<SmithScript>();
                            if (_smithScript.item != null)
                            {
                                if (items.Any(item => _smithScript.item == item))
                                    _smithScript.item = null;
                            }
                        }

                        // A statistics entry is created or updated for the title of every ordinary
                        // customer, using its first item.
                        if (title != Titles.CAMPAIGNMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.TUTORIALMERCHANT && title != Titles.UNIQUE && title != Titles.VLAD)
                        {
                            if (Singleton<GameHandler>.Instance.stats.Find(x => x.owner == title) == null)
                                Singleton<GameHandler>.Instance.stats.Add(new Statistics(items[0], true));
                            else
                                Singleton<GameHandler>.Instance.stats.Find(x => x.owner == title).AddItem(items[0], true);
                        }
                        // The NPC's items are taken out of GameHandler's item list so the failed
                        // order no longer counts as active.
                        if (items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)))
                        {
                            foreach (Item i in items)
                            {
                                Singleton<GameHandler>.Instance.items.Remove(i);
                            }
                        }
                        // A failed UNIQUE customer is handled by GameHandler.FailComplex; every
                        // other customer goes through Displeased.
                        if (title == Titles.UNIQUE)
                            Singleton<GameHandler>.Instance.FailComplex(this);
                        else Displeased();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Shows an emotion for about 1.7 seconds, counted down by Update at 60 units per second, and
    /// stores which emotion it was for the RETURNING animations.
    /// </summary>
    public void SetEmotions(CustomerEmotions _emotions)
    {
        emotions = true;
        emotionsTimer = 100f;
        emotionsInt = _emotions;
    }
}
