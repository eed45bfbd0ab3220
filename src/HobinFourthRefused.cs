/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/HobinFourthRefused", adds consequences to every decision, makes the first one
 * current and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class HobinFourthRefused : LocalEvent
{
    public override string ClassSaveName => "HobinFourthRefused";

    public override bool IsPossible()
    {
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/HobinFourthRefused", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // An empty decision list makes this index throw.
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
                // Passes the same headman value and coordinates as HobinFourth, so either event
                // spawns the same headman at the same spot.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(152, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
