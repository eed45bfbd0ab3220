/*
 * Small-interface event loaded from a preparation decision file. Any decision with an ID above 0
 * switches the interface UI and canvas back on. Decision 0 switches both off and then calls the
 * event handler's InvokeDecisionChoice.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter2Fair : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter2Fair"; } }

	public Chapter2Fair()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter2/FairPreparation", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // The first decision is made current after consequences are attached to all of them, which
        // requires at least one parsed decision.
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
        // The test is > 0, so a negative ID would take the same switch-off path as 0.
        if (decision.ID > 0)
        {
            SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
            SerializedSingleton<InterfaceHandler>.Instance.ActivateCanvas(true);
        }
        else
        {
            // This path switches things off in the reverse order of the one above: canvas first,
            // then UI. Only after both are off is the event handler called.
            SerializedSingleton<InterfaceHandler>.Instance.ActivateCanvas(false);
            SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(false);

            SerializedSingleton<EventHandler>.Instance.InvokeDecisionChoice("");
        }
    }
}
