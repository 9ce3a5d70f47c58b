/*
 * Exposes music and sound-effect switches stored in PlayerPrefs as 1 or 0, which default to on
 * when unset.
 */
using UnityEngine;

public class Setting 
{
    public static bool BgmOn
    {
        get
        {
            int state = PlayerPrefs.GetInt("BgmOn", 1);
            return state > 0;
        }
        set
        {
            // Writes, saves and notifies AudioManager only when the value actually changes, so
            // repeated assignments of the same value do nothing.
            if(BgmOn != value)
            {
                PlayerPrefs.SetInt("BgmOn", value ? 1 : 0);
                PlayerPrefs.Save();
                AudioManager.Instance.SetMusicOn(value);
            }
        }

    }

    public static bool SfxOn
    {
        get
        {
            int state = PlayerPrefs.GetInt("SfxOn", 1);
            return state > 0;
        }
        set
        {
            if(SfxOn != value)
            {
                PlayerPrefs.SetInt("SfxOn", value ? 1 : 0);
                PlayerPrefs.Save();
                AudioManager.Instance.SetSfxOn(value);
            }
        }
    }
}
