/*
 * Per-faction reputation state, saved through the Salo helpers and registered under a GUID. The
 * Fame setter is the hub: each assignment clamps the value, may spawn a headman through
 * SpawnHandler, grants top-fame achievements, adds or removes a beggar via FactionScript and
 * refreshes the InterfaceHandler display. The add and remove helpers go through that setter, while
 * the spell methods write the fame field directly. A new faction needs Initialize(), and Load
 * replaces the GUID of a loaded one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Faction : ISaloObject
{
    public bool firstScot;

    /// <summary>
    /// Set after the negative-fame spawn; while it is true, that spawn is skipped.
    /// </summary>
    public bool executionerSpawned;

    /// <summary>
    /// While above zero, the low-fame warning spawn is skipped; it is set to 5 each time that spawn
    /// fires.
    /// </summary>
    public int warningDelay;

    /// <summary>
    /// Backing value; writing it directly skips every side effect of the Fame setter.
    /// </summary>
    [SerializeField]
    private int fame;

    public FactionsEnum faction;

    public string name;

    public int leaveThreshold = 25;

    public string ClassSaveName => "Faction";

    public SerializableGUID GUID { get; private set; }

    /// <summary>
    /// Fills the fields from the reader, then moves the registration from the old GUID to the
    /// reader's root GUID. Removing first keeps the old entry from staying registered.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        bool result = reader.DefaultLoadComponent();
        SerializableGUID rootGUID = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = rootGUID;
        SaloGUIDManager.Register(GUID, this);
        return result;
    }

    public void Initialize(SaloHelper reader)
    {
    }

    /// <summary>
    /// For a newly created faction: gives it a fresh GUID, shows its fame and registers it for
    /// lookup by GUID.
    /// </summary>
    public void Initialize()
    {
        GUID = SerializableGUID.NewGuid();
        SerializedSingleton<InterfaceHandler>.Instance.SetFactionAmount(this);
        SaloGUIDManager.Register(GUID, this);
    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }

    public int Fame
    {
        get
        {
            return fame;
        }
        set
        {
            // Above 1, values are clamped to 1..100; for example, fame 50 set to -5 becomes 1, not
            // 0.
            if (fame > 1)
            {
                if (value <= 1)
                {
                    fame = 1;
                }
                else if (value > 100)
                {
                    fame = 100;
                }
                else
                {
                    // A drop to 15 or below fires the warning spawn with a first argument chosen
                    // per faction. Other factions spawn nothing but still start the delay.
                    // Example: fame 30 set to 10 with warningDelay 0 spawns and sets the delay to
                    // 5.
                    if (fame > value && value <= 15 && warningDelay <= 0)
                    {
                        switch (faction)
                        {
                            case FactionsEnum.ENGLAND:
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(180, -24f, -8.5f);
                                break;
                            case FactionsEnum.FRANCE:
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(181, -24f, -8.5f);
                                break;
                            case FactionsEnum.BANDITS:
                                SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(182, -24f, -8.5f);
                                break;
                        }
                        warningDelay = 5;
                    }
                    fame = value;
                }
            }
            else if (value < 0)
            {
                // Reached when fame is 0 or 1 and the value is negative. It stores 0 and spawns
                // once, only if FactionScript's current faction is this one; for example, fame 1
                // set to -5 gives 0.
                if (!executionerSpawned && Singleton<FactionScript>.Instance.currentFaction.faction == faction)
                {
                    switch (faction)
                    {
                        case FactionsEnum.ENGLAND:
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(177, -24f, -8.5f);
                            break;
                        case FactionsEnum.FRANCE:
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(178, -24f, -8.5f);
                            break;
                        case FactionsEnum.BANDITS:
                            SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(179, -24f, -8.5f);
                            break;
                    }
                    executionerSpawned = true;
                }
                fame = 0;
            }
            else
            {
                // From 0 or 1, a non-negative value is stored as given, with no 100 cap.
                fame = value;
            }
            // Checked on every assignment, so each set that leaves fame at 100 or more calls
            // GiveAchievement again.
            if (fame >= 100)
            {
                switch (faction)
                {
                    case FactionsEnum.ENGLAND:
                        Singleton<GameHandler>.Instance.GiveAchievement("Eng_top");
                        break;
                    case FactionsEnum.FRANCE:
                        Singleton<GameHandler>.Instance.GiveAchievement("Fr_top");
                        break;
                    case FactionsEnum.BANDITS:
                        Singleton<GameHandler>.Instance.GiveAchievement("Band_top");
                        break;
                }
            }
            // Only BANDITS, WITCHES and CHURCH have a beggar. On every set it is switched in while
            // SpellsHandler allows the second spell and removed otherwise.
            if (SerializedSingleton<SpellsHandler>.Instance.CanBeUsedSecondSpell(faction))
            {
                switch (faction)
                {
                    case FactionsEnum.BANDITS:
                        Singleton<FactionScript>.Instance.SwitchBeggar(faction);
                        break;
                    case FactionsEnum.WITCHES:
                        Singleton<FactionScript>.Instance.SwitchBeggar(faction);
                        break;
                    case FactionsEnum.CHURCH:
                        Singleton<FactionScript>.Instance.SwitchBeggar(faction);
                        break;
                }
            }
            else
            {
                switch (faction)
                {
                    case FactionsEnum.BANDITS:
                        Singleton<FactionScript>.Instance.RemoveBeggar(faction);
                        break;
                    case FactionsEnum.WITCHES:
                        Singleton<FactionScript>.Instance.RemoveBeggar(faction);
                        break;
                    case FactionsEnum.CHURCH:
                        Singleton<FactionScript>.Instance.RemoveBeggar(faction);
                        break;
                }
            }
            // Runs last, so the display shows the final value.
            SerializedSingleton<InterfaceHandler>.Instance.SetFactionAmount(this);
        }
    }

    /// <summary>
    /// FINLEY, OLIVIA and BARON return false; every other faction returns true.
    /// </summary>
    public bool HasSpells()
    {
        return faction != FactionsEnum.FINLEY && faction != FactionsEnum.OLIVIA && faction != FactionsEnum.BARON;
    }

    /// <summary>
    /// Adds only while fame is below limit, but a negative count always applies. The clamp is a
    /// second set, so the setter's side effects can run twice: fame 45, count 10, limit 50 sets 55,
    /// then 50.
    /// </summary>
    public void AddFame(int count, int limit = 100)
    {
        if (Fame < limit || count < 0)
        {
            Fame += count;
            if (Fame > limit)
            {
                Fame = limit;
            }
        }
    }

    /// <summary>
    /// All or nothing: fame 45 with count 10 and limit 50 stays at 45.
    /// </summary>
    public void AddLimitedFame(int count, int limit)
    {
        if (Fame + count <= limit)
        {
            Fame += count;
        }
    }

    /// <summary>
    /// Subtracts only if the result stays at or above limit; fame 5 with count 10 is unchanged
    /// under the default limit 0.
    /// </summary>
    public void RemoveLimitedFame(int count, int limit = 0)
    {
        if (Fame - count >= limit)
        {
            Fame -= count;
        }
    }

    /// <summary>
    /// No floor here; the setter's clamp to 1 or 0 applies.
    /// </summary>
    public void RemoveFame(int count)
    {
        Fame -= count;
    }

    /// <summary>
    /// At 60 or more, FRANCE halves the field directly, so 75 becomes 37; every other faction
    /// leaves it unchanged.
    /// </summary>
    public void FirstSpell()
    {
        if (fame >= 60)
        {
            switch (faction)
            {
                case FactionsEnum.ENGLAND:
                    break;
                case FactionsEnum.FRANCE:
                    fame /= 2;
                    break;
            }
        }
    }

    /// <summary>
    /// The three Has checks read the field against 60, 80 and 100, so a fame of 100 qualifies for
    /// all three.
    /// </summary>
    public bool HasFirstSpell()
    {
        return fame >= 60;
    }

    public bool HasSecondSpell()
    {
        return fame >= 80;
    }

    public bool HasThirdSpell()
    {
        return fame >= 100;
    }

    /// <summary>
    /// Returns a fixed Russian title in yellow plus a description for ENGLAND and FRANCE, and empty
    /// text for other factions. The second and third variants follow the same pattern.
    /// </summary>
    public string FirstSpellDescription()
    {
        switch (faction)
        {
            case FactionsEnum.ENGLAND:
                return string.Format("<color=yellow>{0} </color>{1}", "Пора платить!", "Пассивная способность. Вас заранее предупреждают о приходе сборщика налогов.");
            case FactionsEnum.FRANCE:
                return string.Format("<color=yellow>{0} </color>{1}", "Требую отсрочки!", "Вы можете отсрочить оплату налогов на сутки.");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// At 80 or more, BANDITS, CHURCH and WITCHES are halved in the switch and again after it, so
    /// 80 becomes 20; other factions are halved once, so 80 becomes 40. Since the field is written
    /// directly, neither the beggar nor the display is updated here.
    /// </summary>
    public void SecondSpell()
    {
        if (fame >= 80)
        {
            switch (faction)
            {
                case FactionsEnum.BANDITS:
                    fame /= 2;
                    break;
                case FactionsEnum.CHURCH:
                    fame /= 2;
                    break;
                case FactionsEnum.WITCHES:
                    fame /= 2;
                    break;
            }
            fame /= 2;
        }
    }

    public string SecondSpellDescription()
    {
        switch (faction)
        {
            case FactionsEnum.ENGLAND:
                return string.Format("<color=yellow>{0} </color>{1}", "Популярность!", "Пассивная способность. За небольшое количество золота вы можете обновить список работников.");
            case FactionsEnum.FRANCE:
                return string.Format("<color=yellow>{0} </color>{1}", "Шестое чувство.", "Пассивная способность. Вы можете бесплатно посмотреть параметры работников раз в некоторое время.");
            case FactionsEnum.BANDITS:
                return string.Format("<color=yellow>{0} </color>{1}", "Ты почему такой красивый?", "Рядом с кузней появляется вышибала, который требует дополнительно 10% золота с каждого крестьянина.");
            case FactionsEnum.CHURCH:
                return string.Format("<color=yellow>{0} </color>{1}", "Подайте на пропитание!", "Рядом с кузней появляется попрошайка, который требует дополнительно 10% золота с каждого рыцаря.");
            case FactionsEnum.WITCHES:
                return string.Format("<color=yellow>{0} </color>{1}", "Позолоти ручку!", "Рядом с кузней появляется гадалка, которая требует дополнительно 10% золота с каждого купца. ");
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Only FRANCE acts, calling ChangeFaction(this) before halving, so that call sees fame at 100
    /// or more.
    /// </summary>
    public void ThirdSpell()
    {
        if (fame >= 100)
        {
            switch (faction)
            {
                case FactionsEnum.BANDITS:
                case FactionsEnum.ENGLAND:
                    break;
                case FactionsEnum.FRANCE:
                {
                    Singleton<FactionScript>.Instance.ChangeFaction(this);
                    fame /= 2;
                    break;
                }
            }
        }
    }

    public string ThirdSpellDescription()
    {
        switch (faction)
        {
            case FactionsEnum.ENGLAND:
                return string.Format("<color=yellow>{0} </color>{1}", "Слухами земля полнится.", "Пассивная способность. В меню найма работников появляется 3 дополнительные ячейки.");
            case FactionsEnum.FRANCE:
                return string.Format("<color=yellow>{0} </color>{1}", "Вторжение.", "Французы вводят войска в деревню, мгновенно захватывая ее.");
            case FactionsEnum.BANDITS:
                return string.Format("<color=yellow>{0} </color>{1}", "Общак.", "Пассивная способность. Освобождение от налогов Англии и Франции в пользу мародеров. Сумма налога на 50% меньше обычного.");
            case FactionsEnum.CHURCH:
                return string.Format("<color=yellow>{0} </color>{1}", "Слуга божий.", "Пассивная способность. Освобождение от налогов Англии и Франции в пользу Святого Престола. Сумма налога на 50% меньше обычного.");
            case FactionsEnum.WITCHES:
                return string.Format("<color=yellow>{0} </color>{1}", "Разрази его гром!", "Пассивная способность. По запросу из меню налогов можно ударить сборщика молнией. Неуплата налогов никак не повлияет на репутацию.");
            default:
                return string.Empty;
        }
    }
}
