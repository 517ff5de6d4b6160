using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    /// <summary>
    /// Asks for every achievement of the game with the user's progress. Adds no fields, so the
    /// content is the base AuthMessage content.
    /// </summary>
    public class GetAchivementMessage : AuthMessage
    {
    }
}
