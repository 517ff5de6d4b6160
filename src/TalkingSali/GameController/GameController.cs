/*
 * Drives the main menu scene: Start loads saved settings, begins a version check and launches
 * Initialize, which preloads audio, plays startup music and may log in. EnterGame fades the music
 * and plays the intro, and StartGameCoroutine later marks the game as started. The window toggles
 * share one pattern: the window's state before toggling decides whether camera rotation, auto
 * voice detection, model touch and escape-to-quit are turned off or back on, and whether menu
 * music plays. Update handles idle animations, touch particles and touch locking. Settings live in
 * StaticVars, which is saved to PlayerPrefs and periodically pushed as achievement progress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;
using TalkingSali.VersionChecker;
using Z.Tools.ZTween;
namespace TalkingSali.GameController
{
    public class GameController : MonoBehaviour
    {
        [Header("Window Objects")]
        public Animator[] AnimatedTitleAnimators;
        public GameObject MenuButtonContainer;
        public GameObject AchievementWindow;
        public GameObject SettingsWindow;
        public GameObject CardSelectionScreen;
        public GameObject MinigameSelectionScreen;
        public CameraRotator HomeCameraRotator;

        [Header("Game Options Components")]
        public Toggle ToggleSoundObject;
        public Slider SliderSoundObject;
        public Toggle ToggleMusicObject;
        public Slider SliderMusicObject;
        public Toggle ToggleFlashlightObject;
        public GameObject[] AutoRecordButtons;

        [Header("Popups")]
        public GameObject ExitConfirmationBox;

        [Header("System")]
        public GameObject LoadingScreen;
        public GameObject ARSystem;
        public GameObject PersistentParticle;
        public GameObject ClickParticle;
        public Camera ParticleCamera;
        public Animator PrimaryModelAnimator;
        public string StartupAnimatorKey;

        [Header("Audio System to Load at Startup")]
        public AudioSource WelcomeAudio;
        public AudioSource BGMAudioSource;
        public AudioSource SFXAudioSource;
        public AudioSource TouchAudioSource;

        public GameObject VersionErrorPopup;

        /// <summary>
        /// Seconds left before the next random idle animation; Update counts it down, and it is
        /// reset to 20 when an idle plays or the screen is clicked.
        /// </summary>
        float animationCooldownCount;
        private bool gameHasStarted;
        private bool windowIsOpen;
        /// <summary>
        /// When false, AdjustSoundLevel and AdjustMusicLevel ignore calls; ToggleSound and
        /// ToggleMusic clear it while they set the slider value themselves.
        /// </summary>
        private bool allowValueChange = true;
        public bool LoginAutomatically = true; //if toggle the login process will be automatically running, else will be set off, changed by developer.
        private VersionManager versionChecker;
        [SerializeField]
        private AuthenticationController serviceManager;

        IEnumerator Initialize()
        {
            yield return new WaitForSeconds(0.1f);

            if (ARSystem != null)
            {
                ARSystem.SetActive(false);
            }

            //manually delaying at Startup to set camera background properly and unlock some FPS.
            yield return new WaitForSeconds(2f);

            // The audio sources' GameObjectProperty storages act as clip tables; in the BGM
            // storage, index 0 is the startup music, 1 the in-game music and 2 the clip used by
            // ToggleBGMMono.
            GameObjectProperty bgmProperty = BGMAudioSource.gameObject.GetComponent<GameObjectProperty>();
            GameObjectProperty sfxProperty = SFXAudioSource.gameObject.GetComponent<GameObjectProperty>();
            GameObjectProperty voiceProperty = TouchAudioSource.gameObject.GetComponent<GameObjectProperty>();

            for (int i = 0; i < bgmProperty.audioStorage.Length; i++)
            {
                if (bgmProperty.audioStorage[i] != null)
                {
                    // LoadAudioData returns a bool, so yielding it only resumes on the next frame,
                    // which spreads the loads over several frames.
                    yield return bgmProperty.audioStorage[i].LoadAudioData();
                }
            }

            // Only the first three SFX clips are preloaded, so the SFX storage must hold at least
            // three entries.
            for (int i = 0; i < 3; i++)
            {
                if (sfxProperty.audioStorage[i] != null)
                {
                    yield return sfxProperty.audioStorage[i].LoadAudioData();
                }
            }

            for (int i = 0; i < voiceProperty.audioStorage.Length; i++)
            {
                if (voiceProperty.audioStorage[i] != null)
                {
                    yield return voiceProperty.audioStorage[i].LoadAudioData();
                }
            }

            AudioClip startupMusic = BGMAudioSource.gameObject.GetComponent<GameObjectProperty>().audioStorage[0];
            BGMAudioSource.loop = true;
            BGMAudioSource.clip = startupMusic;
            // Volumes are stored as 0–100 and AudioSource uses 0–1, so a stored 80 becomes 0.8.
            BGMAudioSource.volume = StaticVars.MusicVolume / 100f;
            BGMAudioSource.Play();
            LoadingScreen.SetActive(false);

            yield return new WaitForSeconds(0.2f);

            if (AnimatedTitleAnimators.Length > 0)
            {
                for (int a = 0; a < AnimatedTitleAnimators.Length; a++)
                {
                    AnimatedTitleAnimators[a].SetTrigger("PlayTitle");
                }
            }

            if (!StaticVars.IsAlreadyLoggedIn)
            {
                // A fresh GetComponent lookup shadows the field here; Login runs only when login
                // is automatic and the device reports some network reachability.
                AuthenticationController serviceManager = GetComponent<AuthenticationController>();
                if (LoginAutomatically)
                {//check internet connection and tries to login automatically if connection is available.
                    //login function will be run via onLoginResult Event, stated in editor.
                    bool isconnectedtointernet = (Application.internetReachability != NetworkReachability.NotReachable);
                    if (isconnectedtointernet)
                    {
                        serviceManager.Login();
                    }
                }
            }

        }

        IEnumerator AllowValueChange()
        {//cooldown for options, prevents spamming connected with slider onValueChange events
            // Waiting one frame lets the slider's change event from the programmatic set pass
            // while the flag is still false.
            yield return new WaitForEndOfFrame();
            allowValueChange = true;
        }

        IEnumerator StartGameCoroutine()
        {
            yield return new WaitForSeconds(2.5f);
            UIAnimator uiAnim = MenuButtonContainer.GetComponent<UIAnimator>();
            uiAnim.HomeButtonStartup();
            yield return new WaitForSeconds(1.25f);

            // Features are re-enabled only if the exit prompt is not open, so an open prompt keeps
            // touch and rotation locked.
            if (!ExitConfirmationBox.activeSelf)
            {
                ToggleFeatures(true);
            }

            GameObjectProperty bgmProperty = BGMAudioSource.gameObject.GetComponent<GameObjectProperty>();
            // The startup clip is no longer needed once the game is entered, so its audio data is
            // freed.
            yield return bgmProperty.audioStorage[0].UnloadAudioData();

            StaticVars.StartPressed = true;
            gameHasStarted = true;
            yield return new WaitForEndOfFrame();
            // Waiting a frame before destroying the title group lets the flags above take effect
            // first; the group is the parent of the first title animator.
            Destroy(AnimatedTitleAnimators[0].transform.parent.gameObject);
        }

        [ContextMenu("TEST VER")]
        public void ShowVersionError()
        {
            UIAnimator popUpAnim = VersionErrorPopup.GetComponent<UIAnimator>();
            popUpAnim.ToggleWindow();
        }

        public void OpenWebPage(string url)
        {
            Application.OpenURL(url);
            // The app quits one second after the browser is asked to open the page.
            StartCoroutine(CloseApp());
        }

        IEnumerator CloseApp()
        {
            yield return new WaitForSeconds(1f);
            ApplicationQuit();
        }

        void Start()
        {
            // StartCoroutine runs Initialize up to its first wait, and that wait comes before any
            // work, so ReloadFromPlayerPrefs below has loaded MusicVolume before Initialize reads
            // it.
            Resources.UnloadUnusedAssets();
            animationCooldownCount = 20f;
            StaticVars.UnlockInteraction = true;
            StaticVars.AutoDetectVoice = false;
            StaticVars.GameIsOn = false;

            versionChecker = gameObject.AddComponent<VersionManager>();
            serviceManager = GetComponent<AuthenticationController>();
            // OnCheckDone unsubscribes itself, so it handles only the first result.
            versionChecker.OnVersionChecked += OnCheckDone;
            StartCoroutine(versionChecker.CheckVersion());

            //ZTweenManager for fading audio
            ZTweenManager.Initialize(100);

            StartCoroutine(Initialize());
            StaticVars.ReloadFromPlayerPrefs();
            ProgressData.CountTriviaProgress();
            SliderMusicObject.value = StaticVars.OptionMusicVolume;
            SliderSoundObject.value = StaticVars.OptionSoundVolume;

            // SaveProgress runs immediately and then every 180 seconds but does nothing until
            // StartPressed is set; MemoryCleanup first runs after 30 seconds and then every 60.
            InvokeRepeating("SaveProgress", 0f, 180f);
            InvokeRepeating("MemoryCleanup", 30f, 60f);
        }

        void OnCheckDone(VersionErrorType result)
        {
            versionChecker.OnVersionChecked -= OnCheckDone;
            if (result == VersionErrorType.NoError)
            {

            }
            if (result == VersionErrorType.ConnectionError)
            {

            }
            // NeedUpdate is the only result that leads to any action; it shows the version error
            // popup.
            if (result == VersionErrorType.NeedUpdate)
            {
                ShowVersionError();
            }
            if (result == VersionErrorType.NewUpdate)
            {

            }
            if (result == VersionErrorType.VersionServerError)
            {

            }
        }

        void Update()
        {
            animationCooldownCount -= Time.deltaTime;
            // Clamping to exactly 0 is what lets the equality check below fire.
            if (animationCooldownCount < 0)
            {
                animationCooldownCount = 0;
            }

            if (gameHasStarted && animationCooldownCount == 0)
            {
                animationCooldownCount = 20f;
                // Range(1, 5f) returns a float between 1 and 5, and rounding turns it into 1 to 5;
                // for example, 3.6 becomes 4 and triggers "Idle4". If Sali is auto-recording, no
                // idle plays, but the cooldown still restarts.
                int rand = Mathf.RoundToInt(UnityEngine.Random.Range(1, 5f));
                string animTag = "Idle" + rand;
                if (!StaticVars.AutorecordingSali)
                {
                    PrimaryModelAnimator.SetTrigger(animTag);
                    StaticVars.OnIdleAnimation = true;
                }
            }
            if (Input.GetMouseButtonDown(0))
            {
                // The particle is placed at z 10 at the screen position of the tap; it is
                // destroyed after half a second, and the tap delays the next idle animation by a
                // full 20 seconds.
                Vector2 pos = ParticleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                GameObject spark = Instantiate(ClickParticle, new Vector3(pos.x, pos.y, 10), Quaternion.Euler(Vector3.up));
                Destroy(spark, 0.5f);
                animationCooldownCount = 20;
            }

            // The persistent particle follows the pointer only while the button is held and is
            // hidden otherwise.
            if (Input.GetMouseButton(0))
            {
                PersistentParticle.SetActive(true);
                Vector2 pos = ParticleCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 0));
                PersistentParticle.transform.position = new Vector3(pos.x, pos.y, 10);
            }
            else
            {
                PersistentParticle.SetActive(false);
            }

            // Escape opens the exit prompt only when no overlay is displayed, that is, at MainWindow.
            if (Input.GetKeyDown(KeyCode.Escape) && StaticVars.DisplayedObjectLevel == ObjectLevel.MainWindow)
            {
                ToggleExit();
            }

            // While interaction is locked, features are forced off on every frame and not only
            // once.
            if (!StaticVars.UnlockInteraction)
            {
                ToggleFeatures(false);
            }

            if (gameHasStarted)
            {
                // After the game starts, an open window or exit prompt blocks model touch; when
                // GameIsOn is set, the window flag is cleared so touch can return on a later
                // frame.
                if (windowIsOpen || ExitConfirmationBox.activeSelf)
                {
                    if (StaticVars.GameIsOn)
                    {
                        windowIsOpen = false;
                    }
                    StaticVars.DisableModelTouch = true;
                }
                else
                {
                    StaticVars.DisableModelTouch = false;
                }
            }

            if (AutoRecordButtons != null)
            {
                // Entry 0 is shown when auto-detect is on and entry 1 when it is off, so the array
                // needs two entries.
                AutoRecordButtons[0].SetActive(StaticVars.OptionAutoDetect);
                AutoRecordButtons[1].SetActive(!StaticVars.OptionAutoDetect);
            }


        }
        public void ApplicationQuit()
        {
            Application.Quit();
        }
        public void ToggleAR()
        {
            if (ARSystem != null)
            {
                bool isActive = ARSystem.activeSelf;
                ARSystem.SetActive(!isActive);
            }
        }
        public void ToggleCardSelection()
        {
            if (CardSelectionScreen != null)
            {
                bool isActive = CardSelectionScreen.activeSelf;
                // isActive is read before toggling, so opening the screen (it was inactive) turns
                // features off and starts menu music from index 1, and closing it turns features
                // back on and stops the music altogether.
                if (!isActive)
                {
                    MyAnalytics.ReportButton("cardSelectionWindow");
                }
                UIAnimator simpleUI = CardSelectionScreen.GetComponent<UIAnimator>();
                simpleUI.ToggleWindow();
                ToggleFeatures(isActive);
                windowIsOpen = !isActive;

                ToggleBGM(!isActive, 1);
            }
        }
        public void ToggleAchievementWindow()
        {
            if (AchievementWindow != null)
            {
                bool isActive = AchievementWindow.activeSelf;
                if (!isActive)
                {
                    MyAnalytics.ReportButton("achievementWindow");
                }
                UIAnimator simpleUI = AchievementWindow.GetComponent<UIAnimator>();
                simpleUI.ToggleWindow();
                ToggleFeatures(isActive);
                windowIsOpen = !isActive;

                ToggleBGM(!isActive, 1);
            }
        }

        public void ToggleSettingWindow()
        {
            if (SettingsWindow != null)
            {
                bool isActive = SettingsWindow.activeSelf;
                // Closing the settings window saves the settings; opening it reloads them from
                // PlayerPrefs first.
                if (isActive)
                {
                    StaticVars.SaveToPlayerPrefs();
                }
                else
                {
                    MyAnalytics.ReportButton("optionWindow");
                    StaticVars.ReloadFromPlayerPrefs();
                }

                UIAnimator simpleUI = SettingsWindow.GetComponent<UIAnimator>();
                simpleUI.ToggleWindow();
                ToggleFeatures(isActive);
                windowIsOpen = !isActive;

                ToggleBGM(!isActive, 1);
            }
        }

        public void ToggleExit()
        {
            if (ExitConfirmationBox != null)
            {
                MyAnalytics.ReportButton("gameExit");
                UIAnimator simpleUI = ExitConfirmationBox.GetComponent<UIAnimator>();
                simpleUI.ToggleWindow();
                // The state is checked after 0.1 seconds so that ToggleWindow has changed the
                // prompt's active state. Closing the prompt re-enables features only if the game
                // has started; opening it stops rotation and disables features.
                StartCoroutine(ExitFunction());
            }
        }

        IEnumerator ExitFunction()
        {
            yield return new WaitForSeconds(0.1f);
            if (!ExitConfirmationBox.activeSelf)
            {
                if (gameHasStarted)
                {
                    ReEnableRotator();
                    ToggleFeatures(true);
                }
            }
            else
            {
                HomeCameraRotator.AllowRotation = false;
                ToggleFeatures(false);
            }
        }

        public void AdjustSoundLevel(Slider slider)
        {
            if (allowValueChange)
            {
                // A value above 0 turns the mute toggle on, and 0 turns it off. The value is
                // truncated into all three volume fields; for example, 45.7 stores 45.
                if (slider.value > 0)
                {
                    MyAnalytics.ReportButton("soundVolume:on");
                    ToggleSoundObject.isOn = true;
                }
                else
                {
                    MyAnalytics.ReportButton("soundVolume:off");
                    ToggleSoundObject.isOn = false;
                }
                StaticVars.TempSoundVolume = (int)slider.value;
                StaticVars.SoundVolume = StaticVars.TempSoundVolume;
                StaticVars.OptionSoundVolume = StaticVars.TempSoundVolume;
            }

        }

        public void ToggleSound(Slider slider)
        {
            allowValueChange = false;
            // Muting stores the current volume in TempSoundVolume and sets the volume to 0;
            // unmuting restores it. Without the guard, setting the slider to 0 would run
            // AdjustSoundLevel, overwrite TempSoundVolume with 0, and unmuting would then restore
            // silence.
            if (!ToggleSoundObject.isOn)
            {
                StaticVars.TempSoundVolume = StaticVars.SoundVolume;
                StaticVars.SoundVolume = 0;
            }
            else
            {
                StaticVars.SoundVolume = StaticVars.TempSoundVolume;
            }
            slider.value = StaticVars.SoundVolume;
            StartCoroutine(AllowValueChange());
        }

        public void AdjustMusicLevel(Slider slider)
        {
            if (allowValueChange)
            {
                if (slider.value > 0)
                {
                    MyAnalytics.ReportButton("musicVolume:on");
                    ToggleMusicObject.isOn = true;
                }
                else
                {
                    MyAnalytics.ReportButton("musicVolume:off");
                    ToggleMusicObject.isOn = false;
                }
                StaticVars.TempMusicVolume = (int)slider.value;
                StaticVars.MusicVolume = StaticVars.TempMusicVolume;
                StaticVars.OptionMusicVolume = StaticVars.TempMusicVolume;
                // Unlike the sound handler, this also applies the new level straight to the BGM
                // source.
                BGMAudioSource.volume = StaticVars.TempMusicVolume / 100f;
            }

        }

        public void ToggleMusic(Slider slider)
        {
            allowValueChange = false;
            // This follows the same mute and restore rule as ToggleSound, and also applies the
            // result to the BGM source at once.
            if (!ToggleMusicObject.isOn)
            {
                StaticVars.TempMusicVolume = StaticVars.MusicVolume;
                StaticVars.MusicVolume = 0;
            }
            else
            {
                StaticVars.MusicVolume = StaticVars.TempMusicVolume;
            }

            slider.value = StaticVars.MusicVolume;
            BGMAudioSource.volume = StaticVars.MusicVolume / 100f;
            StartCoroutine(AllowValueChange());
        }

        public void ToggleModelInteraction(bool allow)
        {
            StaticVars.DisableModelTouch = !allow;
            if (allow)
            {
                // Re-allowing touch restarts the "Idle" state from its beginning.
                PrimaryModelAnimator.Play("Idle", -1, 0);
            }
        }

        public void ToggleAutoDetectVoice(bool allow)
        {
            StaticVars.AutoDetectVoice = allow;
            // Only the auto-detect buttons follow OptionAutoDetect here; the allow argument only
            // sets AutoDetectVoice.
            AutoRecordButtons[0].SetActive(StaticVars.OptionAutoDetect);
            AutoRecordButtons[1].SetActive(!StaticVars.OptionAutoDetect);
        }

        public void ToggleQuitOnEscape(bool allow)
        {
            StaticVars.QuitOnEscape = allow;
        }

        public void ToggleFeatures(bool allow)
        {
            HomeCameraRotator.AllowRotation = allow;
            // AllowAutoRecord has just been set to allow, so the nested branches amount to
            // AutoDetectVoice = OptionAutoDetect && allow. Camera rotation, model touch and
            // escape-to-quit all follow allow.
            StaticVars.AllowAutoRecord = allow;
            if (StaticVars.OptionAutoDetect)
            {
                if (StaticVars.AllowAutoRecord)
                {
                    StaticVars.AutoDetectVoice = allow;
                }
                else
                {
                    StaticVars.AutoDetectVoice = false;
                }
            }
            else
            {
                StaticVars.AutoDetectVoice = false;
            }
            ToggleModelInteraction(allow);
            StaticVars.QuitOnEscape = allow;
        }

        public void EnterGame()
        {
            MyAnalytics.ReportButton("startGame");
            // If the exit prompt is open, nothing happens; otherwise features are turned off for
            // the intro, and StartGameCoroutine turns them back on later.
            if (!ExitConfirmationBox.activeSelf)
            {
                ToggleFeatures(false);
                PrimaryModelAnimator.SetTrigger(StartupAnimatorKey);
                WelcomeAudio.Play();
                StartCoroutine(StartGameCoroutine());

                // Camera rotation comes back right away, even though the other features stay off
                // until StartGameCoroutine finishes.
                HomeCameraRotator.AllowRotation = true;

                // The tween takes the BGM volume to 0 with a duration argument of 2 and a
                // quadratic ease-out. When it finishes, the source stops and the in-game clip at
                // index 1 is loaded looping but not played.
                ZTweenManager.AudioVolumeTo(BGMAudioSource, 0, 2, true).SetEaseType(ZTweenEaseType.EASE_OUT_QUAD).SetOnFinish(() =>
                 {
                     BGMAudioSource.Stop();
                     AudioClip inGameMusic = BGMAudioSource.gameObject.GetComponent<GameObjectProperty>().audioStorage[1];
                     BGMAudioSource.loop = true;
                     BGMAudioSource.clip = inGameMusic;
                 });
            }
        }

        public void ToggleBGM(bool toggle, int index = 1)
        {//get index from audioStorage position.
            if (toggle)
            {
                // index selects from the BGM storage, and the volume is taken again from
                // MusicVolume, so a muted setting plays at 0.
                AudioClip music = BGMAudioSource.gameObject.GetComponent<GameObjectProperty>().audioStorage[index];
                BGMAudioSource.clip = music;
                BGMAudioSource.volume = StaticVars.MusicVolume / 100f;
                BGMAudioSource.Play();
            }
            else
            {
                BGMAudioSource.Stop();
            }
        }

        [ContextMenu("SAVETEST")]
        public void SaveProgress()
        {
            if (StaticVars.StartPressed)
            {
                StaticVars.SaveToPlayerPrefs();
                bool isConnectedToInternet = (Application.internetReachability != NetworkReachability.NotReachable);
                // Achievements are submitted only when the user is authenticated and the network
                // is reachable; otherwise only the local save happens.
                if (serviceManager.Onyx.User.IsAuthenticated && isConnectedToInternet)
                {
                    for (int i = 0; i < 6; i++)
                    {
                        // Six slots map to achievement ids: for i = 0, HighScores[0] goes to id 1
                        // and TimesPlayed[0] to id 7, and so on up to ids 6 and 12; both arrays
                        // need six entries.
                        serviceManager.AchievementSubmitProgress(i + 1, StaticVars.HighScores[i]);
                        serviceManager.AchievementSubmitProgress(i + 7, StaticVars.TimesPlayed[i]);
                    }
                    // Id 13 carries the scanned trivia count.
                    serviceManager.AchievementSubmitProgress(13, StaticVars.TriviasScannedAmount);
                }
                else
                {
                    Debug.Log("there is no token or there is no internet connection");
                }
            }
        }

        public void ToggleBGMMono(bool toggle)
        {//get index from audioStorage position.
            if (toggle)
            {
                // This is the same as ToggleBGM but always uses clip index 2.
                AudioClip music = BGMAudioSource.gameObject.GetComponent<GameObjectProperty>().audioStorage[2];
                BGMAudioSource.clip = music;
                BGMAudioSource.volume = StaticVars.MusicVolume / 100f;
                BGMAudioSource.Play();
            }
            else
            {
                BGMAudioSource.Stop();
            }
        }

        public void SetSmartBoxMode(bool allow)
        {
            StaticVars.UseSmartBox = allow;
        }

        public void ReEnableRotator()
        {
            HomeCameraRotator.AllowRotation = true;
        }

        public void ToggleFlashlightAllow()
        {
            // The AR system's CameraInitiator takes its flashlight permission from the toggle's
            // current state.
            ARSystem.GetComponent<CameraInitiator>().AllowFlashlight = ToggleFlashlightObject.isOn;
            Debug.Log(ARSystem.GetComponent<CameraInitiator>().AllowFlashlight);
        }

        void MemoryCleanup()
        {
            // A forced collection runs before the unload so that assets held only by collectable
            // objects can be released.
            System.GC.Collect();
            Resources.UnloadUnusedAssets();
            Debug.Log("Cleaned up memory. re-run in next 60 secs.");
        }
    }
}
