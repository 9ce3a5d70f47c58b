/*
 * Highlights one UI target during a tutorial step and later puts everything back. The constructor
 * snapshots the animated object's scale, every widget depth and the active flag of each object to
 * hide. startTutorial shows the dark overlay, raises the widgets and hides the objects, and
 * showAnimation pulses the target. stopTutorial restores the snapshots and then forwards a click
 * to the target button, so all arrays and the animated object must be non-null.
 */
using UnityEngine;

public class TutorialTarget
{
    private GameObject[] tutorialBlackSprite;
    private GameObject targetButton;
    private GameObject targetAnimationGameObject;
    private UIWidget[] targetWidgets;
    private GameObject[] targetHideGameObjects;
    
    private Vector3 defaultAnimationScale;
    private int[] defaultDepth;
    private bool[] defaultActive;

    public TutorialTarget(GameObject[] tutorialBlackSprite, GameObject targetButton, GameObject targetAnimationGameObject, 
        UIWidget[] targetWidgets, GameObject[] targetHideGameObjects)
    {
        this.tutorialBlackSprite = tutorialBlackSprite;
        this.targetButton = targetButton;
        this.targetAnimationGameObject = targetAnimationGameObject;
        this.targetWidgets = targetWidgets;
        this.targetHideGameObjects = targetHideGameObjects;
        // Snapshots are taken only here, so anything changed between construction and stopTutorial
        // is overwritten on restore.
        defaultAnimationScale = targetAnimationGameObject.transform.localScale;

        int length = targetWidgets.Length;
        defaultDepth = new int[length];
        for (int i = 0; i < length; i++)
        { 
            defaultDepth[i] = targetWidgets[i].depth;
        }

        int hideLength = targetHideGameObjects.Length;
        defaultActive = new bool[hideLength];
        for (int i = 0; i < hideLength; i++)
        {
            defaultActive[i] = targetHideGameObjects[i].activeSelf;
        }
    }

    public Vector3 getColliderPosition()
    {
        return targetAnimationGameObject.transform.position;
    }

    public void startTutorial()
    {
        //BlackSprite
        int length = tutorialBlackSprite.Length;
        for (int i = 0; i < length; i++)
        {
            tutorialBlackSprite[i].SetActive(true);
        }

        //targetButton depth + 30;
        int depthLength = targetWidgets.Length;
        for (int i = 0; i < depthLength; i++)
        {
            // Offsets from the snapshot rather than the current depth, so repeated calls don't
            // stack: depth 5 becomes 35 each time and goes back to 5.
            targetWidgets[i].depth = defaultDepth[i] + 30;
        }

        //hide
        int hideLength = targetHideGameObjects.Length;
        for (int i = 0; i < hideLength; i++)
        {
            targetHideGameObjects[i].SetActive(false);
        }
    }

    public void showAnimation()
    {
        // Ping-pongs between the original scale and 10% larger every 0.4 s until stopTutorial
        // removes the tween.
        TweenScale tweens = UITweener.Begin<TweenScale>(targetAnimationGameObject, 0.4f);
        tweens.style = UITweener.Style.PingPong;
        tweens.from = defaultAnimationScale;
        tweens.to = defaultAnimationScale * 1.1f;
    }

    public void stopTutorial()
    {
        int length = tutorialBlackSprite.Length;
        for (int i = 0; i < length; i++)
        {
            tutorialBlackSprite[i].SetActive(false);
        }

        //移除动画
        TweenScale tweens = targetAnimationGameObject.GetComponent<TweenScale>();
        // The tween must be gone before the scale reset, or it would keep writing localScale.
        GameObject.DestroyImmediate(tweens);
        targetAnimationGameObject.transform.localScale = defaultAnimationScale;

        int depthLength = targetWidgets.Length;
        for (int i = 0; i < depthLength; i++)
        {
            targetWidgets[i].depth = defaultDepth[i];
        }

        int hideLength = targetHideGameObjects.Length;
        for (int i = 0; i < hideLength; i++)
        {
            targetHideGameObjects[i].SetActive(defaultActive[i]);
        }
        //按钮恢复正常，BlackSprite去掉
        UIButton.current = null;
        targetButton.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
    }
}
