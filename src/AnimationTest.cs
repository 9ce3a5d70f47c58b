/*
 * Sets the chosen clip's playback speed on the legacy Animation component, then plays it once at
 * start.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {

    public float AnimationSpeed;
    public AnimationClip AnimClip;

	// Use this for initialization
	void Start () 
    {
        animation[AnimClip.name].speed = AnimationSpeed;

        animation.Play(AnimClip.name);
	}
}
