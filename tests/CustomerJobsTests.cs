using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The shop sign, customers coming and queueing, taking or refusing their orders, forging and
/// delivering them, the order cards, complex orders, trading-house orders and the market courier.</summary>
public class CustomerJobsTests : Engine
{
    /// <summary>Opens the shop and waits for the first customer to reach the door.</summary>
    static NPCScript AtTheDoor()
    {
        Sign();
        NPCScript customer = GameHandler.Instance.queue[0];
        for (int i = 0; i < 1200 && !customer.queueArrived; i++) EngineHost.Step();
        Assert.True(customer.queueArrived);
        return customer;
    }

    static List<OrderWindowUI> Cards() => (List<OrderWindowUI>)typeof(InterfaceHandler)
        .GetField("orderList", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(InterfaceHandler.Instance);

    static int Coins => ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS);

    /// <summary>A kind of customer the scene's SpawnHandler sends (its list: 0 the peasant, 2 the hunter).</summary>
    static CustomerScript Kind(int kind) => ((List<CustomerScript>)typeof(SpawnHandler)
        .GetField("customers", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SpawnHandler.Instance))[kind];

    /// <summary>The scene's worker, chosen from the start, sent to the tent's anvil with the right mouse button, where
    /// he waits for work.</summary>
    static void AtTheAnvil(GameHandler game)
    {
        Smithy.Click(Smithy.Named<FurnitureScript>("Anvil"), 1);
        Until(() => game.smiths[0].GetState() == SmithScript.States.WORKING, 600);
    }

    [Fact]
    public void OpenShopBringsCustomersAndClosingSendsTheWalkingOnesAway()
    {
        GameHandler game = Smithy.Start();
        EngineHost.RunFrames(600);
        Assert.Empty(Object.FindObjectsOfType<NPCScript>());

        Sign();
        Assert.True(game.shopOpen);
        NPCScript customer = Assert.Single(game.queue);
        Assert.Equal("IronItems", customer.items.Single().name);

        Sign();
        Assert.False(game.shopOpen);
        Assert.Empty(game.queue);
        Assert.Equal(States.RETURNING, customer.state);
        EngineHost.RunFrames(1500);
        Assert.DoesNotContain(Object.FindObjectsOfType<NPCScript>(), c => c.state != States.RETURNING);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CustomersQueueInArrivalOrderAndMoveUpWhenOneLeaves()
    {
        GameHandler game = Smithy.Start();
        CustomerScript peasant = Kind(0);                               // the scene's customer
        NPCScript first = SpawnHandler.Instance.Spawn(peasant, peasant.spawnPos).GetComponent<NPCScript>();
        NPCScript second = SpawnHandler.Instance.Spawn(peasant, peasant.spawnPos).GetComponent<NPCScript>();
        EngineHost.RunFrames(2);
        Assert.Equal(new[] { first, second }, game.queue);

        first.AnimShown();                                  // its animation event: it leaves the line, the next steps to the door
        Assert.Equal(new[] { second }, game.queue);
        Assert.Equal(-9.5f, second.doorPos);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void RefusalHagglesOnceWithATraderWhenAMentorWorksThenSendsTheCustomerAway()
    {
        GameHandler game = Smithy.Start();
        game.smiths[0].AddModifier(ModifiersType.MENTOR);       // its first-trait hint is closed
        Space();
        NPCScript customer = AtTheDoor();
        customer.tradeable = true;              // the customer's roll (40%) to be open to trade
        int cost = customer.items[0].cost;

        Press(customer, accept: false);         // the price goes up by a fifth, at least 1, once its phrase is said
        EngineHost.RunFrames(200);
        Assert.Equal((cost + 1, true), (customer.items[0].cost, customer.items[0].increased));
        Assert.Same(customer, game.queue[0]);   // still first in line

        Press(customer, accept: false);
        Assert.Equal((States.RETURNING, CustomerEmotions.DISPLEASED), (customer.state, customer.emotionsInt));
        Assert.DoesNotContain(customer, game.queue);
        Assert.Empty(game.items);
        Assert.Empty(exceptions);
    }

    /// <summary>The hammer's blow, the worker's working animation's event: it takes its share of the item's time.</summary>
    static void Blow(GameHandler game)
    {
        EngineHost.SendMessage(game.smiths[0], "AnvilWorking");
        EngineHost.RunFrames(5);
    }

    [Fact]
    public void ForgedOrderTakesItsIngotsAndTheAnvilsTimeIsPaidAndTheCustomerLeavesPleased()
    {
        GameHandler game = Smithy.Start();
        AtTheAnvil(game);

        NPCScript customer = AtTheDoor();
        int coins = Coins, renown = ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN);
        Item order = customer.items[0];
        Press(customer, accept: true);
        EngineHost.RunFrames(30);
        Assert.Contains(order, game.items);                 // no ingots: the worker waits at the anvil
        Smithy.Cheat(KeyCode.Keypad3);                      // a developer build's 10 ingots
        EngineHost.RunFrames(30);
        Assert.Contains(order, game.items);                 // at work: the item's time is still to be hammered off
        Blow(game);

        Assert.Equal(10 - order.value, Count(ResourcesType.INGOTS));
        Assert.True(order.cost > 1);                        // its value, above the floor of 1 coin
        Assert.Equal(coins + order.cost, Coins);
        Assert.Equal(renown + 1, ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN));
        Assert.Equal((States.RETURNING, CustomerEmotions.BANDITSPLUS), (customer.state, customer.emotionsInt));
        Assert.Empty(game.items);
        Assert.Empty(Cards());
        Assert.Contains(order, game.previousItems);
        Assert.Empty(exceptions);
    }

    /// <summary>A customer of that kind sent on his way, his order made (NPCScript.Start).</summary>
    static NPCScript Spawned(int kind)
    {
        CustomerScript customer = Kind(kind);
        NPCScript npc = SpawnHandler.Instance.Spawn(customer, customer.spawnPos).GetComponent<NPCScript>();
        EngineHost.RunFrames(2);
        return npc;
    }

    [Fact]
    public void AnOrderOwedIsPricedAFifthAboveTheSameOrderPaidAtOnce()
    {
        Smithy.Start();
        DayNightHandler.Instance.currentModifier.debtRate = 0;     // the day's chance in 100 that a customer owes
        Item paid = Spawned(0).items[0];
        DayNightHandler.Instance.currentModifier.debtRate = 100;
        Item owed = Spawned(0).items[0];
        Assert.Equal((false, true), (paid.InDebt(), owed.InDebt()));
        Assert.Equal(Mathf.FloorToInt(paid.cost * 1.2f), owed.cost);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void WhileEnglandsThirdDebuffHoldsAHuntersForgedOrderBringsNoRenown()
    {
        GameHandler game = Smithy.Start();
        AtTheAnvil(game);
        Smithy.Cheat(KeyCode.Keypad3);
        Faction england = FactionScript.Instance.GetFaction("England");
        england.Fame = 0;                                   // 1, the floor from above it
        england.Fame = 0;                                   // then 0, the third debuff's limit
        NPCScript hunter = Spawned(2);
        Until(() => hunter.queueArrived, 1500);
        int renown = Count(ResourcesType.REKNOWN);
        Press(hunter, accept: true);
        EngineHost.RunFrames(30);
        Blow(game);
        Assert.Empty(game.items);
        Assert.Equal(renown, Count(ResourcesType.REKNOWN));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void ACrazyWorkersRuinedIronOrderCostsAnIngotAndIsForgedAgain()
    {
        GameHandler game = Smithy.Start();
        game.smiths[0].trait = game.traits.Find(t => t.type == TraitsType.CRAZY);   // as a hired worker may come
        AtTheAnvil(game);
        Smithy.Cheat(KeyCode.Keypad3);
        NPCScript customer = Spawned(0);
        Until(() => customer.queueArrived, 1500);
        Item order = customer.items[0];
        Press(customer, accept: true);
        EngineHost.RunFrames(30);
        Random.InitState(11);                               // the blow's rolls: this one ruins it (5 in 100)
        Blow(game);
        Assert.Contains(order, game.items);
        Assert.Equal((9, 0), (Count(ResourcesType.INGOTS), Count(ResourcesType.WOOD)));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TheAnvilsOrderChoiceShowsTheOrderUnderTheMouseWithItsIngotsAndPrice()
    {
        GameHandler game = Smithy.Start();
        AtTheAnvil(game);
        Press(AtTheDoor(), accept: true);
        EngineHost.RunFrames(30);                           // no ingots: the worker waits at the anvil
        SmithScript smith = game.smiths[0];
        EngineHost.SendMessage(smith, "ItemsChoice");       // the animation's event opens the choice
        Vector3 at = Camera.main.WorldToScreenPoint(smith.transform.position);
        Input.HostSetMousePosition(new Vector3(at.x, at.y + UI.Perc(15f), 0f));   // over the one order's button
        EngineHost.Step();
        Assert.Contains(GUI.LastFrameLabels, l => l.Contains("IronItems</color></b>") && l.Contains("<color=red>1</color>") && l.TrimEnd().EndsWith("8"));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void NewGamesStartingTalkGivesItsCoinsAndCandidatesAndTheFirstForgedOrderBringsTheMineHint()
    {
        GameHandler game = Smithy.Start();                  // task 9999 on the starting dialogue's line
        Assert.Equal(200, Coins);
        Assert.NotEmpty(game.smithsForHire);
        Assert.True(QuestsHandler.Instance.QuestExists(51));
        AtTheAnvil(game);
        Smithy.Cheat(KeyCode.Keypad3);                   // the order's ingot
        Press(AtTheDoor(), accept: true);
        EngineHost.RunFrames(30);
        Blow(game);
        Until(() => DialogueManager.Instance.IsDialogueShown("Dialogues/StartingDialogueMine"), 60);   // quest 51 done, 53 added
        Assert.True(QuestsHandler.Instance.QuestExists(53));
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CardsAreFilteredByWorkplaceAndADraggedCardTakesThePriorityOfItsPlace()
    {
        GameHandler game = Smithy.Start();
        var sword = new Item { name = "Sword", type = ItemTypes.STEEL };
        var bow = new Item { name = "Bow", type = ItemTypes.WOODEN };
        foreach (Item order in new[] { sword, bow })
        {
            game.items.Add(order);                          // as a trading-house order comes in (GlobalOrder.Accept)
            InterfaceHandler.Instance.AddOrder(order);
        }
        InterfaceHandler.Instance.SwitchOrderPanel();      // the order strip opens
        EngineHost.RunFrames(30);
        OrderWindowUI swordCard = Cards()[0], bowCard = Cards()[1];
        Assert.True(swordCard.gameObject.activeSelf && bowCard.gameObject.activeSelf);
        Assert.Equal((0, 1), (sword.priority, bow.priority));

        InterfaceHandler.Instance.SetFilter((int)OrderFilter.WOOD);
        Assert.Equal((false, true), (swordCard.gameObject.activeSelf, bowCard.gameObject.activeSelf));
        InterfaceHandler.Instance.SetFilter((int)OrderFilter.ALL);
        Assert.True(swordCard.gameObject.activeSelf && bowCard.gameObject.activeSelf);

        var pointer = new UnityEngine.EventSystems.PointerEventData(null) { position = Vector2.zero };
        bowCard.OnBeginDrag(pointer);                       // dropped at the strip's left end
        bowCard.OnDrag(pointer);
        bowCard.OnEndDrag(pointer);
        EngineHost.RunFrames(60);
        Assert.Equal((1, 0), (sword.priority, bow.priority));
        Assert.True(bowCard.isDraggable);
        Assert.Empty(exceptions);
    }

    [Fact]
    public void CustomerWhoseTimeRunsOutLeavesDispleasedAndItsOrderAndCardGo()
    {
        GameHandler game = Smithy.Start();
        NPCScript customer = AtTheDoor();
        Press(customer, accept: true);
        Assert.Equal(customer.items, game.items);           // the order joins the work with its card
        Assert.Equal(States.WAITING, customer.state);
        Assert.Same(customer.items[0], Assert.Single(Cards()).item);

        EngineHost.RunFrames(270);                          // 100 of patience at 30 a second, then the cards' check each second
        Assert.Equal((States.RETURNING, CustomerEmotions.DISPLEASED), (customer.state, customer.emotionsInt));
        Assert.Empty(game.items);
        Assert.Empty(Cards());
        Assert.Empty(exceptions);
    }

    /// <summary>The scene's unique visitor "Link" (SpawnHandler.uniqueCustomers), called by its daily event, at the door
    /// with his order.</summary>
    static NPCScript UniqueVisitor()
    {
        SpawnHandler.Instance.SpawnUniqueCustomer("Link");
        EngineHost.RunFrames(2);
        NPCScript visitor = Object.FindObjectsOfType<NPCScript>().Single(n => n.title == Titles.UNIQUE);
        for (int i = 0; i < 1200 && GameHandler.Instance.menuType != GameHandler.BuildTypes.COMPLEXORDER; i++) EngineHost.Step();
        return visitor;
    }

    [Fact]
    public void AcceptedComplexOrderIsForgedAndRewarded()
    {
        GameHandler game = Smithy.Start();
        AtTheAnvil(game);
        NPCScript visitor = UniqueVisitor();
        Assert.Equal(GameHandler.BuildTypes.COMPLEXORDER, game.menuType);
        int coins = Coins, renown = ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN);
        ComplexOrder order = ComplexOrdersHandler.Instance.allOrders.Single(o => o.itemsFolder == "Link");
        Assert.Same(visitor, order.customer);
        Smithy.Cheat(KeyCode.Keypad3);            // the ingots its item takes

        Button("Accept");                         // its accept dialogue is said and closed
        Assert.Contains(order, game.complexOrders);
        Space();
        EngineHost.RunFrames(10);
        Blow(game);

        Assert.Equal(coins + order.coins, Coins);
        Assert.Equal(renown + 3, ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN));   // the order's renown, 3 at least
        Assert.Empty(game.complexOrders);
        Assert.Equal((States.RETURNING, CustomerEmotions.PLEASED), (visitor.state, visitor.emotionsInt));
        Assert.Equal("LinkOrder", QuestsHandler.Instance.completeQuests.Single().title);   // his journal page
        Assert.Null(game.GetOrderNPC());
        Assert.Empty(exceptions);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ComplexOrderRefusedOrNotForgedInTimeSendsTheVisitorAwayWithoutIt(bool accepted)
    {
        GameHandler game = Smithy.Start();
        NPCScript visitor = UniqueVisitor();
        EngineHost.RunFrames(660);                // he waits while his order's menu is open
        Assert.NotEqual(States.RETURNING, visitor.state);
        Button(accepted ? "Accept" : "Refuse");   // a refusal's dialogue ends in the visitor leaving
        Space();
        if (accepted) EngineHost.RunFrames(660);  // 10 x 30 of patience at 30 a second, the order not forged

        Assert.Equal((States.RETURNING, CustomerEmotions.DISPLEASED), (visitor.state, visitor.emotionsInt));
        Assert.Equal(accepted ? "LinkOrderFailed" : "LinkOrderDeclined", QuestsHandler.Instance.completeQuests.Single().title);
        Assert.Empty(game.complexOrders);
        Assert.Empty(game.items);
        Assert.Null(game.GetOrderNPC());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void FoodAtTheMarketCostsItsPriceTimesTheDaysFoodCoefficientOnce()
    {
        Smithy.Start();
        DayNightHandler.Instance.currentModifier.foodCoef = 2f;   // a day of dear food
        int coins = Coins;
        foreach (string button in new[] { "Market", "MarketFood", "Buy FOOD" }) Button(button);
        Assert.Equal(coins - 20, Coins);                    // its 10, doubled
        Assert.Empty(exceptions);
    }

    [Fact]
    public void AToolBoughtAtTheMarketComesWithTheCourierAndTheMarketReopensWhenItHasGone()
    {
        GameHandler game = Smithy.Start();
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, -Coins, true);   // the start's 200 spent
        Equipment tool = game.equipment[1];
        List<Equipment> basket = Camera.main.GetComponent<PorterContainer>().equipmentList;
        foreach (string button in new[] { "Market", "MarketEquipment", "Buy Equipment1" }) Button(button);
        Assert.Empty(basket);                               // no coins to pay for it
        Smithy.Cheat(KeyCode.Keypad1);
        Button("Buy Equipment1");
        Assert.Equal((90, 1), (Coins, basket.Single().count));
        Button("ClearBasket");                       // paid back
        Assert.Equal(100, Coins);
        Assert.Empty(basket);
        foreach (string button in new[] { "Buy Equipment1", "Order" }) Button(button);
        Assert.Equal(90, Coins);
        Assert.True(game.horseArrived);
        Until(() => Object.FindObjectOfType<PorterScript>() != null, 1200);   // the cart stopped, its porter climbs down
        PorterScript porter = Object.FindObjectOfType<PorterScript>();

        // The porter's animation events: down from the cart, a load taken, put down at the tent's chest, back up.
        EngineHost.SendMessage(porter, "StartTaking");
        EngineHost.RunFrames(30);
        EngineHost.SendMessage(porter, "StartCarrying");
        Until(() => porter.transform.position.x <= Smithy.Named<FurnitureScript>("Chest").transform.position.x + 0.5f, 1200);
        Assert.Equal(0, tool.count);
        EngineHost.SendMessage(porter, "GiveResources");
        Assert.Equal(1, tool.count);
        Assert.True(game.horseArrived);                     // no more trade until the courier has gone
        Until(() => porter.state == PorterStates.RETURN && porter.transform.position.x >= Object.FindObjectOfType<HorseScript>().transform.position.x + 2f, 1200);
        EngineHost.SendMessage(porter, "GetAway");
        Until(() => !game.horseArrived, 1200);
        Assert.Null(Object.FindObjectOfType<HorseScript>());
        Assert.Empty(exceptions);
    }

    [Fact]
    public void TradingHouseOrderForTheChosenFactionIsForgedAndRewarded()
    {
        GameHandler game = Smithy.Start();
        AtTheAnvil(game);
        ResourcesAdder.Instance.AddResources(ResourcesType.INGOTS, 10, true);
        int coins = Coins;

        DayNightHandler.Instance.Days = 7;                 // four days after the last: the offer is certain tomorrow
        Night();
        DayNightHandler.Instance.Timer = 2300f;            // its time, 450 to 2300: Antonio's words, then the offer
        Until(() => DialogueManager.Instance.IsDialogueShown("Dialogues/GlobalOrders/StartingDialogue1"), 600);
        Space();                                           // the whole line, then on
        Space();
        // The two sides lowest in fame (all at 50: ties go to the later) and one drawn from the rest, then Refuse.
        string[] sides = GUI.LastFrameButtons.Where(b => b.Contains(". ")).ToArray();
        Assert.Equal(new[] { "2. Church", "3. Witches", "4. Refuse" }, sides.Skip(1));
        Assert.Contains(sides[0], new[] { "1. England", "1. France", "1. Bandits" });
        Button("3. Witches");
        Button("Confirm");
        GlobalOrder order = GlobalOrdersHandler.Instance.GetLastOrder();
        Assert.Equal(FactionsEnum.WITCHES, order.faction.faction);
        Assert.True(QuestsHandler.Instance.QuestExists(1004));
        Assert.Equal(order.orderItems.Count, game.items.Count);
        Assert.Single(Cards());                             // one card counts them all

        const string thanks = "Dialogues/GlobalOrders/1/Witches/CompleteDialogue";
        for (int i = 0; i < 600 && !DialogueManager.Instance.IsDialogueShown(thanks); i++)
            if (game.IsDialogueOpen()) Space();
            else if (game.menuType == GameHandler.BuildTypes.DECISIONCHOICE)
            {
                Button("1. MoneyChoice");                             // the reward asked for next (event 48)
                Button("Confirm");
            }
            else if (game.smiths[0].GetState() == SmithScript.States.WORKING) Blow(game);   // each of its items
            else EngineHost.Step();

        Assert.True(DialogueManager.Instance.IsDialogueShown(thanks));
        Assert.Empty(GlobalOrdersHandler.Instance.currentOrders);
        Assert.Equal(coins + order.CoinCount(), Coins);
        Assert.True(order.CoinCount() > 0);
        Assert.False(QuestsHandler.Instance.QuestExists(1004));
        Assert.Empty(game.items);
        Assert.Empty(Cards());
        Assert.Empty(exceptions);
    }
}
