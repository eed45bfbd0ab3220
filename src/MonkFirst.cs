/*
 * Defines a side-quest event with no preconditions beyond the base check. Invoking it parses its
 * decisions, adds their consequences, makes the first current and marks the event happening;
 * finishing marks it passed.
 */
using UnityEngine;

public class MonkFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "MonkFirst";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/MonkFirst", this);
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
    /// Only decision 0 has an effect, spawning a headman at (-24, -8.5); any other ID does nothing.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(165, -24f, -8.5f);
                break;
        }
    }
}
