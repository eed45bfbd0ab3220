/*
 * Loads a decision list from a JSON resource, removes decisions meant for other factions, links
 * the rest to the event and records each parent's children. Events call ParseDecisions in Invoke
 * and use the returned list, which keeps the file order.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DecisionReader : Singleton<DecisionReader>
{
    /// <summary>
    /// Из полученного Json файла создает список решений для события
    /// </summary>
    public List<Decision> ParseDecisions(string path, LocalEvent _event)
    {
        List<Decision> decisions = TypeArrayDeserializer.LoadResourceFromJson<Decision>(path).ToList();
        List<Decision> toDelete = new List<Decision>();

        foreach (Decision decision in decisions)
        {
            // The factionID string is parsed as the integer value of a FactionsEnum member and
            // compared with the player's current faction.
            if (decision.factionID == "" || (decision.factionID != "" && Singleton<FactionScript>.Instance.currentFaction.faction == (FactionsEnum)int.Parse(decision.factionID)))
            {
                decision.SetLocalEvent(_event);
            }
            else
            {
                // Removal waits for the second loop because modifying a List inside foreach over
                // it throws.
                toDelete.Add(decision);
            }
        }

        foreach (Decision item in toDelete)
        {
            decisions.Remove(item);
        }

        return SortDecisions(decisions);
    }

    /// <summary>
    /// Заполняет для каждого родительского решения список индексов следующих за ним решений
    /// </summary>
    private List<Decision> SortDecisions(List<Decision> _decisions)
    {
        foreach (Decision decision in _decisions)
        {
            List<int> parentsIndexes = GetParentsIndexes(decision);

            if (parentsIndexes != null)
            {
                foreach (int index in parentsIndexes)
                {
                    // For example, decision 3 with parentsID "1,2" is appended to the child lists
                    // of decisions 1 and 2. Parent IDs missing from the list are skipped.
                    _decisions.Find(x => x.ID == index)?.nextDecisionsIndexes.Add(decision.ID);
                }
            }
        }

        return _decisions;
    }

    /// <summary>
    /// Возвращает индексы родительских решений для данного решения
    /// </summary>
    private List<int> GetParentsIndexes(Decision _decision)
    {
        List<int> indexes;

        if (_decision.parentsID.Length > 0)
        {
            try
            {
                indexes = _decision.parentsID.Split(',').Select(int.Parse).ToList();
            }
            catch (System.Exception)
            {
                // A value that fails to parse is logged and treated as having no parents, so no
                // child list leads to this decision.
                Debug.Log("Не удалось получить индексы родителей решения!");
                indexes = null;
            }
        }
        else
        {
            return null;
        }

        return indexes;
    }
}
