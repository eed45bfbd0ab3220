/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/HobinSecond", adds consequences to every decision, makes the first one
 * current and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class HobinSecond : LocalEvent
{
    public override string ClassSaveName => "HobinSecond";

    public override bool IsPossible()
    {
        // Apart from the base checks, campaign mode is the only thing that blocks this event.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/HobinSecond", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // Finishing ignores noAction and does nothing besides setting PASSED.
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(151, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
