/*
 * Shows and upgrades the tent by indexing per-level lists (sprites, resource limits, furnace
 * collider shapes) with GameHandler's tentLevel. SetVisual applies the sprites for the current
 * level; in fair mode it first reads the level from PlayerPrefs and then sets spawns, resource
 * caps and layout for that level. UpgradeTent checks coins and renown against the current level's
 * costs, spends the coins, raises the level, updates the caps and calls SetVisual, then raises
 * quest and achievement events. Through UpgradeTent the level stays between 0 and 2, so each
 * per-level list needs entries for those indices.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


public class TentScript : MonoBehaviour
{
    Vector3 screenPos;
    float dist;
    SpriteRenderer SR;
    [SerializeField]
    GameObject fairGrindStone;
    [SerializeField]
    FurnitureScript fairSawmill;
    public SpriteRenderer anvilSR, chestSR;
    public BoxCollider2D furnaceCollider;
    public List<Sprite> levelSprites, anvilSprites, chestSprites;
    public List<int> roomLevels, ingotsLimit, woodLimit;
    public List<float> percScale, percScaleY;
    public List<Vector2> furnaceColliderSizes, furnaceColliderOffsets;
    public GUISkin main, upgradeSkin;
    public Texture2D backgroundTexture, aura;

    float Perc(float rate)
    {
        return ((Screen.height > Screen.width ? Screen.width : Screen.height) / 100f * rate) / (Camera.main.orthographicSize / 6f);
    }
    // Start is called before the first frame update
    void Start()
    {
        SR = GetComponent<SpriteRenderer>();
        SetVisual();
    }

    bool UpgradeAvailable()
    {
        // Both costs are indexed by the current level, so they are the price of the next step; the
        // renown test, written as "not less than", means renown must be at least the required
        // amount.
        return SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.COINS) >= Singleton<GameHandler>.Instance.tentPrices[Singleton<GameHandler>.Instance.tentLevel] && !(SerializedSingleton<ResourcesAdder>.Instance.ResourceCount(ResourcesType.REKNOWN) < Singleton<GameHandler>.Instance.tentReknown[Singleton<GameHandler>.Instance.tentLevel]);
    }

    public void SetVisual()
    {
        if (Singleton<GameHandler>.Instance.IsFair())
        {
            // The key is the run ID, an underscore and "FairState"; with no RunID stored it
            // becomes "0_FairState", and a missing entry gives level 0.
            Singleton<GameHandler>.Instance.tentLevel = PlayerPrefs.GetInt(string.Format("{0}_{1}", PlayerPrefs.GetInt("RunID", 0), "FairState"), 0);
            // The grindstone is shown only from level 2; levels 0 and 1 hide it.
            fairGrindStone.SetActive(Singleton<GameHandler>.Instance.tentLevel > 1);
            SerializedSingleton<SpawnHandler>.Instance.FairInitialize(Singleton<GameHandler>.Instance.tentLevel, Singleton<GameHandler>.Instance.tentLevel > 1 ? 1 : 0);
            // In fair mode the ore cap comes from roomLevels, not from a separate ore list.
            SerializedSingleton<ResourcesAdder>.Instance.SetMaxAmount(ResourcesType.INGOTS, ingotsLimit[Singleton<GameHandler>.Instance.tentLevel]);
            SerializedSingleton<ResourcesAdder>.Instance.SetMaxAmount(ResourcesType.ORE, roomLevels[Singleton<GameHandler>.Instance.tentLevel]);
            if (Singleton<GameHandler>.Instance.IsSecondFair())
            {
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.WOOD, woodLimit[Singleton<GameHandler>.Instance.tentLevel], true);
                anvilSR.GetComponent<FurnitureScript>().state = FurnitureTypes.WORKBENCH;
                // With the grindstone hidden, every direct child of the tent moves 1.5 units left
                // on each call to SetVisual.
                if (!fairGrindStone.activeSelf)
                    foreach (Transform child in transform)
                        child.position = new Vector3(child.position.x - 1.5f, child.position.y, child.position.z);
                // The sawmill capacity is set only at level 2 or above, and nothing here sets it
                // back for lower levels.
                if (Singleton<GameHandler>.Instance.tentLevel > 1)
                    fairSawmill.capacity = 11;
            }
            else
            {
                // Grinding items uses the same threshold as the grindstone, level greater than 1.
                Singleton<GameHandler>.Instance.grindItems = Singleton<GameHandler>.Instance.tentLevel > 1;
                furnaceCollider.size = furnaceColliderSizes[Singleton<GameHandler>.Instance.tentLevel];
                furnaceCollider.offset = furnaceColliderOffsets[Singleton<GameHandler>.Instance.tentLevel];
            }
        }
        // The sprite lists are used in every mode; the chest renderer is optional and is skipped
        // when it is not assigned.
        SR.sprite = levelSprites[Singleton<GameHandler>.Instance.tentLevel];
        anvilSR.sprite = anvilSprites[Singleton<GameHandler>.Instance.tentLevel];
        if (chestSR != null)
            chestSR.sprite = chestSprites[Singleton<GameHandler>.Instance.tentLevel];
    }

    public void UpgradeTent()
    {
        // The level must be below both the price list's length and 2, so the highest level this
        // reaches is 2 and the price index is always valid.
        if (Singleton<GameHandler>.Instance.tentLevel < Singleton<GameHandler>.Instance.tentPrices.Count && Singleton<GameHandler>.Instance.tentLevel < 2 && UpgradeAvailable())
        {
            // When the current modifier forbids upgrades, nothing is spent; the first smith, if
            // any, shows the forbidden notice.
            if (!SerializedSingleton<DayNightHandler>.Instance.currentModifier.UpgradeForbidden())
            {
                // The price is read before the increment, so the coins spent are the current
                // level's price, passed as a negative amount.
                SerializedSingleton<ResourcesAdder>.Instance.AddResources(ResourcesType.COINS, -Singleton<GameHandler>.Instance.tentPrices[Singleton<GameHandler>.Instance.tentLevel], true);
                Singleton<GameHandler>.Instance.tentLevel += 1;
                // From here on every lookup uses the new level, e.g. going from 0 to 1 reads index
                // 1 of roomLevels, ingotsLimit and woodLimit.
                Singleton<GameHandler>.Instance.roomsLimit = roomLevels[Singleton<GameHandler>.Instance.tentLevel];
                SerializedSingleton<ResourcesAdder>.Instance.SetMaxAmount(ResourcesType.INGOTS, ingotsLimit[Singleton<GameHandler>.Instance.tentLevel]);
                SerializedSingleton<ResourcesAdder>.Instance.SetMaxAmount(ResourcesType.WOOD, woodLimit[Singleton<GameHandler>.Instance.tentLevel]);
                // In fair mode SetVisual sets tentLevel again from the PlayerPrefs value before
                // applying visuals.
                SetVisual();
                if (Singleton<GameHandler>.Instance.campaign)
                    SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(17, 1);
                // A headman is spawned only when level 1 or 2 is reached, with a different first
                // argument for each.
                if (Singleton<GameHandler>.Instance.tentLevel == 1)
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(173, -24, -8.5f);
                if (Singleton<GameHandler>.Instance.tentLevel == 2)
                    SerializedSingleton<SpawnHandler>.Instance.SpawnHeadman(175, -24, -8.5f);
                // This quest increment and the achievement run in every mode, unlike the
                // campaign-only increment above.
                SerializedSingleton<QuestsHandler>.Instance.QuestIncrement(57, 1);
                Singleton<GameHandler>.Instance.GiveAchievement("Tent_upgrade");
            }
            else
            {
                if (Singleton<GameHandler>.Instance.smiths.Count > 0)
                    Singleton<GameHandler>.Instance.smiths[0].ShowBuildingForbidden();
            }
        }
    }
}
