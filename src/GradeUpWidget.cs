/*
 * Shows the soul, crystal and coin costs of a weapon grade-up, and forwards its button click to
 * the callback supplied to FillData.
 */
using DatabaseExporter;
using UnityEngine;

public class GradeUpWidget:MonoBehaviour
{
    public UILabel CostSoul;

    public UILabel CostCrystal;

    public UILabel CostCoin;

    public UISprite SoulIcon;

    protected OnGradeUpClicked OnClicked;

    public delegate void OnGradeUpClicked();

    public void FillData(AutoGenerator.WeaponType weaponType, int soul, int crystal, int coin, OnGradeUpClicked onClicked)
    {
        CostSoul.text = soul.ToString();
        CostCrystal.text = crystal.ToString();
        // The coin cost is wrapped in NGUI red colour tags unless the player holds strictly more
        // coins, so an exact match still shows red.
        CostCoin.text = Player.Instance.Coin > coin ? coin.ToString() : "[FF0000]" + coin.ToString() + "[-]";
        OnClicked = onClicked;
        SoulIcon.spriteName = GetSoulIconName(weaponType);
    }

    public static string GetSoulIconName(AutoGenerator.WeaponType weaponType)
    {
        switch (weaponType)
        {
            case AutoGenerator.WeaponType.Rifle:
                return "RifleSoul";
            case AutoGenerator.WeaponType.Cannon:
                return "CannonSoul";
            case AutoGenerator.WeaponType.LaserGun:
                return "LaserSoul";
            default:
                // Any other weapon type throws here, which stops FillData after the cost labels
                // and the callback are already set.
                throw new System.ArgumentOutOfRangeException("weaponType");
        }
    }

    public void OnButtonClicked()
    {
        if (OnClicked != null)
        {
            OnClicked();
        }
    }

}
