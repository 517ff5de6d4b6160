/*
 * Shows the frame rate on the attached UI Text, recomputing it every frame from the last frame's
 * duration but refreshing the text only about every half second.
 */
using System;
using UnityEngine;
[RequireComponent(typeof(UnityEngine.UI.Text))]
public class FPSCounter : MonoBehaviour {
    UnityEngine.UI.Text textObject = null;
    double currentFps;
    float tick = 0.5f;

    void Start () {
		textObject = this.GetComponent<UnityEngine.UI.Text> ();
	}

	void Update () {
        currentFps = Math.Round(1.0f / Time.deltaTime, 2);
        if (tick > 0)
        {
            tick -= Time.deltaTime;
        }
        if (tick < 0)
        {
            tick = 0;
        }
        if(tick == 0)
        {
            tick = 0.5f;
            textObject.text = "[Release] FPS: " + currentFps;
        }
	}
}
