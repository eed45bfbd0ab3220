/*
 * Replayable event from "Events/Modifiers/Wine". Invoke prepares every parsed decision and starts
 * at the first one, and decision ID 0 spawns a headman at (31, 16). FinishEvent marks the event
 * passed or, when replayable is set, resets it to NEVERHAPPENED. The reset passes each of the ten
 * Wine dialogue paths to DialogueManager.RemoveDialogue.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class Wine : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Wine";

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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Wine", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // When replayable is set, Reset runs instead of setting PASSED, and the early return
        // leaves the state at NEVERHAPPENED.
        if(replayable)
        {
            Reset();
            return;
        }
        eventState = EventStates.PASSED;
    }

    public override void Reset()
    {
        // Unlike Wildfire's Reset, this one touches no quest. It only removes dialogues, ten of
        // them, spanning the order, iron, refuse, finish, fail and result paths.
        eventState = EventStates.NEVERHAPPENED;

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/IronOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/FinishOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/ResultOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/IronResult");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/IronResultBad");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wine/RefuseResult");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            #region 0-4
            case 0: // Accept
                // Uses the headman value 195 with the same (31, 16) position that Wildfire uses.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(195, 31f, 16f);
                break;
            #endregion
        }
    }
}
