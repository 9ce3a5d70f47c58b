/*
 * Achievement kinds, numbered implicitly from WinBattle 0 to RoleLevelup 6.
 */
using UnityEngine;
namespace AutoGenerator
{
    public enum AchieveType
    {
        WinBattle,
        LevelStars,
        KillEnemy,
        KillBoss,
        UnlockWeapon,
        LevelupWeapon,
        RoleLevelup
    }
}
