// Stand-in for the Unity player loop: Host (what the example drives), the engine's frame, Time, Input, PlayerPrefs, Application, SceneManager.
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>The host's side of the engine: scenes built in code, frames, prefabs, input, app pause.</summary>
    public static class Host
    {
        /// <summary>The builder creates the scene's objects in code when the scene is loaded.</summary>
        public static void RegisterScene(int buildIndex, Action builder) => Engine.scenes[buildIndex] = builder;

        /// <summary>Destroys everything without messages and puts the engine back as it was at start.</summary>
        public static void Reset() => Engine.Reset();

        /// <summary>Loads that scene now, as a LoadScene done at once.</summary>
        public static void Start(int buildIndex) => Engine.LoadNow(buildIndex);

        /// <summary>Runs one frame of 1/Application.targetFrameRate unscaled seconds (1/30 while unset).</summary>
        public static void Frame() => Engine.Frame();

        /// <summary>Runs one frame and calls input (as the event system would: after the fixed steps, before Update).</summary>
        public static void Frame(Action input) => Engine.Frame(input);

        /// <summary>Runs frames until that much unscaled time has passed.</summary>
        public static void Run(float seconds)
        {
            double end = Time.s_realtime + seconds;
            while (Time.s_realtime < end - 1e-6) Engine.Frame();
        }

        /// <summary>The object and its children become an asset: out of the scene, no messages, not found by tag, no physics.</summary>
        public static void MarkPrefab(GameObject go)
        {
            foreach (var g in Engine.Tree(go))
            {
                g.m_IsAsset = true;
                foreach (var c in g.m_Components)
                {
                    if (c is Behaviour b) b.m_Live = false;
                    if (c is Collider col) col.m_Gen++;
                }
                foreach (var co in Engine.coroutines) if (co.owner.gameObject == g) co.done = true;
            }
        }

        /// <summary>Input.GetKey(key) is true during the next frame only.</summary>
        public static void HoldKey(KeyCode key) => Input.s_next.Add(key);

        public static void SetOrientation(DeviceOrientation o) => Input.deviceOrientation = o;

        /// <summary>Sends OnApplicationPause(paused) to every active, enabled script in the scene.</summary>
        public static void SetApplicationPaused(bool paused)
        {
            foreach (var b in Engine.behaviours.ToArray())
                if (b.m_Live && !b.m_Destroyed) Messages.Call(b, "OnApplicationPause", paused);
        }
    }

    static class Engine
    {
        internal const int MaxFixedSteps = 4;
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();
        internal static readonly List<ParticleSystem> particleSystems = new List<ParticleSystem>();
        internal static readonly List<AudioSource> audioSources = new List<AudioSource>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
        internal static readonly List<(Object obj, double due)> pendingDestroys = new List<(Object, double)>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool building;
        internal static long tick;
        internal static int pendingLoad = -1;
        internal static int activeScene = -1;
        static double accumulator;
        static bool dirty;

        internal class InvokeEntry
        {
            internal MonoBehaviour owner; internal string method; internal double due; internal long tick; internal bool cancelled;
        }

        internal static void Register(Component c)
        {
            switch (c)
            {
                case MonoBehaviour mb: behaviours.Add(mb); break;
                case Collider col: colliders.Add(col); break;
                case Rigidbody rb: bodies.Add(rb); break;
                case ParticleSystem ps: particleSystems.Add(ps); break;
                case AudioSource a: audioSources.Add(a); break;
            }
        }

        /// <summary>The object and its descendants, parents first.</summary>
        internal static List<GameObject> Tree(GameObject root)
        {
            var r = new List<GameObject>();
            void Add(Transform t) { r.Add(t.gameObject); foreach (var c in t.m_Children) Add(c); }
            Add(root.transform);
            return r;
        }

        /// <summary>Applies a change of activity or parent and sends OnDisable / Awake+OnEnable to what it switched.</summary>
        internal static void Transition(GameObject root, Action change)
        {
            var tree = Tree(root);
            var before = tree.ConvertAll(g => g.IsLive);
            change();
            for (int i = 0; i < tree.Count; i++) if (before[i] && !tree[i].IsLive) Deactivate(tree[i]);
            if (building) return;
            for (int i = 0; i < tree.Count; i++) if (!before[i] && tree[i].IsLive) Activate(tree[i]);
        }

        internal static void ActivateTree(GameObject root)
        {
            foreach (var g in Tree(root)) if (g.IsLive) Activate(g);
        }

        internal static void Activate(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (!g.IsLive) return;
                ActivateComponent(c);
            }
        }

        internal static void ActivateComponent(Component c)
        {
            if (c.m_Destroyed) return;
            if (c is MonoBehaviour mb && !mb.m_Awoken) { mb.m_Awoken = true; Messages.Call(mb, "Awake"); }
            if (c is Behaviour b && b.enabled && !b.m_Live && !b.m_Destroyed && b.gameObject.IsLive) { b.m_Live = true; b.EngineEnable(); }
        }

        internal static void Deactivate(GameObject g)
        {
            foreach (var c in g.m_Components.ToArray())
            {
                if (c is Behaviour b && b.m_Live) { b.m_Live = false; b.EngineDisable(); }
                if (c is Collider col) col.m_Gen++;
                // As in Unity, a deactivated body comes back at rest.
                if (c is Rigidbody rb) { rb.velocity = Vector3.zero; rb.angularVelocity = Vector3.zero; rb.m_Force = Vector3.zero; }
            }
            foreach (var co in coroutines) if (co.owner.gameObject == g) co.done = true;
        }

        internal static void Toggled(Behaviour b)
        {
            if (b.m_Destroyed || b.gameObject == null) return;
            if (b.enabled) { if (!building && !b.m_Live && b.gameObject.IsLive) ActivateComponent(b); }
            else if (b.m_Live) { b.m_Live = false; b.EngineDisable(); }
        }

        internal static void DestroyNow(Object o, bool messages)
        {
            if (ReferenceEquals(o, null) || o.m_Destroyed) return;
            dirty = true;
            if (o is GameObject go)
            {
                var tree = Tree(go);
                if (messages)
                {
                    foreach (var g in tree) Deactivate(g);
                    foreach (var g in tree)
                        foreach (var c in g.m_Components.ToArray())
                            if (c is MonoBehaviour mb && mb.m_Awoken && !mb.m_Destroyed) Messages.Call(mb, "OnDestroy");
                }
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
                foreach (var g in tree)
                {
                    g.m_Destroyed = true;
                    foreach (var c in g.m_Components) Kill(c);
                }
            }
            else if (o is Transform)
                Debug.LogError("Can't destroy Transform component of '" + o.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
            else if (o is Component c)
            {
                if (messages && c is Behaviour b && b.m_Live) { b.m_Live = false; b.EngineDisable(); }
                if (messages && c is MonoBehaviour mb && mb.m_Awoken) Messages.Call(mb, "OnDestroy");
                c.gameObject?.m_Components.Remove(c);
                Kill(c);
            }
            else o.m_Destroyed = true;
        }

        static void Kill(Component c)
        {
            c.m_Destroyed = true;
            if (c is Behaviour b) b.m_Live = false;
            if (c is Collider col) col.m_Gen++;
            if (c is MonoBehaviour mb) foreach (var co in coroutines) if (co.owner == mb) co.done = true;
        }

        static void Purge()
        {
            if (!dirty) return;
            dirty = false;
            objects.RemoveAll(x => x.m_Destroyed);
            behaviours.RemoveAll(x => x.m_Destroyed);
            colliders.RemoveAll(x => x.m_Destroyed);
            bodies.RemoveAll(x => x.m_Destroyed);
            particleSystems.RemoveAll(x => x.m_Destroyed);
            audioSources.RemoveAll(x => x.m_Destroyed);
            coroutines.RemoveAll(x => x.done);
            invokes.RemoveAll(x => x.cancelled || x.owner.m_Destroyed);
        }

        /// <summary>Sends the message to started, active and enabled scripts of the scene in creation order.</summary>
        static void Broadcast(string message)
        {
            foreach (var b in behaviours.ToArray())
                if (b.m_Live && b.m_Started && !b.m_Destroyed) Messages.Call(b, message);
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 8; pass++)
            {
                bool any = false;
                foreach (var b in behaviours.ToArray())
                    if (b.m_Live && !b.m_Started && !b.m_Destroyed) { b.m_Started = true; any = true; Messages.Call(b, "Start"); }
                if (!any) break;
            }
        }

        static void RunInvokes()
        {
            long t = ++tick;
            foreach (var e in invokes.ToArray())
            {
                if (e.cancelled || e.owner.m_Destroyed) { e.cancelled = true; continue; }
                if (e.tick >= t || Time.s_time < e.due - 1e-6) continue;
                e.cancelled = true;
                Messages.Call(e.owner, e.method);
            }
            invokes.RemoveAll(e => e.cancelled);
        }

        static void ProcessDestroys()
        {
            for (int i = 0; i < 8; i++)
            {
                var due = pendingDestroys.FindAll(p => p.due <= Time.s_time + 1e-9);
                if (due.Count == 0) break;
                pendingDestroys.RemoveAll(p => p.due <= Time.s_time + 1e-9);
                foreach (var p in due) DestroyNow(p.obj, true);
            }
        }

        internal static void LoadNow(int index)
        {
            pendingLoad = -1;
            foreach (var go in objects.ToArray())
                if (!go.m_Destroyed && go.transform.m_Parent == null && (go.m_IsAsset || !go.m_DontDestroy))
                    DestroyNow(go, !go.m_IsAsset);
            Purge();
            activeScene = index;
            Time.s_sinceLoad = 0;
            if (!scenes.TryGetValue(index, out var builder))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded: no builder registered (Host.RegisterScene).");
                return;
            }
            int mark = Object.LastId;
            building = true;
            try { builder(); }
            finally { building = false; }
            foreach (var go in objects.ToArray())
                if (go.m_Id > mark && go.IsLive) Activate(go);
        }

        internal static void Frame(Action input = null)
        {
            float dt = Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 30f;
            Time.frameCount++;
            Time.unscaledDeltaTime = dt;
            Time.s_realtime += dt;
            double scaled = (double)dt * Time.timeScale;
            Time.s_time += scaled;
            Time.s_sinceLoad += scaled;
            Time.deltaTime = (float)scaled;
            Input.BeginFrame();

            RunStarts();

            accumulator += scaled;
            for (int steps = 0; Time.timeScale > 0 && accumulator >= Time.fixedDeltaTime - 1e-9; steps++)
            {
                // Unity bounds the catch-up through Time.maximumDeltaTime. This stub instead runs
                // at most MaxFixedSteps fixed steps per frame and then drops the rest of the
                // backlog.
                if (steps == MaxFixedSteps) { accumulator = 0; break; }
                accumulator -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Coroutine.Resume(Coroutine.Wait.Fixed);
            }
            if (accumulator < 0) accumulator = 0;

            Time.deltaTime = (float)scaled;
            if (input != null)
            {
                try { input(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            Broadcast("Update");
            RunInvokes();
            Coroutine.Resume(Coroutine.Wait.Frame);
            Broadcast("LateUpdate");
            Coroutine.Resume(Coroutine.Wait.EndOfFrame);
            foreach (var a in audioSources.ToArray()) a.Advance(dt);
            foreach (var ps in particleSystems.ToArray()) ps.Advance(Time.deltaTime);
            ProcessDestroys();
            Purge();
            Input.EndFrame();
            if (pendingLoad >= 0) LoadNow(pendingLoad);
        }

        internal static void Reset()
        {
            foreach (var go in objects)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) { c.m_Destroyed = true; if (c is Behaviour b) b.m_Live = false; }
            }
            objects.Clear(); behaviours.Clear(); colliders.Clear(); bodies.Clear(); particleSystems.Clear(); audioSources.Clear();
            foreach (var c in coroutines) c.done = true;
            coroutines.Clear(); invokes.Clear(); pendingDestroys.Clear(); scenes.Clear();
            Physics.contacts.Clear();
            building = false; dirty = false; pendingLoad = -1; activeScene = -1; accumulator = 0;
            Input.s_next.Clear(); Input.s_current.Clear(); Input.deviceOrientation = DeviceOrientation.Unknown;
            PlayerPrefs.DeleteAll();
            Time.s_time = Time.s_realtime = Time.s_sinceLoad = 0;
            Time.deltaTime = Time.unscaledDeltaTime = 0; Time.frameCount = 0;
            Time.timeScale = 1f; Time.fixedDeltaTime = 0.02f;
            Application.targetFrameRate = -1;
            Random.InitState(Random.DefaultSeed);
        }
    }

    public static class Time
    {
        internal static double s_time, s_realtime, s_sinceLoad;
        static float s_fixed = 0.02f, s_scale = 1f;

        /// <summary>
        /// Unity measures real elapsed time here. In this stub the value moves only by each
        /// simulated frame's step, so it stays still between frames and during long work.
        /// </summary>
        public static float realtimeSinceStartup => (float)s_realtime;
        public static float timeSinceLevelLoad => (float)s_sinceLoad;
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float fixedDeltaTime { get => s_fixed; set => s_fixed = Math.Max(0.0001f, value); }
        public static float timeScale { get => s_scale; set => s_scale = Math.Max(0f, value); }
        internal static int frameCount { get; set; }
    }

    public enum KeyCode { Escape = 27 }

    public enum DeviceOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, FaceUp, FaceDown }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> s_next = new HashSet<KeyCode>(), s_current = new HashSet<KeyCode>();
        internal static void BeginFrame() { s_current.Clear(); s_current.UnionWith(s_next); s_next.Clear(); }
        internal static void EndFrame() => s_current.Clear();

        /// <summary>
        /// Unity reads this from the device sensors. Here it changes only through
        /// Host.SetOrientation, and Reset puts it back to Unknown.
        /// </summary>
        public static DeviceOrientation deviceOrientation { get; internal set; }
        public static bool GetKey(KeyCode key) => s_current.Contains(key);
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in this dictionary for the process and Host.Reset clears them, whereas
        /// Unity's PlayerPrefs keep them in platform storage across runs.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
        public static float GetFloat(string key, float defaultValue = 0f) => values.TryGetValue(key, out var v) ? (v is float f ? f : v is int i ? i : defaultValue) : defaultValue;
        public static void SetInt(string key, int value) => values[key] = value;
        public static void SetFloat(string key, float value) => values[key] = value;
        public static bool HasKey(string key) => values.ContainsKey(key);
        public static void DeleteAll() => values.Clear();
    }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>The app's bundle identifier; the host sets it as player settings would.</summary>
        public static string identifier { get; set; } = "com.DefaultCompany.Game";
        /// <summary>
        /// Unity opens the URL with the platform's handler, but this stub only logs it.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal int index;
        public int buildIndex => index;
    }

    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame: the scene objects but DontDestroyOnLoad ones go, the builder runs anew.</summary>
        public static void LoadScene(int sceneBuildIndex) => Engine.pendingLoad = sceneBuildIndex;
        public static Scene GetActiveScene() => new Scene { index = Engine.activeScene };
    }
}
