namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// One achievement of the game with the user's progress on it.
    /// </summary>
    public class AchievementData
    {
        public long Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string ImageUrl { get; set; }
        public long Progress { get; set; }
    }
}
