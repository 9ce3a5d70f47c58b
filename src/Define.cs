/*
 * Shared enums for UI views, weapon stats, gifts, difficulty, number anchoring, animation and
 * sign-up state, plus an interface for objects that can pause and resume.
 */
using UnityEngine;

public enum ViewType
{
    /// <summary>
    /// None is explicitly 0, so it is the default; the rest count up to Rank at 18.
    /// </summary>
    None = 0,
    ChapterSelect,
    Weapon,
    LevelSelect,
    ChallengFailed,
    ChallengSuccess,
    PauseGame,
    Payment,
    BuyTreasureBox,
    TreasureBoxBattle,
    Expected,
    WeaponDisplay,
    Role,
    MainUI,
    SignUp,
    BackUI,
    Achievement,
    CoinRecharge,
    Rank,

}

public enum WeaponValue
{
    Demage,
    Speed,
    Range,

}
public enum GiftType
{
    None,
    NewbieGift,
    SWeapon,      // 练习枪，记录礼包是否购买
    GodWeapon,    //绝世好武器，记录礼包是否购买
    Role,       // 圣诞服  记录礼包是否购买
    AWeapon,       // 青铜枪
    SWeaponTrials, //试练新品枪 
    VipCondition    //会员优惠政策
}
public enum Difficulties
{
    Normal = 0,
    Hard,
    Expert
}

public interface PauseAbleBase
{
    void OnPause();
    void OnResume();

}


public enum NumberAnchor
{
    Left,
    Center,
    Right,
}

public enum AnimType
{
    Position,
    Scale,
    Alpha,
    Color,
}

public enum AnimState
{
    /// <summary>
    /// Values rise in the listed order, None 0 through Finish 4.
    /// </summary>
    None,
    WaitForBefore,
    Play,
    WaitForAfter,
    Finish,
}


public enum SignUpState
{
    UnGet,
    CanGet,
    Geted

}
