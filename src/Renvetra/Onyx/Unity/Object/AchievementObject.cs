using System;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
    [Serializable]
    public class AchievementObject
    {
        public string Id;
        public string Name;
        public string Description;
        public string ImageUrl;
        public long Progress;

        public AchievementObject()
        {

        }

        /// <summary>
        /// Loads the user's achievements from the server and fills the fields from the one whose id
        /// is Id. Reports false when the request fails or no achievement has that id.
        /// </summary>
        public void LoadData(Action<bool> callback)
        {
            OnyxManager om = OnyxManager.Instance;
            Central.Core.Requests.Central.Achievement.GetAchievementRequest request = new Central.Core.Requests.Central.Achievement.GetAchievementRequest();
            request.OnComplete += delegate (Central.Core.Messages.Responses.ServerResponseAchievementMessage response)
            {
                bool found = false;
                if (response.ErrorCode == 0)
                {
                    foreach (Central.Core.Messages.Responses.AchievementData ach in response.MultiData)
                    {
                        if ("" + ach.Id == Id)
                        {
                            Name        = ach.Name;
                            Description = ach.Description;
                            ImageUrl    = ach.ImageUrl;
                            Progress    = ach.Progress;
                            found = true;
                        }
                    }
                }
                if (callback != null) { callback(found); }
            };
            request.SendRequest(long.Parse(om.GameId), long.Parse(om.User.Profile.UserId), om._apiKey, om.SessionId, om._tokenStr);
        }

        /// <summary>
        /// Submits progress for this achievement; the callback gets true when the server accepted
        /// it.
        /// </summary>
        public void SendProgress(float progress, Action<bool> callback)
        {
            OnyxManager.Instance.Achievement.SendProgress(Id, (long)progress, delegate (Core.Messages.Responses.ServerResponseMessage response)
            {
                if (callback != null) { callback(response.ErrorCode == 0); }
            });
        }
    }
}
