/*
 * Saves a role's ID and level as two int values under keys named after the SerializeType members.
 */
using System;
using UnityEngine;

public class RoleArchiveData : SerializeAble
{
    protected enum SerializeType
    {
        RoleID,
        Level,
    }

    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public override string[] Keys
    {
        get
        {
            return SerializeKeys;
        }
    }

    /// <summary>
    /// Sets the fields directly rather than through a SetParam1 helper. Unknown keys are ignored,
    /// and values that are not boxed ints throw on unboxing.
    /// </summary>
    public override void SetParam(string key, object value, int version)
    {
        if(key == SerializeKeys[(int)SerializeType.RoleID])
        {
            RoleID = (int)value;
        }
        else if(key == SerializeKeys[(int)SerializeType.Level])
        {
            Level = (int)value;
        }
    }

    protected override object GetParam(string key)
    {
        if(key == SerializeKeys[(int)SerializeType.RoleID])
        {
            return RoleID;
        }
        if(key == SerializeKeys[(int)SerializeType.Level])
        {
            return Level;
        }

        // Unknown keys throw on read.
        throw new Exception("the key has not validate " + key);
    }

    public int RoleID;
    public int Level;
}
