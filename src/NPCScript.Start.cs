/*
 * Sets up an NPC visitor when its scene object starts. A new NPC picks a faction, loads item
 * definitions and textures from JSON resources, rolls an item category and builds the items it
 * will ask for. It then picks a portrait, waiting timers, a trade roll and a debt timer, and sets
 * isSave so this setup runs only once. A restored NPC only rebuilds textures from stored IDs and
 * its portrait. Both paths then fill any empty dialogue lists and apply volume. QueueSetter turns
 * the NPC's index in the shared GameHandler queue into a door position, so the NPC must be added
 * to that queue before QueueSetter runs.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Steamworks;
using System;
using System.Linq;
using TMPro;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine.Playables;
using UnityEngine.EventSystems;

public partial class NPCScript : SerializedMonoBehaviour
{
    /// <summary>
    /// Branches on isSave. False means a fresh NPC whose random choices are made here. True means
    /// the fields already hold saved values, so only texture objects, portrait and arrival flags
    /// are rebuilt. The dialogue loading and SetSound at the end run in both cases.
    /// </summary>
    void Start()
    {
        if (npcBar != null)
        {
            // Needs a scene object named WorldCanvas, because the bar is parented to that object's
            // transform.
            npcBarThis = Instantiate(npcBar, GameObject.Find("WorldCanvas").transform);
            npcBarThis.Initialize(this);
        }
        if (!isSave)
        {
            InitComponents();
            if (title != Titles.CAMPAIGNMERCHANT && title != Titles.UNIQUE)
            {
                // Campaign merchants and unique NPCs stay out of the shared queue. QueueSetter,
                // called near the end of this branch, finds this NPC's slot in that list, so the
                // Add has to come first.
                Singleton<GameHandler>.Instance.queue.Add(this);
            }
            // A faction assigned before Start, marked by factionSet, skips the whole selection
            // below and is kept.
            if (!factionSet)
            {
                if (Singleton<GameHandler>.Instance.IsFair())
                {
                    // On a fair without guessing, monks take factions slot 3, witches take slot 4,
                    // and every other title takes the current faction.
                    if (!guessing)
                    {
                        if (title == Titles.MONK)
                        {
                            faction = Singleton<FactionScript>.Instance.factions[3];
                        }
                        else if (title == Titles.WITCH)
                        {
                            faction = Singleton<FactionScript>.Instance.factions[4];
                        }
                        else
                        {
                            faction = Singleton<FactionScript>.Instance.currentFaction;
                        }
                    }
                    else
                    {
                        // When guessing on the second fair, only monks and witches are given a
                        // faction here. Other titles keep whatever faction they already hold.
                        if (Singleton<GameHandler>.Instance.IsSecondFair())
                        {
                            if (title == Titles.MONK)
                            {
                                faction = Singleton<FactionScript>.Instance.factions[3];
                            }
                            else if (title == Titles.WITCH)
                            {
                                faction = Singleton<FactionScript>.Instance.factions[4];
                            }

                        }
                    }
                }
                else if (Singleton<GameHandler>.Instance.IsChristmas() || title == Titles.CUSTOMER || title == Titles.HUNTER)
                {
                    if (Singleton<GameHandler>.Instance.IsChristmas())
                    {
                        if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(5))
                        {
                            // Random.Range(1, 101) returns 1 to 100, so a value of 50 or less
                            // gives bandits half of the time while quest 5 exists. The integer
                            // Range(0, 2) excludes its upper bound, so the other outcome is slot 0
                            // or 1.
                            faction = UnityEngine.Random.Range(1, 101) <= 50 ? Singleton<FactionScript>.Instance.GetFaction("Bandits") : Singleton<FactionScript>.Instance.factions[UnityEngine.Random.Range(0, 2)];
                        }
                        else
                        {
                            faction = Singleton<FactionScript>.Instance.factions[UnityEngine.Random.Range(0, 2)];
                        }
                    }
                    else
                    {
                        // With a no-bandit modifier the slot is drawn from 0 to 1. Otherwise it is
                        // drawn from 0 to 2, which adds slot 2 as a possible result.
                        faction = Singleton<FactionScript>.Instance.factions[SerializedSingleton<DayNightHandler>.Instance.currentModifier.NoBandits() ? UnityEngine.Random.Range(0, 2) : UnityEngine.Random.Range(0, 3)];
                    }
                }
                else
                {
                    // The current faction's enum is mapped to a faction looked up by name. Any
                    // other enum value leaves faction unchanged. The title checks that follow run
                    // in order and overwrite that result, so a merchant always ends on random slot
                    // 0 or 1.
                    switch (Singleton<FactionScript>.Instance.currentFaction.faction)
                    {
                        case FactionsEnum.FRANCE: faction = Singleton<FactionScript>.Instance.GetFaction("France"); break;
                        case FactionsEnum.ENGLAND: faction = Singleton<FactionScript>.Instance.GetFaction("England"); break;
                        case FactionsEnum.BANDITS: faction = Singleton<FactionScript>.Instance.GetFaction("Bandits"); break;
                    }
                    if (title == Titles.MERCHANT)
                    {
                        faction = Singleton<FactionScript>.Instance.factions[UnityEngine.Random.Range(0, 2)];
                    }
                    if (title == Titles.MONK)
                    {
                        faction = Singleton<FactionScript>.Instance.GetFaction("Church");
                    }
                    if (title == Titles.WITCH)
                    {
                        faction = Singleton<FactionScript>.Instance.GetFaction("HcWPjSstwqBpNNxJ");
                    }
                }
            }
            // Soldiers become mercenaries only while the day's modifier carries the mercenaries
            // title.
            if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.MERCENARIES && title == Titles.SOLDIER)
            {
                mercenary = true;
            }
            if (!Singleton<GameHandler>.Instance.IsFair())
            {
                // STEEL is only the starting value outside fairs. Further down, the rolled
                // category replaces it for every non-fair NPC that is not a campaign merchant or
                // unique.
                itemType = ItemTypes.STEEL;
            }
            int itemTypeContinuation = 0;
            // Integer Range(0, 101) gives 0 to 100, which is 101 outcomes. The thresholds below
            // compare against this single roll.
            int itemTypeRNG = UnityEngine.Random.Range(0, 101);
            // A campaign merchant gets 15 fixed steel items in three groups of five, tied to quest
            // groups 1, 2 and 3. The indices i, 5+i and 10+i point at the item just added only if
            // items was empty before this loop.
            if (title == Titles.CAMPAIGNMERCHANT)
            {
                for (int i = 0; i < 5; i++)
                {
                    items.Add(new Item(names[0], ItemTypes.STEEL, 10, 2, produceTime, this, ItemsTextures.GetID(itemTextures[3]), -1));
                    items[i].SetQuest(SerializedSingleton<QuestsHandler>.Instance.GetAllQuests(1));
                }
                for (int i = 0; i < 5; i++)
                {
                    items.Add(new Item(names[1], ItemTypes.STEEL, 10, 3, produceTime, this, ItemsTextures.GetID(itemTextures[4]), -1));
                    items[5 + i].SetQuest(SerializedSingleton<QuestsHandler>.Instance.GetAllQuests(2));
                }
                for (int i = 0; i < 5; i++)
                {
                    items.Add(new Item(names[2], ItemTypes.STEEL, 10, 4, produceTime, this, ItemsTextures.GetID(itemTextures[5]), -1));
                    items[10+i].SetQuest(SerializedSingleton<QuestsHandler>.Instance.GetAllQuests(3));
                }

            }
            else
            {
                ironItems.Clear();
                woodenItems.Clear();
                // Customers, hunters, soldiers and knights load Christmas iron items on Christmas
                // or under a Christmas modifier. The path is "Items/" + itemsFolder + "/" +
                // phrasesPath + "IronItems". For example, with phrasesPath "P/" it becomes
                // Items/<folder>/P/IronItems.
                if ((title == Titles.CUSTOMER || title == Titles.HUNTER || title == Titles.SOLDIER || title == Titles.KNIGHT)
                    && (Singleton<GameHandler>.Instance.IsChristmas() || SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.CHRISTMAS))
                {
                    ironItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/" + SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath + "IronItems"));
                }
                else if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.HasItems()
                    && title != Titles.CAMPAIGNMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.TUTORIALMERCHANT && title != Titles.UNIQUE && title != Titles.VLAD)
                {
                    List<Texture2D> textures = new List<Texture2D>();
                    try
                    {
                        ironItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/" + SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath + "IronItems"));
                        // The out variable textures is reused by every TryGetValue lookup in this
                        // branch, so its value before each lookup does not matter.
                        if (!eventSmallTextures.TryGetValue(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle(), out textures))
                        {
                            Debug.Log("No small textures for this event found: " + SerializedSingleton<DayNightHandler>.Instance.currentModifier.name);
                        }
                        else
                        {
                            // Clear empties the old list object before the dictionary entry is
                            // pointed at the event list. Any other holder of that old list
                            // therefore also sees it empty.
                            smallTextures[faction.faction].Clear();
                            smallTextures[faction.faction] = textures;
                        }
                    }
                    catch (Exception)
                    {
                        Debug.Log(String.Format("This character doesn't have iron items for event: {0}", itemsFolder));
                        ironItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/IronItems"));
                    }
                    try
                    {
                        woodenItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/" + SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath + "WoodenItems"));
                        if(!eventWoodenItemTextures.TryGetValue(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle(), out textures))
                        {
                            Debug.Log("No small textures for this event found: " + SerializedSingleton<DayNightHandler>.Instance.currentModifier.name);
                        }
                        else
                        {
                            // The faction's wooden texture entry is replaced by the event list
                            // without clearing the old one.
                            woodenTextures[faction.faction] = textures;
                        }
                    }
                    catch (Exception)
                    {
                        Debug.Log(String.Format("This character doesn't have wooden items for event: {0}", itemsFolder));
                        woodenItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/WoodenItems"));
                    }
                    try
                    {
                        ironPartItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/" + SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath + "MixedIronParts"));
                        woodenPartItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/" + SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath + "MixedWoodenParts"));
                        // These lists are cleared before TryGetValue. On a missed key, each one
                        // is refilled from the faction textures instead.
                        itemTextures.Clear();
                        ironParts.Clear();
                        woodenParts.Clear();
                        woodenItemTextures.Clear();
                        // Each of the four lookups falls back to the faction's default list. Each
                        // target list therefore ends up holding event textures where they exist
                        // and faction textures where they do not. If either part-item load above
                        // throws, control jumps to the catch before these clears run, so the four
                        // texture lists keep their earlier contents.
                        if (!eventItemTextures.TryGetValue(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle(), out textures))
                        {
                            Debug.Log("No item textures for this event found: " + SerializedSingleton<DayNightHandler>.Instance.currentModifier.name);
                            textures = itemFactionTextures[faction.faction];
                        }
                        itemTextures.AddRange(textures);
                        if (!eventWoodenItemTextures.TryGetValue(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle(), out textures))
                        {
                            Debug.Log("No wooden textures for this event found: " + SerializedSingleton<DayNightHandler>.Instance.currentModifier.name);
                            textures = woodenTextures[faction.faction];
                        }
                        woodenItemTextures.AddRange(textures);
                        if (!eventIronParts.TryGetValue(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle(), out textures))
                        {
                            Debug.Log("No iron parts textures for this event found: " + SerializedSingleton<DayNightHandler>.Instance.currentModifier.name);
                            textures = ironFactionParts[faction.faction];
                        }
                        ironParts.AddRange(textures);
                        if (!eventWoodenParts.TryGetValue(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle(), out textures))
                        {
                            Debug.Log("No wooden parts textures for this event found: " + SerializedSingleton<DayNightHandler>.Instance.currentModifier.name);
                            textures = woodenFactionParts[faction.faction];
                        }
                        woodenParts.AddRange(textures);
                    }
                    catch (Exception)
                    {
                        Debug.Log(String.Format("This character doesn't have iron items for event: {0}", itemsFolder));
                        // The fallback reloads only the part items from the plain folder and does
                        // not touch the texture lists.
                        ironPartItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/MixedIronParts"));
                        woodenPartItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/MixedWoodenParts"));
                    }
                }
                else //DEFAULT ITEMS
                {
                    if (title == Titles.UNIQUE)
                    {
                        // Unique NPCs read from the ComplexOrders subfolder and skip part items
                        // and texture copying.
                        ironItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/ComplexOrders/" + itemsFolder + "/IronItems"));
                        woodenItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/ComplexOrders/" + itemsFolder + "/WoodenItems"));
                    }
                    else
                    {
                        ironItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/IronItems"));
                        woodenItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/WoodenItems"));
                        // Part items are optional here and any load failure is swallowed. Iron
                        // parts may still have loaded when the wooden load fails.
                        try
                        {
                            ironPartItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/MixedIronParts"));
                            woodenPartItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/" + itemsFolder + "/MixedWoodenParts"));
                        }
                        catch
                        {

                        }
                        // The NPC's texture lists are refilled element by element from the
                        // per-faction defaults. Later changes to these lists therefore do not
                        // alter the faction lists they were copied from.
                        if (title != Titles.CAMPAIGNMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.TUTORIALMERCHANT && title != Titles.VLAD)
                        {
                            itemTextures.Clear();
                            ironParts.Clear();
                            woodenParts.Clear();
                            woodenItemTextures.Clear();
                            foreach (Texture2D text in itemFactionTextures[faction.faction])
                            {
                                itemTextures.Add(text);
                            }
                            foreach (Texture2D text in ironFactionParts[faction.faction])
                            {
                                ironParts.Add(text);
                            }
                            foreach (Texture2D text in woodenFactionParts[faction.faction])
                            {
                                woodenParts.Add(text);
                            }
                            foreach (Texture2D text in woodenTextures[faction.faction])
                            {
                                woodenItemTextures.Add(text);
                            }
                        }
                    }
                }
                // Below tent level 2, iron items with a nonzero modifierType are dropped unless
                // the modifier is Christmas. Their small textures are dropped as well. Textures
                // are taken by IndexOf during the first pass, before anything is removed, so the
                // indices are the original ones. Example: items [a, b, c] with b flagged become
                // [a, c], and textures [t0, t1, t2] become [t0, t2].
                if (Singleton<GameHandler>.Instance.tentLevel < 2) // remove event items if no shop
                {
                    List<Item> toDelete = new List<Item>();
                    List<Texture2D> deleteText = new List<Texture2D>();
                    foreach (Item item in ironItems)
                    {
                        if (item.modifierType != 0 && SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() != GlobalTitles.CHRISTMAS)
                        {
                            toDelete.Add(item);
                            deleteText.Add(smallTextures[faction.faction][ironItems.IndexOf(item)]);
                        }
                    }
                    foreach (Item item in toDelete)
                    {
                        ironItems.Remove(item);
                    }
                    foreach (Texture2D text in deleteText)
                    {
                        smallTextures[faction.faction].Remove(text);
                    }
                    
                }
                // For a unique NPC, an iron item whose name GameHandler already knows is reused as
                // a unique item. Otherwise amount + 1 copies are added, because q runs from 0 to
                // amount inclusive; an amount of 2 gives 3 copies. Each copy takes its texture
                // from christmasItemTextures at the same index i.
                if (title == Titles.UNIQUE)
                {
                    for (int i = 0; i < ironItems.Count; i++)
                    {
                        if (Singleton<GameHandler>.Instance.GetUniqueItem(ironItems[i].name) != null)
                        {
                            uniqueItems.Add(Singleton<GameHandler>.Instance.GetUniqueItem(ironItems[i].name));
                        }
                        else
                        {
                            for (int q = 0; q <= ironItems[i].amount; q++)
                            {
                                Item item = ironItems[i].Copy();
                                item.InitializeItem(this, ItemsTextures.GetID(christmasItemTextures[i]), 0, (int)item.type, -1);
                                items.Add(item);
                            }
                        }
                    }
                    for (int i = 0; i < woodenItems.Count; i++)
                    {
                        // Wooden items also add amount + 1 copies each. Their value is kept and
                        // they take the wooden texture at the same index.
                        for (int q = 0;q <= woodenItems[i].amount; q++)
                        {
                            Item item = woodenItems[i].Copy();
                            item.InitializeItem(this, ItemsTextures.GetID(woodenItemTextures[i]), item.value, 1, -1);
                            items.Add(item);
                        }
                    }
                }
                else
                {
                    List<Item> toDelete = new List<Item>();
                    foreach (Item item in ironItems)
                    {
                        // An iron item whose faction string is empty is kept for any faction. An
                        // item naming a different faction is removed.
                        if (item.faction != "" && item.faction != faction.name)
                        {
                            toDelete.Add(item);
                        }
                    }
                    foreach (Item item in toDelete)
                    {
                        ironItems.Remove(item);
                    }
                    // WOODEN ITEM FOR WOODEN ITEM, RUSTY FOR RUSTY, MIX FOR MIX, STEEL FOR STEEL
                    if (Singleton<GameHandler>.Instance.woodenItems && woodenItemTextures != null && woodenItemTextures.Count > 0 && Singleton<GameHandler>.Instance.woodOpen && woodenItems != null && woodenItems.Count > 0)
                    {
                        // Rolls a category when wood is unlocked and loaded, and grind items are
                        // on with a matching texture count. The rules are: 20 or less with the
                        // shop open gives 0; 40 or less gives 1; 60 or less gives 2; 80 or less
                        // with two or more parts and the shop open gives 3; anything else gives 4.
                        // Example: a roll of 15 with the shop closed fails the first test and
                        // gives 1.
                        if (Singleton<GameHandler>.Instance.grindItems && grindItemTextures != null && grindItemTextures.Count > 0 && ironPartItems.Count == grindItemTextures[faction.faction].Count)
                        {
                            if (itemTypeRNG <= 20 && Singleton<GameHandler>.Instance.shopOpen)
                            {
                                itemTypeContinuation = 0;
                            }
                            else if (itemTypeRNG <= 40)
                            {
                                itemTypeContinuation = 1;
                            }
                            else if (itemTypeRNG <= 60)
                            {
                                itemTypeContinuation = 2;
                            }
                            else if (itemTypeRNG <= 80 && ironPartItems.Count > 1 && Singleton<GameHandler>.Instance.shopOpen)
                            {
                                itemTypeContinuation = 3;
                            }
                            else
                            {
                                itemTypeContinuation = 4;
                            }
                        }
                        else
                        {
                            // Without grind items: 33 or less with the shop open gives 0; 66 or
                            // less, or no part items at all, gives 1; otherwise 3 if the shop is
                            // open and 1 if it is not. Example: a roll of 80 with the shop closed
                            // gives 1.
                            if (itemTypeRNG <= 33 && Singleton<GameHandler>.Instance.shopOpen)
                            {
                                itemTypeContinuation = 0;
                            }
                            else if (itemTypeRNG <= 66 || ironPartItems.Count < 1)
                            {
                                itemTypeContinuation = 1;
                            }
                            else if (Singleton<GameHandler>.Instance.shopOpen)
                            {
                                itemTypeContinuation = 3;
                            }
                            else
                            {
                                itemTypeContinuation = 1;
                            }

                        }
                    }
                    else //RUSTY ITEM FOR RUSTY ITEM, STEEL FOR STEEL
                    {
                        // Without wood: when grind items are on, a roll of 50 or less with the
                        // shop open gives 0, and so does having fewer part items than grind
                        // textures; anything else gives 2. When grind items are off, the value
                        // stays 0.
                        if (Singleton<GameHandler>.Instance.grindItems && grindItemTextures != null && grindItemTextures.Count > 0)
                        {
                            if ((itemTypeRNG <= 50 && Singleton<GameHandler>.Instance.shopOpen) || ironPartItems.Count < grindItemTextures[faction.faction].Count)
                            {
                                itemTypeContinuation = 0;
                            }
                            else
                            {
                                itemTypeContinuation = 2;
                            }
                        }
                    }
                    
                    // Only non-fair days use the roll. On a fair, itemType keeps the value it
                    // already had. A mixed merchant always ends on MIXED, whatever was rolled.
                    if (!Singleton<GameHandler>.Instance.IsFair())
                    {
                        itemType = (ItemTypes)itemTypeContinuation;
                        if (title == Titles.MIXEDMERCHANT)
                        {
                            itemType = ItemTypes.MIXED;
                        }
                    }
                    int itemsIndex = 0;
                    {
                        switch (itemType)
                        {
                            // STEEL: customers, hunters, soldiers and knights at Christmas draw
                            // from fixed index bands. Bandits get 0–4, England 5–9, France 10–14,
                            // and other factions any Christmas texture, because the upper bound is
                            // exclusive. The break inside the if leaves the switch, so the generic
                            // steel item below is skipped.
                            case ItemTypes.STEEL:
                                if (title == Titles.CUSTOMER || title == Titles.HUNTER || title == Titles.SOLDIER || title == Titles.KNIGHT)
                                {
                                    if (Singleton<GameHandler>.Instance.IsChristmas() || SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.CHRISTMAS)
                                    {
                                        switch (faction.faction)
                                        {
                                            case FactionsEnum.BANDITS: itemsIndex = UnityEngine.Random.Range(0, 5); break;
                                            case FactionsEnum.ENGLAND: itemsIndex = UnityEngine.Random.Range(5, 10); break;
                                            case FactionsEnum.FRANCE: itemsIndex = UnityEngine.Random.Range(10, 15); break;
                                            default:
                                                itemsIndex = UnityEngine.Random.Range(0, christmasItemTextures.Count);
                                                break;
                                        }
                                        Item item = ironItems[itemsIndex].Copy();
                                        item.InitializeItem(this, ItemsTextures.GetID(christmasItemTextures[itemsIndex]), 0, 0, -1);
                                        items.Add(item);
                                        break;
                                    }
                                }
                                // The iron item and its small texture share one index, so
                                // ironItems and the faction's smallTextures list must stay
                                // aligned. If both fair checks were true, the later one would win
                                // and set cost 1. The father tutorial sets value 3.
                                itemsIndex = UnityEngine.Random.Range(0, ironItems.Count);
                                {
                                    Item item = ironItems[itemsIndex].Copy();
                                    item.InitializeItem(this, ItemsTextures.GetID(smallTextures[faction.faction][itemsIndex]), 0, 0, -1);
                                    if (Singleton<GameHandler>.Instance.IsFair()) item.cost = 2;
                                    if (Singleton<GameHandler>.Instance.IsSecondFair()) item.cost = 1;
                                    if (Singleton<GameHandler>.Instance.IsFatherTutorial()) item.value = 3;
                                    items.Add(item);
                                }
                                break;
                            case ItemTypes.WOODEN:
                                // The wooden item's texture comes from woodenTextures at the same
                                // index. The guessing cost of 5 on the second fair is set before
                                // InitializeItem runs.
                                itemsIndex = UnityEngine.Random.Range(0, woodenItems.Count);
                                {
                                    Item item = woodenItems[itemsIndex].Copy();
                                    if (Singleton<GameHandler>.Instance.IsSecondFair() && guessing) item.cost = 5;
                                    item.InitializeItem(this, ItemsTextures.GetID(woodenTextures[faction.faction][itemsIndex]), item.value, 1, -1);
                                    items.Add(item);
                                }

                                break;
                            case ItemTypes.RUSTY:
                                // The index is drawn from the grind texture count, not the part
                                // item count. When it is past the end of ironPartItems, the catch
                                // retries with index 0, and the texture index follows. Integer
                                // halving passes 5 as 2, and item.value is zeroed afterwards.
                                itemsIndex = UnityEngine.Random.Range(0, grindItemTextures[faction.faction].Count);
                                {
                                    Item item;
                                    try
                                    {
                                        item = ironPartItems[itemsIndex].Copy();
                                    }
                                    catch
                                    {
                                        itemsIndex = 0;
                                        item = ironPartItems[itemsIndex].Copy();
                                    }
                                    item.InitializeItem(this, ItemsTextures.GetID(grindItemTextures[faction.faction][itemsIndex]), item.value / 2, 2, ItemsTextures.GetID(grindItemTextures[faction.faction][itemsIndex]));
                                    item.value = 0;
                                    if (Singleton<GameHandler>.Instance.IsFair()) item.cost = 1;
                                    items.Add(item);
                                }
                                break;
                            case ItemTypes.MIXED:
                                if (Singleton<GameHandler>.Instance.IsSecondFair())
                                {
                                    // On the second fair, itemTextures is replaced by a fresh copy
                                    // of the faction's textures, which drops any event textures
                                    // loaded above.
                                    itemTextures = new List<Texture2D>();
                                    foreach (Texture2D text in itemFactionTextures[faction.faction])
                                    {
                                        itemTextures.Add(text);
                                    }
                                }
                                // The iron and wooden parts share one index, so woodenPartItems,
                                // both faction part lists and itemTextures need at least as many
                                // entries as ironPartItems. Both parts are initialized with the
                                // wooden part's value. Costs are 3 and 3 on a fair, and 4 and 0 on
                                // the second fair.
                                itemsIndex = UnityEngine.Random.Range(0, ironPartItems.Count);
                                {
                                    Item iitem = ironPartItems[itemsIndex].Copy();
                                    Item witem = woodenPartItems[itemsIndex].Copy();
                                    witem.InitializeItem(this, ItemsTextures.GetID(woodenFactionParts[faction.faction][itemsIndex]), witem.value, 1, ItemsTextures.GetID(itemTextures[itemsIndex]));
                                    iitem.InitializeItem(this, ItemsTextures.GetID(ironFactionParts[faction.faction][itemsIndex]), witem.value, 0, ItemsTextures.GetID(itemTextures[itemsIndex]));
                                    if (Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        iitem.cost = 3;
                                        witem.cost = 3;
                                    }
                                    if (Singleton<GameHandler>.Instance.IsSecondFair())
                                    {
                                        iitem.cost = 4;
                                        witem.cost = 0;
                                    }
                                    items.Add(iitem);
                                    items.Add(witem);
                                }
                                break;
                            case ItemTypes.MIXEDRUSTY:
                                // Builds an iron part with value + 1 together with a grind copy of
                                // the same item set to value 0. Both are added only after every
                                // setup line has succeeded, so a failure adds neither. Control
                                // then moves to the steel fallback in the catch.
                                try
                                {
                                    itemsIndex = UnityEngine.Random.Range(0, grindItemTextures[faction.faction].Count);
                                    Item iitem = ironPartItems[itemsIndex].Copy();
                                    Item witem = iitem.Copy();
                                    iitem.InitializeItem(this, ItemsTextures.GetID(ironFactionParts[faction.faction][itemsIndex]), iitem.value + 1, 0, ItemsTextures.GetID(ironFactionParts[faction.faction][itemsIndex]));
                                    witem.InitializeItem(this, ItemsTextures.GetID(grindItemTextures[faction.faction][itemsIndex]), witem.value, 2, ItemsTextures.GetID(grindItemTextures[faction.faction][itemsIndex]));
                                    witem.value = 0;
                                    if (Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        iitem.cost = 3;
                                        witem.cost = 3;
                                    }
                                    items.Add(iitem);
                                    items.Add(witem);
                                }
                                catch
                                {
                                    Debug.Log("Unable to set mixedrusty item type, setting steel type");
                                    // Any exception changes the category to STEEL and repeats the
                                    // steel selection. The break inside the Christmas test leaves
                                    // the switch early, so the generic steel item is not added as
                                    // well.
                                    itemType = ItemTypes.STEEL;
                                    if (Singleton<GameHandler>.Instance.IsChristmas() || SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.CHRISTMAS)
                                    {
                                        if (christmasItemTextures != null && christmasItemTextures.Count > 0)
                                        {
                                            switch (faction.faction)
                                            {
                                                case FactionsEnum.BANDITS: itemsIndex = UnityEngine.Random.Range(0, 5); break;
                                                case FactionsEnum.ENGLAND: itemsIndex = UnityEngine.Random.Range(5, 10); break;
                                                case FactionsEnum.FRANCE: itemsIndex = UnityEngine.Random.Range(10, 15); break;
                                                default:
                                                    itemsIndex = UnityEngine.Random.Range(0, christmasItemTextures.Count);
                                                    break;
                                            }
                                            Item item = ironItems[itemsIndex].Copy();
                                            item.InitializeItem(this, ItemsTextures.GetID(christmasItemTextures[itemsIndex]), 0, 0, -1);
                                            items.Add(item);
                                            break;
                                        }
                                    }
                                    itemsIndex = UnityEngine.Random.Range(0, ironItems.Count);
                                    {
                                        Item item = ironItems[itemsIndex].Copy();
                                        item.InitializeItem(this, ItemsTextures.GetID(smallTextures[faction.faction][itemsIndex]), 0, 0, -1);
                                        if (Singleton<GameHandler>.Instance.IsFair()) item.cost = 2;
                                        if (Singleton<GameHandler>.Instance.IsSecondFair()) item.cost = 1;
                                        if (Singleton<GameHandler>.Instance.IsFatherTutorial()) item.value = 3;
                                        items.Add(item);
                                    }
                                }
                                break;
                        }
                        // Outside fairs, only the first item's coin cost is raised to at least 1.
                        // For example, a coin cost of 0 becomes 1.
                        if (!Singleton<GameHandler>.Instance.IsFair() && items.Count > 0)
                        {
                            if (items[0].costType == CostTypes.COINS && items[0].cost < 1)
                            {
                                items[0].cost = 1; 
                            }
                        }
                    }
                }
            }
            // type is 0 to 5. It chooses the portrait variant, and for customers it also sets
            // speed and gender: French type 1 gets speed 1, and non-bandit types 2, 4 and 5 become
            // female.
            type = UnityEngine.Random.Range(0, 6);
            if (title == Titles.CUSTOMER)
            {
                if (type == 1 && faction.faction == FactionsEnum.FRANCE)
                {
                    speed = 1;
                }
                if (faction.faction != FactionsEnum.BANDITS)
                {
                    if (type == 2 || type == 4 || type == 5)
                    {
                        gender = Gender.FEMALE;
                    }
                }
            }
            if (title != Titles.TUTORIALMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.CAMPAIGNMERCHANT && title != Titles.UNIQUE && title != Titles.VLAD)
            {
                if (title == Titles.MERCHANT)
                {
                    // Merchant portraits sit one block of six lower than other titles. For faction
                    // value 2 and type 3, a merchant uses 9 while other titles use 15. Monks and
                    // witches index by type alone.
                    portrait = portraits[6 * (int)faction.faction - 6 + type];
                }
                else if (title != Titles.MONK && title != Titles.WITCH)
                {
                    portrait = portraits[6 * (int)faction.faction + type];
                }
                else
                {
                    portrait = portraits[type];
                }

            }
            if (title != Titles.CAMPAIGNMERCHANT)
            {
                if (title == Titles.UNIQUE)
                {
                    // Unique NPCs wait produceTime × 30. Others wait produceTime × 5 + 50, or × 6
                    // + 50 for rusty items. A produceTime of 10 gives 100, or 110 for rusty.
                    // Campaign merchants keep their existing timers.
                    maxWaitingTimer = waitingTimer = produceTime * 30.0f;
                }
                else
                {
                    maxWaitingTimer = waitingTimer = produceTime * ((itemType == ItemTypes.RUSTY) ? 6 : 5) + 50.0f;
                }
            }
            QueueSetter();
            if (title == Titles.CUSTOMER || title == Titles.HUNTER || title == Titles.WITCH)
            {
                // Range(1, 101) gives 1 to 100. This is a 15% trade chance for customers, hunters
                // and witches, and 40% for every other title.
                tradeable = UnityEngine.Random.Range(1, 101) <= 15;
            }
            else
            {
                tradeable = UnityEngine.Random.Range(1, 101) <= 40;
            }
            // The debt timer falls between 1800 and 2999, because the integer upper bound is
            // excluded.
            debtTimer = UnityEngine.Random.Range(1800, 3000);
            // Setting isSave makes any later Start on this object take the restore branch, so no
            // random value is rolled again.
            isSave = true;
        }
        else
        {
            dialogueText = String.Empty;

            foreach (var item in items)
            {
                // Texture objects are looked up again from their stored IDs, so the items must
                // already hold valid textureIDs.
                item.texture = ItemsTextures.Get(item.textureID);
            }
            if (arrived)
            {
                // When arrived is set, items[0] must exist. A first item that is in debt or paid
                // in vegetables clears uiArrived.
                if (items[0].InDebt())
                {
                    uiArrived = false;
                }else if (items[0].costType == CostTypes.VEGETABLES)
                {
                    uiArrived = false;
                }
            }
            //UPATING IMAGE
            if (title != Titles.TUTORIALMERCHANT && title != Titles.MIXEDMERCHANT && title != Titles.CAMPAIGNMERCHANT && title != Titles.UNIQUE)
            {
                if (title == Titles.MERCHANT)
                {
                    portrait = portraits[6 * (int)faction.faction - 6 + type];
                }
                else if (title != Titles.MONK && title != Titles.WITCH)
                {
                    portrait = portraits[6 * (int)faction.faction + type];
                }
                else
                {
                    portrait = portraits[type];
                }

            }
            if (title == Titles.CAMPAIGNMERCHANT)
            {
                // Campaign merchants register with the first DaughterScript found in the scene.
                FindObjectOfType<DaughterScript>().SetFather(this.gameObject);
            }
        }
        // Every dialogue list is loaded only while it is empty, so restored or already filled
        // lists keep their contents. Each load has its own try, so a missing resource only logs
        // and leaves that one list empty. On Christmas, every title loads the shared Christmas
        // customer phrases.
        try
        {
            if (Singleton<GameHandler>.Instance.IsChristmas())
            {
                if (dialogues.Count < 1)
                {
                    dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Christmas/Customers"));
                }
            }
            else
            {
                if (dialogues.Count < 1)
                {
                    if (title != Titles.VLAD)
                    {
                        if (title != Titles.UNIQUE)
                        {
                            // The path is "Phrases/" followed by the modifier's phrasesPath and
                            // then itemsFolder, with no separator between the last two.
                            dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/" + (SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath != string.Empty ? SerializedSingleton<DayNightHandler>.Instance.currentModifier.phrasesPath : "") + itemsFolder));
                        }
                        else
                        {
                            dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/ComplexOrders/" + itemsFolder));
                        }
                    }
                    else
                    {
                        dialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/" + itemsFolder));
                    }
                }
            }
        }
        catch (Exception)
        {
            Debug.Log("This character doesn't have dialogues: " + itemsFolder);
        }
        try
        {
            if (priceIncreaseDialogues.Count < 1)
            {
                // The suffixed files sit directly under Phrases. For itemsFolder X this loads
                // Phrases/Xprice, and the debt, debtreturn and leaving lists follow the same
                // pattern.
                priceIncreaseDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/" + itemsFolder + "price"));
            }
        }
        catch (Exception)
        {
            Debug.Log("This character doesn't have price dialogues: " + itemsFolder);
        }
        try
        {
            if (vegetablesDialogues.Count < 1)
            {
                // Vegetable phrases come from one shared resource, whatever the itemsFolder.
                vegetablesDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/Vegetables"));
            }
        }
        catch (Exception)
        {
            Debug.Log("This character doesn't have vegetable dialogues: " + itemsFolder);
        }
        try
        {
            if (debtDialogues.Count < 1)
            {
                debtDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/"+itemsFolder+"debt"));
            }
        }
        catch (Exception)
        {
            Debug.Log("This character doesn't have debt dialogues: " + itemsFolder);
        }
        try
        {
            if (debtReturnDialogues.Count < 1)
            {
                debtReturnDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/" + itemsFolder + "debtreturn"));
            }
        }
        catch (Exception)
        {
            Debug.Log("This character doesn't have debt returning dialogues: " + itemsFolder);
        }
        try
        {
            if (leavingDialogues.Count < 1)
            {
                leavingDialogues.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Phrase>("Phrases/" + itemsFolder + "leaving"));
            }
        }
        catch (Exception)
        {
            Debug.Log("This character doesn't have angry leaving dialogues: " + itemsFolder);
        }

        SetSound();
    }
    /// <summary>
    /// Customers, monks and hunters may offer trades outside fairs. This check does not look at the
    /// tradeable roll made in Start.
    /// </summary>
    public bool CanOfferTrade()
    {
        return (title == Titles.CUSTOMER || title == Titles.MONK || title == Titles.HUNTER) && !Singleton<GameHandler>.Instance.IsFair();
    }
    bool CanOfferDiscount()
    {
        // Needs a smith with the MENTOR modifier, a successful tradeable roll and at least one
        // loaded price phrase. A missing price resource therefore also rules out discounts.
        return Singleton<GameHandler>.Instance.smiths.Find(x => x.HasModifier(ModifiersType.MENTOR)) != null && tradeable && priceIncreaseDialogues.Count > 0;
    }
    /// <summary>
    /// Start reads guessing only while choosing a faction, so calling this after Start has run does
    /// not change the faction. On the second fair the NPC is also moved to a fixed height.
    /// </summary>
    public void SetGuessing()
    {
        guessing = true;
        if (Singleton<GameHandler>.Instance.IsSecondFair())
        {
            transform.position = new Vector3(transform.position.x, -2.26f, transform.position.z);
        }
    }
    public void SetSound()
    {
        // The defaults of 1 and 0.5 give a volume of 0.5 when neither preference has been saved.
        float soundOverall = PlayerPrefs.GetFloat("OverallLevel", 1f);
        float soundLevel = PlayerPrefs.GetFloat("SoundLevel", 0.5f);
        thissource.volume = soundOverall * soundLevel;
    }//SET SOUND
    /// <summary>
    /// Scans the shared queue for this NPC and sets its door position from its index. Each slot
    /// further back moves 2.25 units lower. Example: outside the tutorial and fairs, index 2 gives
    /// -9.5 - 4.5 = -14. An NPC not in the queue keeps its doorPos and state.
    /// </summary>
    public void QueueSetter()
    {
        if (title != Titles.CAMPAIGNMERCHANT && title != Titles.UNIQUE)
        {
            for (int i = 0; i < Singleton<GameHandler>.Instance.queue.Count; i++)
            {
                if (this == Singleton<GameHandler>.Instance.queue[i])
                {
                    // The tutorial scene at build index 2 uses -0.5 as its base position, fairs
                    // use -4 and all other days use -9.5.
                    if (Singleton<GameHandler>.Instance.tutorial && Application.loadedLevel == 2)
                    {
                        doorPos = -0.5f;
                    }
                    else
                    {
                        if (Singleton<GameHandler>.Instance.IsFair())
                        {
                            doorPos = -4f;
                        }
                        else
                        {
                            doorPos = -9.5f;
                        }
                    }

                    doorPos -= i * 2.25f;
                    state = States.MOVING;
                }
            }
        }
        else
        {
            // Campaign merchants and unique NPCs get a fixed position of 16 or 21, depending on
            // whether room 8 is built. This branch does not switch them to MOVING.
            if(!Singleton<GameHandler>.Instance.roomsBuilt[8])
            {
                doorPos = 16f;
            }
            else
            {
                doorPos = 21f;
            }
        }
        // An NPC with no items that is not returning a debt is sent away right away. This also
        // applies when QueueSetter is called from Start.
        if(items.Count < 1 && !debtReturning)
        {
            SetReturning();
        }
    }//SET QUEUE POSITION
    /// <summary>
    /// Sets an explicit target and MOVING state, and clears uiArrived so the arrival UI is shown
    /// again only after the NPC arrives at the new target.
    /// </summary>
    public void SetMoving(float posX)
    {
        doorPos = posX;
        state = States.MOVING;
        uiArrived = false;
    }//SET MOVING
}
