using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
    [Serializable]
    public class LeaderboardCollection
    {
        public List<LeaderboardObject> Leaderboards;

        public LeaderboardCollection()
        {
            Leaderboards = new List<LeaderboardObject>();
        }

        /// <summary>
        /// Replaces the list with two fixed sample entries that both have Id "0", so ids are not
        /// unique here.
        /// </summary>
        public void LoadData(Action<bool> callback)
        {
            Leaderboards.Clear();

            LeaderboardObject lb = new LeaderboardObject();
            lb.Id = "0";
            lb.Name = "LeaderboardObject num 1";
            lb.IconUrl = string.Empty;
            Leaderboards.Add(lb);

            lb = new LeaderboardObject();
            lb.Id = "0";
            lb.Name = "LeaderboardObject num 2";
            lb.IconUrl = string.Empty;
            Leaderboards.Add(lb);

            if (callback != null) { callback(true); }
        }
    }
}
