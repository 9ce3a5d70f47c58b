/*
 * Shows the achievement list. Show activates the view and fills it. The first RefreshView
 * instantiates one AchieveWidget per player achievement under the grid; later calls refill the
 * same widgets in the same sorted order. Closing refreshes the achievement count on the main UI.
 */
using System.Collections.Generic;
using UnityEngine;

public class ViewAchievement : ViewBase
{
    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.Achievement;
        }
    }

    public GameObject AchieveItemPrefab;
    public Transform AnimRoot;
    public UIGrid GridRoot;


    protected AchieveWidget[] AllItem;

    public void Show()
    {
        ShowView();
        RefreshView(true);
    }

    public void RefreshView(bool isOpen = false)
    {
        // The widget count is fixed at the first build, and later refreshes index the sorted list
        // by AllItem.Length, so they rely on the number of achievements staying the same.
        if (AllItem == null)
        {
            List<AchieveSaveData> achieves = new List<AchieveSaveData>();
            SortAchieve(achieves, Player.Instance.Achievements);
            AllItem = new AchieveWidget[achieves.Count];

            for (int i = 0; i < AllItem.Length; i++)
            {
                GameObject obj = (GameObject)Instantiate(AchieveItemPrefab);
                obj.transform.parent = GridRoot.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;
                AllItem[i] = obj.GetComponent<AchieveWidget>();
                AllItem[i].FillData(achieves[i]);
            }
            // Asks UIGrid to lay out the new widgets on its next update.
            GridRoot.repositionNow = true;
        }
        else
        {
            List<AchieveSaveData> achieves = new List<AchieveSaveData>();
            SortAchieve(achieves, Player.Instance.Achievements);
            for (int i = 0; i < AllItem.Length; i++)
            {
                AllItem[i].FillData(achieves[i]);
            }
        }

        // Only when opened with unclaimed rewards does it set the scroll view's drag amount to
        // (0.5, 0).
        if (isOpen && Player.Instance.GetUnclamAchieveCount() > 0)
        {
            var scrollView = GridRoot.transform.parent.GetComponent<UIScrollView>();
            if (scrollView)
            {
                scrollView.SetDragAmount(0.5f, 0, false);
            }
        }
    }


    protected override void OnClose()
    {
        base.OnClose();

        var viewMainUI = UIMainMenuManager.Instance.GetView(ViewType.MainUI) as ViewMainUI;
        viewMainUI.RefreshAchieveCount();

    }

    /// <summary>
    /// Achievements with an unclaimed reward are inserted in order at the front, and the rest are
    /// appended. For example, A(claimable), B, C(claimable) becomes A, C, B.
    /// </summary>
    private static void SortAchieve(List<AchieveSaveData> achieves, List<AchieveSaveData> achievements)
    {
        achieves.Clear();
        int count = 0;
        for (int i = 0; i < achievements.Count; i++)
        {
            if (achievements[i].GetUnclamAchieve() != null)
            {
                achieves.Insert(count++, achievements[i]);
            }
            else
            {
                achieves.Add(achievements[i]);
            }
        }
    }

    protected void ShowAnimation()
    {
        // Scales AnimRoot from 0.2 to 1 over 0.15 s. onFinished is cleared first so only this
        // handler runs.
        var anim = UITweener.Begin<TweenScale>(AnimRoot.gameObject, 0.15f);
        anim.value = new Vector3(0.2f, 0.2f, 1f);
        anim.from = anim.value;
        anim.method = UITweener.Method.EaseOut;
        anim.to = Vector3.one;
        anim.onFinished.Clear();
        EventDelegate.Add(anim.onFinished, OnShowAnimationFinish);
    }

    private void OnShowAnimationFinish()
    {
        UIPanel panel = GetComponent<UIPanel>();
        panel.Refresh();
        // Set only after the panel refresh, which lets CloseView work again.
        AnimationFinished = true;
    }
}
