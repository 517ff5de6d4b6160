/*
 * Maps the device Escape key onto on-screen back buttons. StaticVars.DisplayedObjectLevel records
 * which UI layer is in front. Each controller is tagged with its layer, and enabling one marks
 * that layer as displayed. On Escape, only the controller for the displayed layer clicks its
 * button, then hands the displayed level to the sub window if one is open, or else to its previous
 * level. SubWindow controllers keep StaticVars.isSubWindowActive matching their active state.
 */
using UnityEngine;
using UnityEngine.UI;

public class EscapeButtonController : MonoBehaviour {

    /// <summary>
    /// This controller's own layer; it is compared with StaticVars.DisplayedObjectLevel to decide
    /// whether this controller owns the Escape press.
    /// </summary>
    public ObjectLevel ObjectLevel;
    /// <summary>
    /// The level made current after this layer's back button is triggered, unless a sub window is
    /// open.
    /// </summary>
    public ObjectLevel PreviousObjectLevel;
    /// <summary>
    /// The level that SetNextObjectLevel makes current.
    /// </summary>
    public ObjectLevel NextObjectLevel;

    public bool UseButton;
    public Button referenceButton;

    public bool UseMultipleButtons;
    public Button[] multiReferenceButtons;


    /// <summary>
    /// In debug mode the controller never writes the shared level or reacts to Escape; it copies
    /// the shared level into ObjectLevel each frame instead.
    /// </summary>
    public bool isDebug = false;

    // The frame whose Escape press a controller has handled; the others skip that press.
    private static int _escapeHandledFrame = -1;

    void OnEnable () {
		// Enabling a layer makes it the displayed one, so the most recently enabled controller
		// takes Escape.
		if (!isDebug) {
            StaticVars.DisplayedObjectLevel = this.ObjectLevel;
        }
	}

    void OnDisable()
    {

        // Update writes true while the sub window is running, so clearing the flag here is what
        // marks the sub window as closed.
        if (ObjectLevel == ObjectLevel.SubWindow)
        {

            StaticVars.isSubWindowActive = false;
        }
    }

    void Start(){


    }
	
	// Update is called once per frame
	void Update () {


        if (!isDebug) {

            
            // The mode selection screen reclaims the displayed level every frame while it is
            // active.
            if (ObjectLevel == ObjectLevel.ModeSelection) {

                StaticVars.DisplayedObjectLevel = this.ObjectLevel;

            }

            if (ObjectLevel == ObjectLevel.SubWindow)
            {

                // Update runs only while the object is active, so this writes true; OnDisable
                // supplies the false.
                StaticVars.isSubWindowActive = gameObject.activeSelf;
            }

            if (Input.GetKeyDown(KeyCode.Escape)) {

                if (UseButton)
                {

                    // Logged by every controller with UseButton, even those that do not handle the
                    // press.
                    MyAnalytics.ReportButton("deviceEscape");

                    // Only the controller whose level is displayed responds, and only once a frame,
                    // so one Escape press closes one layer whatever order the controllers update in.
                    if (ObjectLevel == StaticVars.DisplayedObjectLevel && _escapeHandledFrame != Time.frameCount)
                    {
                        _escapeHandledFrame = Time.frameCount;
                        referenceButton.onClick.Invoke();

                        // After mode selection, the sub window takes over if it is open; otherwise
                        // the main window does.
                        if (ObjectLevel == ObjectLevel.ModeSelection)
                        {

                            if (StaticVars.isSubWindowActive)
                            {

                                StaticVars.DisplayedObjectLevel = ObjectLevel.SubWindow;

                            }
                            else
                            {

                                StaticVars.DisplayedObjectLevel = ObjectLevel.MainWindow;
                            }
                        }
                        else
                        {


                            if (StaticVars.isSubWindowActive)
                            {

                                StaticVars.DisplayedObjectLevel = ObjectLevel.SubWindow;

                            }
                            else
                            {
                                StaticVars.DisplayedObjectLevel = PreviousObjectLevel;
                            }
                        }
                    }

                }

                // This path ignores both the displayed-level check and the once-per-frame guard.
                if (UseMultipleButtons) {

                    TriggerMultipleClick();
                
                }

            }

        } else {

            ObjectLevel = StaticVars.DisplayedObjectLevel;

        }

    }

    /// <summary>
    /// Does the same step as the non-mode-selection Escape branch, so a UI event can call it
    /// directly.
    /// </summary>
    public void SetObjectLevel() {

        if (StaticVars.isSubWindowActive) {

            StaticVars.DisplayedObjectLevel = ObjectLevel.SubWindow;

        } else {
            
            StaticVars.DisplayedObjectLevel = PreviousObjectLevel;

        }

    }

    public void SetNextObjectLevel() {

        StaticVars.DisplayedObjectLevel = NextObjectLevel;

    }

    public void TriggerMultipleClick() {

        for (int i = 0; i < multiReferenceButtons.Length; i++) {

            // Only buttons whose grandparent object is active are clicked; each button therefore
            // needs at least two ancestors.
            if (multiReferenceButtons[i].transform.parent.parent.gameObject.activeSelf) {

                multiReferenceButtons[i].onClick.Invoke();
                // Each clicked button sets the displayed level again, to the same
                // PreviousObjectLevel.
                StaticVars.DisplayedObjectLevel = PreviousObjectLevel;

            }


        }

    }
}
