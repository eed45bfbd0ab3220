/*
 * Defines a side-quest event gated on non-campaign mode, two passed events, one dialogue that must
 * have been shown and one that must not. Once started it prepares its decisions, and decision 0
 * spawns a headman.
 */
using UnityEngine;

public class RagnarThird : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "RagnarThird";
        }
    }

    /// <summary>
    /// 78 and 54 index EventHandler.allEvents. The final negated check makes the event impossible
    /// for good once the RagnarFail dialogue has been shown, even if every other condition holds.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            !Singleton<GameHandler>.Instance.campaign &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(78) &&
            SerializedSingleton<EventHandler>.Instance.HasHappened(54) &&
            Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoiceFinished") &&
            !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/RagnarFail");
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/RagnarThird", this);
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

    /// <summary>
    /// Decisions other than 0 have no effect.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(261, -24f, -8.5f);
                break;
        }
    }
}
