/*
 * Fetches one page of a leaderboard's current period from the leaderboard service as a
 * ServerResponseLeaderboardMessage. SendRequest fills the page message, with the page number
 * passed through unchanged, then wraps it and posts it. When the HttpRequest completes,
 * OnRequestDone decodes the body or builds an error reply and gives it to OnComplete.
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
    /// Loads one page of a leaderboard's current period and reports it through OnComplete.
    /// </summary>
    public class GetLeaderboardRequest
    {
        public UnityAction<ServerResponseLeaderboardMessage> OnComplete;
        private HttpRequest _request;

        public GetLeaderboardRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, int leaderboardId, int page, string apiKey, string sessionId, string token)
        {
            string url = ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardGetPage;

            GetLeaderboardMessage message = new GetLeaderboardMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.LeaderboardId = leaderboardId;
            // The page number goes to the server as given; no range check is made here.
            message.Page = page;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;

            message = MessageHelper.WrapMessage(message) as GetLeaderboardMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseLeaderboardMessage response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                // A null from Decode is turned into a reply object below, so listeners never
                // receive null.
                response = JsonUtility.Decode<ServerResponseLeaderboardMessage>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseLeaderboardMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseLeaderboardMessage();
                response.ErrorCode = 9000;
            }

            // OnComplete is a single delegate field, so assigning it with = replaces any earlier
            // listener instead of adding one.
            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
