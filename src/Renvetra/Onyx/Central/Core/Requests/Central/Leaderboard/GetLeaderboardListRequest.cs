/*
 * Asks the leaderboard service for the game's leaderboards and delivers the reply as a
 * ServerResponseLeaderboardListMessage. SendRequest builds the list message from the game, user
 * and session values, wraps it and posts it. OnRequestDone runs when the HttpRequest finishes. It
 * always produces a reply object, either decoded or built with an error code, and then passes it
 * to OnComplete.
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
    /// Loads the game's leaderboards and reports the list through OnComplete.
    /// </summary>
    public class GetLeaderboardListRequest
    {
        public UnityAction<ServerResponseLeaderboardListMessage> OnComplete;
        private HttpRequest _request;

        public GetLeaderboardListRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token)
        {
            // The list endpoint takes no leaderboard id, so only the game, user and session fields
            // are set below.
            string url = ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardList;

            GetLeaderboardListMessage message = new GetLeaderboardListMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;

            // WrapMessage's result is cast back with as, which yields null rather than an
            // exception on a type mismatch.
            message = MessageHelper.WrapMessage(message) as GetLeaderboardListMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseLeaderboardListMessage response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<ServerResponseLeaderboardListMessage>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseLeaderboardListMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseLeaderboardListMessage();
                response.ErrorCode = 9000;
            }

            // With no listener set, the reply, even an error one, is discarded after it is logged.
            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
