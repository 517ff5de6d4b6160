using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a GetLeaderboardListMessage: every leaderboard of the game.
    /// </summary>
    public class ServerResponseLeaderboardListMessage : ServerResponseMessage
    {
        public List<LeaderboardListData> MultiData { get; set; } = new List<LeaderboardListData>();
    }
}
