/*
 * Shows a level-up coin price and forwards its button click to the callback given to FillData.
 */
using DatabaseExporter;
using UnityEngine;

public class LevelUpWidget:MonoBehaviour
{
    public UILabel Price;

    public GameObject LevelUpButton;

    public delegate void OnLevelUpClicked();

    protected OnLevelUpClicked OnClicked;

    public void FillData(int price, OnLevelUpClicked onClicked)
    {
        // The price turns red only when the player has fewer coins than the price; an equal amount
        // shows normally.
        if (Player.Instance.Coin < price)
        {
            Price.text = "[ff0000]" + price + "[-]";
        }
        else
        {
            Price.text = price.ToString();
        }
        OnClicked = onClicked;
    }   

    public void OnButtonClicked()
    {
        if (OnClicked != null)
        {
            OnClicked();
        }
    }

    protected void Start()
    {

        
    }
}
