/*
 * A server response holding one currency's id and its value, returned by both the get-currency and
 * spend-currency requests.
 */
using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Market.Core.Responses
{
    public class UserCurrencyValueResponse : ServerResponseMessage
    {
        public UserCurrencyValueResponse() { }
        public string CurrencyId { get; set; }
        public long NewCurrencyValue { get; set; }
    }
}
