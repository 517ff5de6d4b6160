/*
 * An authenticated message that asks to spend an amount of one currency, appending the alias and
 * the amount after the base content.
 */
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Market.Core.Messages
{
    public class SpendUserCurrencyMessage : AuthMessage
    {
        public SpendUserCurrencyMessage() { }
        public string CurrencyAliasId { get; set; }
        public long CurrencyValue{ get; set; }

        public override string GetConcatenatedContent()
        {
            // With CurrencyAliasId "coin" and CurrencyValue 50 this yields the base content
            // followed by "|coin|50", and a null alias gives "||50" after the base.
            return base.GetConcatenatedContent() + "|" + CurrencyAliasId + "|" + CurrencyValue;
        }
    }
}
