using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a GetAchivementMessage: every achievement of the game.
    /// </summary>
    public class ServerResponseAchievementMessage : ServerResponseMessage
    {
        public List<AchievementData> MultiData { get; set; } = new List<AchievementData>();
    }
}
