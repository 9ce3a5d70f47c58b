/*
 * Show and both toggles call Refresh, so the sprites and labels always match the current BgmOn and
 * SfxOn values of Setting.
 */
using UnityEngine;

/// <summary>
/// Settings box: music and sound switches (Setting, saved in PlayerPrefs; AudioManager follows).
/// </summary>
public class MsgSystemSettingBattle : MsgBoxBase
{
    public UISprite MusicSprite;
    public UISprite SoundSprite;
    public UILabel MusicLabel;
    public UILabel SoundLabel;

    private const string SpriteOn = "SettingOn";
    private const string SpriteOff = "SettingOff";

    public void Show()
    {
        Refresh();
        ShowBox();
    }

    public void OnMusicClick()
    {
        // The click flips the stored flag and then redraws both switches.
        Setting.BgmOn = !Setting.BgmOn;
        Refresh();
    }

    public void OnSoundClick()
    {
        Setting.SfxOn = !Setting.SfxOn;
        Refresh();
    }

    private void Refresh()
    {
        bool music = Setting.BgmOn;
        bool sound = Setting.SfxOn;
        MusicSprite.spriteName = music ? SpriteOn : SpriteOff;
        SoundSprite.spriteName = sound ? SpriteOn : SpriteOff;
        MusicLabel.text = music ? "音乐：开" : "音乐：关";
        SoundLabel.text = sound ? "音效：开" : "音效：关";
    }
}
