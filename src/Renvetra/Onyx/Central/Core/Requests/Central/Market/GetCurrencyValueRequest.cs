/*
 * Asks the market service for the user's balance of the currency named by currencyAliasId and
 * hands back a UserCurrencyValueResponse. SendRequest fills the currency message, wraps it and
 * posts it. The HttpRequest's done event, hooked in the constructor, runs OnRequestDone.
 * OnRequestDone decodes the body or makes an error reply and calls OnComplete with it.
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
    /// Reads the user's balance of one currency and reports the reply through OnComplete.
    /// </summary>
    public class GetCurrencyValueRequest
    {
        public UnityAction<UserCurrencyValueResponse> OnComplete;
        private HttpRequest _request;

        public GetCurrencyValueRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token, string currencyAliasId)
        {
            string url = ServerApiUrl.Instance.ServerMarketUrl + ServerApiUrl.Instance.MarketGetCurrency;

            GetUserCurrencyValueMessage message = new GetUserCurrencyValueMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;
            // The currency is picked by its alias string, not by a numeric id.
            message.CurrencyAliasId = currencyAliasId;

            // The as cast gives null, not an exception, if WrapMessage returns another type.
            message = MessageHelper.WrapMessage(message) as GetUserCurrencyValueMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            // The raw body is logged before any check, so error bodies also show in the console.
            Debug.Log(_request.Output);
            UserCurrencyValueResponse response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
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
                response.ErrorCode = 9000;
            }

            // Every path above leaves response set, so a listener never gets null.
            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
