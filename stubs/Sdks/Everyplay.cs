// Stand-in for the Everyplay screen-recorder SDK: ready after Initialize, writes a blank placeholder video per recording, prints each call through EngineHost.Host.Log.
using System;
using System.Collections.Generic;
using System.IO;
using EngineHost;
using UnityEngine;

public class Everyplay
{
	static bool _initialized;
	static bool _recording;
	static Texture2D _thumbnailTarget;
	static Action<bool> _readyForRecording;
	static readonly List<Action<bool>> _readyPending = new List<Action<bool>>();

	/// <summary>Raised with true for each handler, on the next Host.Step once Initialize has been called.</summary>
	public static event Action<bool> ReadyForRecording
	{
		add
		{
			_readyForRecording += value;
			if (_initialized)
			{
				_readyPending.Add(value);
			}
		}
		remove
		{
			_readyForRecording -= value;
			_readyPending.Remove(value);
		}
	}

	public static event Action RecordingStarted;
	public static event Action RecordingStopped;
	public static event Action<Texture2D, bool> ThumbnailTextureReady;

	/// <summary>Video files written, in order.</summary>
	public static readonly List<string> Videos = new List<string>();

	public static void Initialize()
	{
		Host.Log?.Invoke("Everyplay: Initialize");
		if (!_initialized && _readyForRecording != null)
		{
			Array.ForEach(_readyForRecording.GetInvocationList(), handler => _readyPending.Add((Action<bool>)handler));
		}
		_initialized = true;
	}

	public static bool IsRecording() => _recording;
	public static void SetThumbnailTargetTexture(Texture2D texture) => _thumbnailTarget = texture;

	public static void StartRecording()
	{
		Host.Log?.Invoke("Everyplay: StartRecording" + (_initialized && !_recording ? "" : " ignored"));
		if (_initialized && !_recording)
		{
			_recording = true;
			RecordingStarted?.Invoke();
		}
	}

	/// <summary>Writes an empty &lt;temporaryCachePath&gt;/sessions/&lt;n&gt;/video.mp4 and raises RecordingStopped.</summary>
	public static void StopRecording()
	{
		Host.Log?.Invoke("Everyplay: StopRecording" + (_recording ? "" : " ignored"));
		if (_recording)
		{
			_recording = false;
			string sessions = Path.Combine(Application.temporaryCachePath, "sessions");
			int n = 1;
			while (Directory.Exists(Path.Combine(sessions, n.ToString())))
			{
				n++;
			}
			string video = Path.Combine(Directory.CreateDirectory(Path.Combine(sessions, n.ToString())).FullName, "video.mp4");
			File.WriteAllBytes(video, new byte[0]);
			Videos.Add(video);
			RecordingStopped?.Invoke();
		}
	}

	public static void TakeThumbnail()
	{
		Host.Log?.Invoke("Everyplay: TakeThumbnail");
		// Raised at once with the stored target texture as it is and the flag fixed at true; the
		// Everyplay SDK copies a frame of the recording into the target texture before raising it.
		ThumbnailTextureReady?.Invoke(_thumbnailTarget, true);
	}

	internal static void OnFrame()
	{
		Action<bool>[] pending = _readyPending.ToArray();
		_readyPending.Clear();
		Array.ForEach(pending, handler => handler(true));
	}

	internal static void ResetState()
	{
		_initialized = _recording = false;
		_thumbnailTarget = null;
		_readyForRecording = null;
		_readyPending.Clear();
		RecordingStarted = RecordingStopped = null;
		ThumbnailTextureReady = null;
		Videos.Clear();
	}
}
