/*
 * Every 300 seconds, starting at once, schedules a notification for each of the five prayer slots
 * that has a time, then starts the azan resync coroutine from the AzanSync on this GameObject.
 */
using UnityEngine;
using System;

public class TimeKeeper : MonoBehaviour
{
    AzanSync azanSync = null;
    NotificationCaller notificationCaller = null;
  

    void Start()
    {
        azanSync = GetComponent<AzanSync>();
        notificationCaller = GetComponent<NotificationCaller>();
        CheckTimeSet();
    }

    public void CheckTimeSet()
    {
        InvokeRepeating("CheckTime", 0, 300);
    }

    void CheckTime()
    {
        for (int i = 0; i < 5; i++)
        {
            // DateTime.MinValue marks an unset slot, which gets no notification.
            if (StaticVars.PrayerTime[i] != DateTime.MinValue)
            {
                notificationCaller.SchedulePrayerNotification(i);
            }
            else
            {
            }

        }

        StartCoroutine(azanSync.ResyncAzan());
    }
}
