// Stand-in for NGUI: the layout and input pieces (UIGrid, UIWrapContent, UIScrollView, UIAnchor, UICamera).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Lays its active children out in a row, one cell apart.</summary>
public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    /// <summary>Set to have the children placed again on the next frame.</summary>
    public bool repositionNow;

    /// <summary>The active children, in sibling order.</summary>
    public List<Transform> GetChildList()
    {
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if (child.gameObject.activeSelf) list.Add(child);
        }
        return list;
    }

    public void Reposition()
    {
        repositionNow = false;
        List<Transform> list = GetChildList();
        for (int i = 0; i < list.Count; i++)
        {
            float z = list[i].localPosition.z;
            list[i].localPosition = new Vector3(i * cellWidth, 0f, z);
        }
    }

    protected void Start() { Reposition(); }

    protected void Update() { if (repositionNow) Reposition(); }
}

/// <summary>A list of reused item rows: each child is set up for its index by UpdateItem.</summary>
public class UIWrapContent : MonoBehaviour
{
    public float itemSize = 100f;

    protected void Start() { WrapContent(); }

    /// <summary>Places each child one itemSize below the last and calls UpdateItem for it in order.</summary>
    public void WrapContent()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            child.localPosition = new Vector3(0f, -i * itemSize, child.localPosition.z);
            UpdateItem(child, i);
        }
    }

    /// <summary>Fills one item for its index; the base has nothing to fill.</summary>
    protected virtual void UpdateItem(Transform item, int realIndex)
    {
    }
}

/// <summary>A scrolled area; nothing is drawn, so where it is scrolled to is not kept.</summary>
public class UIScrollView : MonoBehaviour
{
    public void SetDragAmount(float x, float y, bool updateScrollbars)
    {
    }
}

/// <summary>Keeps an object at a side of the UI camera's view.</summary>
public class UIAnchor : MonoBehaviour
{
    public enum Side { Center }

    public Camera uiCamera;
    public Side side = Side.Center;
}

/// <summary>The UI's camera: the touch being handled, as UI handlers read it.</summary>
public class UICamera : MonoBehaviour
{
    public enum ClickNotification { Always, BasedOnDelta }

    public class MouseOrTouch
    {
        public Vector2 delta;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static MouseOrTouch currentTouch;
    public static int currentTouchID = -1;
}
