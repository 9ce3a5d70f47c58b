// Stand-in for NGUI: EventDelegate, a callback or a target+method pair kept in event lists.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
    public delegate void Callback();

    Callback mCallback;
    MonoBehaviour mTarget;
    string mMethodName;
    public bool oneShot;

    public EventDelegate(Callback callback) { mCallback = callback; }

    /// <summary>Calls the parameterless method of that name (any access) on target.</summary>
    public EventDelegate(MonoBehaviour target, string methodName) { mTarget = target; mMethodName = methodName; }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return;
        MethodInfo method = mTarget.GetType().GetMethod(mMethodName,
            BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
        if (method != null) method.Invoke(mTarget, null);
        else Debug.LogWarning("EventDelegate: no method " + mMethodName + " on " + mTarget.GetType().Name);
    }

    /// <summary>Runs each delegate still in the list; one-shot ones are removed before they run.</summary>
    public static void Execute(List<EventDelegate> list)
    {
        if (list == null) return;
        foreach (EventDelegate d in list.ToArray())
        {
            if (!list.Contains(d)) continue;
            if (d.oneShot) list.Remove(d);
            d.Execute();
        }
    }

    /// <summary>Adds the callback unless the list already holds it.</summary>
    public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot = false)
    {
        foreach (EventDelegate d in list)
            if (d.mCallback != null && d.mCallback.Equals(callback)) return d;
        EventDelegate added = new EventDelegate(callback);
        added.oneShot = oneShot;
        list.Add(added);
        return added;
    }
}
