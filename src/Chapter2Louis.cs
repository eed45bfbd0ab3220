/*
 * Small-interface event loaded from a decision file. When decision 0 is invoked, it spawns headman
 * 274 through the spawn handler with the values -24 and -8.5. No other decision ID has code here.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter2Louis : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter2Louis"; } }

	public Chapter2Louis()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter2/LouisOrder", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // The first decision becomes current only after all consequences are attached. The parse
        // must return at least one decision.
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
        switch (decision.ID)
        {
            case 0:
                // Chapter1Louis passes the same two position values but headman ID 273.
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(274, -24f, -8.5f);
                break;
        }
    }
}
