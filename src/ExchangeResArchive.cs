/*
 * Saves, for the crystal exchange and for the coin exchange, the last use time and the day's use
 * count. Values go through the SerializeAble key/value contract, and the enum member names serve
 * as the keys.
 */
using System;

public class ExchangeResArchive : SerializeAble
{
    protected enum SerializeType
    {
        LastCrystalTime,
        TodayCrystalTimes,
        LastCoinTime,
        TodayCoinTimes
    }
    protected static readonly string[] SerializeKeys = System.Enum.GetNames(typeof(SerializeType));

    /// <summary>
    /// SetParam1 unboxes the stored value straight to long or int, so a boxed value of any other
    /// numeric type throws InvalidCastException.
    /// </summary>
    public long LastCrystalTime;
    public int TodayCrystalTimes;
    public long LastCoinTime;
    public int TodayCoinTimes;

    
	public override string[] Keys
	{
		get { return SerializeKeys; }
	}

	public override void SetParam(string key, object value, int version)
	{
		SetParam1(key, value, version);
	}

    protected void SetParam1(string key, object value, int version)
    {
        // A key matching no member is skipped silently, while GetParam throws on it.
        if (key == SerializeKeys[(int)SerializeType.LastCoinTime])
        {
            LastCoinTime = (long)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.TodayCoinTimes])
        {
            TodayCoinTimes = (int)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.LastCrystalTime])
        {
            LastCrystalTime = (long)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.TodayCrystalTimes])
        {
            TodayCrystalTimes = (int)value;
        }
    }

	protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.LastCoinTime])
        {
            return LastCoinTime;
        }
        else if (key == SerializeKeys[(int)SerializeType.TodayCoinTimes])
        {
            return TodayCoinTimes;
        }
        else if (key == SerializeKeys[(int)SerializeType.LastCrystalTime])
        {
            return LastCrystalTime;
        }
        else if (key == SerializeKeys[(int)SerializeType.TodayCrystalTimes])
        {
            return TodayCrystalTimes;
        }
        throw new System.Exception("the key has not validate " + key);
    }
    
}
