using System;
using AutoGenerator;
using UnityEngine;
using Xunit;

/// <summary>Boss levels (JOBS 20): the boss of level 1-4 fought from the start, its phases, weak points, thrown boxes and death.</summary>
public class BossTests
{
    private static Boss0 Boss { get { return (Boss0)BossBase.Instance; } }

    private static Vector3 Centre(GameObject part) { return part.GetComponent<BoxCollider>().bounds.center; }

    private static float TargetHp(int target) { return BossData.tarHp[0, 0, target - 1]; }

    /// <summary>
    /// A player who has won levels 1-1 to 1-3 (the tutorial done) starts the game again and picks
    /// the boss level 1-4 on the level select. Gives the profile folder.
    /// </summary>
    private static string StartBossLevel()
    {
        string folder = TestEnvironment.PastTutorialProfile(p =>
        {
            for (int level = 1; level <= 3; level++) p.SetLevelStars(1, level, 1);
        });
        TestEnvironment.ToMainMenu(folder);
        TestEnvironment.ChooseLevel(4);
        TestEnvironment.Run("wait 8");
        Assert.Equal("M_001_02", Application.loadedLevelName);
        Assert.NotNull(BossBase.Instance);
        return folder;
    }

    /// <summary>Runs 0.1 s steps until done, aiming at the given point each step when one is given.</summary>
    private void WaitUntil(Func<bool> done, float seconds, Func<Vector3> aimAt = null)
    {
        for (float t = 0; t < seconds && !done(); t += 0.1f)
        {
            if (aimAt != null) TestEnvironment.AimAt(aimAt());
            TestEnvironment.Run("wait 0.1");
        }
        Assert.True(done());
    }

    /// <summary>The three high-place rounds, each ended by a third of the first target's HP.</summary>
    private void ShootDownHighPlaces()
    {
        for (int round = 0; round < 3; round++)
        {
            WaitUntil(() => !Boss.CantHit, 15);
            Boss.BeHit(TargetHp(1) / 3f);
        }
    }

    [Fact]
    public void ShootingTheBossFromTheStartLowersItsHpBarsAndItsDeathWinsTheLevel()
    {
        string folder = StartBossLevel();
        TestEnvironment.Touch();
        WaitUntil(() => Boss.Hp < TargetHp(1), 30, () => Centre(Boss.body));
        Assert.Matches(@"BossHpBar1: sprite BossHp1 fill 0\.\d\d\n.*BossHpBar2: sprite BossHp2\n.*BossHpBar3: sprite BossHp3\n",
            TestEnvironment.Run("show"));

        WaitUntil(() => Boss.targetIndex == 3, 60, () => Centre(Boss.body));
        string bars = TestEnvironment.Run("show");
        Assert.Matches(@"BossHpBar2: sprite BossHp2 fill 0\.00\n.*BossHpBar3: sprite BossHp3\n", bars);
        Assert.DoesNotContain("BossHpBar1", bars);

        WaitUntil(() => EnemyController.Instance.IsBattleEnd, 60, () => Centre(Boss.body));
        string screen = TestEnvironment.Run("show");
        Assert.Contains("[view ViewTreasureBoxBattle]", screen);
        Assert.Contains("BossHpBar3: sprite BossHp3 fill 0.00", screen);
        Assert.Contains("Coin: \"" + BossData.DropCoins[0, 0] + "\"", screen);
        Assert.Empty(Engine.Errors);

        TestEnvironment.Start(folder);
        Assert.True(Player.Instance.GetLevelStars(1, 4) > 0);
        Assert.Equal(1, Player.Instance[AchieveType.KillBoss].AchieveCount);
    }

    [Fact]
    public void EachThirdOfTheFirstTargetEndsAHighPlaceRoundThenEachGroundTargetTakesItsOwnHp()
    {
        StartBossLevel();
        WaitUntil(() => !Boss.CantHit, 20);
        Assert.True(Vector3.Distance(new Vector3(0f, 7.3f, 24f), Boss.transform.position) < 0.1f); // landed on the first high place, point 9

        // A hit bigger than the round's third ends the round; the total counts only the third.
        Boss.BeHit(TargetHp(1) * 2f / 3f);
        Assert.True(Boss.CantHit);
        string screen = TestEnvironment.Run("show");
        Assert.Contains("EnemyInfo: \"" + (TargetHp(1) / 3f / (TargetHp(1) + TargetHp(2) + TargetHp(3))).ToString("P0") + "\"", screen);
        Assert.Contains("BossHpBar1: sprite BossHp1 fill 0.33", screen);

        // Two more rounds on other high places end the first target: the body becomes the second.
        for (int round = 0; round < 2; round++)
        {
            WaitUntil(() => !Boss.CantHit, 15);
            Assert.Equal(1, Boss.targetIndex);
            Boss.BeHit(TargetHp(1) / 3f);
        }
        Assert.Equal(2, Boss.targetIndex);
        Assert.Equal("Target2", Boss.body.tag);
        Assert.Equal("Target1", Boss.gun1.tag);

        // On the ground by the left box it has the second target's HP; its end turns it to the right box.
        WaitUntil(() => !Boss.CantHit, 20);
        Assert.Equal(TargetHp(2), Boss.Hp);
        Boss.BeHit(TargetHp(2));
        Assert.Equal(3, Boss.targetIndex);
        Assert.Equal("Target3", Boss.body.tag);
        Assert.True(Boss.CantHit);
        WaitUntil(() => !Boss.CantHit, 10);
        Assert.Equal(TargetHp(3), Boss.Hp);
        Assert.False(EnemyController.Instance.IsBattleEnd);
    }

    [Fact]
    public void TheCurrentWeakPointTakesOneAndAHalfShotsOtherPartsHalfAndAnUnshotBoxHurtsThePlayer()
    {
        StartBossLevel();
        ShootDownHighPlaces();

        // Aim at the body while the boss shows its weak point and can't be hit yet.
        WaitUntil(() => BossData.Instance.weak.activeSelf, 20);
        TestEnvironment.Touch();
        TestEnvironment.AimAt(Centre(Boss.body));
        float hp = Boss.Hp;
        TestEnvironment.Run("release");
        Assert.Equal(hp, Boss.Hp);

        float damage = WeaponController.Instance.Demage;
        WaitUntil(() => !Boss.CantHit, 5);
        TestEnvironment.TouchAgain();
        Assert.Equal(hp - damage * 1.5f, Boss.Hp, 2);

        // The gun is still tagged for the first target: half the shot.
        hp = Boss.Hp;
        WaitUntil(() => Boss.Hp < hp, 1, () => Centre(Boss.gun1));
        TestEnvironment.Run("release");
        Assert.Equal(hp - damage * 0.5f, Boss.Hp, 2);

        // The box it throws, left unshot, reaches the player and hurts by the target's hurt.
        float playerHp = Player.Instance.Hp;
        WaitUntil(() => Player.Instance.Hp < playerHp, 6);
        Assert.Equal(playerHp - BossData.hurt[0, 0, 1], Player.Instance.Hp, 2);
        TestEnvironment.Run("wait 0.1");
        Assert.Null(GameObject.Find("le"));
    }
}
