using UnityEngine;

/// <summary>
/// Turns its transform about y while the mouse is dragged horizontally, as long as AllowRotation
/// is set; ResetPosition restores the rotation it started with.
/// </summary>
public class CameraRotator : MonoBehaviour {

    public bool AllowRotation;

    /// <summary>
    /// Degrees turned per pixel of horizontal mouse movement.
    /// </summary>
    public float RotationSpeed = 0.2f;

    private Quaternion _startRotation;
    private float _lastMouseX;

    // Taken in Awake, which runs when the object is activated: MiniGameController activates the
    // rig and calls ResetPosition in the same frame, before Start would have run.
    void Awake () {
        _startRotation = transform.localRotation;
    }

    void Update () {
        // The last position is taken on the press, so a drag starts from where the finger went
        // down and not from where the previous drag ended.
        if (Input.GetMouseButtonDown(0)) {
            _lastMouseX = Input.mousePosition.x;
        }

        if (AllowRotation && Input.GetMouseButton(0)) {
            float deltaX = Input.mousePosition.x - _lastMouseX;
            transform.Rotate(Vector3.up, deltaX * RotationSpeed, Space.Self);
        }

        _lastMouseX = Input.mousePosition.x;
    }

    public void ResetPosition () {
        transform.localRotation = _startRotation;
    }
}
