// Stand-in for the Unity engine: the player loop on a simulated clock (1/60 s a frame),
// messages found by name, coroutines, deferred destruction and scene loading.
// `StandIn` itself is the stand-in's own entry (no such class in the engine): the host and the
// tests step frames through it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        /// <summary>
        /// Every frame lasts exactly this long, so deltaTime changes only with timeScale, unlike
        /// Unity, where the length of a frame follows real time.
        /// </summary>
        public const float FrameTime = 1f / 60f;
        // The game folder: config and PlayerPrefs files live under it.
        public static string GameFolder = AppContext.BaseDirectory;

        internal static int suppressAwake, assetDepth;
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<(Object, float)> deferred = new List<(Object, float)>();
        private static readonly List<Coroutine> routines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pendingScene;

        internal static void Register(GameObject g) { objects.Add(g); }
        internal static void Unregister(GameObject g) { objects.Remove(g); }
        internal static IEnumerable<GameObject> AllObjects() { return objects.ToList(); }
        internal static void Defer(Object o, float at) { deferred.Add((o, at)); }

        // Live objects of a type; with assets, prefab assets and inactive objects too.
        internal static IEnumerable<T> Found<T>(bool assets)
        {
            foreach (GameObject g in objects.ToList())
            {
                if (g.destroyed || !assets && (!g.scene.IsValid() || !g.activeInHierarchy)) continue;
                if (g is T t) yield return t;
                foreach (Component c in g.components.ToList())
                    if (!c.destroyed && c is T tc) yield return tc;
            }
        }

        /// <summary>
        /// While the returned scope is open, new objects are prefab assets: in no scene, never
        /// awoken or updated, found only by Resources.FindObjectsOfTypeAll.
        /// </summary>
        public static IDisposable AssetScope() { assetDepth++; return new Scope(); }
        private sealed class Scope : IDisposable { public void Dispose() { assetDepth--; } }

        /// <summary>The game registers a builder for each of its scenes.</summary>
        public static void AddScene(string name, Action build) { scenes[name] = build; }

        internal static MethodInfo Message(Type t, string name)
        {
            if (messages.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type b = t; b != null && b != typeof(MonoBehaviour) && m == null; b = b.BaseType)
                m = b.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            return messages[(t, name)] = m;
        }

        private static void Call(MonoBehaviour mb, string name)
        {
            MethodInfo m = Message(mb.GetType(), name);
            if (m == null) return;
            try
            {
                object r = m.Invoke(mb, null);
                if (r is IEnumerator e) mb.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void AwakeOne(Component c)
        {
            if (suppressAwake > 0 || !(c is MonoBehaviour mb) || mb.awoken) return;
            if (!c.gameObject.activeInHierarchy || !c.gameObject.scene.IsValid()) return;
            mb.awoken = true;
            Call(mb, "Awake");
        }

        internal static void AwakeTree(GameObject g)
        {
            if (suppressAwake > 0 || !g.activeInHierarchy || !g.scene.IsValid()) return;
            foreach (MonoBehaviour mb in g.GetComponentsInChildren<MonoBehaviour>(false)) AwakeOne(mb);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator e)
        {
            var c = new Coroutine { owner = owner };
            c.stack.Push(e);
            routines.Add(c);
            Advance(c);
            return c;
        }

        // Runs the routine to its next wait.
        private static void Advance(Coroutine c)
        {
            while (!c.done)
            {
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; return; }
                IEnumerator top = c.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0) { c.done = true; return; }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested) { c.stack.Push(nested); continue; }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w) c.until = Time.time + w.seconds;
                return;
            }
        }

        private static bool Ready(Coroutine c, bool endOfFrame)
        {
            object w = c.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= c.until - 1e-5f;
            if (w is Coroutine inner) return inner.done;
            return Time.frameCount > c.waitFrame;
        }

        private static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToList())
                if (!c.done && Ready(c, endOfFrame)) Advance(c);
            routines.RemoveAll(c => c.done);
        }

        /// <summary>Runs one frame of 1/60 s.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            var live = Found<MonoBehaviour>(false).ToList();
            foreach (MonoBehaviour mb in live)
            {
                if (mb.started || !mb.isActiveAndEnabled || !mb.gameObject.scene.IsValid()) continue;
                mb.started = true;
                Call(mb, "Start");
            }
            // Only Awake, Start and Update are sent here; Unity's other messages, such as
            // OnEnable, FixedUpdate and LateUpdate, are never called in this stub.
            foreach (MonoBehaviour mb in live)
                if (mb.started && mb && mb.isActiveAndEnabled) Call(mb, "Update");
            RunRoutines(false);
            RunRoutines(true);
            foreach (var d in deferred.ToList())
                if (d.Item2 <= Time.time + 1e-5f) { deferred.Remove(d); if (d.Item1) d.Item1.DestroyNow(); }
            if (pendingScene != null) LoadNow();
        }

        /// <summary>Runs frames for the given seconds of game time, or until Application.Quit().</summary>
        public static void Run(float seconds)
        {
            float end = Time.time + seconds;
            while (!Application.quitting && Time.time < end) Step();
        }

        private static void LoadNow()
        {
            string name = pendingScene;
            pendingScene = null;
            foreach (GameObject g in objects.ToList())
                if (!g.destroyed && g.transform.parent == null && g.scene.IsValid() && g.scene.name != SceneManager.DontDestroyScene.name)
                    g.DestroyNow();
            // An unregistered scene name throws here, unlike Unity, which logs an error and loads
            // nothing.
            if (!scenes.TryGetValue(name, out Action build)) throw new ArgumentException("Scene '" + name + "' couldn't be loaded");
            SceneManager.Open(name);
            build();
            SceneManager.Loaded();
        }
    }

    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int waitFrame;
        internal float until;
        internal bool done;
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float time { get; private set; }
        public static float unscaledTime { get; private set; }
        /// <summary>
        /// This follows the simulated clock of 1/60 s a frame, unlike Unity's realtimeSinceStartup,
        /// which counts real seconds.
        /// </summary>
        public static float realtimeSinceStartup { get { return unscaledTime; } }
        public static int frameCount { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            frameCount++;
            unscaledTime += dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
    }

    public static class Application
    {
        internal static bool quitting;
        public static void Quit()
        {
            quitting = true;
            PlayerPrefs.Save();
        }
    }

    public static class Resources
    {
        /// <summary>Every live object of the type: prefab assets and inactive objects too.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object { return StandIn.Found<T>(true).ToArray(); }
    }

    // Kept in a plain "key=type:value" file under the game folder.
    public static class PlayerPrefs
    {
        private static Dictionary<string, string> values;
        private static string FilePath { get { return Path.Combine(StandIn.GameFolder, "PlayerPrefs.txt"); } }

        private static Dictionary<string, string> Values()
        {
            if (values != null) return values;
            values = new Dictionary<string, string>();
            if (File.Exists(FilePath))
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int i = line.IndexOf('=');
                    if (i > 0) values[line.Substring(0, i)] = line.Substring(i + 1);
                }
            return values;
        }

        public static int GetInt(string key, int def = 0)
        {
            return Values().TryGetValue(key, out string v) && int.TryParse(v, out int r) ? r : def;
        }
        public static void SetInt(string key, int value) { Values()[key] = value.ToString(); }
        public static void Save()
        {
            if (values == null) return;
            Directory.CreateDirectory(StandIn.GameFolder);
            File.WriteAllLines(FilePath, values.Select(kv => kv.Key + "=" + kv.Value));
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 a);
    public delegate void UnityAction<T0, T1>(T0 a, T1 b);
}

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal int handle;
        internal string sceneName;
        public string name { get { return sceneName; } }
        public bool IsValid() { return handle != 0; }
        public static bool operator ==(Scene a, Scene b) { return a.handle == b.handle; }
        public static bool operator !=(Scene a, Scene b) { return a.handle != b.handle; }
        public override bool Equals(object o) { return o is Scene s && s.handle == handle; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        private static Scene active;
        private static int nextHandle = 1;
        internal static readonly Scene DontDestroyScene = new Scene { handle = -1, sceneName = "DontDestroyOnLoad" };
        public static event Events.UnityAction<Scene, LoadSceneMode> sceneLoaded;

        // New objects go to the open scene; before any scene is open, to a first untitled one.
        internal static Scene ActiveSceneForNew()
        {
            if (StandIn.assetDepth > 0) return default(Scene);
            if (!active.IsValid()) active = new Scene { handle = nextHandle++, sceneName = "" };
            return active;
        }
        public static void LoadScene(string name) { StandIn.pendingScene = name; }
        internal static void Open(string name) { active = new Scene { handle = nextHandle++, sceneName = name }; }
        internal static void Loaded()
        {
            if (sceneLoaded == null) return;
            foreach (Events.UnityAction<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
            {
                try { h(active, LoadSceneMode.Single); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
