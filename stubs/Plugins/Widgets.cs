// Stand-in for NGUI: the widgets the scripts fill (labels, sprites, textures, bars, sliders, panels).
using UnityEngine;

/// <summary>A drawn UI element: keeps its depth and colour (alpha is the colour's a).</summary>
public class UIWidget : MonoBehaviour
{
    public int depth;
    public Color color = Color.white;

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public string spriteName = "";
    float mFill = 1f;

    /// <summary>Share of the sprite drawn, 0..1.</summary>
    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
}

/// <summary>A bar whose value runs from 0 (empty) to 1 (full); values outside are clamped.</summary>
public class UIProgressBar : MonoBehaviour
{
    float mValue;

    public virtual float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }
}

public class UISlider : UIProgressBar
{
}

/// <summary>Holds widgets; nothing is drawn here, so Refresh has nothing to rebuild.</summary>
public class UIPanel : MonoBehaviour
{
    public void Refresh()
    {
    }
}
