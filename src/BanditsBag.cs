/*
 * Runs a small-interface event whose decisions are parsed from its own event file. Selecting a
 * decision runs no code in this class, so any effect has to come from elsewhere, such as the
 * consequences attached in Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class BanditsBag : LocalEvent
{
    public override string ClassSaveName { get { return "BanditsBag"; } }

	public BanditsBag()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter2/BanditsBag", this);
        
        // Consequences are attached to every parsed decision before any decision becomes current.
        // This way the first screen already carries its effects.
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // Indexing element 0 requires the parse to return at least one decision. That first
        // decision is the one shown when the event opens.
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
