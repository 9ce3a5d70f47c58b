using UnityEngine;

/// <summary>
/// The red flash over the battle screen when the player is hit.
/// </summary>
public class ScreenEffCtrl : MonoBehaviour
{
    private const float FadeTime = 0.5f;

    public UISprite Blood;

    public void Play()
    {
        Blood.gameObject.SetActive(true);
        // Fades from opaque to clear; a new hit restarts the fade.
        TweenAlpha tween = UITweener.Begin<TweenAlpha>(Blood.gameObject, FadeTime);
        tween.from = 1f;
        tween.to = 0f;
        tween.value = 1f;
        tween.onFinished.Clear();
        EventDelegate.Add(tween.onFinished, OnFadeFinished);
    }

    void OnFadeFinished()
    {
        Blood.gameObject.SetActive(false);
    }
}
