// Stand-in for NGUI: UITweener and the tweens the scripts start (position, scale, rotation, alpha).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Moves a value from `from` to `to` over duration seconds of game time, after delay
/// seconds. Once ends at the end, disables itself and runs onFinished; PingPong turns back at
/// each end.</summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Method { Linear, EaseIn, EaseOut, EaseInOut, BounceOut }
    public enum Style { Once, PingPong }

    public Method method = Method.Linear;
    public Style style = Style.Once;
    /// <summary>Maps the eased factor again; null or keyless leaves it as is.</summary>
    public AnimationCurve animationCurve;
    public float duration = 1f;
    public float delay;
    public List<EventDelegate> onFinished = new List<EventDelegate>();

    float mFactor;
    float mDirection = 1f;
    float mWaited;

    /// <summary>Gets the T on go (adding one if there is none), rewinds it to the start of a
    /// forward run of that duration and enables it. from, to and the rest stay as they were.</summary>
    public static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T comp = go.GetComponent<T>();
        if (comp == null) comp = go.AddComponent<T>();
        comp.duration = duration;
        comp.mDirection = 1f;
        comp.ResetToBeginning();
        comp.enabled = true;
        return comp;
    }

    /// <summary>Rewinds to the start of the current direction and restarts the delay.</summary>
    public void ResetToBeginning()
    {
        mFactor = mDirection > 0f ? 0f : 1f;
        mWaited = 0f;
    }

    protected void Update()
    {
        float dt = Time.deltaTime;
        if (mWaited < delay) { mWaited += dt; return; }

        mFactor += mDirection * (duration > 0f ? dt / duration : 1f);
        bool finished = false;
        if (style == Style.Once)
        {
            finished = mDirection > 0f ? mFactor >= 1f : mFactor <= 0f;
        }
        else
        {
            if (mFactor > 1f) { mFactor = 2f - mFactor; mDirection = -mDirection; }
            else if (mFactor < 0f) { mFactor = -mFactor; mDirection = -mDirection; }
        }
        mFactor = Mathf.Clamp01(mFactor);
        Sample(mFactor, finished);

        if (finished)
        {
            // Disabled before the callbacks, so one that starts this tween again keeps it running.
            enabled = false;
            EventDelegate.Execute(onFinished);
        }
    }

    /// <summary>Sets the value for that factor, eased by method and then mapped by the curve.</summary>
    public void Sample(float factor, bool isFinished)
    {
        float f = Ease(method, Mathf.Clamp01(factor));
        if (animationCurve != null && animationCurve.length > 0) f = animationCurve.Evaluate(f);
        OnUpdate(f, isFinished);
    }

    static float Ease(Method m, float f)
    {
        switch (m)
        {
            case Method.EaseIn: return f * f;
            case Method.EaseOut: return 1f - (1f - f) * (1f - f);
            case Method.EaseInOut: return f < 0.5f ? 2f * f * f : 1f - 2f * (1f - f) * (1f - f);
            case Method.BounceOut: return Bounce(f);
            default: return f;
        }
    }

    /// <summary>A ball dropped from 1 landing at 1 with three shrinking rebounds.</summary>
    static float Bounce(float f)
    {
        const float k = 7.5625f;
        if (f < 1f / 2.75f) return k * f * f;
        if (f < 2f / 2.75f) { f -= 1.5f / 2.75f; return k * f * f + 0.75f; }
        if (f < 2.5f / 2.75f) { f -= 2.25f / 2.75f; return k * f * f + 0.9375f; }
        f -= 2.625f / 2.75f;
        return k * f * f + 0.984375f;
    }

    /// <summary>Sets the tweened value for the eased factor (0 = from, 1 = to; may go beyond).</summary>
    protected abstract void OnUpdate(float factor, bool isFinished);
}

/// <summary>Tweens transform.localPosition.</summary>
public class TweenPosition : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }
}

/// <summary>Tweens transform.localScale.</summary>
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one;
    public Vector3 to = Vector3.one;

    public Vector3 value
    {
        get { return transform.localScale; }
        set { transform.localScale = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }
}

/// <summary>Tweens transform.localRotation between two sets of Euler angles (degrees).</summary>
public class TweenRotation : UITweener
{
    public Vector3 from;
    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = Quaternion.Euler(from + (to - from) * factor); }
}

/// <summary>Tweens the alpha of the UIWidget on the same object.</summary>
public class TweenAlpha : UITweener
{
    public float from = 1f;
    public float to = 1f;
    UIWidget mWidget;

    public float value
    {
        get { return Widget != null ? Widget.alpha : 1f; }
        set { if (Widget != null) Widget.alpha = value; }
    }

    UIWidget Widget
    {
        get { if (mWidget == null) mWidget = GetComponent<UIWidget>(); return mWidget; }
    }

    protected override void OnUpdate(float factor, bool isFinished) { value = from + (to - from) * factor; }
}
