/*
 * Role screen that shows the equipped role's level, upgrade cost and four stat bonuses, and spends
 * stars to level the role up. refreshRole looks up the current and next level records in the role
 * table, using a static cache of each role's highest level, and pushes them into the level-up,
 * message and quality widgets. Show, the gift popup callback and a successful level-up all call
 * refreshRole. Role ID 2 gets no gift popup or gift button, and the level-up widget gets isRMB set
 * for it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using DatabaseExporter;
using AutoGenerator;
using Random = UnityEngine.Random;

public class ViewRole : ViewBase
{
    public WidgetRoleLevelUp RoleLevelUp;
    public WidgetRoleMessage RoleMessage;
    public WidgetRoleQuality RoleQuality;
    [HideInInspector]
    public Transform Background;
    public GameObject RoleGift;
    public UILabel HasStarCount;
	
	public GameObject PoliceDogIcon;
	
    private int currentRoleID;
    private int currentRoleMaxLevel;

    private static Dictionary<int, int> roleMaxLevelDictionary = new Dictionary<int, int>();
    /// <summary>
    /// Built on first use and shared by all instances. It keeps the largest Level among each role
    /// ID's records, so records at levels 1, 2 and 3 for ID 1 give 1→3. If the table is empty, the
    /// scan repeats on every access.
    /// </summary>
    private static Dictionary<int, int> RoleMaxLevelDictionary
    {
        get
        {
            if (roleMaxLevelDictionary.Count == 0)
            {
                List<RoleData> allRoleDatas = DataBaseManager.Instance.RoleDataRecords;

                int tempID = 0;
                int tempMaxLevel = 0;
                for (int i = 0, length = allRoleDatas.Count; i < length; i++)
                {
                    RoleData roleData = allRoleDatas[i];
                    tempID = roleData.ID;
                    tempMaxLevel = roleData.Level;
                    if (!roleMaxLevelDictionary.ContainsKey(tempID))
                    {
                        roleMaxLevelDictionary.Add(tempID, tempMaxLevel);
                    }
                    else
                    {
                        if (roleMaxLevelDictionary[tempID] < tempMaxLevel)
                        {
                            roleMaxLevelDictionary[tempID] = tempMaxLevel;
                        }
                    }
                }
            }
            return roleMaxLevelDictionary;
        }
    }

    private RoleData currentRoleData;
    private RoleData nextRoleData;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.Role;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        currentRoleID = Player.Instance.equipRoleID;
    }

    protected override void OnClose()
    {
        base.OnClose();
        Background.gameObject.SetActive(false);
    }

    public void Show()
    {
        base.ShowView();
        refreshRole();
        Background.gameObject.SetActive(true);

        if (currentRoleID != 2)
        {
            // refreshRole is passed to the gift popup as its callback.
            ViewGift.Instance.show(GiftType.Role, refreshRole, null, false);
        }
		
		PoliceDogIcon.SetActive(Player.Instance.IsVip());
    }

    protected void refreshRole()
    {
        RefreshStar();

        List<RoleData> allRoleDatas = DataBaseManager.Instance.RoleDataRecords;

        currentRoleID = Player.Instance.equipRoleID;
        // The equipped ID must exist in the role table or this lookup throws. A stored level of 0
        // is shown as level 1.
        currentRoleMaxLevel = RoleMaxLevelDictionary[currentRoleID];
        int tempLevel = Player.Instance.roleLevel;

        if (tempLevel == 0)
        {
            tempLevel = 1;
        }
        currentRoleData = allRoleDatas.Find(delegate(RoleData tempData)
        {
            return tempData.ID == currentRoleID && tempData.Level == tempLevel;
        });
        
        bool canLevelUp = false;
        int needStarNum = 0;
        // Below the cap, the next record supplies the cost. At the cap, next equals current, so
        // the quality widget gets identical current and next values and the cost stays 0.
        if (tempLevel < currentRoleMaxLevel)
        {
            nextRoleData = allRoleDatas.Find(delegate(RoleData tempData)
            {
                return tempData.ID == currentRoleID && tempData.Level == tempLevel + 1;
            });
            canLevelUp = true;
            needStarNum = nextRoleData.Star;
        }
        else
        {
            nextRoleData = currentRoleData;
        }

        // Passes the level after the current one, equiped true and isLock false, with isRMB true
        // only for role 2.
        RoleLevelUp.refreshLevelUpInfo(currentRoleID, tempLevel + 1, needStarNum, true, canLevelUp, false, currentRoleID == 2);
        RoleMessage.refreshRoleMessage(currentRoleData.Level, currentRoleData.ID, false, tempLevel == currentRoleMaxLevel);
        RoleQuality.refreshQualityInfo(currentRoleData.BloodUp, nextRoleData.BloodUp, currentRoleData.RifleUp, nextRoleData.RifleUp, currentRoleData.CannonUp, nextRoleData.CannonUp,
            currentRoleData.LaserUp, nextRoleData.LaserUp, tempLevel == currentRoleMaxLevel);
        RoleGift.SetActive(!(currentRoleID == 2));
    }

    public void RefreshStar()
    {
        HasStarCount.text = Player.Instance.Stars + string.Empty;
    }

    public override void CloseView()
    {
        base.CloseView();
        ViewMainUI mainUIView = UIMainMenuManager.Instance.GetView(ViewType.MainUI) as ViewMainUI;
        mainUIView.Show(false, false);
    }

    public void OnClickLevelUpButton()
    {
        // With 10 stars and a cost of 6, the level rises by one and 4 stars are left; the archive
        // is saved before the view refreshes.
        if (Player.Instance.Stars >= nextRoleData.Star)
        {
            Player.Instance.roleLevel++;
            Player.Instance.Stars -= nextRoleData.Star;
            Player.Instance[AchieveType.RoleLevelup].AchieveCount++;
            Player.Instance.SaveArchive();
            refreshRole();

            MsgSuccess msgSuccess = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Success) as MsgSuccess;
            msgSuccess.Show(string.Empty);
            AudioManager.Instance.PlayClip("equip_01", AudioManager.AudioType.sfx, false);
        }
        else
        {
            MsgYesNo mgYesNo = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.YesNo) as MsgYesNo;
            mgYesNo.Show(MsgYesNo.ShowType.ShortOfStar, OnGotoBattleClicked);
        }
    }

    private void OnGotoBattleClicked()
    {
        // Calls ViewBase.CloseView directly, skipping this class's override so the main UI isn't
        // shown before the chapter select opens.
        base.CloseView();
        ViewBackUI viewBackUI = UIMainMenuManager.Instance.GetView(ViewType.BackUI) as ViewBackUI;
        viewBackUI.Show(false);

        // 开放已解锁关卡当中最大的一关
        int maxChapter = Player.Instance.GetMaxChapterUnlock();
        int maxLevel = Player.Instance.GetMaxLevelUnlock(maxChapter);
        SceneLoader.Instance.CurrentChaper = maxChapter;
        SceneLoader.Instance.CurrentLevel = maxLevel;
        ViewChapterSelect levelView = UIMainMenuManager.Instance.GetView(ViewType.ChapterSelect) as ViewChapterSelect;
        levelView.Show(true);
    }

    public void OnClickRoleGiftButton()
    {
        ViewGift.Instance.show(GiftType.Role, refreshRole, null, false);
    }

   
}
