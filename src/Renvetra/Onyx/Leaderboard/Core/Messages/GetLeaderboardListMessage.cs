using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Leaderboard.Core.Messages
{
    /// <summary>
    /// Asks for the game's leaderboards. Adds no fields, so the content is the base AuthMessage
    /// content.
    /// </summary>
    public class GetLeaderboardListMessage : AuthMessage
    {
    }
}
