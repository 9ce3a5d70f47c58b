/*
 * Base class for UI views. A view registers itself once with the current UI manager through
 * initOnCreate, either when a manager creates it or in its own Start, and OnInit then hides it by
 * default. ShowView and CloseView toggle the object. CloseView does nothing while
 * AnimationFinished is false and calls OnClose only after a real close.
 */
using UnityEngine;

public abstract class ViewBase : MonoBehaviour
{
    protected bool AnimationFinished = true;

    public bool IsAnimationFinished()
    {
        return AnimationFinished;
    }

    protected bool isInitOnCreate;

    public abstract ViewType TypeDefine { get; }

    protected virtual void OnInit()
    {
        gameObject.SetActive(false);
    }

    protected virtual void ShowView()
    {
        gameObject.SetActive(true);
    }

    public virtual void CloseView()
    {
        if (!AnimationFinished) return;
        gameObject.SetActive(false);
        OnClose();
    }

    protected virtual void OnClose()
    {

    }

    // Use this for initialization
    protected void Start()
    {
        // The flag stops a view created through initOnCreate from registering again, which would
        // throw on the duplicate type.
        if (!isInitOnCreate)
        {
            initOnCreate();
        }
    }

    public virtual bool IsVisible()
    {
        return gameObject.activeSelf;
    }

    public void initOnCreate()
    {
        isInitOnCreate = true;
        UIManagerBase.RegistView(this);
        OnInit();
    }

}
