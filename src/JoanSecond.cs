/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/JoanSecond", adds consequences to every decision, makes the first one current
 * and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class JoanSecond : LocalEvent
{
    public override string ClassSaveName => "JoanSecond";

    public override bool IsPossible()
    {
        // Requires event 31 to have happened, in addition to the base checks and non-campaign
        // play.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && SerializedSingleton<EventHandler>.Instance.HasHappened(31);
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/JoanSecond", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // Needs at least one parsed decision, or this index throws.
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(162, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
