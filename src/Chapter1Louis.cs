/*
 * Small-interface event loaded from a decision file. When decision 0 is invoked, it asks the spawn
 * handler for headman 273 with the values -24 and -8.5. No other decision ID has code here.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter1Louis : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter1Louis"; } }

	public Chapter1Louis()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/LouisOrder", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // The first parsed decision becomes current only after every decision has had its
        // consequences attached.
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
        switch(decision.ID)
        {
            case 0:
                // Chapter2Louis passes the same two position values but headman ID 274.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(273, -24f, -8.5f);
                break;
        }
    }
}
