/*
 * Describes a purchasable book and tracks which smiths can read it. UpdateReaders rebuilds the
 * readers list from a given smith list by matching each smith's read modifier to bookType, and
 * IsAvailable gates the book on global game state.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Book
{
    public string name;
    public int number;
    public int typeSetter;
    public BookTypes bookType;
    public FurnitureScript bookshelf;
    public int price;
    public int level;
    public List<SmithScript> readers = new List<SmithScript>();

    public Book()
    {
    }

    /// <summary>
    /// Leaves bookType and bookshelf at their defaults, so set them separately before calling
    /// UpdateReaders, which depends on bookType.
    /// </summary>
    public Book(string n, int _typeSetter, int p, int num, int l)
    {
        name = n;
        typeSetter = _typeSetter;
        price = p;
        number = num;
        level = l;
    }

    public bool IsAvailable()
    {
        // Depends only on GameHandler state, not on this book: false during the father tutorial or
        // below tent level 1.
        return !GameHandler.Instance.IsFatherTutorial() && GameHandler.Instance.tentLevel >= 1;
    }

    public void UpdateReaders(List<SmithScript> smiths)
    {
        // Rebuilt from scratch on each call; since bookType holds one value, a smith matches at
        // most one branch and appears in the list once.
        readers.Clear();
        foreach (SmithScript s in smiths)
        {
            if (s.HasModifier(ModifiersType.ARMORREAD) && bookType == BookTypes.ARMOR)
            {
                readers.Add(s);
            }
            if (s.HasModifier(ModifiersType.CARPENTINGREAD) && bookType == BookTypes.CARPENTING)
            {
                readers.Add(s);
            }
            if (s.HasModifier(ModifiersType.JEWELRYREAD) && bookType == BookTypes.JEWELRY)
            {
                readers.Add(s);
            }
            if (s.HasModifier(ModifiersType.MECHSREAD) && bookType == BookTypes.MECHS)
            {
                readers.Add(s);
            }
            if (s.HasModifier(ModifiersType.WEAPONSREAD) && bookType == BookTypes.WEAPONS)
            {
                readers.Add(s);
            }
            if (s.HasModifier(ModifiersType.TOOLSREAD) && bookType == BookTypes.TOOLS)
            {
                readers.Add(s);
            }
        }
    }

    public BookTypes GetBookType()
    {
        return bookType;
    }
}
