/*
 * Sends a score for one leaderboard period to the leaderboard service and returns the server's
 * verdict as a ServerResponseLeaderboardSubmit. SendRequest puts the score, the period id, the
 * leaderboard and the session values into a submit message, wraps it and posts it. OnRequestDone,
 * subscribed in the constructor, decodes the body or builds an error reply and passes it to
 * OnComplete.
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
    /// Submits a score to a leaderboard period and reports the high score and rank through
    /// OnComplete.
    /// </summary>
    public class SubmitScoreRequest
    {
        public UnityAction<ServerResponseLeaderboardSubmit> OnComplete;
        private HttpRequest _request;

        public SubmitScoreRequest()
        {
            _request = new HttpRequest();
            // Without this subscription, a finished post would never reach OnComplete.
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        /// <summary>
        /// periodId is passed as a string; the current period of a leaderboard is what
        /// GetLbDataRequest loads.
        /// </summary>
        public void SendRequest(long gameId, long userId, int leaderboardId, string periodId, string apiKey, long score, string sessionId, string token)
        {
            string url = ServerApiUrl.Instance.ServerLeaderboardUrl + ServerApiUrl.Instance.LeaderboardSubmitScore;

            SubmitScoreMessage message = new SubmitScoreMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.LeaderboardId = leaderboardId;
            message.PeriodId = periodId;
            message.ApiKey = apiKey;
            message.Score = score;
            message.SessionId = sessionId;
            message.Token = token;

            message = MessageHelper.WrapMessage(message) as SubmitScoreMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseLeaderboardSubmit response;

            // 9001 marks a body that did not decode, 9000 a transport error.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<ServerResponseLeaderboardSubmit>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseLeaderboardSubmit();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseLeaderboardSubmit();
                // A transport failure is reported with no high score or rank, so listeners should
                // read ErrorCode before the other fields.
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
