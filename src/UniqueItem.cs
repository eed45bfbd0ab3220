/*
 * Describes a one-off purchasable item tied either to an order NPC found by customerTitle or, when
 * that title is empty, to a quest by questID.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UniqueItem
{
    public string customerTitle;
    public Texture2D picture;
    public string name;
    public string description;
    public int price;
    public bool bought;
    public int questID;

    public string Title() 
    { 
        return L.G(name); 
    }

    public int Price()
    {
        // Failing the AntonioOrder plot choice adds 25 percent and floors the result, so a price
        // of 99 becomes 123.
        if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "AntonioOrder") == PlotStatus.FAILED)
            return Mathf.FloorToInt(price * 1.25f);
        return price; 
    }

    public override string ToString() 
    { 
        return L.G(description); 
    }

    public NPCScript GetCustomer()
    {
        if (customerTitle != null && customerTitle != string.Empty)
            return Singleton<GameHandler>.Instance.FindOrderNPC(customerTitle);
        return null;
    }

    public bool IsAvailable()
    {
        if (bought)
            return false;

        if (customerTitle != null && customerTitle != string.Empty)
            return Singleton<GameHandler>.Instance.FindOrderNPC(customerTitle) != null;

        return SerializedSingleton<QuestsHandler>.Instance.QuestExists(questID);
    }

    public bool ThisOrder(string _itemTitle = "", int ID = -1)
    {
        // Only whether _itemTitle is non-empty matters, not its value. When ID is given, the check
        // uses this item's own questID, and a bought item never matches.
        if (_itemTitle != "" && customerTitle != null && customerTitle != string.Empty)
            return Singleton<GameHandler>.Instance.FindOrderNPC(customerTitle) != null && !bought;

        if (ID != -1)
            return SerializedSingleton<QuestsHandler>.Instance.QuestExists(questID) && !bought;

        return false;
    }
}
