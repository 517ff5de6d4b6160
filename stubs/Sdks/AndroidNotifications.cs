// Stand-in for Unity's Mobile Notifications package (Unity.Notifications.Android): keeps and prints the scheduled local notifications.
using System;
using System.Collections.Generic;
using EngineHost;

namespace Unity.Notifications.Android
{
	public enum Importance
	{
		None,
		Low,
		Default,
		High
	}

	public struct AndroidNotificationChannel
	{
		public AndroidNotificationChannel(string id, string name, string description, Importance importance)
		{
			Id = id;
			Name = name;
			Description = description;
			Importance = importance;
		}

		public string Id { get; set; }
		public string Name { get; set; }
		public string Description { get; set; }
		public Importance Importance { get; set; }
	}

	public struct AndroidNotification
	{
		public string Title { get; set; }
		public string Text { get; set; }
		public DateTime FireTime { get; set; }
	}

	public class AndroidNotificationCenter
	{
		/// <summary> Registered channels by id. </summary>
		public static readonly Dictionary<string, AndroidNotificationChannel> Channels = new Dictionary<string, AndroidNotificationChannel>();

		/// <summary> Scheduled notifications by id. </summary>
		public static readonly Dictionary<int, AndroidNotification> Scheduled = new Dictionary<int, AndroidNotification>();

		public static void RegisterNotificationChannel(AndroidNotificationChannel channel)
		{
			Channels[channel.Id] = channel;
			Host.Log?.Invoke("Notifications: channel " + channel.Id + " (" + channel.Name + ", " + channel.Importance + ")");
		}

		/// <summary>
		/// Schedules the notification under id, replacing one already there; refused for an unregistered channel.
		/// </summary>
		public static void SendNotificationWithExplicitID(AndroidNotification notification, string channelId, int id)
		{
			if (!Channels.ContainsKey(channelId))
			{
				Host.Log?.Invoke("Notifications: channel " + channelId + " is not registered; notification " + id + " not scheduled");
				return;
			}
			Scheduled[id] = notification;
			Host.Log?.Invoke("Notifications: #" + id + " \"" + notification.Title + "\" at " + notification.FireTime.ToString("yyyy-MM-dd HH:mm") + ": " + notification.Text);
		}

		public static void CancelNotification(int id)
		{
			if (Scheduled.Remove(id))
			{
				Host.Log?.Invoke("Notifications: #" + id + " cancelled");
			}
		}

		internal static void ResetState()
		{
			Channels.Clear();
			Scheduled.Clear();
		}
	}
}
