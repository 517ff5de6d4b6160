using System;

namespace Renvetra.Onyx.Unity.Object
{
    /// <summary>
    /// A player as the platform knows them; UserId is the platform's numeric id as text.
    /// </summary>
    [Serializable]
    public class PlayerProfile
    {
        public string UserId;
    }
}
