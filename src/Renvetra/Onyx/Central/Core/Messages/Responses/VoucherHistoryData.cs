using System;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// One claimed voucher and the card package it unlocked.
    /// </summary>
    public class VoucherHistoryData
    {
        public string VoucherCode { get; set; }
        public int CardPackageId { get; set; }
        public DateTime ClaimedDt { get; set; }
    }
}
