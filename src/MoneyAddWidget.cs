/*
 * Opens the coin recharge view when the add button is clicked.
 */
using UnityEngine;

/// <summary>
/// 只有这里的目的在于加钱
/// </summary>
public class MoneyAddWidget:MonoBehaviour
{
    public void OnAddClicked()
    {
        var view = UIMainMenuManager.Instance.GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
        view.Show();
    }
}
