/*
 * Buys coin packs, the daily offer and the VIP gift through the shop screens while Billing is set
 * to answer paid or unpaid. The tests check coins, items and VIP state on screen and after
 * Player.Instance.init re-reads the profile. History reads the saved PaymentHistory records from
 * UserPrefs to show which purchases were recorded and how often. Each paid test sets AnswerPaid
 * back to false right after its purchase.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>The coin shop and the paid offers (ViewCoinRecharge, MsgMoney, PaymentHistory, Promotion, ViewGift, MsgVip).</summary>
public class ShopTests
{
    private static PaymentHistory[] History()
    {
        string saved = UserPrefs.GetString("PaymentHistory");
        // An empty or missing key means no purchase was saved and gives an empty array; otherwise
        // the saved string is unserialized into records.
        return string.IsNullOrEmpty(saved) ? new PaymentHistory[0] : SerializeAble.UnserializeArray<PaymentHistory>(saved, 1);
    }

    [Fact]
    public void CoinOfferBoughtWhileBillingAnswersUnpaidGrantsNothing()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile(p => p.Coin = 20000));
        string screen = TestEnvironment.Run("call ViewMainUI OnClickBattleButton", "wait 1", "call MoneyAddWidget OnAddClicked", "wait 1", "show");
        Assert.Contains("ViewCoinRecharge/Widgets2/CoinCount: \"130000\"", screen);
        Assert.Contains("ViewCoinRecharge/Widgets2/Price: \"￥10\"", screen);

        // With billing left unpaid, the BuyCoin10 request is still sent. The dialog reports an
        // unfinished payment, and the coins stay at 20000 on screen, after init and in the empty
        // history.
        screen = TestEnvironment.Run("call ViewCoinRecharge OnRechargeClicked Coin10", "call MsgMoney OnBuyClick", "wait 1", "show");
        Assert.Equal("BuyCoin10", Billing.Requests[Billing.Requests.Count - 1]);
        Assert.Contains("Money/Price: \"￥10\"", screen);
        Assert.Contains("Money/Result: \"支付未完成，未获得任何物品\"", screen);
        Assert.Contains("ViewCoinRecharge/Coin: \"20000\"", screen);
        Player.Instance.init();
        Assert.Equal(20000, Player.Instance.Coin);
        Assert.Empty(History());
    }

    [Fact]
    public void PaidCoinOfferGrantsItsCoinsAndCountsEachPurchase()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile(p => p.Coin = 1000));
        Billing.AnswerPaid(true);
        // Coin2 is bought twice: 1000 plus two packs of 22000 gives the 45000 asserted.
        TestEnvironment.Run("call ViewMainUI OnClickBattleButton", "wait 1", "call MoneyAddWidget OnAddClicked", "wait 1",
            "call ViewCoinRecharge OnRechargeClicked Coin2", "call MsgMoney OnBuyClick", "call ViewCoinRecharge OnRechargeClicked Coin2", "call MsgMoney OnBuyClick");
        string screen = TestEnvironment.Run("wait 1", "show");
        Billing.AnswerPaid(false);
        Assert.Contains("ViewCoinRecharge/Coin: \"45000\"", screen);
        Assert.DoesNotContain("[box MsgMoney]", screen);
        Player.Instance.init();
        Assert.Equal(45000, Player.Instance.Coin);
        var history = History();
        // The two purchases of the same offer share one record whose Times is 2.
        Assert.Single(history);
        Assert.Equal(MsgMoney.ChargeType.BuyCoin2, history[0].Type);
        Assert.Equal(2, history[0].Times);
    }

    [Fact]
    public void PaidDailyOfferGrantsItsItemAndLeavesTheMenu()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile());
        string screen = TestEnvironment.Run("call Promotion InitPanel", "wait 1", "call Promotion OnPurchaseBtnClicked", "wait 1", "show");
        Assert.Contains("Money/Title: \"每日特惠\"", screen);
        Assert.Contains("Money/Price: \"￥2\"", screen);
        // The item count is read from the trailing xN of the dialog text, so the test works
        // whichever item the offer holds. The sum of lives, auto-aim, AoE and coins must then grow
        // by exactly N.
        int count = int.Parse(Regex.Match(screen, "Money/Content: \"[^\"]* x(\\d+)\"").Groups[1].Value);
        var p = Player.Instance;
        int before = p.Lifes + p.AutoAim + p.Aoe + p.Coin;
        Assert.Contains("ViewMainUI/Promotion/", screen);

        Billing.AnswerPaid(true);
        screen = TestEnvironment.Run("call MsgMoney OnBuyClick", "wait 1", "show");
        Billing.AnswerPaid(false);
        Assert.Equal(before + count, p.Lifes + p.AutoAim + p.Aoe + p.Coin);
        // After the paid purchase the promotion panel is gone from the menu.
        Assert.DoesNotContain("ViewMainUI/Promotion/", screen);
        Assert.Single(History());
    }

    [Fact]
    public void PaidVipGiftMakesTheBuyerVip()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile());
        string screen = TestEnvironment.Run("call ViewMainUI OnVipClicked", "wait 1", "show");
        Assert.Contains("ViewGift/PriceLabel: \"￥30\"", screen);
        Assert.False(Player.Instance.IsVip());

        Billing.AnswerPaid(true);
        TestEnvironment.Run("call ViewGift OnBuyClick", "wait 1");
        Billing.AnswerPaid(false);
        Player.Instance.init();
        // The paid gift is saved as VIP state together with a balance of 30000 coins.
        Assert.True(Player.Instance.IsVip());
        Assert.Equal(30000, Player.Instance.Coin);
        // For a VIP, the VIP button opens MsgVip with the already-member state instead of the
        // gift.
        screen = TestEnvironment.Run("call MsgSuccess OnCloseClick", "call ViewMainUI OnVipClicked", "wait 1", "show");
        Assert.Contains("[box MsgVip]", screen);
        Assert.Contains("State: \"您已是会员\"", screen);
    }
}
