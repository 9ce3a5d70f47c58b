using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;

// The engine, its scenes and the game's singletons are process-wide: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh save folder (a new player) and the game started from scene 0, as the player stand-in does.</summary>
public static class TestEnvironment
{
    /// <summary>Repeatable runs: UnityEngine.Random is seeded before any test draws from it.</summary>
    [System.Runtime.CompilerServices.ModuleInitializer]
    internal static void SeedRandom()
    {
        Environment.SetEnvironmentVariable("UNITY_RANDOM_SEED", "1");
    }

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

    /// <summary>
    /// A player past the tutorial level, built through Player's own members on a new profile: every tutorial event
    /// finished, level 1-1 won with 3 stars, the newbie gift seen (unless giftSeen is false), then the given edits;
    /// saved by SaveArchive. Gives the profile folder.
    /// </summary>
    public static string PastTutorialProfile(Action<Player> edit = null, bool giftSeen = true)
    {
        string folder = NewProfileFolder();
        var player = Player.Instance;
        player.init();
        foreach (var node in DatabaseExporter.DataBaseManager.Instance.TutorialDataRecords)
        {
            player.TutorialArchive.TutorialFinishEventID = Math.Max(player.TutorialArchive.TutorialFinishEventID, node.EventID);
            player.TutorialArchive.TutorialFinishNodeID = Math.Max(player.TutorialArchive.TutorialFinishNodeID, node.NodeID);
        }
        player.SetLevelStars(1, 1, 3);
        if (edit != null) edit(player);
        if (giftSeen) player.showNewbieGiftFinish();
        else player.SaveArchive();
        return folder;
    }

    /// <summary>Starts the game from scene 0 on that profile and taps Continue: the main menu under the first offer it shows.</summary>
    public static string Continue(string folder)
    {
        Start(folder);
        return Run("wait 5", "call UIFirstLoadManager OnClickContinueButton", "wait 3", "show");
    }

    /// <summary>Continue, then closing the offers the main menu shows (the S-weapon gift, the VIP offer).</summary>
    public static void ToMainMenu(string folder)
    {
        Continue(folder);
        Run("call ViewGift OnCloseClick", "wait 1", "call ViewGift OnCloseClick", "wait 1");
    }

    /// <summary>From the main menu: the VIP gift bought, the billing stand-in answering paid to this purchase alone.</summary>
    public static void BuyVip()
    {
        Billing.AnswerPaid(true);
        Run("call ViewMainUI OnVipClicked", "wait 1", "call ViewGift OnBuyClick", "wait 1", "call MsgSuccess OnCloseClick");
        Billing.AnswerPaid(false);
    }

    /// <summary>
    /// From the main menu: the battle button, chapter 1 and the tap on that level, whose battle then loads. The chapter
    /// opens at the page (three levels) of its newest open level, which must hold the level.
    /// </summary>
    public static void ChooseLevel(int level)
    {
        Run("call ViewMainUI OnClickBattleButton", "wait 1", "call ChapterWidget#1 OnChapterClicked", "wait 1",
            "call LevelItem#" + ((level - 1) % 3 + 1) + " OnItemClicked");
    }

    static float fingerX, fingerY;

    /// <summary>Puts the finger down at the screen centre (in battle it fires).</summary>
    public static void Touch()
    {
        fingerX = 640;
        fingerY = 360;
        Run("touch 640 360");
    }

    /// <summary>Puts the finger down again where the last drag left it.</summary>
    public static void TouchAgain()
    {
        Run(FormattableString.Invariant($"touch {fingerX} {fingerY}"));
    }

    /// <summary>
    /// Drags the finger (held down) so the screen centre, where the gun fires, points at p: 1 px turns
    /// 2.54 / 160 cm x 10 degrees (OperationController).
    /// </summary>
    public static void AimAt(Vector3 p)
    {
        Transform cam = Camera.main.transform;
        Vector3 d = Quaternion.Inverse(cam.parent.rotation) * (p - cam.position);
        float yaw = Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg;
        float pitch = -Mathf.Atan2(d.y, new Vector2(d.x, d.z).magnitude) * Mathf.Rad2Deg;
        const float degreesPerPixel = 2.54f / 160f * 10f;
        fingerX += OperationController.NormalizePitch(yaw - OperationController.NormalizePitch(cam.localEulerAngles.y)) / degreesPerPixel;
        fingerY += (OperationController.NormalizePitch(cam.localEulerAngles.x) - pitch) / degreesPerPixel;
        Run(FormattableString.Invariant($"drag {fingerX} {fingerY}"));
    }

    /// <summary>Runs player commands (call, wait, touch, drag, release, show) and gives what they print.</summary>
    public static string Run(params string[] commands)
    {
        var output = new StringBuilder();
        foreach (var command in commands) output.Append(UnityPlayer.Program.Execute(command));
        return output.ToString();
    }
}
