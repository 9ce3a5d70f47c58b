/*
 * Types a tutorial tip into a label one character at a time and mirrors the TransformMM figure and
 * the label to the left or right layout. showTipAnimation resets the state and starts typing,
 * Update adds a character on each interval, and once the last character is added it calls
 * showAnimation on the given TutorialTarget if one was passed. stopTipAnimation clears the label
 * and the counters, and showTipAnimation always calls it before starting.
 */
using UnityEngine;
using AutoGenerator;

public class TutorialTipAnimation : MonoBehaviour
{

    public UILabel LabelTip;
    public Transform TransformMM;

    public GameObject[] RoleList;

    public float intervalTime = 0.2f;
    char[] tipTextArr;
    string currentTipText;
    int currentIndex;
    float currentTime;
    bool showTipAnim;

    Vector3 tipLeftPosition = new Vector3(-40, 38, 0);
    Vector3 tipRightPosition = new Vector3(-200, 38, 0);
    TutorialTarget tutorialTarget;
    GameObject fingerGameObject;
    public void showTipAnimation(string tipText, TipMMPosition mmPosition, TutorialTarget tutorialTarget, GameObject fingerGameObject)
    {
        // The target is stored before the reset because stopTipAnimation does not touch it and
        // Update reads it when the typing ends.
        this.tutorialTarget = tutorialTarget;


        stopTipAnimation();
        tipTextArr = tipText.ToCharArray();
        showTipAnim = true;

        Vector3 mmPos = Vector3.zero;
        Vector3 mmScale = Vector3.one;
        switch (mmPosition)
        {
            case TipMMPosition.LeftTop:
            case TipMMPosition.LeftCenter:
            case TipMMPosition.LeftBottom:
                mmPos = new Vector3(0, 0, 0);
                mmScale = new Vector3(1, 1, 1);
                LabelTip.transform.localPosition = tipLeftPosition;
                break;
            case TipMMPosition.RightTop:
            case TipMMPosition.RightCenter:
            case TipMMPosition.RightBottom:
                mmPos = new Vector3(0, 0, 0);
                // Right-side positions mirror TransformMM horizontally with an x scale of -1 and
                // move the label to the other preset offset. Any mmPosition not listed in either
                // group leaves the label where it was, with the figure at the origin and unscaled.
                mmScale = new Vector3(-1, 1, 1);
                LabelTip.transform.localPosition = tipRightPosition;
                break;
        }
        TransformMM.localPosition = mmPos;
        TransformMM.localScale = mmScale;
    }

    void Update()
    {
        if (showTipAnim)
        {
            // Time builds up from RealTime.deltaTime rather than Time.deltaTime, and one character
            // is added each time the total reaches intervalTime.
            currentTime += RealTime.deltaTime;
            if (currentTime >= intervalTime)
            {
                currentTime = 0;
                // Example with "Hi" and an interval of 0.2: the label shows "H" after 0.2 s and
                // "Hi" after 0.4 s. At that point currentIndex equals the length of 2, so typing
                // stops and the target animation starts.
                currentTipText += tipTextArr[currentIndex++];
                if (currentIndex >= tipTextArr.Length)
                {
                    showTipAnim = false;
                    if (tutorialTarget != null)
                    {
                        tutorialTarget.showAnimation();
                    }
                }
                LabelTip.text = currentTipText;
            }
        }
    }

    public void stopTipAnimation()
    {
        showTipAnim = false;
        LabelTip.text = string.Empty;
        currentTipText = string.Empty;
        currentIndex = 0;
        currentTime = 0;
    }
}
