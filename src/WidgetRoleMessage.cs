/*
 * Shows a role's level as icon digits and activates only the name object for that role, with
 * 1-based IDs (role 2 uses RoleNameArr[1]).
 */
using UnityEngine;

public class WidgetRoleMessage : MonoBehaviour
{
    public IconNumber RoleUnlockLevel;
    public GameObject[] RoleNameArr;

    public void refreshRoleMessage(int roleUnlockLevel, int roleID, bool isLock, bool isMax)
    {
        RoleUnlockLevel.refreshNumber(roleUnlockLevel);

        int index = roleID - 1;
        int length = RoleNameArr.Length;
        for (int i = 0; i < length; i++)
        {
            RoleNameArr[i].SetActive(i == index);
        }
    }
}
