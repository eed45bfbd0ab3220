/*
 * Draws a queued customer's floating order card with immediate-mode GUI, lets the player accept or
 * decline it, and shows a speech bubble, hover tooltips and a fading emotion icon above the NPC.
 * OnGUI first runs a large visibility gate, then computes screenPos from the NPC's world position.
 * Every later block positions its rectangles from that point, and the emotion icon reuses whatever
 * screenPos was last stored. The card's buttons send the order into CostIncreased, SetReturning,
 * OrderConfirmation or AcceptOrder, and change tutorial, quest and dialogue state on the
 * singletons. The shared main skin's label style is changed many times along the way, so each draw
 * depends on the settings the previous step left behind. The small accessors at the end expose the
 * waiting timer and set the item type and faction.
 */
using DG.Tweening;
using Sirenix.Serialization;
using Sirenix.OdinInspector;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class NPCScript : SerializedMonoBehaviour
{
    /// <summary>
    /// Unity can call this several times per frame, once for each GUI event such as layout, repaint
    /// and mouse input. All drawing and button handling is therefore rebuilt from the current state
    /// on every call.
    /// </summary>
    void OnGUI()
    {
        // While the interface's final flag is set nothing is drawn, and that includes the emotion
        // icon at the end.
        if (SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            return;
        }
        // Because && binds tighter than ||, there are two ways to pass. The first needs
        // CanBeShown, plus either no menu open or a non-paused tutorial on dialogue task 5 or 9,
        // plus no cheat UI disable, no market, unit, journal or options window and no other menus.
        // The second is the father tutorial on task 2002, or with quest 1 complete or absent. That
        // second path skips every earlier check, including CanBeShown.
        if (SerializedSingleton<InterfaceHandler>.Instance.CanBeShown() && (!Singleton<GameHandler>.Instance.menuOpen || (Singleton<GameHandler>.Instance.tutorial && Singleton<GameHandler>.Instance.menuType != GameHandler.BuildTypes.PAUSED && (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 5 || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 9))) && (!SerializedSingleton<CheatsHandler>.Instance.uiDisabled && !Singleton<GameHandler>.Instance.marketMenu && !Singleton<GameHandler>.Instance.unitMenu && !Singleton<GameHandler>.Instance.journalMenu && !Singleton<GameHandler>.Instance.optionsCanvas.activeSelf && !SerializedSingleton<InterfaceHandler>.Instance.MenusOpen()) || (Singleton<GameHandler>.Instance.IsFatherTutorial() && (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2002 || SerializedSingleton<QuestsHandler>.Instance.QuestComplete(1) || !SerializedSingleton<QuestsHandler>.Instance.QuestExists(1))))
        {
            // The label style is reset here because the branches below change its alignment, size
            // and colour. Without the reset, values left from the previous call or another NPC
            // would carry over.
            GUI.skin = main;
            main.label.alignment = TextAnchor.UpperLeft;
            // fontSize is an int, so the Perc result is floored. A Perc(3) result of 32.7 becomes
            // size 32.
            main.label.fontSize = Mathf.FloorToInt(Perc(3));
            main.label.normal.textColor = Color.white;
            // WorldToScreenPoint measures y from the bottom of the screen, while GUI rectangles
            // measure y from the top. That is why every rectangle below uses Screen.height -
            // screenPos.y.
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
            // The order card only appears while the customer waits in the queue and its uiArrived
            // flag is set. Dialogue helpers and customers returning to pay debt get no card.
            if (state == States.QUEUE && uiArrived)
            {
                if (!dialogueHelper)
                {
                    if (!debtReturning)
                    {
                        // Once any of this customer's items is in GameHandler's items list, the
                        // card is hidden. The same test at the speech-bubble block then shows
                        // dialogue text instead.
                        if (!items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)))
                        {
                            // Lower GUI.depth values draw in front of higher ones. Depth 1 places
                            // the card relative to other OnGUI scripts.
                            GUI.depth = 1;
                            // An empty items list draws no card and no accept or decline button.
                            if (items.Count > 0)
                            {
                                // With two or more items the taller card is used. It is 31.5 units
                                // high instead of 27.9, and shows items[0] as the product and
                                // items[1] on a second resource row.
                                if (items.Count > 1)
                                {
                                    // uiHover is one shared flag on GameHandler. Each queued NPC
                                    // that draws a card overwrites it, so the value left standing
                                    // comes from whichever NPC's OnGUI ran last.
                                    Singleton<GameHandler>.Instance.uiHover = new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(39.6f), Perc(19.2f), Perc(31.5f)).Contains(Event.current.mousePosition);
                                    // The card texture arrays are indexed by the numeric value of
                                    // items[0].type. Each array needs an entry for every ItemTypes
                                    // value that can appear.
                                    if (CanOfferDiscount())
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(39.6f), Perc(19.2f), Perc(31.5f)), orderMenusBigProfitable[(int)items[0].type]);
                                    }
                                    else
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(39.6f), Perc(19.2f), Perc(31.5f)), orderMenusBig[(int)items[0].type]);
                                    }
                                    // The two-item card shows parentTexture for the main item,
                                    // while the single-item card at the texture draw below uses
                                    // texture.
                                    GUI.DrawTexture(new Rect(screenPos.x - Perc(5.4f), Screen.height - screenPos.y - Perc(36.3f), Perc(10.8f), Perc(9.6f)), items[0].parentTexture);
                                    // A positive modifierType adds a book frame and icon. bookst
                                    // is indexed at modifierType - 1, so modifierType 1 uses
                                    // element 0.
                                    if (items[0].modifierType > 0)
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(8.2f), Screen.height - screenPos.y - Perc(43.85f), Perc(16.4f), Perc(19.13f)), orderFrame);
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(4), Screen.height - screenPos.y - Perc(43.35f), Perc(8), Perc(7)), Singleton<GameHandler>.Instance.bookst[items[0].modifierType - 1]);
                                        // This reads as !IsOverallFit() || (chosenSmith != null &&
                                        // !IsFit(chosenSmith)). The lock icon shows when no one
                                        // fits, or when the currently chosen smith does not fit.
                                        if (!items[0].IsOverallFit() || Singleton<GameHandler>.Instance.chosenSmith != null && !items[0].IsFit(Singleton<GameHandler>.Instance.chosenSmith))
                                        {
                                            GUI.DrawTexture(new Rect(screenPos.x - Perc(5.625f), Screen.height - screenPos.y - Perc(36.35f), Perc(11.25f), Perc(10f)), orderLocked);
                                        }
                                    }
                                    main.label.alignment = TextAnchor.UpperLeft;
                                    // The first resource row is an ingot icon with items[0].value.
                                    // The cost row's icon is a cup when IsFair() is true and a
                                    // coin otherwise.
                                    GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(26f), Perc(4), Perc(4f)), ingott);
                                    GUI.Label(new Rect(screenPos.x - Perc(1.25f), Screen.height - screenPos.y - Perc(25.75f), Perc(14), Perc(6)), items[0].value.ToString());
                                    GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(19f), Perc(4), Perc(4f)), Singleton<GameHandler>.Instance.IsFair() ? cupt : coint);
                                    main.label.fontSize = Mathf.FloorToInt(Perc(3));
                                    // When the second item is RUSTY, a localized label replaces
                                    // the wood icon and the items[1].value number.
                                    if (items[1].type == ItemTypes.RUSTY)
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.5f));
                                        main.label.alignment = TextAnchor.UpperCenter;
                                        GUI.Label(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(21.8f), Perc(12), Perc(4)), L.G("LriluaEaHSYeHYCh"));
                                    }
                                    else
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(22.6f), Perc(4), Perc(4f)), woodt);
                                        GUI.Label(new Rect(screenPos.x - Perc(1.25f), Screen.height - screenPos.y - Perc(22f), Perc(14), Perc(6)), items[1].value.ToString());
                                    }
                                    // FinalCost is drawn bottom-left aligned, in a font chosen by
                                    // a cascade. Example: a six-character cost gets size Perc(2.1)
                                    // even without debt, a short cost on an increased price gets
                                    // Perc(2.4), and anything else gets Perc(3).
                                    main.label.alignment = TextAnchor.LowerLeft;
                                    // FinalCost() is called here and again when drawing, so it is
                                    // computed twice per pass.
                                    if (FinalCost().Length > 5)
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                                    }
                                    else if (items[0].InDebt())
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                                    }
                                    else if (items[0].increased)
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.4f));
                                    }
                                    else
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(3));
                                    }
                                    GUI.Label(new Rect(screenPos.x - Perc(1.3f), Screen.height - screenPos.y - Perc(18.75f), Perc(14), Perc(3.9f)), FinalCost());
                                    // The font size is restored so the buttons and later blocks
                                    // start from the default size.
                                    main.label.fontSize = Mathf.FloorToInt(Perc(3));
                                }
                                else
                                {
                                    main.label.alignment = TextAnchor.UpperLeft;
                                    // The single-item card uses the shorter rectangle, and uiHover
                                    // is tested against that same rectangle.
                                    Singleton<GameHandler>.Instance.uiHover = new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(36f), Perc(19.2f), Perc(27.9f)).Contains(Event.current.mousePosition);
                                    if (CanOfferDiscount())
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(36f), Perc(19.2f), Perc(27.9f)), orderMenusProfitable[(int)items[0].type]);
                                    }
                                    else
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(36f), Perc(19.2f), Perc(27.9f)), orderMenus[(int)items[0].type]);
                                    }
                                    // Only texture is drawn here. The two-item layout uses
                                    // parentTexture instead.
                                    GUI.DrawTexture(new Rect(screenPos.x - Perc(5.4f), Screen.height - screenPos.y - Perc(32.7f), Perc(10.8f), Perc(9.6f)), items[0].texture);
                                    if (items[0].modifierType > 0)
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(8.2f), Screen.height - screenPos.y - Perc(40.65f), Perc(16.4f), Perc(19.13f)), orderFrame);
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(4), Screen.height - screenPos.y - Perc(39.75f), Perc(8), Perc(7)), Singleton<GameHandler>.Instance.bookst[items[0].modifierType - 1]);
                                        // Unlike the two-item layout, the lock icon here depends
                                        // only on IsOverallFit and ignores the chosen smith.
                                        if (!items[0].IsOverallFit())
                                        {
                                            GUI.DrawTexture(new Rect(screenPos.x - Perc(5.625f), Screen.height - screenPos.y - Perc(32.75f), Perc(11.25f), Perc(10f)), orderLocked);
                                        }
                                    }
                                    // default(ItemTypes) is the enum's zero value, which gets an
                                    // ingot icon. WOODEN gets a wood icon, and every other type
                                    // draws no material icon in this row.
                                    if (items[0].type == default(ItemTypes))
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(5.5f), Screen.height - screenPos.y - Perc(22.5f), Perc(4f), Perc(4f)), ingott);
                                    }
                                    if (items[0].type == ItemTypes.WOODEN)
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(5.5f), Screen.height - screenPos.y - Perc(22.5f), Perc(4f), Perc(4f)), woodt);
                                    }
                                    // The cost icon follows costType. A costType outside these
                                    // four cases draws no icon, though FinalCost is still printed.
                                    switch (items[0].costType)
                                    {
                                        case CostTypes.COINS:
                                            GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(19f), Perc(4), Perc(4f)), Singleton<GameHandler>.Instance.IsFair() ? cupt : coint);
                                            break;
                                        case CostTypes.INGOTS:
                                            GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(19f), Perc(4), Perc(4f)), ingott);
                                            break;
                                        case CostTypes.WOOD:
                                            GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(19f), Perc(4), Perc(4f)), woodt);
                                            break;
                                        case CostTypes.VEGETABLES:
                                            GUI.DrawTexture(new Rect(screenPos.x - Perc(5.75f), Screen.height - screenPos.y - Perc(19f), Perc(4), Perc(4f)), vegetablest);
                                            break;
                                    }
                                    main.label.alignment = TextAnchor.LowerLeft;
                                    if (FinalCost().Length > 5)
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                                    }
                                    else if (items[0].InDebt())
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.1f));
                                    }
                                    else if (items[0].increased)
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.4f));
                                    }
                                    else
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(3));
                                    }
                                    // This draws slightly lower than the two-item card, at 18.9
                                    // against 18.75, to fit the shorter card.
                                    GUI.Label(new Rect(screenPos.x - Perc(1.3f), Screen.height - screenPos.y - Perc(18.9f), Perc(14), Perc(3.9f)), FinalCost());
                                    main.label.fontSize = Mathf.FloorToInt(Perc(3));
                                    main.label.alignment = TextAnchor.UpperLeft;
                                    // RUSTY items show a centered localized label in place of the
                                    // numeric value.
                                    if (items[0].type == ItemTypes.RUSTY)
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(2.5f));
                                        main.label.alignment = TextAnchor.UpperCenter;
                                        GUI.Label(new Rect(screenPos.x - Perc(6f), Screen.height - screenPos.y - Perc(21.95f), Perc(12), Perc(4)), L.G("LriluaEaHSYeHYCh"));
                                    }
                                    else
                                    {
                                        main.label.fontSize = Mathf.FloorToInt(Perc(3));
                                        main.label.alignment = TextAnchor.UpperLeft;
                                        GUI.Label(new Rect(screenPos.x - Perc(1.2f), Screen.height - screenPos.y - Perc(22.15f), Perc(14), Perc(6)), items[0].value.ToString());
                                    }
                                }
                                // UI.Button is evaluated first, so the decline button is always
                                // drawn. Clicks are ignored in the tutorial, for campaign and
                                // mixed merchants, and during the father tutorial until quest 1 is
                                // complete.
                                if (UI.Button(screenPos.x + Perc(0.7f), Screen.height - screenPos.y - Perc(14.75f), Perc(4.86f), Perc(4f), declineskin) && !Singleton<GameHandler>.Instance.tutorial && title != Titles.CAMPAIGNMERCHANT && title != Titles.MIXEDMERCHANT && (!Singleton<GameHandler>.Instance.IsFatherTutorial() || SerializedSingleton<QuestsHandler>.Instance.QuestComplete(1)))
                                {
                                    // The first decline can turn into a price increase. That
                                    // happens when price-increase dialogues exist, the price is
                                    // not yet increased, a discount is possible and IsFair() is
                                    // false. A second decline after items[0].increased is set
                                    // sends the customer away.
                                    if (priceIncreaseDialogues.Count > 0 && !items[0].increased && CanOfferDiscount() && !Singleton<GameHandler>.Instance.IsFair())
                                    {
                                        StartCoroutine(CostIncreased());
                                    }
                                    else
                                    {
                                        // Declining a deserter sets Bandits fame back by one with
                                        // the BANDITSMINUS emotion. Unknown merchants are
                                        // excluded, and so is the case where a smith with the
                                        // DARKPAST trait has that trait proc, which gives only
                                        // DISPLEASED.
                                        if (faction.faction == FactionsEnum.DESERTORS && title != Titles.UNKNOWNMERCHANT)
                                        {
                                            var canJudge = true;
                                            // Find returns the first smith whose trait is
                                            // DARKPAST. The trait?. guard skips smiths without a
                                            // trait, and the second Find call returns that same
                                            // smith.
                                            if (Singleton<GameHandler>.Instance.smiths.Find(x => x.trait?.type == TraitsType.DARKPAST) != null)
                                            {
                                                if (Singleton<GameHandler>.Instance.smiths.Find(x => x.trait?.type == TraitsType.DARKPAST).TraitProcced(TraitsType.DARKPAST))
                                                {
                                                    canJudge = false;
                                                }
                                            }
                                            if (canJudge)
                                            {
                                                Singleton<FactionScript>.Instance.AddFame("Bandits", -1, false);
                                                SetEmotions(CustomerEmotions.BANDITSMINUS);
                                            }
                                            else
                                            {
                                                SetEmotions(CustomerEmotions.DISPLEASED);
                                            }
                                        }
                                        else
                                        {
                                            SetEmotions(CustomerEmotions.DISPLEASED);
                                        }
                                        // The customer leaves: AnimShown, the NPC's audio source
                                        // stops, and SetReturning moves it out of the queue state.
                                        // This also hides the card, because the block above
                                        // requires States.QUEUE.
                                        AnimShown();
                                        thissource.Stop();
                                        SetReturning();
                                    }
                                    // This runs after either decline path, including a price
                                    // increase. If any item carries a book modifier, the Christmas
                                    // books dialogue loads once, and the loop stops at the first
                                    // such item whether or not it loaded.
                                    if (Singleton<GameHandler>.Instance.IsChristmas())
                                    {
                                        foreach (var ie in items)
                                        {
                                            if (ie.modifierType > 0)
                                            {
                                                if (!Singleton<DialogueManager>.Instance.IsDialogueShown("Dialogues/Christmas/StartingDialogueBooks"))
                                                {
                                                    Singleton<DialogueManager>.Instance.LoadDialogue("Dialogues/Christmas/StartingDialogueBooks", true, false);
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                                // The accept button is also drawn before its conditions are
                                // checked. During the father tutorial it only acts on dialogue
                                // tasks 2002 or 2003, or once quest 4 exists. Outside that
                                // tutorial it always acts.
                                if (UI.Button(screenPos.x - Perc(5.65f), Screen.height - screenPos.y - Perc(14.75f), Perc(4.86f), Perc(4f), acceptskin))
                                {
                                    if (Singleton<GameHandler>.Instance.IsFatherTutorial() && (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2002 || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2003 || SerializedSingleton<QuestsHandler>.Instance.QuestExists(4)) || !Singleton<GameHandler>.Instance.IsFatherTutorial())
                                    {
                                        // Accepting a mixed merchant clears the rest of the queue
                                        // the first time, while mixedLoaded is false. Every other
                                        // customer has its accepted items removed from GameHandler
                                        // and the interface orders, and is then made displeased
                                        // and sent away.
                                        if (title == Titles.MIXEDMERCHANT)
                                        {
                                            if (!Singleton<DialogueManager>.Instance.mixedLoaded)
                                            {
                                                foreach (var cu in Singleton<GameHandler>.Instance.queue)
                                                {
                                                    if (cu != this)
                                                    {
                                                        if (cu.items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)))
                                                        {
                                                            foreach (var ie in cu.items)
                                                            {
                                                                Singleton<GameHandler>.Instance.items.Remove(ie);
                                                                SerializedSingleton<InterfaceHandler>.Instance.RemoveOrder(ie);
                                                            }
                                                        }
                                                        cu.Displeased();
                                                        cu.SetReturning();
                                                    }
                                                }
                                                // items[1] is read here, so a mixed merchant's order
                                                // must hold at least two items.
                                                Singleton<DialogueManager>.Instance.LoadMixedDialogue(items[0].value, items[1].value);
                                            }
                                            // Every smith on a floor of zero or above is told to
                                            // stop working. This runs on each mixed accept, not
                                            // only the first.
                                            foreach (var smith in Singleton<GameHandler>.Instance.smiths)
                                            {
                                                if (smith.floor >= 0)
                                                {
                                                    smith.StopWorking(false);
                                                }
                                            }
                                        }
                                        // Three outcomes are possible. No smith fits gives
                                        // OrderConfirmation kind 1. The chosen smith not fitting,
                                        // for reasons other than the modifier, gives kind 0.
                                        // Otherwise the order is accepted at once.
                                        if (!items[0].IsOverallFit())
                                        {
                                            Singleton<GameHandler>.Instance.OrderConfirmation(this, 1);
                                        }
                                        else if (Singleton<GameHandler>.Instance.chosenSmith != null && !items[0].IsFit(Singleton<GameHandler>.Instance.chosenSmith) && !items[0].NotFitModifier(Singleton<GameHandler>.Instance.chosenSmith))
                                        {
                                            Singleton<GameHandler>.Instance.OrderConfirmation(this, 0);
                                        }
                                        else
                                        {
                                            AcceptOrder();
                                        }
                                        // In the father tutorial before quest 1 is complete,
                                        // accepting also stops the chosen smith, shows the LIST
                                        // tip and advances the dialogue. chosenSmith must be set
                                        // at this point, because it is dereferenced without a null
                                        // check.
                                        if (Singleton<GameHandler>.Instance.IsFatherTutorial() && !SerializedSingleton<QuestsHandler>.Instance.QuestComplete(1))
                                        {
                                            Singleton<GameHandler>.Instance.chosenSmith.StopWorking(false);
                                            SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.LIST);
                                            Singleton<DialogueManager>.Instance.DialogueNext(false);
                                        }
                                    }
                                }
                                // IMGUI paints later draws over earlier ones, so this dark
                                // tutorial layer covers the card drawn above during the listed
                                // father-tutorial steps and tutorial tasks 5 or 9.
                                if (Singleton<GameHandler>.Instance.IsFatherTutorial() && (Singleton<DialogueManager>.Instance.GetDialogue().text == "FatherCustomer4" || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2002 || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 2003 || SerializedSingleton<QuestsHandler>.Instance.QuestExists(4)) || (Singleton<GameHandler>.Instance.tutorial && (Singleton<DialogueManager>.Instance.GetDialogue().taskType == 5 || Singleton<DialogueManager>.Instance.GetDialogue().taskType == 9)))
                                {
                                    // The FatherCustomer4 line gets the fully black texture, and
                                    // the other listed steps get tutorialBlack. Both use the
                                    // single-item card rectangle.
                                    if (Singleton<DialogueManager>.Instance.GetDialogue().text == "FatherCustomer4")
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(36f), Perc(19.2f), Perc(27.9f)), tutorialTotalBlack);
                                    }
                                    else
                                    {
                                        GUI.DrawTexture(new Rect(screenPos.x - Perc(9.6f), Screen.height - screenPos.y - Perc(36f), Perc(19.2f), Perc(27.9f)), tutorialBlack);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // The speech bubble is skipped for returning customers and for tutorial and campaign
            // merchants. It needs uiArrived, not arrived.
            if (uiArrived && state != States.RETURNING && title != Titles.TUTORIALMERCHANT && title != Titles.CAMPAIGNMERCHANT)
            {
                GUI.skin = main;
                main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                main.label.alignment = TextAnchor.UpperCenter;
                // The bubble appears only after the order is accepted, or for dialogue helpers,
                // and only when dialogueText is non-empty.
                if (items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)) || dialogueHelper)
                {
                    if (dialogueText.Length > 0)
                    {
                        GUI.DrawTexture(new Rect(screenPos.x - Perc(10), Screen.height - screenPos.y - Perc(19f), Perc(20), Perc(10)), bigBox);
                        GUI.Label(new Rect(screenPos.x - Perc(9), Screen.height - screenPos.y - Perc(18f), Perc(18), Perc(8)), dialogueText);
                    }
                }
            }
            // Tooltips use arrived rather than uiArrived, and are suppressed while leaving. They
            // are drawn after the card and bubble, so they appear on top.
            if (state == States.QUEUE && arrived && !dialogueHelper && !debtReturning && !leaving)
            {
                // Tooltips only apply while the order is still open, using the same test as the
                // card.
                if (!items.Any(item => Singleton<GameHandler>.Instance.items.Contains(item)))
                {
                    GUI.skin = main;
                    main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));
                    if (items.Count > 0)
                    {
                        // With more than ten items, only two hover zones are checked, placed to
                        // the right at offsets 6.1 and 13.7.
                        if (items.Count > 10)
                        {
                            if (new Rect(screenPos.x + Perc(6.1f), Screen.height - screenPos.y - Perc(15.7f), Perc(4.86f), Perc(4f)).Contains(Event.current.mousePosition))
                            {
                                // UI.DrawPanel is given the panel size and localized text. Its
                                // placement is decided inside UI.
                                UI.DrawPanel(Perc(18), Perc(9), L.G(""), bigBox, true);
                            }
                            if (new Rect(screenPos.x + Perc(13.7f), Screen.height - screenPos.y - Perc(15.7f), Perc(4.86f), Perc(4f)).Contains(Event.current.mousePosition))
                            {
                                // Campaign and mixed merchants get a larger 20 by 10 panel here
                                // instead of 18 by 9.
                                if (title == Titles.CAMPAIGNMERCHANT || title == Titles.MIXEDMERCHANT)
                                {
                                    UI.DrawPanel(Perc(20), Perc(10), L.G(""), bigBox, true);
                                }
                                else
                                {
                                    UI.DrawPanel(Perc(18), Perc(9), L.G(""), bigBox, true);
                                }
                            }
                        }
                        else
                        {
                            if (items.Count > 1)
                            {
                                // For two-item cards the hover rows sit at 25.6 and 18.5 when the
                                // second item is RUSTY. Otherwise there are three rows at 25.6,
                                // 22.1 and 18.5, roughly matching the resource and cost rows drawn
                                // on the card.
                                if (items[1].type == ItemTypes.RUSTY)
                                {
                                    if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(25.6f), Perc(12), Perc(3.5f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(20), Perc(10), L.G(""), bigBox, true);
                                    }
                                    if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(18.5f), Perc(12), Perc(3.5f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(20), Perc(10), L.G("vLXWPDIyArNemyls"), bigBox, true);
                                    }
                                }
                                else
                                {
                                    if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(25.6f), Perc(12), Perc(3.5f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(20), Perc(10), L.G("vLXWPDIyArNemyls"), bigBox, true);
                                    }
                                    if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(22.1f), Perc(12), Perc(3.5f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(20), Perc(10), L.G(""), bigBox, true);
                                    }
                                    if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(18.5f), Perc(12), Perc(3.5f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(20), Perc(10), L.G("IhnpirXLHCQbuAcn"), bigBox, true);
                                    }
                                }
                                // Hovering the book icon shows the BookRead text with the
                                // localized book name in yellow. bookNames is indexed at
                                // modifierType - 1, like bookst.
                                if (items[0].modifierType > 0)
                                {
                                    if (new Rect(screenPos.x - Perc(4.5f), Screen.height - screenPos.y - Perc(43.35f), Perc(8f), Perc(7f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(28), Perc(14), string.Format(L.G("BookRead"), string.Format("<color=yellow>{0}</color>", L.G(Singleton<GameHandler>.Instance.bookNames[items[0].modifierType - 1]))), bigBox, true);
                                    }
                                    // The same book text appears over the lock area when the
                                    // chosen smith does not fit, using the two-item lock rectangle
                                    // at 36.35.
                                    if (Singleton<GameHandler>.Instance.chosenSmith != null && !items[0].IsFit(Singleton<GameHandler>.Instance.chosenSmith))
                                    {
                                        if (new Rect(screenPos.x - Perc(6f), Screen.height - screenPos.y - Perc(36.35f), Perc(11.25f), Perc(10f)).Contains(Event.current.mousePosition))
                                        {
                                            UI.DrawPanel(Perc(28), Perc(14), string.Format(L.G("BookRead"), string.Format("<color=yellow>{0}</color>", L.G(Singleton<GameHandler>.Instance.bookNames[items[0].modifierType - 1]))), bigBox, true);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // For a single item, the material row's tooltip depends on the
                                // item type. Types other than WOODEN, STEEL and RUSTY show
                                // nothing.
                                if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(22.15f), Perc(13), Perc(3)).Contains(Event.current.mousePosition))
                                {
                                    switch (items[0].type)
                                    {
                                        case ItemTypes.WOODEN:
                                            UI.DrawPanel(Perc(20), Perc(10), L.G("IhnpirXLHCQbuAcn"), bigBox, true);
                                            break;
                                        case ItemTypes.STEEL:
                                            UI.DrawPanel(Perc(20), Perc(10), L.G(""), bigBox, true);
                                            break;
                                        case ItemTypes.RUSTY:
                                            UI.DrawPanel(Perc(20), Perc(10), L.G(""), bigBox, true);
                                            break;
                                    }
                                }
                                if (new Rect(screenPos.x - Perc(6.5f), Screen.height - screenPos.y - Perc(18.25f), Perc(13), Perc(3)).Contains(Event.current.mousePosition))
                                {
                                    UI.DrawPanel(Perc(20), Perc(10), L.G("vLXWPDIyArNemyls"), bigBox, true);
                                }
                                // These are the single-item counterparts of the book and lock
                                // tooltips, using the shorter card's offsets of 39.75 and 32.75.
                                if (items[0].modifierType > 0)
                                {
                                    if (new Rect(screenPos.x - Perc(4.5f), Screen.height - screenPos.y - Perc(39.75f), Perc(8f), Perc(7f)).Contains(Event.current.mousePosition))
                                    {
                                        UI.DrawPanel(Perc(28), Perc(14), string.Format(L.G("BookRead"), string.Format("<color=yellow>{0}</color>", L.G(Singleton<GameHandler>.Instance.bookNames[items[0].modifierType - 1]))), bigBox, true);
                                    }
                                    if (Singleton<GameHandler>.Instance.chosenSmith != null && !items[0].IsFit(Singleton<GameHandler>.Instance.chosenSmith))
                                    {
                                        if (new Rect(screenPos.x - Perc(6f), Screen.height - screenPos.y - Perc(32.75f), Perc(11.25f), Perc(10f)).Contains(Event.current.mousePosition))
                                        {
                                            UI.DrawPanel(Perc(28), Perc(14), string.Format(L.G("BookRead"), string.Format("<color=yellow>{0}</color>", L.G(Singleton<GameHandler>.Instance.bookNames[items[0].modifierType - 1]))), bigBox, true);
                                        }
                                    }
                                }
                            }
                            // This rectangle matches the accept button drawn at offset 5.65 and
                            // 14.75.
                            if (new Rect(screenPos.x - Perc(5.65f), Screen.height - screenPos.y - Perc(14.75f), Perc(4.86f), Perc(4f)).Contains(Event.current.mousePosition))
                            {
                                UI.DrawPanel(Perc(18), Perc(9), L.G(""), bigBox, true);
                            }
                            // This rectangle matches the decline button, and campaign and mixed
                            // merchants again get the larger panel.
                            if (new Rect(screenPos.x + Perc(0.7f), Screen.height - screenPos.y - Perc(14.75f), Perc(4.86f), Perc(4f)).Contains(Event.current.mousePosition))
                            {
                                if (title == Titles.CAMPAIGNMERCHANT || title == Titles.MIXEDMERCHANT)
                                {
                                    UI.DrawPanel(Perc(20), Perc(10), L.G(""), bigBox, true);
                                }
                                else
                                {
                                    UI.DrawPanel(Perc(18), Perc(9), L.G(""), bigBox, true);
                                }
                            }
                        }
                    }
                }
            }
        }
        // The emotion icon is handled outside the main gate, so it can show even while menus hide
        // the card. When the gate has not passed on this call, it uses the screenPos stored by the
        // last pass that did.
        if (!SerializedSingleton<InterfaceHandler>.Instance.final)
        {
            if (SerializedSingleton<InterfaceHandler>.Instance.CanBeShown() && emotions)
            {
                // Alpha is emotionsTimer / 70, capped at 1. A timer of 35 gives half opacity, and
                // 70 or more gives full opacity. GUI.color stays at this value for any GUI drawn
                // afterwards.
                GUI.color = new Color(1, 1, 1, emotionsTimer > 70 ? 1 : emotionsTimer / 70);
                // The height above the NPC grows as the timer falls. At 70 the extra term is
                // Perc(0), and at 35 it is Perc(5), so lower timer values place the icon higher.
                // The texture is indexed by emotionsInt's numeric value.
                GUI.DrawTexture(new Rect(screenPos.x - Perc(2f), Screen.height - screenPos.y - (Perc(11) + Perc(10 - ((emotionsTimer / 70) * 10))), Perc(4f), Perc(4f)), emotionsTextures[(int)emotionsInt]);
            }
        }
    }
    /// <summary>
    /// Returns how much of the allowed wait has been used, as waitingTimer divided by
    /// maxWaitingTimer.
    /// </summary>
    public float GetTime()
    {
        return waitingTimer / maxWaitingTimer;
    }
    /// <summary>
    /// Returns the raw waitingTimer value without scaling.
    /// </summary>
    public float GetFullTime()
    {
        return waitingTimer;
    }
    /// <summary>
    /// Stores the type only. No order or texture is rebuilt here.
    /// </summary>
    public void SetItemType(ItemTypes _type)
    {
        this.itemType = _type;
    }
    /// <summary>
    /// List.Find takes the first faction entry whose enum matches, or the default value when none
    /// does. factionSet becomes true in both cases.
    /// </summary>
    public void SetFaction(FactionsEnum _faction)
    {
        this.faction = Singleton<FactionScript>.Instance.factions.Find(x => x.faction == _faction);
        factionSet = true;
    }
}
