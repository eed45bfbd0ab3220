/*
 * Defines three replayable modifier events that share one pattern. Invoke loads the event's
 * decisions from Events/Modifiers, attaches consequences, starts on the first decision and marks
 * it happening, and decision 0 spawns a headman. FinishEvent resets a replayable event and
 * otherwise marks it passed. Reset returns the event to NEVERHAPPENED and removes its dialogue
 * keys; for Building and Celebration it also removes a quest from the completed set.
 */
using UnityEngine;

/// <summary>
/// Blizzard's Reset clears twelve dialogue keys and touches no quest.
/// </summary>
public class Blizzard : LocalEvent
{
    public GameObject cemetery;
    public override string ClassSaveName => "Blizzard";

    public override bool IsSmallInterface()
    {
        return true;
    }

    /// <summary>
    /// CanBeReset returns true in all three classes, while the replayable flag in FinishEvent
    /// decides whether a reset actually happens.
    /// </summary>
    public override bool CanBeReset()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Modifiers/Blizzard", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // With replayable set, the event goes straight back to NEVERHAPPENED instead of PASSED.
        if (replayable)
            Reset();
        else
            eventState = EventStates.PASSED;
    }

    public override void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/StartingDialogue");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/AcceptOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/FinishOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/ChristmasOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/ChristmasFinish");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/BadOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/ResultOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/ChristmasResult");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/ChristmasResultBad");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/BadResult");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/BadResultBad");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Blizzard/FailOrder");
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // Spawns with the arguments 205, 31, 16. Building and Celebration pass 129 and 128
                // with the same last two values.
                SpawnHandler.Instance.SpawnHeadman(205, 31, 16);
                break;
        }
    }
}

/// <summary>
/// Same flow as Blizzard, but Reset also removes quest 116 from the completed quests and clears
/// five dialogue keys.
/// </summary>
public class Building : LocalEvent
{
    public GameObject cemetery;
    public override string ClassSaveName => "Building";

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
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Modifiers/Building", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
            Reset();
        else
            eventState = EventStates.PASSED;
    }

    public override void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;
        // The quest is taken out of the completed list, so a replay does not find it already
        // completed.
        QuestsHandler.Instance.RemoveQuestFromComplete(116);
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Building/StartingDialogue");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Building/AcceptOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Building/RefuseOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Building/FailOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Building/FinishOrder");
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SpawnHandler.Instance.SpawnHeadman(129, 31, 16);
                break;
        }
    }
}

/// <summary>
/// Same flow as Building, using quest 115 and the Celebration dialogue keys.
/// </summary>
public class Celebration : LocalEvent
{
    public GameObject cemetery;
    public override string ClassSaveName => "Celebration";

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
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Modifiers/Celebration", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        // Replayable celebrations reset at once, while others end as PASSED.
        if (replayable)
            Reset();
        else
            eventState = EventStates.PASSED;
    }

    public override void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;
        // Quest 115 is cleared from the completed list so that a later run of this event does not
        // see it as done.
        QuestsHandler.Instance.RemoveQuestFromComplete(115);
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Celebration/StartingDialogue");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Celebration/AcceptOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Celebration/RefuseOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Celebration/FailOrder");
        DialogueManager.Instance.RemoveDialogue("Dialogues/Modifiers/Celebration/FinishOrder");
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SpawnHandler.Instance.SpawnHeadman(128, 31, 16);
                break;
        }
    }
}
