/*
 * Keeps daily battle-win and free-draw counters together with the timestamps used to decide when
 * they reset, saved under keys named after the SerializeType members.
 */
using System;
using UnityEngine;

public class TreasureBoxData : SerializeAble 
{
    protected enum SerializeType
    {
        LastBattleWinTimestamp,
        TodayWinBattleTimes,
        LastPrimeFreeTimestamp,
        PrimeFreeTimesleft,
    }

    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public long LastBattleWinTimestamp;

    public long LastPrimeFreeTimestamp;

    public int TodayWinBattleTimes;

    public int PrimeFreeTimesleft;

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
    /// Keys are tested with separate ifs. Since the names differ, at most one field changes per
    /// call, and unknown keys are ignored.
    /// </summary>
    protected void SetParam1(string key, object value, int version)
    {
        if(key == SerializeKeys[(int)SerializeType.LastBattleWinTimestamp])
        {
            LastBattleWinTimestamp = (long)value;
        }
        
        if(key == SerializeKeys[(int)SerializeType.LastPrimeFreeTimestamp])
        {
            LastPrimeFreeTimestamp = (long)value;
        }
        
        if(key == SerializeKeys[(int)SerializeType.TodayWinBattleTimes])
        {
            TodayWinBattleTimes = (int)value;
        }

        if(key == SerializeKeys[(int)SerializeType.PrimeFreeTimesleft])
        {
            PrimeFreeTimesleft = (int)value;
        }
    }

    protected override object GetParam(string key)
    {
        if(key == SerializeKeys[(int)SerializeType.LastBattleWinTimestamp])
        { 
            return LastBattleWinTimestamp;
        }
        if(key == SerializeKeys[(int)SerializeType.LastPrimeFreeTimestamp])
        { 
            return LastPrimeFreeTimestamp;
        }
        if(key == SerializeKeys[(int)SerializeType.TodayWinBattleTimes])
        { 
            return TodayWinBattleTimes;
        }
        if(key == SerializeKeys[(int)SerializeType.PrimeFreeTimesleft])
        {
            return PrimeFreeTimesleft;
        }

        // Unknown keys throw on read.
        throw new Exception("the key has not validate " + key);
    }

    /// <summary>
    /// 验证免费抽取剩余
    /// </summary>
    public void CheckFreeLeftInfo()
    {
        if(!GameTimer.IsSameDay(LastPrimeFreeTimestamp, GameTimer.SystemNowTimeStamp))
        {
            // Refills to 5 when LastPrimeFreeTimestamp is not today. The timestamp itself is left
            // unchanged here, so the refill repeats on any later call until that timestamp is
            // moved to the current day.
            PrimeFreeTimesleft = 5;
        }
    }

    /// <summary>
    /// 验证今日战斗胜利
    /// </summary>
    public void CheckTodayWinBattle()
    {
        // On a new day the counter restarts at 0 and the timestamp moves to now, so later calls on
        // the same day keep the count.
        if(!GameTimer.IsSameDay(LastBattleWinTimestamp, GameTimer.SystemNowTimeStamp))
        {
            LastBattleWinTimestamp = GameTimer.SystemNowTimeStamp;
            TodayWinBattleTimes = 0;
        }
    }
}
