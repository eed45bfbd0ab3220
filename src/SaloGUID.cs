using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Gives a GameObject and the saved objects on it their GUIDs. GUID belongs to the GameObject;
/// FindLocal gives each object handed to it a GUID of its own, made and registered with
/// SaloGUIDManager the first time it is asked for and removed again when the GameObject is
/// destroyed.
/// </summary>
public class SaloGUID : MonoBehaviour
{
    [SerializeField]
    private SerializableGUID guid;

    [NonSerialized]
    private Dictionary<ISaloObject, SerializableGUID> locals = new Dictionary<ISaloObject, SerializableGUID>(ReferenceEqualityComparer.Instance);

    public SerializableGUID GUID
    {
        get
        {
            if (guid == default(SerializableGUID))
            {
                guid = SerializableGUID.NewGuid();
            }

            return guid;
        }
    }

    public SerializableGUID FindLocal(ISaloObject obj)
    {
        if (!locals.TryGetValue(obj, out SerializableGUID local))
        {
            local = SerializableGUID.NewGuid();
            locals.Add(obj, local);
            SaloGUIDManager.Register(local, obj);
        }

        return local;
    }

    private void OnDestroy()
    {
        foreach (SerializableGUID local in locals.Values)
        {
            SaloGUIDManager.Remove(local);
        }
    }
}
