/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/KingArthurFirst", adds consequences to every decision, makes the first one
 * current and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class KingArthurFirst : LocalEvent
{
    public override string ClassSaveName => "KingArthurFirst";

    public override bool IsPossible()
    {
        // Gated on the woodenItems flag, as well as the base checks and non-campaign play.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && Singleton<GameHandler>.Instance.woodenItems;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/KingArthurFirst", this);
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
            #region 0-4
            case 0: // Append
                // Spawns at (31, 16), the same coordinates Wildfire and Wine use, rather than
                // (-24, -8.5).
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(267, 31f, 16f);
                break;
            #endregion
        }
    }
}
