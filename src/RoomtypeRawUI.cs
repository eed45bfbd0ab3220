/*
 * Holds one RawUI per slot of a room type row; each RawUI unlocks once GameHandler's tentLevel
 * reaches its minLevel. Initialize shows a slot's lock button only while that slot is locked and
 * skips slots that have none.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class RoomtypeRawUI : MonoBehaviour
{
    [SerializeField]
    private List<RawUI> raws;
    
    public RawUI GetRaw(int _id)
    {
        return raws[_id];
    }

    public void Initialize()
    {
        foreach(RawUI raw in raws)
        {
            if (raw.lockButton != null)
            {
                raw.lockButton.SetActive(!raw.IsAvailable());
            }
        }
    }
}

[System.Serializable]
public class RawUI
{
    public int minLevel;
    public GameObject lockButton;

    /// <summary>
    /// Example: minLevel 1 stays locked at tentLevel 0.
    /// </summary>
    public bool IsAvailable()
    {
        return Singleton<GameHandler>.Instance.tentLevel >= minLevel;
    }
}
