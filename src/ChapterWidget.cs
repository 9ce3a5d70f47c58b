/*
 * Shows one chapter marker that turns to face a camera every frame and uses Player.Instance
 * progress to pick a normal or dark label texture, a lock icon and a guide arrow. Start hooks the
 * button to OnChapterClicked and runs RefreshData. Unlock plays a firework effect and runs
 * RefreshData again, so the lock and arrow display only changes on those calls. A click opens the
 * chapter in the chapter-select view when it is unlocked, and otherwise plays a trailer for it.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class ChapterWidget : MonoBehaviour
{

    public Transform LookCamera;

    public int Chapter;

    public Texture Normal;

    public Texture Dark;

    public Transform Lock;
    public Transform Arrow;

    public Transform UnlockEffDummy;

    public UIButton Button;

    public Renderer LabelMesh;

    protected ResourcePaire UnlockEff;

    protected Transform cachedCamera
    {
        get
        {
            if (LookCamera == null)
            {
                // Searched once from this transform upward and stored in LookCamera, so later
                // frames reuse it.
                LookCamera = NGUITools.FindInParents<Camera>(transform).transform;
            }
            return LookCamera;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (Button)
        {
            // Clearing first leaves OnChapterClicked as the only click handler and drops any
            // handler set in the inspector.
            Button.onClick.Clear();
            EventDelegate.Add(Button.onClick, OnChapterClicked);
        }
        RefreshData();
    }

    void RefreshData()
    {
        if (LabelMesh == null)
        {
            LabelMesh = GetComponentInChildren<Renderer>();
        }

        if (IsChapterLocked())
        {
            LabelMesh.material.mainTexture = Dark;
            Lock.gameObject.SetActive(true);
        }
        else
        {
            LabelMesh.material.mainTexture = Normal;
            Lock.gameObject.SetActive(false);
            Arrow.gameObject.SetActive(true);
        }

        // This block decides the arrow last. The arrow is hidden whenever UnlockChapter is above
        // zero, and otherwise it shows only on the chapter that GetMaxChapter returns.
        if (Player.Instance.UnlockChapter > 0)
        {
            Arrow.gameObject.SetActive(false);
        }
        else
        {
            Arrow.gameObject.SetActive(Chapter == GetMaxChapter());
        }
    }

    // Update is called once per frame
    void Update()
    {
        transform.LookAt(cachedCamera, Vector3.up);
    }

    bool IsChapterLocked()
    {
        if (Chapter == 1)
        {
            return false;
        }
        // A chapter equal to UnlockChapter counts as locked even if its level 1 is open. For
        // example, UnlockChapter 3 keeps chapter 3 dark.
        if (Chapter == Player.Instance.UnlockChapter)
        {
            return true;
        }
        return Player.Instance.IsLevelLocked(Chapter, 1);
    }

    /// <summary>
    /// 直接解锁，不需要通关
    /// </summary>
    public void Unlock()
    {
        if (UnlockEffDummy)
        {
            if (UnlockEff != null)
            {
                ResourceRecycler.Instance.SafeDestroyEff(ref UnlockEff);
            }
            UnlockEff = ResourceRecycler.Instance.CreateEffect("UIFireWork", Vector3.zero, Quaternion.identity,
                                                   Vector3.one, true, UnlockEffDummy.transform);
            UnlockEff.GameObj.particleSystem.Play(true);
        }
        RefreshData();
    }

    public void OnChapterClicked()
    {
        if (!IsChapterLocked())
        {
            var view = (UIMainMenuManager.Instance.GetView(ViewType.ChapterSelect) as ViewChapterSelect);
            view.OnChapterSelected(Chapter);
        }
        else
        {
            ViewTrailerManager.Instance.showTrailerForChapter(Chapter, null);
        }
    }

    public int GetMaxChapter()
    {
        // Scans down from StaticData.MaxChapterNum and returns the highest chapter whose level 1
        // is unlocked; it throws if there is none.
        for (int i = StaticData.MaxChapterNum; i >= 1; i--)
        {
            if (!Player.Instance.IsLevelLocked(i, 1))
            {
                return i;
            }
        }
        throw new Exception("the max chapter is not validate");
    }
}
