using System.Collections.Generic;

/// <summary>
/// Every live ISaloObject by its GUID, so that a saved GUID can be turned back into the object.
/// Registering a GUID again replaces the object it points to.
/// </summary>
public static class SaloGUIDManager
{
    private static readonly Dictionary<SerializableGUID, ISaloObject> objects = new Dictionary<SerializableGUID, ISaloObject>();

    public static void Register(SerializableGUID guid, ISaloObject obj)
    {
        objects[guid] = obj;
    }

    public static void Remove(SerializableGUID guid)
    {
        objects.Remove(guid);
    }

    /// <summary>
    /// Returns null when nothing is registered under the GUID.
    /// </summary>
    public static ISaloObject Find(SerializableGUID guid)
    {
        objects.TryGetValue(guid, out ISaloObject obj);
        return obj;
    }
}
