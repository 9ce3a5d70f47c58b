using UnityEngine;

/// <summary>
/// The won level after the reward chest: its name, the stars won and the coins picked up; OK goes
/// back to the level select.
/// </summary>
public class ViewChallengSuccess : ViewBase
{
    public UILabel LevelName;
    public UILabel CoinCount;
    public UISprite[] Stars;

    public override ViewType TypeDefine
    {
        get { return ViewType.ChallengSuccess; }
    }

    public void Show()
    {
        ShowView();
        LevelName.text = SceneLoader.Instance.CurrentChaper + "-" + SceneLoader.Instance.CurrentLevel;
        CoinCount.text = EnemyController.Instance.DropCoin.ToString();
        int stars = EnemyController.Instance.Stars;
        for (int i = 0; i < Stars.Length; i++)
        {
            Stars[i].spriteName = i < stars ? "Star_On" : "Star_Off";
        }
        AudioManager.Instance.PlayClip("win_01", AudioManager.AudioType.sfx, false);
    }

    public void OnOkClick()
    {
        CloseView();
        EnemyController.Instance.BackToLevelSelect();
    }
}
