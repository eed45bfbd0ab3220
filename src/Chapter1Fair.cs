/*
 * Runs a small-interface event built from the Events/Chapter1/FairPreparation resource. Invoke
 * prepares all decisions and starts at the first, and FinishEvent marks the event PASSED. A chosen
 * decision with a positive ID re-enables the UI and canvas, and timeouts do nothing.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.XR;
using UnityEngine.SceneManagement;

public class Chapter1Fair : LocalEvent
{
    public override string ClassSaveName => "Chapter1Fair";

    public Chapter1Fair() : base()
    {

    }

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/FairPreparation", this);

        foreach (Decision decision in allDecisions)
        {
            decision.AddConsequences();
        }

        SetCurrentDecision(allDecisions[0]);
        eventState = EventStates.HAPPENING;
    }

    public override void OnTimeOut()
    {
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
    }

    protected override void InvokeDecision(Decision decision)
    {
        // Если выбрал отказаться, то снова активирует интерфейс
        if (decision.ID > 0)
        {
            // A decision with ID 0 or below leaves the interface as it is.
            SerializedSingleton<InterfaceHandler>.Instance.ActivateUI(true);
            SerializedSingleton<InterfaceHandler>.Instance.ActivateCanvas(true);
        }
    }
}
