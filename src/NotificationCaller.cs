using System;
using UnityEngine;
using Unity.Notifications.Android;

/// <summary>
/// Schedules the local reminder of each prayer. Each prayer keeps its own notification id, so a
/// new schedule replaces the earlier reminder of that prayer.
/// </summary>
public class NotificationCaller : MonoBehaviour
{
    private const string ChannelId = "prayer_time";

    private string[] _prayerNames = new string[]
    {
        "Shubuh",
        "Zhuhur",
        "Ashar",
        "Maghrib",
        "Isya"
    };

    void Start()
    {
        AndroidNotificationChannel channel = new AndroidNotificationChannel(ChannelId, "Waktu Shalat", "Pengingat waktu shalat", Importance.High);
        AndroidNotificationCenter.RegisterNotificationChannel(channel);
    }

    /// <summary>
    /// index 0 to 4 follows StaticVars.PrayerTime. A time already past is not scheduled.
    /// </summary>
    public void SchedulePrayerNotification(int index)
    {
        DateTime fireTime = StaticVars.PrayerTime[index];
        if (fireTime <= DateTime.Now)
        {
            return;
        }

        AndroidNotification notification = new AndroidNotification();
        notification.Title = "Waktu " + _prayerNames[index];
        notification.Text = "Sudah masuk waktu shalat " + _prayerNames[index] + ".";
        notification.FireTime = fireTime;

        // Ids start at 1, one per prayer.
        AndroidNotificationCenter.SendNotificationWithExplicitID(notification, ChannelId, index + 1);
    }
}
