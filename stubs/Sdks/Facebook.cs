// Stand-in for the Facebook SDK for Unity (Facebook.Unity): signs in as the account the host sets in FB.HostAccount, prints each call through EngineHost.Host.Log.
using System;
using System.Collections.Generic;
using EngineHost;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void FacebookDelegate<T>(T result);

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
	}

	public interface ILoginResult : IResult
	{
		AccessToken AccessToken { get; }
	}

	public class AccessToken
	{
		public AccessToken(string tokenString, string userId) => (TokenString, UserId) = (tokenString, userId);
		public string TokenString { get; private set; }
		public string UserId { get; private set; }
		public static AccessToken CurrentAccessToken { get; internal set; }
	}

	internal sealed class LoginResult : ILoginResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public AccessToken AccessToken { get; set; }
	}

	public static class FB
	{
		/// <summary>Facebook user id the next sign-in succeeds as; null makes the user cancel.</summary>
		public static string HostAccount;
		/// <summary>Calls made, e.g. "Init", "ActivateApp", "LogInWithReadPermissions [email]:10001".</summary>
		public static readonly List<string> Calls = new List<string>();

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

		public static void Init(InitDelegate onInitComplete = null)
		{
			IsInitialized = true;
			Record("Init");
			onInitComplete?.Invoke();
		}

		public static void ActivateApp() => Record("ActivateApp");

		/// <summary>Answers at once: HostAccount with a fresh random token, cancelled without one, an error before Init.</summary>
		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			LoginResult result = new LoginResult { Error = IsInitialized ? null : "FB.Init() has not been called", Cancelled = IsInitialized && HostAccount == null };
			if (result.Error == null && !result.Cancelled)
			{
				result.AccessToken = AccessToken.CurrentAccessToken = new AccessToken(Guid.NewGuid().ToString("N"), HostAccount);
			}
			Record("LogInWithReadPermissions [" + string.Join(",", permissions ?? new string[0]) + "]:" + (result.Error ?? (result.Cancelled ? "cancelled" : HostAccount)));
			callback?.Invoke(result);
		}

		static void Record(string call)
		{
			Calls.Add(call);
			Host.Log?.Invoke("Facebook: " + call);
		}

		internal static void ResetState()
		{
			IsInitialized = false;
			AccessToken.CurrentAccessToken = null;
			Calls.Clear();
		}
	}
}
