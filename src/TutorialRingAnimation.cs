/*
 * Loops three ring objects through a cycle of ring 1 alone, then rings 1 and 2, then all three,
 * and repeats. Each step schedules the next by name through Invoke, so the loop runs until the
 * three calls are cancelled.
 */
using UnityEngine;

public class TutorialRingAnimation : MonoBehaviour
{

    public GameObject GameObjectRing1;
    public GameObject GameObjectRing2;
    public GameObject GameObjectRing3;
    public float intervalTime = 0.3f;

    void Start()
    {
        showRingAnimation();
    }

    public void showRingAnimation()
    {
        // Pending step calls are cancelled first so that calling this again restarts the cycle at
        // step 1 rather than running a second loop alongside the first. With intervalTime 0.3 a
        // full cycle takes 0.9 seconds.
        stopRingAnimation();
        step1();
    }

    void step1()
    {
        GameObjectRing1.SetActive(true);
        GameObjectRing2.SetActive(false);
        GameObjectRing3.SetActive(false);
        Invoke("step2", intervalTime);
    }

    void step2()
    {
        GameObjectRing1.SetActive(true);
        GameObjectRing2.SetActive(true);
        GameObjectRing3.SetActive(false);
        Invoke("step3", intervalTime);
    }

    void step3()
    {
        GameObjectRing1.SetActive(true);
        GameObjectRing2.SetActive(true);
        GameObjectRing3.SetActive(true);
        Invoke("step1", intervalTime);
    }

    public void stopRingAnimation()
    {
        CancelInvoke("step1");
        CancelInvoke("step2");
        CancelInvoke("step3");
    }
}
