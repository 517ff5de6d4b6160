// Stand-in for GameAnalytics' Unity SDK (GameAnalyticsSDK): prints each event through EngineHost.Host.Log and records it in GameAnalytics.Events.
using System.Collections.Generic;
using System.Globalization;
using EngineHost;

namespace GameAnalyticsSDK
{
	public enum GAErrorSeverity
	{
		Undefined,
		Debug,
		Info,
		Warning,
		Error,
		Critical
	}

	public enum GAProgressionStatus
	{
		Undefined,
		Start,
		Complete,
		Fail
	}

	public static class GameAnalytics
	{
		/// <summary>
		/// Events sent, e.g. "design:guiClick:startGame", "error:Warning:platformError-6001",
		/// "progression:Complete:minigame:wudhu:score:600".
		/// </summary>
		public static readonly List<string> Events = new List<string>();

		public static void NewDesignEvent(string eventName) => Record("design:" + eventName, "design event " + eventName);

		public static void NewDesignEvent(string eventName, float eventValue)
		{
			Record("design:" + eventName, "design event " + eventName + " = " + eventValue.ToString(CultureInfo.InvariantCulture));
		}

		public static void NewErrorEvent(GAErrorSeverity severity, string message)
		{
			Record("error:" + severity + ":" + message, "error event (" + severity + ") " + message);
		}

		public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, string progression02, string progression03, int score)
		{
			string progression = progression01 + ":" + progression02 + ":" + progression03;
			Record("progression:" + progressionStatus + ":" + progression + ":" + score, "progression event (" + progressionStatus + ") " + progression + " score " + score);
		}

		/// <summary>
		/// Each event is recorded as given, with no initialisation or id checks; GameAnalytics
		/// ignores events sent before it is initialised and validates event ids.
		/// </summary>
		static void Record(string entry, string message)
		{
			Events.Add(entry);
			Host.Log?.Invoke("GameAnalytics: " + message);
		}

		internal static void ResetState() => Events.Clear();
	}
}
