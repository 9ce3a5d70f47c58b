/*
 * Moves a Target along a spline through an iTweenPath's nodes over TotalTime, with Curve remapping
 * elapsed time to progress, and can turn it to face its travel direction. Start builds the spline
 * and places the target at the start. Update advances it each frame until TotalTime is reached.
 * Pause, Resume and Reset control that run.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovePath : MonoBehaviour
{
    public enum TowardsControlType
    {
        None = 0,
        TowardsMoveFront = 1,
        TowardsUpMoveFront = 2,
        useIt = 3,
    }

    public Transform Target;

    public iTweenPath Path;

    public bool PlayOnAwake = true;
    public float TotalTime = 10f;
    public AnimationCurve Curve = new AnimationCurve(new Keyframe(0, 0, 0, 1f), new Keyframe(1f, 1f, 1f, 0));
    public TowardsControlType TowardsType;
    public iTween.CRSpline MoveLine;

    protected float TimePassed = 0f;
    protected Vector3 LastPostion;

    void Start()
    {
        if (Target == null)
        {
            Target = transform;
        }
        if (Path != null && MoveLine == null)
        {
            List<Vector3> posList = new List<Vector3>();
            posList.Capacity = Path.nodeCount + 2;
            posList.AddRange(Path.nodes);
            // Needs at least two nodes. Each end gets an extra point mirrored past the end node;
            // for example, nodes (0,0,0) and (1,0,0) add (-1,0,0) in front, giving the spline
            // control points beyond both ends.
            posList.Insert(0, posList[0] + (posList[0] - posList[1]));
            posList.Add(posList[posList.Count - 1] + (posList[posList.Count - 1] - posList[posList.Count - 2]));

            MoveLine = new iTween.CRSpline(posList.ToArray());
        }
        TimePassed = 0;
        // This runs even without a Path, so MoveLine must already be set when Path is missing.
        LastPostion = MoveLine.Interp(0f);
        Target.position = LastPostion;

        if (!PlayOnAwake)
        {
            enabled = false;
        }
    }

    void Update()
    {
        if (MoveLine != null && TimePassed < TotalTime)
        {
            TimePassed += GameTimer.Instance.DeltaTime;
            float time = Curve.Evaluate(TimePassed/TotalTime);
            // On the last frame TimePassed can pass TotalTime and push the ratio past 1; clamping
            // keeps Interp on the spline.
            time = Mathf.Clamp01(time);
            Vector3 newPos = MoveLine.Interp(time);
            Target.position = newPos;

            if (TowardsType != TowardsControlType.None)
            {
                Vector3 direction = newPos - LastPostion;
                // Steps under about 0.03 units are skipped, so LookAt never gets a near-zero
                // direction.
                if (direction.sqrMagnitude > 0.001f)
                {
                    // Zeroing y keeps the target level, turning it only around the vertical axis;
                    // useIt behaves like TowardsMoveFront here.
                    if (TowardsType == TowardsControlType.TowardsUpMoveFront)
                    {
                        direction.y = 0;
                    }
                    Vector3 lookAtPos = newPos + direction.normalized;
                    Target.LookAt(lookAtPos, Vector3.up);
                }
            }
            LastPostion = newPos;
        }
    }

    public void Pause()
    {
        enabled = false;
    }

    public void Resume()
    {
        enabled = true;
    }

    public void Reset()
    {
        TimePassed = 0;
    }

    public bool IsMoveFinished()
    {
        return TimePassed >= TotalTime;
    }
}
