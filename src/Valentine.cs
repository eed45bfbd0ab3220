/*
 * Runs the Valentine event from "Events/Modifiers/Valentine" using the shared life cycle. Invoke
 * attaches consequences to every decision, then makes the first one current and marks the event
 * HAPPENING. Decision 0 spawns visitor 202. FinishEvent either ends the event as PASSED or resets
 * it when it is replayable. Reset clears no quest and removes seven dialogue paths, covering both
 * the AcceptOrder and AssOrder branches.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Valentine : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Valentine";

    public Valentine()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Valentine", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // The first decision is made current, so the data must contain at least one.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // A replayable event returns to NEVERHAPPENED through Reset rather than ending as
            // PASSED.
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

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/AcceptOrder");
        // The dialogues for both branches are removed, whichever one was followed.
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/AssOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/FinishOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/FinishAssOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Valentine/FailOrder");

    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Visitor 202 spawns at (31, 16). No other decision ID has an effect here.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(202, 31f, 16f);
                break;
        }
    }
}
