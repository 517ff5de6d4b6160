/*
 * Loads the vouchers the user has claimed from the voucher service as a
 * ServerResponseVoucherHistoryMessage, whose MultiData lists each code with its card package and
 * claim time. SendRequest fills a GetVoucherHistoryMessage, wraps it and posts it. OnRequestDone
 * decodes the reply or builds one with an error code, then calls OnComplete.
 */
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Central.Core.Messages;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Central.Core.Requests.Central.Voucher
{
    /// <summary>
    /// Loads the vouchers the user has claimed and reports them through OnComplete.
    /// </summary>
    public class GetVoucherHistoryRequest
    {
        public UnityAction<ServerResponseVoucherHistoryMessage> OnComplete;
        private HttpRequest _request;

        public GetVoucherHistoryRequest()
        {
            _request = new HttpRequest();
            // This is the only place where OnRequestDone is hooked up.
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token)
        {
            string url = ServerApiUrl.Instance.ServerVoucherUrl + ServerApiUrl.Instance.VoucherHistory;

            // The history message adds no fields, so only the game, user and session values are
            // set.
            GetVoucherHistoryMessage message = new GetVoucherHistoryMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;

            message = MessageHelper.WrapMessage(message) as GetVoucherHistoryMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseVoucherHistoryMessage response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<ServerResponseVoucherHistoryMessage>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseVoucherHistoryMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                // An error reply built here keeps MultiData as the empty list from its
                // initialiser, so listeners can loop over it without a null check.
                response = new ServerResponseVoucherHistoryMessage();
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
