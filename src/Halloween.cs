/*
 * Runs the Halloween event from the decisions at "Events/Modifiers/Halloween". Invoke attaches
 * consequences to all of them, makes the first one current and marks the event HAPPENING.
 * FinishEvent either ends it as PASSED or, when it is replayable, calls Reset. Reset clears quests
 * 148 to 150 and twelve dialogue paths. These cover the baskets, sharp knives and knives branches,
 * and the knives branch has separate good and bad results.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Halloween : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Halloween";

    public Halloween()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Halloween", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // The first decision becomes current, so the data must contain at least one.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // Reset restores NEVERHAPPENED and clears this event's quests and dialogues, so the
            // event does not end as PASSED.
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

        // There is one quest ID per accept branch, continuing the numbering after Christmas's 145
        // to 147.
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(148);
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(149);
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(150);

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/AcceptBaskets");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/AcceptSharpKnives");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/AcceptKnives");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/FinishBaskets");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/FinishSharpKnives");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/FinishKnives");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/ResultBaskets");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/ResultSharpKnives");
        // Both knives outcomes are removed, whichever one was shown.
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/ResultKnivesGood");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Halloween/ResultKnivesBad");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Only decision 0 acts here. It spawns visitor 187 at (31, 16), and other IDs have
                // no effect.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(187, 31f, 16f);
                break;
        }
    }
}
