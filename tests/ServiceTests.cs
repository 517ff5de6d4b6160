/*
 * Checks the app's background services through the Player harness. These are screen recording, the
 * Escape stack of window levels, prayer-time sync with Android reminders, the periodic save,
 * audio, mic, AR, music and update controls, and the events sent to GameAnalytics. Most tests
 * drive text commands and read the dump, the prefs or the logged requests. Some set or read
 * StaticVars, Host or scene objects directly.
 */
using System;
using System.IO;
using System.Linq;
using EngineHost;
using GameAnalyticsSDK;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Screen recording, its after-record screen and the copy into the album.</summary>
public class ServiceRecordingTests
{
    /// <summary>
    /// The record button appears after 0.1 s. Saving copies one game_capturing-*.mp4 into the album
    /// folder under the data directory, play hands that same video to the host, and closing
    /// restores escape-to-quit and model touch.
    /// </summary>
    [Fact]
    public void ARecordingShowsItsThumbnailIsSavedToTheAlbumPlaysAndCloses()
    {
        using var p = new Player();
        Assert.DoesNotContain("RecordButton", p.Type("show"));
        Assert.Contains("RecordButton [button]", p.Type("wait 0.1", "show"));

        string stopped = p.Type("click RecordButton", "show", "wait 1.1", "click StopRecordButton", "show");
        Assert.Contains("StopRecordButton [button]", stopped);
        Assert.Contains("AfterRecordScreen", stopped);
        Assert.NotNull(p.Session.Scene.Everyplay.recordThumbnail.sprite);

        p.Type("click SaveVideoButton", "click PlayVideoButton");
        Assert.Single(Directory.GetFiles(Path.Combine(p.DataDir, "storage", "DCIM", "Camera"), "game_capturing-*.mp4"));
        Assert.Equal(Everyplay.Videos.Single(), Host.LastMovie);

        string closed = p.Type("click CloseRecordButton", "show");
        Assert.DoesNotContain("AfterRecordScreen", closed);
        Assert.Contains("RecordButton [button]", closed);
        Assert.True(StaticVars.QuitOnEscape);
        Assert.False(StaticVars.DisableModelTouch);
    }

    /// <summary>
    /// With nothing recorded, no file is written under storage and the host logs no exception.
    /// </summary>
    [Fact]
    public void SavingWithoutAnyRecordingCopiesNothing()
    {
        using var p = new Player();
        p.Type("wait 0.1");
        p.Session.Scene.Everyplay.CopyVideoToDcim();
        Assert.Empty(Directory.GetFiles(Path.Combine(p.DataDir, "storage"), "*", SearchOption.AllDirectories));
        Assert.Empty(Host.Exceptions);
    }
}

/// <summary>Each Escape closes the layer on top and steps the displayed level back.</summary>
public class ServiceEscapeTests
{
    /// <summary>
    /// The code window is at SubWindow, the card selection at None and home at MainWindow. At home,
    /// Escape opens the exit confirmation instead of closing a layer.
    /// </summary>
    [Fact]
    public void EachEscapeClosesTheTopLayerUntilTheMainLevelAsksToExit()
    {
        using var p = new Player();
        string code = p.Type("login fb-aisyah", "wait 4", "click StartButton", "wait 5", "click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1", "show");
        Assert.Contains("Escape level SubWindow", code);

        string cards = p.Type("key Escape", "show");
        Assert.DoesNotContain("CodeWindow1", cards);
        Assert.Contains("CardSelectionScreen", cards);
        Assert.Contains("Escape level None", cards);

        string main = p.Type("key Escape", "wait 1", "show");
        Assert.DoesNotContain("CardSelectionScreen", main);
        Assert.Contains("Escape level MainWindow", main);
        Assert.Contains("ExitConfirmationBox", p.Type("key Escape", "wait 1", "show"));
    }

    /// <summary>
    /// The upper layer steps from SubWindow to None, and the lower layer sits at None. One Escape
    /// must close only the upper layer, even though the level it sets matches the lower one.
    /// </summary>
    [Fact]
    public void OnePressClosesOneLayerWhenTheUpperLayerUpdatesFirst()
    {
        using var p = new Player();
        GameObject Layer(ObjectLevel level, ObjectLevel previous)
        {
            var layer = new GameObject(level + "Layer");
            Button close = new GameObject("Close").AddComponent<Button>();
            close.onClick.AddListener(() => layer.SetActive(false));
            var esc = layer.AddComponent<EscapeButtonController>();
            (esc.ObjectLevel, esc.PreviousObjectLevel, esc.UseButton, esc.referenceButton) = (level, previous, true, close);
            // Added after the hide listener, so SetObjectLevel runs once the layer is inactive.
            close.onClick.AddListener(esc.SetObjectLevel);
            return layer;
        }
        GameObject upper = Layer(ObjectLevel.SubWindow, ObjectLevel.None), lower = Layer(ObjectLevel.None, ObjectLevel.MainWindow);
        StaticVars.DisplayedObjectLevel = ObjectLevel.SubWindow;

        p.Type("key Escape");
        Assert.False(upper.activeSelf);
        Assert.True(lower.activeSelf);
        Assert.Equal(ObjectLevel.None, StaticVars.DisplayedObjectLevel);
    }
}

/// <summary>Today's prayer times synced from the server and a reminder per prayer, every five minutes.</summary>
public class ServicePrayerReminderTests
{
    /// <summary>
    /// Slots 0-4, Shubuh to Isya, as the server returns them for the start city.
    /// </summary>
    private static readonly TimeSpan[] Jakarta = { new(4, 5, 0), new(11, 48, 0), new(15, 10, 0), new(17, 58, 0), new(19, 10, 0) };

    /// <summary>
    /// After CityId changes, the five-minute pass fetches new times, with slot 0 at 4:01. The
    /// reminders it schedules still carry the earlier times, with id slot + 1, only for slots still
    /// ahead of now. The loop compares against the clock, so the test holds at any time of day.
    /// </summary>
    [Fact]
    public void TheCitysTimesAreSyncedAtStartAndEveryFiveMinutesRemindedWhileAhead()
    {
        using var p = new Player();
        Assert.Single(p.Type("wait 1").Split('\n'), l => l.Contains("GET /prayertimes/"));
        Assert.Equal(Jakarta.Select(t => DateTime.Today + t), StaticVars.PrayerTime);
        Assert.Empty(AndroidNotificationCenter.Scheduled);

        StaticVars.CityId = 104;
        Assert.Single(p.Type("wait 300").Split('\n'), l => l.Contains("GET /prayertimes/"));
        Assert.Equal(DateTime.Today + new TimeSpan(4, 1, 0), StaticVars.PrayerTime[0]);
        for (int i = 0; i < 5; i++)
        {
            bool ahead = DateTime.Today + Jakarta[i] > DateTime.Now;
            Assert.Equal(ahead, AndroidNotificationCenter.Scheduled.TryGetValue(i + 1, out AndroidNotification n));
            Assert.True(!ahead || n.FireTime == DateTime.Today + Jakarta[i] && n.Title == "Waktu " + new[] { "Shubuh", "Zhuhur", "Ashar", "Maghrib", "Isya" }[i]);
        }
    }

    /// <summary>
    /// MinValue and past slots are skipped, so only ids 2 and 4 are scheduled. Rescheduling slot 1
    /// keeps the count at 2 and moves id 2's fire time.
    /// </summary>
    [Fact]
    public void OnlySlotsWithATimeStillAheadGetAReminderAndARescheduleReplacesIt()
    {
        using var p = new Player();
        p.Type("wait 1");
        DateTime soon = DateTime.Now.AddHours(1);
        StaticVars.PrayerTime = new[] { DateTime.MinValue, soon, DateTime.Now.AddMinutes(-1), soon.AddHours(1), DateTime.MinValue };
        p.Type("wait 300");
        Assert.Equal(new[] { 2, 4 }, AndroidNotificationCenter.Scheduled.Keys.OrderBy(k => k));

        StaticVars.PrayerTime[1] = soon.AddMinutes(30);
        p.Session.Scene.NotificationCaller.SchedulePrayerNotification(1);
        Assert.Equal(2, AndroidNotificationCenter.Scheduled.Count);
        Assert.Equal(soon.AddMinutes(30), AndroidNotificationCenter.Scheduled[2].FireTime);
    }
}

/// <summary>The periodic save every three minutes and its achievement upload.</summary>
public class ServicePeriodicSaveTests
{
    /// <summary>
    /// 4 + 5 + 172 s passes the three-minute save. Achievements 1-13 are sent, with 9 carrying
    /// TimesPlayed[2]. Offline, the save still happens locally but nothing is sent.
    /// </summary>
    [Fact]
    public void EveryThreeMinutesProgressIsSavedAndSentOnlyWhileOnline()
    {
        using var p = new Player();
        p.Type("login fb-aisyah", "wait 4", "click StartButton", "wait 5");
        StaticVars.TimesPlayed[2] = 5;
        string saved = p.Type("wait 172", "prefs");
        Assert.Contains("TimesPlayed2 = 5", saved);
        Assert.All(Enumerable.Range(1, 13), id => Assert.Contains("\"AchievementId\":" + id + ",", saved));
        Assert.Contains("\"AchievementId\":9,\"Progress\":5", saved);

        string offline = p.Type("offline", "wait 180");
        Assert.Contains("PROGRESS SAVED TO LOCAL STORAGE", offline);
        Assert.Contains("there is no token or there is no internet connection", offline);
    }
}

/// <summary>Volume matching, the mic button, the FPS label, the AR and music toggles, the update button.</summary>
public class ServiceSmallBehaviourTests
{
    /// <summary>
    /// The SFX source still reads 1 at 0.1 s after the slider moves and 0.4 a second later, so
    /// volumes follow on a later pass.
    /// </summary>
    [Fact]
    public void SourcesFollowTheVolumesTwoSecondsAfterStartAndTheMicButtonFollowsAutoDetect()
    {
        using var p = new Player();
        MicInput mic = Host.Objects.Single(o => o.name == "MicInput").GetComponent<MicInput>();
        mic.DetectionMode = RecordDetectionMode.AUTO;
        Assert.Contains("FPSLabel \"[Release] FPS: 30\"", p.Type("click StartButton", "wait 5", "show"));
        Assert.Contains("MicButton [button]", p.Type("show"));
        UnityEngine.AudioSource sfx = p.Session.Scene.GameController.SFXAudioSource;
        p.Type("click SettingsButton", "slide SoundSlider 40", "wait 0.1");
        Assert.Equal(1f, sfx.volume);
        p.Type("wait 1");
        Assert.Equal(0.4f, sfx.volume, 3);

        mic.DetectionMode = RecordDetectionMode.MANUAL;
        Assert.Contains("MicButton [button, not clickable]", p.Type("wait 0.1", "show"));
    }

    [Fact]
    public void TheARAndMusicTogglesSwitchTheCameraAndTheTracks()
    {
        using var p = new Player();
        p.Type("click StartButton", "wait 5");
        // The leading newline anchors ARCamera at the start of a dump line. Each music toggle
        // starts its own track and stops it again.
        Assert.Contains("\nARCamera", p.Type("click ARToggleButton", "show"));
        Assert.DoesNotContain("\nARCamera", p.Type("click ARToggleButton", "show"));
        Assert.Contains("BGM playing bgm_mono", p.Type("click SettingsButton", "toggle BGMMonoToggle on", "show"));
        Assert.DoesNotContain("BGM playing", p.Type("toggle BGMMonoToggle off", "show"));
        Assert.Contains("BGM playing bgm_ingame", p.Type("toggle BGMToggle on", "show"));
        Assert.DoesNotContain("BGM playing", p.Type("toggle BGMToggle off", "show"));
    }

    /// <summary>
    /// The store opens on the click, and the quit follows only after a further 1.1 s.
    /// </summary>
    [Fact]
    public void TheUpdateButtonOpensTheStorePageThenQuits()
    {
        using var p = new Player();
        Assert.DoesNotContain("has quit", p.Type("wait 1", "click UpdateButton"));
        Assert.Equal(new[] { GameScene.StoreUrl }, Host.OpenedUrls);
        Assert.Contains("(the application has quit)", p.Type("wait 1.1"));
    }
}

/// <summary>MyAnalytics's reports reach GameAnalytics under their event names.</summary>
public class ServiceAnalyticsTests
{
    /// <summary>
    /// An invalid code becomes platformError-6001 at Warning level, alongside the click and
    /// recording events.
    /// </summary>
    [Fact]
    public void ButtonRecordingAndPlatformErrorReportsReachGameAnalytics()
    {
        using var p = new Player();
        p.Type("login fb-aisyah", "wait 4", "click StartButton", "wait 5", "click CardSelectionButton", "wait 1", "click Pack1Button", "wait 1",
            "type CodeInput1 NOT-A-CODE", "click SubmitCode1", "wait 1", "click RecordButton", "wait 1.1", "click StopRecordButton", "click SaveVideoButton");
        Assert.All(new[] { "design:guiClick", "design:guiClick:startGame", "design:guiClick:cardSelectionWindow", "error:Warning:platformError-6001",
            "design:userRecorded", "design:userRecorded:video", "design:userRecorded:video:saved" }, e => Assert.Contains(e, GameAnalytics.Events));
    }
}
