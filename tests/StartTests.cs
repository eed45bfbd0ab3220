using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start, as the player plays it, from the start screen through one whole day of a new sandbox game.</summary>
public class StartTests : Engine
{
    [Fact]
    public void NewSandboxGameRunsOneWholeDayAndSavesAtNight()
    {
        EngineHost.LoadScene(0);
        EngineHost.RunFrames(30);
        Click<StartscreenScript>("AnvilHit");            // the apprentice's animation events
        Click<StartscreenScript>("OnAnimationEnd");
        EngineHost.RunFrames(120);
        Click<MenuScript>("LoadGame", 0);
        Click<MenuScript>("TutorialChoice", 1);
        Click<MenuScript>("StartGame");
        EngineHost.RunFrames(600);
        Assert.Equal("SampleScene", SceneManager.GetActiveScene().name);

        // The starting dialogue stops the clock until it is closed.
        Input.HostPressKey(KeyCode.Space);
        EngineHost.Step();
        Assert.Equal(1, DayNightHandler.Instance.Days);

        // A day is 3000 on the clock at speed 10: 300 s of game time, 18000 frames.
        EngineHost.RunFrames(18100);
        Assert.Equal(2, DayNightHandler.Instance.Days);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "Saves", "0", "sandbox_2.es3")));
        Assert.Empty(exceptions);
    }
}
