// Stand-in for the Unity player itself (not Unity API): the driver that runs frames of the engine stand-in, feeds it input, holds its settings and records what the game asked of the platform.
using System;
using System.Collections.Generic;
using System.IO;
using Facebook.Unity;
using Firebase.Analytics;
using GameAnalyticsSDK;
using Unity.Notifications.Android;
using UnityEngine;
using UnityEngine.SceneManagement;
using Vuforia;

namespace EngineHost
{
	public static class Host
	{
		/// <summary>Length of one frame in seconds (unscaled).</summary>
		public static float FrameTime = 1f / 30f;
		public static NetworkReachability Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string Version = "1.0.0";
		public static string PersistentDataPath = Path.Combine(AppContext.BaseDirectory, "PersistentData");
		public static string TemporaryCachePath = Path.Combine(AppContext.BaseDirectory, "TemporaryCache");
		/// <summary>Holds the android.os.Environment public folders: DCIM, Pictures, Documents, Download.</summary>
		public static string StorageRoot = Path.Combine(AppContext.BaseDirectory, "Storage");
		public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static int ScreenWidth = 1080;
		public static int ScreenHeight = 1920;
		/// <summary>Where Debug.Log and the SDK stand-ins print.</summary>
		public static Action<string> Log = Console.WriteLine;

		public static readonly List<string> OpenedUrls = new List<string>();
		public static bool QuitRequested;
		public static string LastMovie;
		/// <summary>Exceptions from game code the engine called (life cycle, coroutines, Invoke): logged and swallowed, as Unity does.</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();

		/// <summary>Every live GameObject of the scene.</summary>
		public static IEnumerable<GameObject> Objects => Engine.Objects.ToArray();

		/// <summary>
		/// One frame: time advances, then Start, Update, coroutines, Invoke timers, LateUpdate, end-of-frame routines,
		/// due Destroy calls.
		/// </summary>
		public static void Step()
		{
			Everyplay.OnFrame();
			Engine.Step(FrameTime);
		}

		/// <summary>The Start calls still due, without time passing: input comes within a frame, after them.</summary>
		public static void RunPendingStarts() => Engine.RunPendingStarts();

		/// <summary>As many frames as fit in the seconds (Time.timeScale does not change the count).</summary>
		public static void Run(float seconds)
		{
			for (int i = (int)Math.Ceiling(seconds / FrameTime - 1e-4); i > 0; i--)
			{
				Step();
			}
		}

		/// <summary>Input.GetKeyDown(key) is true during the next Step only.</summary>
		public static void PressKey(KeyCode key) => Input._pendingKeys.Add(key);

		public static void MouseDown(float x, float y)
		{
			MouseMove(x, y);
			Input._mouseHeld = Input._pendingMouseDown = true;
		}

		public static void MouseMove(float x, float y) => Input._mousePosition = new Vector3(x, y, 0f);

		public static void MouseUp()
		{
			Input._mouseHeld = false;
			Input._pendingMouseUp = true;
		}

		public static void Tap(float x, float y)
		{
			MouseDown(x, y);
			Step();
			MouseUp();
			Step();
		}

		/// <summary>Press at the screen centre, move dx pixels sideways over five frames, release.</summary>
		public static void Drag(float dx)
		{
			MouseDown(ScreenWidth / 2f, ScreenHeight / 2f);
			Step();
			for (int i = 1; i <= 5; i++)
			{
				MouseMove(ScreenWidth / 2f + dx * i / 5f, ScreenHeight / 2f);
				Step();
			}
			MouseUp();
			Step();
		}

		/// <summary>Raises SceneManager.sceneLoaded; the objects stay.</summary>
		public static void LoadScene(string name) => SceneManager.RaiseSceneLoaded(new Scene { name = name }, LoadSceneMode.Single);

		/// <summary>
		/// Destroys every object (OnDisable/OnDestroy run) and clears time, input, routines, timers, the PlayerPrefs
		/// cache, loaded resources, records, sceneLoaded handlers and the SDK stand-ins' state. Settings stay.
		/// </summary>
		public static void Reset()
		{
			Engine.Clear();
			UnityEngine.Time.Reset(FrameTime);
			Input.Reset();
			PlayerPrefs.ClearCache();
			Resources.ClearCache();
			SceneManager.ClearHandlers();
			OpenedUrls.Clear();
			QuitRequested = false;
			LastMovie = null;
			Exceptions.Clear();
			GameAnalytics.ResetState();
			FirebaseAnalytics.ResetState();
			OneSignal.ResetState();
			Everyplay.ResetState();
			CameraDevice.ResetState();
			FB.ResetState();
			AndroidNotificationCenter.ResetState();
		}
	}
}
