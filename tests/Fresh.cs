/*
 * Base class for every test here. Each test gets a reset engine and unique temporary folders for
 * saves and for the cloud; Dispose resets again and deletes both folders. Parallel test runs are
 * turned off for the assembly because this state is set through static members.
 */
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
    readonly string cloudPath = Path.Combine(Path.GetTempPath(), "cloud-test-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// xUnit builds a new instance for each test, so this setup runs before every test.
    /// </summary>
    protected Fresh()
    {
        Engine.Reset();
        Application.persistentDataPath = dataPath;
        Amazon.AwsCloud.Folder = cloudPath;
    }

    public void Dispose()
    {
        Engine.Reset();
        // A folder may never have been created if the test saved nothing, hence the existence
        // checks.
        if (Directory.Exists(dataPath))
            Directory.Delete(dataPath, true);
        if (Directory.Exists(cloudPath))
            Directory.Delete(cloudPath, true);
    }
}
