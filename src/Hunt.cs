/*
 * Runs the Hunt event from the decision data at "Events/Modifiers/Hunt". Invoke attaches
 * consequences to every decision before making the first one current and marking the event
 * HAPPENING. FinishEvent either ends the event as PASSED or, when it is replayable, passes it to
 * Reset. Reset clears quests 121 to 123 and eleven dialogue paths covering the rabbit, duck and
 * boar branches.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Hunt : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Hunt";

    public Hunt()
    {
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override bool CanBeReset()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Hunt", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // The parsed data must contain at least one decision for index 0 to be valid.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // When replayable, the event is reset to NEVERHAPPENED rather than marked PASSED.
            Reset();
        }
        else
        {
            eventState = EventStates.PASSED;

        }
    }

    public override void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;

        // There is one quest ID for each of the three accept branches.
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(121);
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(122);
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(123);

        // The accept, finish and result dialogues are removed for all three branches, whichever
        // branch the player took.
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/AcceptRabbit");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/AcceptDuck");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/AcceptBoar");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/FinishRabbit");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/FinishDuck");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/FinishBoar");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/ResultRabbit");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/ResultDuck");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Hunt/ResultBoar");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Only decision ID 0 spawns anything: visitor 137 at (31, 16).
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(137, 31f, 16f);
                break;
        }
    }
}
