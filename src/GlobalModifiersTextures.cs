using UnityEngine;

/// <summary>
/// The icons of the global modifiers, by GlobalTitles value. The art is not part of the scripts,
/// so every title gets a blank picture.
/// </summary>
public static class GlobalModifiersTextures
{
    public static Texture2D Get(int _title)
    {
        return new Texture2D();
    }
}
