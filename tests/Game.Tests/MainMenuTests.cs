/*
 * Checks the main menu and its role, weapon and achievement screens on profiles that
 * PastTutorialProfile builds, each with its own edits. The tests look at which sprites and counts
 * the menu prints, which popup opens on entry, and how upgrades, the orange weapon unlock and
 * achievement claims change coins, stars and the profile. Each test drives the screens with
 * command strings and matches the show output. Persistence is checked by re-reading the player
 * with Player.Instance.init or a full TestEnvironment.Start on the same folder.
 */
using AutoGenerator;
using Xunit;

/// <summary>The main menu and its role, weapon and achievement screens, from the start on a profile past the tutorial level.</summary>
public class MainMenuTests
{
    [Fact]
    public void MainMenuShowsEquippedRoleWeaponsAndCoinsAndBackReloadsTheBootScreen()
    {
        // The blue cannon is unlocked before it is equipped. The coin value is one that is easy to
        // find in the printed screen.
        string folder = TestEnvironment.PastTutorialProfile(p =>
        {
            p.equipRoleID = 2;
            p.GetWeaponData(WeaponType.Cannon, WeaponQuality.Blue).Unlocked = true;
            p.SetEquipedWeapon(WeaponType.Cannon, WeaponID.C2);
            p.Coin = 1234;
        });
        // Continue stops under the first offer the menu shows, so the gift is closed before the
        // menu itself is read.
        Assert.Contains("TitleLabel: \"S级武器礼包\"", TestEnvironment.Continue(folder));
        string menu = TestEnvironment.Run("call ViewGift OnCloseClick", "wait 1", "show");
        // Role 2 is printed at index 1 of the role sprite array, and index 0 is not printed at
        // all.
        Assert.Contains("ViewMainUI/RoleSpriteArr1: sprite Role2", menu);
        Assert.DoesNotContain("RoleSpriteArr0", menu);
        // Rifle and laser keep their starting weapons R1 and L1; only the cannon was changed.
        // CannoSprite is the element name exactly as printed.
        Assert.Contains("ViewMainUI/RifleSprite: sprite Weapon_R1", menu);
        Assert.Contains("ViewMainUI/CannoSprite: sprite Weapon_C2", menu);
        Assert.Contains("ViewMainUI/LaserSprite: sprite Weapon_L1", menu);
        Assert.Contains("ViewMainUI/FreeBoxIndicator: sprite FreeBox", menu);
        // the pending popup of a non-VIP player: the VIP offer
        Assert.Contains("TitleLabel: \"会员礼包\"", menu);

        // The chapter select shows the ViewBackUI coin bar with the value set in the profile.
        string chapters = TestEnvironment.Run("call ViewGift OnCloseClick", "call ViewMainUI OnClickBattleButton", "wait 1", "show");
        Assert.Contains("ViewBackUI/Coin: \"1234\"", chapters);
        // Coin is changed directly, without any command, yet the next show prints 1334. So the
        // label follows the player's value without reopening the screen.
        Player.Instance.Coin += 100;
        Assert.Contains("ViewBackUI/Coin: \"1334\"", TestEnvironment.Run("show"));

        TestEnvironment.Run("call ViewBackUI OnBackClicked", "wait 1");
        // The first back returns to the main menu. The second back, from the menu, loads the
        // FirstLoad boot scene, which is given five seconds.
        string boot = TestEnvironment.Run("call ViewMainUI OnBackClicked", "wait 5", "show");
        Assert.Contains("== scene FirstLoad", boot);
        Assert.Contains("ContinueButton: \"Continue\"", boot);
        Assert.Empty(UnityEngine.Engine.Errors);
    }

    [Fact]
    public void OnePopupAnEntryAndAPendingTutorialDoesNotBlockTheMenu()
    {
        // right after the tutorial level the rifle-button tutorial wins over the VIP offer, and the menu still works
        TestEnvironment.Continue(TestEnvironment.PastTutorialProfile(p =>
        {
            // These IDs overwrite the maxima that PastTutorialProfile set from every tutorial row,
            // so the profile is saved partway through the tutorial.
            p.TutorialArchive.TutorialFinishEventID = 3;
            p.TutorialArchive.TutorialFinishNodeID = 5;
        }));
        string menu = TestEnvironment.Run("call ViewGift OnCloseClick", "wait 1", "show");
        Assert.Contains("LabelText: \"武器\"", menu);
        Assert.DoesNotContain("会员礼包", menu);
        // The role button still opens ViewRole while the tutorial step is pending.
        Assert.Contains("[view ViewRole]", TestEnvironment.Run("call ViewMainUI OnClickRoleButton", "wait 1", "show"));

        // a VIP: the daily sign-up bonus first (paid once a day), the unseen achievements on the next entry, then none
        string folder = TestEnvironment.PastTutorialProfile(p =>
        {
            // One counted WinBattle gives an achievement the player has not seen, and BecomeVip
            // makes the sign-up bonus due.
            p[AchieveType.WinBattle].AchieveCount = 1;
            p.BecomeVip();
        });
        // ToMainMenu restarts the game each time on the same folder, so every entry reads what the
        // previous run saved.
        TestEnvironment.ToMainMenu(folder);
        string first = TestEnvironment.Run("show");
        Assert.Contains("[view ViewSignUp]", first);
        Assert.DoesNotContain("[view ViewAchievement]", first);
        Assert.Equal(1000, Player.Instance.Coin);
        TestEnvironment.ToMainMenu(folder);
        string second = TestEnvironment.Run("show");
        Assert.DoesNotContain("[view ViewSignUp]", second);
        Assert.Contains("[view ViewAchievement]", second);
        // The balance is still 1000 on the second entry, so the second start paid no further
        // bonus.
        Assert.Equal(1000, Player.Instance.Coin);
        TestEnvironment.ToMainMenu(folder);
        // On the third entry the achievements have been shown already, so that view no longer
        // opens.
        Assert.DoesNotContain("[view ViewAchievement]", TestEnvironment.Run("show"));
    }

    [Fact]
    public void RoleLevelUpSpendsStarsAndSavesAndTooFewStarsLeadsToTheLevelSelect()
    {
        // Three stars cover one level-up at 2 stars and leave 1, too few for the next.
        string folder = TestEnvironment.PastTutorialProfile(p => p.Stars = 3);
        TestEnvironment.ToMainMenu(folder);
        string role = TestEnvironment.Run("call ViewMainUI OnClickRoleButton", "wait 1", "show");
        // Opening the role screen first shows the role gift offer, which is closed before the
        // level-up tap.
        Assert.Contains("TitleLabel: \"圣诞服礼包\"", role);
        Assert.Contains("RoleUnlockLevel/Label: \"1\"", role);
        Assert.Contains("RoleLevelUp/NeedStarCount: \"2\"", role);
        Assert.Contains("HasStarCount: \"3\"", role);

        // The level-up takes 2 of the 3 stars, leaving 1, raises the role to level 2 and shows
        // that level's life bonus.
        string up = TestEnvironment.Run("call ViewGift OnCloseClick", "call ViewRole OnClickLevelUpButton", "wait 1", "show");
        Assert.Contains("[box MsgSuccess]", up);
        Assert.Contains("RoleUnlockLevel/Label: \"2\"", up);
        Assert.Contains("HasStarCount: \"1\"", up);
        Assert.Contains("CoinAddValue: \"生命加成+3%\"", up);

        string ask = TestEnvironment.Run("call MsgSuccess OnOkClick", "call ViewRole OnClickLevelUpButton", "wait 1", "show");
        Assert.Contains("YesNo/Content: \"星星不足，是否去关卡中获得更多星星？\"", ask);
        // With 1 star left, answering yes switches to the level select and closes ViewRole.
        string select = TestEnvironment.Run("call MsgYesNo OnYesClick", "wait 2", "show");
        Assert.Contains("[view ViewLevelSelect]", select);
        Assert.DoesNotContain("[view ViewRole]", select);

        // init re-reads the profile: the new level, the 1 star left and one RoleLevelup count were
        // saved by the level-up itself.
        Player.Instance.init();
        Assert.Equal(2, Player.Instance.roleLevel);
        Assert.Equal(1, Player.Instance.Stars);
        Assert.Equal(1, Player.Instance[AchieveType.RoleLevelup].AchieveCount);
    }

    [Fact]
    public void WeaponUnlockAndLevelUpSpendCoinsAndSaveAndTooFewCoinsOpenTheCoinShop()
    {
        // 9000 coins pay 8000 for the blue rifle's unlock and 800 for its level 2, leaving 200,
        // too few for levelling to the top.
        string folder = TestEnvironment.PastTutorialProfile(p => p.Coin = 9000);
        TestEnvironment.ToMainMenu(folder);
        string rifle = TestEnvironment.Run("call ViewMainUI OnClickRifleButton", "wait 1", "show");
        Assert.Contains("TitleLabel: \"S级武器礼包\"", rifle);
        Assert.Contains("ViewWeapon/WeaponName: sprite WeaponName_R1", rifle);
        Assert.Contains("EquipedRoot/Label: \"已装备\"", rifle);
        Assert.Contains("ViewWeapon/Coin: \"9000\"", rifle);

        // OnRightClicked pages to the blue rifle R2, which is still locked, so only its unlock
        // price is shown.
        string blue = TestEnvironment.Run("call ViewGift OnCloseClick", "call ViewWeapon OnRightClicked", "wait 1", "show");
        Assert.Contains("ViewWeapon/WeaponName: sprite WeaponName_R2", blue);
        Assert.Contains("CoinRoot/UnlockPrice: \"8000\"", blue);
        Assert.DoesNotContain("LevelUpRoot", blue);

        // The unlock spends 8000 (9000 to 1000) and equips R2 at once, as the EquipedRoot label
        // and the saved EquipedRifle both show.
        string unlocked = TestEnvironment.Run("call ViewWeapon OnUnlockClicked", "call MsgSuccess OnOkClick", "wait 1", "show");
        Assert.Contains("ViewWeapon/Coin: \"1000\"", unlocked);
        Assert.Contains("EquipedRoot/Label: \"已装备\"", unlocked);
        Assert.Contains("LevelUpRoot/LevelUpPrice: \"800\"", unlocked);
        Assert.DoesNotContain("UnlockPrice", unlocked);

        // Level 2 costs 800, taking the balance from 1000 to 200, and Star1 gets the lit sprite.
        string level2 = TestEnvironment.Run("call ViewWeapon OnLevelUpClicked", "call MsgSuccess OnOkClick", "wait 1", "show");
        Assert.Contains("ViewWeapon/Coin: \"200\"", level2);
        Assert.Contains("StarRoot/Star1: sprite SpriteStar", level2);

        // Levelling to the top costs more than the 200 left, so the coin shop opens and shows that
        // balance.
        string shop = TestEnvironment.Run("call ViewWeapon OnLevelUpTopClicked", "wait 1", "show");
        Assert.Contains("[view ViewCoinRecharge]", shop);
        Assert.Contains("ViewCoinRecharge/Coin: \"200\"", shop);

        Player.Instance.init();
        var r2 = Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Blue);
        Assert.True(r2.Unlocked);
        Assert.Equal(2, r2.Level);
        Assert.Equal(WeaponID.R2, Player.Instance.EquipedRifle);
        Assert.Equal(200, Player.Instance.Coin);
    }

    [Fact]
    public void OrangeWeaponUnlocksOnlyWhenBluePurpleAndRedAreAtLevelSix()
    {
        // Red is one level short of 6. The 15000 coins are spent down to 0 by the red level-up and
        // the god unlock together.
        string folder = TestEnvironment.PastTutorialProfile(p =>
        {
            foreach (var q in new[] { WeaponQuality.Blue, WeaponQuality.Purple, WeaponQuality.Red })
            {
                var w = p.GetWeaponData(WeaponType.Rifle, q);
                w.Unlocked = true;
                w.Level = q == WeaponQuality.Red ? 5 : 6;
            }
            p.Coin = 15000;
        });
        TestEnvironment.ToMainMenu(folder);
        // With red at level 5 the unlock tap must neither throw nor unlock. The screen shows R5,
        // the condition text and the red rifle's condition widget at level 5.
        string god = TestEnvironment.Run("call ViewMainUI GotoRifleGod", "wait 1", "call ViewWeapon UnlockGodWeaponClicked", "show");
        Assert.DoesNotContain("Exception", god);
        Assert.Contains("ViewWeapon/WeaponName: sprite WeaponName_R5", god);
        Assert.Contains("TextGodUnlock: \"B级、A级、S级枪均升至满级，即可激活神器——审判之枪\"", god);
        Assert.Contains("SWeaponCon/Text: \"当前升至5级\"", god);
        Assert.False(Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Orange).Unlocked);

        // the red one to level 6 from its condition widget, then back to the god weapon
        TestEnvironment.Run("call ViewWeapon OnGodConSClicked", "wait 1", "call ViewWeapon OnLevelUpClicked", "call MsgSuccess OnOkClick",
            "call ViewWeapon CloseView", "wait 1", "call ViewMainUI GotoRifleGod", "wait 1");
        // Once red reaches level 6, the unlock button reads as ready.
        Assert.Contains("BtnGodUnlock/Label: \"激活神器\"", TestEnvironment.Run("show"));
        TestEnvironment.Run("call ViewWeapon UnlockGodWeaponClicked");
        Assert.True(Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Orange).Unlocked);
        // The red level-up and the unlock together use up all 15000 coins.
        Assert.Equal(0, Player.Instance.Coin);
        Assert.DoesNotContain("[view ViewWeapon]", TestEnvironment.Run("call ViewWeapon CloseView", "wait 1", "show"));
        Assert.Empty(UnityEngine.Engine.Errors);
        // A full restart on the folder shows the orange unlock was saved, not only held in memory.
        TestEnvironment.Start(folder);
        Assert.True(Player.Instance.GetWeaponData(WeaponType.Rifle, WeaponQuality.Orange).Unlocked);
    }

    [Fact]
    public void ClaimingAFinishedAchievementTierPaysOnceAndSaves()
    {
        // One unlocked weapon completes the first UnlockWeapon tier (1/1), so the menu counts one
        // unclaimed reward.
        string folder = TestEnvironment.PastTutorialProfile(p => p[AchieveType.UnlockWeapon].AchieveCount = 1);
        TestEnvironment.ToMainMenu(folder);
        Assert.Contains("AchieveIndicateRoot/AchieveUnclamCount: \"1\"", TestEnvironment.Run("show"));
        string list = TestEnvironment.Run("call ViewMainUI OnClickArchievementButton", "wait 1", "show");
        Assert.Contains("Unclam/UnclamReward: \"500\"", list);
        Assert.Contains("ProgressInfo: \"1/1\"", list);
        Assert.Contains("Description: \"解锁1把武器\"", list);

        // Claiming pays 500, shows the reward box and moves the widget to the next tier (1/3), and
        // the menu's unclaimed count disappears.
        string paid = TestEnvironment.Run("call AchieveWidget OnWidgetClicked", "wait 1", "show");
        Assert.Contains("Reward/Grid/RewardItemPrefab(Clone)/Text: \"×500\"", paid);
        Assert.Contains("ProgressInfo: \"1/3\"", paid);
        Assert.Contains("Description: \"解锁3把武器\"", paid);
        Assert.DoesNotContain("AchieveUnclamCount", paid);
        Assert.Equal(500, Player.Instance.Coin);

        // A second tap on the same widget, now at an unfinished tier, pays nothing. The balance
        // and the one claimed tier also survive init.
        TestEnvironment.Run("call MsgReward OnOkClick", "call AchieveWidget OnWidgetClicked", "wait 1");
        Assert.Equal(500, Player.Instance.Coin);
        Player.Instance.init();
        Assert.Equal(500, Player.Instance.Coin);
        Assert.Equal(1, Player.Instance[AchieveType.UnlockWeapon].AchieveClamedCount);
    }
}
