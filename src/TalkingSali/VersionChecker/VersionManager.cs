using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Networking;
using Newtonsoft.Json;

namespace TalkingSali.VersionChecker
{
    /// <summary>
    /// Asks the version server for the minimum and latest app versions and compares them with
    /// Application.version. GameController adds this component at start and listens to
    /// OnVersionChecked.
    /// </summary>
    public class VersionManager : MonoBehaviour
    {
        /// <summary>
        /// Version server address. It is static so the host can set it before the scene starts,
        /// since GameController adds this component itself.
        /// </summary>
        public static string VersionUrl = "https://version.market-host.example/version/";

        public event Action<VersionErrorType> OnVersionChecked;

        /// <summary>
        /// Reply of the version server.
        /// </summary>
        private class VersionInfo
        {
            public string MinimumVersion { get; set; }
            public string LatestVersion { get; set; }
        }

        /// <summary>
        /// Sends one request and raises OnVersionChecked once with the result. An older app than
        /// the minimum needs an update; older than the latest only has one available.
        /// </summary>
        public IEnumerator CheckVersion()
        {
            VersionErrorType result;

            UnityWebRequest request = UnityWebRequest.Get(VersionUrl);
            yield return request.SendWebRequest();

            if (request.result == UnityWebRequest.Result.ConnectionError)
            {
                Debug.Log("Version check failed: " + request.error);
                result = VersionErrorType.ConnectionError;
            }
            else if (request.result != UnityWebRequest.Result.Success)
            {
                Debug.Log("Version server error: " + request.responseCode);
                result = VersionErrorType.VersionServerError;
            }
            else
            {
                result = CompareVersions(request.downloadHandler.text);
            }
            request.Dispose();

            if (OnVersionChecked != null)
            {
                OnVersionChecked(result);
            }
        }

        private VersionErrorType CompareVersions(string body)
        {
            Version current;
            Version minimum;
            Version latest;

            try
            {
                VersionInfo info = JsonConvert.DeserializeObject<VersionInfo>(body);
                current = new Version(Application.version);
                minimum = new Version(info.MinimumVersion);
                latest = new Version(info.LatestVersion);
            }
            catch (Exception e)
            {
                // An empty or malformed reply, or a version string that does not parse, counts as
                // a server fault.
                Debug.Log("Version reply unreadable: " + e.Message);
                return VersionErrorType.VersionServerError;
            }

            if (current < minimum)
            {
                return VersionErrorType.NeedUpdate;
            }

            if (current < latest)
            {
                return VersionErrorType.NewUpdate;
            }

            return VersionErrorType.NoError;
        }
    }
}
