/*
 * Fills a page of three LevelItem slots and passes the tutorial flag and black-sprite set through
 * unchanged.
 */
using UnityEngine;

public class LevelGroupWidget : MonoBehaviour
{

    public LevelItem Level1;
    public LevelItem Level2;
    public LevelItem Level3;

    protected int PageNum;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void FillData(int chapter, int pageNum, bool needTutorial, GameObject[] TutorialBlackSprite)
    {
        this.PageNum = pageNum;
        // Page n covers levels 3n+1 to 3n+3, so page 0 holds levels 1–3 and page 2 holds levels
        // 7–9.
        Level1.FillData(chapter, pageNum * 3 + 1, needTutorial, TutorialBlackSprite);
        Level2.FillData(chapter, pageNum * 3 + 2, needTutorial, TutorialBlackSprite);
        Level3.FillData(chapter, pageNum * 3 + 3, needTutorial, TutorialBlackSprite);
    }

}
