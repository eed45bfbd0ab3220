/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/JoanFourth", adds consequences to every decision, makes the first one current
 * and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class JoanFourth : LocalEvent
{
    public override string ClassSaveName => "JoanFourth";

    public override bool IsPossible()
    {
        // Offered when either pair holds: event 69 happened and quest 163 failed, or event 71
        // happened and quest 165 failed. For example, if quest 163 failed after event 69, the
        // second pair is never checked. If quest 163 did not fail, the event 71 and quest 165 pair
        // decides.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && ((SerializedSingleton<EventHandler>.Instance.HasHappened(69) && SerializedSingleton<QuestsHandler>.Instance.QuestFailed(163)) || (SerializedSingleton<EventHandler>.Instance.HasHappened(71) && SerializedSingleton<QuestsHandler>.Instance.QuestFailed(165)));
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/JoanFourth", this);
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(245, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
