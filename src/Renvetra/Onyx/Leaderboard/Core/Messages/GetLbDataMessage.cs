using System.Globalization;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    public class GetLbDataMessage : AuthMessage
    {
        public int LeaderboardId { get; set; }

        /// <summary>
        /// Appends the leaderboard id after the base fields.
        /// </summary>
        public override string GetConcatenatedContent()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}", base.GetConcatenatedContent(), LeaderboardId);
        }
    }
}
