using System.Globalization;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class GetLeaderboardMessage : AuthMessage
    {
        public int LeaderboardId { get; set; }
        public int Page { get; set; }

        /// <summary>
        /// The order is base, leaderboard id, page. Page is 1-based.
        /// </summary>
        public override string GetConcatenatedContent()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", base.GetConcatenatedContent(), LeaderboardId, Page);
        }
    }
}
