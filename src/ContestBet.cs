/*
 * Runs the ContestBet event from "Events/Modifiers/ContestBet" using the shared life cycle. Invoke
 * readies every decision, makes the first one current and marks the event HAPPENING. FinishEvent
 * then either marks it PASSED or resets it when it is replayable. Its InvokeDecision has an empty
 * body, so the choices act only through the consequences attached in Invoke.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ContestBet : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "ContestBet";

    public ContestBet()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/ContestBet", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // This indexes the first parsed decision, so the data must hold at least one entry.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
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

        // This Reset clears no quest. It only returns the state to NEVERHAPPENED and removes the
        // seven accept, win, lose and refuse dialogue paths.
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptBig");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptBigWin");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptBigLose");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/Accept");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptWin");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/AcceptLose");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/ContestBet/Refuse");

    }

    public override void OnTimeOut()
    {
    }

    /// <summary>
    /// No decision ID runs code here, so unlike most events in this set, nothing is spawned.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
    }
}
