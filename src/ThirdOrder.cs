/*
 * Small-interface order event that reports itself possible only while its state is neither
 * HAPPENING nor PASSED. Decision 0 can spawn headman 55 at the same position values as the other
 * order events. Any positive decision ID turns the interface UI back on.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class ThirdOrder : LocalEvent
{
    public override string ClassSaveName { get { return "ThirdOrder"; } }

	public ThirdOrder()
	{
		
	}
    
    public override bool IsPossible()
    {
        // False while the event is running or finished, so it counts as possible only before it
        // first starts.
        return eventState != EventStates.PASSED && eventState != EventStates.HAPPENING;
    }

    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Fair1/ThirdOrder", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        this.SetCurrentDecision(this.allDecisions[0]);
        
        this.eventState = EventStates.HAPPENING;
    }
    
    public override void OnTimeOut()
    {
    }
    
    public override void FinishEvent(bool noAction = false)
    {
        this.eventState = EventStates.PASSED;
    }
    
    protected override void InvokeDecision(Decision decision)
    {
        // Runs ahead of the switch, so it covers every positive ID, handled or not.
        if (decision.ID > 0) SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
        switch(decision.ID)
        {
            case 0:
                // The spawn requires eventState to still hold the enum's zero value. Which named
                // states that excludes depends on the values of the EventStates members.
                if (eventState == default(EventStates)) SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(55, -24f, -3f);
                break;
        }
    }
}
