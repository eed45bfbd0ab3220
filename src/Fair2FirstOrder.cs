/*
 * Runs a one-time event that can start only while it has never happened. Invoke loads the
 * Events/Fair2/FirstOrder decisions, attaches their consequences and opens on the first one, and
 * FinishEvent marks the event passed.
 */
using UnityEngine;

public class Fair2FirstOrder : LocalEvent
{
    public override string ClassSaveName => "Fair2FirstOrder";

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
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Fair2/FirstOrder", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        // This is set after SetCurrentDecision. If that call reaches InvokeDecision for decision
        // 0, the state is still NEVERHAPPENED there, so the SpawnHeadman guard in case 0 passes.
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
        // Every decision with an ID above 0 reactivates the UI. Decision 0 does not.
        if (decision.ID > 0) InterfaceHandler.Instance.ActivateUI();
        switch (decision.ID)
        {
            case 0:
                if (eventState == EventStates.NEVERHAPPENED) SpawnHandler.Instance.SpawnHeadman(510, -24, -3);
                break;
        }
    }
}
