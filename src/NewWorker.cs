/*
 * Chapter-one event that spawns one of three preset smiths depending on the chosen decision.
 * Invoke parses "Events/Chapter1/NewWorker", adds consequences to every decision and starts at
 * decision 0. InvokeDecision loads the opening dialogue for ID 0. For IDs 1 to 3, it loads a
 * dialogue and spawns the matching smith with a trait, a modifier and the plot flag. It then
 * shifts faction fame, adds a completed BookEntity and stores the name in PlayerPrefs. FinishEvent
 * marks the event passed and activates the cemetery object unless noAction is set.
 */
using UnityEngine;
using F_EventDecision;
using Sidequest;

public class NewWorker : LocalEvent
{
    /// <summary>
    /// Scene object that FinishEvent activates. It must be assigned whenever FinishEvent runs with
    /// noAction false.
    /// </summary>
    public GameObject cemetery;

    public override string ClassSaveName => "NewWorker";

    public override bool IsSmallInterface()
    {
        return true;
    }

    public override void Invoke()
    {
        allDecisions = Singleton<DecisionReader>.Instance.ParseDecisions("Events/Chapter1/NewWorker", this);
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

        // When noAction is true, the cemetery is left as it is; the state becomes PASSED either
        // way.
        if(!noAction)
        {
            cemetery.SetActive(true);
        }
    }

    public override void OnTimeOut()
    {
    }

    protected override void InvokeDecision(Decision decision)
    {
        switch (decision.ID)
        {
            #region 0-4
            case 0: // 1. Dialogue
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/FirstDialogue", true, false);
                break;

            case 1: // 2. Therys
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/SecondDialogueTherys", true, false);
                // The portrait and ill-portrait index matches the Smith's second constructor
                // argument (2 here, 3 and 4 in the other cases). GameHandler's portrait arrays
                // therefore need at least five entries.
                SmithScript therys = SerializedSingleton<SpawnHandler>.Instance.SpawnSmith(new Smith("YiqOrDjXqcQKRNBS", 2, 0, 10, 1, 0, 0, 0, 1, Singleton<GameHandler>.Instance.portraits[2], Singleton<GameHandler>.Instance.illPortraits[2]), -30f, true);
                therys.SetTrait(TraitsType.WEAK);
                therys.AddModifier(ModifiersType.GIFTED, true);
                therys.plot = true;
                // Fame shifts differ per choice. Here France gains and England loses. Monty raises
                // Bandits and lowers both France and England. Stone swaps the roles of France and
                // England.
                Singleton<FactionScript>.Instance.GetFaction("France").AddFame(5, 100);
                Singleton<FactionScript>.Instance.GetFaction("England").RemoveLimitedFame(10, 0);
                // Across the three cases, the only argument that changes is the choice key:
                // TerysChoice, MontyChoice or StoneChoice. The entry goes straight into
                // completeQuests.
                SerializedSingleton<QuestsHandler>.Instance.completeQuests.Add(new BookEntity(0, 0, "WorkerChoice", string.Empty, "WorkerChoiceDescription", "TerysChoice", string.Empty, eventTexture));
                // The key joins the stored RunID with FairWorker. For example, RunID 7 gives
                // "7_FairWorker", and with no RunID saved it falls back to "0_FairWorker". Each
                // case writes the same key, so the last decision taken wins.
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "Therys");
                break;

            case 2: // 3. Monty
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/SecondDialogueMonty", true, false);
                SmithScript monty = SerializedSingleton<SpawnHandler>.Instance.SpawnSmith(new Smith("ZcTQBsgVyiIjBraF", 3, 0, 10, 0, 0, 1, 0, 0, Singleton<GameHandler>.Instance.portraits[3], Singleton<GameHandler>.Instance.illPortraits[3]), -30f, true);
                monty.SetTrait(TraitsType.GREEDY);
                monty.AddModifier(ModifiersType.NEGOTIATORIRON, true);
                monty.plot = true;
                Singleton<FactionScript>.Instance.GetFaction("Bandits").AddFame(15, 100);
                Singleton<FactionScript>.Instance.GetFaction("France").RemoveLimitedFame(10, 0);
                Singleton<FactionScript>.Instance.GetFaction("England").RemoveLimitedFame(10, 0);
                SerializedSingleton<QuestsHandler>.Instance.completeQuests.Add(new BookEntity(0, 0, "WorkerChoice", string.Empty, "WorkerChoiceDescription", "MontyChoice", string.Empty, eventTexture));
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "Monty");
                break;

            case 3: // 4. Stone
                Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Chapter1/SecondDialogueStone", true, false);
                SmithScript stone = SerializedSingleton<SpawnHandler>.Instance.SpawnSmith(new Smith("HqDjcDFcaSKgbTRN", 4, 0, 10, 0, 1, 1, 0, 0, Singleton<GameHandler>.Instance.portraits[4], Singleton<GameHandler>.Instance.illPortraits[4]), -30f, true);
                stone.SetTrait(TraitsType.STRONG);
                stone.AddModifier(ModifiersType.SPIDERS, false);
                stone.plot = true;
                Singleton<FactionScript>.Instance.GetFaction("England").AddFame(5, 100);
                Singleton<FactionScript>.Instance.GetFaction("France").RemoveLimitedFame(10, 0);
                SerializedSingleton<QuestsHandler>.Instance.completeQuests.Add(new BookEntity(0, 0, "WorkerChoice", string.Empty, "WorkerChoiceDescription", "StoneChoice", string.Empty, eventTexture));
                PlayerPrefs.SetString($"{PlayerPrefs.GetInt("RunID", 0)}_{"FairWorker"}", "Stone");
                break;
            #endregion
        }
    }
}
