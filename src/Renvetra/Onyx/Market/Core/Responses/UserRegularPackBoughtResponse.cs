using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Market.Core.Responses.Data;

namespace Renvetra.Onyx.Market.Core.Responses
{
    /// <summary>
    /// Reply to a pack purchase: the items and currencies the pack gave and the currency paid.
    /// </summary>
    public class UserRegularPackBoughtResponse : ServerResponseMessage
    {
        public string ItemPackId { get; set; }
        public List<ContainedItems> ContainedItem { get; set; } = new List<ContainedItems>();
        public List<CurrencyGets> ContainedCurrencyGet { get; set; } = new List<CurrencyGets>();
        public List<CurrencyPaids> ContainedPaid { get; set; } = new List<CurrencyPaids>();
    }
}
