using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    /// <summary>
    /// Asks for the vouchers the user has claimed. Adds no fields, so the content is the base
    /// AuthMessage content.
    /// </summary>
    public class GetVoucherHistoryMessage : AuthMessage
    {
    }
}
