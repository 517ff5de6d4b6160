/// <summary>
/// Kind of picture card a MyTrackableEventHandler reports when it is scanned.
/// </summary>
public enum TrackableObjectType
{
    ANSWER_CARD_WUDHU,
    ANSWER_CARD_SHALAT,
    TRIVIA_GAME_CARD
}
