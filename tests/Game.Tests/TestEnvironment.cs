using System;
using System.IO;
using Xunit;

// The engine, its scenes and the game's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh save folder (a new player) for one test.</summary>
public static class TestEnvironment
{
    public static string NewProfileFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
        return path;
    }
}
