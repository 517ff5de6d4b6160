/*
 * A game message that carries a Facebook id and token and appends both to the base content as
 * pipe-separated fields, for example "base|id|token".
 */
namespace Renvetra.Onyx.Login.Core.Messages
{
    public class FbLoginMessage : Renvetra.Onyx.Core.Messages.GameMessage
    {
        public FbLoginMessage()
        {
        }
        public string FbId { get; set; }
        public string FbToken { get; set; }
        public override string GetConcatenatedContent()
        {
        return string.Format("{0}|{1}|{2}", base.GetConcatenatedContent(), FbId, FbToken);
        }
    }

}
