using UnityEngine;

/// <summary>
/// The mic recorder's settings; MicInputDisabler reads DetectionMode to leave the mic button alone
/// in AUTO mode.
/// </summary>
public class MicInput : MonoBehaviour {

    public RecordDetectionMode DetectionMode;

}
