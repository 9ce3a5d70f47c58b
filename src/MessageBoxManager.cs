using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out the message boxes of the current scene, one per MsgBoxType, made on first use from
/// Resources UI/MsgBox/&lt;type&gt; under the current manager's MessageBoxRoot.
/// </summary>
public class MessageBoxManager
{
    private const string PrefabPath = "UI/MsgBox/";

    private static MessageBoxManager _inst = null;

    public static MessageBoxManager Instance
    {
        get
        {
            if (_inst == null)
            {
                _inst = new MessageBoxManager();
            }
            return _inst;
        }
    }

    private Dictionary<MsgBoxBase.MsgBoxType, MsgBoxBase> boxes = new Dictionary<MsgBoxBase.MsgBoxType, MsgBoxBase>();

    public MsgBoxBase GetMessageBox(MsgBoxBase.MsgBoxType type)
    {
        MsgBoxBase box;
        // A box of an earlier scene was destroyed with it and compares equal to null.
        if (boxes.TryGetValue(type, out box) && box != null)
        {
            return box;
        }
        GameObject prefab = Resources.Load<GameObject>(PrefabPath + type);
        GameObject obj = Object.Instantiate(prefab) as GameObject;
        obj.name = type.ToString();
        obj.transform.parent = UIManagerBase.CurrentInstance.MessageBoxRoot;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        obj.SetActive(false);
        box = obj.GetComponent<MsgBoxBase>();
        boxes[type] = box;
        return box;
    }

    /// <summary>
    /// Too few coins: opens the coin shop.
    /// </summary>
    public static void ShortOfCoin()
    {
        var view = UIMainMenuManager.Instance.GetView(ViewType.CoinRecharge) as ViewCoinRecharge;
        view.Show();
    }
}
