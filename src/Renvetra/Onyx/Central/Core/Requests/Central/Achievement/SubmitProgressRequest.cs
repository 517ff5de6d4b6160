/*
 * Sends progress for one achievement to the achievement server and returns the server's unlock
 * reply. SendRequest builds and wraps a SubmitProgressMessage and posts it to the achievement
 * server URL plus the submit-progress path. The done event of the HttpRequest routes the raw
 * output through OnRequestDone, which converts it into a ServerResponseAchievementUnlockMessage
 * for OnComplete.
 */
using System;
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
    public class SubmitProgressRequest
    {
        /// <summary>
        /// Called once per completed request with a response that is never null. Only one listener
        /// is set if assigned with =, while += adds more.
        /// </summary>
        public UnityAction<ServerResponseAchievementUnlockMessage> OnComplete;
        private HttpRequest _request;

        public SubmitProgressRequest()
        {
            _request = new HttpRequest();
            _request.OnRequestDone.AddListener(OnRequestDone);
        }

        /// <summary>
        /// achievementId and progress are copied into the message unchanged, with no range check
        /// here.
        /// </summary>
        public void SendRequest(long gameId, long userId, int achievementId, string apiKey, long progress, string sessionId, string token)
        {
            string url = ServerApiUrl.Instance.ServerAchievementUrl + ServerApiUrl.Instance.AchievementSubmitProgress;
            
            SubmitProgressMessage message = new SubmitProgressMessage();
            message.GameId = gameId;
            message.UserId = userId;
            message.AchievementId = achievementId;
            message.ApiKey = apiKey;
            message.Progress = progress;
            message.SessionId = sessionId;
            message.Token = token;
            
            message = MessageHelper.WrapMessage(message) as SubmitProgressMessage;

            _request.DoHttpPostRequest(url, message);
        }

        private void OnRequestDone()
        {
            Debug.Log(_request.Output);
            ServerResponseAchievementUnlockMessage response;

            // On a transport error the code is 9000. If the request succeeded but the body decodes
            // to null, the code is 9001. Otherwise the decoded server reply is passed on as it is.
            if (!_request.IsError)
            {
                response = JsonUtility.Decode<ServerResponseAchievementUnlockMessage>(_request.Output);

                if (response == null)
                {
                    response = new ServerResponseAchievementUnlockMessage();
                    response.ErrorCode = 9001;
                }
            }
            else
            {
                response = new ServerResponseAchievementUnlockMessage();
                response.ErrorCode = 9000;
            }

            if (OnComplete != null)
            {
                OnComplete(response);
            }
        }
    }
}
