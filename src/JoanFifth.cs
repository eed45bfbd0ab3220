/*
 * Small-interface side-quest event for non-campaign play. Invoke parses
 * "Events/Sidequests/JoanFifth", adds consequences to every decision, makes the first one current
 * and marks the event happening. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class JoanFifth : LocalEvent
{
    public override string ClassSaveName => "JoanFifth";

    public override bool IsPossible()
    {
        // Needs the base checks, non-campaign play, event 69 having happened and quest 163
        // complete. JoanFourth instead checks whether quest 163 failed after the same event.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && SerializedSingleton<EventHandler>.Instance.HasHappened(69) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(163);
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/JoanFifth", this);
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(246, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
