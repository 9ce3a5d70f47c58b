using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The rank list around the player, worked out locally from the player's stars by
/// FakeRankAgorithm: rows in rank order with the player's own row among them; rows past the list
/// are hidden.
/// </summary>
public class ViewRank : ViewBase
{
    public RankWidget[] RankWidgets;
    //自己的排名和分数
    public UILabel SelfRank;
    public UILabel SelfScore;

    private RankArchive self = new RankArchive();
    private List<RankArchive> rankList = new List<RankArchive>();

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.Rank;
        }
    }

    public void Show()
    {
        ShowView();
        FakeRankAgorithm.Instance.GenerateAllFakeRankData(ref self, ref rankList);
        SelfRank.text = self.Rank.ToString();
        SelfScore.text = self.Score.ToString();

        int row = 0;
        bool selfPlaced = false;
        for (int i = 0; i <= rankList.Count && row < RankWidgets.Length; i++)
        {
            // The player's row goes before the first row ranked below it.
            if (!selfPlaced && (i == rankList.Count || rankList[i].Rank > self.Rank))
            {
                FillRow(row++, self, true);
                selfPlaced = true;
                if (row >= RankWidgets.Length)
                {
                    break;
                }
            }
            if (i < rankList.Count)
            {
                FillRow(row++, rankList[i], false);
            }
        }
        for (; row < RankWidgets.Length; row++)
        {
            RankWidgets[row].gameObject.SetActive(false);
        }
    }

    private void FillRow(int row, RankArchive data, bool isSelf)
    {
        RankWidgets[row].gameObject.SetActive(true);
        RankWidgets[row].FillData(data, isSelf);
    }
}
