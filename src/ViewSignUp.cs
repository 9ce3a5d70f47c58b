using UnityEngine;

/// <summary>
/// The daily VIP sign-up bonus, shown over the main UI with the bonus text that
/// Player.canGetVIPAward handed out.
/// </summary>
public class ViewSignUp : ViewBase
{
    public UILabel Bonus;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.SignUp;
        }
    }

    public void show(string bonus)
    {
        Bonus.text = bonus;
        ShowView();
        AudioManager.Instance.PlayClip("ui_01", AudioManager.AudioType.sfx, false);
    }

    public void OnOkClicked()
    {
        CloseView();
    }
}
