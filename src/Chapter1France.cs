/*
 * Runs a small-interface event built from a decision file. Only decision 2 has code of its own: it
 * loads one of two refusal dialogues depending on which quests already exist. Every other decision
 * ID does nothing here.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter1France : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter1France"; } }

	public Chapter1France()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/FrenchOrder", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // Consequences are attached to all decisions first. Then the first decision is made
        // current, which requires the parsed list to be non-empty.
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
            case 2:
                // Either quest 205 or quest 206 being present is enough to pick the England
                // variant. If neither exists, the default refusal dialogue loads instead.
                if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(205) || SerializedSingleton<QuestsHandler>.Instance.QuestExists(206))
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/DelakurRefuseEngland", true, false);
                }
                else
                {
                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/DelakurRefuse", true, false);
                }
                break;
        }
    }
}
