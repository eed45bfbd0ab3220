/*
 * Runs the third order event a single time: IsPossible holds only in the NEVERHAPPENED state.
 * Invoke loads the Events/Fair2/ThirdOrder decisions with their consequences and starts on the
 * first, and FinishEvent marks the event PASSED.
 */
using UnityEngine;

public class Fair2ThirdOrder : LocalEvent
{
    public override string ClassSaveName => "Fair2ThirdOrder";

    public override bool IsPossible()
    {
        return eventState == EventStates.NEVERHAPPENED;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Fair2/ThirdOrder", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        // Setting HAPPENING after SetCurrentDecision keeps case 0's NEVERHAPPENED check true for
        // anything SetCurrentDecision triggers. Once this runs, SpawnHeadman(550, -24, -3) is
        // skipped.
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
        // Only decisions with an ID above 0 turn the UI back on.
        if (decision.ID > 0) InterfaceHandler.Instance.ActivateUI();
        switch (decision.ID)
        {
            case 0:
                if (eventState == EventStates.NEVERHAPPENED)
                    SpawnHandler.Instance.SpawnHeadman(550, -24, -3);
                break;
        }
    }
}
