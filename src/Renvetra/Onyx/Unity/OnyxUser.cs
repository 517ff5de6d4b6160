using System;
using Renvetra.Onyx.Unity.Object;

namespace Renvetra.Onyx.Unity
{
    /// <summary>
    /// The user of this device; authenticated once a platform login has succeeded.
    /// </summary>
    [Serializable]
    public class OnyxUser
    {
        public bool IsAuthenticated;
        public PlayerProfile Profile;

        public OnyxUser()
        {
            Profile = new PlayerProfile();
        }
    }
}
