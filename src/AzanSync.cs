using System;
using System.Collections;
using System.Globalization;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

/// <summary>
/// Loads today's five prayer times of StaticVars.CityId into StaticVars.PrayerTime. TimeKeeper
/// runs ResyncAzan every five minutes.
/// </summary>
public class AzanSync : MonoBehaviour
{
    public string PrayerTimeUrl = "https://prayertimes.market-host.example/prayertimes/";

    /// <summary>
    /// Reply of the prayer-time server: Shubuh, Zhuhur, Ashar, Maghrib and Isya as "HH:mm".
    /// </summary>
    private class PrayerTimeReply
    {
        public string[] Times { get; set; }
    }

    /// <summary>
    /// A failed or unreadable reply leaves the times already held, so reminders keep their last
    /// known schedule.
    /// </summary>
    public IEnumerator ResyncAzan()
    {
        DateTime today = DateTime.Today;
        string url = PrayerTimeUrl + "?city=" + StaticVars.CityId + "&date=" + today.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);

        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();

        if (request.result != UnityWebRequest.Result.Success)
        {
            Debug.Log("Prayer time sync failed: " + request.error);
        }
        else
        {
            ApplyTimes(request.downloadHandler.text, today);
        }
        request.Dispose();
    }

    private void ApplyTimes(string body, DateTime today)
    {
        TimeSpan[] times = new TimeSpan[StaticVars.PrayerTime.Length];

        // Every time is read before any is stored, so a bad reply never leaves a half-updated day.
        try
        {
            PrayerTimeReply reply = JsonConvert.DeserializeObject<PrayerTimeReply>(body);
            for (int i = 0; i < times.Length; i++)
            {
                times[i] = TimeSpan.ParseExact(reply.Times[i], @"hh\:mm", CultureInfo.InvariantCulture);
            }
        }
        catch (Exception e)
        {
            Debug.Log("Prayer time reply unreadable: " + e.Message);
            return;
        }

        for (int i = 0; i < times.Length; i++)
        {
            StaticVars.PrayerTime[i] = today + times[i];
        }
    }
}
