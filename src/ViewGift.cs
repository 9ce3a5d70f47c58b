/*
 * Offers one gift pack, picked by GiftType, and charges its price through Billing.Pay. On a paid
 * result it adds the pack's contents to Player and saves. show fills the labels and stores the
 * type and callbacks. OnBuyClick or OnCloseClick then clears that state and hides the view before
 * calling the stored callback.
 */
using System.Collections.Generic;
using UnityEngine;
using AutoGenerator;

/// <summary>
/// The gift pack offer: one per GiftType, with its content and price. Buying goes to the store
/// (Billing); the gift is granted only when the store answers paid. Made once per scene from
/// Resources UI/ViewGift under the current manager's MessageBoxRoot, in front of the views.
/// </summary>
public class ViewGift : ViewBase
{
    private const string PrefabPath = "UI/ViewGift";

    public UILabel TitleLabel;
    public UILabel ContentLabel;
    public UILabel PriceLabel;
    public UILabel ResultLabel;

    public override ViewType TypeDefine { get { return ViewType.Payment; } }

    /// <summary>
    /// 礼包内容：名称、说明、价格(元)，以及购买后发放的东西
    /// </summary>
    private class GiftInfo
    {
        public string Title;
        public string Content;
        public float Price;
        public int Coin;
        public int Aoe;
        public int Lifes;
        public WeaponQuality UnlockQuality;
        public bool UnlockWeapons;
        public int RoleID;
        public bool Vip;
    }

    /// <summary>
    /// Fields an entry leaves unset stay 0 or false, so Grant adds nothing for them. For example,
    /// Role grants no coins and only sets equipRoleID to 2. show uses the indexer and throws on a
    /// type missing here, such as GiftType.None.
    /// </summary>
    private static readonly Dictionary<GiftType, GiftInfo> Gifts = new Dictionary<GiftType, GiftInfo>
    {
        { GiftType.NewbieGift, new GiftInfo { Title = "新手礼包", Content = "20000金币 + 3次空袭 + 3条命", Price = 6, Coin = 20000, Aoe = 3, Lifes = 3 } },
        { GiftType.SWeapon, new GiftInfo { Title = "S级武器礼包", Content = "S级步枪、火炮、激光各一把", Price = 30, UnlockWeapons = true, UnlockQuality = WeaponQuality.Red } },
        { GiftType.SWeaponTrials, new GiftInfo { Title = "S级新品枪", Content = "试用的S级步枪、火炮、激光永久拥有", Price = 30, UnlockWeapons = true, UnlockQuality = WeaponQuality.Red } },
        { GiftType.AWeapon, new GiftInfo { Title = "A级武器礼包", Content = "A级步枪、火炮、激光各一把", Price = 20, UnlockWeapons = true, UnlockQuality = WeaponQuality.Purple } },
        { GiftType.GodWeapon, new GiftInfo { Title = "绝世好武器", Content = "传说级步枪、火炮、激光各一把", Price = 30, UnlockWeapons = true, UnlockQuality = WeaponQuality.Orange } },
        { GiftType.Role, new GiftInfo { Title = "圣诞服礼包", Content = "圣诞服角色，血量与攻击加成", Price = 15, RoleID = 2 } },
        { GiftType.VipCondition, new GiftInfo { Title = "会员礼包", Content = "成为会员，立得30000金币，每日领取奖励", Price = 30, Coin = 30000, Vip = true } },
    };

    /// <summary>
    /// GiftType.None until show, and reset by ClearCallbacks. A buy click after the offer is done
    /// finds no entry in Gifts and returns.
    /// </summary>
    private GiftType currentType = GiftType.None;
    private System.Action onSuccess;
    private System.Action onCancel;
    private bool showSuccess;

    #region singlton

    protected static ViewGift _inst = null;

    public static ViewGift Instance
    {
        get
        {
            // The view of an earlier scene went with it and compares equal to null.
            if (_inst == null)
            {
                GameObject prefab = Resources.Load<GameObject>(PrefabPath);
                GameObject obj = Instantiate(prefab) as GameObject;
                obj.name = "ViewGift";
                obj.transform.parent = UIManagerBase.CurrentInstance.MessageBoxRoot;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localScale = Vector3.one;
                _inst = obj.GetComponent<ViewGift>();
                // Registers with the current manager and starts hidden.
                _inst.initOnCreate();
            }
            return _inst;
        }
    }
    #endregion

    /// <summary>
    /// Offers the gift. success runs after a paid purchase, cancel when the offer is closed;
    /// showSuccess also shows the success box after a purchase.
    /// </summary>
    public void show(GiftType type, System.Action success, System.Action cancel = null, bool showSuccess = true)
    {
        GiftInfo info = Gifts[type];
        currentType = type;
        onSuccess = success;
        onCancel = cancel;
        this.showSuccess = showSuccess;

        TitleLabel.text = info.Title;
        ContentLabel.text = info.Content;
        // Price is a float, so 6 prints as "￥6" and 30 as "￥30".
        PriceLabel.text = "￥" + info.Price;
        ResultLabel.text = string.Empty;
        ShowView();
    }

    public void OnBuyClick()
    {
        GiftInfo info;
        if (!Gifts.TryGetValue(currentType, out info)) return;

        // The item id is "Gift." plus the enum name, e.g. "Gift.NewbieGift". On failure the view
        // stays open with type and callbacks kept, so the player can retry or close.
        if (!Billing.Pay("Gift." + currentType, info.Price))
        {
            ResultLabel.text = "支付未完成，未获得礼包";
            return;
        }

        Grant(info);
        // The callback is copied before ClearCallbacks and runs last, after hiding and the success
        // box. A callback that calls show again therefore keeps its new state.
        var success = onSuccess;
        ClearCallbacks();
        gameObject.SetActive(false);
        if (showSuccess)
        {
            MsgSuccess msgSuccess = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Success) as MsgSuccess;
            msgSuccess.Show(string.Empty);
        }
        if (success != null) success();
    }

    public void OnCloseClick()
    {
        // Same order as a purchase: take the callback, clear, hide, then call, so a reopened offer
        // is not wiped.
        var cancel = onCancel;
        ClearCallbacks();
        gameObject.SetActive(false);
        if (cancel != null) cancel();
    }

    private void ClearCallbacks()
    {
        onSuccess = null;
        onCancel = null;
        currentType = GiftType.None;
    }

    private void Grant(GiftInfo info)
    {
        // Added even when zero, so every gift takes this path.
        Player.Instance.Coin += info.Coin;
        Player.Instance.Aoe += info.Aoe;
        Player.Instance.Lifes += info.Lifes;
        if (info.UnlockWeapons)
        {
            // One weapon of each of the three types at the gift's quality, e.g. Red for SWeapon
            // and SWeaponTrials.
            Player.Instance.GetWeaponData(WeaponType.Rifle, info.UnlockQuality).UnlockWeapon();
            Player.Instance.GetWeaponData(WeaponType.Cannon, info.UnlockQuality).UnlockWeapon();
            Player.Instance.GetWeaponData(WeaponType.LaserGun, info.UnlockQuality).UnlockWeapon();
        }
        if (info.RoleID > 0)
        {
            Player.Instance.equipRoleID = info.RoleID;
        }
        if (info.Vip)
        {
            Player.Instance.BecomeVip();
        }
        // Saved once, after all grants are applied.
        Player.Instance.SaveArchive();
    }
}
