// Stand-in of the Unity engine for this project: the host interface (scenes, assets, frames, input)
// and the loop that sends the scripts their messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Pending
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static int pendingScene = -1;
        static float fixedTime;

        internal static Scene activeScene;

        /// <summary>Application.Quit was called; the player ends after the frame.</summary>
        public static bool QuitRequested { get; internal set; }

        public static RuntimePlatform Platform { set => Application.platform = value; }

        public static string DataPath { set => Application.persistentDataPath = value; }

        /// <summary>Forgets every scene, object, pending call and setting of an earlier run.</summary>
        public static void Reset()
        {
            objects.Clear();
            invokes.Clear();
            scenes.Clear();
            Physics.touching.Clear();
            Input.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            fixedTime = 0;
            pendingScene = -1;
            QuitRequested = false;
            activeScene = default;
            Screen.Reset();
            RenderSettings.skybox = null;
        }

        /// <summary>Adds a scene; the order of adding is its build index.</summary>
        public static void AddScene(string name, Action build)
        {
            scenes.Add(new KeyValuePair<string, Action>(name, build));
        }

        /// <summary>Adds an asset for Resources.Load; an asset GameObject is a prefab outside every scene.</summary>
        public static void AddAsset(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                go.asset = true;
            }
            assets[path] = asset;
        }

        internal static void LoadScene(int index)
        {
            pendingScene = index;
        }

        internal static int SceneIndex(string name)
        {
            return scenes.FindIndex(s => s.Key == name);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Frame()
        {
            if (pendingScene >= 0)
            {
                var index = pendingScene;
                pendingScene = -1;
                foreach (var go in SceneObjects().Where(g => !g.transform.root.gameObject.keep))
                {
                    Mark(go);
                }
                RemoveDestroyed();
                activeScene = new Scene(scenes[index].Key, index);
                scenes[index].Value();
            }

            for (var started = true; started;)
            {
                started = false;
                foreach (var script in Scripts(false))
                {
                    AwakeAll(script.gameObject);
                    script.started = started = true;
                    Send(script, "Start");
                }
            }

            var step = Time.timeScale / 60f;
            Time.time += step;
            fixedTime += step;
            while (fixedTime >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendAll("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }

            SendAll("Update");
            foreach (var pending in invokes.Where(p => p.due <= Time.time).OrderBy(p => p.due).ToList())
            {
                invokes.Remove(pending);
                if (pending.target)
                {
                    Send(pending.target, pending.method);
                }
            }
            SendAll("LateUpdate");

            RemoveDestroyed();
            Input.Clear();
        }

        /// <summary>The scene's root objects, active or not, in creation order.</summary>
        public static List<GameObject> Roots() => SceneObjects().Where(g => g.transform.parent == null).ToList();

        public static List<GameObject> Children(GameObject go) => go.transform.children.Select(c => c.gameObject).ToList();

        public static List<Component> Components(GameObject go) => go.components.ToList();

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && !g.asset);
        }

        /// <summary>Enabled scripts on active objects, started or not yet started, in creation order.</summary>
        static List<MonoBehaviour> Scripts(bool started)
        {
            return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>())
                .Where(s => s.started == started && s.enabled && !s.destroyed).ToList();
        }

        static void SendAll(string message)
        {
            foreach (var script in Scripts(true))
            {
                if (script.isActiveAndEnabled && !script.destroyed)
                {
                    Send(script, message);
                }
            }
        }

        internal static void AwakeAll(GameObject go)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            foreach (var script in go.components.OfType<MonoBehaviour>().Where(s => !s.awoken).ToList())
            {
                script.awoken = true;
                Send(script, "Awake");
            }
            foreach (var child in go.transform.children.ToList())
            {
                AwakeAll(child.gameObject);
            }
        }

        /// <summary>
        /// Calls a message found by name on the script's class or its bases, whatever its access; an
        /// exception is printed as the console does and the frame goes on.
        /// </summary>
        internal static void Send(MonoBehaviour script, string message, params object[] args)
        {
            var key = (script.GetType(), message + args.Length);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var type = script.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                messages[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(script, args);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine(e.InnerException);
            }
        }

        internal static GameObject Clone(GameObject source, Transform parent)
        {
            var clone = new GameObject(source.name);
            clone.tag = source.tag;
            clone.SetActive(source.activeSelf);
            clone.components.Clear();
            foreach (var component in source.components)
            {
                var copy = (Component)component.Copy();
                if (copy is Transform transform)
                {
                    transform.children = new List<Transform>();
                    transform.parent = parent;
                }
                if (copy is MonoBehaviour script)
                {
                    script.awoken = script.started = false;
                }
                clone.Attach(copy);
            }
            foreach (var child in source.transform.children)
            {
                Clone(child.gameObject, clone.transform);
            }
            return clone;
        }

        /// <summary>Marks a game object with its children and components, or one component, as destroyed.</summary>
        internal static void Mark(Object o)
        {
            o.destroyed = true;
            if (o is GameObject go)
            {
                foreach (var component in go.components)
                {
                    component.destroyed = true;
                }
                foreach (var child in go.transform.children)
                {
                    Mark(child.gameObject);
                }
            }
        }

        internal static void RemoveDestroyed()
        {
            objects.RemoveAll(g => g.destroyed);
            foreach (var go in objects)
            {
                go.components.RemoveAll(c => c.destroyed);
                go.transform.children.RemoveAll(c => c.destroyed);
            }
            invokes.RemoveAll(p => p.target.destroyed);
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 here; in Unity, fixedDeltaTime is a settable property with 0.02 as its
        /// default.
        /// </summary>
        internal const float fixedDeltaTime = 0.02f;
        internal static bool inFixedStep;

        public static float timeScale = 1;

        /// <summary>Scaled time since the start.</summary>
        public static float time { get; internal set; }

        /// <summary>
        /// Every frame lasts timeScale/60 here, while in Unity deltaTime in Update is the measured,
        /// scaled time of the last frame.
        /// </summary>
        public static float deltaTime => inFixedStep ? fixedDeltaTime : timeScale / 60f;
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            return Host.assets.TryGetValue(path, out var asset) ? asset : null;
        }

        public static Object Load(string path, Type type)
        {
            var asset = Load(path);
            return type.IsInstanceOfType(asset) ? asset : null;
        }
    }

    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    /// <summary>
    /// Only these twelve keys exist here; Unity's KeyCode has many more, with other numeric values
    /// (A is 97 there).
    /// </summary>
    public enum KeyCode { A, D, E, P, Q, S, W, Escape, UpArrow, DownArrow, LeftArrow, RightArrow }

    public struct Touch
    {
        public TouchPhase phase { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
    }

    /// <summary>Input of one frame, set by the host and cleared after the frame.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];
        static bool fire1;
        static float scroll;

        public static Vector3 mousePosition { get; private set; }
        public static int touchCount => touches.Length;

        public static Touch GetTouch(int index) => touches[index];
        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        /// <summary>
        /// Any name other than Fire1 gives false here, whereas Unity throws an ArgumentException
        /// for a button not set up in the Input Manager.
        /// </summary>
        public static bool GetButton(string button) => button == "Fire1" && fire1;
        /// <summary>Each click presses Fire1 anew in its one frame, as a key command does its key.</summary>
        public static bool GetButtonDown(string button) => GetButton(button);
        /// <summary>
        /// An unknown axis gives 0 here, whereas Unity throws an ArgumentException.
        /// </summary>
        public static float GetAxis(string axis) => axis == "Mouse ScrollWheel" ? scroll : 0;

        /// <summary>Holds a key for the next frame; firstFrame makes GetKeyDown true too.</summary>
        public static void SetKey(KeyCode key, bool firstFrame)
        {
            held.Add(key);
            if (firstFrame)
            {
                down.Add(key);
            }
        }

        /// <summary>The mouse at a screen point with Fire1 held.</summary>
        public static void SetClick(float x, float y)
        {
            mousePosition = new Vector3(x, y, 0);
            fire1 = true;
        }

        public static void SetScroll(float delta)
        {
            scroll = delta;
        }

        public static void SetTouches(params Touch[] value)
        {
            touches = value;
        }

        internal static void Clear()
        {
            held.Clear();
            down.Clear();
            touches = new Touch[0];
            fire1 = false;
            scroll = 0;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; }
        public int buildIndex { get; }
    }

    /// <summary>A load takes effect at the start of the next frame.</summary>
    public static class SceneManager
    {
        public static Scene GetActiveScene() => Host.activeScene;

        public static void LoadScene(int sceneBuildIndex) => Host.LoadScene(sceneBuildIndex);

        public static void LoadScene(string sceneName) => Host.LoadScene(Host.SceneIndex(sceneName));
    }
}
