// Stand-in for the Unity engine's player loop. Only the stand-in has this class: the host (a test
// or the example) builds objects, sets the input and calls Frame to run one frame and move the
// clock, as the engine would.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineHost
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> doomed = new List<KeyValuePair<Object, float>>();
        static int frame_count;

        internal static event Action<float, float> Ticking;
        internal static event Action Resetting;

        class Invocation { public MonoBehaviour owner; public string name; public float time; }

        public static bool pointerOverUI;
        public static SystemLanguage systemLanguage = SystemLanguage.English;
        public static int screenWidth = 1920, screenHeight = 1080;
        public static bool quitRequested;
        /// <summary>Every clip passed to AudioSource.PlayClipAtPoint, in order.</summary>
        public static readonly List<AudioClip> clipsPlayedAtPoint = new List<AudioClip>();

        /// <summary>Clears the scene, the saved prefs, the clock, the input and the running tweens.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) { go.destroyed = true; foreach (Component c in go.components) c.destroyed = true; }
            objects.Clear(); invokes.Clear(); coroutines.Clear(); doomed.Clear();
            PlayerPrefs.prefs.Clear();
            Time.Reset();
            Input.Reset();
            pointerOverUI = false; quitRequested = false;
            systemLanguage = SystemLanguage.English;
            screenWidth = 1920; screenHeight = 1080;
            clipsPlayedAtPoint.Clear();
            SceneManager.loaded_scene = "";
            RenderTexture.active = null;
            AndroidJavaObject.Reset();
            if (Resetting != null) Resetting();
        }

        /// <summary>Makes a prefab asset of the object: it and its children get no messages until cloned.</summary>
        public static GameObject Prefab(GameObject go)
        {
            go.is_asset = true;
            return go;
        }

        /// <summary>Runs one frame of dt seconds (unscaled): Start, Update, Invoke, coroutines, tweens, Destroy.</summary>
        public static void Frame(float dt = 0.02f)
        {
            frame_count++;
            Time.Advance(dt);
            foreach (MonoBehaviour m in Behaviours())
                if (!m.started && m.awoken && !m.destroyed) { m.started = true; m.Call("Start", null); }
            // Only Start and Update are sent here; Unity's loop also calls FixedUpdate and
            // LateUpdate each frame, and neither ever runs in this stub.
            foreach (MonoBehaviour m in Behaviours())
                if (m.started && !m.destroyed) m.Call("Update", null);
            RunInvokes();
            ResumeCoroutines(false);
            if (Ticking != null) Ticking(Time.deltaTime, Time.unscaledDeltaTime);
            ResumeCoroutines(true);
            RunDestroys();
            Input.EndFrame();
        }

        /// <summary>Runs frames of dt seconds until the given time has passed.</summary>
        public static void Run(float seconds, float dt = 0.02f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += dt) Frame(dt);
        }

        /// <summary>Tells every script that the application gained or lost focus.</summary>
        public static void SetFocus(bool hasFocus)
        {
            foreach (MonoBehaviour m in Behaviours()) m.Call("OnApplicationFocus", hasFocus);
        }

        static List<MonoBehaviour> Behaviours()
        {
            var list = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour m = c as MonoBehaviour;
                    if (m != null && m.enabled && !m.destroyed) list.Add(m);
                }
            }
            return list;
        }

        internal static IEnumerable<T> All<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is T && !c.destroyed) yield return (T)c;
        }

        internal static GameObject Find(string name)
        {
            foreach (GameObject go in objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }

        internal static void Register(GameObject go) { objects.Add(go); }
        internal static void Unregister(GameObject go) { objects.Remove(go); }

        internal static void LoadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && go.transform.parent == null && !go.kept_on_load && !go.is_asset) go.DestroyNow();
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (obj is GameObject || obj is Component) doomed.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
            else obj.destroyed = true;
        }

        static void RunDestroys()
        {
            foreach (var pair in doomed.ToArray())
            {
                if (pair.Value > Time.time + 1e-5f) continue;
                doomed.Remove(pair);
                pair.Key.DestroyNow();
            }
        }

        internal static void AddInvoke(MonoBehaviour owner, string name, float time)
        {
            invokes.Add(new Invocation { owner = owner, name = name, time = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string name)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.time > Time.time + 1e-5f || !invokes.Contains(i)) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed) i.owner.Call(i.name, null);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var c = new Coroutine { owner = owner, method_name = name };
            c.routines.Push(routine);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines)
                if (c.owner == (object)owner && (name == null || c.method_name == name)) c.stopped = true;
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.stopped || c.done) { coroutines.Remove(c); continue; }
                object w = c.waiting_for;
                bool ready;
                if (w is WaitForEndOfFrame) ready = endOfFrame;
                else if (endOfFrame) ready = false;
                else if (w is WaitForSeconds) ready = Time.time + 1e-5f >= c.resume_time;
                else if (w is Coroutine) ready = ((Coroutine)w).done || ((Coroutine)w).stopped;
                else ready = frame_count > c.resume_frame;
                if (ready) Step(c);
            }
        }

        /// <summary>Runs the coroutine to its next yield and notes what it waits for.</summary>
        static void Step(Coroutine c)
        {
            while (true)
            {
                if (c.stopped || c.owner.destroyed) { c.stopped = true; return; }
                if (c.routines.Count == 0) { c.done = true; return; }
                IEnumerator top = c.routines.Peek();
                if (!top.MoveNext()) { c.routines.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator) { c.routines.Push((IEnumerator)y); continue; }
                c.waiting_for = y;
                c.resume_frame = frame_count;
                if (y is WaitForSeconds) c.resume_time = Time.time + ((WaitForSeconds)y).seconds;
                return;
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            // Any dt is taken whole, so Frame(1) moves the clock a full second; Unity caps
            // deltaTime at Time.maximumDeltaTime.
            deltaTime = dt * timeScale;
            time += deltaTime;
        }
        internal static void Reset() { time = deltaTime = unscaledDeltaTime = 0; timeScale = 1; }
    }

    public enum KeyCode { None = 0, Escape = 27 }

    /// <summary>The host sets the mouse and keys; down and up flags last one frame.</summary>
    public static class Input
    {
        static bool held, down, up;
        static readonly HashSet<KeyCode> keys_down = new HashSet<KeyCode>();
        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// Only the left button (0) ever reads as pressed in this stub; Unity also reports the
        /// right (1) and middle (2) buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButton(int button) { return button == 0 && held; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys_down.Contains(key); }

        /// <summary>Host: the left button goes down at this screen point.</summary>
        public static void PressMouse(Vector2 screen) { mousePosition = screen; down = held = true; }
        /// <summary>Host: the held pointer moves.</summary>
        public static void MoveMouse(Vector2 screen) { mousePosition = screen; }
        /// <summary>Host: the left button comes up.</summary>
        public static void ReleaseMouse() { held = false; up = true; }
        /// <summary>Host: the key is pressed in the next frame.</summary>
        public static void PressKey(KeyCode key) { keys_down.Add(key); }

        internal static void EndFrame() { down = up = false; keys_down.Clear(); }
        internal static void Reset() { EndFrame(); held = false; mousePosition = Vector3.zero; }
    }

    /// <summary>Kept in memory for the run.</summary>
    public static class PlayerPrefs
    {
        /// <summary>
        /// Only ints are kept, and EngineHost.Reset empties them; Unity's PlayerPrefs also hold
        /// floats and strings and persist on the device between runs.
        /// </summary>
        internal static readonly Dictionary<string, int> prefs = new Dictionary<string, int>();
        public static int GetInt(string key) { return GetInt(key, 0); }
        public static int GetInt(string key, int defaultValue) { int v; return prefs.TryGetValue(key, out v) ? v : defaultValue; }
        public static void SetInt(string key, int value) { prefs[key] = value; }
        public static bool HasKey(string key) { return prefs.ContainsKey(key); }
        public static void DeleteKey(string key) { prefs.Remove(key); }
    }

    public static class Debug
    {
        /// <summary>Stand-in only: false keeps the game's log off the console.</summary>
        public static bool logToConsole = true;
        /// <summary>
        /// Writes to standard output instead of the Unity console, and nothing at all while
        /// logToConsole is false.
        /// </summary>
        public static void Log(object message) { if (logToConsole) Console.WriteLine(message); }
    }

    public static class Screen
    {
        public static int width { get { return EngineHost.screenWidth; } }
        public static int height { get { return EngineHost.screenHeight; } }
    }

    public enum SystemLanguage { Belarusian = 2, English = 10, Russian = 30, Ukrainian = 39 }

    public static class Application
    {
        [Obsolete("Use SceneManager to determine what scenes have been loaded")]
        public static string loadedLevelName { get { return SceneManager.loaded_scene; } }
        public static string persistentDataPath
        {
            get
            {
                // A folder under the system temp path, created on each read, where Unity gives a
                // per-application data folder.
                string path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-persistent-data");
                System.IO.Directory.CreateDirectory(path);
                return path;
            }
        }
        public static SystemLanguage systemLanguage { get { return EngineHost.systemLanguage; } }
        /// <summary>
        /// Only sets a flag the host can read; Unity's Quit closes the player.
        /// </summary>
        public static void Quit() { EngineHost.quitRequested = true; }
    }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>There are no scene files: loading records the name and clears the scene's objects.</summary>
    public static class SceneManager
    {
        internal static string loaded_scene = "";
        public static void LoadScene(string sceneName)
        {
            loaded_scene = sceneName;
            // Old root objects go at once, inside this call, and no new scene's objects appear;
            // Unity finishes a load only in the next frame and then builds the scene from its
            // file.
            EngineHost.LoadScene();
        }
    }
}
