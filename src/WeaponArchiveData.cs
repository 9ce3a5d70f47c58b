/*
 * Represents one owned weapon: its ID, type, level and unlock flag are saved under keys named
 * after the SerializeType members, with enums stored as their names. Stats come from a prototype
 * record in DataBaseManager's WeaponDataRecords that matches ID and level, and that record is
 * cached in CachedWeaponData until the level changes. Upgrading and unlocking also update
 * achievement counters. Upgrades further show a success message and save through Player.Instance.
 */
using AutoGenerator;
using System;
using UnityEngine;

[ExecuteInEditMode]
public class WeaponArchiveData : SerializeAble
{
    protected enum SerializeType
    {
        WeaponType,
        WeaponID,
        WeaponLevel,
        Unlocked,
    }

    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public WeaponID ID;

    public WeaponType Type;

    public int Level;

    public bool Unlocked;

    /// <summary>
    /// 缓存
    /// </summary>
    protected WeaponData CachedWeaponData;

    public override string[] Keys
    {
        get
        {
            return SerializeKeys;
        }
    }

    /// <summary>
    /// 原型数据
    /// </summary>
    public WeaponData PrototypeData
    {
        get
        {
            // The record is cached on first read. Code that changes ID or Level must reset
            // CachedWeaponData, as UpLevel and LevelUpToTop do, or this keeps returning the old
            // level's record.
            if (CachedWeaponData == null)
            {
                CachedWeaponData = GetWeaponProtoData(ID, Level);
            }
            return CachedWeaponData;
        }
    }
    /// <summary>
    /// 武器品质
    /// </summary>
    public WeaponQuality Quality
    {
        get
        {
            return PrototypeData.Quality;
        }
    }

    public static WeaponData GetWeaponProtoData(WeaponID id, int level)
    {
        // Picks the first record that matches both ID and level.
        return DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords.Find(tmp => { return id == tmp.ID && level == tmp.Level; });
    }

    public override void SetParam(string key, object value, int version)
    {
        SetParam1(key, value, version);
    }

    protected void SetParam1(string key, object value, int version)
    {
        // Enums arrive as the name strings written by GetParam and are parsed back; a name no
        // longer in the enum throws.
        if (key == SerializeKeys[(int)SerializeType.WeaponID])
        {
            ID = (WeaponID)Enum.Parse(typeof(WeaponID), (string)value);
            return;
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponType])
        {
            Type = (WeaponType)Enum.Parse(typeof(WeaponType), (string)value);
            return;
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponLevel])
        {
            Level = (int)value;
            return;
        }
        if (key == SerializeKeys[(int)SerializeType.Unlocked])
        {
            Unlocked = (bool)value;
            return;
        }
        // Unlike the other archives, an unknown key throws here instead of being ignored.
        throw new NotImplementedException("the serialize key can not be found " + key);
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.WeaponID])
        {
            return ID.ToString();
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponType])
        {
            return Type.ToString();
        }
        if (key == SerializeKeys[(int)SerializeType.WeaponLevel])
        {
            return Level;
        }
        if (key == SerializeKeys[(int)SerializeType.Unlocked])
        {
            return Unlocked;
        }
        throw new NotImplementedException("the serialize key can not be found " + key);
    }

    /// <summary>
    /// 从原型中获取属性值
    /// </summary>
    /// <param name="type"></param>
    /// <param name="prototype"></param>
    /// <returns></returns>
    public static float GetPrototypeValue(WeaponValue type, WeaponData prototype)
    {
        switch (type)
        {
            // Demage maps to the prototype's Dph field; any other WeaponValue throws.
            case WeaponValue.Demage:
                return prototype.Dph;
            case WeaponValue.Speed:
                return prototype.Speed;
            case WeaponValue.Range:
                return prototype.Range;
            default:
                throw new ArgumentOutOfRangeException("type" + type);
        }
    }

    /// <summary>
    /// 武器升级
    /// </summary>
    public void UpLevel()
    {
        // Clearing the cache right after raising Level makes the next PrototypeData read fetch the
        // new level's record.
        Level += 1;
        CachedWeaponData = null;

        //更新成就系统
        Player.Instance[AchieveType.LevelupWeapon].AchieveCount += 1;

        //提示
        // If the box returned is not a MsgSuccess, the as-cast gives null and Show throws.
        MsgSuccess msgSuccess = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Success) as MsgSuccess;
        msgSuccess.Show(string.Empty);

        //存档
        Player.Instance.SaveArchive();
    }

    /// <summary>
    /// 获取下一级的原型
    /// </summary>
    /// <returns></returns>
    public WeaponData GetNextLevelData()
    {
        // Matches the same ID with Level + 1, without touching the cache.
        return DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords.Find(tmp => { return tmp.Level == Level + 1 && tmp.ID == ID; });
    }

    /// <summary>
    /// 武器是否正被装备
    /// </summary>
    /// <returns></returns>
    public bool IsEquiped()
    {
        // Compares against the equipped ID that Player holds for this weapon's type; types other
        // than Rifle, Cannon and LaserGun throw.
        switch (Type)
        {
            case WeaponType.Rifle:
                return Player.Instance.EquipedRifle == ID;
            case WeaponType.Cannon:
                return Player.Instance.EquipedCannon == ID;
            case WeaponType.LaserGun:
                return Player.Instance.EquipedLaser == ID;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// 解锁武器
    /// </summary>
    public void UnlockWeapon()
    {
        // Already-unlocked weapons are skipped, so the unlock achievement counts each weapon once.
        if (!Unlocked)
        {
            WeaponArchiveData compare = Player.Instance.GetTopWeapon(Type);
            this.Unlocked = true;
            //更新成就数据
            Player.Instance[AchieveType.UnlockWeapon].AchieveCount += 1;
            ///根据品质来改变装备的品质
            if (compare != null && compare.Quality < Quality)
            {
                // Equips this weapon only when a top weapon exists and this one's Quality enum
                // value is strictly higher; with no top weapon, nothing is equipped.
                Player.Instance.SetEquipedWeapon(Type, ID);
            }
        }
    }

    /// <summary>
    /// 获取满级需要的金币
    /// </summary>
    /// <returns></returns>
    public int GetLevelUpMaxCost()
    {
        int cost = 0;
        var records = DatabaseExporter.DataBaseManager.Instance.WeaponDataRecords;
        for (int i = 0; i < records.Count; ++i)
        {
            // Sums Coin over every record of this ID above the current level. At level 2, with
            // levels 3 to 5 costing 100, 200 and 300, the result is 600; at the top level it is 0.
            if (records[i].ID == ID && records[i].Level > Level)
            {
                cost += records[i].Coin;
            }
        }
        return cost;
    }

    public void LevelUpToTop()
    {
        //更新成就系统
        Player.Instance[AchieveType.LevelupWeapon].AchieveCount += StaticData.MaxWeaponLevel - Level;
        // The achievement gain above is computed from the old Level, so it must run before this
        // assignment: level 2 with a maximum of 5 adds 3.
        Level = StaticData.MaxWeaponLevel;
        CachedWeaponData = null;

        //提示
        MsgSuccess msgSuccess = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Success) as MsgSuccess;
        msgSuccess.Show(string.Empty);

        //存档
        Player.Instance.SaveArchive();
    }

}
