/*
 * Serializable book record holding an ID, a chapter, texts and a texture. It registers itself with
 * SaloGUIDManager under a GUID and saves or loads through SaloHelper's default component routines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class BookEntity : ISaloObject
{
    public int ID, chapter;
    public Texture2D texture;
    public string title;
    public string text, description, result, reward;
    public bool hasCard;

    /// <summary>
    /// Side entries are IDs 101–199 or 1000 and up. For example, 150 and 1000 count, while 100 and
    /// 200 do not.
    /// </summary>
    public bool IsSide()
    {
        return (ID > 100 && ID < 200) || ID >= 1000;
    }

    public BookEntity()
    {
    }

    public BookEntity(int _ID, int _chapter, string _title, string _text, string _description, string _result, string _reward, Texture2D _texture)
    {
        ID = _ID;
        chapter = _chapter;
        title = _title;
        text = _text;
        description = _description;
        result = _result;
        reward = _reward;
        texture = _texture;
        // A null texture falls back to BookTextures, looked up by this ID.
        if(texture == null)
        {
            texture = SerializedSingleton<BookTextures>.Instance.Get(ID);
        }
    }

    public string ClassSaveName => "BookEntity";
    public SerializableGUID GUID { get; private set; }


    public void Initialize(SaloHelper reader)
    {
    }

    public void Initialize()
    {
        GUID = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(GUID, this);
    }

    /// <summary>
    /// Drops the registration under the current GUID before taking the loaded root GUID, so the
    /// manager does not hold this object under both.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        reader.DefaultLoadComponent();
        // Assign loaded GUID
        var newGUID = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = newGUID;
        SaloGUIDManager.Register(GUID, this);
        return true;
    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
