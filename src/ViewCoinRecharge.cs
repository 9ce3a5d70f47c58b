using UnityEngine;

/// <summary>
/// 金币商店：五档充值，购买走 MsgMoney。
/// </summary>
public class ViewCoinRecharge : ViewBase
{
    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.CoinRecharge;
        }
    }

    public UILabel Coin;

    /// <summary>
    /// One widget per offer, in RechargeIndex order.
    /// </summary>
    public CoinRechargeWidget[] Widgets;

    private static readonly MsgMoney.ChargeType[] ChargeTypes = new MsgMoney.ChargeType[]
    {
        MsgMoney.ChargeType.BuyCoin2,
        MsgMoney.ChargeType.BuyCoin5,
        MsgMoney.ChargeType.BuyCoin10,
        MsgMoney.ChargeType.BuyCoin15,
        MsgMoney.ChargeType.BuyCoin29,
    };

    protected override void OnInit()
    {
        // Each widget shows the offer of its position; widgets fill their labels at their Start.
        for (int i = 0; i < Widgets.Length; i++)
        {
            Widgets[i].Type = (CoinRechargeWidget.RechargeIndex)i;
        }
        base.OnInit();
    }

    public void Show()
    {
        ShowView();
        RefreshCoin();
    }

    public void RefreshCoin()
    {
        Coin.text = Player.Instance.Coin.ToString();
    }

    /// <summary>
    /// The buy button of an offer widget.
    /// </summary>
    public void OnRechargeClicked(CoinRechargeWidget.RechargeIndex index)
    {
        MsgMoney msgMoney = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Money) as MsgMoney;
        msgMoney.Show(ChargeTypes[(int)index], null, null);
    }

    public void OnCloseClicked()
    {
        CloseView();
    }
}
