// Stand-in for NGUI: UIButton, a clickable that shows its state on its sprite and runs onClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
    /// <summary>The button whose onClick is running, null outside a click.</summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string pressedSprite = "";
    public string disabledSprite = "";
    string mNormal = "";
    bool mEnabled = true;

    /// <summary>Sprite shown while enabled; taken from the button's own sprite if not set.</summary>
    public string normalSprite
    {
        get { return mNormal; }
        set { mNormal = value; if (mEnabled) ShowSprite(mNormal); }
    }

    /// <summary>A disabled button ignores clicks and shows disabledSprite.</summary>
    public bool isEnabled
    {
        get { return mEnabled; }
        set { mEnabled = value; ShowSprite(value ? mNormal : disabledSprite); }
    }

    protected void Awake()
    {
        UISprite sprite = GetComponent<UISprite>();
        if (string.IsNullOrEmpty(mNormal) && sprite != null) mNormal = sprite.spriteName;
    }

    void ShowSprite(string name)
    {
        UISprite sprite = GetComponent<UISprite>();
        if (sprite != null && !string.IsNullOrEmpty(name)) sprite.spriteName = name;
    }

    /// <summary>The click message: runs onClick with current set to this button.</summary>
    protected void OnClick()
    {
        if (!mEnabled) return;
        UIButton previous = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = previous;
    }
}
