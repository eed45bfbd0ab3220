/*
 * Runs a seasonal event from the decision data at "Events/Modifiers/Christmas". Invoke loads and
 * prepares the decisions, InvokeDecision reacts to the chosen one, and FinishEvent either closes
 * the event or, when it is replayable, hands off to Reset. Reset undoes what a run leaves in
 * shared game state. It clears quests 145 to 147 from the completed set and drops eleven dialogue
 * paths, so the state matches an event that never ran.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Christmas : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Christmas";

    public Christmas()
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
        // The first parsed entry is made current below, so this data must yield at least one
        // decision.
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Christmas", this);

        foreach (Decision decision in allDecisions)
        {
            // Consequences are attached to every decision here, before any one of them becomes
            // current.
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // A replayable event does not stop at PASSED. Reset puts it back to NEVERHAPPENED instead.
        if (replayable)
        {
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

        // These are the three quest IDs tied to this event. The numbering continues in Halloween
        // with 148 to 150.
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(145);
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(146);
        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(147);

        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/StartingDialogue");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/AcceptToys");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/AcceptIce");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/AcceptCoal");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/FailOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/FinishToys");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/FinishIce");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/FinishCoal");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/ResultToys");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/ResultIce");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Christmas/ResultCoal");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Only decision ID 0 acts here. It spawns visitor 183 at (31, 16), the spot that
                // Eclipse, Halloween, Harvest, Hunt, Longrain, Sowing and Valentine also use. Any
                // other ID falls through with no effect.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(183, 31f, 16f);
                break;
        }
    }
}
