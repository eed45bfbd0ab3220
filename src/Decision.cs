/*
 * Holds one choice in an event's decision tree: its display text, requirements, consequences and
 * the IDs of the choices that follow it. DecisionReader links each decision to its event and fills
 * nextDecisionsIndexes, and then the event calls AddConsequences to build paired icon and text
 * lists for the outcomes. IsPossible, IsAvailable, ToString, SuccessChance and SkillCheckString
 * gate and describe the choice by reading live state from the game singletons on every call.
 * ChooseDecision moves the event on to a child decision.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Decision
{
    // --- Отображение окна выбора решения
    public int flexible;
    public string text;
    public string decisionDescription;
    public string decisionVariant;
    /// <summary>
    /// This is the key other decisions use to refer to this one, both in their parentsID strings
    /// and in nextDecisionsIndexes. Event classes also switch on it in InvokeDecision.
    /// </summary>
    public int ID;
    /// <summary>
    /// A comma-separated list of the IDs this decision follows, such as "1,2". DecisionReader
    /// parses it and appends this ID to each parent's child list. An empty string means the
    /// decision has no parent.
    /// </summary>
    public string parentsID;
    /// <summary>
    /// This is the difficulty of the skill check. SuccessChance subtracts it from 20 plus the
    /// summed skill, while SkillCheckString subtracts it from 20 alone.
    /// </summary>
    public int threshold;
    public float timer = -1;
    public SkillCheckType type;
    /// <summary>
    /// An empty value keeps the decision for every faction. Otherwise DecisionReader parses it as
    /// the integer value of a FactionsEnum member and drops the decision unless that member matches
    /// the current faction.
    /// </summary>
    public string factionID = "";
    // --- Требования
    [Header("Требования")]
    public int workersCount;
    /// <summary>
    /// When this is 1, EnoughSmiths requires strictly more smiths than workersCount, so one smith
    /// is left out of the count.
    /// </summary>
    public int avoidArthur = 0;
    public int coinsRequirements;
    public int oreRequirements;
    public int englishFameRequirements;
    public int frenchFameRequirements;
    public int banditsFameRequirements;
    public int monksFameRequirements;
    public int witchesFameRequirements;
    /// <summary>
    /// A value above zero requires the matching GameHandler flag, grindItems for the grindstone and
    /// woodenItems for the workbench. ToString lists the requirement only when the value is above
    /// zero.
    /// </summary>
    public int needsGrindstone;
    public int needsWorkbench;
    /// <summary>
    /// This is checked by IsAvailable and IsPossible, but only when GameHandler reports the second
    /// fair.
    /// </summary>
    public int minTentLevel;
    /// <summary>
    /// This is the quest number that must exist for HasQuest to pass, and noQuest is a quest that
    /// must not exist. When both are set, hasQuest is checked and noQuest is ignored.
    /// </summary>
    public int hasQuest;
    public int noQuest;

    /// <summary>
    /// These are the smiths assigned to this decision. IsAvailable compares their count with
    /// workersCount, and the skill methods sum their levels.
    /// </summary>
    public List<SmithScript> workers = new List<SmithScript>();
    /// <summary>
    /// This names a dialogue that must already have been shown. If left empty, no dialogue
    /// requirement applies.
    /// </summary>
    public string hadDialogue = "";
    // --- Последствия
    [Header("Последствия")]
    public int coinsChanges;
    public int englishFameChanges;
    public int frenchFameChanges;
    public int banditsFameChanges;
    public int monksFameChanges;
    public int witchesFameChanges;
    /// <summary>
    /// Changes for baron, olivia and finley choose between two gain icons split at 10. They are
    /// listed only outside the Tutorial scene.
    /// </summary>
    public int baronFameChanges;
    public int oliviaFameChanges;
    public int finleyFameChanges;
    public int oreChanges;
    /// <summary>
    /// This is a one-based index into EventHandler's modifier lists, so 0 means no modifier.
    /// </summary>
    public int globalModifierChange;
    public string questID = "";
    /// <summary>
    /// These two lists are paired: entry i of changesTextures is shown with entry i of
    /// changesDescriptions. AddConsequences clears and rebuilds both.
    /// </summary>
    public List<Texture2D> changesTextures;
    public List<string> changesDescriptions;
    /// <summary>
    /// This holds decision IDs, not list positions, of the children in the order DecisionReader met
    /// them. ChooseDecision indexes into it by button position.
    /// </summary>
    public List<int> nextDecisionsIndexes;
    public string dialogueAddress = "";
    /// <summary>
    /// Excluded from saved data, so the link to the owning event exists only after SetLocalEvent
    /// runs, which DecisionReader does during parsing.
    /// </summary>
    [ES3NonSerializable] private LocalEvent parentEvent;
    public string ClassSaveName => "Decision";

    public SerializableGUID GUID { get; set; }

    public Decision()
    {
        nextDecisionsIndexes = new List<int>();
    }

    public void SetLocalEvent(LocalEvent _event)
    {
        parentEvent = _event;
    }

    /// <summary>
    /// This counts every smith in GameHandler rather than only the assigned ones, and IsPossible
    /// uses it. For example, with workersCount 2 and two smiths it passes normally, but it fails
    /// when avoidArthur is 1 because 2 &gt; 2 is false.
    /// </summary>
    private bool EnoughSmiths()
    {
        if (avoidArthur == 1)
        {
            return Singleton<GameHandler>.Instance.smiths.Count > workersCount;
        }

        return Singleton<GameHandler>.Instance.smiths.Count >= workersCount;
    }

    /// <summary>
    /// Добавление текстур и описаний изменений после выбора решения
    /// </summary>
    public void AddConsequences()
    {
        // Clearing first lets AddConsequences run again without doubling entries. Both lists must
        // already exist for this to work.
        changesTextures.Clear();
        changesDescriptions.Clear();

        // Монетки
        if (coinsChanges <= -1)
        {
            // Negative coin changes use slot 0 and positive ones use slot 1. The template receives
            // the absolute value, so -5 and 5 both print 5.
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[0]);
            changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[0]), Mathf.Abs(coinsChanges)));
        }

        if (coinsChanges >= 1)
        {
            if (coinsChanges == 9999)
            {
                // The value 9999 is replaced with the coin count of the last global order. Because
                // the field itself is overwritten, later calls see the real amount instead of
                // 9999.
                coinsChanges = SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().CoinCount();
            }
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[1]);
            changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[1]), Mathf.Abs(coinsChanges)));
        }

        // Руда
        if (oreChanges <= -1)
        {
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[21]);
            changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[21]), Mathf.Abs(oreChanges)));
        }

        if (oreChanges >= 1)
        {
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[22]);
            changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[22]), Mathf.Abs(oreChanges)));
        }

        // Слава Британии
        if (englishFameChanges <= -1)
        {
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[2]);
            changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[2]), Mathf.Abs(englishFameChanges)));
        }

        if (englishFameChanges >= 1)
        {
            if (englishFameChanges == 9999)
            {
                // For the fame fields, 9999 takes the last order's fame only when that order
                // belongs to the same faction. Otherwise no entry is added and the field stays
                // 9999.
                if (SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().faction.faction == FactionsEnum.ENGLAND)
                {
                    englishFameChanges = SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().FameCount();
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[3]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[3]), Mathf.Abs(englishFameChanges)));
                }
            }
            else
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[3]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[3]), Mathf.Abs(englishFameChanges)));
            }

        }
        // Слава Франции
        if (frenchFameChanges <= -1)
        {
            // "Либо пошёл не туда" Г7К2
            // Зависит от текущей фракции
            if (flexible == 1)
            {
                // With flexible set to 1, a French fame change uses the current faction's slots:
                // France uses 4 and 5, England 2 and 3, and Bandits 6 and 7. Any other faction
                // adds no entry for it.
                switch (Singleton<FactionScript>.Instance.currentFaction.faction)
                {
                    case FactionsEnum.FRANCE:
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[4]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[4]), Mathf.Abs(frenchFameChanges)));
                        break;
                    case FactionsEnum.ENGLAND:
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[2]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[2]), Mathf.Abs(frenchFameChanges)));
                        break;
                    case FactionsEnum.BANDITS:
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[6]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[6]), Mathf.Abs(frenchFameChanges)));
                        break;
                }
            }
            else
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[4]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[4]), Mathf.Abs(frenchFameChanges)));
            }
        }

        if (frenchFameChanges >= 1)
        {
            // "Либо пошёл не туда" Г7К2
            // Зависит от текущей фракции
            if (flexible == 1)
            {
                switch (Singleton<FactionScript>.Instance.currentFaction.faction)
                {
                    case FactionsEnum.FRANCE:
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[5]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[5]), Mathf.Abs(frenchFameChanges)));
                        break;
                    case FactionsEnum.ENGLAND:
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[3]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[3]), Mathf.Abs(frenchFameChanges)));
                        break;
                    case FactionsEnum.BANDITS:
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[7]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[7]), Mathf.Abs(frenchFameChanges)));
                        break;
                }
            }
            else
            {
                // The 9999 substitution for French fame happens only when flexible is not 1. In
                // the flexible branch, 9999 is shown as it stands.
                if (frenchFameChanges == 9999)
                {
                    if (SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().faction.faction == FactionsEnum.FRANCE)
                    {
                        frenchFameChanges = SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().FameCount();
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[5]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[5]), Mathf.Abs(frenchFameChanges)));
                    }
                }
                else
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[5]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[5]), Mathf.Abs(frenchFameChanges)));
                }
            }
        }

        // Слава Бандитов
        if (banditsFameChanges <= -1)
        {
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[6]);
            changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[6]), Mathf.Abs(banditsFameChanges)));
        }

        if (banditsFameChanges >= 1)
        {
            if (banditsFameChanges == 9999)
            {
                if (SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().faction.faction == FactionsEnum.BANDITS)
                {
                    banditsFameChanges = SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().FameCount();
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[7]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[7]), Mathf.Abs(banditsFameChanges)));
                }
            }
            else
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[7]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[7]), Mathf.Abs(banditsFameChanges)));
            }
        }

        // All the fame entries in this block are skipped in the Tutorial scene, including the
        // monks, witches, baron, olivia and finley changes.
        if (SceneManager.GetActiveScene().name != "Tutorial") // Во время обучения они не подгружены, это вываливает ошибки
        {
            // Слава Церкви
            if (monksFameChanges <= -1)
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[8]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[8]), Mathf.Abs(monksFameChanges)));
            }

            if (monksFameChanges >= 1)
            {
                if (monksFameChanges == 9999)
                {
                    if (SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().faction.faction == FactionsEnum.CHURCH)
                    {
                        monksFameChanges = SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().FameCount();
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[9]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[9]), Mathf.Abs(monksFameChanges)));
                    }
                }
                else
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[9]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[9]), Mathf.Abs(monksFameChanges)));
                }
            }

            // Слава Ведьм
            if (witchesFameChanges <= -1)
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[10]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[10]), Mathf.Abs(witchesFameChanges)));
            }

            if (witchesFameChanges >= 1)
            {
                if (witchesFameChanges == 9999)
                {
                    if (SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().faction.faction == FactionsEnum.WITCHES)
                    {
                        witchesFameChanges = SerializedSingleton<GlobalOrdersHandler>.Instance.GetLastOrder().FameCount();
                        changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[11]);
                        changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[11]), Mathf.Abs(witchesFameChanges)));
                    }
                }
                else
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[11]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[11]), Mathf.Abs(witchesFameChanges)));
                }
            }

            // Слава Барона
            if (baronFameChanges <= -1)
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[12]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[12]), Mathf.Abs(baronFameChanges)));
            }

            if (baronFameChanges >= 1)
            {
                // Gains of 10 or more use slot 13 and smaller gains use slot 14. For example, 12
                // shows slot 13 and 3 shows slot 14.
                if (baronFameChanges >= 10)
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[13]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[13]), Mathf.Abs(baronFameChanges)));
                }
                else
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[14]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[14]), Mathf.Abs(baronFameChanges)));
                }
            }

            // Слава Оливии
            if (oliviaFameChanges <= -1)
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[15]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[15]), Mathf.Abs(oliviaFameChanges)));
            }

            if (oliviaFameChanges >= 1)
            {
                if (oliviaFameChanges >= 10)
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[16]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[16]), Mathf.Abs(oliviaFameChanges)));
                }
                else
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[17]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[17]), Mathf.Abs(oliviaFameChanges)));
                }
            }

            // Слава Финли
            if (finleyFameChanges <= -1)
            {
                changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[18]);
                changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[18]), Mathf.Abs(finleyFameChanges)));
            }

            if (finleyFameChanges >= 1)
            {
                if (finleyFameChanges >= 10)
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[19]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[19]), Mathf.Abs(finleyFameChanges)));
                }
                else
                {
                    changesTextures.Add(SerializedSingleton<EventHandler>.Instance.changesTextures[20]);
                    changesDescriptions.Add(string.Format(L.G(SerializedSingleton<EventHandler>.Instance.changesDescriptions[20]), Mathf.Abs(finleyFameChanges)));
                }
            }
        }


        // Глобальные модификаторы (уменьшение расхода железа, повышение прочности кузнеца и т.д.)
        if (globalModifierChange != 0)
        {
            // For example, globalModifierChange 1 reads element 0 of both modifierTextures and
            // modifierDescriptions. This description takes no number.
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.modifierTextures[globalModifierChange - 1]);
            changesDescriptions.Add(L.G(SerializedSingleton<EventHandler>.Instance.modifierDescriptions[globalModifierChange - 1]));
        }

        // Если нет зависящих от решения изменений - значит изменения рандомные
        if (changesTextures.Count < 1)
        {
            // This runs only when nothing above added an entry. That includes the case where every
            // 9999 field found a last order from another faction.
            changesTextures.Add(SerializedSingleton<EventHandler>.Instance.questionTexture);
            changesDescriptions.Add(L.G("RandomConsequences"));
        }
        
    }

    /// <summary>
    /// Выбор решения (кнопка использует индекс, а ID в json начинается с 1)
    /// </summary>
    public void ChooseDecision(LocalEvent currentEvent, int _ID) // Выбор следующего события в дереве решений
    {
        // _ID is a position in nextDecisionsIndexes. With children [4, 7], button 0 looks up the
        // decision with ID 4 in the parent event's list. If the target is unavailable, the current
        // decision stays unchanged.
        Decision next = parentEvent.allDecisions.Find(x => x.ID == nextDecisionsIndexes[_ID]);
        if (next.IsAvailable())
        {
            currentEvent.SetCurrentDecision(next);
        }
    }

    /// <summary>
    /// In the Tutorial scene, only the assigned worker count matters. Elsewhere, on the second fair
    /// the tent level must reach minTentLevel first. Then coins, all five faction fame minimums,
    /// assigned workers, grindstone, workbench and the shown-dialogue condition must all hold.
    /// </summary>
    public bool IsAvailable()
    {
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            return workers.Count >= workersCount;
        }

        if (Singleton<GameHandler>.Instance.IsSecondFair())
        {
            if (Singleton<GameHandler>.Instance.tentLevel < minTentLevel)
            {
                return false;
            }
        }
        return (
        EnoughCoins() &&
        EnoughFameEngland() &&
        EnoughFameFrance() &&
        EnoughFameBandits() &&
        EnoughFameChurch() &&
        EnoughFameWitches() &&
        workers.Count >= workersCount &&
        HasGrindstone() &&
        HasWorkbench() &&
        (hadDialogue == "" || (Singleton<DialogueManager>.Instance.IsDialogueShown(hadDialogue))));
    }

    // Показывает возможность выбора решения независимо от того, есть ли кузнецы
    public bool IsPossible()
    {
        // This runs the same checks as IsAvailable, except that EnoughSmiths replaces the assigned
        // worker count and the Tutorial scene passes everything.
        if (SceneManager.GetActiveScene().name == "Tutorial")
        {
            return true;
        }

        if (Singleton<GameHandler>.Instance.IsSecondFair())
        {
            if (Singleton<GameHandler>.Instance.tentLevel < minTentLevel)
            {
                return false;
            }
        }

        return (
        EnoughCoins() &&
        EnoughFameEngland() &&
        EnoughFameFrance() &&
        EnoughFameBandits() &&
        EnoughFameChurch() &&
        EnoughFameWitches() &&
        EnoughSmiths() &&
        HasGrindstone() &&
        HasWorkbench() &&
        (hadDialogue == "" || (Singleton<DialogueManager>.Instance.IsDialogueShown(hadDialogue))));
    }

    /// <summary>
    /// Returns a percentage: (20 + summed skill − threshold) × 5, capped at 100. For example,
    /// smiths at levels 3 and 2 with tent level 1 and threshold 15 give 3+1+2+1 = 7 and (27 − 15) ×
    /// 5 = 60.
    /// </summary>
    public int SuccessChance()
    {
        int result = 0;

        if (workers.Count == 0)
        {
            return 0;
        }

        // This is checked after the empty-workers case, so a decision that needs no workers still
        // shows 0 until someone is assigned.
        if (workersCount == 0)
        {
            return 100;
        }

        int skillLevel = 0;
        foreach (SmithScript worker in workers)
        {
            switch (type)
            {
                case SkillCheckType.SMITH:
                    if (SceneManager.GetActiveScene().name == "Tutorial")
                    {
                        // In the Tutorial scene, each worker counts as smith level 1 whatever its
                        // real skill.
                        skillLevel++;
                    }
                    else
                    {
                        skillLevel += worker.GetSkill(SkillType.SMITH).GetLevel();
                    }
                    // Tent level is added once per worker, so two smiths with tent level 2 add 4
                    // on top of their own levels.
                    skillLevel += Singleton<GameHandler>.Instance.tentLevel;
                    break;
                case SkillCheckType.MINE:
                    skillLevel += worker.GetSkill(SkillType.ORE).GetLevel();
                    break;
                case SkillCheckType.WOOD:
                    skillLevel += worker.GetSkill(SkillType.WOOD).GetLevel();
                    break;
            }
        }

        result = (20 + skillLevel) - threshold;

        // Only the upper bound is capped. Smaller results, including negative ones, are returned
        // unchanged.
        if (result * 5 > 100)
        {
            return 100;
        }
        
        return result * 5;
    }

    public bool SkillCheck(int _threshold, SkillCheckType _type)
    {
        // Range with int arguments excludes the upper bound, so the roll is 1 to 20. The check
        // passes when roll plus summed skill reaches _threshold; with threshold 15 and skill 7,
        // any roll of 8 or more passes.
        int roll = UnityEngine.Random.Range(1, 21); 
        int skillLevel = 0;

        // This uses the _threshold and _type arguments instead of the fields, and it has no
        // Tutorial branch.
        foreach (SmithScript worker in workers)
        {
            switch (_type)
            {
                case SkillCheckType.SMITH:
                    skillLevel += worker.GetSkill(SkillType.SMITH).GetLevel();
                    skillLevel += Singleton<GameHandler>.Instance.tentLevel;
                    break;
                case SkillCheckType.MINE:
                    skillLevel += worker.GetSkill(SkillType.ORE).GetLevel();
                    break;
                case SkillCheckType.WOOD:
                    skillLevel += worker.GetSkill(SkillType.WOOD).GetLevel();
                    break;
            }
        }

        return (roll + skillLevel) >= _threshold;
    }

    /// <summary>
    /// Builds rich-text lines with yellow percentages: a base line of (20 − threshold) × 5 and a
    /// skill line of summed skill × 5. For example, threshold 12 gives a base of 40%.
    /// </summary>
    public string SkillCheckString()
    {
        string result = string.Empty;
        int skillLevel = 0;

        foreach (SmithScript worker in workers)
        {
            switch (type)
            {
                case SkillCheckType.SMITH:
                    // For SMITH the tent level is already added per worker here, and the optional
                    // third line then shows the tent level × 5 on its own.
                    skillLevel += worker.GetSkill(SkillType.SMITH).GetLevel();
                    skillLevel += Singleton<GameHandler>.Instance.tentLevel;
                    break;
                case SkillCheckType.MINE:
                    skillLevel += worker.GetSkill(SkillType.ORE).GetLevel();
                    break;
                case SkillCheckType.WOOD:
                    skillLevel += worker.GetSkill(SkillType.WOOD).GetLevel();
                    break;
            }
        }

        // Шанс кузнеца
        result += string.Format("{0}: <color=yellow>{1}%</color>", L.G("hEJCocaMBUnqjurJ"), (20 - threshold) * 5);

        // Шанс навыка
        result += "\n" + string.Format("{0}: <color=yellow>{1}%</color>", L.G("WPHDqLododUItEGC"), skillLevel * 5);

        // Шанс дежурного сторожа
        if (type == SkillCheckType.SMITH && Singleton<GameHandler>.Instance.tentLevel > 0)
        {
            // This appears only for SMITH checks with a tent level above zero. Tent level 2 shows
            // 10%.
            result += "\n" + string.Format("{0}: <color=yellow>{1}%</color>", L.G(""), Singleton<GameHandler>.Instance.tentLevel * 5);
        }
        return result;
    }

    private bool EnoughCoins()
    {
        // This compares the current coin count from ResourcesAdder with coinsRequirements. The
        // default requirement of 0 passes for any non-negative count.
        return SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.COINS) >= coinsRequirements;
    }

    private bool HasGrindstone()
    {
        return Singleton<GameHandler>.Instance.grindItems || needsGrindstone == 0;
    }

    private bool HasWorkbench()
    {
        return Singleton<GameHandler>.Instance.woodenItems || needsWorkbench == 0;
    }

    /// <summary>
    /// Passes when neither quest field is set. For example, with hasQuest 0 and noQuest 5, it
    /// passes only while quest 5 does not exist.
    /// </summary>
    public bool HasQuest()
    {
        if (hasQuest < 1 && noQuest < 1)
        {
            return true;
        }
        else if (hasQuest > 0)
        {
            return SerializedSingleton<QuestsHandler>.Instance.QuestExists(hasQuest);
        }
        else if (noQuest > 0)
        {
            return !SerializedSingleton<QuestsHandler>.Instance.QuestExists(noQuest);
        }

        return false;
    }

    #region Проверки по списку фракций

    private bool EnoughFameEngland()
    {
        // Each faction check finds that faction in FactionScript's list and compares its Fame with
        // the matching requirement. A requirement of 0 passes for any non-negative fame.
        return Singleton<FactionScript>.Instance.factions.Find(x => x.faction == FactionsEnum.ENGLAND).Fame >= englishFameRequirements;
    }

    private bool EnoughFameFrance()
    {
        return Singleton<FactionScript>.Instance.factions.Find(x => x.faction == FactionsEnum.FRANCE).Fame >= frenchFameRequirements;
    }

    private bool EnoughFameBandits()
    {
        return Singleton<FactionScript>.Instance.factions.Find(x => x.faction == FactionsEnum.BANDITS).Fame >= banditsFameRequirements;
    }

    private bool EnoughFameChurch()
    {
        return Singleton<FactionScript>.Instance.factions.Find(x => x.faction == FactionsEnum.CHURCH).Fame >= monksFameRequirements;
    }

    private bool EnoughFameWitches()
    {
        return Singleton<FactionScript>.Instance.factions.Find(x => x.faction == FactionsEnum.WITCHES).Fame >= witchesFameRequirements;
    }

    #endregion

    /// <summary>
    /// Lists only the requirements above zero, one per line, yellow when met and red when not. For
    /// example, a requirement of 50 coins with 30 on hand gives a red coins line. When nothing is
    /// required, it returns an empty string.
    /// </summary>
    public override string ToString()
    {
        string requirements = string.Empty;

        if (coinsRequirements > 0)
        {
            requirements += string.Format(EnoughCoins() ? "{0}: <color=yellow>{1}</color>\n" : "{0}: <color=red>{1}</color>\n", L.G("Coins"), coinsRequirements);
        }
        if (englishFameRequirements > 0)
        {
            requirements += string.Format(EnoughFameEngland() ? "{0}: <color=yellow>{1}</color>\n" : "{0}: <color=red>{1}</color>\n", L.G("FameEnglish"), englishFameRequirements);
        }
        if (frenchFameRequirements > 0)
        {
            requirements += string.Format(EnoughFameFrance() ? "{0}: <color=yellow>{1}</color>\n" : "{0}: <color=red>{1}</color>\n", L.G("FameFrench"), frenchFameRequirements);
        }
        if (banditsFameRequirements > 0)
        {
            requirements += string.Format(EnoughFameBandits() ? "{0}: <color=yellow>{1}</color>\n" : "{0}: <color=red>{1}</color>\n", L.G("AAgbbKoOAekacpGT"), banditsFameRequirements);
        }
        if (monksFameRequirements > 0)
        {
            requirements += string.Format(EnoughFameChurch() ? "{0}: <color=yellow>{1}</color>\n" : "{0}: <color=red>{1}</color>\n", L.G("FameChurch"), monksFameRequirements);
        }
        if (witchesFameRequirements > 0)
        {
            requirements += string.Format(EnoughFameWitches() ? "{0}: <color=yellow>{1}</color>\n" : "{0}: <color=red>{1}</color>\n", L.G("YprhXQOVEAkpxGIQ"), witchesFameRequirements);
        }
        if (needsGrindstone > 0)
        {
            requirements += string.Format(HasGrindstone() ? "<color=yellow>{0}</color>\n" : "<color=red>{0}</color>\n", L.G("NeedGrindstone"));
        }
        if (needsWorkbench > 0)
        {
            requirements += string.Format(HasWorkbench() ? "<color=yellow>{0}</color>\n" : "<color=red>{0}</color>\n", L.G("NeedWorkbench"));
        }

        return requirements;
    }
}
