namespace Renvetra.Onyx.Market.Core.Responses.Data
{
    /// <summary>
    /// A currency amount a pack credits to the buyer.
    /// </summary>
    public class CurrencyGets
    {
        public string CurrencyAliasId { get; set; }
        public long Value { get; set; }
    }
}
