/*
 * Small-interface side-quest event that, unlike the other side-quest events here, can also be
 * possible in campaign mode. Invoke parses "Events/Sidequests/KingArthurSecond", prepares each
 * decision and starts with the first one. Decision ID 0 spawns a headman at (36, 16).
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class KingArthurSecond : LocalEvent
{
    public override string ClassSaveName => "KingArthurSecond";

    public override bool IsPossible()
    {
        // There are two routes. Outside campaign mode, the woodenItems flag is enough. In campaign
        // mode, the day counter must be exactly 33 and the KingArthur FirstChoiceFinished dialogue
        // must have been shown. For example, on day 32 or 34 of a campaign the event is not
        // possible.
        return base.IsPossible() && ((!Singleton<GameHandler>.Instance.campaign && Singleton<GameHandler>.Instance.woodenItems) || (Singleton<GameHandler>.Instance.campaign && SerializedSingleton<DayNightHandler>.Instance.Days == 33 && Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/KingArthur/FirstChoiceFinished")));
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/KingArthurSecond", this);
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(268, 36f, 16f);
                break;
            #endregion
        }
    }
}
