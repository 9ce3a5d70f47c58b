/*
 * Sets up one level button. It stores the chapter, level and difficulty, enables clicking when the
 * level is unlocked, and styles the lock, stars, boss marker, outline and background shot to
 * match.
 */
using UnityEngine;

public class LevelSelectButton:MonoBehaviour
{
    public UISprite Background;

    public UISprite Outline;

    public UISprite Lock;

    public UISprite Boss;

    public UISprite Star1;

    public UISprite Star2;

    public UISprite Star3;

    protected int Chapter;
    protected int Level;
    protected Difficulties Difficulty;

    public bool EnableClick
    {
        get;
        private set;
    }

    public void OnLevelClicked()
    {
        if (!EnableClick)
        {
            return;
        }
    }

    public void FillData(string title,int chapter, int level, int star,Difficulties difficulty)
    {
        Chapter = chapter;
        Level = level;
        Difficulty = difficulty;
        EnableClick = !Player.Instance.IsLevelLocked(chapter, level);
        // Level 0 only records its state and clickability; none of its sprites are touched.
        if( level == 0)
        {
            return;
        }
        Lock.gameObject.SetActive(!EnableClick);
        Star1.spriteName = (star >= 1 ? "WinStar" : "WinStarDark");
        Star2.spriteName = (star >= 2 ? "WinStar" : "WinStarDark");
        Star3.spriteName = (star >= 3 ? "WinStar" : "WinStarDark");

        // Level 4 always gets the boss outline, and it gets the boss icon only once the level is
        // unlocked.
        if (level == 4)
        {
            if (EnableClick)
            {
                Boss.gameObject.SetActive(true);
            }
            else
            {
                Boss.gameObject.SetActive(false);
            }
            Outline.spriteName = "LevelOutLineBoss";
        }
        else
        {
            Boss.gameObject.SetActive(false);
            Outline.spriteName = "LevelOutLine";
        }

        // Locked levels use the same shot name with an hb suffix, so locked chapter 2 level 3
        // gives Shot2_3hb.
        Background.spriteName = EnableClick ? "Shot" + chapter + "_" + level : "Shot"+chapter + "_" + level + "hb";
    }


}
