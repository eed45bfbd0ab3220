/*
 * Represents a shop offer for a pack of ore, ingots, wood, logs or food. A base price is kept in
 * defaultPrice; SetPrice derives the current price from it using faction fame, season and the
 * day/night modifier, and GetPrice applies a further debuff when the price is read. IsAvailable
 * decides whether the offer can be shown, GetAmount and GetResourcesType say what a purchase
 * delivers, and the GUID methods keep the object registered with SaloGUIDManager.
 */
using UnityEngine;
[System.Serializable]
public class Good : ISaloObject
{
	public Good() {}

	public int count = 1;
	/// <summary>
	/// Current price after the SetPrice modifiers; it is private, so callers read it through
	/// GetPrice.
	/// </summary>
	[SerializeField]
	int price;
	/// <summary>
	/// Base price that every SetPrice run starts from, so modifiers do not compound across calls.
	/// </summary>
	[SerializeField]
	int defaultPrice;
	public string description;
	public GoodTypes goodType;

	/// <summary>
	/// Sets only price; defaultPrice stays 0 until Initialize or ChangePrice copies price into it,
	/// so a SetPrice call before that would compute from 0.
	/// </summary>
	public Good (int p, GoodTypes g)
	{
		price = p;
		goodType = g;
		GUID = SerializableGUID.NewGuid();
		SaloGUIDManager.Register(GUID, this);
	}

	public string ClassSaveName { get { return "Good"; } }

	public SerializableGUID GUID { get; private set; }

	public bool IsAvailable()
	{
		// Checks run in order and the first match wins: in the father tutorial only ORE10 is
		// offered; under England's first debuff, goods in the forbidden list are hidden; wood and
		// log packs follow the woodenItems flag; at Christmas, ingot packs need quest 1 completed;
		// everything else is available.
		if (GameHandler.Instance.IsFatherTutorial())
		{
			if (goodType == GoodTypes.ORE10)
			{
				return true;
			}
			return false;
		}
		else if (SerializedSingleton<SpellsHandler>.Instance.HasFirstDebuff(FactionsEnum.ENGLAND) && GameHandler.Instance.forbiddenGoods.Contains(goodType))
		{
			return false;
		}
		else if ((goodType == GoodTypes.WOOD || goodType == GoodTypes.WOOD5 || goodType == GoodTypes.WOOD10 || goodType == GoodTypes.WOOD20 ||
			goodType == GoodTypes.LOGS || goodType == GoodTypes.LOGS5 || goodType == GoodTypes.LOGS10 || goodType == GoodTypes.LOGS20))
		{
			return GameHandler.Instance.woodenItems;
		}
		else if (GameHandler.Instance.IsChristmas() && (goodType == GoodTypes.INGOT || goodType == GoodTypes.INGOT5 || goodType == GoodTypes.INGOT10 || goodType == GoodTypes.INGOT20))
		{
			return SerializedSingleton<QuestsHandler>.Instance.QuestComplete(1);
		}
		return true;
	}

	public void SetPrice()
	{
		int defPrice = defaultPrice;
		// England as the current faction with fame below 40 doubles the base before any other
		// factor.
		if (FactionScript.Instance.currentFaction.faction == FactionsEnum.ENGLAND && FactionScript.Instance.currentFaction.Fame < 40)
		{
			defPrice *= 2;
		}
		// Each multiplication is floored separately, so rounding happens at every step. Example:
		// defaultPrice 10 with England at fame 30 gives 20; a WOOD pack in season 2 gives floor(20
		// × 1.5) = 30; with woodCoef 0.5 the result is 15.
		switch (goodType)
		{
			case GoodTypes.ORE:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.oreCoef);
				break;
			case GoodTypes.ORE5:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.oreCoef);
				break;
			case GoodTypes.ORE10:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.oreCoef);
				break;
			case GoodTypes.ORE20:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.oreCoef);
				break;
			case GoodTypes.INGOT:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.ingotsCoef);
				break;
			case GoodTypes.INGOT5:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.ingotsCoef);
				break;
			case GoodTypes.INGOT10:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.ingotsCoef);
				break;
			case GoodTypes.INGOT20:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.ingotsCoef);
				break;
			case GoodTypes.WOOD:
				// Wood and log packs cost 1.5 times as much while the current season's ID is 2,
				// and this is applied before woodCoef.
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.WOOD5:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.WOOD10:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.WOOD20:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.LOGS:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.LOGS5:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.LOGS10:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.LOGS20:
				if (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID == 2)
				{
					defPrice = Mathf.FloorToInt(defPrice * 1.5f);
				}
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.woodCoef);
				break;
			case GoodTypes.FOOD:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.foodCoef);
				break;
			case GoodTypes.FOOD3:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.foodCoef);
				break;
			case GoodTypes.FOOD5:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.foodCoef);
				break;
			case GoodTypes.FOOD10:
				defPrice = Mathf.FloorToInt(defPrice * SerializedSingleton<DayNightHandler>.Instance.currentModifier.foodCoef);
				break;
		}
		// Types without a case keep the base price, with only the faction doubling applied.
		price = defPrice;
	}

	/// <summary>
	/// Makes amount the new base and then reapplies the modifiers, so price ends up modified rather
	/// than equal to amount.
	/// </summary>
	public void ChangePrice(int amount)
	{
		price = amount;
		defaultPrice = price;
		SetPrice();
	}

	/// <summary>
	/// Units delivered per purchase: ore, ingot and wood packs hold 1, 5, 10 or 20, log packs 1, 3,
	/// 5 or 10, and food packs 1, 3, 5 or 10; unknown types return 0.
	/// </summary>
	public int GetAmount()
	{
		switch (goodType)
		{
			case GoodTypes.ORE:
				return 1;
			case GoodTypes.ORE5:
				return 5;
			case GoodTypes.ORE10:
				return 10;
			case GoodTypes.ORE20:
				return 20;
			case GoodTypes.INGOT:
				return 1;
			case GoodTypes.INGOT5:
				return 5;
			case GoodTypes.INGOT10:
				return 10;
			case GoodTypes.INGOT20:
				return 20;
			case GoodTypes.WOOD:
				return 1;
			case GoodTypes.WOOD5:
				return 5;
			case GoodTypes.WOOD10:
				return 10;
			case GoodTypes.WOOD20:
				return 20;
			case GoodTypes.LOGS:
				return 1;
			case GoodTypes.LOGS5:
				return 3;
			case GoodTypes.LOGS10:
				return 5;
			case GoodTypes.LOGS20:
				return 10;
			case GoodTypes.FOOD:
				return 1;
			case GoodTypes.FOOD3:
				return 3;
			case GoodTypes.FOOD5:
				return 5;
			case GoodTypes.FOOD10:
				return 10;
			default:
				return 0;
		}
	}

	public ResourcesType GetResourcesType()
	{
		switch (goodType)
		{
			case GoodTypes.ORE:
				return ResourcesType.ORE;
			case GoodTypes.ORE5:
				return ResourcesType.ORE;
			case GoodTypes.ORE10:
				return ResourcesType.ORE;
			case GoodTypes.ORE20:
				return ResourcesType.ORE;
			case GoodTypes.INGOT:
				return ResourcesType.INGOTS;
			case GoodTypes.INGOT5:
				return ResourcesType.INGOTS;
			case GoodTypes.INGOT10:
				return ResourcesType.INGOTS;
			case GoodTypes.INGOT20:
				return ResourcesType.INGOTS;
			case GoodTypes.WOOD:
				return ResourcesType.WOOD;
			case GoodTypes.WOOD5:
				return ResourcesType.WOOD;
			case GoodTypes.WOOD10:
				return ResourcesType.WOOD;
			case GoodTypes.WOOD20:
				return ResourcesType.WOOD;
			case GoodTypes.FOOD:
				return ResourcesType.FOOD;
			case GoodTypes.FOOD3:
				return ResourcesType.FOOD;
			case GoodTypes.FOOD5:
				return ResourcesType.FOOD;
			case GoodTypes.FOOD10:
				return ResourcesType.FOOD;
			case GoodTypes.LOGS:
				return ResourcesType.LOGS;
			case GoodTypes.LOGS5:
				return ResourcesType.LOGS;
			case GoodTypes.LOGS10:
				return ResourcesType.LOGS;
			case GoodTypes.LOGS20:
				return ResourcesType.LOGS;
			default:
				return ResourcesType.ORE;
		}
	}

	public int GetPrice()
	{
		// Food prices are returned unchanged; any other good costs double while France's third
		// debuff is active, so a stored price of 15 reads as 30.
		if (goodType == GoodTypes.FOOD || goodType == GoodTypes.FOOD3 || goodType == GoodTypes.FOOD5 || goodType == GoodTypes.FOOD10)
		{
			return price;
		}
		else if (SerializedSingleton<SpellsHandler>.Instance.HasThirdDebuff(FactionsEnum.FRANCE))
		{
			return price * 2;
		}
		return price;
	}

	public void Initialize(SaloHelper reader)
	{
		// Copies the loaded price into the base so later SetPrice calls start from the saved
		// value.
		defaultPrice = price;
	}

	public void Initialize()
	{
        // Drops any earlier registration before registering a fresh GUID, then adopts price as the
        // base, as the reader overload does.
        SaloGUIDManager.Remove(GUID);
        GUID = SerializableGUID.NewGuid(); 
        SaloGUIDManager.Register(GUID, this);
		defaultPrice = price;
	}

	public bool Load(SaloHelper reader)
	{
		// Replaces the current registration with the GUID read from the save, so lookups by the
		// saved GUID reach this object.
		var result = reader.DefaultLoadComponent();
		var loaded = reader.RootGUID;
		SaloGUIDManager.Remove(GUID);
		GUID = loaded;
		SaloGUIDManager.Register(GUID, this);
		return result;
	}

	public void Save(SaloHelper writer)
	{
		writer.DefaultSaveComponent();
	}
}
