/*
 * Defines a side-quest event with only the base possibility check. Invoke prepares its parsed
 * decisions with the first one current and marks the event happening; FinishEvent marks it passed.
 */
using UnityEngine;

public class WitchFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "WitchFirst";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/WitchFirst", this);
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
    /// Decision 0 spawns a headman at (-24, -8.5); other IDs do nothing.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(158, -24f, -8.5f);
                break;
        }
    }
}
