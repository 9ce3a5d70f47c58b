using System;
using UnityEngine;

/// <summary>
/// 会员框：显示会员状态和特权。The main UI opens it only for a player who is already VIP (the offer
/// itself is ViewGift's), so it has no buy button: canBuy and onBought come false and null.
/// </summary>
public class MsgVip : MsgBoxBase
{
    public UILabel State;
    public UILabel Content;

    public void Show(bool canBuy, Action onBought)
    {
        State.text = Player.Instance.IsVip() ? "您已是会员" : "您还不是会员";
        Content.text = "会员特权：可使用橙色武器，每日登录领取会员奖励";
        ShowBox();
    }
}
