/*
 * Enums for a node's animation, the target it checks and the condition that triggers it.
 */
using UnityEngine;
namespace AutoGenerator
{
    public enum NodeAnimationType
    {
        HorizontalSlideAnim,
        VerticalSlideAnim,
        ClickAnim,
        PoliceDogAnim,

    }
    public enum NodeCheckTarget
    {
        PingMu,
        RifleButton,
        RoleButton,
        ChangeGunButton,
        AoeButton,
        LevelIcon
    }
    public enum NodeTriggerCondition
    {
        /// <summary>
        /// PrevNodeFinish is 0, so default(NodeTriggerCondition) is PrevNodeFinish.
        /// </summary>
        PrevNodeFinish,
        UnlockAim,
        ToMainMenu,
        TwoLevelTwoWave,
        TwoLevelFourWave,
        ShowSelectChapter,
        ShowSelectLevel,
        VIPEnterLevel,
    }
}
