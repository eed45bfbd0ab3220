using EpicToonFX;
using UnityEngine;
using Xunit;

public class EngineLoopTests : Engine
{
    [Fact]
    public void LightFadesOverItsLifeThenIsRemoved()
    {
        var go = new GameObject("flash");
        Light light = go.AddComponent<Light>();
        light.intensity = 2f;
        ETFXLightFade fade = go.AddComponent<ETFXLightFade>();
        fade.life = 0.5f;

        EngineHost.RunFrames(15);
        Assert.InRange(light.intensity, 0.9f, 1.1f);

        EngineHost.RunFrames(20);
        Assert.True(go.GetComponent<Light>() == null);
    }
}
