using UnityEngine;

/// <summary>
/// 购买空袭: shown when no air strike is left; sells AoeAmount strikes for AoePrice coins. The battle
/// stays paused while it shows, and the callback runs when it closes.
/// </summary>
public class MsgBuyAoe : MsgBoxBase
{
    public const int AoeAmount = 3;
    public const int AoePrice = 2000;

    public UILabel Price;
    public UILabel Amount;
    public UILabel Tip;

    protected EventDelegate.Callback OnClose;

    public void Show(EventDelegate.Callback callback)
    {
        OnClose = callback;
        Price.text = AoePrice.ToString();
        Amount.text = "x" + AoeAmount;
        Tip.text = "";
        ShowBox();
    }

    /// <summary>
    /// Too few coins keeps the box open and says so; otherwise the strikes are bought, saved and the
    /// box closes.
    /// </summary>
    public void OnOkClick()
    {
        if (Player.Instance.Coin < AoePrice)
        {
            Tip.text = "金币不足";
            return;
        }
        Player.Instance.Coin -= AoePrice;
        Player.Instance.Aoe += AoeAmount;
        Player.Instance.SaveArchive();
        OnCloseClick();
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
        if (OnClose != null)
        {
            EventDelegate.Callback callback = OnClose;
            OnClose = null;
            callback();
        }
    }
}
