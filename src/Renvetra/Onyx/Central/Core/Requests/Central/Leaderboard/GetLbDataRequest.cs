/*
 * Builds a leaderboard-data message from the caller's ids and session values, posts it to the
 * leaderboard service and turns the reply into a ServerResponseGetLeaderboardData. SendRequest
 * fills the message, wraps it and posts it. The HttpRequest then calls OnRequestDone when the post
 * ends. OnRequestDone decodes the body or makes an error reply, then hands it to OnComplete.
 * OnComplete has to be set before the post ends, or the reply is dropped.
 */
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Leaderboard.Core.Messages;
using Renvetra.Onyx.Leaderboard.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Central.Core.Requests.Central.Leaderboard
{
    /// <summary>
    /// Loads one leaderboard's name, icon and current period and reports them through OnComplete.
    /// </summary>
    public class GetLbDataRequest
    {
        public UnityAction<ServerResponseGetLeaderboardData> OnComplete;
        private HttpRequest _request;

        public GetLbDataRequest()
        {
            _request = new HttpRequest();
            // Subscribing here, once per instance, is what makes every post made by this object
            // end in OnRequestDone.
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, int leaderboardId, string apiKey, string sessionId, string token)
        {
            string url = ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardGetData;

            GetLbDataMessage message = new GetLbDataMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.LeaderboardId = leaderboardId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;

            // The as cast gives the wrapped message back its concrete type; if another type comes
            // back, the cast gives null instead of throwing.
            message = MessageHelper.WrapMessage(message) as GetLbDataMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseGetLeaderboardData response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<ServerResponseGetLeaderboardData>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseGetLeaderboardData();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseGetLeaderboardData();
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
