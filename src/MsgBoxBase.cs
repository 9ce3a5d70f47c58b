using UnityEngine;

/// <summary>
/// Base of the message boxes. A box is made once per scene from its prefab (UI/MsgBox/&lt;MsgBoxType&gt;)
/// under the current manager's MessageBoxRoot by MessageBoxManager, shown by its own Show and closed
/// by its OK or close button.
/// </summary>
public abstract class MsgBoxBase : MonoBehaviour
{
    public enum MsgBoxType
    {
        Success,
        Reward,
        YesNo,
        Money,
        SystemSettingBattle,
        Service,
        HeadHit,
        BuyAoe,
        Vip,
    }

    protected void ShowBox()
    {
        gameObject.SetActive(true);
    }

    public virtual void OnCloseClick()
    {
        gameObject.SetActive(false);
    }
}
