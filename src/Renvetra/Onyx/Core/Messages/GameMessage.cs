using System.Globalization;

namespace Renvetra.Onyx.Core.Messages
{
    /// <summary>
    /// Base of every platform message: the game, its key and the signature over the content.
    /// </summary>
    public class GameMessage
    {
        public long GameId { get; set; }
        public string ApiKey { get; set; }
        public string Signature { get; set; }

        /// <summary>
        /// The signed content "GameId|ApiKey". Subclasses append their own fields after it.
        /// </summary>
        public virtual string GetConcatenatedContent()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}", GameId, ApiKey);
        }
    }
}
