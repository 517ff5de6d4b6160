/*
 * Buys a regular item pack through the market server. SendRequest puts the user's ids, session
 * data, pack id and price index into a BuyRegularPackMessage, wraps it and posts it to the market
 * server URL plus the buy-regular-pack path. OnRequestDone then turns the HTTP result into a
 * UserRegularPackBoughtResponse and hands it to OnComplete.
 */
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Market.Core.Messages;
using Renvetra.Onyx.Market.Core.Responses;
using Renvetra.Onyx.Unity.Object;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Central.Core.Requests.Central.Market
{
    public class BuyRegularPackRequest
    {
        public UnityAction<UserRegularPackBoughtResponse> OnComplete;
        private HttpRequest _request;

        public BuyRegularPackRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        /// <summary>
        /// packId is sent as ItemPackId and priceIndex as PriceIndex, both unchecked. The parameter
        /// order here differs from the achievement requests, with apiKey after token.
        /// </summary>
        public void SendRequest(long gameId, long userId, string sessionId, string token, string apiKey, string packId, int priceIndex)
        {
            string url = ServerApiUrl.Instance.ServerMarketUrl + ServerApiUrl.Instance.MarketBuyRegularPack;
            BuyRegularPackMessage message = new BuyRegularPackMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.SessionId = sessionId;
            message.ApiKey = apiKey;
            message.Token = token;
            message.ItemPackId = packId;
            message.PriceIndex = priceIndex;
            message = MessageHelper.WrapMessage(message) as BuyRegularPackMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            UserRegularPackBoughtResponse response;

            // The fallbacks match the other request classes: 9000 for a transport error and 9001
            // for a body that decodes to null. A successful decode is passed on unchanged,
            // whatever its ErrorCode.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<UserRegularPackBoughtResponse>(_request.Output);

                if (response == null)
                {
                    response = new UserRegularPackBoughtResponse();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new UserRegularPackBoughtResponse();
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
