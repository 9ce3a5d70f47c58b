/*
 * Show destroys the rows it made last time and creates one RewardItemPrefab under Grid for each
 * reward. It fills each row's RewardWidget with the reward's icon and name, has the grid lay the
 * rows out again, and then shows the box. OK closes the box through the base.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 奖励框：每项奖励一个RewardWidget（图标和名称），点确定关闭
/// </summary>
public class MsgReward : MsgBoxBase
{
    public class RewardData
    {
        public string Icon;
        public string Name;
    }

    public UIGrid Grid;

    /// <summary>
    /// Prefab of one row, carrying a RewardWidget.
    /// </summary>
    public GameObject RewardItemPrefab;

    /// <summary>
    /// The rows made by the last Show are kept here so the next Show can destroy them.
    /// </summary>
    private List<GameObject> items = new List<GameObject>();

    public void Show(RewardData[] rewards)
    {
        // 清掉上一次的奖励
        foreach (var item in items)
        {
            Destroy(item);
        }
        items.Clear();

        foreach (var reward in rewards)
        {
            GameObject obj = (GameObject)Instantiate(RewardItemPrefab);
            obj.transform.parent = Grid.transform;
            obj.transform.localPosition = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            obj.SetActive(true);
            obj.GetComponent<RewardWidget>().FillData(reward.Icon, reward.Name);
            items.Add(obj);
        }
        // This makes UIGrid arrange the newly added rows.
        Grid.repositionNow = true;
        ShowBox();
    }

    public void OnOkClick()
    {
        OnCloseClick();
    }
}
