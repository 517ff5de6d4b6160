namespace Renvetra.Onyx.Leaderboard.Core.Messages.Responses
{
    /// <summary>
    /// One leaderboard of the game.
    /// </summary>
    public class LeaderboardListData
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string IconUrl { get; set; }
    }
}
