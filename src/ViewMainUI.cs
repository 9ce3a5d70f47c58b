/*
 * Drives the main menu screen. Show registers the rifle and role buttons as tutorial targets on
 * first setup, refreshes the role, weapon and indicator widgets, and then either plays the
 * slide-in animation or finishes at once. The animations store their completion callback in
 * animEndAction, and AnimationEnd runs it when it is called. On finishing the show, one entry
 * popup is chosen in turn (tutorial, VIP offer, sign-up reward, achievements). The button handlers
 * open other views and close this one through CloseViewHandler. The battle path also sets
 * needShowViewBackUI, so the back UI reappears after the close.
 */
using UnityEngine;
using AutoGenerator;
public class ViewMainUI : ViewBase
{
    public Animation MainUiAnimation;
    public GameObject[] RoleSpriteArr;
    public GameObject[] RoleNameArr;
    public UISprite RifleSprite;
    public UISprite CannoSprite;
    public UISprite LaserSprite;
    public GameObject CannonGameObject;
    public GameObject LaserGameObject;
    public GameObject GiftButton;
    public GameObject[] TutorialBlackSprite;
    public GameObject RifleButton;
    public GameObject RifleAnimationGameObject;
    public UIWidget[] RifleWidgets;
    public GameObject RoleButton;
    public GameObject RoleAnimationGameObject;
    public UIWidget[] RoleWidgets;
    public GameObject[] TutorialHideGameObjects;

    //成就小图标
    public GameObject AchieveIndicateRoot;
    public UILabel AchieveUnclamCount;
    public UISprite FreeBoxIndicator;
    public GameObject promotionBtn;
    public override ViewType TypeDefine { get { return ViewType.MainUI; } }
    /// <summary>
    /// Set only by the battle button. It is read after the close finishes to reopen the back UI,
    /// and showViewBackUI clears it.
    /// </summary>
    private bool needShowViewBackUI = false;
   
    /// <summary>
    /// Callbacks that the open and close animations set before playing. AnimationStart and
    /// AnimationEnd run them when not null.
    /// </summary>
    private System.Action animStartAction;
    private System.Action animEndAction;
    private bool isInit;
    public void Show(bool isInit = false, bool showAnimation = false)
    {
        base.ShowView();
        this.isInit= isInit;
        // The promotion button is shown only when CouldPurchaseNow holds, checked again on every
        // Show.
        promotionBtn.SetActive(CouldPurchaseNow());
        if (isInit)
        {
            TutorialTarget target = new TutorialTarget(TutorialBlackSprite, RifleButton, RifleAnimationGameObject, RifleWidgets, TutorialHideGameObjects);
            // Each key is overwritten if it already exists, because Dictionary.Add throws on a
            // duplicate key when Show runs again with isInit true.
            if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey(NodeCheckTarget.RifleButton))
            {
                ViewTutorialRoot.Instance.TargetDictionary[NodeCheckTarget.RifleButton] = target;
            }
            else
            {
                ViewTutorialRoot.Instance.TargetDictionary.Add(NodeCheckTarget.RifleButton, target);
            }
            target = new TutorialTarget(TutorialBlackSprite, RoleButton, RoleAnimationGameObject, RoleWidgets, TutorialHideGameObjects);
            if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey(NodeCheckTarget.RoleButton))
            {
                ViewTutorialRoot.Instance.TargetDictionary[NodeCheckTarget.RoleButton] = target;
            }
            else
            {
                ViewTutorialRoot.Instance.TargetDictionary.Add(NodeCheckTarget.RoleButton,target);
            }
        }

        UIMainMenuManager.Instance.showChapterSelect(false);
        RefreshAll();
        
        // The back UI is closed while the main menu is up. It is reopened through showViewBackUI
        // only after the battle-button close.
        ViewBackUI viewBackUI = UIMainMenuManager.Instance.GetView(ViewType.BackUI) as ViewBackUI;
        if (viewBackUI != null)
        {
            viewBackUI.CloseView();
        }
        // Without animation the finish step runs at once. Otherwise it runs when AnimationEnd is
        // called after the clip.
        if (showAnimation)
        {
            PlayOpenAnimation();
        }
        else
        {
            ShowAnimationFinish();
        }
    }
    bool CouldPurchaseNow()
    {
        // A stored timestamp of 0 counts as never having taken attendance, so purchase is allowed
        // at once.
        if (Player.Instance.lastTokeAttendanceTime == 0)
        {
            return true;
        }

        // Purchase is allowed only when GameTimer.TimeSpanDays reports a positive day count
        // between now and the last attendance timestamp.
        int days = GameTimer.TimeSpanDays(GameTimer.SystemNowTimeStamp, Player.Instance.lastTokeAttendanceTime);
        return days > 0;
    }
    void changeRole()
    {
        // Role IDs are 1-based, so equipRoleID 2 activates only index 1 of both arrays.
        // RoleNameArr must be at least as long as RoleSpriteArr because the loop indexes both by
        // the sprite count.
        int roleIndex = Player.Instance.equipRoleID - 1;
        int roleImageNum = RoleSpriteArr.Length;
        for (int i = 0; i < roleImageNum; i++)
        {
            RoleSpriteArr[i].SetActive(i == roleIndex);
            RoleNameArr[i].SetActive(i == roleIndex);
        }
    }
    void changeWeaponIcon()
    {
        var player = Player.Instance;
        WeaponArchiveData weapon = player.GetEquipedWeapon(WeaponType.Rifle);
        RifleSprite.spriteName = weapon.PrototypeData.Model;

        weapon = player.GetEquipedWeapon(WeaponType.Cannon);
        CannoSprite.spriteName = weapon.PrototypeData.Model;
        CannonGameObject.SetActive(true);

        weapon = player.GetEquipedWeapon(WeaponType.LaserGun);
        LaserSprite.spriteName = weapon.PrototypeData.Model;
        LaserGameObject.SetActive(true);
    }

    /// <summary>
    /// The flag is cleared before the view is shown so that a later non-battle close does not
    /// reopen the back UI.
    /// </summary>
    public void showViewBackUI()
    {
        needShowViewBackUI = false;
        ViewBackUI viewBackUI = UIMainMenuManager.Instance.GetView(ViewType.BackUI) as ViewBackUI;
        if (viewBackUI != null)
        {
            viewBackUI.Show(true);
        }
    }
    /// <summary>
    /// The chapter-select view is closed first when asked, and then this view closes either through
    /// the reverse animation or at once.
    /// </summary>
    protected void CloseViewHandler(bool needShowAnimation,bool closeChapterSelect)
    {
        if (closeChapterSelect)
        {
            ViewChapterSelect viewChapterSelect = UIMainMenuManager.Instance.GetView(ViewType.ChapterSelect) as ViewChapterSelect;
            viewChapterSelect.CloseView();
        }
        if (needShowAnimation)
        {
            PlayCloseAnimation();
        }
        else
        {
            CloseAnimationFinish();
        }
    }
    void PlayOpenAnimation()
    {
        animStartAction = null;
        // The completion step is bound before Play so that AnimationEnd can find it when the clip
        // reports its end.
        animEndAction = ShowAnimationFinish;
        MainUiAnimation.Play("Ani_UI_HuaDong");
        AudioManager.Instance.PlayClip("ui_01", AudioManager.AudioType.sfx);
    }

    void PlayCloseAnimation()
    {
        animStartAction = null;
        animEndAction = CloseAnimationFinish;
        MainUiAnimation.Play("Ani_UI_HuaDong_Fan");
        AudioManager.Instance.PlayClip("ui_01", AudioManager.AudioType.sfx);
    }

    public void AnimationStart()
    {
        if(animStartAction!=null)
        {
            animStartAction();
        }
    }

    public void AnimationEnd()
    {
        if(animEndAction!=null)
        {
            animEndAction();
        }
    }

    void CloseAnimationFinish()
    {
        CloseView();
        // The back UI reappears only on the battle close path, after this view itself has been
        // closed.
        if (needShowViewBackUI)
        {
            showViewBackUI();
        }
    }

    void ShowAnimationFinish()
    {
        #region 目前主界面需要显示附加的ui(音乐开关，阴影等)
        // Creates the extra main-screen UI objects, such as the music switch and shadows.
        UIMainMenuManager.Instance.createOtherUIObj();
        #endregion

        // The popup check runs before Player.enterMainMenu, so any popup it opens is already
        // showing when the player state records entry to the menu.
        viewShowCheck();
        Player.Instance.enterMainMenu();
    }
    void viewShowCheck()
    {
        Player.Instance.checkNeedShowGiftAtMainMenu(true);
        // A tutorial triggered by reaching the main menu takes priority. Returning here skips the
        // VIP, sign-up and achievement popups for this entry.
        if (NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.ToMainMenu))
        {
            return;
        }

        // The VIP offer is shown once: the flag is cleared before opening it, and buyVipFinish
        // refreshes the widgets after a purchase.
        if (!Player.Instance.IsVip() && Player.Instance.needShowVIPAtMainMenu)
        {
            Player.Instance.needShowVIPAtMainMenu=false;
            ViewGift.Instance.show(GiftType.VipCondition, buyVipFinish);
        }
        else
        {
            // The flag is cleared on this branch too, so a VIP player does not get the offer on a
            // later entry.
            Player.Instance.needShowVIPAtMainMenu = false;
            string uncheckBonus = Player.Instance.canGetVIPAward();
            // A non-null string from canGetVIPAward means a reward is waiting and is passed to the
            // sign-up view. Achievements are shown only when there is no such reward.
            if (uncheckBonus != null)
            {
                ViewSignUp signUp = UIMainMenuManager.Instance.GetView(ViewType.SignUp) as ViewSignUp;
                signUp.show(uncheckBonus);
            }
            else if(Player.Instance.IsAchievementUncheck)
            {
                ViewAchievement viewAchievement = UIMainMenuManager.Instance.GetView(ViewType.Achievement) as ViewAchievement;
                viewAchievement.Show();
                // All achievements are marked checked right after the view opens, so it does not
                // open again on the next entry.
                Player.Instance.SetAllAchievementChecked();
            }
        }
    }

    void buyVipFinish()
    {
        RefreshAll();
    }

    public void OnClickSettingButton()
    {
        MsgSystemSettingBattle msgSystemSettingBattle = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.SystemSettingBattle) as MsgSystemSettingBattle;
        msgSystemSettingBattle.Show();
    }

    public void OnClickArchievementButton()
    {
        ViewAchievement viewAchievement = UIMainMenuManager.Instance.GetView(ViewType.Achievement) as ViewAchievement;
        viewAchievement.Show();
    }

    public void OnClickPrizeButton()
    {
        ViewBuyTreasureBox viewBuyTreasureBox = UIMainMenuManager.Instance.GetView(ViewType.BuyTreasureBox) as ViewBuyTreasureBox;
        viewBuyTreasureBox.Show();
        // The store view is shown before this view closes without animation, also closing chapter
        // select.
        CloseViewHandler(false,true);
    }

    public void OnClickRankButton()
    {
        ViewRank viewRank = UIMainMenuManager.Instance.GetView(ViewType.Rank) as ViewRank;
        viewRank.Show();
    }

    public void OnClickRoleButton()
    {
        ViewRole viewRole = UIMainMenuManager.Instance.GetView(ViewType.Role) as ViewRole;
        viewRole.Show();
        CloseViewHandler(false,true);
    }
    public void OnClickRifleButton()
    {
        ViewWeapon viewWeapon = UIMainMenuManager.Instance.GetView(ViewType.Weapon) as ViewWeapon;
        // The two flags passed here differ from the ones in GotoRifleGod, which opens the same
        // rifle weapon view with false and true.
        viewWeapon.Show(WeaponType.Rifle, true,false);
        CloseViewHandler(false, true);
    }
    public void OnClickCannoButton()
    {
        ViewWeapon viewWeapon = UIMainMenuManager.Instance.GetView(ViewType.Weapon) as ViewWeapon;
        viewWeapon.Show(WeaponType.Cannon, true,false);
        CloseViewHandler(false, true);
    }
    public void OnClickLaserButton()
    {
        ViewWeapon viewWeapon = UIMainMenuManager.Instance.GetView(ViewType.Weapon) as ViewWeapon;
        viewWeapon.Show(WeaponType.LaserGun, true,false);
        CloseViewHandler(false, true);
    }

    public void GotoRifleGod()
    {
        ViewWeapon viewWeapon = UIMainMenuManager.Instance.GetView(ViewType.Weapon) as ViewWeapon;
        viewWeapon.Show(WeaponType.Rifle, false, true);
        CloseViewHandler(false, true);
    }

    public void OnClickBattleButton()
    {
        // This is the only handler that closes with animation, and it arms the back-UI reopen done
        // in CloseAnimationFinish.
        needShowViewBackUI = true;
        CloseViewHandler(true, false);    
    }

    /// <summary>
    /// 更新成就的小图标
    /// </summary>
    public void RefreshAchieveCount()
    {
        // Updates the small achievement icon: the badge shows the unclaimed count, and a count of
        // 0 hides the whole indicator.
        int unclamCount = Player.Instance.GetUnclamAchieveCount();
        if(unclamCount>0)
        {
            AchieveIndicateRoot.SetActive(true);
            AchieveUnclamCount.text = unclamCount.ToString();
        }
        else
        {
            AchieveIndicateRoot.SetActive(false);
        }
        TreasureBoxData primData = Player.Instance.TreasureBoxArchive;
        primData.CheckFreeLeftInfo();
        // The free-box indicator needs at least 600 seconds (10 × 60) since the last free prime
        // box and at least one free use left. After 300 seconds it stays hidden even if uses
        // remain.
        if (GameTimer.TimeSpanSeconds(GameTimer.SystemNowTimeStamp, primData.LastPrimeFreeTimestamp) >= 10*60 
            && primData.PrimeFreeTimesleft > 0)
        {
            FreeBoxIndicator.gameObject.SetActive(true);
        }
        else
        {
            FreeBoxIndicator.gameObject.SetActive(false);
        }
    }

    public void OnBackClicked()
    {
        // Scene 0 in the build list is loaded, and cached models and effects are cleared through
        // ResourceRecycler.
        Application.LoadLevel(0);
        ResourceRecycler.Instance.ClearAllModelAndEff();
    }

    public void OnVipClicked()
    {
        if(Player.Instance.IsVip())
        {
            MsgVip msgVip = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Vip) as MsgVip;
            msgVip.Show(false,null);
        }
        else
        {
            ViewGift.Instance.show(GiftType.VipCondition, buyVipFinish);
        }
    }
    /// <summary>
    /// Refreshes the indicators, the active role and the weapon icons. Show calls it, and a VIP
    /// purchase through buyVipFinish calls it again.
    /// </summary>
    protected void RefreshAll()
    {
        RefreshAchieveCount();
        changeRole();
        changeWeaponIcon();
    }
}
