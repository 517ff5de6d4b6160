/*
 * Checks the ZTween library and the progress storage directly against the engine host, using a
 * Player only to reset statics. Each tween test creates its tweens, calls Host.Run for a span of
 * seconds, and then reads the tweened objects or the values its callbacks collected. Spans
 * slightly past a tween's length, such as 1.1 for a one-second tween, let the check land on the
 * end value. The assembly attribute turns off parallel runs for every test class in the assembly,
 * because Host, StaticVars, PlayerPrefs and ZTweenManager are reached through statics that all the
 * tests share.
 */
using System.Collections.Generic;
using System.IO;
using EngineHost;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Z.Tools.ZTween;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>ZTween, driven by the engine stand-in's frames.</summary>
public class ZTweenTests
{
    [Fact]
    public void EachKindOfTweenReachesItsTargetWithItsEase()
    {
        var go = new GameObject("Tweened");
        var audio = go.AddComponent<AudioSource>();
        var image = go.AddComponent<Image>();
        var sprite = go.AddComponent<SpriteRenderer>();
        float value = 0f;
        ZTweenManager.MovePositionTo(go.transform, new Vector3(1, 2, 3), 1f);
        ZTweenManager.RotateLocalEulerAnglesTo(go.transform, new Vector3(0, 90, 0), 1f);
        ZTweenManager.ScaleLocalScaleTo(go.transform, Vector3.one * 2f, 1f);
        ZTweenManager.AudioVolume(audio, 1f, 0.25f, 1f);
        ZTweenManager.UIAlphaCrossFadeTo(image, 0f, 1f);
        ZTweenManager.SpriteRendererColorCrossFadeTo(sprite, new Color(1f, 0f, 0f, 1f), 1f);
        // EASE_IN_QUAD from 0 to 10 over one second gives 10 × 0.5² = 2.5 at 0.5 s, and the
        // assertion allows 2.2 to 2.8 for the frame steps.
        ZTweenManager.ValueFromTo(0f, 10f, 1f).SetEaseType(ZTweenEaseType.EASE_IN_QUAD).SetOnUpdateFloat(v => value = v);

        Host.Run(0.5f);
        Assert.InRange(value, 2.2f, 2.8f);

        // With 1.1 s in total, every one-second tween is past its end, so each target is checked
        // at its final value.
        Host.Run(0.6f);
        Assert.Equal(10f, value, 3);
        Assert.Equal(2f, go.transform.position.y, 3);
        Assert.Equal(90f, go.transform.localEulerAngles.y, 1);
        Assert.Equal(2f, go.transform.localScale.x, 3);
        Assert.Equal(0.25f, audio.volume, 3);
        Assert.Equal(0f, image.color.a, 3);
        Assert.Equal(0f, sprite.color.g, 3);
        Object.Destroy(go);
    }

    [Fact]
    public void PingPongLoopsGoThereAndBackBeforeFinishing()
    {
        float value = 0f;
        bool finished = false;
        var loopsStarted = new List<uint>();
        // Two ping-pong loops of a one-second leg. At 1.5 s the value is about 0.5 on the way
        // back. At 2.5 s one loop start has been reported, with number 1, and the tween has not
        // finished. By 4.1 s it has finished, back at 0.
        ZTweenManager.ValueFromTo(0f, 1f, 1f).SetPingPong(true).SetLoopCount(2)
            .SetOnUpdateFloat(v => value = v).OnStartLoop(loopsStarted.Add).SetOnFinish(() => finished = true);

        Host.Run(1.5f);
        Assert.InRange(value, 0.4f, 0.6f);

        Host.Run(1f);
        Assert.Equal(new uint[] { 1 }, loopsStarted);
        Assert.False(finished);

        Host.Run(1.6f);
        Assert.True(finished);
        Assert.Equal(0f, value, 3);
    }

    [Fact]
    public void PauseResumeAndDisposeAllActOnRunningTweensAndAreSafeBeforeTheFirst()
    {
        new Player().Dispose(); // leaves the game's statics as a new process has them: no tween made yet
        ZTweenManager.PauseAll();
        ZTweenManager.ResumeAll();
        ZTweenManager.DisposeAll();

        float value = 0f;
        // A two-second tween, so it is still running at every check below.
        ZTween tween = ZTweenManager.ValueFromTo(0f, 1f, 2f).SetOnUpdateFloat(v => value = v);
        Host.Run(0.5f);
        float atPause = value;
        Assert.True(atPause > 0f);

        ZTweenManager.PauseAll();
        Host.Run(0.5f);
        Assert.Equal(atPause, value);

        ZTweenManager.ResumeAll();
        Host.Run(0.5f);
        Assert.True(value > atPause);

        ZTweenManager.DisposeAll();
        float atDispose = value;
        Host.Run(0.5f);
        Assert.Equal(atDispose, value);
        Assert.False(tween.isZTweenActive);
    }

    [Fact]
    public void AFullPoolAnswersNullAndItsSlotsComeBackFresh()
    {
        ZTweenManager.DisposeAll();
        int handedOut = 0;
        // ValueFromTo answers null once the pool is full, and ?. passes that null on, which ends
        // the loop. The 1000 is only an upper bound, and the loop stops at 100.
        while (handedOut < 1000 && ZTweenManager.ValueFromTo(0f, 1f, 10f)?.SetOrientToPath(true) != null)
        {
            handedOut++;
        }
        ZTweenManager.DisposeAll();

        Assert.Equal(100, handedOut);

        // Each slot now last held a running float tween that oriented to its path.
        Transform turned = new GameObject("Turned").transform, moved = new GameObject("Moved").transform;
        float value = 0f;
        ZTweenManager.RotateEulerAngles(turned, new Vector3(0, 350, 0), new Vector3(0, 10, 0), 1f).SetEaseType(ZTweenEaseType.EASE_IN_OUT_SINE);
        ZTweenManager.MovePositionInPaths(moved, new[] { Vector3.zero, Vector3.right, 2f * Vector3.right }, 1f);
        // With false the tween is created without starting, so value stays 0 until Play is called.
        ZTween waiting = ZTweenManager.ValueFromTo(0f, 1f, 1f, false).SetOnUpdateFloat(v => value = v);
        Host.Run(0.5f);
        Assert.True(turned.forward.z > 0.99f); // 360, the short way, not 180
        // A move along +x that kept the reused slot's orient-to-path setting would face +x.
        // Forward staying on +z shows the setting did not carry over.
        Assert.True(moved.forward.z > 0.99f);
        Assert.Equal(0f, value);

        waiting.Play();
        Host.Run(1.1f);
        Assert.Equal(1f, value, 3);
        Object.Destroy(turned.gameObject);
        Object.Destroy(moved.gameObject);
    }

    [Fact]
    public void RotationsTurnTheShortWayAndQuaternionsBecomeTheirAngles()
    {
        Transform turned = new GameObject("Turned").transform, other = new GameObject("Other").transform;
        ZTweenManager.RotateEulerAngles(turned, new Vector3(0, 350, 0), new Vector3(0, 10, 0), 1f);
        // The Euler angles of the quaternion target are read back as 0, 45 and 30, to one decimal
        // place.
        ZTweenManager.RotateQuaternionTo(other, Quaternion.Euler(0, 45, 30), 1f);
        Host.Run(0.5f);
        Assert.True(turned.forward.z > 0.99f);

        Host.Run(0.6f);
        Assert.Equal(0f, other.eulerAngles.x, 1);
        Assert.Equal(45f, other.eulerAngles.y, 1);
        Assert.Equal(30f, other.eulerAngles.z, 1);
        Object.Destroy(turned.gameObject);
        Object.Destroy(other.gameObject);
    }

    [Fact]
    public void ColourCrossFadesTweenBlueToo()
    {
        var go = new GameObject("Faded");
        var sprite = go.AddComponent<SpriteRenderer>();
        var image = go.AddComponent<Image>();
        // Black to white with EASE_OUT_QUAD: the blue channel must reach 1, just like the other
        // channels.
        ZTweenManager.SpriteRendererColorCrossFade(sprite, Color.black, Color.white, 1f).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD);
        ZTweenManager.UIColorCrossFade(image, Color.black, Color.white, 1f).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD);

        Host.Run(1.1f);
        Assert.Equal(1f, sprite.color.b, 3);
        Assert.Equal(1f, image.color.b, 3);
        Object.Destroy(go);
    }

    [Fact]
    public void ShakeZeroLengthAndAnOrientedStraightMoveEndCleanly()
    {
        // Exceptions from earlier tests are cleared, so only those raised by these tweens are
        // counted.
        Host.Exceptions.Clear();
        float peak = 0f, zeroLength = -1f;
        // SHAKE on 5 to 6 keeps the largest value seen, which must come near 6 without going above
        // 6.01. The zero-length tween must still report its end value, 1.
        ZTweenManager.ValueFromTo(5f, 6f, 1f).SetEaseType(ZTweenEaseType.SHAKE).SetOnUpdateFloat(v => peak = System.Math.Max(peak, v));
        ZTweenManager.ValueFromTo(0f, 1f, 0f).SetOnUpdateFloat(v => zeroLength = v);
        var go = new GameObject("Moved");
        ZTweenManager.MovePosition(go.transform, Vector3.zero, Vector3.right, 1f).SetOrientToPath(true);

        Host.Run(1.1f);
        Assert.InRange(peak, 5.9f, 6.01f);
        Assert.Equal(1f, zeroLength);
        Assert.Empty(Host.Exceptions);
        Assert.True(go.transform.forward.z > 0.99f);
        Object.Destroy(go);
    }
}

/// <summary>Trivia progress bits and StaticVars kept in PlayerPrefs.</summary>
public class ProgressDataTests
{
    public ProgressDataTests()
    {
        // xUnit creates a new instance for each test, so each test gets its own empty folder under
        // the temp path.
        Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "progress-tests-" + System.Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Host.PersistentDataPath);
    }

    [Fact]
    public void TriviaBitsAreMarkedReadAndCountedWithoutBitZero()
    {
        StaticVars.TriviaScannedStatus = 0;
        // Bits 0, 3 and 30 are marked, but the count is 2 because bit zero is left out.
        // TriviasScannedAmount must hold that same count.
        ProgressData.MarkTriviaAsRead(0);
        ProgressData.MarkTriviaAsRead(3);
        ProgressData.MarkTriviaAsRead(30);

        Assert.True(ProgressData.ReadTriviaScanStatus(3));
        Assert.False(ProgressData.ReadTriviaScanStatus(4));
        Assert.Equal(2, ProgressData.CountTriviaProgress());
        Assert.Equal(2, StaticVars.TriviasScannedAmount);
    }

    [Fact]
    public void StaticVarsAreSavedAndReloadedAndAbsentKeysKeepTheirValues()
    {
        StaticVars.OptionMusicVolume = 40;
        StaticVars.HighScores[2] = 83;
        StaticVars.CardUnlockStatus[1] = true;
        StaticVars.Trivia10Scanned = true;
        StaticVars.SaveToPlayerPrefs();

        // The values are overwritten after saving, so the reload has to bring back the saved ones
        // rather than keep what was just set.
        StaticVars.OptionMusicVolume = 100;
        StaticVars.HighScores[2] = 0;
        StaticVars.CardUnlockStatus[1] = false;
        StaticVars.Trivia10Scanned = false;
        StaticVars.ReloadFromPlayerPrefs();

        Assert.Equal(40, StaticVars.OptionMusicVolume);
        Assert.Equal(83, StaticVars.HighScores[2]);
        Assert.True(StaticVars.CardUnlockStatus[1]);
        Assert.True(StaticVars.Trivia10Scanned);

        // With every key deleted, a reload finds nothing to read, and the in-memory 55 stays as it
        // is.
        PlayerPrefs.DeleteAll();
        StaticVars.OptionSoundVolume = 55;
        StaticVars.ReloadFromPlayerPrefs();
        Assert.Equal(55, StaticVars.OptionSoundVolume);
    }
}
