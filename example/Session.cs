// The example's session: starts the server stand-in, sets the engine stand-in's folders and URLs, builds
// and loads the scene, then turns typed commands into input, frames and SDK calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Text;
using EngineHost;
using Facebook.Unity;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Renvetra.Onyx.Unity.Utils;
using ServerStandIn;
using TalkingSali.VersionChecker;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// One run of the game. Frames run only while a command runs; Execute returns what the command printed.
/// </summary>
public partial class ExampleSession : IDisposable
{
    public const string Help = "Commands: wait S | click NAME | key KEY | tap X Y | drag DX | type NAME TEXT | slide NAME VALUE | " +
        "toggle NAME on|off | scan CARD | offline | online | login ACCOUNT|none | conversion JSON | conversion-error TEXT | " +
        "onyx CALL ARGS | show | prefs | quit";

    public PlatformServer Server;
    public GameScene Scene;
    public string ServerUrl;
    public bool Quit;

    private static Dictionary<FieldInfo, object> _initialStatics;
    private readonly StringBuilder _output = new StringBuilder();
    private TextWriter _console;
    private bool _ownsServer;

    /// <summary>
    /// A fresh run (as a new process) with its data under dataDir; without serverUrl the server stand-in
    /// starts on a free port.
    /// </summary>
    public static ExampleSession Start(string dataDir, string serverUrl = null) => new ExampleSession().Begin(dataDir, serverUrl, null);

    /// <summary>A run against a server stand-in that outlives it, so a restart keeps the server's state.</summary>
    public static ExampleSession Start(string dataDir, PlatformServer server) => new ExampleSession().Begin(dataDir, server.Url, server);

    private ExampleSession Begin(string dataDir, string serverUrl, PlatformServer server)
    {
        Host.Reset();
        ResetStatics();
        Host.Log = Write;
        Host.FrameTime = 1f / 30f;
        Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.PersistentDataPath = Path.Combine(dataDir, "persistent");
        Host.TemporaryCachePath = Path.Combine(dataDir, "cache");
        Host.StorageRoot = Path.Combine(dataDir, "storage");
        FB.HostAccount = null;
        if (serverUrl == null || server != null)
        {
            // The stand-in prints each request on the console from its own thread (before answering it).
            _console = Console.Out;
            Console.SetOut(new LineWriter(line => Write("Server: " + line)));
            _ownsServer = server == null;
            Server = server ?? new PlatformServer();
            Server.Verbose = true;
            Server.Start();
            serverUrl = Server.Url;
        }
        ServerUrl = serverUrl.TrimEnd('/');
        ServerApiUrl.Instance.Host = ServerUrl;
        VersionManager.VersionUrl = ServerUrl + "/version/";
        Scene = GameScene.Build();
        Scene.AzanSync.PrayerTimeUrl = ServerUrl + "/prayertimes/";
        Write("Server " + ServerUrl + (Server != null ? " (stand-in)" : "") + ", data " + dataDir);
        Host.LoadScene("Main");
        return this;
    }

    /// <summary>
    /// The game's static state as a new process has it (arrays copied), read from a copy of the game loaded apart,
    /// so that code run before in this process (a test of its own) leaves nothing behind.
    /// </summary>
    private static void ResetStatics()
    {
        const BindingFlags statics = BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        if (_initialStatics == null)
        {
            Assembly copy = new AssemblyLoadContext("fresh statics", true).LoadFromAssemblyPath(typeof(StaticVars).Assembly.Location);
            object Fresh(FieldInfo f) => copy.GetType(f.DeclaringType.FullName).GetField(f.Name, statics).GetValue(null);
            _initialStatics = new[] { typeof(StaticVars), typeof(EscapeButtonController), typeof(Z.Tools.ZTween.ZTweenManager) }
                .SelectMany(t => t.GetFields(statics)).Where(f => !f.IsLiteral && !f.IsInitOnly)
                .ToDictionary(f => f, f => f.FieldType.IsEnum ? Enum.ToObject(f.FieldType, Convert.ToInt64(Fresh(f))) : Fresh(f));
        }
        foreach (KeyValuePair<FieldInfo, object> field in _initialStatics)
        {
            field.Key.SetValue(null, field.Value is Array a ? a.Clone() : field.Value);
        }
    }

    /// <summary>The app ends: its objects are destroyed (their OnDisable still prints here), its server stops.</summary>
    public void Dispose()
    {
        Host.Reset();
        ResetStatics(); // what runs after it (a ZTween of its own) finds no tween manager of this run
        if (_ownsServer)
        {
            Server.Dispose();
        }
        if (_console != null)
        {
            Console.SetOut(_console);
        }
        Host.Log = Console.WriteLine;
    }

    private void Write(string line)
    {
        lock (_output)
        {
            _output.AppendLine(line);
        }
    }

    /// <summary>What was printed since the last call.</summary>
    public string TakeOutput()
    {
        lock (_output)
        {
            string text = _output.ToString();
            _output.Clear();
            return text;
        }
    }

    /// <summary>Runs one command line and returns what it printed; a failing command prints its error.</summary>
    public string Execute(string commandLine)
    {
        string line = (commandLine ?? "").Trim();
        string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            if (words.Length > 0)
            {
                Run(words[0].ToLowerInvariant(), words.Skip(1).ToArray(), line);
            }
        }
        catch (Exception e)
        {
            Write("Error: " + e.Message);
        }
        if (Host.QuitRequested && !Quit)
        {
            Quit = true;
            Write("(the application has quit)");
        }
        return TakeOutput();
    }

    private void Run(string command, string[] a, string line)
    {
        switch (command)
        {
            case "wait": Host.Run(Number(a, 0)); break;
            case "click": Click(Arg(a, 0)); break;
            case "key": Host.PressKey(Enum.TryParse(Arg(a, 0), true, out KeyCode key) ? key : throw new ArgumentException("unknown key " + a[0])); Host.Step(); break;
            case "tap": Host.Tap(Number(a, 0), Number(a, 1)); break;
            case "drag": Host.Drag(Number(a, 0)); break;
            case "type": Widget<InputField>(Arg(a, 0)).text = Rest(line, 2); break;
            case "slide": Widget<Slider>(Arg(a, 0)).value = Number(a, 1); break;
            case "toggle": Widget<Toggle>(Arg(a, 0)).isOn = OnOff(Arg(a, 1)); break;
            case "scan": Scan(Arg(a, 0)); break;
            case "offline": Host.Reachability = NetworkReachability.NotReachable; Write("Network: not reachable"); break;
            case "online": Host.Reachability = NetworkReachability.ReachableViaLocalAreaNetwork; Write("Network: reachable"); break;
            case "login":
                FB.HostAccount = Arg(a, 0) == "none" ? null : a[0];
                Write("Facebook sign-in answers " + (FB.HostAccount ?? "cancelled"));
                break;
            case "conversion": Scene.AppsFlyer.gameObject.SendMessage("didReceiveConversionData", Rest(line, 1)); break;
            case "conversion-error": Scene.AppsFlyer.gameObject.SendMessage("didReceiveConversionDataWithError", Rest(line, 1)); break;
            case "onyx": Onyx(a); break;
            case "show": Show(); break;
            case "prefs": Prefs(); break;
            case "quit": Quit = true; break;
            case "help": Write(Help); break;
            default: Write("Unknown command '" + command + "' (type help)"); break;
        }
    }

    private static string Arg(string[] a, int i) => i < a.Length ? a[i] : throw new ArgumentException("missing argument " + (i + 1) + " (type help)");

    private static float Number(string[] a, int i) => float.Parse(Arg(a, i), CultureInfo.InvariantCulture);

    private static bool OnOff(string word) => word == "on" || (word == "off" ? false : throw new ArgumentException("expected on or off, not " + word));

    /// <summary>The line after its first n words, spaces kept.</summary>
    private static string Rest(string line, int n)
    {
        for (int i = 0; i < n; i++)
        {
            int space = line.IndexOf(' ');
            line = space < 0 ? "" : line.Substring(space + 1).TrimStart();
        }
        return line;
    }

    /// <summary>The component T on the shown (active in hierarchy) object of that name.</summary>
    private static T Widget<T>(string name) where T : Component
    {
        GameObject[] named = Host.Objects.Where(o => o.name == name && o.GetComponent<T>() != null).ToArray();
        GameObject shown = named.FirstOrDefault(o => o.activeInHierarchy);
        return shown != null ? shown.GetComponent<T>()
            : throw new ArgumentException(named.Length == 0 ? "there is no " + typeof(T).Name + " named " + name : name + " is not shown");
    }

    private void Click(string name)
    {
        // A tap lands in a frame after its window opened, so the window's Start calls have run.
        Host.RunPendingStarts();
        Button button = Widget<Button>(name);
        if (button.interactable)
        {
            button.onClick.Invoke();
        }
        else
        {
            Write(name + " is not clickable");
        }
    }

    /// <summary>The card comes into view (leaving first if it still was) and one frame runs.</summary>
    private void Scan(string name)
    {
        TrackableBehaviour card = Scene.Cards.FirstOrDefault(c => c.Key.Equals(name, StringComparison.OrdinalIgnoreCase)).Value
            ?? throw new ArgumentException("no card named " + name + " (W1-W7, S1-S8, T1-T30)");
        if (card.CurrentStatus != TrackableBehaviour.Status.NO_POSE)
        {
            card.Lose();
        }
        card.Scan();
        Host.Step();
    }

    private void Prefs()
    {
        string file = Path.Combine(Host.PersistentDataPath, "PlayerPrefs.json");
        IEnumerable<JProperty> prefs = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)).Properties().SelectMany(k => ((JObject)k.Value).Properties()) : new JProperty[0];
        foreach (JProperty pref in prefs.OrderBy(p => p.Name))
        {
            Write(pref.Name + " = " + pref.Value.ToString(Formatting.None));
        }
    }

    /// <summary>What is on screen: each active object with its text, value, sound, animator and camera state.</summary>
    private void Show()
    {
        CameraDevice cam = CameraDevice.Instance;
        Write(string.Format(CultureInfo.InvariantCulture, "time {0:0.0} s | {1} | {2} | Escape level {3} | packs unlocked {4}", Time.time,
            Host.Reachability == NetworkReachability.NotReachable ? "offline" : "online",
            Scene.Onyx.User.IsAuthenticated ? "signed in as user " + Scene.Onyx.User.Profile.UserId : "not signed in",
            StaticVars.DisplayedObjectLevel, string.Join(",", StaticVars.CardUnlockStatus.Select(u => u ? "yes" : "no"))));
        Write("camera " + (cam.IsStarted ? "on " + cam.Direction : "off") + (cam.TorchOn ? ", torch on" : "") + " | headset box " +
            (StaticVars.UseSmartBox ? "on" : "off") + (Scene.Wudhu.MinigameUI.activeInHierarchy && Scene.Wudhu.MinigameUI.transform.parent.localScale.y < 0 ? " (minigame view mirrored)" : "") +
            " | volumes music " + StaticVars.MusicVolume + " sound " + StaticVars.SoundVolume);
        foreach (GameObject root in Host.Objects.Where(o => o.transform.parent == null && o.activeInHierarchy && o.name != "ZTween Manager"))
        {
            if (root.name == "Cards")
            {
                Write("Cards: " + string.Join(" ", Scene.Cards.Keys));
            }
            else
            {
                ShowTree(root, "");
            }
        }
    }

    private void ShowTree(GameObject go, string indent)
    {
        StringBuilder line = new StringBuilder(indent + go.name);
        void Add(bool when, Func<string> text)
        {
            if (when)
            {
                line.Append(" " + text());
            }
        }
        Text text = go.GetComponent<Text>();
        Button button = go.GetComponent<Button>();
        Slider slider = go.GetComponent<Slider>();
        Toggle toggle = go.GetComponent<Toggle>();
        InputField input = go.GetComponent<InputField>();
        AudioSource audio = go.GetComponent<AudioSource>();
        Animator anim = go.GetComponent<Animator>();
        CameraRotator rotator = go.GetComponent<CameraRotator>();
        ParticleSystem particles = go.GetComponent<ParticleSystem>();
        Add(text != null, () => "\"" + text.text.Replace("\n", "\\n") + "\"");
        Add(button != null, () => button.interactable ? "[button]" : "[button, not clickable]");
        Add(slider != null, () => string.Format(CultureInfo.InvariantCulture, "[slider {0}/{1}]", slider.value, slider.maxValue));
        Add(toggle != null, () => toggle.isOn ? "[toggle on]" : "[toggle off]");
        Add(input != null, () => "[input \"" + input.text + "\"]");
        Add(audio != null && audio.isPlaying, () => "playing " + audio.clip.name + (audio.loop ? " (loop)" : "") + " at volume " + Math.Round(audio.volume, 2));
        Add(anim != null && anim.CurrentState != null, () => "animator state " + anim.CurrentState);
        Add(anim != null && anim.Triggers.Count > 0, () => "triggers " + string.Join(",", anim.Triggers.Skip(anim.Triggers.Count - 5)));
        Add(anim != null && anim.Bools.Any(b => b.Value), () => "bools " + string.Join(",", anim.Bools.Where(b => b.Value).Select(b => b.Key)));
        Add(rotator != null, () => "[turned " + Math.Round(go.transform.localEulerAngles.y) + "°" + (rotator.AllowRotation ? ", drag turns" : "") + "]");
        Add(particles != null && particles.isPlaying, () => "[particles playing]");
        Write(line.ToString());
        // Editor helpers ("[Anchors]") and bare leaf objects show nothing.
        foreach (GameObject child in Enumerable.Range(0, go.transform.childCount).Select(i => go.transform.GetChild(i).gameObject))
        {
            if (child.activeSelf && !child.name.StartsWith("[") && (child.transform.childCount > 0 || child.GetComponents<Component>().Length > 1))
            {
                ShowTree(child, indent + "  ");
            }
        }
    }

    /// <summary>Collects console output written from any thread and hands on each whole line.</summary>
    private sealed class LineWriter : TextWriter
    {
        private readonly Action<string> _onLine;
        private readonly StringBuilder _line = new StringBuilder();

        public LineWriter(Action<string> onLine)
        {
            _onLine = onLine;
        }

        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char value)
        {
            lock (_line)
            {
                if (value != '\n')
                {
                    _line.Append(value);
                    return;
                }
                _onLine(_line.ToString().TrimEnd('\r'));
                _line.Clear();
            }
        }
    }
}
