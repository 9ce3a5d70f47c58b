using System.Linq;
using System.Collections.Generic;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;
using Xunit;

/// <summary>The player's profile over restarts, the weapon rows it reads, achievement claims and the rank names.</summary>
public class ProfileTests
{
    private static string Restart(string folder)
    {
        TestEnvironment.Start(folder);
        return TestEnvironment.Run("wait 5");
    }

    [Fact]
    public void ANewProfileSavedIsLoadedBackTheSameAfterARestart()
    {
        string folder = TestEnvironment.NewProfileFolder();
        Restart(folder);
        Player player = Player.Instance;
        Assert.Equal(0, player.Coin);
        Assert.Equal(WeaponQuality.Green, player.GetEquipedWeapon(WeaponType.Rifle).Quality);
        Assert.Equal(3, player.GetWeaponUnlockCount(WeaponQuality.Green));
        Assert.Equal(1, player.roleLevel);

        player.Coin = 4321;
        WeaponArchiveData blue = player.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        blue.UnlockWeapon();
        blue.UpLevel();
        player.SetLevelStars(1, 2, 3);
        player.roleLevel = 4;
        player[AchieveType.KillEnemy].AchieveCount = 37;
        player.TutorialArchive.TutorialFinishEventID = 2;
        player.SaveArchive();
        Assert.Contains("[box MsgSuccess]", TestEnvironment.Run("show"));

        Restart(folder);
        player = Player.Instance;
        Assert.Equal(4321, player.Coin);
        WeaponArchiveData back = player.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        Assert.True(back.Unlocked);
        Assert.Equal(2, back.Level);
        Assert.Equal(back.ID, player.EquipedRifle);
        Assert.False(player.GetWeaponData(WeaponType.Cannon, WeaponQuality.Blue).Unlocked);
        Assert.Equal(3, player.GetLevelStars(1, 2));
        Assert.Equal(0, player.GetLevelStars(1, 1));
        Assert.Equal(3, player.GetAllStarCount());
        Assert.Equal(4, player.roleLevel);
        Assert.Equal(37, player[AchieveType.KillEnemy].AchieveCount);
        Assert.Equal(1, player[AchieveType.UnlockWeapon].AchieveCount);
        Assert.Equal(1, player[AchieveType.LevelupWeapon].AchieveCount);
        Assert.Equal(2, player.TutorialArchive.TutorialFinishEventID);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AWeaponsStatsAndCostsComeFromItsDataRowAtItsLevel()
    {
        string folder = TestEnvironment.NewProfileFolder();
        Restart(folder);
        WeaponArchiveData blue = Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        Assert.Equal(WeaponID.R2, blue.ID);
        Assert.Equal(70f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Demage, blue.PrototypeData));
        blue.UpLevel();

        Restart(folder);
        blue = Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        // WeaponData.tsv, row R2 level 2: Dph 87, Speed 6.2, Range 600; levels 3-6 cost 1600+2400+3200+4000.
        Assert.Equal(87f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Demage, blue.PrototypeData));
        Assert.Equal(6.2f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Speed, blue.PrototypeData));
        Assert.Equal(600f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Range, blue.PrototypeData));
        Assert.Equal(3, blue.GetNextLevelData().Level);
        Assert.Equal(DataBaseManager.Instance.WeaponDataRecords.Where(w => w.ID == WeaponID.R2 && w.Level > 2).Sum(w => (int)w.Coin), blue.GetLevelUpMaxCost());

        blue.LevelUpToTop();
        Assert.Equal(6, blue.Level);
        Assert.Null(blue.GetNextLevelData());
        Assert.Equal(0, blue.GetLevelUpMaxCost());
        Assert.Equal(5, Player.Instance[AchieveType.LevelupWeapon].AchieveCount);
    }

    [Fact]
    public void ClaimingAFinishedAchievementTierPaysItsCoinsOnceAndIsKept()
    {
        string folder = TestEnvironment.NewProfileFolder();
        Restart(folder);
        AchieveSaveData wins = Player.Instance[AchieveType.WinBattle];
        wins.AchieveCount = 3;
        Assert.Equal(1, Player.Instance.GetUnclamAchieveCount());
        var widget = Engine.CreatePlaceholder("AchieveWidget", new[] { "AchieveWidget" }, false).GetComponent<AchieveWidget>();
        widget.FillData(wins);
        Assert.True(widget.Unclam.gameObject.activeSelf);
        Assert.Equal("500", widget.UnclamReward.text);

        widget.DoClam();          // the tap on a claimable row
        widget.OnWidgetClicked(); // a second tap: the row is no longer claimable
        Assert.Equal(500, Player.Instance.Coin);
        Assert.True(widget.Unachieve.gameObject.activeSelf);
        Assert.Equal("3/5", widget.ProgressInfo.text);
        Assert.Contains("[box MsgReward]", TestEnvironment.Run("show"));

        Restart(folder);
        Assert.Equal(500, Player.Instance.Coin);
        Assert.Equal(1, Player.Instance[AchieveType.WinBattle].AchieveClamedCount);
        Assert.Equal(0, Player.Instance.GetUnclamAchieveCount());
        Assert.Null(Player.Instance[AchieveType.WinBattle].GetUnclamAchieve());
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RankListNamesComeFromTheFakeNameTableAroundThePlayersRank()
    {
        Restart(null);
        Player.Instance.SetLevelStars(1, 1, 3);
        var names = new HashSet<string>();
        foreach (var a in DataBaseManager.Instance.FakeNameDataRecords)
            foreach (var b in DataBaseManager.Instance.FakeNameDataRecords)
                names.Add(a.FirstName + b.SecondName);
        var me = new RankArchive();
        var list = new List<RankArchive>();
        FakeRankAgorithm.Instance.GenerateAllFakeRankData(ref me, ref list);

        Assert.Equal(Mathf.CeilToInt(Mathf.Pow(106, 2.5f)), me.Rank);
        Assert.Equal(20, list.Count);
        Assert.All(list, r => Assert.Contains(r.Name, names));
        Assert.Equal(me.Rank - 9, list[0].Rank);
        Assert.Equal(me.Rank + 11, list[19].Rank);
        Assert.DoesNotContain(list, r => r.Rank == me.Rank);
        for (int i = 1; i < list.Count; i++) Assert.True(list[i - 1].Score > list[i].Score);
    }
}
