/*
 * Briefly enlarges the coin display whenever Begin is called. Over TotalTime (0.2 s) the scale
 * follows Curve times 1.15 and never drops below 1, so a curve peak of 1 gives 1.15. After that
 * the scale is held at 1.
 */
using UnityEngine;

/// <summary>
/// 金币增长时候的动画效果
/// </summary>
public class BattleCoinScaler : MonoBehaviour {
    public const float OriginScale = 0.15f;
    public const float TotalTime = 0.2f;

    private Transform _t;
    protected float TimePassed;
    protected float CurrScale;
    public AnimationCurve Curve;

    public float TotalScale = 1;

    public Transform CachedTrans {
        get {
            if (!_t)
                _t = transform;
            return _t;
        }
    }

    public void Begin() {
        TimePassed = 0;
        TotalScale = OriginScale;
    }

    void Update() {
        TimePassed += Time.deltaTime;
        if (TimePassed <= TotalTime) {
            CurrScale = Curve.Evaluate(TimePassed / TotalTime) * (1 + TotalScale);
            if (CurrScale < 1) CurrScale = 1;
            
            CachedTrans.localScale = Vector3.one * CurrScale;
        }
        else {
            CurrScale = 1;
            CachedTrans.localScale = Vector3.one;
            // Keeps the next pulse at the default size if Begin is not called again first.
            TotalScale = OriginScale; //reset
        }
    }
}
