using System;
using System.Collections.Generic;
using UnityEngine;

// Token: 0x020000C1 RID: 193
public class ComplexOrdersHandler : SerializedSingleton<ComplexOrdersHandler>
{
	// Token: 0x0600075E RID: 1886 RVA: 0x0001FD74 File Offset: 0x0001DF74
	private void Start()
	{
		// A fresh game reloads the order list from the JSON resource; a save keeps the
		// deserialized list.
		if (!Singleton<GameHandler>.Instance.isSave)
		{
			this.allOrders.Clear();
			this.allOrders.AddRange(TypeArrayDeserializer.LoadResourceFromJson<ComplexOrder>("Items/ComplexOrders/Orders"));
		}
		for (int i = 0; i < this.allOrders.Count; i++)
		{
			// Missing art only logs; the out field is then left at its default.
			if (!this.itemTextures.TryGetValue(this.allOrders[i].itemsFolder, out this.allOrders[i].itemArt))
			{
				Debug.Log(string.Format("No item for {0} was found!", this.allOrders[i].itemsFolder));
			}
			if (!this.itemsArtTextures.TryGetValue(this.allOrders[i].itemsFolder, out this.allOrders[i].itemsArt))
			{
				Debug.Log(string.Format("No items for {0} were found!", this.allOrders[i].itemsFolder));
			}
		}
		// Needs the art lookups above done first, since it reads the same itemsFolder keys.
		this.SetArts();
	}

	// Token: 0x0600075F RID: 1887 RVA: 0x0001FE74 File Offset: 0x0001E074
	public void SetArts()
	{
		try
		{
			for (int i = 0; i < this.allOrders.Count; i++)
			{
				List<Texture2D> list = new List<Texture2D>();
				// On a miss the out parameter becomes null, so the indexing below throws and the
				// outer catch skips every remaining order.
				if (!this.orderTextures.TryGetValue(this.allOrders[i].itemsFolder, out list))
				{
					Debug.Log(string.Format("No art for {0} was found!", this.allOrders[i].itemsFolder));
				}
				try
				{
					// The current season's ID indexes the art list; an out-of-range ID falls back
					// to the first image.
					this.allOrders[i].art = list[SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID];
				}
				catch
				{
					this.allOrders[i].art = list[0];
				}
			}
		}
		catch
		{
		}
	}

	// Token: 0x06000760 RID: 1888 RVA: 0x0001FF88 File Offset: 0x0001E188
	public Texture2D GetArt(string _itemsFolder)
	{
		List<Texture2D> list = null;
		// A missing key leaves list null, so the fallback indexing throws to the caller.
		if (!this.orderTextures.TryGetValue(_itemsFolder, out list))
		{
			Debug.Log(string.Format("No art for {0} was set!", _itemsFolder));
		}
		Texture2D result;
		try
		{
			result = list[SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID];
		}
		catch
		{
			result = list[0];
		}
		return result;
	}

	// Token: 0x06000761 RID: 1889 RVA: 0x0001FFF0 File Offset: 0x0001E1F0
	public Texture2D GetItemArt(string _itemsFolder)
	{
		Texture2D result = null;
		if (!this.itemTextures.TryGetValue(_itemsFolder, out result))
		{
			Debug.Log(string.Format("No art for {0} was set!", _itemsFolder));
		}
		return result;
	}

	// Token: 0x06000762 RID: 1890 RVA: 0x00020023 File Offset: 0x0001E223
	public void AddOrder(ComplexOrder order)
	{
		// Keeps each order in the current list at most once.
		if (!this.currentOrders.Contains(order))
		{
			this.currentOrders.Add(order);
		}
	}

	// Token: 0x06000763 RID: 1891 RVA: 0x0002003F File Offset: 0x0001E23F
	public void RemoveOrder(ComplexOrder order)
	{
		this.currentOrders.Remove(order);
	}

	// Token: 0x0400055C RID: 1372
	public List<ComplexOrder> allOrders = new List<ComplexOrder>();

	// Token: 0x0400055D RID: 1373
	public List<ComplexOrder> currentOrders = new List<ComplexOrder>();

	// Token: 0x0400055E RID: 1374
	public Dictionary<string, List<Texture2D>> orderTextures = new Dictionary<string, List<Texture2D>>();

	// Token: 0x0400055F RID: 1375
	public Dictionary<string, Texture2D> itemTextures = new Dictionary<string, Texture2D>();

	// Token: 0x04000560 RID: 1376
	public Dictionary<string, List<Texture2D>> itemsArtTextures = new Dictionary<string, List<Texture2D>>();
}
