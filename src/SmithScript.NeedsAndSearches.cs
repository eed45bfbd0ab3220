/*
 * Drives a smith's upkeep and errands: choosing which owned equipment to hold, draining hunger
 * over time, dying and being removed, deciding when to go to sleep or eat, managing timed
 * modifiers, traits, annoyance and experience, and finding furniture to walk to. Most searches
 * scan tagged scene objects, draw a random free candidate, then switch to a nearer one, storing
 * the result in workObject (or crate). On the same floor they then set target and MOVING;
 * otherwise they pick a ladder direction and enter CLIMBING. moveInt records what the trip is for:
 * 4 for a crate, 5 for a bed, and 9, 10 and 11 for the shelf, fireplace and chair steps of eating.
 * The auto controllers read it so a trip already under way is not restarted. Timers such as
 * satiety and modifier durations are scaled by Time.deltaTime, so their controllers expect to run
 * once per frame.
 */
using Sirenix.Serialization;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class SmithScript : MonoBehaviour
{
    #region Equipment
    /// <summary>
    /// Picks the item from preferredEquipment with the best bonus for the current activity and
    /// furniture, then makes sure the furniture accepts it. Each scan replaces equipment only when
    /// an item's bonus is strictly greater, so ties keep the current item: with a current workBonus
    /// of 2 and items of 1, 3 and 3, the first item with 3 wins. When the title changes, the skill
    /// bonus levels are refreshed, and so is the equipment panel if this is the selected smith.
    /// </summary>
    private void ChangeEquipment()
    {
        // Kept so the title comparison at the end can tell whether anything changed.
        Equipment previousEquipment = equipment;
        // With one candidate there is nothing to compare, so it is simply worn and the bonus
        // refresh runs directly.
        if (preferredEquipment.Count <= 1)
        {
            if (equipment != preferredEquipment[0])
                equipment = preferredEquipment[0];
            goto refreshBonuses;
        }

        States currentState = state;
        switch(currentState)
        {
            case States.MOVING:
                // While hauling, the held item is kept and no refresh happens.
                if (carrying) return;
                // On the way to furniture, items are scored by the bonus that furniture uses, so
                // the tool is swapped before arrival.
                if (workObject != null && workObject.GetComponent<FurnitureScript>() != null)
                {
                    switch (workObject.GetComponent<FurnitureScript>().state)
                    {
                        case FurnitureTypes.ANVIL:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.workBonus > equipment.workBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.GRINDSTONE:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.grindBonus > equipment.grindBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.WORKBENCH:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.woodBonus > equipment.woodBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.FURNACE:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.meltBonus > equipment.meltBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.WOODWORKBENCH:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.sawBonus > equipment.sawBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.MINE:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.mineBonus > equipment.mineBonus)
                                    equipment = item;
                            }
                            break;
                    }
                }
                break;
            case States.WORKING:
                // In WORKING at furniture, only the anvil, grindstone and workbench are scored;
                // with no furniture the smithing bonus decides.
                if (workObject != null && workObject.GetComponent<FurnitureScript>() != null)
                {
                    switch (workObject.GetComponent<FurnitureScript>().state)
                    {
                        case FurnitureTypes.ANVIL:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.workBonus > equipment.workBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.GRINDSTONE:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.grindBonus > equipment.grindBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.WORKBENCH:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.woodBonus > equipment.woodBonus)
                                    equipment = item;
                            }
                            break;
                    }
                }
                else
                {
                    foreach (var item in preferredEquipment)
                    {
                        if (item.workBonus > equipment.workBonus)
                            equipment = item;
                    }
                }
                break;
            case States.MELTING:
                // MELTING covers both the furnace and the wood workbench; without furniture the
                // melting bonus decides.
                if (workObject != null && workObject.GetComponent<FurnitureScript>() != null)
                {
                    switch (workObject.GetComponent<FurnitureScript>().state)
                    {
                        case FurnitureTypes.FURNACE:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.meltBonus > equipment.meltBonus)
                                    equipment = item;
                            }
                            break;
                        case FurnitureTypes.WOODWORKBENCH:
                            foreach (var item in preferredEquipment)
                            {
                                if (item.sawBonus > equipment.sawBonus)
                                    equipment = item;
                            }
                            break;
                    }
                }
                else
                {
                    foreach (var item in preferredEquipment)
                    {
                        if (item.meltBonus > equipment.meltBonus)
                            equipment = item;
                    }
                }
                break;
            case States.MINING:
                // In MINING, items are ranked by mineBonus whatever the work object is.
                foreach (var item in preferredEquipment)
                {
                    if (item.mineBonus > equipment.mineBonus)
                        equipment = item;
                }
                break;
        }
        // The furniture has the last word. If it rejects the chosen item, the first item in list
        // order that it accepts is taken, even if its bonus is lower.
        if(workObject != null && workObject.GetComponent<FurnitureScript>() != null)
        {
            if(!workObject.GetComponent<FurnitureScript>().IsFit(equipment))
            {
                bool noneFits = true;
                foreach (var item in preferredEquipment)
                {
                    if(workObject.GetComponent<FurnitureScript>().IsFit(item))
                    {
                        equipment = item;
                        noneFits = false;
                        break;
                    }
                }
                // When nothing fits, the current item is left in place and only the warning is
                // shown.
                if(noneFits)
                {
                    ShowUnsuitableInstrument();
                }
            }
        }
        // Titles, not references, decide whether the bonus levels need pushing again.
        refreshBonuses:
        if(equipment.title != previousEquipment.title)
        {
            // Each skill type takes its bonus from one field: SMITH from workBonus, GRIND from
            // grindBonus, MELT from meltBonus, ORE from mineBonus, WOOD from woodBonus and LOGS
            // from sawBonus.
            for (int i = 0; i < skillLevels.Count; i++)
            {
                if (skillLevels[i].type == SkillType.SMITH)
                    skillLevels[i].SetBonusLevel(equipment.workBonus);
                if (skillLevels[i].type == SkillType.GRIND)
                    skillLevels[i].SetBonusLevel(equipment.grindBonus);
                if (skillLevels[i].type == SkillType.MELT)
                    skillLevels[i].SetBonusLevel(equipment.meltBonus);
                if (skillLevels[i].type == SkillType.ORE)
                    skillLevels[i].SetBonusLevel(equipment.mineBonus);
                if (skillLevels[i].type == SkillType.WOOD)
                    skillLevels[i].SetBonusLevel(equipment.woodBonus);
                if (skillLevels[i].type == SkillType.LOGS)
                    skillLevels[i].SetBonusLevel(equipment.sawBonus);
            }
            // Only the selected smith's equipment is on screen, so only that smith triggers a UI
            // update.
            if (Singleton<GameHandler>.Instance.chosenSmith == this)
            {
                SerializedSingleton<InterfaceHandler>.Instance.UpdateSmithEquipment(this);
            }
        }
    }
    #endregion

    #region Satiety
    /// <summary>
    /// Lowers satiety by one point each time satietyTimer runs from 300 down to zero. The timer
    /// falls by 30 per second of game time, so a point lasts 10 seconds. GLUTTONOUS (33) shortens
    /// that to about 9.1 seconds and ASCETIC (27) stretches it to about 11.1. Hunger is frozen
    /// while sleeping or eating, in the tutorial, and while a dialogue menu is open.
    /// </summary>
    private void SatietyController()
    {
        if (state != States.SLEEPING && state != States.EATING && state != States.MINEEATING && !Singleton<GameHandler>.Instance.tutorial)
        {
            if (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE)
                return;
            if (trait.type == TraitsType.GLUTTONOUS)
                satietyTimer -= Time.deltaTime * 33;
            else if (trait.type == TraitsType.ASCETIC)
                satietyTimer -= Time.deltaTime * 27;
            else
            satietyTimer -= Time.deltaTime * 30;

            // The thresholds below are checked in sequence and overlap. At zero satiety one tick
            // deals the 2 damage of the 20 branch and then 3 more, 5 in all.
            if(satietyTimer <= 0)
            {
                satiety--;
                satietyTimer = 300f;
                // At 30 or below, the first hunger dialogue is shown once and the smith may head
                // off to eat on its own.
                if (satiety <= 30)
                {
                    if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/StartingDialogueHunger"))
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/StartingDialogueHunger", true);
                    }
                    AutoEatController();
                }
                // At 20 or below, the FULL buff is stripped and every further point lost costs
                // health.
                if (satiety <= 20)
                {
                    if (HasModifier(ModifiersType.FULL))
                    {
                        // The instance is taken from this smith's own list, so Remove matches it
                        // by reference.
                        Modifier mod = modifiers.Find(x => x.type == ModifiersType.FULL);
                        modifiers.Remove(mod);
                    }
                    GetDamage(2, true);
                }
                // Landing exactly on 1 adds one annoyance as satiety passes through it.
                if (satiety == 1)
                {
                    AnnoyanceController(1);
                }
                if(satiety <= 0)
                {
                    GetDamage(3, true);
                    // Satiety is clamped so it never goes negative, and HUNGRY is applied or has
                    // its duration refreshed.
                    satiety = 0;
                    AddModifier(ModifiersType.HUNGRY, false);
                }
            }
        }
    }
    #endregion
    #region Death
    /// <summary>
    /// Reads only the state; hp is not consulted.
    /// </summary>
    public bool IsDead()
    {
        return state == States.DEATH;
    }
    /// <summary>
    /// Puts the smith into the dying state and flags it as leaving. A sleeping smith hands its
    /// death to the bed's FurnitureScript. If that call throws for any reason, such as a missing
    /// work object or component, the smith sets DEATH and stops working itself. hp is then clamped
    /// so it is never left below zero.
    /// </summary>
    public void Death()
    {

        if (state == States.SLEEPING)
            try
            {
                workObject.GetComponent<FurnitureScript>().Death();
            }
            catch
            {
                state = States.DEATH;
                StopWorking(false);
            }
        else
        {
            state = States.DEATH;
            StopWorking(false);
        }

        if(hp < 0f)
        {
            hp = 0f;
        }
        leaving = true;
    }
    /// <summary>
    /// Removes every quest whose text contains this smith's localized name. Matches are gathered
    /// first and removed in a second pass, so the quest collection is not changed while it is being
    /// walked.
    /// </summary>
    private void RemoveQuestsWithThis()
    {
        List<QuestEntity> ents = new List<QuestEntity>();
        foreach (var item in SerializedSingleton<QuestsHandler>.Instance.GetQuests())
        {
            if(item.text.Contains(L.N(name)))
            {
                ents.Add(item);
            }
        }
        foreach (var q in ents)
        {
            SerializedSingleton<QuestsHandler>.Instance.RemoveQuest(q);
        }
    }
    /// <summary>
    /// Finishes a death. If this was the only smith, or the protagonist, the game-over path in
    /// InterfaceHandler runs and the object is kept. Otherwise the selection is moved, this smith's
    /// quests are dropped and its GameObject is destroyed.
    /// </summary>
    public void DeathEnd()
    {
        StopWorking(false);
        if (Singleton<GameHandler>.Instance.smiths.Count <= 1)
        {
            SerializedSingleton<InterfaceHandler>.Instance.Death();
        } 
        else
        {
            if(trait.type == TraitsType.PROTAGONIST)
            {
                SerializedSingleton<InterfaceHandler>.Instance.Death();
                return;
            }
            // The selection moves to the first other smith in the list before this object is destroyed.
            if (Singleton<GameHandler>.Instance.chosenSmith == this)
            {
                Singleton<GameHandler>.Instance.chosenSmith = Singleton<GameHandler>.Instance.smiths.FirstOrDefault(x => x != this);
            }
            RemoveQuestsWithThis();
            Destroy(gameObject);
        }
    }
    #endregion
    #region Sleep
    /// <summary>
    /// Sends an idle, tired smith to bed when automatic behaviour is on. It needs sleep of 20 or
    /// less but satiety above 20, and at least one free bed. It skips the selected smith, ill
    /// smiths, smiths carrying anything and states that are mid-task. Passing working as true lets
    /// a WORKING smith be pulled away too. moveInt 5 is the bed trip set by TryToSleep, so a smith
    /// already heading to bed is not restarted.
    /// </summary>
    private void AutoSleepController(bool working = false)
    {
        if (sleep <= 20 && satiety > 20 && Singleton<GameHandler>.Instance.chosenSmith != this && !Ill() && 
            (state != States.WORKING || working) && 
            state != States.SLEEPING && state != States.LEAVING && state != States.CLIMBING && state != States.TAKING && state != States.COOKING &&
            (state != States.MOVING || moveInt != 5)
            &&
            !carrying && !carryingFood && !carryingProducts && autoSleep && FreeBedsCount() > 0)
        {
            // The current move purpose and object are saved in the future fields before
            // StopWorking runs.
            futureWork = true;
            futureInt = moveInt;
            futureObject = workObject;
            StopWorking(false);
            TryToSleep();
        }
    }
    #endregion
    #region Eat
    /// <summary>
    /// Sends a hungry smith (satiety 30 or less) to eat under the same guards as sleeping, but only
    /// when a meal is reachable. That means either a crate with stock plus a fireplace exist, or
    /// food already lies about and a chair exists. moveInt 9 and 10 are the shelf and fireplace
    /// steps set by TryToEat, so a smith on either trip is left alone. Unlike the sleep controller,
    /// it leaves StopWorking to TryToEat.
    /// </summary>
    private void AutoEatController(bool working = false)
    {
        if (satiety <= 30 && Singleton<GameHandler>.Instance.chosenSmith != this && !Ill() &&
            (state != States.WORKING || working) &&
            state != States.SLEEPING 
            && state != States.LEAVING && state != States.CLIMBING && state != States.TAKING && state != States.COOKING &&
            (state != States.MOVING || moveInt != 9 && moveInt != 10)
            && !carrying && !carryingFood && !carryingProducts && autoSleep
            && ((FreeShelvesCount() > 0 || carryingProducts) && ObjectExists("workbench", FurnitureTypes.FIREPLACE) != null ||
            (FoodCount() > 0 || carryingFood) && ObjectExists("chair", FurnitureTypes.CHAIR) != null))
        {
            futureWork = true;
            futureInt = moveInt;
            futureObject = workObject;
            TryToEat();
        }
    }
    #endregion
    #region Modifiers & stats
    /// <summary>
    /// Shows emotion 9 over the smith and adds the coins to the shared money total.
    /// </summary>
    private void AddExtraCoins(int amount)
    {
        SetEmotions(9);
        Singleton<GameHandler>.Instance.MoneyAdder(amount);
    }
    /// <summary>
    /// Tutorial play grants no experience. Trait scaling floors the result: 15 becomes 13 for
    /// STUPID (13.5) and 16 for SMART (16.5).
    /// </summary>
    private void AddExperience(SkillType type, int amount)
    {
        // Experience is not added at once; SmoothIncreaser feeds it in one point at a time.
        if (!Singleton<GameHandler>.Instance.tutorial)
        {
            if (trait != null)
            {
                if(trait.type == TraitsType.STUPID)
                {
                    amount = Mathf.FloorToInt(amount * 0.9f);
                }
                if(trait.type == TraitsType.SMART)
                {
                    amount = Mathf.FloorToInt(amount * 1.1f);
                }
            }
            StartCoroutine(SmoothIncreaser(amount, type));
        }
    }
    /// <summary>
    /// Draws a random trait index over the number of trait textures and takes the trait at that
    /// same index from GameHandler, so both lists are read in step. Index 10 is never kept: drawing
    /// it recurses and draws again.
    /// </summary>
    private void AddRandomTrait()
    {
        // Integer Random.Range excludes the upper bound, so indexes run from 0 to Count minus 1.
        int random = UnityEngine.Random.Range(0, Singleton<TraitsTextures>.Instance.Count());
        if (random == 10)
        {
            AddRandomTrait();
            return;
        }
        trait = Singleton<GameHandler>.Instance.traits[random];
        trait.texture = Singleton<TraitsTextures>.Instance.Get(random);
    }
    /// <summary>
    /// Adds a modifier or, if the smith already has it, resets its duration to the template's.
    /// Adding ILL always costs one annoyance, even when the modifier itself is then refused. Two
    /// combinations are refused outright: PACIFIST for the smith named Arthur, and TALANTED while
    /// CARPENTINGREAD is held. In the tutorial scene and in fair, Christmas or father-tutorial
    /// modes, no modifier is added or refreshed at all.
    /// </summary>
    public void AddModifier(ModifiersType _type, bool _positive = true)
    {
        if (_type == ModifiersType.ILL)
        {
            AnnoyanceController(1);
        }
        if (_type == ModifiersType.PACIFIST && name == "Arthur" ||
            _type == ModifiersType.TALANTED && HasModifier(ModifiersType.CARPENTINGREAD))
        {
            return;
        }

        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Tutorial" && !Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsChristmas() && !Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            if (!HasModifier(_type))
            {
                // A copy of the template from GameHandler is added. A failed texture
                // lookup is ignored, so the modifier still applies.
                Modifier mod = (Modifier)Sirenix.Serialization.SerializationUtility.CreateCopy(Singleton<GameHandler>.Instance.modifiers.Find(x => x.type == _type));
                modifiers.Add(mod);
                try
                {
                    mod.texture = Singleton<ModifiersTextures>.Instance.Get(mod.typeSetter);
                }
                catch
                {

                }

                // The buff effect keeps its x and y but takes the smith's depth plus 0.1.
                buff.transform.position = new Vector3(buff.transform.position.x, buff.transform.position.y, transform.position.z + 0.1f);
                // Each first-time hint dialogue loads only if it has not been shown. The traits
                // hint fires for Arthur, or once a second modifier exists.
                if (_type == ModifiersType.EXHAUSTED)
                {
                    if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/StartingDialogueTired"))
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/StartingDialogueTired", true);
                    }
                }
                else if (_type == ModifiersType.HUNGRY)
                {
                    if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/StartingDialogueHunger"))
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/StartingDialogueHunger", true);
                    }
                }
                else if(name == "Arthur" || modifiers.Count > 1)
                {
                    if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/StartingDialogueTraits"))
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/StartingDialogueTraits", true);
                    }
                }
                // _positive only picks the effect and sound; it does not change the modifier.
                if (_positive)
                {
                    buff.PlayBuff();
                    thissource.PlayOneShot(buffSound);
                }
                else
                {
                    buff.PlayDebuff();
                    thissource.PlayOneShot(debuffSound);
                }
            }
            else
            {
                // An existing modifier is not stacked; its remaining time is reset to the full
                // template duration.
                modifiers.Find(x => x.type == _type).duration = Singleton<GameHandler>.Instance.modifiers.Find(x => x.type == _type).duration;
            }
        }
    }
    /// <summary>
    /// Looks the trait up by type and loads its texture using the enum's numeric value as the
    /// index. If the type is missing from the list, Find gives null and the texture assignment
    /// throws, which is caught and logged instead.
    /// </summary>
    public void SetTrait(TraitsType _trait)
    {
        try
        {
            trait = Singleton<GameHandler>.Instance.traits.Find(x => x.type == _trait);
            trait.texture = Singleton<TraitsTextures>.Instance.Get((int)_trait);
        }
        catch (Exception)
        {
            Debug.Log("Can't find this trait type: " + _trait);
        }
    }
    /// <summary>
    /// Coroutine that adds value one unit every 0.04 seconds, 25 units a second, so 15 experience
    /// takes 0.6 seconds to arrive. For EAT each unit raises satiety instead, and reaching
    /// maxsatiety ends the loop early. For any other type each unit goes to that skill together
    /// with the current modifiers. When the loop ends, the skills are re-sorted.
    /// </summary>
    private IEnumerator SmoothIncreaser(int value, SkillType type)
    {
        while (value > 0)
        {
            switch (type)
            {
                case SkillType.EAT:
                    satiety += 1f;
                    // Setting value to 0, followed by the decrement below, makes it negative, so
                    // the loop stops after this wait.
                    if (satiety >= maxsatiety) value = 0;
                    break;
                default:
                    {
                        skillLevels.Find(x => x.type == type).AddExperience(1, modifiers);
                        break;
                    }
            }
            value -= 1;
            yield return new WaitForSeconds(0.04F);
        }
        SortSkills();
    }
    /// <summary>
    /// Reorders skillLevels by experience, highest first. ToList builds a new list before the old
    /// one is cleared, so the sorted copy keeps its entries. OrderByDescending is stable, so skills
    /// with equal experience keep their previous order.
    /// </summary>
    private void SortSkills()
    {
        List<SkillLevel> tempList = new List<SkillLevel>();
        tempList = skillLevels.OrderByDescending(x => x.ExperienceCount()).ToList();
        skillLevels.Clear();
        skillLevels = tempList;
    }
    /// <summary>
    /// Counts down each modifier whose condition holds for this smith, at 60 units per second of
    /// game time, and removes it when its duration reaches zero. A modifier whose condition is not
    /// met is paused, not expired.
    /// </summary>
    private void ModifiersController()
    {
        // i holds the count at the start and j the index. After a removal both are decremented, so
        // the item that slides into slot j is checked next and the loop still stops at the list's
        // end.
        for (int i = modifiers.Count, j = 0; j < i; j++)
        {
            Modifier modifier = modifiers[j];
            if (modifier != null && modifier.IsFulfilled(this))
            {
                modifier.duration -= Time.deltaTime * 60;
                if (modifier.duration <= 0)
                {
                    modifiers.Remove(modifier);
                    i -= 1;
                    j -= 1;
                }

            }
        }
    }
    /// <summary>
    /// Adjusts annoyance by count, which may be negative, and clamps it to 0..3: from 2, adding 5
    /// gives 3; from 1, adding -4 gives 0. Any annoyance above zero brings ANGRY, and zero removes
    /// it. The mood display is then refreshed, and a smith that is not part of the plot is fired on
    /// reaching 3.
    /// </summary>
    public void AnnoyanceController(int count)
    {
        annoyance += count;
        if(annoyance <= 0)
        {
            annoyance = 0;
        }
        if (annoyance > 3)
            annoyance = 3;
        if (annoyance > 0)
        {
            if (!HasModifier(ModifiersType.ANGRY))
            {
                AddModifier(ModifiersType.ANGRY, false);
            }
        }
        else
        {
            if (HasModifier(ModifiersType.ANGRY))
                modifiers.Remove(modifiers.Find(x => x.type == ModifiersType.ANGRY));
        }
        SerializedSingleton<InterfaceHandler>.Instance.UpdateMood(this);
        if(!plot)
        {
            if(annoyance >= 3)
            {
                Fired();
            }
        }
    }
    #endregion

    #region Work
    #region Emotions
    /// <summary>
    /// Spawns an emotion bubble under the WorldCanvas that follows this smith, and passes i to the
    /// EmotionsUI on its first child to choose what is shown.
    /// </summary>
    public void SetEmotions(int i)
    {
        AnchorUI emo = Instantiate(emotionsUI, GameObject.Find("WorldCanvas").transform);
        emo.objectToFollow = transform;
        emo.transform.GetChild(0).GetComponent<EmotionsUI>().Initialize(i);
    }
    #endregion
    #region FindCrate
    /// <summary>
    /// Chooses a crate to carry to and starts the trip with moveInt 4. Candidates are crate-tagged
    /// objects, other than shelves, that still have room. One is drawn at random, then any
    /// candidate that is closer and on the smith's own floor replaces it. With no candidate the
    /// tent chest is used instead; with neither, the method only clears crate.
    /// </summary>
    private void FindCrate()
    {
        crate = null;
        GameObject[] crates = GameObject.FindGameObjectsWithTag("crate");
        List<GameObject> cratesList = new List<GameObject>();
        foreach (GameObject c in crates)
        {
            if(c.GetComponent<FurnitureScript>().state != FurnitureTypes.SHELF && c.GetComponent<FurnitureScript>().capacity < c.GetComponent<FurnitureScript>().maxCapacity)
                cratesList.Add(c);
        }
        if (cratesList.Count > 0)
        {
            crate = cratesList[UnityEngine.Random.Range(0, cratesList.Count - 1)];
        }
        else
        {
            crate = GameObject.FindGameObjectWithTag("tentchest");
        }
        if (crate != null)
        {
            foreach (GameObject c in cratesList)
            {
                if (Vector2.Distance(transform.position, c.transform.position) < Vector2.Distance(transform.position, crate.transform.position) && c.GetComponent<FurnitureScript>().floor == floor)
                {
                    crate = c;
                }
            }
        }
        if (crate == null) return;
        // On the same floor the smith walks straight to the crate. Otherwise the crate becomes
        // workObject and a ladder in the right direction is sought.
        if (floor == crate.GetComponent<FurnitureScript>().floor)
        {
            target = crate.transform.position;
            moveInt = 4;
            state = States.MOVING;
            workToDo = true;
        }
        else
        {
            if (floor < crate.GetComponent<FurnitureScript>().floor)
            {
                ladderState = LadderStates.UP;
            }
            else
            {
                ladderState = LadderStates.DOWN;
            }
            workObject = crate;
            workToDo = true;
            SetState(States.CLIMBING);
            FindLadder();
        }
    }
    #endregion
    #region FindBed

    /// <summary>
    /// Number of bed-tagged objects whose FurnitureScript is not occupied; zero when there are no
    /// beds.
    /// </summary>
    private int FreeBedsCount()
    {
        GameObject[] beds = GameObject.FindGameObjectsWithTag("bed");
        if (beds.Length > 0)
        {
            List<GameObject> bedsList = new List<GameObject>();
            foreach (GameObject b in beds)
            {
                if (!b.GetComponent<FurnitureScript>().occupied)
                    bedsList.Add(b);
            }
            return bedsList.Count;
        }
        return 0;
    }
    /// <summary>
    /// Counts crate-tagged objects, shelves included, that have something stored and are not
    /// occupied.
    /// </summary>
    private int FreeShelvesCount()
    {
        List<GameObject> crateList = new List<GameObject>();

        foreach (var cr in GameObject.FindGameObjectsWithTag("crate"))
        {
            if(cr.GetComponent<FurnitureScript>().capacity > 0 && !cr.GetComponent<FurnitureScript>().occupied)
            {
                crateList.Add(cr);
            }
        }
        return crateList.Count;
    }
    /// <summary>
    /// Sets workObject to a free bed, favouring one that is nearer and no more floors away than the
    /// current pick. When no bed is free, workObject keeps whatever it held before, which is why
    /// TryToSleep checks the tag and occupancy again.
    /// </summary>
    private void FindBed()
    {
        GameObject[] beds = GameObject.FindGameObjectsWithTag("bed");
        if (beds.Length > 0)
        {
            List<GameObject> bedsList = new List<GameObject>();
            foreach (GameObject b in beds)
            {
                if (!b.GetComponent<FurnitureScript>().occupied)
                    bedsList.Add(b);
            }
            if (bedsList.Count > 0)
            {
                workObject = bedsList[UnityEngine.Random.Range(0, bedsList.Count - 1)];
                if (workObject != null)
                {
                    foreach (GameObject b in bedsList)
                    {
                        // A bed replaces the pick only when both tests pass. If the pick is on the
                        // smith's floor, a nearer bed two floors away cannot replace it.
                        if (Vector2.Distance(transform.position, b.transform.position) < Vector2.Distance(transform.position, workObject.transform.position)
                            && Mathf.Abs(b.GetComponent<FurnitureScript>().floor - floor) <= Mathf.Abs(workObject.GetComponent<FurnitureScript>().floor - floor) && !b.GetComponent<FurnitureScript>().occupied)
                        {
                            workObject = b;
                        }
                    }
                }
            }
        }
    } 
    /// <summary>
    /// Uses the same selection as FindBed for mine-tagged objects, but only sets workObject and
    /// starts no movement. With no free mine, workObject is unchanged.
    /// </summary>
    private void FindMine()
    {
        GameObject[] mines = GameObject.FindGameObjectsWithTag("mine");
        if (mines.Length > 0)
        {
            List<GameObject> minesList = new List<GameObject>();
            foreach (GameObject b in mines)
            {
                if (!b.GetComponent<FurnitureScript>().occupied)
                    minesList.Add(b);
            }
            if (minesList.Count > 0)
            {
                workObject = minesList[UnityEngine.Random.Range(0, minesList.Count - 1)];
                if (workObject != null)
                {
                    foreach (GameObject b in minesList)
                    {
                        if (Vector2.Distance(transform.position, b.transform.position) < Vector2.Distance(transform.position, workObject.transform.position)
                            && Mathf.Abs(b.GetComponent<FurnitureScript>().floor - floor) <= Mathf.Abs(workObject.GetComponent<FurnitureScript>().floor - floor) && !b.GetComponent<FurnitureScript>().occupied)
                        {
                            workObject = b;
                        }
                    }
                }
            }
        }
    }
    #endregion
    #region TrySleep
    /// <summary>
    /// Picks a bed and heads for it with moveInt 5, unless a dialogue menu is open. At a fair,
    /// floors are ignored and the smith walks straight to the bed; otherwise a bed on another floor
    /// means climbing first.
    /// </summary>
    private void TryToSleep()
    {
        FindBed();
        // FindBed may leave an older, unrelated workObject in place, so the tag and occupancy are
        // checked before going.
        if (workObject != null && workObject.tag == "bed" && !workObject.GetComponent<FurnitureScript>().occupied)
        {
            if(!Singleton<GameHandler>.Instance.menuOpen || Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.DIALOGUE)
            {
                moveInt = 5;
                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                {
                    target = workObject.transform.position;
                    state = States.MOVING;
                }
                else
                {
                    if(floor < workObject.GetComponent<FurnitureScript>().floor)
                    {
                        ladderState = LadderStates.UP;
                    }
                    else
                    {
                        ladderState = LadderStates.DOWN;
                    }
                    workToDo = true;
                    SetState(States.CLIMBING);
                    FindLadder();
                }
            }
        }
    }
    #endregion
    #region TryEat
    /// <summary>
    /// Works out the next step towards a meal. With nothing in hand, the smith eats food already in
    /// the scene or, if there is none, fetches products from a crate with stock (moveInt 9).
    /// Carrying products sends it to a fireplace (10), and carrying food sends it to a chair (11).
    /// A GASTROPHOBIC smith refuses the shelf and fireplace steps and only goes for ready food.
    /// </summary>
    private void TryToEat()
    {
        if (Singleton<GameHandler>.Instance.menuOpen && Singleton<GameHandler>.Instance.menuType == GameHandler.BuildTypes.DIALOGUE)
            return;
        if (!carryingProducts && !carryingFood)
        {
            if(FoodCount() <= 0)
            {
                if (trait.type == TraitsType.GASTROPHOBIC)
                    return;
                StopWorking(false);
                StartActionWithObject("crate", FurnitureTypes.SHELF, 9, true);
            }
            else
            {
                FindFood();
            }
        }
        if (carryingProducts)
        {
            if (trait.type == TraitsType.GASTROPHOBIC)
                return;
            StopWorking(false);
            StartActionWithObject("workbench", FurnitureTypes.FIREPLACE, 10);
            // With no free fireplace found, the carrying flag is cleared; otherwise workAnim is
            // turned off for the walk.
            if (workObject == null) carryingProducts = false;
            else
            {
                workAnim = false;
            }
        }
        if (carryingFood)
        {
            StopWorking(false);
            StartActionWithObject("chair", FurnitureTypes.CHAIR, 11);
            // With no free chair found, the food flag is cleared and the method stops.
            if (workObject == null)
            {
                carryingFood = false;
                return;
            }
            else
            {
                workAnim = false;
            }
        }
    }
    private int FoodCount()
    {
        return GameObject.FindGameObjectsWithTag("food").Length;
    }
    /// <summary>
    /// Claims the food object closest in plane distance, on any floor, by calling GetFood with this
    /// smith, and keeps its FoodScript in food. Work is stopped first. Nothing happens when no food
    /// exists.
    /// </summary>
    private void FindFood()
    {
        GameObject[] food = GameObject.FindGameObjectsWithTag("food");
        if(food.Length > 0)
        {
            StopWorking(false);
            workAnim = false;
            GameObject _food = food[0];
            foreach (var f in food)
            {
                if (Vector2.Distance(transform.position, f.transform.position) < Vector2.Distance(transform.position, _food.transform.position))
                {
                    _food = f;
                }
            }
            _food.GetComponent<FoodScript>().GetFood(this);
            this.food = _food.GetComponent<FoodScript>();
        }
    }
    #endregion
    #region ActionWithObject
    /// <summary>
    /// Finds a free object with the given tag and furniture type through FindObject, then sends the
    /// smith to it with moveInt i. With capacity true, the object must also hold something. Returns
    /// the chosen object, or null when none is free or it is empty; in that case this method
    /// changes neither state nor moveInt.
    /// </summary>
    private GameObject StartActionWithObject(string tag, FurnitureTypes type, int i, bool capacity = false)
    {
        FindObject(tag, type);
        if (workObject != null && !workObject.GetComponent<FurnitureScript>().occupied)
        {
            if(!capacity || (workObject.GetComponent<FurnitureScript>().capacity > 0))
            {
                moveInt = i;
                // At a fair floors are ignored, as in TryToSleep.
                if (workObject.GetComponent<FurnitureScript>().floor == floor || Singleton<GameHandler>.Instance.IsFair())
                {
                    target = workObject.transform.position;
                    state = States.MOVING;
                }
                else
                {
                    if (floor < workObject.GetComponent<FurnitureScript>().floor)
                    {
                        ladderState = LadderStates.UP;
                    }
                    else
                    {
                        ladderState = LadderStates.DOWN;
                    }
                    workToDo = true;
                    SetState(States.CLIMBING);
                    FindLadder();
                }
                return workObject;
            }
        }
        return null;
    }
    #endregion
    #region FindObject
    /// <summary>
    /// Like the other searches, but the replacement rule puts floor distance first. A free object
    /// replaces the pick if it is strictly fewer floors away, or if it is closer and on the same
    /// floor as the pick. On the same floor only target is set, and state is left to the caller; on
    /// another floor, climbing starts. If workObject ends up null, nothing moves.
    /// </summary>
    public void FindObject(string tag)
    {
        GameObject[] objects = GameObject.FindGameObjectsWithTag(tag);
        if (objects.Length > 0)
        {
            List<GameObject> objectsList = new List<GameObject>();
            foreach (GameObject b in objects)
            {
                if (!b.GetComponent<FurnitureScript>().occupied)
                    objectsList.Add(b);
            }
            if (objectsList.Count > 0)
            {
                workObject = objectsList[UnityEngine.Random.Range(0, objectsList.Count - 1)];
                if (workObject != null)
                {
                    foreach (GameObject b in objectsList)
                    {
                        if (Vector2.Distance(transform.position, b.transform.position) < Vector2.Distance(transform.position, workObject.transform.position) && b.GetComponent<FurnitureScript>().floor == workObject.GetComponent<FurnitureScript>().floor 
                            || Mathf.Abs(b.GetComponent<FurnitureScript>().floor - floor) < Mathf.Abs(workObject.GetComponent<FurnitureScript>().floor - floor))
                        {
                            if (!b.GetComponent<FurnitureScript>().occupied)
                                workObject = b;
                        }
                    }
                }
            }

        }
        if (workObject == null) return;
        if (floor == workObject.GetComponent<FurnitureScript>().floor)
        {
            target = workObject.transform.position;
        }
        else
        {
            if (floor < workObject.GetComponent<FurnitureScript>().floor)
            {
                ladderState = LadderStates.UP;
            }
            else
            {
                ladderState = LadderStates.DOWN;
            }
            workToDo = true;
            SetState(States.CLIMBING);
            FindLadder();
        }
    }
    /// <summary>
    /// Picks an empty table and walks to it, or climbs if it is on another floor. Candidates must
    /// report IsEmpty. A nearer table replaces the pick when it is no more floors away and not
    /// occupied.
    /// </summary>
    public void FindTable()
    {
        GameObject[] tables = GameObject.FindGameObjectsWithTag("table");
        if (tables.Length > 0)
        {
            List<GameObject> tablesList = new List<GameObject>();
            foreach (GameObject b in tables)
            {
                if (b.GetComponent<FurnitureScript>().IsEmpty())
                    tablesList.Add(b);
            }
            if (tablesList.Count > 0)
            {
                workObject = tablesList[UnityEngine.Random.Range(0, tablesList.Count - 1)];
                if (workObject != null)
                {
                    foreach (GameObject b in tablesList)
                    {
                        if (Vector2.Distance(transform.position, b.transform.position) < Vector2.Distance(transform.position, workObject.transform.position)
                            && Mathf.Abs(b.GetComponent<FurnitureScript>().floor - floor) <= Mathf.Abs(workObject.GetComponent<FurnitureScript>().floor - floor) && !b.GetComponent<FurnitureScript>().occupied)
                        {
                            workObject = b;
                        }
                    }
                }
            }

        }
        if (workObject == null) return;
        Debug.LogError($"Found a table called {workObject.name}, its floor is: {workObject.GetComponent<FurnitureScript>().floor}");
        if (floor == workObject.GetComponent<FurnitureScript>().floor)
        {
            target = workObject.transform.position;
            state = States.MOVING;
        }
        else
        {
            if (floor < workObject.GetComponent<FurnitureScript>().floor)
            {
                ladderState = LadderStates.UP;
            }
            else
            {
                ladderState = LadderStates.DOWN;
            }
            workToDo = true;
            SetState(States.CLIMBING);
            FindLadder();
        }
    }
    #endregion
    #endregion
}
