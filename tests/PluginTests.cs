using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The plug-in stand-ins as the game's own scripts use them: DOTween fades the interface and
/// Easy Save writes and reads the day's save.</summary>
public class PluginTests : Engine
{
    [Fact]
    public void DemoEndFadesToBlackInRealTimeThenShowsTheFinalPanel()
    {
        SmallScene.Build();
        InterfaceHandler ui = InterfaceHandler.Instance;
        ui.blackFade.color = new Color(0f, 0f, 0f, 0f);
        ui.finalCanvas.alpha = 0f;
        ui.finalCanvas.gameObject.SetActive(false);
        EngineHost.RunFrames(1);
        Time.timeScale = 0f;                              // the fade runs on real time (SetUpdate(true))

        ui.FinishDemo();
        EngineHost.RunFrames(105);                        // 1.75 of its 3.5 seconds
        Assert.InRange(ui.blackFade.color.a, 0.1f, 0.9f);
        Assert.False(ui.finalCanvas.gameObject.activeSelf);

        EngineHost.RunFrames(120);                        // past its end: OnComplete shows the final panel
        Assert.Equal(1f, ui.blackFade.color.a);
        Assert.True(ui.finalCanvas.gameObject.activeSelf);
        EngineHost.RunFrames(70);
        Assert.Equal(1f, ui.finalCanvas.alpha);
    }

    [Fact]
    public void KilledFadeOutNeverRunsItsOnComplete()
    {
        SmallScene.Build();
        CanvasGroup mainUI = InterfaceHandler.Instance.transform.Find("mainCanvas").GetComponent<CanvasGroup>();
        mainUI.alpha = 1f;
        EngineHost.RunFrames(1);

        InterfaceHandler.Instance.ActivateUI(false);      // fades out, then would hide the canvas
        EngineHost.RunFrames(15);
        Assert.InRange(mainUI.alpha, 0.1f, 0.9f);
        InterfaceHandler.Instance.ActivateUI(true);       // DOKill, then fade back in
        EngineHost.RunFrames(60);

        Assert.True(mainUI.gameObject.activeSelf);
        Assert.Equal(1f, mainUI.alpha);
    }

    [Fact]
    public void DaySaveRestoresTheClockThroughItsEasySaveType()
    {
        GameHandler game = SmallScene.Build();
        SaveHandler saves = SmallScene.Make<SaveHandler>();
        game.campaign = true;
        EngineHost.RunFrames(1);
        DayNightHandler clock = DayNightHandler.Instance;
        clock.Days = 7;
        clock.Timer = 1234f;
        clock.buildingAllowed = true;

        saves.Save();
        clock.Days = 8;
        clock.Timer = 5f;
        clock.buildingAllowed = false;
        PlayerPrefs.SetInt("DayID", 7);                   // the menu's choice of save
        PlayerPrefs.SetString("Mode", "campaign");
        saves.Load();

        Assert.Equal(7, clock.Days);
        Assert.Equal(1234f, clock.Timer);
        Assert.True(clock.buildingAllowed);
    }

    [Fact]
    public void EachDaySaveReplacesTheLastUnlessThatWasACheckpoint()
    {
        GameHandler game = SmallScene.Build();
        SaveHandler saves = SmallScene.Make<SaveHandler>();
        game.campaign = false;
        EngineHost.RunFrames(1);
        foreach (int day in new[] { 5, 6, 7 })
        {
            DayNightHandler.Instance.Days = day;
            saves.Save();
        }

        Assert.True(ES3.FileExists("Saves/0/sandbox_5.es3"));    // (6 - 1) is a multiple of 5: day 5 stays
        Assert.False(ES3.FileExists("Saves/0/sandbox_6.es3"));   // saving day 7 removed day 6
        Assert.True(ES3.FileExists("Saves/0/sandbox_7.es3"));
    }
}
