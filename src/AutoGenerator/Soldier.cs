/*
 * Enums identifying soldiers, their weapon types and soldier kinds. SoldierID values follow
 * declaration order rather than any pattern in the names, and WeaponType is numbered from 1 while
 * SoldierType starts at 0.
 */
using System.Xml.Serialization;

namespace AutoGenerator
{
    /// <summary>
    /// 士兵ID
    /// </summary>
    public enum SoldierID
    {
        /// <summary>
        /// A_1_1 is 0 and each later member adds one, so the last of 114 members, K_3_12, is 113;
        /// inserting a member shifts every later value.
        /// </summary>
        A_1_1,
        B_1_1,
        C_1_1,
        A_1_2,
        C_1_2,
        D_1_2,
        E_1_2,
        A_1_3,
        B_1_3,
        C_1_3,
        H_1_3,
        A_1_5,
        B_1_5,
        C_1_5,
        D_1_5,
        E_1_5,
        A_1_7,
        B_1_7,
        C_1_7,
        /// <summary>
        /// Declaration order, not name order, sets the value: K_1_3 is 19, between C_1_7 at 18 and
        /// H_1_7 at 20.
        /// </summary>
        K_1_3,
        H_1_7,
        A_1_8,
        B_1_8,
        C_1_8,
        K_1_7,
        H_1_8,
        J_1_8,
        A_2_1,
        B_2_1,
        K_1_8,
        H_2_1,
        A_2_2,
        B_2_2,
        C_2_2,
        K_2_1,
        H_2_2,
        A_2_3,
        B_2_3,
        C_2_3,
        F_2_3,
        G_2_3,
        A_2_5,
        B_2_5,
        C_2_5,
        B_2_6,
        J_2_6,
        A_2_7,
        B_2_7,
        K_2_2,
        H_2_7,
        A_2_9,
        B_2_9,
        C_2_9,
        D_2_9,
        E_2_9,
        A_2_10,
        D_2_10,
        E_2_10,
        F_2_10,
        G_2_10,
        A_2_11,
        B_2_11,
        C_2_11,
        K_2_7,
        H_2_11,
        J_2_11,
        A_3_1,
        B_3_1,
        K_2_11,
        H_3_1,
        A_3_2,
        B_3_2,
        C_3_2,
        K_3_1,
        H_3_2,
        A_3_3,
        B_3_3,
        C_3_3,
        K_3_2,
        H_3_3,
        A_3_5,
        B_3_5,
        C_3_5,
        B_3_6,
        J_3_6,
        A_3_7,
        B_3_7,
        K_3_3,
        H_3_7,
        A_3_9,
        B_3_9,
        C_3_9,
        D_3_9,
        E_3_9,
        F_3_9,
        G_3_9,
        B_3_10,
        C_3_10,
        D_3_10,
        E_3_10,
        F_3_10,
        G_3_10,
        A_3_11,
        B_3_11,
        C_3_11,
        K_3_7,
        H_3_11,
        A_3_12,
        B_3_12,
        C_3_12,
        K_3_11,
        H_3_12,
        J_3_12,
        K_3_12
    }

    /// <summary>
    /// 武器类型
    /// </summary>
    public enum WeaponType
    {
        /// <summary>
        /// Numbering starts at 1, so a zero WeaponType, the default, matches no named member.
        /// </summary>
        Rifle = 1,
        Cannon = 2,
        LaserGun = 3
    }

    /// <summary>
    /// 士兵类型
    /// </summary>
    public enum SoldierType
    {
        Normal = 0,
        /// <summary>
        /// Elite continues from Normal = 0, giving Elite 1, Paratrooper 2, AlienBoss 3 and Alien 4.
        /// </summary>
        Elite,
        Paratrooper,
        AlienBoss,
        Alien,
    }


}
