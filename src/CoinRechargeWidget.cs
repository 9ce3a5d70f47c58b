/*
 * Maps each recharge tier to a coin amount and a price through two parallel arrays indexed by the
 * RechargeIndex value, and writes both to labels at Start. GetIndexFromChargeType converts server
 * charge types into these tiers.
 */
using UnityEngine;

public class CoinRechargeWidget:MonoBehaviour
{
    public enum RechargeIndex
    {
        Coin2 = 0,
        Coin5 = 1,
        Coin10 = 2,
        Coin15 = 3,
        Coin29=4
    }

    /// <summary>
    /// Entries line up with RechargePrices by position: Coin5 is index 1, which gives 60000 coins
    /// for a price of 5.
    /// </summary>
    private static readonly int[] CoinCountArray = new int[]{22000,60000,130000,200000,450000}; 
    private static readonly int[] RechargePrices = new int[]{2,5,10,15,29}; 

    public UILabel CoinCount;

    public UILabel Price;

    public RechargeIndex Type;

    public static int GetCoinCount(RechargeIndex type)
    {
        return CoinCountArray[(int) type];
    }

    /// <summary>
    /// 充值的价格，单位是元，需要转换成相应的大洋
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static int GetCoinPrice(RechargeIndex type)
    {
        return RechargePrices[(int) type];
    }

    // Use this for initialization
    void Start ()
	{
        CoinCount.text = GetCoinCount(Type).ToString();
        // The label is the ￥ sign followed by the integer price, so Coin29 shows ￥29.
        Price.text = "￥" + GetCoinPrice(Type);
	}

    public static RechargeIndex GetIndexFromChargeType(MsgMoney.ChargeType type)
    {
        switch (type)
        {
            case MsgMoney.ChargeType.BuyCoin2:
                return RechargeIndex.Coin2;
            case MsgMoney.ChargeType.BuyCoin5:
                return RechargeIndex.Coin5;
            case MsgMoney.ChargeType.BuyCoin10:
                return RechargeIndex.Coin10;
            case MsgMoney.ChargeType.BuyCoin15:
                return RechargeIndex.Coin15;
            case MsgMoney.ChargeType.BuyCoin29:
                return RechargeIndex.Coin29;
            default:
                // Any charge type without a tier here throws, and the message names the type.
                throw new System.Exception("the type is not validate" + type);
        }
    }
}
