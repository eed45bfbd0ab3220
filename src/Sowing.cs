/*
 * Runs the Sowing event from "Events/Modifiers/Sowing" using the shared life cycle. Invoke
 * prepares every decision, makes the first one current and marks the event HAPPENING. Decision 0
 * spawns visitor 133. FinishEvent either marks the event PASSED or hands a replayable event to
 * Reset. Reset clears quest 120 and the five starting, accept, refuse, fail and finish dialogues.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Sowing : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Sowing";

    public Sowing()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Sowing", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // Index 0 requires the parsed data to hold at least one decision.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // When replayable, the event goes back to NEVERHAPPENED instead of staying PASSED.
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

        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(120);

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Sowing/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Sowing/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Sowing/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Sowing/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Sowing/FinishOrder");

    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Visitor 133 spawns at (31, 16). Every other decision ID falls through with no
                // effect.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(133, 31f, 16f);
                break;
        }
    }
}
