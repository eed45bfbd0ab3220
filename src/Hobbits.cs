/*
 * Side-quest event built from the decisions in "Events/Sidequests/Hobbits". Invoke adds
 * consequences to each decision, makes the first one current and sets the state to happening.
 * InvokeDecision switches on the chosen decision's ID: ID 0 spawns a headman, and IDs 1 to 3 each
 * load one of three dialogues. ID 2 also adds a quest. FinishEvent just marks the event passed.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class Hobbits : LocalEvent
{
    public override string ClassSaveName => "Hobbits";

    public override bool IsSmallInterface()
    {
        return false;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/Hobbits", this);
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
            #region 0-4
            case 0: // Append
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(172, -24f, -8.5f);
                break;
            case 1: // First choice
                // Reads workers[0], so decisions 1 and 2 need an assigned worker. Decision 3 sets
                // no worker name, so DialogueManager keeps whatever value it already holds.
                Singleton<DialogueManager>.Instance.drunkWorker = decision.workers[0].name;
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobbits/FirstChoice", true, false);
                break;
            case 2: // Second choice
                Singleton<DialogueManager>.Instance.drunkWorker = decision.workers[0].name;
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobbits/SecondChoice", true, false);
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(139, 0);
                break;
            case 3: // Third choice
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Hobbits/ThirdChoice", true, false);
                break;
                #endregion
        }
    }
}
