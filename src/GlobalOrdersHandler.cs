using System.Collections.Generic;

/// <summary>
/// The trading-house orders in progress. items holds the goods each faction orders, keyed as
/// GlobalOrder builds the key: the faction name and the tier, "England1" to "Witches3". The orders
/// are not saved (ES3UserType_GlobalOrdersHandler writes nothing); QuestsHandler recovers them from
/// their quests, IDs 1000 to 1004, on load.
/// </summary>
public class GlobalOrdersHandler : SerializedSingleton<GlobalOrdersHandler>
{
	/// <summary>
	/// The order added last. There must be one.
	/// </summary>
	public GlobalOrder GetLastOrder()
	{
		return this.currentOrders[this.currentOrders.Count - 1];
	}

	/// <summary>
	/// Makes an order for the faction chosen in the trading-house event and accepts it, which puts
	/// its items on the order list and starts its quest.
	/// </summary>
	public void AddOrders(string _faction)
	{
		GlobalOrder order = new GlobalOrder(Singleton<FactionScript>.Instance.GetFaction(_faction));
		this.currentOrders.Add(order);
		order.Accept();
	}

	/// <summary>
	/// The order the item belongs to, or null.
	/// </summary>
	public GlobalOrder OrderWithThisItem(Item _item)
	{
		return this.currentOrders.Find((GlobalOrder x) => x.orderItems.Contains(_item));
	}

	/// <summary>
	/// Removes the order together with its quest, so that the faction can place a new one.
	/// </summary>
	public void RemoveOrder(GlobalOrder _order)
	{
		this.currentOrders.Remove(_order);
		SerializedSingleton<QuestsHandler>.Instance.RemoveGlobalOrderQuest(_order);
	}

	public void RecoverOrder(QuestEntity _quest)
	{
		this.currentOrders.Add(new GlobalOrder(_quest));
	}

	public List<GlobalOrder> currentOrders = new List<GlobalOrder>();

	public Dictionary<string, List<Item>> items = new Dictionary<string, List<Item>>();
}
