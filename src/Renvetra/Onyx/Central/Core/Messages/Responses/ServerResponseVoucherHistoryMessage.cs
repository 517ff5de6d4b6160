using System.Collections.Generic;
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Central.Core.Messages.Responses
{
    /// <summary>
    /// Reply to a GetVoucherHistoryMessage: every voucher the user has claimed.
    /// </summary>
    public class ServerResponseVoucherHistoryMessage : ServerResponseMessage
    {
        public List<VoucherHistoryData> MultiData { get; set; } = new List<VoucherHistoryData>();
    }
}
