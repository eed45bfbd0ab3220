using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The trait icons, by TraitsType value, as the scene assigns them. A trait with no icon gets a
/// blank one.
/// </summary>
public class TraitsTextures : Singleton<TraitsTextures>
{
    [SerializeField]
    private List<Sprite> textures = new List<Sprite>();

    public Sprite Get(int _id)
    {
        if (_id >= 0 && _id < textures.Count)
        {
            return textures[_id];
        }
        return new Sprite();
    }

    public int Count()
    {
        return textures.Count;
    }
}
