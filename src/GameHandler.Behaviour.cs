using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The behaviour half of GameHandler: the scene and mode questions, the state the rest of the game
/// keeps here (orders, customers in line, rooms, workers), money, the customer and worker flows,
/// building, and the IMGUI menus (decision choice, complex order, confirmations, market, workers,
/// journal, pause). The fields of src/GameHandler.cs are the data these methods work on.
/// </summary>
public partial class GameHandler
{
    #region State kept for the rest of the game
    /// <summary>
    /// Every item taken on as an order, from customers, complex orders, global orders and quests.
    /// Workers pick their work from here and finished items are removed by them.
    /// </summary>
    public List<Item> items = new List<Item>();

    /// <summary>
    /// Finished items, kept as the order history (SmithScript adds them after each delivery).
    /// </summary>
    public List<Item> previousItems = new List<Item>();

    /// <summary>
    /// The customers waiting in line. NPCScript joins on spawn and leaves when served, refused or
    /// gone; the index in this list is the place in line (NPCScript.QueueSetter). Unique visitors
    /// and the campaign merchant never queue.
    /// </summary>
    public List<NPCScript> queue = new List<NPCScript>();

    /// <summary>
    /// The iron shop sign. Customers only come while it (or the wood shop) is open.
    /// </summary>
    public bool shopOpen;

    /// <summary>
    /// Rooms bought and waiting for the builder, oldest first; BuilderScript takes them in order.
    /// </summary>
    public List<BuildRoom> roomsBuilding = new List<BuildRoom>();

    /// <summary>
    /// Rooms the player has bought. Building stops at roomsLimit, which the tent level sets
    /// (TentScript.roomLevels), and the room price and the tax grow with it.
    /// </summary>
    public int roomsCount;
    public int roomsLimit;

    /// <summary>
    /// How many workers the furnished living rooms can house. RoomScript raises it when a living
    /// room becomes usable and lowers it when it stops being usable; hiring needs a free place.
    /// </summary>
    public int workersCount;

    /// <summary>
    /// The templates of every worker modifier and trait; workers copy their values from here.
    /// </summary>
    public List<Modifier> modifiers = new List<Modifier>();
    public List<Trait> traits = new List<Trait>();

    /// <summary>
    /// Goods the England debuff has banned from the market for the day (DayNightHandler draws them).
    /// </summary>
    public List<GoodTypes> forbiddenGoods = new List<GoodTypes>();

    /// <summary>
    /// Unique items sold at the market, each tied to an order customer or to a quest.
    /// </summary>
    public List<UniqueItem> uniqueItems = new List<UniqueItem>();

    /// <summary>
    /// The books the market sells; a bought copy goes to the first bookshelf without that kind.
    /// </summary>
    public List<Book> books = new List<Book>();

    /// <summary>
    /// The workers offered for hire, drawn again by SmithsAdder.
    /// </summary>
    public List<Smith> smithsForHire = new List<Smith>();

    /// <summary>
    /// The accepted complex orders. ComplexOrdersHandler keeps them; this is the same list.
    /// </summary>
    public List<ComplexOrder> complexOrders
    {
        get { return SerializedSingleton<ComplexOrdersHandler>.Instance.currentOrders; }
    }
    #endregion

    #region Private runtime state
    /// <summary>
    /// Menu sections of the journal and tabs of the market. 8 is the quest page the quest panel's
    /// book button opens; the market tabs follow the order of the market skins (ore, equipment,
    /// food, books, Antonio's unique items, logs), so the food shelf opens 2 and the bookshelf 3.
    /// </summary>
    const int JournalPages = 0;
    const int JournalStats = 1;
    const int JournalWorkers = 2;
    const int JournalOrders = 3;
    const int JournalQuests = 8;
    const int MarketOre = 0;
    const int MarketEquipment = 1;
    const int MarketFood = 2;
    const int MarketBooks = 3;
    const int MarketUnique = 4;
    const int MarketWood = 5;
    const int CandidatesCount = 3;
    const float QuestNoteDuration = 4f;

    bool confirmationOpen;
    bool marketWasOpen;
    NPCScript confirmationNPC;
    ComplexOrder complexOrder;
    bool decisionTimed;
    bool questNoteComplete;
    float questNoteTimer;
    #endregion

    #region Unity messages
    /// <summary>
    /// Reads how the menu started this scene (MenuScript writes Campaign, Tutorial, RunID, DayID
    /// and Mode) and restores the save when the player chose one. Every object of the scene exists
    /// at this point, so the save is read into all of them before any Start runs.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        campaign = PlayerPrefs.GetInt("Campaign", campaign ? 1 : 0) == 1;
        bool startedWithTutorial = PlayerPrefs.GetInt("Tutorial", 0) == 1;

        // A save is loaded only in the game scene, when the menu picked a day (LoadSave writes
        // DayID) or the player comes back from the fair (SaveHandler then loads day 20).
        isSave = SceneName() == "SampleScene" && (PlayerPrefs.GetInt("DayID", 0) > 0 || PlayerPrefs.GetInt("Fromfair", 0) == 1) && SaveFileExists();

        // Every scene that is not restored opens with its scripted start (the starting, fair or
        // tutorial dialogue); the last line of that dialogue turns tutorial off.
        tutorial = !isSave;

        if (demo)
            gameMode = GameModes.demo;
        else if (startedWithTutorial)
            gameMode = GameModes.tutorial;
        else if (campaign)
            gameMode = GameModes.campaign;
        else
            gameMode = GameModes.DEFAULT;

        // Every scene starts with all menus closed, the options panel too.
        menuOpen = false;
        menuType = BuildTypes.none;
        CloseMenus();
        optionsCanvas.SetActive(false);

        if (isSave)
        {
            campaign = PlayerPrefs.GetString("Mode", campaign ? "campaign" : "sandbox") == "campaign";
            Singleton<SaveHandler>.Instance.Load();
            // Back from the fair, its prize (DialogueManager's task 127) is paid into the loaded coins.
            if (PlayerPrefs.GetInt("Fromfair", 0) == 1)
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, PlayerPrefs.GetInt("Faircoins", 0), true);
            // The save may hold this object's own flags as they were when it was written.
            isSave = true;
            tutorial = false;
            // The chosen day is used once; a later start of the game scene is a new game again.
            PlayerPrefs.SetInt("DayID", 0);
        }
    }

    void Start()
    {
        AC = FindObjectOfType<AudioController>();
        SyncSmiths();

        // The market's base prices are the ones it starts with; modifiers and factions change
        // them from there (Good.SetPrice).
        foreach (Good good in AllGoods())
        {
            good.Initialize(null);
        }

        if (!isSave)
        {
            // The tent sets how many rooms may be built (TentScript.UpgradeTent raises it later);
            // Tutorial and the fairs have none.
            TentScript tent = FindObjectOfType<TentScript>();
            if (tent != null)
            {
                roomsLimit = tent.roomLevels[tentLevel];
            }
        }

        RoomsChecker();
        if (!IsFair())
        {
            CountMaxore();
            CountMaxlogs();
        }

        // A saved run of the demo that is already past its end shows the end again.
        if (isSave && demo && campaign && SerializedSingleton<DayNightHandler>.Instance.Days >= 11)
        {
            SerializedSingleton<InterfaceHandler>.Instance.FinishDemo();
        }
    }

    void Update()
    {
        SyncSmiths();

        // Fades are counted in sixtieths of a real second: Fade(150, 1) lasts 2.5 s.
        if (fadingOut)
        {
            fadeDuration -= Time.unscaledDeltaTime * 60f;
            if (fadeDuration <= 0f)
            {
                fadeDuration = 0f;
                fadingOut = false;
                faded = fadeType == 1;
            }
        }

        if (questNoteTimer > 0f)
        {
            questNoteTimer -= Time.unscaledDeltaTime;
        }

        // A complex order whose starting dialogue took the screen comes back once it is closed.
        if (complexOrder != null && !menuOpen)
        {
            menuOpen = true;
            menuType = BuildTypes.COMPLEXORDER;
        }

        // A timed decision that ran out closes its menu; OnTimeOut has already acted.
        if (menuOpen && menuType == BuildTypes.DECISIONCHOICE && decisionTimed && currentEvent.currentDecision.timer <= -1f)
        {
            CloseDecisionMenu();
        }

        if (Input.GetKeyDown(KeyCode.Escape) && !SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            OnEscape();
        }

        // The piece shown at the mouse is there only while a bought piece is placed, whichever way
        // the placement ended (placed, given up, or the menus closed).
        bool placing = Placing();
        if (placing)
        {
            FollowMouse();
        }
        furnitureObject.SetActive(placing);

        if (storeStats && SteamManager.Initialized)
        {
            SteamUserStats.StoreStats();
            storeStats = false;
        }

        // Prices follow the modifier, the season and the ruling faction of the moment the market
        // opens.
        bool marketOpening = marketMenu && !marketWasOpen;
        marketWasOpen = marketMenu;
        if (marketOpening)
        {
            foreach (Good good in AllGoods())
            {
                good.SetPrice();
            }
        }
    }

    void OnGUI()
    {
        GUI.skin = main;
        SetButtonLayout();
        // Below the dialogue (-1), which also shows over a screen faded to black, and above the
        // customers' order windows (1).
        GUI.depth = 0;

        DrawFade();

        if (SerializedSingleton<InterfaceHandler>.Instance.final || SerializedSingleton<CheatsHandler>.Instance.uiDisabled)
        {
            return;
        }

        DrawQuestNote();

        if (Paused())
        {
            DrawPauseMenu();
            return;
        }
        if (confirmationOpen)
        {
            DrawConfirmation();
            return;
        }
        FactionScript factions = FindObjectOfType<FactionScript>();
        if (factions.scot && !IsDialogueOpen())
        {
            DrawTaxMenu(factions);
            return;
        }
        if (menuOpen)
        {
            switch (menuType)
            {
                case BuildTypes.DECISIONCHOICE:
                    DrawDecisionMenu();
                    return;
                case BuildTypes.COMPLEXORDER:
                    DrawComplexMenu();
                    return;
                case BuildTypes.SELLITEM:
                case BuildTypes.SELLCANDLE:
                case BuildTypes.SELLFOOD:
                    DrawSellMenu();
                    return;
                case BuildTypes.PLACEMENT when roomToCustomize != null:
                    DrawPlacement();
                    return;
                case BuildTypes.furniture:
                    // The shop is drawn over the building toolbar, which stays.
                    DrawFurnitureMenu();
                    break;
            }
        }
        if (marketMenu)
        {
            DrawMarket();
            return;
        }
        if (unitMenu)
        {
            DrawUnitMenu();
            return;
        }
        if (journalMenu)
        {
            DrawJournal();
            return;
        }
        DrawToolbar();
    }
    #endregion

    #region Mode and scene questions
    string SceneName()
    {
        return SceneManager.GetActiveScene().name;
    }

    /// <summary>
    /// The Christmas version is its own scene: the code calls it the Christmas build/scene and
    /// switches to the Christmas data sets (modifiers, quests, dialogues) there.
    /// </summary>
    public bool IsChristmas()
    {
        return SceneName() == "Christmas";
    }

    public bool IsFair()
    {
        return SceneName() == "Fair" || SceneName() == "Fair2";
    }

    public bool IsSecondFair()
    {
        return SceneName() == "Fair2";
    }

    public bool IsFatherTutorial()
    {
        return SceneName() == "TutorialFather";
    }

    /// <summary>
    /// Both tutorial scenes: the prologue at the fair and the lesson with the father; and the
    /// Christmas build, whose visitors walk in while a dialogue waits for them (tasks 2031, 20032).
    /// </summary>
    public bool IsTutorial()
    {
        return SceneName() == "Tutorial" || IsFatherTutorial() || IsChristmas();
    }

    public bool IsDialogueOpen()
    {
        return menuOpen && menuType == BuildTypes.DIALOGUE;
    }

    public bool Paused()
    {
        return menuOpen && menuType == BuildTypes.PAUSED;
    }

    /// <summary>
    /// True while any menu or panel of the game covers the view.
    /// </summary>
    public bool InterfaceOpen()
    {
        return menuOpen || marketMenu || unitMenu || journalMenu || confirmationOpen || optionsCanvas.activeSelf;
    }

    /// <summary>
    /// Trading is closed while the modifier forbids it or while the courier is still out with the
    /// last order.
    /// </summary>
    public bool IsTradingUnavailable()
    {
        GlobalModifier modifier = SerializedSingleton<DayNightHandler>.Instance.currentModifier;
        return modifier.TradingForbidden() || horseArrived;
    }

    public bool HasSmith(string _name)
    {
        return GetSmith(_name) != null;
    }

    public bool HasMine()
    {
        return Rooms().Exists(x => x.built && x.roomType == RoomTypes.MINE);
    }

    /// <summary>
    /// A mine counts as set once its room has everything it needs (entrance and crate).
    /// </summary>
    public bool HasMineSet()
    {
        return Rooms().Exists(x => x.built && x.roomType == RoomTypes.MINE && x.functional);
    }

    /// <summary>
    /// True as soon as a room below ground is bought, whether or not the builder has finished it.
    /// </summary>
    public bool HasRoomUnderground()
    {
        return Rooms().Exists(x => x.floor < 0 && (x.built || x.building));
    }

    /// <summary>
    /// Nothing more can be built: the tent's room limit is reached or every slot is taken.
    /// </summary>
    public bool AllRoomsBuilt()
    {
        return roomsCount >= roomsLimit || (roomsBuilt.Count > 0 && roomsBuilt.TrueForAll(x => x));
    }
    #endregion

    #region Money and stock
    /// <summary>
    /// Coins are kept by ResourcesAdder; this is income: payments, refunds and rewards.
    /// </summary>
    public void MoneyAdder(int _amount)
    {
        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, _amount, true);
    }

    /// <summary>
    /// Coins paid out (taxes, salaries, purchases, restyling). The total spent is what the coin
    /// counter's popup shows as the expense.
    /// </summary>
    public void MoneySpent(int _amount)
    {
        SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -_amount, true);
        expense += _amount;
    }

    public void PlayPaymentSound()
    {
        soundSource.PlayOneShot(paymentSound);
    }

    /// <summary>
    /// The ore store is as large as all chests together, the tent chest included.
    /// </summary>
    public void CountMaxore()
    {
        CountStorage(FurnitureTypes.CHEST, ResourcesType.ORE);
    }

    /// <summary>
    /// The log store is as large as all log racks together.
    /// </summary>
    public void CountMaxlogs()
    {
        CountStorage(FurnitureTypes.LOGRACK, ResourcesType.LOGS);
    }

    void CountStorage(FurnitureTypes _state, ResourcesType _resource)
    {
        int max = 0;
        bool found = false;
        foreach (FurnitureScript f in FindObjectsOfType<FurnitureScript>())
        {
            if (f.state == _state)
            {
                max += f.maxCapacity;
                found = true;
            }
        }
        if (found)
        {
            SerializedSingleton<ResourcesAdder>.Instance.SetMaxAmount(_resource, max);
        }
    }

    /// <summary>
    /// Frees _amount units of space in the crates, taking that much ore out of them (a negative
    /// amount puts ore in), so the crate sprites follow the ore store.
    /// </summary>
    public void ChangeCratesCapacity(int _amount)
    {
        int left = Mathf.Abs(_amount);
        foreach (FurnitureScript crate in FindObjectsOfType<FurnitureScript>())
        {
            if (left <= 0)
            {
                break;
            }
            if (crate.state != FurnitureTypes.CHEST)
            {
                continue;
            }
            int change = _amount > 0 ? Mathf.Min(left, crate.capacity) : Mathf.Min(left, crate.maxCapacity - crate.capacity);
            if (change <= 0)
            {
                continue;
            }
            crate.capacity += _amount > 0 ? -change : change;
            left -= change;
            crate.SetSprite();
        }
    }

    /// <summary>
    /// Changes every market good's price by the factor, e.g. 0.95 makes them 5% cheaper.
    /// </summary>
    public void ChangeGoodsPrices(float _coefficient)
    {
        foreach (Good good in AllGoods())
        {
            good.ChangePrice(Mathf.Max(1, Mathf.FloorToInt(good.GetPrice() * _coefficient)));
        }
    }

    IEnumerable<Good> AllGoods()
    {
        return consumables.Concat(foods).Concat(woods);
    }
    #endregion

    #region Customers and orders
    /// <summary>
    /// The visitor whose complex order is on (shown, accepted or being finished). While one is
    /// here no other complex customer is scheduled.
    /// </summary>
    public NPCScript GetOrderNPC()
    {
        return orderNPC;
    }

    public void SetOrderNPC(NPCScript _npc)
    {
        orderNPC = _npc;
    }

    /// <summary>
    /// Finds a complex-order customer by its folder name (the name dialogues and unique items use,
    /// e.g. "Batman"): first among the accepted orders, then the current order visitor, then the
    /// unique visitors and campaign merchants in the scene.
    /// </summary>
    public NPCScript FindOrderNPC(string _name)
    {
        foreach (ComplexOrder order in complexOrders)
        {
            if (order.customer.itemsFolder == _name)
            {
                return order.customer;
            }
        }
        if (orderNPC != null && orderNPC.itemsFolder == _name)
        {
            return orderNPC;
        }
        return FindObjectsOfType<NPCScript>().FirstOrDefault(x => x.itemsFolder == _name && (x.title == Titles.UNIQUE || x.title == Titles.CAMPAIGNMERCHANT));
    }

    /// <summary>
    /// Asks before an order is taken or a worker is let go. 0: the item does not suit the chosen
    /// worker; 1: no worker can make it yet; 2: an order offered in a dialogue; 3: fire the chosen
    /// worker (no customer).
    /// </summary>
    public void OrderConfirmation(NPCScript _npc, int _type)
    {
        confirmationNPC = _npc;
        orderType = _type;
        confirmationOpen = true;
    }

    void ConfirmOrder(bool _accepted)
    {
        NPCScript npc = confirmationNPC;
        int type = orderType;
        confirmationOpen = false;
        confirmationNPC = null;

        if (type == 3)
        {
            if (_accepted && chosenSmith.CanFire())
            {
                chosenSmith.Fired();
            }
            return;
        }
        // The customer may have left while the question was open.
        if (npc == null)
        {
            return;
        }
        if (_accepted)
        {
            npc.AcceptOrder();
        }
        else if (type == 2)
        {
            // An order offered in a dialogue is turned down for good; the others stay open.
            npc.Decline();
        }
    }

    /// <summary>
    /// A unique visitor (or the campaign merchant) at the door: its complex order is shown with its
    /// reward, after its starting dialogue if it has one.
    /// </summary>
    public void LoadComplexMenu(NPCScript _npc, string _folder)
    {
        ComplexOrder order = SerializedSingleton<ComplexOrdersHandler>.Instance.allOrders.Find(x => x.itemsFolder == _folder);
        if (order == null)
        {
            Debug.LogWarning(string.Format("No complex order for {0}", _folder));
            return;
        }
        // The order takes the screen, also from the dialogue line that announces it (the dialogue
        // then closes under it); a decision or the pause menu is left open and the order follows.
        if (InBuildMode())
        {
            CloseAll(gameMode, true);
        }
        orderNPC = _npc;
        complexOrder = order;
        order.customer = _npc;
        CloseMenus();
        if (!menuOpen || (menuType != BuildTypes.DECISIONCHOICE && menuType != BuildTypes.PAUSED))
        {
            menuOpen = true;
            menuType = BuildTypes.COMPLEXORDER;
        }
        if (!order.accepted)
        {
            order.Initialize();
        }
    }

    void CloseComplexMenu()
    {
        complexOrder = null;
        if (menuType == BuildTypes.COMPLEXORDER)
        {
            menuOpen = false;
            menuType = BuildTypes.none;
        }
    }

    /// <summary>
    /// The order is registered as accepted and the visitor takes it: its items become orders with
    /// cards (NPCScript.AcceptOrder), and a unique visitor says its accept dialogue.
    /// </summary>
    void AcceptComplex()
    {
        ComplexOrder order = complexOrder;
        NPCScript npc = order.customer;
        CloseComplexMenu();
        if (!order.accepted)
        {
            order.accepted = true;
            SerializedSingleton<ComplexOrdersHandler>.Instance.AddOrder(order);
        }
        npc.AcceptOrder();
        // Only unique visitors come back to the order when it is done.
        if (npc.title != Titles.UNIQUE)
        {
            orderNPC = null;
        }
    }

    void RefuseComplex()
    {
        NPCScript npc = complexOrder.customer;
        CloseComplexMenu();
        npc.Decline();
        if (npc.title != Titles.UNIQUE)
        {
            orderNPC = null;
        }
        else
        {
            // Without a refuse dialogue the refusal is settled at once.
            SettleComplex(npc, null, "OrderDeclined", npc.DeclineComplex);
        }
    }

    /// <summary>
    /// The last item of a complex order is delivered and every unique item it needs is bought: the
    /// reward is paid and the visitor says its completion dialogue, which sends it home.
    /// </summary>
    public void FinishComplex(NPCScript _npc)
    {
        ComplexOrder order = complexOrders.Find(x => x.customer == _npc);
        if (order == null || _npc.items.Count > 0 || _npc.uniqueItems.Exists(x => !x.bought))
        {
            return;
        }
        foreach (Item item in order.orderItems)
        {
            item.finished = true;
        }
        order.GiveReward();
        SerializedSingleton<ComplexOrdersHandler>.Instance.RemoveOrder(order);
        SettleComplex(_npc, order.completeDialogue, "Order", _npc.FinishComplex);
    }

    /// <summary>
    /// The unique visitor waited too long: the order is dropped and it leaves with its failure
    /// dialogue.
    /// </summary>
    public void FailComplex(NPCScript _npc)
    {
        if (complexOrder != null && complexOrder.customer == _npc)
        {
            CloseComplexMenu();
        }
        ComplexOrder order = complexOrders.Find(x => x.customer == _npc) ?? SerializedSingleton<ComplexOrdersHandler>.Instance.allOrders.Find(x => x.customer == _npc);
        // A visitor whose folder has no order (LoadComplexMenu found none) still leaves.
        order?.Decline();
        SettleComplex(_npc, order?.failDialogue, "OrderFailed", _npc.DeclineComplex);
    }

    /// <summary>
    /// The order's closing dialogue, where it has one, settles the visitor as it ends; without it the
    /// journal page is added and the visitor is settled at once.
    /// </summary>
    void SettleComplex(NPCScript _npc, string _dialogue, string _page, Action _settle)
    {
        if (!string.IsNullOrEmpty(_dialogue))
        {
            Singleton<DialogueManager>.Instance.LoadDialogue(_dialogue, true, false);
        }
        if (!IsDialogueOpen())
        {
            SerializedSingleton<QuestsHandler>.Instance.AddCompletePage(_npc.itemsFolder + _page);
            _settle();
        }
    }

    public UniqueItem GetUniqueItem(string _name)
    {
        return uniqueItems.Find(x => x.name == _name);
    }

    /// <summary>
    /// The unique item a quest needs (items tied to a customer are found by name).
    /// </summary>
    public UniqueItem GetUniqueItem(int _questID)
    {
        return uniqueItems.Find(x => string.IsNullOrEmpty(x.customerTitle) && x.questID == _questID);
    }

    /// <summary>
    /// A unique item the courier brought: it is bought for good, its card goes, and its customer
    /// or quest hears of it.
    /// </summary>
    public void AddUniqueItem(UniqueItem _item)
    {
        UniqueItem own = GetUniqueItem(_item.name) ?? _item;
        own.bought = true;
        _item.bought = true;
        SerializedSingleton<InterfaceHandler>.Instance.RemoveOrder(own);

        NPCScript customer = own.GetCustomer();
        if (customer != null)
        {
            customer.GotUniqueItem(own);
        }
        else if (SerializedSingleton<QuestsHandler>.Instance.QuestExists(own.questID))
        {
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(own.questID, 1);
        }
    }

    /// <summary>
    /// Equipment comes into the store: a delivered tool adds its count to the same tool, and a
    /// tool given by name (a reward) adds one to the store entry of that title.
    /// </summary>
    public void AddItem(Equipment _tool)
    {
        Equipment stored = equipment.Find(x => x.title == _tool.title && x.title != "");
        if (stored != null)
        {
            stored.count += _tool.count;
        }
        else
        {
            equipment.Add(_tool);
        }
        SerializedSingleton<InterfaceHandler>.Instance.UpdateEquipment();
    }

    public void AddItem(string _title)
    {
        Equipment stored = equipment.Find(x => x.title == _title);
        if (stored == null)
        {
            Debug.LogWarning(string.Format("There is no equipment with {0} title", _title));
            return;
        }
        stored.count++;
        SerializedSingleton<InterfaceHandler>.Instance.UpdateEquipment();
    }

    /// <summary>
    /// The courier's horse has gone: the market can be used again.
    /// </summary>
    public void OnTraderLeft()
    {
        horseArrived = false;
        // The father tutorial sells only its ten ore (Good.IsAvailable): once they are brought, its market step is done.
        if (IsFatherTutorial())
        {
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(2, 1);
        }
    }

    /// <summary>
    /// Furniture leaves the house: its resale price is paid (a bandit's loot has none), its room
    /// counts it no more and the stores it gave shrink.
    /// </summary>
    public void Sell(FurnitureScript _furniture)
    {
        RoomScript room = _furniture.locationRoom;
        if (_furniture.price > 0)
        {
            MoneyAdder(_furniture.price);
            PlayPaymentSound();
        }

        // The scene's own pieces (the tent's chest) stand in no room.
        if (room != null)
        {
            switch (_furniture.state)
            {
                case FurnitureTypes.BED: room.beds--; break;
                case FurnitureTypes.CHAIR: room.chairs--; break;
                case FurnitureTypes.TABLE: room.tables--; break;
                case FurnitureTypes.CHEST: room.chests--; break;
                case FurnitureTypes.LOGRACK: room.logracks--; break;
                case FurnitureTypes.SHELF: room.shelves--; break;
                case FurnitureTypes.BOOKSHELF: room.bookshelves--; break;
                case FurnitureTypes.WORKBENCH: room.workbenches--; break;
                case FurnitureTypes.GRINDSTONE: room.grindstones--; break;
                case FurnitureTypes.FIREPLACE: room.fireplaces--; break;
                case FurnitureTypes.PUNCHINGBAG: room.bags--; break;
                case FurnitureTypes.MINE: room.basements--; break;
                case FurnitureTypes.WOODWORKBENCH: room.woodworkbenches--; break;
            }
        }
        if (_furniture.state == FurnitureTypes.GRINDSTONE)
        {
            grindStonesCount--;
            grindItems = grindStonesCount > 0;
        }
        if (_furniture.state == FurnitureTypes.WOODWORKBENCH)
        {
            workbenchesCount--;
        }

        foreach (SmithScript smith in smiths)
        {
            if (smith.workObject == _furniture.gameObject)
            {
                smith.StopWorking(false);
            }
        }

        FurnitureTypes state = _furniture.state;
        // Hidden at once so the stores below no longer count it; it is destroyed at the frame's end.
        _furniture.gameObject.SetActive(false);
        Destroy(_furniture.gameObject);

        if (state == FurnitureTypes.CHEST)
        {
            CountMaxore();
        }
        if (state == FurnitureTypes.LOGRACK)
        {
            CountMaxlogs();
        }
        if (room != null)
        {
            room.SetNeeds();
        }
    }

    void ThrowFood(FoodScript _food)
    {
        for (int i = 0; i < _food.table.foodList.Length; i++)
        {
            if (_food.table.foodList[i] == _food)
            {
                _food.table.foodList[i] = null;
            }
        }
        Destroy(_food.gameObject);
    }
    #endregion

    #region Workers
    /// <summary>
    /// Keeps the worker list in step with the workers in the scene: the gone are dropped, new
    /// arrivals are added after the ones already there (the first stays the protagonist).
    /// </summary>
    void SyncSmiths()
    {
        smiths.RemoveAll(x => x == null);
        foreach (SmithScript smith in FindObjectsOfType<SmithScript>())
        {
            if (!smiths.Contains(smith))
            {
                smiths.Add(smith);
            }
        }
        // A selected worker who is gone hands the selection to the first one.
        if (!ReferenceEquals(chosenSmith, null) && chosenSmith == null && smiths.Count > 0)
        {
            chosenSmith = smiths[0];
        }
    }

    /// <summary>
    /// Runs every night, after the fair and at the start of a run: the worker list is brought up to
    /// date and a new set of workers is offered for hire. A candidate gets a random worker look
    /// (types above 4; type 7 is a woman), a name from the name lists, four random skill levels and
    /// the salary workers earn for them (10 + 2 per level); hiring costs five days of that salary.
    /// </summary>
    public void SmithsAdder()
    {
        SyncSmiths();
        smithsForHire.Clear();
        for (int i = 0; i < CandidatesCount; i++)
        {
            int type = UnityEngine.Random.Range(5, portraits.Count);
            string name;
            if (type == 7)
            {
                name = femaleNames[UnityEngine.Random.Range(0, femaleNames.Count)];
            }
            else
            {
                // A name no worker or other candidate has, while there is one: the workers menu knows them by name.
                List<string> free = names.Skip(1).Where(n => !smiths.Any(s => s.name == n) && !smithsForHire.Any(c => c.name == n)).ToList();
                name = free.Count > 0 ? free[UnityEngine.Random.Range(0, free.Count)] : names[UnityEngine.Random.Range(1, names.Count)];
            }

            int[] levels = new int[5];
            for (int j = 0; j < 4; j++)
            {
                levels[UnityEngine.Random.Range(0, levels.Length)]++;
            }
            int salary = 10 + 2 * levels.Sum();
            smithsForHire.Add(new Smith(name, type, salary * 5, salary, levels[0], levels[1], levels[2], levels[3], levels[4], portraits[type], illPortraits[type]));
        }
    }

    /// <summary>
    /// A worker is hired when a living room has a free place and the coins are there.
    /// </summary>
    void HireSmith(Smith _candidate)
    {
        if (smiths.Count >= workersCount)
        {
            return;
        }
        if (SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.COINS) < _candidate.price)
        {
            return;
        }
        MoneySpent(_candidate.price);
        _candidate.bought = true;
        SerializedSingleton<SpawnHandler>.Instance.SpawnSmith(_candidate);
        SyncSmiths();
    }

    public SmithScript GetSmith(string _name)
    {
        // A worker gone this frame stays in the list until the next Update.
        return smiths.Find(x => x != null && x.name == _name);
    }

    /// <summary>
    /// A tool from the store is fitted to the worker and leaves the store. A tool the worker
    /// already has only becomes the one in use.
    /// </summary>
    public void GiveEquipment(Equipment _tool, SmithScript _smith)
    {
        Equipment owned = _smith.preferredEquipment.Find(x => x == _tool || (x.title == _tool.title && x.title != ""));
        if (owned != null)
        {
            // SetEquipment adds the tool again, so the old entry goes first.
            _smith.preferredEquipment.Remove(owned);
            _smith.SetEquipment(owned);
            return;
        }
        if (_tool.count <= 0)
        {
            return;
        }
        _tool.count--;
        _smith.SetEquipment(_tool);
        SerializedSingleton<InterfaceHandler>.Instance.ChangeToolAmount(_tool);
    }

    /// <summary>
    /// The tool goes back to the store. Unless another tool takes its place (_replaced), the
    /// worker goes on with its remaining tools, or the basic one.
    /// </summary>
    public void RemoveEquipment(Equipment _tool, SmithScript _smith, bool _replaced = false)
    {
        if (!_smith.preferredEquipment.Remove(_tool))
        {
            Equipment same = _smith.preferredEquipment.Find(x => x.title == _tool.title && x.title != "");
            if (same == null)
            {
                return;
            }
            _smith.preferredEquipment.Remove(same);
        }

        Equipment stored = equipment.Find(x => x == _tool) ?? equipment.Find(x => x.title == _tool.title && x.title != "");
        if (stored != null)
        {
            stored.count++;
        }
        else
        {
            _tool.count++;
        }

        if (!_replaced)
        {
            _smith.UpdateEquipment();
        }
    }
    #endregion

    #region Building
    /// <summary>
    /// Every room of the house: the listed ones, those of the building slots and those in the scene.
    /// </summary>
    List<RoomScript> Rooms()
    {
        return rooms.Concat(roomsAdder.Select(x => x.GetComponent<BuildRoom>().room.GetComponent<RoomScript>())).Concat(FindObjectsOfType<RoomScript>()).Distinct().ToList();
    }

    /// <summary>
    /// A slot next to a bought room can be built on: its neighbours are shown in build mode.
    /// </summary>
    public void RoomsChecker()
    {
        foreach (GameObject slot in roomsAdder)
        {
            BuildRoom build = slot.GetComponent<BuildRoom>();
            if (!roomsBuilt[build.index])
            {
                continue;
            }
            foreach (GameObject neighbour in build.neighbours)
            {
                BuildRoom next = neighbour.GetComponent<BuildRoom>();
                if (!roomsBuilt[next.index])
                {
                    next.shown = true;
                }
            }
        }
    }

    public int FurnitureCount(FurnitureTypes _type)
    {
        return FindObjectsOfType<FurnitureScript>().Count(x => x.state == _type);
    }

    /// <summary>
    /// Places a piece of furniture in a room (the starting furniture of the house and kitchen): the
    /// prefab of its kind is put at the local position and typed with the first design of that
    /// kind, at that design's price.
    /// </summary>
    public void SpawnFurniture(FurnitureType _type, RoomScript _room, Vector3 _position, Vector3 _rotation)
    {
        FurnitureTypes state = ToFurnitureTypes(_type);
        FurnitureScript prefab = FurniturePrefab(state);
        int index = prefab.states.IndexOf(state);
        if (index < 0)
        {
            // Prefabs made for one kind (log rack, wood bench) carry their state already.
            if (prefab.state != state)
            {
                Debug.LogWarning(string.Format("The {0} prefab has no {1} design", prefab.name, state));
                return;
            }
            index = state == FurnitureTypes.LOGRACK ? 5 : 0;
        }
        SpawnFurniture(prefab, index, FurnitureDesigns(state).Find(x => x.furnitureType == state).price, _room, _position, _rotation);
    }

    /// <summary>
    /// A copy of the prefab in the room at the local position, typed with the design of that index
    /// at that price: SetType counts it in the room and checks the room's needs again.
    /// </summary>
    void SpawnFurniture(FurnitureScript _prefab, int _index, int _price, RoomScript _room, Vector3 _position, Vector3 _rotation)
    {
        GameObject spawned = Instantiate(_prefab.gameObject, _room.transform);
        spawned.transform.localPosition = _position;
        spawned.transform.localEulerAngles = _rotation;
        spawned.GetComponent<FurnitureScript>().SetType(_index, _room, _price);
    }

    /// <summary>
    /// The prefab a kind of furniture is made from. The grindstone, fireplace and punching bag are
    /// designs of the workbench list (FurnitureScript.SetType reads them there), so they come from
    /// the workbench prefab; a shelf is made from the crate prefab, as a chest is (both are tagged
    /// "crate").
    /// </summary>
    FurnitureScript FurniturePrefab(FurnitureTypes _state)
    {
        GameObject prefab = null;
        switch (_state)
        {
            case FurnitureTypes.BED: prefab = bed; break;
            case FurnitureTypes.CHAIR: prefab = chair; break;
            case FurnitureTypes.TABLE: prefab = table; break;
            case FurnitureTypes.CHEST:
            case FurnitureTypes.SHELF: prefab = chest; break;
            case FurnitureTypes.BOOKSHELF: prefab = bookshelf; break;
            case FurnitureTypes.WORKBENCH:
            case FurnitureTypes.GRINDSTONE:
            case FurnitureTypes.FIREPLACE:
            case FurnitureTypes.PUNCHINGBAG: prefab = workbench; break;
            case FurnitureTypes.WOODWORKBENCH: prefab = woodworkbench; break;
            case FurnitureTypes.LOGRACK: prefab = lograck; break;
            case FurnitureTypes.MINE: prefab = mineEntrance; break;
        }
        return prefab.GetComponent<FurnitureScript>();
    }

    static FurnitureTypes ToFurnitureTypes(FurnitureType _type)
    {
        switch (_type)
        {
            case FurnitureType.CHAIR: return FurnitureTypes.CHAIR;
            case FurnitureType.TABLE: return FurnitureTypes.TABLE;
            case FurnitureType.BED: return FurnitureTypes.BED;
            case FurnitureType.WORKBENCH: return FurnitureTypes.WORKBENCH;
            case FurnitureType.SHELF: return FurnitureTypes.SHELF;
            case FurnitureType.BOOKSHELF: return FurnitureTypes.BOOKSHELF;
            case FurnitureType.FIREPLACE: return FurnitureTypes.FIREPLACE;
            case FurnitureType.PUNCHINGBAG: return FurnitureTypes.PUNCHINGBAG;
            case FurnitureType.MINE: return FurnitureTypes.MINE;
            case FurnitureType.CHEST: return FurnitureTypes.CHEST;
            case FurnitureType.GRINDSTONE: return FurnitureTypes.GRINDSTONE;
            case FurnitureType.LOGSRACK: return FurnitureTypes.LOGRACK;
            default: return FurnitureTypes.WOODWORKBENCH;
        }
    }

    /// <summary>
    /// The design lists, as FurnitureScript.SetType reads them for each kind.
    /// </summary>
    List<Furniture> FurnitureDesigns(FurnitureTypes _state)
    {
        return ByKind(_state, beds, chairs, tables, chests, bookshelves, minebenches, foodracks, workbenches);
    }

    /// <summary>
    /// The sprites of the designs, one for each entry of the kind's design list.
    /// </summary>
    List<Sprite> FurnitureSprites(FurnitureTypes _state)
    {
        return ByKind(_state, bedss, chairss, tabless, chestss, bookshelvess, minebenchess, foodrackss, workbenchess);
    }

    static T ByKind<T>(FurnitureTypes _state, T _beds, T _chairs, T _tables, T _chests, T _bookshelves, T _mine, T _shelves, T _workbenches)
    {
        switch (_state)
        {
            case FurnitureTypes.BED: return _beds;
            case FurnitureTypes.CHAIR: return _chairs;
            case FurnitureTypes.TABLE: return _tables;
            case FurnitureTypes.CHEST:
            case FurnitureTypes.LOGRACK: return _chests;
            case FurnitureTypes.BOOKSHELF: return _bookshelves;
            case FurnitureTypes.MINE: return _mine;
            case FurnitureTypes.SHELF: return _shelves;
            default: return _workbenches;
        }
    }

    /// <summary>
    /// Where RoomScript puts the starting furniture, in the room's own space: on its floor, in front
    /// of its walls. A bought piece stands there too, at the x where it is placed.
    /// </summary>
    static readonly Vector3 FurnitureFloor = new Vector3(0f, -0.28f, -1f);

    /// <summary>
    /// A bought piece is being placed in the room of the shop (RoomScript shows the room's door
    /// for it too). Selling is the same menu type with no room.
    /// </summary>
    bool Placing()
    {
        return menuOpen && menuType == BuildTypes.PLACEMENT && roomToCustomize != null;
    }

    /// <summary>
    /// A design bought in the shop: it follows the mouse along the room's floor, between the room's
    /// borders, until it is placed or given up.
    /// </summary>
    void StartPlacement(Furniture _design, int _index)
    {
        RoomScript room = roomToCustomize;
        furnitureType = (int)_design.furnitureType;
        furnitureIndex = _index;
        furniturePrice = _design.price;
        leftBorderPlacement = room.leftBorder;
        rightBorderPlacement = room.rightBorder;
        lowerPos = room.transform.TransformPoint(FurnitureFloor).y;
        forbiddenToPlace = false;
        menuType = BuildTypes.PLACEMENT;

        // The scene's piece at the mouse is a blank object, with no renderer.
        SpriteRenderer shown = furnitureObject.GetComponent<SpriteRenderer>();
        if (shown != null)
        {
            List<Sprite> sprites = FurnitureSprites(_design.furnitureType);
            shown.sprite = _index < sprites.Count ? sprites[_index] : null;
        }
    }

    /// <summary>
    /// The piece is kept at the mouse's x within the borders, and may not stand over another piece
    /// of the room.
    /// </summary>
    void FollowMouse()
    {
        mousePosX = Mathf.Clamp(Camera.main.ScreenToWorldPoint(Input.mousePosition).x, leftBorderPlacement, rightBorderPlacement);
        forbiddenToPlace = FurnitureOverlaps(roomToCustomize, PlacementX(roomToCustomize));
        furnitureObject.transform.position = new Vector3(mousePosX, lowerPos, furnitureObject.transform.position.z);
        SpriteRenderer shown = furnitureObject.GetComponent<SpriteRenderer>();
        if (shown != null)
        {
            shown.color = forbiddenToPlace ? forbiddenColor : allowedColor;
        }
    }

    /// <summary>
    /// The x of the piece in the room's own space.
    /// </summary>
    float PlacementX(RoomScript _room)
    {
        return _room.transform.InverseTransformPoint(new Vector3(mousePosX, lowerPos, 0f)).x;
    }

    /// <summary>
    /// Whether the design being placed, at that x on the floor, overlaps a piece of the room: their
    /// boxes (the collider size and offset SetType gives each piece) meet.
    /// </summary>
    bool FurnitureOverlaps(RoomScript _room, float _x)
    {
        Furniture design = FurnitureDesigns((FurnitureTypes)furnitureType)[furnitureIndex];
        Vector2 center = new Vector2(_x + design.offset.x, FurnitureFloor.y + design.offset.y);
        foreach (FurnitureScript piece in _room.GetComponentsInChildren<FurnitureScript>())
        {
            BoxCollider2D box = piece.GetComponent<BoxCollider2D>();
            Vector2 other = new Vector2(piece.transform.localPosition.x + box.offset.x, piece.transform.localPosition.y + box.offset.y);
            if (Mathf.Abs(center.x - other.x) * 2f < design.size.x + box.size.x && Mathf.Abs(center.y - other.y) * 2f < design.size.y + box.size.y)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The bought piece goes where it is: made in the room from its kind's prefab, typed with the
    /// design at its price, and paid. The shop comes back for the next piece.
    /// </summary>
    void PlaceFurniture()
    {
        RoomScript room = roomToCustomize;
        SpawnFurniture(FurniturePrefab((FurnitureTypes)furnitureType), furnitureIndex, furniturePrice, room, new Vector3(PlacementX(room), FurnitureFloor.y, FurnitureFloor.z), Vector3.zero);
        MoneySpent(furniturePrice);
        menuType = BuildTypes.furniture;
        // The father tutorial's last steps: a chair, a table and a bed (the pieces Furniture.IsEnoughLevel lets it buy).
        if (IsFatherTutorial())
        {
            FurnitureTypes placed = (FurnitureTypes)furnitureType;
            SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(placed == FurnitureTypes.CHAIR ? 6 : placed == FurnitureTypes.TABLE ? 7 : 8, 1);
        }
    }

    /// <summary>
    /// The shop was closed: back to the choice of room to furnish.
    /// </summary>
    void CloseFurnitureMenu()
    {
        roomToCustomize = null;
        menuOpen = true;
        menuType = BuildTypes.LOCATION;
        gameMode = GameModes.FURNITURECHOICE;
    }

    /// <summary>
    /// After a style is bought (or the picker closed) the painting mode goes on with no room picked.
    /// </summary>
    public void CloseRoomColorCustomize(RoomScript _room)
    {
        _room.tempType = 0;
        roomToCustomize = null;
        customInt = 0;
        menuOpen = true;
        menuType = BuildTypes.CUSTOMIZATION;
    }

    /// <summary>
    /// The shape picker was closed without building: back to the slots (new room) or to the rooms
    /// to reshape, with a previewed shape undone.
    /// </summary>
    public void CloseRoomConstruction()
    {
        if (roomsBuilt[roomToBuild.index])
        {
            RoomScript room = roomToBuild.room.GetComponent<RoomScript>();
            roomToBuild.shownType = (int)room.wallType;
            roomToBuild.roofType = (int)room.roofType;
            room.SetUpdateRoof();
        }
        roomToBuild = null;
        customInt = 0;
        menuOpen = true;
        menuType = gameMode == GameModes.BUILDING ? BuildTypes.DEFAULT : BuildTypes.LOCATION;
    }

    /// <summary>
    /// The room type picker was closed: back to the choice of room.
    /// </summary>
    public void CloseRoomCross()
    {
        roomToCustomize = null;
        menuOpen = true;
        menuType = BuildTypes.LOCATION;
        gameMode = GameModes.TYPECHOICE;
    }

    /// <summary>
    /// A room type was chosen for the room: back to the choice of room.
    /// </summary>
    public void CloseRoomCustomize(RoomScript _room)
    {
        CloseRoomCross();
    }

    /// <summary>
    /// Closes every menu and drops every pick. The mode passed is the one the caller leaves: it
    /// ends when it is the current one, and _exitMode ends any mode and hides the building panel.
    /// An open dialogue stays: a step may load its talk and then close the menus (BuildRoom.Build
    /// under RoomConstructionUI.Apply); whoever ends it first sets menuOpen off (FinishFatherTutorial).
    /// </summary>
    public void CloseAll(GameModes _mode, bool _exitMode = false)
    {
        bool dialogue = menuOpen && menuType == BuildTypes.DIALOGUE;
        CloseMarket();
        CloseMenus();
        confirmationOpen = false;
        confirmationNPC = null;
        complexOrder = null;
        currentEvent = null;
        itemToSell = null;
        foodToThrow = null;
        candleToThrow = null;
        roomToCustomize = null;
        customInt = 0;
        menuOpen = dialogue;
        menuType = dialogue ? BuildTypes.DIALOGUE : BuildTypes.none;

        if (_exitMode || gameMode == _mode)
        {
            gameMode = GameModes.DEFAULT;
        }
        if (_exitMode)
        {
            SerializedSingleton<InterfaceHandler>.Instance.ActivateConstructionPanel(false);
        }
    }

    void CloseMenus()
    {
        marketMenu = unitMenu = journalMenu = false;
    }

    void EnterMode(GameModes _mode, BuildTypes _type)
    {
        CloseMenus();
        roomToCustomize = null;
        customInt = 0;
        menuOpen = true;
        gameMode = _mode;
        menuType = _type;
        SerializedSingleton<InterfaceHandler>.Instance.ActivateConstructionPanel(true);
    }

    bool InBuildMode()
    {
        return menuOpen && (menuType == BuildTypes.DEFAULT || menuType == BuildTypes.LOCATION || menuType == BuildTypes.PLACEMENT || menuType == BuildTypes.CUSTOMIZATION || menuType == BuildTypes.furniture);
    }
    #endregion

    #region Flow and menus
    /// <summary>
    /// An event reached its choice: the decision menu shows the current decision and its
    /// follow-ups, and hands the one picked (with the workers sent) back to the event.
    /// </summary>
    public void LoadDecisionsMenu(LocalEvent _event)
    {
        currentEvent = _event;
        chosenDecision = 0;
        workersChoice = false;
        workersChoiceY = 0f;
        decisionTimed = _event.currentDecision.timer > -1f;
        foreach (Decision next in _event.nextDecisions)
        {
            // A follow-up the event's decisions do not hold is null (LocalEvent.SetCurrentDecision).
            if (next != null)
            {
                next.workers.Clear();
            }
        }
        CloseMenus();
        menuOpen = true;
        menuType = BuildTypes.DECISIONCHOICE;
    }

    void CloseDecisionMenu()
    {
        currentEvent = null;
        workersChoice = false;
        if (menuType == BuildTypes.DECISIONCHOICE)
        {
            menuOpen = false;
            menuType = BuildTypes.none;
        }
    }

    /// <summary>
    /// The picked follow-up goes to the event once it is possible (requirements and workers). The
    /// menu closes first, so a dialogue the decision starts can open.
    /// </summary>
    void ConfirmDecision()
    {
        LocalEvent ev = currentEvent;
        Decision current = ev.currentDecision;
        if (ev.nextDecisions.Count == 0)
        {
            CloseDecisionMenu();
            return;
        }
        Decision next = ev.nextDecisions[chosenDecision];
        if (next == null || !next.IsAvailable() || !next.HasQuest())
        {
            return;
        }
        CloseDecisionMenu();
        // ChooseDecision counts in the decision's own list of next decisions, of which an event may show only some
        // (GlobalOrderEvent offers three factions).
        current.ChooseDecision(ev, current.nextDecisionsIndexes.IndexOf(next.ID));
    }

    /// <summary>
    /// Sends a worker along with the decision, or calls it back. Only as many go as it asks for;
    /// when the protagonist has to stay (avoidArthur) he cannot be sent.
    /// </summary>
    void ToggleDecisionWorker(Decision _decision, SmithScript _smith)
    {
        if (_decision.workers.Contains(_smith))
        {
            _decision.workers.Remove(_smith);
            return;
        }
        if (_decision.avoidArthur == 1 && _smith.trait != null && _smith.trait.type == TraitsType.PROTAGONIST)
        {
            return;
        }
        if (_decision.workers.Count >= _decision.workersCount && _decision.workers.Count > 0)
        {
            _decision.workers.RemoveAt(0);
        }
        _decision.workers.Add(_smith);
    }

    /// <summary>
    /// Opens the journal on a section; 8 is the quest book, opened on the quest the quest panel
    /// has selected.
    /// </summary>
    public void OpenJournal(int _section)
    {
        marketMenu = unitMenu = false;
        journalMenu = true;
        journalIntPrevious = journalType;
        journalType = _section;
        journalInt = 0;
        if (_section == JournalQuests)
        {
            List<QuestEntity> quests = SerializedSingleton<QuestsHandler>.Instance.GetQuests();
            int index = SerializedSingleton<QuestsHandler>.Instance.questIndex;
            if (index < quests.Count)
            {
                int page = SerializedSingleton<QuestsHandler>.Instance.currentQuests.FindIndex(x => x.title == quests[index].title);
                journalInt = Mathf.Max(0, page);
            }
        }
    }

    /// <summary>
    /// The info window of the modifier that has just come.
    /// </summary>
    public void OpenModifierInfo()
    {
        GlobalModifier modifier = SerializedSingleton<DayNightHandler>.Instance.currentModifier;
        SerializedSingleton<InterfaceHandler>.Instance.OpenModifierInfo(L.G(modifier.name) + "\n\n" + modifier.BigDescription(), modifier.modifierTexture);
    }

    /// <summary>
    /// Moves a dialogue on when the player did what its current line waits for (a line whose task
    /// is _taskType, e.g. 9007: open the shop).
    /// </summary>
    public void DialogueNext(int _taskType)
    {
        DialogueManager manager = Singleton<DialogueManager>.Instance;
        Dialogue line = manager.GetDialogue();
        if (line != null && line.taskType == _taskType && manager.GetDialogueIndex() < manager.dialogues.Count - 1)
        {
            manager.DialogueNext(true);
        }
    }

    /// <summary>
    /// Darkens the screen. _duration is in sixtieths of a second; type 0 fades in from black,
    /// 1 fades to black and stays black, 2 is a short half-dark flash.
    /// </summary>
    public void Fade(float _duration, int _type)
    {
        maxFadeDuration = _duration;
        fadeDuration = maxFadeDuration;
        fadeType = _type;
        faded = false;
        fadingOut = true;
    }

    float FadeAlpha()
    {
        if (faded)
        {
            return 1f;
        }
        if (!fadingOut)
        {
            return 0f;
        }
        float left = fadeDuration / maxFadeDuration;
        switch (fadeType)
        {
            case 0: return left;
            case 1: return 1f - left;
            default: return 0.5f * left;
        }
    }

    /// <summary>
    /// Fades the music and the ambience out over two seconds, then stops them.
    /// </summary>
    public IEnumerator AudioStop()
    {
        List<AudioSource> sources = new List<AudioSource> { AC.thissource, ambienceSource };
        float[] volumes = sources.Select(x => x.volume).ToArray();

        float time = 0f;
        while (time < 2f)
        {
            time += Time.unscaledDeltaTime;
            for (int i = 0; i < sources.Count; i++)
            {
                sources[i].volume = Mathf.Lerp(volumes[i], 0f, time / 2f);
            }
            yield return null;
        }
        for (int i = 0; i < sources.Count; i++)
        {
            sources[i].Stop();
            sources[i].volume = volumes[i];
        }
    }

    /// <summary>
    /// Game speed from the speed buttons: 0 stops time, 1 is normal, and each step above doubles
    /// it (2 gives x2, 3 gives x4).
    /// </summary>
    public void SetTime(int _time)
    {
        curTime = _time;
        Time.timeScale = curTime == 0 ? 0f : 1 << (curTime - 1);
    }

    void PauseGame()
    {
        prevTime = curTime;
        SetTime(0);
        AC.Pause();
        CloseMenus();
        menuOpen = true;
        menuType = BuildTypes.PAUSED;
    }

    void ResumeGame()
    {
        optionsCanvas.SetActive(false);
        menuOpen = false;
        menuType = BuildTypes.none;
        SetTime(prevTime > 0 ? prevTime : 1);
        AC.Unpause();
    }

    void OnEscape()
    {
        if (Paused())
        {
            ResumeGame();
        }
        else if (confirmationOpen)
        {
            ConfirmOrder(false);
        }
        else if (marketMenu || unitMenu || journalMenu)
        {
            CloseMarket();
            CloseMenus();
        }
        else if (InBuildMode())
        {
            CloseAll(gameMode, true);
        }
        else if (!menuOpen)
        {
            PauseGame();
        }
    }

    /// <summary>
    /// The nightly save, written through SaveHandler. Only the game scene is saved (a save always
    /// loads into it), and nothing is written once the run has ended (death, demo end).
    /// </summary>
    public void Save()
    {
        if (SceneName() != "SampleScene" || SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            return;
        }
        Singleton<SaveHandler>.Instance.Save();
        SerializedSingleton<InterfaceHandler>.Instance.OpenSaveDone();
    }

    bool SaveFileExists()
    {
        int day = PlayerPrefs.GetInt("Fromfair", 0) == 1 ? 20 : PlayerPrefs.GetInt("DayID", 0);
        string path = string.Format("Saves/{0}/{1}_{2}.es3", PlayerPrefs.GetInt("RunID", 0), PlayerPrefs.GetString("Mode", "campaign"), day);
        return ES3.FileExists(path);
    }

    public void OnQuestComplete(QuestEntity _quest)
    {
        ShowQuestNote(_quest, true);
    }

    public void OnQuestFailed(QuestEntity _quest)
    {
        ShowQuestNote(_quest, false);
    }

    void ShowQuestNote(QuestEntity _quest, bool _complete)
    {
        uiQuest = _quest;
        questNoteComplete = _complete;
        questNoteTimer = QuestNoteDuration;
        soundSource.PlayOneShot(_complete ? questCompleteSound : questFailedSound);
    }

    /// <summary>
    /// Unlocks a Steam achievement. Without a running Steam client nothing happens.
    /// </summary>
    public void GiveAchievement(string _id)
    {
        if (!SteamManager.Initialized)
        {
            return;
        }
        if (SteamUserStats.SetAchievement(_id))
        {
            storeStats = true;
        }
    }
    #endregion

    #region Market
    bool CanAfford(int _price)
    {
        return SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.COINS) >= _price;
    }

    /// <summary>
    /// Goods, tools, books and unique items are paid when they go into the basket; the courier
    /// brings them once the order is sent, and an unsent basket is paid back.
    /// </summary>
    void BuyGood(Good _good)
    {
        int price = _good.GetPrice();
        if (IsTradingUnavailable() || !_good.IsAvailable() || !CanAfford(price))
        {
            return;
        }
        MoneySpent(price);
        if (PC.goods.Contains(_good))
        {
            _good.count++;
        }
        else
        {
            _good.count = 1;
            PC.goods.Add(_good);
        }
    }

    void BuyEquipment(Equipment _tool)
    {
        if (IsTradingUnavailable() || !_tool.IsAvailable() || !CanAfford(_tool.price))
        {
            return;
        }
        MoneySpent(_tool.price);
        Equipment inBasket = PC.equipmentList.Find(x => x.title == _tool.title);
        if (inBasket != null)
        {
            inBasket.count++;
        }
        else
        {
            PC.AddEquipment(_tool);
        }
    }

    void BuyBook(Book _book)
    {
        if (IsTradingUnavailable() || !_book.IsAvailable() || !CanAfford(_book.price))
        {
            return;
        }
        MoneySpent(_book.price);
        Book copy = new Book(_book.name, _book.typeSetter, _book.price, _book.number, _book.level);
        copy.bookType = _book.bookType;
        PC.books.Add(copy);
    }

    void BuyUniqueItem(UniqueItem _item)
    {
        if (IsTradingUnavailable() || !_item.IsAvailable() || PC.uniqueItems.Contains(_item) || !CanAfford(_item.Price()))
        {
            return;
        }
        MoneySpent(_item.Price());
        PC.uniqueItems.Add(_item);
    }

    bool BasketEmpty()
    {
        return PC.goods.Count == 0 && PC.equipmentList.Count == 0 && PC.books.Count == 0 && PC.uniqueItems.Count == 0;
    }

    /// <summary>
    /// Sends the courier for the basket. A modifier that allows one trade a day closes the market
    /// until the night; a long-delivery modifier makes the courier late by that many seconds.
    /// </summary>
    void SendCourier()
    {
        if (IsTradingUnavailable() || BasketEmpty())
        {
            return;
        }
        horseArrived = true;
        marketMenu = false;
        GlobalModifier modifier = SerializedSingleton<DayNightHandler>.Instance.currentModifier;
        if (modifier.TradingOnce())
        {
            modifier.tradingForbidden = 1;
            SerializedSingleton<InterfaceHandler>.Instance.SetTradingPermissions();
        }
        StartCoroutine(CourierComing(modifier.LongDelivery() ? modifier.longDelivery : 0f));
    }

    IEnumerator CourierComing(float _delay)
    {
        if (_delay > 0f)
        {
            yield return new WaitForSeconds(_delay);
        }
        Instantiate(horse).GetComponent<HorseScript>().SetState(HorseStates.WALK);
    }

    void CloseMarket()
    {
        if (marketMenu && !horseArrived)
        {
            PC.ClearCashback();
        }
        marketMenu = false;
    }
    #endregion

    #region OnGUI menus
    float P(float _rate)
    {
        return UI.PercUnscaled(_rate);
    }

    void SetButtonLayout()
    {
        buttonWidth = P(24f);
        buttonHeight = P(4.5f);
        buttonGapX = P(1f);
        buttonGapY = P(0.8f);
        buttonX = Screen.width / 2f - buttonWidth - buttonGapX / 2f;
        buttonY = P(14f);
    }

    /// <summary>
    /// A row of buttons in the menu's grid: column 0 or 1, row from the top.
    /// </summary>
    Rect Cell(int _column, int _row)
    {
        return new Rect(buttonX + _column * (buttonWidth + buttonGapX), buttonY + _row * (buttonHeight + buttonGapY), buttonWidth, buttonHeight);
    }

    void Panel(Texture2D _background)
    {
        GUI.DrawTexture(new Rect(buttonX - P(3f), buttonY - P(8f), 2f * buttonWidth + buttonGapX + P(6f), P(80f)), _background);
    }

    void Title(string _text)
    {
        GUI.Label(new Rect(buttonX, buttonY - P(6f), 2f * buttonWidth + buttonGapX, P(5f)), _text);
    }

    void DrawFade()
    {
        float alpha = FadeAlpha();
        if (alpha <= 0f)
        {
            return;
        }
        Color color = GUI.color;
        GUI.color = new Color(color.r, color.g, color.b, alpha);
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), fadeTexture);
        GUI.color = color;
    }

    void DrawQuestNote()
    {
        if (questNoteTimer <= 0f)
        {
            return;
        }
        Rect rect = new Rect(Screen.width - P(40f), P(2f), P(38f), P(8f));
        GUI.DrawTexture(rect, questBackground);
        GUI.DrawTexture(new Rect(rect.x + P(1f), rect.y + P(1f), P(6f), P(6f)), questNoteComplete ? questComplete : questFailed);
        GUI.Label(new Rect(rect.x + P(8f), rect.y + P(1f), P(29f), P(6f)), L.G(questNoteComplete ? "QuestComplete" : "QuestFailed") + "\n" + L.G(uiQuest.title));
    }

    /// <summary>
    /// The buttons into the game's menus, and the building modes while building.
    /// </summary>
    void DrawToolbar()
    {
        if (SceneName() == "Tutorial" || IsFair() || (menuOpen && !InBuildMode()))
        {
            return;
        }
        float y = Screen.height - P(7f);
        float w = P(14f), h = P(5f), gap = P(1f);

        if (InBuildMode())
        {
            float x = P(2f);
            if (GUI.Button(new Rect(x, y, w, h), L.G("BuildRooms"))) EnterMode(GameModes.BUILDING, BuildTypes.DEFAULT);
            x += w + gap;
            if (GUI.Button(new Rect(x, y, w, h), L.G("Reshape"))) EnterMode(GameModes.CONSTRUCTIONCHOICE, BuildTypes.LOCATION);
            x += w + gap;
            if (GUI.Button(new Rect(x, y, w, h), L.G("Furniture"))) EnterMode(GameModes.FURNITURECHOICE, BuildTypes.LOCATION);
            x += w + gap;
            if (GUI.Button(new Rect(x, y, w, h), L.G("RoomType"))) EnterMode(GameModes.TYPECHOICE, BuildTypes.LOCATION);
            x += w + gap;
            if (GUI.Button(new Rect(x, y, w, h), L.G("SellFurniture"))) EnterMode(GameModes.PLACEMENT, BuildTypes.PLACEMENT);
            x += w + gap;
            GlobalModifier modifier = SerializedSingleton<DayNightHandler>.Instance.currentModifier;
            if (GUI.Button(new Rect(x, y, w, h), L.G("Paint")) && !modifier.DesignForbidden()) EnterMode(GameModes.DEFAULT, BuildTypes.CUSTOMIZATION);
            x += w + gap;
            if (GUI.Button(new Rect(x, y, w, h), L.G("Close"))) CloseAll(gameMode, true);
            return;
        }

        float left = P(2f);
        if (GUI.Button(new Rect(left, y, w, h), L.G("Build"))) EnterMode(GameModes.BUILDING, BuildTypes.DEFAULT);
        left += w + gap;
        if (GUI.Button(new Rect(left, y, w, h), L.G("Market")))
        {
            unitMenu = journalMenu = false;
            marketMenu = true;
        }
        left += w + gap;
        if (GUI.Button(new Rect(left, y, w, h), L.G("Workers")))
        {
            marketMenu = journalMenu = false;
            unitMenu = true;
        }
        left += w + gap;
        if (GUI.Button(new Rect(left, y, w, h), L.G("Journal"))) OpenJournal(journalType);
        left += w + gap;
        if (GUI.Button(new Rect(left, y, w, h), L.G("Pause"))) PauseGame();
    }

    void DrawPauseMenu()
    {
        GUI.DrawTexture(new Rect(0f, 0f, Screen.width, Screen.height), pauseBackground);
        if (optionsCanvas.activeSelf)
        {
            if (GUI.Button(Cell(0, 5), L.G("Back"))) optionsCanvas.SetActive(false);
            return;
        }
        Title(L.G("Pause"));
        if (GUI.Button(Cell(0, 0), L.G("Resume"))) ResumeGame();
        if (GUI.Button(Cell(0, 1), L.G("Options"))) optionsCanvas.SetActive(true);
        if (GUI.Button(Cell(0, 2), L.G("MainMenu")))
        {
            SetTime(1);
            SerializedSingleton<InterfaceHandler>.Instance.LoadMenu();
        }
        if (GUI.Button(Cell(0, 3), L.G("Quit"))) Application.Quit();
    }

    void DrawConfirmation()
    {
        GUI.DrawTexture(new Rect(Screen.width / 2f - P(25f), Screen.height / 2f - P(12f), P(50f), P(24f)), orderConfirmBackground);
        string text;
        switch (orderType)
        {
            case 0: text = L.G("OrderNotFitWorker"); break;
            case 1: text = L.G("OrderNoWorkerFits"); break;
            case 3: text = string.Format(L.G("FireWorker") + " {0}?", L.N(chosenSmith.name)); break;
            default: text = L.G("TakeOrder"); break;
        }
        GUI.Label(new Rect(Screen.width / 2f - P(23f), Screen.height / 2f - P(10f), P(46f), P(12f)), text);
        if (GUI.Button(new Rect(Screen.width / 2f - P(23f), Screen.height / 2f + P(4f), P(22f), P(5f)), L.G(orderType == 3 ? "Fire" : "Accept"))) ConfirmOrder(true);
        if (GUI.Button(new Rect(Screen.width / 2f + P(1f), Screen.height / 2f + P(4f), P(22f), P(5f)), L.G("Cancel"))) ConfirmOrder(false);
    }

    /// <summary>
    /// The tax collector at the door (FactionScript.SetScot), or a worker asking for the salary:
    /// pay, if the coins are there, or refuse. Against a collector the France spell puts the payment
    /// off and the witches' spell strikes him with lightning, each while it is ready.
    /// </summary>
    void DrawTaxMenu(FactionScript factions)
    {
        SpellsHandler spells = SerializedSingleton<SpellsHandler>.Instance;
        int amount = factions.scotSmith != null ? factions.scotSmith.salary : factions.cost;
        GUI.DrawTexture(new Rect(Screen.width / 2f - P(25f), Screen.height / 2f - P(12f), P(50f), P(24f)), taxConfirmBackground);
        GUI.Label(new Rect(Screen.width / 2f - P(23f), Screen.height / 2f - P(10f), P(46f), P(12f)), string.Format(L.G(factions.scotSmith != null ? "Salary" : "Tax") + " {0}", amount));
        if (GUI.Button(new Rect(Screen.width / 2f - P(23f), Screen.height / 2f + P(4f), P(22f), P(5f)), L.G("Pay"))
            && SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.COINS) >= amount)
        {
            factions.PayScot();
        }
        else if (GUI.Button(new Rect(Screen.width / 2f + P(1f), Screen.height / 2f + P(4f), P(22f), P(5f)), L.G("Refuse")))
        {
            factions.RefuseScot();
        }
        else if (factions.scotSmith == null)
        {
            if (spells.CanBeUsedFirstSpell(FactionsEnum.FRANCE) && GUI.Button(new Rect(Screen.width / 2f - P(23f), Screen.height / 2f + P(10f), P(22f), P(5f)), L.G("PaymentDelay")))
            {
                spells.UseFirstSpell(FactionsEnum.FRANCE);
            }
            else if (spells.CanBeUsedFirstSpell(FactionsEnum.WITCHES) && GUI.Button(new Rect(Screen.width / 2f + P(1f), Screen.height / 2f + P(10f), P(22f), P(5f)), L.G("Lightning")))
            {
                spells.UseFirstSpell(FactionsEnum.WITCHES);
            }
        }
    }

    void DrawSellMenu()
    {
        string text;
        string action;
        // What was picked may be gone meanwhile (food eaten, a piece sold).
        if (menuType == BuildTypes.SELLITEM && itemToSell != null)
        {
            text = string.Format(L.G("SellFor") + " {0}", itemToSell.price);
            action = L.G("Sell");
        }
        else if (menuType == BuildTypes.SELLCANDLE && candleToThrow != null)
        {
            text = L.G("ThrowCandle");
            action = L.G("ThrowAway");
        }
        else if (menuType == BuildTypes.SELLFOOD && foodToThrow != null)
        {
            text = L.G("ThrowFood");
            action = L.G("ThrowAway");
        }
        else
        {
            FinishSelling();
            return;
        }
        GUI.DrawTexture(new Rect(Screen.width / 2f - P(20f), Screen.height / 2f - P(10f), P(40f), P(20f)), sellTextureBack);
        GUI.Label(new Rect(Screen.width / 2f - P(18f), Screen.height / 2f - P(8f), P(36f), P(8f)), text);
        if (GUI.Button(new Rect(Screen.width / 2f - P(18f), Screen.height / 2f + P(3f), P(17f), P(5f)), action))
        {
            if (menuType == BuildTypes.SELLITEM) Sell(itemToSell);
            else if (menuType == BuildTypes.SELLCANDLE) Destroy(candleToThrow.gameObject);
            else ThrowFood(foodToThrow);
            FinishSelling();
        }
        else if (GUI.Button(new Rect(Screen.width / 2f + P(1f), Screen.height / 2f + P(3f), P(17f), P(5f)), L.G("Cancel")))
        {
            FinishSelling();
        }
    }

    /// <summary>
    /// Back to picking what to sell.
    /// </summary>
    void FinishSelling()
    {
        itemToSell = null;
        candleToThrow = null;
        foodToThrow = null;
        menuOpen = true;
        menuType = BuildTypes.PLACEMENT;
    }

    /// <summary>
    /// The furniture shop of the room: the designs of the kinds its type needs (a workbench meets a
    /// grindstone need as well, RoomScript.SetNeeds), each with its price, capacity or the tent
    /// level it waits for. A design that is not affordable or not yet open cannot be bought.
    /// </summary>
    void DrawFurnitureMenu()
    {
        RoomScript room = roomToCustomize;
        Panel(furnitureBack);
        Title(L.G(room.roomTypeName));

        List<FurnitureTypes> kinds = new List<FurnitureTypes>();
        foreach (RoomNeed need in room.needs.needs)
        {
            kinds.Add(ToFurnitureTypes(need.type));
            if (need.type == FurnitureType.GRINDSTONE)
            {
                kinds.Add(FurnitureTypes.WORKBENCH);
            }
        }

        int row = 0;
        foreach (FurnitureTypes kind in kinds.Distinct())
        {
            List<Furniture> designs = FurnitureDesigns(kind);
            for (int i = 0; i < designs.Count; i++)
            {
                Furniture design = designs[i];
                if (design.furnitureType != kind) continue;
                GUI.Label(Cell(1, row), design.ToString());
                if (GUI.Button(Cell(0, row), L.G(design.name)) && design.IsPossible() && design.IsEnoughLevel()) StartPlacement(design, i);
                row++;
            }
        }
        if (GUI.Button(Cell(0, row + 1), L.G("Close"))) CloseFurnitureMenu();
    }

    /// <summary>
    /// A bought piece at the mouse: a left click puts it where it may stand, a right click or Cancel
    /// gives it up unpaid; either way the shop comes back.
    /// </summary>
    void DrawPlacement()
    {
        Rect cancel = new Rect(P(2f), Screen.height - P(7f), P(14f), P(5f));
        if (GUI.Button(cancel, L.G("Cancel")) || Input.GetMouseButtonDown(1))
        {
            menuType = BuildTypes.furniture;
        }
        else if (Input.GetMouseButtonDown(0) && !cancel.Contains(Event.current.mousePosition) && !forbiddenToPlace && CanAfford(furniturePrice))
        {
            PlaceFurniture();
        }
    }

    void DrawDecisionMenu()
    {
        LocalEvent ev = currentEvent;
        Decision current = ev.currentDecision;
        Panel(ev.IsSmallInterface() ? decisionBackground : decisionBigBackground);
        Title(L.G(current.text));
        string description = L.G(current.decisionDescription);
        if (current.timer > -1f)
        {
            description += "\n" + string.Format(L.G("TimeLeft") + " {0}", Mathf.CeilToInt(current.timer + 1f));
        }
        GUI.Label(new Rect(buttonX, buttonY, 2f * buttonWidth + buttonGapX, P(10f)), description);

        int row = 3;
        for (int i = 0; i < ev.nextDecisions.Count; i++)
        {
            Decision next = ev.nextDecisions[i];
            // A choice tied to a quest (Decision.HasQuest: hasQuest, noQuest) is offered only while it holds.
            if (next == null || !next.HasQuest())
            {
                continue;
            }
            string variant = string.IsNullOrEmpty(next.decisionVariant) ? next.text : next.decisionVariant;
            if (GUI.Button(Cell(0, row), (i + 1) + ". " + L.G(variant)))
            {
                chosenDecision = i;
                workersChoice = next.workersCount > 0;
            }
            row++;
        }

        if (ev.nextDecisions.Count > 0)
        {
            Decision chosen = ev.nextDecisions[chosenDecision];
            string info = chosen.ToString();
            if (chosen.changesDescriptions != null)
            {
                info += string.Join("\n", chosen.changesDescriptions);
            }
            if (chosen.workersCount > 0)
            {
                info += "\n" + chosen.SkillCheckString() + "\n" + string.Format("{0}%", chosen.SuccessChance());
            }
            GUI.Label(new Rect(Cell(1, 3).x, Cell(1, 3).y, buttonWidth, P(20f)), info);

            if (workersChoice)
            {
                workersChoiceY = Cell(1, 8).y;
                int workerRow = 8;
                foreach (SmithScript smith in smiths)
                {
                    if (smith.leaving)
                    {
                        continue;
                    }
                    bool sent = chosen.workers.Contains(smith);
                    if (GUI.Button(Cell(1, workerRow), (sent ? "- " : "+ ") + L.N(smith.name)))
                    {
                        ToggleDecisionWorker(chosen, smith);
                    }
                    workerRow++;
                }
            }
        }

        if (GUI.Button(Cell(0, Mathf.Max(row + 1, 9)), L.G("Confirm")))
        {
            ConfirmDecision();
        }
    }

    void DrawComplexMenu()
    {
        ComplexOrder order = complexOrder;
        // A dialogue line can open the order menu (DialogueManager, complexOrder) with no order shown.
        if (order == null)
        {
            CloseComplexMenu();
            return;
        }
        Panel(complexBackground);
        Title(order.Client());
        string text = order.OrderText() + "\n";
        foreach (Item item in order.orderItems)
        {
            text += "\n- " + L.G(item.name);
        }
        text += "\n\n" + order.Reward();
        GUI.Label(new Rect(buttonX, buttonY, 2f * buttonWidth + buttonGapX, P(40f)), text);

        if (GUI.Button(Cell(0, 10), L.G("Accept")))
        {
            AcceptComplex();
            return;
        }
        // The campaign merchant's order belongs to the story and cannot be refused.
        if (order.customer.title != Titles.CAMPAIGNMERCHANT && GUI.Button(Cell(1, 10), L.G("Refuse")))
        {
            RefuseComplex();
        }
    }

    void DrawMarket()
    {
        Panel(marketBackground);
        Title(L.G("Market") + "   " + string.Format(L.G("Basket") + " {0}", PC.PriceCount()));

        string[] tabs = { "MarketOre", "MarketEquipment", "MarketFood", "MarketBooks", "MarketUnique", "MarketWood" };
        for (int i = 0; i < tabs.Length; i++)
        {
            Rect tab = new Rect(buttonX + i * (2f * buttonWidth + buttonGapX) / tabs.Length, buttonY, (2f * buttonWidth + buttonGapX) / tabs.Length - P(0.5f), buttonHeight);
            if (GUI.Button(tab, L.G(tabs[i])))
            {
                marketInt = i;
            }
        }

        if (IsTradingUnavailable())
        {
            GUI.Label(Cell(0, 1), L.G("TradingUnavailable"));
        }

        int row = 2;
        switch (marketInt)
        {
            case MarketOre:
            case MarketFood:
            case MarketWood:
                List<Good> goods = marketInt == MarketOre ? consumables : marketInt == MarketFood ? foods : woods;
                foreach (Good good in goods)
                {
                    if (!good.IsAvailable()) continue;
                    GUI.Label(Cell(1, row), string.Format("{0} x{1}: {2}", L.G(good.description), good.GetAmount(), good.GetPrice()));
                    if (GUI.Button(Cell(0, row), L.G("Buy") + " " + L.G(GoodLabel(good)))) BuyGood(good);
                    row++;
                }
                break;
            case MarketEquipment:
                foreach (Equipment tool in equipment)
                {
                    // The basic tool every worker has is not sold.
                    if (!tool.IsAvailable() || tool == equipment[0]) continue;
                    GUI.Label(Cell(1, row), string.Format("{0}: {1}", tool.Description(), tool.price));
                    if (GUI.Button(Cell(0, row), L.G("Buy") + " " + L.G(tool.title))) BuyEquipment(tool);
                    row++;
                }
                break;
            case MarketBooks:
                foreach (Book book in books)
                {
                    if (!book.IsAvailable()) continue;
                    GUI.Label(Cell(1, row), book.price.ToString());
                    if (GUI.Button(Cell(0, row), L.G("Buy") + " " + L.G(book.name))) BuyBook(book);
                    row++;
                }
                break;
            case MarketUnique:
                foreach (UniqueItem unique in uniqueItems)
                {
                    if (!unique.IsAvailable()) continue;
                    GUI.Label(Cell(1, row), string.Format("{0}: {1}", unique.ToString(), unique.Price()));
                    if (GUI.Button(Cell(0, row), L.G("Buy") + " " + unique.Title())) BuyUniqueItem(unique);
                    row++;
                }
                break;
        }

        row = Mathf.Max(row + 1, 12);
        if (GUI.Button(Cell(0, row), L.G("Order"))) SendCourier();
        if (GUI.Button(Cell(1, row), L.G("ClearBasket")) && !horseArrived) PC.ClearCashback();
        if (GUI.Button(Cell(0, row + 1), L.G("Close"))) CloseMarket();
    }

    static string GoodLabel(Good _good)
    {
        return string.IsNullOrEmpty(_good.description) ? _good.goodType.ToString() : _good.description;
    }

    void DrawUnitMenu()
    {
        Panel(othersBackground);
        Title(L.G("Workers") + string.Format("   {0}/{1}", smiths.Count, workersCount));

        int row = 0;
        foreach (SmithScript smith in smiths.ToList())
        {
            string state = smith.Ill() ? " (" + L.G("Ill") + ")" : string.Empty;
            if (GUI.Button(Cell(0, row), (smith == chosenSmith ? "> " : string.Empty) + L.N(smith.name) + state))
            {
                smith.Choose();
            }
            GUI.Label(Cell(1, row), string.Format("{0} {1}", L.G("Salary"), smith.salary));
            row++;
        }
        if (chosenSmith.CanFire() && GUI.Button(Cell(0, row), L.G("Fire")))
        {
            OrderConfirmation(null, 3);
        }
        row += 2;

        foreach (Smith candidate in smithsForHire.ToList())
        {
            if (candidate.bought)
            {
                continue;
            }
            GUI.Label(Cell(1, row), string.Format("{0} {1}, {2} {3}\n{4} {5} {6} {7} {8}", L.G("Price"), candidate.price, L.G("Salary"), candidate.salary,
                candidate.smithLevel, candidate.oreLevel, candidate.meltLevel, candidate.grindLevel, candidate.woodLevel));
            if (GUI.Button(Cell(0, row), L.G("Hire") + " " + L.N(candidate.name)))
            {
                HireSmith(candidate);
            }
            row++;
        }

        if (GUI.Button(Cell(0, row + 1), L.G("Close")))
        {
            unitMenu = false;
        }
    }

    void DrawJournal()
    {
        Panel(journalBack);
        if (GUI.Button(new Rect(buttonX, buttonY - P(6f), P(9f), buttonHeight), L.G("Quests"))) SwitchJournal(JournalQuests);
        if (GUI.Button(new Rect(buttonX + P(10f), buttonY - P(6f), P(9f), buttonHeight), L.G("Pages"))) SwitchJournal(JournalPages);
        if (GUI.Button(new Rect(buttonX + P(20f), buttonY - P(6f), P(9f), buttonHeight), L.G("Statistics"))) SwitchJournal(JournalStats);
        if (GUI.Button(new Rect(buttonX + P(30f), buttonY - P(6f), P(9f), buttonHeight), L.G("Workers"))) SwitchJournal(JournalWorkers);
        if (GUI.Button(new Rect(buttonX + P(40f), buttonY - P(6f), P(9f), buttonHeight), L.G("Orders"))) SwitchJournal(JournalOrders);

        Rect page = new Rect(buttonX, buttonY, 2f * buttonWidth + buttonGapX, P(50f));
        QuestsHandler quests = SerializedSingleton<QuestsHandler>.Instance;
        switch (journalType)
        {
            case JournalQuests:
                DrawBookPages(quests.currentQuests, page);
                break;
            case JournalPages:
                {
                    DrawBookPages(quests.completeQuests.FindAll(x => x.chapter == journalIntChapter), page);
                    if (GUI.Button(Cell(1, 11), L.G("Chapter") + " " + (journalIntChapter + 1)))
                    {
                        journalIntChapter = journalIntChapter == 0 ? 1 : 0;
                        journalInt = 0;
                    }
                    break;
                }
            case JournalStats:
                if (stats.Count > 0)
                {
                    Statistics s = stats[journalIntStats];
                    GUI.Label(page, string.Format("{0}\n{1} {2}\n{3} {4}\n{5} {6}\n{7} {8}", s.name, L.G("TotalGain"), s.totalGain, L.G("AverageGain"), s.averageGain,
                        L.G("SuccessfulOrders"), s.successfulOrders, L.G("FailedOrders"), s.failedOrders));
                    if (GUI.Button(Cell(0, 12), L.G("Previous"))) journalIntStats = Mathf.Max(0, journalIntStats - 1);
                    if (GUI.Button(Cell(1, 12), L.G("Next"))) journalIntStats = Mathf.Min(stats.Count - 1, journalIntStats + 1);
                }
                else
                {
                    GUI.Label(page, L.G("NoStatistics"));
                }
                break;
            case JournalWorkers:
                {
                    string text = string.Empty;
                    foreach (SmithScript smith in smiths)
                    {
                        text += L.N(smith.name);
                        foreach (SkillType skill in new[] { SkillType.SMITH, SkillType.ORE, SkillType.MELT, SkillType.GRIND, SkillType.WOOD })
                        {
                            SkillLevel level = smith.GetSkill(skill);
                            if (level != null) text += string.Format("  {0} {1}", L.G(skill.ToString()), level.GetLevel());
                        }
                        text += "\n";
                    }
                    GUI.Label(page, text);
                    break;
                }
            case JournalOrders:
                {
                    string text = string.Empty;
                    foreach (Item item in items)
                    {
                        if (item.finished) continue;
                        text += string.Format("{0}  {1}\n", L.G(item.name), item.FinalCost());
                    }
                    text += "\n" + string.Format(L.G("OrdersDone") + " {0}", previousItems.Count);
                    GUI.Label(page, text);
                    break;
                }
        }

        if (GUI.Button(Cell(0, 13), L.G("Back"))) SwitchJournal(journalIntPrevious);
        if (GUI.Button(Cell(1, 13), L.G("Close"))) journalMenu = false;
    }

    void SwitchJournal(int _section)
    {
        if (_section == journalType)
        {
            return;
        }
        journalIntPrevious = journalType;
        journalType = _section;
        journalInt = 0;
    }

    void DrawBookPages(List<BookEntity> _pages, Rect _page)
    {
        if (_pages.Count == 0)
        {
            GUI.DrawTexture(_page, noQuests);
            GUI.Label(_page, L.G("NoPages"));
            return;
        }
        BookEntity entry = _pages[journalInt];
        if (entry.texture != null)
        {
            GUI.DrawTexture(new Rect(_page.x, _page.y, _page.width / 2f, _page.height / 2f), entry.texture);
        }
        GUI.Label(new Rect(_page.x, _page.y + _page.height / 2f, _page.width, _page.height / 2f),
            L.G(entry.title) + "\n\n" + L.G(entry.text) + "\n" + L.G(entry.description) + "\n" + L.G(entry.result));
        if (GUI.Button(Cell(0, 12), L.G("Previous"))) journalInt = Mathf.Max(0, journalInt - 1);
        if (GUI.Button(Cell(1, 12), L.G("Next"))) journalInt = Mathf.Min(_pages.Count - 1, journalInt + 1);
    }
    #endregion
}
