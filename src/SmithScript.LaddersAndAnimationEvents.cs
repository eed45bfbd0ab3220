/*
 * Picks furniture and ladders for the smith, moves it between floors, and handles the per-strike
 * effects of its work animations. FindObject and ObjectExists choose a free piece of furniture of
 * a given type. When it sits on another floor, FindObject sets ladderState and calls FindLadder,
 * which picks a ladder or door starting on the current floor. Climbed then updates floor and
 * either climbs again, walks to the target or goes idle, so a multi-floor trip is one ladder at a
 * time. Interruptions such as Itching park the current job in the future* fields, and AteShroom
 * reads them back to resume.
 */
using System.Collections.Generic;
using DG.Tweening;
using DG.Tweening.Core;
using UnityEngine;
using UnityEngine.UI;

public partial class SmithScript : MonoBehaviour
{
    /// <summary>
    /// Returns null when nothing carries the tag or no free object has the requested state.
    /// Otherwise it starts from a random candidate and moves to any item that is strictly closer
    /// and whose floor gap is no larger. For example, with the smith on floor 1 and the pick 5
    /// units away on floor 2, an item 3 units away on floor 0 wins (gap 1 vs 1), but one 2 units
    /// away on floor 3 does not (gap 2).
    /// </summary>
    public GameObject ObjectExists(string tag, FurnitureTypes type)
    {
        var go = GameObject.FindGameObjectsWithTag(tag);
        GameObject target = null;
        if (go.Length > 0) {
            List<GameObject> availableObjects = new List<GameObject>();
            foreach (GameObject item in go) {
                if (!item.GetComponent<FurnitureScript>().occupied) {
                    if (item.GetComponent<FurnitureScript>().state == type) {
                        availableObjects.Add(item);
                    }
                }
            }
            if (availableObjects.Count > 0) {
                target = availableObjects[Random.Range(0, availableObjects.Count - 1)];
                if (target != null) {
                    foreach (GameObject item in availableObjects) {
                        if (Vector2.Distance(transform.position, item.transform.position) < Vector2.Distance(transform.position, target.transform.position) && Mathf.Abs(item.GetComponent<FurnitureScript>().floor - floor) <= Mathf.Abs(target.GetComponent<FurnitureScript>().floor - floor) && !item.GetComponent<FurnitureScript>().occupied) {
                            target = item;
                        }
                    }
                }

            }
        }

        return target;
    }

    /// <summary>
    /// Same selection as ObjectExists, but it also skips objects without a FurnitureScript and
    /// stores the choice in workObject instead of returning it.
    /// </summary>
    public void FindObject(string tag, FurnitureTypes type) {
        var gos = GameObject.FindGameObjectsWithTag(tag);
        if (gos.Length > 0) {
            List<GameObject> availableObjects = new List<GameObject>();
            foreach (var item in gos) {
                if (item.GetComponent<FurnitureScript>() != null) {
                    if (!item.GetComponent<FurnitureScript>().occupied) {
                        if (item.GetComponent<FurnitureScript>().state == type) {
                            availableObjects.Add(item);
                        }
                    }
                }
            }
            if (availableObjects.Count > 0) {
                workObject = availableObjects[Random.Range(0, availableObjects.Count - 1)];
                if (workObject != null) {
                    foreach (GameObject item in availableObjects) {
                        if (Vector2.Distance(transform.position, item.transform.position) < Vector2.Distance(transform.position, workObject.transform.position) && Mathf.Abs(item.GetComponent<FurnitureScript>().floor - floor) <= Mathf.Abs(workObject.GetComponent<FurnitureScript>().floor - floor) && !item.GetComponent<FurnitureScript>().occupied) {
                            workObject = item;
                        }
                    }
                }

            }
        }
        // When nothing matched, workObject keeps whatever it held before, and this block acts on
        // that value.
        if (workObject != null) {
            // On the same floor the smith walks straight to the object. Otherwise it only decides
            // the direction here; the walk target is set later by Climbed once the last ladder is
            // done.
            if (floor == workObject.GetComponent<FurnitureScript>().floor) {
                target = workObject.transform.position;
            }
            else {
                if (floor < workObject.GetComponent<FurnitureScript>().floor) {
                    ladderState = LadderStates.UP;
                }
                else {
                    ladderState = LadderStates.DOWN;
                }
                workToDo = true;
                SetState(States.CLIMBING);
                FindLadder();
            }
        }
    }
    /// <summary>
    /// A ladder qualifies only if its LadderScript is enabled and one of its ends is exactly the
    /// current floor, with the other end in the chosen direction. For example, going UP from floor
    /// 1 accepts a ladder with lowerFloor 1 and upperFloor 2 but not one spanning 0 to 2.
    /// </summary>
    public void FindLadder() {
        var go = FindGameObjectsByTags("ladder", "door");
        List<GameObject> availableObjects = new List<GameObject>();
        for (int i = 0; i < go.Length; i++) {
            if (go[i].GetComponent<LadderScript>().enabled) {
                if (ladderState == LadderStates.UP) {
                    if (go[i].GetComponent<LadderScript>().lowerFloor == floor && go[i].GetComponent<LadderScript>().upperFloor > floor) {
                        availableObjects.Add(go[i]);
                    }
                }
                else {
                    if (go[i].GetComponent<LadderScript>().upperFloor == floor && go[i].GetComponent<LadderScript>().lowerFloor < floor) {
                        availableObjects.Add(go[i]);
                    }
                }
            }
        }
        // If no ladder qualifies, state is set directly to IDLE rather than through SetState, and
        // workToDo stays as it was.
        if (availableObjects.Count != 0) {
            ladder = availableObjects[Random.Range(0, availableObjects.Count - 1)];
            if (ladder != null) {
                // Unlike the furniture search, ladders are compared by distance alone, since every
                // candidate already starts on this floor.
                foreach (var item in availableObjects) {
                    if (Vector2.Distance(transform.position, item.transform.position) < Vector2.Distance(transform.position, ladder.transform.position)) {
                        ladder = item;
                    }
                }
                // futureFloor records where this ladder ends; floor itself only changes when
                // Climbed runs.
                if (ladderState == LadderStates.UP) {
                    futureFloor = ladder.GetComponent<LadderScript>().upperFloor;
                }
                else {
                    futureFloor = ladder.GetComponent<LadderScript>().lowerFloor;
                }
            }
        }
        else {
            state = States.IDLE;
        }
    }

    private void ItemsChoice() {
        itemChoice = true;
    }

    private void BooksChoice() {
        bookChoice = true;
    }
    /// <summary>
    /// Rebuilds availableBooks from scratch for the given shelf, keeping only books whose readers
    /// list does not contain this smith.
    /// </summary>
    public void SetAvailableBooks(FurnitureScript _bookshelf) {
        availableBooks.Clear();
        bookshelf = _bookshelf;
        foreach (var item in bookshelf.books) {
            if (!item.readers.Contains(this)) {
                availableBooks.Add(item);
            }
        }
    }

    private void Climbed() {
        // The new floor is the ladder's far end in the current direction, which matches the
        // futureFloor chosen in FindLadder.
        floor = ladderState == LadderStates.UP ? ladder.GetComponent<LadderScript>().upperFloor : ladder.GetComponent<LadderScript>().lowerFloor;

        if (workToDo) {
            // While carrying, a missing workObject triggers FindCrate. A chest destination gets
            // its floor checked again, while other furniture is walked to with no floor check.
            if (carrying) {
                if (workObject == null) {
                    FindCrate();
                }

                else {
                    if (workObject.GetComponent<FurnitureScript>().state == FurnitureTypes.CHEST) {
                        // Still on the wrong floor, so another ladder is taken. For example, going
                        // from floor 0 to a chest on floor 2 with ladders 0–1 and 1–2 passes
                        // through here once before reaching the else branch.
                        if (workObject.GetComponent<FurnitureScript>() != null && workObject.GetComponent<FurnitureScript>().floor > floor) {
                            ladderState = LadderStates.UP;
                            FindLadder();
                        }
                        else if (workObject.GetComponent<FurnitureScript>() != null && workObject.GetComponent<FurnitureScript>().floor < floor) {
                            ladderState = LadderStates.DOWN;
                            FindLadder();
                        }
                        else {
                            // moveInt 4 is set only for the chest delivery.
                            moveInt = 4;
                            state = States.MOVING;
                            target = workObject.transform.position;
                            workToDo = false;
                        }
                    }
                    else {
                        state = States.MOVING;
                        target = workObject.transform.position;
                        workToDo = false;
                    }
                }
            }
            else {
                if (workObject != null) {
                    if (workObject.GetComponent<FurnitureScript>() != null && workObject.GetComponent<FurnitureScript>().floor > floor) {
                        ladderState = LadderStates.UP;
                        FindLadder();
                    }
                    else if (workObject.GetComponent<FurnitureScript>() != null && workObject.GetComponent<FurnitureScript>().floor < floor) {
                        ladderState = LadderStates.DOWN;
                        FindLadder();
                    }
                    else {
                        state = States.MOVING;
                        target = workObject.transform.position;
                        workToDo = false;
                    }
                }
                else {
                    state = States.MOVING;
                    workToDo = false;
                }
            }
        }
        else if (moveToDo) {
            state = States.MOVING;
            // moveToDo is cleared only after arriving on floor 0. On any other floor the flag
            // stays set, so the next Climbed call repeats this branch.
            SetMovingForMovie(finalTarget, actionInt);
            if (floor == 0) {
                moveToDo = false;
            }
        }
        else {
            state = States.IDLE;
        }
        // Runs on every path, including the ones that start another climb.
        SetBorders();
    }

    private void CarpentingSound() {
        if (woodWorking) {
            // Random.Range with int bounds excludes the upper bound, so the result is 0–3 and
            // every case has a clip; default is never reached.
            switch (Random.Range(0, 4)) {
                case 0:
                    thissource.PlayOneShot(carpenting1);
                    break;
                case 1:
                    thissource.PlayOneShot(carpenting2);
                    break;
                case 2:
                    thissource.PlayOneShot(carpenting3);
                    break;
                case 3:
                    thissource.PlayOneShot(carpenting4);
                    break;
                default:
                    break;
            }
        }
    }

    private void Yawning() {
        thissource.PlayOneShot(yawnSounds[Random.Range(0, yawnSounds.Count)]);
    }

    private void Grinding() {
        if (grindWorking) {
            // Sparkles are spawned at z = 1, keeping the smith's x and y.
            Instantiate(sparkles, new Vector3(transform.position.x, transform.position.y, 1), transform.rotation);
        }
        // Random.Range(1, 101) gives 1–100, so a roll of 10 or less is a 10% chance of an itch
        // half a second later.
        if (HasModifier(ModifiersType.CALLOSITY) && Random.Range(1, 101) <= 10) {
            Invoke(nameof(Itching), 0.5f);
        }
    }
    private void AnvilBadSound() {
        thissource.PlayOneShot(anvilBad);
    }
    private void AnvilWorking() {
        // While sleeping, the strike only adds work time, with no sparkles, sound or defect roll.
        if (state == States.SLEEPING) {
            workTimer += BasicWorkTime() + AnvilWorkTime() + 2*Singleton<GameHandler>.Instance.tentLevel;
        }
        else {

            // Reset on each strike so the sound below reflects only this strike's outcome.
            defective = false;

            Instantiate(sparkles, new Vector3(transform.position.x, transform.position.y, 1), transform.rotation);
            // Above 20 sleep, only a clumsy trait, splinters or bad ore can spoil a strike, each
            // time with a 10% chance. A spoiled strike adds its time at once, while a good one
            // goes through the AddWorktimer coroutine.
            if (sleep > 20) {
                if (trait != null && trait.type == TraitsType.CLUMSY || HasModifier(ModifiersType.SPLINTERS) || SerializedSingleton<DayNightHandler>.Instance.currentModifier.BadOre()) {
                    if (Random.Range(1, 101) <= 10) {
                        defective = true;
                        workTimer += BasicWorkTime() + AnvilWorkTime() + 2 * Singleton<GameHandler>.Instance.tentLevel;
                        // The bad-ore line is shown only when no dialogue text is currently
                        // displayed.
                        if(SerializedSingleton<DayNightHandler>.Instance.currentModifier.BadOre() && dialogueText.Length <= 0) { ShowDialogueWindow(L.G(badOreDialogues[Random.Range(0, badOreDialogues.Count)].phrase)); }
                    }
                    else {
                        StartCoroutine(AddWorktimer(BasicWorkTime() + AnvilWorkTime() + 2 * Singleton<GameHandler>.Instance.tentLevel));
                    }
                }
                else {
                    StartCoroutine(AddWorktimer(BasicWorkTime() + AnvilWorkTime() + 2 * Singleton<GameHandler>.Instance.tentLevel));
                }
            }
            else {
                // At 20 sleep or less, success needs a roll at or under sleep × 4 plus a bonus: 20
                // for agile, 5 for clumsy and 10 otherwise. With sleep 10 that is 60%, 45% or 50%.
                // A strike always succeeds when workTimer already equals maxWorkTimer.
                if ((trait != null && (trait.type == TraitsType.AGILE && Random.Range(1, 101) <= sleep * 4f + 20) || maxWorkTimer - workTimer == 0) || (!(trait != null && (trait.type == TraitsType.CLUMSY || trait.type == TraitsType.AGILE)) && Random.Range(1, 101) <= sleep * 4f + 10) || (trait != null && trait.type == TraitsType.CLUMSY && Random.Range(1, 101) <= sleep * 4f + 5) || maxWorkTimer - workTimer == 0) {
                    StartCoroutine(AddWorktimer(BasicWorkTime() + AnvilWorkTime() + 2 * Singleton<GameHandler>.Instance.tentLevel));
                }
                else {
                    workTimer += BasicWorkTime() + AnvilWorkTime() + 2 * Singleton<GameHandler>.Instance.tentLevel;
                    defective = true;
                    // A failed strike adds its time directly and is capped at maxWorkTimer.
                    if (workTimer > maxWorkTimer) { workTimer = maxWorkTimer; }
                }
            }
             

            if (defective)
            {
                thissource.PlayOneShot(anvilBad);
            }
            else
            {
                switch (Random.Range(0, 4))
                {
                    case 0:
                        thissource.PlayOneShot(anvil1);
                        break;
                    case 1:
                        thissource.PlayOneShot(anvil2);
                        break;
                    case 2:
                        thissource.PlayOneShot(anvil3);
                        break;
                    case 3:
                        thissource.PlayOneShot(anvil4);
                        break;
                    default:
                        break;
                }
            }
            if (HasModifier(ModifiersType.CALLOSITY) && Random.Range(1, 101) <= 10)
            {
                Invoke(nameof(Itching), 0.5f);
            }
        }
        
    }

    /// <summary>
    /// The current job is copied into futureWork, futureInt and futureObject before
    /// StopWorking(true) is called. The item keeps the current workTimer, and workTimer is then
    /// reused as the length of the itching state.
    /// </summary>
    private void Itching() {
        workAnim = false;
        item.time = workTimer;
        futureWork = true;
        futureInt = moveInt;
        futureObject = workObject;
        StopWorking(true);
        state = States.ITCHING;
        workTimer = 90f;
    }

    /// <summary>
    /// Parks the job the same way as Itching, but without saving item.time, and sets a 120
    /// duration.
    /// </summary>
    private void Scared() {
        workAnim = false;
        futureWork = true;
        futureInt = moveInt;
        futureObject = workObject;
        StopWorking(true);
        state = States.SCARED;
        workTimer = 120f;
    }

    private void Praying() {
        workAnim = false;
        futureWork = true;
        futureInt = moveInt;
        futureObject = workObject;
        StopWorking(true);
        state = States.PRAYING;
        workTimer = 180f;
    }

    private void EatShroom() {
        workAnim = false;
        futureWork = true;
        futureInt = moveInt;
        futureObject = workObject;
        StopWorking(true);
        // Unlike the fixed durations of the other interruptions, eating uses maxWorkTimer.
        state = States.MINEEATING;
        workTimer = maxWorkTimer;
    }

    private void AteShroom() {
        // Removes only the first HUNGRY modifier found, so duplicates survive.
        if (modifiers.Find(x => x.type == ModifiersType.HUNGRY)!=null) {
            Modifier tempModifier = modifiers.Find(x => x.type == ModifiersType.HUNGRY);
            modifiers.Remove(tempModifier);
        }
        satiety += 30;
        SetEmotions(8);
        workTimer = maxWorkTimer;
        // Resumes the job parked by an interruption: the smith walks back to the saved object with
        // the saved moveInt. Without a parked job it stops working instead.
        if (futureWork) {
            workObject = futureObject;
            target = workObject.transform.position;
            state = States.MOVING;
            moveInt = futureInt;
            futureWork = false;
        } 
        else {
            StopWorking(false);
        }
    }

    private void SneezeSound() {
        thissource.PlayOneShot(sneezeSounds[Random.Range(0, sneezeSounds.Count)]);
    }

    /// <summary>
    /// Plays the hammer-fall clip, clears the animator's Started flag, then completes the work
    /// through FinishedWorking.
    /// </summary>
    private void SetStartedBool() {
        thissource.PlayOneShot(hammerFallen);
        anim.SetBool("Started", false);
        FinishedWorking();
    }

    private void Melting() {
        // Each call takes exactly one unit off workTimer.
        workTimer -= 1f;
    }

    private bool SuccessChance(int chance) {
        // The threshold grows by 5 per smith skill level. For example, chance 40 at level 3
        // succeeds on a roll of 55 or less, which is 55%. Any threshold of 100 or more always
        // succeeds.
        if (Random.Range(1, 101) <= chance + (GetSkill(SkillType.SMITH).GetLevel()*5)) {
            return true;
        }
        return false;
    }
}
