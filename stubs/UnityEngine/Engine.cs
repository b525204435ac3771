// Stand-in for Unity's engine: the frame driver (Engine), lifecycle messages, coroutines, Time, Input, Screen, Application, Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Runs the scene: Engine.Frame() is one frame of 1/30 s of virtual time (Start, Update, coroutines,
    /// scene loads, then the Destroy calls of the frame take effect).
    /// Settings: DataPath (ARCADE_ASSETS), PersistentDataPath (ARCADE_PREFS), ServerBaseAddress (ARCADE_SERVER).
    /// </summary>
    public static class Engine
    {
        public const float FrameTime = 1f / 30f;
        internal static readonly List<GameObject> roots = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        static string dataPath, prefsPath, server;
        static bool serverSet;

        public static string DataPath { get => dataPath ??= Env("ARCADE_ASSETS") ?? FindAssets(); set => dataPath = value; }
        public static string PersistentDataPath
        {
            get => prefsPath ??= Env("ARCADE_PREFS") ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".arcade-hall");
            set { prefsPath = value; PlayerPrefs.Unload(); }
        }
        /// <summary>Replaces scheme and host of every web request; null: every request fails to connect.</summary>
        public static string ServerBaseAddress { get => serverSet ? server : Env("ARCADE_SERVER"); set { server = value; serverSet = true; } }
        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; internal set; }
        /// <summary>Scene roots in creation (sibling) order, those kept by DontDestroyOnLoad included.</summary>
        public static GameObject[] Roots => roots.ToArray();

        static string Env(string name)
        {
            string v = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(v) ? null : v;
        }

        static string FindAssets()
        {
            foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
                for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
                {
                    string p = Path.Combine(d.FullName, "001_Assets", "src", "Assets");
                    if (Directory.Exists(p)) return p;
                }
            return Path.Combine(Directory.GetCurrentDirectory(), "001_Assets", "src", "Assets");
        }

        public static void Frame()
        {
            Time.Tick();
            Input.BeginFrame();
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started || !b.awoken || !b.isActiveAndEnabled) continue;
                b.started = true;
                if (Call(b, M(b).Start) is IEnumerator routine) StartCoroutine(b, routine);
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && !b.destroyed && M(b).Update != null && b.isActiveAndEnabled) Call(b, M(b).Update);
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && Ready(c)) Step(c);
            foreach (Func<bool> ticker in tickers.ToArray())
                if (!ticker()) tickers.Remove(ticker);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of game time, or until the game has quit.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FrameTime);
            for (int i = 0; i < frames && !QuitRequested; i++) Frame();
        }

        /// <summary>A press on the target: the mouse button is down during the next frame.</summary>
        public static void PressMouse(GameObject target) => Input.Press(target);

        /// <summary>Destroys every object and clears time, input, scene, assets and preferences held in memory.</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray()) DestroyNow(root);
            roots.Clear();
            behaviours.Clear();
            coroutines.Clear();
            doomed.Clear();
            tickers.Clear();
            Time.Reset();
            Input.Reset();
            Random.Reset();
            Assets.Clear();
            PlayerPrefs.Unload();
            QuitRequested = false;
        }

        internal static IEnumerable<T> FindAll<T>() where T : Object
        {
            foreach (GameObject root in roots.ToArray())
                foreach (Component c in root.GetComponentsInChildren<Component>())
                    if (c is T t) yield return t;
        }

        // ---- messages, found by name whatever their access, the most derived first

        sealed class Messages
        {
            /// <summary>
            /// Only these six messages are looked up, so FixedUpdate, LateUpdate and the other
            /// messages Unity sends are never called in this stub.
            /// </summary>
            public MethodInfo Awake, OnEnable, Start, Update, OnDisable, OnDestroy;
        }
        static readonly Dictionary<Type, Messages> messageCache = new Dictionary<Type, Messages>();

        static Messages M(MonoBehaviour b)
        {
            Type t = b.GetType();
            if (messageCache.TryGetValue(t, out Messages m)) return m;
            return messageCache[t] = new Messages
            {
                Awake = FindMessage(t, "Awake"), OnEnable = FindMessage(t, "OnEnable"), Start = FindMessage(t, "Start"),
                Update = FindMessage(t, "Update"),
                OnDisable = FindMessage(t, "OnDisable"), OnDestroy = FindMessage(t, "OnDestroy"),
            };
        }

        internal static MethodInfo FindMessage(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        internal static object Call(MonoBehaviour b, MethodInfo m)
        {
            if (m == null) return null;
            try
            {
                return m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
                return null;
            }
        }

        // ---- lifecycle

        internal static void Added(MonoBehaviour b)
        {
            behaviours.Add(b);
            if (b.gameObject.activeInHierarchy) Wake(b);
        }

        internal static void Register(GameObject go)
        {
            foreach (Component c in go.comps) if (c is MonoBehaviour b) behaviours.Add(b);
            foreach (Transform child in go.transform.children) Register(child.gameObject);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Call(b, M(b).Awake);
            }
            if (b.enabledFlag && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                b.onEnabled = true;
                Call(b, M(b).OnEnable);
            }
        }

        static void Sleep(MonoBehaviour b)
        {
            StopCoroutines(c => c.owner == b);
            if (!b.onEnabled) return;
            b.onEnabled = false;
            Call(b, M(b).OnDisable);
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            foreach (Component c in go.comps.ToArray())
                if (c is MonoBehaviour b && !b.destroyed && go.activeInHierarchy == active)
                {
                    if (active) Wake(b);
                    else Sleep(b);
                }
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeFlag) ActiveChanged(child.gameObject, active);
        }

        internal static void EnabledChanged(MonoBehaviour b)
        {
            if (b.gameObject.asset || !b.gameObject.activeInHierarchy || b.destroyed) return;
            if (b.enabledFlag) Wake(b);
            else if (b.onEnabled)
            {
                b.onEnabled = false;
                Call(b, M(b).OnDisable);
            }
        }

        internal static void Destroy(Object o)
        {
            if (o != null) doomed.Add(o);
        }

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            if (o is GameObject go)
            {
                Walk(go, Sleep);
                Walk(go, Kill);
                go.transform.Detach();
                MarkDestroyed(go.transform);
            }
            else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (o is Component c)
            {
                Kill(c);
                c.gameObject.comps.Remove(c);
            }
            else o.destroyed = true;
        }

        static void Walk(GameObject go, Action<MonoBehaviour> action)
        {
            foreach (Component c in go.comps.ToArray()) if (c is MonoBehaviour b && !b.destroyed) action(b);
            foreach (Transform child in go.transform.children.ToArray()) Walk(child.gameObject, action);
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour b)
            {
                Sleep(b);
                if (b.awoken) Call(b, M(b).OnDestroy);
                behaviours.Remove(b);
            }
            c.destroyed = true;
        }

        static void MarkDestroyed(Transform t)
        {
            t.gameObject.destroyed = true;
            foreach (Component c in t.gameObject.comps) c.destroyed = true;
            foreach (Transform child in t.children) MarkDestroyed(child);
        }

        // ---- coroutines: resumed after Update

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{owner.name}' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner };
            c.stack.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(Predicate<Coroutine> match)
        {
            foreach (Coroutine c in coroutines.ToArray())
                if (match(c)) Finish(c);
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            coroutines.Remove(c);
        }

        static bool Ready(Coroutine c)
        {
            if (c.frame >= Time.frameCount) return false;
            switch (c.wait)
            {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 1e-4f;
                case AsyncOperation op: return op.isDone;
                case Coroutine other: return other.done;
                default: return true;
            }
        }

        static void Step(Coroutine c)
        {
            while (c.stack.Count > 0)
            {
                IEnumerator top = c.stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    break;
                }
                if (c.done) return;
                if (!moved)
                {
                    c.stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    c.stack.Push(nested);
                    continue;
                }
                c.wait = y;
                c.frame = Time.frameCount;
                if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
                return;
            }
            Finish(c);
        }
    }

    public static class Time
    {
        static double now;
        public static float time => (float)now;
        /// <summary>
        /// deltaTime is a fixed 1/30 s in this stub and time moves only when Engine.Frame runs; in
        /// Unity both follow the measured frame durations.
        /// </summary>
        public static float deltaTime => Engine.FrameTime;
        public static int frameCount { get; private set; }

        internal static void Tick()
        {
            frameCount++;
            now += deltaTime;
        }

        internal static void Reset()
        {
            now = 0;
            frameCount = 0;
        }
    }

    public static class Input
    {
        static bool pressed, down;
        internal static GameObject target;
        /// <summary>
        /// Only button 0 is ever down in this stub, and only during the frame after
        /// Engine.PressMouse; Unity reads the real mouse and every button.
        /// </summary>
        public static bool GetMouseButtonDown(int button) => button == 0 && down;

        internal static void Press(GameObject t)
        {
            pressed = true;
            target = t;
        }
        internal static void BeginFrame()
        {
            down = pressed;
            pressed = false;
        }
        internal static void EndFrame()
        {
            down = false;
            if (!pressed) target = null;
        }
        internal static void Reset()
        {
            pressed = down = false;
            target = null;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1080 by 1920 in this stub, whatever the window; Unity reports the current screen
        /// or window size.
        /// </summary>
        public static int width => 1080;
        public static int height => 1920;
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13,
    }

    public static class Application
    {
        /// <summary>
        /// Unity gives the game's data folder; in this stub it is Engine.DataPath, taken from
        /// ARCADE_ASSETS or found by searching upward for 001_Assets/src/Assets.
        /// </summary>
        public static string dataPath => Engine.DataPath;
        public static string persistentDataPath => Engine.PersistentDataPath;
        /// <summary>
        /// Both values are fixed in this stub; Unity reports the platform the player runs on and
        /// the version set in the player settings.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.WindowsPlayer;
        public static string version => "1.0";

        /// <summary>
        /// Only logs and sets QuitRequested, which stops Engine.Run; Unity closes the player, and
        /// the editor ignores the call.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        /// <summary>
        /// Only logs the URL; Unity opens it with the system's default handler, such as a browser.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("Application.OpenURL " + url);

        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        internal static void Logged(string message, string stackTrace, LogType type) => logMessageReceived?.Invoke(message, stackTrace, type);
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        /// <summary>
        /// Messages go to standard output and logMessageReceived only; Unity also writes them to
        /// its console and the player log.
        /// </summary>
        public static void Log(object message) => Write(LogType.Log, message?.ToString());
        public static void LogError(object message) => Write(LogType.Error, message?.ToString());
        public static void LogException(Exception exception) => Write(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace);

        static void Write(LogType type, string message, string stackTrace = null)
        {
            Console.Out.WriteLine(type == LogType.Log ? message : $"[{type}] {message}" + (stackTrace != null ? "\n" + stackTrace : ""));
            Application.Logged(message, stackTrace ?? "", type);
        }
    }
}
