/*
 * Defines a side-quest event with only the base possibility check. Invoke prepares its parsed
 * decisions and marks the event happening; decision 0 spawns a headman and decision 3 adds a
 * completed quest page.
 */
using UnityEngine;

public class VladFirst : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "VladFirst";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/VladFirst", this);
       
        foreach (Decision decision in allDecisions)
            decision.AddConsequences();
        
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
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(141, -24f, -8.5f);
                break;
            // Decision 3 records VladFirstOrderDeclined through QuestsHandler; decisions 1 and 2
            // have no effect here.
            case 3:
                SerializedSingleton<QuestsHandler>.Instance.AddCompletePage("VladFirstOrderDeclined");
                break;
        }
    }
}
