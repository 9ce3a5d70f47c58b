/*
 * Runs the battle HUD as a single reachable instance: `Instance` returns the copy cached by
 * `OnEnable`, else finds one in the scene, else creates one from `ResourceRecycler`'s battle
 * prefab. `Awake` resets and shows the player's HP and coins. `Start` registers the AOE and
 * change-gun buttons as tutorial targets and hides or shows buttons for boss levels and pending
 * tutorials. The weapon-change and AOE cooldowns store a start time from
 * `GameTimer.TimeFromStart`, and `Update` compares against it every frame. The other public
 * methods drive effects, boss HP bars, letterbox bars, the aim sprite and the coin label.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;


public class UIBattleManager : UIManagerBase
{
    /// <summary>
    /// Filled on first call to `GetCurrentCamera` from this object's children and reused after
    /// that.
    /// </summary>
    protected Camera CachedCamera;

    protected UICamera CachedUiCamera;


    public UILabel HeadHitCount;

    public UISprite ChangeCoolDown;
    public UISprite AoeCoolDown;
    public UISprite TopBlackBar;
    public UISprite BottomBlackBar;
    public AnimationCurve CoinCurve = new AnimationCurve();

  
    public UIProgressBar PlayerHpBar;
    public UILabel EnemyInfo;
    /// <summary>
    /// True from a weapon-change click until `Update` sees more than `WeaponCDTime` seconds of game
    /// time since `ChangeCdBeginTime`; `IsChangingWeapon` exposes it.
    /// </summary>
    protected bool ChangeInCDing;
    protected float ChangeCdBeginTime;
    protected const float WeaponCDTime = 1.5f;
    /// <summary>
    /// Game-timer time of the last accepted AOE use; `Update` turns the elapsed part of `AoeCDTime`
    /// into the cooldown sprite's fill.
    /// </summary>
    protected float AoeCdBeginTime;
    protected const float AoeCDTime = 5.0f;
    protected bool AoeInCDing;
    public UILabel Coin;
    public UILabel AoeCount;
    protected int CurrentCoin;

    public UISprite AoeForbidden;

    public Transform ChangeWeaponRoot;
    public Transform HealingAnim;
    public Transform FrostEffRoot;
    public Transform ImmuneEffRoot;
    public Transform RampageEffRoot;
    public Transform HealingEffRoot;

    public UISprite AimPoint;

    public UISprite HeadHitAnim;
    public ParticleSystem HeadHitEff;

    public ScreenEffCtrl ScreenEff;

    public Transform BossHpRoot;
    public UISprite BossHpBar1;
    public UISprite BossHpBar2;
    public UISprite BossHpBar3;



	public GameObject[] TutorialBlackSprite;
	public GameObject AoeButton;
	public GameObject AoeAnimationGameObject;
	public UIWidget[] AoeWidgets;
	public GameObject ChangeButton;
	public GameObject ChangeAnimationGameObject;
	public UIWidget[] ChangeWidgets;
	public GameObject[] TutorialHideGameObjects;

    public GameObject PauseButton;

    /// <summary>
    /// Searches children only while the cache is null, so if there is no `UICamera` the result is
    /// null and the search repeats on every call.
    /// </summary>
    public UICamera GetCurrentUiCamera()
    {
        if (CachedUiCamera == null)
        {
            CachedUiCamera = GetComponentInChildren<UICamera>();
        }
        return CachedUiCamera;
    }

    public Camera GetCurrentCamera()
    {
        if (CachedCamera == null)
        {
            CachedCamera = GetComponentInChildren<Camera>();
        }
        return CachedCamera;
    }



    public bool IsChangingWeapon { get { return ChangeInCDing; } }

    static private UIBattleManager _inst = null;
    /// <summary>
    /// Lookup order: the cached instance, then an existing scene object, then a new copy of the
    /// battle UI prefab.
    /// </summary>
    static public UIBattleManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<UIBattleManager>();
                if (_inst == null)
                {
                    GameObject ui =  Instantiate(ResourceRecycler.Instance.BattleUiPrefab) as GameObject;                    
                    _inst = ui.GetComponent<UIBattleManager>();              
                }
            }

            return _inst;
        }
    }
    /// <summary>
    /// Whichever instance was enabled last becomes the cached one, replacing any earlier cached
    /// instance.
    /// </summary>
    void OnEnable()
    {
        _inst = this;
    }

    /// <summary>
    /// Clearing the cache makes the next `Instance` access search the scene again instead of
    /// returning a disabled HUD.
    /// </summary>
    void OnDisable()
    {
        _inst = null;
    }

	/// <summary>
	/// Start this instance.
	/// </summary>
    protected void Start()
    {
		// Both tutorial targets share the same black-sprite and hide lists. The indexer replaces
		// an entry left by an earlier battle, where `Dictionary.Add` would throw on a duplicate
		// key.
		var target = new TutorialTarget(TutorialBlackSprite, AoeButton, AoeAnimationGameObject, AoeWidgets, TutorialHideGameObjects);

		if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey (AutoGenerator.NodeCheckTarget.AoeButton)) {
			ViewTutorialRoot.Instance.TargetDictionary [AutoGenerator.NodeCheckTarget.AoeButton] = target;
		} else {
			ViewTutorialRoot.Instance.TargetDictionary.Add (AutoGenerator.NodeCheckTarget.AoeButton, target);
		}

		target = new TutorialTarget(TutorialBlackSprite, ChangeButton, ChangeAnimationGameObject, ChangeWidgets, TutorialHideGameObjects );

		if (ViewTutorialRoot.Instance.TargetDictionary.ContainsKey (AutoGenerator.NodeCheckTarget.ChangeGunButton)) {
			ViewTutorialRoot.Instance.TargetDictionary [AutoGenerator.NodeCheckTarget.ChangeGunButton] = target;
		} else {
			ViewTutorialRoot.Instance.TargetDictionary.Add (AutoGenerator.NodeCheckTarget.ChangeGunButton, target);
		}

        // A boss id above zero marks a boss level; the same test shows `AoeForbidden` below and
        // makes `OnAoeClick` return early.
        BossHpRoot.gameObject.SetActive(EnemyController.GetBossId(SceneLoader.Instance.CurrentChaper ,SceneLoader.Instance.CurrentLevel )> 0);

		// show change button?
		ChangeButton.SetActive(!NewbieTutorialManager.Instance.NeedShowChangeGunTutorial);
		// AOE stays hidden while either tutorial is pending, because the AOE tutorial follows the
		// change-gun one; `showAoeButton` and `showChangeButton` reveal the buttons later.
		AoeButton.SetActive(!NewbieTutorialManager.Instance.NeedShowChangeGunTutorial && !NewbieTutorialManager.Instance.NeedShowAoeTutorial);

        // Hiding pause on the tutorial level matches `OnApplicationPause`, which does not
        // auto-pause there either.
        if (NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
	    {
            PauseButton.SetActive(false);
	    }

        AoeForbidden.gameObject.SetActive(EnemyController.GetBossId(SceneLoader.Instance.CurrentChaper, SceneLoader.Instance.CurrentLevel) > 0);
    }


	public void showAoeButton() {
		AoeButton.SetActive (true);
	}

   /// <summary>
   /// Must be run with `StartCoroutine`; `WaitForSeconds` uses scaled time, so it waits one scaled
   /// second before triggering the aim-unlock tutorial check.
   /// </summary>
   public IEnumerator fireTutorialHandler()
   {
	   yield return new WaitForSeconds(1);
	   NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.UnlockAim);
   }

   public IEnumerator aoeTutorialHandler()
   {
	   yield return new WaitForSeconds(2);
	   NewbieTutorialManager.Instance.checkTutorial(AutoGenerator.NodeTriggerCondition.TwoLevelFourWave);
   }

   public void showChangeButton() {
	   ChangeButton.SetActive (true);
   }
   

    /// <summary>
    /// Clicks during the 1.5 second cooldown are ignored. For example, a click at time 10.0 blocks
    /// further changes until `Update` sees time above 11.5.
    /// </summary>
    public void OnChangeWeaponClick()
    {
        if (ChangeInCDing)
        {
            return;
        }

        ChangeCdBeginTime = GameTimer.Instance.TimeFromStart;
        ChangeInCDing = true;

        // sounds
        AudioManager.Instance.PlayClip("reload_01", AudioManager.AudioType.sfx, false , 1.0f, false);

        WeaponController.Instance.DoChangeWeapon();
    }

    /// <summary>
    /// Turning each object off and on again restarts an effect or animation that is already active
    /// instead of leaving it mid-play.
    /// </summary>
    public void PlayHealingEff()
    {
        if(HealingEffRoot)
        {
            HealingEffRoot.gameObject.SetActive(false);
            HealingEffRoot.gameObject.SetActive(true);
        }

        if(HealingAnim)
        {
            HealingAnim.gameObject.SetActive(false);
            HealingAnim.gameObject.SetActive(true);
        }
    }

    public void PlayImmuneEff()
    {
        if (ImmuneEffRoot)
        {
            ImmuneEffRoot.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Only active effect roots are touched. Immune and rampage pause the first `ParticleSystem`
    /// found below them, while frost pauses every system; `Pause(true)` also covers child systems.
    /// `ResumeBuff` mirrors this with `Play(true)`.
    /// </summary>
    public void PauseBuff()
    {
        if (ImmuneEffRoot && ImmuneEffRoot.gameObject.activeSelf)
        {
            ParticleSystem ps = ImmuneEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Pause(true);
        }

        if (FrostEffRoot && FrostEffRoot.gameObject.activeSelf)
        {
            ParticleSystem[] pss = FrostEffRoot.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in pss)
            {
                p.Pause(true);
            }
        }
        if (RampageEffRoot && RampageEffRoot.gameObject.activeSelf)
        {
            ParticleSystem ps = RampageEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Pause(true);
        }
    }
    public void ResumeBuff()
    {
        if (ImmuneEffRoot && ImmuneEffRoot.gameObject.activeSelf)
        {
            ParticleSystem ps = ImmuneEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Play(true);
        }

        if (FrostEffRoot && FrostEffRoot.gameObject.activeSelf)
        {
            ParticleSystem[] pss = FrostEffRoot.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem p in pss)
            {
                p.Play(true);
            }
        }
        if (RampageEffRoot && RampageEffRoot.gameObject.activeSelf)
        {
            ParticleSystem ps = RampageEffRoot.GetComponentInChildren<ParticleSystem>();
            ps.Play(true);
        }
    }

    public void DisableImmuneEff()
    {
        if (ImmuneEffRoot)
        {
            ImmuneEffRoot.gameObject.SetActive(false);
        }
    }

    public void PlayFrostEff()
    {
        if (FrostEffRoot)
        {
            FrostEffRoot.gameObject.SetActive(true);
        }
    }


    public void DisableFrostEff()
    {
        if (FrostEffRoot)
        {
            FrostEffRoot.gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Unity calls this when the app loses or regains focus; only losing focus opens the pause
    /// view, and not on the tutorial level.
    /// </summary>
    public void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus && !NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
        {
            OnPauseClick();
        }
    }

    public void PlayRampageEff()
    {
        if (RampageEffRoot)
        {
            RampageEffRoot.gameObject.SetActive(true);
        }
    }

    public void DisableRampageEff()
    {
        if (RampageEffRoot)
        {
            RampageEffRoot.gameObject.SetActive(false);
        }
    }


    public void OnPauseClick()
    {
        // Returning while already paused keeps repeated clicks or focus losses from reopening the
        // view or pausing the timer twice.
        if (EnemyController.Instance.IsBattleEnd || GameTimer.Instance.Pause)
        {
            return;
        }

        GameTimer.Instance.OnPause();
        ViewPauseGame _viewPauseGame = GetView(ViewType.PauseGame) as ViewPauseGame;

        
        _viewPauseGame.Show();


        
    }

  

    /// <summary>
    /// Checks run in order: paused game, boss level, zero charges, then cooldown. With zero charges
    /// the buy dialog opens even during a cooldown.
    /// </summary>
    public void OnAoeClick()
    {
        if (GameTimer.Instance.Pause)
        {
            return;
        }

        if (EnemyController.GetBossId(SceneLoader.Instance.CurrentChaper, SceneLoader.Instance.CurrentLevel) > 0)
        {
            return;
        }
        
        // buy aoe if count == 0
        if (Player.Instance.Aoe<= 0)
        {
            // The timer is paused while the dialog is open; `OnBuyClose` resumes it.
            MsgBuyAoe msg = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.BuyAoe) as MsgBuyAoe;
            msg.Show(OnBuyClose);
            GameTimer.Instance.OnPause();
            return;
        }

        if (AoeInCDing)
        {
            return;
        }

        AoeCdBeginTime = GameTimer.Instance.TimeFromStart;
        AoeInCDing = true;

        AoeCoolDown.gameObject.SetActive(true);
        AoeCoolDown.fillAmount = 1.0f;

		// sounds
        AudioManager.Instance.PlayClip("egg_plane_01", AudioManager.AudioType.sfx, false, 1.0f, false);
		AudioManager.Instance.PlayClip("ok_01", AudioManager.AudioType.sfx, false , 1.0f, false);

		// The charge is spent and saved before `AoeController` acts, so the stored count already
		// reflects this use.
		Player.Instance.Aoe --;
		Player.Instance.SaveArchive();

        AoeController.Instance.DoAoeClicked();
    }

    /// <summary>
    /// Retries the click only if the purchase left charges, so closing without buying just resumes
    /// play.
    /// </summary>
    void OnBuyClose()
    {
        GameTimer.Instance.OnResume();

        if (Player.Instance.Aoe > 0)
        {
            OnAoeClick();
        }
    }


	public void BeginBloodEffect()
	{
        ScreenEff.Play();
	}

	/// <summary>
	/// Bars 1–3 are the boss's successive HP phases. For example, `idx` 2 with 0.4 hides bar 1,
	/// sets bar 2 to 0.4 and bar 3 to full. Any other `idx` changes nothing.
	/// </summary>
	public void SetBossHpInfo(int idx, float percent)
	{
		if(idx == 1)
		{
			BossHpBar1.fillAmount = percent;
			BossHpBar1.gameObject.SetActive(true);
			BossHpBar2.gameObject.SetActive(true);
            BossHpBar2.fillAmount = 1;
			BossHpBar3.gameObject.SetActive(true);
		}
		else if(idx == 2)
		{
			BossHpBar1.gameObject.SetActive(false);
			BossHpBar2.gameObject.SetActive(true);
			BossHpBar2.fillAmount = percent;
			BossHpBar3.gameObject.SetActive(true);
			BossHpBar3.fillAmount = 1;
		}
		else if(idx == 3)
		{
			BossHpBar1.gameObject.SetActive(false);
			BossHpBar2.gameObject.SetActive(false);
			BossHpBar3.gameObject.SetActive(true);
	        BossHpBar3.fillAmount = percent;
		}
    }

    /// <summary>
    /// The letterbox bars slide between ±100 and 0 over one second. Setting `value` equal to `from`
    /// snaps each bar to its start first. When hiding, only the bottom tween's finish callback
    /// deactivates both bars.
    /// </summary>
    public void SetMovieMode(bool show)
    {
        if (show)
        {
            TopBlackBar.gameObject.SetActive(true);
            TweenPosition tp = UITweener.Begin<TweenPosition>(TopBlackBar.gameObject, 1.0f);
            tp.value = new Vector3(0, 100, 0 );
            tp.from = tp.value;
            tp.to = new Vector3(0, 0, 0);
            tp.onFinished.Clear();

            BottomBlackBar.gameObject.SetActive(true);
            TweenPosition tb = UITweener.Begin<TweenPosition>(BottomBlackBar.gameObject, 1.0f);
            tb.value = new Vector3(0, -100, 0);
            tb.from = tb.value;
            tb.to = new Vector3(0, 0, 0);
            tb.onFinished.Clear();
            
        }
        else
        {
            TweenPosition ttp = UITweener.Begin<TweenPosition>(TopBlackBar.gameObject, 1.0f);
            ttp.value = new Vector3(0, 0, 0 );
            ttp.from = ttp.value;
            ttp.to = new Vector3(0, 100, 0);
            ttp.onFinished.Clear();
            

            TweenPosition ttb = UITweener.Begin<TweenPosition>(BottomBlackBar.gameObject, 1.0f);
            ttb.value = new Vector3(0, 0, 0);
            ttb.from = ttb.value;
            ttb.to = new Vector3(0, -100, 0);
            ttb.onFinished.Clear();
            EventDelegate.Add(ttb.onFinished, OnMovieFinish);
        }
    }

    void OnMovieFinish()
    {
        TopBlackBar.gameObject.SetActive(false);
        BottomBlackBar.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        // Weapon-change cooldown has no on-screen fill; it only unblocks `OnChangeWeaponClick`.
        if (ChangeInCDing)
        {
            float dur = GameTimer.Instance.TimeFromStart - ChangeCdBeginTime;

            if (dur > WeaponCDTime)
            {
                ChangeInCDing = false;
            }
        }


        if (AoeInCDing)
        {
            float dur = GameTimer.Instance.TimeFromStart - AoeCdBeginTime;

            // Fill runs from 1 down to 0 over 5 seconds. At 2 seconds elapsed it is 1 − 2/5 = 0.6.
            // Just past 5 seconds the value is slightly negative before the sprite is hidden.
            AoeCoolDown.fillAmount = 1.0f - dur/AoeCDTime;

            if (dur > AoeCDTime)
            {
                AoeInCDing = false;
                AoeCoolDown.gameObject.SetActive(false);
            }

        }

        
        // Rewritten every frame, so purchases and uses made elsewhere appear without a callback.
        AoeCount.text = "+" + Player.Instance.Aoe;


    }

    /// <summary>
    /// HP is shown as a fraction of `SceneLoader.PlayerInitHp`; for example, 50 of 200 gives 0.25.
    /// Zero or negative HP shows an empty bar, and values above the initial HP are passed through
    /// as they are.
    /// </summary>
    public void SetPlayerHp(float hp)
    {       
        if (hp > 0 )
        {
            PlayerHpBar.value = hp / SceneLoader.PlayerInitHp;
        }
        else
        {
            PlayerHpBar.value = 0.0f;
        }
    }

    public void RefreshPlayerHp()
    {
        SetPlayerHp(Player.Instance.Hp);
    }

    /// <summary>
    /// Runs before `Start`. It resets the player's HP so the bar starts full, and hides the
    /// letterbox bars until `SetMovieMode(true)`.
    /// </summary>
    void Awake()
    {
        CurrentManager = this;
        Player.Instance.ResetHp();
        SetPlayerHp(Player.Instance.Hp);
        HeadHitCount.text = "0";
        Coin.text = Player.Instance.Coin.ToString();
        CurrentCoin = Player.Instance.Coin;

        TopBlackBar.gameObject.SetActive(false);
        BottomBlackBar.gameObject.SetActive(false);
    }

    // num%
    public void SetEnemyCountInfo(int undead, int total)
    {
        // The label shows the share of enemies defeated. For example, 3 remaining out of 12 gives
        // 0.75, formatted by "P0" as a whole percent in the current culture. Float division means
        // `total` 0 yields NaN or infinity instead of an exception.
        float proc = (float)(total - undead) / (float)total;
        EnemyInfo.text = "" + proc.ToString("P0");
    }

    public void SetBossHpProc(float percent)
    {
        EnemyInfo.text = percent.ToString("P0");
    }

    protected override void OnInit()
    {
        base.OnInit();
    }

    public override void OnCoinAmountChanged()
    {
        base.OnCoinAmountChanged();
        Coin.text = Player.Instance.Coin + "";


        // The scaler is added on first use and gets `CoinCurve` only then; later calls reuse it
        // and just restart it.
        BattleCoinScaler cs =  Coin.GetComponent<BattleCoinScaler>();
        if (!cs)
        {
            cs = Coin.gameObject.AddComponent<BattleCoinScaler>();
            cs.Curve = CoinCurve;
        }

        cs.Begin();



    }

    /// <summary>
    /// Tweens the coin label from its current scale back to one over 0.2 seconds, shaped by
    /// `CoinCurve`.
    /// </summary>
    void OnCoinAddAnimationFinished()
    {
        TweenScale s = UITweener.Begin<TweenScale>(Coin.gameObject, 0.2f);
        s.from = s.value;
        s.to = Vector3.one;
        s.animationCurve = CoinCurve;
        s.onFinished.Clear();
    }

    /// <summary>
    /// Sets any leftover coin scale tween to scale one before destroying it, so the label does not
    /// stay enlarged.
    /// </summary>
    public void OnBattleEnd()
    {
        TweenScale s = Coin.GetComponent<TweenScale>();
        if (s)
        {
            s.value = Vector3.one;
            DestroyImmediate(s);
        }
    }
     

    public void SetFrontAim(AutoGenerator.WeaponType weaponType)
    {
        AimPoint.spriteName = GetAimSpriteNameFromWeaponType(weaponType);
    }


    /// <summary>
    /// Only Rifle, Cannon and LaserGun have sight sprites; any other type throws, and `SetFrontAim`
    /// passes that exception on.
    /// </summary>
    string GetAimSpriteNameFromWeaponType(AutoGenerator.WeaponType weaponType)
    {
        switch(weaponType)
        {
            case AutoGenerator.WeaponType.Rifle:
                return "FrontSight_Rifle";
            case AutoGenerator.WeaponType.Cannon:
                return "FrontSight_Cannon";
            case AutoGenerator.WeaponType.LaserGun:
                return "FrontSight_Laser";
            default:
                throw new System.ArgumentOutOfRangeException("weaponType" + weaponType);
        }
    }

    public void SetFrontAimColor(Color color)
    {
        AimPoint.color = color;
    }

    public void SetFrontAimVisible(bool visible)
    {
        AimPoint.gameObject.SetActive(visible);
    }

    /// <summary>
    /// A 0.1 second pulse from 1 to 1.2 scale. The finish handler is added as one-shot and snaps
    /// the scale back to one, so repeated pulses do not accumulate.
    /// </summary>
    public void PlayFrontAimAnimation()
    {
        TweenScale ts = UITweener.Begin<TweenScale>(AimPoint.gameObject, 0.1f);
        ts.from = Vector3.one;
        ts.to = Vector3.one * 1.2f;
        ts.method = UITweener.Method.EaseOut;
        
        EventDelegate.Add(ts.onFinished, OnAimAnimationFinished , true);
    }


    void OnAimAnimationFinished()
    {
        AimPoint.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Over 0.3 seconds the headshot marker fades from opaque to clear while growing to 2.5 times
    /// its size, and its particle effect plays alongside.
    /// </summary>
    public void PlayHeadHitAnim()
    {
        TweenAlpha ta = UITweener.Begin<TweenAlpha>(HeadHitAnim.gameObject, 0.3f);
        ta.value = 1.0f;
        ta.from = 1.0f;
        ta.method = UITweener.Method.EaseOut;
        ta.to = 0.0f;

        TweenScale ts = UITweener.Begin<TweenScale>(HeadHitAnim.gameObject, 0.3f);
        ts.value = Vector3.one;
        ts.from = Vector2.one;
        ts.to = Vector2.one*2.5f;
        ts.method = UITweener.Method.EaseOut;

        HeadHitEff.Play(true);
    }
}
