using UnityEngine;

public class LevelBtnGroup:MonoBehaviour
{
    public LevelSelectButton[] LevelButtons;

    public void FillData(int chapter,Difficulties difficulty)
    {
        // Chapter 1 on Simple puts the tutorial level 0 in slot 0 and shifts levels 1–5 into slots
        // 1–5, so LevelButtons needs six entries there. Everywhere else, five.
        if (chapter == 1&&difficulty==Difficulties.Normal)
        {
            LevelButtons[0].FillData("教学关",chapter,0,0,difficulty);
            for (int i = 0; i < 5; i++)
            {
                int star = Player.Instance.GetLevelStars(chapter, i + 1);
                LevelButtons[i + 1].FillData("第" + (i + 1) + "关", chapter, i + 1, star,difficulty);
            }
        }
        else
        {
            for (int i = 0; i < 5; i++)
            {
                int star = Player.Instance.GetLevelStars(chapter, i + 1);
                LevelButtons[i].FillData("第" + (i + 1) + "关", chapter, i + 1, star,difficulty);
            }
        }
    }
}
