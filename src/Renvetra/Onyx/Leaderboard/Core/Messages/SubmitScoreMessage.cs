using System.Globalization;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class SubmitScoreMessage : AuthMessage
    {
        public int LeaderboardId { get; set; }
        public string PeriodId { get; set; }
        public long Score { get; set; }

        /// <summary>
        /// The order is base, leaderboard id, period id, score.
        /// </summary>
        public override string GetConcatenatedContent()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", base.GetConcatenatedContent(), LeaderboardId, PeriodId, Score);
        }
    }
}
