/*
 * Base class for an event made of linked decisions. SetCurrentDecision moves to a decision,
 * rebuilds the follow-up list from its index IDs, applies its side effects (global modifier,
 * quests, dialogue) and then hands it to the subclass through InvokeDecision. Reset and
 * SetZeroDecision restart from the first entry of allDecisions.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class LocalEvent
{
    public List<int> textureIDs = new List<int>();
    public List<Decision> allDecisions = new List<Decision>();
    public List<Decision> nextDecisions = new List<Decision>();
    public int textureID;
    public bool replayable;
    public virtual bool IsPossible()
    {
        // By default an event can start only if it has never happened.
        return eventState == EventStates.NEVERHAPPENED;
    }

    public virtual bool CanBeReset()
    {
        return false;
    }

    public Decision currentDecision;

    public void SetCurrentDecision(Decision _nextDecision)
    {
        currentDecision = _nextDecision;
        nextDecisions.Clear();
        foreach (int i in _nextDecision.nextDecisionsIndexes)
        {
            // List.Find returns null when no decision has the ID, so such an index adds a null
            // entry.
            nextDecisions.Add(allDecisions.Find(x => x.ID == i));
        }
        // Zero means no change, and the modifier is not applied during the tutorial.
        if (_nextDecision.globalModifierChange != 0 && !GameHandler.Instance.tutorial)
        {
            SerializedSingleton<DayNightHandler>.Instance.SetModifier((GlobalTitles)_nextDecision.globalModifierChange, false);
        }
        if (_nextDecision.questID != "")
        {
            // questID holds comma-separated quest numbers, so "3,7" adds quests 3 and 7; a part
            // that fails to parse or add is logged, and the rest are still processed.
            string[] l = _nextDecision.questID.Split(',');
            foreach (string s in l)
            {
                try
                {
                    SerializedSingleton<QuestsHandler>.Instance.AddQuest(int.Parse(s), 0);
                }
                catch (System.Exception e)
                {
                    UnityEngine.Debug.LogError("Unable to add quest: " + s + " due to " + e);
                }
            }
        }
        if (_nextDecision.dialogueAddress != "")
        {
            Singleton<DialogueManager>.Instance.LoadDialogue(_nextDecision.dialogueAddress, true, false);
        }
        // Runs after all shared side effects, so the subclass sees nextDecisions already rebuilt.
        InvokeDecision(currentDecision);
    }

    public void SetZeroDecision()
    {
        // Requires allDecisions to be non-empty; Reset also starts from index 0.
        SetCurrentDecision(allDecisions[0]);
    }

    public EventStates eventState;
    [ES3Serializable]
    public Texture2D eventTexture;

    [ES3Serializable]
    public Dictionary<FactionsEnum, Texture2D> factionEventTextures;

    public List<Texture2D> textures;

    public virtual void Reset()
    {
        eventState = EventStates.NEVERHAPPENED;
        SetCurrentDecision(allDecisions[0]);
    }

    public virtual void OnTimeOut() { }

    public abstract void Invoke();

    public abstract bool IsSmallInterface();

    protected abstract void InvokeDecision(Decision decision);

    public virtual void Initialize(SaloHelper reader)
    { }

    public virtual void Initialize()
    { }

    public virtual bool Load(SaloHelper reader)
    {
        return false;
    }

    public virtual void Save(SaloHelper writer)
    { }

    public SerializableGUID GUID
    {
        get; set;
    }

    public abstract string ClassSaveName { get; }

    public abstract void FinishEvent(bool noAction = true);
}
