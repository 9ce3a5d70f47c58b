/*
 * Boots the game from scene 0 and drives the first-load screen's handlers by name through
 * TestEnvironment's text commands. BootToButtons clears the audio play log, starts on an optional
 * profile folder and waits 5 s for the buttons. Tests that check what is saved call it again on
 * the same folder as the next run. Billing fakes payment: Requests records the products asked for
 * and AnswerPaid decides whether a purchase succeeds. One test runs UnityPlayer.Program.Main
 * directly, with Console input and output redirected to feed commands and capture what is printed.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The boot screen (scene 0) from the start: loading, Continue and the newbie gift, quit, more games, settings, service, sound.</summary>
public class BootTests
{
    private static string BootToButtons(string folder = null)
    {
        // Cleared before the start, so the log holds only this boot's sounds.
        AudioSource.PlayLog.Clear();
        TestEnvironment.Start(folder);
        return TestEnvironment.Run("wait 5", "show");
    }

    [Fact]
    public void BootShowsTheLogoThenLoadsEveryUiPrefabThenTheButtonsAndMenuMusic()
    {
        AudioSource.PlayLog.Clear();
        TestEnvironment.Start();
        // At 1 s only the logo is up: no Continue button and no sound yet.
        string logo = TestEnvironment.Run("wait 1", "show");
        Assert.Contains("LogoGameObject: sprite Logo", logo);
        Assert.DoesNotContain("\"Continue\"", logo);
        Assert.Empty(AudioSource.PlayLog);

        // Four seconds later the slider is full, the logo gone and all five buttons shown.
        string screen = TestEnvironment.Run("wait 4", "show");
        Assert.Contains("ProgressSlider: slider 1.00", screen);
        Assert.DoesNotContain("LogoGameObject", screen);
        foreach (var button in new[] { "Quit", "More games", "Setting", "Service", "Continue" })
            Assert.Contains("Button: \"" + button + "\"", screen);
        // Every base and background UI prefab must have been loaded into the recycler during boot.
        foreach (var name in UIConst.allBase.Concat(UIConst.allBg))
            Assert.True(ResourceRecycler.UiPrefabDictionary.ContainsKey(name), name);
        // The menu music is the only sound played during boot.
        Assert.Equal(new[] { "musicui" }, AudioSource.PlayLog);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ContinueOnANewProfileOffersTheNewbieGiftAndClosingItStartsTheTutorialLevelThenLaterRunsGoStraightOn()
    {
        string folder = TestEnvironment.NewProfileFolder();
        BootToButtons(folder);
        // On a new profile, Continue opens the gift view and stays in the FirstLoad scene.
        string gift = TestEnvironment.Run("call UIFirstLoadManager OnClickContinueButton", "show");
        Assert.Contains("[view ViewGift]", gift);
        Assert.Contains("PriceLabel: \"￥6\"", gift);
        Assert.Equal("FirstLoad", Application.loadedLevelName);

        // Closing the gift loads the tutorial level, chapter 1 level 1, within 3 s.
        TestEnvironment.Run("call ViewGift OnCloseClick", "wait 3");
        Assert.Equal("M_001", Application.loadedLevelName);
        Assert.Equal(1, SceneLoader.Instance.CurrentChaper);
        Assert.Equal(1, SceneLoader.Instance.CurrentLevel);

        // The next run: the gift was seen, Continue goes on at once.
        BootToButtons(folder);
        // The flag that the gift was seen was saved by the first run.
        Assert.True(Player.Instance.showNewbieGift);
        // Continue now loads within 0.1 s without showing the gift.
        Assert.Equal("Loading", Load("call UIFirstLoadManager OnClickContinueButton", "wait 0.1"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void PastTheTutorialLevelClosingTheGiftGoesToTheMainMenu()
    {
        BootToButtons(TestEnvironment.PastTutorialProfile(null, false));
        Assert.False(NewbieTutorialManager.Instance.NeedLoadTutorialLevel);
        Assert.Contains("[view ViewGift]", TestEnvironment.Run("call UIFirstLoadManager OnClickContinueButton", "show"));
        // With no tutorial level needed, closing the gift goes to the main menu rather than
        // straight to the level select.
        Assert.Equal("MainMenu", Load("call ViewGift OnCloseClick", "wait 2"));
        Assert.False(SceneLoader.Instance.KeepLevelSelectShow);

        // An account holding an S (red) weapon is offered no newbie gift: Continue goes straight on.
        BootToButtons(TestEnvironment.PastTutorialProfile(p => p.GetWeaponData(AutoGenerator.WeaponType.Rifle, AutoGenerator.WeaponQuality.Red).Unlocked = true, false));
        Assert.Equal("MainMenu", Load("call UIFirstLoadManager OnClickContinueButton", "wait 2"));
    }

    /// <summary>
    /// Runs the commands and returns the name of the scene loaded afterwards.
    /// </summary>
    private static string Load(params string[] commands)
    {
        TestEnvironment.Run(commands);
        return Application.loadedLevelName;
    }

    [Fact]
    public void NewbieGiftUnpaidGrantsNothingAndStaysOpenPaidGrantsItsContentOnceAndGoesOn()
    {
        string folder = TestEnvironment.NewProfileFolder();
        BootToButtons(folder);
        // Cleared, so only this test's purchase request is recorded.
        Billing.Requests.Clear();
        // Billing does not answer paid here, so the purchase fails and the gift view stays open
        // with the unpaid result text.
        string screen = TestEnvironment.Run("call UIFirstLoadManager OnClickContinueButton", "call ViewGift OnBuyClick", "wait 1", "show");
        Assert.Equal(new[] { "Gift.NewbieGift" }, Billing.Requests);
        Assert.Contains("[view ViewGift]", screen);
        Assert.Contains("ResultLabel: \"支付未完成，未获得礼包\"", screen);
        Assert.Equal("FirstLoad", Application.loadedLevelName);
        // Nothing was granted and the gift is not marked as seen.
        Assert.Equal(0, Player.Instance.Coin);
        Assert.Equal(0, Player.Instance.Aoe);
        Assert.Equal(0, Player.Instance.Lifes);
        Assert.False(Player.Instance.showNewbieGift);

        // Answers paid for two buy clicks in a row, then turns paid answers off again.
        Billing.AnswerPaid(true);
        TestEnvironment.Run("call ViewGift OnBuyClick", "call ViewGift OnBuyClick", "wait 3");
        Billing.AnswerPaid(false);
        Assert.Equal("M_001", Application.loadedLevelName);

        BootToButtons(folder);
        // After a restart the content shows once (20000 coins, 3 Aoe, 3 lifes), not doubled by the
        // second click.
        Assert.Equal(20000, Player.Instance.Coin);
        Assert.Equal(3, Player.Instance.Aoe);
        Assert.Equal(3, Player.Instance.Lifes);
        Assert.True(Player.Instance.showNewbieGift);
    }

    [Fact]
    public void MoreGamesGoesToTheStoreAndQuitEndsTheRun()
    {
        TestEnvironment.NewProfileFolder();
        // The real streams are kept so the finally block can restore them even if Main throws or
        // an assertion fails.
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        var printed = new StringWriter();
        // One command per line, read by Main as its input.
        Console.SetIn(new StringReader("wait 5\ncall UIFirstLoadManager OnClickMoreGameButton\ncall UIFirstLoadManager OnClickQuitGameButton\nshow\n"));
        Console.SetOut(printed);
        try
        {
            UIFirstLoadManager.needLoadResource = true;
            // Main returns 0 after the quit.
            Assert.Equal(0, UnityPlayer.Program.Main(new string[0]));
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        string text = printed.ToString();
        Assert.Contains("Application.OpenURL market://", text);
        Assert.Contains("Application.Quit", text);
        // The "show" after the quit printed no scene, so the run ended at the quit.
        Assert.DoesNotContain("== scene", text);
        Assert.True(Application.HasQuit);
    }

    [Fact]
    public void SettingsTurnMusicAndSoundOffForThisRunAndTheNext()
    {
        string folder = TestEnvironment.NewProfileFolder();
        BootToButtons(folder);
        string box = TestEnvironment.Run("call UIFirstLoadManager OnClickSettingButton",
            "call MsgSystemSettingBattle OnMusicClick", "call MsgSystemSettingBattle OnSoundClick", "show");
        Assert.Contains("MusicLabel: \"音乐：关\"", box);
        Assert.Contains("SoundLabel: \"音效：关\"", box);
        Assert.False(Setting.BgmOn);
        // The playing menu music is muted to volume 0 rather than stopped; Single also asserts
        // there is exactly one such source.
        var music = UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "musicui");
        Assert.Equal(0f, music.volume);

        AudioSource.PlayLog.Clear();
        // With sound off, playing an effect adds nothing to the log.
        AudioManager.Instance.PlayClip("gun_rifle_05");
        Assert.Empty(AudioSource.PlayLog);

        // A restart keeps both off: the menu music starts silent.
        BootToButtons(folder);
        // The settings survived the restart: the effect is still silent.
        AudioManager.Instance.PlayClip("gun_rifle_05");
        Assert.Empty(AudioSource.PlayLog);

        TestEnvironment.Run("call UIFirstLoadManager OnClickSettingButton", "call MsgSystemSettingBattle OnMusicClick", "call MsgSystemSettingBattle OnSoundClick");
        // Music turned back on returns the same source to full volume.
        Assert.Equal(1f, UnityEngine.Object.FindObjectsOfType<AudioSource>().Single(s => s.isPlaying && s.clip.name == "musicui").volume);
        AudioManager.Instance.PlayClip("gun_rifle_05", AudioManager.AudioType.sfx, false, 0.5f);
        Assert.Equal(new[] { "gun_rifle_05" }, AudioSource.PlayLog);
        // The effect plays at the volume passed in.
        Assert.Contains(0.5f, UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(s => s.isPlaying && s.clip.name == "gun_rifle_05").Select(s => s.volume));
    }

    [Fact]
    public void ServiceBoxShowsHowToReachServiceAndClosesOnOk()
    {
        BootToButtons();
        string box = TestEnvironment.Run("call UIFirstLoadManager OnClickGMButton", "show");
        Assert.Contains("[box MsgService]", box);
        Assert.Contains("Service/ContentLabel: \"遇到问题", box);
        Assert.DoesNotContain("[box MsgService]", TestEnvironment.Run("call MsgService OnOkClick", "show"));
    }

    [Fact]
    public void SoundsPlayByNameMenuMusicAskedAgainDoesNotRestartAndEffectsShareTheSlots()
    {
        BootToButtons();
        AudioSource.PlayLog.Clear();
        AudioManager audio = AudioManager.Instance;
        // The menu music is already playing, so asking again succeeds but adds no play to the log.
        Assert.True(audio.PlayClip("musicui", AudioManager.AudioType.bg, true));
        Assert.Empty(AudioSource.PlayLog);

        // Fills every effect slot.
        for (int i = 0; i < AudioManager.SourceNumber; i++) Assert.True(audio.PlayClip("gun_rifle_05"));
        // A further effect is refused while all slots are busy.
        Assert.False(audio.PlayClip("boom_small_01"));
        // With the last argument true, the clip plays even though every slot is busy.
        Assert.True(audio.PlayClip("boom_small_01", AudioManager.AudioType.sfx, false, 1, true));
        Assert.True(audio.IsPlaying("boom_small_01", AudioManager.AudioType.sfx));
        // Stopping the rifle clip frees a slot for the next effect.
        Assert.True(audio.StopClip("gun_rifle_05"));
        Assert.True(audio.PlayClip("ui_01"));
        // SourceNumber rifle plays plus the forced boom plus ui_01; for example 8 slots give 10
        // entries.
        Assert.Equal(AudioManager.SourceNumber + 2, AudioSource.PlayLog.Count);
        Assert.Equal("ui_01", AudioSource.PlayLog.Last());

        // After 1.1 s the short ui clip has ended while the looping menu music still plays.
        TestEnvironment.Run("wait 1.1");
        Assert.False(audio.IsPlaying("ui_01", AudioManager.AudioType.sfx));
        Assert.True(audio.IsPlaying("musicui", AudioManager.AudioType.bg));
    }
}
