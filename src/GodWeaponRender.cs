/*
 * Blacks out a weapon model for display and restores it. SetBlack hides the EFF child, saves the
 * renderer's materials in Origin and fills every material slot with the WeaponDisplay view's Black
 * material. SetOrigin puts the saved materials back and shows EFF again. IsChange2Black pairs the
 * two calls, so a repeated SetBlack cannot overwrite the saved originals with black ones.
 */
using UnityEngine;

public class GodWeaponRender : MonoBehaviour
{
    protected bool IsChange2Black;
    protected Material[] Origin;
    public Transform UIWeaponModel;

    public Transform CachedRoot
    {
        get
        {
            // With no UIWeaponModel assigned, this transform is used and stored for later calls.
            if (!UIWeaponModel)
            {
                UIWeaponModel = transform;
            }
            return UIWeaponModel;
        }
    }

    public void SetBlack()
    {
        ViewWeaponDisplay weaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;

        if (CachedRoot && !IsChange2Black)
        {
            //这时候应该关闭充能状态显示
            Transform effect = CachedRoot.FindChild("EFF");
            if (effect)
            {
                effect.gameObject.SetActive(false);
            }

            // A MeshRenderer is preferred; a SkinnedMeshRenderer is used only when none is found.
            Renderer renderer = CachedRoot.GetComponentInChildren<MeshRenderer>();
            if (renderer == null)
            {
                renderer = CachedRoot.GetComponentInChildren<SkinnedMeshRenderer>();
            }

            Material[] mats = new Material[renderer.materials.Length];
            for (int i = 0; i < mats.Length;++i )
            {
                mats[i] = weaponDisplay.Black;
            }

            // Origin must be read before the swap, because reading materials afterwards would
            // return the black ones.
            Origin = renderer.materials;
            renderer.materials = mats;
            IsChange2Black = true;
        }
    }

    public void SetOrigin()
    {
        ViewWeaponDisplay weaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;

        if (CachedRoot && IsChange2Black)
        {
            Renderer renderer = CachedRoot.GetComponentInChildren<MeshRenderer>();
            if (renderer == null)
            {
                renderer = CachedRoot.GetComponentInChildren<SkinnedMeshRenderer>();
            }

            IsChange2Black = false;
            renderer.materials = Origin;

            // EFF is shown again only after the original materials are back.
            Transform effect = CachedRoot.FindChild("EFF");
            if (effect)
            {
                effect.gameObject.SetActive(true);
            }
        }
    }
}
