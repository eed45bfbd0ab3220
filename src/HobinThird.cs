/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/HobinThird", adds consequences to each decision, makes the first one current
 * and marks the event happening.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class HobinThird : LocalEvent
{
    public override string ClassSaveName => "HobinThird";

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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/HobinThird", this);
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

    /// <summary>
    /// The body is empty, so choosing a decision runs no code in this override, whatever its ID.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
    }
}
