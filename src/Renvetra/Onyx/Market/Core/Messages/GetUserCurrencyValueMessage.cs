/*
 * An authenticated message that names one currency by CurrencyAliasId and appends it after a pipe
 * to the base content; a null id leaves "base|".
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Market.Core.Messages
{
    public class GetUserCurrencyValueMessage : AuthMessage
    {
        public GetUserCurrencyValueMessage() { }
        public string CurrencyAliasId { get; set; }

        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent() + "|" + CurrencyAliasId;
        }
    }
}
