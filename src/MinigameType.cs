/// <summary>
/// The minigame a MiniGameController runs: ablution, prayer or fasting trivia.
/// </summary>
public enum MinigameType
{
    WUDHU,
    SHALAT,
    PUASA
}
