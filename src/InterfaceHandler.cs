/*
 * Drives the game's on-screen interface as a scene-wide singleton. It fills resource, faction and
 * day counters, sets the modifier or season icon, shows popups, switches speed buttons and runs
 * the end, death and fair screens. It also manages a strip of order cards and a paged equipment
 * panel. Order cards live in `orderList` (all cards) and `shownList` (cards that pass the filter,
 * in display order). `AddOrder` and the `Spawn*` helpers add cards, a real-time coroutine prunes
 * expired ones, and `SortOrderList` renumbers them. Nearly every transition is a DOTween fade or
 * move with `SetUpdate(true)`, so it also runs while game time is slowed or stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;
using System.Linq;
using UnityEngine.EventSystems;

public class InterfaceHandler : SerializedSingleton<InterfaceHandler>
{
    /// <summary>
    /// Counter per resource type. A type with no entry here is never displayed, because
    /// `SetResourcesAmount` quietly skips it.
    /// </summary>
    [SerializeField] Dictionary<ResourcesType, TMP_Text> resourcesCounters;
    [SerializeField] Dictionary<FactionsEnum, TMP_Text> factionsCounters;
    /// <summary>
    /// Material per global modifier title. `GetModifierMaterial` returns null for a title with no
    /// entry, which clears the icon's material.
    /// </summary>
    [SerializeField] Dictionary<GlobalTitles, Material> modifierMaterials;
    [SerializeField] TMP_Text daysCounter;
    [SerializeField] Image modifierTexture;
    /// <summary>
    /// Indexed by the current season's `SeasonID`, so it needs an entry for every ID the seasons
    /// handler can return.
    /// </summary>
    [SerializeField] List<Sprite> seasonTextures;

    [SerializeField] Image popupBackground;
    [SerializeField] TMP_Text popupText;

    [SerializeField] CanvasGroup mainCanvas;
    [SerializeField] CanvasGroup modifierInfoCanvas;
    [SerializeField] CanvasGroup buildingPanel;
    [SerializeField] CanvasGroup constructionPanel;

    [SerializeField] Image modifierInfoIcon;
    [SerializeField] TMP_Text modifierInfoText;

    /// <summary>
    /// Parallel to `speedButtonsPressed`: index i in both lists is the same speed. `SetTime` hides
    /// the button and shows its pressed image.
    /// </summary>
    [SerializeField] List<Button> speedButtons;
    [SerializeField] List<Image> speedButtonsPressed;
    /// <summary>
    /// The speed button chosen last. `SetTime` compares against it so that choosing the current
    /// speed again changes nothing.
    /// </summary>
    Button selectedButton;

    [SerializeField] Image forbiddenBuilding;
    [SerializeField] Image forbiddenShop;
    [SerializeField] Image forbiddenDesign;

    [SerializeField] GameObject resourcesGroup;
    [SerializeField] GameObject factionsGroup;
    [SerializeField] CanvasGroup factionsBackground;
    [SerializeField] List<Sprite> factionsForegrounds;

    [SerializeField] List<Button> factionsButtons;

    /// <summary>
    /// Refilled from the whole scene on every `UISwitcher` call; nothing else reads these lists.
    /// </summary>
    List<CanvasGroup> allInterface;
    List<TMP_Text> allTexts;

    [SerializeField] Image resourcesBlack;

    [SerializeField] Arrow arrow;
    [SerializeField] Arrow arrowUpper;

    //OnGUI section
    [SerializeField] GUISkin main = null;
    [SerializeField] Texture2D background = null;
    /// <summary>
    /// Read by `OnGUI` every frame. While this is true and `final` is false, the immediate-mode
    /// popup is drawn with the stored text and sizes.
    /// </summary>
    bool popupGUIShown = false;
    [SerializeField] string popupGUIText;
    float popupSizeX;
    float popupSizeY;

    /// <summary>
    /// Returns `rate` percent of the shorter screen side. For example, at 1920x1080 `Perc(2.25)`
    /// gives 1080 / 100 * 2.25 = 24.3.
    /// </summary>
    public static float Perc(float rate)
    {
        return ((Screen.height > Screen.width) ? Screen.width : Screen.height) / 100f * rate;
    }

    /// <summary>
    /// Set by every end-of-run screen. Once true, `OnGUI` stops drawing the GUI popup.
    /// </summary>
    public bool final = false;
    public Image blackFade;
    [SerializeField] TMP_Text finalText;
    [SerializeField] TMP_Text finalButtonText;
    [SerializeField] TMP_Text finalQuitText;
    [SerializeField] TMP_Text deathText;
    [SerializeField] TMP_Text deathButtonText;
    [SerializeField] TMP_Text deathQuitText;

    public CanvasGroup finalCanvas;
    public CanvasGroup deathCanvas;
    [SerializeField] Image deathArt;
    [SerializeField] Sprite imprisonmentArt;

    [SerializeField] SmithUI smithUI;
    [SerializeField] ModifiersUI modifierPrefab;

    [Header("Order list")]
    [SerializeField] bool orderPanel;
    [SerializeField] bool filter;
    [SerializeField] Image tape;
    [SerializeField] CanvasGroup closeTape;
    [SerializeField] RectTransform ordersList;
    [SerializeField] OrderWindowUI orderPrefab;
    /// <summary>
    /// `orderList` owns every order card. `shownList` is the subset passing `orderFilter`, and its
    /// order is the on-screen order that priorities are numbered from.
    /// </summary>
    [SerializeField] List<OrderWindowUI> orderList;
    [SerializeField] List<OrderWindowUI> shownList;
    /// <summary>
    /// Carousel position in `shownList` used by `MoveLeft` and `MoveRight` when more than five
    /// cards pass the filter.
    /// </summary>
    [SerializeField] int orderIndex;

    [SerializeField] List<Button> filterButtons;
    [SerializeField] List<GameObject> openFilterButtons;
    [SerializeField] RectTransform filterList;
    [SerializeField] OrderFilter orderFilter;

    [Header("Equipment")]
    [SerializeField] CanvasGroup equipmentCanvas;
    [SerializeField] RectTransform equipmentList;
    [SerializeField] RectTransform workersList;
    [SerializeField] InstrumentChoiceUI equipmentPrefab;
    /// <summary>
    /// Cards on the current equipment page only. `boughtEquipment` is rebuilt from `GameHandler`
    /// equipment whose count is above zero.
    /// </summary>
    List<InstrumentChoiceUI> equipmentUIList = new List<InstrumentChoiceUI>();
    List<Equipment> boughtEquipment = new List<Equipment>();
    /// <summary>
    /// Pending equipment choice. `ChooseEquipment` sets it and the parameterless `SetEquipment`
    /// hands it to `worker`.
    /// </summary>
    Equipment tmpEq;
    [SerializeField] WorkerEquipmentUI workerEquipmentPrefab;
    List<WorkerEquipmentUI> workerUIList = new List<WorkerEquipmentUI>();
    /// <summary>
    /// Smith the equipment panel targets. It starts as the chosen smith in `OpenSmithEquipment` and
    /// `SetWorker` can replace it.
    /// </summary>
    SmithScript worker;

    //Smith tab section
    [SerializeField] CanvasGroup booksPanel;

    [SerializeField] TMP_Text pageText;

    [SerializeField] TMP_Text saveText;
    [SerializeField] CanvasGroup saveDone;

    /// <summary>
    /// Zero-based page indexes: five equipment cards per page, three workers per page.
    /// </summary>
    int equipmentPage;
    int workersPage;

    public bool EquipmentOpen()
    {
        // Scenes without an equipment canvas report it as closed.
        if (equipmentCanvas == null)
        {
            return false;
        }

        return equipmentCanvas.gameObject.activeSelf;
    }

    public bool CanBeShown()
    {
        // The inverse of `EquipmentOpen`. With no equipment canvas assigned, other UI may always
        // be shown.
        if (equipmentCanvas == null)
        {
            return true;
        }

        return !equipmentCanvas.gameObject.activeSelf;
    }

    public void ClearOrderList()
    {
        // Only empties both lists. The card GameObjects themselves are not destroyed here.
        orderList.Clear();
        shownList.Clear();
    }

    /// <summary>
    /// Starts the counters and order timer first, then splits on whether a save was loaded. For a
    /// save it restores the HUD, smith panel and forbidden icons from the current modifier, then
    /// adds quest cards after a delay. For a new game it only rereads the day count after the same
    /// delay.
    /// </summary>
    private void Start()
    {
        // `SetDays(0)` shows the day count held by the day/night handler rather than a literal
        // zero.
        SetDays(0);
        // Speed index 1 is selected at start. `selectedButton` is still null here, so the speed is
        // always applied.
        SetTime(1);
        SwitchFactions(0);
        // Starts the self-restarting loop that expires order cards once per real second.
        StartCoroutine(UpdateOrderList());

        if (GameHandler.Instance.isSave)
        {
            ActivateUI(true);
            OpenSmith(GameHandler.Instance.chosenSmith);
            ForbidBuilding(SerializedSingleton<DayNightHandler>.Instance.currentModifier.BuildingForbidden());
            ForbidMarket(SerializedSingleton<DayNightHandler>.Instance.currentModifier.TradingForbidden());
            ForbidDesign(SerializedSingleton<DayNightHandler>.Instance.currentModifier.DesignForbidden());
            StartCoroutine(UniqueItemsLoad());
        }
        else
        {
            StartCoroutine(AfterLoad());
        }
    }

    IEnumerator UniqueItemsLoad()
    {
        // The short wait lets quests and unique items finish loading before cards are built from
        // them.
        yield return new WaitForSeconds(0.11f);
        // A quest with a unique item and no card gets one, unless a card already carries a unique
        // item of the same name. `hasCard` is set in both cases, so a quest is never handled
        // twice.
        foreach (BookEntity q in SerializedSingleton<QuestsHandler>.Instance.currentQuests)
            if (GameHandler.Instance.GetUniqueItem(q.ID) != null && !q.hasCard)
            {
                if (!orderList.Exists(x => x.uniqueItem.name == GameHandler.Instance.GetUniqueItem(q.ID).name))
                {
                    SpawnItemWindow(q.ID, null);
                }

                q.hasCard = true;
            }

    }

    IEnumerator AfterLoad()
    {
        // Rereads the day count once other start-up work has had a frame or so to set it.
        yield return new WaitForSeconds(0.11f);
        SetDays(0);
    }

    /// <summary>
    /// Collects the cards whose `UpdateTimer` reports expiry, then removes them in a second pass,
    /// because removing from `orderList` inside its own `foreach` would throw. Only removing a
    /// shown card triggers renumbering.
    /// </summary>
    IEnumerator UpdateOrderList()
    {
        List<OrderWindowUI> listA = new List<OrderWindowUI>();
        foreach (OrderWindowUI w in orderList)
        {
            if (w != null && w.UpdateTimer())
            {
                listA.Add(w);
            }
        }
        foreach (OrderWindowUI w in listA)
        {
            orderList.Remove(w);
            if (shownList.Contains(w))
            {
                shownList.Remove(w);
                Destroy(w.gameObject);
                SortOrderList(null, true);
            }
            else
            {
                Destroy(w.gameObject);
            }
        }

        // Real-time wait, so cards keep expiring while the game's time scale is zero.
        yield return new WaitForSecondsRealtime(1f);
        // Each pass starts a fresh coroutine and then ends, which keeps one loop alive for the
        // life of the object.
        StartCoroutine(UpdateOrderList());
    }

    public void SetDays(int _value = 0)
    {
        // A positive value is shown as given. Zero or a negative value shows the current day count
        // and, under the NONE modifier, refreshes the season icon.
        if (_value > 0)
        {
            daysCounter.text = _value.ToString();
            return;
        }
        daysCounter.text = SerializedSingleton<DayNightHandler>.Instance.Days.ToString();
        if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.NONE)
        {
            // The season sprite is picked by `SeasonID` position in `seasonTextures`.
            SetModifierTexture(seasonTextures[SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID]);
        }
    }
    /// <summary>
    /// Under the NONE modifier the icon shows the current season's sprite. Any other modifier shows
    /// its own texture.
    /// </summary>
    public void SetModifierTexture()
    {
        if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle() == GlobalTitles.NONE)
        {
            SetModifierTexture(seasonTextures[SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID]);
            return;
        }
        SetModifierTexture(SerializedSingleton<DayNightHandler>.Instance.currentModifier.modifierTexture);
    }

    public void SetModifierTexture(Sprite _modifier)
    {
        modifierTexture.sprite = _modifier;
        // The material always follows the current modifier's title, even when the sprite passed in
        // is a season sprite.
        modifierTexture.material = GetModifierMaterial(SerializedSingleton<DayNightHandler>.Instance.currentModifier.GetTitle());
    }

    Material GetModifierMaterial(GlobalTitles _title)
    {
        Material _material = null;
        // Logs only when a material is found. A miss returns null without a message.
        if (modifierMaterials.TryGetValue(_title, out _material))
        {
            Debug.Log(string.Format("Material {0} found for {1}", _material, _title));
        }
        return _material;
    }

    /// <summary>
    /// Formats the counter as "amount/max" unless the type is COINS or max is zero or less. For
    /// example, 12 and 50 give "12/50", while coins 12 with max 50 give "12".
    /// </summary>
    public void SetResourcesAmount(ResourcesType _type, int _amount, int _maxAmount)
    {
        TMP_Text text;
        if (resourcesCounters.TryGetValue(_type, out text))
        {
            if (_type != ResourcesType.COINS && _maxAmount > 0)
            {
                text.text = _amount + "/" + _maxAmount;
            }
            else
            {
                text.text = _amount.ToString();
            }
        }
    }

    public void SetFactionAmount(Faction _faction)
    {
        // Faction counters are not updated in the Tutorial scene.
        Scene _scene = SceneManager.GetActiveScene();
        if (_scene.name != "Tutorial")
        {
            TMP_Text text;
            if (factionsCounters.TryGetValue(_faction.faction, out text))
            {
                text.text = _faction.Fame.ToString();
                // Only these three factions change colour: a fame of 15 turns red and 16 turns
                // white. Other factions keep whatever colour their text already has.
                if (_faction.faction == FactionsEnum.ENGLAND || _faction.faction == FactionsEnum.FRANCE || _faction.faction == FactionsEnum.SULTANATE)
                {
                    if (_faction.Fame <= 15)
                    {
                        text.color = Color.red;
                    }
                    else
                    {
                        text.color = Color.white;
                    }
                }
            }
        }
    }

    public void SetArrowBuilding()
    {
        // Points the tutorial arrow down at the building-forbidden icon.
        arrow.SetPosition(forbiddenBuilding.rectTransform, ArrowType.DOWN);
    }

    public void SetArrowPrestige()
    {
        TMP_Text text;
        // Does nothing when no counter is mapped to REKNOWN. Otherwise it darkens the resource bar
        // and points the upper arrow at that counter.
        if (resourcesCounters.TryGetValue(ResourcesType.REKNOWN, out text))
        {
            resourcesBlack.gameObject.SetActive(true);
            arrowUpper.SetPosition(text.rectTransform, ArrowType.UP);
        }
    }

    public void DisableArrowPrestige()
    {
        // Reverses `SetArrowPrestige`: hides the dark overlay and the upper arrow.
        resourcesBlack.gameObject.SetActive(false);
        arrowUpper.Disable();
    }

    /// <summary>
    /// Toggles the tabs by asking the one-argument overload for the tab that is currently hidden.
    /// </summary>
    public void SwitchFactions()
    {
        if (factionsGroup.gameObject.activeSelf)
        {
            SwitchFactions(0);
        }
        else
        {
            SwitchFactions(1);
        }
    }

    /// <summary>
    /// Fades the tab background out over 0.1s, then swaps the groups, disables the button of the
    /// tab now showing and snaps alpha back to 1 with a zero-length fade. `DOKill` first cancels a
    /// previous switch still in progress, along with its completion callback.
    /// </summary>
    public void SwitchFactions(int _type)
    {
        factionsBackground.DOKill();
        factionsBackground.DOFade(0f, 0.1f).SetUpdate(true).OnComplete(() =>
        {
            switch (_type)
            {
                case 0:
                    factionsGroup.gameObject.SetActive(false);
                    resourcesGroup.gameObject.SetActive(true);
                    factionsButtons[0].interactable = false;
                    factionsButtons[1].interactable = true;
                    break;
                case 1:
                    resourcesGroup.gameObject.SetActive(false);
                    factionsGroup.gameObject.SetActive(true);
                    factionsButtons[1].interactable = false;
                    factionsButtons[0].interactable = true;
                    break;
            }

            // `_type` also indexes `factionsForegrounds`, so entries 0 and 1 must exist.
            factionsBackground.GetComponent<Image>().sprite = factionsForegrounds[_type];
            factionsBackground.DOFade(1f, 0f).SetUpdate(true);
        });
    }

    /// <summary>
    /// Does nothing while a dialogue is open. With `_showGUI` it only stores values for `OnGUI`,
    /// where the sizes are treated as screen percentages through `Perc`. Otherwise the sizes become
    /// the pixel `sizeDelta` of the uGUI popup, which fades in over 0.25s.
    /// </summary>
    public void OpenPopup(string _text, float _sizeX, float _sizeY, bool _right, bool _up, bool _showGUI, bool _scaled = false)
    {
        if (!GameHandler.Instance.IsDialogueOpen())
        {
            if (_showGUI)
            {
                popupGUIShown = true;
                popupGUIText = _text;
                popupSizeX = _sizeX;
                popupSizeY = _sizeY;
            }
            else
            {
                float timer = 0.25f;
                popupBackground.gameObject.SetActive(true);
                // The popup component receives the side flags before resizing and fading begin.
                popupBackground.GetComponent<PopupScript>().InitializePopup(_right, _up);
                popupBackground.rectTransform.sizeDelta = new Vector2(_sizeX, _sizeY);
                popupBackground.DOKill();
                popupBackground.DOFade(1f, timer).SetUpdate(true);

                popupText.DOFade(1f, timer).SetUpdate(true);
                popupText.text = _text;
                // `_scaled` selects a 28pt font instead of 24pt.
                if (_scaled)
                {
                    popupText.fontSize = 28f;
                }
                else
                {
                    popupText.fontSize = 24f;
                }
            }
        }
    }

    public void ClosePopup(float _duration = 0.15f, bool _showGUI = false)
    {
        // Clears the GUI popup at once. The uGUI popup fades over `_duration` and is deactivated
        // only when its fade completes.
        popupGUIShown = false;
        popupBackground.DOKill();
        popupText.DOFade(0f, _duration).SetUpdate(true);
        popupBackground.DOFade(0f, _duration).SetUpdate(true).
            OnComplete(() =>
            {
                popupBackground.gameObject.SetActive(false);
                return;
            });
    }

    public void OpenModifierInfo(string _text, Sprite _modifierInfoIcon)
    {
        modifierInfoCanvas.gameObject.SetActive(true);
        modifierInfoCanvas.DOKill();
        modifierInfoCanvas.DOFade(1f, 0.25f).SetUpdate(true);
        if (_modifierInfoIcon == null)
        {
            // A null icon falls back to the current season's sprite.
            modifierInfoIcon.sprite = seasonTextures[SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID];
        }
        else
        {
            modifierInfoIcon.sprite = _modifierInfoIcon;
        }
        // Carriage returns are stripped so text with Windows line endings doesn't render extra
        // breaks.
        modifierInfoText.text = _text.Replace("\r", "");
    }

    public void CloseModifierInfo()
    {
        modifierInfoCanvas.DOKill();
        modifierInfoCanvas.DOFade(0f, 0.15f).SetUpdate(true);
        modifierInfoCanvas.DOFade(0f, 0.15f).SetUpdate(true).OnComplete(()
            =>
        {
            // The canvas stays active until its fade finishes, then is disabled.
            modifierInfoCanvas.gameObject.SetActive(false);
            return;
        });
    }

    public void ActivateUI(bool _active = true)
    {
        // Does nothing when no main canvas is assigned. The popup is always closed first, so it
        // doesn't remain over a canvas that is fading.
        if (mainCanvas != null)
        {
            ClosePopup(0.1f);
            mainCanvas.DOKill();
            // Showing activates the canvas before its 0.5s fade-in. Hiding deactivates it only
            // after the fade-out completes.
            if (_active)
            {
                mainCanvas.gameObject.SetActive(true);
                mainCanvas.DOFade(1f, 0.5f).SetUpdate(true);
            }
            else
            {
                mainCanvas.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(()
                    =>
                {
                    mainCanvas.gameObject.SetActive(false);
                    return;
                });
            }
        }
    }

    /// <summary>
    /// Same fade-and-toggle pattern as `ActivateUI`, applied to the construction panel, and a no-op
    /// without one.
    /// </summary>
    public void ActivateConstructionPanel(bool _active)
    {
        if (constructionPanel != null)
        {
            constructionPanel.DOKill();
            if (_active)
            {
                constructionPanel.gameObject.SetActive(true);
                constructionPanel.DOFade(1f, 0.5f).SetUpdate(true);
            }
            else
            {
                constructionPanel.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(()
                    =>
                {
                    constructionPanel.gameObject.SetActive(false);
                    return;
                });
            }
        }
    }

    public bool IsConstructionOpen()
    {
        if (constructionPanel == null)
        {
            return false;
        }

        return constructionPanel.gameObject.activeSelf;
    }

    public bool MenusOpen()
    {
        // In the Tutorial scene or at the fair this always reports false. Elsewhere only the
        // modifier-info window counts as an open menu.
        if (SceneManager.GetActiveScene().name == "Tutorial" || GameHandler.Instance.IsFair())
        {
            return false;
        }

        return modifierInfoCanvas.gameObject.activeSelf;
    }

    public void ActivateCanvas(bool _active)
    {
        // The building panel never changes state during the fair, nor when it is unassigned.
        if (!GameHandler.Instance.IsFair() && buildingPanel != null)
        {
            buildingPanel.DOKill();
            if (_active)
            {
                buildingPanel.gameObject.SetActive(true);
                buildingPanel.DOFade(1f, 0.5f).SetUpdate(true);
            }
            else
            {
                buildingPanel.DOFade(0f, 0.5f).SetUpdate(true).OnComplete(()
                    =>
                {
                    buildingPanel.gameObject.SetActive(false);
                    return;
                });
            }
        }
    }

    public void SetTime(int _time)
    {
        // A speed above the last button is clamped to it. For example, with four buttons a request
        // for 7 becomes 3.
        if (_time > speedButtons.Count - 1)
            _time = speedButtons.Count - 1;
        // Re-selecting the current speed neither calls `GameHandler` nor changes the buttons.
        if (selectedButton != speedButtons[_time])
        {
            GameHandler.Instance.SetTime(_time);
            EventSystem.current.SetSelectedGameObject(speedButtons[_time].gameObject);
            selectedButton = speedButtons[_time];
            // The visual swap applies only when pressed images exist. All buttons are reset first,
            // then the chosen one is replaced by its pressed image.
            if (speedButtonsPressed != null && speedButtonsPressed.Count > 0)
            {
                foreach (Button b in speedButtons)
                {
                    b.gameObject.SetActive(true);
                }
                foreach (Image i in speedButtonsPressed)
                {
                    i.gameObject.SetActive(false);
                }
                speedButtons[_time].gameObject.SetActive(false);
                speedButtonsPressed[_time].gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Refreshes only the market lock from the modifier currently active in the day/night handler.
    /// </summary>
    public void SetTradingPermissions()
    {
        ForbidMarket(SerializedSingleton<DayNightHandler>.Instance.currentModifier.TradingForbidden());
    }

    /// <summary>
    /// Building and design locks come from the passed modifier. The market lock is read from the
    /// day/night handler's current modifier.
    /// </summary>
    public void SetPermissions(GlobalModifier _modifier)
    {
        ForbidBuilding(_modifier.BuildingForbidden());
        ForbidMarket(SerializedSingleton<DayNightHandler>.Instance.currentModifier.TradingForbidden());
        ForbidDesign(_modifier.DesignForbidden());
    }

    public void ForbidBuilding(bool _forbidden)
    {
        // Each forbid method is a no-op when its icon isn't assigned.
        if (forbiddenBuilding != null)
        {
            forbiddenBuilding.gameObject.SetActive(_forbidden);
        }
    }
    public void ForbidMarket(bool _forbidden)
    {
        if (forbiddenShop != null)
        {
            forbiddenShop.gameObject.SetActive(_forbidden);
        }
    }
    public void ForbidDesign(bool _forbidden)
    {
        if (forbiddenDesign != null)
        {
            forbiddenDesign.gameObject.SetActive(_forbidden);
        }
    }


    public void UISwitcher(bool _disabled)
    {
        // Both lists are rebuilt from `FindObjectsOfType`, which by default finds only active
        // objects, so objects inactive at call time are left unchanged.
        allInterface = FindObjectsOfType<CanvasGroup>().ToList();
        allTexts = FindObjectsOfType<TMP_Text>().ToList();

        foreach (CanvasGroup c in allInterface)
        {
            // Canvas groups are hidden through alpha only; they stay active and keep their raycast
            // settings.
            c.alpha = _disabled ? 0 : 1;
        }
        foreach (TMP_Text t in allTexts)
        {
            t.enabled = !_disabled;
        }
    }

    //TUTORIAL

    public void FinishFatherTutorial()
    {
        // Closes menus and returns to building mode, then blocks the GUI popup through `final`.
        // After a 3.5s fade of the final canvas it loads the Tutorial scene in campaign mode and
        // SampleScene otherwise.
        GameHandler.Instance.menuOpen = false;
        GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING, true);

        final = true;
        finalCanvas.gameObject.SetActive(true);

        finalCanvas.DOFade(1f, 3.5f).SetUpdate(true).OnComplete(() =>
        {
            if (GameHandler.Instance.campaign)
                SceneManager.LoadScene("Tutorial");
            else
                SceneManager.LoadScene("SampleScene");
        });

    }

    public void LoadMenu()
    {
        // Loads MenuScene directly, without any fade.
        SceneManager.LoadScene("MenuScene");
    }

    public void FinishDemo()
    {
        // Ends the run: closes menus, pauses audio and passes the three final texts through `L.G`.
        // The black fade runs for 3.5s before the final canvas fades in over 1s.
        GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING, true);
        SerializedSingleton<AudioController>.Instance.FinalPause();

        blackFade.gameObject.SetActive(true);
        finalText.text = L.G(finalText.text);
        finalButtonText.text = L.G(finalButtonText.text);
        finalQuitText.text = L.G(finalQuitText.text);
        final = true;

        blackFade.DOFade(1f, 3.5f).SetUpdate(true).OnComplete(() =>
        {
            finalCanvas.gameObject.SetActive(true);
            finalCanvas.DOFade(1f, 1f).SetUpdate(true);
        });
    }

    public void LoadFair()
    {
        // After the 3.5s black fade, the first smith is saved with ES3 before the fair scene
        // loads. Before day 39 it loads Fair; from day 39 on it loads Fair2, so day 38 gives Fair
        // and day 39 gives Fair2.
        final = true;

        blackFade.gameObject.SetActive(true);

        blackFade.DOFade(1f, 3.5f).SetUpdate(true).OnComplete(() =>
        {
            ES3.Save<SmithScript>("ArthurFair", GameHandler.Instance.smiths[0]);
            if (SerializedSingleton<DayNightHandler>.Instance.Days < 39)
                SceneManager.LoadSceneAsync("Fair");
            else
                SceneManager.LoadSceneAsync("Fair2");
        });
    }

    /// <summary>
    /// Closes menus, turns the fair art off and pauses audio, then fades the final canvas straight
    /// in with no black fade.
    /// </summary>
    public void FinishFair()
    {
        GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING, true);
        SerializedSingleton<FairArtsController>.Instance.SetArt(false);
        SerializedSingleton<AudioController>.Instance.FinalPause();

        final = true;

        finalCanvas.gameObject.SetActive(true);
        finalCanvas.DOFade(1f, 1f).SetUpdate(true);
    }


    /// <summary>
    /// Shows the death canvas with its texts passed through `L.G`. Unlike `Death`, it neither sets
    /// `final` nor runs the black fade.
    /// </summary>
    public void FinishChapter()
    {
        deathCanvas.gameObject.SetActive(true);
        deathText.text = L.G(deathText.text);
        deathButtonText.text = L.G(deathButtonText.text);
        deathQuitText.text = L.G(deathQuitText.text);
        deathCanvas.DOFade(1f, 1f).SetUpdate(true);
    }

    public void Death(bool prison = false)
    {
        GameHandler.Instance.CloseAll(GameHandler.GameModes.BUILDING, true);
        SerializedSingleton<AudioController>.Instance.FinalPause();

        blackFade.gameObject.SetActive(true);
        deathText.text = L.G(deathText.text);
        deathButtonText.text = L.G(deathButtonText.text);
        deathQuitText.text = L.G(deathQuitText.text);
        final = true;

        // Only imprisonment changes the art. An ordinary death keeps whatever sprite `deathArt`
        // already has.
        if (prison)
        {
            deathArt.sprite = imprisonmentArt;
        }

        // A PlayerPrefs flag per kind of ending persists across sessions. The first prison ending
        // only sets the flag, and every later one finds it set and grants the achievement. Deaths
        // are counted the same way under their own flag.
        if (prison)
        {
            if (PlayerPrefs.GetInt("prison", 0) == 1)
            {
                GameHandler.Instance.GiveAchievement("DumbDeath");
            }
            PlayerPrefs.SetInt("prison", 1);
        }
        else
        {
            if (PlayerPrefs.GetInt("death", 0) == 1)
            {
                GameHandler.Instance.GiveAchievement("DumbDeath");
            }

            PlayerPrefs.SetInt("death", 1);
        }

        // The death screen appears only after a 2s black fade.
        blackFade.DOFade(1f, 2f).SetUpdate(true).OnComplete(() =>
        {
            deathCanvas.gameObject.SetActive(true);
            deathCanvas.DOFade(1f, 1f).SetUpdate(true);
        });
    }

    //On GUI Section
    void OnGUI()
    {
        // A depth of -1 draws this GUI above default-depth GUI. The popup is drawn only when
        // requested through `OpenPopup` and no end screen is up.
        GUI.depth = -1;
        if (popupGUIShown && !final)
        {
            GUI.skin = main;

            main.label.alignment = TextAnchor.UpperLeft;
            main.label.normal.textColor = Color.white;
            // Font size scales with the screen. For example, at 1080 pixels on the short side it
            // is floor(24.3) = 24.
            main.label.fontSize = Mathf.FloorToInt(Perc(2.25f));

            // The stored sizes are percentages of the short screen side, converted to pixels here.
            UI.DrawPanel(Perc(popupSizeX), Perc(popupSizeY), popupGUIText, background, true);
        }
    }

    /// <summary>
    /// Fades the notice in over 0.5s, holds it for 1.5s with a fade to the same alpha, then fades
    /// it out over 1s. The object is left active at zero alpha.
    /// </summary>
    public void OpenSaveDone()
    {
        saveText.text = L.G("SaveDone");

        saveDone.gameObject.SetActive(true);
        saveDone.DOFade(1f, 0.5f).SetUpdate(true).OnComplete(() =>
        {
            saveDone.DOFade(1f, 1.5f).SetUpdate(true).OnComplete(() =>
            {
                saveDone.DOFade(0f, 1f).SetUpdate(true);
            });
        });
    }

    /// <summary>
    /// Rebuilds the smith panels from scratch: the trait card with a full timer goes first, then
    /// one card per modifier. Book modifiers go to the books panel and the rest to the modifier
    /// panel, each timer filled by duration divided by max duration. Any exception is caught and
    /// dropped, so this method never throws to its caller.
    /// </summary>
    public void OpenSmith(SmithScript _smith)
    {
        try { 
        smithUI.OpenSmith(_smith);

            // `Destroy` takes effect at the end of the frame, so iterating children while
            // destroying them is fine.
            foreach (Transform t in smithUI.modifierPanel)
            {
                Destroy(t.gameObject);
            }
            foreach (Transform t in smithUI.booksPanel)
            {
                Destroy(t.gameObject);
            }

            ModifiersUI perk = Instantiate(modifierPrefab, smithUI.modifierPanel);
            perk.SetPicture(_smith.trait.texture, _smith.trait.description);
            perk.UpdateTimer(1f);
            for (int i = 0; i < _smith.modifiers.Count; i++)
            {
                ModifiersUI mod;
                if (_smith.modifiers[i].IsBook())
                {
                    mod = Instantiate(modifierPrefab, smithUI.booksPanel);
                }
                else
                {
                    mod = Instantiate(modifierPrefab, smithUI.modifierPanel);
                }
                mod.SetPicture(_smith.modifiers[i].texture, _smith.modifiers[i].ToString());
                mod.UpdateTimer(_smith.modifiers[i].duration / _smith.modifiers[i].maxDuration);
            }
        }
        catch
        {
        }
    }

    public void FocusOnPlayer()
    {
        // The camera moves to the chosen smith only when no interface is open.
        if (!GameHandler.Instance.InterfaceOpen())
        {
            CameraController.Instance.StartMoving((Vector2)GameHandler.Instance.chosenSmith.transform.position);
        }
    }

    public void FireSmith()
    {
        // Asks `GameHandler` for confirmation only when the chosen smith can be fired.
        if (GameHandler.Instance.chosenSmith.CanFire())
        {
            GameHandler.Instance.OrderConfirmation(null, 3);
        }
    }

    /// <summary>
    /// Ignored in the Tutorial scene. If `GameHandler` holds no item with this owner, name and
    /// type, a new card is spawned. Otherwise the matching card's count is raised, and if no card
    /// matches, the resulting exception spawns a card instead. Quest cards and a bought-item card
    /// may follow, and the strip is renumbered at the end.
    /// </summary>
    public void AddOrder(Item _item, Sprite _portrait = null)
    {
        if (SceneManager.GetActiveScene().name != "Tutorial")
        {
            if (GameHandler.Instance.items.Find(x => x.owner == _item.owner && x.name == _item.name && x.type == _item.type) == null)
            {
                SpawnWindow(_item, _portrait);
            }
            else
            {
                try
                {
                    orderList.Find(x => x.item.owner == _item.owner && x.item.name == _item.name && x.item.type == _item.type).AddCount();
                }
                catch
                {
                    Debug.Log(string.Format("Unable to add count for {0}", _item.name));
                    SpawnWindow(_item, _portrait);
                }
            }

            // Same quest pass as `UniqueItemsLoad`: at most one card per quest, and none if a card
            // for that unique item already exists.
            foreach (BookEntity q in SerializedSingleton<QuestsHandler>.Instance.currentQuests)
            {
                if (GameHandler.Instance.GetUniqueItem(q.ID) != null && q.hasCard == false)
                {
                    if (!orderList.Exists(x => x.uniqueItem.name == GameHandler.Instance.GetUniqueItem(q.ID).name))
                    {
                        SpawnItemWindow(q.ID, _portrait);
                    }
                    q.hasCard = true;
                }
            }

            // A non-empty `boughtItem` adds a second, separate card for the bought item.
            if (_item.boughtItem != null && _item.boughtItem != string.Empty)
            {
                SpawnItemWindow(_item, _portrait);
            }
            SortOrderList(null, true);
        }
    }

    /// <summary>
    /// Every card joins `orderList`. Only cards passing the current filter join `shownList`, and
    /// once more than five are shown each new card is hidden. While the strip is closed the card is
    /// also made transparent and inactive. When the strip is open, the layout group a drag may have
    /// disabled is turned back on.
    /// </summary>
    private void SpawnWindow(Item _item, Sprite _portrait)
    {
        OrderWindowUI window = Instantiate(orderPrefab, ordersList);
        if (_portrait != null)
        {
            window.SetPicture(_portrait);
        }
        window.SetOrder(_item);
        orderList.Add(window);
        if (window.IsFit(orderFilter))
        {
            shownList.Add(window);
        }
        else
        {
            window.gameObject.SetActive(false);
        }
        if (shownList.Count > 5)
        {
            window.gameObject.SetActive(false);
        }
        else
        {
            if (shownList.Contains(window))
            {
                window.gameObject.SetActive(true);
            }
        }
        if (!orderPanel)
        {
            window.GetComponent<CanvasGroup>().alpha = 0f;
            window.gameObject.SetActive(false);
        }
        else
        {
            if (!ordersList.GetComponent<HorizontalLayoutGroup>().enabled)
            {
                ordersList.GetComponent<HorizontalLayoutGroup>().enabled = true;
            }
        }
    }

    /// <summary>
    /// Card for an item's bought part, created with -1 as the second `SetOrder` argument. Unlike
    /// `SpawnWindow`, it doesn't consult `orderPanel`.
    /// </summary>
    private void SpawnItemWindow(Item _item, Sprite _portrait)
    {
        OrderWindowUI window = Instantiate(orderPrefab, ordersList);
        if (_portrait != null)
        {
            window.SetPicture(_portrait);
        }
        window.SetOrder(_item.boughtItem, -1);
        orderList.Add(window);
        if (window.IsFit(orderFilter))
        {
            shownList.Add(window);
        }
        else
        {
            window.gameObject.SetActive(false);
        }
        if (shownList.Count > 5)
        {
            window.gameObject.SetActive(false);
        }
        else
        {
            if (shownList.Contains(window))
            {
                window.gameObject.SetActive(true);
            }
        }
        if (!ordersList.GetComponent<HorizontalLayoutGroup>().enabled)
        {
            ordersList.GetComponent<HorizontalLayoutGroup>().enabled = true;
        }
    }

    /// <summary>
    /// Quest card with an empty name and the quest ID. Filtering, the five-card limit and the
    /// layout reset follow `SpawnItemWindow(Item)`.
    /// </summary>
    private void SpawnItemWindow(int _questID, Sprite _portrait)
    {
        OrderWindowUI window = Instantiate(orderPrefab, ordersList);
        if (_portrait != null)
        {
            window.SetPicture(_portrait);
        }
        window.SetOrder(string.Empty, _questID);
        orderList.Add(window);
        if (window.IsFit(orderFilter))
        {
            shownList.Add(window);
        }
        else
        {
            window.gameObject.SetActive(false);
        }
        if (shownList.Count > 5)
        {
            window.gameObject.SetActive(false);
        }
        else
        {
            if (shownList.Contains(window))
            {
                window.gameObject.SetActive(true);
            }
        }
        if (!ordersList.GetComponent<HorizontalLayoutGroup>().enabled)
        {
            ordersList.GetComponent<HorizontalLayoutGroup>().enabled = true;
        }
    }

    /// <summary>
    /// Has three modes. Given a window, it swaps with a shown card of equal priority, or otherwise
    /// re-lays all shown cards by priority. With no window and `preventPriorities`, it sorts
    /// `shownList` and rebuilds sibling order. With neither, it numbers the active children in
    /// their existing order.
    /// </summary>
    public void SortOrderList(OrderWindowUI _window = null, bool preventPriorities = false)
    {
        if (_window != null)
        {
            foreach (OrderWindowUI o in shownList)
            {
                // Only the first other shown card with the same priority is swapped: sibling
                // indexes and priorities trade places, and both cards slide over 0.25s. The layout
                // group stays off until the slide ends so it doesn't snap them back.
                if ((_window != o) && (o.item != null && _window.item != null) && (o.GetItemPriority() == _window.GetItemPriority()))
                {
                    ordersList.GetComponent<HorizontalLayoutGroup>().enabled = false;

                    int oInd = o.transform.GetSiblingIndex();
                    int wInd = _window.transform.GetSiblingIndex();
                    o.transform.SetSiblingIndex(wInd);
                    _window.transform.SetSiblingIndex(oInd);
                    o.SetPriority(wInd);
                    _window.SetPriority(oInd);
                    Vector2 posA = _window.GetComponent<RectTransform>().anchoredPosition;
                    Vector2 posB = o.GetComponent<RectTransform>().anchoredPosition;
                    _window.GetComponent<RectTransform>().DOAnchorPos(posB, 0.25f).SetUpdate(true);
                    o.GetComponent<RectTransform>().DOAnchorPos(posA, 0.25f).SetUpdate(true).OnComplete(() =>
                    {
                        ordersList.GetComponent<HorizontalLayoutGroup>().enabled = true;
                    });
                    return;
                }
            }
            ordersList.GetComponent<HorizontalLayoutGroup>().enabled = false;
            // All cards are detached and reattached in sorted order, because `SetParent` puts each
            // reattached card last among its siblings.
            shownList = shownList.OrderBy(o => o.GetItemPriority()).ToList();
            foreach (OrderWindowUI w in shownList)
            {
                w.transform.SetParent(mainCanvas.transform);
            }
            int x = 0;
            foreach (OrderWindowUI w in shownList)
            {
                if (w.gameObject.activeSelf)
                {
                    w.transform.SetParent(ordersList);
                    // Cards of priority 5 keep their number and move to the slot of their list
                    // position. Other active cards are numbered from 0 and moved to x = 96 + n *
                    // 202, for example 96, 298, 500 for n = 0, 1, 2.
                    if (w.GetItemPriority() != 5)
                    {
                        w.SetPriority(x);

                        w.GetComponent<RectTransform>().DOAnchorPos(new Vector2(96 + (x * 202), -141), 0.5f).SetUpdate(true).OnComplete(() =>
                        {
                            if (!(ordersList.GetComponent<HorizontalLayoutGroup>().enabled))
                            {
                                ordersList.GetComponent<HorizontalLayoutGroup>().enabled = true;
                            }
                        });
                        x++;
                    }
                    else
                    {
                        w.GetComponent<RectTransform>().DOAnchorPos(new Vector2(96 + (shownList.IndexOf(w) * 202), -141), 0.5f).SetUpdate(true);
                    }
                }
            }


        }
        else
        {
            int x = 0;
            if (preventPriorities)
            {
                shownList = shownList.OrderBy(o => o.GetItemPriority()).ToList();
                // Detaching from the parent first lets the reattach loop below reorder the
                // siblings to match the sorted list.
                foreach (OrderWindowUI w in shownList)
                {
                    w.transform.SetParent(null);
                }
                // While the panel is open, every card is reattached and only active cards are
                // numbered.
                if (orderPanel)
                {
                    foreach (OrderWindowUI w in shownList)
                    {
                        w.transform.SetParent(ordersList);
                        if (w.gameObject.activeSelf)
                        {
                            if (w.GetItemPriority() != 5)
                            {
                                w.SetPriority(x);
                                x++;
                            }
                        }
                    }
                }
                else
                {
                    // While the strip is closed every card is hidden, so numbering ignores the
                    // active state.
                    foreach (OrderWindowUI w in shownList)
                    {
                        w.transform.SetParent(ordersList);
                        if (w.GetItemPriority() != 5)
                        {
                            w.SetPriority(x);
                            x++;
                        }
                    }
                }
            }
            else
            {
                // Numbers follow sibling order of active children, for example after a drag has
                // already placed them.
                foreach (Transform t in ordersList.transform)
                {
                    if (t.gameObject.activeSelf)
                    {
                        t.GetComponent<OrderWindowUI>().SetPriority(x);
                        x++;
                    }
                }
            }
        }
    }

    public void MoveLeft()
    {
        // Paging runs only with more than five cards passing the filter. Going left steps the
        // index down, wrapping to the last card.
        if (shownList.Count > 5)
        {
            orderIndex--;
            if (orderIndex < 0)
            {
                orderIndex = shownList.Count - 1;
            }

            foreach (OrderWindowUI w in shownList)
            {
                if (w != null)
                {
                    w.gameObject.SetActive(false);
                }
            }

            // Shows the five cards ending at `orderIndex`, wrapping to the end of the list. With 7
            // cards and index 1 it shows cards 4, 5, 6, 0, 1 in that order from left to right.
            int x = 0;
            for (int i = 0; i < 5; i++)
            {
                if (orderIndex - i >= 0)
                {
                    shownList[orderIndex - i].transform.SetSiblingIndex(5 - i);
                    shownList[orderIndex - i].gameObject.SetActive(true);
                    x++;
                }
                else
                {
                    shownList[shownList.Count - 1 - (i - x)].transform.SetSiblingIndex(5 - i);
                    shownList[shownList.Count - 1 - (i - x)].gameObject.SetActive(true);
                }
            }
        }
    }

    public void MoveRight()
    {
        // Going right steps the index up and resets it to 0 once it passes the card count.
        if (shownList.Count > 5)
        {
            orderIndex++;
            if (orderIndex > shownList.Count)
            {
                orderIndex = 0;
            }

            foreach (OrderWindowUI w in shownList)
            {
                if (w != null)
                {
                    w.gameObject.SetActive(false);
                }
            }

            // Shows five cards starting at `orderIndex`, wrapping to the start. With 7 cards and
            // index 4 it shows cards 4, 5, 6, 0, 1.
            int x = 0;
            for (int i = 0; i < 5; i++)
            {
                if (orderIndex + i < shownList.Count)
                {
                    shownList[orderIndex + i].transform.SetSiblingIndex(i);
                    shownList[orderIndex + i].gameObject.SetActive(true);
                    x++;
                }
                else
                {
                    shownList[i - x].transform.SetSiblingIndex(i);
                    shownList[i - x].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// True when at least five shown cards are active. It returns false early when both lists hold
    /// fewer than five. For example, 6 shown cards with only 3 active give false.
    /// </summary>
    bool EnoughShownOrders()
    {
        int a = 0;
        if (shownList.Count < 5 && orderList.Count < 5)
        {
            return false;
        }

        foreach (OrderWindowUI o in shownList)
        {
            if (o.gameObject.activeSelf)
            {
                a++;
            }
            if (a >= 5)
            {
                break;
            }
        }
        return a >= 5;
    }

    /// <summary>
    /// Matches on owner, name and type, or on name and type alone for an ownerless item. A card
    /// with a count above one only loses one. Otherwise the card is removed and destroyed, and
    /// shown cards are topped up from `orderList` until five are active.
    /// </summary>
    public void RemoveOrder(Item _item)
    {
        OrderWindowUI order = null;
        if (_item.owner != null)
        {
            order = orderList.Find(x => x.item.owner == _item.owner && x.item.name == _item.name && x.item.type == _item.type);
        }
        else
        {
            order = orderList.Find(x => x.item.name == _item.name && x.item.type == _item.type);
        }

        if (order != null)
        {
            if (order.count > 1)
            {
                order.RemoveCount();
            }
            else
            {
                order.Remove();
                orderList.Remove(order);
                if (shownList.Contains(order))
                {
                    shownList.Remove(order);
                }
                Destroy(order.gameObject);
                if (!EnoughShownOrders())
                {
                    // Cards not yet shown are added to `shownList` and activated. Cards already
                    // shown are just reactivated. The loop stops as soon as five are active.
                    foreach (OrderWindowUI o in orderList)
                    {
                        if (!shownList.Contains(o))
                        {
                            shownList.Add(o);
                            o.gameObject.SetActive(true);
                            if (EnoughShownOrders())
                            {
                                break;
                            }
                            continue;
                        }
                        o.gameObject.SetActive(true);
                        if (EnoughShownOrders())
                        {
                            break;
                        }
                    }
                    // Renumbering happens only when a top-up ran.
                    SortOrderList(null, true);
                }
            }
        }
        else
        {
            Debug.Log("Item is null: " + _item.name);
        }
    }

    /// <summary>
    /// Unique items carry no count, so a card matching on name and quest ID is removed outright. It
    /// is then topped up as in the `Item` overload.
    /// </summary>
    public void RemoveOrder(UniqueItem _item)
    {
        OrderWindowUI order = null;
        order = orderList.Find(x => x.uniqueItem.name == _item.name && x.uniqueItem.questID == _item.questID);

        if (order != null)
        {
            order.Remove();
            orderList.Remove(order);
            if (shownList.Contains(order))
            {
                shownList.Remove(order);
            }
            if (!EnoughShownOrders())
            {
                foreach (OrderWindowUI o in orderList)
                {
                    if (!shownList.Contains(o))
                    {
                        shownList.Add(o);
                        o.gameObject.SetActive(true);
                        if (EnoughShownOrders())
                        {
                            break;
                        }
                        continue;
                    }
                    o.gameObject.SetActive(true);
                    if (EnoughShownOrders())
                    {
                        break;
                    }
                }
                SortOrderList(null, true);
            }
        }
    }

    /// <summary>
    /// Closing slides the tape to y 100 over 0.5s, then shows the reopen tab and fades out and
    /// deactivates each shown card. Opening fades the tab away, slides the tape back to y -46.5 and
    /// reactivates at most five shown cards.
    /// </summary>
    public void SwitchOrderPanel()
    {
        if (orderPanel)
        {
            tape.GetComponent<RectTransform>().DOAnchorPosY(100, 0.5f).SetUpdate(true).OnComplete(()
            =>
            {
                closeTape.gameObject.SetActive(true);
                closeTape.DOFade(1f, 0.25f).SetUpdate(true);
                foreach (OrderWindowUI o in shownList)
                {
                    o.GetComponent<CanvasGroup>().DOFade(0f, 0.25f).SetUpdate(true).OnComplete(() =>
                    {
                        o.gameObject.SetActive(false);
                        return;
                    });
                }
                return;
            }
            );
            // Closing clears the flag at once, while opening sets it only inside the callback,
            // after the tab has faded.
            orderPanel = false;
        }
        else
        {
            closeTape.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(()
                =>
                {
                    closeTape.gameObject.SetActive(false);
                    tape.GetComponent<RectTransform>().DOAnchorPosY(-46.5f, 0.5f).SetUpdate(true);
                    orderPanel = true;
                    int x = 0;
                    foreach (OrderWindowUI o in shownList)
                    {
                        o.gameObject.SetActive(true);
                        o.GetComponent<CanvasGroup>().DOFade(1f, 0.25f).SetUpdate(true);
                        x++;
                        if (x >= 5) break;
                    }
                    return;
                }
                );
        }
    }

    public void UpdateOrderPanelLanguage()
    {
        // Every card is refreshed, hidden cards and filtered-out cards included.
        foreach (OrderWindowUI o in orderList)
        {
            o.UpdateRustyLanguage();
        }
    }

    /// <summary>
    /// Toggles the filter drop-down and slides it to y -56 when open or y 110 when closed over
    /// 0.15s. Any slide still running is killed first.
    /// </summary>
    public void SwitchFilter()
    {
        filter = !filter;
        filterList.DOKill();
        if (filter)
        {
            filterList.DOAnchorPosY(-56f, 0.15f).SetUpdate(true);
        }
        else
        {
            filterList.DOAnchorPosY(110f, 0.15f).SetUpdate(true);
        }
    }

    public void SetFilter(int _type)
    {
        // The value doubles as an index into `filterButtons` and `openFilterButtons`, so both
        // lists must follow the `OrderFilter` order.
        orderFilter = (OrderFilter)_type;

        // Rebuilds `shownList` from scratch: non-matching cards are hidden, and matching ones are
        // added until five are active. Cards after the break keep their previous active state and
        // are left out of `shownList`.
        shownList.Clear();
        foreach (OrderWindowUI o in orderList)
        {
            if (!o.IsFit(orderFilter))
            {
                o.gameObject.SetActive(false);
            }
            else
            {
                shownList.Add(o);
                o.gameObject.SetActive(true);
                if (EnoughShownOrders())
                {
                    break;
                }
            }
        }

        foreach (Button b in filterButtons)
        {
            b.interactable = true;
        }
        filterButtons[_type].interactable = false;
        foreach (GameObject o in openFilterButtons)
        {
            o.SetActive(false);
        }
        openFilterButtons[_type].SetActive(true);

        SortOrderList(null, true);

        // Toggles the drop-down shut, since a filter is picked from the open list.
        SwitchFilter();
    }
    #region SMITHTAB

    public void OpenBooksPanel()
    {
        // The books panel can't open over the construction panel.
        if (!IsConstructionOpen() && booksPanel != null)
        {
            booksPanel.gameObject.SetActive(true);
            booksPanel.DOFade(1f, 0.25f).SetUpdate(true);
        }
    }

    public void CloseBooksPanel()
    {
        // The popup is closed once the panel has finished fading, so a hover popup from inside it
        // doesn't stay on screen.
        booksPanel.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(()
            =>
        {
            booksPanel.gameObject.SetActive(false);
            ClosePopup();
            return;
        });
    }

    //EQUIPMENT

    public void OpenSmithEquipment()
    {
        // Blocked while any of the four `GameHandler` menus is open and in scenes whose name
        // contains "Tutorial". It targets the chosen smith, marks that smith's equipment, then
        // builds page 0 and the worker list.
        if (GameHandler.Instance.menuOpen || GameHandler.Instance.unitMenu || GameHandler.Instance.marketMenu || GameHandler.Instance.journalMenu)
            return;
        if ((!SceneManager.GetActiveScene().name.Contains("Tutorial")))
        {
            equipmentCanvas.gameObject.SetActive(true);
            equipmentCanvas.DOFade(1f, 0.25f).SetUpdate(true);
            worker = GameHandler.Instance.chosenSmith;
            tmpEq = worker.equipment;
            SetEquipment(worker.equipment);
            UpdateEquipment();
            UpdateWorkers();
        }
    }

    public void RemoveEquipment(InstrumentChoiceUI _equipment)
    {
        // Only removes the entry from the list; the card object is left as it is.
        if (equipmentUIList.Contains(_equipment))
        {
            equipmentUIList.Remove(_equipment);
        }
    }

    public void UpdateMood(SmithScript _smith)
    {
        smithUI.UpdateMood(_smith);
    }

    public void ChangeToolAmount(Equipment _tool)
    {
        // Updates the first card with a matching title. An empty title never matches.
        InstrumentChoiceUI instrument = equipmentUIList.FirstOrDefault(x => x.tool.title == _tool.title && x.tool.title != "");
        if (instrument != null)
        {
            instrument.SetInstrumentAmount();
        }
    }

    /// <summary>
    /// Destroys the current cards, resets to page 0 and rebuilds `boughtEquipment` from items with
    /// a count above zero. It then creates cards for the first five.
    /// </summary>
    public void UpdateEquipment()
    {
        foreach (InstrumentChoiceUI i in equipmentUIList)
        {
            if (i != null)
            {
                Destroy(i.gameObject);
            }
        }
        equipmentUIList.Clear();
        boughtEquipment.Clear();
        equipmentPage = 0;
        pageText.text = (equipmentPage + 1).ToString();

        for (int i = 0; i < GameHandler.Instance.equipment.Count; i++)
        {
            if (GameHandler.Instance.equipment[i].count > 0)
            {
                boughtEquipment.Add(GameHandler.Instance.equipment[i]);
            }
        }
        // End index is the lesser of page * 5 + 5 and the bought count. For example, page 2 with
        // 12 items shows items 10 and 11.
        int x = ((boughtEquipment.Count > equipmentPage * 5 + 5) ? equipmentPage * 5 + 5 : boughtEquipment.Count);

        for (int i = equipmentPage * 5; i < x; i++)
        {
            InstrumentChoiceUI singleInstrument = Instantiate(equipmentPrefab, equipmentList);
            singleInstrument.SetEquipment(boughtEquipment[i]);
            equipmentUIList.Add(singleInstrument);
        }
    }

    public void UpdateSmithEquipment(SmithScript _smith)
    {
        smithUI.UpdateEquipment(_smith);
    }

    /// <summary>
    /// Stores the choice, resets every card on the page, then marks the card whose title matches.
    /// The card index is taken relative to the page, so item 7 on page 1 is card 2.
    /// </summary>
    private void ChooseEquipment(Equipment _tool)
    {
        tmpEq = _tool;

        int x = (boughtEquipment.Count > equipmentPage * 5 + 5 ? equipmentPage * 5 + 5 : boughtEquipment.Count);

        foreach (InstrumentChoiceUI i in equipmentUIList)
        {
            i.SetDefault();
        }
        for (int i = equipmentPage * 5; i < x; i++)
        {
            int index = i - equipmentPage * 5;
            if (_tool.title == boughtEquipment[i].title && index < equipmentUIList.Count)
            {
                equipmentUIList[index].SetChosen();
            }
        }
    }

    public void SetEquipment(Equipment _tool)
    {
        // The smith panel's equipment picture changes at once. The worker gets the item only when
        // the parameterless `SetEquipment` runs.
        smithUI.smithEquipment.sprite = _tool.texture;
        ChooseEquipment(_tool);
    }

    public void SetEquipment()
    {
        // Hands the pending choice to the target worker through `GameHandler`.
        GameHandler.Instance.GiveEquipment(tmpEq, worker);
    }

    /// <summary>
    /// Replaces the worker cards with up to three smiths starting at `workersPage`. For example, 7
    /// smiths on page 5 gives smiths 5 and 6.
    /// </summary>
    public void UpdateWorkers()
    {
        foreach (WorkerEquipmentUI w in workerUIList)
        {
            Destroy(w.gameObject);
        }
        workerUIList.Clear();

        for (int i = workersPage; i < Mathf.Min(workersPage + 3, GameHandler.Instance.smiths.Count); i++)
        {
            WorkerEquipmentUI singleWorker = Instantiate(workerEquipmentPrefab, workersList);
            singleWorker.SetWorker(GameHandler.Instance.smiths[i]);
            workerUIList.Add(singleWorker);
            singleWorker.SetDefault();
        }
    }

    /// <summary>
    /// Scrolls up one smith at a time and stops at the first.
    /// </summary>
    public void UpWorkers()
    {
        if (workersPage > 0)
        {
            workersPage--;
            UpdateWorkers();
        }
    }

    public void DownWorkers()
    {
        // Scrolls down only while smiths remain beyond the three shown, so 7 smiths allow pages 0
        // to 4.
        if (workersPage + 3 < GameHandler.Instance.smiths.Count)
        {
            workersPage++;
            UpdateWorkers();
        }
    }

    public void SetWorker(SmithScript _s)
    {
        // Switches the target and rebuilds page 0 of the equipment. The highlight goes to the card
        // whose worker is `GameHandler`'s chosen smith.
        worker = _s;
        UpdateEquipment();

        foreach (WorkerEquipmentUI w in workerUIList)
        {
            if (GameHandler.Instance.chosenSmith == w.worker)
            {
                w.SetChosen();
            }
            else
            {
                w.SetDefault();
            }
        }
    }

    public void CloseEquipment()
    {
        // The popup is closed after the fade, matching `CloseBooksPanel`.
        equipmentCanvas.DOFade(0f, 0.25f).SetUpdate(true).OnComplete(()
            =>
            {
                equipmentCanvas.gameObject.SetActive(false);
                ClosePopup();
                return;
            });

    }

    public void PageLeft()
    {
        // Rebuilds the bought list first because counts may have changed since the page was built,
        // then shows the previous page.
        if (equipmentPage > 0)
        {
            boughtEquipment.Clear();
            for (int i = 0; i < GameHandler.Instance.equipment.Count; i++)
            {
                if (GameHandler.Instance.equipment[i].count > 0)
                {
                    boughtEquipment.Add(GameHandler.Instance.equipment[i]);
                }
            }

            equipmentPage--;
            pageText.text = (equipmentPage + 1).ToString();

            foreach (InstrumentChoiceUI i in equipmentUIList)
            {
                Destroy(i.gameObject);
            }
            equipmentUIList.Clear();
            int x = ((boughtEquipment.Count > equipmentPage * 5 + 5) ? equipmentPage * 5 + 5 : boughtEquipment.Count);

            for (int i = equipmentPage * 5; i < x; i++)
            {
                InstrumentChoiceUI singleInstrument = Instantiate(equipmentPrefab, equipmentList);
                singleInstrument.SetEquipment(boughtEquipment[i]);
                equipmentUIList.Add(singleInstrument);
            }
        }
    }

    /// <summary>
    /// Advances only when items exist past the current page. For example, with 10 items on page 1,
    /// 10 &gt; 10 is false and the page stays.
    /// </summary>
    public void PageRight()
    {
        boughtEquipment.Clear();
        for (int i = 0; i < GameHandler.Instance.equipment.Count; i++)
        {
            if (GameHandler.Instance.equipment[i].count > 0)
            {
                boughtEquipment.Add(GameHandler.Instance.equipment[i]);
            }
        }

        if (boughtEquipment.Count > (equipmentPage + 1) * 5)
        {
            equipmentPage++;
            pageText.text = (equipmentPage + 1).ToString();
            foreach (InstrumentChoiceUI i in equipmentUIList)
            {
                Destroy(i.gameObject);
            }
            equipmentUIList.Clear();
            int x = ((boughtEquipment.Count > equipmentPage * 5 + 5) ? equipmentPage * 5 + 5 : boughtEquipment.Count);

            for (int i = equipmentPage * 5; i < x; i++)
            {
                InstrumentChoiceUI singleInstrument = Instantiate(equipmentPrefab, equipmentList);
                singleInstrument.SetEquipment(boughtEquipment[i]);
                equipmentUIList.Add(singleInstrument);
            }
        }
    }
    #endregion

    public Sprite GetPortraitByQuest(int _questID)
    {
        // Returns the portrait of the first card whose item has this quest ID, or null if no card
        // does.
        foreach (OrderWindowUI o in orderList)
        {
            if (o.item.GetQuestID() == _questID)
            {
                return o.item.owner.portrait;
            }
        }
        return null;
    }

    /// <summary>
    /// Disables the layout group so cards can be placed by tweens. It finds the nearest other shown
    /// card by anchored position and inserts the dropped card after it when dropped to its right,
    /// or at its position otherwise. The index comes from the shown list without the dragged card.
    /// </summary>
    public void OnDrop(OrderWindowUI _window, BaseEventData _data)
    {
        _window.transform.SetParent(ordersList);
        ordersList.GetComponent<HorizontalLayoutGroup>().enabled = false;
        float _closeDist = float.MaxValue;
        OrderWindowUI _closest = null;
        List<OrderWindowUI> checkList = new List<OrderWindowUI>();
        foreach (OrderWindowUI o in shownList)
        {
            checkList.Add(o);
        }
        checkList.Remove(_window);
        foreach (OrderWindowUI o in checkList)
        {
            if (Vector2.Distance(o.GetComponent<RectTransform>().anchoredPosition, _window.GetComponent<RectTransform>().anchoredPosition) < _closeDist)
            {
                _closeDist = Vector2.Distance(o.GetComponent<RectTransform>().anchoredPosition, _window.GetComponent<RectTransform>().anchoredPosition);
                _closest = o;
            }
        }
        if (_closest != null)
        {
            if (_window.GetComponent<RectTransform>().anchoredPosition.x > _closest.GetComponent<RectTransform>().anchoredPosition.x)
            {
                int x = checkList.IndexOf(_closest) + 1;
                _window.transform.SetSiblingIndex(x);
            }
            else
            {
                int x = checkList.IndexOf(_closest);
                if (x < 0)
                {
                    x = 0;
                }
                _window.transform.SetSiblingIndex(x);
                // During the father tutorial, a left-side drop while dialogue task 20004 is on
                // screen shows the order tip and advances the dialogue.
                if (GameHandler.Instance.IsFatherTutorial() && GameHandler.Instance.menuOpen && GameHandler.Instance.menuType == GameHandler.BuildTypes.DIALOGUE)
                {
                    if (DialogueManager.Instance.GetDialogue().taskType == 20004)
                    {
                        SerializedSingleton<TutorialHandler>.Instance.ShowTip(TutorialType.ORDER);
                        DialogueManager.Instance.DialogueNext(false);
                    }
                }
            }
        }
        // `shownList` is rebuilt from the active children in their new sibling order, and each
        // card slides to slot 96 + n * 202.
        shownList.Clear();

        int y = 0;
        foreach (Transform t in ordersList.transform)
        {
            if (t.gameObject.activeSelf)
            {
                shownList.Add(t.GetComponent<OrderWindowUI>());
                t.GetComponent<RectTransform>().DOAnchorPos(new Vector2(96 + (y * 202), -141), 0.5f).SetUpdate(true).OnComplete(()
                    =>
                    {
                        t.GetComponent<OrderWindowUI>().isDraggable = true;
                        // The first slide to finish turns the layout back on and numbers the cards
                        // from sibling order. Later callbacks find the layout already enabled and
                        // skip this.
                        if (!(ordersList.GetComponent<HorizontalLayoutGroup>().enabled))
                        {
                            ordersList.GetComponent<HorizontalLayoutGroup>().enabled = true;
                            SortOrderList();
                        }
                    });
                y++;
            }
        }
    }

    /// <summary>
    /// Assigns the item to the first worker slot within 25 units of the pointer. It refuses if that
    /// worker already prefers a tool with the same non-empty title. An occupied slot is emptied
    /// first, then the worker and equipment views are refreshed.
    /// </summary>
    public void OnDropEquipment(InstrumentChoiceUI _instrument, BaseEventData _data)
    {
        PointerEventData data = _data as PointerEventData;
        foreach (WorkerEquipmentUI w in workerUIList)
        {
            foreach (CanvasGroup r in w.GetEquipmentList())
            {
                if (Vector2.Distance(data.position, r.GetComponent<RectTransform>().position) <= 25f)
                {
                    if (w.worker.preferredEquipment.Find(x => x.title == _instrument.tool.title && x.title != "") != null)
                    {
                        return;
                    }
                    if (r.gameObject.activeSelf)
                    {
                        w.RemoveEquipment(w.GetEquipmentList().IndexOf(r), true);
                    }
                    w.SetEquipment(_instrument);
                    w.UpdateEquipment();
                    UpdateEquipment();
                    return;
                }
            }
        }
    }
    /// <summary>
    /// Same drop rule for equipment dragged from a worker, with one extra step. When the card came
    /// from a worker list, the tool is first removed from that list, so it moves rather than being
    /// copied.
    /// </summary>
    public void OnDropEquipment(EquipmentChoiceUI _instrument, BaseEventData _data)
    {
        PointerEventData data = _data as PointerEventData;
        foreach (WorkerEquipmentUI w in workerUIList)
        {
            foreach (CanvasGroup r in w.GetEquipmentList())
            {
                if (Vector2.Distance(data.position, r.GetComponent<RectTransform>().position) <= 25f)
                {
                    if (w.worker.preferredEquipment.Find(x => x.title == _instrument.tool.title && x.title != "") != null)
                    {
                        return;
                    }
                    if (r.gameObject.activeSelf)
                    {
                        w.RemoveEquipment(w.GetEquipmentList().IndexOf(r), true);
                    }
                    if (_instrument.workerEquipmentList != null)
                    {
                        _instrument.workerEquipmentList.RemoveEquipment(_instrument.tool, true);
                    }
                    w.SetEquipment(_instrument);
                    w.UpdateEquipment();
                    UpdateEquipment();
                    return;
                }
            }
        }
    }
}
