namespace Renvetra.Onyx.Market.Core.Responses.Data
{
    /// <summary>
    /// An item in a pack and how many of it the pack holds.
    /// </summary>
    public class ContainedItems
    {
        public string ItemId { get; set; }
        public int Qty { get; set; }
    }
}
