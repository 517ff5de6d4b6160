using System;
using UnityEngine;
using Renvetra.Onyx.Login.Core.Requests;
using Renvetra.Onyx.Login.Core.Responses;

namespace Renvetra.Onyx.Unity
{
    /// <summary>
    /// Scene singleton holding the game's platform settings, the signed-in user and the SDK
    /// managers. Analytics and push start when it wakes.
    /// </summary>
    public class OnyxManager : MonoBehaviour
    {
        public static OnyxManager Instance { get; private set; }

        public string GameId;
        public string _apiKey;
        public string _tokenStr;
        public string SessionId;
        public string PushAppId;

        public OnyxUser User = new OnyxUser();
        public AnalyticsManager Analytics = new AnalyticsManager();
        public AchievementManager Achievement = new AchievementManager();
        public NotificationManager Notification = new NotificationManager();

        private void Awake()
        {
            Instance = this;
            Analytics.Init();
            Analytics.GameStarted();
            Notification.Init();
        }

        /// <summary>
        /// Logs in to the platform with a Facebook account. On success the session, token and user
        /// id are kept and the user counts as authenticated; the callback gets the response either
        /// way.
        /// </summary>
        public void LoginFacebook(string fbId, string fbToken, Action<FbLoginResponseMessage> callback)
        {
            FbLoginRequest request = new FbLoginRequest();
            request.OnComplete += delegate (FbLoginResponseMessage response)
            {
                if (response.ErrorCode == 0)
                {
                    SessionId = response.SessionId;
                    _tokenStr = fbToken;
                    User.Profile.UserId = response.UserId.ToString();
                    User.IsAuthenticated = true;
                    Analytics.SendLogin(AnalyticsManager.METHOD_FACEBOOK);
                    Debug.Log("Facebook login success");
                }
                else
                {
                    Debug.Log(string.Format("Facebook login failed: {0}", response.ErrorCode));
                }

                if (callback != null)
                {
                    callback(response);
                }
            };
            request.SendRequest(long.Parse(GameId), _apiKey, fbId, fbToken);
        }
    }
}
