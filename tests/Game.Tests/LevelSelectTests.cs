/*
 * Drives the chapter and level select screens through TestEnvironment.Run on a profile past the
 * tutorial level, and checks the printed view tree for lock and star sprites. A locked level, or a
 * chapter behind a trailer, must not open. An open level with a start dialog must load its battle
 * only once that dialog has been tapped through. Each test starts from ToMainMenu, so the opening
 * offers are already closed.
 */
using UnityEngine;
using Xunit;

/// <summary>Chapter and level select (ViewChapterSelect, ChapterWidget, ViewLevelSelect, LevelItem) and the trailers.</summary>
public class LevelSelectTests
{
    [Fact]
    public void ChaptersAndLevelsShowTheirLocksAndStarsAndALockedLevelIsRefused()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile());
        // ChapterWidget#1 and LevelItem#n name the n-th widget of their kind. The last command,
        // show, prints one path: value line per element, which the asserts match as substrings.
        string screen = TestEnvironment.Run("call ViewMainUI OnClickBattleButton", "wait 1", "call ChapterWidget#1 OnChapterClicked", "wait 1", "show");
        Assert.Contains("ViewLevelSelect/ChapterLabel: \"第1章\"", screen);
        Assert.DoesNotContain("Chapters0/Lock", screen);
        Assert.Contains("Chapters1/Lock: sprite ChapterLock", screen);
        // Level 1 won with 3 stars, level 2 open, level 3 locked.
        Assert.Contains("LevelGroup/Level1/Stars2: sprite WinStar", screen);
        // Level 2 is open but not yet won, so it prints neither a star sprite nor a lock root.
        Assert.DoesNotContain("Level2/Stars0", screen);
        Assert.DoesNotContain("Level2/LockRoot", screen);
        Assert.Contains("LevelGroup/Level3/LockRoot: sprite LevelLock", screen);

        TestEnvironment.Run("call LevelItem#3 OnItemClicked", "wait 1");
        // The scene is still MainMenu a second after the tap, so the locked level loaded no
        // battle.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TrailersPlayBeforeTheirLevelAndForALockedChapter()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile());
        string screen = TestEnvironment.Run("call ViewMainUI OnClickBattleButton", "wait 1", "call ChapterWidget#2 OnChapterClicked", "wait 3", "show");
        Assert.Contains("ViewTrailer(Clone)/LabelText: \"沙漠基地被敌人占领，通关第一章后解锁。\"", screen);
        Assert.DoesNotContain("[view ViewLevelSelect]", screen);
        // Calling OnChapterSelected 2 directly, after closing the trailer, must still not open the
        // level select.
        TestEnvironment.Run("call ViewTrailerManager OnDialogClick", "call ViewChapterSelect OnChapterSelected 2");
        Assert.DoesNotContain("[view ViewLevelSelect]", TestEnvironment.Run("show"));

        // Level 1-1 has a two-line dialog at its start; the battle waits for it.
        screen = TestEnvironment.Run("call ChapterWidget#1 OnChapterClicked", "call LevelItem#1 OnItemClicked", "wait 3", "show");
        Assert.Contains("LabelText: \"长官，外星部队已经登陆，城市危在旦夕！\"", screen);
        TestEnvironment.Run("call ViewTrailerManager OnDialogClick", "wait 1");
        // One tap has shown only the first line of the dialog, so the battle has not loaded yet.
        Assert.Equal("MainMenu", Application.loadedLevelName);
        TestEnvironment.Run("call ViewTrailerManager OnDialogClick", "call ViewTrailerManager OnDialogClick", "wait 1");
        // After the remaining taps the loader reports level 1 and the scene has left MainMenu.
        Assert.Equal(1, SceneLoader.Instance.CurrentLevel);
        Assert.NotEqual("MainMenu", Application.loadedLevelName);
        Assert.Empty(Engine.Errors);
    }
}
