using System.Collections.Generic;
using Xunit;

/// <summary>The rank screen (ViewRank) and FakeRankAgorithm's list from the player's stars, with names from the fake name table.</summary>
public class RankTests
{
    [Fact]
    public void RankListComesFromTheStars()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile(p => p.SetLevelStars(1, 2, 2)));
        string screen = TestEnvironment.Run("call ViewMainUI OnClickRankButton", "wait 1", "show");
        // 5 stars: rank ceil((109 - 5)^2.5) = 110302, nine rows above it, the player's own row tenth.
        Assert.Contains("ViewRank/SelfRank: \"110302\"", screen);
        Assert.Contains("ViewRank/RankWidgets0/Rank: \"110293\"", screen);
        Assert.Contains("ViewRank/RankWidgets9/Name: \"我自己\"", screen);
        Assert.Contains("ViewRank/RankWidgets9/Rank: \"110302\"", screen);
        Assert.Contains("ViewRank/RankWidgets20/Rank: \"110313\"", screen);
        Assert.Empty(UnityEngine.Engine.Errors);
    }

    [Fact]
    public void RankAndScoresFollowTheStarsAndStopAtTheTop()
    {
        var rank = FakeRankAgorithm.Instance;
        Assert.Equal(243, rank.GenerateOrderByStars(100));
        Assert.Equal(1, rank.GenerateOrderByStars(108));
        Assert.InRange(rank.GenerateTatolScore(10), 8200, 8299);

        var names = new HashSet<string>();
        foreach (var a in DatabaseExporter.DataBaseManager.Instance.FakeNameDataRecords)
            foreach (var b in DatabaseExporter.DataBaseManager.Instance.FakeNameDataRecords)
                names.Add(a.FirstName + b.SecondName);
        TestEnvironment.NewProfileFolder();
        // 107 stars: rank 6, so only five rows above.
        const int stars = 107;
        Player.Instance.init();
        for (int level = 1; level <= stars / 3; level++) Player.Instance.SetLevelStars(1, level, 3);
        Player.Instance.SetLevelStars(2, 1, stars % 3);
        var self = new RankArchive();
        var list = new List<RankArchive>();
        rank.GenerateAllFakeRankData(ref self, ref list);
        Assert.Equal(rank.GenerateOrderByStars(stars), self.Rank);
        Assert.Equal(System.Math.Min(9, self.Rank - 1), list.FindAll(r => r.Rank < self.Rank).Count);
        Assert.True(list.FindAll(r => r.Rank > self.Rank).Count >= 11);
        Assert.All(list, r => Assert.Contains(r.Name, names));
        // With the player's own row: consecutive ranks, a higher rank always with a higher score.
        list.Add(self);
        list.Sort((a, b) => a.Rank.CompareTo(b.Rank));
        for (int i = 0; i + 1 < list.Count; i++)
        {
            Assert.Equal(list[i].Rank + 1, list[i + 1].Rank);
            Assert.True(list[i].Score > list[i + 1].Score);
        }
    }
}
