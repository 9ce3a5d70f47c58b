/*
 * A wrap-content list whose item update only calls the base class.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class WeaponGrid : UIWrapContent
{
    protected override void UpdateItem(Transform item, int index)
    {
        base.UpdateItem(item, index);
    }
}
