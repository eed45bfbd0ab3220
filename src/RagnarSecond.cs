/*
 * Defines a follow-up event that needs the non-campaign and woodenItems conditions plus the
 * dialogue shown after a Ragnar first choice. Invoke prepares its decisions and marks it
 * happening.
 */
using UnityEngine;

public class RagnarSecond : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "RagnarSecond";
        }
    }

    /// <summary>
    /// The dialogue check ties this event to an earlier choice rather than to an event state, so it
    /// stays impossible if that dialogue was never shown.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            !Singleton<GameHandler>.Instance.campaign &&
            Singleton<GameHandler>.Instance.woodenItems &&
            Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoiceFinished");
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/RagnarSecond", this);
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
    /// Only decision 0 acts, spawning a headman.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(259, -24f, -8.5f);
                break;
        }
    }
}
