/*
 * Holds a role's icon sprites; WidgetRoleLevelUp calls refresh with a tint color.
 */
using UnityEngine;

public class WidgetRoleIcon : MonoBehaviour
{
    public UISprite[] IconArr;

    public void refresh(Color color)
    {
    }
}
