/*
 * Runs the Eclipse event from the decision data at "Events/Modifiers/Eclipse". Invoke attaches
 * consequences to every parsed decision, then makes the first one current and marks the event
 * HAPPENING. FinishEvent either settles on PASSED or, for a replayable event, calls Reset. Reset
 * clears no quest but drops thirteen dialogue paths. These cover the plain order plus its Santa
 * and Queen branches, each with a good and a bad result.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Eclipse : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Eclipse";

    public Eclipse()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Eclipse", this);

        foreach (Decision decision in allDecisions)
        {
            // Every decision receives its consequences here, before the first one is made current.
            decision.AddConsequences();
        }

        // The data must yield at least one decision, because index 0 is read here.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // Reset sets the state to NEVERHAPPENED, so a replayable event ends looking like one
            // that never ran instead of PASSED.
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

        // Both the good and bad result variants are removed for each branch, whichever one
        // actually played.
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/FinishOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/SantaOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/SantaFinish");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/QueenOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/QueenFinish");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/ResultOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/SantaResult");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/SantaResultBad");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/QueenResult");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/QueenResultBad");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Eclipse/FailOrder");

    }

    public override void OnTimeOut()
    {
    }

    /// <summary>
    /// Decision 0 sends the visitor 207, whose arrival plays the starting dialogue; the choices' dialogues do the rest.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(207, 31f, 16f);
                break;
        }
    }
}
