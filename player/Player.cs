/*
 * Runs the game without a window. Run resets the host, reads the options, registers the built
 * scenes, loads scene 0 and runs one frame. It then passes each input line to Execute until input
 * ends or a quit is requested. Command either sets one frame's input and runs that frame, or acts
 * on the scene at once: it calls script methods, sets UI fields, runs pointer triggers or prints
 * the active objects. The pointed object and the finger positions stay in static fields between
 * commands, and Run clears them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The start: does the host's part of the Unity player. It adds the scenes and assets, loads scene 0,
/// runs frames and feeds typed commands to the scripts, one a line.
/// </summary>
public static class Player
{
    /// <summary>
    /// The object the last point command entered; the next point runs its PointerExit entries
    /// first.
    /// </summary>
    static GameObject pointed;
    /// <summary>
    /// Last position of each finger, keyed by its place in the touch command (0 or 1), so the next
    /// touch can derive deltaPosition.
    /// </summary>
    static readonly Dictionary<int, Vector2> fingers = new Dictionary<int, Vector2>();

    public static void Main(string[] args)
    {
        Run(args, Console.In);
    }

    /// <summary>Options: --platform NAME, --data DIR, --seed N.</summary>
    public static void Run(string[] args, TextReader input)
    {
        Host.Reset();
        // Invariant culture makes float.Parse read 1.5 with a dot and makes Show print dots,
        // whatever the machine's locale.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        pointed = null;
        fingers.Clear();
        Host.Platform = RuntimePlatform.LinuxPlayer;
        var data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "blob-player");
        // Options come in name-value pairs. An unknown name is skipped along with its value, and a
        // last name with no value is ignored, so --seed 5 --platform sets only the seed. A bad
        // value throws out of Run, because no catch covers this loop.
        for (var i = 0; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--platform":
                    Host.Platform = Enum.Parse<RuntimePlatform>(args[i + 1]);
                    break;
                case "--data":
                    data = args[i + 1];
                    break;
                case "--seed":
                    UnityEngine.Random.InitState(int.Parse(args[i + 1]));
                    break;
            }
        }
        Host.DataPath = data;

        Scenes.Register();
        SceneManager.LoadScene(0);
        // LoadScene only marks scene 0 as pending; this frame builds it and runs Awake and Start,
        // so show, point and send, which run no frame of their own, already find its objects.
        Host.Frame();

        string line;
        // The quit flag is checked before each read, so lines after a quit stay unread.
        while (!Host.QuitRequested && (line = input.ReadLine()) != null)
        {
            Execute(line);
        }
    }

    /// <summary>One command line; a line it cannot read is answered with one line saying so.</summary>
    public static void Execute(string line)
    {
        try
        {
            // Empty words are dropped, so extra spaces do no harm; a blank line gives no words and
            // falls to the default case.
            Command(line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries));
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException || e is OverflowException)
        {
            // Each command parses all its words before it runs a frame, so a line answered this
            // way has run no frame.
            Console.WriteLine("Cannot read: " + line);
        }
    }

    static void Frames(int count)
    {
        for (var i = 0; i < count && !Host.QuitRequested; i++)
        {
            Host.Frame();
        }
    }

    static void Command(string[] words)
    {
        switch (words.Length == 0 ? "" : words[0])
        {
            case "frames":
                Frames(int.Parse(words[1]));
                break;
            case "key":
                // The key counts as held and newly pressed for exactly one frame, because
                // Host.Frame clears input at its end.
                Input.SetKey(Enum.Parse<KeyCode>(words[1]), true);
                Host.Frame();
                break;
            case "hold":
                var key = Enum.Parse<KeyCode>(words[1]);
                // hold W 3 runs three frames with W held, with GetKeyDown true only in the first;
                // a count of 0 runs no frame.
                for (var i = 0; i < int.Parse(words[2]) && !Host.QuitRequested; i++)
                {
                    Input.SetKey(key, i == 0);
                    Host.Frame();
                }
                break;
            case "click":
                Input.SetClick(float.Parse(words[1]), float.Parse(words[2]));
                Host.Frame();
                break;
            case "scroll":
                Input.SetScroll(float.Parse(words[1]));
                Host.Frame();
                break;
            case "touch":
                Touch(Enum.Parse<TouchPhase>(words[1]), words.Skip(2).Select(float.Parse).ToArray());
                Host.Frame();
                break;
            case "point":
                // With no name, the current object is left and nothing is entered; no frame runs,
                // so the trigger callbacks act at once.
                Point(words.Length > 1 ? Find(words[1]) : null);
                break;
            case "send":
                // The words after the method name are joined with single spaces into one argument,
                // so send Canvas SetName a   b passes a b.
                Send(Find(words[1]), words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                Host.Frame();
                break;
            case "set":
                Set(Find(words[1]), string.Join(" ", words.Skip(2)));
                Host.Frame();
                break;
            case "show":
                Show();
                break;
            default:
                throw new FormatException();
        }
    }

    static GameObject Find(string path)
    {
        return GameObject.Find(path) ?? throw new ArgumentException("no object " + path);
    }

    /// <summary>One or two fingers; each deltaPosition is the change since that finger's last position.</summary>
    static void Touch(TouchPhase phase, float[] xy)
    {
        // Each pair of numbers makes a finger, and an odd last number is dropped. For example,
        // touch Began 100 100 stores (100, 100) with zero delta, and touch Moved 110 95 then gives
        // deltaPosition (10, -5).
        var touches = new Touch[xy.Length / 2];
        for (var i = 0; i < touches.Length; i++)
        {
            var position = new Vector2(xy[2 * i], xy[2 * i + 1]);
            var last = fingers.TryGetValue(i, out var seen) && phase != TouchPhase.Began ? seen : position;
            touches[i] = new Touch { phase = phase, position = position, deltaPosition = position - last };
            fingers[i] = position;
        }
        // Checked after the loop, so a line with three fingers still stores all three positions
        // before it is rejected.
        if (touches.Length == 0 || touches.Length > 2)
        {
            throw new FormatException();
        }
        Input.SetTouches(touches);
    }

    /// <summary>Runs the PointerExit entries of the object left, then the PointerEnter entries of the one entered.</summary>
    static void Point(GameObject target)
    {
        // Trigger skips a null object, so the first point runs only enter and a point with no name
        // runs only exit. Pointing at the same object again runs its exit, then its enter.
        Trigger(pointed, EventTriggerType.PointerExit);
        pointed = target;
        Trigger(pointed, EventTriggerType.PointerEnter);
    }

    static void Trigger(GameObject go, EventTriggerType type)
    {
        var trigger = go?.GetComponent<EventTrigger>();
        // An object without an EventTrigger yields the empty array, so nothing runs.
        foreach (var entry in trigger?.triggers.Where(e => e.eventID == type) ?? new EventTrigger.Entry[0])
        {
            entry.callback.Invoke(new BaseEventData());
        }
    }

    /// <summary>A button's On Click: the method on each script of the object that has it.</summary>
    static void Send(GameObject go, string method, string arg)
    {
        // GetMethods without flags sees public methods, inherited ones included. For each script
        // it takes the first one with the name that has one parameter when an argument is given,
        // or none otherwise.
        var calls = Host.Components(go).OfType<MonoBehaviour>()
            .Select(s => (script: s, method: s.GetType().GetMethods().FirstOrDefault(m => m.Name == method && m.GetParameters().Length == (arg == null ? 0 : 1))))
            .Where(c => c.method != null).ToList();
        if (calls.Count == 0)
        {
            throw new ArgumentException("no method " + method);
        }
        foreach (var (script, info) in calls)
        {
            try
            {
                // Convert.ChangeType turns the text into the parameter's type, so 3 can reach an
                // int. It runs per call, so if it throws, scripts earlier in component order have
                // already been called.
                info.Invoke(script, arg == null ? null : new[] { Convert.ChangeType(arg, info.GetParameters()[0].ParameterType) });
            }
            catch (TargetInvocationException e)
            {
                // An exception from the method itself is printed, and the remaining scripts are
                // still called.
                Console.WriteLine(e.InnerException);
            }
        }
    }

    /// <summary>A UI field: the InputField's text, the Dropdown's value or the Toggle's isOn.</summary>
    static void Set(GameObject go, string value)
    {
        // The first of InputField, Dropdown and Toggle that is found decides, checked in that
        // order; a bad number or boolean for the latter two is a FormatException.
        if (go.GetComponent<InputField>() is InputField field)
        {
            field.text = value;
        }
        else if (go.GetComponent<Dropdown>() is Dropdown dropdown)
        {
            dropdown.value = int.Parse(value);
        }
        else
        {
            go.GetComponent<Toggle>().isOn = bool.Parse(value);
        }
    }

    static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().name + ", timeScale " + Time.timeScale);
        foreach (var root in Host.Roots())
        {
            Show(root, root.name);
        }
    }

    static void Show(GameObject go, string path)
    {
        // An inactive object is left out with its whole subtree, even though Roots also lists
        // inactive roots.
        if (!go.activeSelf)
        {
            return;
        }
        var parts = Host.Components(go).Select(Describe).Where(d => d != null).ToList();
        // Example line: Main Camera [MainCamera]: Camera fov 60.0, ... The tag is shown unless it
        // is Untagged, and the colon appears only when some component is described.
        Console.WriteLine(path + (go.tag == "Untagged" ? "" : " [" + go.tag + "]") + (parts.Count == 0 ? "" : ": " + string.Join("; ", parts)));
        foreach (var child in Host.Children(go))
        {
            Show(child, path + "/" + child.name);
        }
    }

    static string Describe(Component c)
    {
        switch (c)
        {
            case Text text:
                return "Text \"" + text.text.Replace("\n", "\\n") + "\"";
            case Image image:
                return "Image " + image.color + (image.overrideSprite == null ? "" : " sprite " + image.overrideSprite.name);
            case CanvasRenderer canvasRenderer:
                return "CanvasRenderer " + canvasRenderer.GetColor();
            case Camera camera:
                return "Camera fov " + camera.fieldOfView.ToString("0.0") + ", " + camera.clearFlags + ", background " + camera.backgroundColor + ", skybox " + (RenderSettings.skybox?.name ?? "none");
            case AudioSource audio:
                return "AudioSource " + (audio.clip?.name ?? "no clip") + (audio.isPlaying ? " playing" : " stopped");
            case Renderer renderer:
                // The screen position goes through Camera.main, which is the camera tagged
                // MainCamera in each built scene.
                var screen = Camera.main.WorldToScreenPoint(c.transform.position);
                return "Renderer " + renderer.material?.name + ", screen (" + screen.x.ToString("0.0") + ", " + screen.y.ToString("0.0") + "), world " + c.transform.position;
            default:
                return null;
        }
    }
}
