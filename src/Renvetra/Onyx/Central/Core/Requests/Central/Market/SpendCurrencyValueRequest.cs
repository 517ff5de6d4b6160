/*
 * Spends currencyValue units of the currency named by currencyAliasId through the market service
 * and returns the resulting UserCurrencyValueResponse. SendRequest puts the alias and the amount,
 * along with the session values, into a spend message, wraps it and posts it. OnRequestDone,
 * hooked in the constructor, decodes the reply or makes an error one, then hands it to OnComplete.
 */
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Market.Core.Messages;
using Renvetra.Onyx.Market.Core.Responses;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Central.Core.Requests.Central.Market
{
    /// <summary>
    /// Spends an amount of one currency and reports the new balance through OnComplete.
    /// </summary>
    public class SpendCurrencyValueRequest
    {
        public UnityAction<UserCurrencyValueResponse> OnComplete;
        private HttpRequest _request;

        public SpendCurrencyValueRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token, string currencyAliasId, long currencyValue)
        {
            string url = ServerApiUrl.Instance.ServerMarketUrl + ServerApiUrl.Instance.MarketSpendCurrency;

            SpendUserCurrencyMessage message = new SpendUserCurrencyMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;
            message.CurrencyAliasId = currencyAliasId;
            // The amount goes to the server as given; its sign and size are not checked here, so a
            // value of 50 asks to spend 50 units.
            message.CurrencyValue = currencyValue;

            message = MessageHelper.WrapMessage(message) as SpendUserCurrencyMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            UserCurrencyValueResponse response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                // The reply has the same type as GetCurrencyValueRequest's, so one handler can
                // read balances from both.
                response = JsonUtility.Decode<UserCurrencyValueResponse>(_request.Output);

                if (response == null)
                {
                    response = new UserCurrencyValueResponse();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new UserCurrencyValueResponse();
                // A 9000 reply holds no balance from the server, only the default field values.
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
