/*
 * Holds one serializable dialogue line with its speaker, emotion and task flags, and registers
 * itself with SaloGUIDManager under a GUID so the save system can find it.
 */
using UnityEngine.SceneManagement;

[System.Serializable]
public class Dialogue : ISaloObject
{
    public Dialogue() {}

    public string text;
    public string name;
    public string orderNPC;
    public Emotions emotion;
    public int taskType;
    public string eventName = "";
    public int hasInterface;
    public bool ill;
    public bool sicken;
    public bool taskDone;
    public bool left;
    public bool eventDialogue;
    public bool complexOrder;

    public Portrait portrait;

    public string ClassSaveName { get { return "Dialogue"; } }
    public SerializableGUID GUID { get; private set; }

    /// <summary>
    /// Replaces the current registration with the GUID read from the save, so the manager maps the
    /// saved GUID to this object.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        var result = reader.DefaultLoadComponent();
        var loaded = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = loaded;
        SaloGUIDManager.Register(GUID, this);
        return result;
    }

    public bool HasInterface()
    {
        return hasInterface == 1;
    }

    public bool IsRight()
    {
        // Only task types 11, 12, 13 and 15 pass: above 9, below 16, excluding 10 and 14.
        return taskType > 9 && taskType != 10 && taskType != 14 && taskType < 16;
    }

    public bool IsSkippableAfterTask()
    {
        // && binds tighter than ||, so type 9005 is skippable regardless of taskDone, and type 8
        // only once DoTask has set taskDone.
        return taskType == 9005 || taskType == 8 && taskDone;
    }

    public void DoTask()
    {
        taskDone = true;
    }

    public bool IsPausing()
    {
        return !SceneManager.GetActiveScene().name.Contains("Tutorial");
    }

    public void Initialize(SaloHelper reader) { }

    public void Initialize() { GUID = SerializableGUID.NewGuid(); SaloGUIDManager.Register(GUID, this); }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
