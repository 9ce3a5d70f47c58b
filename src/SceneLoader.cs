using UnityEngine;
using AutoGenerator;

/// <summary>
/// Scene flow: FirstLoad (scene 0) -> MainMenu -> Loading -> the level's scene named by its
/// SceneCfgData (M_001 ...) -> MainMenu. Survives scene loads and keeps the prepared battle.
/// </summary>
public class SceneLoader : MonoBehaviour
{
    public const string MainMenuScene = "MainMenu";
    public const string LoadingScene = "Loading";

    /// <summary>
    /// The player's HP when the battle starts; the battle HP bar shows Hp as a share of it.
    /// </summary>
    public static float PlayerInitHp = 1;

    public int CurrentChaper;
    public int CurrentLevel;

    /// <summary>
    /// Back in the main menu, reopen the chapter and level select instead of the main UI.
    /// </summary>
    public bool KeepLevelSelectShow;

    /// <summary>
    /// The prepared battle's row, found by chapter, level and difficulty.
    /// </summary>
    public SceneCfgData CurrentCfgData;

    /// <summary>
    /// The battle scene's load, followed by the loading screen's slider; null when none runs.
    /// </summary>
    public AsyncOperation CurrOperation;

    #region singlton

    protected static SceneLoader _inst = null;

    public static SceneLoader Instance
    {
        get
        {
            if (_inst == null)
            {
                GameObject go = new GameObject("__SceneLoader");
                DontDestroyOnLoad(go);
                _inst = go.AddComponent<SceneLoader>();
            }
            return _inst;
        }
    }
    #endregion

    /// <summary>
    /// Loads the main menu; keepLevelSelectShow reopens the level select there.
    /// </summary>
    public void GotoMainMenu(bool keepLevelSelectShow)
    {
        KeepLevelSelectShow = keepLevelSelectShow;
        CurrOperation = null;
        ResourceRecycler.Instance.ClearAllModelAndEff();
        Application.LoadLevel(MainMenuScene);
    }

    /// <summary>
    /// Keeps the level to play and goes to the loading screen, which then loads the level's scene.
    /// keepLevelSelectShow is kept for the return to the main menu.
    /// </summary>
    public void PrepareBattle(int chapter, int level, Difficulties difficulty, bool keepLevelSelectShow)
    {
        var cfg = DatabaseExporter.DataBaseManager.Instance.SceneCfgDataRecords.Find(
            tmp => tmp.Chapter == chapter && tmp.Level == level && tmp.Difficulty == difficulty);
        if (cfg == null)
        {
            Debug.LogError("no scene config for chapter " + chapter + " level " + level + " " + difficulty);
            return;
        }
        CurrentChaper = chapter;
        CurrentLevel = level;
        CurrentCfgData = cfg;
        KeepLevelSelectShow = keepLevelSelectShow;
        CurrOperation = null;
        ResourceRecycler.Instance.ClearAllModelAndEff();
        Application.LoadLevel(LoadingScene);
    }

    /// <summary>
    /// Called by the loading screen: starts loading the prepared level's scene in the background.
    /// </summary>
    public void LoadBattleScene()
    {
        // 战斗开始时满血，血条以此为总量
        Player.Instance.ResetHp();
        PlayerInitHp = Player.Instance.Hp;
        CurrOperation = Application.LoadLevelAsync(CurrentCfgData.SceneName);
    }
}
