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
        /// Fills the fields with fixed sample values derived from Id and reports success without
        /// any network call.
        /// </summary>
        public void LoadData(Action<bool> callback)
        {
            Name        = string.Format("Ach-{0}", Id);
            Description = string.Format("DescAch-{0}", Id);
            ImageUrl    = "https://images.example/achievement/achievement.png";
            Progress    = 50;
            if (callback != null) { callback(true); }
        }

        /// <summary>
        /// Ignores progress and always reports success.
        /// </summary>
        public void SendProgress(float progress, Action<bool> callback)
        {
            if (callback != null) { callback(true); }
        }
    }
}
