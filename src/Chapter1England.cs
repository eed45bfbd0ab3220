/*
 * Runs a small-interface event built from the Events/Chapter1/EnglishOrder resource. Invoke
 * prepares all decisions and starts at the first, and FinishEvent marks the event PASSED. Only the
 * decision with ID 2 does anything when chosen: it loads one of two dialogues. Timeouts do
 * nothing.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.XR;

public class Chapter1England : LocalEvent
{
    public override string ClassSaveName => "Chapter1England";

    public Chapter1England() : base()
    {

    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/EnglishOrder", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void OnTimeOut()
    {
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    protected override void InvokeDecision(Decision decision)
    {
        int id = decision.ID;

        switch (id)
        {
            // Отказ Монтгомери
            case 2:
                // If quest 203 or 204 is present, the France variant of the refusal dialogue is
                // loaded. With neither quest present, the plain refusal dialogue is loaded
                // instead.
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(203) ||
                    SerializedSingleton<QuestsHandler>.Instance.QuestExists(204))
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/MonthomeryRefuseFrance", true, false);
                }
                else
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/MonthomeryRefuse", true, false);
                }

                break;
        }
    }
}
