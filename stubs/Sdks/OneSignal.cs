// Stand-in for OneSignal's Unity SDK (push notifications): keeps the subscription and tags, records posted notifications, prints each call through EngineHost.Host.Log.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using EngineHost;

public class OneSignal
{
	/// <summary>Returned by StartInit; EndInit finishes initialisation.</summary>
	public class UnityBuilder
	{
		public string appID;

		public void EndInit()
		{
			// Finishes at once and marks the device subscribed; the OneSignal SDK registers the
			// device with its servers, and the subscription follows the notification permission.
			Initialized = Subscribed = true;
			Host.Log?.Invoke("OneSignal: initialised for app " + appID);
		}
	}

	public static string AppId;
	public static bool Initialized;
	public static bool Subscribed;
	public static readonly Dictionary<string, string> Tags = new Dictionary<string, string>();
	/// <summary>Posted notifications, e.g. "template_id=abc;include_player_ids=1,2".</summary>
	public static readonly List<string> Posted = new List<string>();

	public static UnityBuilder StartInit(string appId) => new UnityBuilder { appID = AppId = appId };

	public static void SetSubscription(bool enable)
	{
		Subscribed = enable;
		Host.Log?.Invoke("OneSignal: subscription " + (enable ? "on" : "off"));
	}

	public static void SendTag(string key, string value)
	{
		Tags[key] = value;
		Host.Log?.Invoke("OneSignal: tag " + key + " = " + value);
	}

	public static void SendTags(Dictionary<string, string> tags)
	{
		foreach (KeyValuePair<string, string> tag in tags)
		{
			SendTag(tag.Key, tag.Value);
		}
	}

	public static void DeleteTag(string key)
	{
		Tags.Remove(key);
		Host.Log?.Invoke("OneSignal: tag " + key + " deleted");
	}

	public static void DeleteTags(IList<string> keys)
	{
		foreach (string key in keys)
		{
			DeleteTag(key);
		}
	}

	public static void PostNotification(Dictionary<string, object> data)
	{
		string posted = string.Join(";", data.Select(entry => entry.Key + "=" +
			(entry.Value is IEnumerable list && !(entry.Value is string) ? string.Join(",", list.Cast<object>()) : entry.Value)));
		// Only recorded here; nothing is sent.
		Posted.Add(posted);
		Host.Log?.Invoke("OneSignal: notification posted " + posted);
	}

	internal static void ResetState()
	{
		AppId = null;
		Initialized = Subscribed = false;
		Tags.Clear();
		Posted.Clear();
	}
}
