/*
 * Fills one weapon-archive entry. The icon name comes from the weapon's type and quality. A locked
 * weapon shows an unlock badge and its display name, while an unlocked weapon shows its current
 * level or a max-level badge. The two static helpers are pure lookups used by FillData.
 */
using System;
using DatabaseExporter;
using UnityEngine;

public class GodUnlockConWidget : MonoBehaviour
{
    public UILabel Text;

    public UISprite Icon;

    public UISprite Unlock;

    public UISprite Max;

    public void FillData(WeaponArchiveData data)
    {
        Icon.spriteName = GetIconName(data.Type, data.Quality);
        if (data.Unlocked)
        {
            Unlock.gameObject.SetActive(false);
            // Levels below StaticData.MaxWeaponLevel show the level text; a weapon at or above
            // that level shows the max badge instead.
            if (data.Level < StaticData.MaxWeaponLevel)
            {
                Text.text = string.Format("当前升至{0}级", data.Level);
                Max.gameObject.SetActive(false);
            }
            else
            {
                Text.text = "已满级";
                Max.gameObject.SetActive(true);
            }
        }
        else
        {
            Max.gameObject.SetActive(false);
            Unlock.gameObject.SetActive(true);
            // Locked weapons show the name from GetWeaponName, and an ID without a case gives an
            // empty label.
            Text.text = GetWeaponName(data.ID);
        }
    }

    private static string GetIconName(AutoGenerator.WeaponType type, AutoGenerator.WeaponQuality quality)
    {
        // The name is built as Icon plus a type part plus a quality part, so a Red LaserGun
        // becomes IconLaserS. An unlisted type or quality adds nothing, and the name simply lacks
        // that part.
        string name = "Icon";
        switch (type)
        {
            case AutoGenerator.WeaponType.Rifle:
                name = name + "Rifle";
                break;
            case AutoGenerator.WeaponType.Cannon:
                name = name + "Connon";
                break;
            case AutoGenerator.WeaponType.LaserGun:
                name = name + "Laser";
                break;
        }
        switch (quality)
        {
            case AutoGenerator.WeaponQuality.Purple:
                name = name + "A";
                break;
            case AutoGenerator.WeaponQuality.Red:
                name = name + "S";
                break;
            case AutoGenerator.WeaponQuality.Blue:
                name = name + "B";
                break;
        }
        return name;
    }

    private static string GetWeaponName(AutoGenerator.WeaponID id)
    {
        // Only the twelve IDs L1–L4, C1–C4 and R1–R4 have names; every other ID returns
        // string.Empty.
        switch (id)
        {
            case AutoGenerator.WeaponID.L1:
                return "毁灭激光";
            case AutoGenerator.WeaponID.L2:
                return "命运之光";
            case AutoGenerator.WeaponID.L3:
                return "灵魂幽光";
            case AutoGenerator.WeaponID.L4:
                return "虚空神光";
            case AutoGenerator.WeaponID.C1:
                return "丛林手炮";
            case AutoGenerator.WeaponID.C2:
                return "罪恶火炮";
            case AutoGenerator.WeaponID.C3:
                return "怒龙巨炮";
            case AutoGenerator.WeaponID.C4:
                return "炼狱魔炮";
            case AutoGenerator.WeaponID.R1:
                return "迷踪步枪";
            case AutoGenerator.WeaponID.R2:
                return "落日火枪";
            case AutoGenerator.WeaponID.R3:
                return "飓风机枪";
            case AutoGenerator.WeaponID.R4:
                return "审判之枪";
            default:
                return string.Empty;
        }
    }
}
