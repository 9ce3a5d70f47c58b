using System.Collections.Generic;
using AutoGenerator;
using UnityEngine;
using Xunit;

/// <summary>The newbie tutorial: from Continue on a new profile into the tutorial level, its nodes in order, saved progress.</summary>
public class TutorialTests
{
    // Boot, Continue, close the newbie gift: the tutorial level loads and its first node shows.
    static readonly string[] ToTutorialLevel = { "wait 5", "call UIFirstLoadManager OnClickContinueButton", "wait 1", "call ViewGift OnCloseClick", "wait 12" };

    // The tutorial level played through as in the README: tap the first node, slide right then up (and back),
    // then aim at the routes' ends with the finger down, each step first closing whatever box is up.
    public static string[] PlayTutorialLevel()
    {
        var commands = new List<string>(ToTutorialLevel);
        commands.AddRange(new[] { "call ViewTutorialManager finishNodeTutorial", "touch 640 360", "drag 760 360", "drag 760 480", "drag 640 360" });
        for (int round = 0; round < 16; round++)
            foreach (int x in new[] { 542, 601, 640, 681, 738, 681, 640, 601 })
                commands.AddRange(new[] { "call ViewTrailerManager OnDialogClick", "call ViewTrailerManager OnDialogClick", "call ViewGift OnCloseClick",
                    "call ViewTutorialManager finishNodeTutorial", "call MsgBuyAoe OnCloseClick", "drag " + x + " 360", "wait 0.6" });
        commands.AddRange(new[] { "release", "call ViewTreasureBoxBattle OpenBoxClicked", "wait 3", "call ViewTreasureBoxBattle OnOkayClicked", "wait 1",
            "call ViewChallengSuccess OnOkClick", "wait 8" });
        return commands.ToArray();
    }

    static bool NodeShown(string label)
    {
        var view = Object.FindObjectOfType<ViewTutorialManager>();
        return view != null && view.GameObjectClickTutorial.activeInHierarchy && view.LabelText.text == label;
    }

    static int FinishedNode { get { return Player.Instance.TutorialArchive.TutorialFinishNodeID; } }

    [Fact]
    public void EachNodeFinishesOnItsTargetAndARestartResumesAtTheNextOne()
    {
        string profile = TestEnvironment.NewProfileFolder();
        TestEnvironment.Start(profile);
        string screen = TestEnvironment.Run(ToTutorialLevel) + TestEnvironment.Run("show");
        Assert.Equal("M_001", Application.loadedLevelName);
        Assert.Contains("GameObjectClickTutorial/LabelText: \"点击继续\"", screen);
        Assert.Contains("LabelTip: \"敌人来了！滑动屏幕就能移动准星，瞄准敌人自动开火。\"", screen);
        Assert.Equal(0, FinishedNode);
        // A slide does nothing while the click node is up; the tap on its marker moves on to the slide.
        TestEnvironment.Run("touch 600 300", "drag 800 300", "release");
        Assert.Equal(0, FinishedNode);
        screen = TestEnvironment.Run("call ViewTutorialManager finishNodeTutorial", "show");
        Assert.Equal(1, FinishedNode);
        Assert.Contains("HorizontalSlideAnim: sprite SlideHorizontal", screen);
        Assert.DoesNotContain("点击继续", screen);
        // A vertical move does not finish the horizontal slide; a horizontal one does.
        TestEnvironment.Run("touch 600 300", "drag 600 500", "release");
        Assert.Equal(1, FinishedNode);
        screen = TestEnvironment.Run("touch 600 300", "drag 700 300", "drag 720 300", "release", "show");
        Assert.Equal(2, FinishedNode);
        Assert.Contains("VerticalSlideAnim: sprite SlideVertical", screen);

        // Restart: the tutorial level is still pending and its event resumes at the vertical slide.
        TestEnvironment.Start(profile);
        screen = TestEnvironment.Run(ToTutorialLevel) + TestEnvironment.Run("show");
        Assert.Equal("M_001", Application.loadedLevelName);
        Assert.Equal(2, FinishedNode);
        Assert.Contains("VerticalSlideAnim: sprite SlideVertical", screen);
        Assert.DoesNotContain("点击继续", screen);
    }

    [Fact]
    public void EventsStartOnlyInOrder()
    {
        TestEnvironment.Start();
        Assert.False(NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.TwoLevelTwoWave));
        Assert.False(NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.ToMainMenu));
        Assert.True(NewbieTutorialManager.Instance.NeedLoadTutorialLevel);
        Assert.True(NewbieTutorialManager.Instance.NeedShowChangeGunTutorial);
        Assert.True(NewbieTutorialManager.Instance.checkTutorial(NodeTriggerCondition.UnlockAim));
        Assert.Equal(0, FinishedNode);
    }

    [Fact]
    public void PlayingTheTutorialLevelThroughFinishesItsEventsAndItIsNotShownAgain()
    {
        string profile = TestEnvironment.NewProfileFolder();
        TestEnvironment.Start(profile);
        var commands = new List<string>(PlayTutorialLevel());
        int step = 0;
        while (step < commands.Count && !NodeShown("换枪")) TestEnvironment.Run(commands[step++]);
        Assert.True(GameTimer.Instance.Pause);
        Assert.Contains("\"换枪\"", TestEnvironment.Run("show"));
        WeaponType before = WeaponController.Instance.CurrWeaponType;
        // The button swells and shrinks while the node is up, and is back to its size after.
        Transform button = UIBattleManager.Instance.ChangeAnimationGameObject.transform;
        Vector3 size = button.localScale;
        TestEnvironment.Run("wait 4.5");
        Assert.NotEqual(size, button.localScale);
        TestEnvironment.Run("call ViewTutorialManager finishNodeTutorial");
        Assert.Equal(size, button.localScale);
        Assert.Equal(4, FinishedNode);
        Assert.False(GameTimer.Instance.Pause);
        Assert.NotEqual(before, WeaponController.Instance.CurrWeaponType);

        TestEnvironment.Run(commands.GetRange(step, commands.Count - step).ToArray());
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(5, FinishedNode);
        Assert.Equal(3, Player.Instance.GetLevelStars(1, 1));
        Assert.False(NewbieTutorialManager.Instance.NeedLoadTutorialLevel);

        // After a restart Continue goes to the main menu, where the next event (the rifle button) waits.
        TestEnvironment.Start(profile);
        string screen = TestEnvironment.Run("wait 5", "call UIFirstLoadManager OnClickContinueButton", "wait 6", "call ViewGift OnCloseClick", "wait 2", "show");
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(5, FinishedNode);
        Assert.Contains("GameObjectClickTutorial/LabelText: \"武器\"", screen);
        Assert.DoesNotContain("点击继续", screen);
        screen = TestEnvironment.Run("call ViewTutorialManager finishNodeTutorial", "wait 1", "show");
        Assert.Equal(6, FinishedNode);
        Assert.Contains("[view ViewWeapon]", screen);
    }

    [Fact]
    public void TheDogGuidanceShowsOnTheFirstLevelWithTheDogAndEndsTheTutorial()
    {
        string folder = TestEnvironment.PastTutorialProfile(p =>
        {
            p.TutorialArchive.TutorialFinishEventID = 7;
            p.TutorialArchive.TutorialFinishNodeID = 9;
            p.SetLevelStars(1, 2, 3);
        });
        // Level 1-3 from the main menu, a new run each time.
        void PlayLevel3(bool buyVip = false)
        {
            TestEnvironment.ToMainMenu(folder);
            if (buyVip) TestEnvironment.BuyVip();
            TestEnvironment.ChooseLevel(3);
            TestEnvironment.Run("wait 6");
        }

        // A non-VIP has no dog on 1-3, and no dog guidance.
        PlayLevel3();
        Assert.Null(Object.FindObjectOfType<PoliceDogAI>());
        Assert.False(GameTimer.Instance.Pause);
        Assert.Equal(9, FinishedNode);

        // The VIP gift bought, the dog comes and its guidance shows once.
        PlayLevel3(true);
        var view = Object.FindObjectOfType<ViewTutorialManager>();
        Assert.True(view.DogTutorialGameObject.activeInHierarchy);
        Assert.True(GameTimer.Instance.Pause);

        TestEnvironment.Run("call ViewTutorialManager waitPoliceDogTutorialEnd", "wait 4.5");
        Assert.False(GameTimer.Instance.Pause);
        Assert.Equal(10, FinishedNode);
        Assert.Equal(8, Player.Instance.TutorialArchive.TutorialFinishEventID);
        Assert.Empty(Engine.Errors);

        PlayLevel3();
        Assert.NotNull(Object.FindObjectOfType<PoliceDogAI>());
        Assert.False(GameTimer.Instance.Pause);
        Assert.Equal(10, FinishedNode);
    }

    [Fact]
    public void TheLevelSelectNodeHighlightsTheNewestLevelAndItsTapStartsIt()
    {
        TestEnvironment.ToMainMenu(TestEnvironment.PastTutorialProfile(p =>
        {
            p.TutorialArchive.TutorialFinishEventID = 6;
            p.TutorialArchive.TutorialFinishNodeID = 8;
        }));
        TestEnvironment.Run("call ViewMainUI OnClickBattleButton", "wait 1", "call ChapterWidget#1 OnChapterClicked", "wait 1");
        Assert.True(NodeShown(""));
        TestEnvironment.Run("call ViewTutorialManager finishNodeTutorial", "wait 1");
        Assert.Equal(9, FinishedNode);
        Assert.Equal(2, SceneLoader.Instance.CurrentLevel);
        Assert.Equal("M_001", Application.loadedLevelName);
    }

    [Fact]
    public void TutorialRingsStepOnTheirInvokeTimer()
    {
        TestEnvironment.Start();
        var ring = Engine.CreatePlaceholder("Rings", new[] { "TutorialRingAnimation" }, false).GetComponent<TutorialRingAnimation>();
        Engine.Frame();
        Assert.True(ring.GameObjectRing1.activeSelf);
        Assert.False(ring.GameObjectRing2.activeSelf);
        Engine.Run(0.35f);
        Assert.True(ring.GameObjectRing2.activeSelf);
        Assert.False(ring.GameObjectRing3.activeSelf);
        Engine.Run(0.3f);
        Assert.True(ring.GameObjectRing3.activeSelf);
        ring.stopRingAnimation();
        Engine.Run(1f);
        Assert.True(ring.GameObjectRing3.activeSelf);
        Assert.Empty(Engine.Errors);
    }
}
