/*
 * Holds data types for orders, modifiers, traits and room upgrades, plus JSON loading helpers.
 * Item rolls its cost, currency and debt state in InitializeItem, which reads global game
 * singletons. It later answers which smith can take the order and how its price is shown.
 * JsonHelper wraps arrays so Unity's JsonUtility can read and write them. TypeArrayDeserializer
 * uses it to load resource arrays and initializes any ISaloObject items. Modifier, Trait and
 * RoomPart register themselves in SaloGUIDManager under a GUID that is replaced on load.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Sirenix.Serialization;

[Serializable]
[ES3Serializable]
public class Item : ICloneable
{
    /// <summary>
    /// MemberwiseClone is shallow: owner, quest and the textures stay shared with the copy.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }

    public Item Copy()
    {
        return (Item)this.Clone();
    }
    public Item() { }
    /// <summary>
    /// A prnt of -1 means the parent texture is the item's own texture.
    /// </summary>
    public Item(string n, ItemTypes ty, int c, int i, float t, NPCScript own, int txtr, int prnt = -1)
    {
        name = n;
        type = ty;
        cost = c;
        value = i;
        time = t;
        owner = own;
        textureID = txtr;
        texture = ItemsTextures.Get(textureID);
        if (prnt == -1)
        {
            prnt = txtr;
        }
        parentTextureID = prnt;
        parentTexture = ItemsTextures.Get(parentTextureID);
    }

    public Item(string n, ItemTypes ty, int c, int i, float t, NPCScript own, int txtr, int statsCount, int prnt = -1)
    {
        name = n;
        type = ty;
        cost = c;
        value = i;
        time = t;
        owner = own;
        textureID = txtr;
        texture = ItemsTextures.Get(textureID);
        if (prnt == -1)
        {
            prnt = txtr;
        }
        parentTextureID = prnt;
        parentTexture = ItemsTextures.Get(parentTextureID);
        // Stores the extra count in statsWood.
        statsWood = statsCount;
    }

    public int priority = 6;
    public int amount;
    public bool finished;
    public int modifierType;
    public string name;
    public string description = string.Empty;
    public string boughtItem;
    public bool increased;
    bool inDebt;
    public int minCost;
    public int maxCost;
    public int minTrade;
    public int maxTrade;
    public int cost;
    public int oldCost;
    public int minValue;
    public int maxValue;
    public int value;
    public int statsWood;
    public ItemTypes type;
    public CostTypes costType;
    public string faction = "";
    public float time;
    public NPCScript owner;
    public QuestEntity quest;
    [ES3NonSerializable] public Texture2D texture, parentTexture;
    /// <summary>
    /// Textures are rebuilt from these IDs through ItemsTextures.Get.
    /// </summary>
    public int textureID, parentTextureID; //Saving not texture, but int to recreate texture during load

    /// <summary>
    /// Rolls debt, currency and price from the min/max ranges already on the item. The order is:
    /// currency, textures, value, base cost, +1 for coins, modifier coefficient, renown adjustment,
    /// debt markup, then a floor of 1.
    /// </summary>
    public void InitializeItem(NPCScript _owner, int _texture, int _statsWood = 0, int _type = (int)ItemTypes.NONE,
            int prnt = -1, QuestEntity _quest = null)
    {
        owner = _owner;
        type = (ItemTypes)_type;
        // Random.Range(1, 101) gives 1 to 100, so debtRate works as a percent chance; a debtRate
        // of 30 gives 30%. Tutorial, mercenary, VLAD and UNIQUE owners never roll debt.
        inDebt = !Singleton<GameHandler>.Instance.tutorial 
                 && SerializedSingleton<DayNightHandler>.Instance.currentModifier.debtRate >= UnityEngine.Random.Range(1, 101)
                 && owner != null && !owner.mercenary
                 && owner.title != Titles.VLAD && !(owner.title == Titles.UNIQUE);

        if (_quest != null)
        {
            quest = _quest;
        }

        if (owner != null && owner.CanOfferTrade())
        {
            switch (type)
            {
                case ItemTypes.STEEL:
                    // 10% chance for steel orders to be paid in wood, but only when wooden items
                    // are enabled.
                    costType = UnityEngine.Random.Range(1, 101) <= 10 && Singleton<GameHandler>.Instance.woodenItems ?
                        CostTypes.WOOD : CostTypes.COINS;
                    break; 
                case ItemTypes.WOODEN:
                    costType = UnityEngine.Random.Range(1, 101) <= 10 ? CostTypes.INGOTS : CostTypes.COINS;
                    break;
                default:
                    costType = CostTypes.COINS;
                    break;
            }
            // Common owners outside debt have a further 10% chance of paying in vegetables when
            // the day modifier allows it. This overrides the roll above.
            if (!InDebt() && owner.title == Titles.COMMON && SerializedSingleton<DayNightHandler>.Instance.currentModifier.VegetableItems())
            {
                if (UnityEngine.Random.Range(1, 101) <= 10) 
                {
                    costType = CostTypes.VEGETABLES;
                }
            }
           
        }
        textureID = _texture;
        texture = ItemsTextures.Get(textureID);
        if (prnt == -1)
        {
            prnt = _texture;
        }
        parentTextureID = prnt;
        parentTexture = ItemsTextures.Get(parentTextureID);
        // The +1 makes maxValue inclusive, since integer Random.Range excludes its upper bound.
        value = UnityEngine.Random.Range(minValue, maxValue + 1);
        if (costType == CostTypes.COINS)
        {
            cost = UnityEngine.Random.Range(minCost, maxCost + 1);
        }
        else
        {
            cost = UnityEngine.Random.Range(minTrade, maxTrade + 1);
        }
        if (costType == CostTypes.COINS)
        {
            cost++;
        }
        cost = Mathf.CeilToInt(cost * SerializedSingleton<DayNightHandler>.Instance.currentModifier.orderPriceCoef);
        if (owner != null && costType == CostTypes.COINS)
        {
            // Renown bonus, capped at 1.5× cost. Example: cost 11 and renown 500 gives
            // ceil(11×100×0.01)=11, and the final cost is ceil(7.7+11)=19.
            float addCost = Mathf.CeilToInt(cost * (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) / 5) * 0.01f);
            if (addCost > cost * 1.5f)
            {
                addCost = cost * 1.5f;
            }
            cost = Mathf.CeilToInt(cost * 0.7f + addCost);
        }
        if (InDebt())
        {
            // Debt adds 20% rounded down; for example, 19 becomes 22.
            cost = Mathf.FloorToInt(cost * 1.2f);
        }
        if (cost < 1)
        {
            cost = 1;
        }
        statsWood = _statsWood;
        // During a fair, orders never require a book modifier.
        if (Singleton<GameHandler>.Instance.IsFair())
        {
            modifierType = 0;
        }
    }

    public void SetQuest(QuestEntity _quest)
    {
        quest = _quest;
    }

    public int GetQuestID()
    {
        if (quest == null)
        {
            return -1;
        }

        return quest.ID;
    }

    /// <summary>
    /// Uses the quest's full time for quests with a positive ID, else the owner's full time. Falls
    /// back to 1.
    /// </summary>
    public float GetTimer()
    {
        if (quest != null && quest.ID > 0)
        {
            return SerializedSingleton<QuestsHandler>.Instance.QuestFullTime(quest.ID);
        }
        if (owner != null)
        {
            return owner.GetFullTime();
        }
        return 1f;
    }

    public bool NeedsBoughtItem()
    {   // Если boughtItem не пуст и не имеет null строку
        return !(boughtItem == null || boughtItem == string.Empty);
    }

    public bool NeedsBook()
    {
        return modifierType > 0;
    }

    /// <summary>
    /// The _smith argument is not read; the check uses GameHandler's chosen smith.
    /// </summary>
    public bool NotFitModifier(SmithScript _smith)
    {
        if (Singleton<GameHandler>.Instance.chosenSmith.HasModifier(ModifiersType.PACIFIST) &&
            owner != null && (owner.title == Titles.SOLDIER || owner.title == Titles.KNIGHT))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Decides whether one smith can take the order. Without a modifier, only pacifism toward
    /// soldiers or knights, or a unique item not yet bought, blocks it. With a modifier, the smith
    /// must carry the matching one. There is a Christmas override for book types 1 and 2, and
    /// talent covers type 2.
    /// </summary>
    public bool IsFit(SmithScript _smith)
    {
        if (modifierType < 1)
        {
            if (owner != null)
            {
                if (owner.title == Titles.SOLDIER || owner.title == Titles.KNIGHT)
                {
                    return !_smith.HasModifier(ModifiersType.PACIFIST);
                }
            }
            
            if (NeedsBoughtItem())
            {
                if (owner != null && owner.title == Titles.UNIQUE || owner == null)
                {
                    return Singleton<GameHandler>.Instance.GetUniqueItem(boughtItem) != null && Singleton<GameHandler>.Instance.GetUniqueItem(boughtItem).bought;
                }
            }
            return true;
        }
        else
        {
            if (Singleton<GameHandler>.Instance.IsChristmas()) 
            {
                if (modifierType == 1)
                {
                    return _smith.HasModifier(ModifiersType.WEAPONSREAD);
                }
                if(modifierType == 2)
                {
                    return _smith.HasModifier(ModifiersType.MECHSREAD);
                }
            }
            if (modifierType == 2 && _smith.HasModifier(ModifiersType.TALANTED)) {
                return true;
            }

            // Matches by typeSetter against GameHandler.modifiers indexed by modifierType. A
            // pacifist smith still cannot serve a knight.
            return _smith.modifiers != null && _smith.modifiers.Find(x => x != null && x.typeSetter == Singleton<GameHandler>.Instance.modifiers[modifierType].typeSetter) != null && !(owner != null && owner.title == Titles.KNIGHT && _smith.HasModifier(ModifiersType.PACIFIST));
        }
    }

    /// <summary>
    /// Only coin orders can be traded. They need a smith with MENTOR somewhere and a tradeable
    /// owner.
    /// </summary>
    public bool IsTradeable()
    {
        if (costType == CostTypes.COINS)
        {
            return Singleton<GameHandler>.Instance.smiths.Find(x => x.HasModifier(ModifiersType.MENTOR))
                                          && owner != null && owner.tradeable;
        }

        return false;
    }

    /// <summary>
    /// Merchants, unique owners and ownerless items are never in debt, nor is anything during a
    /// fair or the father tutorial. Otherwise the flag rolled in InitializeItem applies.
    /// </summary>
    public bool InDebt()
    {
        if (owner != null)
        {
            if (owner.title == Titles.CAMPAIGNMERCHANT
                || owner.title == Titles.TUTORIALMERCHANT
                || owner.title == Titles.MIXEDMERCHANT
                || owner.title == Titles.UNIQUE)
            {
                return false;
            }
        }

        if (owner == null)
        {
            return false;
        }

        if (Singleton<GameHandler>.Instance.IsFair() || Singleton<GameHandler>.Instance.IsFatherTutorial())
        {
            return false;
        }

        return inDebt;
    }

    public void RemoveDebt()
    {
        inDebt = false;
    }

    /// <summary>
    /// Items without a modifier fit everyone; otherwise at least one smith must pass IsFit.
    /// </summary>
    public bool IsOverallFit() 
    {
        if (modifierType < 1)
        {
            return true;
        }
        foreach (SmithScript smith in Singleton<GameHandler>.Instance.smiths)
        {
            if (IsFit(smith))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Returns rich-text cost: grey with a localized suffix when in debt, old→new when increased,
    /// and the plain number otherwise.
    /// </summary>
    public string FinalCost()
    {
        if (InDebt())
        {
            return string.Format("<color=grey>{0} {1}</color>", cost, L.G("SCu"));
        }
        else
        {
            if (increased)
            {
                return string.Format("<color=lightgrey>{0}</color>", oldCost) + " → " + string.Format("<b>{0}</b>", cost);
            }
            else
            {
                return cost.ToString();
            }
        }
    }
}

/// <summary>
/// JsonUtility cannot read or write a top-level array. The array goes through a wrapper, so the
/// JSON must look like {"Items":[...]}.
/// </summary>
public static class JsonHelper
{
    public static T[] FromJson<T>(string json)
    {
        Wrapper<T> wrapper = UnityEngine.JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper);
    }

    public static string ToJson<T>(T[] array, bool prettyPrint)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return UnityEngine.JsonUtility.ToJson(wrapper, prettyPrint);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
public class TypeArrayDeserializer  {
    /// <summary>
    /// Loads a TextAsset from Resources and parses it as a wrapped array. If the type implements
    /// ISaloObject, it calls Initialize on each element. Any failure, including a missing asset,
    /// logs the path and returns null.
    /// </summary>
    public static T[] LoadResourceFromJson<T>(string path)
    {
        var innerPathToFile = path;
        TextAsset targetFile = Resources.Load<TextAsset>(innerPathToFile);

        try
        {
            T[] array = JsonHelper.FromJson<T>(targetFile.text);
            // The interface is found by name, so every element is cast to ISaloObject only when
            // the type implements it.
            if (typeof(T).GetInterface(typeof(ISaloObject).Name) != null)
            {
                foreach (T item in array)
                {
                    ((ISaloObject)item).Initialize();
                }
            }
            return array;
        }
        catch
        {
            Debug.Log(innerPathToFile);
            return null;
        }
        
    }
}
[Serializable]
public class Modifier: ISaloObject
{
    public string description;
    public ModifiersType type;
    public int typeSetter;
    public float duration;
    public float maxDuration;
    [ES3NonSerializable] public Sprite texture;
    [HideInInspector] int texID;
    public bool IsBook()
    {
        return type == ModifiersType.ARMORREAD || type == ModifiersType.CARPENTINGREAD || type == ModifiersType.JEWELRYREAD ||
               type == ModifiersType.MECHSREAD || type == ModifiersType.TOOLSREAD || type == ModifiersType.WEAPONSREAD;
    }

    public Modifier() {}

    public Modifier(string _description, int _type, float _duration, Sprite _texture)
    {
        description = _description;
        typeSetter = _type;
        duration = _duration;
        maxDuration = duration;
        texture = _texture;
    }

    /// <summary>
    /// True only for modifiers whose maxDuration is below 10000; the smith argument is not read.
    /// </summary>
    public bool IsFulfilled(SmithScript smith)
    {
        return maxDuration < 10000;
    }

    public override string ToString()
    {
        // A duration of 10000 is shown with no time. Otherwise the time is whole minutes; for
        // example, 150 seconds shows 2.
        if (duration == 10000)
        {
            return L.G(description);
        }
        else
        {
            return L.G(description) + " " + string.Format(L.G("ModifierDuration"), Mathf.FloorToInt(duration / 60f));
        }
    }
    public virtual string ClassSaveName
    {
        get
        {
            return "Modifier";
        }
    }

    public SerializableGUID GUID { get; protected set; }

    /// <summary>
    /// Drops the registration under the old GUID and re-registers under the reader's root GUID. It
    /// then copies typeSetter into texID.
    /// </summary>
    public virtual bool Load(SaloHelper reader)
    {

        bool result = reader.DefaultLoadComponent();
        var newGuid = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = newGuid;

        SaloGUIDManager.Register(GUID, this);
        texID = typeSetter;

        return result;
    }

    public virtual void Initialize(SaloHelper reader) //Dont use texture init
    {
        
    }

    /// <summary>
    /// Gives a fresh GUID and converts the serialized typeSetter integer into the enum type.
    /// </summary>
    public virtual void Initialize() //Dont use texture init
    {
        GUID = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(GUID, this);
        type = (ModifiersType)typeSetter;

    }

    public virtual void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }


}
[Serializable]
public class Phrase
{
    public string phrase;

    public Phrase() { }
}
[Serializable]
public class RoomPart: ISaloObject
{
    public string name;
    public string shortName;
    public int price;
    public int fame;
    public List<RoomScript> rooms = new List<RoomScript>();

    /// <summary>
    /// Free if this room already has the part. Under England's second debuff the price rises by
    /// half, rounded down, so 25 becomes 37.
    /// </summary>
    public int Cost(RoomScript _room)
    {
        if (rooms.Contains(_room))
        {
            return 0;
        }
        
        if (SerializedSingleton<SpellsHandler>.Instance.HasSecondDebuff(FactionsEnum.ENGLAND))
        {
            return Mathf.FloorToInt(price * 1.5f);
        }

        return price;
    }

    public RoomPart() { }
    /// <summary>
    /// Only this constructor registers a GUID. The parameterless one leaves that to Initialize or
    /// Load.
    /// </summary>
    public RoomPart(string n, int p)
    {
        name = n;
        price = p;
        GUID = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(GUID, this);
    }
    public string ClassSaveName
    {
        get
        {
            return "RoomPart";
        }
    }

    public SerializableGUID GUID { get; private set; }

    /// <summary>
    /// Swaps the GUID registration to the one stored in the save.
    /// </summary>
    public bool Load(SaloHelper reader)
    {
        bool result = reader.DefaultLoadComponent();
        var newGuid = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = newGuid;
        SaloGUIDManager.Register(GUID, this);
        return result;
    }

    public void Initialize(SaloHelper reader) //Dont use texture init
    {

    }

    public void Initialize() //Dont use texture init
    {
        GUID = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(GUID, this);
    }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
[Serializable]
public class Trait: ISaloObject
{
    public string description;
    public TraitsType type;
    public int typeSetter;
    [ES3NonSerializable] public Sprite texture;
    [HideInInspector] int texID;

    public Trait() {}

    public Trait(string _description, int _type, Sprite _texture)
    {
        description = _description;
        typeSetter = _type;
        texture = _texture;
    }

    public bool IsFulfilled(SmithScript smith)
    {
        return true;
    }

    public virtual string ClassSaveName
    {
        get
        {
            return "Trait";
        }
    }

    public SerializableGUID GUID { get; protected set; }

    /// <summary>
    /// Same GUID swap as Modifier.Load, also copying typeSetter into texID.
    /// </summary>
    public virtual bool Load(SaloHelper reader)
    {

        bool result = reader.DefaultLoadComponent();
        var newGuid = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = newGuid;

        SaloGUIDManager.Register(GUID, this);
        texID = typeSetter;

        return result;
    }

    public virtual void Initialize(SaloHelper reader) //Dont use texture init
    {

    }

    /// <summary>
    /// Registers a new GUID and sets type from the serialized typeSetter.
    /// </summary>
    public virtual void Initialize() //Dont use texture init
    {
        GUID = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(GUID, this);
        type = (TraitsType)typeSetter;
    }

    public virtual void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }
}
