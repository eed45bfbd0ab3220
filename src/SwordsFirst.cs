/*
 * Defines a side-quest event available only outside campaign mode. Invoke parses its decisions,
 * adds their consequences, makes the first current and marks the event happening; FinishEvent
 * marks it passed.
 */
using UnityEngine;

public class SwordsFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "SwordsFirst";
        }
    }

    /// <summary>
    /// The base check runs first, and campaign mode then rules the event out.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            !Singleton<GameHandler>.Instance.campaign;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/SwordsFirst", this);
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
    /// Decision 0 spawns a headman; other IDs do nothing.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(242, -24f, -8.5f);
                break;
        }
    }
}
