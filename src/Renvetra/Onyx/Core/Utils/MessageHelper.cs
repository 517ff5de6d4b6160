using System;
using System.Security.Cryptography;
using System.Text;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Core.Utils
{
    /// <summary>
    /// Signs messages before they are posted to the platform.
    /// </summary>
    public static class MessageHelper
    {
        /// <summary>
        /// Puts the lowercase hex HMAC-SHA256 of the message content, keyed with Config.SecretKey,
        /// into Signature and returns the same message.
        /// </summary>
        public static GameMessage WrapMessage(GameMessage message)
        {
            using (HMACSHA256 hmac = new HMACSHA256(Encoding.UTF8.GetBytes(Config.SecretKey)))
            {
                byte[] hash = hmac.ComputeHash(Encoding.UTF8.GetBytes(message.GetConcatenatedContent()));
                message.Signature = Convert.ToHexStringLower(hash);
            }

            return message;
        }
    }
}
