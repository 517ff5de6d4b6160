/// <summary>
/// Stage of a minigame session; answers count only in INGAME.
/// </summary>
public enum MinigamePhase
{
    INTRO,
    INGAME
}
