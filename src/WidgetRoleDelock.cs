/*
 * Fills the unlock progress display with a hint naming the star count needed, a bar at has/need (3
 * of 10 gives 0.3 and "3/10"), and either the star or the RMB group. needStarNum must be non-zero
 * for a finite ratio.
 */
using UnityEngine;

public class WidgetRoleDelock : MonoBehaviour
{
    public GameObject Star;
    public GameObject RMBInfo;
    public UILabel RmbNumLabel;
    
    public UILabel UnlockNeedStarLabel;
    public UIProgressBar CurrentProgress;
    public UILabel ProgressLabel;
    

    public void refreshProgressInfo(int hasStarNum, int needStarNum, int totalStarNum, bool showRMB)
    {
        UnlockNeedStarLabel.text = "收集" + needStarNum + "颗星星即可解锁";
        CurrentProgress.value = hasStarNum * 1.0f / needStarNum;
        ProgressLabel.text = hasStarNum + "/" + needStarNum;

        Star.SetActive(!showRMB);
        RMBInfo.SetActive(showRMB);
    }

    
}
