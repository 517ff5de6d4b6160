using Renvetra.Onyx.Core.Messages;

namespace Renvetra.Onyx.Central.Core.Messages
{
    public class ClaimVoucherMessage : AuthMessage
    {
        public string VoucherCode { get; set; }

        /// <summary>
        /// Appends the voucher code after the base fields.
        /// </summary>
        public override string GetConcatenatedContent()
        {
            return base.GetConcatenatedContent() + "|" + VoucherCode;
        }
    }
}
