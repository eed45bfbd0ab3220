/*
 * Describes one world-wide modifier that can be the current modifier of the day and night handler.
 * It bundles rule flags, resource and price coefficients and visitor spawn rates with the scene
 * objects that show the modifier. Initialize must run first: it builds the icon sprite, gathers
 * the tagged scene objects and parses the season and faction strings into the lists that
 * IsAvailable checks. SetActive and SetInactive fade the gathered objects in and out. The flag
 * getters read integer fields as booleans, and BigDescription turns each value that differs from
 * its neutral level into a localized effect line.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[Serializable]
public class GlobalModifier
{
	/// <summary>
	/// Integer flags across this class count as set only when exactly 1; any other value, including
	/// 2, reads as false.
	/// </summary>
	public bool HasItems()
	{
		return this.hasUniqueItems == 1;
	}

	public bool NoBandits()
	{
		return this.noBandits == 1;
	}

	/// <summary>
	/// Must run before IsAvailable, SetActive or SetInactive, because those read the lists filled
	/// here. The lists are appended to and never cleared, so a second call adds duplicate objects
	/// and IDs.
	/// </summary>
	public void Initialize()
	{
		// The texture is looked up by the numeric value of the title, and the sprite covers a 34
		// by 34 pixel area with a centered pivot.
		this.modifierTexture = Sprite.Create(GlobalModifiersTextures.Get((int)this.title), new Rect(0f, 0f, 34f, 34f), new Vector2(0.5f, 0.5f));
		if (this.tag != string.Empty)
		{
			foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag(this.tag))
			{
				this.objects.Add(gameObject);
				// Objects are hidden at startup unless this modifier's title equals the title of
				// the handler's current modifier, so only the current modifier's scenery stays
				// visible.
				if (SerializedSingleton<DayNightHandler>.Instance.currentModifier.title != this.title)
				{
					gameObject.SetActive(false);
				}
			}
		}
		// Accepts either one integer, such as "3", giving [3], or a comma list, such as "1,2",
		// giving [1, 2]. A non-numeric entry in the list makes int.Parse throw.
		if (this.seasonHelper != null && this.seasonHelper.Length > 0)
		{
			int item = 0;
			if (int.TryParse(this.seasonHelper, out item))
			{
				this.forbiddenSeasonIDs.Add(item);
			}
			else
			{
				string[] array = this.seasonHelper.Split(new char[]
				{
					','
				});
				for (int i = 0; i < array.Length; i++)
				{
					this.forbiddenSeasonIDs.Add(int.Parse(array[i]));
				}
			}
		}
		// Entries are split on commas and stored untrimmed, so "A, B" stores " B", and that entry
		// must match a faction name exactly.
		if (this.factionHelper != null && this.factionHelper.Length > 0)
		{
			string[] array = this.factionHelper.Split(new char[]
			{
				','
			});
			for (int i = 0; i < array.Length; i++)
			{
				this.forbiddenFactions.Add(array[i]);
			}
		}
	}

	/// <summary>
	/// Returns false if the current season ID or the current faction's name is in a forbidden list.
	/// A null helper string skips that check entirely.
	/// </summary>
	public bool IsAvailable()
	{
		return (this.seasonHelper == null || !this.forbiddenSeasonIDs.Contains(SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().SeasonID)) && (this.factionHelper == null || !this.forbiddenFactions.Contains(Singleton<FactionScript>.Instance.currentFaction.name));
	}

	/// <summary>
	/// Every gathered object is switched on. Sprites other than ones named "Background" or
	/// containing "Eclipse" get the default material, drop to zero alpha almost at once and then
	/// fade up over one second. Only after the fade ends does the shadow material go back on.
	/// </summary>
	public void SetActive()
	{
		foreach (GameObject gameObject in this.objects)
		{
			gameObject.SetActive(true);
			if (gameObject.GetComponent<SpriteRenderer>() != null)
			{
				if (gameObject.name != "Background" && !gameObject.name.Contains("Eclipse"))
				{
					gameObject.GetComponent<SpriteRenderer>().material = Singleton<GameHandler>.Instance.defMat;
					gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.01f).OnComplete(delegate()
					{
						gameObject.GetComponent<SpriteRenderer>().DOFade(1f, 1f).OnComplete(delegate()
						{
							gameObject.GetComponent<SpriteRenderer>().material = Singleton<GameHandler>.Instance.shadowMat;
						});
					});
				}
				// This check sits inside the sprite renderer branch, so faction sprites are
				// refreshed only on objects that also have a SpriteRenderer.
				if (gameObject.GetComponent<FactionSpriteController>() != null)
				{
					gameObject.GetComponent<FactionSpriteController>().SetSprite();
				}
			}
		}
	}

	/// <summary>
	/// Objects with a sprite are deactivated only after a quarter-second fade-out completes.
	/// Objects without one are switched off at once.
	/// </summary>
	public void SetInactive()
	{
		foreach (GameObject gameObject in this.objects)
		{
			if (gameObject.GetComponent<SpriteRenderer>() != null)
			{
				gameObject.GetComponent<SpriteRenderer>().DOFade(0f, 0.25f).OnComplete(delegate()
				{
					gameObject.SetActive(false);
				});
			}
			else
			{
				gameObject.SetActive(false);
			}
		}
	}

	public bool LongDelivery()
	{
		return this.longDelivery > 0f;
	}

	public bool TradingOnce()
	{
		return this.tradingOnce == 1;
	}

	/// <summary>
	/// The modifier's building ban applies only while the day and night handler does not allow
	/// building, so either side can lift it.
	/// </summary>
	public bool BuildingForbidden()
	{
		return this.buildingForbidden == 1 && !SerializedSingleton<DayNightHandler>.Instance.buildingAllowed;
	}

	public bool TradingForbidden()
	{
		return this.tradingForbidden == 1;
	}

	public bool DesignForbidden()
	{
		return this.designForbidden == 1;
	}

	public bool UpgradeForbidden()
	{
		return this.upgradeForbidden == 1;
	}

	public bool BadOre()
	{
		return this.badOre == 1;
	}

	public bool VegetableItems()
	{
		return this.vegetables == 1;
	}

	public GlobalTitles GetTitle()
	{
		return this.title;
	}

	/// <summary>
	/// Carriage returns are stripped so the combined season and modifier text has no stray line
	/// breaks. Localized text can carry them.
	/// </summary>
	public override string ToString()
	{
		if (this.title == GlobalTitles.NONE)
		{
			return (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().ToString() + L.G("")).Replace("\r", "");
		}
		return (SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().ToString() + L.G(this.name) + ". " + L.G(this.description)).Replace("\r", "");
	}

	/// <summary>
	/// Starts from the description, a blank line and a header, then adds one line for each active
	/// effect. Coefficients are compared with the neutral 1. Spawn rates are compared with fixed
	/// thresholds: 10 for doubles, 30 for peasants, 15 for soldiers and 20 for the rest.
	/// </summary>
	public string BigDescription()
	{
		string text = L.G(this.description) + "\n\n" + L.G("hBzciGOEsQZXPmYi");
		string text2 = string.Empty;
		string text3 = string.Empty;
		string text4 = string.Empty;
		if (this.BuildingForbidden())
		{
			text = text + "\n" + string.Format(L.G(""), L.G("PdoRTRyiKRqoVMuJ"));
		}
		if (this.LongDelivery())
		{
			text = text + "\n" + string.Format(L.G(""), L.G("Longer"));
		}
		if (this.DesignForbidden())
		{
			text = text + "\n" + L.G("designForbidden");
		}
		if (this.UpgradeForbidden())
		{
			text = text + "\n" + L.G("upgradeForbidden");
		}
		if (this.BadOre())
		{
			text = text + "\n" + string.Format(L.G(""), L.G("ZVScpElYotcZZpod"));
		}
		if (this.VegetableItems())
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.TradingOnce())
		{
			text = text + "\n" + L.G("tradingOnce");
		}
		if (this.woodCoef > 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.woodCoef < 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.ingotsCoef > 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G("POiIOFYWunqiYoRD"));
		}
		if (this.ingotsCoef < 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G("POiIOFYWunqiYoRD"));
		}
		if (this.oreCoef > 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G("ohXiEZUfwaRLCeQR"));
		}
		if (this.oreCoef < 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G("ohXiEZUfwaRLCeQR"));
		}
		if (this.foodCoef > 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.foodCoef < 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.orderPriceCoef > 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.orderPriceCoef < 1f)
		{
			text = text + "\n" + string.Format(L.G(""), L.G("kHVZTSaadwkQdqRF"));
		}
		if (this.doubleSpawnRate > 10)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		if (this.doubleSpawnRate < 10)
		{
			text = text + "\n" + string.Format(L.G(""), L.G(""));
		}
		// Visitor kinds are sorted into three comma-joined lists: raised rates go in text2,
		// lowered rates in text3 and rates of zero in text4. For example, peasants 40, soldiers 0
		// and hunters 10 give raised Peasants, none Soldiers and lowered Hunters.
		if (this.peasantSpawnRate > 30)
		{
			text2 += L.G("Peasants");
		}
		// Peasants have no separate zero case, so a peasant rate of 0 lands in the lowered list.
		if (this.peasantSpawnRate < 30)
		{
			text3 += L.G("Peasants");
		}
		if (this.soldierSpawnRate > 15)
		{
			text2 = text2 + ((text2 != string.Empty) ? ", " : "") + L.G("Soldiers");
		}
		if (this.soldierSpawnRate < 15)
		{
			if (this.soldierSpawnRate == 0)
			{
				text4 = text4 + ((text4 != string.Empty) ? ", " : "") + L.G("Soldiers");
			}
			else
			{
				text3 = text3 + ((text3 != string.Empty) ? ", " : "") + L.G("Soldiers");
			}
		}
		if (this.hunterSpawnRate > 20)
		{
			text2 = text2 + ((text2 != string.Empty) ? ", " : "") + L.G("Hunters");
		}
		if (this.hunterSpawnRate < 20)
		{
			if (this.hunterSpawnRate == 0)
			{
				text4 = text4 + ((text4 != string.Empty) ? ", " : "") + L.G("Hunters");
			}
			else
			{
				text3 = text3 + ((text3 != string.Empty) ? ", " : "") + L.G("Hunters");
			}
		}
		if (this.knightSpawnRate > 20)
		{
			text2 = text2 + ((text2 != string.Empty) ? ", " : "") + L.G("Knights");
		}
		if (this.knightSpawnRate < 20)
		{
			if (this.knightSpawnRate == 0)
			{
				text4 = text4 + ((text4 != string.Empty) ? ", " : "") + L.G("Knights");
			}
			else
			{
				text3 = text3 + ((text3 != string.Empty) ? ", " : "") + L.G("Knights");
			}
		}
		if (this.merchantSpawnRate > 20)
		{
			text2 = text2 + ((text2 != string.Empty) ? ", " : "") + L.G("Merchants");
		}
		if (this.merchantSpawnRate < 20)
		{
			if (this.merchantSpawnRate == 0)
			{
				text4 = text4 + ((text4 != string.Empty) ? ", " : "") + L.G("Merchants");
			}
			else
			{
				text3 = text3 + ((text3 != string.Empty) ? ", " : "") + L.G("Merchants");
			}
		}
		if (this.monkSpawnRate > 20)
		{
			text2 = text2 + ((text2 != string.Empty) ? ", " : "") + L.G("Monks");
		}
		if (this.monkSpawnRate < 20)
		{
			if (this.monkSpawnRate == 0)
			{
				text4 = text4 + ((text4 != string.Empty) ? ", " : "") + L.G("Monks");
			}
			else
			{
				text3 = text3 + ((text3 != string.Empty) ? ", " : "") + L.G("Monks");
			}
		}
		if (this.witchSpawnRate > 20)
		{
			text2 = text2 + ((text2 != string.Empty) ? ", " : "") + L.G("Witches");
		}
		if (this.witchSpawnRate < 20)
		{
			if (this.witchSpawnRate == 0)
			{
				text4 = text4 + ((text4 != string.Empty) ? ", " : "") + L.G("Witches");
			}
			else
			{
				text3 = text3 + ((text3 != string.Empty) ? ", " : "") + L.G("Witches");
			}
		}
		if (text2 != string.Empty)
		{
			text = text + "\n" + string.Format(L.G("otEOfMiWoRiGQWPL"), text2);
		}
		if (text3 != string.Empty)
		{
			text = text + "\n" + string.Format(L.G(""), text3);
		}
		if (text4 != string.Empty)
		{
			text = text + "\n" + string.Format(L.G("NoRate"), text4);
		}
		// If nothing was appended, the text still equals its starting value, so a note that there
		// are no effects is added after a space.
		if (text == L.G(this.description) + "\n\n" + L.G("hBzciGOEsQZXPmYi"))
		{
			text = text + " " + L.G("EffectsNone");
		}
		return text;
	}

	/// <summary>
	/// Keys the icon texture and is compared with the current modifier's title to decide which
	/// scenery is visible.
	/// </summary>
	[SerializeField]
	private GlobalTitles title;

	[SerializeField]
	private string description;

	/// <summary>
	/// The Unity tag used to collect the modifier's scene objects; an empty tag collects nothing.
	/// </summary>
	[SerializeField]
	private string tag;

	/// <summary>
	/// Raw text of forbidden season IDs, parsed by Initialize into forbiddenSeasonIDs.
	/// </summary>
	[SerializeField]
	private string seasonHelper;

	/// <summary>
	/// Raw comma list of forbidden faction names, parsed by Initialize into forbiddenFactions.
	/// </summary>
	[SerializeField]
	private string factionHelper;

	[SerializeField]
	private int hasUniqueItems;

	public bool firstTimeModifierChanged;

	public string name;

	public string phrasesPath;

	public Sprite modifierTexture;

	public int buildingForbidden;

	public int noBandits;

	public int tradingForbidden;

	public int tradingOnce;

	public int designForbidden;

	public int upgradeForbidden;

	public int badOre;

	/// <summary>
	/// Read as a flag: any value above zero counts as long delivery.
	/// </summary>
	public float longDelivery;

	public int vegetables;

	public float furnitureCoef;

	public float orderPriceCoef;

	/// <summary>
	/// Filled by Initialize from the tag, then shown and hidden by SetActive and SetInactive.
	/// </summary>
	[SerializeField]
	private List<GameObject> objects = new List<GameObject>();

	[SerializeField]
	private List<int> forbiddenSeasonIDs = new List<int>();

	[SerializeField]
	private List<string> forbiddenFactions = new List<string>();

	/// <summary>
	/// Each coefficient is neutral at 1; BigDescription reports values above or below 1 separately.
	/// </summary>
	public float woodCoef = 1f;

	public float ingotsCoef = 1f;

	public float oreCoef = 1f;

	public float foodCoef = 1f;

	public int debtRate = 10;

	public int doubleSpawnRate = 10;

	public int peasantSpawnRate = 30;

	public int soldierSpawnRate = 15;

	public int torturerSpawnRate = 15;

	public int hunterSpawnRate = 20;

	public int knightSpawnRate = 20;

	public int monkSpawnRate = 20;

	public int witchSpawnRate = 20;

	public int merchantSpawnRate = 15;

	public int readerSpawnRate = 15;

	public int aristoSpawnRate = 15;
}
