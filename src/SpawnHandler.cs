/*
 * Spawns shop customers and scripted story characters in the scene. Update counts spawnTimer down
 * while spawning is allowed, and when it reaches zero with the shop or wood stall open, it does
 * one of two things. Outside a fair it does an ordinary weighted random spawn. During a fair it
 * follows a schedule keyed by spawnCounter, using the number lists that FairInitialize fills.
 * InstantSpawn, FakeSpawn and SpawnGuessing share one weighted pick: they draw a number up to the
 * total that CalculateSpawnChance returns, then walk the available customers, adding spawnChance
 * until the running sum reaches the draw. The Spawn overloads create the prefab and apply an item
 * type or faction. The other public methods place fixed story characters at set coordinates and
 * usually pan the camera toward them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnHandler : SerializedSingleton<SpawnHandler> {
    /// <summary>
    /// Weighted pool for random customers. Order matters because the running sum is walked in list
    /// order, and fixed indexes are used directly: 0 and 1 for guessing visitors, 7 for
    /// SpawnTorturer.
    /// </summary>
    [SerializeField] List<CustomerScript> customers;
    /// <summary>
    /// Keyed by a name that Start matches against NPCScript.itemsFolder and that
    /// SpawnUniqueCustomer looks up.
    /// </summary>
    [SerializeField] Dictionary<string, UniqueCustomer> uniqueCustomers;
    [SerializeField] List<NPCScript> uniqueCustomerPrefabs;
    [SerializeField] BeggarScript beggar;
    [SerializeField] GameObject campaignMerchant, midgets, midgetWounded, banditPunisher, banditLeader, banditThug, headman, guard, doctor, builder, smith, soldier, refugee, background;
    /// <summary>
    /// spawnTimer is in abstract units that Update drains at a tentLevel-scaled rate. doctorTimer
    /// is drained at day/night speed, and only while doctorSpawn is set.
    /// </summary>
    [SerializeField] float spawnTimer, doctorTimer;
    /// <summary>
    /// During a fair, spawnCounter selects the slot behavior: 0–24 are scheduled slots, 25–29 wait
    /// for the queue to empty, and 30 marks the fair as finished. guessCounter's parity alternates
    /// the guessing visitors.
    /// </summary>
    [SerializeField] int spawnCounter, guessCounter;
    [SerializeField] List<SmithScript> fairWorkers;
    /// <summary>
    /// Fair slots that start a random event: one value in 1..7 plus two distinct values in 13..21,
    /// since integer Random.Range excludes its maximum.
    /// </summary>
    [SerializeField] List<int> choiceNumbers = new List<int>();
    [SerializeField] List<int> guessNumbers = new List<int>();
    /// <summary>
    /// Six slots for mixed items, drawn from 1..24. This list and rustyNumbers are filled only when
    /// grindItems is on or it is the second fair.
    /// </summary>
    [SerializeField] List<int> mixedNumbers = new List<int>();
    [SerializeField] List<int> rustyNumbers = new List<int>();
    /// <summary>
    /// doctorSpawn is set by SpawnDoctor and cleared by Update once the doctor has been created.
    /// </summary>
    public bool onlyPeasants, doctorSpawn;

    /// <summary>
    /// Runs only when loading a save. For each unique customer, it scans every prefab and assigns
    /// the one whose itemsFolder equals the key; the last match wins, and keys with no match keep
    /// their current prefab.
    /// </summary>
    void Start() {
        if(GameHandler.Instance.isSave) {
            foreach(KeyValuePair<string, UniqueCustomer> customer in uniqueCustomers) {
                for(int i = 0; i < uniqueCustomerPrefabs.Count; i++) {
                    if(customer.Key == uniqueCustomerPrefabs[i].itemsFolder) {
                        customer.Value.prefab = uniqueCustomerPrefabs[i].gameObject;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Zeroing the timer lets the next Update act at once if spawning is allowed. The increment
    /// moves the fair schedule past the current guessing slot.
    /// </summary>
    public void AddSpawnCounter() {
        spawnCounter++;
        spawnTimer = 0;
    }

    /// <summary>
    /// Reads the run-scoped key "&lt;RunID&gt;_FairWorker", for example "3_FairWorker" when RunID
    /// is 3. The three listed values give false; any other value, or none stored, gives true only
    /// when tentLevel is above 1.
    /// </summary>
    public bool HasNoWorker() {
        switch(PlayerPrefs.GetString(string.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "FairWorker"))) {
            case "Therys":
            case "Stone":
            case "Monty":
                return false;
            default:
                return GameHandler.Instance.tentLevel > 1;
        }
    }

    /// <summary>
    /// Does nothing outside a fair. fairWorkers must hold at least workersCount entries.
    /// </summary>
    public void FairInitialize(int fairState, int workersCount) {
        if(GameHandler.Instance.IsFair()) {
            choiceNumbers.Add(Random.Range(1, 8));
            // Adds distinct draws from 13..21 until the list holds three entries. The first entry
            // comes from 1..7, so it can never collide with these.
            while(choiceNumbers.Count < 3) {
                int x = Random.Range(13, 22);
                if(!choiceNumbers.Contains(x)) {
                    choiceNumbers.Add(x);
                }
            }
            // The switch key does not depend on i, so every activated worker gets the same
            // profile. Each case uses one index for type, portraits and illPortraits (2, 4, 3, or
            // 5 by default) and sets plot.
            for(int i = 0; i < workersCount; i++) {
                fairWorkers[i].gameObject.SetActive(true);
                switch(PlayerPrefs.GetString(string.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "FairWorker"))) {
                    case "Therys":
                        fairWorkers[i].type = 2;
                        fairWorkers[i].SetSmith(new Smith("YiqOrDjXqcQKRNBS", 2, 0, 10, 1, 0, 0, 0, 1, GameHandler.Instance.portraits[2], GameHandler.Instance.illPortraits[2]));
                        fairWorkers[i].SetTrait(TraitsType.WEAK);
                        fairWorkers[i].AddModifier(ModifiersType.GIFTED, true);
                        fairWorkers[i].plot = true;
                        break;
                    case "Stone":
                        fairWorkers[i].type = 4;
                        fairWorkers[i].SetSmith(new Smith("HqDjcDFcaSKgbTRN", 3, 0, 10, 0, 0, 1, 0, 0, GameHandler.Instance.portraits[4], GameHandler.Instance.illPortraits[4]));
                        fairWorkers[i].SetTrait(TraitsType.STRONG);
                        fairWorkers[i].AddModifier(ModifiersType.SPIDERS, false);
                        fairWorkers[i].plot = true;
                        break;
                    case "Monty":
                        fairWorkers[i].type = 3;
                        fairWorkers[i].SetSmith(new Smith("ZcTQBsgVyiIjBraF", 3, 0, 10, 0, 0, 1, 0, 0, GameHandler.Instance.portraits[3], GameHandler.Instance.illPortraits[3]));
                        fairWorkers[i].SetTrait(TraitsType.GREEDY);
                        fairWorkers[i].AddModifier(ModifiersType.NEGOTIATORIRON, true);
                        fairWorkers[i].plot = true;
                        break;
                    default:
                        fairWorkers[i].type = 5;
                        fairWorkers[i].SetSmith(new Smith("sYdYQsmjmtUDqecU", 2, 0, 10, 1, 0, 0, 0, 1, GameHandler.Instance.portraits[5], GameHandler.Instance.illPortraits[5]));
                        fairWorkers[i].SetTrait(TraitsType.GREEDY);
                        fairWorkers[i].plot = true;
                        break;
                }
            }
            // Guessing slots are always 9 through 12; SpawnGuessing opens the guessing dialogue on
            // slot 9.
            guessNumbers.Add(9);
            guessNumbers.Add(10);
            guessNumbers.Add(11);
            guessNumbers.Add(12);
            // Without these flags, mixedNumbers and rustyNumbers stay empty, so every slot that is
            // not a choice or guess slot takes the default item branch in Update.
            if(GameHandler.Instance.grindItems || GameHandler.Instance.IsSecondFair()) {
                // Candidates exclude the 3 choice and 4 guess slots, leaving 17 of 1..24 for the 6
                // mixed slots. The rusty loop then draws 4 slots from the 11 that remain, so both
                // loops can finish.
                while(mixedNumbers.Count < 6) {
                    int mixedNumber = Random.Range(1, 25);
                    if(!choiceNumbers.Contains(mixedNumber) && !guessNumbers.Contains(mixedNumber) && !mixedNumbers.Contains(mixedNumber)) {
                        mixedNumbers.Add(mixedNumber);
                    }
                }
                while(rustyNumbers.Count < 4) {
                    int rustyNumber = Random.Range(1, 25);
                    if(!choiceNumbers.Contains(rustyNumber) && !guessNumbers.Contains(rustyNumber) && !mixedNumbers.Contains(rustyNumber) && !rustyNumbers.Contains(rustyNumber)) {
                        rustyNumbers.Add(rustyNumber);
                    }
                }
            }
        }
    }

    void Update() {
        if(CanBeSpawned()) {
            if(spawnTimer > 0) {
                // Drains deltaTime × (30 + 5 × tentLevel). For example, tentLevel 2 drains 40
                // units per second, so a draw of 300 lasts 7.5 seconds.
                spawnTimer -= Time.deltaTime * (30 + GameHandler.Instance.tentLevel * 5);
            }
            // The timer keeps draining while the shop is closed, so a spawn fires on the first
            // frame after it reopens.
            if(GameHandler.Instance.shopOpen || (GameHandler.Instance.woodenItems && GameHandler.Instance.woodOpen)) {
                if(spawnTimer <= 0) {
                    if(GameHandler.Instance.IsFair()) {
                        if(spawnCounter < 25) {
                            // Choice slot: start one event chosen uniformly from those whose
                            // IsPossible is true.
                            if(choiceNumbers.Contains(spawnCounter)) {
                                List<LocalEvent> availableEvents = new List<LocalEvent>();
                                foreach(LocalEvent currentEvent in EventHandler.Instance.allEvents) {
                                    if(currentEvent.IsPossible()) {
                                        availableEvents.Add(currentEvent);
                                    }
                                }
                                // With no possible event, the slot becomes an ordinary item spawn.
                                // The return skips the FakeSpawn below for that slot.
                                if(availableEvents.Count < 1) {
                                    if(GameHandler.Instance.IsSecondFair()) {
                                        PeriodicSpawn(ItemTypes.WOODEN);
                                    } else {
                                        PeriodicSpawn(ItemTypes.STEEL);
                                    }
                                    return;
                                }
                                int randomEvent = Random.Range(0, availableEvents.Count);
                                // StartEvent takes an index into allEvents, so the chosen event is
                                // mapped back with IndexOf.
                                EventHandler.Instance.StartEvent(EventHandler.Instance.allEvents.IndexOf(availableEvents[randomEvent]), false);
                                // This path bypasses PeriodicSpawn, so the counter and timer are
                                // advanced here instead.
                                spawnCounter++;
                                spawnTimer = Random.Range(200, 300);
                            } else if(guessNumbers.Contains(spawnCounter)) {
                                SpawnGuessing(spawnCounter);
                                // The timer is effectively infinite, so the fair waits on the
                                // guessing visitor. It resumes when the visitor leaves the line
                                // (NPCScript.AnimShown calls AddSpawnCounter, which increments the
                                // counter and zeroes the timer).
                                spawnTimer = 1e9f;
                            } else if(mixedNumbers.Contains(spawnCounter)) {
                                // Mixed slots give MIXED items at the second fair and MIXEDRUSTY
                                // items at the first.
                                if(GameHandler.Instance.IsSecondFair()) {
                                    PeriodicSpawn(ItemTypes.MIXED);
                                } else {
                                    PeriodicSpawn(ItemTypes.MIXEDRUSTY);
                                }
                            } else if(rustyNumbers.Contains(spawnCounter)) {
                                if(GameHandler.Instance.IsSecondFair()) {
                                    PeriodicSpawn(ItemTypes.STEEL);
                                } else {
                                    PeriodicSpawn(ItemTypes.RUSTY);
                                }
                            } else if(GameHandler.Instance.IsSecondFair()) {
                                PeriodicSpawn(ItemTypes.WOODEN);
                            } else {
                                PeriodicSpawn(ItemTypes.STEEL);
                            }
                            // Every scheduled slot that reaches here, including event and guessing
                            // slots, also sends one fake visitor.
                            FakeSpawn();
                        } else if(spawnCounter < 30) {
                            if(GameHandler.Instance.queue.Count < 1) {
                                QuestsHandler.Instance.FairFinished();
                                // Jumping straight to 30 moves all later expiries into the
                                // finished branch below.
                                spawnCounter = 30;
                            } else {
                                spawnTimer = Random.Range(200, 300);
                                if(GameHandler.Instance.IsSecondFair()) {
                                    spawnTimer += 30f;
                                }
                            }
                        } else {
                            QuestsHandler.Instance.FairFinished();
                            spawnCounter = 30;
                        }
                    } else {
                        PeriodicSpawn();
                    }
                }
            }
        }

        // Runs regardless of CanBeSpawned. It drains at DayNightHandler's time speed rather than
        // the tentLevel rate.
        if(doctorSpawn) {
            doctorTimer -= Time.deltaTime * DayNightHandler.Instance.TimeSpeed();

            if(doctorTimer <= 0) {
                // The doctor appears at x = 26 on the right, so the camera is panned to the right
                // border.
                Spawn(doctor, new Vector3(26f, -2.26f, -1f));

                CameraController.Instance.StartMoving(new Vector2(CameraController.Instance.rightBorder, -0.7f));

                doctorSpawn = false;
            }
        }
    }

    /// <summary>
    /// All three must hold. At Christmas only while the shop is open. In the tutorial only during
    /// fair slots below 25. No dialogue or decision-choice menu open; other menus do not block.
    /// </summary>
    bool CanBeSpawned() {
        return (!GameHandler.Instance.IsChristmas() || (GameHandler.Instance.IsChristmas() && GameHandler.Instance.shopOpen)) &&
                ((GameHandler.Instance.IsFair() && spawnCounter < 25) || !GameHandler.Instance.tutorial) &&
                (!GameHandler.Instance.menuOpen || (GameHandler.Instance.menuType != GameHandler.BuildTypes.DIALOGUE && GameHandler.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE));
    }

    /// <summary>
    /// Overwrites each customer's weight from the modifier. ARISTOCRACY is forced to 0, so the
    /// weighted pick never lands on it. Titles without a case keep their current weight.
    /// </summary>
    public void SetSpawnRate(GlobalModifier modifier) {
        foreach(var customer in customers) {
            switch(customer.title) {
                case Titles.PEASANT:
                    customer.spawnChance = modifier.peasantSpawnRate;
                    break;
                case Titles.SOLDIER:
                    customer.spawnChance = modifier.soldierSpawnRate;
                    break;
                case Titles.HUNTER:
                    customer.spawnChance = modifier.hunterSpawnRate;
                    break;
                case Titles.KNIGHT:
                    customer.spawnChance = modifier.knightSpawnRate;
                    break;
                case Titles.MONK:
                    customer.spawnChance = modifier.monkSpawnRate;
                    break;
                case Titles.WITCH:
                    customer.spawnChance = modifier.witchSpawnRate;
                    break;
                case Titles.MERCHANT:
                    customer.spawnChance = modifier.merchantSpawnRate;
                    break;
                case Titles.READER:
                    customer.spawnChance = modifier.readerSpawnRate;
                    break;
                case Titles.ARISTOCRACY:
                    customer.spawnChance = 0;
                    break;
            }
        }
    }

    /// <summary>
    /// The sum is taken over available customers only, matching the customers the weighted walks
    /// count.
    /// </summary>
    int CalculateSpawnChance() {
        int result = 0;
        foreach(var customer in customers) {
            if(customer.IsAvailable()) {
                result += customer.spawnChance;
            }
        }
        return result;
    }

    public void SpawnImmediately(bool border = false, float offsetX = 0) {
        InstantSpawn(border, offsetX);
    }

    /// <summary>
    /// Uses the first customer with that title; if none has it, nothing spawns. The faction
    /// overload does not trigger the monk/witch companion roll.
    /// </summary>
    public void SpawnSpecificCustomer(Titles title, FactionsEnum faction) {
        CustomerScript customer = customers.Find(x => x.title == title);
        if(customer != null) {
            Spawn(customer, customer.spawnPos, faction);
        }
    }

    public void SpawnTorturer() {
        Spawn(customers[7], customers[7].spawnPos, FactionsEnum.BANDITS);
    }

    /// <summary>
    /// Picks uniformly among available unique customers whose modifierType is 0 or equals the
    /// current modifier's title cast to int. Returns null when none qualify.
    /// </summary>
    public UniqueCustomer GetRandomUniqueCustomer() {
        List<UniqueCustomer> availableCustomers = new List<UniqueCustomer>();
        foreach(var customer in uniqueCustomers) {
            if(customer.Value.IsAvailable()) {
                if(customer.Value.modifierType == 0 || (int)DayNightHandler.Instance.currentModifier.GetTitle() == customer.Value.modifierType) {
                    availableCustomers.Add(customer.Value);
                }
            }
        }
        if(availableCustomers.Count > 0) {
            return availableCustomers[Random.Range(0, availableCustomers.Count)];
        }
        return null;
    }

    /// <summary>
    /// The spawned flag limits each entry to one appearance; unknown names are ignored.
    /// </summary>
    public void SpawnUniqueCustomer(string customerName) {
        UniqueCustomer customer = null;
        if(uniqueCustomers.TryGetValue(customerName, out customer) && !customer.spawned) {
            Spawn(customer.prefab, new Vector3(27f, -1.65f, 8f));
            CameraController.Instance.StartMoving(new Vector2(CameraController.Instance.rightBorder, -0.7f));
            customer.spawned = true;
        }
    }

    /// <summary>
    /// Parameterless so it can be scheduled by name with Invoke.
    /// </summary>
    void DelayedInstantSpawn() {
        InstantSpawn();
    }

    /// <summary>
    /// Blocks spawning at Christmas while quest 16 exists, and in the father tutorial until quest 4
    /// is complete. The timer below is reset even when nothing spawned, so a blocked spawn waits a
    /// full new interval.
    /// </summary>
    void PeriodicSpawn() {
        if(GameHandler.Instance.shopOpen || (GameHandler.Instance.woodOpen && GameHandler.Instance.woodenItems)) {
            if(!GameHandler.Instance.IsChristmas() || (GameHandler.Instance.IsChristmas() && !QuestsHandler.Instance.QuestExists(16))) {
                if(!GameHandler.Instance.IsFatherTutorial() || (GameHandler.Instance.IsFatherTutorial() && QuestsHandler.Instance.QuestComplete(4))) {
                    InstantSpawn();
                    // doubleSpawnRate acts as a percentage. For a rate of 25, draws 1..25 out of
                    // 1..100 pass, and a second customer follows 0.75 seconds later.
                    if(Random.Range(1, 101) <= DayNightHandler.Instance.currentModifier.doubleSpawnRate) {
                        Invoke("DelayedInstantSpawn", 0.75f);
                    }
                    // Counted once even when a second customer is scheduled.
                    spawnCounter++;
                }
            }
        }

        if(GameHandler.Instance.IsFair()) {
            spawnTimer = Random.Range(200, 300);
        } else if(DayNightHandler.Instance.IsNight()) {
            spawnTimer = Random.Range(350, 450);
        } else {
            spawnTimer = Random.Range(260, 365);
        }
        // The first three days stretch the interval by a quarter; for example, a daytime draw of
        // 260..364 becomes 325..455.
        if(DayNightHandler.Instance.Days < 3) { // Tutorial: first 3 days, fair: fair is set to 200 - 300
            spawnTimer *= 1.25f;
        }
    }

    /// <summary>
    /// Slower intervals than plain PeriodicSpawn outside a fair or Christmas. This version has no
    /// quest or tutorial gates.
    /// </summary>
    void PeriodicSpawn(ItemTypes _type) { // SPECIFIC ITEM SPAWN
        if(GameHandler.Instance.shopOpen || (GameHandler.Instance.woodOpen && GameHandler.Instance.woodenItems)) {
            InstantSpawn(_type);
            spawnCounter++;
        }

        if(GameHandler.Instance.IsFair() || GameHandler.Instance.IsChristmas()) {
            spawnTimer = Random.Range(200, 300);
        } else if(DayNightHandler.Instance.IsNight()) {
            spawnTimer = Random.Range(500, 650);
        } else {
            spawnTimer = Random.Range(375, 525);
        }
        if(DayNightHandler.Instance.Days < 3) { // Tutorial: first 3 days, fair: fair is set to 200 - 300
            spawnTimer *= 1.25f;
        }
    }

    /// <summary>
    /// Same weighted pick as InstantSpawn, but it creates the customer's fakeCustomer at
    /// fakeSpawnPos instead.
    /// </summary>
    void FakeSpawn() {
        int randomSpawn = Random.Range(1, CalculateSpawnChance());
        int currentSpawn = 0;
        foreach(var customer in customers) {
            if(customer.IsAvailable()) {
                currentSpawn += customer.spawnChance;
                if(randomSpawn <= currentSpawn) {
                    Fake(customer, customer.fakeSpawnPos);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Example with available weights 50, 30 and 20: the total is 100. A draw of 65 passes the
    /// first customer (running sum 50) and stops at the second (80). Unavailable customers add
    /// nothing to the sum.
    /// </summary>
    public void InstantSpawn(bool border = false, float offsetX = 0) {
        int randomSpawn = Random.Range(1, CalculateSpawnChance());
        int currentSpawn = 0;
        foreach(var customer in customers) {
            if(customer.IsAvailable()) {
                currentSpawn += customer.spawnChance;
                if(randomSpawn <= currentSpawn) {
                    Spawn(customer, customer.spawnPos, border, offsetX);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// RUSTY and MIXEDRUSTY pick uniformly among soldier and knight customers, ignoring IsAvailable
    /// and weights, so customers must contain at least one of them. Other types use the weighted
    /// walk.
    /// </summary>
    void InstantSpawn(ItemTypes _type) { // SPECIFIC ITEM SPAWN
        int randomSpawn = Random.Range(1, CalculateSpawnChance());
        int currentSpawn = 0;
        int index = 0;
        List<CustomerScript> availableCustomers = new List<CustomerScript>();

        if(_type == ItemTypes.RUSTY) {
            foreach(var customer in customers) {
                if(customer.title == Titles.SOLDIER || customer.title == Titles.KNIGHT) {
                    availableCustomers.Add(customer);
                }
            }

            index = Random.Range(0, availableCustomers.Count);
            Spawn(availableCustomers[index], availableCustomers[index].spawnPos, _type);
            return;
        } else if(_type == ItemTypes.MIXEDRUSTY) {
            foreach(var customer in customers) {
                if(customer.title == Titles.SOLDIER || customer.title == Titles.KNIGHT) {
                    availableCustomers.Add(customer);
                }
            }

            index = Random.Range(0, availableCustomers.Count);
            Spawn(availableCustomers[index], availableCustomers[index].spawnPos, _type);
            return;
        }

        foreach(var customer in customers) {
            availableCustomers.Add(customer);
        }

        foreach(var customer in availableCustomers) {
            if(customer.IsAvailable()) {
                currentSpawn += customer.spawnChance;
                if(randomSpawn <= currentSpawn) {
                    if(!customer.IsAvailable()) {
                        break;
                    }
                    Spawn(customer, customer.spawnPos, _type);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// At the second fair, guessCounter parity alternates customers[0] and customers[1]. At the
    /// first fair, the weighted walk only decides whether a spawn happens; the visitor is always
    /// customers[0].
    /// </summary>
    void SpawnGuessing(int _spawnCounter) {
        int randomSpawn = Random.Range(1, CalculateSpawnChance());
        int currentSpawn = 0;
        GameObject spawnedNPC = null;

        if(GameHandler.Instance.IsSecondFair()) {
            spawnedNPC = Spawn(customers[guessCounter % 2], customers[guessCounter % 2].spawnPos);
        } else {
            foreach(var customer in customers) {
                if(customer.IsAvailable()) {
                    currentSpawn += customer.spawnChance;
                    if(randomSpawn <= currentSpawn) {
                        spawnedNPC = Spawn(customers[0], customers[0].spawnPos);
                        break;
                    }
                }
            }
        }

        // Ensures a visitor even when the weighted walk reaches no customer.
        if(spawnedNPC == null) { // spawns peasant usually
            if(GameHandler.Instance.IsSecondFair()) {
                spawnedNPC = Spawn(customers[guessCounter % 2], customers[guessCounter % 2].spawnPos);
            } else {
                spawnedNPC = Spawn(customers[0], customers[0].spawnPos);
            }
        }

        // Slot 9 is the first guessing slot, so the opening dialogue plays once per fair. The
        // chapter and current faction choose which dialogue.
        if(_spawnCounter == 9) {
            if(GameHandler.Instance.IsSecondFair()) {
                if(FactionScript.Instance.currentFaction.faction == FactionsEnum.WITCHES) {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/GuessingStartWitches", true);
                } else {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/GuessingStartChurch", true);
                }
            } else {
                if(FactionScript.Instance.currentFaction.faction == FactionsEnum.FRANCE) {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/GuessingStart", true);
                } else {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/GuessingStartEng", true);
                }
            }
        }

        if(spawnedNPC != null) {
            spawnedNPC.GetComponent<NPCScript>().SetGuessing();

            if(!GameHandler.Instance.IsSecondFair()) {
                // At the first fair, guessing visitors alternate between factions[0] and
                // factions[1], starting with [0].
                spawnedNPC.GetComponent<NPCScript>().faction = guessCounter % 2 == 0 ? FactionScript.Instance.factions[0] : FactionScript.Instance.factions[1];
            }
            guessCounter++;
        }
    }

    /// <summary>
    /// With border set, the NPC starts 3 world units left of the screen's left edge and keeps
    /// spawnPos y and z; otherwise it starts at spawnPos shifted by offsetX. At the second fair,
    /// every NPC from this overload carries WOODEN items.
    /// </summary>
    public GameObject Spawn(CustomerScript customer, Vector3 spawnPos, bool border = false, float offsetX = 0) {
        GameObject spawnedNPC;
        if(border) {
            float leftSide = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).x;
            leftSide -= 3f;
            spawnedNPC = Instantiate(customer.customer, new Vector3(leftSide, spawnPos.y, spawnPos.z), transform.rotation);
        } else {
            spawnedNPC = Instantiate(customer.customer, spawnPos + new Vector3(offsetX, 0, 0), transform.rotation);
        }
        
        if(GameHandler.Instance.IsSecondFair()) {
            spawnedNPC.GetComponent<NPCScript>().SetItemType(ItemTypes.WOODEN);
        }
        return spawnedNPC;
    }

    /// <summary>
    /// The item type applies only during a fair. Outside one, a monk or witch has a 70% chance to
    /// bring the other title, through the faction overload so the roll does not chain.
    /// </summary>
    public GameObject Spawn(CustomerScript customer, Vector3 spawnPos, ItemTypes _type) {
        GameObject spawnedNPC = Instantiate(customer.customer, spawnPos, transform.rotation);

        if(GameHandler.Instance.IsFair()) {
            spawnedNPC.GetComponent<NPCScript>().SetItemType(_type);
        } else {
            if(spawnedNPC.GetComponent<NPCScript>().title == Titles.VLAD) {
                customer.SetLastVisit();
            }
            if(spawnedNPC.GetComponent<NPCScript>().title == Titles.MONK && Random.Range(1, 101) <= 70) {
                SpawnSpecificCustomer(Titles.WITCH, FactionsEnum.WITCHES);
            }
            if(spawnedNPC.GetComponent<NPCScript>().title == Titles.WITCH && Random.Range(1, 101) <= 70) {
                SpawnSpecificCustomer(Titles.MONK, FactionsEnum.CHURCH);
            }
        }

        return spawnedNPC;
    }

    /// <summary>
    /// Fake visitors get a random type of 40–49, and their away position is their spawn x.
    /// </summary>
    void Fake(CustomerScript customer, Vector3 spawnPos) {
        MidgetScript fake = Instantiate(customer.fakeCustomer, spawnPos, transform.rotation);
        fake.SetType(Random.Range(40, 50));
        if(GameHandler.Instance.IsSecondFair()) {
            // At the second fair, the count includes this fake, hence the minus one. With two
            // others still present, this one waits 3.0 units past fakeDoorPos.
            fake.doorPos = customer.fakeDoorPos + (FindObjectsOfType<MidgetScript>().Where(x => x.GetType() >= 40 && x.GetType() <= 50 && x.GetState() != States.RETURNING).Count() - 1) * 1.5f;
        } else {
            fake.doorPos = customer.fakeDoorPos;
        }
        fake.awayPos = fake.transform.position.x;
    }

    public GameObject Spawn(CustomerScript customer, Vector3 spawnPos, FactionsEnum _faction) {
        GameObject spawnedNPC = Instantiate(customer.customer, spawnPos, transform.rotation);
        if(Application.loadedLevel != 2) { // EXCEPT HUBERT STORY (spawns the NPC by himself)
            spawnedNPC.GetComponent<NPCScript>().SetFaction(_faction);
        }
        return spawnedNPC;
    }

    public GameObject Spawn(GameObject customer, Vector3 spawnPos) {
        return Instantiate(customer, spawnPos, transform.rotation);
    }

    /// <summary>
    /// Beggars enter from the far left at x = −30.
    /// </summary>
    public BeggarScript SpawnBeggar(FactionsEnum _faction) {
        BeggarScript spawnedBeggar = Instantiate(beggar, new Vector3(-30, -2.27f, 1f), transform.rotation);
        spawnedBeggar.SetFaction(_faction);
        return spawnedBeggar;
    }

    public void SpawnBanditPunisher() {
        Spawn(banditPunisher, new Vector3(-30, -2.26f, -1f));
    }

    /// <summary>
    /// Headman type 10000 at x = −24 with door −8.5. Because posX is negative, the camera pans to
    /// the left border outside fairs and Christmas.
    /// </summary>
    public void SpawnSubsidies() {
        SpawnHeadman(10000, -24, -8.5f);
    }

    /// <summary>
    /// Coroutine: callers must run it with StartCoroutine. It is skipped under the QUIETPLACE
    /// modifier. Each soldier is parented to background and released 1.5 seconds apart.
    /// </summary>
    public IEnumerator SpawnSoldiers() {
        if(DayNightHandler.Instance.currentModifier.GetTitle() != GlobalTitles.QUIETPLACE) {
            for(int i = 0; i < Random.Range(4, 7); i++) {
                GameObject newSoldier = Instantiate(soldier, new Vector3(-30f, -2.264f, 16f), transform.rotation);
                newSoldier.transform.SetParent(background.transform);

                yield return new WaitForSeconds(1.5f);
            }
        }
    }

    public IEnumerator SpawnRefugees() {
        for(int i = 0; i < Random.Range(4, 7); i++) {
            GameObject newRefugee = Instantiate(refugee, new Vector3(-30f, -2.254f, 16f), transform.rotation);
            newRefugee.transform.SetParent(background.transform);

            yield return new WaitForSeconds(1.5f);
        }
    }

    /// <summary>
    /// The midgets object is linked to the merchant through SetFather. The dialogue depends on
    /// which of two named smiths is hired, checked in that order, with a third dialogue as the
    /// fallback.
    /// </summary>
    public void SpawnMerchant() {
        GameObject spawnedMerchant = Spawn(campaignMerchant, new Vector3(27f, -2.27f, 8f));
        Spawn(midgets, new Vector3(30, -1.75f, 8f)).GetComponent<DaughterScript>().SetFather(spawnedMerchant);
        CameraController.Instance.StartMoving(new Vector2(CameraController.Instance.rightBorder, -0.7f));

        if(GameHandler.Instance.HasSmith("ZcTQBsgVyiIjBraF")) { // montekuc
            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/FourthDialogueMonty", true);
        } else if(GameHandler.Instance.HasSmith("HqDjcDFcaSKgbTRN")) { // kamenak
            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/FourthDialogueStone", true);
        } else {
            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/FourthDialogueTherys", true);
        }
    }

    /// <summary>
    /// Spawns just off the left screen edge. Type 1000 gets a door value of −2.5 and other types
    /// 1.5; the guard follows 1.5 units behind and is tied to the baron.
    /// </summary>
    public void SpawnTutorialBaron(int type = 1000) {
        float spawnDoorPos = Camera.main.ScreenToWorldPoint(new Vector2(0, Screen.height)).x;
        spawnDoorPos -= 3f;

        GameObject spawnedBaron = Spawn(headman, new Vector3(spawnDoorPos, -2.1f, -1.25f));
        spawnedBaron.GetComponent<MidgetScript>().SetType(type, type == 1000 ? -2.5f : 1.5f);
        GameObject spawnedGuard = Spawn(guard, new Vector3(spawnDoorPos - 1.5f, -2.26f, -1.25f));
        spawnedGuard.GetComponent<DaughterScript>().SetFatherTut(spawnedBaron);
    }

    public void SpawnMidget() {
        Spawn(midgetWounded, new Vector3(31f, -2.26f, 8f));
        CameraController.Instance.StartMoving(new Vector2(CameraController.Instance.rightBorder, -0.7f));
    }

    /// <summary>
    /// Scans every MidgetScript in the scene for a matching type.
    /// </summary>
    public bool HasCharacter(int type) {
        List<MidgetScript> midgets = FindObjectsOfType<MidgetScript>().ToList();
        if(midgets == null || midgets.Count < 1) {
            return false;
        }
        return midgets.Find(x => x.GetType() == type) != null;
    }

    /// <summary>
    /// Height comes from type lists: listed types use −2.1, types 211–217 (odd) use −1.6, and at
    /// Christmas types 15–19 use −1.6 while all others use −2.1. Depth is 8 normally, 1 for type
    /// 172, −1 during a fair and 1 at Christmas.
    /// </summary>
    public void SpawnHeadman(int type = 0, float posX = 31f, float doorPos = 16f) {
        float yPos = -2.26f;
        float zPos = 8f;
        if(type == 172) {
            zPos = 1;
        }

        switch(type) {
            case 7:
            case 26:
            case 28:
            case 29:
            case 158:
            case 160:
            case 165:
            case 167:
            case 168:
            case 169:
            case 183:
            case 184:
            case 185:
            case 186:
            case 205:
            case 206:
            case 207:
            case 212:
            case 214:
            case 225:
            case 241:
            case 264:
                yPos = -2.1f;
                break;
        }
        switch(type) {
            case 211:
            case 213:
            case 215:
            case 217:
                yPos = -1.6f;
                break;
        }

        if(GameHandler.Instance.IsChristmas()) {
            if(type >= 15 && type <= 19) {
                yPos = -1.6f;
            } else {
                yPos = -2.1f;
            }
        }

        // The default door of 16 moves to 21.5 when roomsBuilt[8] is set, and type 206 adds 1.5
        // afterwards. For example, type 206 with that room built waits at 23.0.
        if(doorPos == 16f && GameHandler.Instance.roomsBuilt[8]) {
            doorPos = 21.5f;
        }

        if(type == 206) {
            doorPos += 1.5f;
        }

        GameObject spawnedHeadman;
        if(!GameHandler.Instance.IsFair() && !GameHandler.Instance.IsChristmas()) {
            spawnedHeadman = Spawn(headman, new Vector3(posX, yPos, zPos));
        } else {
            spawnedHeadman = Spawn(headman, new Vector3(posX, yPos, GameHandler.Instance.IsChristmas() ? 1 : -1));
        }
        spawnedHeadman.GetComponent<MidgetScript>().SetType(type, doorPos);

        if(!GameHandler.Instance.IsChristmas()) {
            // Listed types get a guard 1.5 units behind, except at Christmas. Type 229 takes the
            // headman's depth; 272 also takes it and moves 1.5 further left. Types 7, 26, 28 and
            // 29 keep the guard's default type.
            switch(type) { // Has guard
                case 7:
                case 26:
                case 28:
                case 29:
                case 177:
                case 178:
                case 179:
                case 220:
                case 221:
                case 224:
                case 225:
                case 229:
                case 235:
                case 237:
                case 241:
                case 264:
                case 265:
                case 266:
                case 272:
                    GameObject spawnedGuard = Spawn(guard, new Vector3(posX - 1.5f, -2.26f, -1.25f));
                    spawnedGuard.GetComponent<DaughterScript>().SetFatherTut(spawnedHeadman);
                    if(type == 229) {
                        spawnedGuard.transform.position = new Vector3(spawnedGuard.transform.position.x, spawnedGuard.transform.position.y, spawnedHeadman.transform.position.z);
                    }
                    if(type == 272) {
                        spawnedGuard.transform.position = new Vector3(spawnedGuard.transform.position.x - 1.5f, spawnedGuard.transform.position.y, spawnedHeadman.transform.position.z);
                    }
                    if(type == 177 || type == 178 || type == 179 || type == 220 || type == 221 || type == 224 || type == 225 || type == 229 || type == 235 || type == 237 || type == 241 || type == 264 || type == 265 || type == 266 || type == 272) {
                        spawnedGuard.GetComponent<DaughterScript>().SetType(type);
                    }
                    break;
            }
        }
        // The pan side follows the sign of posX; fairs and Christmas do not move the camera.
        if(!GameHandler.Instance.IsFair() && !GameHandler.Instance.IsChristmas()) {
            CameraController.Instance.StartMoving(new Vector2(posX > 0 ? CameraController.Instance.rightBorder : CameraController.Instance.leftBorder, -0.7f));
        }
    }

    /// <summary>
    /// The leader enters at x = −30 with two thugs, typed 0 and 1 with their own positional values,
    /// and the camera pans left.
    /// </summary>
    public void SpawnBandits() {
        Spawn(banditLeader, new Vector3(-30, -2.26f, 8f));
        GameObject bandit1 = Spawn(banditThug, new Vector3(-25f, -2.1f, 8f));
        GameObject bandit2 = Spawn(banditThug, new Vector3(-26f, -2.1f, 8f));
        bandit1.GetComponent<BanditThugScript>().SetType(0, -6.8f);
        bandit2.GetComponent<BanditThugScript>().SetType(1, 8.2f);
        CameraController.Instance.StartMoving(new Vector2(CameraController.Instance.leftBorder, -0.7f));
    }

    public void SpawnBanditLeader() {
        Spawn(banditLeader, new Vector3(-30, -2.26f, 8f)).GetComponent<MidgetScript>().SetType(5);
        CameraController.Instance.StartMoving(new Vector2(CameraController.Instance.leftBorder, -0.7f));
    }

    /// <summary>
    /// Only arms a 1500-unit countdown; Update creates the doctor when it runs out.
    /// </summary>
    public void SpawnDoctor() {
        doctorTimer = 1500f;
        doctorSpawn = true;
    }

    /// <summary>
    /// Skipped if any object tagged "builder" exists; otherwise the new builder gets type 0 or 1.
    /// </summary>
    public void SpawnBuilder() {
        if(GameObject.FindGameObjectsWithTag("builder").Length < 1) {
            Spawn(builder, new Vector3(30, -2.24f, 0f)).GetComponent<BuilderScript>().type = Random.Range(0, 2);
        }
    }

    /// <summary>
    /// Copies the Smith record onto a new SmithScript, sets starting sleep to 85–100 with full
    /// satiety, and sends it walking toward x = 0. Each SkillType looked up must exist in
    /// skillLevels. It refreshes the worker interface before returning.
    /// </summary>
    public SmithScript SpawnSmith(Smith smithCharacter, float pos = 25, bool _justCame = true) {

        GameObject spawnedSmith = Instantiate(smith, new Vector3(pos, -2.26f, 0f), transform.rotation);
        spawnedSmith.GetComponent<SmithScript>().name = smithCharacter.name;
        spawnedSmith.GetComponent<SmithScript>().justCame = _justCame;
        spawnedSmith.GetComponent<SmithScript>().portrait = smithCharacter.portrait;
        spawnedSmith.GetComponent<SmithScript>().illPortrait = smithCharacter.illPortrait;
        spawnedSmith.GetComponent<SmithScript>().type = smithCharacter.type;
        spawnedSmith.GetComponent<SmithScript>().sleep = Random.Range(85, 101);
        spawnedSmith.GetComponent<SmithScript>().maxsleep = 100;
        spawnedSmith.GetComponent<SmithScript>().satiety = 100;
        spawnedSmith.GetComponent<SmithScript>().maxsatiety = 100;
        spawnedSmith.GetComponent<SmithScript>().salary = smithCharacter.salary;
        spawnedSmith.GetComponent<SmithScript>().skillLevels.Find(x => x.type == SkillType.SMITH).SetLevel(smithCharacter.smithLevel);
        spawnedSmith.GetComponent<SmithScript>().skillLevels.Find(x => x.type == SkillType.ORE).SetLevel(smithCharacter.oreLevel);
        spawnedSmith.GetComponent<SmithScript>().skillLevels.Find(x => x.type == SkillType.MELT).SetLevel(smithCharacter.meltLevel);
        spawnedSmith.GetComponent<SmithScript>().skillLevels.Find(x => x.type == SkillType.GRIND).SetLevel(smithCharacter.grindLevel);
        spawnedSmith.GetComponent<SmithScript>().skillLevels.Find(x => x.type == SkillType.WOOD).SetLevel(smithCharacter.woodLevel);
        spawnedSmith.GetComponent<SmithScript>().SetState(SmithScript.States.MOVING);
        spawnedSmith.GetComponent<SmithScript>().target = new Vector2(0f, -2.26f);
        if(smithCharacter.name == "YiqOrDjXqcQKRNBS" || smithCharacter.name == "Bryan") {
            spawnedSmith.GetComponent<SmithScript>().plot = true;
        }
        InterfaceHandler.Instance.UpdateWorkers();
        return spawnedSmith.GetComponent<SmithScript>();
    }
}
