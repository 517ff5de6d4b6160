/*
 * Manages the achievement panel and forwards progress to the server. ShowAchievementUI loads the
 * prefab from Resources on first use, keeps at most one live instance and logs an achievement view
 * on every call. HideAchievementUI destroys that instance and clears the reference so the next
 * show creates a fresh one. The GetAchievement overloads return newly built objects, with only Id
 * set in the single-id case. SendProgress turns OnyxManager's string ids into numbers and sends
 * them through a new SubmitProgressRequest.
 */
using System;
using UnityEngine;
using Renvetra.Onyx.Central.Core.Requests.Central.Achievement;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Object;

namespace Renvetra.Onyx.Unity
{
    [Serializable]
    public class AchievementManager
    {
        private GameObject _achievePanelPrefab;
        private GameObject _achievePanelInstance;

        public void ShowAchievementUI()
        {
            if (_achievePanelPrefab == null)
            {
                _achievePanelPrefab = Resources.Load<GameObject>("Achievement/Achievement Panel UI");
            }

            // A panel still shown is kept, so HideAchievementUI always reaches the only one.
            if (_achievePanelInstance == null)
            {
                _achievePanelInstance = GameObject.Instantiate(_achievePanelPrefab);
            }
            // The view event is logged even when an existing panel was reused.
            OnyxManager.Instance.Analytics.SendAchievementView();
        }

        public void HideAchievementUI()
        {
            if (_achievePanelInstance != null)
            {
                GameObject.Destroy(_achievePanelInstance.gameObject);
                _achievePanelInstance = null;
            }
        }

        public AchievementCollection GetAchievement()
        {
            return new AchievementCollection();
        }

        public AchievementObject GetAchievement(string achievementId)
        {
            AchievementObject achievement = new AchievementObject();
            achievement.Id = achievementId;
            return achievement;
        }

        public void SendProgress(string achievementId, long progress, Action<ServerResponseMessage> callback)
        {
            // A new request object per call keeps each callback tied to its own reply.
            SubmitProgressRequest request = new SubmitProgressRequest();
            request.OnComplete += (ServerResponseAchievementUnlockMessage response) =>
            {
                // Only ErrorCode 0 counts as success, so the 9000 and 9001 fallbacks are logged as
                // failures. The callback runs in both cases.
                if (response.ErrorCode == 0)
                {
                    Debug.Log("Send achievement progress success");
                }
                else
                {
                    Debug.Log(string.Format("Send achievement progress failed: {0}", response.ErrorCode));
                }

                if (callback != null)
                {
                    callback(response);
                }
            };
            // GameId, UserId and achievementId are parsed here. A non-numeric value throws
            // FormatException before anything is sent.
            request.SendRequest(
                long.Parse(OnyxManager.Instance.GameId), 
                long.Parse(OnyxManager.Instance.User.Profile.UserId), 
                int.Parse(achievementId), 
                OnyxManager.Instance._apiKey, 
                progress,
                OnyxManager.Instance.SessionId, 
                OnyxManager.Instance._tokenStr
            );
        }
    }
}
