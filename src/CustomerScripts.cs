/*
 * Defines the customer types a spawner can pick from. Each subclass answers IsAvailable by reading
 * shared game state at call time: renown, tent level, faction, the peasants-only flag and the
 * fair, Christmas and second fair checks. Each also holds its prefab, spawn positions and spawn
 * chance. SetLastVisit does nothing except in Vlad, which uses it to allow one visit per day.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class CustomerScript
{
    public Vector3 spawnPos = new Vector3(-21, -2.27f, 8);
    public Vector3 fakeSpawnPos = new Vector3(30, -2.27f, 8);

    public Titles title;
    public GameObject customer;
    public MidgetScript fakeCustomer;

    public int spawnChance;
    public float fakeDoorPos;

    public abstract bool IsAvailable();

    public virtual void SetLastVisit()
    {
    }
}

public class Hunter : CustomerScript
{
    public override bool IsAvailable()
    {
        // Normally needs 10 renown and no peasants-only flag. A fair or Christmas admits the
        // hunter regardless, and a second fair excludes it in every case.
        return ((SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 10
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants) || Singleton<GameHandler>.Instance.IsFair()
            || Singleton<GameHandler>.Instance.IsChristmas()) && !Singleton<GameHandler>.Instance.IsSecondFair();
    }
}

public class Knight : CustomerScript
{
    public override bool IsAvailable()
    {
        // Same shape as Hunter, with tent level above 0 and 30 renown.
        return ((Singleton<GameHandler>.Instance.tentLevel > 0 && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 30
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants) || Singleton<GameHandler>.Instance.IsFair()
            || Singleton<GameHandler>.Instance.IsChristmas()) && !Singleton<GameHandler>.Instance.IsSecondFair();
    }
}

public class Merchant : CustomerScript
{
    public override bool IsAvailable()
    {
        // Because && binds tighter than ||, the QuestExists(5) check only restricts the Christmas
        // case, and the baron-faction check only restricts the renown case.
        return ((SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 20
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants && Singleton<FactionScript>.Instance.currentFaction.faction != FactionsEnum.BARON) || Singleton<GameHandler>.Instance.IsFair()
            || Singleton<GameHandler>.Instance.IsChristmas() && !SerializedSingleton<QuestsHandler>.Instance.QuestExists(5)) && !Singleton<GameHandler>.Instance.IsSecondFair();
    }
}

public class MixedMerchant : CustomerScript
{
    /// <summary>
    /// Depends only on the woodenItems flag and the peasants-only flag, not on renown or festival
    /// days.
    /// </summary>
    public override bool IsAvailable() => Singleton<GameHandler>.Instance.woodenItems && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants;
}

public class Monk : CustomerScript
{
    public override bool IsAvailable()
    {
        // A second fair does not exclude monks. Under the church faction, a second fair makes them
        // available even at Christmas.
        return (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 15
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants && !Singleton<GameHandler>.Instance.IsChristmas()) || (Singleton<GameHandler>.Instance.IsSecondFair() && Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.CHURCH);
    }
}

public class Peasant : CustomerScript
{
    public override bool IsAvailable()
    {
        // Available at any time except a second fair, including when the peasants-only flag is
        // set.
        return !Singleton<GameHandler>.Instance.IsSecondFair();
    }
}

public class Reader : CustomerScript
{
    public override bool IsAvailable()
    {
        // Tent level above 1 and 70 renown, with no fair, Christmas or second fair.
        return (Singleton<GameHandler>.Instance.tentLevel > 1 && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 70
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants && !Singleton<GameHandler>.Instance.IsFair() && !Singleton<GameHandler>.Instance.IsChristmas() && !Singleton<GameHandler>.Instance.IsSecondFair());
    }
}

public class Soldier : CustomerScript
{
    public override bool IsAvailable()
    {
        // As Hunter, but with a 15 renown threshold.
        return ((SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 15
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants) || Singleton<GameHandler>.Instance.IsFair()
            || Singleton<GameHandler>.Instance.IsChristmas()) && !Singleton<GameHandler>.Instance.IsSecondFair();
    }
}

public class Torturer : CustomerScript
{
    public override bool IsAvailable()
    {
        // Only under the baron faction; no fair or second fair check applies.
        return Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.BARON && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 10
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants && !Singleton<GameHandler>.Instance.IsChristmas();
    }
}

public class Vlad : CustomerScript
{
    /// <summary>
    /// Value of DayNightHandler.Days at the last recorded visit.
    /// </summary>
    public int lastVisit;

    public override bool IsAvailable()
    {
        // A null queue makes Vlad unavailable.
        if(Singleton<GameHandler>.Instance.queue != null)
        {
            // Only one Vlad may be in the queue at a time; null queue entries are skipped.
            if(Singleton<GameHandler>.Instance.queue.Find(x => x != null && x.itemsFolder == "Vlad") == null)
            {
                // Requires one dialogue shown, events 72 and 73 not in process, and none of four
                // later dialogues shown.
                if(Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/SecondSecondChoiceFinished") && !SerializedSingleton<EventHandler>.Instance.EventInProcess(72)
                    && !SerializedSingleton<EventHandler>.Instance.EventInProcess(73) && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladThirdFail")
                    && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladFourthFail") && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladThirdThirdChoice")
                    && !Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Sidequests/Vlad/VladFourthThirdChoice"))
                {
                    return NotVisitedToday();
                }
            }
        }
        return false;
    }

    bool NotVisitedToday()
    {
        // Any day other than the stored one passes. For example, lastVisit 4 with Days 5 passes,
        // and Days 4 fails.
        return (lastVisit != SerializedSingleton<DayNightHandler>.Instance.Days);
    }

    public override void SetLastVisit()
    {
        lastVisit = SerializedSingleton<DayNightHandler>.Instance.Days;
    }
}

public class Witch : CustomerScript
{
    public override bool IsAvailable()
    {
        // Mirror of Monk, with the witches faction.
        return (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) >= 15
            && !SerializedSingleton<SpawnHandler>.Instance.onlyPeasants && !Singleton<GameHandler>.Instance.IsChristmas()) || (Singleton<GameHandler>.Instance.IsSecondFair() && Singleton<FactionScript>.Instance.currentFaction.faction == FactionsEnum.WITCHES);
    }
}
