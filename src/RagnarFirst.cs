/*
 * Defines a side-quest event that is possible only outside campaign mode with woodenItems set. Its
 * parsed decisions are prepared on Invoke, and decision 0 spawns a headman.
 */
using UnityEngine;

public class RagnarFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "RagnarFirst";
        }
    }

    /// <summary>
    /// Both GameHandler flags are read on each call, so the answer changes as game state changes.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            !Singleton<GameHandler>.Instance.campaign &&
            Singleton<GameHandler>.Instance.woodenItems;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/RagnarFirst", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    /// <summary>
    /// Marks the event passed whatever noAction says; nothing else is done.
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(257, -24f, -8.5f);
                break;
        }
    }
}
