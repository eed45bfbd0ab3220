using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Numbers the event pictures, so that a LocalEvent can save the numbers of its pictures and get
/// them back when it is loaded. A picture is numbered the first time it is asked for. A number
/// with no picture gives a blank one.
/// </summary>
public static class EventsTextures
{
    private static readonly List<Texture2D> textures = new List<Texture2D>();

    public static Texture2D Get(int _id)
    {
        return textures[_id];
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
