/*
 * Saves a leaderboard entry (rank, score, icon number and display name) under keys named after the
 * SerializeType members.
 */
using UnityEngine;
using System;

/// <summary>
/// 排行榜是一项特别的存档，因为他取决于其他人，所以要更新服务器的数据  
/// </summary>
public class RankArchive : SerializeAble
{
    protected enum SerializeType
    {
        Rank,
        Score,
        Icon,
        Name,
    }

    protected static readonly string[] SerializeKeys = Enum.GetNames(typeof(SerializeType));

    public int Rank;

    public int Score;

    /// <summary>
    /// Starts empty, not null.
    /// </summary>
    public string Name = string.Empty;

    public int Icon;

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
    /// Unknown keys are ignored. Unboxing expects an int for Rank, Score and Icon and a string for
    /// Name, and throws InvalidCastException otherwise.
    /// </summary>
    protected void SetParam1(string key, object value, int version)
    {
        if(key == SerializeKeys[(int)SerializeType.Rank])
        {
            Rank = (int)value;
        }
        if(key == SerializeKeys[(int)SerializeType.Score])
        {
            Score = (int)value;
        }
        if(key == SerializeKeys[(int)SerializeType.Name])
        {
            Name = (string)value;
        }
        if(key == SerializeKeys[(int)SerializeType.Icon])
        {
            Icon = (int)value;
        }
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.Rank])
        {
            return Rank;
        }
        if (key == SerializeKeys[(int)SerializeType.Score])
        {
            return Score;
        }
        if (key == SerializeKeys[(int)SerializeType.Name])
        {
            return Name;
        }
        if (key == SerializeKeys[(int)SerializeType.Icon])
        {
            return Icon;
        }
        // Reading an unknown key throws, unlike SetParam1.
        throw new Exception("the key has not validate " + key);
    }
}
