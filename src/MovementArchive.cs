/*
 * Tracks a regenerating stamina pool: one point accrues for every 30 minutes after
 * RestoreTimestamp, up to MaxMovement, plus a separate OverflowMovement pool that can exceed the
 * cap. Spending and buying shift RestoreTimestamp by tick amounts rather than storing a count. A
 * daily purchase counter is reset through CheckBuyTimes. Fields are saved under string keys named
 * after the SerializeType members.
 */
using UnityEngine;
using System;

public class MovementArchive : SerializeAble 
{
    protected enum SerializeType
    {
        RestoreTimestamp,
        LastBuyTimeStamp,
        TodayBuyTimes,
        OverflowMovement,
    }

    /// <summary>
    /// Keys are the enum member names, so renaming a member changes the saved key, and indexing by
    /// (int) relies on the names coming back in declaration order.
    /// </summary>
    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public int CurrentMovement
    {
        get
        {
            // Example: 95 minutes since RestoreTimestamp give 3 points, while 400 minutes give 13,
            // which is clamped to 10 before overflow is added on top.
            return Mathf.Clamp(GetMovementFromTime(), 0, MaxMovement) + OverflowMovement;
        }
    }

    protected int GetMovementFromTime()
    {
        return GameTimer.TimeSpanMinites(GameTimer.SystemNowTimeStamp, RestoreTimestamp) / 30;
    }

    public int MaxMovement
    {
        get
        {
            return 10;
        }
    }

    /// <summary>
    /// Converts move half-hours to ticks: 2 points are 60 minutes, which is 36,000,000,000 ticks.
    /// </summary>
    protected static long ConvertMovementToTicks(int move)
    {
        return new TimeSpan(0, 0, 30 * move, 0).Ticks;
    }

    /// <summary>
    /// 使用体力
    /// </summary>
    /// <param name="move"></param>
    public void UseMovement(int move)
    {
        // Overflow is spent first. If it covers the cost, the timed pool is untouched; otherwise
        // overflow is emptied and only the remainder comes from time, so overflow 3 and a cost of
        // 5 leave 2.
        if(move <= OverflowMovement)
        {
            OverflowMovement -= move;
            return;
        }
        else
        {
            move -= OverflowMovement;
            OverflowMovement = 0;
        }
        
        int realMovement = GetMovementFromTime();
        // A timed count above the cap is first cut down to the cap, with the timestamp set so that
        // MaxMovement - move points have accrued now. Otherwise, moving the timestamp forward by
        // move half-hours removes move points.
        if(realMovement > MaxMovement)
        {
            RestoreTimestamp = GameTimer.SystemNowTimeStamp - ConvertMovementToTicks(MaxMovement - move);
        }
        else
        {
            RestoreTimestamp = RestoreTimestamp + ConvertMovementToTicks(move);
        }
    }

    /// <summary>
    /// 买体力需要先调用CheckBuyTimes
    /// </summary>
    /// <param name="move"></param>
    public void BuyMovement(int move)
    {
        int realMovement = GetMovementFromTime();
        if (realMovement > MaxMovement)
        {
            realMovement = MaxMovement;
        }

        // Example: 8 timed points plus 5 bought reach the cap, so 3 go to overflow and the
        // timestamp is set to exactly 10 accrued points. Buying 1 instead just moves the timestamp
        // back 30 minutes.
        if (realMovement + move >= MaxMovement)
        {
            OverflowMovement += (realMovement + move) - MaxMovement;
            RestoreTimestamp = GameTimer.SystemNowTimeStamp - ConvertMovementToTicks(MaxMovement);
        }
        else
        {
            RestoreTimestamp = RestoreTimestamp - ConvertMovementToTicks(move);
        }
    }

    public long RestoreTimestamp;

    public long LastBuyTimeStamp;

    public int TodayBuyTimes;

    public int OverflowMovement;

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
        // Values are unboxed to their exact type, so a boxed int under a timestamp key throws
        // InvalidCastException; unknown keys are ignored.
        if (key == SerializeKeys[(int)SerializeType.RestoreTimestamp])
        {
            RestoreTimestamp = (long)value;
            return;
        }

        if(key == SerializeKeys[(int)SerializeType.LastBuyTimeStamp])
        {
            LastBuyTimeStamp = (long)value;
            return;
        }

        if(key == SerializeKeys[(int)SerializeType.TodayBuyTimes])
        {
            TodayBuyTimes = (int)value;
            return;
        }

        if(key == SerializeKeys[(int)SerializeType.OverflowMovement])
        {
            OverflowMovement = (int)value;
            return;
        }
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.RestoreTimestamp])
        {
            return RestoreTimestamp;
        }
        if(key == SerializeKeys[(int)SerializeType.LastBuyTimeStamp])
        {
            return LastBuyTimeStamp;
        }
        if(key == SerializeKeys[(int)SerializeType.TodayBuyTimes])
        {
            return TodayBuyTimes;
        }
        if(key == SerializeKeys[(int)SerializeType.OverflowMovement])
        {
            return OverflowMovement;
        }
        // Reading an unknown key throws, unlike SetParam1, which ignores it.
        throw new Exception("the key has not validate " + key);
    }

    /// <summary>
    /// 检查当天买体力的次数
    /// </summary>
    public void CheckBuyTimes()
    {
        // Resets only on a new day; TodayBuyTimes is not incremented here.
        if(!GameTimer.IsSameDay(GameTimer.SystemNowTimeStamp, LastBuyTimeStamp))
        {
            LastBuyTimeStamp = GameTimer.SystemNowTimeStamp;
            TodayBuyTimes = 0;            
        }        
    }

    /// <summary>
    /// 获取下一次体力恢复的时间
    /// </summary>
    /// <returns></returns>
    public string GetNextRestoreTime()
    {
        double totalSeconds = GameTimer.TimeSpanSeconds(GameTimer.SystemNowTimeStamp, RestoreTimestamp);
        //半小时
        totalSeconds = 1800 - totalSeconds % 1800;

        // Example: 2000 seconds elapsed give 2000 % 1800 = 200, so 1600 seconds remain and "26:40"
        // is returned.
        return string.Format("{0}:{1}", Math.Floor(totalSeconds / 60).ToString("00"), Math.Floor(totalSeconds % 60).ToString("00"));
    }
}
