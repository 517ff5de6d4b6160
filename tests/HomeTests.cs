/*
 * Drives the home screen through a Player that takes typed commands and hands back the text a
 * `show` command prints, then checks that text with string and regex assertions. HomeScreen
 * supplies the line matcher and a helper that gets a run past the start screen. Each test creates
 * its own Player in a using declaration, so the Player is disposed when the test ends. HomeTests
 * follows whole player journeys. HomeRuleTests pins down single rules, and one of them builds its
 * objects by hand with no Player at all. HomeCardPackTests covers pack unlocking against the
 * server object that a Player exposes as Server. Commands are listed in the order a player would
 * type them, so a wait placed before a click or a show decides which state is read.
 */
using System.Text.RegularExpressions;
using EngineHost;
using Renvetra.Onyx.Central.Core.Requests.Central.Voucher;
using Renvetra.Onyx.Unity;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the home screen tests read from `show`.</summary>
internal static class HomeScreen
{
    /// <summary>Whether `show` lists the object NAME (only active objects are listed).</summary>
    public static bool Shows(string screen, string name) => Regex.IsMatch(screen, @"(?m)^\s*" + Regex.Escape(name) + @"( |\r?$)");

    /// <summary>A run whose game has been entered: the menu buttons have faded in and are clickable.</summary>
    public static Player Entered(params string[] before)
    {
        // The Player is returned without being disposed, and each caller owns it through its own
        // using declaration.
        Player p = new Player();
        // The caller's commands come before the start-up wait, so a login or offline choice is
        // typed first, just as the hand-typed tests do it.
        p.Type(before);
        // The first wait reaches the start button. The five seconds after the click cover the
        // fade-in, since the entering test sees SettingsButton as not clickable right after the
        // click and as clickable after wait 5.
        p.Type("wait 4", "click StartButton", "wait 5");
        return p;
    }
}

/// <summary>Start-up, enter, settings, card selection and achievement windows, exit, login and card packs, as a player types them.</summary>
public class HomeTests
{
    [Fact]
    public void StartUpShowsTheMenuWithItsMusicTitlesLoginAndUpdatePopup()
    {
        using var p = new Player();
        // The login command is typed before the first wait, and the assertions below expect that
        // account, user 1001, to be signed in.
        string screen = p.Type("login fb-aisyah", "wait 4", "show");

        // Shows matches a whole line that starts, after any indentation, with the exact name
        // followed by a space or the line end. A line such as "  VersionPopup" followed by a space
        // counts. "VersionPopupX" does not, and neither does a name that only appears inside the
        // text of another line.
        Assert.False(HomeScreen.Shows(screen, "LoadingScreen"));
        Assert.Contains("BGM playing bgm_menu (loop) at volume 1", screen);
        Assert.Contains("Title1 \"Selamat Datang\" triggers PlayTitle", screen);
        Assert.Contains("signed in as user 1001", screen);
        Assert.True(HomeScreen.Shows(screen, "VersionPopup"));
    }

    [Fact]
    public void EnterGreetsFadesTheMusicShowsTheMenuIdlesAndSparksOnTap()
    {
        using var p = new Player();
        // This is read straight after the click, before the fade has finished: the greeting plays,
        // the model gets the Start trigger, and the settings button is not clickable yet.
        string entering = p.Type("wait 4", "click StartButton", "show");
        Assert.Contains("Welcome playing voice_welcome", entering);
        Assert.Matches("Model .*triggers Start", entering);
        Assert.Contains("SettingsButton [button, not clickable]", entering);

        // After five more seconds the buttons are clickable and no line reports the menu track as
        // playing.
        string entered = p.Type("wait 5", "show");
        Assert.Contains("SettingsButton [button]", entered);
        Assert.DoesNotContain("playing bgm_menu", entered);
        Assert.True(StaticVars.StartPressed);

        // After twelve further seconds, the model's trigger list is expected to continue with one
        // of Idle1 to Idle5.
        Assert.Matches("Model .*triggers Start,Idle[1-5]", p.Type("wait 12", "show"));
        // A tap at screen point 300,900 is expected to leave a ClickParticle(Clone) in the
        // listing.
        Assert.True(HomeScreen.Shows(p.Type("tap 300 900", "show"), "ClickParticle(Clone)"));
    }

    [Fact]
    public void SettingsSetTheVolumesAndTheyAreKeptAcrossARestart()
    {
        using var p = HomeScreen.Entered();
        // A slider position is read over 100, so slider 60 comes back as BGM volume 0.6 and as
        // "music 60". While the window is open, bgm_ingame is the track that plays.
        string open = p.Type("click SettingsButton", "wait 1", "slide MusicSlider 60", "slide SoundSlider 40", "show");
        Assert.Contains("BGM playing bgm_ingame (loop) at volume 0.6", open);
        Assert.Contains("volumes music 60 sound 40", open);
        Assert.False(HomeScreen.Shows(p.Type("click SettingsCloseButton", "wait 1", "show"), "SettingsWindow"));

        // After Restart the stored volumes are expected back. The menu track plays at 0.6, and
        // both sliders reopen at 60 and 40.
        p.Restart();
        string restarted = p.Type("wait 4", "show");
        Assert.Contains("BGM playing bgm_menu (loop) at volume 0.6", restarted);
        Assert.Contains("volumes music 60 sound 40", restarted);
        string reopened = p.Type("click StartButton", "wait 5", "click SettingsButton", "wait 1", "show");
        Assert.Contains("SoundSlider [slider 40/100]", reopened);
        Assert.Contains("MusicSlider [slider 60/100]", reopened);
    }

    /// <summary>
    /// Both windows are expected to behave alike: while open, the in-game track plays and the home
    /// camera drops its drag turning, and closing the window brings the drag back.
    /// </summary>
    [Theory]
    [InlineData("CardSelectionButton", "CardSelectionScreen", "CardSelectionCloseButton")]
    [InlineData("AchievementButton", "AchievementWindow", "AchievementCloseButton")]
    public void AWindowSwitchesTheMusicAndTheHomeFeatures(string button, string window, string close)
    {
        using var p = HomeScreen.Entered();
        string open = p.Type("click " + button, "wait 1", "show");
        Assert.True(HomeScreen.Shows(open, window));
        Assert.Contains("BGM playing bgm_ingame", open);
        Assert.Contains("HomeCamera [turned 0°]", open);

        string closed = p.Type("click " + close, "wait 1", "show");
        Assert.False(HomeScreen.Shows(closed, window));
        // After closing, no track at all may be listed as playing, and that includes the menu
        // track.
        Assert.DoesNotContain("BGM playing", closed);
        Assert.Contains("HomeCamera [turned 0°, drag turns]", closed);
    }

    [Fact]
    public void EscapeOrTheExitButtonAsksAndOnlyYesQuits()
    {
        using var p = HomeScreen.Entered();
        // Escape opens the same box as the exit button, and the camera's drag turning is off while
        // the box is shown.
        string asked = p.Type("key Escape", "wait 1", "show");
        Assert.True(HomeScreen.Shows(asked, "ExitConfirmationBox"));
        Assert.Contains("HomeCamera [turned 0°]", asked);

        string declined = p.Type("click ExitNoButton", "wait 1", "show");
        Assert.False(HomeScreen.Shows(declined, "ExitConfirmationBox"));
        Assert.Contains("HomeCamera [turned 0°, drag turns]", declined);
        // Declining does not quit: Session.Quit stays false, and only ExitYesButton produces the
        // quit text.
        Assert.False(p.Session.Quit);

        // The quit text comes back from Type itself, without any show command.
        Assert.Contains("(the application has quit)", p.Type("click ExitButton", "wait 1", "click ExitYesButton"));
    }

    [Fact]
    public void AFailedLoginOpensThePopupWhoseButtonTriesAgain()
    {
        using var p = new Player();
        // With "login none" the start-up sign-in fails, and that failure is expected to open
        // LoginPopup.
        string failed = p.Type("login none", "wait 4", "show");
        Assert.Contains("not signed in", failed);
        Assert.True(HomeScreen.Shows(failed, "LoginPopup"));

        // The account is switched before the retry click, so the retry signs in as user 1002 and
        // the popup closes.
        string retried = p.Type("login fb-budi", "click LoginRetryButton", "wait 1", "show");
        Assert.Contains("signed in as user 1002", retried);
        Assert.False(HomeScreen.Shows(retried, "LoginPopup"));
    }

    [Fact]
    public void ARightCodeUnlocksThePackForGoodAndOpensItsGames()
    {
        using var p = HomeScreen.Entered("login fb-aisyah");
        // The second argument matches the pack. Here 0 goes with Pack1 and reads yes,no,no, while
        // HomeCardPackTests uses 1 with Pack2 and 2 with Pack3.
        p.Server.AddVoucher("HOME-TEST-WUDHU", 0, 1);
        string unlocked = p.Type("click CardSelectionButton", "click Pack1Button", "wait 1",
            "type CodeInput1 HOME-TEST-WUDHU", "click SubmitCode1", "wait 1", "show");
        Assert.True(HomeScreen.Shows(unlocked, "SuccessPopup1"));
        Assert.Contains("packs unlocked yes,no,no", unlocked);
        Assert.True(HomeScreen.Shows(unlocked, "PlayWudhu"));
        Assert.False(HomeScreen.Shows(unlocked, "LockIcon1"));
        Assert.False(HomeScreen.Shows(unlocked, "CodeWindow1"));

        // After Restart the run is offline, so the unlock it shows cannot come from a fresh server
        // answer during that run.
        p.Restart();
        string again = p.Type("offline", "wait 4", "click StartButton", "wait 5", "click CardSelectionButton", "wait 1", "show");
        Assert.Contains("packs unlocked yes,no,no", again);
        Assert.False(HomeScreen.Shows(again, "LockIcon1"));
        Assert.True(HomeScreen.Shows(p.Type("click Pack1Button", "wait 1", "show"), "PlayWudhu"));
    }
}

/// <summary>The rules under start-up, enter, settings, exit and login (muting, a fading panel's colours, Escape's level, the version results, no login offline).</summary>
public class HomeRuleTests
{
    [Fact]
    public void AFadingInAndOutPanelFadesItsTextWithoutTakingTheImagesColour()
    {
        // Built by hand with no Player: a panel whose child Glow carries a white Image and whose
        // child Caption carries red text.
        var panel = new GameObject("FadingPanel");
        new GameObject("Glow").transform.SetParent(panel.transform, false);
        panel.transform.GetChild(0).gameObject.AddComponent<Image>().color = Color.white;
        Text caption = new GameObject("Caption").AddComponent<Text>();
        caption.transform.SetParent(panel.transform, false);
        caption.color = new Color(1f, 0f, 0f, 1f);
        panel.AddComponent<UIAnimator>().type = UIType.EndlessFadeInOut;

        // Half a second in, the caption's alpha must be partway through the fade while its red,
        // green and blue stay at 1, 0, 0, so the Image's white never reaches the text.
        Host.Run(0.5f);
        Assert.InRange(caption.color.a, 0.01f, 0.99f);
        Assert.Equal((1f, 0f, 0f), (caption.color.r, caption.color.g, caption.color.b));
        // The panel is destroyed at the end so it does not stay in the shared hierarchy for later
        // tests.
        Object.Destroy(panel);
    }

    [Fact]
    public void MutingKeepsTheStoredLevelAndUnmutingRestoresIt()
    {
        using var p = HomeScreen.Entered();
        p.Type("click SettingsButton", "wait 1", "slide MusicSlider 60", "slide SoundSlider 40");

        // Toggling off shows 0 for both volumes and plays BGM at volume 0, yet StaticVars still
        // holds 60 and 40. Unmuting then puts those stored values back into the display, the music
        // and the sliders.
        string muted = p.Type("toggle MusicToggle off", "toggle SoundToggle off", "wait 1", "show");
        Assert.Contains("volumes music 0 sound 0", muted);
        Assert.Contains("BGM playing bgm_ingame (loop) at volume 0", muted);
        Assert.Equal((60, 40), (StaticVars.OptionMusicVolume, StaticVars.OptionSoundVolume));

        string unmuted = p.Type("toggle MusicToggle on", "toggle SoundToggle on", "wait 1", "show");
        Assert.Contains("volumes music 60 sound 40", unmuted);
        Assert.Contains("BGM playing bgm_ingame (loop) at volume 0.6", unmuted);
        Assert.Contains("MusicSlider [slider 60/100]", unmuted);
        Assert.Contains("SoundSlider [slider 40/100]", unmuted);
    }

    [Fact]
    public void EscapeOpensTheExitPromptOnlyAtTheMainLevel()
    {
        using var p = HomeScreen.Entered();
        // Escape with settings open closes only that window. A second Escape, now at the main
        // level, opens the exit box.
        string closedSettings = p.Type("click SettingsButton", "wait 1", "key Escape", "wait 1", "show");
        Assert.False(HomeScreen.Shows(closedSettings, "SettingsWindow"));
        Assert.False(HomeScreen.Shows(closedSettings, "ExitConfirmationBox"));

        Assert.True(HomeScreen.Shows(p.Type("key Escape", "wait 1", "show"), "ExitConfirmationBox"));
    }

    [Theory]
    [InlineData("1.0.0", false, true)]   // NeedUpdate
    [InlineData("1.1.5", false, false)]  // NewUpdate
    [InlineData("1.2.0", false, false)]  // NoError
    [InlineData("1.0.0", true, false)]   // ConnectionError
    public void OnlyAVersionBelowTheMinimumShowsTheUpdatePopup(string version, bool serverStopped, bool popup)
    {
        // Host.Version is static and shared by every test, so it is saved here and restored in
        // finally, even when an assertion throws.
        string before = Host.Version;
        try
        {
            Host.Version = version;
            using var p = new Player();
            if (serverStopped)
            {
                // With the server stopped, the popup stays hidden and "Version check failed" is
                // printed. Only 1.0.0 with a running server shows VersionPopup.
                p.Server.Stop();
            }
            string screen = p.Type("wait 4", "show");
            Assert.Equal(popup, HomeScreen.Shows(screen, "VersionPopup"));
            Assert.Equal(serverStopped, screen.Contains("Version check failed"));
        }
        finally
        {
            Host.Version = before;
        }
    }

    [Fact]
    public void NoLoginIsTriedOffline()
    {
        using var p = new Player();
        // offline follows the login choice before any wait. The screen must then show no login
        // call, no sign-in and no LoginPopup.
        string screen = p.Type("login fb-aisyah", "offline", "wait 4", "show");
        Assert.DoesNotContain("LogInWithReadPermissions", screen);
        Assert.DoesNotContain("FacebookLogin", screen);
        Assert.Contains("not signed in", screen);
        Assert.False(HomeScreen.Shows(screen, "LoginPopup"));
    }
}

/// <summary>Card packs, signed out, signed in with the voucher history, each rejected code and offline.</summary>
public class HomeCardPackTests
{
    [Fact]
    public void SignedOutAPackOpensTheLoginPopupAndNoTimeoutErrorFollows()
    {
        // LoginCloseButton dismisses the start-up popup, so any LoginPopup seen later can only
        // come from the pack click.
        using var p = HomeScreen.Entered("login none");
        // Sixteen seconds are waited after the click so that a late connection error would have
        // shown by then. None of its popup, the loading popup or its message may appear.
        string screen = p.Type("click LoginCloseButton", "click CardSelectionButton", "wait 1", "click Pack1Button", "wait 16", "show");
        Assert.True(HomeScreen.Shows(screen, "LoginPopup"));
        Assert.False(HomeScreen.Shows(screen, "ErrorPopup1"));
        Assert.False(HomeScreen.Shows(screen, "LoadingPopup1"));
        Assert.DoesNotContain("Tidak dapat menghubungi server", screen);
    }

    [Fact]
    public void TheVoucherHistoryDecidesBetweenGamesAndAnEmptiedCodeWindow()
    {
        // One server object is shared by two Players, so the second run, under the same account,
        // sees the voucher claimed in the first run.
        var server = new ServerStandIn.PlatformServer();
        server.AddVoucher("HOME-TEST-SHALAT", 1, 1);
        using (var first = new Player(server))
        {
            first.Type("login fb-citra", "wait 4", "click StartButton", "wait 5", "click CardSelectionButton", "wait 1",
                "click Pack2Button", "wait 1", "type CodeInput2 HOME-TEST-SHALAT", "click SubmitCode2", "wait 1");
        }

        using var p = new Player(server);
        p.Type("login fb-citra", "wait 4", "click StartButton", "wait 5", "click CardSelectionButton", "wait 1");
        // With the claim on record, Pack2 opens straight to its games.
        Assert.True(HomeScreen.Shows(p.Type("click Pack2Button", "wait 1", "show"), "PlayShubuh"));

        // Text typed into pack 1's code window and then closed must be gone when the window
        // reopens, and no game list may be shown.
        p.Type("click GameSelectClose2", "click Pack1Button", "wait 1", "type CodeInput1 TYPED", "click CodeClose1", "click Pack1Button", "wait 1");
        string screen = p.Type("show");
        Assert.True(HomeScreen.Shows(screen, "CodeWindow1"));
        Assert.Contains("CodeInput1 [input \"\"]", screen);
        Assert.False(HomeScreen.Shows(screen, "GameSelect1"));
    }

    [Fact]
    public void ALockedPackAsksTheServerSoACodeClaimedElsewhereSinceLoginOpensItsGames()
    {
        using var p = HomeScreen.Entered("login fb-citra");
        p.Server.AddVoucher("HOME-TEST-ELSEWHERE", 0, 1);
        OnyxManager onyx = p.Session.Scene.Onyx;
        // The voucher is claimed outside the UI, by a direct request that uses the session's game
        // id, user id, key, session id and token.
        new ClaimVoucherRequest().SendRequest(long.Parse(onyx.GameId), long.Parse(onyx.User.Profile.UserId), onyx._apiKey,
            onyx.SessionId, onyx._tokenStr, "HOME-TEST-ELSEWHERE");
        // The locked Pack1 is expected to open on PlayWudhu without a code window, so opening it
        // takes account of the server's record.
        string screen = p.Type("wait 0.1", "click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1", "show");
        Assert.True(HomeScreen.Shows(screen, "PlayWudhu"));
        Assert.False(HomeScreen.Shows(screen, "CodeWindow1"));
    }

    [Fact]
    public void TheThirdPacksUnlockIsKeptAcrossARestart()
    {
        using var p = HomeScreen.Entered("login fb-budi");
        // The voucher with pack index 2 belongs to the third pack. After the restart, offline, the
        // flags read no,no,yes.
        p.Server.AddVoucher("HOME-TEST-TRIVIA", 2, 1);
        p.Type("click CardSelectionButton", "wait 1", "click Pack3Button", "wait 1", "type CodeInput3 HOME-TEST-TRIVIA", "click SubmitCode3", "wait 1");
        p.Restart();
        Assert.Contains("packs unlocked no,no,yes", p.Type("offline", "wait 4", "show"));
    }

    [Fact]
    public void EachRejectedCodeShowsItsMessageAndTheCodeWindowStaysOpen()
    {
        using var p = HomeScreen.Entered("login fb-budi");
        p.Type("click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1");
        // Each submission must leave SubmitCode1 listed, which means the code window stays open.
        // ErrorOk1 dismisses the error before the next try, and regex group 1 returns the quoted
        // ErrorText1 content.
        string Submit(string code)
        {
            string screen = p.Type("type CodeInput1 " + code, "click SubmitCode1", "wait 1", "show");
            Assert.True(HomeScreen.Shows(screen, "SubmitCode1"));
            p.Type("click ErrorOk1");
            return Regex.Match(screen, "ErrorText1 \"(.*)\"").Groups[1].Value;
        }

        Assert.Equal("Kode yang dimasukkan tidak boleh kosong.", Submit(""));
        Assert.Equal("Kode yang dimasukkan sudah tidak berlaku.", Submit("EXPIRED-2019"));
        Assert.Equal("Kode sudah melebihi batas pemakaian.", Submit("USED-UP-01"));
        // Five wrong codes, WRONG-0 to WRONG-4, each get the wrong-code message. The sixth,
        // WRONG-5, gets the different message asserted after the loop.
        for (int i = 0; i < 5; i++)
        {
            Assert.Equal("Kode salah.", Submit("WRONG-" + i));
        }
        Assert.StartsWith("Maaf, akun anda sudah terlalu sering", Submit("WRONG-5"));
        // None of the rejected codes unlocked a pack.
        Assert.Contains("packs unlocked no,no,no", p.Type("show"));
    }

    [Fact]
    public void OfflineAPackOrACodeShowsTheConnectionMessage()
    {
        using var p = HomeScreen.Entered("login fb-aisyah");
        // offline is typed after the code window is already open. Both the next submit and the
        // next pack opened then show the connection message in their own numbered error text.
        p.Type("click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1", "offline");
        const string Message = "\"Tidak dapat menghubungi server. Silahkan coba kembali beberapa saat lagi.\"";

        Assert.Contains("ErrorText1 " + Message, p.Type("type CodeInput1 ANY-CODE", "click SubmitCode1", "wait 1", "show"));
        // Dismissing pack 1's error and code window and then opening Pack2 shows the same message,
        // this time under ErrorText2.
        Assert.Contains("ErrorText2 " + Message, p.Type("click ErrorOk1", "click CodeClose1", "click Pack2Button", "wait 1", "show"));
    }
}
