/*
 * Fetches achievement data for a game and user. SendRequest fills a message with the ids and
 * credentials, wraps it with MessageHelper and posts it to the achievement server URL plus the
 * get-achievement path. When the HttpRequest finishes, OnRequestDone decodes the JSON reply and
 * passes it to OnComplete. OnComplete must be set before the reply arrives, or the result is
 * dropped.
 */
using UnityEngine;
using UnityEngine.Events;
using Renvetra.Onyx.Core.Messages;
using Renvetra.Onyx.Core.Messages.Responses;
using Renvetra.Onyx.Core.Utils;
using Renvetra.Onyx.Central.Core.Messages;
using Renvetra.Onyx.Central.Core.Messages.Responses;
using Renvetra.Onyx.Unity.Utils;

namespace Renvetra.Onyx.Central.Core.Requests.Central.Achievement
{
    public class GetAchievementRequest
    {
        public UnityAction<ServerResponseAchievementMessage> OnComplete;
        private HttpRequest _request;

        public GetAchievementRequest()
        {
            _request = new HttpRequest();
            // The listener is attached once here, so every completion of this instance's
            // HttpRequest goes through OnRequestDone.
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        public void SendRequest(long gameId, long userId, string apiKey, string sessionId, string token)
        {
            string url = ServerApiUrl.Instance.ServerAchievementUrl + ServerApiUrl.Instance.AchievementGetAchievement;
            
            GetAchivementMessage message = new GetAchivementMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.ApiKey = apiKey;
            message.SessionId = sessionId;
            message.Token = token;
            
            message = MessageHelper.WrapMessage(message) as GetAchivementMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseAchievementMessage response;

            // Every path produces a response object. A transport error gives ErrorCode 9000 and a
            // body that decodes to null gives 9001, so listeners only need to check ErrorCode.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<ServerResponseAchievementMessage>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseAchievementMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseAchievementMessage();
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
