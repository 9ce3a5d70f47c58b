using UnityEngine;

/// <summary>
/// Slide guidance: shows the horizontal or the vertical slide hint and, while NeedCheck is set,
/// follows the finger; once it has slid slideDistance pixels along the hinted axis the tutorial
/// node is finished.
/// </summary>
public class SlideTutorial : MonoBehaviour
{
    public GameObject HorizontalSlideAnim;
    public GameObject VerticalSlideAnim;
    public float slideDistance = 100f;

    public bool NeedCheck;
    private bool horizontal;
    private float slided;

    public void showSlideAnim(bool horizontal)
    {
        this.horizontal = horizontal;
        slided = 0;
        HorizontalSlideAnim.SetActive(horizontal);
        VerticalSlideAnim.SetActive(!horizontal);
    }

    void Update()
    {
        if (!NeedCheck || Input.touchCount == 0)
        {
            return;
        }
        Touch touch = Input.GetTouch(0);
        if (touch.phase != TouchPhase.Moved)
        {
            return;
        }
        slided += Mathf.Abs(horizontal ? touch.deltaPosition.x : touch.deltaPosition.y);
        if (slided >= slideDistance)
        {
            NeedCheck = false;
            ViewTutorialManager.Instance.finishNodeTutorial();
        }
    }
}
