using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The book pictures, by book ID, as the scene assigns them. The IDs are not consecutive, so they
/// are kept by ID. A book with no picture gets a blank one.
/// </summary>
public class BookTextures : SerializedSingleton<BookTextures>
{
    [SerializeField]
    private Dictionary<int, Texture2D> textures = new Dictionary<int, Texture2D>();

    public Texture2D Get(int _id)
    {
        if (textures.TryGetValue(_id, out Texture2D texture) && texture != null)
        {
            return texture;
        }
        return new Texture2D();
    }
}
