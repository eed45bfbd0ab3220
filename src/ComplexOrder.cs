/*
 * Builds a multi-item order from an NPC's item list and tracks it. Initialize sets the items,
 * coins and fame. Accept pushes the items into GameHandler's list and registers the order with
 * ComplexOrdersHandler. IsComplete checks every item, and GiveReward pays out. HadCustomer lets
 * one order wait on another order, found by items folder. The text methods return localized
 * display strings.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class ComplexOrder
{
    public int coins, fameCount;
    public List<Item> orderItems = new List<Item>();

    public bool accepted;

    /// <summary>
    /// Items folder of another order that must be complete first. Empty means there is no
    /// prerequisite.
    /// </summary>
    public string hadCustomer = "";

    public Texture2D art, itemArt;
    public List<Texture2D> itemsArt;
    public NPCScript customer;
    public string startingDialogue = string.Empty, completeDialogue = string.Empty, failDialogue = string.Empty;
    public string itemsFolder;
    public string orderDescription;

    /// <summary>
    /// Must run after customer and itemsFolder are set, since both are read here.
    /// </summary>
    public void Initialize()
    {
        orderItems.Clear();
        foreach (var item in customer.items)
        {
            // Skips items whose name and description both match one already added, so duplicates
            // in the customer's list appear once. Each kept item is a copy.
            if (orderItems.Find(x => x.name == item.name && x.description == item.description) == null)
            {
                orderItems.Add(item.Copy());
            }
        }

		// Matching is by substring. Any folder containing one of these names takes the last item's
		// cost instead of the sum of all costs.
		if (!(itemsFolder.Contains("Batman") || itemsFolder.Contains("Dracula") || itemsFolder.Contains("Emmet") || itemsFolder.Contains("Altair") || itemsFolder.Contains("Walter") || itemsFolder.Contains("Sherlock") || itemsFolder.Contains("Dante") || itemsFolder.Contains("Bloodborne") || itemsFolder.Contains("Witcher") || itemsFolder.Contains("GOW") || itemsFolder.Contains("Dude") || itemsFolder.Contains("John") || itemsFolder.Contains("Mandarinian") || itemsFolder.Contains("ParryHotter") || itemsFolder.Contains("Sam") || itemsFolder.Contains("Death") || itemsFolder.Contains("Diniana") || itemsFolder.Contains("Tugs") || itemsFolder.Contains("Doctor") || itemsFolder.Contains("Dangalf")))
		{
            foreach (var item in orderItems)
            {
                coins += item.cost;
            }
        }
        else
        {
            // Needs at least one item, since an empty list would throw here.
            coins = orderItems[orderItems.Count - 1].cost;
        }

        // Fame is the item count clamped to 3–5: one item gives 3, four give 4, seven give 5.
        fameCount = orderItems.Count;
        if (fameCount < 3)
        {
            fameCount = 3;
        }
        else if (fameCount > 5)
        {
            fameCount = 5;
        }

        // A failing dialogue load is logged, not rethrown, so initialization still completes.
        try
        {
            if (startingDialogue != string.Empty)
            {
                Singleton<DialogueManager>.Instance.LoadDialogue(startingDialogue, true);
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
            Debug.Log(string.Format("{0} doesn't have a starting dialogue!", customer.itemsFolder));
        }
    }

    public bool HadCustomer()
    {
        if (hadCustomer == "")
        {
            return true;
        }
        else
        {
            return SerializedSingleton<ComplexOrdersHandler>.Instance.allOrders.Find(x => x.itemsFolder == hadCustomer).IsComplete();
        }
    }

    public bool IsComplete()
    {
        if (accepted)
        {
            foreach (var item in orderItems)
            {
                if (!item.finished)
                {
                    return false;
                }
            }
            // An accepted order with no items is not complete.
            if (orderItems.Count > 0)
            {
                return true;
            }
        }
        return false;
    }

    public void GiveReward()
    {
        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, coins, true);
        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, fameCount, true);
    }

    public void Accept()
    {
        // The accepted flag keeps a repeat call from adding the items twice.
        if (!accepted)
        {
            foreach (var item in orderItems)
            {
                Singleton<GameHandler>.Instance.items.Add(item);
            }
            accepted = true;
            SerializedSingleton<ComplexOrdersHandler>.Instance.AddOrder(this);
        }
    }

    public void Decline()
    {
        if (accepted)
        {
            // Finished items stay in GameHandler's list; only unfinished ones are removed.
            foreach (var item in orderItems)
            {
                if (!item.finished)
                {
                    Singleton<GameHandler>.Instance.items.Remove(item);
                }
            }
            SerializedSingleton<ComplexOrdersHandler>.Instance.RemoveOrder(this);
        }
    }

    public string Client()
    {
        return string.Format("<color=#77091D>{0}</color>", L.G(customer.name));
    }

    public string OrderText()
    {
        return L.G(orderDescription);
    }

    public string Reward()
    {
        // The format string itself is localized, so translations must keep both placeholders.
        return string.Format(L.G("Coins: <color=#77091D>{0}</color>, fame: <color=#77091D>{1}.</color>"), coins, fameCount);
    }
}
