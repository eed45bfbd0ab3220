/*
 * Provides a developer debug layer that does nothing unless debugMode is set. When it is set,
 * Update reads keypad shortcuts every frame, and OnGUI draws an immediate-mode button panel while
 * debugPanel is also true. Update toggles the panel and the game UI, then calls DebugController
 * for the resource hotkeys. The panel is split into groups: each group's header button flips one
 * private bool, and that bool decides whether the group's buttons are drawn on later GUI passes.
 * Every action is a direct call into another singleton (seasons, day cycle, events, spawning,
 * factions, resources, scenes, Steam stats), so the only state this class keeps is its display
 * flags.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Reached through the same SerializedSingleton base as most of the handlers it calls. It owns no
/// game data and only forwards fixed arguments to them.
/// </summary>
public class CheatsHandler : SerializedSingleton<CheatsHandler>
{
	/// <summary>
	/// Holds the last value sent to InterfaceHandler.UISwitcher by the Enter/Backspace shortcut. It
	/// starts false, so the first press sends true.
	/// </summary>
	public bool uiDisabled;
	/// <summary>
	/// Master switch for the whole class: Update, DebugController and OnGUI all check it first and
	/// do nothing while it is false. Nothing in this class sets it, so it must be enabled from
	/// outside or in serialized data.
	/// </summary>
	public bool debugMode;
	/// <summary>
	/// Flipped by keypad plus. OnGUI draws no buttons unless both this and debugMode are true. The
	/// group flags below keep their values while the panel is hidden, so reopening it shows the
	/// same groups expanded.
	/// </summary>
	public bool debugPanel;
	/// <summary>
	/// Each of these flags records whether one panel group is expanded. Its header button flips it,
	/// and all start false, so every group begins collapsed. Button positions are absolute and
	/// several groups share screen areas, so opening two overlapping groups at once draws their
	/// buttons on top of each other.
	/// </summary>
	private bool seasonChooser;
	private bool modifierChooser;
	private bool eventChooser;
	private bool factionChooser;
	private bool resourcesAdder;
	private bool factionsAdder;
	private bool customerSpawner;
	private bool sceneLoader;
	private bool uniqueCustomerSpawner;
	private bool workerModifiers;
	private bool globalModifiers;
	private bool misc;

    /// <summary>
    /// GetKeyDown is true only in the frame the key goes down, so holding a key toggles once rather
    /// than flickering every frame.
    /// </summary>
    private void Update()
    {
		if (debugMode)
		{
			if (Input.GetKeyDown(KeyCode.KeypadPlus))
			{
				debugPanel = !debugPanel;
			}
			// Either key toggles the UI. The flag is flipped before the call, so UISwitcher
			// receives the new value.
			if (Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown(KeyCode.Backspace))
            {
				uiDisabled = !uiDisabled;
				SerializedSingleton<InterfaceHandler>.Instance.UISwitcher(uiDisabled);
			}
			// The resource hotkeys are checked in the same frame, after the two toggles.
			DebugController();
		}
    }

	/// <summary>
	/// Maps keypad 1 to 5 to fixed resource grants through ResourcesAdder, one grant per key press.
	/// The debugMode test repeats the one in its caller, Update. LOGS and FOOD have no hotkey and
	/// can only be added from the panel's resource group.
	/// </summary>
	private void DebugController()
    {
		if (debugMode)
        {
			if (Input.GetKeyDown(KeyCode.Keypad1))
			{
				// Uses the same amounts and third argument as the panel's resource buttons, except
				// for keypad 5 below.
				SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100, true);
			}
			if (Input.GetKeyDown(KeyCode.Keypad2))
			{
				SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.ORE, 10, true);
			}
			if (Input.GetKeyDown(KeyCode.Keypad3))
			{
				SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, 10, true);
			}
			if (Input.GetKeyDown(KeyCode.Keypad4))
			{
				// Keypad 4 grants WOOD rather than LOGS. The panel offers both types as separate
				// buttons.
				SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, 10, true);
			}
			if (Input.GetKeyDown(KeyCode.Keypad5))
			{
				// This hotkey grants 250 of REKNOWN, while the panel button for the same type
				// grants 10.
				SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, 250, true);
			}
		}
    }

	/// <summary>
	/// Unity calls this several times per frame, once per GUI event (layout, repaint, input).
	/// GUI.Button draws its button on each pass but returns true only on the event that completes a
	/// click, so every action and toggle below runs once per click, not once per call.
	/// </summary>
	private void OnGUI()
    {
		if (debugMode)
        {
			if (debugPanel)
            {
                // A lower GUI.depth draws this script's controls above those of other OnGUI
                // scripts that use a higher depth.
                GUI.depth = -5;
				#region Сезоны
				// Every Rect is absolute screen pixels (x, y, width, height) and does not scale
				// with resolution. All buttons are 200 by 50. Headers sit on the row at y 50, and
				// each group's options step down in 50-pixel rows beneath them.
				if (GUI.Button(new Rect(50, 50, 200, 50),
				"Выбрать сезон"))
				{
					seasonChooser = !seasonChooser;
				}
				if (seasonChooser)
				{
					//Зима
					if (GUI.Button(new Rect(50, 100, 200, 50),
						"Зима"))
					{
						// The four season buttons fill y 100 to 250 under the header, each passing
						// one fixed Seasons value.
						SerializedSingleton<SeasonsHandler>.Instance.SetSeason(Seasons.WINTER);
					}
					//Весна
					if (GUI.Button(new Rect(50, 150, 200, 50),
						"Весна"))
					{
						SerializedSingleton<SeasonsHandler>.Instance.SetSeason(Seasons.SPRING);
					}
					//Лето
					if (GUI.Button(new Rect(50, 200, 200, 50),
						"Лето"))
					{
						SerializedSingleton<SeasonsHandler>.Instance.SetSeason(Seasons.SUMMER);
					}
					//Осень
					if (GUI.Button(new Rect(50, 250, 200, 50),
						"Осень"))
					{
						SerializedSingleton<SeasonsHandler>.Instance.SetSeason(Seasons.FALL);
					}
				}
                #endregion
                #region Модификаторы
                // Has two columns: the main list under this header at x 250 (y 100 to 800), and a
                // second list further down at x 50 (y 400 to 750), below the season options.
                if (GUI.Button(new Rect(250, 50, 200, 50),
				"Выбрать модификатор"))
                {
					modifierChooser = !modifierChooser;
                }
				if (modifierChooser)
                {
					if (GUI.Button(new Rect(250, 100, 200, 50),
					"По умолчанию"))
					{
						// Every modifier button passes false as the second argument. This first
						// one passes GlobalTitles.NONE, which is what the panel offers to return
						// to the unmodified state.
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.NONE, false);
					}
					//Ярм
					if (GUI.Button(new Rect(250, 150, 200, 50),
					"Ярмарка"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CELEBRATION, false);
					}
					//Стройка
					if (GUI.Button(new Rect(250, 200, 200, 50),
					"Большая стройка"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONSTRUCTION, false);
					}
					//Урожай
					if (GUI.Button(new Rect(250, 250, 200, 50),
					"Урожай"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HARVEST, false);
					}
					//Стычки
					if (GUI.Button(new Rect(250, 300, 200, 50),
					"Локальные стычки"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LOCALFIGHTS, false);
					}
					//Дожди
					if (GUI.Button(new Rect(250, 350, 200, 50),
					"Потоп"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LONGRAIN, false);
					}
					//Наемники
					if (GUI.Button(new Rect(250, 400, 200, 50),
					"Наемники"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.MERCENARIES, false);
					}
					//Тишина
					if (GUI.Button(new Rect(250, 450, 200, 50),
					"Тихое место"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.QUIETPLACE, false);
					}
					//Посевная
					if (GUI.Button(new Rect(250, 500, 200, 50),
					"Посевная"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.SOWING, false);
					}
					//Пожары
					if (GUI.Button(new Rect(250, 550, 200, 50),
					"Пожар"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WILDFIRE, false);
					}
					//Дурак
					if (GUI.Button(new Rect(250, 600, 200, 50),
					"День Дураков"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.FOOLS, false);
					}
					//Луки
					if (GUI.Button(new Rect(250, 650, 200, 50),
					"Состязание лучников"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CONTEST, false);
					}
					//Охота
					if (GUI.Button(new Rect(250, 700, 200, 50),
					"КОРОЛЕВСКАЯ охота"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HUNTING, false);
					}
					//Осел
					if (GUI.Button(new Rect(250, 750, 200, 50),
					"День Осла"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HOLIDAY, false);
					}
					//Беженцы
					if (GUI.Button(new Rect(250, 800, 200, 50),
					"Беженцы"))
					{
						// REFUGEES here is a GlobalTitles modifier. The event group below has a
						// separate EventTitles.REFUGE button that goes through EventHandler.
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.REFUGEES, false);
					}

					//Странные
					//Хэлл
					if (GUI.Button(new Rect(50, 400, 200, 50),
					"Хэллоуин"))
					{
						// The second column starts at y 400. That leaves room for the season
						// options above, which end at y 300, and for the composite-customer header
						// at (50, 300).
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.HALLOWEEN, false);
					}
					//Рож
					if (GUI.Button(new Rect(50, 450, 200, 50),
					"Рождество"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.CHRISTMAS, false);
					}
					//Метель
					if (GUI.Button(new Rect(50, 500, 200, 50),
					"Буря"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.BLIZZARD, false);
					}
					//Затмение
					if (GUI.Button(new Rect(50, 550, 200, 50),
					"Затмение"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.ECLIPSE, false);
					}
					//Листопад
					if (GUI.Button(new Rect(50, 600, 200, 50),
					"Листопад"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.LEAFFALL, false);
					}
					//Вино
					if (GUI.Button(new Rect(50, 650, 200, 50),
					"Вино"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.WINE, false);
					}
					//Валя
					if (GUI.Button(new Rect(50, 700, 200, 50),
					"Валентинка"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.VALENTINE, false);
					}
					//Снеговики
					if (GUI.Button(new Rect(50, 750, 200, 50),
					"Снеговики"))
					{
						SerializedSingleton<DayNightHandler>.Instance.SetModifier(GlobalTitles.SNOWMAN, false);
					}
				}
                #endregion
                #region События
                // Buttons in this group start events with true as the second argument. The
                // modifier-events group further down passes false for several of the same
                // EventTitles (RAIN, FIRE, SPRING, HALLOWEEN, WINE, BLIZZARD, ECLIPSE, VALENTINE),
                // so the same title can be triggered both ways.
                if (GUI.Button(new Rect(450, 50, 200, 50),
				"Выбрать событие"))
                {
					eventChooser = !eventChooser;
                }
				if (eventChooser)
                {
					//Беженцы
					if (GUI.Button(new Rect(450, 100, 200, 50),
					"Беженцы"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.REFUGE, true);
					}
					//Телега
					if (GUI.Button(new Rect(450, 150, 200, 50),
					"Сломанная телега"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.CART, true);
					}
					//Комета
					if (GUI.Button(new Rect(450, 200, 200, 50),
					"Комета"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.COMETA, true);
					}
					//Работник
					if (GUI.Button(new Rect(450, 250, 200, 50),
					"Новый работник"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.SMITHER, true);
					}
					//Купец
					if (GUI.Button(new Rect(450, 300, 200, 50),
					"Купец Антонио"))
					{
						// Not every entry here goes through EventHandler. Some call SpawnHandler
						// directly, and one records a plot choice.
						SerializedSingleton<SpawnHandler>.Instance.SpawnMerchant();
					}
					if (GUI.Button(new Rect(450, 350, 200, 50),
					"Антонио открывает магазин"))
					{
						// Records a fixed choice in PlotHandler: a plot title, the string key
						// "AntonioOrder" and PlotStatus.IDEAL. The effect depends on how
						// PlotHandler uses that combination.
						SerializedSingleton<PlotHandler>.Instance.SetChoice(PlotTitles.ANTONIO, "AntonioOrder", PlotStatus.IDEAL);
					}
					if (GUI.Button(new Rect(450, 400, 200, 50),
					"Барон с мечами"))
					{
						// Each SpawnHeadman button passes its own fixed integer and a position
						// pair. Most of them use (-24, -8.5), and the integer is handed to
						// SpawnHandler unchanged.
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(7, -24f, -8.5f);
					}
					if (GUI.Button(new Rect(450, 450, 200, 50),
					"Приезд командиров"))
					{
						// This is the only SpawnHeadman call here with a different position pair,
						// (31, 16).
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(8, 31f, 16f);
					}
					//Посевная
					if (GUI.Button(new Rect(450, 500, 200, 50),
					"Событие посевной"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.SPRING, true);
					}
					//Пожары
					if (GUI.Button(new Rect(450, 550, 200, 50),
					"Событие пожаров"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.FIRE, true);
					}
					//Дожди
					if (GUI.Button(new Rect(450, 600, 200, 50),
					"Событие дождей"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.RAIN, true);
					}
					//Бандиты
					if (GUI.Button(new Rect(450, 650, 200, 50),
					"Бандиты"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(15, -24f, -8.5f);
					}
					//Фин
					if (GUI.Button(new Rect(650, 400, 200, 50),
					"Финли"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(20, -24f, -8.5f);
					}
					//Оливка
					if (GUI.Button(new Rect(650, 450, 200, 50),
					"Оливка"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(22, -24f, -8.5f);
					}
					if (GUI.Button(new Rect(650, 500, 200, 50),
					"Оливка (фейл)"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(23, -24f, -8.5f);
					}
					//Жан 1
					if (GUI.Button(new Rect(650, 550, 200, 50),
					"Жан-Жак 1"))
					{
						// The two variants of this entry differ only in the integer passed to
						// SpawnHeadman (6 and 27). Both use the same position pair.
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(6, -24f, -8.5f);
					}
					//Жан 2
					if (GUI.Button(new Rect(650, 600, 200, 50),
					"Жан-Жак 2"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(27, -24f, -8.5f);
					}
					if (GUI.Button(new Rect(650, 650, 200, 50),
					"Оливка серьги"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(30, -24f, -8.5f);
					}
					if (GUI.Button(new Rect(650, 700, 200, 50),
					"Оливка серьги фейл"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(31, -24f, -8.5f);
					}
					//Барон
					if (GUI.Button(new Rect(650, 750, 200, 50),
					"Барон забирает заточку"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(28, -24f, -8.5f);
					}
					//влад
					if (GUI.Button(new Rect(650, 800, 200, 50),
					"Влад"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.VLAD, true);
					}
					//цирюльник
					if (GUI.Button(new Rect(650, 850, 200, 50),
					"Влад-цирюльник"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.VLADBARBERSHOP, true);
					}
					//Гобин
					if (GUI.Button(new Rect(450, 700, 200, 50),
					"Гобин"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.GOBLINTIDE, true);
					}
					// Adjacent buttons such as this pair and the two-part entries below each map
					// to a separate EventTitles value, not to a stage argument.
					if (GUI.Button(new Rect(450, 750, 200, 50),
					"Бандит гобина"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.TORTURER, true);
					}

					if (GUI.Button(new Rect(450, 800, 200, 50),
					"Данна Жарк 1"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.DANNAPUPILS, true);
					}

					if (GUI.Button(new Rect(450, 850, 200, 50),
					"Данна Жарк 2"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.DANNAHEROS, true);
					}

					//Ведьма
					if (GUI.Button(new Rect(850, 400, 200, 50),
					"Ведьма 1"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.WITCHFAIR, true);
					}
					if (GUI.Button(new Rect(850, 450, 200, 50),
					"Ведьма 2"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.WITCHFAIREND, true);
					}
					//Монах
					if (GUI.Button(new Rect(850, 500, 200, 50),
					"Монах 1"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.MONKPIGEON, true);
					}
					if (GUI.Button(new Rect(850, 550, 200, 50),
					"Монах 2"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.MONKFAIR, true);
					}
					if (GUI.Button(new Rect(850, 600, 200, 50),
					"Монах + ведьма"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.WITCHMONKFAIR, true);
					}
					//Хобиты
					if (GUI.Button(new Rect(850, 650, 200, 50),
					"Хоббиты"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.HOBITSFAIR, true);
					}
					//Странные
					//Вино
					if (GUI.Button(new Rect(1050, 400, 200, 50),
					"Вино"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.WINE, true);
					}
					//Хэлл
					if (GUI.Button(new Rect(1050, 450, 200, 50),
					"Хеллоуин"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.HALLOWEEN, true);
					}
					//Рож
					if (GUI.Button(new Rect(1050, 500, 200, 50),
					"Рождество"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.CHRISTMAS, true);
					}
					//Затмение
					if (GUI.Button(new Rect(1050, 550, 200, 50),
					"Затмение"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.ECLIPSE, true);
					}
					//Метель
					if (GUI.Button(new Rect(1050, 600, 200, 50),
					"Буря"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.BLIZZARD, true);
					}
					//Валя
					if (GUI.Button(new Rect(1050, 650, 200, 50),
					"Валентин"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.VALENTINE, true);
					}
				}
                #endregion
                #region Фракции
                // Each faction is looked up by a fixed string key, and the returned object is
                // passed straight to ChangeFaction. GetFaction is called twice on the same
                // singleton: once to find the faction, once to reach ChangeFaction.
                if (GUI.Button(new Rect(650, 50, 200, 50),
				"Выбрать фракцию"))
                {
					factionChooser = !factionChooser;
                }
				if (factionChooser)
				{
					//Англия
					if (GUI.Button(new Rect(650, 100, 200, 50),
					"Англия"))
					{
						// The same three keys are reused by the reputation group, so a change to a
						// key must be made in both places.
						Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa"));
					}
					if (GUI.Button(new Rect(650, 150, 200, 50),
					"Франция"))
					{
						Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm"));
					}
					if (GUI.Button(new Rect(650, 200, 200, 50),
					"Бандиты"))
					{
						Singleton<FactionScript>.Instance.ChangeFaction(Singleton<FactionScript>.Instance.GetFaction("GfzBHDmSBXkiTHBz"));
					}
				}
				#endregion
				#region Ресурсы
				// This group mirrors the keypad hotkeys. It adds LOGS and FOOD, and grants 10
				// REKNOWN instead of 250.
				if (GUI.Button(new Rect(850, 50, 200, 50),
				"Добавить ресурсы"))
                {
					resourcesAdder = !resourcesAdder;
                }
				if (resourcesAdder)
                {
					if (GUI.Button(new Rect(850, 100, 200, 50),
					"100 золота"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, 100, true);
					}
					if (GUI.Button(new Rect(850, 150, 200, 50),
					"10 руды"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.ORE, 10, true);
					}
					if (GUI.Button(new Rect(850, 200, 200, 50),
					"10 слитков"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.INGOTS, 10, true);
					}
					if (GUI.Button(new Rect(850, 250, 200, 50),
					"10 бревен"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.LOGS, 10, true);
					}
					if (GUI.Button(new Rect(850, 300, 200, 50),
					"10 древесины"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, 10, true);
					}
					if (GUI.Button(new Rect(850, 350, 200, 50),
					"10 престижа"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.REKNOWN, 10, true);
					}
					if (GUI.Button(new Rect(850, 400, 200, 50),
					"10 еды"))
					{
						SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.FOOD, 10, true);
					}
				}
				#endregion
				#region Репутация
				if (GUI.Button(new Rect(1050, 50, 200, 50),
				"Добавить репутацию"))
				{
					factionsAdder = !factionsAdder;
				}
				if (factionsAdder)
				{
					// Each faction gets an add/remove pair. Both buttons pass 10 as the first
					// argument, and every AddFame call here also passes a fixed 100. There are
					// five factions: the three chooser keys plus "Church" and one more key.
					if (GUI.Button(new Rect(1050, 100, 200, 50),
					"+ репутация с Францией"))
					{
						Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm").AddFame(10, 100);
					}
					if (GUI.Button(new Rect(1050, 150, 200, 50),
					"- репутация с Францией"))
					{
						Singleton<FactionScript>.Instance.GetFaction("ScIfNVnnDSKwgkpm").RemoveFame(10);
					}
					if (GUI.Button(new Rect(1050, 200, 200, 50),
					"+ репутация с Англией"))
					{
						Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa").AddFame(10, 100);
					}
					if (GUI.Button(new Rect(1050, 250, 200, 50),
					"- репутация с Англией"))
					{
						Singleton<FactionScript>.Instance.GetFaction("kauLGoCKNiSaMfGa").RemoveFame(10);
					}
					if (GUI.Button(new Rect(1050, 300, 200, 50),
					"+ репутация с бандитами"))
					{
						Singleton<FactionScript>.Instance.GetFaction("GfzBHDmSBXkiTHBz").AddFame(10, 100);
					}
					if (GUI.Button(new Rect(1050, 350, 200, 50),
					"- репутация с бандитами"))
					{
						Singleton<FactionScript>.Instance.GetFaction("GfzBHDmSBXkiTHBz").RemoveFame(10);
					}
					if (GUI.Button(new Rect(1050, 400, 200, 50),
					"+ репутация с церковью"))
					{
						// "Church" is the only plain-word key. The other four are used exactly as
						// written.
						Singleton<FactionScript>.Instance.GetFaction("Church").AddFame(10, 100);
					}
					if (GUI.Button(new Rect(1050, 450, 200, 50),
					"- репутация с церковью"))
					{
						Singleton<FactionScript>.Instance.GetFaction("Church").RemoveFame(10);
					}
					if (GUI.Button(new Rect(1050, 500, 200, 50),
					"+ репутация с ведьмами"))
					{
						Singleton<FactionScript>.Instance.GetFaction("HcWPjSstwqBpNNxJ").AddFame(10, 100);
					}
					if (GUI.Button(new Rect(1050, 550, 200, 50),
					"- репутация с ведьмами"))
					{
						Singleton<FactionScript>.Instance.GetFaction("HcWPjSstwqBpNNxJ").RemoveFame(10);
					}
				}
				#endregion
				#region Заказчики
				// SpawnSpecificCustomer takes a title and a faction, and the grid offers only the
				// listed pairings. For example, MONK appears only with CHURCH, WITCH only with
				// WITCHES, and MERCHANT only with ENGLAND and FRANCE.
				if (GUI.Button(new Rect(1250, 50, 200, 50),
				"Заспавнить клиента"))
                {
					customerSpawner = !customerSpawner;
                }
				if (customerSpawner)
                {
					if (GUI.Button(new Rect(1250, 100, 200, 50),
					"Крестьянин англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.PEASANT, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1250, 150, 200, 50),
					"Крестьянин французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.PEASANT, FactionsEnum.FRANCE);
					}
					if (GUI.Button(new Rect(1250, 200, 200, 50),
					"Крестьянин бандитов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.PEASANT, FactionsEnum.BANDITS);
					}
					if (GUI.Button(new Rect(1250, 250, 200, 50),
					"Солдат англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.SOLDIER, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1250, 300, 200, 50),
					"Солдат французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.SOLDIER, FactionsEnum.FRANCE);
					}
					if (GUI.Button(new Rect(1250, 350, 200, 50),
					"Солдат бандитов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.SOLDIER, FactionsEnum.BANDITS);
					}

					if (GUI.Button(new Rect(1250, 400, 200, 50),
					"Охотник англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.HUNTER, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1250, 450, 200, 50),
					"Охотник французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.HUNTER, FactionsEnum.FRANCE);
					}
					if (GUI.Button(new Rect(1250, 500, 200, 50),
					"Охотник бандитов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.HUNTER, FactionsEnum.BANDITS);
					}

					if (GUI.Button(new Rect(1250, 550, 200, 50),
					"Книгочей англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.READER, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1250, 600, 200, 50),
					"Книгочей бандитов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.READER, FactionsEnum.BANDITS);
					}
					// Second customer column, at x 1450 from y 100 to 650, beneath the
					// scene-loader header.
					if (GUI.Button(new Rect(1450, 100, 200, 50),
					"Рыцарь англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.KNIGHT, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1450, 150, 200, 50),
					"Рыцарь французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.KNIGHT, FactionsEnum.FRANCE);
					}
					if (GUI.Button(new Rect(1450, 200, 200, 50),
					"Рыцарь бандитов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.KNIGHT, FactionsEnum.BANDITS);
					}

					if (GUI.Button(new Rect(1450, 250, 200, 50),
					"Купец англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.MERCHANT, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1450, 300, 200, 50),
					"Купец французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.MERCHANT, FactionsEnum.FRANCE);
					}
					if (GUI.Button(new Rect(1450, 350, 200, 50),
					"Священник"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.MONK, FactionsEnum.CHURCH);
					}
					if (GUI.Button(new Rect(1450, 400, 200, 50),
					"Ведьма"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.WITCH, FactionsEnum.WITCHES);
					}

					if (GUI.Button(new Rect(1450, 450, 200, 50),
					"Бандит"))
					{
						// This entry calls SpawnTorturer instead of SpawnSpecificCustomer, so no
						// title or faction is passed.
						SerializedSingleton<SpawnHandler>.Instance.SpawnTorturer();
					}

					if (GUI.Button(new Rect(1450, 500, 200, 50),
					"Влад"))
					{
						// VLAD is spawned as a regular customer title with FRANCE. This is
						// separate from the VLAD events in the event group.
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.VLAD, FactionsEnum.FRANCE);
					}

					if (GUI.Button(new Rect(1450, 550, 200, 50),
					"Книгочей французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.READER, FactionsEnum.FRANCE);
					}
					if (GUI.Button(new Rect(1450, 600, 200, 50),
					"Аристократ англичан"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.ARISTOCRACY, FactionsEnum.ENGLAND);
					}
					if (GUI.Button(new Rect(1450, 650, 200, 50),
					"Аристократ французов"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnSpecificCustomer(Titles.ARISTOCRACY, FactionsEnum.FRANCE);
					}
				}
				#endregion
				#region Сцены
				// The header is at x 1450, but its options are drawn one column right at x 1650,
				// clear of the customer grid below this header.
				if (GUI.Button(new Rect(1450, 50, 200, 50),
				"Загрузить сцену"))
                {
					sceneLoader = !sceneLoader;
                }
				if (sceneLoader)
                {
					if (GUI.Button(new Rect(1650, 100, 200, 50),
					"Первая ярмарка"))
					{
						// SceneManager.LoadScene by name loads in single mode, unloading the
						// current scene. The name must match a scene included in the build.
						SceneManager.LoadScene("Tutorial");
					}
					if (GUI.Button(new Rect(1650, 150, 200, 50),
					"Туториал с Оскаром"))
					{
						SceneManager.LoadScene("TutorialFather");
					}
					if (GUI.Button(new Rect(1650, 200, 200, 50),
					"Основная игра"))
					{
						SceneManager.LoadScene("SampleScene");
					}
					if (GUI.Button(new Rect(1650, 250, 200, 50),
					"Вторая глава"))
					{
						// This option loads no scene. It clears DayNightHandler's events and then
						// sets its Timer to 1 and Days to 20 directly in the running scene.
						// Clearing comes first, so events queued before the jump are dropped.
						SerializedSingleton<DayNightHandler>.Instance.ClearEvents();
						SerializedSingleton<DayNightHandler>.Instance.Timer = 1;
						SerializedSingleton<DayNightHandler>.Instance.Days = 20;
					}
					if (GUI.Button(new Rect(1650, 300, 200, 50),
					"Ярмарка 1"))
					{
						// The key is the run id followed by "_ToFair". With RunID 3 the key is
						// "3_ToFair", and with RunID unset the default 0 gives "0_ToFair". This
						// button stores 1 and the next stores 2, and each value is written before
						// LoadScene, so it is already in PlayerPrefs when the fair scene starts.
						PlayerPrefs.SetInt(string.Concat(PlayerPrefs.GetInt("RunID", 0) + "_", "ToFair"), 1);
						SceneManager.LoadScene("Fair");
					}
					if (GUI.Button(new Rect(1650, 350, 200, 50),
					"Ярмарка 2"))
					{
						PlayerPrefs.SetInt(string.Concat(PlayerPrefs.GetInt("RunID", 0) + "_", "ToFair"), 2);
						SceneManager.LoadScene("Fair2");
					}
				}
				#endregion
				#region Комплексные заказчики
				// Its options span x 50 to 650 from y 350. Several other groups use that area, so
				// opening this group together with them stacks buttons.
				if (GUI.Button(new Rect(50, 300, 200, 50),
				"Комплексные заказчики"))
                {
					uniqueCustomerSpawner = !uniqueCustomerSpawner;
                }
				if (uniqueCustomerSpawner)
                {
					if (GUI.Button(new Rect(50, 350, 200, 50),
					"Линк"))
					{
						// SpawnUniqueCustomer takes a fixed id string. The ids are not checked
						// here, so an id must match exactly what SpawnHandler expects.
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Link");
					}
					if (GUI.Button(new Rect(50, 400, 200, 50),
					"Джек Воробей"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Sparrow");
					}
					if (GUI.Button(new Rect(50, 450, 200, 50),
					"Бэтмен"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Batman");
					}
					if (GUI.Button(new Rect(50, 500, 200, 50),
					"Док"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Emmet");
					}
					if (GUI.Button(new Rect(50, 550, 200, 50),
					"Дракула"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Dracula");
					}
					if (GUI.Button(new Rect(50, 600, 200, 50),
					"Альтаир"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Altair");
					}
					if (GUI.Button(new Rect(50, 650, 200, 50),
					"Уолтер"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Walter");
					}

					// Second column of composite customers, at x 250 from y 350 to 650.
					if (GUI.Button(new Rect(250, 350, 200, 50),
					"Шерлок"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Sherlock");
					}
					if (GUI.Button(new Rect(250, 400, 200, 50),
					"Данте"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Dante");
					}
					if (GUI.Button(new Rect(250, 450, 200, 50),
					"Бладборн"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Bloodborne");
					}
					if (GUI.Button(new Rect(250, 500, 200, 50),
					"Ведьмак"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Witcher");
					}
					if (GUI.Button(new Rect(250, 550, 200, 50),
					"Gow"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Gow");
					}
					if (GUI.Button(new Rect(250, 600, 200, 50),
					"Чувак"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Dude");
					}
					if (GUI.Button(new Rect(250, 650, 200, 50),
					"Спок"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Psoke");
					}

					// Third column, at x 450 from y 350 to 700.
					if (GUI.Button(new Rect(450, 350, 200, 50),
					"Адапт. витчер"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Nitcher");
					}
					if (GUI.Button(new Rect(450, 400, 200, 50),
					"Джон Доу"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("JohnDoe");
					}
					if (GUI.Button(new Rect(450, 450, 200, 50),
					"Мандаринец"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Mandarinian");
					}
					if (GUI.Button(new Rect(450, 500, 200, 50),
					"Мальчик со шрамом"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("ParryHotter");
					}
					if (GUI.Button(new Rect(450, 550, 200, 50),
					"Уставший гонец"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Sam");
					}
					if (GUI.Button(new Rect(450, 600, 200, 50),
					"Доктор 1"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("DoctorWhat");
					}
					if (GUI.Button(new Rect(450, 650, 200, 50),
					"Доктор 2"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("DoctorWhere");
					}
					if (GUI.Button(new Rect(450, 700, 200, 50),
					"Доктор 3"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("DoctorWhen");
					}

					// Fourth column, at x 650 from y 350 to 500.
					if (GUI.Button(new Rect(650, 350, 200, 50),
					"Тагс"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Tugs");
					}
					if (GUI.Button(new Rect(650, 400, 200, 50),
					"Смерть"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Death");
					}
					if (GUI.Button(new Rect(650, 450, 200, 50),
					"Диниана Шонс"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Diniana");
					}
					if (GUI.Button(new Rect(650, 500, 200, 50),
					"Денгальф"))
					{
						SerializedSingleton<SpawnHandler>.Instance.SpawnUniqueCustomer("Dangalf");
					}
				}
				#endregion
				#region Глобальные модификаторы
				// This header shares the row at y 300 with the composite-customer, modifier-event
				// and misc headers. Each of these four header buttons opens a list that starts at
				// y 350.
				if (GUI.Button(new Rect(250, 300, 200, 50),
				"Модификаторы подмастерья"))
                {
					workerModifiers = !workerModifiers;
                }
				if (workerModifiers)
                {
					// Draws one button per ModifiersType value from 0 to 36, in columns of ten:
					// step / 10 picks the column and step % 10 picks the row. For step 23, x = 250
					// + 200 * 2 = 650 and y = 350 + 3 * 50 = 500. Step 36 lands at x 850, y 650.
					// Modifiers numbered 37 or higher get no button unless this bound is raised.
					for (int step = 0; step < 37; step++)
                    {
						// Integer division keeps the column fixed for ten consecutive steps: steps
						// 0 to 9 go in column 0 and steps 10 to 19 in column 1.
						if (GUI.Button(new Rect(250 + (200 * (step / 10)), 350 + (step % 10 * 50), 200, 50),
						((ModifiersType)step).ToString()))
						{
							// With more than one smith, the modifier goes to the second one,
							// smiths[1]. Otherwise it goes to smiths[0]. Either way, exactly one
							// smith receives it per click, always with false as the second
							// argument.
							if (Singleton<GameHandler>.Instance.smiths.Count > 1)
                            {
								Singleton<GameHandler>.Instance.smiths[1].AddModifier((ModifiersType)step, false);
							}
							else
                            {
								Singleton<GameHandler>.Instance.smiths[0].AddModifier((ModifiersType)step, false);
							}
						}
					}
				}

				// Unlike the event group above, these buttons start events with false as the
				// second argument.
				if (GUI.Button(new Rect(450, 300, 200, 50),
				"События модификаторов"))
                {
					globalModifiers = !globalModifiers;
                }
				// Covers the modifier-style events in two columns: x 450 from y 350 to 850, and x
				// 650 from y 350 to 550.
				if (globalModifiers)
                {
					if (GUI.Button(new Rect(450, 350, 200, 50),
					"Локальные стычки"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.FIGHTS, false);
					}
					if (GUI.Button(new Rect(450, 400, 200, 50),
					"Продолжительные дожди"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.RAIN, false);
					}
					if (GUI.Button(new Rect(450, 450, 200, 50),
					"День дурака"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.FOOL, false);
					}
					if (GUI.Button(new Rect(450, 500, 200, 50),
					"Состязание лучников"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.ARCHERY, false);
					}
					if (GUI.Button(new Rect(450, 550, 200, 50),
					"Праздник"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.HOLIDAY, false);
					}
					if (GUI.Button(new Rect(450, 600, 200, 50),
					"Строительство"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.CONSTRUCTION, false);
					}
					if (GUI.Button(new Rect(450, 650, 200, 50),
					"Наемники"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.MERCENARIES, false);
					}
					if (GUI.Button(new Rect(450, 700, 200, 50),
					"Урожай"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.HARVEST, false);
					}
					if (GUI.Button(new Rect(450, 750, 200, 50),
					"Лесные пожары"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.FIRE, false);
					}
					if (GUI.Button(new Rect(450, 800, 200, 50),
					"Посевная"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.SPRING, false);
					}
					if (GUI.Button(new Rect(450, 850, 200, 50),
					"Охота"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.HUNTING, false);
					}

					if (GUI.Button(new Rect(650, 350, 200, 50),
					"Хэллоуин"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.HALLOWEEN, false);
					}
					if (GUI.Button(new Rect(650, 400, 200, 50),
					"Вино"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.WINE, false);
					}
					if (GUI.Button(new Rect(650, 450, 200, 50),
					"Валентинки"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.VALENTINE, false);
					}
					if (GUI.Button(new Rect(650, 500, 200, 50),
					"Буря"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.BLIZZARD, false);
					}
					if (GUI.Button(new Rect(650, 550, 200, 50),
					"Затмение"))
					{
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.ECLIPSE, false);
					}
				}
				#endregion
				#region Прочее
				// Header for a mixed group of state changes that fit no other group. Its options
				// sit at x 650 from y 350 to 650.
				if (GUI.Button(new Rect(650, 300, 200, 50),
				"Разное"))
                {
					misc = !misc;
                }
				if (misc)
                {
					if (GUI.Button(new Rect(650, 350, 200, 50),
					"Прокачать кузницу"))
					{
						// tentLevel changes by exactly one per click, and there is no bounds check
						// here. SetVisual is then called on the first TentScript that
						// FindObjectOfType returns, after the level changes, so it runs with the
						// updated value.
						Singleton<GameHandler>.Instance.tentLevel++;
						FindObjectOfType<TentScript>().SetVisual();
					}
					if (GUI.Button(new Rect(650, 400, 200, 50),
					"Ухудшить кузницу"))
					{
						Singleton<GameHandler>.Instance.tentLevel--;
						FindObjectOfType<TentScript>().SetVisual();
					}
					if (GUI.Button(new Rect(650, 450, 200, 50),
					"Дерево"))
					{
						// Both item flags are only ever set to true here. No button in this panel
						// turns them back off.
						Singleton<GameHandler>.Instance.woodenItems = true;
					}
					if (GUI.Button(new Rect(650, 500, 200, 50),
					"Заточка"))
					{
						Singleton<GameHandler>.Instance.grindItems = true;
					}
					if (GUI.Button(new Rect(650, 550, 200, 50),
					"Оптовый заказ"))
					{
						// CALIBRE is started with true, matching the event group's convention.
						SerializedSingleton<EventHandler>.Instance.StartEvent(EventTitles.CALIBRE, true);
					}
					if (GUI.Button(new Rect(650, 600, 200, 50),
					"Очистка достижений"))
					{
						// Steamworks calls need an initialized Steam API. Without it, this branch
						// returns before touching any stats.
						if (!SteamManager.Initialized)
                        {
							return;
                        }
						// Any exception from the Steam calls is caught and discarded, so the panel
						// keeps drawing and no error is shown.
						try
						{
							// These are the achievement API names cleared one by one. The strings
							// must match the names registered for the game on Steam exactly.
							string[] achievements = new string[]
							{
							"Marathon",
							"BiggerMarathon",
							"Reprofiling",
							"Swords_order_best",
							"Swords_order_worst",
							"Olivia_half",
							"KindSoul",
							"SpinLover",
							"BeerLover",
							"SatnsFriend",
							"JoanDishes",
							"GoldenTeeth",
							"NoRaiders",
							"Eng_top",
							"Fr_top",
							"Band_top",
							"All_top",
							"Deathdoor",
							"DumbDeath",
							"Rich",
							"Punishment",
							"Tent_upgrade",
							};
							// Clears each listed achievement. ToString on a string returns the
							// same string.
							foreach (string achievement in achievements)
							{
								Steamworks.SteamUserStats.ClearAchievement(achievement.ToString());
							}
							// Passing true to ResetAllStats also resets achievements, in addition
							// to the stats.
							Steamworks.SteamUserStats.ResetAllStats(true);
							// StoreStats sends the cleared achievements and reset stats to Steam.
							// It comes last so that every change above is included in the upload.
							Steamworks.SteamUserStats.StoreStats();
						}
						catch
						{
						}
					}
					if (GUI.Button(new Rect(650, 650, 200, 50),
					"Заразить подмастерье"))
					{
						try
						{
							// Always targets the second smith, unlike the modifier grid, which
							// falls back to the first. With fewer than two smiths the index
							// throws, the empty catch absorbs it, and the click has no effect.
							Singleton<GameHandler>.Instance.smiths[1].AddModifier(ModifiersType.ILL, false);
						}
						catch
						{
						}
					}
				}
				#endregion
			}
		}
	}
}
