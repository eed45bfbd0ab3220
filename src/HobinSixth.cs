/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/HobinSixth", adds consequences to every decision, makes the first one current
 * and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class HobinSixth : LocalEvent
{
    public override string ClassSaveName => "HobinSixth";

    public override bool IsPossible()
    {
        // All four conditions must hold: the base checks, non-campaign play, event 74 having
        // happened, and the Hobin FifthFirstChoiceFinished dialogue having been shown. Any false
        // condition stops evaluation of the rest.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && SerializedSingleton<EventHandler>.Instance.HasHappened(74) && Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/FifthFirstChoiceFinished");
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/HobinSixth", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            #region 0-4
            case 0: // Append
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(254, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
