/*
 * Defines a follow-up event reachable either outside campaign mode with woodenItems set or in
 * campaign mode on one specific day. In both cases one of two TrueKing choice dialogues must
 * already have been shown. Decision 0 spawns a headman.
 */
using UnityEngine;

public class TrueKingArthurSecond : LocalEvent
{
    #region Save Name

    public override string ClassSaveName
    {
        get
        {
            return "TrueKingArthurSecond";
        }
    }

    #endregion

    public override bool IsPossible()
    {
        if (base.IsPossible())
        {
            // && binds tighter than ||, so this reads (not campaign and woodenItems) or (campaign
            // and Days is 33). In campaign mode on day 32 the method returns false without
            // checking the dialogues.
            if (!Singleton<GameHandler>.Instance.campaign && Singleton<GameHandler>.Instance.woodenItems ||
                Singleton<GameHandler>.Instance.campaign && SerializedSingleton<DayNightHandler>.Instance.Days == 33)
            {
                // Either choice dialogue is enough.
                return Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/FirstChoiceFinished") ||
                    Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/TrueKing/SecondChoiceFinished");
            }
        }
        
        // Reached when the base check or the mode test fails.
        return false;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/TrueKingArthurSecond", this);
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

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(266, -24f, -8.5f);
                break;
        }
    }
}
