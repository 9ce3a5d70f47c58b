/*
 * Keeps the player's profile in one lazily created object. init first builds a default profile
 * from the weapon, role and achievement tables, then, for a returning player, overlays the saved
 * records onto it by ID, and finally reads the plain values. SaveArchive writes every field back
 * under the same keys that init reads. Most getters search the weapons, roles and levels lists,
 * which stay empty until init has run, so init comes first. Battle HP is derived from the equipped
 * role's row, and level locks are derived from the stars stored per chapter and level.
 */
using System;
using System.Collections.Generic;
using System.IO;
using AutoGenerator;
using DatabaseExporter;
using UnityEngine;

/// <summary>
/// The player's profile: coins, stars, items, weapons, roles, level stars, achievements and box
/// counters, kept in UserPrefs (one encrypted file under Application.persistentDataPath). init
/// loads it or starts a new one; SaveArchive writes it. Battle HP and the gift flags live only
/// for the run.
/// </summary>
public class Player
{
    private static Player _inst = null;

    /// <summary>
    /// Made with new on first access and never replaced, so every caller shares one profile for the
    /// whole run.
    /// </summary>
    public static Player Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new Player();
            }
            return _inst;
        }
    }

    /// <summary>
    /// 满血基数，角色的BloodUp按百分比加成
    /// </summary>
    private const float BaseHp = 1000f;

    /// <summary>
    /// Shares of full HP; each one crossed downwards starts the blood screen once.
    /// </summary>
    private static readonly float[] HpThresholds = new float[] { 0.7f, 0.4f, 0.15f };

    /// <summary>
    /// VIP每日签到奖励的金币
    /// </summary>
    private const int VipDailyCoin = 1000;

    #region 存档数据
    /// <summary>
    /// Stored as EncryptData and converted implicitly to and from plain values by the properties
    /// below.
    /// </summary>
    private EncryptData<int> coin = 0;
    private EncryptData<int> stars = 0;
    private EncryptData<int> aoe = 0;
    private EncryptData<int> autoAim = 0;
    private EncryptData<int> lifes = 0;
    private WeaponID equipedRifle;
    private WeaponID equipedCannon;
    private WeaponID equipedLaser;
    private List<WeaponArchiveData> weapons = new List<WeaponArchiveData>();
    private List<RoleArchiveData> roles = new List<RoleArchiveData>();
    private List<LevelArchiveData> levels = new List<LevelArchiveData>();
    private List<AchieveSaveData> achievements = new List<AchieveSaveData>();
    private TreasureBoxData treasureBox = new TreasureBoxData();
    private TutorialArchiveData tutorial = new TutorialArchiveData();
    private bool vip;
    private bool experiencedSWeapon;
    private long lastVipAwardTime;
    #endregion

    /// <summary>
    /// Not part of the saved data: it is set by ResetHp and lowered by OnDemage during a battle.
    /// </summary>
    private EncryptData<float> hp = 0f;
    /// <summary>
    /// Counts how many of HpThresholds the current HP is below, from 0 (none) to 3 (all).
    /// </summary>
    private int hpThrIndex;
    /// <summary>
    /// Not saved; init and enterMainMenu both clear it, so a trial never outlives a return to the
    /// main menu.
    /// </summary>
    private bool trialWeapons;

    private int equipRole;

    /// <summary>
    /// 装备的角色（从1开始）；装备一个还没有的角色时它从1级开始
    /// </summary>
    public int equipRoleID
    {
        get { return equipRole; }
        set
        {
            equipRole = value;
            // An ID with no role record is still stored, just without the level change.
            var role = roles.Find(tmp => tmp.RoleID == value);
            if (role != null && role.Level < 1)
            {
                role.Level = 1;
            }
        }
    }
    public long lastTokeAttendanceTime { get; set; }
    public int itemPromotionIndex { get; set; }
    public bool showNewbieGift { get; private set; }
    public GiftType needShowGiftType { get; private set; }
    public bool needShowVIPAtMainMenu { get; set; }
    public bool needShowTrailDialog { get; set; }

    /// <summary>
    /// 刚解锁、等待章节选择播放解锁效果的章节，0表示没有
    /// </summary>
    public int UnlockChapter { get; set; }

    public int OpenWeaponViewCount { get; set; }
    public WeaponType LastEquip { get; set; }

    public int Coin
    {
        get { return coin; }
        set
        {
            // Every change, including the daily VIP bonus, updates the coin display of whichever
            // UI manager is current.
            coin = value;
            // 金币变化后刷新当前场景的金币显示
            if (UIManagerBase.CurrentInstance != null)
            {
                UIManagerBase.CurrentInstance.OnCoinAmountChanged();
            }
        }
    }

    public int Stars { get { return stars; } set { stars = value; } }
    public int Aoe { get { return aoe; } set { aoe = value; } }
    public int AutoAim { get { return autoAim; } set { autoAim = value; } }
    public int Lifes { get { return lifes; } set { lifes = value; } }
    public float Hp { get { return hp; } set { hp = value; } }

    public List<AchieveSaveData> Achievements { get { return achievements; } }
    public TreasureBoxData TreasureBoxArchive { get { return treasureBox; } }
    public TutorialArchiveData TutorialArchive { get { return tutorial; } }

    public AchieveSaveData this[AchieveType type]
    {
        // Returns null for a type with no entry; after init every AchieveType value has one.
        get { return achievements.Find(tmp => tmp.Type == type); }
    }

    #region 存档
    /// <summary>
    /// Loads the saved profile, or starts a new one when the folder holds none.
    /// </summary>
    public void init()
    {
        if (File.Exists(UserPrefs.UserPreferencesPath))
        {
            UserPrefs.LoadUserDatas();
        }
        else
        {
            // With no file, all keys are cleared, so every read below falls back to its default
            // and the profile counts as new.
            UserPrefs.DeleteAll();
        }
        // "Weapons" is always written by SaveArchive, so its absence marks a profile that was
        // never saved.
        bool isNew = !UserPrefs.HasKey("Weapons");
        // A profile without a "Version" key is read as the current version; the value is passed to
        // every unserialize call below.
        int version = UserPrefs.GetInt("Version", StaticData.Version);

        // 先按数据表建好默认存档，再用存档里的记录覆盖
        weapons.Clear();
        foreach (var record in DataBaseManager.Instance.WeaponDataRecords)
        {
            // Only the level-1 row of each weapon is used, giving one archive entry per weapon ID.
            // If a type has several Green weapons, the last one in table order ends up equipped.
            if (record.Level == 1)
            {
                // 新玩家：绿色武器解锁并装备
                weapons.Add(new WeaponArchiveData() { ID = record.ID, Type = record.Type, Level = 1, Unlocked = record.Quality == WeaponQuality.Green });
                if (record.Quality == WeaponQuality.Green)
                {
                    SetEquipedWeapon(record.Type, record.ID);
                }
            }
        }
        roles.Clear();
        foreach (var record in DataBaseManager.Instance.RoleDataRecords)
        {
            // The role table has one row per role and level, so the check keeps a single entry per
            // role ID; role 1 starts owned at level 1, the others at 0.
            if (roles.Find(tmp => tmp.RoleID == record.ID) == null)
            {
                roles.Add(new RoleArchiveData() { RoleID = record.ID, Level = record.ID == 1 ? 1 : 0 });
            }
        }
        achievements.Clear();
        foreach (AchieveType type in Enum.GetValues(typeof(AchieveType)))
        {
            achievements.Add(new AchieveSaveData() { Type = type });
        }
        levels.Clear();
        treasureBox = new TreasureBoxData();
        tutorial = new TutorialArchiveData();

        // Saved entries whose ID is no longer in the tables are dropped, and table entries missing
        // from the save keep the defaults built above.
        if (!isNew)
        {
            foreach (var saved in SerializeAble.UnserializeArray<WeaponArchiveData>(UserPrefs.GetString("Weapons"), version))
            {
                var weapon = weapons.Find(tmp => tmp.ID == saved.ID);
                if (weapon != null)
                {
                    weapon.Level = saved.Level;
                    weapon.Unlocked = saved.Unlocked;
                }
            }
            foreach (var saved in SerializeAble.UnserializeArray<RoleArchiveData>(UserPrefs.GetString("Roles"), version))
            {
                var role = roles.Find(tmp => tmp.RoleID == saved.RoleID);
                if (role != null)
                {
                    role.Level = saved.Level;
                }
            }
            foreach (var saved in SerializeAble.UnserializeArray<AchieveSaveData>(UserPrefs.GetString("Achievements"), version))
            {
                var achieve = this[saved.Type];
                achieve.AchieveCount = saved.AchieveCount;
                achieve.AchieveClamedCount = saved.AchieveClamedCount;
                achieve.AchieveCheckedCount = saved.AchieveCheckedCount;
            }
            // Levels come from the save alone; a new profile has no level records, so every level
            // reads 0 stars.
            levels.AddRange(SerializeAble.UnserializeArray<LevelArchiveData>(UserPrefs.GetString("Levels"), version));
            treasureBox = SerializeAble.Unserilize<TreasureBoxData>(UserPrefs.GetString("TreasureBox"), version);
            tutorial = SerializeAble.Unserilize<TutorialArchiveData>(UserPrefs.GetString("Tutorial"), version);
            // The equipped weapons are stored as enum names; Enum.Parse throws if a stored name is
            // not a WeaponID.
            equipedRifle = (WeaponID)Enum.Parse(typeof(WeaponID), UserPrefs.GetString("EquipedRifle"));
            equipedCannon = (WeaponID)Enum.Parse(typeof(WeaponID), UserPrefs.GetString("EquipedCannon"));
            equipedLaser = (WeaponID)Enum.Parse(typeof(WeaponID), UserPrefs.GetString("EquipedLaser"));
        }

        coin = UserPrefs.GetInt("Coin");
        stars = UserPrefs.GetInt("Stars");
        aoe = UserPrefs.GetInt("Aoe");
        autoAim = UserPrefs.GetInt("AutoAim");
        lifes = UserPrefs.GetInt("Lifes");
        // Assigns the field rather than equipRoleID, so loading never changes a role's level.
        equipRole = UserPrefs.GetInt("EquipRoleID", 1);
        vip = UserPrefs.GetBoolean("Vip");
        showNewbieGift = UserPrefs.GetBoolean("ShowNewbieGift");
        experiencedSWeapon = UserPrefs.GetBoolean("ExperiencedSWeapon");
        lastTokeAttendanceTime = UserPrefs.GetLong("LastAttendance");
        itemPromotionIndex = UserPrefs.GetInt("ItemPromotionIndex", 1);
        lastVipAwardTime = UserPrefs.GetLong("LastVipAward");

        // 每次启动游戏，非VIP在主菜单提示一次VIP
        needShowVIPAtMainMenu = !vip;
        // Run-only state that starts over on every launch, whether the profile is new or not.
        needShowGiftType = GiftType.None;
        needShowTrailDialog = false;
        trialWeapons = false;
        UnlockChapter = 0;
        OpenWeaponViewCount = 0;
        LastEquip = WeaponType.Rifle;

        // Saving a new profile at once writes "Weapons", so the next launch takes the overlay
        // path.
        if (isNew)
        {
            SaveArchive();
        }
    }

    public void SaveArchive()
    {
        // Writes the current version, so the next init unserializes with it.
        UserPrefs.SetInt("Version", StaticData.Version);
        UserPrefs.SetInt("Coin", Coin);
        UserPrefs.SetInt("Stars", Stars);
        UserPrefs.SetInt("Aoe", Aoe);
        UserPrefs.SetInt("AutoAim", AutoAim);
        UserPrefs.SetInt("Lifes", Lifes);
        UserPrefs.SetInt("EquipRoleID", equipRoleID);
        // The names written here are read back with Enum.Parse in init.
        UserPrefs.SetString("EquipedRifle", equipedRifle.ToString());
        UserPrefs.SetString("EquipedCannon", equipedCannon.ToString());
        UserPrefs.SetString("EquipedLaser", equipedLaser.ToString());
        UserPrefs.SetString("Weapons", SerializeAble.SerializeArray(weapons.ToArray()));
        UserPrefs.SetString("Roles", SerializeAble.SerializeArray(roles.ToArray()));
        UserPrefs.SetString("Levels", SerializeAble.SerializeArray(levels.ToArray()));
        UserPrefs.SetString("Achievements", SerializeAble.SerializeArray(achievements.ToArray()));
        UserPrefs.SetString("TreasureBox", treasureBox.Serialize());
        UserPrefs.SetString("Tutorial", tutorial.Serialize());
        UserPrefs.SetBoolean("Vip", vip);
        UserPrefs.SetBoolean("ShowNewbieGift", showNewbieGift);
        UserPrefs.SetBoolean("ExperiencedSWeapon", experiencedSWeapon);
        UserPrefs.SetLong("LastAttendance", lastTokeAttendanceTime);
        UserPrefs.SetInt("ItemPromotionIndex", itemPromotionIndex);
        UserPrefs.SetLong("LastVipAward", lastVipAwardTime);
        // Every call rewrites all keys and then persists the whole file.
        UserPrefs.SaveUserDatas();
    }
    #endregion

    #region 武器
    /// <summary>
    /// These go through GetEquipedWeapon, so during a trial they return the Red weapons' IDs, while
    /// SaveArchive still stores the fields the player chose.
    /// </summary>
    public WeaponID EquipedRifle { get { return GetEquipedWeapon(WeaponType.Rifle).ID; } }
    public WeaponID EquipedCannon { get { return GetEquipedWeapon(WeaponType.Cannon).ID; } }
    public WeaponID EquipedLaser { get { return GetEquipedWeapon(WeaponType.LaserGun).ID; } }

    /// <summary>
    /// During the weapon trial the Red weapon of each type stands in for the equipped one.
    /// </summary>
    public WeaponArchiveData GetEquipedWeapon(WeaponType type)
    {
        if (trialWeapons)
        {
            return GetWeaponData(type, WeaponQuality.Red);
        }
        // Any type other than Rifle or Cannon falls to the laser slot.
        WeaponID id = type == WeaponType.Rifle ? equipedRifle : type == WeaponType.Cannon ? equipedCannon : equipedLaser;
        // Null when the equipped ID has no archive entry.
        return weapons.Find(tmp => tmp.ID == id);
    }

    public void SetEquipedWeapon(WeaponType type, WeaponID id)
    {
        switch (type)
        {
            case WeaponType.Rifle:
                equipedRifle = id;
                break;
            case WeaponType.Cannon:
                equipedCannon = id;
                break;
            case WeaponType.LaserGun:
                equipedLaser = id;
                break;
            default:
                throw new ArgumentOutOfRangeException("type");
        }
    }

    public WeaponArchiveData GetWeaponData(WeaponType type, WeaponQuality quality)
    {
        // Returns the first match in list order, or null.
        return weapons.Find(tmp => tmp.Type == type && tmp.Quality == quality);
    }

    /// <summary>
    /// The weapons of one type in quality order.
    /// </summary>
    public List<WeaponArchiveData> GetWeaponList(WeaponType type)
    {
        var list = weapons.FindAll(tmp => tmp.Type == type);
        // Ordered by the WeaponQuality enum values; List.Sort does not keep the order of equal
        // qualities.
        list.Sort((a, b) => a.Quality.CompareTo(b.Quality));
        return list;
    }

    /// <summary>
    /// The best unlocked weapon of the type, or null.
    /// </summary>
    public WeaponArchiveData GetTopWeapon(WeaponType type)
    {
        WeaponArchiveData top = null;
        foreach (var weapon in weapons)
        {
            // Strictly greater, so of two unlocked weapons with equal quality the earlier one
            // stays.
            if (weapon.Type == type && weapon.Unlocked && (top == null || weapon.Quality > top.Quality))
            {
                top = weapon;
            }
        }
        return top;
    }

    public int GetWeaponUnlockCount(WeaponQuality quality)
    {
        return weapons.FindAll(tmp => tmp.Unlocked && tmp.Quality == quality).Count;
    }

    /// <summary>
    /// 武器界面的礼包：先S级(红)，S级都有了再A级(紫)
    /// </summary>
    public GiftType GetCurrentWeaponGiftType()
    {
        // With fewer than three unlocked Red weapons the S gift is offered; only after that is the
        // Purple count checked.
        if (GetWeaponUnlockCount(WeaponQuality.Red) < 3)
        {
            return GiftType.SWeapon;
        }
        if (GetWeaponUnlockCount(WeaponQuality.Purple) < 3)
        {
            return GiftType.AWeapon;
        }
        return GiftType.None;
    }

    /// <summary>
    /// The S weapons are lent once, to a player who owns none of them.
    /// </summary>
    public bool needExperienceSWeapon()
    {
        return !experiencedSWeapon && GetWeaponUnlockCount(WeaponQuality.Red) == 0;
    }

    /// <summary>
    /// 试用S级武器：开启后装备的都是红色武器，直到关闭或回到主菜单；试用后主菜单推S级礼包
    /// </summary>
    public void SetTrialWeapons(bool trial)
    {
        trialWeapons = trial;
        // Turning the trial off only clears the flag. Turning it on also marks the trial as used,
        // so needExperienceSWeapon turns false, and saves that.
        if (trial)
        {
            experiencedSWeapon = true;
            if (GetWeaponUnlockCount(WeaponQuality.Red) < 3)
            {
                needShowGiftType = GiftType.SWeapon;
            }
            SaveArchive();
        }
    }
    #endregion

    #region 角色
    public int roleLevel
    {
        // Both accessors require a role entry for equipRoleID; Find returns null otherwise and the
        // access throws.
        get { return roles.Find(tmp => tmp.RoleID == equipRoleID).Level; }
        set { roles.Find(tmp => tmp.RoleID == equipRoleID).Level = value; }
    }

    /// <summary>
    /// The equipped role's row at its level (a level of 0 counts as 1).
    /// </summary>
    public RoleData getEquipRoleData()
    {
        // A role with level 0 (not owned yet) is looked up with its level-1 row.
        int level = Mathf.Max(1, roleLevel);
        return DataBaseManager.Instance.RoleDataRecords.Find(tmp => tmp.ID == equipRoleID && tmp.Level == level);
    }
    #endregion

    #region 战斗血量
    private float FullHp
    {
        // BloodUp is a percentage on top of 1000: a BloodUp of 20 gives 1000 × 1.2 = 1200.
        get { return BaseHp * (1 + getEquipRoleData().BloodUp / 100f); }
    }

    public void ResetHp()
    {
        Hp = FullHp;
        // At full HP no threshold is crossed, so the index goes back to 0 and every blood screen
        // can play again.
        SetIndexOfRoleThr();
    }

    /// <summary>
    /// 根据当前血量重设血量阈值的序号，血量回升后血屏效果可以再次出现
    /// </summary>
    public void SetIndexOfRoleThr()
    {
        float full = FullHp;
        hpThrIndex = 0;
        // Example with full 1000 and Hp 500: 500 < 700 raises the index to 1, and 500 < 400 fails,
        // so it stays 1. With Hp 100 all three tests pass and the index is 3.
        while (hpThrIndex < HpThresholds.Length && Hp < full * HpThresholds[hpThrIndex])
        {
            hpThrIndex++;
        }
    }

    /// <summary>
    /// The shield buff blocks all damage. Crossing an HP threshold starts the blood screen.
    /// </summary>
    public void OnDemage(float demage)
    {
        var buff = BuffController.Instance.CurrentBuff;
        // Once HP is at or below 0 further hits are ignored.
        if (Hp <= 0 || (buff != null && buff.Type == BuffGenerator.BuffType.Immune))
        {
            return;
        }
        // The old index is kept so that a new crossing can be told apart; one big hit crossing two
        // thresholds still starts the effect once.
        int index = hpThrIndex;
        Hp -= demage;
        SetIndexOfRoleThr();
        UIBattleManager.Instance.RefreshPlayerHp();
        if (hpThrIndex > index)
        {
            UIBattleManager.Instance.BeginBloodEffect();
        }
    }
    #endregion

    #region 关卡
    public int GetLevelStars(int chapter, int level)
    {
        var data = levels.Find(tmp => tmp.Chapter == chapter && tmp.Level == level);
        // A level with no record counts as 0 stars.
        return data == null ? 0 : data.Stars;
    }

    /// <summary>
    /// Keeps a level's stars; the battle's end calls it with a better result.
    /// </summary>
    public void SetLevelStars(int chapter, int level, int stars)
    {
        var data = levels.Find(tmp => tmp.Chapter == chapter && tmp.Level == level);
        if (data == null)
        {
            data = new LevelArchiveData() { Chapter = chapter, Level = level };
            levels.Add(data);
        }
        // Overwrites whatever was stored, so the caller decides whether the new result is better.
        data.Stars = stars;
    }

    public int GetAllStarCount()
    {
        int count = 0;
        foreach (var data in levels)
        {
            count += data.Stars;
        }
        return count;
    }

    public static int GetChapterLevelCount(int chapter)
    {
        int count = 0;
        // A chapter's level count is the highest Level among its scene rows, and 0 for a chapter
        // with none.
        foreach (var data in DataBaseManager.Instance.SceneCfgDataRecords)
        {
            if (data.Chapter == chapter && data.Level > count)
            {
                count = data.Level;
            }
        }
        return count;
    }

    /// <summary>
    /// Chapter 1 level 1 (and the tutorial level 0) is always open; a level opens once the one
    /// before it has stars, the first level of a chapter once the last level of the chapter
    /// before it has.
    /// </summary>
    public bool IsLevelLocked(int chapter, int level)
    {
        // Any chapter outside 1..MaxChapterNum, and any level past the chapter's count, is locked.
        if (chapter < 1 || chapter > StaticData.MaxChapterNum || level > GetChapterLevelCount(chapter))
        {
            return true;
        }
        if (level <= 1)
        {
            // Example: chapter 2 level 1 with a 10-level chapter 1 opens once chapter 1 level 10
            // has at least one star.
            return chapter > 1 && GetLevelStars(chapter - 1, GetChapterLevelCount(chapter - 1)) <= 0;
        }
        return GetLevelStars(chapter, level - 1) <= 0;
    }

    public int GetMaxChapterUnlock()
    {
        // Searches from the highest chapter down and stops before chapter 1, which is returned as
        // the fallback because it is never locked.
        for (int chapter = StaticData.MaxChapterNum; chapter > 1; chapter--)
        {
            if (!IsLevelLocked(chapter, 1))
            {
                return chapter;
            }
        }
        return 1;
    }

    public int GetMaxLevelUnlock(int chapter)
    {
        // Same downward search over the chapter's levels; level 1 is the fallback.
        for (int level = GetChapterLevelCount(chapter); level > 1; level--)
        {
            if (!IsLevelLocked(chapter, level))
            {
                return level;
            }
        }
        return 1;
    }
    #endregion

    #region 成就
    public int GetUnclamAchieveCount()
    {
        int count = 0;
        foreach (var achieve in achievements)
        {
            // Adds up the unclaimed count of each achievement entry.
            count += achieve.GetUnclamAchieveCount();
        }
        return count;
    }

    public bool IsAchievementUncheck
    {
        get { return achievements.Exists(tmp => tmp.IsExitUncheckedAchievement()); }
    }

    public void SetAllAchievementChecked()
    {
        foreach (var achieve in achievements)
        {
            achieve.SetAchievementChecked();
        }
        // Saves right away, so the checked state survives a restart.
        SaveArchive();
    }
    #endregion

    #region 礼包与VIP
    public bool IsVip()
    {
        return vip;
    }

    /// <summary>
    /// A paid VIP gift makes the player VIP; the caller saves.
    /// </summary>
    public void BecomeVip()
    {
        // Only the flag is set here; nothing is written until the next SaveArchive.
        vip = true;
    }

    public void showNewbieGiftFinish()
    {
        showNewbieGift = true;
        // The flag marks the newbie gift as shown and is saved at once.
        SaveArchive();
    }

    /// <summary>
    /// Chooses the gift offered when the main menu loads next: the weapon gift while the player
    /// lacks S or A weapons (and has seen the newbie gift), none when show is false.
    /// </summary>
    public void checkNeedShowGiftAtMainMenu(bool show)
    {
        // Reads as (show && showNewbieGift) ? GetCurrentWeaponGiftType() : None, because the
        // conditional operator binds more loosely than &&.
        needShowGiftType = show && showNewbieGift ? GetCurrentWeaponGiftType() : GiftType.None;
    }

    /// <summary>
    /// 进入主菜单：武器试用结束
    /// </summary>
    public void enterMainMenu()
    {
        // Only the trial ends here; the gift chosen by SetTrialWeapons is kept.
        trialWeapons = false;
    }

    /// <summary>
    /// A VIP's daily sign-up bonus: paid on the first call of the day, and its text returned for
    /// the sign-up view; null when there is none to get.
    /// </summary>
    public string canGetVIPAward()
    {
        long now = GameTimer.SystemNowTimeStamp;
        // A lastVipAwardTime of 0 means no bonus was ever paid, so the first call pays without a
        // day comparison.
        if (!vip || (lastVipAwardTime != 0 && GameTimer.IsSameDay(lastVipAwardTime, now)))
        {
            return null;
        }
        // The time is stored before the coins are added, and both are saved together, so a second
        // call on the same day returns null.
        lastVipAwardTime = now;
        Coin += VipDailyCoin;
        SaveArchive();
        // The returned text is the sign ×, followed by the amount: "×1000".
        return "×" + VipDailyCoin;
    }
    #endregion
}
