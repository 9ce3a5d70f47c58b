using UnityEngine;

/// <summary>
/// The short "head shot" box of the battle screen; it closes itself after a moment.
/// </summary>
public class MsgHeadHit : MsgBoxBase
{
    private const float ShowTime = 1f;

    public UILabel Content;

    public void Show(string text)
    {
        Content.text = string.IsNullOrEmpty(text) ? "爆头！" : text;
        ShowBox();
        CancelInvoke("OnCloseClick");
        Invoke("OnCloseClick", ShowTime);
    }
}
