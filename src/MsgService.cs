using UnityEngine;

/// <summary>
/// Customer service box (the boot screen's GM button): the given text, or how to reach service.
/// </summary>
public class MsgService : MsgBoxBase
{
    public UILabel ContentLabel;

    private const string DefaultContent = "遇到问题或充值未到账，请在游戏内联系客服，并提供您的设备与充值时间。";

    public void Show(string content)
    {
        ContentLabel.text = string.IsNullOrEmpty(content) ? DefaultContent : content;
        ShowBox();
    }

    public void OnOkClick()
    {
        OnCloseClick();
    }
}
