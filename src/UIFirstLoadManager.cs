/*
 * Runs the first screen, where the logo shows, the UI prefabs are loaded and the player goes on to
 * the tutorial or the main menu. Awake initialises LocalApi and Player. Start either waits
 * logoTime seconds for the logo or, when the static needLoadResource is already cleared, goes
 * straight to the menu buttons. When loading is needed, startGame starts the LoadPrefabs
 * coroutine, which caches each name in UIConst.allBase and UIConst.allBg into
 * ResourceRecycler.UiPrefabDictionary, one per frame, and moves the slider as it goes. Continue
 * either shows the newbie gift or calls GotoScene directly, and canExit stays false while loading
 * runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using AutoGenerator;



public class UIFirstLoadManager : UIManagerBase
{
    public UISlider ProgressSlider;
    public GameObject loadingIcon;
    public GameObject loadingProgress;

    public GameObject QuitGameButton;
    public GameObject MoreGameButton;
    public GameObject SettingButton;
    public GameObject GMButton;
    public GameObject ContinueButton;
    public GameObject LogoGameObject;
    public UILabel GMInfoLabel;

    /// <summary>
    /// Seconds that waitLogo waits before startGame; it is used only when needLoadResource is true
    /// at Start.
    /// </summary>
    public float logoTime = 3;

    /// <summary>
    /// Static, so it survives scene reloads; LoadPrefabs and GotoScene clear it, and a later visit
    /// to this scene skips the logo and loading.
    /// </summary>
    public static bool needLoadResource = true;

    /// <summary>
    /// Set false when a load begins and true when the menu panel or the newbie gift appears.
    /// </summary>
    public static bool canExit = false;

    /// <summary>
    /// totalCount is fixed in startGame as the length of both name lists together. currentCount
    /// counts every name processed, including cached ones and ones that fail to load, so the slider
    /// ends at exactly totalCount/totalCount.
    /// </summary>
    private int totalCount = 0;
    private int currentCount = 0;

    /// <summary>
    /// Stops repeated Continue clicks from running twice. It is reset only in Awake, so Continue
    /// acts once per scene load.
    /// </summary>
    private bool executeContinuGame = false;

    protected void Awake()
    {
        // LocalApi and Player are initialised here, before Start and the click handlers use them.
        LocalApi.Instance.init();
        Player.Instance.init();
        executeContinuGame = false;
    }

    // Use this for initialization
    void Start()
    {
        // Makes this the manager that UIManagerBase.RegistView adds views to.
        CurrentManager = this;
        if (needLoadResource)
        {
            StartCoroutine(waitLogo());
        }
        else
        {
            startGame();
        }
    }


    IEnumerator waitLogo()
    {
        // WaitForSeconds uses scaled time, so Time.timeScale stretches the logo time.
        yield return new WaitForSeconds(logoTime);
        startGame();
    }

    private void startGame()
    {
        LogoGameObject.SetActive(false);


        // Stores the current time in ticks in the static UIMainMenuManager.tempTicks.
        UIMainMenuManager.tempTicks = System.DateTime.Now.Ticks;

        currentCount = 0;
        totalCount = UIConst.allBase.Length + UIConst.allBg.Length;

        // The slider is reset and the bar hidden on both paths; only the loading path shows the
        // bar again.
        ProgressSlider.value = 0;
        loadingProgress.SetActive(false);
        if (needLoadResource)
        {
            canExit = false;
            loadingProgress.SetActive(true);
            StartCoroutine(LoadPrefabs());
        }
        else
        {
            showMenuPanel();
        }
    }

    public void showNewbieGift()
    {
        canExit = true;
        // Both the confirm and the close callbacks are showNewbieGiftFinish, so either outcome
        // moves on to GotoScene.
        ViewGift.Instance.show(GiftType.NewbieGift, showNewbieGiftFinish,showNewbieGiftFinish,false);
    }
    public void showNewbieGiftFinish()
    {
        Player.Instance.showNewbieGiftFinish();

        // The prefabs are loaded before Continue shows, so this loads only if they were not.
        if (needLoadResource)
        {
            canExit = false;
            loadingProgress.SetActive(true);
            StartCoroutine(LoadPrefabs());
        }

        GotoScene();
    }

    private IEnumerator LoadPrefabs()
    {

        // Waits one frame so the newly shown bar is drawn at zero before the first synchronous
        // Resources.Load.
        yield return 0;

        var rootPath = "UI/MainBase/";

        var count = UIConst.allBase.Length;
        for (var i = 0; i < count; ++i)
        {
            var objName = UIConst.allBase[i];
            // Names already cached are skipped, because Dictionary.Add would throw on a duplicate
            // key when the load runs again.
            if (!ResourceRecycler.UiPrefabDictionary.ContainsKey(objName))
            {
                var tempPrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>(rootPath + objName);
                // A name that fails to load is left out of the cache. UIMainMenuManager's create
                // handlers later throw when they look that name up.
                if (null != tempPrefab)
                    ResourceRecycler.UiPrefabDictionary.Add(objName, tempPrefab);
            }
            currentCount++;
            // For example, with 10 base names and 5 bg names, the third name gives 3/15 = 0.2.
            ProgressSlider.value = (currentCount * 1f / totalCount)*1f;
            // Loads one prefab per frame so the slider can redraw between loads.
            yield return 0;
        }

        rootPath = "UI/MainBg/";

        count = UIConst.allBg.Length;
        for (var i = 0; i < count; ++i)
        {
            var objName = UIConst.allBg[i];
            if (!ResourceRecycler.UiPrefabDictionary.ContainsKey(objName))
            {
                var tempPrefab = UnityEngine.Resources.Load<UnityEngine.GameObject>(rootPath + objName);
                if (null != tempPrefab)
                    ResourceRecycler.UiPrefabDictionary.Add(objName, tempPrefab);
            }
            currentCount++;
            ProgressSlider.value = (currentCount * 1f / totalCount) * 1f;
            yield return 0;
        }
        // Forces the bar full, which also covers the case where both lists are empty and the loops
        // never set it.
        ProgressSlider.value = 1;
        yield return 0;

        needLoadResource = false;
        showMenuPanel();
    }


    public void GotoScene()
    {
        if (NewbieTutorialManager.Instance.NeedLoadTutorialLevel)
        {
            SceneLoader.Instance.PrepareBattle(1, 1, Difficulties.Normal, false);
        }
        else
        {
            Player.Instance.checkNeedShowGiftAtMainMenu(true);
            SceneLoader.Instance.GotoMainMenu(false);
        }

        // Cleared after the scene change is requested, so returning to this scene skips the logo
        // and loading.
        needLoadResource = false;
    }

    public void showMenuPanel()
    {
        canExit = true;
        loadingProgress.SetActive(false);
        AudioManager.Instance.PlayClip("musicui", AudioManager.AudioType.bg, true, 1, false);

        QuitGameButton.SetActive(true);
        // Only the More Game button depends on LocalApi; the other buttons are always shown.
        MoreGameButton.SetActive(LocalApi.Instance.needShowMoreGameButton());
        SettingButton.SetActive(true);
        GMButton.SetActive(true);
        ContinueButton.SetActive(true);
    }


    public void OnClickContinueButton()
    {
        if (executeContinuGame) return;
        executeContinuGame = true;


        // A red-quality weapon unlock marks an existing account: it goes on without the gift.
        if (!Player.Instance.showNewbieGift)
        {
            //玩家新手礼包是否第一次显示
            int count = Player.Instance.GetWeaponUnlockCount(WeaponQuality.Red);
            if (count > 0)
            {
                //这时老号                 
                GotoScene();
            }
            else
            {
                showNewbieGift();
            }
        }
        else
        {
            GotoScene();
        }

    }

    public void OnClickQuitGameButton()
    {
        LocalApi.Instance.exitGame();
    }

    public void OnClickMoreGameButton()
    {
        LocalApi.Instance.showMoreGame();
    }

    public void OnClickSettingButton()
    {
        MsgSystemSettingBattle msgbox;
        msgbox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.SystemSettingBattle) as MsgSystemSettingBattle;
        msgbox.Show();
    }

    public void OnClickGMButton()
    {
        MsgService msgbox;
        msgbox = MessageBoxManager.Instance.GetMessageBox(MsgBoxBase.MsgBoxType.Service) as MsgService;
        msgbox.Show(string.Empty);
    }
}
