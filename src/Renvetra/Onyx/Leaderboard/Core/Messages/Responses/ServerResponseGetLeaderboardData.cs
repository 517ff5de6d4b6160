using System;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a GetLbDataMessage: the board's name and icon and its current period.
    /// </summary>
    public class ServerResponseGetLeaderboardData : ServerResponseMessage
    {
        public string LeaderboardName { get; set; }
        public string IconUrl { get; set; }
        public string PeriodId { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime NextStartDate { get; set; }
    }
}
