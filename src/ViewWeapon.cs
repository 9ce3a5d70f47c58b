/*
 * Weapon upgrade screen that shows one weapon's archive entry (CachedData): quality badge, stars,
 * stat bars and controls to equip, unlock, level up or unlock the god weapon, while a separate
 * ViewWeaponDisplay view renders the model. Show picks the equipped weapon, or the Orange one, and
 * RefreshCurrWeapon derives every widget's visibility and text from CachedData. Successful unlock,
 * equip and level-up actions change coins or weapon state and then refresh. Left/right, gift and
 * condition-widget navigation move CachedData and ask the display view to swap models, clearing
 * AnimationFinished until WeaponExchangeFinish sets it again.
 */
using System;
using AutoGenerator;
using UnityEngine;

public class ViewWeapon : ViewBase
{
    public UISprite Quality;
    public UISprite WeaponName;

    public UIGrid StarRoot;
    public UISprite MaxRoot;
    public UISprite MaxRoot1;

    public Transform EquipedRoot;
    public Transform EquipRoot;
    public Transform LevelUpRoot;
    public Transform LockRoot;
    public UILabel LevelUpPrice;
    public UILabel Coin;
    public UILabel LevelUpTopPrice;
    public UILabel UnlockPrice;
    public Transform CoinRoot;
    public Transform BtnUnlock;

    public UIProgressBarExtend Demage;
    public UIProgressBarExtend Speed;
    public UIProgressBarExtend Range;
    public Transform GodUnlockEff;
    public Transform WeaponBackground;

    /// <summary>
    /// The weapon type being shown. Type tabs only re-show the view when a different type is
    /// picked, and the god-weapon lookups use it.
    /// </summary>
    protected WeaponType CurrType;
    /// <summary>
    /// The archive entry on screen. RefreshCurrWeapon and most click handlers read it, so Show must
    /// have set it first.
    /// </summary>
    protected WeaponArchiveData CachedData;

    /// <summary>
    /// Type tabs: index i belongs to the type whose integer value is i+1.
    /// </summary>
    public UIButton[] BtnWeaponSel;
    public UIButton BtnGift;

    public UILabel TextGodUnlock;
    public UIButton BtnGodUnlock;
    public GodUnlockConWidget AWeaponCon;
    public GodUnlockConWidget BWeaponCon;
    public GodUnlockConWidget SWeaponCon;


    /// <summary>
    /// The gift currently offered for weapons, set by RefreshGiftBtn. None hides the gift button
    /// and suppresses the automatic gift popup in Show.
    /// </summary>
    private GiftType giftButtonType = GiftType.None;
    public override ViewType TypeDefine
    {
        get { return ViewType.Weapon; }
    }


    /// <summary>
    /// Switching type re-shows the view without the gift popup; clicking the type already shown
    /// does nothing.
    /// </summary>
    public void OnRifleClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }

        if (CurrType != WeaponType.Rifle)
        {
            CurrType = WeaponType.Rifle;
            Show(WeaponType.Rifle, false);
        }
    }

    /// <summary>
    /// Hint text saying that the B, A and S weapons of this type must all reach max level to
    /// activate its god weapon. Only the three tab types have a hint; any other type throws.
    /// </summary>
    private static string GetGodWeaponUnlockStr(WeaponType type)
    {
        switch (type)
        {
            case WeaponType.Rifle:
                return "B级、A级、S级枪均升至满级，即可激活神器——审判之枪";
            case WeaponType.Cannon:
                return "B级、A级、S级炮均升至满级，即可激活神器——炼狱魔炮";
            case WeaponType.LaserGun:
                return "B级、A级、S级光均升至满级，即可激活神器——虚空神光";
            default:
                throw new Exception("the weapon type is invalidate " + type);
        }
    }

    public void OnCannonClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }
        if (CurrType != WeaponType.Cannon)
        {
            CurrType = WeaponType.Cannon;
            Show(WeaponType.Cannon, false);
        }
    }

    public void OnLaserClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }
        if (CurrType != WeaponType.LaserGun)
        {
            CurrType = WeaponType.LaserGun;
            Show(WeaponType.LaserGun, false);
        }
    }

    /// <summary>
    /// Rebuilds the panel from CachedData. nextLvData is null at max level, which hides the
    /// level-up controls and zeroes the bar extensions.
    /// </summary>
    private void RefreshCurrWeapon()
    {
        var nextLvData = CachedData.GetNextLevelData();
        WeaponName.spriteName = CachedData.PrototypeData.Name;
        Quality.spriteName = GetWeaponQualitySpriteName(CachedData.Quality);
        if (CachedData.IsEquiped())
        {
            EquipRoot.gameObject.SetActive(false);
            EquipedRoot.gameObject.SetActive(true);
        }
        else
        {
            EquipedRoot.gameObject.SetActive(false);
            EquipRoot.gameObject.SetActive(true);
        }

        RefreshStars();

        if (CachedData.Unlocked)
        {
            LockRoot.gameObject.SetActive(false);
            if (nextLvData != null)
            {
                LevelUpRoot.gameObject.SetActive(true);
                LevelUpPrice.text = nextLvData.Coin.ToString();
                LevelUpTopPrice.text = CachedData.GetLevelUpMaxCost().ToString();
            }
            else
            {
                LevelUpRoot.gameObject.SetActive(false);
            }
        }
        else
        {
            // A locked weapon can't be equipped or levelled, so only its unlock price and unlock
            // button show.
            EquipRoot.gameObject.SetActive(false);
            LevelUpRoot.gameObject.SetActive(false);
            UnlockPrice.text = CachedData.PrototypeData.Coin.ToString();
            CoinRoot.gameObject.SetActive(true);
            BtnUnlock.gameObject.SetActive(true);
            LockRoot.gameObject.SetActive(true);
        }

        // The bars show the prototype stats scaled by CalcValuePercent, and the extension shows
        // the next level's gain over the prototype. For example, Dph 1500 with a next-level Dph of
        // 1800 gives value 0.5 and extension 0.1.
        Demage.value = CalcValuePercent(CachedData.PrototypeData.Dph, WeaponValue.Demage);
        Speed.value = CalcValuePercent(CachedData.PrototypeData.Speed, WeaponValue.Speed);
        Range.value = CalcValuePercent(CachedData.PrototypeData.Range, WeaponValue.Range);
        if (nextLvData != null)
        {
            Demage.extendValue =
                CalcValuePercent(nextLvData.Dph - CachedData.PrototypeData.Dph, WeaponValue.Demage);
            Speed.extendValue =
                CalcValuePercent(nextLvData.Speed - CachedData.PrototypeData.Speed, WeaponValue.Speed);
            Range.extendValue =
                CalcValuePercent(nextLvData.Range - CachedData.PrototypeData.Range, WeaponValue.Range);
        }
        else
        {
            Demage.extendValue = 0;
            Speed.extendValue = 0;
            Range.extendValue = 0;
        }


        // Orange weapons aren't bought with coins. While locked, the coin unlock is hidden and the
        // B, A and S condition widgets show the Blue, Purple and Red weapons of the same type.
        if (CachedData.Quality == WeaponQuality.Orange)
        {
            if (CachedData.Unlocked)
            {
                AWeaponCon.gameObject.SetActive(false);
                BWeaponCon.gameObject.SetActive(false);
                SWeaponCon.gameObject.SetActive(false);

                TextGodUnlock.gameObject.SetActive(false);
                BtnGodUnlock.gameObject.SetActive(false);
            }
            else
            {
                BtnUnlock.gameObject.SetActive(false);
                CoinRoot.gameObject.SetActive(false);

                BWeaponCon.gameObject.SetActive(true);
                BWeaponCon.FillData(Player.Instance.GetWeaponData(CurrType, WeaponQuality.Blue));

                AWeaponCon.gameObject.SetActive(true);
                AWeaponCon.FillData(Player.Instance.GetWeaponData(CurrType, WeaponQuality.Purple));

                SWeaponCon.gameObject.SetActive(true);
                SWeaponCon.FillData(Player.Instance.GetWeaponData(CurrType, WeaponQuality.Red));

                // The god-unlock button appears only when all three condition weapons are at max
                // level; until then the hint text shows.
                if (GodWeaponCouldUnlock())
                {
                    TextGodUnlock.gameObject.SetActive(false);
                    BtnGodUnlock.gameObject.SetActive(true);
                }
                else
                {
                    TextGodUnlock.gameObject.SetActive(true);
                    TextGodUnlock.text = GetGodWeaponUnlockStr(CurrType);
                    BtnGodUnlock.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            TextGodUnlock.gameObject.SetActive(false);
            BtnGodUnlock.gameObject.SetActive(false);

            AWeaponCon.gameObject.SetActive(false);
            BWeaponCon.gameObject.SetActive(false);
            SWeaponCon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// True only when the Blue, Purple and Red weapons of CurrType are all at
    /// StaticData.MaxWeaponLevel; it stops at the first one below.
    /// </summary>
    private bool GodWeaponCouldUnlock()
    {
        var blue = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Blue);
        if (blue.Level < StaticData.MaxWeaponLevel)
        {
            return false;
        }

        var purple = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Purple);
        if (purple.Level < StaticData.MaxWeaponLevel)
        {
            return false;
        }

        var red = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Red);
        if (red.Level < StaticData.MaxWeaponLevel)
        {
            return false;
        }
        return true;
    }

    public void UnlockGodWeaponClicked()
    {
        if (GodWeaponCouldUnlock())
        {
            // GodUnlockEff is optional and is only shown when assigned.
            if (GodUnlockEff)
            {
                GodUnlockEff.gameObject.SetActive(true);                
            }
            AudioManager.Instance.PlayClip("equip_01");
            // The god-unlock button is visible only while CachedData is the locked Orange weapon,
            // so the refreshes below show that same weapon as unlocked.
            var data = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Orange);
            data.UnlockWeapon();
            Player.Instance.SaveArchive();
            RefreshCurrWeapon();

            var viewGodWeapon = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
            viewGodWeapon.RefreshWeapon(CachedData);
        }
    }

    /// <summary>
    /// Maps quality to the badge sprite (Green to C up to Orange to God); any other value throws.
    /// </summary>
    private static string GetWeaponQualitySpriteName(WeaponQuality quality)
    {
        switch (quality)
        {
            case WeaponQuality.Green:
                return "SpriteC";
            case WeaponQuality.Blue:
                return "SpriteB";
            case WeaponQuality.Purple:
                return "SpriteA";
            case WeaponQuality.Red:
                return "SpriteS";
            case WeaponQuality.Orange:
                return "SpriteGod";
            default:
                throw new ArgumentOutOfRangeException("quality");
        }
    }

    /// <summary>
    /// At max level the star row gives way to the two max markers. Otherwise star i is lit when i
    /// &lt; Level - 1, so Level 3 lights stars 0 and 1 and the rest show the back sprite.
    /// </summary>
    protected void RefreshStars()
    {
        if (CachedData.Level == StaticData.MaxWeaponLevel)
        {
            StarRoot.gameObject.SetActive(false);
            MaxRoot.gameObject.SetActive(true);
            MaxRoot1.gameObject.SetActive(true);
        }
        else
        {
            StarRoot.gameObject.SetActive(true);
            MaxRoot.gameObject.SetActive(false);
            MaxRoot1.gameObject.SetActive(false);

            var lst = StarRoot.GetChildList();

            for (int i = 0; i < lst.Count; i++)
            {
                var sp = lst[i].GetComponent<UISprite>();
                sp.spriteName = i < CachedData.Level - 1 ? "SpriteStar" : "SpriteStarBack";
            }
        }
    }

    /// <summary>
    /// The tabs pass showGift false. toGod opens the type's Orange weapon instead of the equipped
    /// one.
    /// </summary>
    public void Show(WeaponType type, bool showGift = true, bool toGod = false)
    {
        ShowView();

        // Runs before the gift check below so that giftButtonType is current.
        RefreshGiftBtn();

        CurrType = type;
        // Disables the tab of the shown type; for example, a type with value 2 disables
        // BtnWeaponSel[1].
        for (var i = 0; i < 3; i++)
        {
            BtnWeaponSel[i].isEnabled = !(i + 1 == (int)type);
        }

        if (GodUnlockEff)
        {
            GodUnlockEff.gameObject.SetActive(false);
        }

        if (showGift)
        {
            // Post-increment, so the popup can show when the counter reads 0, 3, 6 and so on. The
            // counter advances on every showGift open, even when no gift is offered.
            if (Player.Instance.OpenWeaponViewCount++ % 3 == 0 && giftButtonType != GiftType.None)
            {
                ViewGift.Instance.show(giftButtonType, RefreshAllAfterBoughtWeaponGift, null);
            }
        }

        if (toGod)
        {
            CachedData = Player.Instance.GetWeaponData(type, WeaponQuality.Orange);
        }
        else
        {
            CachedData = Player.Instance.GetEquipedWeapon(type);
        }

        RefreshCurrWeapon();

        // The display view receives the same entry, so model and panel start in step.
        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.Show(CachedData);
        WeaponBackground.gameObject.SetActive(true);

        RefreshCoin();
    }

    public void OnBackClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }

        // If the chapter-select view isn't found as a ViewChapterSelect, nothing happens and this
        // view stays open.
        var viewChapterSelect = UIMainMenuManager.Instance.GetView(ViewType.ChapterSelect) as ViewChapterSelect;
        if (viewChapterSelect != null)
        {
            viewChapterSelect.Show();
            CloseView();
        }
    }

    /// <summary>
    /// Runs on any close: it also closes the display view and brings back the main UI.
    /// </summary>
    protected override void OnClose()
    {
        base.OnClose();
        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay);
        viewWeaponDisplay.CloseView();
        WeaponBackground.gameObject.SetActive(false);


        var mainUI = UIMainMenuManager.Instance.GetView(ViewType.MainUI) as ViewMainUI;
        mainUI.Show();
        WeaponBackground.gameObject.SetActive(false);
    }

    public void OnLeftClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }

        // CachedData moves first so the display gets the new model. The panel is refreshed
        // immediately, while AnimationFinished stays false until WeaponExchangeFinish.
        GetPrevWeapon();
        AnimationFinished = false;

        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.ExchangeWeapon(false, CachedData.PrototypeData.Model, CachedData);

        RefreshCurrWeapon();
    }

    public void OnRightClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }

        GetNextWeapon();
        AnimationFinished = false;

        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.ExchangeWeapon(true, CachedData.PrototypeData.Model, CachedData);

        RefreshCurrWeapon();
    }

    /// <summary>
    /// Steps forward through Player's list for this type and wraps from last to first; an ID not in
    /// the list gives FindIndex -1, which steps to index 0. For non-VIP players, Orange weapons are
    /// skipped by recursing to the next entry.
    /// </summary>
    protected void GetNextWeapon()
    {
        var lstWeapon = Player.Instance.GetWeaponList(CachedData.Type);

        var idx = lstWeapon.FindIndex(tmp => tmp.ID == CachedData.ID);
        if (idx >= lstWeapon.Count - 1)
        {
            idx = 0;
        }
        else
        {
            ++idx;
        }
        CachedData = lstWeapon[idx];

        if (!Player.Instance.IsVip() && CachedData.Quality == WeaponQuality.Orange)
        {
            GetNextWeapon();
        }
    }

    public void WeaponExchangeFinish()
    {
        AnimationFinished = true;
    }

    /// <summary>
    /// Mirror of GetNextWeapon: the first entry wraps to the last, and an ID not in the list also
    /// lands on the last.
    /// </summary>
    protected void GetPrevWeapon()
    {
        var lstWeapon = Player.Instance.GetWeaponList(CachedData.Type);

        var idx = lstWeapon.FindIndex(tmp => tmp.ID == CachedData.ID);
        if (idx > 0)
        {
            --idx;
        }
        else
        {
            idx = lstWeapon.Count - 1;
        }

        CachedData = lstWeapon[idx];

        if (!Player.Instance.IsVip() && CachedData.Quality == WeaponQuality.Orange)
        {
            GetPrevWeapon();
        }
    }

    /// <summary>
    /// Turns a stat into a bar fraction using a fixed ceiling per stat: damage 3000, speed 10,
    /// range 8000. For example, range 2000 gives 0.25.
    /// </summary>
    protected static float CalcValuePercent(float value, WeaponValue type)
    {
        switch (type)
        {
            case WeaponValue.Demage:
                return value / 3000f;
            case WeaponValue.Speed:
                return value / 10f;
            case WeaponValue.Range:
                return value / 8000f;
            default:
                throw new ArgumentOutOfRangeException("type" + type);
        }
    }

    public void OnUnlockClicked()
    {
        // Coin unlock applies only to locked non-Orange weapons, which are unlocked through the
        // god-weapon path instead. The refresh below runs even when coins are short.
        if (!CachedData.Unlocked && CachedData.Quality != WeaponQuality.Orange)
        {
            if (Player.Instance.Coin < CachedData.PrototypeData.Coin)
            {
                MessageBoxManager.ShortOfCoin();
            }
            else
            {
                // Deducts the prototype price shown in UnlockPrice.
                Player.Instance.Coin -= CachedData.PrototypeData.Coin;
                CachedData.UnlockWeapon();
                var msgSuccess = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Success) as MsgSuccess;
                msgSuccess.Show(string.Empty);
                // The unlocks and equip save the archive here; level-up paths do not call
                // SaveArchive.
                Player.Instance.SaveArchive();
                AudioManager.Instance.PlayClip("equip_01");
            }
            RefreshAll();
        }
    }
    private void UnlockFinished()
    {
        RefreshAll();

        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.RefreshWeapon(CachedData);
        AudioManager.Instance.PlayClip("equip_01");
    }

    public void OnEquipClicked()
    {
        // Records this weapon as the equipped one for its type, so a later Show opens on it.
        Player.Instance.SetEquipedWeapon(CachedData.Type, CachedData.ID);
        Player.Instance.SaveArchive();
        RefreshCurrWeapon();
    }

    public void OnLevelUpClicked()
    {
        // Charges the next level's price and raises the level once; at max level there is no next
        // data and nothing happens.
        var nextLvData = CachedData.GetNextLevelData();
        if (nextLvData != null)
        {
            if (Player.Instance.Coin >= nextLvData.Coin)
            {
                Player.Instance.Coin -= nextLvData.Coin;
                CachedData.UpLevel();
                AudioManager.Instance.PlayClip("equip_01");
                RefreshCurrWeapon();
            }
            else
            {
                MessageBoxManager.ShortOfCoin();
            }
        }
    }

    public void OnLevelUpTopClicked()
    {
        // The same figure shown in LevelUpTopPrice; the coins are only deducted if the whole
        // amount is available.
        var price = CachedData.GetLevelUpMaxCost();
        if (Player.Instance.Coin >= price)
        {
            Player.Instance.Coin -= price;
            CachedData.LevelUpToTop();
            RefreshCurrWeapon();
            AudioManager.Instance.PlayClip("equip_01");
        }
        else
        {
            MessageBoxManager.ShortOfCoin();
        }
    }

    public void RefreshCoin()
    {
        Coin.text = Player.Instance.Coin.ToString();
    }

    public void RefreshGiftBtn()
    {
        // Asks the player for the current weapon gift; None hides the button.
        giftButtonType = Player.Instance.GetCurrentWeaponGiftType();
        BtnGift.gameObject.SetActive(giftButtonType != GiftType.None);
    }

    public void OnGiftClicked()
    {
        ViewGift.Instance.show(giftButtonType, RefreshAllAfterBoughtWeaponGift);
    }

    protected void RefreshAll()
    {
        RefreshCurrWeapon();     
        RefreshGiftBtn();
    }

    /// <summary>
    /// After a weapon gift is bought, moves the panel to the gifted quality: S goes to the Red
    /// weapon and A to the Purple one. The model slides right when the current quality is lower and
    /// left when it is higher, and if the quality already matches only the refresh runs.
    /// </summary>
    protected void RefreshAllAfterBoughtWeaponGift()
    {
        if (giftButtonType == GiftType.SWeapon)
        {
            if (CachedData.Quality < WeaponQuality.Red)
            {
                AnimationFinished = false;
                CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Red);
                var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
                viewWeaponDisplay.ExchangeWeapon(true, CachedData.PrototypeData.Model, CachedData);
            }
            else if (CachedData.Quality > WeaponQuality.Red)
            {
                AnimationFinished = false;
                CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Red);
                var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
                viewWeaponDisplay.ExchangeWeapon(false, CachedData.PrototypeData.Model, CachedData);
            }
        }
        else if (giftButtonType == GiftType.AWeapon)
        {
            if (CachedData.Quality < WeaponQuality.Purple)
            {
                AnimationFinished = false;
                CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Purple);
                var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
                viewWeaponDisplay.ExchangeWeapon(true, CachedData.PrototypeData.Model, CachedData);
            }
            else if (CachedData.Quality > WeaponQuality.Purple)
            {
                AnimationFinished = false;
                CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Purple);
                var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
                viewWeaponDisplay.ExchangeWeapon(false, CachedData.PrototypeData.Model, CachedData);
            }
        }

        RefreshAll();
    }

    /// <summary>
    /// The condition widgets jump straight to their weapon of CurrType and always slide the model
    /// to the right.
    /// </summary>
    public void OnGodConAClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }
        AnimationFinished = false;

        CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Purple);
        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.ExchangeWeapon(true, CachedData.PrototypeData.Model, CachedData);
        RefreshCurrWeapon();
    }

    public void OnGodConBClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }
        AnimationFinished = false;
        CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Blue);
        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.ExchangeWeapon(true, CachedData.PrototypeData.Model, CachedData);
        RefreshCurrWeapon();
    }

    public void OnGodConSClicked()
    {
        if (!AnimationFinished)
        {
            return;
        }
        AnimationFinished = false;
        CachedData = Player.Instance.GetWeaponData(CurrType, WeaponQuality.Red);
        var viewWeaponDisplay = UIMainMenuManager.Instance.GetView(ViewType.WeaponDisplay) as ViewWeaponDisplay;
        viewWeaponDisplay.ExchangeWeapon(true, CachedData.PrototypeData.Model, CachedData);
        RefreshCurrWeapon();
    }
}
