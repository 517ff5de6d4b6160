using UnityEngine;
using Vuforia;

/// <summary>
/// Sits on each picture card's image target. When the card is found it hands its answer to the
/// MiniGameController, but only while that minigame is running.
/// </summary>
public class MyTrackableEventHandler : MonoBehaviour, ITrackableEventHandler {

    public MiniGameController MiniGameController;
    public TrackableObjectType CardType;
    public int AnswerId;

    [Header("Answer Presentation")]
    public bool PlaySound;
    public int AudioIndex;
    public float Delay = 4;
    public float LockDuration = 1.5f;
    public float AnimDelay;
    public string TriviaLabel = " ";
    public bool DialogBoxOnTop;

    private TrackableBehaviour _trackableBehaviour;

    void Start () {
        _trackableBehaviour = GetComponent<TrackableBehaviour>();
        if (_trackableBehaviour != null) {
            _trackableBehaviour.RegisterTrackableEventHandler(this);
        }
    }

    public void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus) {
        bool isFound = newStatus == TrackableBehaviour.Status.DETECTED ||
                       newStatus == TrackableBehaviour.Status.TRACKED ||
                       newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED;

        // Cards stay registered between sessions, so a scan outside a running minigame is ignored.
        if (isFound && MiniGameController != null && MiniGameController.gameObject.activeInHierarchy) {
            if (CardType == TrackableObjectType.TRIVIA_GAME_CARD) {
                MiniGameController.PlayTrivia(AnswerId, PlaySound, AudioIndex, Delay, LockDuration, AnimDelay, TriviaLabel, DialogBoxOnTop);
            } else {
                MiniGameController.AnswerQuestion(CardType, AnswerId, PlaySound, AudioIndex, Delay, LockDuration, AnimDelay, DialogBoxOnTop);
            }
        }
    }
}
