namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>
    /// One row of a leaderboard page: the user, their place and their score.
    /// </summary>
    public class LeaderboardData
    {
        public long UserId { get; set; }
        public long No { get; set; }
        public long Score { get; set; }
    }
}
