/*
 * Shows a purchase confirmation for a coin pack or for the daily offer. Show fills the title,
 * content, price and icon from the charge type and offer subtype, and keeps both along with the
 * callbacks. OnBuyClick then passes a product id and price to Billing.Pay. Only when that returns
 * true does it grant the goods, add one to the saved purchase count for the charge type, save the
 * archive, hide the box and run OnPaid. Show must run before OnBuyClick, since the buy reads what
 * Show stored.
 */
using System;
using UnityEngine;

/// <summary>
/// 付费购买确认框：显示商品和价格，购买交给计费服务，只有支付成功才发放商品并记录购买次数。
/// </summary>
public class MsgMoney : MsgBoxBase
{
    /// <summary>
    /// Saved names: PaymentHistory stores the name, so keep them when reordering.
    /// </summary>
    public enum ChargeType
    {
        BuyCoin2,
        BuyCoin5,
        BuyCoin10,
        BuyCoin15,
        BuyCoin29,
        /// <summary>
        /// Only BuyOffPrice takes its count and price from the offer tables below; the coin packs
        /// get theirs from CoinRechargeWidget by the index of their type.
        /// </summary>
        BuyOffPrice,
    }

    /// <summary>
    /// The daily offer's item (Promotion rotates through 1 to 4); each is the treasure type one
    /// below it, so Life = 1 is TreasureType.Life (0).
    /// </summary>
    public enum OffPriceSubType
    {
        /// <summary>
        /// None means no offer, and GetIcon returns an empty sprite name for it.
        /// </summary>
        None = 0,
        Life,
        AutoAim,
        Aoe,
        Coin,
    }

    public delegate void OnBtnClicked();

    /// <summary>
    /// Daily offer counts and prices (yuan), indexed by OffPriceSubType - 1.
    /// </summary>
    private static readonly int[] OffPriceCounts = new int[] { 3, 5, 5, 60000 };
    /// <summary>
    /// For example, Coin (4) reads index 3 and grants 60000 coins for 2 yuan, while Life (1) reads
    /// index 0 and grants 3 lives for 2 yuan.
    /// </summary>
    private static readonly int[] OffPricePrices = new int[] { 2, 2, 2, 2 };

    /// <summary>
    /// The purchase counts are kept as one serialized array under this UserPrefs key, and
    /// HistoryVersion is passed when that array is read back.
    /// </summary>
    private const string HistoryKey = "PaymentHistory";
    private const int HistoryVersion = 1;

    public UILabel Title;
    public UILabel Content;
    public UILabel Price;
    public UISprite Icon;
    public UILabel Result;
    public GameObject BuyButton;

    /// <summary>
    /// Show sets these and OnBuyClick reads them later, so the buy charges for and grants the item
    /// the box displayed.
    /// </summary>
    protected ChargeType CurrentType;
    protected OffPriceSubType CurrentSubType;
    protected OnBtnClicked OnPaid;
    protected OnBtnClicked OnCancel;

    public static string GetIcon(ChargeType type, OffPriceSubType subType = OffPriceSubType.None)
    {
        if (type != ChargeType.BuyOffPrice)
        {
            // Every coin pack uses the same coin treasure icon.
            return TreasureWidget.GetTreasureIcon(TreasureBoxAlgorithm.TreasureType.Coin);
        }
        // No offer for None or an unknown subtype: the caller gets an empty name.
        if (subType <= OffPriceSubType.None || subType > OffPriceSubType.Coin)
        {
            return string.Empty;
        }
        return TreasureWidget.GetTreasureIcon(GetTreasureType(subType));
    }

    public void Show(ChargeType type, OnBtnClicked onPaid, OnBtnClicked onCancel = null, OffPriceSubType subType = OffPriceSubType.None)
    {
        CurrentType = type;
        CurrentSubType = subType;
        OnPaid = onPaid;
        OnCancel = onCancel;

        // Grant uses the same GetCount, so the amount shown here is the amount given after
        // payment.
        int count = GetCount(type, subType);
        string name = type == ChargeType.BuyOffPrice
            ? TreasureWidget.GetTreasureName(GetTreasureType(subType))
            : TreasureWidget.GetTreasureName(TreasureBoxAlgorithm.TreasureType.Coin);
        Title.text = type == ChargeType.BuyOffPrice ? "每日特惠" : "购买金币";
        Content.text = name + " x" + count;
        Price.text = "￥" + GetPrice(type, subType);
        Icon.spriteName = GetIcon(type, subType);
        // The result line is cleared and the buy button turned back on, so a failed payment
        // message from an earlier showing does not stay on screen.
        Result.text = string.Empty;
        Result.gameObject.SetActive(false);
        BuyButton.SetActive(true);
        ShowBox();
    }

    public void OnBuyClick()
    {
        // 交给计费服务；未支付则什么都不发放
        if (!Billing.Pay(GetProductId(CurrentType, CurrentSubType), GetPrice(CurrentType, CurrentSubType)))
        {
            Result.text = "支付未完成，未获得任何物品";
            Result.gameObject.SetActive(true);
            return;
        }

        // The goods are granted and the history updated before a single SaveArchive call; the
        // history is written to UserPrefs on its own.
        Grant(CurrentType, CurrentSubType);
        AddPaymentHistory(CurrentType);
        Player.Instance.SaveArchive();

        // The box is hidden directly rather than through OnCloseClick, so a paid purchase never
        // runs OnCancel.
        gameObject.SetActive(false);
        if (OnPaid != null)
        {
            OnPaid();
        }
    }

    public override void OnCloseClick()
    {
        base.OnCloseClick();
        if (OnCancel != null)
        {
            OnCancel();
        }
    }

    private static TreasureBoxAlgorithm.TreasureType GetTreasureType(OffPriceSubType subType)
    {
        // For example, AutoAim (2) becomes treasure type 1.
        return (TreasureBoxAlgorithm.TreasureType)((int)subType - 1);
    }

    private static int GetCount(ChargeType type, OffPriceSubType subType)
    {
        if (type == ChargeType.BuyOffPrice)
        {
            return OffPriceCounts[(int)subType - 1];
        }
        return CoinRechargeWidget.GetCoinCount(CoinRechargeWidget.GetIndexFromChargeType(type));
    }

    private static int GetPrice(ChargeType type, OffPriceSubType subType)
    {
        if (type == ChargeType.BuyOffPrice)
        {
            return OffPricePrices[(int)subType - 1];
        }
        return CoinRechargeWidget.GetCoinPrice(CoinRechargeWidget.GetIndexFromChargeType(type));
    }

    private static string GetProductId(ChargeType type, OffPriceSubType subType)
    {
        // An offer id has the form "BuyOffPrice_Aoe", and a coin pack is just its type name, such
        // as "BuyCoin5".
        return type == ChargeType.BuyOffPrice ? type + "_" + subType : type.ToString();
    }

    private static void Grant(ChargeType type, OffPriceSubType subType)
    {
        int count = GetCount(type, subType);
        if (type != ChargeType.BuyOffPrice)
        {
            Player.Instance.Coin += count;
            return;
        }
        switch (GetTreasureType(subType))
        {
            case TreasureBoxAlgorithm.TreasureType.Life:
                Player.Instance.Lifes += count;
                break;
            case TreasureBoxAlgorithm.TreasureType.AutoAim:
                Player.Instance.AutoAim += count;
                break;
            case TreasureBoxAlgorithm.TreasureType.Aoe:
                Player.Instance.Aoe += count;
                break;
            // A coin offer adds to the same coin balance as a coin pack.
            case TreasureBoxAlgorithm.TreasureType.Coin:
                Player.Instance.Coin += count;
                break;
        }
    }

    private static PaymentHistory[] LoadPaymentHistory()
    {
        string data = UserPrefs.GetString(HistoryKey);
        // With nothing saved yet, the empty array lets the first purchase start the list.
        if (string.IsNullOrEmpty(data)) return new PaymentHistory[0];
        return SerializeAble.UnserializeArray<PaymentHistory>(data, HistoryVersion);
    }

    /// <summary>
    /// 只记录已支付的购买
    /// </summary>
    private static void AddPaymentHistory(ChargeType type)
    {
        PaymentHistory[] list = LoadPaymentHistory();
        // Each ChargeType has one record, so all offer subtypes share the BuyOffPrice record.
        PaymentHistory history = Array.Find(list, tmp => tmp.Type == type);
        if (history == null)
        {
            history = new PaymentHistory();
            history.Type = type;
            Array.Resize(ref list, list.Length + 1);
            list[list.Length - 1] = history;
        }
        history.Times++;
        // The whole array is serialized again and overwrites the stored value on every paid
        // purchase.
        UserPrefs.SetString(HistoryKey, SerializeAble.SerializeArray(list));
    }
}
