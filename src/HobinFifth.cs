/*
 * Small-interface side-quest event that is only offered outside campaign mode. Invoke parses
 * "Events/Sidequests/HobinFifth", readies every decision and starts with the first one. Its only
 * decision effect is spawning a headman on ID 0.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class HobinFifth : LocalEvent
{
    public override string ClassSaveName => "HobinFifth";

    public override bool IsPossible()
    {
        // The checks short-circuit in order. base.IsPossible must pass and campaign must be off.
        // Then either event 30 has happened, or the Hobin SecondChoice dialogue was shown and
        // event 27 has happened. If event 30 has happened, the dialogue and event 27 checks are
        // never evaluated.
        return base.IsPossible() && !Singleton<GameHandler>.Instance.campaign && (SerializedSingleton<EventHandler>.Instance.HasHappened(30) || (Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Hobin/SecondChoice") && SerializedSingleton<EventHandler>.Instance.HasHappened(27)));
    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Sidequests/HobinFifth", this);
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
            #region 0-4
            case 0: // Append
                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(252, -24f, -8.5f);
                break;
            #endregion
        }
    }
}
