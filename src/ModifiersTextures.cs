using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The modifier icons, by the modifier's typeSetter, as the scene assigns them. A modifier with no
/// icon gets a blank one.
/// </summary>
public class ModifiersTextures : Singleton<ModifiersTextures>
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
}
