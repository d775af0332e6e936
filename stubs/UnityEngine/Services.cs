// Stand-in of the Unity engine for this project: the application, saved settings, the screen, the
// console, analytics, ads and the Android bridge. Each device or service prints one line where it acts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer, LinuxPlayer, Android, IPhonePlayer, WebGLPlayer }

    public static class Application
    {
        static string dataPath;

        public static RuntimePlatform platform { get; internal set; } = RuntimePlatform.LinuxPlayer;

        /// <summary>Set by the host; PlayerPrefs are read again from there.</summary>
        public static string persistentDataPath
        {
            get => dataPath;
            internal set
            {
                dataPath = value;
                PlayerPrefs.Load();
            }
        }

        public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

        public static void Quit()
        {
            Console.WriteLine("Application.Quit");
            Host.QuitRequested = true;
        }
    }

    /// <summary>Values kept in memory and in a file in persistentDataPath.</summary>
    public static class PlayerPrefs
    {
        static readonly Dictionary<string, int> values = new Dictionary<string, int>();

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        internal static void Load()
        {
            values.Clear();
            if (File.Exists(FilePath))
            {
                foreach (var line in File.ReadAllLines(FilePath).Select(l => l.Split('=')))
                {
                    values[line[0]] = int.Parse(line[1]);
                }
            }
        }

        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var value) ? value : defaultValue;

        public static void SetInt(string key, int value)
        {
            values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            // Every SetInt writes the file at once; Unity keeps changes in memory until
            // PlayerPrefs.Save or a normal quit.
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    /// <summary>800 x 600, 1280 x 720 and 1920 x 1080; starts at 1280 x 720 windowed.</summary>
    public static class Screen
    {
        public static Resolution[] resolutions => new[] { Size(800, 600), Size(1280, 720), Size(1920, 1080) };
        public static Resolution currentResolution { get; private set; }
        public static bool fullScreen { get; private set; }
        public static int width => currentResolution.width;
        public static int height => currentResolution.height;

        static Resolution Size(int width, int height) => new Resolution { width = width, height = height };

        internal static void Reset()
        {
            currentResolution = Size(1280, 720);
            fullScreen = false;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            // The new size shows in width and height at once, whereas Unity applies a resolution
            // change only when the current frame ends.
            currentResolution = Size(width, height);
            fullScreen = fullscreen;
            Console.WriteLine("Screen " + width + " x " + height + (fullscreen ? " fullscreen" : " windowed"));
        }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    /// <summary>Prints each call as "class.method(args)"; there is no Android here.</summary>
    public class AndroidJavaObject
    {
        readonly string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            // The arguments are dropped here; Unity passes them to the Java constructor.
            this.className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            Console.WriteLine(className + "." + methodName + "(" + string.Join(", ", args) + ")");
        }

        /// <summary>Returns this object for an AndroidJavaObject result.</summary>
        public T Call<T>(string methodName, params object[] args)
        {
            Call(methodName, args);
            // Any other result type, such as a string or a number, gives default here, whereas
            // Unity returns the value of the Java method.
            return this is T result ? result : default;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(typeof(T) == typeof(string) ? className + "." + fieldName : (object)new AndroidJavaObject(fieldName));
        }

        public override string ToString() => className;
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}

namespace UnityEngine.Analytics
{
    public static class Analytics
    {
        public static void CustomEvent(string customEventName, IDictionary<string, object> eventData = null)
        {
            Console.WriteLine("Analytics " + customEventName + (eventData == null ? "" : " " + string.Join(", ", eventData.Select(p => p.Key + "=" + p.Value))));
        }
    }
}

namespace UnityEngine.Advertisements
{
    /// <summary>No ad network here: never ready.</summary>
    public static class Advertisement
    {
        public static bool IsReady() => false;

        public static void Show() => Console.WriteLine("Advertisement.Show");
    }
}
