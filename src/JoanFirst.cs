/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/JoanFirst", adds consequences to every decision, makes the first one current
 * and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class JoanFirst : LocalEvent
{
    public override string ClassSaveName => "JoanFirst";

    public override bool IsPossible()
    {
        // Besides the base checks and non-campaign play, the grindItems flag on GameHandler must
        // be set.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && Singleton<GameHandler>.Instance.grindItems;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/JoanFirst", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // The noAction flag is ignored; the state simply becomes PASSED.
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(156, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
