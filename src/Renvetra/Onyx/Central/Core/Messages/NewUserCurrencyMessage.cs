/*
 * An authenticated message with no fields of its own, so its concatenated content is exactly what
 * AuthMessage produces.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class NewUserCurrencyMessage : AuthMessage
    {
        public NewUserCurrencyMessage() { }
    
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent();
        }
    }
}
