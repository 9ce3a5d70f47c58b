using System.Collections.Generic;
using Xunit;

public class TreasureBoxAlgorithmTests
{
    [Fact]
    public void MilestoneWinsAlwaysDropABox()
    {
        // Each of these win counts must drop a box every time.
        foreach (int wins in new[] { 3, 6, 10, 15 }) Assert.True(TreasureBoxAlgorithm.DropTreasureBox(wins));
        int drops = 0;
        for (int i = 0; i < 2000; i++) if (TreasureBoxAlgorithm.DropTreasureBox(4)) drops++;
        // For a count that is not a milestone, 2000 tries must give 40 to 180 drops, a rate
        // between 2% and 9%.
        Assert.InRange(drops, 40, 180);
    }

    [Fact]
    public void DrawsGiveEveryPrizeInItsRange()
    {
        var seen = new HashSet<TreasureBoxAlgorithm.TreasureType>();
        for (int i = 0; i < 3000; i++)
        {
            TreasureBoxAlgorithm.TreasureType type;
            int count;
            TreasureBoxAlgorithm.OpenTreasureBox(out type, out count);
            seen.Add(type);
            // Coins come in amounts from 500 to 9999, and every other prize comes singly.
            if (type == TreasureBoxAlgorithm.TreasureType.Coin) Assert.InRange(count, 500, 9999);
            else Assert.Equal(1, count);
        }
        // After 3000 draws, all four prize types must have shown up.
        Assert.Equal(4, seen.Count);
    }
}
