/// <summary>
/// Which volume setting a VolumeMatcher applies to its AudioSource.
/// </summary>
public enum AudioType
{
    MUSIC,
    SOUNDEFFECTS,
    VOICE
}
