/*
 * Side-quest event driven by decisions parsed from "Events/Sidequests/Dwarves", with
 * IsSmallInterface returning false. Invoke prepares every decision, makes the first one current
 * and marks the event happening. A chosen decision reaches InvokeDecision, which switches on its
 * ID to spawn a headman or to load one of two dialogues. FinishEvent only marks the event passed.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class Dwarves : LocalEvent
{
    public override string ClassSaveName => "Dwarves";

    public override bool IsSmallInterface()
    {
        return false;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/Dwarves", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // Index 0 needs at least one parsed decision; an empty result throws here.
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(272, -24f, -8.5f);
                break;
            case 1: // Consent
                // Reads workers[0], so these decisions must carry at least one worker. The name is
                // stored before the dialogue is loaded, so it is already in place while loading
                // runs.
                Singleton<DialogueManager>.Instance.drunkWorker = decision.workers[0].name;
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Dwarves/FirstChoice", true, false);
                break;
            case 2: // Reject
                Singleton<DialogueManager>.Instance.drunkWorker = decision.workers[0].name;
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Sidequests/Dwarves/SecondChoice", true, false);
                break;
                #endregion
        }
    }
}
