// The start: a console host doing the engine's part. It builds the scenes in code with their
// Inspector fields wired (art is named blank sprites), runs frames of 1/64 s, and takes typed
// commands as taps: wait S, show, Type.Method [int | x y], quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets.Characters.FirstPerson;

public static class Game
{
    /// <summary>
    /// 1/64 is exact in binary, so one second is exactly 64 frames.
    /// </summary>
    public const float FrameTime = 1f / 64;

    public static void Main()
    {
        bool quit = false;
        // The flag is checked before the next line is read, so a command that quits is the last
        // one run.
        Application.quitting += () => quit = true;
        Load(0);
        string line;
        // Input also ends when ReadLine gives null at end of stream, or on a line that is quit
        // after trimming.
        while (!quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
            Do(line);
    }

    /// <summary>
    /// This runs before the first use of Game, and tests call Load and Do without Main. So
    /// SceneManager has its list and builder before any load. The list order fixes the indexes:
    /// Load(3) is GamePlay.
    /// </summary>
    static Game()
    {
        SceneManager.buildList = new[] { "Splash", "MainMenu", "LevelSelection", "GamePlay" };
        SceneManager.builder = Build;
    }

    public static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        // LoadScene only records the pending name. This one frame applies it at its start, builds
        // the scene and runs its Start, so the scene is live on return.
        Wait(FrameTime);
    }

    public static void Wait(float seconds)
    {
        // The 0.001 keeps an exact multiple of the frame time from gaining a frame through float
        // error. For example, wait 0.1 is 6.4 frames, rounded up to 7 (0.109 s), and wait 1 is
        // exactly 64 frames. A zero or negative wait runs no frame.
        for (int i = 0; i < Math.Ceiling(seconds / FrameTime - 0.001); i++) Engine.Frame(FrameTime);
    }

    public static void Do(string command)
    {
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // A wait with no number or with more than one falls through. It is then reported as an
        // unknown command, because a name without a dot gives no method.
        if (words[0] == "wait" && words.Length == 2) { Wait(float.Parse(words[1], CultureInfo.InvariantCulture)); return; }
        if (words[0] == "show") { Show(); return; }
        var name = words[0].Split('.');
        // The type is looked up by full name in the assembly that holds GameManager.
        var type = typeof(GameManager).Assembly.GetType(name[0]);
        // GetMethod given only a name finds public methods alone.
        var method = name.Length == 2 ? type?.GetMethod(name[1]) : null;
        if (method == null) { Console.WriteLine("unknown command: " + command); return; }
        // The target is the first matching component on an object active in hierarchy. Inactive or
        // removed ones give "no live".
        var target = UnityEngine.Object.FindObjectOfType(type);
        if (target == null) { Console.WriteLine("no live " + type.Name); return; }
        try
        {
            // Two numbers make a PointerEventData at that position, for the pointer handlers. One
            // number is truncated to int, so 2.7 gives 2. None, or three or more, pass no
            // arguments. Parse errors and argument mismatches land in the catch and are printed,
            // not thrown.
            var args = words.Skip(1).Select(float.Parse).ToArray();
            method.Invoke(target, args.Length == 2 ? new object[] { new PointerEventData { position = new Vector2(args[0], args[1]) } }
                : args.Length == 1 ? new object[] { (int)args[0] } : null);
        }
        catch (Exception e) { Console.WriteLine((e as TargetInvocationException)?.InnerException ?? e); }
    }

    static void Show()
    {
        // PlayerPrefs.ints is a SortedDictionary, so the prefs print in key order.
        Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, timeScale {Time.timeScale}, quality {QualitySettings.GetQualityLevel()}, "
            + string.Join(" ", PlayerPrefs.ints.Select(p => p.Key + "=" + p.Value)));
        foreach (var root in Engine.Roots) Show(root.transform, "");
    }

    static void Show(Transform t, string indent)
    {
        // The Transform is left out. Behaviours show (on) or (off), and Images add their sprite
        // name.
        var parts = t.gameObject.GetComponents<Component>().Where(c => c != t).Select(c => c.GetType().Name
            + (c is Behaviour b ? (b.enabled ? "(on)" : "(off)") : "") + (c is Image i ? " " + i.sprite?.name : ""));
        // Position and rotation are printed only when not all zero, as in "Spinner on turned
        // (0.00, 0.00, 45.00): Image(on) Spinner".
        Console.WriteLine(indent + t.gameObject.name + (t.gameObject.activeSelf ? " on" : " off")
            + (t.position.Equals(default(Vector3)) ? "" : " at " + t.position)
            + (t.rotation.Equals(default(Quaternion)) ? "" : " turned " + t.rotation) + ": " + string.Join(", ", parts));
        // Each level of depth indents two more spaces.
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() =>
        Make(name, parent, active).AddComponent<T>();

    /// <summary>
    /// A sprite here is only a name, which Show and the tests read to tell which picture is set.
    /// </summary>
    static Sprite Art(string name) => new Sprite { name = name };

    static GameObject Picture(string name, GameObject parent, bool active = true)
    {
        var image = Add<Image>(name, parent, active);
        image.sprite = Art(name);
        return image.gameObject;
    }

    /// <summary>
    /// SceneManager.LoadPending calls this while Engine.building is set, so no Awake runs until
    /// every field below is wired. A scene name with no branch builds an empty scene.
    /// </summary>
    static void Build(string scene)
    {
        if (scene == "Splash")
        {
            Add<Timer>("Splash")._image = Picture("Spinner", null);
        }
        if (scene == "MainMenu")
        {
            var menu = Add<MainMenu>("Menu");
            menu.audiosource = Add<AudioSource>("MenuAudio", menu.gameObject).gameObject;
            // The settings dialog starts inactive, and the five markers under it stay hidden with
            // it.
            menu.SettingDialouge = Picture("SettingDialouge", menu.gameObject, false);
            menu.highquality = Picture("High", menu.SettingDialouge);
            menu.Mediumquality = Picture("Medium", menu.SettingDialouge);
            menu.lowquality = Picture("Low", menu.SettingDialouge);
            menu.on = Picture("On", menu.SettingDialouge);
            menu.off = Picture("Off", menu.SettingDialouge);
            menu.PrivacyDialogue = Picture("PrivacyDialogue", menu.gameObject);
            // The tests expect this Popup to stay the same object across later loads, and to
            // remain the only Popup root after the menu is built again.
            var keeper = Add<DontDestroy>("DontDestroy");
            var popup = Add<DialogCrl>("Popup");
            popup.Dialog = Picture("Dialog", popup.gameObject);
            popup.MessageImg = Add<Image>("Message", popup.Dialog);
            // Message0 to Message3: the tests read the shown sprite's name to tell which message
            // the popup holds.
            popup.MessageText = Enumerable.Range(0, 4).Select(n => Art("Message" + n)).ToArray();
            keeper.DontDestroyObjects = new[] { popup.gameObject };
        }
        if (scene == "LevelSelection")
        {
            var select = Add<LevelSelection>("LevelSelection");
            select.audiosource = Add<AudioSource>("Audio", select.gameObject).gameObject;
            select.Loading = Picture("Loading", select.gameObject, false);
            select.Level = Enumerable.Range(1, 4).Select(n => Picture("Level" + n, select.gameObject)).ToArray();
            // Each lock is child 0 of its level picture.
            foreach (var level in select.Level) Picture("Lock", level);
        }
        if (scene == "GamePlay")
        {
            var manager = Add<GameManager>("GameManager");
            var root = manager.gameObject;
            // Index 0 is music and index 1 is sounds.
            manager.audiosource = new[] { Add<AudioSource>("Music", root).gameObject, Add<AudioSource>("Sounds", root).gameObject };
            manager.Objective = Make("Objective", root, false);
            // Level n's objective picture is child n−1 of Objective.
            for (int n = 1; n <= 4; n++) Picture("Objective" + n, manager.Objective, false);
            manager.Levels = Enumerable.Range(1, 4).Select(n => Make("Level" + n, root, false)).ToArray();
            // Only level 1 has a CutSceneCam. Levels 2–4 get a plain Cutscene, made before their
            // start point, so it is their child 0.
            manager.CutSceneCam = new[] { Make("CutSceneCam", manager.Levels[0], false) };
            for (int n = 1; n < 4; n++) Make("Cutscene", manager.Levels[n], false);
            manager.Level_start_point = Enumerable.Range(1, 4).Select(n => Make("StartPoint" + n, manager.Levels[n - 1])).ToArray();
            // This gives start points (10, 0, 5) to (40, 0, 5). Transform.position here is kept
            // per object, not relative to the level.
            for (int n = 0; n < 4; n++) manager.Level_start_point[n].transform.position = new Vector3(10 * (n + 1), 0, 5);
            manager.Pause_Dialouge_Box = Picture("PauseDialog", root, false);
            manager.Level_Complete_Dialogbox = Picture("CompleteDialog", root, false);
            manager.Level_Fail = Picture("FailDialog", root, false);
            manager.Plusmark = Picture("Plusmark", root, false);
            // Controls and Player are roots built inactive, so their scripts get no Start or
            // Update until something activates them.
            manager.controlls = Make("Controls", null, false);
            var joystick = Add<FixedJoystick>("Joystick", manager.controlls);
            var touch = Add<FixedTouchField>("TouchField", manager.controlls);
            var player = Add<MyScript>("Player", null, false);
            player.gameObject.AddComponent<RigidbodyFirstPersonController>();
            player.Joysticks = joystick;
            player.Touch = touch;
            manager.Player = player.gameObject;
            Add<AdScript>("Ads");
        }
    }
}
