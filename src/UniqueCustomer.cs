/*
 * Decides whether a one-off customer may appear by combining its own spawned flag and requirement
 * flags with game state from GameHandler, PlotHandler and ComplexOrdersHandler.
 */
using System;
using UnityEngine;

[System.Serializable]
public class UniqueCustomer
{
    public string name;
    public int modifierType;
    public bool spawned;
    public bool needsGrindstone;
    public bool needsShop;
    public bool needsWood;
    public int minTime = 800;
    public int maxTime = 2000;
    [ES3NonSerializable] public GameObject prefab;

    public bool IsAvailable()
    {
        if (spawned)
            return false;

        if (needsGrindstone)
            if (!Singleton<GameHandler>.Instance.grindItems)
                return false;

        if (needsWood)
            if (Singleton<GameHandler>.Instance.tentLevel < 2)
                return false;

        if (needsShop)
            if (SerializedSingleton<PlotHandler>.Instance.GetChoice(0, "AntonioOrder") == PlotStatus.NONE)
                return false;

        // A name containing any of these four substrings is never available; the next check blocks
        // a customer whose name matches a complex order's itemsFolder until that order has had a
        // customer.
        if (name != null)
            if (name.Contains("John") || name.Contains("Mandarinian") || name.Contains("ParryHotter") || name.Contains("Sam"))
                return false;

        if (SerializedSingleton<ComplexOrdersHandler>.Instance.allOrders.Find(x => x.itemsFolder == name) != null &&
            !SerializedSingleton<ComplexOrdersHandler>.Instance.allOrders.Find(x => x.itemsFolder == name).HadCustomer())
            return false;

        return true;
    }
}
