/*
 * Base class for scene UI managers. A static CurrentManager points at the manager that last
 * claimed it, and RegistView stores views in that manager's ViewList by ViewType; GetView and
 * IsViewShowed query that list. OnInit is deferred to the first LateUpdate, so all Awake and Start
 * work, view registration included, has already run. MessageBoxRoot builds a centred, anchored
 * child for message boxes on first use.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManagerBase : MonoBehaviour
{
    protected static UIManagerBase CurrentManager = null;

    public static UIManagerBase CurrentInstance
    {
        get
        {
            return CurrentManager;
        }
    }
    [SerializeField]
    protected Transform MsgBoxRoot;
    protected bool isInited;
    protected Dictionary<ViewType, ViewBase> ViewList = new Dictionary<ViewType, ViewBase>();

    public static void RegistView(ViewBase view)
    {
        // Needs CurrentManager to be set. Dictionary.Add throws if a second view registers the
        // same type.
        CurrentManager.ViewList.Add(view.TypeDefine, view);
    }

    public ViewBase GetView(ViewType type)
    {
        if (ViewList.ContainsKey(type))
        {
            return ViewList[type];
        }
        return null;
    }

    public bool IsViewShowed(ViewType type)
    {
        ViewBase view = GetView(type);
        // Uses activeSelf, so a view whose parent is inactive still counts as shown.
        return view != null && view.gameObject.activeSelf;
    }

    public Transform MessageBoxRoot
    {
        get
        {
            if (MsgBoxRoot == null)
            {
                GameObject objMesssageBoxRoot = new GameObject("MessageBoxRoot");
                objMesssageBoxRoot.transform.parent = this.transform;
                objMesssageBoxRoot.transform.localRotation = Quaternion.identity;
                objMesssageBoxRoot.transform.localPosition = new Vector3(1, 1f, -100f);
                objMesssageBoxRoot.transform.localScale = Vector3.one;
                var anchor = objMesssageBoxRoot.AddComponent<UIAnchor>();
                // Uses the first camera among this manager's children; if none is found the anchor
                // gets null.
                anchor.uiCamera = this.GetComponentInChildren<Camera>();
                anchor.side = UIAnchor.Side.Center;
                MsgBoxRoot = objMesssageBoxRoot.transform;
            }
            return MsgBoxRoot;
        }
    }

    protected virtual void OnInit()
    {
    }

    void LateUpdate()
    {
        // Runs OnInit exactly once per manager, after every Start in the frame.
        if (!isInited)
        {
            OnInit();
            isInited = true;
        }
    }

    #region virtual functions
    public virtual void OnCoinAmountChanged()
    {

    }

    public virtual void OnCrystalAmountChanged()
    {

    }

    public virtual void OnGemsAmountChanged()
    {

    }

    #endregion
}
