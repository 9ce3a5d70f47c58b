/*
 * Restarts the game on a profile folder and checks what Player reads back. A new profile must hold
 * its defaults, and every field edited before SaveArchive must come back unchanged after a
 * restart. A blue rifle's stats and costs must follow the weapon data rows as it levels up.
 */
using System.Linq;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;
using Xunit;

/// <summary>The player's profile over restarts and the weapon rows it reads.</summary>
public class ProfileTests
{
    private static string Restart(string folder)
    {
        // A null folder makes Start create a fresh profile. The five-second wait runs the boot
        // scene before Player.Instance is read.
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
        // Unlocking and levelling go through WeaponArchiveData, so after the restart they also
        // show as one UnlockWeapon and one LevelupWeapon count, with the weapon equipped.
        blue.UnlockWeapon();
        blue.UpLevel();
        // SetLevelStars takes chapter, level and stars here: 3 stars on level 1-2 while 1-1 stays
        // 0, so the total read back is 3.
        player.SetLevelStars(1, 2, 3);
        player.roleLevel = 4;
        player[AchieveType.KillEnemy].AchieveCount = 37;
        player.TutorialArchive.TutorialFinishEventID = 2;
        player.SaveArchive();
        // SaveArchive also opens a MsgSuccess box.
        Assert.Contains("[box MsgSuccess]", TestEnvironment.Run("show"));

        Restart(folder);
        player = Player.Instance;
        Assert.Equal(4321, player.Coin);
        WeaponArchiveData back = player.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        Assert.True(back.Unlocked);
        Assert.Equal(2, back.Level);
        Assert.Equal(back.ID, player.EquipedRifle);
        // Only the rifle's blue weapon was unlocked; the cannon's blue weapon stays locked.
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
        Restart(null);
        WeaponArchiveData blue = Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        Assert.Equal(WeaponID.R2, blue.ID);
        Assert.Equal(70f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Demage, blue.PrototypeData));
        blue.UpLevel();
        // WeaponData.tsv, row R2 level 2: Dph 87, Speed 6.2, Range 600; levels 3-6 cost 1600+2400+3200+4000.
        Assert.Equal(87f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Demage, blue.PrototypeData));
        Assert.Equal(6.2f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Speed, blue.PrototypeData));
        Assert.Equal(600f, WeaponArchiveData.GetPrototypeValue(WeaponValue.Range, blue.PrototypeData));
        Assert.Equal(3, blue.GetNextLevelData().Level);
        // The expected cost is summed from the R2 table rows above level 2, so the test follows
        // the table instead of fixed numbers.
        Assert.Equal(DataBaseManager.Instance.WeaponDataRecords.Where(w => w.ID == WeaponID.R2 && w.Level > 2).Sum(w => (int)w.Coin), blue.GetLevelUpMaxCost());

        // Levelling to the top takes four more steps after level 2. Together with the first
        // UpLevel that makes 5 LevelupWeapon counts, and no next row or cost remains.
        blue.LevelUpToTop();
        Assert.Equal(6, blue.Level);
        Assert.Null(blue.GetNextLevelData());
        Assert.Equal(0, blue.GetLevelUpMaxCost());
        Assert.Equal(5, Player.Instance[AchieveType.LevelupWeapon].AchieveCount);
    }
}
