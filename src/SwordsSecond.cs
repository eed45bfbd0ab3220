/*
 * Defines a side-quest event that follows another event: outside campaign mode it becomes possible
 * once the event at position 67 of allEvents has passed. Decision 0 spawns a headman.
 */
using UnityEngine;

public class SwordsSecond : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "SwordsSecond";
        }
    }

    /// <summary>
    /// HasHappened indexes allEvents directly, so 67 must stay within the list or the check throws.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            !Singleton<GameHandler>.Instance.campaign &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(67);
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/SwordsSecond", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    /// <summary>
    /// noAction is ignored; the state becomes PASSED either way.
    /// </summary>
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(243, -24f, -8.5f);
                break;
        }
    }
}
