/*
 * Handles what happens when an NPC customer receives goods, and how it and its rivals leave the
 * queue. GotItem is the main entry. For a complex order it only checks whether every unique item
 * is bought and then calls FinishComplex. Otherwise it sets a faction emotion, may call QueueAngry
 * and SetReturning, plays a pleased sound, and awards renown and fame, with FameCount and
 * AffectsFame computing the fame call's arguments. QueueAngry uses ReadyToLeave to pick rivals
 * from GameHandler's queue and starts their AngryLeaving coroutines. The dialogue coroutines show
 * a phrase and hold dialogueHelper true for textDuration plus 0.15 seconds; some then apply an
 * effect, such as ReturnDebt or the price increase that FinalCost later renders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public partial class NPCScript : SerializedMonoBehaviour
{
    #region Items

    /// <summary>
    /// The optional smith is passed only to FameCount, where a null smith rules out the trait
    /// bonus.
    /// </summary>
    public void GotItem(SmithScript _smith = null)
    {
        // A customer with a complex order (unless it is the campaign merchant) gets no emotion,
        // sound or reward here. The order only finishes once every entry in uniqueItems is flagged
        // bought, which GotUniqueItem sets.
        if (Singleton<GameHandler>.Instance.complexOrders.Exists(x => x.customer == this) &&
            title != Titles.CAMPAIGNMERCHANT)
        {
            if (uniqueItems.All(u => u.bought))
            {
                bool allUniqueBought = uniqueItems.All(u => u.bought);
                if (allUniqueBought)
                    Singleton<GameHandler>.Instance.FinishComplex(this);
            }
        }
        else
        {
            // Only ordinary faction customers get a faction emotion. The listed titles,
            // mercenaries and customers with no faction fall back to PLEASED, as does any faction
            // value not listed in the switch.
            if (faction != null && title != Titles.CAMPAIGNMERCHANT && title != Titles.READER &&
                title != Titles.VLAD && !mercenary)
            {
                switch (faction.faction)
                {
                    case FactionsEnum.BANDITS:
                        SetEmotions(CustomerEmotions.BANDITSPLUS);
                        break;
                    case FactionsEnum.ENGLAND:
                        SetEmotions(CustomerEmotions.ENGLANDPLUS);
                        break;
                    case FactionsEnum.FRANCE:
                        SetEmotions(CustomerEmotions.FRANCEPLUS);
                        break;
                    case FactionsEnum.CHURCH:
                        SetEmotions(CustomerEmotions.CHURCHPLUS);
                        break;
                    case FactionsEnum.WITCHES:
                        SetEmotions(CustomerEmotions.WITCHESPLUS);
                        break;
                    default:
                        SetEmotions(CustomerEmotions.PLEASED);
                        break;
                }
            }
            else
            {
                SetEmotions(CustomerEmotions.PLEASED);
            }

            // Outside the tutorial SetReturning is always called. Inside it, SetReturning is
            // called only while the current dialogue task is 6 or 16; at other tutorial steps it
            // is not called here.
            if (!Singleton<GameHandler>.Instance.tutorial || (Singleton<GameHandler>.Instance.tutorial &&
                                                              (Singleton<DialogueManager>.Instance.GetDialogue()
                                                                   .taskType == 6 ||
                                                               Singleton<DialogueManager>.Instance.GetDialogue()
                                                                   .taskType == 16)))
            {
                // When IsFair is false, rivals in the queue are sent away angry before this
                // customer starts returning.
                if (!Singleton<GameHandler>.Instance.IsFair())
                    QueueAngry();
                SetReturning();
            }

            // Stopping the source first cuts off any clip still playing. Random.Range with int
            // bounds excludes the maximum, so a list of 3 clips picks index 0 to 2. Genders other
            // than MALE and FEMALE play nothing.
            thissource.Stop();
            switch (gender)
            {
                case Gender.MALE:
                    thissource.PlayOneShot(
                        pleasedSounds[Random.Range(0, pleasedSounds.Count)]);
                    break;
                case Gender.FEMALE:
                    thissource.PlayOneShot(pleasedSoundsWoman[
                        Random.Range(0, pleasedSoundsWoman.Count)]);
                    break;
            }

            // Renown and fame are awarded only under the same not-fair condition that triggers
            // QueueAngry.
            if (!Singleton<GameHandler>.Instance.IsFair() && title != Titles.CAMPAIGNMERCHANT)
            {
                // With England's third debuff active, readers, hunters and merchants earn no
                // renown; every other title still gets 1.
                if (!SerializedSingleton<SpellsHandler>.Instance.HasThirdDebuff(FactionsEnum.ENGLAND) || (title != Titles.READER && title != Titles.HUNTER && title != Titles.MERCHANT))
                    SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, 1, true);
                // Mercenaries and readers add no faction fame. FameCount supplies the amount and
                // AffectsFame the flag.
                if (!mercenary && title != Titles.READER)
                    Singleton<FactionScript>.Instance.AddFameForItem(faction, FameCount(_smith),
                        AffectsFame());
            }
        }
    }

    /// <summary>
    /// Function for checking unique items, that should be the last added so that the player has the opportunity to buy every complex item.
    /// </summary>
    public void GotUniqueItem(UniqueItem _item)
    {
        // Entries are matched by name rather than by reference, so the item must already exist in
        // uniqueItems under that name.
        UniqueItem item = uniqueItems.Find(x => x.name == _item.name);
        item.bought = true;

        // Completion is checked only once the regular items list is empty, which is why unique
        // items are expected to be added last.
        if (items.Count < 1)
        {
            bool allUniqueBought = true;
            foreach (UniqueItem complexItem in uniqueItems)
            {
                if (!complexItem.bought) allUniqueBought = false;
            }

            if (allUniqueBought)
                Singleton<GameHandler>.Instance.FinishComplex(this);
        }
    }

    /// <summary>
    /// Base fame is 1, or 2 for knights, monks and witches. A witch served by an OCCULT smith, or a
    /// monk served by a SEMINARIST smith, has a 25% chance to double it. Random.Range(1, 101)
    /// yields 1 to 100, so rolls of 1 to 25 succeed and turn 2 into 4.
    /// </summary>
    int FameCount(SmithScript _smith = null)
    {
        int count = 1;
        if (title == Titles.KNIGHT || title == Titles.MONK || title == Titles.WITCH) count = 2;

        if (title == Titles.WITCH && _smith != null && _smith.trait.type == TraitsType.OCCULT)
        {
            if (Random.Range(1, 101) <= 25)
            {
                count *= 2;
            }
        }

        if (title == Titles.MONK && _smith != null && _smith.trait.type == TraitsType.SEMINARIST)
        {
            if (Random.Range(1, 101) <= 25)
            {
                count *= 2;
            }
        }

        return count;
    }

    /// <summary>
    /// Computes the last argument of AddFameForItem. Special merchants and readers give false.
    /// Merchants, hunters and faction-less customers give true for Bandits, and for France or
    /// England only when a rival-kingdom merchant or hunter is present. Monks and witches need the
    /// other title present. Every other case gives true.
    /// </summary>
    bool AffectsFame()
    {
        if (title != Titles.CAMPAIGNMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.TUTORIALMERCHANT && title != Titles.READER)
        {
            if (title == Titles.MERCHANT || title == Titles.HUNTER || faction.faction == FactionsEnum.NONE)
            {
                switch (faction.faction)
                {
                    case FactionsEnum.FRANCE:
                        // Example: a French merchant gets true when the queue holds an English
                        // merchant or hunter that has arrived or is in the WAITING state.
                        return Singleton<GameHandler>.Instance.queue.Find(x =>
                            (x.title == Titles.MERCHANT || x.title == Titles.HUNTER) &&
                            x.faction.faction == FactionsEnum.ENGLAND && (x.arrived || x.state == States.WAITING)) !=
                               null;
                    case FactionsEnum.ENGLAND:
                        return Singleton<GameHandler>.Instance.queue.Find(x =>
                            (x.title == Titles.MERCHANT || x.title == Titles.HUNTER) &&
                            x.faction.faction == FactionsEnum.FRANCE && (x.arrived || x.state == States.WAITING)) !=
                               null;
                    case FactionsEnum.BANDITS:
                        return true;
                }
            }

            // This check is reached by any customer whose case above did not return, including
            // faction-less ones, because no switch case matches FactionsEnum.NONE.
            if (title == Titles.MONK)
            {
                return Singleton<GameHandler>.Instance.queue.Find(x =>
                    x.title == Titles.WITCH && (x.arrived || x.state == States.WAITING)) != null;
            }
            else if (title == Titles.WITCH)
            {
                return Singleton<GameHandler>.Instance.queue.Find(x =>
                    x.title == Titles.MONK && (x.arrived || x.state == States.WAITING)) != null;
            }

            return true;
        }

        return false;
    }

    #region Special flow functions

    /// <summary>
    /// Decides whether queue member c counts as a rival of the same kind as this customer. Special
    /// merchants, VLAD and UNIQUE never match. Otherwise c must be a merchant, hunter or reader,
    /// and this customer must either share c's title or be faction-less and be neither a soldier
    /// nor a knight. A merchant and a hunter also always match each other. Any exception, such as
    /// from a missing faction, yields false.
    /// </summary>
    bool ReadyToLeave(NPCScript c)
    {
        try
        {
            if (title != Titles.CAMPAIGNMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.TUTORIALMERCHANT && title != Titles.VLAD && title != Titles.UNIQUE)
            {
                if ((title == c.title ||
                     (faction.faction == FactionsEnum.NONE && title != Titles.SOLDIER &&
                      title != Titles.KNIGHT)) && (c.title == Titles.MERCHANT || c.title == Titles.HUNTER || c.title == Titles.READER) ||
                    (title == Titles.MERCHANT && c.title == Titles.HUNTER) ||
                    (title == Titles.HUNTER && c.title == Titles.MERCHANT))
                    return true;
            }
        }
        catch
        {
        }

        return false;
    }

    /// <summary>
    /// For France, England and Bandits, only members that ReadyToLeave approves and that belong to
    /// a hostile kingdom are collected (both kingdoms for bandits). For Church and Witches, every
    /// member of the other faction is collected with no ReadyToLeave check. Other factions collect
    /// nobody.
    /// </summary>
    void QueueAngry()
    {
        List<NPCScript> angrySoldiers = new List<NPCScript>();

        switch (faction.faction)
        {
            case FactionsEnum.FRANCE:
                foreach (NPCScript c in Singleton<GameHandler>.Instance.queue)
                {
                    if (ReadyToLeave(c))
                    {
                        if (c.faction.faction == FactionsEnum.ENGLAND)
                            angrySoldiers.Add(c);
                    }
                }

                break;
            case FactionsEnum.ENGLAND:
                foreach (NPCScript c in Singleton<GameHandler>.Instance.queue)
                {
                    if (ReadyToLeave(c))
                    {
                        if (c.faction.faction == FactionsEnum.FRANCE)
                            angrySoldiers.Add(c);
                    }
                }

                break;
            case FactionsEnum.BANDITS:
                foreach (NPCScript c in Singleton<GameHandler>.Instance.queue)
                {
                    if (ReadyToLeave(c))
                    {
                        if (c.faction.faction == FactionsEnum.ENGLAND || c.faction.faction == FactionsEnum.FRANCE)
                            angrySoldiers.Add(c);
                    }
                }

                break;
            case FactionsEnum.CHURCH:
                foreach (NPCScript c in Singleton<GameHandler>.Instance.queue)
                {
                    if (c.faction.faction == FactionsEnum.WITCHES)
                        angrySoldiers.Add(c);
                }

                break;
            case FactionsEnum.WITCHES:
                foreach (NPCScript c in Singleton<GameHandler>.Instance.queue)
                {
                    if (c.faction.faction == FactionsEnum.CHURCH)
                        angrySoldiers.Add(c);
                }

                break;
        }

        if (angrySoldiers.Count > 0)
            foreach (NPCScript soldier in angrySoldiers)
            {
                // Customers returning to repay a debt are spared. StopAllCoroutines cancels
                // whatever the rival was running, so its other timed dialogue cannot overlap
                // AngryLeaving.
                if (!soldier.debtReturning)
                {
                    soldier.StopAllCoroutines();
                    switch (soldier.faction.faction)
                    {
                        case FactionsEnum.BANDITS:
                            soldier.StartCoroutine(soldier.AngryLeaving(CustomerEmotions.BANDITSMINUS));
                            break;
                        case FactionsEnum.ENGLAND:
                            soldier.StartCoroutine(soldier.AngryLeaving(CustomerEmotions.ENGLANDMINUS));
                            break;
                        case FactionsEnum.FRANCE:
                            soldier.StartCoroutine(soldier.AngryLeaving(CustomerEmotions.FRANCEMINUS));
                            break;
                        case FactionsEnum.CHURCH:
                            soldier.StartCoroutine(soldier.AngryLeaving(CustomerEmotions.CHURCHMINUS));
                            break;
                        case FactionsEnum.WITCHES:
                            soldier.StartCoroutine(soldier.AngryLeaving(CustomerEmotions.WITCHESMINUS));
                            break;
                    }
                }
            }
    }

    /// <summary>
    /// Runs at the end of DebtReturning. It clears the debt flag, pays debtItem's cost into the
    /// resource matching its cost type, and removes this customer from the queue.
    /// </summary>
    void ReturnDebt()
    {
        debtReturning = false;

        SetEmotions(CustomerEmotions.BANDITSPLUS);

        switch (debtItem.costType)
        {
            case CostTypes.COINS:
                // France's third spell pays soldiers and knights 1.5 times the cost, floored; a
                // cost of 7 gives FloorToInt(10.5) = 10.
                if (SerializedSingleton<SpellsHandler>.Instance.HasThirdSpell(FactionsEnum.FRANCE) &&
                    (title == Titles.SOLDIER || title == Titles.KNIGHT))

                    Singleton<GameHandler>.Instance.MoneyAdder(
                        Mathf.FloorToInt(debtItem.cost * 1.5f));
                else
                    Singleton<GameHandler>.Instance.MoneyAdder(debtItem.cost);
                break;
            case CostTypes.WOOD:
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, debtItem.cost, true);
                break;
            case CostTypes.INGOTS:
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, debtItem.cost, true);
                break;
            case CostTypes.VEGETABLES:
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, debtItem.cost, true);
                break;
        }

        // This follows the same tutorial rule as GotItem, but only task 16 allows SetReturning.
        if (!Singleton<GameHandler>.Instance.tutorial || (Singleton<GameHandler>.Instance.tutorial &&
                                                          Singleton<DialogueManager>.Instance.GetDialogue()
                                                              .taskType == 16))
            SetReturning();

        Singleton<GameHandler>.Instance.PlayPaymentSound();
        // After removal, every remaining customer re-runs QueueSetter unless its emotion is
        // DISPLEASED.
        Singleton<GameHandler>.Instance.queue.Remove(this);

        foreach (NPCScript item in Singleton<GameHandler>.Instance.queue)
        {
            if (item.emotionsInt != CustomerEmotions.DISPLEASED)
            {
                item.QueueSetter();
            }
        }
    }

    #endregion

    #region Dialogues

    //Handles new dialogue that will be sent based on the states

    IEnumerator DebtOffer()
    {
        // Picks a random phrase and passes it through L.G. dialogueHelper stays true for the
        // text's duration plus 0.15 s.
        ShowDialogueWindow(L.G(debtDialogues[Random.Range(0, debtDialogues.Count)].phrase));
        dialogueHelper = true;
        yield return new WaitForSeconds(textDuration + 0.15f);
        dialogueHelper = false;
    }

    IEnumerator DebtReturning()
    {
        ShowDialogueWindow(L.G(debtReturnDialogues[Random.Range(0, debtReturnDialogues.Count)].phrase));
        dialogueHelper = true;
        yield return new WaitForSeconds(textDuration + 0.15f);
        dialogueHelper = false;
        // The debt is paid only after the return phrase has been shown.
        ReturnDebt();
    }

    /// <summary>
    /// The default emotion is DISPLEASED; QueueAngry passes the faction's MINUS emotion instead.
    /// </summary>
    IEnumerator AngryLeaving(CustomerEmotions _emotions = CustomerEmotions.DISPLEASED)
    {
        ShowDialogueWindow(L.G(leavingDialogues[Random.Range(0, leavingDialogues.Count)].phrase));

        // If any of this customer's items are still in GameHandler's order list, all of its items
        // are removed there and from the interface's orders.
        if (items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)))
        {
            foreach (Item item in items)
            {
                Singleton<GameHandler>.Instance.items.Remove(item);
                SerializedSingleton<InterfaceHandler>.Instance.RemoveOrder(item);
            }
        }

        dialogueHelper = true;
        // leaving is set before the wait, so ShowWaitbar stops returning true for this customer
        // immediately.
        leaving = true;
        yield return new WaitForSeconds(textDuration + 0.15f);
        dialogueHelper = false;
        SetEmotions(_emotions);
        SetReturning();
    }

    IEnumerator VegetablesOffer()
    {
        ShowDialogueWindow(L.G(vegetablesDialogues[Random.Range(0, vegetablesDialogues.Count)].phrase));
        dialogueHelper = true;
        yield return new WaitForSeconds(textDuration + 0.15f);
        dialogueHelper = false;
    }

    IEnumerator CostIncreased()
    {
        ShowDialogueWindow(L.G(priceIncreaseDialogues[Random.Range(0, priceIncreaseDialogues.Count)].phrase));
        dialogueHelper = true;
        yield return new WaitForSeconds(textDuration + 0.15f);
        dialogueHelper = false;
        foreach (Item item in items)
        {
            item.oldCost = item.cost;
            // Raises each cost by a fifth using integer division, with a minimum rise of 1: 12
            // becomes 14 and 3 becomes 4. oldCost keeps the previous value for FinalCost.
            item.cost += item.cost / 5 > 0 ? item.cost / 5 : 1;
            item.increased = true;
        }
    }

    //Function handling returning price that will be shown in interface dialogue window

    string FinalCost()
    {
        // Any item in debt switches the result to the grey debt form. Otherwise, if any item was
        // increased, the old and new totals are shown. Example: an item raised from 8 to 10 plus
        // an unchanged 5 gives oldCost 13 and costSum 15, rendered as light grey 13 → bold 15.
        bool debt = false;
        bool increased = false;
        int costSum = 0;
        int oldCost = 0;
        foreach (Item item in this.items)
        {
            if (item.InDebt())
            {
                debt = true;
            }
            else
            {
                if (item.increased)
                {
                    oldCost += item.oldCost;
                    increased = true;
                }
                else oldCost += item.cost;
            }

            // costSum counts every item, including those in debt, while oldCost skips debt items.
            costSum += item.cost;
        }

        if (debt) return "<color=grey>" + costSum + " " + L.G("") + "</color>";
        if (increased) return "<color=lightgrey>" + oldCost + "</color>" + " → " + "<b>" + costSum + "</b>";
        return costSum.ToString();
    }

    #endregion

    #endregion

    /// <summary>
    /// True only when the interface is not final and CanBeShown allows it, and one of two
    /// conditions holds. Either no menu is open (or an unpaused tutorial is at task 5 or 9) while
    /// no cheat UI hide, market, unit, journal, options or interface menu is active. Or the father
    /// tutorial is at task 2002, or quest 1 is complete or does not exist.
    /// </summary>
    public bool ShowWaitbar() //Function returning if waitbar and tooltips should be shown
    {
        if (!SerializedSingleton<InterfaceHandler>.Instance.final && SerializedSingleton<InterfaceHandler>.Instance.CanBeShown() && (((!Singleton<GameHandler>.Instance.menuOpen ||
            (Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.PAUSED &&
             (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 5 ||
              Singleton<DialogueManager>.Instance.GetDialogue().taskType == 9)))
            && (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled &&
                !Singleton<GameHandler>.Instance.marketMenu
                && !Singleton<GameHandler>.Instance.unitMenu
                && !Singleton<GameHandler>.Instance.journalMenu &&
                !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf
                && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen())) ||
            (Singleton<GameHandler>.Instance.IsFatherTutorial() &&
             (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2002 ||
              SerializedSingleton<QuestsHandler>.Instance.QuestComplete(1) || !SerializedSingleton<QuestsHandler>.Instance.QuestExists(1)))))
        {
            // Even then, the customer must have arrived in the UI and must not be returning,
            // leaving, repaying a debt, or be a tutorial or campaign merchant.
            if (uiArrived)
                if (state != States.RETURNING && title != Titles.TUTORIALMERCHANT &&
                    title != Titles.CAMPAIGNMERCHANT && !debtReturning && !leaving)
                    return true;
        }

        return false;
    }
}
