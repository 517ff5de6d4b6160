using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Disables the mic button while auto-detect is on, except when the MicInput itself is in AUTO
/// mode.
/// </summary>
public class MicInputDisabler : MonoBehaviour {

    public MicInput micInput;
    Button button;

	// Use this for initialization
	void Start () {
        button = GetComponent<Button>();
	}
	
	// Update is called once per frame
	void Update () {
        // It is updated only after start. In AUTO mode the button's state is never changed here.
        if(StaticVars.StartPressed && micInput.DetectionMode != RecordDetectionMode.AUTO)
        {
            button.interactable = !StaticVars.OptionAutoDetect;
        }
	}

}
