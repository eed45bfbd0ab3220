/*
 * Asks how the most recent global order should be rewarded. Decision 0 loads the money starting
 * dialogue. Decisions 1 and 2 load the coin or fame choice dialogue, finish the event and set the
 * last order's reward type to COINS or FAME. Reset removes the same global-order dialogue keys as
 * GlobalOrderEvent's Reset, so finishing either event clears dialogues that both use.
 */
using UnityEngine;

public class GlobalOrderEventMoney : LocalEvent
{
    public override string ClassSaveName => "GlobalOrderEventMoney";

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/GlobalOrderEventMoney", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void Reset()
    {
        // Unlike GlobalOrderEvent, this class keeps no faction list or regeneration flag, so Reset
        // only restores the state and removes dialogue keys.
        eventState = EventStates.NEVERHAPPENED;
        //Resetting dialogues that could be disabled before
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/MoneyStartingDialogue");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/MoneyChoice");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RepChoice");
        // This is the same sweep as in GlobalOrderEvent: StartingDialogue1 to 10 in folders 1 to 3
        // for every faction, with PEASANT and SOLDIER variants only for Bandits, England and
        // France.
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

        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RefuseDialogue1");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RefuseDialogue2");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RefuseDialogue3");

        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/MoneyStartingDialogue");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/MoneyChoice");
        DialogueManager.Instance.RemoveDialogue("Dialogues/GlobalOrders/RepChoice");
    }

    public override void FinishEvent(bool noAction = false)
    {
        // Reset follows and sets eventState back to NEVERHAPPENED, so a finished event ends in
        // that state and not PASSED.
        eventState = EventStates.PASSED;
        Reset();
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            // Decision 0 only opens the money dialogue. The order's reward type stays unchanged
            // until decision 1 or 2 runs.
            case 0:
                DialogueManager.Instance.LoadDialogue("Dialogues/GlobalOrders/MoneyStartingDialogue");
                break;
            case 1:
                DialogueManager.Instance.LoadDialogue("Dialogues/GlobalOrders/MoneyChoice");
                // FinishEvent runs before the reward is set. Reset touches only the state and
                // dialogue keys, so this order of calls leaves the order object alone.
                FinishEvent(true);
                // GetLastOrder's result is used without a null check, so an order must already
                // exist when this decision runs.
                GlobalOrdersHandler.Instance.GetLastOrder().rewardType = RewardType.COINS;
                break;
            case 2:
                DialogueManager.Instance.LoadDialogue("Dialogues/GlobalOrders/RepChoice");
                FinishEvent(true);
                // Same as case 1, except the reward type is FAME and the RepChoice dialogue loads.
                GlobalOrdersHandler.Instance.GetLastOrder().rewardType = RewardType.FAME;
                break;
        }
    }
}
