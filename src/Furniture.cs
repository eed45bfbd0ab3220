/*
 * Describes a buildable furniture item, checks whether the player can afford it and has the tent
 * level for it, and formats its tooltip text. ToString relies on IsEnoughLevel and IsPossible to
 * choose the text and the price color. Like the other saveable types, it keeps its GUID registered
 * with SaloGUIDManager across construction, initialization and loading.
 */
using UnityEngine;

[System.Serializable]
public class Furniture : ISaloObject
{
    public Furniture() {
    }

    public string name;
    public string shortName;
    public FurnitureTypes furnitureType;
    public int price;
    public int tentLevel;
    public int typeSetter;
    public int maxCapacity;
    public float sizeX;
    public float sizeY;
    public float offsetX;
    public float offsetY;
    public Vector2 size;
    public Vector2 offset;

    /// <summary>
    /// Fills only the name, typeSetter, level, price and float size and offset fields, then
    /// registers a fresh GUID; furnitureType, maxCapacity and the size and offset vectors keep
    /// their defaults.
    /// </summary>
    public Furniture (string n, int _typeSetter, int _tentLevel, int p, float _sizeX, float _sizeY, float _offsetX, float _offsetY)
    {
        name = n;
        typeSetter = _typeSetter;
        tentLevel = _tentLevel;
        price = p;
        sizeX = _sizeX;
        sizeY = _sizeY;
        offsetX = _offsetX;
        offsetY = _offsetY;

        GUID = SerializableGUID.NewGuid();
        SaloGUIDManager.Register(GUID, this);
    }
    public string ClassSaveName { get { return "Furniture"; } }
    public SerializableGUID GUID { get; private set; }

    public bool IsPossible()
    {
        // Needs coins at least equal to price, and is false whenever GameHandler.tutorial is set.
        return SerializedSingleton<ResourcesAdder>.Instance.ResourceCount( ResourcesType.COINS) >= price && !GameHandler.Instance.tutorial;
    }

    public bool IsEnoughLevel()
    {
        // During the father tutorial only a chair, table or bed can pass, and only while none of
        // that type exists yet; for example, a second chair returns false even with enough tent
        // level.
        if (GameHandler.Instance.IsFatherTutorial())
        {
            if (furnitureType == FurnitureTypes.CHAIR || furnitureType == FurnitureTypes.TABLE || furnitureType == FurnitureTypes.BED)
            {
                if (GameHandler.Instance.FurnitureCount(furnitureType) < 1)
                {
                    return GameHandler.Instance.tentLevel >= tentLevel;
                }

                return false;
            }
            return false;
        }
        else
            return GameHandler.Instance.tentLevel >= tentLevel;
    }

    public bool Load(SaloHelper reader)
    {
        var result = reader.DefaultLoadComponent();
        var loaded = reader.RootGUID;
        SaloGUIDManager.Remove(GUID);
        GUID = loaded;
        SaloGUIDManager.Register(GUID, this);
        return result;
    }

    public void Initialize(SaloHelper reader) { }

    public void Initialize() { GUID = SerializableGUID.NewGuid(); SaloGUIDManager.Register(GUID, this); }

    public void Save(SaloHelper writer)
    {
        writer.DefaultSaveComponent();
    }

    public override string ToString()
    {
        // When the level check fails, the text shows no price and is formatted from localized
        // strings and the localized shortName; otherwise the price is yellow if IsPossible is true
        // and red if not.
        if (IsEnoughLevel())
        {
            // Chests, log racks and shelves with positive capacity get an extra capacity line;
            // other types and zero capacity fall through to name and price only.
            if (maxCapacity > 0)
            {
                if (furnitureType == FurnitureTypes.CHEST)
                {
                    return L.G(name) + "\n" + string.Format(L.G("OreCap"), string.Format("<color=yellow>{0}</color>", maxCapacity)) + "\n" + string.Format(L.G("FurnPrice"), string.Format(IsPossible() ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", price));
                }
                if (furnitureType == FurnitureTypes.LOGRACK)
                {
                    return L.G(name) + "\n" + string.Format(L.G("LogCap"), string.Format("<color=yellow>{0}</color>", maxCapacity)) + "\n" + string.Format(L.G("FurnPrice"), string.Format(IsPossible() ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", price));
                }
                if (furnitureType == FurnitureTypes.SHELF)
                {
                    return L.G(name) + "\n" + string.Format(L.G("FoodCap"), string.Format("<color=yellow>{0}</color>", maxCapacity)) + "\n" + string.Format(L.G("FurnPrice"), string.Format(IsPossible() ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", price));
                }
            }

            return L.G(name) + "\n" + string.Format(L.G("FurnPrice"), string.Format(IsPossible() ? "<color=yellow>{0}</color>" : "<color=red>{0}</color>", price));
        }
        else
            return string.Format(L.G(""), L.G("yvWiouyigTbludRj"), L.G(shortName));
    }
}
