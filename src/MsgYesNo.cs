/*
 * Show stores the yes callback and sets the question text from the ShowType. Yes hides the box and
 * runs the callback, and No only closes it.
 */
using System;
using UnityEngine;

/// <summary>
/// 是/否 询问框：是 执行回调并关闭，否 只关闭。
/// </summary>
public class MsgYesNo : MsgBoxBase
{
    public enum ShowType
    {
        ShortOfStar,
    }

    public UILabel Content;

    protected Action OnYes;

    public void Show(ShowType type, Action onYes)
    {
        OnYes = onYes;
        switch (type)
        {
            case ShowType.ShortOfStar:
                Content.text = "星星不足，是否去关卡中获得更多星星？";
                break;
        }
        ShowBox();
    }

    public void OnYesClick()
    {
        // Yes hides the box directly rather than through OnCloseClick.
        gameObject.SetActive(false);
        if (OnYes != null)
        {
            OnYes();
        }
    }

    public void OnNoClick()
    {
        OnCloseClick();
    }
}
