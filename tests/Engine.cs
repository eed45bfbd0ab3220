using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the engine stand-in clean, with its own save folder, and builds its scene
/// through the player's scene builder.</summary>
public abstract class Engine : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "smithy-tests", Guid.NewGuid().ToString("N"));

    protected Engine()
    {
        Directory.CreateDirectory(dataPath);
        EngineHost.Reset(dataPath);
        SceneBuilder.Install();
    }

    public void Dispose()
    {
        EngineHost.Reset(dataPath);
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }
}
