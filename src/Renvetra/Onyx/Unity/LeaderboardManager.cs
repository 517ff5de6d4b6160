/*
 * Gives the game one entry point for leaderboards: it shows and hides a single leaderboard panel,
 * builds leaderboard objects and submits scores. The panel prefab is loaded from Resources on
 * first show and cached, while the instance field holds the one live panel until HideAchievementUI
 * destroys and clears it. The id overload of ShowLeaderboardUI opens the panel, then loads that
 * board and sends an analytics view event once the load succeeds. SendScore reads the game id,
 * user id, session and token from OnyxManager.Instance, so the user profile must already be
 * loaded.
 */
using System;
using Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Object;
using UnityEngine;

namespace Renvetra.Onyx.Unity
{
    [Serializable]
    public class LeaderboardManager
    {
        private GameObject _leaderboardPanelPrefab;
        private GameObject _leaderboardPanelInstance;

        public LeaderboardManager()
        {

        }

        public void ShowLeaderboardUI()
        {
            if (_leaderboardPanelPrefab == null)
            {
                // Resources.Load returns null when no asset exists at this path, and Instantiate
                // then throws.
                _leaderboardPanelPrefab = Resources.Load<GameObject>("Leaderboard/LB Panel");
            }
            // A panel still shown is kept, so HideAchievementUI always reaches the only one.
            if (_leaderboardPanelInstance == null)
            {
                _leaderboardPanelInstance = GameObject.Instantiate(_leaderboardPanelPrefab);
            }
        }

        public void HideAchievementUI()
        {
            if (_leaderboardPanelInstance != null)
            {
                // Clearing the field after Destroy lets the next show create a fresh panel.
                GameObject.Destroy(_leaderboardPanelInstance.gameObject);
                _leaderboardPanelInstance = null;
            }
        }

        /// <summary>
        /// Opens the panel and loads that board; its view is reported under the loaded name.
        /// </summary>
        public void ShowLeaderboardUI(string leaderboardId)
        {
            ShowLeaderboardUI();
            LeaderboardObject lb = CreateLeaderboard(leaderboardId);
            // LoadData fills lb.Name before this callback runs, so the view event carries the
            // server's name rather than an empty string.
            lb.LoadData(delegate (ServerResponseMessage response)
            {
                if (response.ErrorCode == 0)
                {
                    OnyxManager.Instance.Analytics.SendLeaderboardView(leaderboardId, lb.Name);
                }
            });
        }

        public LeaderboardCollection CreateLeaderboards()
        {
            return new LeaderboardCollection();
        }

        public LeaderboardObject CreateLeaderboard(string leaderboardId)
        {
            var lb = new LeaderboardObject();
            lb.Id = leaderboardId;
            return lb; 
        }

        public void SendScore(long score, string leaderboardId, string periodId, Action<ServerResponseMessage> callback)
        {
            SubmitScoreRequest request = new SubmitScoreRequest();

            // The callback is optional and receives the submit response as a plain
            // ServerResponseMessage.
            request.OnComplete += delegate (Leaderboard.Core.Messages.Responses.ServerResponseLeaderboardSubmit response) { if (callback != null) { callback(response); } };
            // Every Parse throws FormatException on non-numeric text before anything is sent, so
            // leaderboardId must hold digits. This path signs with Core.Config.SecretKey, while
            // LeaderboardObject.SendScore uses the manager's API key.
            request.SendRequest(   long.Parse(OnyxManager.Instance.GameId) , 
                                    long.Parse(OnyxManager.Instance.User.Profile.UserId), 
                                    int.Parse(leaderboardId), 
                                    periodId, 
                                    Core.Config.SecretKey, 
                                    score, 
                                    OnyxManager.Instance.SessionId, 
                                    OnyxManager.Instance._tokenStr);
        }

    }
}
