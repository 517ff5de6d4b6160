namespace TalkingSali.VersionChecker
{
    /// <summary>
    /// Outcome of a version check, raised by VersionManager.OnVersionChecked.
    /// </summary>
    public enum VersionErrorType
    {
        NoError,
        ConnectionError,
        NeedUpdate,
        NewUpdate,
        VersionServerError
    }
}
