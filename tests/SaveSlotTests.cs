using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Issue 5: the menu's run slots over the runs SaveHandler writes, and the Salo save of an object.</summary>
public class SaveSlotTests : Engine
{
    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

    /// <summary>A game scene's save side (GameHandler, the clock on the camera as in the scene, SaveHandler) saving
    /// the run of the slot on each day in turn, as the nightly save does; then the scene closes.</summary>
    static void SaveRun(int slot, bool campaign, params int[] days)
    {
        PlayerPrefs.SetInt("RunID", slot);
        PlayerPrefs.SetInt("Campaign", campaign ? 1 : 0);
        GameHandler game = new GameObject("GameHandler").AddComponent<GameHandler>();
        DayNightHandler clock = new GameObject("Main Camera").AddComponent<DayNightHandler>();
        foreach (int day in days)
        {
            typeof(DayNightHandler).GetField("days", Private).SetValue(clock, day);
            Singleton<SaveHandler>.Instance.Save();
        }
        Object.DestroyImmediate(game.gameObject);
        Object.DestroyImmediate(clock.gameObject);
    }

    /// <summary>MenuScene with three slot rows and a save-button prefab (a label child), as the scene holds them,
    /// after its first frame.</summary>
    static MenuScript OpenMenu()
    {
        EngineHost.LoadScene("MenuScene");
        MenuScript menu = Object.FindObjectOfType<MenuScript>();
        var rows = new List<Run>();
        for (int i = 0; i < 3; i++)
            rows.Add(new Run { text = new GameObject("Run" + i).AddComponent<TextMeshProUGUI>(), deleteButton = new GameObject("Delete" + i).AddComponent<Button>() });
        typeof(MenuScript).GetField("runNames", Private).SetValue(menu, rows);
        var button = new GameObject("SaveButton");
        new GameObject("Label").AddComponent<TextMeshProUGUI>().transform.SetParent(button.transform);
        typeof(MenuScript).GetField("saveButton", Private).SetValue(menu, button.AddComponent<SaveButtonScript>());
        EngineHost.MakePrefab(button);
        EngineHost.Step();
        return menu;
    }

    static List<Run> Rows(MenuScript menu) => (List<Run>)typeof(MenuScript).GetField("runNames", Private).GetValue(menu);

    static SaveButtonScript[] SaveButtons(MenuScript menu) =>
        ((RectTransform)typeof(MenuScript).GetField("saveGrid", Private).GetValue(menu)).transform.Cast<Transform>()
            .Select(t => t.GetComponent<SaveButtonScript>()).ToArray();

    [Fact]
    public void SavedRunShowsInItsSlotWithItsTypeAndDays()
    {
        SaveRun(1, true, 5, 10, 11, 12);
        MenuScript menu = OpenMenu();

        Assert.Equal("campaign", Rows(menu)[1].text.text);
        Assert.True(Rows(menu)[1].deleteButton.interactable);
        Assert.False(Rows(menu)[2].deleteButton.interactable);

        menu.LoadGame(1);
        // Checkpoints stay (day 10 because day 11 follows one); day 12 replaced day 11; days sort by number.
        Assert.Equal(new[] { "5", "10", "12" }, SaveButtons(menu).Select(b => b.transform.GetChild(0).GetComponent<TMP_Text>().text));
    }

    [Fact]
    public void ChosenSaveSetsTheRunAndLoadsItIntoTheGameScene()
    {
        SaveRun(2, false, 3, 4);
        MenuScript menu = OpenMenu();
        menu.LoadGame(2);

        SaveButtons(menu).Single().OnClick();
        Assert.Equal((2, 4, "sandbox"), (PlayerPrefs.GetInt("RunID"), PlayerPrefs.GetInt("DayID"), PlayerPrefs.GetString("Mode")));

        EngineHost.Step();
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);
        Assert.True(Singleton<GameHandler>.Instance.isSave);
        Assert.Equal(4, SerializedSingleton<DayNightHandler>.Instance.Days);
    }

    [Fact]
    public void GameSavedAtNightComesBackWholeWhenChosenInTheMenu()
    {
        PlayerPrefs.SetInt("RunID", 0);
        EngineHost.LoadScene("SampleScene");
        EngineHost.Step();
        ResourcesAdder.Instance.AddResources(ResourcesType.COINS, 77, true);
        Singleton<GameHandler>.Instance.tentLevel = 1;
        SerializedSingleton<SeasonsHandler>.Instance.SetSeason(Seasons.SUMMER);
        Singleton<SaveHandler>.Instance.Save();

        MenuScript menu = OpenMenu();
        menu.LoadGame(0);
        SaveButtons(menu).Single().OnClick();
        EngineHost.Step();

        Assert.Equal(77, ResourcesAdder.Instance.ResourceCount(ResourcesType.COINS));
        Assert.Equal(1, Singleton<GameHandler>.Instance.tentLevel);
        Assert.Equal("Summer", SerializedSingleton<SeasonsHandler>.Instance.GetCurrentSeason().GetTitle());
    }

    [Fact]
    public void DeletedRunLeavesItsSlotEmptyAndTheOthersAsTheyWere()
    {
        SaveRun(0, false, 2);
        SaveRun(1, true, 6);
        MenuScript menu = OpenMenu();
        Assert.Equal("campaign", Rows(menu)[1].text.text);

        menu.DeleteRun(1);
        Assert.True(Singleton<MenuSaveHandler>.Instance.HasRun(1));
        menu.DeleteRunAccept();

        Assert.False(Singleton<MenuSaveHandler>.Instance.HasRun(1));
        Assert.False(Rows(menu)[1].deleteButton.interactable);
        Assert.True(Singleton<MenuSaveHandler>.Instance.HasRun(0));
        Assert.Equal("sandbox", Rows(menu)[0].text.text);
    }

    [Fact]
    public void HouseSavedWithSaloComesBackIntoAFreshHouse()
    {
        HouseScript MakeHouse()
        {
            var go = new GameObject("House");
            go.AddComponent<Animator>();
            go.AddComponent<SaloGUID>();
            return go.AddComponent<HouseScript>();
        }
        HouseScript house = MakeHouse();
        house.type = 2;
        house.doorPos = -0.5f;
        house.users.Add(new Vector2(3f, 1f));
        house.GetComponent<Animator>().Play("House3Open", 0, 0.25f);

        var saved = new SaloHelper(house);
        house.Save(saved);
        house.users.Add(new Vector2(4f, 1f)); // after the save: stays out of it

        HouseScript fresh = MakeHouse();
        saved.StartLoad(fresh);
        Assert.True(fresh.Load(saved));
        fresh.Initialize(saved);

        Assert.Equal((2, -0.5f), (fresh.type, fresh.doorPos));
        Assert.Equal(new[] { new Vector2(3f, 1f) }, fresh.users);
        AnimatorStateInfo state = fresh.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
        Assert.Equal(house.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).fullPathHash, state.fullPathHash);
        Assert.Equal(0.25f, state.normalizedTime);
    }
}
