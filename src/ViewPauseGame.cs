using UnityEngine;

/// <summary>
/// The pause screen of a battle: the game timer is stopped while it shows (UIBattleManager pauses
/// before showing it); resume goes on, restart plays the level again, quit goes back to the level
/// select.
/// </summary>
public class ViewPauseGame : ViewBase
{
    public override ViewType TypeDefine
    {
        get { return ViewType.PauseGame; }
    }

    public void Show()
    {
        ShowView();
    }

    public void OnResumeClick()
    {
        CloseView();
        GameTimer.Instance.OnResume();
    }

    public void OnRestartClick()
    {
        CloseView();
        GameTimer.Instance.OnResume();
        SceneLoader.Instance.PrepareBattle(SceneLoader.Instance.CurrentChaper, SceneLoader.Instance.CurrentLevel,
            SceneLoader.Instance.CurrentCfgData.Difficulty, false);
    }

    public void OnQuitClick()
    {
        CloseView();
        GameTimer.Instance.OnResume();
        EnemyController.Instance.BackToLevelSelect();
    }
}
