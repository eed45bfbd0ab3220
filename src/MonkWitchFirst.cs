/*
 * Defines a side-quest event that needs two other events to have passed. Once started it parses
 * and prepares its decisions, and decision 0 spawns a headman.
 */
using UnityEngine;

public class MonkWitchFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "MonkWitchFirst";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    /// <summary>
    /// 33 and 36 are positions in EventHandler.allEvents. HasHappened is true only when that
    /// event's state is PASSED, so an event that is still happening does not count.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(33) &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(36);
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/MonkWitchFirst", this);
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
    /// Decision IDs other than 0 do nothing.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(168, -24f, -8.5f);
                break;
        }
    }
}
