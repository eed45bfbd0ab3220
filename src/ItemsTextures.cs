using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numbers the item pictures, so that an Item can keep the number of its picture (which is
/// saved) instead of the picture (which is not) and get the picture back by it. A picture is
/// numbered the first time it is asked for. A number with no picture gives a blank one.
/// </summary>
public static class ItemsTextures
{
    private static readonly List<Texture2D> textures = new List<Texture2D>();

    public static Texture2D Get(int _id)
    {
        if (_id >= 0 && _id < textures.Count)
        {
            return textures[_id];
        }
        return new Texture2D();
    }

    /// <summary>
    /// The number of the picture with this name, -1 if there is none.
    /// </summary>
    public static int Get(string _name)
    {
        return textures.FindIndex(x => x.name == _name);
    }

    /// <summary>
    /// No picture has no number: -1.
    /// </summary>
    public static int GetID(Texture2D _texture)
    {
        if (_texture == null)
        {
            return -1;
        }
        int id = textures.IndexOf(_texture);
        if (id < 0)
        {
            textures.Add(_texture);
            id = textures.Count - 1;
        }
        return id;
    }
}
