/*
 * Accumulates order results for one customer title, counting each added item as a success or a
 * failure. A success adds the item's cost to total gain and its value to wood or ingot spending by
 * item type, then recomputes the average over successful items only. items and checkFailed grow
 * together, so index x in both lists refers to the same order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class Statistics
{
    public Titles owner;
    public string name;
    public int totalGain;
    public int averageGain;
    public int totalSpentIngots;
    public int totalSpentWood;
    public int successfulOrders;
    public int failedOrders;
    public List<Item> items = new List<Item>();
    public List<bool> checkFailed = new List<bool>();

    public Statistics() { }
    public Statistics(Item i, bool failed)
    {
        AddItem(i, failed);

        // AddItem has already set owner from the item's owner title, so the switch picks the
        // display name for that title; tutorial and unique owners leave name unset.
        switch (owner)
        {
            case Titles.PEASANT:
                name = L.G("Peasant");
                break;
            case Titles.SOLDIER:
                name = L.G("Soldier");
                break;
            case Titles.KNIGHT:
                name = L.G("Knight");
                break;
            case Titles.HUNTER:
                name = L.G("Hunter");
                break;
            case Titles.MONK:
                name = L.G("Monk");
                break;
            case Titles.WITCH:
                name = L.G("Witch");
                break;
            case Titles.MERCHANT:
                name = L.G("Merchant");
                break;
            case Titles.CAMPAIGNMERCHANT:
                name = L.G("Merchant");
                break;
            case Titles.MIXEDMERCHANT:
                name = L.G("Sir Philip");
                break;
            case Titles.VLAD:
                name = L.G("VladBarber");
                break;
            case Titles.READER:
                name = L.G("Scholar");
                break;
            case Titles.TUTORIALMERCHANT:
            case Titles.UNIQUE:
                break;
        }
    }

    public void AddItem(Item i, bool failed)
    {
        items.Add(i);

        if (failed)
        {
            failedOrders++;
            checkFailed.Add(true);
        }
        else
        {
            successfulOrders++;
            totalGain += i.cost;

            if (i.type == ItemTypes.WOODEN)
                totalSpentWood += i.value;
            if (i.type == ItemTypes.STEEL)
                totalSpentIngots += i.value;

            checkFailed.Add(false);
            CountAverage();
        }

        // owner is overwritten on every call, so it reflects the most recently added item.
        owner = i.owner.title;
    }

    void CountAverage()
    {
        averageGain = 0;
        int countFails = 0;
        for (int x = 0; x < items.Count; x++)
            if (!checkFailed[x])
                averageGain += items[x].cost;
            else
                countFails++;
        // This is only reached after a success, so the divisor is at least 1; successful costs 30
        // and 50 plus one failure give (30+50)/2 = 40, and integer division truncates any
        // remainder.
        averageGain /= (items.Count - countFails);
    }
}
