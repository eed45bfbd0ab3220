/*
 * Runs the second flood event, offered only when the base conditions hold and the horse has not
 * arrived. Invoke loads the Events/Flood/Flood2 decisions with their consequences and begins on
 * the first. Decision 0 spawns a headman and each later ID loads a Flood2 dialogue. FinishEvent
 * only marks the event passed.
 */
using UnityEngine;

public class Flood2 : LocalEvent
{
    public override string ClassSaveName => "Flood2";

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Flood/Flood2", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override bool IsPossible()
    {
        // Both checks must pass, so once GameHandler's horseArrived is true the event is not
        // possible, whatever the base class allows.
        return base.IsPossible() && !GameHandler.Instance.horseArrived;
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    protected override void InvokeDecision(Decision decision)
    {
        // Decision IDs with no case here have no effect in this method.
        switch (decision.ID)
        {
            case 0:
                SpawnHandler.Instance.SpawnHeadman(111, 31, 16);
                break;
            case 1:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood2/NothingFirst");
                break;
            case 2:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood2/MoneyFirst");
                break;
            case 3:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood2/FrenchFirst");
                break;
            case 4:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood2/ChurchFirst");
                break;
            case 5:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood2/NothingFirst");
                break;
            case 6:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood2/MoneyThird");
                break;
        }
    }
}
