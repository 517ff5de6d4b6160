/// <summary>
/// Whether a MicInput starts recording on detected voice or on a button press.
/// </summary>
public enum RecordDetectionMode
{
    AUTO,
    MANUAL
}
