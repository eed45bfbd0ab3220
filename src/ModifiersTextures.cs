using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The modifier icons, by the modifier's typeSetter, as the scene assigns them.
/// </summary>
public class ModifiersTextures : Singleton<ModifiersTextures>
{
    [SerializeField]
    private List<Sprite> textures = new List<Sprite>();

    public Sprite Get(int _id)
    {
        return textures[_id];
    }
}
