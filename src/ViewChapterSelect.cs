using UnityEngine;

/// <summary>
/// The chapters (one ChapterWidget each, chapter numbers from 1 in list order); it stays behind the
/// main UI and opens the level list of a chosen chapter.
/// </summary>
public class ViewChapterSelect : ViewBase
{
    public ChapterWidget[] Chapters;

    public override ViewType TypeDefine
    {
        get
        {
            return ViewType.ChapterSelect;
        }
    }

    protected override void OnInit()
    {
        base.OnInit();
        for (int i = 0; i < Chapters.Length; i++)
        {
            Chapters[i].Chapter = i + 1;
        }
    }

    /// <summary>
    /// keepLevelSelectShow reopens the level list at SceneLoader's current chapter and level,
    /// unless a chapter unlock is pending on the chapters; otherwise the level list is closed.
    /// </summary>
    public void Show(bool keepLevelSelectShow = false)
    {
        ShowView();
        var levelSelect = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        if (keepLevelSelectShow && Player.Instance.UnlockChapter <= 0)
        {
            levelSelect.Show(false, SceneLoader.Instance.CurrentChaper, SceneLoader.Instance.CurrentLevel);
        }
        else if (!keepLevelSelectShow && levelSelect.IsVisible())
        {
            levelSelect.CloseView();
        }
    }

    /// <summary>
    /// A locked chapter (its first level locked) is refused; the level list opens at the chapter's
    /// highest open level.
    /// </summary>
    public void OnChapterSelected(int chapter)
    {
        if (Player.Instance.IsLevelLocked(chapter, 1))
        {
            return;
        }
        var levelSelect = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect) as ViewLevelSelect;
        levelSelect.Show(true, chapter, Player.Instance.GetMaxLevelUnlock(chapter));
    }

    protected override void OnClose()
    {
        base.OnClose();
        var levelSelect = UIMainMenuManager.Instance.GetView(ViewType.LevelSelect);
        if (levelSelect.IsVisible())
        {
            levelSelect.CloseView();
        }
    }
}
