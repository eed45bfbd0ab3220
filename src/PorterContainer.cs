/*
 * Holds a batch of goods, equipment, books and unique items and settles it in one of two ways.
 * AddResources delivers everything into the game and fills matching furniture; ClearCashback pays
 * its value back through MoneyAdder. Both end with the lists emptied. PriceCount gives the total
 * ClearCashback refunds, and the count methods total count times GetAmount for each resource type.
 */
using System.Collections.Generic;
using UnityEngine;

public class PorterContainer : MonoBehaviour
{
    public List<Good> goods = new List<Good>();
    public List<Equipment> equipmentList = new List<Equipment>();
    public List<Book> books = new List<Book>();
    public List<UniqueItem> uniqueItems = new List<UniqueItem>();

    public void AddResources()
    {
        foreach (var equipment in equipmentList)
        {
            Singleton<GameHandler>.Instance.AddItem(equipment);
        }
        foreach (var good in goods)
        {
            // The full amount is added here; the furniture filling below does not limit it, and
            // units that find no free space stay added.
            SerializedSingleton<ResourcesAdder>.Instance.AddResources(good.GetResourcesType(), good.count * good.GetAmount(), true);
            if (good.GetResourcesType() == ResourcesType.ORE)
            {
                GameObject[] crates = GameObject.FindGameObjectsWithTag("crate");
                // Fills chest-state crates in the order FindGameObjectsWithTag returns them, each
                // up to maxCapacity. E.g. 25 ore with free space 10 then 20 fills the first and
                // puts 15 in the second; any surplus goes to no crate.
                int oreToCrate = good.count * good.GetAmount();
                int cratesFreeSpace = 0;
                foreach (var crate in crates)
                {
                    FurnitureScript furnScript = crate.GetComponent<FurnitureScript>();
                    if (furnScript.state == FurnitureTypes.CHEST && furnScript.capacity < furnScript.maxCapacity && oreToCrate > 0)
                    {
                        cratesFreeSpace = furnScript.maxCapacity - furnScript.capacity;
                        if (oreToCrate >= cratesFreeSpace)
                        {
                            furnScript.capacity += cratesFreeSpace;
                            oreToCrate -= cratesFreeSpace;
                        }
                        else
                        {
                            furnScript.capacity += oreToCrate;
                            oreToCrate = 0;
                        }
                        furnScript.SetSprite();
                    }
                }
            }
            if (good.GetResourcesType() == ResourcesType.LOGS)
            {
                GameObject[] rackes = GameObject.FindGameObjectsWithTag("lograck");
                int logToRack = good.count * good.GetAmount();
                int ractFreeSpace = 0;
                foreach (var racket in rackes)
                {
                    FurnitureScript furnScript = racket.GetComponent<FurnitureScript>();
                    // Log racks are filled the same way, but without the furniture-state check.
                    if (furnScript.capacity < furnScript.maxCapacity && logToRack > 0)
                    {
                        ractFreeSpace = furnScript.maxCapacity - furnScript.capacity;
                        if (logToRack >= ractFreeSpace)
                        {
                            furnScript.capacity += ractFreeSpace;
                            logToRack -= ractFreeSpace;
                        }
                        else
                        {
                            furnScript.capacity += logToRack;
                            logToRack = 0;
                        }
                        furnScript.SetSprite();
                    }
                }
            }
        }
        foreach (var uniqueItem in uniqueItems)
        {
            Singleton<GameHandler>.Instance.AddUniqueItem(uniqueItem);
        }
        // Each book goes to the first bookshelf holding no book of its bookType and is linked back
        // to that shelf; if every shelf has one, the book is placed nowhere.
        GameObject[] bookshelves = GameObject.FindGameObjectsWithTag("bookshelf");
        foreach (var book in books)
        {
            foreach (var bookshelf in bookshelves)
            {
                if (bookshelf.GetComponent<FurnitureScript>().books.Find(x => x.bookType == book.bookType) == null)
                {
                    book.bookshelf = bookshelf.GetComponent<FurnitureScript>();
                    bookshelf.GetComponent<FurnitureScript>().books.Add(book);
                    break;
                }
            }
        }

        SerializedSingleton<InterfaceHandler>.Instance.UpdateEquipment();
        // Empties the container after delivery, so a second call adds nothing.
        Clear();        
    }

    public void AddEquipment(Equipment _tool)
    {
        // Copies the tool's fields into a new Equipment, so later changes to the caller's object
        // don't reach the list.
        Equipment toAdd = new Equipment(_tool.equipmentType, _tool.workBonus, _tool.mineBonus, _tool.fightBonus,
            _tool.meltBonus, _tool.grindBonus, _tool.price, _tool.texture, _tool.description, _tool.title);

        equipmentList.Add(toAdd);
    }

    public bool Contains(GoodTypes type)
    {
        return goods.Find(x => x.goodType == type) != null;
    }

    public int OreCount()
    {
        int res = 0;
        foreach(var good in goods)
        {
            if (good.GetResourcesType() == ResourcesType.ORE)
            {
                // Each good adds count times its per-unit amount, e.g. count 3 with amount 5 adds
                // 15.
                res = res + good.count * good.GetAmount();
            }
        }
        return res;
    }
    public int IngotsCount()
    {
        int res = 0;
        foreach(var good in goods)
        {
            if (good.GetResourcesType() == ResourcesType.INGOTS)
            {
                res = res + good.count * good.GetAmount();
            }
        }
        return res;
    }
    public int WoodCount()
    {
        int res = 0;
        foreach(var good in goods)
        {
            if (good.GetResourcesType() == ResourcesType.WOOD)
            {
                res = res + good.count * good.GetAmount();
            }
        }
        return res;
    }

    public int LogsCount()
    {
        int res = 0;
        foreach (var good in goods)
        {
            if (good.GetResourcesType() == ResourcesType.LOGS)
            {
                res = res + good.count * good.GetAmount();
            }
        }
        return res;
    }

    public int FoodCount()
    {
        int res = 0;
        foreach(var good in goods)
        {
            if (good.GetResourcesType() == ResourcesType.FOOD)
            {
                res = res + good.count * good.GetAmount();
            }
        }
        return res;
    }
    public int BooksCount()
    {
        return books.Count;
    }

    public int PriceCount()
    {
        int res = 0;
        for (int i = 0; i < goods.Count; i++)
        {
            // Uses the same terms ClearCashback refunds: price times count for goods and
            // equipment, price for each book and Price() for each unique item.
            res += goods[i].GetPrice()*goods[i].count;
        }
        for(int i=0; i<equipmentList.Count; i++)
        {
            res += equipmentList[i].count * equipmentList[i].price;
        }
        for(int i=0; i<books.Count; i++)
        {
            res += books[i].price;
        }
        for(int i=0; i<uniqueItems.Count; i++)
        {
            res += uniqueItems[i].Price();
        }

        return res;
    }

    public void ClearCashback()
    {
        for (int i = 0; i < goods.Count; i++)
        {
            // Pays each entry back before clearing, so the total paid equals PriceCount() taken
            // just before the call.
            Singleton<GameHandler>.Instance.MoneyAdder(goods[i].GetPrice() * goods[i].count);
            // Resets the count to 1 as Clear does, so a Good object still referenced elsewhere is
            // left with a count of 1.
            goods[i].count = 1;
        }
        goods.Clear();
        
        for(int i=0; i<equipmentList.Count; i++)
        {
            Singleton<GameHandler>.Instance.MoneyAdder(equipmentList[i].count * equipmentList[i].price);
            equipmentList[i].count = 1;
        }

        for(int i=0; i<books.Count; i++)
        {
            Singleton<GameHandler>.Instance.MoneyAdder(books[i].price);
        }

        for(int i=0; i<uniqueItems.Count; i++)
        {
            Singleton<GameHandler>.Instance.MoneyAdder(uniqueItems[i].Price());
        }

        equipmentList.Clear();
        books.Clear();
        uniqueItems.Clear();
    }

    /// <summary>
    /// Drops everything without payment; goods get count 1 before removal, while equipment counts
    /// are left unchanged.
    /// </summary>
    public void Clear()
    {
        equipmentList.Clear();
        foreach (Good good in goods)
        {
            good.count = 1;
        }
        goods.Clear();
        books.Clear();
        uniqueItems.Clear();
    }

}
