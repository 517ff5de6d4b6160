/*
 * Client-side state for one leaderboard: its identity, the current period, the user's rank and
 * score, and cached pages of rows. LoadData fills the name, icon, period and dates, and LoadPage
 * fetches one page of rows with the user's rank. SendScore submits a score for the stored PeriodId
 * and keeps the returned best score and rank. Every request parses Id with int.Parse, so Id must
 * be a numeric string, and all of them read credentials from OnyxManager.Instance. PeriodId ties
 * the calls together: when LoadPage sees a different period, every cached page is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Renvetra.Onyx.Unity.Object
{
    [Serializable]
    public class LeaderboardObject
    {
        public string Id;
        public string Name;
        public string IconUrl;

        /// <summary>
        /// Null until a load or a submit succeeds, and compared in LoadPage to detect a new cycle.
        /// </summary>
        public string PeriodId;
        /// <summary>
        /// Taken from the response's EndDate.
        /// </summary>
        public DateTime ResetDate;
        public DateTime NextStartDate;

        public long YourRank;
        public long YourScore;

        /// <summary>
        /// The entry at index i holds server page i + 1; pages not yet loaded stay as empty
        /// placeholders.
        /// </summary>
        public List<LeaderboardPage> Pages;

        public LeaderboardObject()
        {
            // Strings start empty, not null, so Name reads as "" before any load; the empty Id
            // must be replaced before any request, or int.Parse throws.
            Id = string.Empty;
            Name = string.Empty;
            IconUrl = string.Empty;
            Pages = new List<LeaderboardPage>();
        }

        public void LoadData(Action<Core.Messages.Responses.ServerResponseMessage> callback)
        {
            OnyxManager om = OnyxManager.Instance;
            Central.Core.Requests.Central.Leaderboard.GetLbDataRequest request = new Central.Core.Requests.Central.Leaderboard.GetLbDataRequest();
            request.OnComplete += delegate (Leaderboard.Core.Messages.Responses.ServerResponseGetLeaderboardData response)
            {
                if (response.ErrorCode == 0)
                {
                    Name = response.LeaderboardName;
                    IconUrl = response.IconUrl;
                    PeriodId = response.PeriodId;
                    // The period's end date is stored as the reset date.
                    ResetDate = response.EndDate;
                    NextStartDate = response.NextStartDate;
                }
                else
                {
                    // fail
                    Debug.LogError(string.Format("Failed to get leaderboard data with id {0}: {1}", Id, response.ErrorCode));
                }

                if (callback != null) { callback(response); }
            };

            // The callback runs for failures too, so callers check ErrorCode before reading Name.
            request.SendRequest(long.Parse(om.GameId), 
                long.Parse(om.User.Profile.UserId), 
                int.Parse(Id), 
                OnyxManager.Instance._apiKey, 
                om.SessionId, 
                om._tokenStr);
        }

        public void LoadPage(int page, Action<Core.Messages.Responses.ServerResponseMessage> callback)
        {
            // Negative page numbers clamp to the first page, so LoadPage(-3) requests server page
            // 1.
            if (page < 0) { page = 0; }

            OnyxManager om = OnyxManager.Instance;
            Central.Core.Requests.Central.Leaderboard.GetLeaderboardRequest request = new Central.Core.Requests.Central.Leaderboard.GetLeaderboardRequest();
            request.OnComplete += delegate (Leaderboard.Core.Messages.Responses.ServerResponseLeaderboardMessage response)
            {
                if (response.ErrorCode == 0)
                {
                    YourRank = response.YourRank;
                    YourScore = response.YourScore;
                    string newPeriodId = response.PeriodId;

                    // On the first successful load PeriodId is null, so any period from the server
                    // differs and the already empty list is cleared. A later change of period
                    // drops the rows from the old cycle.
                    if (PeriodId != newPeriodId)
                    {
                        // this is in a new cycle, clear previous info
                        Pages.Clear();
                    }
                    PeriodId = newPeriodId;

                    // populate pages
                    while (Pages.Count < page + 1)
                    {
                        // Pads with empty pages up to the requested index; with one page cached
                        // and page 3 requested, three are added so Pages[3] exists while pages 1
                        // and 2 stay empty.
                        Pages.Add(new LeaderboardPage());
                    }

                    LeaderboardPage lbPage = Pages[page];
                    if (lbPage.Rows.Count != 0)
                    {
                        // Rows are replaced rather than appended, so reloading the same page does
                        // not duplicate them.
                        lbPage.Rows.Clear();
                    }

                    // populate the page data with rows
                    foreach (Renvetra.Onyx.Leaderboard.Core.Messages.Responses.LeaderboardData lbd in response.LeaderboardPageData)
                    {
                        LeaderboardRow row = new LeaderboardRow();
                        // Only UserId is set on the profile; the other profile fields keep their
                        // defaults.
                        row.Profile = new PlayerProfile();
                        row.Profile.UserId = lbd.UserId.ToString();
                        row.Number = lbd.No;
                        row.Score = lbd.Score;
                        lbPage.Rows.Add(row);
                    }
                }
                else
                {
                    // fail
                    Debug.LogError(string.Format("Failed to get leaderboard data with id {0} of on page {1}: {2}", Id, page, response.ErrorCode));
                }

                if (callback != null) { callback(response); }
            };

            // page + 1 converts the list's 0-based index to the server's 1-based page number, so
            // index 0 asks for page 1.
            request.SendRequest(    long.Parse(om.GameId), 
                                    long.Parse(om.User.Profile.UserId), 
                                    int.Parse(Id), 
                                    page + 1,
                                    OnyxManager.Instance._apiKey, 
                                    om.SessionId, 
                                    om._tokenStr);
        }

        /// <summary>
        /// Submits against the stored PeriodId, which is null unless LoadData, LoadPage or an
        /// earlier submit has set it.
        /// </summary>
        public void SendScore(long score, Action<Core.Messages.Responses.ServerResponseMessage> callback)
        {
            Central.Core.Requests.Central.Leaderboard.SubmitScoreRequest request = new Central.Core.Requests.Central.Leaderboard.SubmitScoreRequest();
            request.OnComplete += delegate (Leaderboard.Core.Messages.Responses.ServerResponseLeaderboardSubmit response) 
            {
                if (response.ErrorCode == 0)
                {
                    YourScore = response.HighScore;
                    YourRank = response.Rank;
                    PeriodId = response.PeriodId;
                }
                else
                {
                    // On failure the score and rank are reset to 0 and PeriodId is kept.
                    YourScore = 0;
                    YourRank = 0;
                }
                if (callback != null) { callback(response); } 
            };
            // Signed with the manager's API key, unlike LeaderboardManager.SendScore.
            request.SendRequest(long.Parse(OnyxManager.Instance.GameId), 
                                long.Parse(OnyxManager.Instance.User.Profile.UserId), 
                                int.Parse(Id), 
                                PeriodId, 
                                OnyxManager.Instance._apiKey, 
                                score, 
                                OnyxManager.Instance.SessionId, 
                                OnyxManager.Instance._tokenStr);
        }
    }

    /// <summary>
    /// One page of rows, kept in the order the server returned them.
    /// </summary>
    [Serializable]
    public class LeaderboardPage
    {
        public List<LeaderboardRow> Rows;

        public LeaderboardPage()
        {
            Rows = new List<LeaderboardRow>();
        }

    }

    [Serializable]
    public class LeaderboardRow
    {
        /// <summary>
        /// Copied from the row's No field.
        /// </summary>
        public long Number;
        public long Score;
        public PlayerProfile Profile;

        public LeaderboardRow()
        {

        }
    }
}
