/*
 * Sets an AudioSource's volume each frame from the setting chosen by audioType, starting two
 * seconds after StaticVars.StartPressed is seen.
 */
using UnityEngine;
using System.Collections;
[RequireComponent(typeof(AudioSource))]
public class VolumeMatcher : MonoBehaviour {
	public AudioType audioType;
	private AudioSource audioSource;
	/// <summary>
	/// Once StartSync sets it, nothing clears it, so syncing runs every later frame.
	/// </summary>
	private bool allow;
	private IEnumerator StartSync() {
		yield return new WaitForSeconds (2.0f);
		allow = true;
	}

	// Use this for initialization
	void Start () {
		audioSource = GetComponent<AudioSource>();
	}

	// Update is called once per frame
	void Update () {
		if (StaticVars.StartPressed) {
			StartCoroutine (StartSync());
		}
		if (allow) {
			if (audioType == AudioType.MUSIC) {
				// The 100f divisor maps a setting of 50 to volume 0.5.
				audioSource.volume = StaticVars.MusicVolume / 100f;
			}
			if (audioType == AudioType.SOUNDEFFECTS) {
				audioSource.volume = StaticVars.SoundVolume / 100f;
			}
			if (audioType == AudioType.VOICE) {
				if (StaticVars.GameIsOn) {
					audioSource.volume = StaticVars.OptionSoundVolume / 100f;
				} else {
					audioSource.volume = StaticVars.SoundVolume / 100f;
				}
				
			}
		}
	}

}
