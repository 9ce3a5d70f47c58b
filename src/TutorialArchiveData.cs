/*
 * Saves tutorial progress as a finished event ID and a finished node ID, both ints, under keys
 * named after the SerializeType members.
 */
using System;
using UnityEngine;

public class TutorialArchiveData : SerializeAble {

    protected enum SerializeType
    {
        TutorialFinishEventID,
        TutorialFinishNodeID,
    }

    /// <summary>
    /// Key order follows the enum, so adding a member adds a saved key that both SetParam1 and
    /// GetParam must also handle.
    /// </summary>
    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public override string[] Keys
    {
        get
        {
            return SerializeKeys;
        }
    }

    public override void SetParam(string key, object value, int version)
    {
        SetParam1(key, value, version);
    }

    /// <summary>
    /// Unknown keys are ignored, and a value that is not a boxed int throws InvalidCastException.
    /// </summary>
    protected void SetParam1(string key, object value, int version)
    {
        if(key == SerializeKeys[(int)SerializeType.TutorialFinishEventID])
        {
            TutorialFinishEventID = (int)value;
        }
        else if(key == SerializeKeys[(int)SerializeType.TutorialFinishNodeID])
        {
            TutorialFinishNodeID = (int)value;
        }
    }

    protected override object GetParam(string key)
    {
        if(key == SerializeKeys[(int)SerializeType.TutorialFinishEventID])
        {
            return TutorialFinishEventID;
        }
        if(key == SerializeKeys[(int)SerializeType.TutorialFinishNodeID])
        {
            return TutorialFinishNodeID;
        }

        // Reading an unknown key throws, so the key list and this method must stay in sync.
        throw new Exception("the key has not validate " + key);
    }

    public int TutorialFinishEventID;

    public int TutorialFinishNodeID;
}
