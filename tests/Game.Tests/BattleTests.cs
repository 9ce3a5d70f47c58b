/*
 * Drives level 1-2 end to end through TestEnvironment's text commands ("wait", "show", "call",
 * "release", plus Touch and AimAt). Results are read from the printed scene dump and from
 * singletons such as EnemyController, Player and GameTimer. Each test starts from a fresh
 * past-tutorial profile and enters the battle through ChooseLevel12. It then either polls in short
 * waits until the battle ends or a step cap is hit, or calls view handlers directly. Saved
 * progress is checked by restarting with TestEnvironment.Start on the same profile folder and
 * reading Player again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using AutoGenerator;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles from the start, on a profile past the tutorial level: chapter 1 level 2 (Normal), its
/// loading, waves, aimed shots, pause and end.
/// </summary>
public class BattleTests
{
    /// <summary>Level 1-2 chosen from the main menu on that profile; its battle then loads.</summary>
    private static void ChooseLevel12(string profile)
    {
        // ChooseLevel acts on the level select reached from the main menu, so ToMainMenu comes
        // first; 2 picks the second level item.
        TestEnvironment.ToMainMenu(profile);
        TestEnvironment.ChooseLevel(2);
    }

    /// <summary>
    /// Gives the enemies EnemyController currently tracks, read by reflection from its private
    /// EnemiesInScene list.
    /// </summary>
    private static List<EnemyBase> InScene()
    {
        // If the field is not found, GetField returns null and the next line throws a
        // NullReferenceException.
        var field = typeof(EnemyController).GetField("EnemiesInScene", BindingFlags.NonPublic | BindingFlags.Instance);
        // Returns a copy, so a list taken earlier can be compared with a later call after enemies
        // die or spawn.
        return new List<EnemyBase>((List<EnemyBase>)field.GetValue(EnemyController.Instance));
    }

    private static float Value(string show, string path)
    {
        // Matches "path: bar N" or "path: slider N" in the dump and parses N; for example
        // "PlayerHpBar: bar 1.00" gives 1.0. A path missing from the dump leaves an empty group,
        // and float.Parse throws.
        return float.Parse(Regex.Match(show, Regex.Escape(path) + ": (?:bar|slider) ([0-9.]+)").Groups[1].Value);
    }

    [Fact]
    public void ChosenLevelLoadsThroughTheLoadingSliderIntoItsBattle()
    {
        ChooseLevel12(TestEnvironment.PastTutorialProfile());
        // Two snapshots 0.1 s apart during loading; only the second is checked for the Loading
        // scene.
        string first = TestEnvironment.Run("wait 0.1", "show");
        string second = TestEnvironment.Run("wait 0.1", "show");
        Assert.Contains("== scene Loading", second);
        float a = Value(first, "UILoading/LoadingProgress"), b = Value(second, "UILoading/LoadingProgress");
        // The slider must already have moved, then grown, and still not be full, so progress is
        // shown gradually rather than jumping.
        Assert.True(a > 0 && b > a && b < 1, a + " then " + b);

        // One more second reaches the battle scene with a full HP bar and 0 % enemy progress.
        string battle = TestEnvironment.Run("wait 1", "show");
        Assert.Contains("== scene M_001", battle);
        Assert.Contains("PlayerHpBar: bar 1.00", battle);
        Assert.Contains("EnemyInfo: \"0 %\"", battle);
        SceneCfgData cfg = SceneLoader.Instance.CurrentCfgData;
        // Boxing the three values into one array checks chapter, level and difficulty in a single
        // assertion.
        Assert.Equal(new object[] { 1, 2, Difficulties.Normal }, new object[] { cfg.Chapter, cfg.Level, cfg.Difficulty });
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void WavesOfTheLevelRowComeInOrderShootThePlayerAndWaitingLoses()
    {
        string profile = TestEnvironment.PastTutorialProfile();
        ChooseLevel12(profile);
        TestEnvironment.Run("wait 1");
        var ground = new List<GroundEnemyAIBase>();
        var air = new Dictionary<AirEnemyInstance, Vector3>();
        float firstAir = -1, lowestBar = 1;
        bool reachedRouteEnd = false, airFlew = false;
        string show = "";
        // At most 1200 steps of 0.1 s (120 s of game time), stopping early once the lost battle
        // has returned to the main menu.
        for (int i = 0; i < 1200 && !show.Contains("scene MainMenu"); i++)
        {
            show = TestEnvironment.Run("wait 0.1", "show");
            // Dumps from any other scene, such as the loss screens, are skipped.
            if (!show.Contains("scene M_001")) continue;
            lowestBar = Mathf.Min(lowestBar, Value(show, "PlayerHpBar"));
            foreach (var g in UnityEngine.Object.FindObjectsOfType<GroundEnemyAIBase>())
            {
                // Keeps first-seen order, which the wave assertions rely on, and the Contains
                // check lists each soldier once although it is found on many frames.
                if (!ground.Contains(g)) ground.Add(g);
                // A soldier past z 17 counts as having reached the end of its route.
                reachedRouteEnd |= g.transform.position.z < 17f;
            }
            foreach (var e in UnityEngine.Object.FindObjectsOfType<AirEnemyInstance>())
            {
                // Each plane's first seen position is kept; it counts as flying once it is more
                // than 10 units from there.
                if (!air.ContainsKey(e)) air[e] = e.transform.position;
                // Set only on the first frame any plane is seen.
                if (firstAir < 0) firstAir = GameTimer.Instance.TimeFromStart;
                airFlew |= Vector3.Distance(air[e], e.transform.position) > 10f;
            }
        }

        // The row's first five are First5Enemy; its waves (2,1.5,5);(6,1.4,4);... come one after another.
        Assert.Equal(Enumerable.Repeat("A_1_2", 5), ground.Take(5).Select(g => g.EnemyData.Name));
        // More than 13 soldiers must have appeared before the player died.
        Assert.True(ground.Count > 13, ground.Count + " soldiers");
        // Five soldiers of wave 0, then four per wave. Take trims the expected list to the count
        // seen, so any count from 14 to 21 passes if the waves match in order.
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4 }.Take(ground.Count), ground.Select(g => g.Wave));
        Assert.True(reachedRouteEnd);
        // (M_1_F2,2,4,15): two planes from 15 s on, flying their path.
        Assert.Equal(2, air.Count);
        // The half-second window allows for the 0.1 s polling step.
        Assert.InRange(firstAir, 15f, 15.5f);
        Assert.True(airFlew);

        // The player must have lost over half the HP bar before the loss ended the battle.
        Assert.True(lowestBar < 0.5f, "HP bar " + lowestBar);
        Assert.Contains("scene MainMenu", show);
        // After the loss a gift view is closed, which lands on the level select.
        Assert.Contains("ViewLevelSelect", TestEnvironment.Run("wait 3", "call ViewGift OnCloseClick", "wait 1", "show"));
        // Restarting from disk shows a lost battle saved no stars and no win.
        TestEnvironment.Start(profile);
        Assert.Equal(0, Player.Instance.GetLevelStars(1, 2));
        Assert.Equal(0, Player.Instance[AchieveType.WinBattle].AchieveCount);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AimedShotsKillEveryWaveAndTheWinSavesStarsAndOpensTheChest()
    {
        string profile = TestEnvironment.PastTutorialProfile();
        ChooseLevel12(profile);
        TestEnvironment.Run("wait 1");
        int coins = Player.Instance.Coin, starsBefore = Player.Instance.Stars;
        // The damage label shows the weapon damage floored to an int; for example 37.8 shows "37".
        string damage = "Lable: \"" + (int)Mathf.Floor(WeaponController.Instance.Demage) + "\"";
        bool sawDamage = false;
        string show = "";
        var names = new Dictionary<GroundEnemyAIBase, string>();
        // The finger stays down while AimAt moves the sight each step, until the release after the
        // loop.
        TestEnvironment.Touch();
        // At most 600 steps of 0.2 s (120 s of game time).
        for (int i = 0; i < 600 && !EnemyController.Instance.IsBattleEnd; i++)
        {
            // Aims at the tracked enemy nearest the world origin; null when none is tracked, and
            // then no aim is made.
            EnemyBase target = InScene().OrderBy(e => e.transform.position.magnitude).FirstOrDefault();
            // Names are recorded every step, because killed soldiers leave the scene; dictionary
            // keys count each soldier once.
            foreach (var g in UnityEngine.Object.FindObjectsOfType<GroundEnemyAIBase>()) names[g] = g.EnemyData.Name;
            if (target != null) TestEnvironment.AimAt(target.transform.position);
            show = TestEnvironment.Run("wait 0.2", "show");
            // Set once any dump during the fight shows the damage label.
            sawDamage |= show.Contains(damage);
        }
        TestEnvironment.Run("release");

        Assert.True(EnemyController.Instance.IsBattleEnd);
        // Every soldier of the row: (A_1_2,4);(C_1_2,4);(D_1_2,4);(E_1_2,4) and five First5Enemy A_1_2.
        Assert.Equal("A_1_2:9 C_1_2:4 D_1_2:4 E_1_2:4", string.Join(" ",
            names.Values.GroupBy(n => n).OrderBy(g => g.Key).Select(g => g.Key + ":" + g.Count())));
        Assert.True(sawDamage);
        Assert.Contains("[view ViewTreasureBoxBattle]", show);
        Assert.Contains("EnemyInfo: \"100 %\"", show);
        Assert.Contains("HeadHitCount: \"0\"", show);
        int drop = EnemyController.Instance.DropCoin, kills = EnemyController.Instance.KillCount, stars = EnemyController.Instance.Stars;
        // All 21 soldiers of the row must be killed, with some coins dropped and at least one
        // star.
        Assert.True(kills >= 21 && drop > 0 && stars >= 1, kills + " kills, " + drop + " coins, " + stars + " stars");
        // The coin label shows the coins held before the battle plus the drop.
        Assert.Contains("Coin: \"" + (coins + drop) + "\"", show);

        // Opening the chest shows its reward widget after 3 s.
        string chest = TestEnvironment.Run("call ViewTreasureBoxBattle OpenBoxClicked", "wait 3", "show");
        Assert.Contains("TreasureWidgetBattle(Clone)/Count", chest);
        string success = TestEnvironment.Run("call ViewTreasureBoxBattle OnOkayClicked", "wait 1", "show");
        Assert.Contains("ViewChallengSuccess/LevelName: \"1-2\"", success);
        Assert.Contains("ViewChallengSuccess/CoinCount: \"" + drop + "\"", success);
        // The success view shows one Star_On sprite per star earned.
        Assert.Equal(stars, Regex.Matches(success, "sprite Star_On").Count);
        // Closing the success view and then the gift view returns to the level select.
        string menu = TestEnvironment.Run("call ViewChallengSuccess OnOkClick", "wait 3", "call ViewGift OnCloseClick", "wait 1", "show");
        Assert.Contains("scene MainMenu", menu);
        Assert.Contains("ViewLevelSelect", menu);
        Assert.Empty(Engine.Errors);

        // A second battle in the same run spawns its soldiers afresh.
        TestEnvironment.Run("call LevelItem#2 OnItemClicked", "wait 20");
        // GetParaRoot must be set on at least one soldier of the second battle.
        Assert.Contains(UnityEngine.Object.FindObjectsOfType<GroundEnemyAIBase>(), g => g.GetParaRoot() != null);
        Assert.Empty(Engine.Errors);

        // The restart proves the win was saved: level stars, total stars and both achievement
        // counts.
        TestEnvironment.Start(profile);
        Assert.Equal(stars, Player.Instance.GetLevelStars(1, 2));
        Assert.Equal(starsBefore + stars, Player.Instance.Stars);
        Assert.Equal(1, Player.Instance[AchieveType.WinBattle].AchieveCount);
        Assert.Equal(kills, Player.Instance[AchieveType.KillEnemy].AchieveCount);
    }

    [Fact]
    public void HeadShotKillsAtOnceAndSceneryBreaksInSteps()
    {
        ChooseLevel12(TestEnvironment.PastTutorialProfile());
        TestEnvironment.Run("wait 1");
        // Before the first soldier comes near, the sight on the scenery: it steps Normal, Hurt1, Hurt2, Destroy.
        var scenery = UnityEngine.Object.FindObjectsOfType<DynamicSceneObj>().First(o => o.Index == 0);
        TestEnvironment.Touch();
        TestEnvironment.AimAt(scenery.transform.position);
        // Starts at state 0 (Normal); only changes are appended, so the expected 0,1,2,3 also
        // proves no state was skipped.
        var steps = new List<int> { 0 };
        // At most 150 steps of 0.03 s, stopping once Destroy (3) is reached.
        for (int i = 0; i < 150 && steps.Last() < 3; i++)
        {
            TestEnvironment.Run("wait 0.03");
            // The current state is the last ModelState entry whose model is active, or -1 if none
            // is.
            int state = Array.FindLastIndex(scenery.ModelState, m => m.Model.activeSelf);
            if (steps.Last() != state) steps.Add(state);
        }
        TestEnvironment.Run("release");
        Assert.Equal(new[] { 0, 1, 2, 3 }, steps);
        // Its effect goes on after a pause.
        TestEnvironment.Run("call UIBattleManager OnPauseClick", "wait 1", "call ViewPauseGame OnResumeClick", "wait 0.1");
        // The Destroy state's effect is still playing after pausing and resuming.
        Assert.True(scenery.ModelState[3].Effect.isPlaying);

        GroundEnemyAIBase enemy = null;
        // Waits up to 10 s for a soldier closer than z 40.
        for (int i = 0; i < 100 && enemy == null; i++)
        {
            TestEnvironment.Run("wait 0.1");
            enemy = UnityEngine.Object.FindObjectsOfType<GroundEnemyAIBase>().FirstOrDefault(g => g.transform.position.z < 40f);
        }
        TestEnvironment.Touch();
        // Aims 1.1 units above the soldier's position, at its head, until it drops out of the
        // tracked list or 30 aims are made.
        for (int i = 0; i < 30 && InScene().Contains(enemy); i++) TestEnvironment.AimAt(enemy.transform.position + Vector3.up * 1.1f);
        // The dying soldier's boxes are off: more shots at its head count nothing.
        for (int i = 0; i < 20; i++) TestEnvironment.AimAt(enemy.transform.position + Vector3.up * 1.1f);
        string show = TestEnvironment.Run("release", "show");
        Assert.DoesNotContain(enemy, InScene());
        // The extra head shots add neither a kill nor a head hit.
        Assert.Equal(1, EnemyController.Instance.KillCount);
        Assert.Contains("HeadHitCount: \"1\"", show);
        Assert.Contains("爆头！", show);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PauseStopsTheBattleAndResumeGoesOn()
    {
        ChooseLevel12(TestEnvironment.PastTutorialProfile());
        // Six seconds into the battle, so enemies are present.
        TestEnvironment.Run("wait 6");
        var enemies = InScene();
        Assert.NotEmpty(enemies);
        Assert.Contains("[view ViewPauseGame]", TestEnvironment.Run("call UIBattleManager OnPauseClick", "show"));
        // The timer and positions are taken after the pause view is open.
        float time = GameTimer.Instance.TimeFromStart;
        var positions = enemies.Select(e => e.transform.position).ToList();
        // A finger held on an enemy while paused fires nothing.
        TestEnvironment.Touch();
        TestEnvironment.AimAt(enemies[0].transform.position);
        TestEnvironment.Run("wait 3", "release");
        // Three seconds of waiting and a held finger while paused move neither the timer nor the
        // enemies, and kill nothing.
        Assert.Equal(time, GameTimer.Instance.TimeFromStart);
        Assert.Equal(positions, enemies.Select(e => e.transform.position));
        Assert.Equal(enemies.Count, InScene().Count);
        Assert.Equal(0, EnemyController.Instance.KillCount);

        string resumed = TestEnvironment.Run("call ViewPauseGame OnResumeClick", "wait 1", "show");
        Assert.DoesNotContain("ViewPauseGame", resumed);
        // About one second passes on the timer after resuming, within 0.1 s either way.
        Assert.InRange(GameTimer.Instance.TimeFromStart - time, 0.9f, 1.1f);
        Assert.NotEqual(positions, enemies.Select(e => e.transform.position));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AWinWithLessHpGivesFewerStarsButKeepsTheBestAndEndsThePause()
    {
        // The profile already holds 3 stars on level 1-2.
        ChooseLevel12(TestEnvironment.PastTutorialProfile(p => p.SetLevelStars(1, 2, 3)));
        int stars = Player.Instance.Stars, levelStarsAchieved = Player.Instance[AchieveType.LevelStars].AchieveCount;
        TestEnvironment.Run("wait 2");

        // Losing half the HP and then calling WinBattle directly gives a win with 2 stars.
        Player.Instance.OnDemage(Player.Instance.Hp / 2);
        EnemyController.Instance.WinBattle(0);
        Assert.Equal(2, EnemyController.Instance.Stars);
        // The best of 3 is kept, the total stars and the LevelStars achievement do not change, yet
        // the win is counted.
        Assert.Equal(3, Player.Instance.GetLevelStars(1, 2));
        Assert.Equal(stars, Player.Instance.Stars);
        Assert.Equal(levelStarsAchieved, Player.Instance[AchieveType.LevelStars].AchieveCount);
        Assert.Equal(1, Player.Instance[AchieveType.WinBattle].AchieveCount);
        // Pausing after the win leaves the chest view up, opens no pause view and does not pause
        // the timer.
        string show = TestEnvironment.Run("call UIBattleManager OnPauseClick", "wait 1", "show");
        Assert.Contains("[view ViewTreasureBoxBattle]", show);
        Assert.DoesNotContain("ViewPauseGame", show);
        Assert.False(GameTimer.Instance.Pause);
        Assert.Empty(Engine.Errors);
    }
}
