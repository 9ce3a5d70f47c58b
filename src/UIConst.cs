/// <summary>
/// Names of the UI prefabs: base views under Resources UI/MainBase/, backgrounds under UI/MainBg/.
/// UIFirstLoadManager loads them all; UIMainMenuManager makes the AtAwake ones in Awake and the
/// rest in createOtherUIObj. Base and background names share one cache, so they must differ.
/// </summary>
public class UIConst
{
    /// <summary>
    /// One prefab per view the main menu registers. ViewRole and ViewWeapon come before the "Role"
    /// and "Weapon" backgrounds are made, since those are handed to them.
    /// "UIWeapon(3D)" carries ViewWeaponDisplay and keeps its own 3D root.
    /// </summary>
    public static string[] allBase = new string[]
    {
        "ViewMainUI",
        "ViewBackUI",
        "ViewChapterSelect",
        "ViewLevelSelect",
        "ViewRole",
        "ViewWeapon",
        "UIWeapon(3D)",
        "ViewAchievement",
        "ViewBuyTreasureBox",
        "ViewCoinRecharge",
        "ViewRank",
        "ViewSignUp",
    };

    /// <summary>
    /// 角色和武器界面的背景
    /// </summary>
    public static string[] allBg = new string[]
    {
        "Role",
        "Weapon",
    };

    /// <summary>
    /// What the first screen needs: the main UI, the back bar and the chapter and level select
    /// (reopened on the way back from a battle).
    /// </summary>
    public static string[] createBaseAtAwake = new string[]
    {
        "ViewMainUI",
        "ViewBackUI",
        "ViewChapterSelect",
        "ViewLevelSelect",
    };

    /// <summary>
    /// The backgrounds belong to the role and weapon views, made later with createOtherUIObj.
    /// </summary>
    public static string[] createBgAtAwake = new string[0];
}
