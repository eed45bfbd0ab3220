/*
 * Small-interface event whose decision 0 schedules a daily event 200 timer units after the current
 * time through the day-night handler. The other decision IDs run no code here.
 */
using UnityEngine;
using UnityEngine.UI;
using Sirenix.OdinInspector;

public class Chapter1Olivia : LocalEvent
{
    public override string ClassSaveName { get { return "Chapter1Olivia"; } }

	public Chapter1Olivia()
	{
		
	}
    
    public override bool IsSmallInterface()
    {
        return true;
    }
    
    public override void Invoke()
    {
        this.allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/OliviaOrder", this);
        
        foreach(Decision d in this.allDecisions)
        {
            d.AddConsequences();
        }
        
        // All decisions get their consequences before the first one is made current. This requires
        // at least one parsed decision.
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
            // Timer is floored before 200 is added, so the fraction is dropped. For example,
            // 1234.8 becomes 1234, which gives time 1434 on the current day because 1434 / 3000 is
            // 0.
            case 0:
                // Timer runs in 3000-unit days. Timer 2900 gives Days + 1 with time (2900 + 200) %
                // 3000 = 100. The day is advanced when the 200 crosses midnight.
                SerializedSingleton<DayNightHandler>.Instance.SetEventToHappen(new DailyEvent(false, SerializedSingleton<DayNightHandler>.Instance.Days + (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(SerializedSingleton<DayNightHandler>.Instance.Timer) + 200) % 3000, 120, ""));
                break;
        }
    }
}
