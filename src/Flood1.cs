/*
 * Drives the first flood event. Invoke reads the Events/Flood/Flood1 decisions, wires their
 * consequences, starts on the first decision and turns off the REFUGEES day-night modifier, and
 * each later decision ID loads its matching Flood1 dialogue. FinishEvent marks the event passed,
 * schedules a follow-up daily event and shows the cemetery.
 */
using System;
using UnityEngine;

public class Flood1 : LocalEvent
{
    public GameObject cemetery;
    public override string ClassSaveName => "Flood1";

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = DecisionReader.Instance.ParseDecisions("Events/Flood/Flood1", this);
        foreach (Decision decision in allDecisions) decision.AddConsequences();
        SetCurrentDecision(allDecisions[0]);
        DayNightHandler.Instance.SetModifier(GlobalTitles.REFUGEES, false);
        eventState = EventStates.HAPPENING;
    }

    public override void FinishEvent(bool noAction = false)
    {
        eventState = EventStates.PASSED;
        // Random.Range with ints excludes its maximum, so the follow-up lands 2, 3 or 4 days after
        // today at the current timer rounded down. For example, day 10 at timer 37.8 gives day 12,
        // 13 or 14 at 37.
        DayNightHandler.Instance.SetEventToHappen(new DailyEvent(
            false,
            DayNightHandler.Instance.Days + UnityEngine.Random.Range(2, 5), Mathf.FloorToInt(DayNightHandler.Instance.Timer), 108));
        // A finish with noAction set leaves the cemetery as it was.
        if (!noAction) cemetery.SetActive(true);
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            case 0:
                SpawnHandler.Instance.SpawnHeadman(105, 31, 16);
                break;
            case 1:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood1/NothingFirst");
                break;
            case 2:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood1/FrenchFirst");
                break;
            case 3:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood1/EnglishFirst");
                break;
            case 4:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood1/NothingThird");
                break;
            case 5:
                DialogueManager.Instance.LoadDialogue("Dialogues/Events/Flood1/ChurchFirst");
                break;
        }
    }
}
