/*
 * Runs the second order event once, allowed only while it has never happened. Invoke reads the
 * Events/Fair2/SecondOrder decisions, adds their consequences and starts on the first, and
 * FinishEvent sets the state to PASSED.
 */
using UnityEngine;

public class Fair2SecondOrder : LocalEvent
{
    public override string ClassSaveName => "Fair2SecondOrder";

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
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Fair2/SecondOrder", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        // The state moves to HAPPENING only after SetCurrentDecision. Decision 0's spawn needs
        // NEVERHAPPENED, so it can only fire before this line.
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
        // IDs above 0 call ActivateUI. ID 0 leaves the UI as it is.
        if (decision.ID > 0) InterfaceHandler.Instance.ActivateUI();
        switch (decision.ID)
        {
            case 0:
                if (eventState == EventStates.NEVERHAPPENED) SpawnHandler.Instance.SpawnHeadman(530, -24, -3);
                break;
        }
    }
}
