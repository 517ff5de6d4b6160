using System.Globalization;
using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Market.Core.Messages
{
    public class BuyRegularPackMessage : AuthMessage
    {
        public string ItemPackId { get; set; }
        public int PriceIndex { get; set; }

        /// <summary>
        /// The order is base, pack id, price index.
        /// </summary>
        public override string GetConcatenatedContent()
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}|{1}|{2}", base.GetConcatenatedContent(), ItemPackId, PriceIndex);
        }
    }
}
