/*
 * Shows one upgrade cost as an icon, a resource name and owned over required count; for example, 3
 * and 10 give 3/10.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class UpgradeCostItem : MonoBehaviour
{
    public UISprite Icon;
    public UILabel Name;
    public UILabel Count;

    public void FillData(string icon, string resName, int ownedCount, int totalCount)
    {
        Icon.spriteName = icon;
        Name.text = resName;
        Count.text = ownedCount + "/" + totalCount;
    }

}
