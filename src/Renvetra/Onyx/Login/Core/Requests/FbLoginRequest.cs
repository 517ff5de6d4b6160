using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Login.Core.Messages;
using Renvetra.Onyx.Login.Core.Responses;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Login.Core.Requests
{
    /// <summary>
    /// Logs in to the platform with a Facebook account and reports the session through OnComplete.
    /// </summary>
    public class FbLoginRequest
    {
        public UnityAction<FbLoginResponseMessage> OnComplete;
        private HttpRequest _request;

        public FbLoginRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, string apiKey, string fbId, string fbToken)
        {
            string url = ServerApiUrl.Instance.ServerLoginUrl + ServerApiUrl.Instance.LoginFacebook;

            FbLoginMessage message = new FbLoginMessage();
            message.GameId = gameId;
            message.ApiKey = apiKey;
            message.FbId = fbId;
            message.FbToken = fbToken;

            message = MessageHelper.WrapMessage(message) as FbLoginMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            FbLoginResponseMessage response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<FbLoginResponseMessage>(_request.Output);

                if (response == null)
                {
                    response = new FbLoginResponseMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new FbLoginResponseMessage();
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
