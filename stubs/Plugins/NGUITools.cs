// Stand-in for NGUI: the helpers the scripts call (NGUITools, NGUIMath, RealTime, BetterList, Spin).
using System.Collections.Generic;
using UnityEngine;

public static class NGUITools
{
    /// <summary>The first T on the object or on one of its parents, or null.</summary>
    public static T FindInParents<T>(Transform trans) where T : Component
    {
        for (Transform t = trans; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null) return comp;
        }
        return null;
    }

    public static T FindInParents<T>(GameObject go) where T : Component
    {
        return go == null ? null : FindInParents<T>(go.transform);
    }

    public static bool GetActive(GameObject go)
    {
        return go != null && go.activeInHierarchy;
    }
}

public static class NGUIMath
{
    /// <summary>Moves from toward to as a spring of that strength would over deltaTime seconds;
    /// the result does not depend on how the time is split into frames.</summary>
    public static float SpringLerp(float from, float to, float strength, float deltaTime)
    {
        return to + (from - to) * System.MathF.Exp(-strength * deltaTime);
    }

    /// <summary>Damps velocity over deltaTime seconds and returns the distance it covered meanwhile
    /// (the velocity decays as exp(-strength t)).</summary>
    public static Vector2 SpringDampen(ref Vector2 velocity, float strength, float deltaTime)
    {
        if (strength <= 0f) return velocity * deltaTime;
        float keep = System.MathF.Exp(-strength * deltaTime);
        Vector2 moved = velocity * ((1f - keep) / strength);
        velocity = velocity * keep;
        return moved;
    }
}

/// <summary>Frame time that ignores the time scale.</summary>
public static class RealTime
{
    public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}

public class BetterList<T> : List<T>
{
}

/// <summary>Turns its object about its own axes each frame.</summary>
public class Spin : MonoBehaviour
{
    public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);

    protected void Update()
    {
        transform.Rotate(rotationsPerSecond * (360f * Time.deltaTime), Space.Self);
    }
}
