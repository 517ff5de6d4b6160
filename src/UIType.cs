/// <summary>
/// Picks which animation a UIAnimator plays on its panel.
/// </summary>
public enum UIType
{
    UiWindowsAnimation,
    ScoreTextAnimation,
    EndgamePopupAnimation,
    EndgameScoreAnimation,
    MinigameExitPopup,
    EndlessFade,
    EndlessFadeInOut,
    EndlessRotate
}
