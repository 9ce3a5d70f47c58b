using UnityEngine;
using AutoGenerator;

/// <summary>
/// Back bar over chapter and level select: the coin count and a back button that leaves the level
/// list first, then returns to the main UI.
/// </summary>
public class ViewBackUI : ViewBase
{
    public UILabel Coin;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.BackUI;
        }
    }

    /// <summary>
    /// checkTutorial is set when the player comes from the main UI's battle button, where a
    /// tutorial may wait for the chapter select.
    /// </summary>
    public void Show(bool checkTutorial)
    {
        ShowView();
        RefreshCoin();
        if (checkTutorial)
        {
            NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.ShowSelectChapter);
        }
    }

    public void RefreshCoin()
    {
        Coin.text = Player.Instance.Coin.ToString();
    }

    public void OnBackClicked()
    {
        if (UIMainMenuManager.Instance.IsAnimationUnFinished())
        {
            return;
        }
        var levelSelect = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect);
        if (levelSelect.IsVisible())
        {
            levelSelect.CloseView();
            return;
        }
        // The main UI shows over the chapter select and closes this bar itself.
        UIMainMenuManager.Instance.ShowMainUI();
    }
}
