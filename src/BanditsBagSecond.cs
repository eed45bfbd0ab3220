/*
 * Loads a follow-up event and, for decisions 1 and 2, starts a dialogue chosen by the player's
 * current faction. Invoke must run before any decision is handled. It parses the decisions,
 * attaches their consequences and makes the first one current, then marks the event as happening.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class BanditsBagSecond : LocalEvent
{
    public override string ClassSaveName { get { return "BanditsBagSecond"; } }

	public BanditsBagSecond()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter2/BanditsBagSecond", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // By this point the loop above has given every decision its consequences. Only then is the
        // first decision made current.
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
        // Only IDs 1 and 2 have code here. Any other ID, including 0, falls through and does
        // nothing.
        switch(decision.ID)
        {
             case 1:
                // The check is for ENGLAND only, so every other faction value gets the French
                // dialogue.
                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND) Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagEnglishTruth", true, false);
                else Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagFrenchTruth", true, false);
                break;

            case 2:
                if (Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.ENGLAND) Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagEnglishLied", true, false);
                else Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter2/BanditsBagFrenchLied", true, false);
                break;
        }
    }
}
