namespace Renvetra.Onyx.Core.Messages.Responses
{
    /// <summary>
    /// Base of every platform reply. ErrorCode 0 means success; 9000 and 9001 are set by the
    /// requests for a transport failure and an unreadable body.
    /// </summary>
    public class ServerResponseMessage
    {
        public int ErrorCode { get; set; }
    }
}
