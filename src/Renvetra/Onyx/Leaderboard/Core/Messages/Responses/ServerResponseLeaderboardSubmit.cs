using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a score submit: the user's high score and rank in the period.
    /// </summary>
    public class ServerResponseLeaderboardSubmit : ServerResponseMessage
    {
        public long HighScore { get; set; }
        public long Rank { get; set; }
        public string PeriodId { get; set; }
    }
}
