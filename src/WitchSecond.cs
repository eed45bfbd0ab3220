/*
 * Defines a side-quest event that becomes possible once the event at position 32 of
 * EventHandler.allEvents has passed; decision 0 spawns a headman.
 */
using UnityEngine;

public class WitchSecond : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "WitchSecond";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    /// <summary>
    /// A PASSED state is required, so while that event is still HAPPENING this one stays
    /// impossible.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(32);
    }

    /// <summary>
    /// Decisions are parsed from the resource again on every Invoke, replacing any earlier list.
    /// </summary>
    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/WitchSecond", this);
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

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(160, -24f, -8.5f);
                break;
        }
    }
}
