/*
 * Shows one tutorial step at a time: a click pointer with an optional label and typed tip, a
 * horizontal or vertical slide hint, or a police-dog sequence. The instance is created on first
 * access from a Resources prefab placed under ViewTutorialRoot, so that root must already exist.
 * Every step starts by hiding the click, slide and tip parts. finishNodeTutorial tells
 * NewbieTutorialManager the current node is done. The dog step ends through
 * waitPoliceDogTutorialEnd and a 4-second coroutine that then finishes the node.
 */
using UnityEngine;
using AutoGenerator;
using System.Collections;

public class ViewTutorialManager : MonoBehaviour
{
    protected static ViewTutorialManager _Instance = null;
    //ViewTutorialManager实例
    public static ViewTutorialManager Instance
    {
        get
        {
            // Lazy creation: the first access loads and instantiates the prefab.
            // ViewTutorialRoot.Instance must already be set by its Awake, or setting the parent
            // fails.
            if (_Instance == null)
            {
                GameObject obj = Resources.Load<GameObject>("UI/Gwp/ViewTutorial");
                GameObject go = GameObject.Instantiate(obj) as GameObject;
                // Local position and scale are reset after parenting so the view sits at the
                // root's origin at unit scale.
                go.transform.parent = ViewTutorialRoot.Instance.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                _Instance = go.GetComponent<ViewTutorialManager>();
            }
            return _Instance;
        }
    }

    protected void OnDestroy()
    {
        // The static is cleared only when this object is the registered instance, so destroying a
        // stray copy does not drop the live one.
        if (this == _Instance)
        {
            _Instance = null;
        }
    }

    public GameObject GameObjectClickTutorial;
    public SlideTutorial ScriptSlideTutorial;

    public TutorialTipAnimation ScritpTutorialTipAnimation;
    public Transform TransformClickFinger;
    public UILabel LabelText;

    public GameObject DogTutorialGameObject;
    private GameObject policeDogTutorial;

    /// <summary>
    /// 显示新手指导
    /// </summary>
    public void showNodeTutorial(NodeAnimationType animationType, Vector3 position, string labelText, string tipText, string definePosition, TipMMPosition mmPosition, TutorialTarget tutorialTarget)
    {
        // Hiding first keeps parts of the previous step from staying on screen when the animation
        // type changes.
        hideAll();
        switch (animationType)
        {
            case NodeAnimationType.ClickAnim:
                if (tutorialTarget != null)
                {
                    tutorialTarget.startTutorial();
                }
                Vector3 worldPosition = GameObjectClickTutorial.transform.position;

                // Only x and y come from the given position. The click object keeps its own z so
                // it stays on its UI depth.
                GameObjectClickTutorial.transform.position = new Vector3(position.x, position.y, worldPosition.z);
                if (!string.IsNullOrEmpty(labelText))
                {
                    LabelText.gameObject.SetActive(true);
                    Vector3 scale = LabelText.transform.localScale;
                    // The label is flipped by which side of its parent the click point lands on. A
                    // local x of -120 keeps a positive x scale, and a local x of 80 or 0 gives a
                    // negative one.
                    if (GameObjectClickTutorial.transform.localPosition.x < 0)
                    {
                        scale = new Vector3(Mathf.Abs(scale.x), scale.y, scale.z);
                    }
                    else
                    {
                        scale = new Vector3(-1 * Mathf.Abs(scale.x), scale.y, scale.z);
                    }
                    LabelText.transform.localScale = scale;
                    LabelText.text = labelText;
                }
                else
                {
                    LabelText.gameObject.SetActive(false);
                }
                if (!string.IsNullOrEmpty(tipText))
                {
                    ScritpTutorialTipAnimation.gameObject.SetActive(true);
                    ScritpTutorialTipAnimation.showTipAnimation(tipText, mmPosition, tutorialTarget, TransformClickFinger.gameObject);
                    // definePosition is read as "x,y". For example, "-50,20" moves the tip to
                    // local (-50, 20) and keeps its z.
                    if (!string.IsNullOrEmpty(definePosition))
                    {
                        string[] posArr = definePosition.Split(',');
                        Vector3 pos = ScritpTutorialTipAnimation.transform.localPosition;
                        ScritpTutorialTipAnimation.transform.localPosition = new Vector3(float.Parse(posArr[0]), float.Parse(posArr[1]), pos.z);
                    }
                }
                else if (tutorialTarget != null)
                {
                    tutorialTarget.showAnimation();
                }
                GameObjectClickTutorial.SetActive(true);
                break;
            case NodeAnimationType.HorizontalSlideAnim:
                // The slide hint is switched on for checking. showSlideAnim gets true for the
                // horizontal step and false for the vertical one.
                ScriptSlideTutorial.NeedCheck = true;
                ScriptSlideTutorial.showSlideAnim(true);
                ScriptSlideTutorial.gameObject.SetActive(true);
                break;
            case NodeAnimationType.VerticalSlideAnim:
                ScriptSlideTutorial.NeedCheck = true;
                ScriptSlideTutorial.showSlideAnim(false);
                ScriptSlideTutorial.gameObject.SetActive(true);
                break;
            case NodeAnimationType.PoliceDogAnim:
                DogTutorialGameObject.SetActive(true);
                // Game time is paused while the dog hint is up. A radius effect is created at the
                // tutorial waypoint with identity local transform.
                GameTimer.Instance.OnPause();
                GameObject radiusPrefab = Resources.Load<GameObject>("DynamicResource/Effect/radius");

                policeDogTutorial = GameObject.Instantiate(radiusPrefab) as GameObject;
                policeDogTutorial.transform.parent = RouteWayPoint.Instance.DogTutorailPt;
                policeDogTutorial.transform.localPosition = Vector3.zero;
                policeDogTutorial.transform.localRotation = Quaternion.Euler(0, 0, 0);
                policeDogTutorial.transform.localScale = Vector3.one;
                break;
        }
    }
    public void waitPoliceDogTutorialEnd()
    {
        GameTimer.Instance.OnResume();
        DogTutorialGameObject.SetActive(false);
        // Game time resumes first, so the 4 seconds in WaitForSeconds, which runs on scaled time,
        // count normally before the effect is removed.
        StartCoroutine("policeDogTutorialEnd");
    }

    public IEnumerator policeDogTutorialEnd()
    {
        yield return new WaitForSeconds(4);
        // The effect is hidden and destroyed, and the node is marked finished only after the wait.
        // Calling this before a PoliceDogAnim step leaves policeDogTutorial unset.
        policeDogTutorial.SetActive(false);
        Destroy(policeDogTutorial);
        finishNodeTutorial();
    }

    public void finishNodeTutorial()
    {
        hideAll();
        // Hides the parts and then moves NewbieTutorialManager on from the current node.
        NewbieTutorialManager.Instance.finishCurrentNode();
    }

    private void hideAll()
    {
        GameObjectClickTutorial.SetActive(false);
        ScriptSlideTutorial.gameObject.SetActive(false);
        ScritpTutorialTipAnimation.gameObject.SetActive(false);
    }
}
