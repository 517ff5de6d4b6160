/*
 * Drives the three card minigames through the Player's text commands. MinigameSteps chains
 * sign-in, a test voucher that unlocks a pack, the play button and timed card scans. Each test
 * then checks the UI dump from show, the saved prefs and the analytics events. Scores follow a
 * streak: each right card adds 100 times the current run, and a wrong card restarts the run. Wudhu
 * grades are percentages of 2200.
 */
using System.Linq;
using GameAnalyticsSDK;
using Xunit;

/// <summary>The way to a minigame: sign in, start, unlock the pack with the test's own code, then play.</summary>
internal static class MinigameSteps
{
    /// <summary>
    /// The 4 s wait covers the sign-in and the 5 s wait covers the step after StartButton, so the
    /// home screen is ready for the clicks that Unlock makes.
    /// </summary>
    public static void Enter(Player p) => p.Type("login fb-aisyah", "wait 4", "click StartButton", "wait 5");

    /// <summary>Unlocks pack 0-2 (its window n = pack + 1) with a code the test adds, leaving its game selection open.</summary>
    public static void Unlock(Player p, int pack)
    {
        // Pack indices start at 0 but window and control names start at 1: pack 0 gives n "1", so
        // TEST-PACK-1 is typed into CodeInput1 and confirmed with SuccessOk1.
        string n = (pack + 1).ToString();
        // The code is registered on the test server before it is typed, so the submit step accepts
        // it.
        p.Server.AddVoucher("TEST-PACK-" + n, pack, 1);
        p.Type("click CardSelectionButton", "wait 1", "click Pack" + n + "Button", "wait 1", "type CodeInput" + n + " TEST-PACK-" + n,
            "click SubmitCode" + n, "wait 1", "click SuccessOk" + n);
    }

    /// <summary>Signs in, unlocks the pack, clicks the play button and waits out the loading screen.</summary>
    public static void Play(Player p, int pack, string play)
    {
        // The order matters: the play buttons sit in the game selection that Unlock leaves open.
        Enter(p);
        Unlock(p, pack);
        // The 2 s wait outlasts the 1.5 s loading screen measured in the first Wudhu test.
        p.Type("click " + play, "wait 2");
    }

    /// <summary>Scans the cards, each followed by the time until the next card is taken (W7 and S8 are always wrong).</summary>
    public static string Scan(Player p, string cards) =>
        p.Type(cards.Split(' ').SelectMany(c => new[] { "scan " + c, c == "W7" || c == "S8" ? "wait 6.5" : "wait 2.5" }).ToArray());
}

/// <summary>The ablution minigame, with its scoring, grading and exit rules.</summary>
public class MinigameWudhuTests
{
    /// <summary>
    /// Follows a perfect round from the loading screen with the front camera, through six right
    /// cards and the end popup, to the saved and sent progress and the close back home.
    /// </summary>
    [Fact]
    public void AFlawlessRoundGradesASavesAndSendsProgressThenLeavesForHome()
    {
        using var p = new Player();
        MinigameSteps.Enter(p);
        MinigameSteps.Unlock(p, 0);
        string loading = p.Type("click PlayWudhu", "show");
        Assert.Contains("MinigameLoading", loading);
        Assert.Contains("camera on CAMERA_FRONT", loading);
        // After 1.5 s the loading overlay is gone, and the first instruction and the intro voice
        // are active.
        string started = p.Type("wait 1.5", "show");
        Assert.DoesNotContain("MinigameLoading", started);
        Assert.Contains("Basuh kedua telapak tanganmu.", started);
        Assert.Contains("Voice playing voice_wudhu_intro", started);

        // The 31 s wait lets the round reach its end popup. 2200 is full marks, so the saved
        // highscore is 100, a percentage rather than points.
        string ended = MinigameSteps.Scan(p, "W1 W2 W3 W4 W5 W6") + p.Type("wait 31", "show", "prefs");
        Assert.Contains("EndPopupScore \"2200\"", ended);
        Assert.Contains("GradeA", ended);
        Assert.Contains("AchievementPopup0 \"Nilai A\"", ended);
        Assert.Contains("Highscore0 = 100", ended);
        Assert.Contains("TimesPlayed0 = 1", ended);
        // Achievement 1 mirrors Highscore0 and achievement 7 mirrors TimesPlayed0.
        Assert.Contains("\"AchievementId\":1,\"Progress\":100", ended);
        Assert.Contains("\"AchievementId\":7,\"Progress\":1", ended);
        Assert.Contains("progression:Complete:minigame:wudhu:score:2200", GameAnalytics.Events);

        string home = p.Type("click EndPopupClose", "show");
        Assert.Contains("camera off", home);
        Assert.Contains("HomeCanvas", home);
        Assert.DoesNotContain("MinigameUI", home);
    }

    /// <summary>
    /// Trace: W1 gives +100 and W2 gives +200. The wrong card W7 leaves progress at 2 with the same
    /// instruction. The run restarts, so W3 gives +100, for a total of 100 + 200 + 100 = 400.
    /// </summary>
    [Fact]
    public void AWrongCardResetsTheComboAndKeepsTheQuestion()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 0, "PlayWudhu");
        Assert.Contains("AddScoreText \"+200\"", MinigameSteps.Scan(p, "W1 W2") + p.Type("show"));
        string kept = MinigameSteps.Scan(p, "W7") + p.Type("show");
        Assert.Contains("Basuh mukamu sampai rata.", kept);
        Assert.Contains("ProgressNumber \"2\"", kept);
        Assert.Contains("AddScoreText \"+100\"", p.Type("scan W3", "show"));
        Assert.Contains("ScoreText \"400\"", p.Type("wait 4.5", "show"));
    }

    /// <summary>
    /// Percent is floor(score × 100 / 2200): 1200 gives 54.5, shown as 54 and grade B, and 1000
    /// gives 45.45, shown as 45 and grade C.
    /// </summary>
    [Fact]
    public void GradesFollowTheFlooredPercentageAndOnlyABetterRoundRaisesTheHighScore()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 0, "PlayWudhu");
        // Runs of 4, 1 and 1 right answers: 1000 + 100 + 100 = 1200 of 2200, 54 %.
        string b = MinigameSteps.Scan(p, "W1 W2 W3 W4 W7 W5 W7 W6") + p.Type("wait 31", "show", "prefs");
        Assert.Contains("EndPopupScore \"1200\"", b);
        Assert.Contains("GradeB", b);
        Assert.Contains("Highscore0 = 54", b);

        // Runs of 3, 2 and 1: 600 + 300 + 100 = 1000, 45 %.
        p.Type("click EndPopupClose", "click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1", "click PlayWudhu", "wait 2");
        // The re-entry above needs no voucher, because pack 0 stays unlocked.
        string c = MinigameSteps.Scan(p, "W1 W2 W3 W7 W4 W5 W7 W6") + p.Type("wait 31", "show", "prefs");
        Assert.Contains("EndPopupScore \"1000\"", c);
        Assert.Contains("GradeC", c);
        Assert.DoesNotContain("GradeB", c);
        Assert.Contains("AchievementPopup2", c);
        // The lower 45 leaves Highscore0 at 54, while TimesPlayed0 still rises to 2.
        Assert.Contains("Highscore0 = 54", c);
        Assert.Contains("TimesPlayed0 = 2", c);
    }

    /// <summary>
    /// Id 0 is answered directly, since no card produces it. It neither advances progress nor shows
    /// the wrong popup, and the next W1 still scores +100.
    /// </summary>
    [Fact]
    public void AnswerIdZeroTakesNoTurnAndLeavesAnsweringOpen()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 0, "PlayWudhu");
        p.Session.Scene.Wudhu.AnswerQuestion(TrackableObjectType.ANSWER_CARD_WUDHU, 0);
        string after = p.Type("show");
        Assert.Contains("ProgressNumber \"0\"", after);
        Assert.DoesNotContain("WrongPopup", after);
        Assert.Contains("AddScoreText \"+100\"", p.Type("scan W1", "show"));
    }

    [Fact]
    public void TheExitPopupBlocksAnswersUntilEscapeClosesItAndYesLeavesTheGame()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 0, "PlayWudhu");
        // The first Escape opens the exit popup, and a scan made while the popup is open is
        // dropped.
        string blocked = p.Type("key Escape", "scan W1", "show");
        Assert.Contains("ExitPopup", blocked);
        Assert.Contains("ProgressNumber \"0\"", blocked);

        // A second Escape closes the popup without leaving, and the same scan now counts.
        string open = p.Type("key Escape", "scan W1", "show");
        Assert.DoesNotContain("ExitPopup", open);
        Assert.Contains("ProgressNumber \"1\"", open);

        // The 2.5 s wait lets the counted card finish. MinigameExitYes then ends the round and
        // puts the escape level back at MainWindow.
        string left = p.Type("wait 2.5", "key Escape", "click MinigameExitYes", "show");
        Assert.Contains("camera off", left);
        Assert.Contains("Escape level MainWindow", left);
        Assert.DoesNotContain("MinigameUI", left);
        Assert.False(StaticVars.GameIsOn);
    }
}

/// <summary>A prayer minigame (Shubuh, MinigameId 1) with its rakaat counter and environment scene.</summary>
public class MinigameShalatTests
{
    /// <summary>
    /// Pack 1 holds the prayer games. S2 starts the Shubuh environment, and its intro sound and
    /// mosque animator state appear 2.6 s later. A full round scores 3000 and sends achievements 2
    /// and 8, where Wudhu sends 1 and 7.
    /// </summary>
    [Fact]
    public void AShubuhRoundPlaysTheEnvironmentCountsTheRakaatAndSendsItsOwnAchievements()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 1, "PlayShubuh");
        string niat = p.Type("scan S2", "wait 2.6", "show");
        Assert.Contains("SFX playing sfx_intro_shubuh", niat);
        Assert.Contains("Masjid animator state DefaultState triggers ShalatNiat bools Shubuh", niat);

        Assert.Contains("RakaatText \"2\"", MinigameSteps.Scan(p, "S3 S4 S5 S1") + p.Type("show"));
        string ended = MinigameSteps.Scan(p, "S6 S7") + p.Type("wait 57", "show", "prefs");
        Assert.Contains("EndPopupScore \"3000\"", ended);
        Assert.Contains("GradeA", ended);
        Assert.Contains("Highscore1 = 100", ended);
        Assert.Contains("TimesPlayed1 = 1", ended);
        Assert.Contains("\"AchievementId\":2,\"Progress\":100", ended);
        Assert.Contains("\"AchievementId\":8,\"Progress\":1", ended);
    }
}

/// <summary>Ramadan trivia cards, their first scans and milestones.</summary>
public class MinigameTriviaTests
{
    /// <summary>
    /// T2's title and achievement 13 appear at once. Its animation and voice follow within 6.2 s,
    /// and the prefs then hold TriviaScannedStatus 4.
    /// </summary>
    [Fact]
    public void AScannedCardPlaysItsAnimationAndVoiceAndIsCountedAndSent()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 2, "PlayTrivia");
        string scanned = p.Type("scan T2", "show");
        Assert.Contains("TriviaTitle \"Berbuka puasa\"", scanned);
        Assert.Contains("\"AchievementId\":13,\"Progress\":1", scanned);
        string played = p.Type("wait 6.2", "show", "prefs");
        Assert.Contains("PuasaModel triggers PuasaInit,Puasa2 bools PuasaScan", played);
        Assert.Contains("Voice playing voice_02", played);
        Assert.Contains("TriviaScannedStatus = 4", played);
    }

    /// <summary>
    /// Two scans of the same card give one SubmitProgress line and a count of 1.
    /// </summary>
    [Fact]
    public void ARescanIsNeitherCountedNorSent()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 2, "PlayTrivia");
        string twice = p.Type("scan T2", "wait 4.2", "scan T2", "wait 4.2");
        Assert.Single(twice.Split('\n'), l => l.Contains("SubmitProgress"));
        Assert.Equal(1, StaticVars.TriviasScannedAmount);
    }

    /// <summary>
    /// The tenth distinct card raises both popups and sets Trivia10Scanned. Rescanning T10 later
    /// shows neither again.
    /// </summary>
    [Fact]
    public void TheTenCardsPopupShowsOnceOnly()
    {
        using var p = new Player();
        MinigameSteps.Play(p, 2, "PlayTrivia");
        string tenth = p.Type(Enumerable.Range(1, 10).SelectMany(i => new[] { "wait 4.2", "scan T" + i }).Append("show").ToArray());
        Assert.Contains("AchievementPopup3 \"10 Trivia\"", tenth);
        Assert.Contains("PopupTitle \"10 Trivia Ramadhan\"", tenth);
        Assert.True(StaticVars.Trivia10Scanned);
        Assert.DoesNotContain("AchievementPopup3", p.Type("wait 8", "scan T10", "show"));
    }
}

/// <summary>Headset-box mode for the next minigame, with the torch where the flashlight toggle allows it.</summary>
public class MinigameHeadsetBoxTests
{
    /// <summary>
    /// With the flashlight toggle off, the box session uses the back camera without the torch and
    /// rolls the minigame camera 180°, checked to one decimal. Leaving the game turns the camera
    /// and the box off. The second round reaches PlayWudhu without a voucher and, with the toggle
    /// on, lights the torch.
    /// </summary>
    [Fact]
    public void TheSmartBoxMirrorsTheNextSessionLightsTheTorchOnlyWhereAllowedAndEndsWithIt()
    {
        using var p = new Player();
        // The toggle still reads on after a session: the player turns it off and on again to choose the mode anew.
        void BoxMode(string flashlight) => p.Type("click SettingsButton", "toggle FlashlightToggle " + flashlight, "toggle SmartBoxToggle off",
            "toggle SmartBoxToggle on", "click SettingsCloseButton", "wait 1");
        MinigameSteps.Enter(p);
        BoxMode("off");
        MinigameSteps.Unlock(p, 0);
        Assert.Contains("camera on CAMERA_BACK | headset box on (minigame view mirrored)", p.Type("click PlayWudhu", "wait 2", "show"));
        Assert.Equal(180f, p.Session.Scene.Wudhu.MinigameCamera.transform.localEulerAngles.z, 1);
        Assert.Contains("camera off | headset box off", p.Type("key Escape", "click MinigameExitYes", "show"));

        BoxMode("on");
        string lit = p.Type("click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1", "click PlayWudhu", "wait 2", "show");
        Assert.Contains("camera on CAMERA_BACK, torch on | headset box on", lit);
    }
}
