using System;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The treasure box shop (ViewBuyTreasureBox) and the daily rules of TreasureBoxData.</summary>
public class TreasureBoxTests
{
    // The prizes the shown widgets hold: coins by number, the other prizes one each by name.
    private static int[] Prizes(string screen)
    {
        int coins = 0, others = 0;
        foreach (Match m in Regex.Matches(screen, "TreasureWidgetBattle\\(Clone\\)/Count: \"([^\"]*)\""))
        {
            int n;
            if (int.TryParse(m.Groups[1].Value, out n)) coins += n; else others++;
        }
        return new[] { coins, others };
    }

    private static int Items { get { var p = Player.Instance; return p.Aoe + p.AutoAim + p.Lifes; } }

    [Fact]
    public void PrimeBoxForCoinsGrantsItsDrawnPrizes()
    {
        string profile = TestEnvironment.PastTutorialProfile(p => p.Coin = 20000);
        TestEnvironment.ToMainMenu(profile);
        string screen = TestEnvironment.Run("call ViewMainUI OnClickPrizeButton", "wait 1", "show");
        Assert.Contains("ViewBuyTreasureBox/TimeLeft: \"今日剩余免费次数：5次（每日5次)\"", screen);

        // The first box of the day is free and starts the 10-minute wait.
        screen = TestEnvironment.Run("call ViewBuyTreasureBox OnBuyOnePrimeBox", "wait 3", "show");
        int[] free = Prizes(screen);
        Assert.Equal(1, free[0] > 0 ? 1 : free[1]);
        Assert.Equal(20000 + free[0], Player.Instance.Coin);
        Assert.Equal(4, Player.Instance.TreasureBoxArchive.PrimeFreeTimesleft);
        Assert.Contains("后免费", screen);

        // Within the wait a box costs 2980 coins.
        int items = Items;
        screen = TestEnvironment.Run("call ViewBuyTreasureBox OnOkClicked", "call ViewBuyTreasureBox OnBuyOnePrimeBox", "wait 3", "show");
        int[] paid = Prizes(screen);
        int coins = 20000 + free[0] - 2980 + paid[0];
        Assert.Equal(coins, Player.Instance.Coin);
        Assert.Equal(items + paid[1], Items);
        Assert.Contains("ViewBuyTreasureBox/Coin: \"" + coins + "\"", screen);

        // Five for 11980, five prizes shown.
        items = Items;
        screen = TestEnvironment.Run("call ViewBuyTreasureBox OnOkClicked", "call ViewBuyTreasureBox OnBuyFivePrimeBox", "wait 4", "show");
        int[] five = Prizes(screen);
        Assert.Equal(5, Regex.Matches(screen, "TreasureWidgetBattle\\(Clone\\)/Icon").Count);
        coins += five[0] - 11980;
        Assert.Equal(coins, Player.Instance.Coin);
        Assert.Equal(items + five[1], Items);
        Assert.Empty(UnityEngine.Engine.Errors);

        // Then a won battle's chest: its widgets are made afresh and its prizes are saved too.
        TestEnvironment.Run("call ViewBuyTreasureBox CloseView", "wait 1");
        TestEnvironment.ChooseLevel(2);
        TestEnvironment.Run("wait 2");
        EnemyController.Instance.WinBattle(0);
        screen = TestEnvironment.Run("call ViewTreasureBoxBattle OpenBoxClicked", "wait 3", "show");
        Assert.Single(Regex.Matches(screen, "TreasureWidgetBattle\\(Clone\\)/Icon"));
        Assert.Empty(UnityEngine.Engine.Errors);

        // Saved: a restart reads the same.
        coins = Player.Instance.Coin;
        items = Items;
        TestEnvironment.Start(profile);
        Assert.Equal(coins, Player.Instance.Coin);
        Assert.Equal(items, Items);
        Assert.Equal(4, Player.Instance.TreasureBoxArchive.PrimeFreeTimesleft);
    }

    [Fact]
    public void FreeBoxNeedsTheWaitOverAndAUseLeftElseCoinsOrTheCoinShop()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile(p => p.Coin = 2000));
        var box = Player.Instance.TreasureBoxArchive;
        TestEnvironment.Run("call ViewMainUI OnClickPrizeButton", "wait 1");

        // The wait is over (11 minutes since the last free box) but no use is left today, and too few coins:
        // nothing drawn, the coin shop opens.
        box.LastPrimeFreeTimestamp = DateTime.Now.AddMinutes(-11).ToFileTime();
        box.PrimeFreeTimesleft = 0;
        string screen = TestEnvironment.Run("call ViewBuyTreasureBox OnBuyOnePrimeBox", "wait 3", "show");
        Assert.Equal(2000, Player.Instance.Coin);
        Assert.DoesNotContain("TreasureWidgetBattle", screen);
        Assert.Contains("[view ViewCoinRecharge]", screen);
    }

    [Fact]
    public void DailyCountersResetOnANewDayOnly()
    {
        long yesterday = DateTime.Now.AddDays(-1).ToFileTime(), now = DateTime.Now.ToFileTime();
        var box = new TreasureBoxData { LastPrimeFreeTimestamp = yesterday, PrimeFreeTimesleft = 0, LastBattleWinTimestamp = yesterday, TodayWinBattleTimes = 7 };
        box.CheckFreeLeftInfo();
        box.CheckTodayWinBattle();
        Assert.Equal(5, box.PrimeFreeTimesleft);
        Assert.Equal(0, box.TodayWinBattleTimes);
        Assert.True(GameTimer.IsSameDay(box.LastBattleWinTimestamp, now));

        box = new TreasureBoxData { LastPrimeFreeTimestamp = now, PrimeFreeTimesleft = 2, LastBattleWinTimestamp = now, TodayWinBattleTimes = 3 };
        box.CheckFreeLeftInfo();
        box.CheckTodayWinBattle();
        Assert.Equal(2, box.PrimeFreeTimesleft);
        Assert.Equal(3, box.TodayWinBattleTimes);
    }
}
