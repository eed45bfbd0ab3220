/*
 * Models one faction's order for a set of items, together with its coin and fame reward. The
 * faction constructor rolls a random order from the order handler's item table. The quest
 * constructor rebuilds an already accepted order from the game's item list. Accept registers the
 * order items with the game and the interface and starts the dialogue and events. IsComplete
 * checks the items' finished flags, and GiveReward pays either coins or fame. Decline withdraws
 * unfinished items and removes the order from the handler.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class GlobalOrder
{
	public int CoinCount()
	{
		return this.coins;
	}

	public int FameCount()
	{
		return this.fameCount;
	}

	public GlobalOrder()
	{
	}

	/// <summary>
	/// Builds a fresh, unaccepted order. The tent level is the game's tent level plus one, capped
	/// at 3. The item key is the faction name followed by that level, such as the faction name plus
	/// "2".
	/// </summary>
	public GlobalOrder(Faction _faction)
	{
		this.faction = _faction;
		// Unity's integer Random.Range excludes its upper bound, so days is 2 or 3, and num below
		// runs from 1 to 100.
		this.days = UnityEngine.Random.Range(2, 4);
		List<Item> list = new List<Item>();
		this.itemKey = this.faction.name;
		this.tentLevel = Singleton<GameHandler>.Instance.tentLevel + 1;
		if (Singleton<GameHandler>.Instance.tentLevel < 2)
		{
			this.tentLevel = Singleton<GameHandler>.Instance.tentLevel + 1;
			this.itemKey += this.tentLevel.ToString();
		}
		else
		{
			this.itemKey += "3";
			this.tentLevel = 3;
		}
		int num = UnityEngine.Random.Range(1, 101);
		int tentLevel = this.tentLevel;
		// Church factions always order as monks and witch factions as witches. Bandits split
		// evenly between peasant and soldier. At levels 2 and 3, other factions split roughly in
		// thirds between peasant, soldier and merchant; at level 1 they split evenly between
		// peasant and soldier.
		switch (tentLevel)
		{
		case 1:
			if (this.faction.faction != FactionsEnum.CHURCH)
			{
				if (this.faction.faction != FactionsEnum.WITCHES)
				{
					if (num <= 50)
					{
						this.title = Titles.PEASANT;
					}
					else
					{
						this.title = Titles.SOLDIER;
					}
				}
				else
				{
					this.title = Titles.WITCH;
				}
			}
			else
			{
				this.title = Titles.MONK;
			}
			break;
		case 2:
			switch (this.faction.faction)
			{
			case FactionsEnum.WITCHES:
				this.title = Titles.WITCH;
				break;
			case FactionsEnum.CHURCH:
				this.title = Titles.MONK;
				break;
			case FactionsEnum.BANDITS:
				if (num <= 50)
				{
					this.title = Titles.PEASANT;
				}
				else
				{
					this.title = Titles.SOLDIER;
				}
				break;
			default:
				if (num <= 33)
				{
					this.title = Titles.PEASANT;
				}
				else if (num <= 66)
				{
					this.title = Titles.SOLDIER;
				}
				else
				{
					this.title = Titles.MERCHANT;
				}
				break;
			}
			break;
		case 3:
			switch (this.faction.faction)
			{
			case FactionsEnum.WITCHES:
				this.title = Titles.WITCH;
				break;
			case FactionsEnum.CHURCH:
				this.title = Titles.MONK;
				break;
			case FactionsEnum.BANDITS:
				if (num <= 50)
				{
					this.title = Titles.PEASANT;
				}
				else
				{
					this.title = Titles.SOLDIER;
				}
				break;
			default:
				if (num <= 33)
				{
					this.title = Titles.PEASANT;
				}
				else if (num <= 66)
				{
					this.title = Titles.SOLDIER;
				}
				else
				{
					this.title = Titles.MERCHANT;
				}
				break;
			}
			break;
		}
		List<Item> list2 = new List<Item>();
		if (SerializedSingleton<GlobalOrdersHandler>.Instance.items.TryGetValue(this.itemKey, out list2))
		{
			int num2 = 0;
			// Makes at most 10 random draws and stops early at 3 items. A draw is kept only if its
			// name contains the title, it is not already picked, and it is not wooden below level
			// 3.
			do
			{
				Item item = list2[UnityEngine.Random.Range(0, list2.Count)];
				if (this.tentLevel >= 3 || item.type != ItemTypes.WOODEN)
				{
					if (item.name.Contains(this.title.ToString()) && !list.Contains(item))
					{
						list.Add(item);
					}
				}
				num2++;
			}
			while (list.Count < 3 && num2 < 10);
			// If every draw was rejected, one random item from the table is taken without the
			// filters, so the order never ends up empty here.
			if (list.Count < 1)
			{
				list.Add(list2[UnityEngine.Random.Range(0, list2.Count)]);
			}
			foreach (Item item2 in list)
			{
				Item item3 = item2.Copy();
				item3.InitializeItem(null, ItemsTextures.Get(item3.name), item3.value, (int)item3.type, -1, null);
				int num3 = 0;
				// Items with a maxValue under 4 are ordered in 7 to 10 copies, the others in 4 to
				// 7. The same copied instance is added that many times to orderItems.
				if (item3.maxValue < 4)
				{
					num3 = UnityEngine.Random.Range(7, 11);
				}
				else
				{
					num3 = UnityEngine.Random.Range(4, 8);
				}
				// Dictionary.Add throws if two picked items share a name.
				this.itemsDictionary.Add(item3.name, num3);
				for (int i = 0; i < num3; i++)
				{
					this.orderItems.Add(item3);
				}
			}
		}
		this.factionName = _faction.name;
		int num4 = UnityEngine.Random.Range(29, 34);
		tentLevel = this.tentLevel;
		// Sets a reward multiplier of a tenth of the roll: 2.9 to 3.3 at level 1, 3.1 to 3.5 at
		// level 2 and 3.3 to 3.8 at level 3.
		switch (tentLevel)
		{
		case 1:
			num4 = UnityEngine.Random.Range(29, 34);
			break;
		case 2:
			num4 = UnityEngine.Random.Range(31, 36);
			break;
		case 3:
			num4 = UnityEngine.Random.Range(33, 39);
			break;
		}
		this.coins = 0;
		this.fameCount = 0;
		// Coins are the floored product of the summed item values and the multiplier, and fame is
		// a fifth of the sum by integer division. For a sum of 100 and a roll of 31, coins are 310
		// and fame is 20.
		float num5 = num4 / 10f;
		foreach (Item item4 in this.orderItems)
		{
			this.coins += item4.value;
			this.fameCount += item4.value;
		}
		this.coins = Mathf.FloorToInt(this.coins * num5);
		this.fameCount = Mathf.FloorToInt(this.fameCount / 5);
	}

	/// <summary>
	/// Rebuilds an order from a quest whose ID is the faction enum value plus 1000; ID 1002 gives
	/// enum value 2. Its items are every game item whose name contains the faction name in
	/// brackets. It is marked accepted right away, so Accept will not register it again.
	/// </summary>
	public GlobalOrder(QuestEntity q)
	{
		this.faction = Singleton<FactionScript>.Instance.GetFactionsByEnum((FactionsEnum)(q.ID - 1000));
		this.days = q.days;
		new List<Item>();
		this.factionName = this.faction.name;
		int num = UnityEngine.Random.Range(29, 34);
		this.tentLevel = Singleton<GameHandler>.Instance.tentLevel + 1;
		if (Singleton<GameHandler>.Instance.tentLevel < 2)
		{
			this.tentLevel = Singleton<GameHandler>.Instance.tentLevel + 1;
			this.itemKey += this.tentLevel.ToString();
		}
		else
		{
			this.itemKey += "3";
			this.tentLevel = 3;
		}
		this.orderItems.Clear();
		using (List<Item>.Enumerator enumerator = Singleton<GameHandler>.Instance.items.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				Item item = enumerator.Current;
				if (item.name.Contains("(" + this.factionName + ")"))
				{
					this.orderItems.Add(item);
				}
			}
		}
		switch (this.tentLevel)
		{
		case 1:
			num = UnityEngine.Random.Range(29, 34);
			break;
		case 2:
			num = UnityEngine.Random.Range(31, 36);
			break;
		case 3:
			num = UnityEngine.Random.Range(33, 39);
			break;
		}
		this.coins = 0;
		this.fameCount = 0;
		float num2 = num / 10f;
		foreach (Item item2 in this.orderItems)
		{
			this.coins += item2.value;
			this.fameCount += item2.value;
		}
		this.coins = Mathf.FloorToInt(this.coins * num2);
		this.fameCount = Mathf.FloorToInt(this.fameCount / 5);
		this.accepted = true;
	}

	/// <summary>
	/// An unaccepted order is never complete. An accepted one is complete only when it has at least
	/// one item and every entry is finished.
	/// </summary>
	public bool IsComplete()
	{
		if (this.accepted)
		{
			foreach (Item item in this.orderItems)
			{
				if (!item.finished)
				{
					return false;
				}
			}
			return this.orderItems.Count > 0;
		}
		return false;
	}

	public void GiveReward()
	{
		if (this.rewardType == RewardType.COINS)
		{
			SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, this.coins, true);
		}
		else
		{
			Singleton<FactionScript>.Instance.AddFameForItem(this.faction, this.fameCount, false);
		}
		// The completion dialogue path is built from the tent level and the faction name.
		Singleton<DialogueManager>.Instance.LoadDialogue(string.Format("Dialogues/GlobalOrders/{0}/{1}/CompleteDialogue", this.tentLevel, this.factionName), true, false);
		SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 47);
	}

	public void Accept()
	{
		// Skipped if the order is already accepted or already held by the quests handler, so items
		// are never added twice.
		if (!this.accepted && !SerializedSingleton<QuestsHandler>.Instance.HasGlobalOrder(this))
		{
			foreach (Item item in this.orderItems)
			{
				Singleton<GameHandler>.Instance.items.Add(item);
				SerializedSingleton<InterfaceHandler>.Instance.AddOrder(item, SerializedSingleton<QuestsHandler>.Instance.antonio);
			}
			SerializedSingleton<QuestsHandler>.Instance.AddGlobalOrderQuest(this);
			// Monk and witch orders use a dialogue folder without a title level. Other titles try
			// their own folder and fall back to the PEASANT folder if loading throws. The suffix
			// picks a variant from 1 to 10.
			if (this.title == Titles.MONK || this.title == Titles.WITCH)
			{
				Singleton<DialogueManager>.Instance.LoadDialogue(string.Format("Dialogues/GlobalOrders/{0}/{1}/StartingDialogue", this.tentLevel, this.factionName) + UnityEngine.Random.Range(1, 11), true, false);
			}
			else
			{
				try
				{
					Singleton<DialogueManager>.Instance.LoadDialogue(string.Format("Dialogues/GlobalOrders/{0}/{1}/{2}/StartingDialogue", this.tentLevel, this.factionName, this.title) + UnityEngine.Random.Range(1, 11), true, false);
				}
				catch
				{
					Singleton<DialogueManager>.Instance.LoadDialogue(string.Format("Dialogues/GlobalOrders/{0}/{1}/PEASANT/StartingDialogue", this.tentLevel, this.factionName) + UnityEngine.Random.Range(1, 11), true, false);
				}
			}
			this.accepted = true;
			SerializedSingleton<EventHandler>.Instance.FinishEvent(true, 47);
			SerializedSingleton<EventHandler>.Instance.StartEvent(48, true);
		}
	}

	/// <summary>
	/// Only unfinished items are taken back out of the game and the interface. The order is removed
	/// from the handler whether or not it was accepted.
	/// </summary>
	public void Decline()
	{
		if (this.accepted)
		{
			foreach (Item item in this.orderItems)
			{
				if (!item.finished)
				{
					Singleton<GameHandler>.Instance.items.Remove(item);
					SerializedSingleton<InterfaceHandler>.Instance.RemoveOrder(item);
				}
			}
		}
		SerializedSingleton<GlobalOrdersHandler>.Instance.RemoveOrder(this);
	}

	public string Client()
	{
		return string.Format("<color=#77091D>{0}</color>", L.G(this.factionName));
	}

	/// <summary>
	/// Joins each item's count and localized name, with the " (faction)" suffix stripped, using
	/// commas and a final period. For example, 5 of "Sword (X)" and 7 of "Axe (X)" give "5 Sword, 7
	/// Axe. ".
	/// </summary>
	public string OrderText()
	{
		string text = string.Empty;
		int num = 0;
		foreach (KeyValuePair<string, int> keyValuePair in this.itemsDictionary)
		{
			num++;
			text = string.Concat(new object[]
			{
				text,
				keyValuePair.Value,
				" ",
				L.G(keyValuePair.Key.Replace(" (" + this.factionName + ")", string.Empty)),
				(num < this.itemsDictionary.Count) ? ", " : ". "
			});
		}
		return text;
	}

	public string Reward()
	{
		return string.Format(L.G("Coins: <color=#77091D>{0}</color>, fame: <color=#77091D>{1}.</color>"), this.coins, this.fameCount);
	}

	public Titles title;

	public RewardType rewardType;

	private int coins;

	private int fameCount;

	public bool accepted;

	public Faction faction;

	public int days;

	private string factionName;

	public List<Item> orderItems = new List<Item>();

	/// <summary>
	/// Maps each picked item name to its ordered count; it is filled only by the faction
	/// constructor and read by OrderText.
	/// </summary>
	private Dictionary<string, int> itemsDictionary = new Dictionary<string, int>();

	private string itemKey = "";

	private int tentLevel = 1;
}
