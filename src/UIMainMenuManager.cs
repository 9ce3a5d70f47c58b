/*
 * Builds and runs the main menu. Awake instantiates the prefabs named in UIConst.createBaseAtAwake
 * and createBgAtAwake from the cache that the first screen fills, and createOtherUIObj later adds
 * the rest of allBase and allBg. On the first LateUpdate the base class calls OnInit, which starts
 * the menu music. OnInit then either shows the initial UI or first shows a pending gift, sometimes
 * after a trailer dialog, and shows the initial UI when the gift closes. executeShowInitUI chooses
 * between chapter/level select and the main UI. OnCoinAmountChanged pushes the coin count to each
 * visible view that shows it.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIMainMenuManager : UIManagerBase
{
    public Transform uiRoot;
    public Transform bgRoot;
    public GameObject collider;

    /// <summary>
    /// Names already instantiated by this manager, so the create handlers never build the same
    /// prefab twice.
    /// </summary>
    private List<string> alreadyCreateObjList = new List<string>();

    /// <summary>
    /// Written by UIFirstLoadManager.startGame with the current time in ticks.
    /// </summary>
    public static long tempTicks;

    #region singlton

    protected static UIMainMenuManager _inst = null;

    public static UIMainMenuManager Instance
    {
        get
        {
            if (_inst == null)
            {
                // The lazy fallback covers access before OnEnable has run; OnDisable clears the
                // reference so a stale object is never returned.
                _inst = FindObjectOfType<UIMainMenuManager>();
            }
            return _inst;
        }
    }

    private void OnEnable()
    {
        _inst = this;
    }

    private void OnDisable()
    {
        _inst = null;
    }
    #endregion

    void Awake()
    {
        // Must come before createChapterSelectObj, because views created there call initOnCreate,
        // which registers them through CurrentManager.
        CurrentManager = this;
        alreadyCreateObjList.Clear();

        createChapterSelectObj();
    }

    protected override void OnInit()
    {
        base.OnInit();


        AudioManager.Instance.PlayClip("musicui", AudioManager.AudioType.bg, true, 1, false);
        // GiftType.None means no gift is pending, so the normal UI shows at once.
        if (Player.Instance.needShowGiftType == GiftType.None)
        {
            executeShowInitUI();
        }
        else
        {
            // The chapter select is shown with false as the backdrop while the gift or trailer is
            // up.
            showChapterSelect(false);
            if(Player.Instance.needShowTrailDialog)
            {
                // The flag is cleared so the trailer dialog shows only once; showGift runs as its
                // callback.
                Player.Instance.needShowTrailDialog = false;
                ViewTrailerManager.Instance.showTrailerForChapter("体验结束了哦~现在购买S级大礼包，就可以永远拥有这些给力的S级武器啦！",false,true, true, showGift,true);
            }else
                showGift();
        }

    }

    void showGift()
    {
        // Both callbacks lead back to executeShowInitUI, so the menu appears whether the gift is
        // taken or closed.
        ViewGift.Instance.show(Player.Instance.needShowGiftType, executeShowInitUI, executeShowInitUI,false);
    }


    void executeShowInitUI()
    {
        // When the tutorial needs the main UI, it overrides any request to reopen level select.
        if (NewbieTutorialManager.Instance.needShowMainUI())
        {
            SceneLoader.Instance.KeepLevelSelectShow = false;
        }

        if (SceneLoader.Instance.KeepLevelSelectShow)
        {
            // The collider is off on the level-select path and on when only the main UI shows.
            collider.SetActive(false);
            showChapterSelect(true);

            // When UnlockChapter is 0 or less, the level select opens directly at SceneLoader's
            // current chapter and level.
            if (Player.Instance.UnlockChapter <= 0)
            {
                var viewLevelSelect = GetView(ViewType.LevelSelect) as ViewLevelSelect;
                viewLevelSelect.Show(false, SceneLoader.Instance.CurrentChaper, SceneLoader.Instance.CurrentLevel);
            }
            var viewBackUI = GetView(ViewType.BackUI) as ViewBackUI;
            viewBackUI.Show(false);

        }
        else
        {
            collider.SetActive(true);
            var view = GetView(ViewType.MainUI) as ViewMainUI;
            view.Show(true,true);
        }

        // Refreshes coin labels on the views that have just become visible.
        OnCoinAmountChanged();
    }

    public void showChapterSelect(bool keepLevelSelectShow)
    {
        var view = GetView(ViewType.ChapterSelect);
        if (null != view)
            ((ViewChapterSelect)view).Show(keepLevelSelectShow);
    }

    public override void OnCoinAmountChanged()
    {
        base.OnCoinAmountChanged();

        var viewback = GetView(ViewType.BackUI) as ViewBackUI;
        // The Unity object bool test is false for a view that is null or destroyed.
        if (viewback && viewback.IsVisible())
        {
            viewback.RefreshCoin();
        }



        var viewweapon = GetView(ViewType.Weapon) as ViewWeapon;
        if (viewweapon && viewweapon.IsVisible())
        {
            viewweapon.RefreshCoin();
        }

        var viewrole = GetView(ViewType.Role) as ViewRole;

        var viewbuybox = GetView(ViewType.BuyTreasureBox) as ViewBuyTreasureBox;
        if (viewbuybox && viewbuybox.IsVisible())
        {
            viewbuybox.RefreshCoin();
        }

        var viewbuy = GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
        if (viewbuy && viewbuy.IsVisible())
        {
            viewbuy.RefreshCoin();
        }

    }

    public void OnAddCoinClicked()
    {
        if (IsAnimationUnFinished()) return;
    }

    public bool IsAnimationUnFinished()
    {
        var baseview = GetView(ViewType.ChapterSelect);
        // The menu counts as busy while the chapter select's show animation is still running.
        if (baseview && !baseview.IsAnimationFinished())
            return true;
        return false;
    }


    public void createChapterSelectObj()
    {
        createMainBaseHandler(UIConst.createBaseAtAwake);
        createMainBgHandler(UIConst.createBgAtAwake);
    }

    public void createOtherUIObj()
    {
        long time = System.DateTime.Now.Ticks;
        createMainBaseHandler(UIConst.allBase);
        createMainBgHandler(UIConst.allBg);
        collider.SetActive(false);
    }

    private void createMainBaseHandler(string[] baseArr)
    {
        var count = baseArr.Length;
        for (var i = 0; i < count; i++)
        {
            string objName = baseArr[i];
            if (alreadyCreateObjList.Contains(objName))
            {
                continue;
            }
            // Both checks throw with the prefab name. The cache must therefore hold every listed
            // name, which UIFirstLoadManager.LoadPrefabs does.
            if (!ResourceRecycler.UiPrefabDictionary.ContainsKey(objName))
            {
                throw new System.Exception("界面prefab缺失，prefab名字：" + objName);
            }
            GameObject objPrefab = ResourceRecycler.UiPrefabDictionary[objName];
            if (objPrefab == null)
            {
                throw new System.Exception("界面prefab缺失，prefab名字：" + objName);
            }
            GameObject obj = Instantiate(objPrefab) as GameObject;
            // Setting Transform.parent keeps the world position, so the prefab's local position is
            // saved here and restored after reparenting.
            var pos = obj.transform.localPosition;
            // The two 3D roots are not parented under uiRoot and keep their own placement.
            if (!objName.Equals("UIRoot(3D)") && !objName.Equals("UIWeapon(3D)"))
            {
                obj.transform.parent = uiRoot;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = pos;
            }
            obj.name = objName;
            var view = obj.GetComponent<ViewBase>();

            // ViewBase objects register and hide themselves through initOnCreate; other objects
            // are simply deactivated.
            if (view != null)
                view.initOnCreate();
            else
                obj.SetActive(false);
            alreadyCreateObjList.Add(objName);
        }
    }

    private void createMainBgHandler(string[] bgArr)
    {
        var count = bgArr.Length;
        for (var i = 0; i < count; i++)
        {
            string objName = bgArr[i];
            if (alreadyCreateObjList.Contains(objName))
            {
                continue;
            }
            if (!ResourceRecycler.UiPrefabDictionary.ContainsKey(objName))
            {
                throw new System.Exception("界面prefab缺失，prefab名字：" + objName);
            }
            GameObject objPrefab = ResourceRecycler.UiPrefabDictionary[objName];
            if (objPrefab == null)
            {
                throw new System.Exception("界面prefab缺失，prefab名字：" + objName);
            }
            GameObject obj = Instantiate(objPrefab) as GameObject;
            var pos = obj.transform.localPosition;
            // Each bg object always goes under bgRoot, with no 3D exceptions.
            obj.transform.parent = bgRoot;
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = pos;
            obj.name = objName;
            alreadyCreateObjList.Add(objName);
            // This needs the Role and Weapon views to be registered already. The base list is
            // created before the bg list in both create methods, so they are.
            if (objName.Equals("Role"))
            {
                var viewrole = GetView(ViewType.Role) as ViewRole;
                viewrole.Background = obj.transform;
                obj.SetActive(false);
            }
            else if (objName.Equals("Weapon"))
            {
                var viewweapon = GetView(ViewType.Weapon) as ViewWeapon;
                viewweapon.WeaponBackground = obj.transform;
                obj.SetActive(false);
            }
        }
    }

    public void ShowMainUI()
    {
        var baseview = GetView(ViewType.ChapterSelect);
        // The main UI is shown only when the chapter select is up; otherwise nothing happens.
        if (baseview!=null&&baseview.IsVisible())
        {
            var mainUIView = Instance.GetView(ViewType.MainUI) as ViewMainUI;
            mainUIView.Show(false, true);
        }
    }
}
