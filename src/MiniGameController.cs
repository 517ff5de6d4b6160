/*
 * Runs one round of a card-scanning minigame of three kinds: WUDHU, SHALAT and PUASA trivia.
 * OnEnable initializes once. WaitForAudioLoad then brings up the AR camera and voice audio before
 * MinigameStart lays out the scene for the phone or smart-box layout and resets the score. Scanned
 * cards arrive through AnswerQuestion (WUDHU, SHALAT) or PlayTrivia (PUASA); each locks input,
 * plays feedback and hands off to PrepareNextAnswer, which unlocks the next question after a timed
 * wait. After the last correct answer, PrepareEndGame records results, submits achievements and
 * shows the end popup. Shared state lives in StaticVars (minigame id, volumes, smart-box flag),
 * and EndMinigame, also run from OnDisable, restores cameras, stops audio and deactivates the
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The round's lifetime follows this GameObject's active state: enabling it starts a round through
/// OnEnable, and disabling it by any route runs EndMinigame through OnDisable.
/// </summary>
public class MiniGameController : MonoBehaviour
{
    // GameObjects
    [Header("[Required GameObjects]")]
    public GameObject LoadingScreen;
    public GameObject MinigameUI;
    public GameObject correctPopup;
    public GameObject WrongPopup;
    public GameObject ExitButton;
    public GameObject ExitPopup;
    public GameObject EndPopup;
    public GameObject DebugCameraView;
    public GameObject SlideInstruction;
	public GameObject InGameSplashScreen;

    [Header("[Cameras]")]
    public GameObject ARCamera;
    public GameObject MinigameCamera;
    public GameObject HomeCamera;
    /// <summary>
    /// Indexed by the 0-based number of the question just answered, so it needs at least
    /// QuestionAmount entries; a null entry skips the camera move for that question.
    /// </summary>
    public GameObject[] CameraAnchors;

    [Header("[Ingame Objects]")]
    public Text HintTextObject;
    public Text ScoreText;
    public Text ProgressNumberText;
    public Text AddScoreText;
    public Text RakaatTextObject;
    public Text TriviaTitle;
    public Text EndPopupScoreText;
    public Slider ProgressSlider;
    /// <summary>
    /// Entries 0, 1 and 2 mark the A, B and C grades; after the last answer at most one of them is
    /// active, and AchievementVisualScore follows the same layout.
    /// </summary>
    public GameObject[] EndPopupVisualScore;

    [Header("[Models]")]
    public Animator ModelAnimator;
    /// <summary>
    /// For SHALAT, the last entry is the one shown or hidden depending on smart-box mode, and
    /// entries 0 and 1 get opposite mirrored x scales in MinigameStart.
    /// </summary>
    public Animator[] EnvironmentAnimator;
    /// <summary>
    /// Used by PUASA; entries 0 and 1 are read directly, so both must be assigned for that type.
    /// </summary>
    public Animator[] AdditionalTriviaAnimator;
    public MeshRenderer[] BackgroundMeshes;
    /// <summary>
    /// Applied to every non-null background mesh in smart-box mode; DefaultMaterial replaces it in
    /// the phone layout.
    /// </summary>
    public Material BlackMaterial;
    public Material DefaultMaterial;
    public GameObject NatureBackgroundModel;
    public GameObject PrayerMatModel;
    public ParticleSystem WaterTapParticle;

    [Header("[Achievement Components]")]
    public Slider AchievementProgressBar;
    public GameObject[] AchievementVisualScore;

    [Header("[Controllers]")]
    public GameObject SfxController;
    public GameObject VoiceController;
    public AchievementPopupController PopupController;

    // Variables
    private string[] _minigameName = new string[]
    {
        "Wudhu",
        "Shubuh",
        "Zhuhur",
        "Ashar",
        "Maghrib",
        "Isya",
        "Trivia Ramadhan"
    };

    [Header("[Settings]")]
    public int QuestionAmount;
    /// <summary>
    /// Trigger names on ModelAnimator; the second-to-last entry is fired at round start, so at
    /// least two entries are required.
    /// </summary>
    public string[] AnimatorKeys;
    /// <summary>
    /// Expected answerId per question, read at index _currentQuestionNumber, so its length must
    /// cover QuestionAmount.
    /// </summary>
    public int[] CorrectAnswers;
    [Tooltip("Fill from 1. If referencing to correct answers, it's Element (x+1). Example, element 0 equals answer no. 1")]
    public int JumpToWhichAnswer = 1;
    /// <summary>
    /// Exponent in 100 * (int)Pow(combo, ComboPower); at 1.1, a combo of 2 gives (int)2.14 = 2, so
    /// 200 points, and a combo of 3 gives (int)3.35 = 3, so 300.
    /// </summary>
    public float ComboPower = 1.1f;
    [Tooltip("The second entry from the bottom of this array used as the starting animation (init), and the last entry is used as the ending animation (end).")]
    public int[] CorrectAnswerAnimatorKeys;
    /// <summary>
    /// Per-question hint text; a literal backslash-n in the text is rewritten in place to a real
    /// newline when the hint is shown.
    /// </summary>
    public string[] FirstHints;

    [Header("Cheat Config for F11 and F12 Button (On Windows Only)")]
    public bool EnableCheats;
    public string AnimationStateName;
    public MyTrackableEventHandler AnswerToJumpInto;

    /// <summary>
    /// Makes Initialize run once per component, so _maxScore is summed a single time even across
    /// repeated enables.
    /// </summary>
    private bool _isAlreadyInitialized;
    /// <summary>
    /// Cleared by MinigameStart; LateUpdate then sees it false, resets the environment animators
    /// once and sets it back to true.
    /// </summary>
    private bool _isEnvironmentAnimatorMarked;

    private TrackableObjectType _scannedCardType;

    [SerializeField]
    private MinigamePhase _minigamePhase;

    private CameraRotator _cameraRotator;
    [SerializeField]
    private int _currentQuestionNumber;
    [SerializeField]
    private int _currentQuestionAnswer;
    /// <summary>
    /// Score for answering every question without a wrong answer, and the denominator of
    /// _scorePercentage.
    /// </summary>
    private int _maxScore;
    private int _score;
    /// <summary>
    /// Value shown in ScoreText; after each correct answer it is tweened toward _score.
    /// </summary>
    private int _displayedScore;
    private int _scorePercentage;
    private int _progressAmount;
    private int _currentRakaat;
    /// <summary>
    /// Grade index 0 to 2 passed to PopupController; 99 means no popup is shown.
    /// </summary>
    private int _popupScoreIndex;
    /// <summary>
    /// Streak base: starts at 1, grows by one per correct answer and drops back to 1 on a wrong
    /// one.
    /// </summary>
    private int _currentCombo;
    /// <summary>
    /// Whether a scan is accepted right now; _allowAnswerTemp holds the underlying permission, and
    /// Update masks it to false while ExitPopup is open.
    /// </summary>
    private bool _allowAnswer;
    private bool _allowAnswerTemp;

    private AudioClip _correctAudio;
    private AudioClip _falseAudio;
    private AudioClip _endAudio;
    private AudioClip _answerClip;
    
    private GameObjectProperty _sfxAudioStorage;
    private GameObjectProperty _voiceAudioStorage;
    private AudioSource _sfxAudioSource;
    private AudioSource _voiceAudioSource;

    [SerializeField]
    public MinigameType MinigameType;
    public AuthenticationController serviceManager;
    private float defaultDialogBoxY;

    /// <summary>
    /// Startup sequence run from OnEnable. The steps are ordered so that MinigameStart runs only
    /// after the camera has initialized and StaticVars.AudioReady reports the voice clips loaded.
    /// </summary>
    private IEnumerator WaitForAudioLoad()
    {
        ARCamera.SetActive(true);
        CameraInitiator cameraInit = ARCamera.GetComponent<CameraInitiator>();

        yield return new WaitUntil(() => ARCamera.activeSelf);

        // Smart-box mode uses the rear camera; the phone layout uses the front camera.
        if (StaticVars.UseSmartBox)
        {
            cameraInit.SetUseFrontCamera(false);
        }
        else
        {
            cameraInit.SetUseFrontCamera(true);
        }
        yield return new WaitUntil(() => cameraInit.isInitialized);

        // Loading starts here, and completion is signalled through StaticVars.AudioReady, which
        // the next wait polls each frame.
        _voiceAudioStorage.LoadAudios();

        yield return new WaitUntil(() => StaticVars.AudioReady);

        LoadingScreen.SetActive(false);

        MinigameStart();

        // The water effect starts one second after the round begins, and only for WUDHU.
        if (this.MinigameType == MinigameType.WUDHU)
        {
            yield return new WaitForSeconds(1);
            WaterTapParticle.Play();
        }

        // For SHALAT, the last environment animator's object is hidden only when MinigameId is 2
        // or 3 in smart-box mode; every other case shows it.
        for (int i = 0; i < EnvironmentAnimator.Length; i++)
        {
            if (MinigameType == MinigameType.SHALAT)
            {
                if (StaticVars.MinigameId == 2 || StaticVars.MinigameId == 3)
                {
                    if (StaticVars.UseSmartBox)
                    {
                        EnvironmentAnimator[EnvironmentAnimator.Length - 1].gameObject.SetActive(false);
                    }
                    else
                    {
                        EnvironmentAnimator[EnvironmentAnimator.Length - 1].gameObject.SetActive(true);

                    }
                }
                else
                {
                    EnvironmentAnimator[EnvironmentAnimator.Length - 1].gameObject.SetActive(true);
                }
            }
        }
    }

    /// <summary>
    /// Special-object sequence started by a correct SHALAT answer with id 2, 14, 15, 16 or 17. It
    /// runs alongside PrepareNextAnswer, hides correctPopup itself after 2.5 s, and ends by
    /// deactivating every SHALAT environment animator object.
    /// </summary>
    private IEnumerator AnimateSpecialObjects()
    {
        yield return new WaitForSeconds(2);

        // The clip index follows the minigame: for example, MinigameId 2 plays sfx storage entry
        // 8.
        _sfxAudioSource.clip = _sfxAudioStorage.audioStorage[StaticVars.MinigameId + 6];
        _sfxAudioSource.Play();

        yield return new WaitForSeconds(0.5f);

        correctPopup.SetActive(false);

        if (EnvironmentAnimator.Length > 0)
        {
            for (int i = 0; i < EnvironmentAnimator.Length; i++)
            {
                if (MinigameType == MinigameType.SHALAT)
                {

                    EnvironmentAnimator[i].SetTrigger("ShalatNiat");
                }

            }
            // Only MinigameId 2 and 3 activate the splash screen here.
            if(StaticVars.MinigameId == 2 || StaticVars.MinigameId == 3)
            {
                InGameSplashScreen.SetActive(true);
            }
        }

        yield return new WaitForSeconds(1.5f);
        InGameSplashScreen.GetComponent<Animator>().SetTrigger("TriggerExit");
        // For MinigameId 2 and 3, the prayer mat is swapped out for five seconds. Smart-box mode
        // shows the nature background and hides the last environment animator; the phone layout
        // does the opposite. A second splash with the last sfx clip then plays before the mat is
        // restored.
        if (StaticVars.MinigameId == 2 || StaticVars.MinigameId == 3)
        {
            PrayerMatModel.SetActive(false);

            if (StaticVars.UseSmartBox)
            {
                NatureBackgroundModel.SetActive(true);
                EnvironmentAnimator[EnvironmentAnimator.Length - 1].gameObject.SetActive(false);
                yield return new WaitForSeconds(5);
            }
            else
            {
                NatureBackgroundModel.SetActive(false);
                EnvironmentAnimator[EnvironmentAnimator.Length - 1].gameObject.SetActive(true);
                yield return new WaitForSeconds(5);
            }

            InGameSplashScreen.SetActive(true);

            _sfxAudioSource.clip = _sfxAudioStorage.audioStorage[_sfxAudioStorage.audioStorage.Length - 1];
            _sfxAudioSource.Play();

            yield return new WaitForSeconds(2);
            InGameSplashScreen.GetComponent<Animator>().SetTrigger("TriggerExit");

            PrayerMatModel.SetActive(true);
            NatureBackgroundModel.SetActive(false);
        }
        else
        {
            NatureBackgroundModel.SetActive(false);
            EnvironmentAnimator[EnvironmentAnimator.Length - 1].gameObject.SetActive(true);

            // Other ids keep the scene for 12 seconds before the cleanup loop below.
            yield return new WaitForSeconds(12);
        }


        for (int i = 0; i < EnvironmentAnimator.Length; i++)
        {
            if (MinigameType == MinigameType.SHALAT)
            {
                EnvironmentAnimator[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reads _currentQuestionNumber after the wait, when AnswerQuestion has already incremented it,
    /// so _currentQuestionNumber - 1 is the question just answered. For example, answering question
    /// 0 fires AnimatorKeys[CorrectAnswerAnimatorKeys[0]]; even a zero delay yields first, so the
    /// increment has already happened.
    /// </summary>
    private IEnumerator PlayDelayedAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        ModelAnimator.SetTrigger(AnimatorKeys[CorrectAnswerAnimatorKeys[_currentQuestionNumber - 1]]);
    }

    /// <summary>
    /// Plays the clip that AnswerQuestion stored in _answerClip on the voice source once the delay
    /// has passed; a null voice source skips playback.
    /// </summary>
    private IEnumerator PlayDelayedAudio(float delay)
    {
        yield return new WaitForSeconds(delay);

        if (_voiceAudioSource != null)
        {
            _voiceAudioSource.clip = _answerClip;
            _voiceAudioSource.Play();
        }
    }

    /// <summary>
    /// Lowers the shared sound volume to 80%, floored (75 becomes 60), plays an sfx-storage clip on
    /// the voice source, and restores the saved volume after 2.5 s. AnswerQuestion passes index 5
    /// for a correct answer and 6 for a wrong one.
    /// </summary>
    private IEnumerator PlayVoiceSFX(int index)
    {
        int defaultVolume = StaticVars.SoundVolume;
        StaticVars.SoundVolume = Mathf.FloorToInt(StaticVars.SoundVolume * 0.8f);

        if (_voiceAudioSource != null)
        {
            _voiceAudioSource.clip = _sfxAudioStorage.audioStorage[index];
            _voiceAudioSource.Play();
        }

        yield return new WaitForSeconds(2.5f);

        StaticVars.SoundVolume = defaultVolume;
    }

    /// <summary>
    /// Unlocks the next question after feedback has played. The wait is the popup time (2 s for a
    /// correct non-PUASA answer, 4 s for PUASA or a wrong answer), plus lockDelay - 4, plus any
    /// part of the answer clip that runs past lockDelay. Example: a wrong answer with no clip
    /// raises lockDelay from 2.5 to 4, waits 4 s for the popup, and both extra waits are zero, so
    /// input returns after 4 s.
    /// </summary>
    private IEnumerator PrepareNextAnswer(float lockDelay)
    {
        // The answer-clip length, or 4 s without a clip; it is read before the first yield, while
        // the clip chosen by AnswerQuestion is still set.
        float delay;

        if (_answerClip != null)
            delay = _answerClip.length;
        else
            delay = 4;

        // Floors lockDelay at 4, so the lockDelay - 4 wait below is never negative.
        if (lockDelay < 4)
            lockDelay = 4;

        if (correctPopup.activeSelf)
        {
            if (this.MinigameType != MinigameType.PUASA)
            {
                yield return new WaitForSeconds(2f);
                // Counts ScoreText up from the shown value to _score over 2 s; correctPopup closes
                // when the tween finishes, and this coroutine does not wait for that.
                Z.Tools.ZTween.ZTweenManager
                 .ValueFromTo(_displayedScore, _score, 2, true)
                 .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD)
                 .SetOnUpdateFloat((value) => {
                     _displayedScore = Mathf.FloorToInt(value);
                     ScoreText.text = _displayedScore.ToString();
                 })
                 .SetOnFinish(() =>
                 {
                     correctPopup.SetActive(false);
                 });
            }
            else
            {
                yield return new WaitForSeconds(4);
                correctPopup.SetActive(false);
            }

        }

        if (WrongPopup.activeSelf)
        {
            yield return new WaitForSeconds(4f);
            WrongPopup.SetActive(false);
        }
        if (lockDelay >= 4) yield return new WaitForSeconds(lockDelay - 4);
        if (delay > lockDelay) yield return new WaitForSeconds(delay - lockDelay);

        // Cleared after each use, so a trivia scan, which never sets _answerClip, falls back to
        // the 4 s default.
        _answerClip = null;

        if (_minigamePhase == MinigamePhase.INTRO)
            _minigamePhase = MinigamePhase.INGAME;

        // The exit button stays hidden once the last question has been answered.
        if (_currentQuestionNumber != QuestionAmount)
            ExitButton.SetActive(true);

        if (this.MinigameType == MinigameType.SHALAT)
        {

            // Ends the looping reading state on the SHALAT model before the next question.
            if (ModelAnimator.GetCurrentAnimatorStateInfo(0).IsName("Baca-Loop"))
                ModelAnimator.SetTrigger("ShalatDoneReading");
        }

        // Runs only while questions remain: it re-enables answers, sets the flashlight for the
        // layout, and loads the next expected answer and hint.
        if (_currentQuestionNumber < QuestionAmount)
        {
            _allowAnswer = true;
            _allowAnswerTemp = true;

            if (StaticVars.UseSmartBox)
                ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(true);
            else
                ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(false);

            _currentQuestionAnswer = CorrectAnswers[_currentQuestionNumber];
            if (this.MinigameType != MinigameType.PUASA)
            {
                // Rewritten in place, so later rounds see text that is already converted.
                FirstHints[_currentQuestionNumber] = FirstHints[_currentQuestionNumber].Replace("\\n", "\n");

                HintTextObject.text = FirstHints[_currentQuestionNumber];
            }
            else
            {
                ExitButton.SetActive(true);
                DebugCameraView.SetActive(true);
            }
            HintTextObject.transform.parent.gameObject.SetActive(true);
            DebugCameraView.SetActive(true);
            SlideInstruction.SetActive(false);
        }
		
		// Restores both volumes to their option values, which undoes the music ducking applied in
		// AnswerQuestion.
		StaticVars.MusicVolume = StaticVars.OptionMusicVolume;
        StaticVars.SoundVolume = StaticVars.OptionSoundVolume;
    }

    /// <summary>
    /// Finishing sequence after the last correct answer. The wait before results is 3 + (delay - 2)
    /// seconds, so SHALAT's 58 gives 59 s and WUDHU's 31 gives 32 s, plus one more second while the
    /// water stops. It then records the high score and play count, submits achievements, saves,
    /// hides the HUD and bounces the end-popup score in.
    /// </summary>
    private IEnumerator PrepareEndGame(float delay)
    {
        // Reports a completed round; MinigameStart reported the start by passing false.
        MyAnalytics.ReportMinigamePlayed(StaticVars.MinigameId, true);
        yield return new WaitForSeconds(3);
        correctPopup.SetActive(false);
        yield return new WaitForSeconds(delay - 2);

        if (this.MinigameType == MinigameType.WUDHU)
        {
            WaterTapParticle.Stop();
            yield return new WaitForSeconds(1);
        }

        // The high score per minigame is the best percentage, not the raw score.
        if (_scorePercentage > StaticVars.HighScores[StaticVars.MinigameId])
            StaticVars.HighScores[StaticVars.MinigameId] = _scorePercentage;

        StaticVars.TimesPlayed[StaticVars.MinigameId]++;

        // Skipped when grading set the 99 marker.
        if (_popupScoreIndex != 99)
            PopupController.ShowPopup(_popupScoreIndex, _minigameName[StaticVars.MinigameId], " ", 0);

        if (this.MinigameType != MinigameType.PUASA)
        {
            // Achievements are sent only for a signed-in user with some network reachability;
            // otherwise only a log line is written.
            bool connected = !(Application.internetReachability == NetworkReachability.NotReachable);
            if (serviceManager.Onyx.User.IsAuthenticated && connected)
            {
                // Sends MinigameId + 1 with the percentage and MinigameId + 7 with the updated
                // play count; for MinigameId 1 these are ids 2 and 8.
                serviceManager.AchievementSubmitProgress(StaticVars.MinigameId + 1, _scorePercentage);
                serviceManager.AchievementSubmitProgress(StaticVars.MinigameId + 7, StaticVars.TimesPlayed[StaticVars.MinigameId]);
            }
            else
            {
                Debug.Log("there is no token or there is no internet connection");
            }
        }
        // Saved after TimesPlayed and HighScores are updated, so both values persist.
        StaticVars.SaveToPlayerPrefs();

        _sfxAudioSource.clip = _endAudio;
        _sfxAudioSource.Play();

        EndPopupScoreText.text = _score.ToString();

        if (this.MinigameType != MinigameType.PUASA)
        {
            ScoreText.transform.parent.gameObject.SetActive(false);

            if (this.MinigameType == MinigameType.SHALAT)
                RakaatTextObject.transform.parent.gameObject.SetActive(false);
        }

        StaticVars.MusicVolume = StaticVars.OptionMusicVolume;
        StaticVars.SoundVolume = StaticVars.OptionSoundVolume;

        if (SlideInstruction != null)
        {
            SlideInstruction.SetActive(false);
        }

        // Camera rotation is frozen while the end popup is shown.
        _cameraRotator.AllowRotation = false;

        EndPopup.SetActive(true);
        // Starts at zero scale, so the bounce tween below grows it to full size after 0.5 s.
        EndPopupScoreText.transform.localScale = Vector3.zero;

        yield return new WaitForSeconds(0.5f);
        Z.Tools.ZTween.ZTweenManager
                .ScaleLocalScaleTo(EndPopupScoreText.transform, Vector3.one, 1, true)
                .SetIgnoreTimeScale(false)
                .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_BOUNCE)
                .SetPingPong(false);
    }

    /// <summary>
    /// Caches the rotator and both audio controllers' storage and sources, picks the end, correct
    /// and wrong clips from sfx storage entries 2, 3 and 4, and sums _maxScore. Example with
    /// QuestionAmount 3 and ComboPower 1.1: 100*1 + 100*(int)2.14 + 100*(int)3.35 = 600.
    /// </summary>
    private void Initialize()
    {
        // The rotator is found on the minigame camera's parent.
        _cameraRotator = MinigameCamera.transform.parent.GetComponent<CameraRotator>();

        _sfxAudioStorage = SfxController.GetComponent<GameObjectProperty>();
        _voiceAudioStorage = VoiceController.GetComponent<GameObjectProperty>();

        _sfxAudioSource = SfxController.GetComponent<AudioSource>();
        _voiceAudioSource = VoiceController.GetComponent<AudioSource>();

        _correctAudio = _sfxAudioStorage.audioStorage[3];
        _falseAudio = _sfxAudioStorage.audioStorage[4];
        _endAudio = _sfxAudioStorage.audioStorage[2];

        // Uses the same formula as the per-answer score in AnswerQuestion, with combos 1 to
        // QuestionAmount, so an unbroken streak scores exactly _maxScore and reaches 100%.
        for (int i = 0; i < QuestionAmount; i++)
        {
            _maxScore += 100 * (int)Mathf.Pow(i + 1, ComboPower);
        }

        _isAlreadyInitialized = true;
    }

    /// <summary>
    /// Each enable starts a new round; Initialize runs only the first time.
    /// </summary>
    private void OnEnable()
    {
        StaticVars.GameIsOn = true;

        if (_isAlreadyInitialized)
            StartCoroutine(WaitForAudioLoad());
        else
        {
            Initialize();

            StartCoroutine(WaitForAudioLoad());
        }
    }

    /// <summary>
    /// Disabling the object by any route runs the full teardown.
    /// </summary>
    private void OnDisable()
    {
        EndMinigame();
    }

    /// <summary>
    /// Resets the round to question 0 and lays out the scene. Smart-box mode and the phone layout
    /// set opposite values for the same transforms, materials and flags, so switching layouts
    /// between rounds leaves nothing behind. Using Mathf.Abs with an explicit sign sets each
    /// mirrored scale outright rather than flipping it, so repeated starts give the same result.
    /// </summary>
    public void MinigameStart()
    {
        _currentQuestionNumber = 0;
        _currentQuestionAnswer = CorrectAnswers[_currentQuestionNumber];

        ProgressNumberText.text = _currentQuestionNumber.ToString();

        //DialogBox Position Reset
        HintTextObject.transform.parent.localPosition = new Vector3(0, -200, 0);
        HintTextObject.transform.parent.gameObject.SetActive(true);
        ExitButton.SetActive(true);

        // Smart-box layout: the UI is mirrored vertically (y scale -1), the views are rotated 180
        // degrees, the camera is offset to x 0.16 and the backgrounds turn black.
        if (StaticVars.UseSmartBox)
        {
            ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(true);

            if (SlideInstruction != null)
            {
                SlideInstruction.SetActive(false);
            }

            DebugCameraView.transform.parent.localEulerAngles = new Vector3(0f, 0f, 180f);

            MinigameUI.transform.parent.localScale = new Vector3(1f, -1f, 1f);

            correctPopup.transform.localScale = new Vector3(1f, -1f, 1f);
            ExitPopup.transform.localScale = new Vector3(1f, -1f, 1f);
            WrongPopup.transform.localScale = new Vector3(1f, -1f, 1f);
            DebugCameraView.transform.parent.localEulerAngles = new Vector3(0, 0, 180);

            if (this.MinigameType == MinigameType.WUDHU)
            {
                WaterTapParticle.transform.parent.parent.localScale = new Vector3(-1f, 1, 1);
                WaterTapParticle.startSize = 3;
            }

            // A positive x scale here and -100 in the phone layout mirror the model between the
            // two layouts.
            ModelAnimator.transform.localScale = new Vector3(100, 100, 100);

            if (InGameSplashScreen != null)
            {
                InGameSplashScreen.transform.localScale = new Vector3(Mathf.Abs(InGameSplashScreen.transform.localScale.x), -Mathf.Abs(InGameSplashScreen.transform.localScale.y), Mathf.Abs(InGameSplashScreen.transform.localScale.z));
                InGameSplashScreen.GetComponent<Image>().color = new Color(0, 0, 0, 255);
            }

            MinigameCamera.transform.localEulerAngles = new Vector3(MinigameCamera.transform.localEulerAngles.x, MinigameCamera.transform.localEulerAngles.y, 180);
            MinigameCamera.transform.localPosition = new Vector3(0.16f, MinigameCamera.transform.localPosition.y, MinigameCamera.transform.localPosition.z);

            for (int x = 0; x < BackgroundMeshes.Length; x++)
            {
                if (BackgroundMeshes[x] != null)
                {
                    BackgroundMeshes[x].sharedMaterial = BlackMaterial;
                }
            }
            // SHALAT environment pieces: entry 0 gets a positive x scale and entry 1 a negative
            // one, the reverse of the phone layout.
            if (this.MinigameType == MinigameType.SHALAT)
            {
                EnvironmentAnimator[0].transform.localScale = new Vector3(Mathf.Abs(EnvironmentAnimator[0].transform.localScale.x), Mathf.Abs(EnvironmentAnimator[0].transform.localScale.y), Mathf.Abs(EnvironmentAnimator[0].transform.localScale.z));
                EnvironmentAnimator[1].transform.localScale = new Vector3(-Mathf.Abs(EnvironmentAnimator[1].transform.localScale.x), Mathf.Abs(EnvironmentAnimator[1].transform.localScale.y), Mathf.Abs(EnvironmentAnimator[1].transform.localScale.z));
            }

            if (this.MinigameType == MinigameType.PUASA)
            {
                NatureBackgroundModel.transform.parent.localScale = new Vector3(-1, 1, 1);
                AdditionalTriviaAnimator[0].transform.localScale = new Vector3(-Mathf.Abs(AdditionalTriviaAnimator[0].transform.localScale.x), Mathf.Abs(AdditionalTriviaAnimator[0].transform.localScale.y), Mathf.Abs(AdditionalTriviaAnimator[0].transform.localScale.z));
                AdditionalTriviaAnimator[1].transform.localScale = new Vector3(Mathf.Abs(AdditionalTriviaAnimator[1].transform.localScale.x), Mathf.Abs(AdditionalTriviaAnimator[1].transform.localScale.y), Mathf.Abs(AdditionalTriviaAnimator[1].transform.localScale.z));
            }
        }
        else
        {
            // Phone layout: flashlight off, unmirrored UI, camera at x -0.16 and the default
            // background material.
            ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(false);

            DebugCameraView.transform.parent.localEulerAngles = Vector3.zero;

            MinigameUI.transform.parent.localScale = Vector3.one;

            correctPopup.transform.localScale = Vector3.one;
            ExitPopup.transform.localScale = Vector3.one;
            WrongPopup.transform.localScale = Vector3.one;

            DebugCameraView.transform.parent.localEulerAngles = new Vector3(0f, 0, 0);

            if (this.MinigameType == MinigameType.WUDHU)
            {
                if (SlideInstruction != null)
                {
                    SlideInstruction.SetActive(true);
                }
                WaterTapParticle.transform.parent.parent.localScale = new Vector3(1f, 1, 1);
                WaterTapParticle.startSize = 1.5f;
            }

            ModelAnimator.transform.localScale = new Vector3(-100, 100, 100);

            if (InGameSplashScreen != null)
            {
                InGameSplashScreen.transform.localScale = new Vector3(Mathf.Abs(InGameSplashScreen.transform.localScale.x), Mathf.Abs(InGameSplashScreen.transform.localScale.y), Mathf.Abs(InGameSplashScreen.transform.localScale.z));
                InGameSplashScreen.GetComponent<Image>().color = new Color(255, 255, 255, 255);

            }

            MinigameCamera.transform.localEulerAngles = new Vector3(MinigameCamera.transform.localEulerAngles.x, MinigameCamera.transform.localEulerAngles.y, 0);
            MinigameCamera.transform.localPosition = new Vector3(-0.16f, MinigameCamera.transform.localPosition.y, MinigameCamera.transform.localPosition.z);

            for (int x = 0; x < BackgroundMeshes.Length; x++)
            {
                if (BackgroundMeshes[x] != null)
                {
                    BackgroundMeshes[x].sharedMaterial = DefaultMaterial;
                }
            }
            if (this.MinigameType == MinigameType.SHALAT)
            {
                if (SlideInstruction != null)
                {
                    SlideInstruction.SetActive(false);
                }

                EnvironmentAnimator[0].transform.localScale = new Vector3(-Mathf.Abs(EnvironmentAnimator[0].transform.localScale.x), Mathf.Abs(EnvironmentAnimator[0].transform.localScale.y), Mathf.Abs(EnvironmentAnimator[0].transform.localScale.z));
                EnvironmentAnimator[1].transform.localScale = new Vector3(Mathf.Abs(EnvironmentAnimator[1].transform.localScale.x), Mathf.Abs(EnvironmentAnimator[1].transform.localScale.y), Mathf.Abs(EnvironmentAnimator[1].transform.localScale.z));
            }

            if (this.MinigameType == MinigameType.PUASA)
            {
                if (SlideInstruction != null)
                {
                    SlideInstruction.SetActive(false);
                }

                NatureBackgroundModel.transform.parent.localScale = new Vector3(1, 1, 1);
                AdditionalTriviaAnimator[0].transform.localScale = new Vector3(Mathf.Abs(AdditionalTriviaAnimator[0].transform.localScale.x), Mathf.Abs(AdditionalTriviaAnimator[0].transform.localScale.y), Mathf.Abs(AdditionalTriviaAnimator[0].transform.localScale.z));
                AdditionalTriviaAnimator[1].transform.localScale = new Vector3(-Mathf.Abs(AdditionalTriviaAnimator[1].transform.localScale.x), Mathf.Abs(AdditionalTriviaAnimator[1].transform.localScale.y), Mathf.Abs(AdditionalTriviaAnimator[1].transform.localScale.z));
            }
        }

        StaticVars.DisplayedObjectLevel = ObjectLevel.InGame;
        MyAnalytics.ReportMinigamePlayed(StaticVars.MinigameId, false);
        StaticVars.QuitOnEscape = false;
        ExitPopup.transform.localScale = Vector3.one * 0.8f;
        ExitPopup.SetActive(false);
        // Makes the next LateUpdate reset the environment animators for this round.
        _isEnvironmentAnimatorMarked = false;
        _minigamePhase = MinigamePhase.INGAME;

        ShowMinigameUI();
        DebugCameraView.SetActive(true);

        // AnimatorKeys[Length - 2] is the starting trigger; PUASA uses its own PuasaInit trigger
        // instead.
        if (this.MinigameType != MinigameType.PUASA)
            ModelAnimator.SetTrigger(AnimatorKeys[AnimatorKeys.Length - 2]);
        MinigameCamera.SetActive(true);
        MinigameCamera.transform.parent.parent.gameObject.SetActive(true);
        HomeCamera.SetActive(false);

        // Rotation is off by default and turned on per type below.
        if (_cameraRotator != null)
        {
            _cameraRotator.AllowRotation = false;
            _cameraRotator.ResetPosition();
        }
        
        switch (MinigameType)
        {
            // WUDHU allows free camera rotation only in the phone layout.
            case MinigameType.WUDHU:
                _voiceAudioSource.clip = _voiceAudioStorage.audioStorage[0];
                _voiceAudioSource.Play();

                FirstHints[_currentQuestionNumber] = FirstHints[_currentQuestionNumber].Replace("\\n", "\n");
                HintTextObject.text = FirstHints[_currentQuestionNumber];

                _scannedCardType = TrackableObjectType.ANSWER_CARD_WUDHU;

                if (_cameraRotator != null)
                {
                    if (!StaticVars.UseSmartBox)
                        _cameraRotator.AllowRotation = true;
                    else
                        _cameraRotator.AllowRotation = false;
                }

                ModelAnimator.SetTrigger(AnimatorKeys[AnimatorKeys.Length - 2]);
                break;
            // SHALAT restarts every environment animator from DefaultState.
            case MinigameType.SHALAT:
                _voiceAudioSource.clip = _voiceAudioStorage.audioStorage[1];
                _voiceAudioSource.Play();

                FirstHints[_currentQuestionNumber] = FirstHints[_currentQuestionNumber].Replace("\\n", "\n");
                HintTextObject.text = FirstHints[_currentQuestionNumber];

                _scannedCardType = TrackableObjectType.ANSWER_CARD_SHALAT;

                for (int i = 0; i < EnvironmentAnimator.Length; i++)
                {
                    EnvironmentAnimator[i].gameObject.SetActive(true);
                    EnvironmentAnimator[i].Play("DefaultState", -1, 0f);
                }

                ModelAnimator.SetTrigger(AnimatorKeys[AnimatorKeys.Length - 2]);
                break;
            // PUASA has no hint list, so a fixed prompt is shown instead, and StaticVars is
            // reloaded from PlayerPrefs.
            case MinigameType.PUASA:
                _voiceAudioSource.clip = _voiceAudioStorage.audioStorage[0];
                _voiceAudioSource.Play();

                ModelAnimator.SetTrigger("PuasaInit");

                _sfxAudioSource.clip = _correctAudio;

                _scannedCardType = TrackableObjectType.TRIVIA_GAME_CARD;

                HintTextObject.text = "Ayo, scan kartumu di sini!";

                StaticVars.ReloadFromPlayerPrefs();
                break;
        }

        // Score and combo reset for every type; only SHALAT tracks rakaat, starting at 1.
        _currentCombo = 1;
        _score = 0;
        _displayedScore = 0;

        if (this.MinigameType == MinigameType.SHALAT)
        {
            _currentRakaat = 1;
            RakaatTextObject.text = "1";
        }
        _allowAnswer = true;
        _allowAnswerTemp = true;

        // Only WUDHU and SHALAT show progress and score; the slider counts correct answers up to
        // QuestionAmount.
        if (this.MinigameType == MinigameType.WUDHU || this.MinigameType == MinigameType.SHALAT)
        {
            ProgressSlider.maxValue = QuestionAmount;
            ProgressSlider.value = 0;

            ScoreText.transform.parent.gameObject.SetActive(true);

            if (this.MinigameType == MinigameType.SHALAT)
                RakaatTextObject.transform.parent.gameObject.SetActive(true);
        }
		
		if(AchievementProgressBar != null)
        {
            AchievementProgressBar.maxValue = 100;
        }
        
        ScoreText.text = "0";
    }

    /// <summary>
    /// Sends the current trivia count with id 13 when the user is signed in and the network is
    /// reachable; PlayTrivia calls this only for a newly scanned trivia.
    /// </summary>
    private void SubmitTriviaProgressToServer()
    {
        bool connected = !(Application.internetReachability == NetworkReachability.NotReachable);
        if (serviceManager.Onyx.User.IsAuthenticated && connected)
        {
            serviceManager.AchievementSubmitProgress(13, _progressAmount);
        }
        else
        {
            Debug.Log("there is no token or there is no internet connection");
        }
    }

    /// <summary>
    /// One-shot reset after each MinigameStart. It clears the five SHALAT prayer bools or the PUASA
    /// scan state, restarts those animators from DefaultState, then sets the bool named
    /// _minigameName[MinigameId] on every environment animator; MinigameId 2, for example, sets the
    /// third name.
    /// </summary>
    private void LateUpdate()
    {
        if (!_isEnvironmentAnimatorMarked)
        {
            if (MinigameType == MinigameType.SHALAT)
            {
                for (int i = 0; i < EnvironmentAnimator.Length; i++)
                {
                    EnvironmentAnimator[i].SetBool("Shubuh", false);
                    EnvironmentAnimator[i].SetBool("Zhuhur", false);
                    EnvironmentAnimator[i].SetBool("Ashar", false);
                    EnvironmentAnimator[i].SetBool("Maghrib", false);
                    EnvironmentAnimator[i].SetBool("Isya", false);

                    EnvironmentAnimator[i].Play("DefaultState", -1, 0f);
                }
            }

            if (this.MinigameType == MinigameType.PUASA)
            {
                for (int i = 0; i < AdditionalTriviaAnimator.Length; i++)
                {
                    AdditionalTriviaAnimator[i].SetBool("PuasaScan", false);

                    // Animator i resets trigger Puasa(i+1): entry 0 clears Puasa1 and entry 1
                    // clears Puasa2.
                    AdditionalTriviaAnimator[i].ResetTrigger("Puasa" + (i + 1));

                    AdditionalTriviaAnimator[i].Play("DefaultState", -1, 0f);
                }
            }

            for (int i = 0; i < EnvironmentAnimator.Length; i++)
            {
                EnvironmentAnimator[i].SetBool(_minigameName[StaticVars.MinigameId], true);
            }

            _isEnvironmentAnimatorMarked = true;
        }
    }

    /// <summary>
    /// Escape opens ExitPopup only when answers are allowed and the exit button is visible. A
    /// second Escape while the popup is open plays the sound and copies _allowAnswerTemp back into
    /// _allowAnswer.
    /// </summary>
    private void Update()
    {
        // Prompt exit button
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!ExitPopup.activeSelf)
            {
                if (_allowAnswer)
                {
                    MyAnalytics.ReportButton("minigameExit");
                    _sfxAudioSource.clip = _sfxAudioStorage.audioStorage[1];
                    _sfxAudioSource.Play();

                    if (ExitButton.activeSelf)
                        ExitPopup.SetActive(true);
                }
            }
            else
            {
                _sfxAudioSource.clip = _sfxAudioStorage.audioStorage[1];
                _sfxAudioSource.Play();

                _allowAnswer = _allowAnswerTemp;
            }
        }

        // Recomputed every frame: _allowAnswer is false while ExitPopup is open, and otherwise
        // true whenever _allowAnswerTemp is set. This blocks scans behind the popup without
        // touching _allowAnswerTemp, which AnswerQuestion and PrepareNextAnswer own.
        if (ExitPopup.activeSelf)
        {
            _allowAnswer = false;
        }
        else
        {
            if (_allowAnswerTemp)
                _allowAnswer = true;
        }
    }

    /// <summary>
    /// After the delay, clears every AnimatorKeys trigger so none of them fires later, then
    /// restarts ModelAnimator at AnimationStateName from its beginning when a name is set.
    /// </summary>
    private IEnumerator CheatAnimation(float delay)
    {
        yield return new WaitForSeconds(delay);

        for (int i = 0; i < AnimatorKeys.Length; i++)
        {
            ModelAnimator.ResetTrigger(AnimatorKeys[i]);
        }
        if (!string.IsNullOrEmpty(AnimationStateName))
            ModelAnimator.Play(AnimationStateName, -1, 0f);
    }

    /// <summary>
    /// Handles a scanned answer card for WUDHU and SHALAT. A card is taken only when _allowAnswer
    /// is set and the phase is INGAME. answerId 0 changes nothing but still runs PrepareNextAnswer.
    /// Any other id locks input and hides the camera view and exit button; a match with
    /// _currentQuestionAnswer scores and advances, while a mismatch resets the combo and shows
    /// WrongPopup without advancing.
    /// </summary>
    public void AnswerQuestion(TrackableObjectType cardType, int answerId, bool playSound = false, int audioIndex = 0,
        float delay = 4, float lockDuration = 1.5f, float animDelay = 0, bool DialogBoxOnTop = false)
    {
        if (_allowAnswer)
        {
            ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(false);

            // DialogBoxOnTop moves the hint box to y 500; otherwise it goes back to y -200, the
            // position used at start.
            if (DialogBoxOnTop)
            {
                HintTextObject.transform.parent.localPosition = new Vector3(0, 500, 0);
            }
            else
            {
                HintTextObject.transform.parent.localPosition = new Vector3(0, -200, 0);
            }

            if (_minigamePhase == MinigamePhase.INGAME)
            {
                if (this.MinigameType == MinigameType.WUDHU || this.MinigameType == MinigameType.SHALAT)
                {
                    if (answerId != 0)
                    {
                        _allowAnswer = false;
                        _allowAnswerTemp = false;

                        DebugCameraView.SetActive(false);
                        ExitButton.SetActive(false);

                        bool isAnswerCorrect;

                        if (answerId == _currentQuestionAnswer)
                        {
                            MyAnalytics.ReportAnswers(string.Empty);

                            MyAnalytics.ReportAnswers(":shalatWudhu");
                            MyAnalytics.ReportAnswers(":shalatWudhu:correct");

                            if (this.MinigameType == MinigameType.SHALAT)
                            {
                                // In SHALAT, answer id 1 advances the rakaat count and pulses its
                                // label to 1.2x and back, 0.25 s each way.
                                if (answerId == 1)
                                {
                                    _currentRakaat++;
                                    Z.Tools.ZTween.ZTweenManager.ScaleLocalScaleTo(RakaatTextObject.transform.parent, Vector3.one * 1.2f, 0.25f, true)
                                        .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD)
                                        .SetOnFinish(() =>
                                        {
                                            Z.Tools.ZTween.ZTweenManager.ScaleLocalScaleTo(RakaatTextObject.transform.parent, Vector3.one, 0.25f, true).SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);
                                        });
                                    RakaatTextObject.text = _currentRakaat.ToString();
                                }

                                if (answerId == 2 || answerId == 14 || answerId == 15 || answerId == 16 || answerId == 17)
                                    StartCoroutine(AnimateSpecialObjects());
                            }

                            // Called before the increment, so the anchor index is the 0-based
                            // number of the question just answered.
                            ToggleCameraPosition(_currentQuestionNumber);

                            isAnswerCorrect = true;

                            HintTextObject.transform.parent.gameObject.SetActive(false);

                            StartCoroutine(PlayDelayedAnimation(animDelay));

                            _currentQuestionNumber++;

                            // Points grow with the streak: with ComboPower 1.1, combos 1, 2 and 3
                            // award 100, 200 and 300, and a wrong answer in between restarts the
                            // award at 100.
                            int tempScore = 100 * (int)Mathf.Pow(_currentCombo, ComboPower);
                            _score += tempScore;
                            AddScoreText.text = "+" + tempScore;
                            _currentCombo++;

                            ProgressSlider.value++;

                            // Example: 3 questions (max 600) answered correct, wrong, correct,
                            // correct score 100 + 100 + 200 = 400, giving floor(66.67) = 66.
                            _scorePercentage = Mathf.FloorToInt((float)_score / _maxScore * 100);

                            // On the last question: grade by percentage, fill in the achievement
                            // visuals and start the end sequence.
                            if (_currentQuestionNumber == QuestionAmount)
                            {
                                _sfxAudioSource.clip = _correctAudio;

                                correctPopup.SetActive(true);

                                AchievementProgressBar.maxValue = 100;

                                // Clears all three grade visuals first, so at most one is shown by
                                // the branches below.
                                for (int i = 0; i < 3; i++)
                                {
                                    EndPopupVisualScore[i].SetActive(false);
                                    AchievementVisualScore[i].SetActive(false);
                                }

                                // Grades: exactly 100 is A, 50 to 99 is B and 0 to 49 is C, so the
                                // 66 in the example is a B. A negative value would show no grade
                                // and set 99.
                                if (_scorePercentage == 100)
                                {
                                    EndPopupVisualScore[0].SetActive(true);
                                    AchievementVisualScore[0].SetActive(true);

                                    AchievementProgressBar.value = 100F;

                                    _popupScoreIndex = 0;

                                    MyAnalytics.ReportScores(StaticVars.MinigameId, "A", _score);
                                }
                                else if (_scorePercentage > 49)
                                {
                                    EndPopupVisualScore[1].SetActive(true);
                                    AchievementVisualScore[1].SetActive(true);
                                    AchievementProgressBar.value = 66;

                                    _popupScoreIndex = 1;

                                    MyAnalytics.ReportScores(StaticVars.MinigameId, "B", _score);
                                }
                                else if (_scorePercentage > -1)
                                {
                                    EndPopupVisualScore[2].SetActive(true);
                                    AchievementVisualScore[2].SetActive(true);
                                    AchievementProgressBar.value = 33;

                                    _popupScoreIndex = 2;

                                    MyAnalytics.ReportScores(StaticVars.MinigameId, "C", _score);
                                }
                                else
                                {
                                    _popupScoreIndex = 99;
                                }

                                // SHALAT passes a longer end delay to PrepareEndGame (58 rather
                                // than 31).
                                if (this.MinigameType == MinigameType.SHALAT)
                                {
                                    StartCoroutine(PrepareEndGame(58));
                                }
                                else
                                {
                                    StartCoroutine(PrepareEndGame(31));
                                }

                            }
                            else
                            {
                                _sfxAudioSource.clip = _correctAudio;

                                correctPopup.SetActive(true);
                            }

                            // Ducks music to half the option volume, which PrepareNextAnswer
                            // restores; the voice clip plays after the given delay.
                            if (playSound)
                            {
                                StaticVars.MusicVolume = Mathf.RoundToInt(StaticVars.OptionMusicVolume * 0.5f);

                                _answerClip = _voiceAudioStorage.audioStorage[audioIndex];

                                StartCoroutine(PlayDelayedAudio(delay));

                            }

                            if (ProgressNumberText != null)
                                ProgressNumberText.text = _currentQuestionNumber.ToString();
                        }
                        else
                        {
                            MyAnalytics.ReportAnswers(string.Empty);

                            MyAnalytics.ReportAnswers(":shalatWudhu");
                            MyAnalytics.ReportAnswers(":shalatWudhu:false");

                            isAnswerCorrect = false;

                            _sfxAudioSource.clip = _falseAudio;



                            WrongPopup.SetActive(true);

                            _currentCombo = 1;
                        }

                        // Plays whichever clip was chosen above: _correctAudio or _falseAudio.
                        _sfxAudioSource.Play();

                        if (isAnswerCorrect)
                        {
                            StartCoroutine(PlayVoiceSFX(5));
                        }
                        else
                        {
                            StartCoroutine(PlayVoiceSFX(6));
                            // Wrong answers get 2.5 s, which PrepareNextAnswer raises to its 4 s
                            // minimum.
                            lockDuration = 2.5f;
                        }
                    }

                    // Runs for answerId 0 too, re-enabling input and the hint after its minimum
                    // wait.
                    StartCoroutine(PrepareNextAnswer(lockDuration));
                }
            }
        }
    }

    /// <summary>
    /// PUASA counterpart of AnswerQuestion. Any non-zero triviaId is accepted: input is locked,
    /// correctPopup is shown with TriviaLabel as its title, the trivia is recorded in ProgressData,
    /// and the animation, unlock and optional audio coroutines start in parallel.
    /// </summary>
    public void PlayTrivia(int triviaId, bool playSound = false, int audioIndex = 0, float delay = 0, float lockDuration = 1.5f, float animDelay = 0, string TriviaLabel = " ", bool DialogBoxOnTop = false)
    {
        if (this.MinigameType == MinigameType.PUASA && _allowAnswer)
        {
            ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(false);

            if (DialogBoxOnTop)
            {
                HintTextObject.transform.parent.localPosition = new Vector3(0, 500, 0);
            }
            else
            {
                HintTextObject.transform.parent.localPosition = new Vector3(0, -200, 0);
            }

            if (_minigamePhase == MinigamePhase.INGAME)
            {
                if (triviaId != 0)
                {
                    MyAnalytics.ReportAnswers(string.Empty);

                    MyAnalytics.ReportAnswers(":trivia");

                    DebugCameraView.SetActive(false);
                    ExitButton.SetActive(false);

                    HintTextObject.transform.parent.gameObject.SetActive(false);

                    _sfxAudioSource.clip = _correctAudio;
                    // Sound returns to the option volume before the feedback clip plays, undoing
                    // any earlier trivia ducking.
                    StaticVars.SoundVolume = StaticVars.OptionSoundVolume;

                    _sfxAudioSource.Play();
                    _allowAnswer = false;
                    _allowAnswerTemp = false;
                    TriviaTitle.text = TriviaLabel;
                    correctPopup.SetActive(true);

                    // The status is read before marking, so the server is updated only on the
                    // first scan of a trivia; a rescan still plays but leaves the count unchanged.
                    bool isTriviaScanned = ProgressData.ReadTriviaScanStatus(triviaId);

                    if (!isTriviaScanned)
                    {
                        ProgressData.MarkTriviaAsRead(triviaId);
                    }
                    // Recounted on every scan; this count drives the milestone checks below.
                    _progressAmount = ProgressData.CountTriviaProgress();
                    if (!isTriviaScanned)
                        SubmitTriviaProgressToServer();

                    // Milestone popups appear at exactly 10, 20 and 30 scanned trivia, each shown
                    // once because of its StaticVars flag.
                    if (_progressAmount == 30 && !StaticVars.TriviaAllScanned)
                    {
                        StaticVars.TriviaAllScanned = true;
                        AchievementVisualScore[0].SetActive(true);
                        PopupController.ShowPopup(5, "30 Trivia Ramadhan", "Kamu sudah mempelajari 30 hal tentang Ramadhan", 0);

                    }

                    if (_progressAmount == 20 && !StaticVars.Trivia20Scanned)
                    {
                        StaticVars.Trivia20Scanned = true;
                        AchievementVisualScore[0].SetActive(true);
                        PopupController.ShowPopup(4, "20 Trivia Ramadhan", "Kamu sudah mempelajari 20 hal tentang Ramadhan", 0);
                    }

                    if (_progressAmount == 10 && !StaticVars.Trivia10Scanned)
                    {
                        StaticVars.Trivia10Scanned = true;
                        AchievementVisualScore[0].SetActive(true);
                        PopupController.ShowPopup(3, "10 Trivia Ramadhan", "Kamu sudah mempelajari 10 hal tentang Ramadhan", 0);
                    }

                    // The trigger name is built from the id: triviaId 11 gives Puasa11.
                    string animKey = "Puasa" + triviaId;

                    StartCoroutine(PlayTriviaAnimation(animKey, animDelay));

                    StartCoroutine(PrepareNextAnswer(lockDuration));

                    if (playSound)
                    {
                        StartCoroutine(PlayTriviaAudio(delay, audioIndex));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Splash and animation timeline for a trivia. After 3 s the splash and the last sfx clip play;
    /// 1 s later the model and trivia animator 1 get the trigger and PuasaScan; trivia animator 0
    /// follows 0.4 s after that; and the splash exits animDelay seconds later.
    /// </summary>
    private IEnumerator PlayTriviaAnimation(string animKey, float animDelay)
    {
        yield return new WaitForSeconds(3);
        InGameSplashScreen.SetActive(true);

        _sfxAudioSource.clip = _sfxAudioStorage.audioStorage[_sfxAudioStorage.audioStorage.Length - 1];
        _sfxAudioSource.Play();

        yield return new WaitForSeconds(1f);
        ModelAnimator.SetBool("PuasaScan", true);
        ModelAnimator.SetTrigger(animKey);

        AdditionalTriviaAnimator[1].SetTrigger(animKey);
        AdditionalTriviaAnimator[1].SetBool("PuasaScan", true);

        yield return new WaitForSeconds(0.4f);

        AdditionalTriviaAnimator[0].SetTrigger(animKey);
        AdditionalTriviaAnimator[0].SetBool("PuasaScan", true);

        // Puasa11 also shows the nature background.
        if (string.Equals(animKey, "Puasa11"))
            NatureBackgroundModel.SetActive(true);

        yield return new WaitForSeconds(animDelay);

        InGameSplashScreen.GetComponent<Animator>().SetTrigger("TriggerExit");
    }

    /// <summary>
    /// Waits 4 + delay + 2 seconds, plus 5 more for audioIndex 23, so a delay of 0 plays at 6 s.
    /// Music and sound are then lowered to 30% of their option values, rounded (80 becomes 24),
    /// before the voice clip plays.
    /// </summary>
    private IEnumerator PlayTriviaAudio(float delay, int audioIndex)
    {
        yield return new WaitForSeconds(4);
        yield return new WaitForSeconds(delay + 2);

        if (audioIndex == 23)
            yield return new WaitForSeconds(5);

        StaticVars.MusicVolume = Mathf.RoundToInt(StaticVars.OptionMusicVolume * 0.3f);
        StaticVars.SoundVolume = Mathf.RoundToInt(StaticVars.OptionSoundVolume * 0.3f);

        if (_voiceAudioSource != null)
        {
            _voiceAudioSource.clip = _voiceAudioStorage.audioStorage[audioIndex];
            _voiceAudioSource.Play();
        }
        if (_sfxAudioSource != null)
        {
            // These indices also play sfx storage entry audioIndex + 6; for example, index 12
            // plays entry 18.
            if (audioIndex == 12 || audioIndex == 13 || audioIndex == 16 || audioIndex == 25)//talk SFX
            {
                _sfxAudioSource.clip = _sfxAudioStorage.audioStorage[audioIndex + 6];
                _sfxAudioSource.Play();
            }
        }
    }

    /// <summary>
    /// Sets the global id that selects names, clips, high-score slots and achievement ids for the
    /// next round.
    /// </summary>
    public void setMinigameId(int value)
    {
        StaticVars.MinigameId = value;
    }

    /// <summary>
    /// Teardown shared by OnDisable and ConditionalEndGame. It saves StaticVars, switches back to
    /// the home camera, resets the animators, stops and unloads both audio stores, restores the
    /// global flags, and deactivates this object before a GC pass and an unused-asset unload.
    /// </summary>
    public void EndMinigame()
    {
        StaticVars.SaveToPlayerPrefs();

        if (SlideInstruction != null)
        {
            SlideInstruction.SetActive(false);
        }
        if (MinigameCamera != null)
        {
            MinigameCamera.SetActive(false);
        }
        if (ARCamera != null)
        {
            ARCamera.GetComponent<CameraInitiator>().ToggleFlashlight(false);
        }
        ARCamera.SetActive(false);

        if (HomeCamera != null)
        {
            HomeCamera.SetActive(true);
        }
        if (ModelAnimator != null)
        {
            ModelAnimator.Play("Idle", -1, 0f);
        }
        for (int i = 0; i < AdditionalTriviaAnimator.Length; i++)
        {
            if (AdditionalTriviaAnimator[i] != null)
            {
                // Sets PuasaScan to true on each trivia animator; LateUpdate clears it again on
                // the next start.
                AdditionalTriviaAnimator[i].SetBool("PuasaScan", true);
            }
        }

        if (this.MinigameType == MinigameType.WUDHU)
        {
            WaterTapParticle.Stop();
        }

        if (correctPopup != null)
        {
            correctPopup.SetActive(false);
        }
        if (WrongPopup != null)
        {
            WrongPopup.SetActive(false);
        }
        if (_voiceAudioSource != null)
        {
            _voiceAudioSource.Stop();
        }
        if (_sfxAudioSource != null)
        {
            _sfxAudioSource.Stop();
        }
        if (_sfxAudioStorage != null)
        {
            _sfxAudioStorage.UnloadAudios();
        }
        if (_voiceAudioStorage != null)
        {
            _voiceAudioStorage.UnloadAudios();
        }

        // Automatic recording is re-enabled only when its option is on.
        if (StaticVars.OptionAutoDetect)
            StaticVars.AllowAutoRecord = true;

        if (DebugCameraView != null)
        {
            DebugCameraView.SetActive(false);
        }

        MinigameUI.SetActive(false);
        StaticVars.GameIsOn = false;
        StaticVars.QuitOnEscape = true;
        StaticVars.DisplayedObjectLevel = ObjectLevel.ExitButton;
        // Smart-box mode is cleared, so each round must set it again before enabling.
        StaticVars.UseSmartBox = false;

        gameObject.SetActive(false);

        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Ends the round only if this object is currently active.
    /// </summary>
    public void ConditionalEndGame()
    {
        if (gameObject.activeSelf)
            EndMinigame();
    }

    private void ShowMinigameUI()
    {
        if (MinigameUI != null)
        {
            MinigameUI.SetActive(true);
            DebugCameraView.SetActive(true);
        }
    }

    /// <summary>
    /// Tweens the minigame camera and its parent to CameraAnchors[index] over 2 s, then sets free
    /// rotation. For SHALAT, the anchor named [Anchor] Shalat_DefaultPosition allows rotation only
    /// in the phone layout after more than one answer, and reissues the same three tweens. Other
    /// anchors, and all non-PUASA types, use ToggleRotator. A null anchor skips the move but still
    /// toggles rotation outside PUASA.
    /// </summary>
    private void ToggleCameraPosition(int index)
    {
        if (CameraAnchors[index] != null)
        {
            Z.Tools.ZTween.ZTweenManager
                .RotateLocalEulerAnglesTo(MinigameCamera.transform.parent, CameraAnchors[index].transform.parent.localEulerAngles, 2, true)
                .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);

            Z.Tools.ZTween.ZTweenManager
                .MoveLocalPositionTo(MinigameCamera.transform, CameraAnchors[index].transform.localPosition, 2, true)
                .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);

            Z.Tools.ZTween.ZTweenManager
                .MoveLocalPositionTo(MinigameCamera.transform.parent, CameraAnchors[index].transform.parent.localPosition, 2, true)
                .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);

            if (_cameraRotator != null)
            {
                if (this.MinigameType == MinigameType.SHALAT)
                {

                    if (CameraAnchors[index].name.Equals("[Anchor] Shalat_DefaultPosition"))
                    {
                        if (StaticVars.UseSmartBox)
                        {
                            if (SlideInstruction != null)
                            {
                                SlideInstruction.SetActive(false);
                            }

                            _cameraRotator.AllowRotation = false;
                        }
                        else
                        {
                            // _currentQuestionNumber is still the 0-based index here, so rotation
                            // becomes available from the third answered question onward.
                            if (_currentQuestionNumber > 1)
                            {
                                if (SlideInstruction != null)
                                {
                                    SlideInstruction.SetActive(true);
                                }
                                _cameraRotator.AllowRotation = true;
                            }
                            else
                            {
                                if (SlideInstruction != null)
                                {
                                    SlideInstruction.SetActive(false);
                                }
                                _cameraRotator.AllowRotation = false;
                            }
                        }

                        Z.Tools.ZTween.ZTweenManager
                            .RotateLocalEulerAnglesTo(MinigameCamera.transform.parent, CameraAnchors[index].transform.parent.localEulerAngles, 2, true)
                            .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);

                        Z.Tools.ZTween.ZTweenManager
                            .MoveLocalPositionTo(MinigameCamera.transform, CameraAnchors[index].transform.localPosition, 2, true)
                            .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);

                        Z.Tools.ZTween.ZTweenManager
                            .MoveLocalPositionTo(MinigameCamera.transform.parent, CameraAnchors[index].transform.parent.localPosition, 2, true)
                            .SetEaseType(Z.Tools.ZTween.ZTweenEaseType.EASE_OUT_QUAD);
                    }
                    else
                    {
                        ToggleRotator();
                    }
                }
                else if (this.MinigameType != MinigameType.PUASA)
                {
                    ToggleRotator();
                }
            }
        }
        else if (_cameraRotator != null)
        {
            if (this.MinigameType != MinigameType.PUASA)
            {
                ToggleRotator();
            }
        }
    }

    /// <summary>
    /// Smart-box mode freezes rotation and hides the slide hint; the phone layout enables rotation
    /// and shows the hint.
    /// </summary>
    private void ToggleRotator()
    {
        if (StaticVars.UseSmartBox)
        {
            if (SlideInstruction != null)
            {
                SlideInstruction.SetActive(false);
            }

            _cameraRotator.AllowRotation = false;
        }
        else
        {
            if (SlideInstruction != null)
            {
                SlideInstruction.SetActive(true);
            }
            _cameraRotator.AllowRotation = true;
        }
    }
}
