/*
 * Holds a MsgMoney.ChargeType and a count as a keyed archive record, saving the type by its enum
 * name.
 */
using UnityEngine;
using System;

public class PaymentHistory : SerializeAble 
{
    protected enum SerializeType
    {
        Type,
        Times,
    }

    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

	public MsgMoney.ChargeType Type;
	
	public int Times;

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

    protected void SetParam1(string key, object value, int version)
    {
        if (key == SerializeKeys[(int)SerializeType.Type])
        {
            // Type is read back from its name with Enum.Parse, which throws for a name that
            // ChargeType no longer has.
            Type = (MsgMoney.ChargeType)System.Enum.Parse(typeof(MsgMoney.ChargeType), (string)value);
        }
        else if (key == SerializeKeys[(int)SerializeType.Times])
        {
            Times = (int)value;
        }
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.Type])
        {
            // Saving the name rather than the number keeps the stored value valid if the enum's
            // numeric values change.
            return Type.ToString();
        }
        if (key == SerializeKeys[(int)SerializeType.Times])
        {
            return Times;
        }
        // Unknown keys throw on read but are ignored by SetParam1.
        throw new Exception("the key is not in the archieve " + key);
    }
}
