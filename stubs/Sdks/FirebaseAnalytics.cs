// Stand-in for Firebase's Unity SDK (Firebase.Analytics): prints each event through EngineHost.Host.Log and records it in FirebaseAnalytics.Events.
using System.Collections.Generic;
using System.Globalization;
using EngineHost;

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string _name;
		internal readonly object _value;

		public Parameter(string parameterName, string parameterValue)
		{
			_name = parameterName;
			_value = parameterValue;
		}

		public Parameter(string parameterName, long parameterValue)
		{
			_name = parameterName;
			_value = parameterValue;
		}

		public Parameter(string parameterName, double parameterValue)
		{
			_name = parameterName;
			_value = parameterValue;
		}

		public override string ToString() => _name + "=" + System.Convert.ToString(_value, CultureInfo.InvariantCulture);
	}

	public static class FirebaseAnalytics
	{
		/// <summary>
		/// Events logged: the name alone, or with its parameters, e.g. "onyx_ext_appflyer(af_status=Organic,...)".
		/// </summary>
		public static readonly List<string> Events = new List<string>();

		public static void LogEvent(string name) => Record(name);

		public static void LogEvent(string name, string parameterName, string parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, long parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, int parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, string parameterName, double parameterValue)
		{
			LogEvent(name, new Parameter(parameterName, parameterValue));
		}

		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Record(parameters.Length == 0 ? name : name + "(" + string.Join(",", (object[])parameters) + ")");
		}

		/// <summary>
		/// Any name and parameters are recorded as given; Firebase Analytics checks event and
		/// parameter names (length, allowed characters, reserved prefixes) and does not log an
		/// event that fails.
		/// </summary>
		static void Record(string entry)
		{
			Events.Add(entry);
			Host.Log?.Invoke("Firebase Analytics: " + entry);
		}

		internal static void ResetState() => Events.Clear();
	}
}
