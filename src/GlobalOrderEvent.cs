/*
 * Offers a choice of global orders from a reduced set of factions. On the first pass through
 * decision 0 it picks three factions and drops from nextDecisions every decision that names none
 * of them, except refusals. Decisions 1 to 5 add orders for one faction, and decision 6 refuses
 * with a random dialogue and finishes. Reset clears every global-order dialogue key along with the
 * chosen factions and the regeneration flag, and FinishEvent ends by calling it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GlobalOrderEvent : LocalEvent
{
    public override string ClassSaveName => "GlobalOrderEvent";

    /// <summary>
    /// Factions kept on offer this run, filled by decision 0 and emptied by Reset.
    /// </summary>
    public List<string> minFactions = new List<string>();
    /// <summary>
    /// True once decision 0 has filtered the choices, so revisiting that decision does not filter
    /// again until Reset clears it.
    /// </summary>
    public bool regenerated;

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/GlobalOrderEvent", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;
        // i runs 1 to 10 and j runs 1 to 3, so StartingDialogue1 to 10 is removed under folders 1
        // to 3 for every faction. Bandits, England and France have separate PEASANT and SOLDIER
        // variants, while the Church and Witches do not.
        for (int i = 1; i < 11; ++i)
        {
            DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/StartingDialogue{i}");
            for (int j = 1; j < 4; ++j)
            {
                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/Bandits/PEASANT/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/Bandits/SOLDIER/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/Bandits/CompleteDialogue");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/Bandits/FailDialogue");

                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/England/PEASANT/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/England/SOLDIER/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/England/CompleteDialogue");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/England/FailDialogue");

                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/France/PEASANT/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/France/SOLDIER/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/France/CompleteDialogue");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/France/FailDialogue");

                DialogueManager.Instance.RemoveDialogue(
                    $"Dialogues/GlobalOrders/{j}/The Holy Church/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/The Holy Church/CompleteDialogue");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/The Holy Church/FailDialogue");


                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/Witches/StartingDialogue{i}");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/Witches/CompleteDialogue");
                DialogueManager.Instance.RemoveDialogue($"Dialogues/GlobalOrders/{j}/Witches/FailDialogue");
            }
        }

        // These three keys are the RefuseDialogue1 to 3 that decision 6 picks from.
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RefuseDialogue1");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RefuseDialogue2");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RefuseDialogue3");

        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/MoneyStartingDialogue");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/MoneyChoice");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RepChoice");
        minFactions.Clear();
        regenerated = false;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // Reset runs right after this and sets eventState back to NEVERHAPPENED, so a finished run
        // ends in that state rather than PASSED.
        eventState = EventStates.PASSED;
        Reset();
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                if (regenerated) break;
                // Each GetLowestFactionExcept call is given the list built so far, so the second
                // pick skips the first. A random faction is then added while excluding both.
                minFactions = new List<string>();
                //Determining minimum factions first
                for (int i = 0; i < 2; ++i)
                    minFactions.Add(FactionScript.Instance.GetLowestFactionExcept(minFactions));
                minFactions.Add(FactionScript.Instance.GetRandomFactionExcept(minFactions));

                //Then removing excess decisions
                List<Decision> temp = new List<Decision>();
                // The loop runs over a copy of allDecisions and removes only from nextDecisions,
                // so allDecisions stays complete.
                foreach (Decision decision1 in allDecisions) temp.Add(decision1);
                foreach (Decision decision1 in temp)
                {
                    var isNotInRules = true;
                    // A decision survives if its text contains Refuse, contains a chosen faction
                    // name, or contains Church while a chosen name does; that last rule matches
                    // text that says only Church. For example, with England, Witches and The Holy
                    // Church chosen, a decision mentioning France is removed.
                    if (decision1.text.Contains("Refuse"))
                        isNotInRules = false;
                    else
                        foreach (string minFaction in minFactions)
                            if (decision1.text.Contains(minFaction) ||
                                (decision1.text.Contains("Church") && minFaction.Contains("Church")))
                                isNotInRules = false;
                    if (isNotInRules) nextDecisions.Remove(decision1);
                }

                regenerated = true;
                break;
            case 1:
                // Cases 1 to 5 pass the same faction names that Reset uses as dialogue folders.
                GlobalOrdersHandler.Instance.AddOrders("England");
                break;
            case 2:
                GlobalOrdersHandler.Instance.AddOrders("France");
                break;
            case 3:
                GlobalOrdersHandler.Instance.AddOrders("Bandits");
                break;
            case 4:
                GlobalOrdersHandler.Instance.AddOrders("The Holy Church");
                break;
            case 5:
                GlobalOrdersHandler.Instance.AddOrders("Witches");
                break;
            case 6:
                DialogueManager.Instance.LoadDialogue($"Dialogues/GlobalOrders/RefuseDialogue{UnityEngine.Random.Range(1, 4)}");
                // Finishing also runs Reset, which removes RefuseDialogue1 to 3 right after one
                // was loaded and clears minFactions and regenerated.
                FinishEvent(true);
                break;
        }
    }
}
