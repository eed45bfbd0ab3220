/*
 * Runs a small-interface event whose decision tree is read from the Events/Chapter1/BanditsOrder
 * resource. Invoke builds the consequence list of every decision, starts at the first decision and
 * marks the event HAPPENING. FinishEvent marks it PASSED, while timeouts and chosen decisions
 * trigger nothing here.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.XR;

public class Chapter1Bandits : LocalEvent
{
    public override string ClassSaveName => "Chapter1Bandits";

    public Chapter1Bandits() : base()
    {

    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/BanditsOrder", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void OnTimeOut()
    {
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    protected override void InvokeDecision(Decision decision)
    {
    }
}
