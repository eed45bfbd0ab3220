/*
 * Defines a side-quest event that becomes possible outside campaign mode once a given dialogue has
 * been shown. Invoking it loads its decisions from a resource path, and the first decision spawns
 * a headman.
 */
using UnityEngine;

public class KingArthurThird : LocalEvent
{
    public override string ClassSaveName
    {
        get
        {
            return "KingArthurThird";
        }
    }

    /// <summary>
    /// Short-circuits left to right, so the dialogue check runs only when the base test passes and
    /// campaign is off.
    /// </summary>
    public override bool IsPossible()
    {
        return base.IsPossible() &&
            !Singleton<GameHandler>.Instance.campaign &&
            Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/KingArthur/SecondFirstChoiceFinished");
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    /// <summary>
    /// Each parsed decision gets its consequences before the first one is made current; an empty
    /// parse result makes allDecisions[0] throw.
    /// </summary>
    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/KingArthurThird", this);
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

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(269, -24f, -8.5f);
                break;
        }
    }
}
