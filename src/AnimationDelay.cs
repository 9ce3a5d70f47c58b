/*
 * Plays an Animation once, after a delay given to SetDelay, counting either game time or Unity's
 * frame time.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class AnimationDelay : MonoBehaviour
{
    protected float PassedTime = 0;
    protected float TotalTime;

    public Animation CachecdAnimation;

    /// <summary>
    /// Defaults to false, while the SetDelay parameter defaults to true.
    /// </summary>
    protected bool UseGameTime;
    protected bool AnimationPlayed = false;

    private void Start()
    {
        if (CachecdAnimation == null)
        {
            CachecdAnimation = animation;
        }
    }

    public void SetDelay(float totalTime, bool useGameTime = true)
    {
        this.TotalTime = totalTime;
        PassedTime = 0;
        AnimationPlayed = false;
        UseGameTime = useGameTime;
    }

    private void Update()
    {
        PassedTime += UseGameTime ? GameTimer.Instance.DeltaTime : Time.deltaTime;
        // TotalTime starts at zero, so nothing plays until SetDelay gives a positive delay, and
        // AnimationPlayed allows one Play per SetDelay call.
        if (TotalTime > 0 && PassedTime >= TotalTime && !AnimationPlayed)
        {
            AnimationPlayed = true;
            if (CachecdAnimation)
            {
                CachecdAnimation.Play();
            }
        }
    }
}
