/*
 * Defines a side-quest event available outside campaign mode with woodenItems set. Invoke prepares
 * its parsed decisions and marks the event happening, and decision 0 spawns a headman.
 */
using UnityEngine;

public class TrueKingArthurFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "TrueKingArthurFirst";
        }
    }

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

    /// <summary>
    /// Consequences are attached to every decision before the first is made current; allDecisions
    /// must hold at least one entry.
    /// </summary>
    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/TrueKingArthurFirst", this);
        foreach (Decision decision in allDecisions)
            decision.AddConsequences();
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
    /// Other decision IDs have no effect.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(265, -24f, -8.5f);
                break;
        }
    }
}
