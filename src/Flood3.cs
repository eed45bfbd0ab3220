/*
 * Runs the third flood event in the large interface. It is possible only when more than one smith
 * exists, because decision 0 picks a random worker from the smiths list, past its first entry,
 * before loading the starting dialogue. The other decisions each load their Flood3 dialogue.
 */
using System;
using UnityEngine;

public class Flood3 : LocalEvent
{
    /// <summary>
    /// Holds the smith chosen by decision 0. It is overwritten each time that decision runs.
    /// </summary>
    public SmithScript worker;
    public override string ClassSaveName => "Flood3";

    public override bool IsSmallInterface()
    {
        return false;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Flood/Flood3", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override bool IsPossible()
    {
        return base.IsPossible() && GameHandler.Instance.smiths.Count > 1;
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    void FindRandomWorker()
    {
        // Integer Random.Range excludes its maximum, so the index runs from 1 to Count - 1 and
        // entry 0 is never picked. With 3 smiths the result is index 1 or 2. IsPossible's Count >
        // 1 check keeps this range non-empty.
        worker = GameHandler.Instance.smiths[UnityEngine.Random.Range(1, GameHandler.Instance.smiths.Count)];
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // The worker is chosen before the starting dialogue loads, so the field is already
                // set when that dialogue starts.
                FindRandomWorker();
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood3/StartingDialogue");
                break;
            case 1:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood3/NothingFirst");
                break;
            case 2:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood3/WitchesFirst");
                break;
            case 3:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood3/ChurchFirst");
                break;
            case 4:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood3/DoctorFirst");
                break;
            case 5:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood3/EnglishFirst");
                break;
        }
    }
}
