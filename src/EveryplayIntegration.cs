/*
 * Records gameplay video with the Everyplay plugin, captures a thumbnail for preview, and copies
 * the recording to a public Android folder. Start sizes the thumbnail texture to the screen,
 * initializes Everyplay and hooks its events, then picks the session cache path and a gallery
 * path. StartRecording begins recording and takes a thumbnail a second later. StopRecording wraps
 * that texture in a sprite and opens the after-record screen, whose StaticVars flags
 * CloseAfterRecordScreen reverses. CopyVideoToDcim and PlayLastRecording both take the first .mp4
 * found under the session folder.
 */
using System.IO;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class EveryplayIntegration : MonoBehaviour
{
    public GameObject RecButton;
    public GameObject AfterRecordScreen;
	public Image recordThumbnail;

	private Texture2D thumbnailTex;
	private Sprite mySprite;

	/// <summary>
	/// The subfolder created inside the chosen public directory.
	/// </summary>
	public string AlbumName = "Camera";
	/// <summary>
	/// The prefix of each copied video's file name, before the timestamp.
	/// </summary>
	public string fileName = "game_capturing-";

	/// <summary>
	/// Set in Start, since Screen cannot be read while the component is constructed; the height
	/// follows the screen's aspect ratio.
	/// </summary>
	private int thumbnailWidth;
    private int thumbnailHeight;


	private string _dcimPath;
    private string _sessionPath;
	
    void Start()
    {
        thumbnailWidth = Screen.width;
        // For example, on a 1080×1920 screen the aspect is about 1.778, so the height is 1080 ×
        // 1.778 ≈ 1920, the full screen.
        float aspect = (float)Screen.height / Screen.width;
        thumbnailHeight = Mathf.RoundToInt(thumbnailWidth * aspect);

        // RGBA32 with no mipmaps; the sprite made in StopRecording covers this whole texture.
        thumbnailTex = new Texture2D(thumbnailWidth, thumbnailHeight, TextureFormat.RGBA32, false);
        thumbnailTex.wrapMode = TextureWrapMode.Clamp;

        Everyplay.Initialize();
		
        // The record button is visible only while Everyplay reports that it is ready.
        Everyplay.ReadyForRecording += (ready) => {
            RecButton.SetActive(ready);
        };

        Everyplay.RecordingStarted += () => {
        };

        Everyplay.RecordingStopped += () => {
            // There's always a possibility that recording fails. This means that even if there's no
            // recording file available, it's imperative that the coroutine gets stopped.
            StopAllCoroutines();
        };

        // Tell Everyplay which texture to update with thumbnail image
        Everyplay.SetThumbnailTargetTexture(thumbnailTex);

        // Set callback for when thumbnail texture is finished
        // This happens after a call to Everyplay.TakeThumbnail()
        Everyplay.ThumbnailTextureReady += (texture, portrait) => {

        };

        string tempBaseDir = new DirectoryInfo(Application.temporaryCachePath).FullName;
        // CopyVideoToDcim and PlayLastRecording search this folder, including its subfolders, for
        // .mp4 files.
        _sessionPath = tempBaseDir + "/sessions";
        
		// Null when no public directory works; CopyVideoToDcim then copies nothing.
		_dcimPath = ValidExternalStoragePath(AlbumName);
    }

    /// <summary>
    /// Deletes each subdirectory of the session folder recursively. GetDirectories returns full
    /// paths, so Path.Combine yields each path unchanged.
    /// </summary>
    private void CleanupCacheDir()
    {
        string[] dirs = Directory.GetDirectories(_sessionPath);
        if (dirs.Length > 0)
        {
            foreach (string dir in dirs)
            {
                Directory.Delete(Path.Combine(_sessionPath, dir), true);
            }
        }
    }

    public void CopyVideoToDcim() {
		
        // Index 2 counts a save request; it is reported before any check, even when nothing ends
        // up copied.
        MyAnalytics.ReportRecordingUsage(2);

        if (_dcimPath == null)
        {
            return;
        }

        if (!Directory.Exists(_dcimPath))
        {
            Directory.CreateDirectory(_dcimPath);
        }

        // With no session folder, no subfolder or no .mp4 file, the copy stops quietly.
        if (!Directory.Exists(_sessionPath))
        {
            return;
        }

        string[] dirs = Directory.GetDirectories(_sessionPath);
        if (dirs.Length < 1)
        {
            return;
        }

        // We assume the video file is always the first file in
        // the lexicographically ordered list of files
        string[] mp4s = Directory.GetFiles(_sessionPath, "*.mp4", SearchOption.AllDirectories);
        if (mp4s.Length < 1)
        {
            return;
        }

        string sourceFilename = mp4s[0];
        // The timestamp is day, month, two-digit year, then 12-hour hour, minutes, seconds and
        // milliseconds. File.Copy throws if the destination already exists.
        string destinationFilename = Path.Combine(_dcimPath, fileName + System.DateTime.Now.ToString("ddMMyy-hhmmss.fff") + ".mp4");
		
        File.Copy(sourceFilename, destinationFilename);
    }

    /// <summary>
    /// Tries four Android public directory types in order and returns the first one in which the
    /// album subfolder can be created. It returns null when none works. It goes through
    /// AndroidJavaClass, so it needs the Android player.
    /// </summary>
    private string ValidExternalStoragePath(string albumName)
    {
        string[] dirTypes = {
            "DIRECTORY_DCIM",
            "DIRECTORY_PICTURES",
            "DIRECTORY_DOCUMENTS",
            "DIRECTORY_DOWNLOADS"
        };
        using (var env = new AndroidJavaClass("android.os.Environment"))
        {
            for (int i = 0; i < dirTypes.Length; i++) {
                // GetStatic reads the Environment constant named by the string, which is then
                // passed to getExternalStoragePublicDirectory.
                AndroidJavaObject directory = env.CallStatic<AndroidJavaObject>("getExternalStoragePublicDirectory", env.GetStatic<string>(dirTypes[i]));
                string path = directory.Call<string>("getAbsolutePath");
                directory.Dispose();

                if (string.IsNullOrEmpty(path)) {
                    continue;
                }
                path = Path.Combine(path, albumName);

                try {
                    // CreateDirectory also succeeds when the folder already exists; a failure
                    // moves on to the next directory type.
                    Directory.CreateDirectory(path);
                } catch {
                    continue;
                }

                env.Dispose();
                
                return path;
            }
        }
        return null;
    }

    #region Camera Recorder Trigger
    public void StartRecording()
    {
        // Index 1 records a video recording in analytics.
        MyAnalytics.ReportRecordingUsage(1);

        Everyplay.StartRecording();

        
		
		// Clears the previous thumbnail so an old preview does not stay up while recording.
		recordThumbnail.sprite = null;

        // A stop within a second triggers StopAllCoroutines, which cancels this pending thumbnail.
        StartCoroutine(TakeThumbnail());
    }

    public void StopRecording()
    {
        Everyplay.StopRecording();
		
		//need to convert texture2d to sprite first
		mySprite = Sprite.Create(thumbnailTex,  new Rect(0,0,thumbnailWidth,thumbnailHeight), Vector2.zero);
		recordThumbnail.sprite = mySprite;

        InitiateAfterRecordScreen();

    }


    public void PlayLastRecording()
    {
        string[] files = System.IO.Directory.GetFiles(_sessionPath, "*.mp4", SearchOption.AllDirectories);
        if (files.Length < 1)
        {
            return;
        }
        string filename = files[0];
        // Plays the file full screen over a black background, with full controls and aspect-fill
        // scaling.
        Handheld.PlayFullScreenMovie(filename, Color.black, FullScreenMovieControlMode.Full, FullScreenMovieScalingMode.AspectFill);
    }
    #endregion


    #region Record Window Stuffs
    public void InitiateAfterRecordScreen() {

        // These flags switch the app into the post-recording state: touch on the model is
        // disabled, Escape does not quit, and the game counts as running.
        StaticVars.ShowWindowAfterRecord = true;

        StaticVars.DisableModelTouch = true;

        StaticVars.QuitOnEscape = false;

        StaticVars.GameIsOn = true;

        // Resets the scale so the screen is visible at normal size when it is shown.
        AfterRecordScreen.transform.localScale = Vector3.one;

		AfterRecordScreen.SetActive (true);

    }

	public void CloseAfterRecordScreen() {

        // Restores each flag that InitiateAfterRecordScreen set.
        StaticVars.GameIsOn = false;

        StaticVars.QuitOnEscape = true;

        StaticVars.ShowWindowAfterRecord = false;

        StaticVars.DisableModelTouch = false;

		AfterRecordScreen.SetActive (false);
	}

	IEnumerator TakeThumbnail() {
		
        // The one-second delay gives the recording time to produce frames before the thumbnail is
        // requested.
        yield return new WaitForSeconds(1.0f);

        Everyplay.TakeThumbnail();
    }
	#endregion
}
