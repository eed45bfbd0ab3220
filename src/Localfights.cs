/*
 * Runs the Localfights event from "Events/Modifiers/Localfights", with content that varies by the
 * player's current faction. Invoke prepares every decision, makes the first one current and marks
 * the event HAPPENING. InvokeDecision reads the faction from FactionScript to pick a visitor for
 * decision 0 and a refusal dialogue for decision 2. FinishEvent either marks the event PASSED or,
 * when it is replayable, calls Reset. Reset clears quest 112 and the France, England and Bandits
 * variants of every faction-specific dialogue.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Localfights : LocalEvent
{
    public GameObject cemetery;

    public override string ClassSaveName => "Localfights";

    public Localfights()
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
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Modifiers/Localfights", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        // The first parsed decision is made current, so the data must yield at least one.
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        if (replayable)
        {
            // A replayable event returns to NEVERHAPPENED through Reset instead of ending as
            // PASSED.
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

        SerializedSingleton<QuestsHandler>.Instance.RemoveQuestFromComplete(112);

        // Every faction variant is removed, because the faction at run time decides which variant
        // was used, and Reset does not check it. AcceptOrder is the only shared dialogue.
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/StartingDialogueFrance");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/StartingDialogueEngland");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/StartingDialogueBandits");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/AcceptOrder");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/RefuseOrderFrance");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/RefuseOrderEngland");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/RefuseOrderBandits");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/FailOrderFrance");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/FailOrderEngland");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/FailOrderBandits");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/FinishOrderFrance");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/FinishOrderEngland");
        Singleton<DialogueManager>.Instance.RemoveDialogue("Dialogues/Modifiers/Localfights/FinishOrderBandits");
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                // The faction is read when the decision fires, not when the event is invoked. For
                // example, a FRANCE player gets visitor 122, ENGLAND gets 123 and BANDITS gets
                // 124, all at (-24, -8.5). Any other faction value spawns no one.
                switch (Singleton<FactionScript>.Instance.currentFaction.faction)
                {
                    case FactionsEnum.FRANCE:
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(122, -24f, -8.5f);
                        break;
                    case FactionsEnum.ENGLAND:
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(123, -24f, -8.5f);
                        break;
                    case FactionsEnum.BANDITS:
                        SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(124, -24f, -8.5f);
                        break;
                }
                break;
            case 2:
                // Decision 2 loads the refusal dialogue that matches the current faction. A
                // faction outside these three loads nothing, and IDs other than 0 and 2 have no
                // effect.
                switch (Singleton<FactionScript>.Instance.currentFaction.faction)
                {
                    case FactionsEnum.FRANCE:
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/RefuseOrderFrance", true, false);
                        break;
                    case FactionsEnum.ENGLAND:
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/RefuseOrderEngland", true, false);
                        break;
                    case FactionsEnum.BANDITS:
                        Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/RefuseOrderBandits", true, false);
                        break;
                }
                break;
        }
    }
}
