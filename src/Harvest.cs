/*
 * Runs the Harvest event from "Events/Modifiers/Harvest" using the shared life cycle. Invoke
 * attaches consequences to every decision, then makes the first one current and marks the event
 * HAPPENING. Decision 0 spawns visitor 131. FinishEvent either marks the event PASSED or hands a
 * replayable event to Reset. Reset clears quest 118 and the five order dialogues.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Harvest : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Harvest";

    public Harvest()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Harvest", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // Reading index 0 requires the decision data to hold at least one entry.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // A replayable event ends back in NEVERHAPPENED, with its quest and dialogues cleared,
            // instead of PASSED.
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

        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(118);

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Harvest/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Harvest/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Harvest/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Harvest/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Harvest/FinishOrder");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Visitor 131 spawns at (31, 16). Every other decision ID falls through with no
                // effect.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(131, 31f, 16f);
                break;
        }
    }
}
