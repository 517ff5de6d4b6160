// Stand-in for Unity's platform services (UnityEngine.Time, Input, Screen, Application, PlayerPrefs, Debug, Resources, Handheld, AndroidJavaClass): values come from EngineHost.Host.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using EngineHost;

namespace UnityEngine
{
	/// <summary>Game time advances by Host.FrameTime * timeScale at the start of every frame.</summary>
	public static class Time
	{
		internal static double _time;
		internal static double _unscaledTime;
		static float _timeScale = 1f;

		public static float deltaTime { get; private set; } = Host.FrameTime;
		public static float unscaledDeltaTime { get; private set; } = Host.FrameTime;
		public static float time => (float)_time;
		public static float unscaledTime => (float)_unscaledTime;
		public static int frameCount { get; private set; }
		public static float timeScale { get => _timeScale; set => _timeScale = Math.Max(0f, value); }

		internal static void BeginFrame(float frameTime)
		{
			deltaTime = frameTime * _timeScale;
			unscaledDeltaTime = frameTime;
			_time += deltaTime;
			_unscaledTime += frameTime;
			frameCount++;
		}

		internal static void Reset(float frameTime)
		{
			_time = _unscaledTime = 0;
			_timeScale = 1f;
			frameCount = 0;
			deltaTime = unscaledDeltaTime = frameTime;
		}
	}

	public enum KeyCode
	{
		None = 0,
		Backspace = 8,
		Tab = 9,
		Return = 13,
		Escape = 27,
		Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		Mouse0 = 323, Mouse1, Mouse2
	}

	/// <summary>Fed by Host.PressKey and Host.MouseDown/MouseMove/MouseUp; one mouse button (0).</summary>
	public static class Input
	{
		internal static readonly HashSet<KeyCode> _pendingKeys = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
		internal static Vector3 _mousePosition;
		internal static bool _mouseHeld, _pendingMouseDown, _pendingMouseUp;
		static bool _mouseDown, _mouseUp;

		public static Vector3 mousePosition => _mousePosition;
		public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key) || (key == KeyCode.Mouse0 && _mouseDown);
		/// <summary>
		/// A key counts as held only in the frame its press is delivered, because EndFrame clears
		/// _keysDown. In Unity, GetKey stays true every frame until the key is released. Only
		/// Mouse0 is tracked as held, through _mouseHeld.
		/// </summary>
		public static bool GetKey(KeyCode key) => _keysDown.Contains(key) || (key == KeyCode.Mouse0 && _mouseHeld);
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always report false here, for held, down
		/// and up alike. Unity reports all three buttons.
		/// </summary>
		public static bool GetMouseButton(int button) => button == 0 && _mouseHeld;
		public static bool GetMouseButtonDown(int button) => button == 0 && _mouseDown;
		public static bool GetMouseButtonUp(int button) => button == 0 && _mouseUp;

		internal static void BeginFrame()
		{
			_keysDown.UnionWith(_pendingKeys);
			_pendingKeys.Clear();
			(_mouseDown, _mouseUp, _pendingMouseDown, _pendingMouseUp) = (_pendingMouseDown, _pendingMouseUp, false, false);
		}

		internal static void EndFrame()
		{
			_keysDown.Clear();
			_mouseDown = _mouseUp = false;
		}

		internal static void Reset()
		{
			EndFrame();
			_pendingKeys.Clear();
			_pendingMouseDown = _pendingMouseUp = _mouseHeld = false;
			_mousePosition = Vector3.zero;
		}
	}

	public static class Screen
	{
		public static int width => Host.ScreenWidth;
		public static int height => Host.ScreenHeight;
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}

	public static class Application
	{
		public static NetworkReachability internetReachability => Host.Reachability;
		public static string version => Host.Version;
		public static string persistentDataPath => Directory.CreateDirectory(Host.PersistentDataPath).FullName;
		public static string temporaryCachePath => Directory.CreateDirectory(Host.TemporaryCachePath).FullName;

		/// <summary>Recorded in Host.OpenedUrls; nothing is opened.</summary>
		public static void OpenURL(string url)
		{
			Host.OpenedUrls.Add(url);
			Host.Log?.Invoke("Application.OpenURL: " + url);
		}

		/// <summary>Sets Host.QuitRequested; the process goes on.</summary>
		public static void Quit()
		{
			Host.QuitRequested = true;
			Host.Log?.Invoke("Application.Quit");
		}
	}

	/// <summary>Kept in PlayerPrefs.json under Application.persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		internal sealed class Store
		{
			public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, float> Floats { get; set; } = new Dictionary<string, float>();
			public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
		}

		static Store _store;
		static string _loadedFrom;

		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		/// <summary>The values of the current file, read again after ClearCache or when the path setting changed.</summary>
		static Store Data
		{
			get
			{
				string path = FilePath;
				if (_store == null || _loadedFrom != path)
				{
					_store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path)) : new Store();
					_loadedFrom = path;
				}
				return _store;
			}
		}

		static Store Change(string key)
		{
			Store data = Data;
			data.Ints.Remove(key);
			data.Floats.Remove(key);
			data.Strings.Remove(key);
			return data;
		}

		static void Set<T>(string key, T value, Func<Store, Dictionary<string, T>> table)
		{
			table(Change(key))[key] = value;
			Save();
		}

		public static void SetInt(string key, int value) => Set(key, value, data => data.Ints);
		public static void SetFloat(string key, float value) => Set(key, value, data => data.Floats);
		public static void SetString(string key, string value) => Set(key, value ?? "", data => data.Strings);

		public static int GetInt(string key, int defaultValue = 0) => Data.Ints.TryGetValue(key, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => Data.Floats.TryGetValue(key, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Data.Strings.TryGetValue(key, out string v) ? v : defaultValue;
		public static bool HasKey(string key) => Data.Ints.ContainsKey(key) || Data.Floats.ContainsKey(key) || Data.Strings.ContainsKey(key);

		public static void DeleteKey(string key)
		{
			Change(key);
			Save();
		}

		public static void DeleteAll()
		{
			(_store, _loadedFrom) = (new Store(), FilePath);
			Save();
		}

		public static void Save() => File.WriteAllText(FilePath, JsonSerializer.Serialize(Data, new JsonSerializerOptions { WriteIndented = true }));

		internal static void ClearCache() => (_store, _loadedFrom) = (null, null);
	}

	/// <summary>Prints through Host.Log.</summary>
	public static class Debug
	{
		public static void Log(object message) => Host.Log?.Invoke(message?.ToString() ?? "Null");
		/// <summary>
		/// Warnings and errors become plain lines on Host.Log with a text prefix. Unity keeps the
		/// message as written and marks its log type separately.
		/// </summary>
		public static void LogWarning(object message) => Log("Warning: " + (message ?? "Null"));
		public static void LogError(object message) => Log("Error: " + (message ?? "Null"));
	}

	/// <summary>
	/// Loads from Host.ResourcesPath: a file whose name without extension matches the path stands for a prefab and
	/// gives a GameObject asset named after it (outside the scene; Instantiate puts copies in).
	/// </summary>
	public static class Resources
	{
		static readonly Dictionary<string, Object> _loaded = new Dictionary<string, Object>();

		public static T Load<T>(string path) where T : Object => Load(path) as T;

		public static Object Load(string path)
		{
			string folder = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(path));
			if (!_loaded.ContainsKey(path) && Directory.Exists(folder))
			{
				// Every matching file becomes a GameObject, whatever its type. So Load<T> for any
				// other asset type gives null through the as cast, where Unity would load the
				// asset itself. A path with no match is not cached, so it is searched for again on
				// the next call.
				string file = Array.Find(Directory.GetFiles(folder), f => !f.EndsWith(".meta") &&
					string.Equals(Path.GetFileNameWithoutExtension(f), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase));
				if (file != null)
				{
					_loaded[path] = new GameObject(Path.GetFileNameWithoutExtension(file), true);
				}
			}
			return _loaded.TryGetValue(path, out Object asset) ? asset : null;
		}

		/// <summary>
		/// Nothing is freed here, and every cached asset stays in _loaded. Unity unloads assets
		/// that nothing references any more.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation(Time.frameCount);

		internal static void ClearCache() => _loaded.Clear();
	}

	public enum FullScreenMovieControlMode
	{
		Full,
		Minimal,
		CancelOnInput,
		Hidden
	}

	public enum FullScreenMovieScalingMode
	{
		None,
		AspectFit,
		AspectFill,
		Fill
	}

	public static class Handheld
	{
		/// <summary>Records the path in Host.LastMovie; nothing is played.</summary>
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Host.LastMovie = path;
			Host.Log?.Invoke("Handheld.PlayFullScreenMovie: " + path + " (" + controlMode + ", " + scalingMode + ")");
			return true;
		}
	}

	public sealed class AndroidJavaException : Exception
	{
		public AndroidJavaException(string message) : base(message)
		{
		}
	}

	/// <summary>Answers only as the java.io.File objects that android.os.Environment hands out.</summary>
	public class AndroidJavaObject : IDisposable
	{
		readonly string _path;
		internal bool _disposed;

		internal AndroidJavaObject(string path) => _path = path;

		public T Call<T>(string methodName, params object[] args) =>
			!_disposed && _path != null && methodName == "getAbsolutePath" && _path is T path ? path : throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);

		public void Dispose() => _disposed = true;
	}

	/// <summary>Only android.os.Environment: its public-directory names and getExternalStoragePublicDirectory (Host.StorageRoot/&lt;name&gt;).</summary>
	public class AndroidJavaClass : AndroidJavaObject
	{
		static readonly Dictionary<string, string> _directories = new Dictionary<string, string>
		{
			{ "DIRECTORY_DCIM", "DCIM" },
			{ "DIRECTORY_PICTURES", "Pictures" },
			{ "DIRECTORY_DOCUMENTS", "Documents" },
			{ "DIRECTORY_DOWNLOADS", "Download" }
		};

		public AndroidJavaClass(string className) : base(null)
		{
			if (className != "android.os.Environment")
			{
				throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
			}
		}

		public T GetStatic<T>(string fieldName) =>
			!_disposed && _directories.TryGetValue(fieldName, out string value) && value is T name ? name : throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);

		public T CallStatic<T>(string methodName, params object[] args) =>
			!_disposed && methodName == "getExternalStoragePublicDirectory" && args.Length == 1 && args[0] is string type &&
			new AndroidJavaObject(Path.Combine(Host.StorageRoot, type)) is T directory ? directory : throw new AndroidJavaException("java.lang.NoSuchMethodError: " + methodName);
	}
}
