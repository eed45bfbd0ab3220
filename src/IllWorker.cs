/*
 * Sets up the ill-worker event in the large interface by queuing its root decisions. FinishEvent
 * marks it passed.
 */
using UnityEngine;

public class IllWorker : LocalEvent
{
    public override string ClassSaveName => "IllWorker";

    public override bool IsSmallInterface()
    {
        return false;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/IllWorker", this);
        // Only decisions with an empty parentsID array go into nextDecisions. Invoke does not
        // attach consequences, set a current decision or change eventState.
        foreach (Decision decision in allDecisions)
            if (decision.parentsID.Length == 0)
                nextDecisions.Add(decision);
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
        }
    }
}
