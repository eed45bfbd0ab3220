/*
 * Small-interface event that loads one of three dialogues when the player picks decision 1, 2 or
 * 3. Decision 0 and any other ID run no code here. Invoke has to come first: it parses the
 * decision file, attaches consequences and sets the first decision current.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter1OliviaEarrings : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter1OliviaEarrings"; } }

	public Chapter1OliviaEarrings()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/OliviaOrderEarrings", this);
        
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
        // Each handled ID maps to exactly one dialogue path, and all three are loaded with the
        // same two flags. Adding another outcome means adding a case here.
        switch(decision.ID)
        {
            case 1:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsAcceptIdeal", true, false);
                break;

            case 2:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsAccept", true, false);
                break;

            case 3:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/OliviaEarringsRefuse", true, false);
                break;
        }
    }
}
