// The scene "Main" as the Unity editor holds it, built in code: objects, components, inspector fields
// and the handlers wired to buttons, sliders and toggles. The example and the tests both build it here.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Renvetra.Onyx.Unity;
using Renvetra.Onyx.Unity.Externals;
using TalkingSali.GameController;
using Vuforia;

/// <summary>
/// Builds every object under inactive roots, sets the fields the scripts read, wires the handlers, then
/// activates the roots (Awake and OnEnable run; Start waits for the first frame). Components update in the
/// order they are added: GameController, the home layers' Escape handlers, the minigame popups' Escape
/// handlers, the minigames; so one Escape closes one layer.
/// </summary>
public class GameScene
{
    /// <summary>
    /// Opened by the version popup's update button.
    /// </summary>
    public const string StoreUrl = "https://store.example/apps/details?id=com.example.cardgame";

    public GameController GameController;
    public AuthenticationController Auth;
    public OnyxManager Onyx;
    /// <summary>
    /// One unlocker per card pack, stored by Pack at the index that is the pack id (0 to 2).
    /// </summary>
    public CardUnlocker[] CardUnlockers = new CardUnlocker[3];
    /// <summary>
    /// Set only in BuildMinigames, which runs after BuildHome. The play-button lambdas in Pack read
    /// these fields when clicked, not when built, so they see the controllers. Card stores the
    /// controller directly, so BuildCards must run after BuildMinigames.
    /// </summary>
    public MiniGameController Wudhu, Shalat, Puasa;
    public EveryplayIntegration Everyplay;
    public TimeKeeper TimeKeeper;
    public AzanSync AzanSync;
    public NotificationCaller NotificationCaller;
    public AppsFlyerTrackerCallbacks AppsFlyer;
    public CameraInitiator ARCamera;
    public AchievementPopupController AchievementPopups;
    /// <summary>The picture cards by name: W1-W7 (wudhu), S1-S8 (shalat), T1-T30 (trivia).</summary>
    public readonly Dictionary<string, TrackableBehaviour> Cards = new Dictionary<string, TrackableBehaviour>();
    /// <summary>
    /// Roots to activate at the end of Build, in the order they were created. Roots made with
    /// activate false are not in this list.
    /// </summary>
    public readonly List<GameObject> Roots = new List<GameObject>();

    // Objects one part of the scene builds and another part's fields point at.
    private GameObject _loading, _ui, _correct, _wrong, _exitButton, _exitPopup, _endPopup, _debugView, _slide, _splash;
    /// <summary>
    /// Cameras and audio objects are built by BuildAudioAndCameras and read by BuildHome and
    /// Minigame, so that method has to run before both.
    /// </summary>
    private GameObject _arCamera, _minigameCamera, _homeCamera, _sfx, _voice, _bgm, _welcome, _anchors;
    /// <summary>
    /// The shared minigame canvas elements are built by BuildMinigameCanvas. Build calls it first
    /// because Minigame copies these fields into each controller and Launch uses _loading.
    /// </summary>
    private Text _hint, _score, _progressNumber, _addScore, _rakaat, _triviaTitle, _endScore;
    private Slider _progress, _achievementBar;
    private GameObject[] _endGrades, _achievementGrades;
    private Button _exitNo, _exitYes, _endClose;

    /// <summary>
    /// The order matters. The canvas comes first so its fields exist for Minigame. GameController
    /// is added early so it updates before the Escape handlers. Auth exists before Pack and
    /// Minigame store it. BuildMinigames runs before BuildCards. Every root stays inactive until
    /// the end, so Awake and OnEnable only ever see finished fields.
    /// </summary>
    public static GameScene Build()
    {
        GameScene scene = new GameScene();
        scene.BuildMinigameCanvas();
        GameObject manager = scene.Root("GameManager");
        scene.GameController = manager.AddComponent<GameController>();
        scene.Auth = manager.AddComponent<AuthenticationController>();
        scene.Onyx = scene.Root("OnyxManager").AddComponent<OnyxManager>();
        // Set while the root is inactive, so the manager's Awake already sees these values on
        // activation.
        scene.Onyx.GameId = "7";
        scene.Onyx._apiKey = "game-android";
        scene.Onyx.PushAppId = "game-push";
        // The authentication controller is handed the manager directly; it does not look it up.
        scene.Auth.Onyx = scene.Onyx;
        scene.BuildAudioAndCameras();
        scene.BuildHome();
        scene.BuildServices();
        scene.BuildMinigames();
        scene.BuildCards();
        // A root left out of Roots, such as a minigame or the prefab holder, stays inactive after
        // this loop.
        foreach (GameObject root in scene.Roots)
        {
            root.SetActive(true);
        }
        return scene;
    }

    // ---- building blocks ----
    /// <summary>A root, inactive while it is built; activated at the end unless it stays off.</summary>
    private GameObject Root(string name, bool activate = true)
    {
        GameObject go = new GameObject(name);
        // Deactivated before any child or component is added, so no Awake runs partway through
        // building.
        go.SetActive(false);
        if (activate)
        {
            Roots.Add(go);
        }
        return go;
    }

    private static GameObject Obj(string name, GameObject parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        // With worldPositionStays false, the local position and rotation set later are taken as
        // given, relative to the parent.
        go.transform.SetParent(parent.transform, false);
        // A child marked active only starts running once its root is activated.
        go.SetActive(active);
        return go;
    }

    private static Text Label(string name, GameObject parent, string text, bool active = true)
    {
        Text label = Obj(name, parent, active).AddComponent<Text>();
        label.text = text;
        return label;
    }

    private static Button Btn(string name, GameObject parent, params UnityAction[] onClick)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        // Listeners are added in argument order, and a click runs them in that order. The minigame
        // exit Yes button relies on this: it hides the popup first, then ends the game.
        foreach (UnityAction action in onClick)
        {
            button.onClick.AddListener(action);
        }
        return button;
    }

    private static Slider Bar(string name, GameObject parent, float max, float value)
    {
        Slider slider = Obj(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        // wholeNumbers is set before value, so the starting value is rounded as a whole number.
        slider.wholeNumbers = true;
        slider.value = value;
        return slider;
    }

    private static Toggle Tog(string name, GameObject parent, UnityAction<bool> onChange, bool on = false)
    {
        Toggle toggle = Obj(name, parent).AddComponent<Toggle>();
        // isOn is set before the listener is added, so the starting state does not call the
        // handler.
        toggle.isOn = on;
        toggle.onValueChanged.AddListener(onChange);
        return toggle;
    }

    private static Animator Anim(string name, GameObject parent) => Obj(name, parent).AddComponent<Animator>();

    private static void Ui(GameObject go, UIType type) => go.AddComponent<UIAnimator>().type = type;

    /// <summary>Escape presses the layer's close button; a click on that button also puts the Escape level back.</summary>
    private static EscapeButtonController Esc(GameObject layer, ObjectLevel level, ObjectLevel previous, Button close)
    {
        // The Escape handler sits on the layer object itself, so it only acts while that layer is
        // active.
        EscapeButtonController esc = layer.AddComponent<EscapeButtonController>();
        esc.ObjectLevel = level;
        esc.PreviousObjectLevel = previous;
        esc.UseButton = true;
        esc.referenceButton = close;
        close.onClick.AddListener(esc.SetObjectLevel);
        return esc;
    }

    /// <summary>An audio source, its store of blank one-second clips and its volume matcher.</summary>
    private static GameObject Audio(string name, GameObject parent, AudioType type, string prefix, int count, params string[] named)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<AudioSource>();
        // Builds count clips: the first ones take the given names, the rest prefix plus a
        // two-digit index. For SFX, 12 names and 33 clips give sfx_12 to sfx_32 for the rest. Each
        // clip has 44100 samples at 44100 Hz, one channel, not streamed, so it lasts one second.
        go.AddComponent<GameObjectProperty>().audioStorage = Enumerable.Range(0, count)
            .Select(i => AudioClip.Create(i < named.Length ? named[i] : prefix + i.ToString("00"), 44100, 1, 44100, false)).ToArray();
        go.AddComponent<VolumeMatcher>().audioType = type;
        return go;
    }

    // ---- the scene ----
    private void BuildAudioAndCameras()
    {
        GameObject audio = Root("Audio");
        _bgm = Audio("BGM", audio, AudioType.MUSIC, "bgm_", 3, "bgm_menu", "bgm_ingame", "bgm_mono");
        // Fixed slots: 1 click, 2 end, 3 correct, 4 wrong, 5/6 their voices, 7-11 prayer intros, talk effects, last splash.
        _sfx = Audio("SFX", audio, AudioType.SOUNDEFFECTS, "sfx_", 33, "sfx_tap", "sfx_click", "sfx_end", "sfx_correct", "sfx_wrong",
            "sfx_voice_correct", "sfx_voice_wrong", "sfx_intro_shubuh", "sfx_intro_zhuhur", "sfx_intro_ashar", "sfx_intro_maghrib", "sfx_intro_isya");
        // Index 32 is the last of the 33 clips; its generated name sfx_32 is replaced.
        _sfx.GetComponent<GameObjectProperty>().audioStorage[32].name = "sfx_splash";
        _voice = Audio("Voice", audio, AudioType.VOICE, "voice_", 32, "voice_wudhu_intro", "voice_shalat_intro");
        _welcome = Audio("Welcome", audio, AudioType.VOICE, "voice_", 1, "voice_welcome");
        // The welcome source gets its only clip as its default clip.
        _welcome.GetComponent<AudioSource>().clip = _welcome.GetComponent<GameObjectProperty>().audioStorage[0];

        _arCamera = Root("ARCamera");
        ARCamera = _arCamera.AddComponent<CameraInitiator>();
        _arCamera.AddComponent<Camera>();
        // The minigame camera turns with its pivot; the rig above it is switched on with each minigame.
        GameObject rig = Root("MinigameRig");
        GameObject pivot = Obj("MinigameCameraPivot", rig);
        pivot.AddComponent<CameraRotator>();
        // The minigame camera starts inactive; the pivot above it carries the rotator.
        _minigameCamera = Obj("MinigameCamera", pivot, false);
        _minigameCamera.AddComponent<Camera>();
        // The parent of the camera anchor pivots that Minigame creates, one pivot per question.
        _anchors = Obj("[Anchors]", rig);
        // The home UI lives under the home camera, so it hides while a minigame runs.
        _homeCamera = Root("HomeCamera");
        _homeCamera.AddComponent<Camera>();
        _homeCamera.AddComponent<CameraRotator>();
    }

    private void BuildHome()
    {
        GameController gc = GameController;
        GameObject canvas = Obj("HomeCanvas", _homeCamera);
        GameObject titles = Obj("TitleGroup", canvas);
        Animator title1 = Anim("Title1", titles), title2 = Anim("Title2", titles);
        title1.gameObject.AddComponent<Text>().text = "Selamat Datang";
        title2.gameObject.AddComponent<Text>().text = "Belajar Wudhu, Shalat dan Puasa";
        // The label is a child of the start button, so it is part of what the button shows.
        Label("StartLabel", Btn("StartButton", titles, gc.EnterGame).gameObject, "Mulai");

        // Every Image under the fading container has a Button, clickable only once faded in.
        GameObject menu = Obj("MenuButtons", canvas);
        Ui(menu, UIType.EndlessFade);
        // menuActions and menuNames are parallel arrays; entry i of each belongs to the same
        // button.
        UnityAction[] menuActions = { gc.ToggleSettingWindow, gc.ToggleCardSelection, gc.ToggleAchievementWindow, gc.ToggleExit, gc.ToggleAR };
        string[] menuNames = { "SettingsButton", "CardSelectionButton", "AchievementButton", "ExitButton", "ARToggleButton" };
        for (int i = 0; i < menuNames.Length; i++)
        {
            // Every menu button starts non-interactable.
            Btn(menuNames[i], menu, menuActions[i]).interactable = false;
        }

        // Order matters: index 0 is the automatic-detection label and index 1 the manual-recording
        // label.
        gc.AutoRecordButtons = new[] { Label("AutoRecordOn", canvas, "Deteksi suara otomatis").gameObject, Label("AutoRecordOff", canvas, "Rekam manual").gameObject };
        MicInput micInput = Obj("MicInput", Root("Microphone")).AddComponent<MicInput>();
        // The mic input starts in manual mode, and the mic button's disabler is given a reference
        // to it.
        micInput.DetectionMode = RecordDetectionMode.MANUAL;
        Btn("MicButton", canvas).gameObject.AddComponent<MicInputDisabler>().micInput = micInput;

        GameObject settings = Window(canvas, "SettingsWindow", "SettingsCloseButton", gc.ToggleSettingWindow);
        // Both volume sliders run from 0 to 100 and start full.
        Slider sound = gc.SliderSoundObject = Bar("SoundSlider", settings, 100, 100);
        Slider music = gc.SliderMusicObject = Bar("MusicSlider", settings, 100, 100);
        // The handlers ignore the value v and pass the slider itself; GameController reads the
        // value from it.
        sound.onValueChanged.AddListener(v => gc.AdjustSoundLevel(sound));
        music.onValueChanged.AddListener(v => gc.AdjustMusicLevel(music));
        // Sound and music toggles start on and the flashlight toggle starts off. Since Tog sets
        // isOn before adding the handler, these starting states do not call the handlers.
        gc.ToggleSoundObject = Tog("SoundToggle", settings, on => gc.ToggleSound(sound), true);
        gc.ToggleMusicObject = Tog("MusicToggle", settings, on => gc.ToggleMusic(music), true);
        gc.ToggleFlashlightObject = Tog("FlashlightToggle", settings, on => gc.ToggleFlashlightAllow());
        // These two handlers take the new bool directly as a method group; the others wrap the
        // call in a lambda.
        Tog("SmartBoxToggle", settings, gc.SetSmartBoxMode);
        Tog("BGMToggle", settings, on => gc.ToggleBGM(on));
        Tog("BGMMonoToggle", settings, gc.ToggleBGMMono);
        gc.SettingsWindow = settings;
        // Built through Window like the settings window; the title label is added afterwards.
        gc.AchievementWindow = Window(canvas, "AchievementWindow", "AchievementCloseButton", gc.ToggleAchievementWindow);
        Label("AchievementTitle", gc.AchievementWindow, "Pencapaian");
        gc.CardSelectionScreen = Window(canvas, "CardSelectionScreen", "CardSelectionCloseButton", gc.ToggleCardSelection);
        string[] packs = { "Paket Wudhu", "Paket Shalat 5 Waktu", "Paket Trivia Ramadhan" };
        // Three packs; each index selects both the title and the unlocker slot.
        for (int i = 0; i < 3; i++)
        {
            CardUnlockers[i] = Pack(gc.CardSelectionScreen, i, packs[i]);
        }

        // The exit box has no Escape handler: GameController toggles it on Escape at the main level.
        GameObject exit = gc.ExitConfirmationBox = Obj("ExitConfirmationBox", canvas, false);
        Ui(exit, UIType.UiWindowsAnimation);
        Label("ExitText", exit, "Keluar dari aplikasi?");
        Btn("ExitYesButton", exit, gc.ApplicationQuit);
        Btn("ExitNoButton", exit, gc.ToggleExit);
        // The login popup is answered with its buttons.
        GameObject login = Auth.LoginPopup = Obj("LoginPopup", canvas, false);
        Label("LoginText", login, "Masuk dengan Facebook untuk membuka paket kartu.");
        Btn("LoginRetryButton", login, Auth.Login);
        Btn("LoginCloseButton", login, Auth.ToggleLoginPopup);
        GameObject version = gc.VersionErrorPopup = Obj("VersionPopup", canvas, false);
        Ui(version, UIType.UiWindowsAnimation);
        Label("VersionText", version, "Versi baru tersedia. Perbarui aplikasi untuk melanjutkan.");
        Btn("UpdateButton", version, () => gc.OpenWebPage(StoreUrl));

        // A root of its own, so it is active once Build ends.
        gc.LoadingScreen = Root("LoadingScreen");
        Label("LoadingText", gc.LoadingScreen, "Memuat...");
        gc.AnimatedTitleAnimators = new[] { title1, title2 };
        gc.MenuButtonContainer = menu;
        gc.HomeCameraRotator = _homeCamera.GetComponent<CameraRotator>();
        gc.ARSystem = _arCamera;
        gc.ParticleCamera = Root("ParticleCamera").AddComponent<Camera>();
        // The persistent particle starts inactive under its own root.
        gc.PersistentParticle = Obj("PersistentParticle", Root("Particles"), false);
        gc.PersistentParticle.AddComponent<ParticleSystem>();
        // A prefab: kept under an inactive holder, only its copies appear.
        gc.ClickParticle = Obj("ClickParticle", Root("[Prefabs]", false));
        gc.ClickParticle.AddComponent<ParticleSystem>();
        gc.PrimaryModelAnimator = Root("Model").AddComponent<Animator>();
        // The animator key read at start-up for the main model.
        gc.StartupAnimatorKey = "Start";
        gc.WelcomeAudio = _welcome.GetComponent<AudioSource>();
        gc.BGMAudioSource = _bgm.GetComponent<AudioSource>();
        gc.SFXAudioSource = _sfx.GetComponent<AudioSource>();
        // The touch sound plays through the voice source.
        gc.TouchAudioSource = _voice.GetComponent<AudioSource>();
    }

    /// <summary>A home window (UIAnimator) whose close button and Escape go through its toggle.</summary>
    private static GameObject Window(GameObject canvas, string name, string close, UnityAction toggle)
    {
        // Starts hidden. Escape on it is at level None and goes back to MainWindow through the
        // same toggle as its close button.
        GameObject window = Obj(name, canvas, false);
        Ui(window, UIType.UiWindowsAnimation);
        Esc(window, ObjectLevel.None, ObjectLevel.MainWindow, Btn(close, window, toggle));
        return window;
    }

    /// <summary>
    /// One card pack: the pack button with its lock, the code window, the result popups (success, loading,
    /// error) and the pack's game selection, whose Escape level (ExitButton) is the one a minigame leaves.
    /// </summary>
    private CardUnlocker Pack(GameObject cards, int id, string title)
    {
        // n is 1-based and used only in names. id stays 0-based for CardPackageID and for choosing
        // which play buttons the pack gets.
        int n = id + 1;
        Button packButton = Btn("Pack" + n + "Button", cards);
        Label("Pack" + n + "Label", packButton.gameObject, title);
        GameObjectProperty property = packButton.gameObject.AddComponent<GameObjectProperty>();
        property.CardPackageID = id;
        CardUnlocker unlocker = packButton.gameObject.AddComponent<CardUnlocker>();
        unlocker.TargetItem = property;
        // Clicking the pack button runs the unlocker's availability check.
        packButton.onClick.AddListener(unlocker.CheckAvail);
        unlocker.serviceManager = Auth;
        unlocker.CardSelectScreen = cards;
        unlocker.LockIcon = Obj("LockIcon" + n, packButton.gameObject);
        unlocker.LockIcon.AddComponent<Image>();

        GameObject window = unlocker.InputWindow = Obj("CodeWindow" + n, cards, false);
        unlocker.UnlockDescriptionObject = Label("CodeText" + n, window, "Masukkan kode aktivasi " + title + ".");
        unlocker.InputTextObject = Obj("CodeInput" + n, window).AddComponent<InputField>();
        unlocker.SubmitButton = Btn("SubmitCode" + n, window, unlocker.CheckCode).gameObject;
        // The code window is a sub-window: Escape or its close button hides it and sets the level
        // to None.
        Esc(window, ObjectLevel.SubWindow, ObjectLevel.None, Btn("CodeClose" + n, window, () => window.SetActive(false)));

        GameObject success = Obj("SuccessPopup" + n, cards, false);
        Label("SuccessText" + n, success, "Kode berhasil! " + title + " terbuka.");
        Btn("SuccessOk" + n, success, () => success.SetActive(false));
        GameObject loading = Obj("LoadingPopup" + n, cards, false);
        Label("LoadingPopupText" + n, loading, "Menghubungi server...");
        GameObject error = Obj("ErrorPopup" + n, cards, false);
        unlocker.ErrorTextDescriptionObject = Label("ErrorText" + n, error, " ");
        Btn("ErrorOk" + n, error, () => error.SetActive(false));
        // Popup order: success at index 0, loading at index 1, error at index 2.
        unlocker.ResultPopup = new[] { success, loading, error };

        GameObject select = unlocker.GameSelectScreen = Obj("GameSelect" + n, cards, false);
        // Minigame ids across the packs: 0 for wudhu, 1 to 5 for the five prayers, 6 for trivia.
        if (id == 0)
        {
            Btn("PlayWudhu", select, () => Launch(Wudhu, 0));
        }
        string[] prayers = { "Shubuh", "Zhuhur", "Ashar", "Maghrib", "Isya" };
        // id == 1 is part of the loop condition, so the loop runs zero times for the other packs.
        for (int p = 0; id == 1 && p < prayers.Length; p++)
        {
            // A copy made in each iteration, so each lambda keeps its own id; Ashar (p = 2) gets
            // 3. Capturing p would give every button the loop's final value.
            int minigameId = p + 1;
            Btn("Play" + prayers[p], select, () => Launch(Shalat, minigameId));
        }
        if (id == 2)
        {
            Btn("PlayTrivia", select, () => Launch(Puasa, 6));
        }
        // The game selection takes the ExitButton level, the level a minigame returns to when it
        // is left.
        Esc(select, ObjectLevel.ExitButton, ObjectLevel.None, Btn("GameSelectClose" + n, select, () => select.SetActive(false)));
        return unlocker;
    }

    /// <summary>A play button: close the card selection, choose the minigame id, show the loading screen, start the minigame.</summary>
    private void Launch(MiniGameController minigame, int minigameId)
    {
        // Steps run in order: the card selection closes first, then the id is set, so the minigame
        // already has its id when it is activated.
        GameController.ToggleCardSelection();
        minigame.setMinigameId(minigameId);
        _loading.SetActive(true);
        // The minigame root was built inactive, so its components' Awake and OnEnable run here.
        minigame.gameObject.SetActive(true);
    }

    private void BuildServices()
    {
        GameObject canvas = Root("RecordingCanvas");
        Everyplay = canvas.AddComponent<EveryplayIntegration>();
        Button record = Btn("RecordButton", canvas, Everyplay.StartRecording);
        Button stop = Btn("StopRecordButton", canvas, Everyplay.StopRecording);
        // The stop button hides itself when clicked.
        stop.onClick.AddListener(() => stop.gameObject.SetActive(false));
        record.onClick.AddListener(() => record.gameObject.SetActive(false));
        // The record button's listeners run in order: the button hides itself, then the stop
        // button is shown.
        record.onClick.AddListener(() => stop.gameObject.SetActive(true));
        record.gameObject.SetActive(false); // shown once the recorder is ready
        // The stop button is hidden along with the record button until the recorder is ready.
        stop.gameObject.SetActive(false);
        Everyplay.RecButton = record.gameObject;
        GameObject after = Everyplay.AfterRecordScreen = Obj("AfterRecordScreen", canvas, false);
        Everyplay.recordThumbnail = Obj("RecordThumbnail", after).AddComponent<Image>();
        Btn("SaveVideoButton", after, Everyplay.CopyVideoToDcim);
        Btn("PlayVideoButton", after, Everyplay.PlayLastRecording);
        // The close button first closes the after-record screen, then shows the record button
        // again.
        Button close = Btn("CloseRecordButton", after, Everyplay.CloseAfterRecordScreen, () => record.gameObject.SetActive(true));
        // The after-record screen is a sub-window; Escape goes back to MainWindow.
        Esc(after, ObjectLevel.SubWindow, ObjectLevel.MainWindow, close);

        GameObject prayer = Root("PrayerTimes");
        // The three prayer-time components share one object.
        AzanSync = prayer.AddComponent<AzanSync>();
        NotificationCaller = prayer.AddComponent<NotificationCaller>();
        TimeKeeper = prayer.AddComponent<TimeKeeper>();
        AppsFlyer = Root("AppsFlyerTrackerCallbacks").AddComponent<AppsFlyerTrackerCallbacks>();
        GameObject fps = Root("FPSLabel");
        fps.AddComponent<Text>().text = " ";
        // A Text with a one-space string is added to the same object as the counter.
        fps.AddComponent<FPSCounter>();
    }

    // ---- minigames ----
    /// <summary>The minigame canvas, shared by the three minigames (a button there ends whichever runs).</summary>
    private void BuildMinigameCanvas()
    {
        GameObject canvas = Root("MinigameCanvas");
        // The minigame UI is hidden until a minigame shows it. Every element below is shared by
        // all three controllers.
        _ui = Obj("MinigameUI", canvas, false);
        _hint = Label("HintText", Obj("DialogBox", _ui), " ");
        GameObject scorePanel = Obj("ScorePanel", _ui);
        _score = Label("ScoreText", scorePanel, "0");
        _addScore = Label("AddScoreText", scorePanel, " ");
        _rakaat = Label("RakaatText", Obj("RakaatPanel", _ui), "1");
        _progress = Bar("ProgressSlider", _ui, 1, 0);
        _progressNumber = Label("ProgressNumber", _ui, "0");
        _triviaTitle = Label("TriviaTitle", _ui, " ");
        // The swipe instruction starts hidden.
        _slide = Label("SlideInstruction", _ui, "Geser layar untuk melihat sekeliling.", false).gameObject;
        _debugView = Obj("DebugCameraView", Obj("CameraFrame", _ui), false);
        _debugView.AddComponent<Image>();
        // The correct and wrong popups sit directly on the canvas, outside the UI group, and start
        // hidden.
        _correct = Label("CorrectPopup", canvas, "Benar!", false).gameObject;
        _wrong = Label("WrongPopup", canvas, "Coba lagi!", false).gameObject;

        _exitPopup = Obj("ExitPopup", canvas, false);
        Ui(_exitPopup, UIType.MinigameExitPopup);
        GameObject exitPanel = Obj("ExitPanel", _exitPopup);
        Label("ExitQuestion", exitPanel, "Keluar dari permainan?");
        // Yes hides the popup, then ends the active minigame. BuildMinigames later adds a third
        // listener that moves the Escape level on.
        _exitYes = Btn("MinigameExitYes", exitPanel, () => _exitPopup.SetActive(false), EndActiveMinigame);
        _exitNo = Btn("MinigameExitNo", exitPanel, () => _exitPopup.SetActive(false));
        // The in-game exit button only opens the confirmation popup.
        _exitButton = Btn("MinigameExitButton", _ui, () => _exitPopup.SetActive(true)).gameObject;

        _endPopup = Obj("EndPopup", canvas, false);
        Ui(_endPopup, UIType.EndgamePopupAnimation);
        GameObject endPanel = Obj("EndPanel", _endPopup);
        _endScore = Label("EndPopupScore", endPanel, "0");
        string[] grades = { "A", "B", "C" };
        // One hidden label per grade, in the order A, B, C; the achievement stars follow the same
        // order.
        _endGrades = grades.Select(g => Label("Grade" + g, endPanel, "Nilai " + g, false).gameObject).ToArray();
        _achievementBar = Bar("AchievementProgress", endPanel, 100, 0);
        _achievementGrades = grades.Select(g => Label("AchievementStar" + g, endPanel, "Bintang " + g, false).gameObject).ToArray();
        // Closing the end popup hides it and ends the minigame, the same way Yes does on the exit
        // popup.
        _endClose = Btn("EndPopupClose", endPanel, () => _endPopup.SetActive(false), EndActiveMinigame);

        _splash = Obj("InGameSplashScreen", canvas, false);
        _splash.AddComponent<Image>();
        _splash.AddComponent<Animator>();
        // Also shown by Launch before a minigame is activated.
        _loading = Obj("MinigameLoading", canvas, false);
        Label("MinigameLoadingText", _loading, "Menyiapkan kamera...");

        // Achievement popups: one shown at a time, all sliding with their common parent.
        GameObject panel = Obj("AchievementPopupPanel", canvas);
        AchievementPopupController popups = AchievementPopups = panel.AddComponent<AchievementPopupController>();
        popups.TitleText = Label("PopupTitle", panel, " ");
        popups.ContentText = Label("PopupContent", panel, " ");
        popups.ProgressText = Label("PopupProgressText", panel, " ");
        popups.ProgressBar = Bar("PopupProgressBar", panel, 100, 0);
        GameObject slot = Obj("PopupSlot", panel);
        string[] titles = { "Nilai A", "Nilai B", "Nilai C", "10 Trivia", "20 Trivia", "30 Trivia" };
        // Six popups, all hidden; popup i carries titles[i] and shares the slot parent.
        popups.AchievementPopups = titles.Select((t, i) => Label("AchievementPopup" + i, slot, t, false).gameObject).ToArray();
    }

    private void EndActiveMinigame()
    {
        // Called on all three controllers because the shared buttons do not know which one is
        // running. It needs BuildMinigames to have set all three fields before any click.
        Wudhu.ConditionalEndGame();
        Shalat.ConditionalEndGame();
        Puasa.ConditionalEndGame();
    }

    private void BuildMinigames()
    {
        // Escape on the exit and end popups presses No and Close. These handlers update before the minigames, so
        // the Escape that closes the exit popup does not open it again; leaving returns to the main level.
        EscapeButtonController exitEsc = Esc(_exitPopup, ObjectLevel.SubWindow, ObjectLevel.InGame, _exitNo);
        // After Yes, the level moves on to MainWindow. SetNextObjectLevel is added after the
        // popup's existing listeners, so it runs after the game has ended.
        exitEsc.NextObjectLevel = ObjectLevel.MainWindow;
        _exitYes.onClick.AddListener(exitEsc.SetNextObjectLevel);
        // The end popup's Escape presses Close and goes back to the main level.
        Esc(_endPopup, ObjectLevel.SubWindow, ObjectLevel.MainWindow, _endClose);

        GameObject wudhu = Root("Minigame_Wudhu", false); // a play button starts it
        // Six questions expecting answers 1 to 6. There are 8 answer keys and 8 animator keys (the
        // six steps plus init and end) and six hints.
        Wudhu = Minigame(wudhu, MinigameType.WUDHU, "Wudhu", new[] { 1, 2, 3, 4, 5, 6 }, new[] { 0, 1, 2, 3, 4, 5, 6, 7 }, WudhuHints,
            "CuciTangan", "Berkumur", "CuciMuka", "CuciLengan", "UsapKepala", "CuciKaki", "WudhuInit", "WudhuEnd");
        Wudhu.WaterTapParticle = Obj("WaterTapParticle", Obj("TapNozzle", Obj("WaterTap", wudhu))).AddComponent<ParticleSystem>();

        GameObject shalat = Root("Minigame_Shalat", false);
        // Seven questions in hint order. Question 1 expects 2 (card S2, Niat); question 5 expects
        // 1 (card S1, Berdiri), for the next rakaat. There are nine answer keys for the nine
        // animator keys.
        Shalat = Minigame(shalat, MinigameType.SHALAT, "Shalat", new[] { 2, 3, 4, 5, 1, 6, 7 }, new[] { 1, 2, 3, 4, 0, 5, 6, 7, 8 }, ShalatHints,
            "Berdiri", "Niat", "Takbir", "Ruku", "Sujud", "Tasyahud", "Salam", "ShalatInit", "ShalatEnd");
        // Replaces the empty arrays that Minigame sets; the same happens for Puasa's trivia
        // animators.
        Shalat.EnvironmentAnimator = new[] { Anim("Masjid", shalat), Anim("Langit", shalat) };
        Shalat.PrayerMatModel = Obj("PrayerMat", shalat);
        // The nature background starts hidden under its own root.
        Shalat.NatureBackgroundModel = Obj("NatureBackground", Obj("NatureRoot", shalat), false);

        GameObject puasa = Root("Minigame_Puasa", false);
        // A single question with one answer and one hint.
        Puasa = Minigame(puasa, MinigameType.PUASA, "Puasa", new[] { 0 }, new[] { 0 }, new[] { "Ayo, scan kartumu di sini!" }, "PuasaInit", "PuasaEnd");
        Puasa.AdditionalTriviaAnimator = new[] { Anim("Bedug", puasa), Anim("Lentera", puasa) };
        Puasa.NatureBackgroundModel = Obj("HilalBackground", Obj("HilalRoot", puasa), false);
    }

    private static readonly string[] WudhuHints =
    {
        "Ayo berwudhu! Basuh kedua telapak tanganmu.\\nScan kartu yang benar!",
        "Sekarang berkumurlah tiga kali.\\nScan kartu yang benar!",
        "Basuh mukamu sampai rata.\\nScan kartu yang benar!",
        "Basuh kedua tanganmu sampai ke siku.\\nScan kartu yang benar!",
        "Usap sebagian kepalamu.\\nScan kartu yang benar!",
        "Terakhir, basuh kedua kakimu sampai mata kaki.\\nScan kartu yang benar!",
    };

    private static readonly string[] ShalatHints =
    {
        "Niatkan shalatmu di dalam hati.\\nScan kartu Niat!",
        "Angkat kedua tangan dan ucapkan Allahu Akbar.\\nScan kartu Takbiratul Ihram!",
        "Setelah membaca Al-Fatihah, bungkukkan badanmu.\\nScan kartu Ruku'!",
        "Letakkan dahimu di atas sajadah.\\nScan kartu Sujud!",
        "Berdirilah untuk rakaat berikutnya.\\nScan kartu Berdiri!",
        "Duduklah dan bacalah tasyahud akhir.\\nScan kartu Tasyahud!",
        "Tutup shalatmu dengan salam ke kanan dan ke kiri.\\nScan kartu Salam!",
    };

    /// <summary>
    /// A MiniGameController with its settings, its own model and camera anchors (one per question: a pivot
    /// holding the anchor; most shalat steps look from the default position, where dragging turns the view)
    /// and the shared canvas, cameras, audio and popups.
    /// </summary>
    private MiniGameController Minigame(GameObject root, MinigameType type, string name, int[] answers, int[] answerKeys, string[] hints, params string[] keys)
    {
        // Settings, then one camera anchor per question, then references to the shared canvas,
        // cameras, audio and popups.
        MiniGameController m = root.AddComponent<MiniGameController>();
        m.MinigameType = type;
        // QuestionAmount, CorrectAnswers and CameraAnchors all follow answers.Length.
        m.QuestionAmount = answers.Length;
        m.AnimatorKeys = keys;
        m.CorrectAnswers = answers;
        m.CorrectAnswerAnimatorKeys = answerKeys;
        m.FirstHints = hints;
        m.ComboPower = 1.1f;
        m.serviceManager = Auth;
        m.ModelAnimator = Anim(name + "Model", root);
        // Empty defaults; Shalat and Puasa fill in their own arrays once this returns.
        m.EnvironmentAnimator = new Animator[0];
        m.AdditionalTriviaAnimator = new Animator[0];
        m.BackgroundMeshes = new[] { Obj(name + "Background", root).AddComponent<MeshRenderer>() };
        m.BlackMaterial = new Material("Black");
        m.DefaultMaterial = new Material(name + "Background");
        m.CameraAnchors = new GameObject[answers.Length];
        for (int i = 0; i < answers.Length; i++)
        {
            GameObject pivot = Obj("[Pivot] " + name + "_" + (i + 1), _anchors);
            // Each pivot turns 30 degrees further than the one before: question 4 (i = 3) sits at
            // 90 degrees.
            pivot.transform.localEulerAngles = new Vector3(0, 30 * i, 0);
            // For shalat, the even indices 0, 2, 4 and 6 take the default-position anchor name. Of
            // its 7 questions, only 2, 4 and 6 get step-named anchors.
            bool defaultView = type == MinigameType.SHALAT && i % 2 == 0;
            m.CameraAnchors[i] = Obj(defaultView ? "[Anchor] Shalat_DefaultPosition" : "[Anchor] " + name + "_" + (i + 1), pivot);
            // Each anchor is 1.2 up and moves back by 0.1 per question: i = 4 gives a z of -2.4.
            m.CameraAnchors[i].transform.localPosition = new Vector3(0, 1.2f, -2 - 0.1f * i);
        }

        // Every controller gets the same shared objects, so whichever minigame is running uses one
        // canvas and one set of cameras and audio.
        m.LoadingScreen = _loading;
        m.MinigameUI = _ui;
        m.correctPopup = _correct;
        m.WrongPopup = _wrong;
        m.ExitButton = _exitButton;
        m.ExitPopup = _exitPopup;
        m.EndPopup = _endPopup;
        m.DebugCameraView = _debugView;
        m.SlideInstruction = _slide;
        m.InGameSplashScreen = _splash;
        m.ARCamera = _arCamera;
        m.MinigameCamera = _minigameCamera;
        m.HomeCamera = _homeCamera;
        m.HintTextObject = _hint;
        m.ScoreText = _score;
        m.ProgressNumberText = _progressNumber;
        m.AddScoreText = _addScore;
        m.RakaatTextObject = _rakaat;
        m.TriviaTitle = _triviaTitle;
        m.EndPopupScoreText = _endScore;
        m.ProgressSlider = _progress;
        m.EndPopupVisualScore = _endGrades;
        m.AchievementProgressBar = _achievementBar;
        m.AchievementVisualScore = _achievementGrades;
        m.SfxController = _sfx;
        m.VoiceController = _voice;
        m.PopupController = AchievementPopups;
        return m;
    }

    // ---- picture cards: Wn answers n in wudhu, Sn answers n in shalat, Tn is trivia card n ----
    public static readonly string[] WudhuCards = { "Membasuh telapak tangan", "Berkumur", "Membasuh muka", "Membasuh tangan sampai siku", "Mengusap kepala", "Membasuh kaki", "Tayamum" };
    /// <summary>
    /// Sn is ShalatCards[n - 1]: S1 is Berdiri, which question 5 of shalat expects.
    /// </summary>
    public static readonly string[] ShalatCards = { "Berdiri (rakaat berikutnya)", "Niat", "Takbiratul Ihram", "Ruku'", "Sujud", "Tasyahud akhir", "Salam", "Bersandar" };
    /// <summary>
    /// Trivia cards T1 to T30, in array order.
    /// </summary>
    public static readonly string[] TriviaCards =
    {
        "Sahur", "Berbuka puasa", "Niat puasa", "Imsak", "Shalat Tarawih", "Tadarus Al-Qur'an", "Zakat fitrah", "Lailatul Qadar",
        "Nuzulul Qur'an", "I'tikaf", "Melihat hilal", "Takjil", "Ngabuburit", "Sedekah", "Kurma", "Bedug", "Shalat Witir",
        "Menahan amarah", "Idul Fitri", "Takbiran", "Halal bihalal", "Ketupat", "Mudik", "Puasa Syawal", "Doa berbuka",
        "Shalat Ied", "Silaturahmi", "Kultum", "Pesantren kilat", "Bulan Ramadhan",
    };

    private void BuildCards()
    {
        GameObject cards = Root("Cards");
        for (int i = 0; i < WudhuCards.Length; i++)
        {
            // W cards take answers 1 to 7 and audio indexes 2 to 8: W1 gets answer 1 and audio 2.
            Card(cards, "W", Wudhu, TrackableObjectType.ANSWER_CARD_WUDHU, i + 1, i + 2, WudhuCards[i]);
        }
        for (int i = 0; i < ShalatCards.Length; i++)
        {
            // S cards take answers 1 to 8 and audio indexes 9 to 16: S4 gets answer 4 and audio
            // 12.
            Card(cards, "S", Shalat, TrackableObjectType.ANSWER_CARD_SHALAT, i + 1, i + 9, ShalatCards[i]);
        }
        for (int i = 0; i < TriviaCards.Length; i++)
        {
            // Trivia cards use the same number, 1 to 30, for answer and audio. Their delays
            // override the defaults that Card sets.
            MyTrackableEventHandler card = Card(cards, "T", Puasa, TrackableObjectType.TRIVIA_GAME_CARD, i + 1, i + 1, TriviaCards[i]);
            card.Delay = 0;
            card.AnimDelay = 3;
        }
    }

    /// <summary>An image target with its handler: its answer, voice clip and label.</summary>
    private MyTrackableEventHandler Card(GameObject parent, string prefix, MiniGameController minigame, TrackableObjectType type, int answer, int audio, string label)
    {
        GameObject go = Obj(prefix + answer, parent);
        // Keyed by the object name, for example "S4", which also becomes the target's
        // TrackableName.
        TrackableBehaviour target = Cards[go.name] = go.AddComponent<TrackableBehaviour>();
        target.TrackableName = go.name;
        MyTrackableEventHandler card = go.AddComponent<MyTrackableEventHandler>();
        card.MiniGameController = minigame;
        card.CardType = type;
        card.AnswerId = answer;
        card.PlaySound = true;
        card.AudioIndex = audio;
        // Defaults shared by all cards; the trivia loop changes Delay and AnimDelay after this
        // returns.
        card.Delay = 1;
        card.LockDuration = 4;
        card.AnimDelay = 0.5f;
        card.TriviaLabel = label;
        return card;
    }
}
