using UnityEngine;

/// <summary>
/// 带延伸段的进度条：value 是当前值，extendValue 是接在后面的增量（例如下一级的加成）。
/// </summary>
public class UIProgressBarExtend : UIProgressBar
{
    /// <summary>
    /// Drawn behind the bar, filled to value + extendValue.
    /// </summary>
    public UISprite ExtendSprite;

    float mExtend;

    public override float value
    {
        get { return base.value; }
        set
        {
            base.value = value;
            // The extension never runs past the end of the bar.
            mExtend = Mathf.Min(mExtend, 1f - base.value);
            Refresh();
        }
    }

    public float extendValue
    {
        get { return mExtend; }
        set
        {
            mExtend = Mathf.Clamp(value, 0f, 1f - base.value);
            Refresh();
        }
    }

    void Refresh()
    {
        ExtendSprite.fillAmount = base.value + mExtend;
    }
}
