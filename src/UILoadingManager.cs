/*
 * Runs the battle loading screen. Awake makes this the current UI manager. Start asks SceneLoader
 * to load the battle scene and picks a background texture from Resources by the configured scene
 * name. Update copies the progress of the loader's current async operation into the slider each
 * frame. The Instance lookup is lazy, and OnEnable and OnDisable keep it matched to the enabled
 * object.
 */
using UnityEngine;

public class UILoadingManager : UIManagerBase
{
    public UITexture TextureBg;
    public UISlider LoadingProgress;

    #region singlton

    protected static UILoadingManager _inst = null;

    public static UILoadingManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = FindObjectOfType<UILoadingManager>();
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
        // Clearing the reference makes the next Instance access search the scene again.
        _inst = null;
    }
    #endregion
    private void Awake()
    {
        CurrentManager = this;
    }

    public void SetLoadingProgress(float persent)
    {
        LoadingProgress.value = persent;
    }

    void Update()
    {
        if (SceneLoader.Instance.CurrOperation != null)
        {
            // Overwrites any value given through SetLoadingProgress on every frame while an
            // operation exists.
            LoadingProgress.value = SceneLoader.Instance.CurrOperation.progress;
        }
    }

    void Start()
    {
        SceneLoader.Instance.LoadBattleScene();

        // Scene names that are not listed keep whatever texture the prefab already had.
        switch (SceneLoader.Instance.CurrentCfgData.SceneName)
        {
            case "M_001":
            case "M_001_02":
            case "M_001_03":
                TextureBg.mainTexture = Resources.Load<Texture>("GwpLoadingTexture/Noe");
                break;
            case "M_002":
            case "M_002_02":
                TextureBg.mainTexture = Resources.Load<Texture>("GwpLoadingTexture/Egy");
                break;
            case "M_003":
                TextureBg.mainTexture = Resources.Load<Texture>("GwpLoadingTexture/Sov");
                break;
        }
    }
}
