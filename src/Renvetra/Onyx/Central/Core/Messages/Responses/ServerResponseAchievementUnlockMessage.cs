using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a progress submit: the progress the server keeps and whether it unlocked the
    /// achievement.
    /// </summary>
    public class ServerResponseAchievementUnlockMessage : ServerResponseMessage
    {
        public long AchievementId { get; set; }
        public long Progress { get; set; }
        public bool IsUnlocked { get; set; }
    }
}
