using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SpellsHandler : SerializedSingleton<SpellsHandler>
{
    // needed to save
    public Dictionary<FactionsEnum, List<Spell>> factionSpells;
    [SerializeField]
    private List<Texture2D> pictures;
    [SerializeField]
    private AudioSource thisSource;

    void Start()
    {
        if(!Singleton<GameHandler>.Instance.isSave)
        {
            foreach(var faction in factionSpells)
            {
                foreach(Spell spell in faction.Value)
                {
                    spell.pictureID = pictures.IndexOf(spell.picture);
                }
            }
        }
        else
        {
            foreach (var faction in factionSpells)
            {
                foreach (Spell spell in faction.Value)
                {
                    spell.SetPicture(pictures);
                }
            }
        }
    }

    private void Update()
    {
        foreach (List<Spell> value in factionSpells.Values)
            foreach (Spell spell in value)
            {
                if(spell.cooldown > 0)
                    spell.cooldown -= Time.deltaTime * SerializedSingleton<DayNightHandler>.Instance.speed;
            }
        thisSource.enabled = FirstDebuff(FactionsEnum.CHURCH).IsActive();
    }
    /// <summary>
    /// Returns all faction spells
    /// </summary>
    public List<Spell> GetFactionSpells(FactionsEnum faction)
    {
        List<Spell> spells = new List<Spell>();
        if(factionSpells.TryGetValue(faction, out spells))
        {
            return spells;
        }
        return null;
    }
    /// <summary>
    /// Uses faction first spell
    /// </summary>
    // 1 spell - logistics
    // church - resurrect
    // refugees - modifier shuffle
    public void UseFirstSpell(FactionsEnum faction)
    {
        UseSpell(faction, 0);
    }
    /// <summary>
    /// Checks if faction has first spell unlocked
    /// </summary>
    public bool HasFirstSpell(FactionsEnum faction)
    {
        return HasSpell(faction, 0);
    }
    /// <summary>
    /// Checks is first spell can be used
    /// </summary>
    public bool CanBeUsedFirstSpell(FactionsEnum faction)
    {
        return CanBeUsedSpell(faction, 0);
    }
    // 2 spell - diplomacy
    // church - peace
    // refugees - forager
    public void UseSecondSpell(FactionsEnum faction)
    {
        UseSpell(faction, 1);
    }
    /// <summary>
    /// Checks if faction has second spell unlocked
    /// </summary>
    public bool HasSecondSpell(FactionsEnum faction)
    {
        return HasSpell(faction, 1);
    }
    /// <summary>
    /// Checks is second spell can be used
    /// </summary>
    public bool CanBeUsedSecondSpell(FactionsEnum faction)
    {
        return CanBeUsedSpell(faction, 1);
    }
    // 3 spell - spy
    // church - cleric
    public void UseThirdSpell(FactionsEnum faction)
    {
        UseSpell(faction, 2);
    }
    /// <summary>
    /// Checks if faction has third spell unlocked
    /// </summary>
    public bool HasThirdSpell(FactionsEnum faction)
    {
        return HasSpell(faction, 2);
    }
    /// <summary>
    /// Checks is third spell can be used
    /// </summary>
    public bool CanBeUsedThirdSpell(FactionsEnum faction)
    {
        return CanBeUsedSpell(faction, 2);
    }
    /// <summary>
    /// Checks if faction has first debuff unlocked
    /// </summary>
    public bool HasFirstDebuff(FactionsEnum faction)
    {
        if (SceneManager.GetActiveScene().name == "Tutorial")
            return false;
        return GetSpell(faction, GetFactionSpells(faction).Count / 2).CanBeUsed();
    }
    /// <summary>
    /// Checks if faction has second debuff unlocked
    /// </summary>
    public bool HasSecondDebuff(FactionsEnum faction)
    {
        if (SceneManager.GetActiveScene().name == "Tutorial")
            return false;
        return GetSpell(faction, GetFactionSpells(faction).Count / 2 + 1).CanBeUsed();
    }
    /// <summary>
    /// Checks if faction has third debuff unlocked
    /// </summary>
    public bool HasThirdDebuff(FactionsEnum faction)
    {
        if (SceneManager.GetActiveScene().name == "Tutorial")
            return false;
        return GetSpell(faction, GetFactionSpells(faction).Count / 2 + 2).CanBeUsed();
    }
    /// <summary>
    /// Gets first debuff
    /// </summary>
    public Spell FirstDebuff(FactionsEnum faction)
    {
        return GetSpell(faction, GetFactionSpells(faction).Count / 2);
    }
    /// <summary>
    /// Gets second debuff
    /// </summary>
    public Spell SecondDebuff(FactionsEnum faction)
    {
        return GetSpell(faction, GetFactionSpells(faction).Count / 2 + 1);
    }
    /// <summary>
    /// Gets third debuff
    /// </summary>
    public Spell ThirdDebuff(FactionsEnum faction)
    {
        return GetSpell(faction, GetFactionSpells(faction).Count / 2 + 2);
    }
    /// <summary>
    /// Gets debuff fame
    /// </summary>
    public string FirstDebuffFame(FactionsEnum faction)
    {
        Spell spell = FirstDebuff(faction);
        if (spell != null)
            return spell.FameToString();
        return string.Empty;
    }
    public string FirstDebuffDescription(FactionsEnum faction)
    {
        Spell spell = FirstDebuff(faction);
        if (spell != null)
            return spell.ToString();
        return string.Empty;
    }
    /// <summary>
    /// Gets debuff fame
    /// </summary>
    public string SecondDebuffFame(FactionsEnum faction)
    {
        Spell spell = SecondDebuff(faction);
        if (spell != null)
            return spell.FameToString();
        return string.Empty;
    }
    public string SecondDebuffDescription(FactionsEnum faction)
    {
        Spell spell = SecondDebuff(faction);
        if (spell != null)
            return spell.ToString();
        return string.Empty;
    }
    /// <summary>
    /// Gets debuff fame
    /// </summary>
    public string ThirdDebuffFame(FactionsEnum faction)
    {
        Spell spell = ThirdDebuff(faction);
        if (spell != null)
            return spell.FameToString();
        return string.Empty;
    }
    public string ThirdDebuffDescription(FactionsEnum faction)
    {
        Spell spell = ThirdDebuff(faction);
        if (spell != null)
            return spell.ToString();
        return string.Empty;
    }
    /// <summary>
    /// Gets spell description
    /// </summary>
    public string FirstSpellDescription(FactionsEnum faction)
    {
        Spell spell = GetSpell(faction, 0);
        if (spell != null)
            return spell.ToString();
        return string.Empty;
    }
    public string FirstSpellFame(FactionsEnum faction)
    {
        Spell spell = GetSpell(faction, 0);
        if (spell != null)
            return spell.FameToString();
        return string.Empty;
    }
    /// <summary>
    /// Gets spell description
    /// </summary>
    public string SecondSpellDescription(FactionsEnum faction)
    {
        Spell spell = GetSpell(faction, 1);
        if (spell != null)
            return spell.ToString();
        return string.Empty;
    }
    public string SecondSpellFame(FactionsEnum faction)
    {
        Spell spell = GetSpell(faction, 1);
        if (spell != null)
            return spell.FameToString();
        return string.Empty;
    }
    /// <summary>
    /// Gets spell description
    /// </summary>
    public string ThirdSpellDescription(FactionsEnum faction)
    {
        Spell spell = GetSpell(faction, 2);
        if (spell != null)
            return spell.ToString();
        return string.Empty;
    }
    public string ThirdSpellFame(FactionsEnum faction)
    {
        Spell spell = GetSpell(faction, 2);
        if (spell != null)
            return spell.FameToString();
        return string.Empty;
    }
    /// <summary>
    /// Gets spell with desired index
    /// </summary>
    public Spell GetSpell(FactionsEnum factionName, int index)
    {
        List<Spell> spells = new List<Spell>();
        if(factionSpells.TryGetValue(factionName, out spells))
        {
            return spells.Find(x => x.index == index);
        }
        return null;
    }
    private bool HasSpell(FactionsEnum factionName, int index)
    {
        if (SceneManager.GetActiveScene().name == "Tutorial")
            return false;
        Spell spell = GetSpell(factionName, index);
        return spell != null && spell.IsUnlocked();
    }
    private bool CanBeUsedSpell(FactionsEnum factionName, int index)
    {
        Spell spell = GetSpell(factionName, index);
        return spell != null && spell.CanBeUsed();
    }
    private void UseSpell(FactionsEnum factionName, int index)
    {
        Spell spell = GetSpell(factionName, index);
        if (spell != null)
        {
            spell.Use();
        }
    }
}
