using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a GetLeaderboardMessage: the user's rank and score and the rows of one page of
    /// the current period.
    /// </summary>
    public class ServerResponseLeaderboardMessage : ServerResponseMessage
    {
        public long YourRank { get; set; }
        public long YourScore { get; set; }
        public string PeriodId { get; set; }
        public List<LeaderboardData> LeaderboardPageData { get; set; } = new List<LeaderboardData>();
    }
}
