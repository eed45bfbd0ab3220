/*
 * Keeps the master list of LocalEvent objects, indexed by event ID, and a list of running events
 * whose last entry is treated as the current one. SetEvents copies saved state onto the master
 * list by matching runtime type. Start then either rebuilds each event's textures from the texture
 * tables on a loaded game, or sets textureIDs and index-based textureID values on a new one.
 * StartEvent adds an event and invokes it, FinishEvent finishes it and removes it, and the query
 * methods read eventState through allEvents. Refugee removal and the smoke objects are also
 * switched from here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class EventHandler : SerializedSingleton<EventHandler>
{
    /// <summary>
    /// Objects switched on or off together by SwitchSmokeState; RemoveRefugees turns them all off.
    /// </summary>
    [SerializeField]
    private List<GameObject> smokes;

    /// <summary>
    /// Indexed by event ID: IsHappening, HasHappened, IsPossible and StartEvent all use their
    /// argument as a position in this list, so reordering it changes which event each ID names.
    /// </summary>
    public List<LocalEvent> allEvents = new List<LocalEvent>();

    /// <summary>
    /// Events started and not yet finished, in start order; the last entry is what GetCurrentEvent
    /// returns.
    /// </summary>
    [SerializeField]
    private List<LocalEvent> currentEvents = new List<LocalEvent>();

    /// <summary>
    /// Indexed by textureID in Start, both for an event's main texture and as the fallback for each
    /// entry of its textures list.
    /// </summary>
    public List<Texture2D> mainTextures;
    public List<Texture2D> changesTextures;
    public List<string> changesDescriptions;
    public List<Texture2D> modifierTextures;
    public List<string> modifierDescriptions;

    public Texture2D questionTexture;

    /// <summary>
    /// The loops are nested, so when several loaded entries share a type the last one wins; events
    /// with no loaded counterpart keep their values.
    /// </summary>
    public void SetEvents(List<LocalEvent> loadedEvents)
    {
        foreach (LocalEvent myEvent in allEvents)
        {
            foreach (LocalEvent loadedEvent in loadedEvents)
            {
                if (myEvent.GetType() == loadedEvent.GetType())
                {
                    myEvent.eventState = loadedEvent.eventState;
                    myEvent.textureID = loadedEvent.textureID;
                }
            }
        }
        // A textureID of 0 is taken as unset and replaced by the event's position, e.g. the event
        // at index 7 gets 7; the event at index 0 keeps 0 either way.
        foreach (LocalEvent myEvent in allEvents)
        {
            if (myEvent.textureID == 0)
            {
                myEvent.textureID = allEvents.IndexOf(myEvent);
            }
        }
    }

    /// <summary>
    /// The save branch uses textureID as already restored; the new-game branch derives it from the
    /// list position instead.
    /// </summary>
    private void Start()
    {
        if (Singleton<GameHandler>.Instance.isSave)
        {
            foreach (LocalEvent myEvent in allEvents)
            {
                // An empty textures list gets three copies of the main texture, and a non-empty
                // one has every entry overwritten. An out-of-range textureID throws; the exception
                // is swallowed and the event keeps whatever was assigned before the failure.
                if (myEvent.eventTexture == null)
                {
                    try
                    {
                        myEvent.eventTexture = mainTextures[myEvent.textureID];
                        if (myEvent.textures.Count < 1)
                            for (int i = 0; i < 3; i++)
                                myEvent.textures.Add(mainTextures[myEvent.textureID]);
                        else
                        {
                            for (int i = 0; i < myEvent.textures.Count; i++)
                                myEvent.textures[i] = mainTextures[myEvent.textureID];
                        }
                    }
                    catch
                    {

                    }
                }
                else
                {
                    try
                    {
                        if (myEvent.textures != null)
                        {
                            // The list is rebuilt only when some entry is null, and then every
                            // entry is replaced from textureIDs, falling back per entry to the
                            // main texture when the lookup throws, e.g. when textureIDs is shorter
                            // than textures.
                            if (myEvent.textures.Any(x => x == null))
                            {
                                for (int i = 0; i < myEvent.textures.Count; i++)
                                {
                                    try
                                    {
                                        myEvent.textures[i] = EventsTextures.Get(myEvent.textureIDs[i]);
                                    }
                                    catch
                                    {
                                        myEvent.textures[i] = mainTextures[myEvent.textureID];
                                    }
                                }
                            }
                        }
                    }
                    catch
                    {

                    }
                }
            }
        }
        else
        {
            foreach (LocalEvent myEvent in allEvents)
            {
                // On a new game textureID is always the event's position, overriding any existing
                // value.
                myEvent.textureID = allEvents.IndexOf(myEvent);

                if (myEvent.textureIDs != null && myEvent.textureIDs.Count > 0)
                {
                    for (int i = 0; i < myEvent.textureIDs.Count; i++)
                    {
                        try
                        {
                            // Matches textureIDs entries to textures by position; an entry whose
                            // lookup throws is skipped and keeps its old value.
                            myEvent.textureIDs[i] = EventsTextures.GetID(myEvent.textures[i]);
                        }
                        catch
                        {
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// An ID outside allEvents throws ArgumentOutOfRangeException, and none of these three queries
    /// catches it.
    /// </summary>
    public bool IsHappening(int eventID)
    {
        return allEvents[eventID].eventState == EventStates.HAPPENING;
    }

    public bool HasHappened(int eventID)
    {
        return allEvents[eventID].eventState == EventStates.PASSED;
    }

    public bool IsPossible(int eventID)
    {
        return allEvents[eventID].IsPossible();
    }

    /// <summary>
    /// mandatory skips the IsPossible check. The event is added before Invoke runs, so
    /// GetCurrentEvent already returns it during Invoke. Any exception, from a bad ID or a throwing
    /// Invoke, is swallowed, and an event added before the throw stays in the list. Calling this
    /// twice adds the same event twice.
    /// </summary>
    public void StartEvent(int eventID, bool mandatory = false)
    {
        try
        {
            if (allEvents[eventID].IsPossible() || mandatory)
            {
                Singleton<GameHandler>.Instance.fadingOut = false;

                currentEvents.Add(allEvents[eventID]);
                allEvents[eventID].Invoke();
            }
        }
        catch
        {

        }
    }

    /// <summary>
    /// Returns null when no event is running.
    /// </summary>
    public LocalEvent GetCurrentEvent()
    {
        if (currentEvents.Count > 0)
            return currentEvents[currentEvents.Count - 1];
        return null;
    }

    /// <summary>
    /// Find returns null rather than throwing when no running event has this ClassSaveName, so the
    /// fallback to the last event runs only if the search itself throws.
    /// </summary>
    public LocalEvent GetCurrentEvent(string _eventName)
    {
        try
        {
            return currentEvents.Find(x => x.ClassSaveName == _eventName);
        }
        catch
        {
            return GetCurrentEvent();
        }
    }

    public bool EventInProcess()
    {
        return currentEvents.Count > 0;
    }

    /// <summary>
    /// Matches on textureID, not on position in allEvents; the two agree only where textureID was
    /// set from the index.
    /// </summary>
    public bool EventInProcess(int ID)
    {
        return currentEvents.Find(x => x.textureID == ID) != null;
    }

    /// <summary>
    /// An empty name selects the last started event. A name selects by ClassSaveName, and the menu
    /// is loaded again with the last event if that call throws.
    /// </summary>
    public void InvokeDecisionChoice(string _eventName = "")
    {
        if (_eventName != string.Empty)
        {
            try
            {
                Singleton<GameHandler>.Instance.LoadDecisionsMenu(GetCurrentEvent(_eventName));
            }
            catch
            {
                Singleton<GameHandler>.Instance.LoadDecisionsMenu(GetCurrentEvent());
            }
        }
        else
        {
            Singleton<GameHandler>.Instance.LoadDecisionsMenu(GetCurrentEvent());
        }
    }

    /// <summary>
    /// A negative ID finishes the last started event; otherwise the first running event whose
    /// textureID equals ID. If no event is found, nothing is finished.
    /// </summary>
    public void FinishEvent(bool noAction = false, int ID = -1)
    {
        LocalEvent temp = null;
        if (ID < 0)
        {
            temp = GetCurrentEvent();
        }
        else
        {
            try
            {
                temp = currentEvents.Find(x => x.textureID == ID);
            }
            catch
            {
                Debug.LogError("Unable to find event with ID: " + ID);
                temp = GetCurrentEvent();
            }
        }
        if (temp != null)
        {
            // The event's own FinishEvent runs before removal, so the event is still in
            // currentEvents while it runs.
            temp.FinishEvent(noAction);
            currentEvents.Remove(temp);
        }
    }

    /// <summary>
    /// Requires the current event to be a Fair1; otherwise the cast yields null and the assignment
    /// throws.
    /// </summary>
    public void SetAlone()
    {
        (GetCurrentEvent() as Fair1).alone = true;
    }

    public void RemoveRefugees()
    {
        GameObject[] refugees = GameObject.FindGameObjectsWithTag("refugee");
        if (refugees != null)
        {
            foreach (GameObject refugee in refugees)
            {
                // Calls Destruction by name after 0.1 seconds on each tagged object's
                // RefugeeScript.
                refugee.GetComponent<RefugeeScript>().Invoke("Destruction", 0.1f);
            }
        }
        SerializedSingleton<SpawnHandler>.Instance.onlyPeasants = false;
        SwitchSmokeState(false);
    }

    public void SwitchSmokeState(bool _state)
    {
        foreach (GameObject smoke in smokes)
        {
            smoke.SetActive(_state);
        }
    }
}
