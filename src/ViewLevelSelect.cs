using UnityEngine;
using AutoGenerator;

/// <summary>
/// The levels of one chapter, three a page (LevelGroupWidget), with their stars and locks from the
/// player. A level is played at Normal.
/// </summary>
public class ViewLevelSelect : ViewBase
{
    public UILabel ChapterLabel;
    public UILabel PageLabel;
    public LevelGroupWidget LevelGroup;
    public GameObject PrevPageButton;
    public GameObject NextPageButton;
    public GameObject[] TutorialBlackSprite;

    private const int LevelsPerPage = 3;

    private int currentChapter;
    private int currentPage;
    private int pageCount;
    private bool needTutorial;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.LevelSelect;
        }
    }

    /// <summary>
    /// Opens the chapter at the page holding level. needTutorial lets the newest open level become
    /// the tutorial's level target.
    /// </summary>
    public void Show(bool needTutorial, int chapter, int level)
    {
        ShowView();
        this.needTutorial = needTutorial;
        currentChapter = chapter;
        pageCount = Mathf.Max(1, Mathf.CeilToInt(Player.GetChapterLevelCount(chapter) / (float)LevelsPerPage));
        ChapterLabel.text = "第" + chapter + "章";
        ShowPage(Mathf.Clamp((level - 1) / LevelsPerPage, 0, pageCount - 1));
        if (needTutorial)
        {
            NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.ShowSelectLevel);
        }
    }

    private void ShowPage(int page)
    {
        currentPage = page;
        LevelGroup.FillData(currentChapter, page, needTutorial, TutorialBlackSprite);
        PageLabel.text = (page + 1) + "/" + pageCount;
        PrevPageButton.SetActive(page > 0);
        NextPageButton.SetActive(page < pageCount - 1);
    }

    public void OnPrevPageClicked()
    {
        if (currentPage > 0)
        {
            ShowPage(currentPage - 1);
        }
    }

    public void OnNextPageClicked()
    {
        if (currentPage < pageCount - 1)
        {
            ShowPage(currentPage + 1);
        }
    }

    /// <summary>
    /// A locked level is refused. Otherwise the level's opening dialog (if the data has one) plays
    /// and the battle is prepared; the level select is kept for the return.
    /// </summary>
    public void OnGotoLevel(int chapter, int level)
    {
        if (Player.Instance.IsLevelLocked(chapter, level))
        {
            Debug.LogWarning("the level is locked " + chapter + "    " + level);
            return;
        }
        TrailerManager.Instance.checkTrailer(chapter, level, true, delegate
        {
            SceneLoader.Instance.PrepareBattle(chapter, level, Difficulties.Normal, true);
        });
    }
}
