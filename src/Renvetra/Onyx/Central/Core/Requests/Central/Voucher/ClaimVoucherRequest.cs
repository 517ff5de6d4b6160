/*
 * Claims a voucher code for the user at the voucher service and reports the result as a
 * ServerResponseMessage. SendRequest builds a ClaimVoucherMessage, whose content string ends with
 * the code, then wraps it and posts it. OnRequestDone runs when the post ends, decodes the body or
 * builds an error reply, and passes it to OnComplete.
 */
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Central.Core.Messages;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Central.Core.Requests.Central.Voucher
{
    /// <summary>
    /// Claims a voucher code for the user and reports the reply through OnComplete.
    /// </summary>
    public class ClaimVoucherRequest
    {
        public UnityAction<ServerResponseMessage> OnComplete;
        private HttpRequest _request;

        public ClaimVoucherRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token, string voucherCode)
        {
            string url = ServerApiUrl.Instance.ServerVoucherUrl + ServerApiUrl.Instance.VoucherClaim;

            ClaimVoucherMessage message = new ClaimVoucherMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;
            // The code is sent as typed; it is neither trimmed nor checked for being empty here.
            message.VoucherCode = voucherCode;

            message = MessageHelper.WrapMessage(message) as ClaimVoucherMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseMessage response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                // The claim reply is read as the base type, so the card package a code unlocked
                // has to be read from GetVoucherHistoryRequest's reply.
                response = JsonUtility.Decode<ServerResponseMessage>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseMessage();
                response.ErrorCode = 9000;
            }

            // Without a listener, the post has still been sent; only the reply is lost.
            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
