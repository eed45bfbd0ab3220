/*
 * Runs the Longrain event from "Events/Modifiers/Longrain" using the shared life cycle. Invoke
 * readies every decision, makes the first one current and marks the event HAPPENING. Decision 0
 * spawns visitor 125. FinishEvent either marks the event PASSED or resets it when it is
 * replayable. Reset clears no quest and removes only the starting, accept and refuse dialogues.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Longrain : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Longrain";

    public Longrain()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Longrain", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // Index 0 is read here, so the data must contain at least one decision.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // For a replayable event, the state goes back to NEVERHAPPENED rather than PASSED.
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

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Longrain/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Longrain/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Longrain/RefuseOrder");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Visitor 125 spawns at (31, 16). No other decision ID has an effect.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(125, 31f, 16f);
                break;
        }
    }
}
