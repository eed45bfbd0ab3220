/*
 * Item data for equipment: bonus values per activity, a level gate checked against the tent level,
 * and a localized description built from the non-zero bonuses.
 */
using System;
using UnityEngine;

[Serializable]
[ES3Serializable]
public class Equipment
{
    public enum EquipmentTypes
    {
        MINING,
        ARMOR,
        INSTRUMENTS,
        GRIND,
        MELT,
        WOOD,
        SAW,
        WORK,
        NONE,
        // SmithScript names the mining tool PICKAXE.
        PICKAXE = MINING
    }

    public Sprite texture;

    public string title;

    public string description;

    [SerializeField]
    [ES3Serializable]
    public EquipmentTypes equipmentType;

    public int workBonus;

    public int mineBonus;

    public int grindBonus;

    public int fightBonus;

    public int woodBonus;

    public int sawBonus;

    public int meltBonus;

    public int level;

    public int price;

    public int universal;

    /// <summary>
    /// Starts at 1; the parameterless constructor keeps this and the full constructor resets it.
    /// </summary>
    public int count = 1;

    public Equipment()
    {
    }

    /// <summary>
    /// Arguments run work, mine, fight, melt, grind, then price, sprite, description key and title.
    /// woodBonus, sawBonus, level and universal keep their defaults.
    /// </summary>
    public Equipment(EquipmentTypes type, int w, int m, int f, int me, int gr, int p, Sprite t, string d, string ti)
    {
        equipmentType = type;
        workBonus = w;
        mineBonus = m;
        fightBonus = f;
        meltBonus = me;
        grindBonus = gr;
        price = p;
        texture = t;
        description = d;
        title = ti;
        count = 1;
    }

    /// <summary>
    /// Returns false during the father tutorial whatever the level. Otherwise it is true once
    /// tentLevel reaches level; for example, level 2 needs tentLevel 2 or more.
    /// </summary>
    public bool IsAvailable()
    {
        if (Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            return false;
        }
        if (Singleton<GameHandler>.Instance.tentLevel < level)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Only the exact value 1 counts; 0, 2 or any other value does not.
    /// </summary>
    public bool IsUniversal()
    {
        return universal == 1;
    }

    public string Description()
    {
        // description is a localization key passed to L.G, followed by the bonus lines.
        return L.G(description) + "\n" + ToString();
    }

    public override string ToString()
    {
        // Each non-zero bonus adds one line ending in a newline. The sign picks the plus or minus
        // key, and the raw value is passed, so mineBonus -2 formats -2. A zero bonus adds nothing.
        string text = string.Empty;
        if (workBonus > 0)
        {
            text = text + string.Format(L.G("plussmith"), workBonus) + "\n";
        }
        if (workBonus < 0)
        {
            text = text + string.Format(L.G("minussmith"), workBonus) + "\n";
        }
        if (mineBonus > 0)
        {
            text = text + string.Format(L.G("plusmine"), mineBonus) + "\n";
        }
        if (mineBonus < 0)
        {
            text = text + string.Format(L.G("minusmine"), mineBonus) + "\n";
        }
        if (grindBonus > 0)
        {
            text = text + string.Format(L.G("plusgrind"), grindBonus) + "\n";
        }
        if (grindBonus < 0)
        {
            text = text + string.Format(L.G("minusgrind"), grindBonus) + "\n";
        }
        if (meltBonus > 0)
        {
            text = text + string.Format(L.G("plusmelt"), meltBonus) + "\n";
        }
        if (meltBonus < 0)
        {
            text = text + string.Format(L.G("minusmelt"), meltBonus) + "\n";
        }
        if (woodBonus > 0)
        {
            text = text + string.Format(L.G("pluswood"), woodBonus) + "\n";
        }
        if (woodBonus < 0)
        {
            text = text + string.Format(L.G("minuswood"), woodBonus) + "\n";
        }
        if (sawBonus > 0)
        {
            text = text + string.Format(L.G("plussaw"), sawBonus) + "\n";
        }
        if (sawBonus < 0)
        {
            text = text + string.Format(L.G("minussaw"), sawBonus) + "\n";
        }
        if (equipmentType == EquipmentTypes.MINING)
        {
            text = text + string.Format("<color=red>{0}</color>", L.G("OnlyMining")) + "\n";
        }
        // When no line was added the text is still empty, so the no-effects key is appended.
        if (text.Length < 2)
        {
            text += L.G("NoEffectsEquipment");
        }
        return text;
    }
}
