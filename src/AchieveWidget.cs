/*
 * Shows one achievement entry in one of three states: every tier finished, a tier reached but not
 * yet claimed, or still in progress toward the next tier. FillData reads the AchieveSaveData,
 * switches on the matching panel and progress widgets, and sets ClickedFunc only in the unclaimed
 * state. OnWidgetClicked runs that callback (DoClam, which claims the tier and redraws the entry),
 * then refreshes the achievement view and the main UI count and plays a sound.
 */
using System;
using UnityEngine;

public class AchieveWidget : MonoBehaviour {
    public Transform Finished;
    public Transform Unclam;
    public Transform Unachieve;

    public UISprite FinishedProc;
    public UIProgressBar UnfinishedProc;

    public UILabel ProgressInfo;
    public UISprite Icon;
    public UILabel Description;
    public UILabel UnclamReward;
    public UILabel UnfinishedReward;
    
    /// <summary>
    /// Kept so DoClam can claim against the same entry and redraw it.
    /// </summary>
    protected AchieveSaveData CachedData;

    /// <summary>
    /// Null makes a click do nothing; it is DoClam only while a reached tier waits to be claimed.
    /// </summary>
    protected OnAchieveClickedFunc ClickedFunc;

    public void OnWidgetClicked() {
        if (ClickedFunc != null) {
            var achieveView = UIMainMenuManager.Instance.GetView(ViewType.Achievement) as ViewAchievement;
            // Clicks are ignored while the achievement view is still animating, so a claim cannot
            // start mid-animation.
            if (!achieveView.IsAnimationFinished()) return;
            
            ClickedFunc();

            achieveView.RefreshView(false);
            var mainView = UIMainMenuManager.Instance.GetView(ViewType.MainUI) as ViewMainUI;
            // The main UI count is refreshed only when that view exists and is visible.
            if (mainView && mainView.IsVisible()) {
                mainView.RefreshAchieveCount();
            }
            
            AudioManager.Instance.PlayClip("openbox_02", AudioManager.AudioType.sfx, false, 1f, false);
        }
    }

    public void FillData(AchieveSaveData achieve) {
        CachedData = achieve;
        Icon.spriteName = achieve.Icon;
        // The states are checked in order: all finished first, then an unclaimed tier, then
        // progress toward the next tier.
        if (achieve.IsFinished()) {
            var data = achieve.GetLastAchieve();
            Description.text = GetDescription(data, data.Count);
            FinishedProc.gameObject.SetActive(true);
            ProgressInfo.gameObject.SetActive(false);
            UnfinishedProc.gameObject.SetActive(false);
            
            Finished.gameObject.SetActive(true);
            Unclam.gameObject.SetActive(false);
            Unachieve.gameObject.SetActive(false);

            ClickedFunc = null;
        }
        else {
            var data = achieve.GetUnclamAchieve();
            if (data != null) {
                Description.text = GetDescription(data, data.Count);
                FinishedProc.gameObject.SetActive(false);
                ProgressInfo.gameObject.SetActive(true);
                UnfinishedProc.gameObject.SetActive(true);
                
                // An unclaimed tier is fully reached, so the text reads count/count, for example
                // "10/10", and the bar is full.
                ProgressInfo.text = data.Count + "/" + data.Count;
                UnfinishedProc.value = 1;
                UnclamReward.text = data.Coin.ToString();
                
                Finished.gameObject.SetActive(false);
                Unclam.gameObject.SetActive(true);
                Unachieve.gameObject.SetActive(false);

                ClickedFunc = DoClam;
            }
            else {
                var nextData = achieve.GetProgressAchieve();
                Description.text = GetDescription(nextData, nextData.Count);
                FinishedProc.gameObject.SetActive(false);
                ProgressInfo.gameObject.SetActive(true);
                UnfinishedProc.gameObject.SetActive(true);
                
                // For example, AchieveCount 3 against a next tier of 10 shows "3/10" and a bar
                // value of 0.3.
                ProgressInfo.text = achieve.AchieveCount + "/" + nextData.Count;
                UnfinishedProc.value = (float)achieve.AchieveCount / (float)nextData.Count;
                UnfinishedReward.text = nextData.Coin.ToString();
                
                Finished.gameObject.SetActive(false);
                Unclam.gameObject.SetActive(false);
                Unachieve.gameObject.SetActive(true);

                ClickedFunc = null;
            }
        }
    }

    string GetDescription(AutoGenerator.AchieveData data, int count) {
        // Description is a format string whose {0} is replaced with the tier count.
        return string.Format(data.Description, count);
    }

    public void DoClam() {
        // After claiming, FillData may show another unclaimed tier, the progress state or the
        // finished state.
        CachedData.DoClam(CachedData.GetUnclamAchieve());
        FillData(CachedData);
    }

    protected delegate void OnAchieveClickedFunc();
}
