/*
 * Runs the Contest event from the decisions at "Events/Modifiers/Contest" and follows the shared
 * LocalEvent life cycle. Invoke prepares every decision, makes the first one current and marks the
 * event HAPPENING. InvokeDecision spawns a visitor for decision 0, and FinishEvent either ends the
 * event or resets it when it is replayable. Reset clears quest 114 and five dialogue paths.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Contest : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Contest";

    public Contest()
    {
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override bool CanBeReset()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Contest", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // The first parsed decision becomes current, so the data must provide at least one.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // When replayable, the event returns to NEVERHAPPENED and its quest and dialogues are
            // cleared, rather than being marked PASSED.
            Reset();
        }
        else
        {
            eventState = EventStates.PASSED;

        }
    }

    public override void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;

        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(114);

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Contest/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Contest/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Contest/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Contest/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Contest/FinishOrder");

    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Visitor 127 appears at (-24, -8.5), the spot that Fools, Localfights and
                // Mercenaries also use. No other decision ID has an effect here.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(127, -24f, -8.5f);
                break;
        }
    }
}
