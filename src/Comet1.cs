/*
 * Small-interface event whose decisions lead to follow-ups: decision 0 spawns headman 121, and
 * decisions 1 to 5 each load one dialogue. Finishing the event also activates the cemetery object
 * unless it was finished with noAction. OnTimeOut is not overridden here, so the inherited one
 * applies.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Comet1 : LocalEvent
{
    public override string ClassSaveName { get { return "Comet1"; } }

    /// <summary>
    /// Scene object switched on by FinishEvent. It must be assigned before the event finishes with
    /// noAction false, because it is dereferenced there.
    /// </summary>
    public GameObject cemetery;

	public Comet1()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Comet/Comet1", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // Consequences are attached to every decision before the first becomes current. The parse
        // must return at least one decision.
        this.SetCurrentDecision(this.allDecisions[0]);
        
        this.eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        this.eventState = EventStates.PASSED;
        // With noAction true, the state still becomes PASSED but the cemetery is left as it was.
        if (!noAction) cemetery.SetActive(true);
    }
    
    protected override void InvokeDecision(Decision decision)
    {
        // IDs outside 0 to 5 match no case and do nothing.
        switch(decision.ID)
        {
             case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(121, 31f, 16f);
                break;
             case 1:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Comet1/WitchesFirst", true, false);
                break;
            case 2:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Comet1/FairFirst", true, false);
                break;
            case 3:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Comet1/NothingFirst", true, false);
                break;
            case 4:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Comet1/WitchesSecond", true, false);
                break;
            case 5:
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Events/Comet1/MonksFirst", true, false);
                break;
        }
    }
}
