using UnityEngine;

/// <summary>
/// 弹簧式旋转：每帧把物体的本地旋转拉向目标角度，到达后停用。
/// </summary>
public class SpringRotate : MonoBehaviour
{
    /// <summary>
    /// Target local euler angles.
    /// </summary>
    public Vector3 target = Vector3.zero;
    public float strength = 10f;

    Transform mTrans;

    void Start()
    {
        mTrans = transform;
    }

    void Update()
    {
        float dt = RealTime.deltaTime;
        Vector3 current = mTrans.localEulerAngles;
        // Share of the remaining angle covered this frame, as a spring with this strength.
        float t = 1f - NGUIMath.SpringLerp(1f, 0f, strength, dt);
        Vector3 next = new Vector3(
            Mathf.LerpAngle(current.x, target.x, t),
            Mathf.LerpAngle(current.y, target.y, t),
            Mathf.LerpAngle(current.z, target.z, t));

        if (Mathf.Abs(Mathf.DeltaAngle(next.x, target.x)) < 0.01f
            && Mathf.Abs(Mathf.DeltaAngle(next.y, target.y)) < 0.01f
            && Mathf.Abs(Mathf.DeltaAngle(next.z, target.z)) < 0.01f)
        {
            next = target;
            enabled = false;
        }
        mTrans.localEulerAngles = next;
    }

    /// <summary>
    /// Starts (or retargets) the spring on the object.
    /// </summary>
    public static SpringRotate Begin(GameObject go, Vector3 rotation, float strength)
    {
        SpringRotate sp = go.GetComponent<SpringRotate>();
        if (sp == null) sp = go.AddComponent<SpringRotate>();
        sp.target = rotation;
        sp.strength = strength;
        sp.enabled = true;
        return sp;
    }
}
