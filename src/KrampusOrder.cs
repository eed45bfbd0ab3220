/*
 * Small-interface event whose decisions come entirely from its event file. It overrides neither
 * OnTimeOut nor any per-decision behaviour, so selecting a decision runs no code here.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class KrampusOrder : LocalEvent
{
    public override string ClassSaveName { get { return "KrampusOrder"; } }

	public KrampusOrder()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Christmas/KrampusOrder", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // The first decision is made current once all decisions have their consequences. The parse
        // must yield at least one decision.
        this.SetCurrentDecision(this.allDecisions[0]);
        
        this.eventState = EventStates.HAPPENING;
    }
    
    public override void FinishEvent(bool noAction = false)
    {
        this.eventState = EventStates.PASSED;
    }
    
    protected override void InvokeDecision(Decision decision)
    {
    }
}
