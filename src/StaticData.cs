/*
 * Holds game-wide constants and lookups: pitch and yaw angles, sizes, dynamic-object health and
 * explosion range, tags, revive time and weapon and chapter limits. Three switch-based methods map
 * weapon quality, weapon type and weapon stat to display strings, and throw on any unmatched
 * value.
 */
using UnityEngine;

public static class StaticData
{
    public const float UpPitchAngle = 30f;
    public const float DownPitchAngle = 10f;
    public const float LeftYawAngle = 20f;
    public const float RightYawAngle = 20f;
	public const float EXPLOSION_FIXED_DAMAGE = 1000000;

    public const float HorizontalSize = 0.3f;
    public const float VerticalSize = 0.3f;


    /// <summary>
    /// Health fractions in descending order, one per state; DynamicObjStateChangeHpLevel scales
    /// them to hit points.
    /// </summary>
    public static readonly float[] DynamicObjectStateChange = new float[] {1.0f,0.7f,0.4f,0.0f};


    public const float DynamicObjectExploreRange = 10.0f;
    /// <summary>
    /// 10 × 10 = 100, the range squared.
    /// </summary>
    public const float DynamicObjectExploreSquare = DynamicObjectExploreRange * DynamicObjectExploreRange;
    public const float DynamicObjectHp = 10;
    public const float DynamicObjectHurtPerHit = 1.0f;
    /// <summary>
    /// Each entry is DynamicObjectHp times the matching fraction, so 10 × {1.0, 0.7, 0.4, 0.0}
    /// gives about {10, 7, 4, 0}. Float products such as 10 × 0.7 may not be exact.
    /// </summary>
    public static readonly float[] DynamicObjStateChangeHpLevel = new float[] { DynamicObjectHp * DynamicObjectStateChange[0], DynamicObjectHp * DynamicObjectStateChange[1], DynamicObjectHp * DynamicObjectStateChange[2], DynamicObjectHp * DynamicObjectStateChange[3] };
    public const string CommonEnemyTag = "CommonEnemy";
    public const string DynamicSceneObjTag = "DynamicObj";
    public const string AirEnemyTag = "AirEnemy";
    public const string EnemyHead = "CommonHead";
	public const int Version = 2;

    public const float ReviveTime = 10;

    public const int MaxWeaponLevel = 6;
    public const int AutoAimCost = 2000;
    public const int MaxChapterNum = 3;



    /// <summary>
    /// Returns a six-digit hexadecimal RGB string with no leading '#'; for example, Orange yields
    /// FFC800. Unmatched qualities fall through the switch to the exception.
    /// </summary>
    public static string GetQuantityColor(AutoGenerator.WeaponQuality quality)
    {
        switch (quality)
        {
            case AutoGenerator.WeaponQuality.Green:
                return "00FF00";
            case AutoGenerator.WeaponQuality.Blue:
                return "0000FF";
            case AutoGenerator.WeaponQuality.Red:
                return "FF0000";
            case AutoGenerator.WeaponQuality.Purple:
                return "FF00FF";
            case AutoGenerator.WeaponQuality.Orange:
                return "FFC800";
        }

        throw new System.Exception("the quanlity can not be found " + quality);
    }


    /// <summary>
    /// Maps each of the three listed weapon types to a one-character label; any other value throws.
    /// </summary>
    public static string GetWeaponTypeName(AutoGenerator.WeaponType weaponType)
    {
        switch (weaponType)
        {
            case AutoGenerator.WeaponType.Rifle:
                return "枪";
            case AutoGenerator.WeaponType.LaserGun:
                return "光";
            case AutoGenerator.WeaponType.Cannon:
                return "炮";
        }
        throw new System.Exception("the weapon type is not validate " + weaponType);
    }


    /// <summary>
    /// Uses the same pattern for weapon stats: each of the three listed values returns a
    /// two-character label, and anything else throws.
    /// </summary>
    public static string GetWeaponValueName(WeaponValue weaponValue)
    {
        switch (weaponValue)
        {
            case WeaponValue.Demage:
                return "杀伤";
            case WeaponValue.Range:
                return "范围";
            case WeaponValue.Speed:
                return "射速";
        }

        throw new System.Exception("the weapon value is not validate " + weaponValue);
    }

}
