/*
 * Handles what happens when a smith finishes a unit of work: completing a crafted item, turning
 * ore into an ingot, or chopping wood, and also picks the next job from the smith's work list.
 * ItemFinished does most of this. It may roll a defect and restart the item, grants experience,
 * adjusts the price through faction spells and debuffs, settles payment with the owner depending
 * on the smith's sleep, and records statistics. It then advances quests and tutorial dialogue,
 * spends materials, and removes the item from the shared game, interface and work lists before
 * clearing the item field. IngotsGained and WoodGained turn stock (ore, a furniture object's
 * capacity) into resources. Each handler can randomly add modifiers, but a modifier group is
 * rolled only when the smith has none of that group yet.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;
using System.Linq;
using System.Xml.Linq;

public partial class SmithScript : MonoBehaviour
{
    /// <summary>
    /// Relies on the item field being set, since item is read from the experience step onward. Item
    /// is set to null near the end, so any step that needs the item has to run before that point.
    /// </summary>
    private void ItemFinished()
    {
        if (trait != null)
        {
            // Range(1, 101) returns 1..100, so a CRAZY-trait smith who is not grinding gets a
            // defect on 5 of the 100 values, a 5% chance.
            if (trait.type == TraitsType.CRAZY && !grindWorking)
            {
                defective = UnityEngine.Random.Range(1, 101) <= 5;
                // A defect costs one unit of material, resets workTimer to the item's full time
                // and returns early. The item stays in workList with no experience, payment or
                // quest progress, so it is simply worked again.
                if (defective)
                {
                    // Wooden work loses wood silently; metal work loses an ingot and plays the bad
                    // anvil sound.
                    if (woodWorking == true)
                    {
                        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, -1, true);
                    }
                    else
                    {
                        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, -1, true);
                        thissource.PlayOneShot(anvilBad);
                    }
                    workTimer = item.time;
                    return;
                }
            }
        }
        // Range with ints excludes the maximum: wooden and steel items give 3..6 experience, rusty
        // items give 7..17 to grinding, and other types give none.
        if (item.type == ItemTypes.WOODEN) { AddExperience(SkillType.WOOD, UnityEngine.Random.Range(3, 7)); }
        if (item.type == ItemTypes.STEEL) { AddExperience(SkillType.SMITH, UnityEngine.Random.Range(3, 7)); }
        if (item.type == ItemTypes.RUSTY) { AddExperience(SkillType.GRIND, UnityEngine.Random.Range(7, 18)); }

        if (item.owner != null)
        {
            // Removing the item first means the Count check below is true exactly when this was
            // the owner's last outstanding item.
            item.owner.items.Remove(item);

            // Price changes apply in this order: spell bonuses add 2 and debuffs divide by 1.5 and
            // floor. Example: a peasant item costing 10, with the witches' first spell and second
            // debuff both active, goes 10+2=12, then floor(12/1.5)=8.
            if (item.owner.title == Titles.MERCHANT && SerializedSingleton<SpellsHandler>.Instance.HasSecondSpell(FactionsEnum.BANDITS))
            {
                item.cost = Mathf.FloorToInt(item.cost + 2);
                if (Singleton<FactionScript>.Instance.currentBeggar != null) { Singleton<FactionScript>.Instance.currentBeggar.ShowCoins(); }
            }

            if (item.owner.title == Titles.PEASANT && SerializedSingleton<SpellsHandler>.Instance.HasFirstSpell(FactionsEnum.WITCHES))
            {
                item.cost = Mathf.FloorToInt(item.cost + 2);
                if (Singleton<FactionScript>.Instance.currentBeggar != null) { Singleton<FactionScript>.Instance.currentBeggar.ShowCoins(); }
            }

            if (item.owner.title == Titles.PEASANT && SerializedSingleton<SpellsHandler>.Instance.HasSecondDebuff(FactionsEnum.WITCHES))
            {
                item.cost = Mathf.FloorToInt(item.cost/1.5f);
            }

            // Knights and soldiers share both church effects, with the +2 bonus applied before the
            // division.
            if (item.owner.title == Titles.KNIGHT || item.owner.title == Titles.SOLDIER)
            {
                if (SerializedSingleton<SpellsHandler>.Instance.HasFirstSpell(FactionsEnum.CHURCH))
                {
                    item.cost = Mathf.FloorToInt(item.cost + 2);
                    if (Singleton<FactionScript>.Instance.currentBeggar != null) { Singleton<FactionScript>.Instance.currentBeggar.ShowCoins(); }
                }
                if (SerializedSingleton<SpellsHandler>.Instance.HasSecondDebuff(FactionsEnum.CHURCH))
                {
                    item.cost = Mathf.FloorToInt(item.cost / 1.5f);
                }
            }

            if (item.owner.title == Titles.MONK && SerializedSingleton<SpellsHandler>.Instance.HasSecondDebuff(FactionsEnum.CHURCH))
            {
                item.cost = Mathf.FloorToInt(item.cost / 1.5f);
            }

            if (item.owner.title == Titles.MERCHANT && SerializedSingleton<SpellsHandler>.Instance.HasSecondDebuff(FactionsEnum.WITCHES))
            {
                item.cost = Mathf.FloorToInt(item.cost / 1.5f);
            }

            // Payment, statistics, previousItems and quest 51 are handled only when the owner has
            // no items left. Earlier items of the same owner skip all of this.
            if (item.owner.items.Count < 1)
            {
                // A smith with sleep above 20 always succeeds; otherwise the chance is sleep*3+10
                // percent. Sleep 10 gives 40%, sleep 0 gives 10%, and sleep 20 gives 70%.
                if (sleep > 20 || (sleep <= 20 && UnityEngine.Random.Range(1, 101) <= sleep*3+10))
                {
                    // At a fair, fair points replace money. Guessing owners give 5 points if their
                    // faction matches the current faction and -3 if not; other owners give the
                    // item cost as points.
                    if (Singleton<GameHandler>.Instance.IsFair())
                    {
                        if (item.owner.guessing)
                        {
                            if (item.owner.faction.faction == Singleton<FactionScript>.Instance.currentFaction.faction)
                            {
                                SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, 5, 100, false);
                            }
                            else
                            {
                                SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, -3, 100, false);
                            }
                        }
                        else
                        {
                            SerializedSingleton<QuestsHandler>.Instance.AddFairPoints(0, item.cost, 100, false);
                        }
                    }
                    else
                    {
                        // Campaign merchants and unique owners receive the item but pay nothing
                        // through this switch.
                        if (item.owner.title != Titles.CAMPAIGNMERCHANT && item.owner.title != Titles.UNIQUE)
                        {
                            if (item.InDebt() == false)
                            {
                                // Only the coin case gets trait and spell bonuses; wood, ingot and
                                // vegetable costs are added as the raw item cost.
                                switch (item.costType)
                                {
                                    case CostTypes.COINS:

                                        int reward = item.cost;

                                        // A null trait counts as not absent-minded, so bonuses
                                        // apply. An absent-minded smith gets them only when
                                        // TraitProcced returns true. Example: a soldier's cost of
                                        // 7 under France's third spell pays floor(10.5)=10.
                                        if (trait?.type != TraitsType.ABSENTMINDED || TraitProcced(TraitsType.ABSENTMINDED)){

                                            if (SerializedSingleton<SpellsHandler>.Instance.HasThirdSpell(FactionsEnum.FRANCE))
                                            {
                                                if (item.owner.title == Titles.SOLDIER || item.owner.title == Titles.KNIGHT) { reward = Mathf.FloorToInt(reward * 1.5f); }
                                            };

                                            // The hunter doubling applies after the France
                                            // multiplier, though the two never apply to the same
                                            // title.
                                            if (item.owner.title == Titles.HUNTER && TraitProcced(TraitsType.HUNTSMAN)) { reward *= 2;  }

                                        }

                                        Singleton<GameHandler>.Instance.MoneyAdder(reward);
                                        break;
                                    case CostTypes.WOOD:
                                        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, item.cost, true);
                                        break;
                                    case CostTypes.INGOTS:
                                        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, item.cost, true);
                                        break;
                                    case CostTypes.VEGETABLES:
                                        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, item.cost, true);
                                        break;
                                }
                                // The payment sound plays for every non-debt payment, including a
                                // cost type that matches no case.
                                Singleton<GameHandler>.Instance.PlayPaymentSound();
                            }
                            else
                            {
                                // In debt the owner normally comes back for the item. With the
                                // bandits' first debuff, Range>50 hits 51..100, so this happens
                                // only half the time, and otherwise the item is handed over
                                // without a debt return.
                                if (SerializedSingleton<SpellsHandler>.Instance.HasFirstDebuff(FactionsEnum.BANDITS))
                                {
                                   if (UnityEngine.Random.Range(1,101) > 50)
                                    {
                                        item.owner.debtItem = item;
                                        item.owner.debtReturning = true;
                                    }
                                }
                                else
                                {
                                    item.owner.debtItem = item;
                                    item.owner.debtReturning = true;
                                }
                            }
                        }
                    }
                    // Reached on every successful sleep roll, whether paid, in debt, or at a fair.
                    item.owner.GotItem(this);
                    SetEmotions(0);
                }
                else
                {
                    // A failed roll gives no payment, costs one renown outside fairs, and sends
                    // the owner back displeased. The item is still recorded below.
                    if (!Singleton<GameHandler>.Instance.IsFair()) { SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, -1, true); }
                    item.owner.SetReturning();
                    item.owner.SetEmotions(CustomerEmotions.DISPLEASED);
                    SetEmotions(1);
                }

                // Statistics are kept per owner title, outside the tutorial scene and for ordinary
                // titles only. The first item for a title creates the entry, and later items are
                // added to it.
                if (SceneManager.GetActiveScene().name != "Tutorial" &&
                    item.owner.title != Titles.MIXEDMERCHANT &&
                    item.owner.title != Titles.CAMPAIGNMERCHANT &&
                    item.owner.title != Titles.TUTORIALMERCHANT && item.owner.title != Titles.UNIQUE)
                {
                    if (Singleton<GameHandler>.Instance.stats.Find(x => x.owner == item.owner.title) == null)
                    {
                        Singleton<GameHandler>.Instance.stats.Add(new Statistics(item, false));
                    }
                    else
                    {
                        Singleton<GameHandler>.Instance.stats.Find(x => x.owner == item.owner.title).AddItem(item, false);
                    }
                }
                // Texture reset, previousItems and quest 51 run after both the success and the
                // failure branch.
                item.texture = item.parentTexture;
                
               Singleton<GameHandler>.Instance.previousItems.Add(item);

                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(51, 1);

            }
            // The Christmas block runs for every owned item, not only the owner's last one. Each
            // dialogue loads once thanks to the IsDialogueShown guard, and quests 3, 4 and 5 count
            // items by owner faction.
            if (Singleton<GameHandler>.Instance.IsChristmas())
            {

                if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Christmas/FameDialogue")) Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/FameDialogue");

                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(3) && item.owner != null && item.owner.faction.faction == FactionsEnum.ENGLAND) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(3, 1);

                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(4) && item.owner != null && item.owner.faction.faction == FactionsEnum.FRANCE) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(4, 1);

                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(5) && item.owner != null && item.owner.faction.faction == FactionsEnum.CHURCH)
                {
                    if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Christmas/FameDialogueSecond")) Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/FameDialogueSecond");
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(5, 1);
                }
            }
        }
        // For these smith names, steel items also advance quest 0, whether or not they have an
        // owner.
        if (name == "YiqOrDjXqcQKRNBS" || name == "ZcTQBsgVyiIjBraF" || name == "HqDjcDFcaSKgbTRN")
        {
            if (item.type == ItemTypes.STEEL) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(0, 1);
        }

        item.finished = true;

        // The order's progress quest ID is 1000 plus the faction's enum value, so a faction value
        // of 2 uses quest 1002. Once that quest is complete the reward is paid and the order
        // removed.
        if (SerializedSingleton<GlobalOrdersHandler>.Instance.OrderWithThisItem(item) != null)
        {
            GlobalOrder temp = SerializedSingleton<GlobalOrdersHandler>.Instance.OrderWithThisItem(item);
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(1000 + (int)temp.faction.faction, 1);
            if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(1000 + (int)temp.faction.faction))
            {
                temp.GiveReward();
                SerializedSingleton<GlobalOrdersHandler>.Instance.RemoveOrder(temp);
            }
        }

        // The else branch runs when not in the tutorial or when at a fair. Tutorial fair work goes
        // here instead of the item-name quests.
        if (Singleton<GameHandler>.Instance.tutorial && !Singleton<GameHandler>.Instance.IsFair())
        {
            // The Christmas and father tutorials fall into this branch but do nothing in it.
            if (!Singleton<GameHandler>.Instance.IsChristmas() && !Singleton<GameHandler>.Instance.IsFatherTutorial())
            {

                if (SerializedSingleton<EventHandler>.Instance.GetCurrentEvent() != null)
                {
                    // Three smith skill checks with thresholds 6, 11 and 16 are computed once and
                    // shared by every quest-based dialogue choice below.
                    bool alt = SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision.SkillCheck(6, SkillCheckType.SMITH);
                    bool alt2 = SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision.SkillCheck(11, SkillCheckType.SMITH);
                    bool alt3 = SerializedSingleton<EventHandler>.Instance.GetCurrentEvent().currentDecision.SkillCheck(16, SkillCheckType.SMITH);

                    // Quest 10001 always succeeds. Quest 10002 succeeds when the 11 check passes
                    // and is average otherwise. Quest 10003 is average when the 16 check passes
                    // and fails otherwise, and failing also calls SetAlone.
                    if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001) || (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002) && alt2)) 
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairDialogueSuccess"); 
                    
                    if ((SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002) && !alt2) || (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003) && alt3)) 
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairDialogueAverage");

                    if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003) && !alt3)
                    {
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairDialogueFailure");
                        SerializedSingleton<EventHandler>.Instance.SetAlone();
                    }

                    if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004))
                    {
                        // The cast requires the current event to be a Fair1 whenever quest 10004
                        // exists. The check against 6 picks success or failure, and alone picks
                        // the dialogue variant.
                        Fair1 temp = (Fair1)SerializedSingleton<EventHandler>.Instance.GetCurrentEvent();
                        if (!alt)
                        {
                            if (temp.alone)
                            {
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronFailureAlone");
                            }
                            else
                            {
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronFailure");
                            }
                        }
                        else
                        {
                            if (temp.alone)
                            {
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronSuccessAlone");
                            }
                            else
                            {
                                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronSuccess");
                            }
                        }
                        
                    }

                    if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005))
                    {
                        if (!alt3)
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronFakeFailure");
                        }
                        else
                        {
                            Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronSuccess");
                        }
                        
                    }

                }
                // Increments come after the dialogue choice, so the QuestExists checks above see
                // the state before this item was counted.
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10001)) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10001, 1);
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10002)) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10002, 1);
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10003)) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10003, 1);
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10004)) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10004, 1);
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(10005)) SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10005, 1);

                // Dialogue advances only when the current dialogue's task type is 6, 15 or 16.
                if (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 6 ||
                                Singleton<DialogueManager>.Instance.GetDialogue().taskType == 15
                                || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 16)
                {
                    Singleton<DialogueManager>.Instance.DialogueNext(false);
                }
            }
        }
        else
        {
            // A quest matches when either name contains the other, so questItems "Sword" matches
            // an item named "Iron Sword". The Contains check on tempQuests counts each quest at
            // most once per item.
            List<QuestEntity> tempQuests = new List<QuestEntity>();
            foreach (QuestEntity i in SerializedSingleton<QuestsHandler>.Instance.GetQuests())
            {
                if (item.name != null && item.name != string.Empty && i.questItems != null && i.questItems != string.Empty)
                {
                    if (i.questItems.Contains(item.name) || item.name.Contains(i.questItems))
                    {
                        if (!tempQuests.Contains(i))
                        {
                            tempQuests.Add(i);
                        }
                    }
                }
            }
            // Increments run only after the scan ends, so the quest collection is not being
            // enumerated while QuestIncrement runs.
            foreach (QuestEntity q in tempQuests)
            {
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(q.ID, 1);
            }

            // The father tutorial counts every finished item toward quests 1 and 4 and skips the
            // item-name checks.
            if (Singleton<GameHandler>.Instance.IsFatherTutorial())
            {
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(1, 1);
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(4, 1);
            }
            else
            {
                if (name == "Bryan")
                {
                    if (item.name == "POTwgnkguNLwLMCh")
                    {
                        SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(9, 1);
                    }
                    if (item.name == "fosNogrBBoCzpMwd")
                    {
                        SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10, 1);
                    }
                }
                // These three item names are paid, recorded and sounded here directly, regardless
                // of the owner settlement above.
                if (item.name == "POWDEYtLrHuyVYxr")
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(21, 1);
                    Singleton<GameHandler>.Instance.MoneyAdder(item.cost);
                    Singleton<GameHandler>.Instance.previousItems.Add(item);
                    Singleton<GameHandler>.Instance.soundSource.PlayOneShot(Singleton<GameHandler>.Instance.paymentSound);
                }
                if (item.name == "elKlkdUtzOFnQsMQ")
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(22, 1);
                    Singleton<GameHandler>.Instance.MoneyAdder(item.cost);
                    Singleton<GameHandler>.Instance.previousItems.Add(item);
                    Singleton<GameHandler>.Instance.soundSource.PlayOneShot(Singleton<GameHandler>.Instance.paymentSound);
                }
                if (item.name == "oioFcybutjAEZFYW")
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(23, 1);
                    Singleton<GameHandler>.Instance.MoneyAdder(item.cost);
                    Singleton<GameHandler>.Instance.previousItems.Add(item);
                    Singleton<GameHandler>.Instance.soundSource.PlayOneShot(Singleton<GameHandler>.Instance.paymentSound);
                }

                // Only a non-rusty PlowQuest item counts, and only while quest 212 exists.
                if (item.name == "PlowQuest" && item.type != ItemTypes.RUSTY && SerializedSingleton<QuestsHandler>.Instance.QuestExists(212))
                {
                    
                    SerializedSingleton<QuestsHandler>.Instance.AddPlow();
                }
                // These quests count only items made without an owner.
                if (item.name == "CRxrvMUEhEZuOHuR" && item.type == ItemTypes.RUSTY && item.owner == null)
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(119, 1);
                }
                if (item.name == "VoXZiGFgGeDlrJwA" && item.owner == null)
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(121, 1);
                }
                if (item.name == "odhUXiRYoKBfBWsP" && item.owner == null)
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(122, 1);
                }
                if (item.name == "Spearhead" && item.owner == null)
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(123, 1);
                }
            }
        }

        // Wooden work consumes item.value wood. A negotiator has a 15% chance of 1..4 extra coins,
        // a saver a 20% chance to refund one wood, and a wasteful smith a 20% chance to lose one
        // more.
        if (woodWorking)
        {
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, -item.value, true);
            if (HasModifier(ModifiersType.NEGOTIATORWOOD))
            {
                if (UnityEngine.Random.Range(1, 101) <= 15) AddExtraCoins(UnityEngine.Random.Range(1, 5));
            }
            if (HasModifier(ModifiersType.SAVER))
            {
                if (UnityEngine.Random.Range(1, 101) <= 20) SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, 1, true);
            }
            if (HasModifier(ModifiersType.WASTEFUL))
            {
                if (UnityEngine.Random.Range(1, 101) <= 20) SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, -1, true);
            }

            int roll = 0;

            // On a 15% roll, the wood modifier group (1..5, equal odds) is tried only when the
            // smith has none of its five modifiers. The shared group is tried the same way, so
            // both can be added from one roll.
            if (UnityEngine.Random.Range(1, 101) <= 15)
            {
                if (!HasModifier(ModifiersType.CALLOSITY) && !HasModifier(ModifiersType.SPLINTERS) && !HasModifier(ModifiersType.GOODNEWS) && 
                    !HasModifier(ModifiersType.TALANTED) && !HasModifier(ModifiersType.NEGOTIATORWOOD))
                {
                    roll = UnityEngine.Random.Range(1, 6);
                    switch (roll){
                        case 1:
                            AddModifier(ModifiersType.CALLOSITY);
                            break;
                        case 2:
                            AddModifier(ModifiersType.SPLINTERS);
                            break;
                        case 3:
                            AddModifier(ModifiersType.GOODNEWS, true);
                            break;
                        case 4:
                            AddModifier(ModifiersType.TALANTED, true);
                            break;
                        case 5:
                            AddModifier(ModifiersType.NEGOTIATORWOOD, true);
                            break; 
                    }
                }

                if (!HasModifier(ModifiersType.MENTOR) && !HasModifier(ModifiersType.GODLY)
                    && !HasModifier(ModifiersType.EARLYBIRD) && !HasModifier(ModifiersType.PACIFIST))
                {
                    roll = UnityEngine.Random.Range(1, 5);

                    switch (roll)
                    {
                        case 1:
                            AddModifier(ModifiersType.MENTOR, true);
                            break;
                        case 2:
                            AddModifier(ModifiersType.GODLY);
                            break;
                        case 3:
                            // Early bird is skipped for a smith who is already an owl, so that
                            // case adds nothing.
                            if (!HasModifier(ModifiersType.OWL)) AddModifier(ModifiersType.EARLYBIRD, true);
                            break;
                        case 4:
                            // Pacifist needs a smith not named as shown, more than 5 days passed,
                            // and no blademaster modifier.
                            if (name != "Arthur" && SerializedSingleton<DayNightHandler>.Instance.Days > 5 && !HasModifier(ModifiersType.BLADEMASTER))
                                AddModifier(ModifiersType.PACIFIST);
                            break;
                    }

                    
                }
            }
        }

        // Metal work consumes item.value ingots; grinding consumes nothing in this method.
        // Coin-bonus modifiers apply only outside fairs.
        if (!woodWorking && !grindWorking)
        {
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, -item.value, true);
            if (!Singleton<GameHandler>.Instance.IsFair())
            {
                if (HasModifier(ModifiersType.NEGOTIATORIRON))
                {
                    if (UnityEngine.Random.Range(1, 101) <= 15) AddExtraCoins(UnityEngine.Random.Range(1, 5));
                }
                if (HasModifier(ModifiersType.BLADEMASTER))
                {
                    if (item.type == ItemTypes.MIXED && item.owner.title == Titles.KNIGHT)
                    { 
                        // A blademaster has a 20% chance to earn extra coins equal to the cost of
                        // a mixed item made for a knight.
                        if (UnityEngine.Random.Range(1, 101) <= 20) AddExtraCoins(item.cost);
                    }
                }
            }
        }

        // The item leaves every shared list before the field is cleared. workAnim is set only for
        // metal work and is cleared again by FinishedWorking.
        Singleton<GameHandler>.Instance.items.Remove(item);
        SerializedSingleton<InterfaceHandler>.Instance.RemoveOrder(item);

        workList.Remove(item);
        if (!woodWorking && !grindWorking)
        {
            workAnim = true;
        }
        item = null;
        // This 15% roll runs for every finished item, wooden and grinding included, so wooden work
        // can try the shared group a second time.
        if (UnityEngine.Random.Range(1, 101) <= 15)
        {
            int roll = 0;

            if (!HasModifier(ModifiersType.THRIFTY) && !HasModifier(ModifiersType.BLADEMASTER) && !HasModifier(ModifiersType.TWIST) &&
                !HasModifier(ModifiersType.GIFTED) && !HasModifier(ModifiersType.NEGOTIATORIRON))
            {
                roll = UnityEngine.Random.Range(1, 6);
                switch (roll)
                {
                    case 1:
                        AddModifier(ModifiersType.THRIFTY, true);
                        break;
                    case 2:
                        // Blademaster is blocked by pacifist, and pacifist by blademaster, so this
                        // roll never gives a smith both.
                        if (!HasModifier(ModifiersType.PACIFIST)) AddModifier(ModifiersType.BLADEMASTER, true);
                        break;
                    case 3:
                        // Twist is given only when more than one smith exists. It also deals 20
                        // damage and stops the smith's work.
                        if (Singleton<GameHandler>.Instance.smiths.Count > 1)
                        {
                            AddModifier(ModifiersType.TWIST);
                            GetDamage(20f, true);
                            StopWorking(false);
                        }
                        break;
                    case 4:
                        AddModifier(ModifiersType.GIFTED, true);
                        break;
                    case 5:
                        AddModifier(ModifiersType.NEGOTIATORIRON, true);
                        break;
                }
            }
            if (!HasModifier(ModifiersType.MENTOR) && !HasModifier(ModifiersType.GODLY)
                    && !HasModifier(ModifiersType.EARLYBIRD) && !HasModifier(ModifiersType.PACIFIST))
            {
                roll = UnityEngine.Random.Range(1, 5);

                switch (roll)
                {
                    case 1:
                        AddModifier(ModifiersType.MENTOR, true);
                        break;
                    case 2:
                        AddModifier(ModifiersType.GODLY);
                        break;
                    case 3:
                        if (!HasModifier(ModifiersType.OWL)) AddModifier(ModifiersType.EARLYBIRD, true);
                        break;
                    case 4:
                        if (name != "Arthur" && SerializedSingleton<DayNightHandler>.Instance.Days >5 && !HasModifier(ModifiersType.BLADEMASTER))
                            AddModifier(ModifiersType.PACIFIST);
                        break;
                }
            }
        }
        // A godly smith has a 10% chance per finished item to call Praying after half a second,
        // looked up by method name.
        if (HasModifier(ModifiersType.GODLY))
        {
            if (UnityEngine.Random.Range(1, 101) <= 10)
            {
                Invoke("Praying", 0.5f);
            }
        }

        // In the father tutorial the smith stops after every item and must be started again.
        if (Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            StopWorking(false);
        }
    }

    private void FinishedWorking()
    {
        workAnim = false;
    }

    /// <summary>
    /// Grants 1..3 melting experience. In the tutorial, quest 10000 is counted, and once it no
    /// longer exists the dialogue moves on, the smith stops and its rotation is reset.
    /// </summary>
    private void IngotsGained()
    {
        AddExperience(SkillType.MELT, UnityEngine.Random.Range(1, 4));

        if (Singleton<GameHandler>.Instance.tutorial && SerializedSingleton<QuestsHandler>.Instance.QuestExists(10000))
        {
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(10000, 1);
            if (!SerializedSingleton<QuestsHandler>.Instance.QuestExists(10000))
            {
                Singleton<GameHandler>.Instance.DialogueNext(1);
                StopWorking(false);
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
        }

        // Nothing happens without ore. The same sleep roll as item payment decides whether an
        // ingot is made, but the ore is consumed either way.
        if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.ORE) > 0)
        {
            if (sleep > 20 || (sleep <= 20 && UnityEngine.Random.Range(1, 101) <= sleep * 3 + 10))
            {
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, 1, true);
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(52)) 
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(52, 1);
                if (Singleton<GameHandler>.Instance.IsChristmas())
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(1, 1);
                }
                if (Singleton<GameHandler>.Instance.IsFatherTutorial())
                {
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(3, 1);
                }
                SetEmotions(4);
            }
            else
            {
                SetEmotions(1);
            }
            if (HasModifier(ModifiersType.THRIFTY))
            {
                // Range>20 hits 21..100, so a thrifty smith uses ore 80% of the time and saves it
                // 20% of the time.
                if (UnityEngine.Random.Range(1, 101) > 20)
                    SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.ORE, -1, true);
            }
            else
            {
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.ORE, -1, true);
            }
            // Crate capacity changes by one for every ore processed, whether or not an ingot was
            // made.
            Singleton<GameHandler>.Instance.ChangeCratesCapacity(1);
        }
    }

    /// <summary>
    /// Grants one log experience and takes one unit from the work object's FurnitureScript
    /// capacity; a measurer takes it only 70% of the time. Each chop gives one wood, and a saw
    /// master has a 10% chance of one more. With no work object the smith stops and shows emotion
    /// 7.
    /// </summary>
    private void WoodGained()
    {
        AddExperience(SkillType.LOGS, 1);
        if (workObject != null)
        {
            if (HasModifier(ModifiersType.MEASURER))
            {
                if (UnityEngine.Random.Range(1, 101) <= 70) workObject.GetComponent<FurnitureScript>().capacity -= 1;
            }
            else
            {
                workObject.GetComponent<FurnitureScript>().capacity -= 1;
            }

            SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, 1, true);

            if (HasModifier(ModifiersType.SAWMASTER))
            {
                if (UnityEngine.Random.Range(1, 101) <= 10)
                {
                    SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, 1, true);
                }
            }
            SetEmotions(11);
        }
        else
        {
            StopWorking(false);
            SetEmotions(7);
        }

        // On a 15% roll, Range(1, 7) picks one of six carpentry modifiers with equal odds, but
        // only when the smith has none of them.
        if (UnityEngine.Random.Range(1, 101) <= 15)
        {
            if (!HasModifier(ModifiersType.SAVER) && !HasModifier(ModifiersType.WASTEFUL) && !HasModifier(ModifiersType.GOODCARPENTER) &&
                !HasModifier(ModifiersType.HOBBYWORKER) && !HasModifier(ModifiersType.SAWMASTER) && !HasModifier(ModifiersType.MEASURER))
            {
                switch (UnityEngine.Random.Range(1, 7))
                {
                    case 1:
                        AddModifier(ModifiersType.SAVER, true);
                        break;
                    case 2:
                        AddModifier(ModifiersType.WASTEFUL);
                        break;
                    case 3:
                        AddModifier(ModifiersType.GOODCARPENTER, true);
                        break;
                    case 4:
                        AddModifier(ModifiersType.HOBBYWORKER, true);
                        break;
                    case 5:
                        AddModifier(ModifiersType.SAWMASTER, true);
                        break;
                    case 6:
                        AddModifier(ModifiersType.MEASURER, true);
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns the next job: the lowest priority first, then the smallest GetTimer, then the
    /// smallest value. Returns null when workList is empty. Example: priorities 2 and 1 give the
    /// priority-1 item; two priority-1 items go to the one with the lower timer.
    /// </summary>
    Item FindMinItem()
    {
        // Works on a copy, so sorting never reorders workList itself.
        List<Item> result = workList.ToList();

        result = result.OrderBy(x => x.priority).ThenBy(x => x.GetTimer()).ThenBy(x => x.value).ToList();

        if (result.Count > 0)
        {
            return result[0];
        }
        else { return null; }
    }
}
