/*
 * A serializable list of LeaderboardObject entries filled by LoadData. Each entry gets only Id,
 * Name and IconUrl; its period, rank, score and pages stay unset until that object's own LoadData
 * or LoadPage runs.
 */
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
        /// Replaces the list with the game's leaderboards from the server; the callback gets true
        /// when the list loaded.
        /// </summary>
        public void LoadData(Action<bool> callback)
        {
            // Clearing first means a failed load leaves the list empty rather than stale.
            Leaderboards.Clear();

            OnyxManager om = OnyxManager.Instance;
            Central.Core.Requests.Central.Leaderboard.GetLeaderboardListRequest request = new Central.Core.Requests.Central.Leaderboard.GetLeaderboardListRequest();
            request.OnComplete += delegate (Leaderboard.Core.Messages.Responses.ServerResponseLeaderboardListMessage response)
            {
                if (response.ErrorCode == 0)
                {
                    foreach (Leaderboard.Core.Messages.Responses.LeaderboardListData data in response.MultiData)
                    {
                        LeaderboardObject lb = new LeaderboardObject();
                        // The id is stored as text, and LeaderboardObject parses it back with
                        // int.Parse for its own requests.
                        lb.Id = data.Id.ToString();
                        lb.Name = data.Name;
                        lb.IconUrl = data.IconUrl;
                        Leaderboards.Add(lb);
                    }
                }

                // The callback gets only a success flag, so the error code is not passed on.
                if (callback != null) { callback(response.ErrorCode == 0); }
            };
            request.SendRequest(long.Parse(om.GameId), long.Parse(om.User.Profile.UserId), om._apiKey, om.SessionId, om._tokenStr);
        }
    }
}
