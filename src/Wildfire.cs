/*
 * Replayable event from "Events/Modifiers/Wildfire" whose decision ID 0 spawns a headman at (31,
 * 16). Invoke prepares the decisions and starts with the first one. FinishEvent either marks the
 * event passed or, when replayable is set, calls Reset instead. Reset returns the event to
 * NEVERHAPPENED and calls the quest and dialogue handlers with quest 119 and five Wildfire
 * dialogue paths.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class Wildfire : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Wildfire";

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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Wildfire", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // When replayable is set, Reset runs and the method returns early, so the state ends as
        // NEVERHAPPENED rather than PASSED.
        if(replayable)
        {
            Reset();
            return;
        }

        eventState = EventStates.PASSED;
    }

    public override void Reset()
    {
        // The state is set before the removal calls, so it already reads NEVERHAPPENED while they
        // run.
        eventState = EventStates.NEVERHAPPENED;

        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(119);
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wildfire/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wildfire/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wildfire/RefuseOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wildfire/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Wildfire/FinishOrder");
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(132, 31f, 16f);
                break;
            #endregion
        }
    }
}
