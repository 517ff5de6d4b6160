/*
 * Holds the user's achievement list and refills it from the server. LoadData empties the list at
 * once, then sends a GetAchievementRequest with the game id, user id, API key, session and token
 * from OnyxManager.Instance. On success it appends one AchievementObject per returned entry; on
 * failure the list stays empty. The optional callback runs after the list is filled and receives
 * the raw response, so callers check ErrorCode themselves.
 */
using System;
using System.Collections.Generic;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Central.Core.Requests.Central.Achievement;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Unity;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
    [Serializable]
    public class AchievementCollection
    {
        public List<AchievementObject> Achievements;

        public AchievementCollection()
        {
            Achievements = new List<AchievementObject>();
        }

        public void LoadData(Action<ServerResponseMessage> callback)
        {
            // The list is cleared before the request, so it reads as empty while the load is in
            // flight and stays empty if the load fails.
            Achievements.Clear();

            GetAchievementRequest request = new GetAchievementRequest();
            request.OnComplete += delegate (ServerResponseAchievementMessage response)
            {
                if (response.ErrorCode == 0)
                {
                    Debug.Log(string.Format("Load achievement data success"));

                    foreach (var ach in response.MultiData)
                    {
                        AchievementObject achievement = new AchievementObject();
                        // The numeric id becomes a string, for example 7 becomes "7", matching the
                        // string Id that AchievementObject compares against.
                        achievement.Id = "" + ach.Id;
                        achievement.Name = ach.Name;
                        achievement.Description = ach.Description;
                        achievement.ImageUrl = ach.ImageUrl;
                        achievement.Progress = ach.Progress;
                        Achievements.Add(achievement);
                    }
                }
                else
                {
                    Debug.Log(string.Format("Load achievement data failed: {0}", response.ErrorCode));
                }

                if (callback != null)
                {
                    callback(response);
                }
            };

            // This request is signed with the manager's API key, not Core.Config.SecretKey.
            request.SendRequest(long.Parse(OnyxManager.Instance.GameId), long.Parse(OnyxManager.Instance.User.Profile.UserId), OnyxManager.Instance._apiKey, OnyxManager.Instance.SessionId, OnyxManager.Instance._tokenStr);
        }
    }
}
