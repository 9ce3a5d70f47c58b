/*
 * Keeps one achievement type's saved progress: the progress count, the highest tier Count already
 * claimed, and how many claimable tiers the player has already seen. The tier list is read from
 * DataBaseManager records with the same Type and cached, so Type must be set before any query
 * runs. DoClam claims a tier, pays its coins, shows a reward box and saves the archive.
 */
using UnityEngine;
using AutoGenerator;
using DatabaseExporter;
using System.Collections.Generic;

public class AchieveSaveData : SerializeAble
{
    /// <summary>
    /// Member names double as the stored keys, so renaming one changes the key written to the save.
    /// </summary>
    protected enum SerializeType
    {
        Type,
        AchieveClamedCount,
        AchieveCheckedCount,
        AchieveCountSaved
    }
    protected static readonly string[] SerializeKeys = System.Enum.GetNames(typeof(SerializeType));

    public int AchieveCount
    {
        get { return AchieveCountSaved; }
        set {AchieveCountSaved = value;}
    }

    /// <summary>
    /// Counts tiers reached but not yet claimed. With tiers 5, 10 and 20, progress 12 and claimed
    /// 5, only tier 10 passes both tests, giving 1.
    /// </summary>
    public int GetUnclamAchieveCount()
    {
        int count = 0;
        foreach (var data in AllAchieveData)
        {
            if (data.Count <= AchieveCountSaved && AchieveClamedCount < data.Count)
            {
                ++count;
            }
        }
        return count;
    }

    /// <summary>
    /// True when more tiers are claimable now than when SetAchievementChecked last ran.
    /// </summary>
    public bool IsExitUncheckedAchievement()
    {
        return GetUnclamAchieveCount() > AchieveCheckedCount;
    }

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
        // Type is stored as its enum name and parsed back. A key matching no member is skipped
        // here, while GetParam throws on it.
        if (key == SerializeKeys[(int) SerializeType.Type])
        {
            Type = (AchieveType)System.Enum.Parse(typeof(AchieveType), (string)value);
        }
        else if (key == SerializeKeys[(int) SerializeType.AchieveClamedCount])
        {
            AchieveClamedCount = (int)value;
        }
        else if (key == SerializeKeys[(int)SerializeType.AchieveCountSaved])
        {
            AchieveCount = (int)value;
        }
        else if (key == SerializeKeys[(int) SerializeType.AchieveCheckedCount])
        {
            AchieveCheckedCount = (int) value;
        }
    }

    protected override object GetParam(string key)
    {
        if (key == SerializeKeys[(int)SerializeType.AchieveCountSaved])
        {
            return AchieveCountSaved;
        }
        else if (key == SerializeKeys[(int)SerializeType.Type])
        {
            return Type.ToString();
        }
        else if (key == SerializeKeys[(int)SerializeType.AchieveClamedCount])
        {
            return AchieveClamedCount;
        }
        else if (key == SerializeKeys[(int) SerializeType.AchieveCheckedCount])
        {
            return AchieveCheckedCount;
        }
        throw new System.Exception("the key has not validate " + key);
    }

    protected List<AchieveData> CachedData;
    /// <summary>
    /// The list is built on first read in database record order and is not rebuilt, so a later
    /// change to Type does not refresh it.
    /// </summary>
    public List<AchieveData> AllAchieveData
    {
        get
        {
            if (CachedData == null)
            {
                CachedData = new List<AchieveData>();
                foreach (var dat in DataBaseManager.Instance.AchieveDataRecords)
                {
                    if (dat.Type == Type)
                    {
                        CachedData.Add(dat);
                    }
                }
            }

            return CachedData;
        }
    }

    public string Icon
    {
        get
        {
            // Icon, IsFinished and GetLastAchieve index the list, so an empty list throws.
            return AllAchieveData[0].Icon;
        }
    }

    public AchieveType Type;
    public int AchieveClamedCount;
    public int AchieveCountSaved;
    public int AchieveCheckedCount;

    /// <summary>
    /// With the numbers above this returns tier 10, or null when no tier is claimable.
    /// </summary>
    public AchieveData GetUnclamAchieve()
    {
        foreach (var data in AllAchieveData)
        {
            if (data.Count > AchieveClamedCount && data.Count <= AchieveCount)
            {
                return data;
            }
        }
        return null;
    }

    public bool IsFinished()
    {
        return AchieveClamedCount >= AllAchieveData[AllAchieveData.Count - 1].Count;
    }

    public AchieveData GetLastAchieve()
    {
        return AllAchieveData[AllAchieveData.Count - 1];
    }

    public AchieveData GetProgressAchieve()
    {
        foreach (var data in AllAchieveData)
        {
            // With tiers 5, 10 and 20 and progress 12 this returns tier 20, and null once progress
            // passes every tier.
            if (data.Count > AchieveClamedCount && data.Count > AchieveCount)
            {
                return data;
            }
        }

        return null;
    }

    public void DoClam(AchieveData achieve)
    {
        // The claimed count jumps to this tier's Count, so every lower tier counts as claimed too.
        AchieveClamedCount = achieve.Count;
        Player.Instance.Coin += achieve.Coin;

        MsgReward msgbox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Reward) as MsgReward;
        msgbox.Show(new MsgReward.RewardData[]
        {
            new MsgReward.RewardData()
            {
                Icon = "Sth3",
                Name = "×" + achieve.Coin.ToString()
            }
        });

        // Saving comes after the claim and the coin change, so both are in the stored archive.
        Player.Instance.SaveArchive();

    }

    public void SetAchievementChecked()
    {
        // IsExitUncheckedAchievement then stays false until progress unlocks another tier.
        AchieveCheckedCount = GetUnclamAchieveCount();
    }
}
