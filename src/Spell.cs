/*
 * Describes one faction spell whose availability depends on that faction's fame, which every check
 * reads again from FactionScript by factionName. Use runs an effect on FactionScript chosen by
 * faction and index, then restarts the cooldown. IsActive reports whether an effect, such as a
 * switched beggar or a time-of-day window, is currently in force. Cooldown, CooldownScale and
 * FameToString produce display values, and FameToString colours the fame threshold by whether it
 * is met.
 */
using ES3Internal;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[System.Serializable]
public class Spell
{
    public int fameLimit;
    public int index;
    public bool passive;
    public bool debuff;
    public string factionName;
    public string spellName;
    public string spellDescription;
    public float maxCooldown;
    public float cooldown;
    public int pictureID;
    /// <summary>
    /// picture is excluded from saving, so SetPicture rebuilds it from pictureID, which must be a
    /// valid index into the supplied list.
    /// </summary>
    [ES3NonSerializable] public Texture2D picture;

    public void SetPicture(List<Texture2D> textures)
    {
        picture = textures[pictureID];
    }

    public bool CanBeUsed()
    {
        return IsUnlocked() && cooldown <= 0;
    }

    /// <summary>
    /// A normal spell unlocks once fame reaches fameLimit, while a debuff stays unlocked as long as
    /// fame is at or below it, so fame 10 with limit 10 unlocks both kinds.
    /// </summary>
    public bool IsUnlocked()
    {
        if (debuff)
        {
            return Singleton<FactionScript>.Instance.GetFaction(factionName).Fame <= fameLimit;
        }

        return Singleton<FactionScript>.Instance.GetFaction(factionName).Fame >= fameLimit;
    }

    public bool IsActive()
    {
        Faction thisFaction = Singleton<FactionScript>.Instance.GetFaction(factionName);
        FactionsEnum faction = thisFaction.faction;

        // Passive spells, and any faction and index pair not listed, fall through to false. Church
        // spell 2 needs Timer below 800 and witches spell 2 needs Timer above 2400, while beggar
        // spells need the current beggar to belong to this faction.
        if (!passive)
            switch (faction)
            {
                case FactionsEnum.BANDITS:
                    switch (index)
                    {
                        case 1:
                            return Singleton<FactionScript>.Instance.currentBeggar != null && Singleton<FactionScript>.Instance.currentBeggar.GetFaction() == faction;
                    }
                    break;
                case FactionsEnum.CHURCH:
                    switch (index)
                    {
                        case 1:
                            return Singleton<FactionScript>.Instance.currentBeggar != null && Singleton<FactionScript>.Instance.currentBeggar.GetFaction() == faction;
                        case 2:
                            return SerializedSingleton<DayNightHandler>.Instance.Timer < 800f && IsUnlocked();
                    }
                    break;
                case FactionsEnum.WITCHES:
                    switch (index)
                    {
                        case 1:
                            return Singleton<FactionScript>.Instance.currentBeggar != null && Singleton<FactionScript>.Instance.currentBeggar.GetFaction() == faction;
                        case 2:
                            return SerializedSingleton<DayNightHandler>.Instance.Timer > 2400;
                    }
                    break;
            }
        return false;
    }

    public bool OnCooldown()
    {
        return cooldown > 0;
    }

    public string Cooldown()
    {
        // Both values are divided by 60 and floored, so cooldown 150 with maxCooldown 600 shows
        // "2/10".
        return Mathf.FloorToInt(cooldown / 60) + "/" + Mathf.FloorToInt(maxCooldown / 60);
    }

    public float CooldownScale()
    {
        // Gives the share of the cooldown still left: 1 right after Use, falling toward 0 as
        // cooldown runs down.
        return (cooldown) / (maxCooldown);
    }

    public void Use()
    {
        Faction thisFaction = Singleton<FactionScript>.Instance.GetFaction(factionName);
        FactionsEnum faction = thisFaction.faction;

        // Nothing happens while the spell is locked, cooling down or passive; otherwise the effect
        // for this faction and index runs, and the cooldown restarts at maxCooldown even when no
        // case matches.
        if (CanBeUsed() && !passive)
        {
            switch (faction)
            {
                case FactionsEnum.FRANCE:
                    switch (index)
                    {
                        case 0:
                            Singleton<FactionScript>.Instance.PaymentDelay();
                            break;
                    }
                    break;
                case FactionsEnum.BANDITS:
                    switch (index)
                    {
                        case 1:
                            Singleton<FactionScript>.Instance.SwitchBeggar(faction);
                            break;
                    }
                    break;
                case FactionsEnum.CHURCH:
                    switch (index)
                    {
                        case 1:
                            Singleton<FactionScript>.Instance.SwitchBeggar(faction);
                            break;
                    }
                    break;
                case FactionsEnum.WITCHES:
                    switch (index)
                    {
                        case 0:
                            Singleton<FactionScript>.Instance.StrikeWithLightning();
                            break;
                        case 1:
                            Singleton<FactionScript>.Instance.SwitchBeggar(faction);
                            break;
                    }
                    break;
            }

            cooldown = maxCooldown;
        }
    }

    public override string ToString()
    {
        // Returns the spell name in yellow followed by the description, each passed through L.G.
        return string.Format("{0}{1}", string.Format("<color=yellow>{0} </color>", L.G(spellName)), string.Format("{0}", L.G(spellDescription)));
    }

    public string FameToString()
    {
        // A debuff threshold shows in white unless this is the current faction and its fame is
        // below the limit; a normal threshold shows red while fame is below the limit and white
        // once it is reached.
        if (debuff)
        {
            if (Singleton<FactionScript>.Instance.currentFaction != Singleton<FactionScript>.Instance.GetFaction(factionName) ||
                Singleton<FactionScript>.Instance.GetFaction(factionName).Fame >= fameLimit)
                return string.Format("<color=white>{0}</color>", fameLimit);
            else
                return string.Format("<color=#B72222>{0}</color>", fameLimit);
        }
        else
        {
            if (Singleton<FactionScript>.Instance.GetFaction(factionName).Fame < fameLimit)
                return string.Format("<color=#B72222>{0}</color>", fameLimit);
            else
                return string.Format("<color=white>{0}</color>", fameLimit);
        }
    }
}
