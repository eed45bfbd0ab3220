/*
 * Small-interface event whose behaviour lies entirely in the decisions parsed from its file.
 * Selecting a decision runs nothing here, and FinishEvent only sets PASSED.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter2JeanSecond : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter2JeanSecond"; } }

	public Chapter2JeanSecond()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter2/JeanSecond", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // Consequences are attached to every decision first. Then the first one is shown, which
        // requires at least one decision.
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
    }
}
