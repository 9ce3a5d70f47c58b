using UnityEngine;
namespace AutoGenerator
{
    /// <summary>
    /// 武器ID
    /// </summary>
    public enum WeaponID
    {
        /// <summary>
        /// 步枪
        /// </summary>
        R1,
        /// <summary>
        /// The families take consecutive blocks of five: R1-R5 are 0-4, C1-C5 are 5-9, and L1-L5
        /// are 10-14. Adding a rifle here would shift every cannon and laser ID.
        /// </summary>
        R2,
        R3,
        R4,
        R5,
        /// <summary>
        /// 火炮
        /// </summary>
        C1,
        C2,
        C3,
        C4,
        C5,
        /// <summary>
        /// 激光
        /// </summary>

        L1,
        /// <summary>
        /// L1 is 10, because it follows the ten rifle and cannon members.
        /// </summary>
        L2,
        L3,
        L4,
        L5,
    }

    /// <summary>
    /// 武器品质
    /// </summary>
    public enum WeaponQuality
    {
        /// <summary>
        /// //绿色
        /// </summary>
        Green,

        /// <summary>
        /// 蓝色
        /// </summary>
        Blue,

        /// <summary>
        /// 紫色
        /// </summary>
        Purple,

        /// <summary>
        /// 红色
        /// </summary>
        Red,

        /// <summary>
        /// 橙色
        /// </summary>
        Orange
    }
}
