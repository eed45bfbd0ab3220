using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trait icons, by TraitsType value, as the scene assigns them.
/// </summary>
public class TraitsTextures : Singleton<TraitsTextures>
{
    [SerializeField]
    private List<Sprite> textures = new List<Sprite>();

    public Sprite Get(int _id)
    {
        return textures[_id];
    }

    public int Count()
    {
        return textures.Count;
    }
}
