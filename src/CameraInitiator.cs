using UnityEngine;
using Vuforia;

/// <summary>
/// Sits on the AR camera. Starts the device camera facing the way a minigame asks, stops it when
/// the camera object is disabled, and switches the torch only while the player allows it.
/// </summary>
public class CameraInitiator : MonoBehaviour {

    public bool isInitialized;
    public bool AllowFlashlight;

    /// <summary>
    /// Restarts the device camera in the chosen direction; isInitialized turns true once it runs.
    /// </summary>
    public void SetUseFrontCamera(bool useFront) {
        // The camera is initialised for one direction, so a running one is shut down first.
        StopCamera();

        CameraDevice.CameraDirection direction = useFront ? CameraDevice.CameraDirection.CAMERA_FRONT : CameraDevice.CameraDirection.CAMERA_BACK;
        StaticVars.cameraDirection = useFront ? "front" : "back";

        isInitialized = CameraDevice.Instance.Init(direction) && CameraDevice.Instance.Start();
    }

    /// <summary>
    /// The torch lights only when asked for and allowed; turning it off always goes through.
    /// </summary>
    public void ToggleFlashlight(bool on) {
        CameraDevice.Instance.SetFlashTorchMode(on && AllowFlashlight);
    }

    void OnDisable() {
        StopCamera();
    }

    void StopCamera() {
        if (isInitialized) {
            CameraDevice.Instance.Stop();
            CameraDevice.Instance.Deinit();
            isInitialized = false;
        }
    }
}
