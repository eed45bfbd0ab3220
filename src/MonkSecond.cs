/*
 * Defines a side-quest event whose decisions either spawn a headman or send the chosen workers off
 * while a follow-up dialogue loads. Invoke parses and prepares the decisions and marks the event
 * happening; FinishEvent only marks it passed.
 */
using UnityEngine;

public class MonkSecond : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "MonkSecond";
        }
    }

    /// <summary>
    /// Returns false, unlike the other events in these files, so this event asks for the non-small
    /// interface.
    /// </summary>
    public override bool IsSmallInterface()
    {
        return false;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/MonkSecond", this);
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
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(167, -24f, -8.5f);
                break;
            // Decisions 1 and 2 name the first worker as drunkWorker, so they need at least one
            // worker. They then move every worker to (-31, -2.26) and load their own dialogue,
            // differing only in the last movement argument and the dialogue path.
            case 1:
                Singleton<DialogueManager>.Instance.drunkWorker = decision.workers[0].name;
                foreach (SmithScript smithScript in decision.workers)
                    smithScript.SetMovingForMovie(new Vector2(-31f, -2.26f), 4);
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/SecondFirstChoice", true);
                break;
            case 2:
                Singleton<DialogueManager>.Instance.drunkWorker = decision.workers[0].name;
                foreach (SmithScript smithScript in decision.workers)
                    smithScript.SetMovingForMovie(new Vector2(-31f, -2.26f), 5);
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/SecondSecondChoice", true);
                break;
            // Decision 3 loads its dialogue without moving anyone.
            case 3:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Monk/SecondThirdChoice", true);
                break;
        }
    }
}
