/*
 * A server response to a Facebook login, holding the user's numeric id, Facebook id, email,
 * session id and the ExpiredDt timestamp.
 */
using System;

using Renvetra.Onyx.Core.Messages.Responses;

namespace Renvetra.Onyx.Login.Core.Responses
{
    public class FbLoginResponseMessage : ServerResponseMessage
    {
        public FbLoginResponseMessage()
        {
        }
        public long UserId { get; set; }
        public string FbId { get; set; }
        public string Email { get; set; }
        public string SessionId { get; set; }
        public DateTime ExpiredDt { get; set; }
    }

}
