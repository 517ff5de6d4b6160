using System.Globalization;

namespace Renvetra.Onyx.Core.Messages
{
    /// <summary>
    /// A message sent on behalf of a signed-in user, carrying the user's session and token.
    /// </summary>
    public class AuthMessage : GameMessage
    {
        public long UserId { get; set; }
        public string SessionId { get; set; }
        public string Token { get; set; }

        /// <summary>
        /// The game content followed by "|UserId|SessionId|Token".
        /// </summary>
        public override string GetConcatenatedContent()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}|{3}", base.GetConcatenatedContent(), UserId, SessionId, Token);
        }
    }
}
