/*
 * Runs the Fools event from "Events/Modifiers/Fools" using the shared life cycle. Invoke prepares
 * every decision, makes the first one current and marks the event HAPPENING. Decision 0 spawns
 * visitor 126. FinishEvent either marks the event PASSED or, when it is replayable, calls Reset.
 * Reset clears quest 113 and the five starting, accept, refuse, fail and finish dialogues.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Fools : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Fools";

    public Fools()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Fools", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // Index 0 is read here, so the parsed data must not be empty.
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

        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(113);

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Fools/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Fools/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Fools/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Fools/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Fools/FinishOrder");

    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Visitor 126 spawns at (-24, -8.5), the same point Contest uses. Every other
                // decision ID does nothing here.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(126, -24f, -8.5f);
                break;
        }
    }
}
