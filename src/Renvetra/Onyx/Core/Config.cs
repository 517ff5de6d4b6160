namespace Renvetra.Onyx.Core
{
    /// <summary>
    /// Settings shared by every platform request.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Key of the HMAC that MessageHelper.WrapMessage puts on each message; the platform holds
        /// the same key for the game.
        /// </summary>
        public const string SecretKey = "a0c35b7e-onyx-5f1d-9e42";
    }
}
