using System;
using UnityEngine;

/// <summary>
/// 会员框：显示会员状态和特权；非会员可从这里购买会员礼包（ViewGift，支付走计费服务）。
/// </summary>
public class MsgVip : MsgBoxBase
{
    public UILabel State;
    public UILabel Content;
    public GameObject BuyButton;

    protected Action OnBought;

    /// <summary>
    /// canBuy shows the buy button to a player who is not yet VIP; onBought runs after a paid purchase.
    /// </summary>
    public void Show(bool canBuy, Action onBought)
    {
        OnBought = onBought;
        bool isVip = Player.Instance.IsVip();
        State.text = isVip ? "您已是会员" : "您还不是会员";
        Content.text = "会员特权：可使用橙色武器，每日登录领取会员奖励";
        BuyButton.SetActive(canBuy && !isVip);
        ShowBox();
    }

    public void OnBuyClick()
    {
        gameObject.SetActive(false);
        // 会员礼包的购买和发放由 ViewGift 处理，未支付则不发放
        ViewGift.Instance.show(GiftType.VipCondition, OnVipBought);
    }

    private void OnVipBought()
    {
        // Only a paid purchase makes the player VIP.
        if (OnBought != null && Player.Instance.IsVip())
        {
            OnBought();
        }
    }
}
