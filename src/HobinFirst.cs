/*
 * Small-interface side-quest event limited to non-campaign play in summer. Invoke parses
 * "Events/Sidequests/HobinFirst", prepares each decision's consequences and makes the first one
 * current. Decision ID 0 spawns a headman.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class HobinFirst : LocalEvent
{
    public override string ClassSaveName => "HobinFirst";

    public override bool IsPossible()
    {
        // The season test compares the current season's title with the literal "Summer", so it
        // only passes when GetTitle returns exactly that text.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().GetTitle() == "Summer";
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/HobinFirst", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        // The state is set last, after a current decision exists.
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(147, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
