namespace Renvetra.Onyx.Market.Core.Responses.Data
{
    /// <summary>
    /// A currency amount paid for a pack.
    /// </summary>
    public class CurrencyPaids
    {
        public string CurrencyAliasId { get; set; }
        public long Value { get; set; }
    }
}
