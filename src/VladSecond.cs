/*
 * Defines a side-quest event whose outcome activates a barber or a dentist object, depending on
 * which choice dialogue has been shown. Decision 0 spawns a headman and decision 3 adds a
 * completed quest page.
 */
using UnityEngine;

public class VladSecond : LocalEvent
{
    public GameObject barber;
    public GameObject dentist;

    public override string ClassSaveName
    {
        get
        {
            return "VladSecond";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/VladSecond", this);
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

        // noAction skips activation, but the event still passes. The two checks are independent,
        // so if both dialogues have been shown both objects are activated.
        if (!noAction)
        {
            if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/SecondFirstChoiceFinished"))
                barber.SetActive(true);
            if (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/SecondSecondChoiceFinished"))
                dentist.SetActive(true);
        }
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(146, -24f, -8.5f);
                break;
            // Records VladSecondOrderDeclined; decisions 1 and 2 do nothing here.
            case 3:
                SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VladSecondOrderDeclined");
                break;
        }
    }
}
