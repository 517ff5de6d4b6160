/*
 * Holds a card package's ID, mirrors its unlock flag from StaticVars.CardUnlockStatus every frame,
 * and loads or unloads its audio clips, with StaticVars.AudioReady reporting whether loading has
 * finished.
 */
using System.Collections;
using UnityEngine;

public class GameObjectProperty : MonoBehaviour {

    public AudioClip[] audioStorage;

    [Header("Package Unlock Status")]
    public int CardPackageID;
    /// <summary>
    /// Overwritten every Update from StaticVars.CardUnlockStatus, so setting it elsewhere has no
    /// lasting effect.
    /// </summary>
    public bool isUnlocked = false;

    IEnumerator LoadAudiosEnumerator() {

        for (int i = 0; i < audioStorage.Length; i++)
        {

            if (audioStorage[i] != null)
            {

                // LoadAudioData returns a bool, and yielding a plain value waits one frame, so one
                // clip is requested per frame.
                yield return audioStorage[i].LoadAudioData();
            
            }

        }

        // Set only after every clip has been requested; null entries are skipped.
        StaticVars.AudioReady = true;

    }
    
    void Update() {

        // CardPackageID must be 0 to 2, the size of CardUnlockStatus.
        isUnlocked = StaticVars.CardUnlockStatus[CardPackageID];

    }

    public void LoadAudios() {

        StartCoroutine(LoadAudiosEnumerator());

    }

    public void UnloadAudios() {

        for (int i = 0; i < audioStorage.Length; i++)
        {

            if (audioStorage[i] != null)
            {

                audioStorage[i].UnloadAudioData();
            }
        }

        StaticVars.AudioReady = false;

    }

}
