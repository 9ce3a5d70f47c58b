/*
 * Updates the role level-up panel. It shows only the selected role's icon, tinted dark when
 * locked, and either the level-up button with its star cost or the max-level icon. When an upgrade
 * is possible but the player has too few stars, the button stays active and only swaps to gray
 * sprites.
 */
using UnityEngine;

public class WidgetRoleLevelUp : MonoBehaviour
{
    public WidgetRoleIcon[] RoleIcons;
    public GameObject Base;
    public UIButton LevelUpButton;
    public GameObject MaxIcon;
    public GameObject Star;
    public UILabel NeedStarCount;

    private string disablePressSprite = "BtnGrayBright";
    private string defaultSprite = string.Empty;
    private string defaultPressSprite = string.Empty;

    public void refreshLevelUpInfo(int roleID, int nextLevel, int needStarNum, bool equiped, bool canLevelUp, bool isLock, bool isRMB)
    {
        if (isLock)
        {
            changeRole(roleID, new Color32(26, 26, 26, 255));
        }
        else
        {
            changeRole(roleID, Color.white);
        }
        if (canLevelUp)
        {
            int hasStarNum = Player.Instance.Stars;
            NeedStarCount.text = needStarNum.ToString();
            
            // Captures the button's own sprites on the first upgradeable refresh so they can be
            // put back after the button has been gray.
            if (string.IsNullOrEmpty(defaultSprite))
            {
                defaultSprite = LevelUpButton.normalSprite;
                defaultPressSprite = LevelUpButton.pressedSprite;
            }

            //当玩家星星大于等于升级所需的星星为普通按钮，否则为灰色按钮
            if (hasStarNum >= needStarNum)
            {
                LevelUpButton.normalSprite = defaultSprite;
                LevelUpButton.pressedSprite = defaultPressSprite;
            }
            else
            {
                LevelUpButton.normalSprite = LevelUpButton.disabledSprite;
                LevelUpButton.pressedSprite = disablePressSprite;
            }
        }
        Base.SetActive(!isLock);
        LevelUpButton.gameObject.SetActive(canLevelUp);
        MaxIcon.SetActive(!canLevelUp);
        Star.SetActive(canLevelUp);
    }

    private void changeRole(int roleID, Color color)
    {
        // Role IDs are 1-based, so role 2 shows RoleIcons[1] and hides the rest, and an ID outside
        // the array hides them all.
        int index = roleID - 1;
        int length = RoleIcons.Length;
        for (int i = 0; i < length; i++)
        {
            if (i == index)
            {
                RoleIcons[i].refresh(color);
                RoleIcons[i].gameObject.SetActive(true);
            }
            else
            {
                RoleIcons[i].gameObject.SetActive(false);
            }
        }
    }
}
