/*
 * Full-size event for the fair, since IsSmallInterface returns false. Its decisions add quests,
 * switch the player's faction to BARON, or load a dialogue chosen by the alone flag. Invoke parses
 * the decision file, attaches consequences to every decision and makes the first one current.
 * OnTimeOut is not overridden, so the inherited one applies.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Fair1 : LocalEvent
{
    public override string ClassSaveName { get { return "Fair1"; } }

    /// <summary>
    /// Read in decision 4 through the event handler's current event, not through this instance.
    /// </summary>
    public bool alone;
    public GameObject cemetery;

	public Fair1()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return false;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Fair/Fair1", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // The parsed list must be non-empty, because element 0 opens the event.
        this.SetCurrentDecision(this.allDecisions[0]);
        
        this.eventState = EventStates.HAPPENING;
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
                SerializedSingleton<EventHandler>.Instance.InvokeDecisionChoice("");
                break;

            // Cases 1 to 3 differ only in the quest ID, 10001 to 10003. Each also overwrites the
            // current faction with BARON, whatever it was before.
            case 1:
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(10001, 0);
                Singleton<FactionScript>.Instance.currentFaction.faction = FactionsEnum.BARON;
                break;

            case 2:
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(10002, 0);
                Singleton<FactionScript>.Instance.currentFaction.faction = FactionsEnum.BARON;
                break;

            case 3:
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(10003, 0);
                Singleton<FactionScript>.Instance.currentFaction.faction = FactionsEnum.BARON;
                break;

            case 4:
                // The cast requires the event handler's current event to be a Fair1; any other
                // type throws an InvalidCastException here.
                if (((Fair1)SerializedSingleton<EventHandler>.Instance.GetCurrentEvent()).alone) Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronHasNoGemAlone", true, false);
                else Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/FairBaronHasNoGem", true, false);
                break;

            // Cases 5 and 6 add quests 10004 and 10005 without changing the faction.
            case 5:
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(10004, 0);
                break;

            case 6:
                SerializedSingleton<QuestsHandler>.Instance.AddQuest(10005, 0);
                break;
        }
    }
}
