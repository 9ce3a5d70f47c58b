using UnityEngine;

/// <summary>
/// The pause screen of a battle: the game timer is stopped while it shows (UIBattleManager pauses
/// before showing it); resume goes on.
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
}
