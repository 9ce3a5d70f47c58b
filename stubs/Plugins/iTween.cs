// Stand-in for iTween: the Catmull-Rom path (iTween.CRSpline) and the path of nodes (iTweenPath).
using System.Collections.Generic;
using UnityEngine;

public class iTween
{
    /// <summary>A Catmull-Rom spline. The first and last points only shape the ends: the curve
    /// runs from pts[1] (t = 0) to pts[Length - 2] (t = 1), through every point between, each
    /// section taking an equal share of t. Needs at least four points.</summary>
    public class CRSpline
    {
        public Vector3[] pts;

        public CRSpline(params Vector3[] pts)
        {
            this.pts = (Vector3[])pts.Clone();
        }

        public Vector3 Interp(float t)
        {
            int sections = pts.Length - 3;
            t = Mathf.Clamp01(t);
            int i = Mathf.Min((int)(t * sections), sections - 1);
            float u = t * sections - i;
            Vector3 a = pts[i], b = pts[i + 1], c = pts[i + 2], d = pts[i + 3];
            return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                + (2f * a - 5f * b + 4f * c - d) * (u * u)
                + (-a + c) * u
                + 2f * b);
        }
    }
}

/// <summary>A named path of world-space nodes laid out in the editor.</summary>
public class iTweenPath : MonoBehaviour
{
    public List<Vector3> nodes = new List<Vector3>();

    public int nodeCount { get { return nodes.Count; } }
}
