/*
 * Loops a finger sprite between a pressed frame with the shooting alpha tween enabled for
 * touchTime and a lifted frame with the tween disabled for putUpTime. With the defaults the cycle
 * is 1.3 seconds.
 */
using UnityEngine;

public class TutorialTouchAnimation : MonoBehaviour
{

    public TweenAlpha SpriteAnimationShooting;
    public UISprite SpriteFinger;

    public float touchTime = 1;
    public float putUpTime = 0.3f;

    void Start()
    {
        showTouchAnimation();
    }

    public void showTouchAnimation()
    {
        // Cancelling both steps first keeps repeated calls from stacking two Invoke loops.
        stopTouchAnimation();
        step1();
    }

    void step1()
    {
        SpriteFinger.spriteName = "Finger2";
        SpriteAnimationShooting.enabled = true;
        Invoke("step2", touchTime);
    }

    void step2()
    {
        SpriteFinger.spriteName = "Finger1";
        SpriteAnimationShooting.enabled =false;
        Invoke("step1", putUpTime);
    }

    public void stopTouchAnimation()
    {
        CancelInvoke("step1");
        CancelInvoke("step2");
    }
}
