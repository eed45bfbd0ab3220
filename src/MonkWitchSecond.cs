/*
 * Defines a side-quest event that relies only on the base possibility check. Invoke prepares its
 * parsed decisions with the first one current and marks the event happening, and FinishEvent marks
 * it passed.
 */
using UnityEngine;

public class MonkWitchSecond : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "MonkWitchSecond";
        }
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/MonkWitchSecond", this);
        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }
        SetCurrentDecision(allDecisions[0]);

        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;

    }

    public override void OnTimeOut()
    {
    }

    /// <summary>
    /// Decision 0 spawns a headman; other IDs have no effect.
    /// </summary>
    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(169, -24f, -8.5f);
                break;
        }
    }
}
