using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts from fresh stand-in state and an empty temporary save folder.
/// </summary>
public abstract class Fresh : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "maze-test-" + Guid.NewGuid().ToString("N"));

    protected Fresh()
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
    }

    public void Dispose()
    {
        Engine.Reset();
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
    }
}
