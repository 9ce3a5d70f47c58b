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

        // The player's own row goes before the first row ranked below it.
        List<RankArchive> rows = new List<RankArchive>(rankList);
        rows.Insert(rankList.FindIndex(tmp => tmp.Rank > self.Rank), self);
        for (int row = 0; row < RankWidgets.Length; row++)
        {
            bool shown = row < rows.Count;
            RankWidgets[row].gameObject.SetActive(shown);
            if (shown)
            {
                RankWidgets[row].FillData(rows[row], rows[row] == self);
            }
        }
    }
}
