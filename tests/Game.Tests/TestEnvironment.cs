using System;
using System.IO;
using System.Text;
using Xunit;

// The engine, its scenes and the game's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh save folder (a new player) and the game started from scene 0, as the player stand-in does.</summary>
public static class TestEnvironment
{
    public static string NewProfileFolder()
    {
        string path = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(path);
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", path);
        return path;
    }

    /// <summary>Starts the game from scene 0 on the profile in that folder (a new one when null).</summary>
    public static void Start(string profileFolder = null)
    {
        if (profileFolder == null) NewProfileFolder();
        else Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", profileFolder);
        // A new run of the program: the boot screen loads its prefabs again.
        UIFirstLoadManager.needLoadResource = true;
        Billing.AnswerPaid(false);
        UnityPlayer.Program.Boot();
    }

    /// <summary>Runs player commands (call, wait, touch, drag, release, show) and gives what they print.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringBuilder();
        foreach (var command in commands) output.Append(UnityPlayer.Program.Execute(command));
        return output.ToString();
    }
}
