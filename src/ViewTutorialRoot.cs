/*
 * Holds the scene-wide tutorial root. Awake registers the instance, OnDestroy clears it only if it
 * is still the same one, and TargetDictionary maps each NodeCheckTarget to the TutorialTarget that
 * ViewMainUI registers.
 */
using UnityEngine;
using AutoGenerator;
using System.Collections.Generic;

public class ViewTutorialRoot : MonoBehaviour
{
    public Dictionary<NodeCheckTarget, TutorialTarget> TargetDictionary = new Dictionary<NodeCheckTarget, TutorialTarget>();
    protected static ViewTutorialRoot _Instance = null;
    public static ViewTutorialRoot Instance
    {
        get
        {
            return _Instance;
        }
    }

    protected void Awake()
    {
        _Instance = this;
    }
    protected void OnDestroy()
    {
        if (_Instance == this)
        {
            _Instance = null;
        }
    }
}
