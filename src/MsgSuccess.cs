using UnityEngine;

/// <summary>
/// 成功提示框：解锁、升级成功后弹出，点确定关闭
/// </summary>
public class MsgSuccess : MsgBoxBase
{
    public UILabel Text;

    /// <summary>
    /// An empty text shows the plain success line.
    /// </summary>
    public void Show(string text)
    {
        Text.text = string.IsNullOrEmpty(text) ? "成功！" : text;
        ShowBox();
    }

    public void OnOkClick()
    {
        OnCloseClick();
    }
}
