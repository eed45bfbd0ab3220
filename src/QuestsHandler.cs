/*
 * Keeps the player's quest state: quest templates parsed from JSON resources, the active quests
 * shown in an on-screen panel, and journal pages for current and finished quests. AddQuest copies
 * a template into the active list and, per quest ID, creates order items through AddItem; those
 * items go to the interface and to the game's item list. Progress comes in through QuestIncrement,
 * QuestDecrement and the two timer updates. CheckQuestsCompletion and RemoveQuest pass finished
 * quests to OnQuestComplete, while timeouts and FailQuest go through OnQuestFailed; both mark the
 * template, run per-ID story effects and update the journal. At a fair two scores replace the
 * quest list, and OnGUI draws either the score panel or the quest groups with their timer bars.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;

/// <summary>
/// Quest IDs choose behaviour everywhere in this class. IDs 101–199 live in sideQuests, the order
/// quests 1000–1004 also come from sideQuests, and every other ID is looked up in allQuests. The
/// exact range tests differ slightly between AddQuest, OnQuestComplete, OnQuestFailed and
/// RemoveQuestFromComplete, so check all of them when adding a new ID range.
/// </summary>
public class QuestsHandler : SerializedSingleton<QuestsHandler>, ISaloObject
{
    //list of all current quests
    [SerializeField] private List<QuestEntity> quests;
    /// <summary>
    /// Main-quest templates. AddQuest puts copies into quests, so live progress is kept on the
    /// copy, while OnQuestComplete and OnQuestFailed write the complete and failed flags back here.
    /// Several story checks read this list by position (allQuests[2], allQuests[13] and so on), so
    /// the order of entries matters as much as their IDs.
    /// </summary>
    [SerializeField] private List<QuestEntity> allQuests;
    //list of all side quests
    [SerializeField] private List<QuestEntity> sideQuests;
    /// <summary>
    /// Journal pages of finished or failed quests. Pages are matched by title, and the end-of-quest
    /// paths skip a title that is already present, so each title appears once even when several
    /// quests share it.
    /// </summary>
    public List<BookEntity> completeQuests;
    /// <summary>
    /// Journal pages for active quests that belong in the book. AddQuest adds one per title. The
    /// page is dropped when a quest with that title ends; on completion this happens only if no
    /// other active quest shares the title.
    /// </summary>
    public List<BookEntity> currentQuests;
    /// <summary>
    /// Every journal page parsed from the Bookquests resource. AddCompletePage copies pages from
    /// here by title.
    /// </summary>
    public List<BookEntity> allBookQuests;

    /// <summary>
    /// Maps groups of quest IDs to one journal picture. GetQuestTexture walks the pairs in
    /// enumeration order and returns the first whose ID list contains the quest. An ID listed under
    /// two keys therefore gets whichever key comes first, and an unlisted ID gets null.
    /// </summary>
    public Dictionary<List<int>, Texture2D> questTextures;

    //items
    [SerializeField] private List<Item> ironItems;
    /// <summary>
    /// These lists, together with ironItems above and the two mixed-part lists below, are item
    /// templates looked up by name in AddItem. A name must exist in the list that matches the
    /// chosen item type, because the result of Find is copied straight away.
    /// </summary>
    [SerializeField] private List<Item> woodenItems;
    [SerializeField] private List<Item> mixedIronItems;
    [SerializeField] private List<Item> mixedWoodenItems;
    /// <summary>
    /// Whether the quest panel is expanded. The toggle in OnGUI flips it. AddQuest sets it when the
    /// first quest arrives, and AddGlobalOrderQuest sets it every time an order quest is added.
    /// </summary>
    [SerializeField] private bool questPanelOpened;
    /// <summary>
    /// Index of the selected active quest, set when the journal button of a row is used. Every
    /// removal path clamps it back into range because the list can shrink under it, and it returns
    /// to 0 when the list becomes empty.
    /// </summary>
    public int questIndex;
    public int completeQuestIndex;

    /// <summary>
    /// Rival score at a fair. It changes through AddFairPoints with type 1 and is shown on the
    /// right of the fair panel.
    /// </summary>
    int jeanScore;
    /// <summary>
    /// Player score at a fair (type 0 in AddFairPoints and GetPoints). It can stay negative only
    /// during the second fair, or when a caller passes _ignoreZero.
    /// </summary>
    int arthurScore;

    //styles
    [SerializeField] private GUISkin main;
    /// <summary>
    /// GUI skins for the panel controls, each passed to UI.Button. questClose flips
    /// questPanelOpened, questBookOpen is used for quests in the book, and questPlug is used for
    /// quests that are not.
    /// </summary>
    [SerializeField] private GUISkin questClose;
    [SerializeField] private GUISkin questBookOpen;
    [SerializeField] private GUISkin questPlug;
    //textures
    [SerializeField] private Texture2D questsBackgroundSmall;
    /// <summary>
    /// Quest block backgrounds are chosen by text length in OnGUI: the small one up to 70
    /// characters, this one above 70, and the big one above 140. This texture also sits behind the
    /// fair score panel.
    /// </summary>
    [SerializeField] private Texture2D questsBackground;
    [SerializeField] private Texture2D questsBackgroundBig;
    /// <summary>
    /// Passed to UI.DrawPanel when the pointer is over the journal button area of a quest row.
    /// </summary>
    [SerializeField] private Texture2D backgroundPanel;
    /// <summary>
    /// Drawn twice, at the left and right of the panel, between consecutive quest blocks.
    /// </summary>
    [SerializeField] private Texture2D questChain;
    [SerializeField] private Texture2D questArrow;
    /// <summary>
    /// Fill texture of the timer bar. It is drawn over questTimeBackground, with its width scaled
    /// by the fraction from QuestTime.
    /// </summary>
    [SerializeField] private Texture2D questTime;
    [SerializeField] private Texture2D questTimeBackground;

    //quest items textures
    //primary items
    [SerializeField] [Header("Quest items")] private Texture2D kegTexture;
    /// <summary>
    /// Textures for order items. AddItem turns each one into an ID through ItemsTextures.GetID,
    /// both for the item's own picture and, for mixed items, for its wooden and iron parts. Some
    /// quests pass a texture field whose name belongs to a different item; the field passed is the
    /// one the order shows.
    /// </summary>
    [SerializeField] private Texture2D kegTextureIron;
    [SerializeField] private Texture2D kegTextureWooden;
    [SerializeField] private Texture2D wineKeg;
    [SerializeField] private Texture2D wineWoodenKeg;
    [SerializeField] private Texture2D crateTexture;
    [SerializeField] private Texture2D shieldTexture;
    [SerializeField] private Texture2D swordTexture;
    [SerializeField] private Texture2D spearTexture;
    [SerializeField] private Texture2D spearShaft;
    [SerializeField] private Texture2D spearEdge;
    [SerializeField] private Texture2D chainTexture;
    [SerializeField] private Texture2D nailsTexture;
    [SerializeField] private Texture2D nailsOliviaTexture;
    [SerializeField] private Texture2D cupTexture;
    [SerializeField] private Texture2D hammerTexture;
    [SerializeField] private Texture2D frNailsTexture;
    
    [SerializeField] private Texture2D scytheShaft;
    [SerializeField] private Texture2D scytheEdge;
    [SerializeField] private Texture2D scytheTexture;
    [SerializeField] private Texture2D crossTexture;
    [SerializeField] private Texture2D plowShaft;
    [SerializeField] private Texture2D plowEdge;
    [SerializeField] private Texture2D plowTexture;

    [SerializeField] private Texture2D hoeShaft;
    [SerializeField] private Texture2D hoeEdge;
    [SerializeField] private Texture2D hoeTexture;

    [SerializeField] private Texture2D sickleShaft;
    [SerializeField] private Texture2D sickleEdge;
    [SerializeField] private Texture2D sickleTexture;

    [SerializeField] private Texture2D arrowheadTexture;
    [SerializeField] private Texture2D trapTexture;
    [SerializeField] private Texture2D spearheadTexture;
    [SerializeField] private Texture2D horseshoeTexture;
    [SerializeField] private Texture2D horseshoeOliviaTexture;
    [SerializeField] private Texture2D knifeTexture;
    [SerializeField] private Texture2D axeTexture;
    [SerializeField] private Texture2D earrings;
    [SerializeField] private Texture2D fakeEarrings;
    [SerializeField] private Texture2D plow;

    [SerializeField] private Texture2D greatSwords;
    [SerializeField] private Texture2D normalSwords;
    [SerializeField] private Texture2D badSwords;
    [SerializeField] private Texture2D engravingSword;
    [SerializeField] private Texture2D engravingHandle;

    [SerializeField] private Texture2D broochTexture;
    [SerializeField] private Texture2D broochEmpty;
    [SerializeField] private Texture2D broochFake;
    [SerializeField] private Texture2D ring;
    [SerializeField] private Texture2D ringFake;

    [SerializeField] private Texture2D vladSword;
    [SerializeField] private Texture2D vladArmor;
    [SerializeField] private Texture2D vladInstruments;
    [SerializeField] private Texture2D vladBarberSignFirst;
    [SerializeField] private Texture2D vladBarberSignSecond;
    [SerializeField] private Texture2D vladToothSignFirst;
    [SerializeField] private Texture2D vladToothSignSecond;
    [SerializeField] private Texture2D vladThirdHammer;
    [SerializeField] private Texture2D vladThirdStand;
    [SerializeField] private Texture2D vladFourthChair;
    [SerializeField] private Texture2D vladFourthStand;
    public Sprite antonio;
    [SerializeField] private Texture2D hobinTrap;
    [SerializeField] private Texture2D hobinTrapBad;
    [SerializeField] private Texture2D hobinFifthBow;    
    [SerializeField] private Texture2D hobinStone;
    [SerializeField] private Texture2D hobinTree;

    [SerializeField] private Texture2D joanSword;
    [SerializeField] private Texture2D joanPan;
    [SerializeField] private Texture2D joanShield;
    [SerializeField] private Texture2D joanGlasses;
    [SerializeField] private Texture2D joanLadders;
    [SerializeField] private Texture2D joanPlate;
    [SerializeField] private Texture2D joanRam;
    [SerializeField] private Texture2D joanRamIron;
    [SerializeField] private Texture2D joanRamWooden;

    [SerializeField] private Texture2D witchCauldron;
    [SerializeField] private Texture2D witchStatue;
    [SerializeField] private Texture2D monkPadlock;
    [SerializeField] private Texture2D hobbitsHelmet;
    [SerializeField] private Texture2D sirPhillipSword;
    [SerializeField] private Texture2D sirPhillipSwordEngraved;
    [SerializeField] private Texture2D sirPhillipChair;
    [SerializeField] private Texture2D sirPhillipChairMixed;
    [SerializeField] private Texture2D sirPhillipChairIron;
    [SerializeField] private Texture2D sirPhillipChairWooden;
    [SerializeField] private Texture2D santaToy;
    [SerializeField] private Texture2D iceToy;
    [SerializeField] private Texture2D halloweenBasket;
    [SerializeField] private Texture2D valentineHeart;
    [SerializeField] private Texture2D valentineAss;
    [SerializeField] private Texture2D queenMirror;
    [SerializeField] private Texture2D christmasMirror;
    [SerializeField] private Texture2D badMirror;
    [SerializeField] private Texture2D krampusCell;
    [SerializeField] private Texture2D krampusCellHigh;
    [SerializeField] private Texture2D krampusLock;
    [SerializeField] private Texture2D krampusLockTwo;

    [SerializeField] private Texture2D frenchHelmet;
    [SerializeField] private Texture2D frenchArmor;
    [SerializeField] private Texture2D englishHelmet;
    [SerializeField] private Texture2D englishArmor;
    [SerializeField] private Texture2D banditSword;
    [SerializeField] private Texture2D banditArmor;
    [SerializeField] private Texture2D brunhildSword;
    [SerializeField] private Texture2D brunhildCauldron;
    [SerializeField] private Texture2D brunhildStilus;
    [SerializeField] private Texture2D brunhildStilusOne;
    [SerializeField] private Texture2D brunhildStilusTwo;
    [SerializeField] private Texture2D abelardSword;
    [SerializeField] private Texture2D abelardCross;
    [SerializeField] private Texture2D abelardBeerOne;
    [SerializeField] private Texture2D abelardBeerTwo;
    [SerializeField] private Texture2D abelardBeerThree;

    [SerializeField] private Texture2D baronBadLettice;
    [SerializeField] private Texture2D baronLettice;
    [SerializeField] private Texture2D baronGoodLettice;
    [SerializeField] private Texture2D baronBadGates;
    [SerializeField] private Texture2D baronGates;
    [SerializeField] private Texture2D baronGoodGates;
    [SerializeField] private Texture2D baronIronGates;
    [SerializeField] private Texture2D baronWoodenGates;

    [SerializeField] private Texture2D oliviaNecklace;
    [SerializeField] private Texture2D oliviaGoldenNecklace;
    [SerializeField] private Texture2D oliviaScalpel;
    [SerializeField] private Texture2D frMug;
    [SerializeField] private Texture2D frMugWood;
    [SerializeField] private Texture2D frMugIron;
    [SerializeField] private Texture2D engMug;
    [SerializeField] private Texture2D engMugWood;
    [SerializeField] private Texture2D engMugIron;

    [SerializeField] private Texture2D ragnarAxe;
    [SerializeField] private Texture2D ragnarAxeFirst;
    [SerializeField] private Texture2D ragnarAxeSecond;
    [SerializeField] private Texture2D ragnarSword;
    [SerializeField] private Texture2D ragnarShield;
    [SerializeField] private Texture2D ragnarCatapult;

    [SerializeField] private Texture2D trueKingHorseshoe;
    [SerializeField] private Texture2D trueKingHorse;
    [SerializeField] private Texture2D trueKingArm;
    [SerializeField] private Texture2D trueKingLeg;
    [SerializeField] private Texture2D trueKingMask;

    [SerializeField] private Texture2D bumHammer;
    [SerializeField] private Texture2D bumHammerFirst;
    [SerializeField] private Texture2D bumHammerSecond;
    [SerializeField] private Texture2D kingArthurTable;

    [SerializeField] private Texture2D dwarfHelmet;
    [SerializeField] private Texture2D dwarfSword;

    [SerializeField] private Texture2D louisBowl;
    [SerializeField] private Texture2D louisPiece;

    //textures ends

    //sprites
    [SerializeField] private Sprite monthomery;
    /// <summary>
    /// Customer portraits attached to orders. AddItem, SetPortrait and GetPortraitByQuest all pick
    /// one of these by quest ID through the same ID lists, and quests outside those lists get null.
    /// </summary>
    [SerializeField] private Sprite delakur;
    [SerializeField] private Sprite finley;
    [SerializeField] private Sprite olivia;
    [SerializeField] private Sprite baron;
    [SerializeField] private Sprite frenchSoldier;
    [SerializeField] private Sprite englishSoldier;
    [SerializeField] private Sprite banditSoldier;
    [SerializeField] private Sprite ealdorman;
    [SerializeField] private Sprite builder;
    [SerializeField] private Sprite mercenary;
    [SerializeField] private Sprite peasant;
    [SerializeField] private Sprite royalhunter;
    [SerializeField] private Sprite vlad;
    [SerializeField] private Sprite vladGood;
    [SerializeField] private Sprite hobin;
    [SerializeField] private Sprite joan;
    [SerializeField] private Sprite witch;
    [SerializeField] private Sprite monk;
    [SerializeField] private Sprite hobbits;
    [SerializeField] private Sprite sirPhilipp;
    [SerializeField] private Sprite santa;
    [SerializeField] private Sprite vintner;
    [SerializeField] private Sprite queen;
    [SerializeField] private Sprite krampus;
    [SerializeField] private Sprite abelard;
    [SerializeField] private Sprite brunhild;
    [SerializeField] private Sprite baronSoldier;
    [SerializeField] private Sprite ragnar;
    [SerializeField] private Sprite trueKing;
    [SerializeField] private Sprite bumArthur;
    [SerializeField] private Sprite kingArthur;
    [SerializeField] private Sprite dwarf;
    [SerializeField] private Sprite louis;
    //sprites end

    [SerializeField] GameObject castleWalls;
    /// <summary>
    /// Scene objects switched on when a pair of castle quests completes: castleGood for 245 and
    /// 246, castleNormal for 247 and 248, castleWalls for 249 and 250. This class only ever
    /// activates them.
    /// </summary>
    [SerializeField] GameObject castleGood;
    [SerializeField] GameObject castleNormal;

    /// <summary>
    /// Converts a percentage of the shorter screen side into pixels, so the panel scales with
    /// resolution but keeps its proportions on portrait and landscape screens alike. On a 1920×1080
    /// screen the shorter side is 1080, so Perc(10) gives 108 and Perc(2.5f) gives 27.
    /// </summary>
    public static float Perc(float rate)
    {
        return (float)(((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate);
    }

    #region SAVELOAD

    //get class name
    public string ClassSaveName { get { return "QuestHandler"; } }
    //get SerializableGUID
    public SerializableGUID GUID
    {
        // Save-system identity, taken from the SaloGUID component on the same GameObject. That
        // component has to be present for this getter to work.
        get { return GetComponent<SaloGUID>().FindLocal(this); }
    }

    /// <summary>
    /// Same value as GetPoints(0).
    /// </summary>
    public int ArthurScore()
    {
        return arthurScore;
    }

    //recover sidequests
    public void SetSideQuests(List<QuestEntity> _quests)
    {
        // Rebuilds sideQuests from saved entries, then appends any template from the Sidequests
        // resource whose ID the save lacks. Saved progress therefore wins, while quests that exist
        // only in the resource still appear. _quests must be a different list from sideQuests,
        // because it is read after the Clear below.
        var sidequests = TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/Sidequests");
        sideQuests.Clear();
        foreach (QuestEntity _q in _quests)
        {
            sideQuests.Add(_q);
        }

        foreach (QuestEntity _q in sidequests)
        {
            // A linear ID check for each resource entry. Duplicate IDs inside the saved list
            // itself are kept as they are.
            if (!sideQuests.Exists(x => x.ID == _q.ID))
            {
                sideQuests.Add(_q);
            }
        }
    }

    //load asset list of quests from json
    private void LoadAllQuests()
    {
        //check whether it is a new load or saved game
        if(GameHandler.Instance.isSave)
        {
            // In a loaded game the serialized quest lists stay in place, and only item names and
            // dialogue addresses are refreshed from freshly parsed resources. The copy goes by
            // position, so it relies on the saved lists and the resource files having the same
            // order.
            List<QuestEntity> _allQuests = new List<QuestEntity>();
            _allQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/Quests"));
            List<QuestEntity> _sideQuests = new List<QuestEntity>();
            _sideQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/Sidequests"));

            // Any exception in either loop, such as a saved list longer than its resource file,
            // ends all remaining copying at that point without a message. If the first loop
            // throws, the sideQuests loop does not run at all.
            try
            {
                for (int i = 0; i < allQuests.Count; i++)
                {
                    // Only these three fields are overwritten. Progress, flags and texts on the
                    // saved entries are left untouched.
                    allQuests[i].questItems = _allQuests[i].questItems;
                    allQuests[i].failureDialogueAddress = _allQuests[i].failureDialogueAddress;
                    allQuests[i].finishDialogueAddress = _allQuests[i].finishDialogueAddress;
                }


                for (int i = 0; i < sideQuests.Count; i++)
                {
                    sideQuests[i].questItems = _sideQuests[i].questItems;
                    sideQuests[i].failureDialogueAddress = _sideQuests[i].failureDialogueAddress;
                    sideQuests[i].finishDialogueAddress = _sideQuests[i].finishDialogueAddress;
                }
            }
            catch { }


            // Active faction order quests (1000–1004) get their text rebuilt. The current numbers
            // are turned back into {0} and {1}, the template goes through L.N, and the numbers are
            // filled in again. With maxAmount 6 and days 3, "6 items in 3 days" becomes "{0} items
            // in {1} days" before string.Format puts 6 and 3 back.
            foreach (QuestEntity quest in quests)
            {
                if (quest.ID >= 1000 && quest.ID <= 1004)
                {
                    quest.text = string.Format(L.N(quest.text.Replace(quest.maxAmount.ToString(), "{0}").Replace(quest.days.ToString(), "{1}")), quest.maxAmount, quest.days);
                    // If GlobalOrdersHandler has no current order whose faction value equals this
                    // ID minus 1000, the order is recreated from the quest. This keeps the active
                    // order quest and its global order paired after loading.
                    if(!GlobalOrdersHandler.Instance.currentOrders.Exists(x => (int)x.faction.faction == quest.ID - 1000))
                    {
                        GlobalOrdersHandler.Instance.RecoverOrder(quest);
                    }
                    
                }
            }
            // Pages with no picture are filled from questTextures in all three journal lists,
            // using the same lookup as new pages. Pages that already have a texture keep it.
            foreach (BookEntity _q in completeQuests)
            {
                if(_q.texture == null)
                {
                    _q.texture = GetQuestTexture(_q.ID);
                }
            }

            foreach (BookEntity _q in currentQuests)
            {
                if (_q.texture == null)
                {
                    _q.texture = GetQuestTexture(_q.ID);
                }
            }

            foreach (BookEntity _q in allBookQuests)
            {
                if (_q.texture == null)
                {
                    _q.texture = GetQuestTexture(_q.ID);
                }
            }
        }
        else
        {
            // The tutorial scene only needs its own quest list. The early return skips the side
            // quests, the journal pages and every item template list, so AddItem has no templates
            // in that scene.
            if(SceneManager.GetActiveScene().name == "Tutorial")
            {
                allQuests.Clear();
                allQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/Tutorialquests"));
                return;
            }
            // Christmas and the father tutorial replace only allQuests. sideQuests and
            // allBookQuests keep whatever they already held.
            if (GameHandler.Instance.IsChristmas())
            {
                allQuests.Clear();
                allQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/ChristmasQuests"));
            }
            else if (GameHandler.Instance.IsFatherTutorial())
            {
                allQuests.Clear();
                allQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/FatherQuests"));
            }
            else
            {
                allQuests.Clear();
                // A normal new game loads all three quest sources fresh, clearing each list first
                // so that repeated calls never duplicate entries.
                allQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/Quests"));
                sideQuests.Clear();
                sideQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<QuestEntity>("Questlist/Sidequests"));
                allBookQuests.Clear();
                allBookQuests.AddRange(TypeArrayDeserializer.LoadResourceFromJson<BookEntity>("Questlist/Bookquests"));
                // Pages from the resource get their picture here. The save branch above fills any
                // gaps with the same lookup.
                foreach(BookEntity x in allBookQuests)
                {
                    x.texture = GetQuestTexture(x.ID);
                }
            }

            // The four template lists are emptied before parsing, so a second call replaces rather
            // than appends. This runs for every new game except the tutorial scene.
            ironItems.Clear();
            woodenItems.Clear();
            mixedIronItems.Clear();
            mixedWoodenItems.Clear();

            //load iron items
            ironItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/Questitems/IronItems"));

            //load wooden items
            woodenItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/Questitems/WoodenItems"));

            //load iron for mixxed items
            mixedIronItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/Questitems/MixedIronParts"));

            //load wooden for mixxed items
            mixedWoodenItems.AddRange(TypeArrayDeserializer.LoadResourceFromJson<Item>("Items/Questitems/MixedWoodenParts"));
        }        
    }

    //add quest to complete quests
    public void AddCompletePage(string _title)
    {
        // Adds the journal page whose title matches, taken from allBookQuests. An unknown title
        // adds nothing. Calling twice with the same title adds the page twice, because only
        // RemoveCompletePage or the end-of-quest paths look for existing titles.
        try
        {
            BookEntity foundQuest = allBookQuests.Find(x => x.title == _title);
            if(foundQuest != null)
            {
                completeQuests.Add(foundQuest);
            }   
        }
        catch
        {
            Debug.Log("Couldn't add " + _title);
        }
        
    }

    //remove quest from complete quests
    public void RemoveCompletePage(string _title)
    {
        // Removes only the first page with that title. An unknown title leaves the list unchanged.
        BookEntity foundQuest = completeQuests.Find(x => x.title == _title);
        if(foundQuest != null)
        {
            completeQuests.Remove(foundQuest);
        }
    }

    #endregion

    //init list of main quests, items and their textures
    private void InitQuest()
    {
        // Replaces any null list with an empty one, so later Find and Add calls have a list to
        // work on. currentQuests and allBookQuests are not covered here.
        if (allQuests == null)
        {
            allQuests = new List<QuestEntity>();
        }

        if (quests == null)
        {
            quests = new List<QuestEntity>();
        }

        if (sideQuests == null)
        {
            sideQuests = new List<QuestEntity>();
        }

        if (completeQuests == null)
        {
            completeQuests = new List<BookEntity>();
        }

        if (ironItems == null)
        {
            ironItems = new List<Item>();
        }

        if (woodenItems == null)
        {
            woodenItems = new List<Item>();
        }

        if (mixedIronItems == null)
        {
            mixedIronItems = new List<Item>();
        }

        if (mixedWoodenItems == null)
        {
            mixedWoodenItems = new List<Item>();
        }
    }

    //get main quest by ID, use for initial list only
    public QuestEntity GetAllQuests(int index)
    {
        // Searches allQuests only, so a side-quest ID returns null. FailQuest writes progress back
        // through this lookup.
        return allQuests.Find(x => x.ID == index);
    }


    #region Adding quests

    //return current quest panel
    public List<QuestEntity> GetQuests()
    {
        // Returns the live list, not a copy. Callers that add or remove entries change the panel
        // directly and bypass the questIndex clamping done by the removal methods.
        return this.quests;
    }

    //get current quests by ID
    public QuestEntity GetQuest(int index)
    {
        // An index past the end falls back to the first quest. The list must not be empty and the
        // index must not be negative, since both cases still index the list directly.
        if (quests.Count > index)
        {
            return quests[index];
        }
        else
        {
            return quests[0];
        }
    }

    //adding quests to current quest panel
    public void AddQuest(int ID, int _amount = 0)
    {
        // Chooses where the template comes from. In the scene with build index 2, at Christmas or
        // at a fair, every ID comes from allQuests. Otherwise IDs 101–199 come from sideQuests and
        // all others, including 200 and up, from allQuests. The ID has to exist in the chosen
        // list, because the code below reads the template's fields directly.
        QuestEntity quest;
        if (SceneManager.GetActiveScene().buildIndex == 2 || GameHandler.Instance.IsChristmas() || GameHandler.Instance.IsFair())
        {
            quest = allQuests.Find(x => x.ID == ID);
        }
        else
        {
            if (ID >= 101 && ID <= 199)
            {
                quest = sideQuests.Find(x => x.ID == ID);
            }
            else
            {
                quest = allQuests.Find(x => x.ID == ID);
            }
        }

        // From day 21 of a campaign the template itself is set to chapter 1. The change applies to
        // this copy and to every later copy made from the same template.
        if(GameHandler.Instance.campaign && DayNightHandler.Instance.Days >= 21)
        {
            quest.chapter = 1;
        }

        // Christmas copies carry empty success and failure result strings. Some IDs also create
        // orders: 4 frame items for 7–9, 20 toys for 10 or for 11, and 2 cages for 13–15, each
        // with fixed ingots and time.
        if (GameHandler.Instance.IsChristmas())
        {
            quests.Add(new QuestEntity(quest.ID, quest.chapter, quest.maxAmount, quest.title, quest.text, quest.additional, quest.days, quest.time, string.Empty, quest.description, quest.successDescription, quest.failDescription, quest.requirements, "", "", quest.type, quest.questItems, quest.finishDialogueAddress, quest.failureDialogueAddress));
            if (quest.ID == 7 || quest.ID == 8 || quest.ID == 9)
            {
                for (int i = 0; i < 4; i++)
                {
                    // Each pass makes one steel order priced at 7 ingots with time 250, so quests
                    // 7–9 each start with 4 separate items.
                    AddItem("QueenFrameDetail", ItemTypes.STEEL, badSwords, quest, 7, 250);
                }
            }

            if (quest.ID == 10)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("SantaToy", ItemTypes.STEEL, kegTexture, quest, 2, 200);
                }
            }

            if (quest.ID == 11)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("IceToy", ItemTypes.STEEL, crateTexture, quest, 2, 200);
                }
            }

            if (quest.ID == 13 || quest.ID == 14 || quest.ID == 15)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("Cage", ItemTypes.STEEL, shieldTexture, quest, 7, 350);
                }
            }
        }
        else if(GameHandler.Instance.IsFatherTutorial())
        {
            // The father tutorial adds a plain copy and creates no items. A non-zero _amount is
            // still applied further down.
            quests.Add(new QuestEntity(quest.ID, quest.chapter, quest.maxAmount, quest.title, quest.text, quest.additional, quest.days, quest.time, string.Empty, quest.description, quest.successDescription, quest.failDescription, quest.requirements, "", "", quest.type, quest.questItems, quest.finishDialogueAddress, quest.failureDialogueAddress));
        }
        else
        {
            #region Chapter2
            // Chapter 2 building quests. 7 and 18 are added first, so the room scan below can
            // already count toward them. Unlike the other IDs, they are added without the
            // template's complete check.
            if (ID >= 13 && ID <= 16 || ID == 7 || ID == 18)
            {
                if (quest.ID == 7 || quest.ID == 18)
                {
                    quests.Add(new QuestEntity(quest.ID, quest.chapter, quest.maxAmount, quest.title, quest.text, quest.additional, quest.days, quest.time, string.Empty, quest.description, quest.successDescription, quest.failDescription, quest.requirements, quest.successResult, quest.failResult, quest.type, quest.questItems, quest.finishDialogueAddress, quest.failureDialogueAddress));
                }

                // Counts built rooms on floor 0 or higher. Each qualifying room also raises quest
                // 7 if it is a woodworking room while any workbench exists, 13 for a roof, 14 for
                // a type, 15 for a door, 16 for a floor, and 18 for a training room whose
                // unconditional flag is false.
                List<RoomScript> rooms = new List<RoomScript>();

                foreach (GameObject _room in GameHandler.Instance.roomsAdder)
                {
                    // Every entry in roomsAdder must carry a BuildRoom whose room has a
                    // RoomScript, because the chain is followed without checks.
                    RoomScript _script = _room.GetComponent<BuildRoom>().room.GetComponent<RoomScript>();

                    if (_script.built && _script.floor >= 0)
                    {
                        rooms.Add(_script);

                        if (_script.roomType == RoomTypes.WOODWORKING && GameHandler.Instance.workbenchesCount > 0)
                        {
                            // QuestIncrement runs CheckQuestsCompletion each time, so quest 7 or
                            // 18 can finish in the middle of this scan.
                            QuestIncrement(7);
                        }

                        if (_script.roofID > 0)
                        {
                            QuestIncrement(13);
                        }

                        if (_script.type > 0)
                        {
                            QuestIncrement(14);
                        }

                        if (_script.doorID > 0)
                        {
                            QuestIncrement(15);
                        }

                        if (_script.floorID > 0)
                        {
                            QuestIncrement(16);
                        }

                        if (_script.roomType == RoomTypes.TRAINING && !_script.unconditional)
                        {
                            QuestIncrement(18);
                        }
                    }
                }

                // Quests 13–16 take the number of built rooms as their target instead of the
                // template's maxAmount: with 4 built rooms the target is 4. They are added after
                // the scan, so the increments above only reached a copy with the same ID that was
                // already active.
                if (!quest.complete && quest.ID != 7 && quest.ID != 18)
                {
                    quests.Add(new QuestEntity(quest.ID, quest.chapter, rooms.Count, quest.title, quest.text, quest.additional, quest.days, quest.time, string.Empty, quest.description, quest.successDescription, quest.failDescription, quest.requirements, quest.successResult, quest.failResult, quest.type, quest.questItems, quest.finishDialogueAddress, quest.failureDialogueAddress));
                }
            }
            #endregion
            else
            {
                // Other IDs are added only if their template is not complete. Quest 56 is then
                // raised once for each REKNOWN point already held, so 12 points mean 12 increments
                // and possibly completion on the spot.
                if (!quest.complete)
                {
                    quests.Add(new QuestEntity(quest.ID, quest.chapter, quest.maxAmount, quest.title, quest.text, quest.additional, quest.days, quest.time, string.Empty, quest.description, quest.successDescription, quest.failDescription, quest.requirements, quest.successResult, quest.failResult, quest.type, quest.questItems, quest.finishDialogueAddress, quest.failureDialogueAddress));
                    if (quest.ID == 56)
                    {
                        int reknown = ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN);
                        for (int i = 0; i < reknown; i++)
                        {
                            QuestIncrement(56);
                        }
                    }
                }
            }
            #region Main campaign
            // From here the per-ID item orders run for every ID in this branch, whether or not an
            // entry was added above. Each AddItem call makes its own order, so a loop of 5 creates
            // 5 separate items tied to this quest. Calls without ingots or time keep the template
            // item's values.
            if (ID == 9)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("POTwgnkguNLwLMCh", ItemTypes.WOODEN, kegTexture, quest);
                }
            }

            if (ID == 10)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("fosNogrBBoCzpMwd", ItemTypes.WOODEN, crateTexture, quest);
                }
            }

            if (ID == 21)
            {
                for (int i = 0; i < 8; i++)
                {
                    AddItem("POWDEYtLrHuyVYxr", ItemTypes.WOODEN, shieldTexture, quest);
                }
            }

            if (ID == 22)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("elKlkdUtzOFnQsMQ", ItemTypes.STEEL, swordTexture, quest);
                }
            }

            if (ID == 23)
            {
                for (int i = 0; i < 2; i++)
                {
                    // MIXED orders pass 0 for ingots and time. AddItem ignores both for mixed
                    // items and instead uses the two extra textures for the wooden and iron parts,
                    // so each pass here creates two items.
                    AddItem("oioFcybutjAEZFYW", ItemTypes.MIXED, spearTexture, quest, 0, 0, spearShaft, spearEdge);
                }
            }

            // Quest 17 advances at once if a tent has already been built, so a player who built
            // one earlier does not have to build it again.
            if (ID == 17)
            {
                if (GameHandler.Instance.tentLevel > 0)
                {
                    QuestIncrement(17);
                }
            }

            #endregion
            #region Sidequests
            // Side-quest orders reuse template item names across IDs: 102 and 104 share one name,
            // as do 101 and 106, and 103 and 105. Failure clean-up matches names by substring, so
            // it removes matching items from every quest that shares the name.
            if (ID == 101)
            {
                for (int i = 0; i < 4; i++)
                {
                    AddItem("KQhEgszjjMgRYmir", ItemTypes.STEEL, chainTexture, quest);
                }
            }

            if (ID == 102)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("auPBNVuKdFaigSLV", ItemTypes.STEEL, nailsTexture, quest);
                }
            }

            if (ID == 103)
            {
                for (int i = 0; i < 8; i++)
                {
                    AddItem("aSIVcIfjnCpPQfmO", ItemTypes.STEEL, horseshoeTexture, quest);
                }
            }

            if (ID == 104)
            {
                for (int i = 0; i < 10; i++)
                {
                    // Same template item as 102, with a different texture and count, so both
                    // quests' items are found by the same name.
                    AddItem("auPBNVuKdFaigSLV", ItemTypes.STEEL, frNailsTexture, quest);
                }
            }

            if (ID == 105)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("aSIVcIfjnCpPQfmO", ItemTypes.STEEL, horseshoeTexture, quest);
                }
            }

            if (ID == 106)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("KQhEgszjjMgRYmir", ItemTypes.STEEL, chainTexture, quest);
                }
            }

            if (ID == 107)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("fkXHDYxyHyQbOkRl", ItemTypes.WOODEN, crossTexture, quest);
                }
            }

            if (ID == 108)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("fosNogrBBoCzpMwd", ItemTypes.WOODEN, crateTexture, quest);
                }
            }

            if (ID == 109)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("yNjTaHsEhsLJhRGx", ItemTypes.MIXED, plowTexture, quest, 0, 0, plowShaft, plowEdge);
                }
            }

            if (ID == 110)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("kKxMSzfRFzxGDBaJ", ItemTypes.MIXED, hoeTexture, quest, 0, 0, hoeShaft, hoeEdge);
                }
            }

            if (ID == 111)
            {
                for (int i = 0; i < 3; i++)
                {
                    AddItem("wNDosVlTTcDHctps", ItemTypes.MIXED, sickleTexture, quest, 0, 0, sickleShaft, sickleEdge);
                }
            }

            if (ID == 112)
            {
                for (int i = 0; i < 5; i++)
                {
                    // 112 and 113 order the same template item and differ in ingots (4 and 3). The
                    // portrait for 112 depends on the current faction.
                    AddItem("AdxvqiDbBDADkuev", ItemTypes.STEEL, swordTexture, quest, 4, 250);
                }
            }

            if (ID == 113)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("AdxvqiDbBDADkuev", ItemTypes.STEEL, swordTexture, quest, 3, 250);
                }
            }

            if (ID == 114)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("odhUXiRYoKBfBWsP", ItemTypes.STEEL, arrowheadTexture, quest, 2, 200);
                }
            }

            if (ID == 115)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("cciXcTRGsnbmkRdj", ItemTypes.STEEL, cupTexture, quest, 2, 200);
                }
            }

            if (ID == 116)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("HammerItem", ItemTypes.STEEL, hammerTexture, quest, 3, 250);
                }
            }

            if (ID == 117)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("MercsShield", ItemTypes.STEEL, shieldTexture, quest, 4, 300);
                }
            }

            if (ID == 118)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("wNDosVlTTcDHctps", ItemTypes.STEEL, sickleTexture, quest, 4, 300);
                }
            }

            if (ID == 119)
            {
                for (int i = 0; i < 5; i++)
                {
                    // RUSTY orders copy a steel template, zero its value and switch its type. Any
                    // ingots argument is ignored and only the time of 250 applies.
                    AddItem("CRxrvMUEhEZuOHuR", ItemTypes.RUSTY, sickleTexture, quest, 0, 250);
                }
            }

            if (ID == 120)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("kKxMSzfRFzxGDBaJ", ItemTypes.STEEL, hoeTexture, quest, 3, 250);
                }
            }

            if (ID == 121)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("VoXZiGFgGeDlrJwA", ItemTypes.STEEL, trapTexture, quest, 3, 300);
                }
            }

            if (ID == 122)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("odhUXiRYoKBfBWsP", ItemTypes.STEEL, arrowheadTexture, quest, 2, 200);
                }
            }

            if (ID == 123)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("Spearhead", ItemTypes.STEEL, spearheadTexture, quest, 3, 250);
                }
            }

            // Single orders from here create exactly one item. Pairs such as 127 and 128 create
            // two items with different textures, ingots and times.
            if (ID == 124)
            {
                AddItem("VladSword", ItemTypes.STEEL, vladSword, quest, 2, 200);
            }

            if (ID == 125)
            {
                AddItem("VladArmor", ItemTypes.STEEL, vladArmor, quest, 4, 300);
            }

            if (ID == 126)
            {
                AddItem("VladInstruments", ItemTypes.STEEL, vladInstruments, quest, 5, 350);
            }

            if (ID == 127)
            {
                AddItem("VladBarberSignFirst", ItemTypes.STEEL, vladBarberSignFirst, quest, 3, 200);
                AddItem("VladBarberSignSecond", ItemTypes.STEEL, vladBarberSignSecond, quest, 4, 300);
            }

            if (ID == 128)
            {
                AddItem("VladToothSignFirst", ItemTypes.STEEL, vladToothSignFirst, quest, 4, 300);
                AddItem("VladToothSignSecond", ItemTypes.STEEL, vladToothSignSecond, quest, 3, 200);
            }

            if (ID == 129)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("HobinTrap", ItemTypes.STEEL, hobinTrap, quest, 3, 300);
                }
            }

            if (ID == 130)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("HobinTrapBad", ItemTypes.STEEL, hobinTrapBad, quest, 3, 300);
                }
            }

            if (ID == 131)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("HobinTrap", ItemTypes.STEEL, hobinTrap, quest, 3, 300);
                }
            }

            if (ID == 132)
            {
                // A steel item and a rusty item with the same name are ordered together, and they
                // differ only in type and value.
                AddItem("JoanSword", ItemTypes.STEEL, joanSword, quest, 6, 300);
                AddItem("JoanSword", ItemTypes.RUSTY, joanSword, quest, 0, 300);
            }

            if (ID == 133)
            {
                AddItem("JoanPan", ItemTypes.STEEL, joanPan, quest, 4, 250);
            }

            if (ID == 134)
            {
                AddItem("WitchCauldron", ItemTypes.STEEL, witchCauldron, quest, 5, 300);
            }

            if (ID == 135)
            {
                AddItem("WitchStatue", ItemTypes.STEEL, witchStatue, quest, 4, 350);
            }

            if (ID == 136)
            {
                AddItem("JoanShield", ItemTypes.STEEL, joanShield, quest, 6, 300);
            }

            if (ID == 137)
            {
                AddItem("JoanGlasses", ItemTypes.STEEL, joanGlasses, quest, 2, 200);
            }

            if (ID == 138)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("MonkPadlock", ItemTypes.STEEL, monkPadlock, quest, 3, 200);
                }
            }

            if (ID == 139)
            {
                AddItem("HobbitsHelmet", ItemTypes.STEEL, hobbitsHelmet, quest, 6, 350);
            }

            if (ID == 141)
            {
                AddItem("PhilippSword", ItemTypes.STEEL, sirPhillipSword, quest, 5, 300);
                AddItem("PhilippSwordSharpening", ItemTypes.RUSTY, sirPhillipSwordEngraved, quest, 0, 150);
            }

            if (ID == 144)
            {
                AddItem("PhilippChair", ItemTypes.WOODEN, sirPhillipChair, quest, 3, 250);
                AddItem("PhilippChairMixed", ItemTypes.MIXED, sirPhillipChairMixed, quest, 0, 150, sirPhillipChairWooden, sirPhillipChairIron);
            }

            if (ID == 145)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("SantaToy", ItemTypes.STEEL, santaToy, quest, 3, 200);
                }
            }

            if (ID == 146)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("IceToy", ItemTypes.STEEL, iceToy, quest, 1, 200);
                }
            }

            if (ID == 148)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("HalloweenBasket", ItemTypes.WOODEN, halloweenBasket, quest, 3, 250);
                }
            }

            if (ID == 149)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("HalloweenKnife", ItemTypes.STEEL, knifeTexture, quest, 3, 200);
                }
                for (int i = 0; i < 10; i++)
                {
                    AddItem("HalloweenKnife", ItemTypes.RUSTY, knifeTexture, quest, 0, 150);
                }
            }

            if (ID == 150)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("HalloweenKnife", ItemTypes.STEEL, knifeTexture, quest, 2, 150);
                }
            }

            if (ID == 151)
            {
                for (int i = 0; i < 7; i++)
                {
                    // The three textures are the whole barrel, the wooden part and the iron part.
                    // The 2 and 150 passed here are ignored for mixed items.
                    AddItem("WineBarrel", ItemTypes.MIXED, wineWoodenKeg, quest, 2, 150, kegTextureWooden, kegTextureIron);
                }
            }

            if (ID == 152)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("WineKeg", ItemTypes.STEEL, wineKeg, quest, 5, 250);
                }
            }

            if (ID == 153)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("ValentineHeart", ItemTypes.STEEL, valentineHeart, quest, 2, 150);
                }
            }

            if (ID == 154)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("ValentineAss", ItemTypes.STEEL, valentineAss, quest, 2, 150);
                }
            }

            if (ID == 155)
            {
                AddItem("BlizzardMirror", ItemTypes.STEEL, queenMirror, quest);
            }

            if (ID == 156)
            {
                AddItem("ChristmasMirror", ItemTypes.STEEL, christmasMirror, quest);
            }

            if (ID == 157)
            {
                AddItem("BadMirror", ItemTypes.STEEL, badMirror, quest);
            }

            // 158 orders the same lock name twice, while 159 and 160 order one lock under that
            // name and one under a different name and texture.
            if (ID == 158)
            {
                AddItem("KrampusCell", ItemTypes.STEEL, krampusCell, quest);
                AddItem("KrampusCellHigh", ItemTypes.STEEL, krampusCellHigh, quest);
                AddItem("KrampusLock", ItemTypes.STEEL, krampusLock, quest);
                AddItem("KrampusLock", ItemTypes.STEEL, krampusLock, quest);
            }

            if (ID == 159)
            {
                AddItem("KrampusCell", ItemTypes.STEEL, krampusCell, quest);
                AddItem("KrampusCellHigh", ItemTypes.STEEL, krampusCellHigh, quest);
                AddItem("KrampusLock", ItemTypes.STEEL, krampusLock, quest);
                AddItem("KrampusLockBad", ItemTypes.STEEL, krampusLockTwo, quest);
            }

            if (ID == 160)
            {
                AddItem("KrampusCell", ItemTypes.STEEL, krampusCell, quest);
                AddItem("KrampusCellHigh", ItemTypes.STEEL, krampusCellHigh, quest);
                AddItem("KrampusLock", ItemTypes.STEEL, krampusLock, quest);
                AddItem("KrampusLockBad", ItemTypes.STEEL, krampusLockTwo, quest);
            }

            // 161 and 162 share one order set of 10 swords, with template ingots and time.
            if (ID == 161 || ID == 162)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("BaronSoldierSword", ItemTypes.STEEL, normalSwords, quest);
                }
            }

            // Three variants of one 7-sword order. They differ only in texture, ingots (6, 4, 2)
            // and time (300, 250, 200).
            if (ID == 200)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("BaronSword", ItemTypes.STEEL, greatSwords, quest, 6, 300);
                }
            }

            if (ID == 201)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("BaronSword", ItemTypes.STEEL, normalSwords, quest, 4, 250);
                }
            }

            if (ID == 202)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("BaronSword", ItemTypes.STEEL, badSwords, quest, 2, 200);
                }
            }

            if (ID == 163)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("JoanLadders", ItemTypes.WOODEN, joanLadders, quest);
                }
            }

            if (ID == 164)
            {

                for (int i = 0; i < 10; i++)
                {
                    AddItem("JoanPlate", ItemTypes.WOODEN, joanPlate, quest);
                }
            }

            if (ID == 165)
            {
                AddItem("JoanRam", ItemTypes.MIXED, joanRam, quest, 0, 0, joanRamWooden, joanRamIron);
            }

            if (ID == 166)
            {
                AddItem("VladThirdHammer", ItemTypes.WOODEN, vladThirdHammer, quest);
            }

            if (ID == 167)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("VladThirdStand", ItemTypes.WOODEN, vladThirdStand, quest);
                }
            }

            if (ID == 168)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("VladFourthChair", ItemTypes.WOODEN, vladFourthChair, quest);
                }
            }

            if (ID == 169)
            {
                AddItem("VladFourthStand", ItemTypes.WOODEN, vladFourthStand, quest);
            }

            if (ID == 170)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("HobinFifthBow", ItemTypes.WOODEN, hobinFifthBow, quest);
                }
            }

            if (ID == 171)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("HobinStone", ItemTypes.WOODEN, hobinStone, quest);
                }
            }

            if (ID == 172)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("HobinTree", ItemTypes.WOODEN, hobinTree, quest);
                }
            }

            if (ID == 173)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("RagnarAxe", ItemTypes.MIXED, ragnarAxe, quest, 0, 0, ragnarAxeFirst, ragnarAxeSecond);
                }
            }

            if (ID == 174)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("RagnarSword", ItemTypes.STEEL, ragnarSword, quest);
                }
            }

            if (ID == 175)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("RagnarShield", ItemTypes.WOODEN, ragnarShield, quest);
                }
            }

            if (ID == 176)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("RagnarCatapult", ItemTypes.WOODEN, ragnarCatapult, quest);
                }
            }

            if (ID == 177)
            {
                for (int i = 0; i < 4; i++)
                {
                    AddItem("TrueKingHorseshoe", ItemTypes.WOODEN, trueKingHorseshoe, quest);
                }
            }

            if (ID == 178)
            {

                for (int i = 0; i < 2; i++)
                {
                    AddItem("TrueKingHorse", ItemTypes.WOODEN, trueKingHorse, quest);
                }
            }

            if (ID == 179)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("TrueKingArm", ItemTypes.WOODEN, trueKingArm, quest);
                }
                for (int i = 0; i < 2; i++)
                {
                    AddItem("TrueKingLeg", ItemTypes.WOODEN, trueKingLeg, quest);
                }
            }

            if (ID == 180)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("TrueKingMask", ItemTypes.WOODEN, trueKingMask, quest);
                }
            }

            if (ID == 181)
            {
                AddItem("BumHammer", ItemTypes.MIXED, bumHammer, quest, 0, 0, bumHammerFirst, bumHammerSecond);
            }

            if (ID == 182)
            {
                AddItem("KingArthurTable", ItemTypes.WOODEN, kingArthurTable, quest);
            }

            if (ID == 183)
            {
                AddItem("DwarvesSword", ItemTypes.STEEL, dwarfSword, quest);
                AddItem("DwarvesHelmet", ItemTypes.STEEL, dwarfHelmet, quest);
            }

            // 203–208 pass ingots but no time, so each item keeps its template time.
            if (ID == 203)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("AdxvqiDbBDADkuev", ItemTypes.STEEL, swordTexture, quest, 5);
                }
            }

            if (ID == 204)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("UNXXGfVrnXAvOvaS", ItemTypes.STEEL, shieldTexture, quest, 4);
                }
            }

            if (ID == 205)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("AdxvqiDbBDADkuev", ItemTypes.STEEL, swordTexture, quest, 5);
                }
            }

            if (ID == 206)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("UNXXGfVrnXAvOvaS", ItemTypes.STEEL, shieldTexture, quest, 4);
                }
            }

            if (ID == 207)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("CownZBpEGqJzqGyc", ItemTypes.STEEL, axeTexture, quest, 4);
                }
            }

            if (ID == 208)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("cGmBgyEeQmkFIYnw", ItemTypes.STEEL, knifeTexture, quest, 3);
                }
            }

            // 209 and 213 order identical plows, and 212 orders the same items again. Only the
            // portrait tables tell them apart.
            if (ID == 209 || ID == 213)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("PlowQuest", ItemTypes.STEEL, plow, quest, 5);
                }
            }

            if (ID == 210 || ID == 214)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("HorseshoeQuest", ItemTypes.STEEL, horseshoeOliviaTexture, quest, 3);
                }
            }

            if (ID == 211 || ID == 215)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("NailsQuest", ItemTypes.STEEL, nailsOliviaTexture, quest, 3);
                }
            }

            if (ID == 212)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("PlowQuest", ItemTypes.STEEL, plow, quest, 5);
                }
            }

            if (ID == 217)
            {
                AddItem("BaronSwordItem", ItemTypes.STEEL, engravingSword, quest, 4);
            }

            if (ID == 218)
            {
                // A rusty order only: value zero, template time.
                AddItem("BaronSwordItemSharpening", ItemTypes.RUSTY, engravingSword, quest);
            }

            if (ID == 220)
            {
                AddItem("OliviaEarringsIdeal", ItemTypes.STEEL, earrings, quest, 4);
            }

            if (ID == 222)
            {
                AddItem("OliviaEarrings", ItemTypes.STEEL, fakeEarrings, quest, 3);
            }

            if (ID == 223)
            {
                AddItem("FairKnife", ItemTypes.STEEL, knifeTexture, quest);
            }

            if (ID == 224)
            {
                AddItem("FairAxe", ItemTypes.STEEL, axeTexture, quest);
            }

            if (ID == 225)
            {
                AddItem("FairAxe", ItemTypes.STEEL, axeTexture, quest);
                AddItem("FairAxeSharpening", ItemTypes.RUSTY, axeTexture, quest);
            }

            if (ID == 226)
            {
                AddItem("FairLock", ItemTypes.STEEL, kegTexture, quest);
            }

            if (ID == 227)
            {
                AddItem("FairLockGood", ItemTypes.STEEL, kegTexture, quest);
            }

            if (ID == 228)
            {
                AddItem("FairSword", ItemTypes.STEEL, swordTexture, quest);
                AddItem("FairSwordSharpening", ItemTypes.RUSTY, swordTexture, quest);
            }

            if (ID == 229)
            {
                AddItem("FairTrap", ItemTypes.STEEL, broochTexture, quest);
            }

            if (ID == 230)
            {
                AddItem("FairTrapGood", ItemTypes.STEEL, broochFake, quest);
                AddItem("FairTrapGoodSharpening", ItemTypes.RUSTY, broochFake, quest);
            }

            if (ID == 231)
            {
                AddItem("FairRattle", ItemTypes.STEEL, broochEmpty, quest);
            }

            if (ID == 237)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("FrenchHelmet", ItemTypes.STEEL, frenchHelmet, quest);
                }
            }

            if (ID == 238)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("FrenchArmor", ItemTypes.STEEL, frenchArmor, quest);
                }
            }

            if (ID == 239)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("EnglishHelmet", ItemTypes.STEEL, englishHelmet, quest);
                }
            }

            if (ID == 240)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("EnglishArmor", ItemTypes.STEEL, englishArmor, quest);
                }
            }

            if (ID == 241)
            {
                AddItem("AbelardSword", ItemTypes.STEEL, abelardSword, quest);
            }

            if (ID == 242)
            {
                AddItem("BrunhildeSword", ItemTypes.STEEL, brunhildSword, quest);
            }

            if (ID == 243)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("BanditArmor", ItemTypes.STEEL, banditArmor, quest);
                }
            }

            if (ID == 244)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("BanditSword", ItemTypes.STEEL, banditSword, quest);
                }
            }

            if (ID == 245)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("BaronLettice", ItemTypes.STEEL, baronGoodLettice, quest, 3);
                }
            }

            if (ID == 246)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("BaronGates", ItemTypes.MIXED, baronGoodGates, quest, 5, 400, baronWoodenGates, baronIronGates);
                }
            }

            if (ID == 247)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("BaronLettice", ItemTypes.STEEL, baronLettice, quest, 2);
                }
            }

            if (ID == 248)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("BaronGates", ItemTypes.STEEL, baronGates, quest, 4, 400);
                }
            }

            if (ID == 249)
            {
                for (int i = 0; i < 20; i++)
                {
                    AddItem("BaronLettice", ItemTypes.STEEL, baronBadLettice, quest, 1);
                }
            }

            if (ID == 250)
            {
                for (int i = 0; i < 2; i++)
                {
                    AddItem("BaronGates", ItemTypes.STEEL, baronBadGates, quest, 3, 400);
                }
            }

            if (ID == 251)
            {
                for (int i = 0; i < 7; i++)
                {
                    AddItem("AbelardCross", ItemTypes.STEEL, abelardCross, quest, 2, 300);
                }
            }

            if (ID == 252)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("BrunhildCauldron", ItemTypes.STEEL, brunhildCauldron, quest, 2, 300);
                }
            }

            // Each pass orders one mixed pair and one rusty edge. A mixed order yields two items,
            // so 6 passes create 18 items.
            if (ID == 253)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("ElderSickle", ItemTypes.MIXED, sickleTexture, quest, 0, 0, sickleShaft, sickleEdge);
                    AddItem("ElderSickle", ItemTypes.RUSTY, sickleEdge, quest, 0, 200);
                }
            }

            if (ID == 254)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("ElderScythe", ItemTypes.MIXED, scytheTexture, quest, 0, 0, scytheShaft, scytheEdge);
                    AddItem("ElderScythe", ItemTypes.RUSTY, scytheEdge, quest, 0, 200);
                }
            }

            if (ID == 255)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("ElderHoe", ItemTypes.MIXED, hoeTexture, quest, 0, 0, hoeShaft, hoeEdge);
                    AddItem("ElderHoe", ItemTypes.RUSTY, hoeEdge, quest, 0, 200);
                }
            }

            if (ID == 256)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("ElderSickle", ItemTypes.MIXED, sickleTexture, quest, 0, 0, sickleShaft, sickleEdge);
                }
            }

            if (ID == 257)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("ElderScythe", ItemTypes.MIXED, scytheTexture, quest, 0, 0, scytheShaft, scytheEdge);
                }
            }

            if (ID == 258)
            {
                for (int i = 0; i < 6; i++)
                {
                    AddItem("ElderHoe", ItemTypes.MIXED, hoeTexture, quest, 0, 0, hoeShaft, hoeEdge);
                }
            }

            if (ID == 259)
            {
                AddItem("OliviaNecklace", ItemTypes.STEEL, oliviaNecklace, quest);
                AddItem("OliviaGoldenNecklace", ItemTypes.STEEL, oliviaGoldenNecklace, quest);
            }

            if (ID == 260)
            {
                AddItem("OliviaNecklace", ItemTypes.STEEL, oliviaNecklace, quest);
            }

            if (ID == 261)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("OliviaScalpel", ItemTypes.STEEL, oliviaScalpel, quest);
                    AddItem("OliviaScalpel", ItemTypes.RUSTY, oliviaScalpel, quest);
                }
            }

            if (ID == 262)
            {
                for (int i = 0; i < 10; i++)
                {
                    AddItem("OliviaScalpel", ItemTypes.STEEL, oliviaScalpel, quest);
                }
            }

            if (ID == 263)
            {
                for (int i = 0; i < 15; i++)
                {
                    AddItem("FranceMug", ItemTypes.MIXED, frMug, quest, 0, 0, frMugWood, frMugIron);
                }
            }

            if (ID == 264)
            {
                for (int i = 0; i < 15; i++)
                {
                    AddItem("EnglandMug", ItemTypes.MIXED, engMug, quest, 0, 0, engMugWood, engMugIron);
                }
            }

            // Each of the 4 passes adds four orders, two of them identical, for 16 items in total.
            if (ID == 265)
            {
                for (int i = 0; i < 4; i++)
                {
                    AddItem("AbelardBeerOne", ItemTypes.STEEL, abelardBeerOne, quest, 4, 350);
                    AddItem("AbelardBeerTwo", ItemTypes.WOODEN, abelardBeerTwo, quest, 4, 350);
                    AddItem("AbelardBeerThree", ItemTypes.STEEL, abelardBeerThree, quest, 2, 250);
                    AddItem("AbelardBeerThree", ItemTypes.STEEL, abelardBeerThree, quest, 2, 250);
                }
            }

            if (ID == 266)
            {
                for (int i = 0; i < 15; i++)
                {
                    AddItem("BrunhildStilus", ItemTypes.MIXED, brunhildStilus, quest, 0, 0, brunhildStilusTwo, brunhildStilusOne);
                }
            }

            if (ID == 268)
            {
                AddItem("BaronSwordItem", ItemTypes.STEEL, engravingSword, quest, 4);
            }

            if (ID == 269)
            {
                AddItem("BaronSwordItemSharpening", ItemTypes.RUSTY, engravingSword, quest);
            }

            if (ID == 270)
            {
                AddItem("BaronSwordHandle", ItemTypes.WOODEN, engravingHandle, quest);
            }

            // The current faction decides the item name and which textures the mixed order uses;
            // the church gets the first pair.
            if (ID == 271)
            {
                if(FactionScript.Instance.currentFaction.faction == FactionsEnum.CHURCH)
                {
                    AddItem("FairCross", ItemTypes.MIXED, kegTexture, quest, 0, 0, kegTextureIron, kegTextureWooden);
                }
                else
                {
                    AddItem("Pentagram", ItemTypes.MIXED, wineKeg, quest, 0, 0, chainTexture, nailsTexture);
                }
                
            }

            if (ID == 272)
            {
                for(int i = 0; i < 3; i++)
                {
                    AddItem("FairRatTrap", ItemTypes.MIXED, axeTexture, quest, 0, 0, vladBarberSignFirst, vladBarberSignSecond);
                }
            }

            if (ID == 273)
            {
                AddItem("FairLute", ItemTypes.MIXED, vladThirdHammer, quest, 0, 0, vladToothSignFirst, vladToothSignSecond);
            }

            if (ID == 274)
            {
                if (FactionScript.Instance.currentFaction.faction == FactionsEnum.CHURCH)
                {
                    AddItem("FairCup", ItemTypes.STEEL, swordTexture, quest);
                    AddItem("FairBox", ItemTypes.WOODEN, spearTexture, quest);
                }
                else
                {
                    AddItem("FairCup", ItemTypes.STEEL, vladSword, quest);
                    AddItem("FairBox", ItemTypes.WOODEN, spearTexture, quest);
                } 
                  
            }

            if (ID == 275)
            {
                AddItem("FairTeapot", ItemTypes.STEEL, spearShaft, quest);
                AddItem("FairGaivan", ItemTypes.WOODEN, spearheadTexture, quest);
            }

            if (ID == 276)
            {
                AddItem("FairSword", ItemTypes.STEEL, spearEdge, quest);
                AddItem("FairPedestal", ItemTypes.WOODEN, broochTexture, quest);
            }

            if (ID == 277)
            {
                if (FactionScript.Instance.currentFaction.faction == FactionsEnum.CHURCH)
                {
                    AddItem("FairCrossBig", ItemTypes.MIXED, broochFake, quest, 0, 0, broochEmpty, ring);
                }
                else
                {
                    AddItem("FairCrossBig", ItemTypes.MIXED, vladThirdStand, quest, 0, 0, vladFourthChair, vladFourthStand);
                }   
            }

            if (ID == 278)
            {
                AddItem("FairFeeder", ItemTypes.WOODEN, ringFake, quest);
            }

            if (ID == 279)
            {
                AddItem("FairAnimal", ItemTypes.WOODEN, earrings, quest);
                AddItem("FairAnimal2", ItemTypes.WOODEN, fakeEarrings, quest);
            }

            if(ID == 285)
            {
                for (int i = 0; i < 5; i++)
                {
                    AddItem("LouisBowl", ItemTypes.STEEL, louisBowl, quest);
                }
            }

            if(ID == 286)
            {
                for (int i = 0; i < 8; i++)
                {
                    AddItem("LouisPiece", ItemTypes.WOODEN, louisPiece, quest);
                }
            }
            #endregion

            //expedition
            if (!GameHandler.Instance.IsFair())
            {
                // Outside fairs, quests 52 and 53 start their dialogue as soon as they are added.
                // 53 also shows the building tip first.
                if (ID == 52)
                {
                    DialogueManager.Instance.LoadDialogue("Dialogues/StartingDialogueIngots");
                }

                if (ID == 53)
                {
                    TutorialHandler.Instance.ShowTip(TutorialType.BUILDING);
                    DialogueManager.Instance.LoadDialogue("Dialogues/StartingDialogueMine");
                }
            }

            // IDs 10001–10005 each order one jewellery item, with the template's value and time.
            if(ID == 10001)
            {
                AddItem("Brooch", ItemTypes.STEEL, broochTexture, quest);
            }

            if(ID == 10002)
            {
                AddItem("BroochEmpty", ItemTypes.STEEL, broochEmpty, quest);
            }

            if(ID == 10003)
            {
                AddItem("BroochFake", ItemTypes.STEEL, broochFake, quest);
            }

            if(ID == 10004)
            {
                AddItem("Ring", ItemTypes.STEEL, ring, quest);
            }

            if(ID == 10005)
            {
                AddItem("RingFake", ItemTypes.STEEL, ringFake, quest);
            }

            //check if gold quest
            if(quest.type == QuestType.GOLD)
            {
                // Gold and prestige quests measure a held amount rather than deliveries. Their
                // progress is set to the current coins or REKNOWN and checked at once, so a player
                // who already holds enough finishes immediately. The quest must be in the active
                // list at this point.
                quests.Find(x => x.ID == quest.ID).amount = ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS);
                CheckQuestsCompletion();
            }

            //check if Reknown quest
            if (quest.type == QuestType.PRESTIGE)
            {
                quests.Find(x => x.ID == quest.ID).amount = ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN);
                CheckQuestsCompletion();
            }
        }

        // A non-zero _amount is applied in every mode, after any initial counting above, through
        // QuestIncrement and its completion check.
        if (_amount != 0)
        {
            QuestIncrement(ID, _amount);
        }

        //show quests
        if (quests.Count == 1)
        {
            // The panel opens on its own only when this is the first active quest. Later additions
            // leave the player's open or closed choice alone.
            questPanelOpened = true;
        }

        //add in book quests if needed
        if(quest.InBook() && !currentQuests.Exists(x => x.title == quest.title))
        {
            // One journal page per title: a later active quest with the same title reuses the
            // existing page. The success fields stay empty until the quest ends and a finished
            // page is written.
            currentQuests.Add(new BookEntity(quest.ID, quest.chapter, quest.title, quest.requirements, quest.description, string.Empty, string.Empty, GetQuestTexture(quest.ID)));
        }
    }

    /// <summary>
    /// Linear scan over every pair. A null result leaves the page without a picture; the save
    /// branch fills such pages again on the next load.
    /// </summary>
    private Texture2D GetQuestTexture(int _ID)
    {
        foreach(var _pair in questTextures)
        {
            if (_pair.Key.Contains(_ID))
                return _pair.Value;
        }
        return null;
    }
    /// <summary>
    /// Order quests use ID 1000 plus the faction's integer value, so this checks whether that
    /// faction already has one active.
    /// </summary>
    public bool HasGlobalOrder(GlobalOrder order)
    {
        if (quests.Find(x => x.ID == 1000 + (int)order.faction.faction) != null) return true;
        return false;
    }
    /// <summary>
    /// Builds the active quest from the faction's template in sideQuests, which must exist. The
    /// target is the number of order items, and the text is the template passed through L.G and
    /// formatted with that count and the order's days, so 6 items over 4 days fill {0} and {1} with
    /// 6 and 4. The raw template text goes into the argument that other calls leave empty.
    /// </summary>
    public void AddGlobalOrderQuest(GlobalOrder order)
    {
        QuestEntity quest = sideQuests.Find(x => x.ID == 1000 + (int)order.faction.faction);
        quests.Add(new QuestEntity(quest.ID, quest.chapter, order.orderItems.Count, quest.title, string.Format(L.G(quest.text), order.orderItems.Count, order.days), 1, order.days, quest.time, quest.text, quest.description, quest.successDescription, quest.failDescription, quest.requirements, "", "", QuestType.DEFAULT, quest.questItems, quest.finishDialogueAddress, quest.failureDialogueAddress));
        questPanelOpened = true;
    }
    /// <summary>
    /// Removes the faction's order quest without any completion or failure handling. If none is
    /// active, Remove(null) finds nothing and the list is unchanged.
    /// </summary>
    public void RemoveGlobalOrderQuest(GlobalOrder order)
    {
        QuestEntity quest = quests.Find(x => x.ID == 1000 + (int)order.faction.faction);
        quests.Remove(quest);

        // Unlike the other clamps, this one sends questIndex back to 0 rather than to the last
        // entry.
        if (questIndex > quests.Count - 1) questIndex = 0;
    }
    #endregion

    //update quest timers
    public void UpdateQuestsConstantly(float _time)
    {
        // Called with elapsed time. Only quests with a non-zero maxTime and no day count run on
        // this clock; they count down and fail at 0 or below, while day-based quests are handled
        // by UpdateQuestsDaily. Removals are collected and done after the loop, because removing
        // from a list inside its own foreach throws.
        List<QuestEntity> questsToRemove = new List<QuestEntity>();

        foreach (QuestEntity quest in quests)
        {
            if(quest.maxTime != 0)
            {
                if(quest.days == 0)
                {
                    quest.time -= _time;

                    if (quest.time <= 0)
                    {
                        OnQuestFailed(quest);
                        questsToRemove.Add(quest);
                    }
                }
            }
            
            // Quests whose text, after L.G, contains the #apprentice token fail as soon as none of
            // the three smith IDs is present.
            if(L.G(quest.text).Contains("#apprentice"))
            {
                if (!GameHandler.Instance.HasSmith("YiqOrDjXqcQKRNBS") && !GameHandler.Instance.HasSmith("ZcTQBsgVyiIjBraF") && !GameHandler.Instance.HasSmith("HqDjcDFcaSKgbTRN"))
                {
                    OnQuestFailed(quest);
                    questsToRemove.Add(quest);
                }
            }
        }

        foreach (QuestEntity quest in questsToRemove)
        {
            quests.Remove(quest);
        }

        // With 3 quests and questIndex 2, removing one leaves Count at 2, so the index becomes 1.
        // Removing all of them makes Count - 1 equal -1, which the next line turns into 0.
        if (quests.Count <= questIndex) questIndex = quests.Count - 1;
        if (quests.Count == 0) questIndex = 0;
    }

    //update quests daily
    public void UpdateQuestsDaily()
    {
        // Runs once per day. Each quest with days left loses one, and its text is rebuilt from
        // initialText: IDs 1000 and up fill both the amount and the remaining days, all others
        // only the amount. A quest at 1 day drops to 0 and fails in the same call.
        List<QuestEntity> questsToRemove = new List<QuestEntity>();

        foreach (QuestEntity quest in quests)
        {
            if (quest.days > 0)
            {
                quest.days--;
                if(quest.ID >= 1000)
                {
                    quest.text = string.Format(L.G(quest.initialText), quest.maxAmount, quest.days);
                }
                else
                {
                    quest.text = string.Format(L.G(quest.initialText), quest.maxAmount);
                }
                
                if (quest.days <= 0)
                {
                    OnQuestFailed(quest);
                    questsToRemove.Add(quest);
                }
            } 
        }

        foreach (QuestEntity quest in questsToRemove)
        {
            quests.Remove(quest);
        }

        if (quests.Count <= questIndex) questIndex = quests.Count - 1;
        if (quests.Count == 0) questIndex = 0;
    }

    /// <summary>
    /// Fails every active quest with this ID. The active amount is first copied to the allQuests
    /// template, so the ID must belong to a main quest there. With _showDialogue false,
    /// OnQuestFailed still clears items but skips the dialogue, the per-ID effects, the GameHandler
    /// notice and the journal updates.
    /// </summary>
    public void FailQuest(int questID, bool _showDialogue = true)
    {
        List<QuestEntity> questsToRemove = new List<QuestEntity>();

        foreach (QuestEntity quest in quests)
        {
            if (quest.ID == questID)
            {
                // Keeps the reached amount on the template after the active copy is removed.
                GetAllQuests(questID).amount = quest.amount;
                OnQuestFailed(quest, _showDialogue);
                questsToRemove.Add(quest);
            }
        }

        foreach(QuestEntity quest in questsToRemove)
        {
            quests.Remove(quest);
        }

        if (quests.Count <= questIndex) questIndex = quests.Count - 1;
        if (quests.Count == 0) questIndex = 0;
    }

    /// <summary>
    /// Adds one extra rusty plow order for quest 212, with time 200, outside AddQuest.
    /// SerializedSingleton&lt;QuestsHandler&gt;.Instance refers to this same handler, and the 212
    /// template must exist in allQuests.
    /// </summary>
    public void AddPlow()
    {
        AddItem("PlowQuest", ItemTypes.RUSTY, plow, SerializedSingleton<QuestsHandler>.Instance.allQuests.Find((x) => x.ID == 212), 0, 200);
    }

    //add item for quest interface and recieving
    private void AddItem(string name, ItemTypes type, Texture2D texture, QuestEntity quest, int ingots = 0, float time = 0, Texture2D woodenTexture = null, Texture2D ironTexture = null)
    {
        // Creates the order items for one quest. The name selects a template in the list that
        // matches the type, and the copy is what gets edited, so templates stay unchanged. An
        // ingots value above 0 pins min, max and value to that number, and a time above 0 replaces
        // the work time; 0 keeps the template values. In these InitializeItem calls the fourth
        // argument is 0 for steel, 1 for wooden and 2 for rusty parts.
        List<Item> questItems = new List<Item>();
        Item questItemOne = null;

        switch (type)
        {
            case ItemTypes.STEEL:
                questItemOne = ironItems.Find(x => x.name == name).Copy();
                // Fixing min, max and value to one number gives the order an exact ingot
                // requirement, for example 4 for every quest 112 sword.
                if(ingots > 0)
                {
                    questItemOne.minValue = ingots;
                    questItemOne.maxValue = ingots;
                    questItemOne.value = ingots;
                }
                if(time > 0)
                {
                    questItemOne.time = time;
                }
                // The same texture ID is passed twice: once as the item's picture and once as the
                // whole-item picture that mixed parts share.
                questItemOne.InitializeItem(null, ItemsTextures.GetID(texture), questItemOne.value, 0, ItemsTextures.GetID(texture), quest);

                questItems.Add(questItemOne);
                break;
            // Rusty items come from the iron templates but carry zero value and the RUSTY type.
            // The ingots argument is ignored here.
            case ItemTypes.RUSTY:
                questItemOne = ironItems.Find(x => x.name == name).Copy();
                questItemOne.minValue = 0;
                questItemOne.maxValue = 0;
                questItemOne.value = 0;
                if (time > 0)
                {
                    questItemOne.time = time;
                }
                questItemOne.type = ItemTypes.RUSTY;
                questItemOne.InitializeItem(null, ItemsTextures.GetID(texture), 0, 2, ItemsTextures.GetID(texture), quest);

                questItems.Add(questItemOne);
                break;
            case ItemTypes.WOODEN:
                questItemOne = woodenItems.Find(x => x.name == name).Copy();
                if (ingots > 0)
                {
                    questItemOne.minValue = ingots;
                    questItemOne.maxValue = ingots;
                    questItemOne.value = ingots;
                }
                if (time > 0)
                {
                    questItemOne.time = time;
                }
                questItemOne.InitializeItem(null, ItemsTextures.GetID(texture), questItemOne.value, 1, ItemsTextures.GetID(texture), quest);

                questItems.Add(questItemOne);
                break;
            // A mixed order becomes two items. The wooden part comes from mixedWoodenItems with
            // woodenTexture, and the iron part from mixedIronItems with ironTexture. Both use the
            // whole item's texture as their last texture ID and the wooden part's value, and the
            // ingots and time arguments are ignored.
            case ItemTypes.MIXED:
                Item questItemTwo = mixedWoodenItems.Find(x => x.name == name).Copy();
                questItemTwo.InitializeItem(null, ItemsTextures.GetID(woodenTexture), questItemTwo.value, 1, ItemsTextures.GetID(texture), quest);

                questItemOne = mixedIronItems.Find(x => x.name == name).Copy();
                questItemOne.InitializeItem(null, ItemsTextures.GetID(ironTexture), questItemTwo.value, 0, ItemsTextures.GetID(texture), quest);

                // woodenItemCost holds the iron part's original cost. After the two assignments
                // both parts carry the combined cost: iron 30 and wooden 20 give 50 on each.
                int woodenItemCost = questItemOne.cost;

                questItemOne.cost = questItemTwo.cost + questItemOne.cost;
                questItemOne.type = ItemTypes.STEEL;

                questItemTwo.cost = woodenItemCost + questItemTwo.cost;
                questItemTwo.type = ItemTypes.WOODEN;

                questItems.Add(questItemOne);
                questItems.Add(questItemTwo);

                break;
            default:
                break;
        }

        // Each item is sent to the interface with the customer portrait for its quest, using the
        // same ID lists as GetPortraitByQuest, and is then added to the game's item list. For 112
        // under a faction other than France, England or Bandits, no order call is made, but the
        // item is still added.
        foreach (Item item in questItems)
        {
            if (quest.ID == 112)
            {
                switch (FactionScript.Instance.currentFaction.faction)
                {
                    case FactionsEnum.FRANCE:
                        InterfaceHandler.Instance.AddOrder(item, frenchSoldier);
                        break;
                    case FactionsEnum.ENGLAND:
                        InterfaceHandler.Instance.AddOrder(item, englishSoldier);
                        break;
                    case FactionsEnum.BANDITS:
                        InterfaceHandler.Instance.AddOrder(item, banditSoldier);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                if (quest.ID == 113)
                {
                    InterfaceHandler.Instance.AddOrder(item, frenchSoldier);
                }
                else if (quest.ID == 114)
                {
                    InterfaceHandler.Instance.AddOrder(item, englishSoldier);
                }
                else if (quest.ID == 115 || quest.ID == 119 || quest.ID == 148 || quest.ID == 149 || quest.ID == 150 || quest.ID == 153 || quest.ID == 154 || quest.ID == 253 || quest.ID == 254 || quest.ID == 255 || quest.ID == 256 || quest.ID == 257 || quest.ID == 258)
                {
                    InterfaceHandler.Instance.AddOrder(item, ealdorman);
                }
                else if (quest.ID == 116)
                {
                    InterfaceHandler.Instance.AddOrder(item, builder);
                }
                else if (quest.ID == 117)
                {
                    InterfaceHandler.Instance.AddOrder(item, mercenary);
                }
                else if (quest.ID == 118 || quest.ID == 120)
                {
                    InterfaceHandler.Instance.AddOrder(item, peasant);
                }
                else if (quest.ID == 121 || quest.ID == 122 || quest.ID == 123)
                {
                    InterfaceHandler.Instance.AddOrder(item, royalhunter);
                }
                else if (quest.ID == 124 || quest.ID == 125 || quest.ID == 126 || quest.ID == 166 || quest.ID == 167 || quest.ID == 168 || quest.ID == 169)
                {
                    InterfaceHandler.Instance.AddOrder(item, vlad);
                }
                else if (quest.ID == 173 || quest.ID == 174 || quest.ID == 175 || quest.ID == 176)
                {
                    InterfaceHandler.Instance.AddOrder(item, ragnar);
                }
                else if (quest.ID == 177 || quest.ID == 178 || quest.ID == 179 || quest.ID == 180)
                {
                    InterfaceHandler.Instance.AddOrder(item, trueKing);
                }
                else if (quest.ID == 181)
                {
                    InterfaceHandler.Instance.AddOrder(item, bumArthur);
                }
                else if (quest.ID == 182)
                {
                    InterfaceHandler.Instance.AddOrder(item, kingArthur);
                }
                else if (quest.ID == 183)
                {
                    InterfaceHandler.Instance.AddOrder(item, dwarf);
                }
                else if (quest.ID == 127 || quest.ID == 128)
                {
                    InterfaceHandler.Instance.AddOrder(item, vladGood);
                }
                else if (quest.ID == 129 || quest.ID == 130 || quest.ID == 131 || quest.ID == 170 || quest.ID == 171 || quest.ID == 172)
                {
                    InterfaceHandler.Instance.AddOrder(item, hobin);
                }
                else if (quest.ID == 132 || quest.ID == 133 || quest.ID == 136 || quest.ID == 137 || quest.ID == 163 || quest.ID == 164 || quest.ID == 165)
                {
                    InterfaceHandler.Instance.AddOrder(item, joan);
                }
                else if (quest.ID == 134 || quest.ID == 135)
                {
                    InterfaceHandler.Instance.AddOrder(item, witch);
                }
                else if (quest.ID == 138)
                {
                    InterfaceHandler.Instance.AddOrder(item, monk);
                }
                else if (quest.ID == 139)
                {
                    InterfaceHandler.Instance.AddOrder(item, hobbits);
                }
                else if (quest.ID == 141 || quest.ID == 144)
                {
                    InterfaceHandler.Instance.AddOrder(item, sirPhilipp);
                }
                else if (quest.ID == 145 || quest.ID == 146)
                {
                    InterfaceHandler.Instance.AddOrder(item, santa);
                }
                else if (quest.ID == 200 || quest.ID == 201 || quest.ID == 202 || quest.ID == 216 || quest.ID == 217 || quest.ID == 218 || quest.ID == 245 || quest.ID == 246 || quest.ID == 247 || quest.ID == 248 || quest.ID == 249 || quest.ID == 250 || quest.ID == 267 || quest.ID == 268 || quest.ID == 269 || quest.ID == 270)
                {
                    InterfaceHandler.Instance.AddOrder(item, baron);
                }
                else if (quest.ID == 209 || quest.ID == 210 || quest.ID == 211 || quest.ID == 212)
                {
                    InterfaceHandler.Instance.AddOrder(item, finley);
                }
                else if (quest.ID == 213 || quest.ID == 214 || quest.ID == 215 || quest.ID == 219 || quest.ID == 220 || quest.ID == 221 || quest.ID == 222 || quest.ID == 259 || quest.ID == 260 || quest.ID == 261 || quest.ID == 262)
                {
                    InterfaceHandler.Instance.AddOrder(item, olivia);
                }
                else if (quest.ID == 203 || quest.ID == 204 || quest.ID == 237 || quest.ID == 238 || quest.ID == 263)
                {
                    InterfaceHandler.Instance.AddOrder(item, delakur);
                }
                else if (quest.ID == 205 || quest.ID == 206 || quest.ID == 239 || quest.ID == 240 || quest.ID == 264)
                {
                    InterfaceHandler.Instance.AddOrder(item, monthomery);
                }
                else if (quest.ID == 241 || quest.ID == 251 || quest.ID == 265)
                {
                    InterfaceHandler.Instance.AddOrder(item, abelard);
                }
                else if (quest.ID == 242 || quest.ID == 252 || quest.ID == 266)
                {
                    InterfaceHandler.Instance.AddOrder(item, brunhild);
                }
                else if (quest.ID == 207 || quest.ID == 208 || quest.ID == 243 || quest.ID == 244)
                {
                    InterfaceHandler.Instance.AddOrder(item, banditSoldier);
                }
                else if (quest.ID == 151 || quest.ID == 152)
                {
                    InterfaceHandler.Instance.AddOrder(item, vintner);
                }
                else if (quest.ID == 155 || quest.ID == 156 || quest.ID == 157)
                {
                    InterfaceHandler.Instance.AddOrder(item, queen);
                }
                else if (quest.ID == 158 || quest.ID == 159 || quest.ID == 160)
                {
                    InterfaceHandler.Instance.AddOrder(item, krampus);
                }
                else if (quest.ID == 161 || quest.ID == 162)
                {
                    InterfaceHandler.Instance.AddOrder(item, baronSoldier);
                }
                else if (quest.ID == 285 || quest.ID == 286)
                {
                    InterfaceHandler.Instance.AddOrder(item, louis);
                }
                else
                {
                    // IDs outside every list still produce an order call, with a null portrait.
                    InterfaceHandler.Instance.AddOrder(item, null);
                }
            }

            // Items enter GameHandler.items, which ClearQuest later searches by name when a quest
            // fails.
            GameHandler.Instance.items.Add(item);
        }
    }

    /// <summary>
    /// Sends an existing item's order to the interface again, with the portrait for its quest,
    /// using the same ID lists as AddItem. i.quest must be set. A new customer has to be added to
    /// AddItem, to this method and to GetPortraitByQuest alike, or the portraits will disagree.
    /// </summary>
    public void SetPortrait(Item i)
    {
        if (i.quest.ID == 112)
        {
            switch (FactionScript.Instance.currentFaction.faction)
            {
                case FactionsEnum.FRANCE:
                    InterfaceHandler.Instance.AddOrder(i, frenchSoldier);
                    break;
                case FactionsEnum.ENGLAND:
                    InterfaceHandler.Instance.AddOrder(i, englishSoldier);
                    break;
                case FactionsEnum.BANDITS:
                    InterfaceHandler.Instance.AddOrder(i, banditSoldier);
                    break;
                default:
                    break;
            }
        }
        else
        {
            if (i.quest.ID == 113)
            {
                InterfaceHandler.Instance.AddOrder(i, frenchSoldier);
            }
            else if (i.quest.ID == 114)
            {
                InterfaceHandler.Instance.AddOrder(i, englishSoldier);
            }
            else if (i.quest.ID == 115 || i.quest.ID == 119 || i.quest.ID == 148 || i.quest.ID == 149 || i.quest.ID == 150 || i.quest.ID == 153 || i.quest.ID == 154 || i.quest.ID == 253 || i.quest.ID == 254 || i.quest.ID == 255 || i.quest.ID == 256 || i.quest.ID == 257 || i.quest.ID == 258)
            {
                InterfaceHandler.Instance.AddOrder(i, ealdorman);
            }
            else if (i.quest.ID == 116)
            {
                InterfaceHandler.Instance.AddOrder(i, builder);
            }
            else if (i.quest.ID == 117)
            {
                InterfaceHandler.Instance.AddOrder(i, mercenary);
            }
            else if (i.quest.ID == 118 || i.quest.ID == 120)
            {
                InterfaceHandler.Instance.AddOrder(i, peasant);
            }
            else if (i.quest.ID == 121 || i.quest.ID == 122 || i.quest.ID == 123)
            {
                InterfaceHandler.Instance.AddOrder(i, royalhunter);
            }
            else if (i.quest.ID == 124 || i.quest.ID == 125 || i.quest.ID == 126 || i.quest.ID == 166 || i.quest.ID == 167 || i.quest.ID == 168 || i.quest.ID == 169)
            {
                InterfaceHandler.Instance.AddOrder(i, vlad);
            }
            else if (i.quest.ID == 173 || i.quest.ID == 174 || i.quest.ID == 175 || i.quest.ID == 176)
            {
                InterfaceHandler.Instance.AddOrder(i, ragnar);
            }
            else if (i.quest.ID == 177 || i.quest.ID == 178 || i.quest.ID == 179 || i.quest.ID == 180)
            {
                InterfaceHandler.Instance.AddOrder(i, trueKing);
            }
            else if (i.quest.ID == 181)
            {
                InterfaceHandler.Instance.AddOrder(i, bumArthur);
            }
            else if (i.quest.ID == 182)
            {
                InterfaceHandler.Instance.AddOrder(i, kingArthur);
            }
            else if (i.quest.ID == 183)
            {
                InterfaceHandler.Instance.AddOrder(i, dwarf);
            }
            else if (i.quest.ID == 127 || i.quest.ID == 128)
            {
                InterfaceHandler.Instance.AddOrder(i, vladGood);
            }
            else if (i.quest.ID == 129 || i.quest.ID == 130 || i.quest.ID == 131 || i.quest.ID == 170 || i.quest.ID == 171 || i.quest.ID == 172)
            {
                InterfaceHandler.Instance.AddOrder(i, hobin);
            }
            else if (i.quest.ID == 132 || i.quest.ID == 133 || i.quest.ID == 136 || i.quest.ID == 137 || i.quest.ID == 163 || i.quest.ID == 164 || i.quest.ID == 165)
            {
                InterfaceHandler.Instance.AddOrder(i, joan);
            }
            else if (i.quest.ID == 134 || i.quest.ID == 135)
            {
                InterfaceHandler.Instance.AddOrder(i, witch);
            }
            else if (i.quest.ID == 138)
            {
                InterfaceHandler.Instance.AddOrder(i, monk);
            }
            else if (i.quest.ID == 139)
            {
                InterfaceHandler.Instance.AddOrder(i, hobbits);
            }
            else if (i.quest.ID == 141 || i.quest.ID == 144)
            {
                InterfaceHandler.Instance.AddOrder(i, sirPhilipp);
            }
            else if (i.quest.ID == 145 || i.quest.ID == 146)
            {
                InterfaceHandler.Instance.AddOrder(i, santa);
            }
            else if (i.quest.ID == 200 || i.quest.ID == 201 || i.quest.ID == 202 || i.quest.ID == 216 || i.quest.ID == 217 || i.quest.ID == 218 || i.quest.ID == 245 || i.quest.ID == 246 || i.quest.ID == 247 || i.quest.ID == 248 || i.quest.ID == 249 || i.quest.ID == 250 || i.quest.ID == 267 || i.quest.ID == 268 || i.quest.ID == 269 || i.quest.ID == 270)
            {
                InterfaceHandler.Instance.AddOrder(i, baron);
            }
            else if (i.quest.ID == 209 || i.quest.ID == 210 || i.quest.ID == 211 || i.quest.ID == 212)
            {
                InterfaceHandler.Instance.AddOrder(i, finley);
            }
            else if (i.quest.ID == 213 || i.quest.ID == 214 || i.quest.ID == 215 || i.quest.ID == 219 || i.quest.ID == 220 || i.quest.ID == 221 || i.quest.ID == 222 || i.quest.ID == 259 || i.quest.ID == 260 || i.quest.ID == 261 || i.quest.ID == 262)
            {
                InterfaceHandler.Instance.AddOrder(i, olivia);
            }
            else if (i.quest.ID == 203 || i.quest.ID == 204 || i.quest.ID == 237 || i.quest.ID == 238 || i.quest.ID == 263)
            {
                InterfaceHandler.Instance.AddOrder(i, delakur);
            }
            else if (i.quest.ID == 205 || i.quest.ID == 206 || i.quest.ID == 239 || i.quest.ID == 240 || i.quest.ID == 264)
            {
                InterfaceHandler.Instance.AddOrder(i, monthomery);
            }
            else if (i.quest.ID == 207 || i.quest.ID == 208 || i.quest.ID == 243 || i.quest.ID == 244)
            {
                InterfaceHandler.Instance.AddOrder(i, banditSoldier);
            }
            else if (i.quest.ID == 241 || i.quest.ID == 251 || i.quest.ID == 265)
            {
                InterfaceHandler.Instance.AddOrder(i, abelard);
            }
            else if (i.quest.ID == 242 || i.quest.ID == 252 || i.quest.ID == 266)
            {
                InterfaceHandler.Instance.AddOrder(i, brunhild);
            }
            else if (i.quest.ID == 151 || i.quest.ID == 152)
            {
                InterfaceHandler.Instance.AddOrder(i, vintner);
            }
            else if (i.quest.ID == 155 || i.quest.ID == 156 || i.quest.ID == 157)
            {
                InterfaceHandler.Instance.AddOrder(i, queen);
            }
            else if (i.quest.ID == 158 || i.quest.ID == 159 || i.quest.ID == 160)
            {
                InterfaceHandler.Instance.AddOrder(i, krampus);
            }
            else if (i.quest.ID == 161 || i.quest.ID == 162)
            {
                InterfaceHandler.Instance.AddOrder(i, baronSoldier);
            }
            else if (i.quest.ID == 285 || i.quest.ID == 286)
            {
                InterfaceHandler.Instance.AddOrder(i, louis);
            }
            else
            {
                InterfaceHandler.Instance.AddOrder(i, null);
            }
        }
    }

    /// <summary>
    /// Returns the portrait for a quest ID without calling the interface. 112 picks by faction and
    /// falls through to null for any other faction; unlisted IDs also get null.
    /// </summary>
    public Sprite GetPortraitByQuest(int _questID)
    {
        if (_questID == 112)
        {
            switch (FactionScript.Instance.currentFaction.faction)
            {
                case FactionsEnum.FRANCE:
                    return frenchSoldier;
                case FactionsEnum.ENGLAND:
                    return englishSoldier;
                case FactionsEnum.BANDITS:
                    return banditSoldier;
                default:
                    break;
            }
        }
        else
        {
            if (_questID == 113)
            {
                return frenchSoldier;
            }
            else if (_questID == 114)
            {
                return englishSoldier;
            }
            else if (_questID == 115 || _questID == 119 || _questID == 148 || _questID == 149 || _questID == 150 || _questID == 153 || _questID == 154 || _questID == 253 || _questID == 254 || _questID == 255 || _questID == 256 || _questID == 257 || _questID == 258)
            {
                return ealdorman;
            }
            else if (_questID == 116)
            {
                return builder;
            }
            else if (_questID == 117)
            {
                return mercenary;
            }
            else if (_questID == 118 || _questID == 120)
            {
                return peasant;
            }
            else if (_questID == 121 || _questID == 122 || _questID == 123)
            {
                return royalhunter;
            }
            else if (_questID == 124 || _questID == 125 || _questID == 126 || _questID == 166 || _questID == 167 || _questID == 168 || _questID == 169)
            {
                return vlad;
            }
            else if (_questID == 173 || _questID == 174 || _questID == 175 || _questID == 176)
            {
                return ragnar;
            }
            else if (_questID == 177 || _questID == 178 || _questID == 179 || _questID == 180)
            {
                return trueKing;
            }
            else if (_questID == 181)
            {
                return bumArthur;
            }
            else if (_questID == 182)
            {
                return kingArthur;
            }
            else if (_questID == 183)
            {
                return dwarf;
            }
            else if (_questID == 127 || _questID == 128)
            {
                return vladGood;
            }
            else if (_questID == 129 || _questID == 130 || _questID == 131 || _questID == 170 || _questID == 171 || _questID == 172)
            {
                return hobin;
            }
            else if (_questID == 132 || _questID == 133 || _questID == 136 || _questID == 137 || _questID == 163 || _questID == 164 || _questID == 165)
            {
                return joan;
            }
            else if (_questID == 134 || _questID == 135)
            {
                return witch;
            }
            else if (_questID == 138)
            {
                return monk;
            }
            else if (_questID == 139)
            {
                return hobbits;
            }
            else if (_questID == 141 || _questID == 144)
            {
                return sirPhilipp;
            }
            else if (_questID == 145 || _questID == 146)
            {
                return santa;
            }
            else if (_questID == 200 || _questID == 201 || _questID == 202 || _questID == 216 || _questID == 217 || _questID == 218 || _questID == 245 || _questID == 246 || _questID == 247 || _questID == 248 || _questID == 249 || _questID == 250 || _questID == 267 || _questID == 268 || _questID == 269 || _questID == 270)
            {
                return baron;
            }
            else if (_questID == 209 || _questID == 210 || _questID == 211 || _questID == 212)
            {
                return finley;
            }
            else if (_questID == 213 || _questID == 214 || _questID == 215 || _questID == 219 || _questID == 220 || _questID == 221 || _questID == 222 || _questID == 259 || _questID == 260 || _questID == 261 || _questID == 262)
            {
                return olivia;
            }
            else if (_questID == 203 || _questID == 204 || _questID == 237 || _questID == 238 || _questID == 263)
            {
                return delakur;
            }
            else if (_questID == 205 || _questID == 206 || _questID == 239 || _questID == 240 || _questID == 264)
            {
                return monthomery;
            }
            else if (_questID == 241 || _questID == 251 || _questID == 265)
            {
                return abelard;
            }
            else if (_questID == 242 || _questID == 252 || _questID == 266)
            {
                return brunhild;
            }
            else if (_questID == 207 || _questID == 208 || _questID == 243 || _questID == 244)
            {
                return banditSoldier;
            }
            else if (_questID == 151 || _questID == 152)
            {
                return vintner;
            }
            else if (_questID == 155 || _questID == 156 || _questID == 157)
            {
                return queen;
            }
            else if (_questID == 158 || _questID == 159 || _questID == 160)
            {
                return krampus;
            }
            else if (_questID == 161 || _questID == 162)
            {
                return baronSoldier;
            }
            else if (_questID == 285 || _questID == 286)
            {
                return louis;
            }            
        }
        return null;
    }


    #region Quest complete check functions

    //check if quest exists
    public bool QuestExists(int ID)
    {
        // True only while the quest is in the active list. Completed and failed quests have
        // already been removed from it.
        if (quests.Exists(x => x.ID == ID))
        {
            return true;
        }

        return false;
    }

    //return true if quest is complete
    public bool QuestComplete(int ID)
    {
        // For active order quests 1000–1004 the answer is the live IsComplete. Otherwise it is the
        // complete flag on the template, looking in allQuests before sideQuests, and false for an
        // ID found in neither.
        if(ID >= 1000 && ID <= 1004)
        {
            if (quests.Exists(x => x.ID == ID))
                return quests.Find(x => x.ID == ID).IsComplete();
        }

        if (allQuests.Exists(x => x.ID == ID)) return allQuests.Find(x => x.ID == ID).complete;
        if (sideQuests.Exists(x => x.ID == ID)) return sideQuests.Find(x => x.ID == ID).complete;

        return false;
    }

    /// <summary>
    /// Reads the template's failed flag, allQuests first. An ID found there never reaches the
    /// sideQuests check.
    /// </summary>
    public bool QuestFailed(int ID)
    {
        if (allQuests.Exists(x => x.ID == ID)) return allQuests.Find(x => x.ID == ID).failed;
        if (sideQuests.Find(x => x.ID == ID) != null && sideQuests.Find(x => x.ID == ID).failed) return true;

        return false;
    }

    /// <summary>
    /// Clears both flags on the template, so AddQuest, which skips complete templates, can add the
    /// quest again. Order IDs 1000–1004 are searched in allQuests here, and an unknown ID changes
    /// nothing.
    /// </summary>
    public void RemoveQuestFromComplete(int ID)
    {
        QuestEntity quest;
        if (ID >= 101 && ID <= 199)
        {
            quest = sideQuests.Find(x => x.ID == ID);
        }
        else
        {
            quest = allQuests.Find(x => x.ID == ID);
        }
        
        if(quest != null)
        {
            quest.complete = false;
            quest.failed = false;
        }
    }


    //remove completed quests with the same title
    public void RemoveQuest(QuestEntity quest)
    {
        // Finishes every active quest with this quest's title whose IsComplete is true, so quests
        // that share a title end together only once each of them is complete. OnQuestComplete runs
        // before each entry is removed, which lets its journal check still count it. Follow-up
        // AddQuest calls made from there are safe, because this loop walks a separate list.
        try
        {
            List<QuestEntity> questsToRemove = new List<QuestEntity>();

            foreach (QuestEntity _quest in quests)
            {
                if (_quest.title == quest.title && _quest.IsComplete())
                {
                    questsToRemove.Add(_quest);
                }
            }

            foreach (QuestEntity _quest in questsToRemove)
            {
                OnQuestComplete(_quest);
                quests.Remove(_quest);
            }

            // questIndex returns to 0, not to the last entry, when it falls out of range or the
            // list is empty.
            if ((quests.Count > 0 && questIndex > quests.Count - 1) || quests.Count == 0)
            {
                questIndex = 0;
            }
        }
        catch(Exception e)
        {
            // Any exception during completion handling is logged, and the remaining removals in
            // this call are skipped.
            Debug.Log("Can't find the required quest! ID is: " + quest.ID);
            Debug.Log(e);
        }
        
    }
    #endregion

    //increment quest
    public void QuestIncrement(int ID, int amount = 1)
    {
        // Adds amount to the active quest with this ID; the two switch branches do exactly the
        // same. Order quests 1000–1004 skip the completion check and finish elsewhere. Every other
        // ID runs CheckQuestsCompletion even when no active quest matched.
        QuestEntity quest = quests.Find(x => x.ID == ID);
        if (quest != null)
        {
            switch (ID)
            {
                case (0):
                    {
                        quest.amount += amount;
                        break;
                    }

                default:
                    {
                        quest.amount += amount;
                        break;
                    }
            }
        }

        if (ID < 1000 || ID > 1004)
        {
            CheckQuestsCompletion();
        }
    }

    //decrement quest
    public void QuestDecrement(int ID, int _amount)
    {
        // Always lowers progress by the size of _amount: 3 and -3 both subtract 3, and 0 changes
        // nothing. No completion check runs here.
        QuestEntity quest = quests.Find(x => x.ID == ID);
        if (quest != null)
        {
            switch (ID)
            {
                case (0):
                    {
                        if(_amount > 0)
                        {
                            quest.amount -= _amount;
                        }
                        else
                        {
                            quest.amount += _amount;
                        }
                        
                        break;
                    }

                default:
                    {
                        if (_amount > 0)
                        {
                            quest.amount -= _amount;
                        }
                        else
                        {
                            quest.amount += _amount;
                        }
                        break;
                    }
            }
        }

        if (quest == null)
        {
            return;
        }

        // Progress never goes below 0.
        if (quest.amount < 0)
        {
            quest.amount = 0;
        }

        if (quest.type == QuestType.GOLD)
        {
            // Gold and prestige quests are raised back to what the player holds, so they never
            // show less than that. Amount 40 minus 15 gives 25, and with 30 coins held it becomes
            // 30.
            if (quest.amount < ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS))
            {
                quest.amount = ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS);
            }
        }

        if (quest.type == QuestType.PRESTIGE)
        {
            if (quest.amount < ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN))
            {
                quest.amount = ResourcesAdder.Instance.ResourceCount(ResourcesType.REKNOWN);
            }
        }
    }

    //check whether any quest is completed
    public void CheckQuestsCompletion()
    {
        // Gathers quests whose amount has reached maxAmount and passes each to RemoveQuest, which
        // ends it only if IsComplete also holds. A maxAmount of 0 qualifies at once. Completions
        // can add and increment quests, so a nested check may already have removed an entry
        // gathered here; RemoveQuest then finds nothing for it.
        List<QuestEntity> questsToRemove = new List<QuestEntity>();

        foreach (QuestEntity quest in quests)
        {
            if (quest.amount >= quest.maxAmount)
            {
                questsToRemove.Add(quest);
            }
        }

        foreach (QuestEntity quest in questsToRemove)
        {
            RemoveQuest(quest);
        }
    }

    #region Quest End

    //mark quest like complete
    private void OnQuestComplete(QuestEntity quest)
    {
        // Marks the template complete, then loads the quest's own finish dialogue and runs its
        // story effects by ID. IDs 101–199 and 1000–1004 are marked in sideQuests and everything
        // else in allQuests. The template must exist in that list.
        int ID = quest.ID;
        if ((ID >= 101 && ID <= 199) || (ID >= 1000 && ID <= 1004))
        {
            sideQuests.Find(x => x.ID == ID).complete = true;
        }
        else
        {
            allQuests.Find(x => x.ID == ID).complete = true;
        }

        // The generic finish dialogue loads before the per-ID effects below, which may load
        // further dialogues after it.
        if (quest.finishDialogueAddress != "")
        {
            DialogueManager.Instance.LoadDialogue(quest.finishDialogueAddress);
        }

        switch (quest.ID)
        {
            // Quest 0 has one branch per mode. In the campaign, the third dialogue depends on
            // which of the three smith IDs is present, and more than one present loads more than
            // one dialogue.
            case 0:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueIngots");
                        // At Christmas the chosen smith stops working when quests 0 and 1 finish.
                        GameHandler.Instance.chosenSmith.StopWorking();
                    }
                    else
                    if (GameHandler.Instance.IsFatherTutorial())
                    {
                        TutorialHandler.Instance.ClearTips(TutorialType.NONE);
                        DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingCustomer");
                    }
                    else
                    {
                        if (GameHandler.Instance.HasSmith("YiqOrDjXqcQKRNBS"))
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/ThirdDialogueTherys");
                        }
                        if (GameHandler.Instance.HasSmith("ZcTQBsgVyiIjBraF"))
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/ThirdDialogueMonty");
                        }
                        if (GameHandler.Instance.HasSmith("HqDjcDFcaSKgbTRN"))
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/ThirdDialogueStone");
                        }
                    }
                    break;
                }
            case 1:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueSign");
                        GameHandler.Instance.chosenSmith.StopWorking();
                    }
                    else
                    if (GameHandler.Instance.IsFatherTutorial())
                    {
                        TutorialHandler.Instance.ClearTips(TutorialType.NONE);
                        DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingShop");
                    }
                    else
                    {
                        // Quests 1, 2 and 3 form a group: each checks the other two by list
                        // position. Only the last one to finish adds its page, grants 75 coins and
                        // 6 REKNOWN, and starts the next dialogue. The general page step at the
                        // end skips IDs up to 4, so these pages come only from here.
                        if (allQuests[2].complete && allQuests[3].complete)
                        {
                            if (quest.InBook())
                            {
                                if (completeQuests.Exists(x => x.title == quest.title) == false)
                                {
                                    completeQuests.Add(new BookEntity(quest.ID, quest.chapter, quest.title, quest.requirements, quest.description, quest.successDescription, quest.successResult, GetQuestTexture(quest.ID)));
                                }
                            }

                            ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 75);
                            ResourcesAdder.Instance.AddResources(ResourcesType.REKNOWN, 6);
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/FifthDialogue");
                        }
                    }
                    break;
                }
            case 2:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        // Christmas completions spawn visitors with fixed IDs at the same position
                        // (-24, -8.5).
                        SpawnHandler.Instance.SpawnHeadman(0, -24, -8.5f);
                        GameHandler.Instance.chosenSmith.StopWorking();
                    }
                    else
                    if (GameHandler.Instance.IsFatherTutorial())
                    {
                        TutorialHandler.Instance.ClearTips(TutorialType.NONE);
                        GameHandler.Instance.chosenSmith.StopWorking();
                        DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingIngots");
                    }
                    else
                    {
                        if (allQuests[1].complete && allQuests[3].complete)
                        {
                            if (quest.InBook())
                            {
                                if (completeQuests.Exists(x => x.title == quest.title) == false)
                                {
                                    completeQuests.Add(new BookEntity(quest.ID, quest.chapter, quest.title, quest.requirements, quest.description, quest.successDescription, quest.successResult, GetQuestTexture(quest.ID)));
                                }
                            }

                            ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 75);
                            ResourcesAdder.Instance.AddResources(ResourcesType.REKNOWN, 6);
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/FifthDialogue");
                        }
                    }
                    break;
                }
            case 3:
                {
                    if (!GameHandler.Instance.IsChristmas())
                    {
                        if (GameHandler.Instance.IsFatherTutorial())
                        {
                            // In the father tutorial, quest 3 switches the game to building mode
                            // before its dialogue.
                            GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING);
                            DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingSecondOrder");
                        }
                        else
                        {
                            if (allQuests[1].complete && allQuests[2].complete)
                            {
                                if (quest.InBook())
                                {
                                    if (completeQuests.Exists(x => x.title == quest.title) == false)
                                    {
                                        completeQuests.Add(new BookEntity(quest.ID, quest.chapter, quest.title, quest.requirements, quest.description, quest.successDescription, quest.successResult, GetQuestTexture(quest.ID)));
                                    }
                                }

                                ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 75);
                                ResourcesAdder.Instance.AddResources(ResourcesType.REKNOWN, 6);
                                DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1/FifthDialogue");
                            }
                        }
                    }
                    break;
                }
            case 4:
                {
                    if (!GameHandler.Instance.IsChristmas())
                    {
                        if (GameHandler.Instance.IsFatherTutorial())
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingBuilding");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/SecondDialogue");
                        }
                    }
                    break;
                }
            case 5:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/ChristmasHire");
                    }
                    else if (GameHandler.Instance.IsFatherTutorial())
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingFurniture");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/ThirdDialogue");
                    }
                    break;
                }
            case 6:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/WorkerHired");
                    }
                    else
                    if (GameHandler.Instance.IsFatherTutorial())
                    {
                        // Quests 6, 7 and 8 form a similar group in the father tutorial, also
                        // checked by position in allQuests; the last one to finish starts the
                        // final dialogue.
                        if (allQuests[7].complete && allQuests[8].complete)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingFinal");
                        }
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/FourthDialogue");
                    }
                    break;
                }
            case 7:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(5, -24, -8.5f);
                    }
                    else
                    if (GameHandler.Instance.IsFatherTutorial())
                    {
                        if (allQuests[6].complete && allQuests[8].complete)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingFinal");
                        }
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/FifthDialogue");
                    }
                    break;
                }
            case 8:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(6, -24, -8.5f);
                    }
                    else
                    if (GameHandler.Instance.IsFatherTutorial())
                    {
                        if (allQuests[6].complete && allQuests[7].complete)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Tutorial/StartingFinal");
                        }
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/SixthDialogue");
                    }
                    break;
                }
            case 9:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(7, -24, -8.5f);
                    }
                    else
                    {
                        // In the campaign, finishing 9 starts 10 directly. Chains such as 18 → 19
                        // → 20 and 101 → 102 → 103 work the same way.
                        AddQuest(10);
                    }
                    break;
                }
            case 10:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(12, -24, -8.5f);
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/SeventhDialogue");
                    }
                    break;
                }
            case 11:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(13, -24, -8.5f);
                    }
                    else
                    {
                        AddQuest(12);
                    }
                    break;
                }
            case 12:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(14, -24, -8.5f);
                    }
                    else
                    {
                        // Finishing 12 spawns the doctor and opens chapter 3.
                        SpawnHandler.Instance.SpawnDoctor();
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter3/FirstDialogue");
                    }
                    break;
                }
            case 13:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(17, -24, -8.5f);
                    }
                    else
                    {
                        // Quests 13–16 each check the other three by position, and whichever
                        // completes last starts 17.
                        if (allQuests[14].complete && allQuests[15].complete && allQuests[16].complete)
                        {
                            AddQuest(17);
                        }
                    }
                    break;
                }
            case 14:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(18, -24, -8.5f);
                    }
                    else
                    {
                        if (allQuests[13].complete && allQuests[15].complete && allQuests[16].complete)
                        {
                            AddQuest(17);
                        }
                    }
                    break;
                }
            case 15:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        SpawnHandler.Instance.SpawnHeadman(19, -24, -8.5f);
                    }
                    else
                    {
                        if (allQuests[13].complete && allQuests[14].complete && allQuests[16].complete)
                        {
                            AddQuest(17);
                        }
                    }
                    break;
                }
            case 16:
                {
                    if (GameHandler.Instance.IsChristmas())
                    {
                        // At Christmas, quest 16 ends the demo instead.
                        InterfaceHandler.Instance.FinishDemo();
                    }
                    else
                    {
                        if (allQuests[13].complete && allQuests[14].complete && allQuests[15].complete)
                        {
                            AddQuest(17);
                        }
                    }
                    break;
                }
            case 18:
                {
                    AddQuest(19);
                    break;
                }
            case 19:
                {
                    AddQuest(20);
                    break;
                }
            case 21:
                {
                    if (allQuests[22].complete && allQuests[23].complete)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter3/NinethDialogue");
                    }
                    break;
                }
            case 22:
                {
                    if (allQuests[21].complete && allQuests[23].complete)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter3/NinethDialogue");
                    }
                    break;
                }
            case 23:
                {
                    if (allQuests[21].complete && allQuests[22].complete)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter3/NinethDialogue");
                    }
                    break;
                }
            case 51:
                {
                    // 51 starts 53 only if 53 is neither complete nor already active, so a second
                    // copy is never added.
                    if(!QuestComplete(53) && !QuestExists(53))
                    {
                        AddQuest(53);
                    }
                    break;
                }
            case 53:
                {
                    TutorialHandler.Instance.ClearTips(TutorialType.NONE);
                    DialogueManager.Instance.LoadDialogue("Dialogues/StartingDialogueMine2");
                    GameHandler.Instance.AddItem("GrandpaMiningInstruments");
                    break;
                }
            case 56:
                {
                    AddQuest(57);
                    break;
                }
            case 101:
                {
                    AddQuest(102);
                    break;
                }
            case 102:
                {
                    AddQuest(103);
                    break;
                }
            case 103:
                {
                    // Side chains 101–103 and 104–106 end by spawning a visitor, 103 or 104.
                    SpawnHandler.Instance.SpawnHeadman(103, -24, -8.5f);
                    //spawn consumer
                    break;
                }
            case 104:
                {
                    AddQuest(105);
                    break;
                }
            case 105:
                {
                    AddQuest(106);
                    break;
                }
            case 106:
                {
                    SpawnHandler.Instance.SpawnHeadman(104, -24, -8.5f);
                    //spawn consumer
                    break;
                }
            case 107:
                {
                    EventHandler.Instance.FinishEvent();
                    SpawnHandler.Instance.SpawnHeadman(109, 31, 16);
                    break;
                }
            case 108:
                {
                    AddQuest(109);
                    break;
                }
            case 109:
                {
                    AddQuest(110);
                    break;
                }
            case 110:
                {
                    AddQuest(111);
                    break;
                }
            case 111:
                {
                    // Schedules event 114 for 200 timer units from now, with the code treating a
                    // day as 3000 units. Timer 2900.7 floors to 2900, plus 200 makes 3100, so the
                    // event falls on Days + 1 at time 100.
                    DayNightHandler.Instance.SetEventToHappen(new DailyEvent(false, DayNightHandler.Instance.Days + (Mathf.FloorToInt(DayNightHandler.Instance.Timer) + 200) / 3000, (Mathf.FloorToInt(DayNightHandler.Instance.Timer) + 200) % 3000, 114, ""));
                    break;
                }
            case 112:
                {
                    switch (FactionScript.Instance.currentFaction.faction)
                    {
                        case FactionsEnum.FRANCE:
                            DialogueManager.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/FinishOrderFrance");
                            break;
                        case FactionsEnum.ENGLAND:
                            DialogueManager.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/FinishOrderEngland");
                            break;
                        case FactionsEnum.BANDITS:
                            DialogueManager.Instance.LoadDialogue("Dialogues/Modifiers/Localfights/FinishOrderBandits");
                            break;
                        default:
                            break;
                    }
                    break;
                }
            case 125:
                {
                    // 125 loads its follow-up dialogue only if 124 is already complete.
                    if (QuestComplete(124))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Vlad/FirstChoiceFinished");
                    }
                    break;
                }
            case 139:
                {
                    // Calls Choose on the first smith, so at least one smith must exist.
                    GameHandler.Instance.smiths[0].Choose();
                    break;
                }
            case 140:
                {
                    // 140 and 143 close everything into building mode and turn the construction
                    // panel off.
                    GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING);
                    InterfaceHandler.Instance.ActivateConstructionPanel(false);
                    break;
                }
            case 142:
                {
                    AddQuest(143);
                    break;
                }
            case 143:
                {
                    GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING);
                    InterfaceHandler.Instance.ActivateConstructionPanel(false);
                    break;
                }
            case 171:
                {
                    SpawnHandler.Instance.SpawnHeadman(256, -24, -8.5f);
                    break;
                }
            case 172:
                {
                    SpawnHandler.Instance.SpawnHeadman(256, -24, -8.5f);
                    break;
                }
            case 173:
                {
                    // The ending dialogue depends on whether the first-choice dialogue was ever
                    // shown.
                    if (DialogueManager.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoice"))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/FirstChoiceFinished");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/SecondChoiceFinished");
                    }
                    break;
                }
            case 174:
                {
                    // 174 and 175 are a pair: the second to complete loads the France or England
                    // ending, chosen by the same dialogue check.
                    if (QuestComplete(175))
                    {
                        if (DialogueManager.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoice"))
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/SecondFirstChoiceFinishedFrance");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/SecondFirstChoiceFinishedEngland");
                        }
                    }
                    break;
                }
            case 175:
                {
                    if (QuestComplete(174))
                    {
                        if (DialogueManager.Instance.IsDialogueShown("Dialogues/Sidequests/Ragnar/FirstChoice"))
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/SecondFirstChoiceFinishedFrance");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Sidequests/Ragnar/SecondFirstChoiceFinishedEngland");
                        }
                    }
                    break;
                }
            case 203:
                {
                    // The pairs 203/204, 205/206 and 207/208 spawn their visitor only when the
                    // other half is already complete, so the second completion triggers it.
                    if (QuestComplete(204))
                    {
                        SpawnHandler.Instance.SpawnHeadman(13, -24, -8.5f);
                    }
                    break;
                }
            case 204:
                {
                    if (QuestComplete(203))
                    {
                        SpawnHandler.Instance.SpawnHeadman(13, -24, -8.5f);
                    }
                    break;
                }
            case 205:
                {
                    if (QuestComplete(206))
                    {
                        SpawnHandler.Instance.SpawnHeadman(14, -24, -8.5f);
                    }
                    break;
                }
            case 206:
                {
                    if (QuestComplete(205))
                    {
                        SpawnHandler.Instance.SpawnHeadman(14, -24, -8.5f);
                    }
                    break;
                }
            case 207:
                {
                    if (QuestComplete(208))
                    {
                        SpawnHandler.Instance.SpawnHeadman(16, -24, -8.5f);
                    }
                    break;
                }
            case 208:
                {
                    if (QuestComplete(207))
                    {
                        SpawnHandler.Instance.SpawnHeadman(16, -24, -8.5f);
                    }
                    break;
                }
            case 209:
                {
                    // 209 and 212 are alternatives: either one, together with both 210 and 211,
                    // spawns visitor 22.
                    if (QuestComplete(210) && QuestComplete(211))
                    {
                        SpawnHandler.Instance.SpawnHeadman(22, -24, -8.5f);
                    }
                    break;
                }
            case 210:
                {
                    if (QuestComplete(209) || QuestComplete(212))
                    {
                        if (QuestComplete(211))
                        {
                            SpawnHandler.Instance.SpawnHeadman(22, -24, -8.5f);
                        }
                    }
                    break;
                }
            case 211:
                {
                    if (QuestComplete(209) || QuestComplete(212))
                    {
                        if (QuestComplete(210))
                        {
                            SpawnHandler.Instance.SpawnHeadman(22, -24, -8.5f);
                        }
                    }
                    break;
                }
            case 212:
                {
                    if (QuestComplete(210) && QuestComplete(211))
                    {
                        SpawnHandler.Instance.SpawnHeadman(22, -24, -8.5f);
                    }
                    break;
                }
            case 213:
                {
                    if (QuestComplete(214) && QuestComplete(215))
                    {
                        SpawnHandler.Instance.SpawnHeadman(24, -24, -8.5f);
                    }
                    break;
                }
            case 214:
                {
                    if (QuestComplete(213) && QuestComplete(215))
                    {
                        SpawnHandler.Instance.SpawnHeadman(24, -24, -8.5f);
                    }
                    break;
                }
            case 215:
                {
                    if (QuestComplete(213) && QuestComplete(214))
                    {
                        SpawnHandler.Instance.SpawnHeadman(24, -24, -8.5f);
                    }
                    break;
                }
            case 216:
                {
                    // 216 → 217 → 218 is a chain, and 218 ends it with a visitor.
                    AddQuest(217);
                    break;
                }
            case 217:
                {
                    AddQuest(218);
                    break;
                }
            case 218:
                {
                    SpawnHandler.Instance.SpawnHeadman(28, -24, -8.5f);
                    break;
                }
            case 219:
                {
                    AddQuest(220);
                    break;
                }
            case 220:
                {
                    SpawnHandler.Instance.SpawnHeadman(32, -24, -8.5f);
                    break;
                }
            case 221:
                {
                    AddQuest(222);
                    break;
                }
            case 222:
                {
                    SpawnHandler.Instance.SpawnHeadman(33, -24, -8.5f);
                    break;
                }
            case 223:
                {
                    // Fair outcomes are random. Random.Range(1, 101) returns 1 to 100, so "<= 10"
                    // succeeds 10 times in 100. Each of 223–231 has its own success chance.
                    if (UnityEngine.Random.Range(1, 101) <= 10)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/FirstChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/FirstChoiceFailure");
                    }
                    break;
                }
            case 224:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 70)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/SecondChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/SecondChoiceFailure");
                    }
                    break;
                }
            case 225:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 50)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/ThirdChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/1/ThirdChoiceFailure");
                    }
                    break;
                }
            case 226:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 80)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/FirstChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/FirstChoiceFailure");
                    }
                    break;
                }
            case 227:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 40)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/SecondChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/SecondChoiceFailure");
                    }
                    break;
                }
            case 228:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 70)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/ThirdChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/2/ThirdChoiceFailure");
                    }
                    break;
                }
            case 229:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 50)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/FirstChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/FirstChoiceFailure");
                    }
                    break;
                }
            case 230:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 60)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/SecondChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/SecondChoiceFailure");
                    }
                    break;
                }
            case 231:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 40)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/ThirdChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/Orders/3/ThirdChoiceFailure");
                    }
                    break;
                }
            case 237:
                {
                    if (QuestComplete(238))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/DelakurComplete");
                    }
                    break;
                }
            case 238:
                {
                    if (QuestComplete(237))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/DelakurComplete");
                    }
                    break;
                }
            case 239:
                {
                    if (QuestComplete(240))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/MonthomeryComplete");
                    }
                    break;
                }
            case 240:
                {
                    if (QuestComplete(239))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/MonthomeryComplete");
                    }
                    break;
                }
            case 243:
                {
                    if (QuestComplete(244))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BanditComplete");
                    }
                    break;
                }
            case 244:
                {
                    if (QuestComplete(243))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BanditComplete");
                    }
                    break;
                }
            case 245:
                {
                    if (QuestComplete(246))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BaronGoodComplete");
                        // The second castle quest of a pair to complete loads the shared dialogue
                        // and activates the matching scene object.
                        castleGood.SetActive(true);
                    }
                    break;
                }
            case 246:
                {
                    if (QuestComplete(245))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BaronGoodComplete");
                        castleGood.SetActive(true);
                    }
                    break;
                }
            case 247:
                {
                    if (QuestComplete(248))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BaronNormalComplete");
                        castleNormal.SetActive(true);
                    }
                    break;
                }
            case 248:
                {
                    if (QuestComplete(247))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BaronNormalComplete");
                        castleNormal.SetActive(true);
                    }
                    break;
                }
            case 249:
                {
                    if (QuestComplete(250))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BaronBadComplete");
                        castleWalls.SetActive(true);
                    }
                    break;
                }
            case 250:
                {
                    if (QuestComplete(249))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BaronBadComplete");
                        castleWalls.SetActive(true);
                    }
                    break;
                }
            case 251:
                {
                    if (DialogueManager.Instance.IsDialogueShown("Dialogues/Chapter2/AbelardSecondAcceptInstead"))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/AbelardSecondCompleteInstead");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/AbelardSecondComplete");
                    }
                    break;
                }
            case 252:
                {
                    if (DialogueManager.Instance.IsDialogueShown("Dialogues/Chapter2/BrunhildSecondAcceptInstead"))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BrunhildSecondCompleteInstead");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2/BrunhildSecondComplete");
                    }
                    break;
                }
            case 253:
                {
                    if (QuestComplete(254) && QuestComplete(255))
                    {
                        // 253–255 together set the FinleyOrder plot choice to IDEAL, and 256–258
                        // together set it to COMPLETE; the last completion of either group does
                        // it.
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.IDEAL);
                    }
                    break;
                }
            case 254:
                {
                    if (QuestComplete(253) && QuestComplete(255))
                    {
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.IDEAL);
                    }
                    break;
                }
            case 255:
                {
                    if (QuestComplete(253) && QuestComplete(254))
                    {
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.IDEAL);
                    }
                    break;
                }
            case 256:
                {
                    if (QuestComplete(257) && QuestComplete(258))
                    {
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.COMPLETE);
                    }
                    break;
                }
            case 257:
                {
                    if (QuestComplete(256) && QuestComplete(258))
                    {
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.COMPLETE);
                    }
                    break;
                }
            case 258:
                {
                    if (QuestComplete(256) && QuestComplete(257))
                    {
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.COMPLETE);
                    }
                    break;
                }
            case 259:
                {
                    // 259 and 260 settle the OliviaNecklace plot choice as IDEAL or COMPLETE.
                    PlotHandler.Instance.SetChoice(1, "OliviaNecklace", PlotStatus.IDEAL);
                    break;
                }
            case 260:
                {
                    PlotHandler.Instance.SetChoice(1, "OliviaNecklace", PlotStatus.COMPLETE);
                    break;
                }
            case 263:
                {
                    // 263 and 264 both spawn visitor 236.
                    SpawnHandler.Instance.SpawnHeadman(236, -24, -8.5f);
                    break;
                }
            case 264:
                {
                    SpawnHandler.Instance.SpawnHeadman(236, -24, -8.5f);
                    break;
                }
            case 267:
                {
                    AddQuest(268);
                    break;
                }
            case 268:
                {
                    AddQuest(269);
                    break;
                }
            case 269:
                {
                    AddQuest(270);
                    break;
                }
            case 271:
                {
                    // The WITCHES faction gets its own dialogues, with the same 65 percent chance.
                    if (FactionScript.Instance.currentFaction.faction == FactionsEnum.WITCHES)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 65)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/FirstChoiceSuccessWitches");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/FirstChoiceFailureWitches");
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 65)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/FirstChoiceSuccess");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/FirstChoiceFailure");
                        }
                    }
                    break;
                }
            case 272:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 75)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/SecondChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/SecondChoiceFailure");
                    }
                    break;
                }
            case 273:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 50)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/ThirdChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/1/ThirdChoiceFailure");
                    }
                    break;
                }
            case 274:
                {
                    if (FactionScript.Instance.currentFaction.faction == FactionsEnum.WITCHES)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 65)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/FirstChoiceSuccessWitches");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/FirstChoiceFailureWitches");
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 65)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/FirstChoiceSuccess");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/FirstChoiceFailure");
                        }
                    }
                    break;
                }
            case 275:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 80)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/SecondChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/SecondChoiceFailure");
                    }
                    break;
                }
            case 276:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 70)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/ThirdChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/2/ThirdChoiceFailure");
                    }
                    break;
                }
            case 277:
                {
                    if (FactionScript.Instance.currentFaction.faction == FactionsEnum.WITCHES)
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 50)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/FirstChoiceSuccessWitches");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/FirstChoiceFailureWitches");
                        }
                    }
                    else
                    {
                        if (UnityEngine.Random.Range(1, 101) <= 50)
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/FirstChoiceSuccess");
                        }
                        else
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/FirstChoiceFailure");
                        }
                    }

                    break;
                }
            case 278:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 65)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/SecondChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/SecondChoiceFailure");
                    }
                    break;
                }
            case 279:
                {
                    if (UnityEngine.Random.Range(1, 101) <= 40)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/ThirdChoiceSuccess");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/Orders/3/ThirdChoiceFailure");
                    }
                    break;
                }
            case 1000:
                {
                    // Order quests hand their completion to GameHandler.OnQuestComplete.
                    GameHandler.Instance.OnQuestComplete(quest);
                    break;
                }
            case 1001:
                {
                    GameHandler.Instance.OnQuestComplete(quest);
                    break;
                }
            case 1002:
                {
                    GameHandler.Instance.OnQuestComplete(quest);
                    break;
                }
            case 1003:
                {
                    GameHandler.Instance.OnQuestComplete(quest);
                    break;
                }
            case 1004:
                {
                    GameHandler.Instance.OnQuestComplete(quest);
                    break;
                }
        }

        // Keeps questIndex inside the list: one step back if it is past the end, and never below
        // 0.
        if (questIndex > quests.Count - 1)
        {
            questIndex--;
        }

        if (questIndex < 0)
        {
            questIndex = 0;
        }

        // Removes the current page only if no other active quest shares the title. When called
        // from RemoveQuest the finishing quest is still in the list, so a count of 1 means it was
        // the only one. The catch only logs.
        if (quest.InBook())
        {
            try
            {
                List<QuestEntity> questsToCheck = new List<QuestEntity>();
                foreach (QuestEntity quest1 in quests)
                {
                    if (quest1.title == quest.title)
                    {
                        questsToCheck.Add(quest1);
                    }
                }
                if (questsToCheck.Count <= 1)
                {
                    BookEntity bookQuest = currentQuests.Find(x => x.title == quest.title);
                    currentQuests.Remove(bookQuest);
                }
            }
            catch
            {
                Debug.Log("There is no quest with such title in current questlist: " + quest.title);
            }
        }

        // Adds a finished page with the success texts once per title for quests in the complete
        // book. IDs 0–4 are skipped here; 1–3 add theirs in the switch above.
        if (ID > 4 && quest.InCompleteBook())
        {
            if (completeQuests.Find(x => x.title == quest.title) == null)
            {
                completeQuests.Add(new BookEntity(quest.ID, quest.chapter, quest.title, quest.requirements, quest.description, quest.successDescription, quest.successResult, GetQuestTexture(quest.ID)));
            }
        }
    }

    //remove items from game by theirs name
    private void ClearQuest(string[] itemNames, string dialogue = "", bool checkOwner = false)
    {
        // Applies the single-name removal to each name with the same dialogue and owner rule. A
        // non-empty dialogue would load once per name.
        foreach (string itemName in itemNames)
        {            
            ClearQuest(itemName, dialogue, checkOwner);
        }
    }
    //search for item in items list and remove it
    private void ClearQuest(string itemName, string dialogue = "", bool checkOwner = false)
    {
        // Collects every item whose name contains itemName and removes them afterwards, since the
        // list cannot change during its own foreach. A short name such as "Elder" removes every
        // item with that substring. Matching is case-sensitive.
        List<Item> itemsToClear = new List<Item>();
        foreach (Item item in GameHandler.Instance.items)
        {
            if (item.name.Contains(itemName))
            {
                itemsToClear.Add(item);
            }
        }

        // The dialogue loads even when no item matched.
        if (dialogue != "")
        {
            DialogueManager.Instance.LoadDialogue(dialogue);
        }
        
        foreach (Item item in itemsToClear)
        {
            // With checkOwner set, items that already have an owner are kept, and only unassigned
            // orders are withdrawn from the interface and the item list.
            if (!checkOwner || (checkOwner && item.owner == null))
            {
                InterfaceHandler.Instance.RemoveOrder(item);
                GameHandler.Instance.items.Remove(item);
            }
        }
    }

    //mark quest like failed
    private void OnQuestFailed(QuestEntity quest, bool _showDialogue = true)
    {
        // Marks the template failed: IDs below 101 and 200–999 in allQuests; 101–199 and 1000 and
        // up in sideQuests. The template must exist there.
        if (quest.ID < 101 || (quest.ID > 199 && quest.ID < 1000))
        {
            allQuests.Find(x => x.ID == quest.ID).failed = true;
        }
        else 
        {
            sideQuests.Find(x => x.ID == quest.ID).failed = true;
        }

        if (quest.questItems != "")
        {
            // Each comma-separated name in questItems is cleared by substring. Split does not
            // trim, so a space after a comma becomes part of the next name.
            foreach (string _itemName in quest.questItems.Split(',').ToList<string>())
            {
                ClearQuest(_itemName);
            }
        }

        // With _showDialogue false, the method stops after clearing items: no dialogue, no per-ID
        // effects, no GameHandler notice and no journal change.
        if (_showDialogue)
        {
            if (quest.failureDialogueAddress != "")
            {
                DialogueManager.Instance.LoadDialogue(quest.failureDialogueAddress);
            }

            switch (quest.ID)
            {
                case 1000:
                    {
                        try
                        {
                            // A failed order costs fame with that faction: 1.5 times the last
                            // order's fame, rounded down, so 7 becomes 10. If that lookup throws
                            // for any reason, a flat 10 is removed instead.
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.BANDITS).RemoveLimitedFame(Mathf.FloorToInt(GlobalOrdersHandler.Instance.GetLastOrder().FameCount() * 1.5f));                         
                        }
                        catch
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.BANDITS).RemoveLimitedFame(10);
                        }
                        EventHandler.Instance.FinishEvent(true, 48);
                        // After the event ends, customer items whose names contain these uppercase
                        // words are cleared. The church and witch orders clear their own single
                        // words below.
                        ClearQuest("PEASANT");
                        ClearQuest("SOLDIER");
                        ClearQuest("MERCHANT");
                        break;
                    }
                case 1001:
                    {
                        try
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.ENGLAND).RemoveLimitedFame(Mathf.FloorToInt(GlobalOrdersHandler.Instance.GetLastOrder().FameCount() * 1.5f));
                        }
                        catch
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.ENGLAND).RemoveLimitedFame(10);
                        }
                        EventHandler.Instance.FinishEvent(true, 48);
                        ClearQuest("PEASANT");
                        ClearQuest("SOLDIER");
                        ClearQuest("MERCHANT");
                        break;
                    }
                case 1002:
                    {
                        try
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.FRANCE).RemoveLimitedFame(Mathf.FloorToInt(GlobalOrdersHandler.Instance.GetLastOrder().FameCount() * 1.5f));
                        }
                        catch
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.FRANCE).RemoveLimitedFame(10);
                        }
                        EventHandler.Instance.FinishEvent(true, 48);
                        ClearQuest("PEASANT");
                        ClearQuest("SOLDIER");
                        ClearQuest("MERCHANT");
                        break;
                    }
                case 1003:
                    {
                        try
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.CHURCH).RemoveLimitedFame(Mathf.FloorToInt(GlobalOrdersHandler.Instance.GetLastOrder().FameCount() * 1.5f));
                        }
                        catch
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.CHURCH).RemoveLimitedFame(10);
                        }
                        EventHandler.Instance.FinishEvent(true, 48);
                        ClearQuest("MONK");                       
                        break;
                    }
                case 1004:
                    {
                        try
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.WITCHES).RemoveLimitedFame(Mathf.FloorToInt(GlobalOrdersHandler.Instance.GetLastOrder().FameCount() * 1.5f));
                        }
                        catch
                        {
                            FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.WITCHES).RemoveLimitedFame(10);
                        }
                        EventHandler.Instance.FinishEvent(true, 48);
                        ClearQuest("WITCH");
                        break;
                    }
                case 0:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            // Christmas failures of 0–2 load their own dialogues. Outside
                            // Christmas, 0 has no extra effect here.
                            DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/OreFailed");
                        }
                        break;
                    }
                case 1:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/IngotsFailed");
                        }
                        else
                        {
                            // Outside Christmas, failing 1, 2 or 3 clears items whose name
                            // contains lowercase "merchant" and then loads the failure dialogue.
                            ClearQuest("merchant", "Dialogues/Chapter1/AntonioFailed");
                        }
                        break;
                    }
                case 2:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            DialogueManager.Instance.LoadDialogue("Dialogues/Christmas/SignFailed");
                        }
                        else
                        {
                            ClearQuest("merchant", "Dialogues/Chapter1/AntonioFailed");
                        }
                        break;
                    }
                case 3:
                    {
                        if (!GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("merchant", "Dialogues/Chapter1/AntonioFailed");
                        }
                        break;
                    }
                //other quests                
                case 7:
                    {
                        if(GameHandler.Instance.IsChristmas())
                        {
                            // Christmas quests 7–15 clear their own order items and spawn a
                            // visitor. Quest 12 spawns a visitor only.
                            ClearQuest("QueenFrameDetail");
                            SpawnHandler.Instance.SpawnHeadman(4, -24, -8.5f);
                        }
                        break;
                    }
                case 8:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("QueenFrameDetail");
                            SpawnHandler.Instance.SpawnHeadman(4, -24, -8.5f);
                        }
                        break;
                    }
                case 9:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("QueenFrameDetail");
                            SpawnHandler.Instance.SpawnHeadman(4, -24, -8.5f);
                        }
                        break;
                    }
                case 10:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("SantaToy");
                            SpawnHandler.Instance.SpawnHeadman(11, -24, -8.5f);
                        }
                        break;
                    }
                case 11:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("IceToy");
                            SpawnHandler.Instance.SpawnHeadman(11, -24, -8.5f);
                        }
                        break;
                    }
                case 12:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            SpawnHandler.Instance.SpawnHeadman(11, -24, -8.5f);
                        }
                        break;
                    }
                case 13:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("Cage");
                            SpawnHandler.Instance.SpawnHeadman(16, -24, -8.5f);
                        }
                        break;
                    }
                case 14:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("Cage");
                            SpawnHandler.Instance.SpawnHeadman(16, -24, -8.5f);
                        }
                        break;
                    }
                case 15:
                    {
                        if (GameHandler.Instance.IsChristmas())
                        {
                            ClearQuest("Cage");
                            SpawnHandler.Instance.SpawnHeadman(16, -24, -8.5f);
                        }
                        break;
                    }
                case 101:
                    {
                        // Side quests 101–106 cost 15 fame with England (101–103) or France
                        // (104–106), and switch the LONGRAIN modifier off.
                        FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.ENGLAND).RemoveLimitedFame(15);
                        DayNightHandler.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        break;
                    }
                case 102:
                    {
                        FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.ENGLAND).RemoveLimitedFame(15);
                        DayNightHandler.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        break;
                    }
                case 103:
                    {
                        FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.ENGLAND).RemoveLimitedFame(15);
                        DayNightHandler.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        break;
                    }
                case 104:
                    {
                        FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.FRANCE).RemoveLimitedFame(15);
                        DayNightHandler.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        break;
                    }
                case 105:
                    {
                        FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.FRANCE).RemoveLimitedFame(15);
                        DayNightHandler.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        break;
                    }
                case 106:
                    {
                        FactionScript.Instance.factions.Find(x => x.faction == FactionsEnum.FRANCE).RemoveLimitedFame(15);
                        DayNightHandler.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
                        break;
                    }
                // The failure dialogue for 112 depends on the faction. No items are cleared for
                // other factions.
                case 112:
                    {
                        switch (FactionScript.Instance.currentFaction.faction)
                        {
                            case FactionsEnum.FRANCE:
                                ClearQuest("AdxvqiDbBDADkuev", "Dialogues/Modifiers/Localfights/FailOrderFrance");
                                break;
                            case FactionsEnum.ENGLAND:
                                ClearQuest("AdxvqiDbBDADkuev", "Dialogues/Modifiers/Localfights/FailOrderEngland");
                                break;
                            case FactionsEnum.BANDITS:
                                ClearQuest("AdxvqiDbBDADkuev", "Dialogues/Modifiers/Localfights/FailOrderBandits");
                                break;
                            default:
                                break;
                        }
                        break;
                    }
                case 117:
                    {
                        // 117–123 clear only unassigned items with their template names, so items
                        // already given an owner survive the failure.
                        ClearQuest("MercsShield", "", true);
                        break;
                    }
                case 118:
                    {
                        ClearQuest("wNDosVlTTcDHctps", "", true);
                        break;
                    }
                case 119:
                    {
                        ClearQuest("CRxrvMUEhEZuOHuR", "", true);
                        break;
                    }
                case 120:
                    {
                        ClearQuest("kKxMSzfRFzxGDBaJ", "", true);
                        break;
                    }
                case 121:
                    {
                        ClearQuest("odhUXiRYoKBfBWsP", "", true);
                        break;
                    }
                case 122:
                    {
                        ClearQuest("VoXZiGFgGeDlrJwA", "", true);
                        break;
                    }
                case 123:
                    {
                        ClearQuest("Spearhead", "", true);
                        break;
                    }
                case 171:
                    {
                        SpawnHandler.Instance.SpawnHeadman(256, -24, -8.5f);
                        break;
                    }
                case 172:
                    {
                        SpawnHandler.Instance.SpawnHeadman(256, -24, -8.5f);
                        break;
                    }
                case 203:
                    {
                        // 203, 205 and 207 clean up only when their partner is no longer active,
                        // while 204, 206 and 208 always do. In both cases the visitor spawns and
                        // unassigned items of the pair are withdrawn.
                        if (!QuestExists(204))
                        {
                            SpawnHandler.Instance.SpawnHeadman(11, -24, -8.5f);
                            ClearQuest(new string[] { "AdxvqiDbBDADkuev", "UNXXGfVrnXAvOvaS" }, "", true);
                        }
                        break;
                    }
                case 204:
                    {
                        SpawnHandler.Instance.SpawnHeadman(11, -24, -8.5f);
                        ClearQuest(new string[] { "AdxvqiDbBDADkuev", "UNXXGfVrnXAvOvaS" }, "", true);
                        break;
                    }
                case 205:
                    {
                        if (!QuestExists(206))
                        {
                            SpawnHandler.Instance.SpawnHeadman(12, -24, -8.5f);
                            ClearQuest(new string[] { "AdxvqiDbBDADkuev", "UNXXGfVrnXAvOvaS" }, "", true);
                        }
                        break;
                    }
                case 206:
                    {
                        SpawnHandler.Instance.SpawnHeadman(12, -24, -8.5f);
                        ClearQuest(new string[] { "AdxvqiDbBDADkuev", "UNXXGfVrnXAvOvaS" }, "", true);
                        break;
                    }
                case 207:
                    {
                        if (!QuestExists(208))
                        {
                            SpawnHandler.Instance.SpawnHeadman(17, -24, -8.5f);
                            ClearQuest(new string[] { "cGmBgyEeQmkFIYnw", "CownZBpEGqJzqGyc" }, "", true);
                        }
                        break;
                    }
                case 208:
                    {
                        SpawnHandler.Instance.SpawnHeadman(17, -24, -8.5f);
                        ClearQuest(new string[] { "cGmBgyEeQmkFIYnw", "CownZBpEGqJzqGyc" }, "", true);
                        break;
                    }
                case 209:
                    {
                        // 209 and 210 act only when both siblings are gone, while 211 always acts.
                        // 213–215 follow the same pattern. 212 has no failure case.
                        if (!QuestExists(210) && !QuestExists(211))
                        {
                            SpawnHandler.Instance.SpawnHeadman(21, -24, -8.5f);
                            ClearQuest(new string[] { "PlowQuest", "NailsQuest", "HorseshoeQuest" }, "", true);
                        }
                        break;
                    }
                case 210:
                    {
                        if (!QuestExists(209) && !QuestExists(211))
                        {
                            SpawnHandler.Instance.SpawnHeadman(21, -24, -8.5f);
                            ClearQuest(new string[] { "PlowQuest", "NailsQuest", "HorseshoeQuest" }, "", true);
                        }
                        break;
                    }
                case 211:
                    {
                        SpawnHandler.Instance.SpawnHeadman(21, -24, -8.5f);
                        ClearQuest(new string[] { "PlowQuest", "NailsQuest", "HorseshoeQuest" }, "", true);
                        break;
                    }
                case 213:
                    {
                        if (!QuestExists(214) && !QuestExists(215))
                        {
                            SpawnHandler.Instance.SpawnHeadman(23, -24, -8.5f);
                            ClearQuest(new string[] { "PlowQuest", "NailsQuest", "HorseshoeQuest" }, "", true);
                        }
                        break;
                    }
                case 214:
                    {
                        if (!QuestExists(213) && !QuestExists(215))
                        {
                            SpawnHandler.Instance.SpawnHeadman(23, -24, -8.5f);
                            ClearQuest(new string[] { "PlowQuest", "NailsQuest", "HorseshoeQuest" }, "", true);
                        }
                        break;
                    }
                case 215:
                    {
                        SpawnHandler.Instance.SpawnHeadman(23, -24, -8.5f);
                        ClearQuest(new string[] { "PlowQuest", "NailsQuest", "HorseshoeQuest" }, "", true);
                        break;
                    }
                case 216:
                    {
                        SpawnHandler.Instance.SpawnHeadman(29, -24, -8.5f);
                        break;
                    }
                case 217:
                    {
                        SpawnHandler.Instance.SpawnHeadman(29, -24, -8.5f);
                        ClearQuest("BaronSwordItem", "", true);
                        break;
                    }
                case 218:
                    {
                        SpawnHandler.Instance.SpawnHeadman(29, -24, -8.5f);
                        ClearQuest("BaronSwordItemSharpening", "", true);
                        break;
                    }
                case 219:
                    {
                        SpawnHandler.Instance.SpawnHeadman(31, -24, -8.5f);
                        break;
                    }
                case 220:
                    {
                        SpawnHandler.Instance.SpawnHeadman(31, -24, -8.5f);
                        ClearQuest("OliviaEarringsIdeal", "", true);
                        break;
                    }
                case 221:
                    {
                        SpawnHandler.Instance.SpawnHeadman(31, -24, -8.5f);
                        break;
                    }
                case 222:
                    {
                        SpawnHandler.Instance.SpawnHeadman(31, -24, -8.5f);
                        ClearQuest("OliviaEarrings", "", true);
                        break;
                    }
                case 223:
                    {
                        ClearQuest("FairKnife", "", true);
                        break;
                    }
                case 224:
                    {
                        ClearQuest("FairAxe", "", true);
                        break;
                    }
                case 225:
                    {
                        ClearQuest(new string[] {"FairAxe", "FairAxeSharpening" }, "", true);
                        break;
                    }
                case 226:
                    {
                        ClearQuest("FairLock", "", true);
                        break;
                    }
                case 227:
                    {
                        ClearQuest("FairLockGood", "", true);
                        break;
                    }
                case 228:
                    {
                        ClearQuest(new string[] { "FairSword", "FairSwordSharpening" }, "", true);
                        break;
                    }
                case 229:
                    {
                        ClearQuest("FairTrap", "", true);
                        break;
                    }
                case 230:
                    {
                        ClearQuest(new string[] { "FairTrapGood", "FairTrapGoodSharpening" }, "", true);
                        break;
                    }
                case 231:
                    {
                        ClearQuest("FairRattle", "", true);
                        break;
                    }
                case 253:
                    {
                        // Failing any of 253–258 clears all unassigned items whose name contains
                        // "Elder" and marks FinleyOrder as FAILED.
                        ClearQuest("Elder", "", true);
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.FAILED);
                        break;
                    }
                case 254:
                    {
                        ClearQuest("Elder", "", true);
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.FAILED);
                        break;
                    }
                case 255:
                    {
                        ClearQuest("Elder", "", true);
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.FAILED);
                        break;
                    }
                case 256:
                    {
                        ClearQuest("Elder", "", true);
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.FAILED);
                        break;
                    }
                case 257:
                    {
                        ClearQuest("Elder", "", true);
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.FAILED);
                        break;
                    }
                case 258:
                    {
                        ClearQuest("Elder", "", true);
                        PlotHandler.Instance.SetChoice(1, "FinleyOrder", PlotStatus.FAILED);
                        break;
                    }
                case 259:
                    {
                        // Clears every unassigned item whose name contains the given word, not
                        // only this quest's.
                        ClearQuest("Olivia", "", true);
                        PlotHandler.Instance.SetChoice(1, "OliviaNecklace", PlotStatus.FAILED);
                        break;
                    }
                case 260:
                    {
                        ClearQuest("Olivia", "", true);
                        PlotHandler.Instance.SetChoice(1, "OliviaNecklace", PlotStatus.FAILED);
                        break;
                    }
                case 263:
                    {
                        // 263 and 264 both spawn visitor 237 on failure, where completion spawns
                        // 236.
                        SpawnHandler.Instance.SpawnHeadman(237, -24, -8.5f);
                        break;
                    }
                case 264:
                    {
                        SpawnHandler.Instance.SpawnHeadman(237, -24, -8.5f);
                        break;
                    }
            }
        }
        else
        {
            return;
        }

        // GameHandler hears about the failure unless a dialogue menu is open, the ID is in
        // 200–299, or it is Christmas.
        if (!GameHandler.Instance.menuOpen || (GameHandler.Instance.menuOpen && GameHandler.Instance.menuType != GameHandler.BuildTypes.DIALOGUE))
        {
            if (!(quest.ID >= 200 && quest.ID <= 299))
            {
                if (!GameHandler.Instance.IsChristmas())
                {
                    GameHandler.Instance.OnQuestFailed(quest);
                }
            }
        }

        // The current page is removed even if other active quests share the title, unlike on
        // completion.
        if (quest.InBook())
        {
            try
            {
                BookEntity bookQuest = currentQuests.Find(x => x.title == quest.title);
                currentQuests.Remove(bookQuest);
            }
            catch
            {
                Debug.Log("There is no quest with such title in current questlist: " + quest.title);
            }
        }

        // Failed quests get a finished page with the failure texts, once per title and with no ID
        // limit.
        if (quest.InCompleteBook())
        {
            if (completeQuests.Find(x => x.title == quest.title) == null)
            {
                completeQuests.Add(new BookEntity(quest.ID, quest.chapter, quest.title, quest.requirements, quest.description, quest.failDescription, quest.failResult, GetQuestTexture(quest.ID)));
            }
        }
    }
    #endregion

    /// <summary>
    /// Type 0 changes the player score and type 1 the rival score; other types do nothing. The
    /// player score is floored at 0 outside the second fair, unless _ignoreZero returns first. The
    /// rival gains only while below _limit, checked before adding: 95 plus 10 with limit 100 gives
    /// 105, and at 100 nothing more is added.
    /// </summary>
    public void AddFairPoints(int _type, int _amount, int _limit = 100, bool _ignoreZero = false)
    {
        switch (_type)
        {
            case 0:
                arthurScore += _amount;
                if (_ignoreZero) return;
                if (arthurScore < 0 && !GameHandler.Instance.IsSecondFair()) arthurScore = 0;
                break;
            case 1:
                if (jeanScore < _limit) jeanScore += _amount;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Type 0 is the player, type 1 the rival; any other type returns 0.
    /// </summary>
    public int GetPoints(int _type)
    {
        switch (_type)
        {
            case 0:
                return arthurScore;
            case 1:
                return jeanScore;
            default:
                return 0;
        }
    }    

    /// <summary>
    /// Plays the fair result unless the final screen is up. At the second fair, completing 271, 274
    /// and 277 first adds 15 to the player score, so the bonus counts in the comparison. Exactly
    /// one of the win, draw or loss dialogues loads, and a draw goes by the earlier baron plot
    /// choice.
    /// </summary>
    public void FairFinished()
    {
        if (!InterfaceHandler.Instance.final)
        {
            if (GameHandler.Instance.IsSecondFair())
            {
                if (SerializedSingleton<QuestsHandler>.Instance.QuestComplete(271) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(274) && SerializedSingleton<QuestsHandler>.Instance.QuestComplete(277))
                {
                    arthurScore += 15;
                    if (FactionScript.Instance.currentFaction.faction == FactionsEnum.CHURCH)
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/AllChurch");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/AllWitches");
                    }
                }

                // The three comparisons exclude each other, so only one result dialogue loads.
                if (arthurScore > jeanScore)
                {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/ArthurWon");
                }

                if (arthurScore == jeanScore)
                {
                    if (PlotHandler.Instance.PositiveChoice(1, "BaronSecondOrder"))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/ArthurDraw");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/JeanDraw");
                    }
                }

                if (arthurScore < jeanScore)
                {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter2Fair/JeanWon");
                }                
            }
            else
            {
                if (arthurScore > jeanScore)
                {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/ArthurWon");
                }
                if (arthurScore == jeanScore)
                {
                    if (PlotHandler.Instance.PositiveChoice(0, "BaronOrder"))
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/ArthurDraw");
                    }
                    else
                    {
                        DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/JeanDraw");
                    }
                }
                if (arthurScore < jeanScore)
                {
                    DialogueManager.Instance.LoadDialogue("Dialogues/Chapter1Fair/JeanWon");
                }
            }
        }
    }



    /// new quest panel
    /// 
    private void Start()
    {
        // Templates and item lists are loaded in Start, which Unity calls after Awake, before the
        // first frame this object updates.
        LoadAllQuests();
    }

    /// <summary>
    /// Builds the text for one title group: one line per active quest with that title, made of its
    /// text passed through L.G and a yellow amount/max count, for example ": 2/5" on one line and
    /// ": 0/1" on the next. The length of the result decides the block's background size in OnGUI.
    /// </summary>
    private string QuestText(QuestEntity _quest)
    {
        string result = string.Empty;
        for (int i = 0; i < quests.Count; i++)
        {
            if (quests[i].title == _quest.title)
            {
                result += L.G(quests[i].text) + string.Format(": <color=yellow>{0}/{1}</color>", quests[i].amount, quests[i].maxAmount) + "\n";
            }
        }


        // The #apprentice token is replaced with a name for the present smith. After the first
        // replacement the token is gone, so if several checks pass, only the first name is used.
        // L.G is applied to the whole built string before each replacement.
        if (result.Contains("#apprentice"))
        {
            if (GameHandler.Instance.HasSmith("YiqOrDjXqcQKRNBS"))
            {
                result = L.G(result).Replace("#apprentice", L.N("Therys"));
            }
            if (GameHandler.Instance.HasSmith("ZcTQBsgVyiIjBraF"))
            {
                result = L.G(result).Replace("#apprentice", L.N("Monty"));
            }
            if (GameHandler.Instance.HasSmith("HqDjcDFcaSKgbTRN"))
            {
                result = L.G(result).Replace("#apprentice", L.N("Stone"));
            }
        }
        return result;
    }

    /// <summary>
    /// Fraction of time left, used for the timer bar. Fair orders 223–231 always show full. With
    /// days left, the remaining units are the whole days after today plus what is left of today:
    /// days 2, Timer 1000 and maxTime 6000 give (3000 + 2000) / 6000 ≈ 0.83. Otherwise the fraction
    /// is time over maxTime.
    /// </summary>
    public float QuestTime(QuestEntity _quest)
    {
        if (_quest.ID >= 223 && _quest.ID <= 231) return 1f;
        else
        {
            float _time;
            if (_quest.days > 0)
            {
                _time = (((_quest.days - 1) * 3000) + (3000f - DayNightHandler.Instance.Timer)) / _quest.maxTime;
            }
            else
            {
                _time = _quest.time / _quest.maxTime;
            }

            return _time;
        }
    }

    /// <summary>
    /// Same calculation, found by ID; an ID that is not active gives 0.
    /// </summary>
    public float QuestTime(int _questID)
    {
        if (_questID >= 223 && _questID <= 231) return 1f;
        else
        {
            QuestEntity _quest = quests.Find(x => x.ID == _questID);
            if (_quest != null)
            {
                float _time;
                if (_quest.days > 0)
                {
                    _time = (((_quest.days - 1) * 3000) + (3000f - DayNightHandler.Instance.Timer)) / _quest.maxTime;
                }
                else
                {
                    _time = _quest.time / _quest.maxTime;
                }

                return _time;
            }

            return 0f;
        }
    }

    /// <summary>
    /// Remaining time in timer units rather than a fraction, using the same day formula. Fair
    /// orders return 1 and inactive IDs return 0.
    /// </summary>
    public float QuestFullTime(int _questID)
    {
        if (_questID >= 223 && _questID <= 231) return 1f;
        else
        {
            QuestEntity _quest = quests.Find(x => x.ID == _questID);
            if (_quest != null)
            {
                float _time;
                if (_quest.days > 0)
                {
                    _time = ((_quest.days - 1) * 3000) + (3000f - DayNightHandler.Instance.Timer);
                }
                else
                {
                    _time = _quest.time;
                }

                return _time;
            }

            return 0f;
        }
    }

    /// <summary>
    /// Running vertical offset in pixels while quest blocks are laid out in OnGUI. It is reset
    /// before each layout pass.
    /// </summary>
    private float questScale;

    /// <summary>
    /// Unity calls OnGUI for every GUI event, so the whole layout is rebuilt from Perc and the
    /// current list on each call.
    /// </summary>
    private void OnGUI()
    {
        GUI.skin = main;
        main.label.fontStyle = FontStyle.Normal;

        // Nothing is drawn while the final screen is up, the cheat UI switch is on, the game is
        // paused, or CanBeShown refuses.
        if (!InterfaceHandler.Instance.final && !CheatsHandler.Instance.uiDisabled && !GameHandler.Instance.Paused() && CanBeShown())
        {
            // With another menu open, the panel uses depth 2 instead of -2. GUI elements with
            // lower depth draw on top, so those windows cover it.
            if (GameHandler.Instance.marketMenu || GameHandler.Instance.journalMenu || GameHandler.Instance.unitMenu || !InterfaceHandler.Instance.CanBeShown() || FactionScript.Instance.scot)
            {
                GUI.depth = 2;
            }
            else
            {
                GUI.depth = -2;
            }

            // At a fair only the two scores are drawn, player on the left and rival on the right,
            // and the quest panel is skipped entirely.
            if (GameHandler.Instance.IsFair())
            {
                //draw background on upper left corner of the screen
                main.label.alignment = TextAnchor.UpperCenter;
                main.label.normal.textColor = Color.black;
                main.label.fontSize = Mathf.FloorToInt(Perc(6));
                //background texture
                GUI.DrawTexture(new Rect(0, Perc(16f), Perc(37.5f), Perc(20.7f)), questsBackground);
                //player score
                GUI.Label(new Rect(Perc(6.5f), Perc(21), Perc(8f), Perc(6f)), arthurScore.ToString());
                //enemy score
                GUI.Label(new Rect(Perc(21), Perc(21), Perc(8f), Perc(6)), jeanScore.ToString());
                return;
            }
            

            //quest panel
            main.label.alignment = TextAnchor.UpperLeft;
            main.label.normal.textColor = Color.white;
            
            if (questPanelOpened)
            {
                GUI.DrawTexture(new Rect(0f, Perc(18f), Perc(31.5f), Perc(4.2f)), questArrow);

                // questScale restarts at 0, so the first block sits at 22 percent of the shorter
                // side.
                questScale = 0;

                List<string> titles = new List<string>();

                // At most the first three active quests are considered, and a title already drawn
                // is skipped because QuestText lists every quest with that title. Fewer than three
                // blocks may therefore appear.
                for (int i = 0; i < Mathf.Min(3, quests.Count); i++)
                {
                    if (!titles.Contains(quests[i].title))
                    {
                        // Every block after the first gets two chain links and a gap of 2.9
                        // percent.
                        if (i > 0)
                        {
                            GUI.DrawTexture(new Rect(Perc(8f), Perc(22f) + questScale, Perc(2.1f), Perc(3f)), questChain);
                            GUI.DrawTexture(new Rect(Perc(25.8f), Perc(22f) + questScale, Perc(2.1f), Perc(3f)), questChain);
                            questScale += Perc(2.9f);
                        }

                        //rect for time
                        GUI.DrawTexture(new Rect(Perc(0.6f), Perc(22.65f) + questScale, Perc(30f), Perc(2.6f)), questTimeBackground);

                        // The fill width is 30 percent of the shorter side times the fraction, so
                        // 0.5 fills half the bar.
                        if (QuestTime(quests[i]) > 0)
                        {
                            GUI.DrawTexture(new Rect(Perc(0.6f), Perc(22.65f) + questScale, Perc(30f) * QuestTime(quests[i]), Perc(2.6f)), questTime);
                        }
                        
                        //choose quest background and format depending on text length
                        if (QuestText(quests[i]).Length > 140)
                        {
                            // Text over 140 characters gets the tallest background (21.3), over 70
                            // the middle one (15.9), otherwise 10.5. A 100-character text gets
                            // 15.9, and the same heights advance questScale further down.
                            GUI.DrawTexture(new Rect(0f, Perc(22f) + questScale, Perc(35.1f), Perc(21.3f)), questsBackgroundBig);
                        }
                        else
                        if (QuestText(quests[i]).Length > 70)
                        {
                            GUI.DrawTexture(new Rect(0f, Perc(22f) + questScale, Perc(35.1f), Perc(15.9f)), questsBackground);
                        }
                        else
                        {
                            GUI.DrawTexture(new Rect(0f, Perc(22f) + questScale, Perc(35.1f), Perc(10.5f)), questsBackgroundSmall);
                        }

                        if (quests[i].InBook())
                        {
                            // When this UI.Button call returns true, the row's quest becomes the
                            // selected one and journal page 8 opens.
                            if (UI.Button(Perc(30.8f), Perc(22f) + questScale, Perc(4.2f), Perc(3.9f), questBookOpen))
                            {
                                questIndex = i;
                                GameHandler.Instance.OpenJournal(8);
                            }
                        }
                        else
                        {
                            UI.Button(Perc(31.4f), Perc(22.6f) + questScale, Perc(3f), Perc(2.7f), questPlug);
                        }

                        // Font size is reset per block, because the fair branch and other code
                        // change the shared skin.
                        main.label.fontSize = Mathf.FloorToInt(Perc(2.5f));
                        GUI.Label(new Rect(Perc(2f), Perc(22.3f) + questScale, Perc(34.6f), Perc(4f)), L.G(quests[i].title));

                        if (quests[questIndex].additional == 1)
                        {
                            GUI.Label(new Rect(Perc(2f), Perc(26.25f) + questScale, Perc(32f), Perc(20f)), string.Format("<color=yellow>{0}</color>", L.G("")) + QuestText(quests[i]));
                        }
                        else
                        {
                            GUI.Label(new Rect(Perc(2f), Perc(26.25f) + questScale, Perc(32f), Perc(20f)), QuestText(quests[i]));
                        }

                        if (QuestText(quests[i]).Length > 140)
                        {
                            // Advances by the same height that chose the background, so the next
                            // block starts right below this one.
                            questScale += Perc(21.3f);
                        }
                        else
                        if (QuestText(quests[i]).Length > 70)
                        {
                            questScale += Perc(15.9f);
                        }
                        else
                        {
                            questScale += Perc(10.5f);
                        }
                        // Recording the title is what stops later quests with the same title from
                        // drawing a second block.
                        titles.Add(quests[i].title);
                    }
                }

                // The toggle sits at the panel's right edge when open and at the screen edge when
                // closed. Outside fairs CanBeShown requires at least one quest, so the clamp
                // always leaves a valid index.
                if (UI.Button(Perc(31.5f), Perc(17.5f), Perc(5.4f), Perc(3f), questClose))
                {
                    questPanelOpened = !questPanelOpened;
                    if (questIndex > quests.Count - 1)
                    {
                        questIndex = quests.Count - 1;
                    }
                }
            }
            else
            {
                if (UI.Button(Perc(0f), Perc(17.5f), Perc(5.4f), Perc(3f), questClose))
                {
                    questPanelOpened = !questPanelOpened;
                    if (questIndex > quests.Count - 1)
                    {
                        questIndex = quests.Count - 1;
                    }
                }
            }

            // A second pass over every active quest places hover areas at the journal-button
            // position, advancing the offset once per quest by the same height rule. When the
            // pointer is inside one of them, UI.DrawPanel is called with backgroundPanel.
            questScale = 0;

            for (int i = 0; i < quests.Count; i++)
            {
                if (quests[i].InBook())
                {
                    GUI.skin = main;
                    if (new Rect(Perc(30.8f), Perc(22f) + questScale, Perc(4.2f), Perc(3.9f)).Contains(Event.current.mousePosition))
                    {
                        UI.DrawPanel(Perc(22f), Perc(11f), L.G(""), backgroundPanel, true);
                    }
                }

                if (QuestText(quests[i]).Length > 140)
                {
                    questScale += Perc(21.3f);
                }
                else
                if (QuestText(quests[i]).Length > 70)
                {
                    questScale += Perc(15.9f);
                }
                else
                {
                    questScale += Perc(10.5f);
                }
            }
        }
    }

    /// <summary>
    /// Outside fairs the panel needs at least one active quest. At a fair it needs the menu closed,
    /// since the tutorial clause cannot be true during a fair. The interface must then allow
    /// drawing. With a menu open, decision choices and furniture hide the panel, a dialogue hides
    /// it unless that dialogue has an interface, and a complex order hides it; any other menu
    /// leaves it shown.
    /// </summary>
    private bool CanBeShown()
    {
        if (quests.Count > 0 || (GameHandler.Instance.IsFair() && (!GameHandler.Instance.menuOpen || (GameHandler.Instance.tutorial && !GameHandler.Instance.IsFair()))))
        {
            if (InterfaceHandler.Instance.CanBeShown())
            {
                if (GameHandler.Instance.menuOpen)
                {
                    if (GameHandler.Instance.menuType != GameHandler.BuildTypes.DECISIONCHOICE && GameHandler.Instance.menuType != GameHandler.BuildTypes.furniture)
                    {
                        if (GameHandler.Instance.menuType != GameHandler.BuildTypes.DIALOGUE || (GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE && DialogueManager.Instance.GetDialogue().HasInterface()))
                        {
                            return GameHandler.Instance.menuType != GameHandler.BuildTypes.COMPLEXORDER;
                        }
                    }
                    return false;
                }
                return true;
            }
        }
        return false;
    }
}
