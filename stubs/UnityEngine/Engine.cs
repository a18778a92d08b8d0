// The stand-in's frame loop and its host API (namespace StandIn, not part of Unity): the start and the
// tests step frames; each frame runs posted actions, scene loads, FixedUpdate, Start, Update, Invoke
// timers, coroutines, LateUpdate, end-of-frame coroutines and the queued destroys, with time advancing
// a fixed step. Also the lifecycle calls (Awake, OnEnable, OnDisable, OnDestroy) and the object registry.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace StandIn
{
    /// <summary>The host's handle on the engine stand-in.</summary>
    public static class Engine
    {
        /// <summary>The player's PATH holds the Windows folder (its shell, explorer.exe) on Windows: here the
        /// folder of the assemblies, where the Windows shell's stand-in (stubs/Win32/explorer.exe) is copied.</summary>
        static Engine()
        {
            string dir = System.IO.Path.GetDirectoryName(typeof(Engine).Assembly.Location);
            string path = Environment.GetEnvironmentVariable("PATH") ?? "";
            if (Array.IndexOf(path.Split(System.IO.Path.PathSeparator), dir) < 0)
                Environment.SetEnvironmentVariable("PATH", path + System.IO.Path.PathSeparator + dir);
        }

        /// <summary>Seconds of game time per frame (Time.deltaTime at timeScale 1). Default 1/60.</summary>
        public static float FrameSeconds { get; set; } = 1f / 60f;

        /// <summary>Raised on the main loop at the start of each frame.</summary>
        public static event Action FrameStarted;

        /// <summary>Raised each frame before the canvases are drawn (after LateUpdate): the UI lays out what changed.</summary>
        public static event Action CanvasesWillRender;

        /// <summary>Raised when Resources has built a prefab asset from its view and wired it (before the program instantiates it):
        /// the host lays it out as the editor had, and its clones copy that layout.</summary>
        public static event Action<GameObject> PrefabBuilt;

        /// <summary>True once Application.Quit went through (no OnApplicationQuit cancelled it).</summary>
        public static bool HasQuit { get { return EngineLoop.s_HasQuit; } }

        /// <summary>Runs the given number of frames.</summary>
        public static void Step(int frames = 1)
        {
            for (int i = 0; i < frames; i++) EngineLoop.Frame();
        }

        /// <summary>Runs frames until done() is true (checked before each frame) or maxFrames ran; returns done().</summary>
        public static bool RunUntil(Func<bool> done, int maxFrames)
        {
            for (int i = 0; i < maxFrames; i++)
            {
                if (done()) return true;
                if (EngineLoop.s_HasQuit) return done();
                EngineLoop.Frame();
            }
            return done();
        }

        /// <summary>Runs the action on the loop at the start of the next frame (thread-safe).</summary>
        public static void Post(Action action)
        {
            if (action != null) EngineLoop.s_Posted.Enqueue(action);
        }

        /// <summary>Raised at the start of Reset, so that stand-in modules (tweens, UI state) drop what they hold.</summary>
        public static event Action Resetting;

        /// <summary>Tears down all objects, scenes, scene builders, input, time and the program's engine
        /// events (log, scene events); FrameStarted, PrefabBuilt and Resetting subscribers stay.</summary>
        public static void Reset()
        {
            EngineLoop.TearDown();
            var h = Resetting;
            if (h != null) h();
            EngineLoop.Reset();
        }

        /// <summary>The root objects of all scenes, the DontDestroyOnLoad one too, in creation order (what a screen can show).</summary>
        public static List<GameObject> RootObjects()
        {
            var list = new List<GameObject>();
            foreach (var go in ObjectRegistry.SceneObjects())
                if (go.transform.parent == null) list.Add(go);
            return list;
        }

        internal static void RaiseFrameStarted()
        {
            var h = FrameStarted;
            if (h != null) h();
        }

        internal static void RaiseCanvasesWillRender()
        {
            var h = CanvasesWillRender;
            if (h != null) h();
        }

        internal static void RaisePrefabBuilt(GameObject prefab)
        {
            var h = PrefabBuilt;
            if (h != null) h(prefab);
        }
    }

    /// <summary>The scenes the program may load, by build index: the host gives a builder for each.</summary>
    public static class Scenes
    {
        /// <summary>Registers scene buildIndex called name; build(scene) creates its objects when the program loads it.</summary>
        public static void Register(int buildIndex, string name, Action<Scene> build)
        {
            SceneRegistry.s_Builders[buildIndex] = new SceneRegistry.Builder { Name = name, Build = build };
        }
    }

    /// <summary>The machine's network as the engine reports it (Application.internetReachability); the host or a
    /// test sets it (e.g. a cable pulled). Engine.Reset makes it reachable by LAN again.</summary>
    public static class NetworkState
    {
        public static NetworkReachability Reachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
    }

    /// <summary>Input that the host or a test sets; Input.* reads it. Down/up flags last one frame, and so do
    /// the mouse's own axes (its movement and wheel turned since the last frame).</summary>
    public static class InputState
    {
        internal static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> s_FrameAxes = new Dictionary<string, float>();
        internal static readonly bool[] s_MouseHeld = new bool[7];
        internal static readonly bool[] s_MouseDown = new bool[7];
        internal static readonly bool[] s_MouseUp = new bool[7];

        /// <summary>Mouse position in screen pixels (origin bottom-left).</summary>
        public static Vector3 MousePosition { get; set; }

        /// <summary>The touches on the screen (none on a desktop): Input.touchCount / GetTouch read them.</summary>
        public static readonly List<Touch> Touches = new List<Touch>();

        /// <summary>Key goes down: GetKeyDown is true during the next frame, GetKey until ReleaseKey.</summary>
        public static void PressKey(KeyCode key) { if (s_Held.Add(key)) s_Down.Add(key); }

        public static void ReleaseKey(KeyCode key) { s_Held.Remove(key); }

        /// <summary>
        /// The mouse moves to a screen point: Input.mousePosition, and the "Mouse X"/"Mouse Y" axes
        /// of this frame grow by the move (Unity's default input settings: 0.1 per pixel).
        /// </summary>
        public static void MoveMouse(Vector3 position)
        {
            Vector3 d = position - MousePosition;
            MousePosition = position;
            AddFrameAxis("Mouse X", d.x * 0.1f);
            AddFrameAxis("Mouse Y", d.y * 0.1f);
        }

        /// <summary>The mouse wheel turns by notches (up &gt; 0): "Mouse ScrollWheel" of this frame grows by 0.1 a notch.</summary>
        public static void Scroll(float notches) { AddFrameAxis("Mouse ScrollWheel", notches * 0.1f); }

        static void AddFrameAxis(string name, float v)
        {
            float old;
            s_FrameAxes.TryGetValue(name, out old);
            s_FrameAxes[name] = old + v;
        }

        /// <summary>Mouse button 0/1/2 goes down (GetMouseButtonDown for a frame, GetMouseButton until released).</summary>
        public static void PressMouse(int button) { if (!s_MouseHeld[button]) { s_MouseHeld[button] = true; s_MouseDown[button] = true; } }

        public static void ReleaseMouse(int button) { if (s_MouseHeld[button]) { s_MouseHeld[button] = false; s_MouseUp[button] = true; } }

        internal static void EndFrame()
        {
            s_Down.Clear();
            s_FrameAxes.Clear();
            for (int i = 0; i < s_MouseDown.Length; i++) { s_MouseDown[i] = false; s_MouseUp[i] = false; }
        }

        internal static void Reset()
        {
            s_Held.Clear(); s_Down.Clear(); s_FrameAxes.Clear();
            for (int i = 0; i < s_MouseHeld.Length; i++) { s_MouseHeld[i] = false; s_MouseDown[i] = false; s_MouseUp[i] = false; }
            MousePosition = Vector3.zero;
            Touches.Clear();
        }
    }

    internal static class EngineLoop
    {
        internal static readonly ConcurrentQueue<Action> s_Posted = new ConcurrentQueue<Action>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        internal static bool s_QuitRequested;
        internal static bool s_QuitCancelled;
        internal static bool s_HasQuit;
        internal static bool s_InFrame;

        internal static void QueueDestroy(Object o)
        {
            if (!s_DestroyQueue.Contains(o)) s_DestroyQueue.Add(o);
        }

        static int s_MainThread = -1;

        /// <summary>The thread that runs the frames (unknown before the first frame: any thread counts).</summary>
        internal static bool OnMainThread { get { return s_MainThread < 0 || s_MainThread == System.Threading.Thread.CurrentThread.ManagedThreadId; } }

        internal static void Frame()
        {
            s_MainThread = System.Threading.Thread.CurrentThread.ManagedThreadId;
            if (s_HasQuit) return;
            s_InFrame = true;
            try
            {
                Time.Advance(Engine.FrameSeconds);
                Engine.RaiseFrameStarted();
                // the actions posted before this frame (one posted meanwhile waits for the next frame)
                Action a;
                for (int n = s_Posted.Count; n > 0 && s_Posted.TryDequeue(out a); n--) Safe(a);
                SceneRegistry.ProcessPending();

                var behaviours = Lifecycle.Snapshot();
                // FixedUpdate once a frame (fixed step == frame step)
                foreach (var b in behaviours)
                    if (b.m_Started && Lifecycle.Runs(b)) Lifecycle.Call(b, "FixedUpdate");

                MouseMessages.Run();
                foreach (var b in behaviours)
                    if (!b.m_Started && Lifecycle.Runs(b)) Lifecycle.CallStart(b);
                foreach (var b in behaviours)
                    if (b.m_Started && Lifecycle.Runs(b)) Lifecycle.Call(b, "Update");
                Invoker.Run();
                Coroutines.Resume(Coroutines.Phase.Update);
                foreach (var b in behaviours)
                    if (b.m_Started && Lifecycle.Runs(b)) Lifecycle.Call(b, "LateUpdate");
                Safe(Engine.RaiseCanvasesWillRender);
                CameraMessages.PostRender();
                Coroutines.Resume(Coroutines.Phase.EndOfFrame);

                FlushDestroys();
                InputState.EndFrame();
                if (s_QuitRequested) DoQuit();
            }
            finally { s_InFrame = false; }
        }

        internal static void FlushDestroys()
        {
            while (s_DestroyQueue.Count > 0)
            {
                var list = s_DestroyQueue.ToArray();
                s_DestroyQueue.Clear();
                foreach (var o in list)
                    if (!o.m_Destroyed) Safe(o.DestroyNow);
            }
        }

        static void DoQuit()
        {
            s_QuitRequested = false;
            s_QuitCancelled = false;
            foreach (var b in Lifecycle.Snapshot())
                if (!b.m_Destroyed && b.m_Awoken) Lifecycle.Call(b, "OnApplicationQuit");
            if (s_QuitCancelled) { s_QuitCancelled = false; return; }
            s_HasQuit = true;
            // the player tears the scenes down on exit: OnDisable / OnDestroy run
            foreach (var go in ObjectRegistry.AllObjects())
                if (!go.m_Destroyed && go.transform.parent == null) Safe(go.DestroyNow);
        }

        /// <summary>
        /// The scenes come down as when the player exits: OnDisable / OnDestroy run, so the program's static
        /// subscriptions (SceenSwitchUI's scene-switch events ...) go with their objects. Before the Resetting
        /// listeners, which then drop what the teardown itself started (tweens of closing panels ...).
        /// </summary>
        internal static void TearDown()
        {
            foreach (var go in ObjectRegistry.AllObjects())
                if (!go.m_Destroyed && go.transform.parent == null) Safe(go.DestroyNow);
        }

        internal static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Debug.LogException(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e); }
        }

        internal static void Reset()
        {
            Action a;
            while (s_Posted.TryDequeue(out a)) { }
            s_DestroyQueue.Clear();
            s_QuitRequested = s_QuitCancelled = s_HasQuit = false;
            Coroutines.Reset();
            Invoker.Reset();
            MouseMessages.s_Over = null;
            Lifecycle.Reset();
            ObjectRegistry.Reset();
            SceneRegistry.Reset();
            InputState.Reset();
            Time.Reset();
            Application.ResetState();
            PlayerPrefs.ResetCache();
            Resources.ResetCache();
        }
    }

    /// <summary>All GameObjects alive, and where new ones go.</summary>
    internal static class ObjectRegistry
    {
        static readonly List<GameObject> s_All = new List<GameObject>();
        internal static SceneData s_BuildingScene;     // a scene builder runs
        internal static int s_PrefabBuild;             // a prefab asset is being built: new objects go nowhere

        internal static bool Building { get { return s_BuildingScene != null || s_PrefabBuild > 0; } }

        internal static void Register(GameObject go) { s_All.Add(go); }

        internal static void Unregister(GameObject go) { s_All.Remove(go); }

        internal static SceneData SceneForNewObject()
        {
            if (s_PrefabBuild > 0) return null;
            if (s_BuildingScene != null) return s_BuildingScene;
            return SceneRegistry.ActiveOrDefault;
        }

        internal static List<GameObject> AllObjects() { return new List<GameObject>(s_All); }

        /// <summary>Objects in scenes (not prefab assets), in creation order.</summary>
        internal static List<GameObject> SceneObjects()
        {
            var list = new List<GameObject>(s_All.Count);
            foreach (var go in s_All)
                if (!go.m_Destroyed && go.m_Scene != null) list.Add(go);
            return list;
        }

        internal static List<GameObject> Roots(SceneData scene)
        {
            var list = new List<GameObject>();
            foreach (var go in s_All)
                if (!go.m_Destroyed && go.m_Scene == scene && go.transform.m_Parent == null) list.Add(go);
            return list;
        }

        internal static int RootIndex(Transform t)
        {
            return Roots(t.gameObject.m_Scene).IndexOf(t.gameObject);
        }

        /// <summary>UI components live on RectTransforms (the editor gives UI objects one).</summary>
        internal static bool WantsRectTransform(Type t)
        {
            if (t == typeof(Canvas) || t == typeof(CanvasGroup) || t == typeof(CanvasRenderer)) return true;
            string ns = t.Namespace ?? "";
            if (ns == "UnityEngine.UI" || ns.StartsWith("UnityEngine.UI.") || ns == "TMPro") return true;
            foreach (RequireComponent r in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (r.m_Type0 == typeof(RectTransform)) return true;
            return false;
        }

        internal static void Reset()
        {
            foreach (var go in s_All)
            {
                go.m_Destroyed = true;
                foreach (var c in go.m_Components) c.m_Destroyed = true;
            }
            s_All.Clear();
            s_BuildingScene = null;
            s_PrefabBuild = 0;
        }
    }

    /// <summary>Awake / OnEnable / Start / OnDisable / OnDestroy and message calls, by reflection.</summary>
    internal static class Lifecycle
    {
        static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        static readonly HashSet<MonoBehaviour> s_Known = new HashSet<MonoBehaviour>();
        internal static readonly List<Component> s_Pending = new List<Component>();    // added while building, awakened after
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();

        internal static List<MonoBehaviour> Snapshot()
        {
            if (s_Behaviours.RemoveAll(b => b.m_Destroyed) > 0) s_Known.RemoveWhere(b => b.m_Destroyed);
            return new List<MonoBehaviour>(s_Behaviours);
        }

        internal static bool Runs(MonoBehaviour b)
        {
            return !b.m_Destroyed && b.m_Awoken && b.m_Enabled && b.m_GameObject != null && b.m_GameObject.m_Scene != null && b.m_GameObject.activeInHierarchy;
        }

        internal static void Reset()
        {
            s_Behaviours.Clear();
            s_Known.Clear();
            s_Pending.Clear();
        }

        internal static void ComponentAdded(Component c)
        {
            var go = c.m_GameObject;
            if (go.IsAsset) return;
            if (c is MonoBehaviour mb && s_Known.Add(mb)) s_Behaviours.Add(mb);
            if (ObjectRegistry.Building) { s_Pending.Add(c); return; }
            if (go.activeInHierarchy) AwakeAndEnable(c);
        }

        /// <summary>Registers the components of an object that left the asset world (a clone placed in a scene).</summary>
        internal static void Register(Component c)
        {
            if (c is MonoBehaviour mb && s_Known.Add(mb)) s_Behaviours.Add(mb);
        }

        internal static void AwakeAndEnable(Component c)
        {
            if (c.m_Destroyed) return;
            if (!c.m_Awoken)
            {
                c.m_Awoken = true;
                if (c is MonoBehaviour) Call(c, "Awake");
            }
            if (!c.m_Destroyed && c is Behaviour b && b.m_Enabled && b.m_GameObject.activeInHierarchy) CallEnable(b);
        }

        /// <summary>After a scene builder (or a clone): Awake and OnEnable for everything added meanwhile.</summary>
        internal static void AwakePending()
        {
            while (s_Pending.Count > 0)
            {
                var list = s_Pending.ToArray();
                s_Pending.Clear();
                foreach (var c in list)
                    if (!c.m_Destroyed && c.m_GameObject.activeInHierarchy) AwakeAndEnable(c);
            }
        }

        internal static void HierarchyActivationChanged(GameObject go, bool active)
        {
            if (go.IsAsset) return;
            var comps = new List<Component>();
            CollectAffected(go, comps, true);
            foreach (var c in comps)
            {
                if (c.m_Destroyed) continue;
                if (active && ObjectRegistry.Building && s_Pending.Contains(c)) continue;   // awakened when the build ends
                if (active) AwakeAndEnable(c);
                else
                {
                    if (c is Behaviour b && b.m_Enabled && c.m_Awoken) CallDisable(b);
                    if (c is MonoBehaviour mb) Coroutines.StopAll(mb);
                }
            }
        }

        static void CollectAffected(GameObject go, List<Component> comps, bool top)
        {
            if (!top && !go.m_ActiveSelf) return;      // its own state keeps it inactive
            comps.AddRange(go.m_Components);
            foreach (var child in go.transform.m_Children.ToArray()) CollectAffected(child.m_GameObject, comps, false);
        }

        internal static void CallEnable(Behaviour b) { if (b is MonoBehaviour) Call(b, "OnEnable"); }

        internal static void CallDisable(Behaviour b) { if (b is MonoBehaviour) Call(b, "OnDisable"); }

        internal static void CallStart(MonoBehaviour b)
        {
            b.m_Started = true;
            var m = FindMethod(b.GetType(), "Start", 0);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, null);
                if (r is IEnumerator e && !b.m_Destroyed && b.m_GameObject.activeInHierarchy) Coroutines.Start(b, e, "Start");
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static void ComponentDestroyed(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                Coroutines.StopAll(mb);
                Invoker.Cancel(mb, null);
                if (c.m_Awoken && !c.m_GameObject.IsAsset) Call(c, "OnDestroy");
                s_Known.Remove(mb);
                s_Behaviours.Remove(mb);
            }
            s_Pending.Remove(c);
            c.m_Destroyed = true;
        }

        internal static void Call(Component c, string method)
        {
            var m = FindMethod(c.GetType(), method, 0);
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, null);
                // Awake/OnEnable/Update may be coroutines in a few scripts: run them as such
                if (r is IEnumerator e && c is MonoBehaviour mb && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy) Coroutines.Start(mb, e, method);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        internal static bool CallMessage(Component c, string method, object value)
        {
            var m = FindMethod(c.GetType(), method, value == null ? -1 : 1);
            if (m == null) return false;
            try
            {
                var args = m.GetParameters().Length == 0 ? null : new[] { value };
                var r = m.Invoke(c, args);
                if (r is IEnumerator e && c is MonoBehaviour mb && mb.m_GameObject.activeInHierarchy) Coroutines.Start(mb, e, method);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            return true;
        }

        /// <summary>Instance method by name in the type's hierarchy; argCount -1: with 0 or 1 parameter.</summary>
        internal static MethodInfo FindMethod(Type type, string name, int argCount)
        {
            string key = type.AssemblyQualifiedName + "|" + name + "|" + argCount;
            MethodInfo found;
            lock (s_Methods)
                if (s_Methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name || m.IsGenericMethodDefinition) continue;
                    int n = m.GetParameters().Length;
                    if (argCount == 0 && n != 0) continue;
                    if (argCount == 1 && n != 1) continue;
                    if (argCount == -1 && n > 1) continue;
                    found = m;
                    break;
                }
                if (found != null) break;
            }
            lock (s_Methods) s_Methods[key] = found;
            return found;
        }
    }

    /// <summary>Runs coroutines: each waits for what it yielded, resumed in the frame phase that fits.</summary>
    internal static class Coroutines
    {
        internal enum Phase { Update, EndOfFrame }

        static readonly List<Coroutine> s_All = new List<Coroutine>();
        static readonly object NextFrame = new object();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            var co = new Coroutine { m_Owner = owner, m_Routine = routine, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            owner.m_Coroutines.Add(co);
            s_All.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopAll(MonoBehaviour mb)
        {
            foreach (var c in mb.m_Coroutines.ToArray()) c.Stop();
        }

        internal static void Reset() { s_All.Clear(); }

        static void Advance(Coroutine co)
        {
            co.m_Waiting = null;
            co.m_LastFrame = Time.frameCount;
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                var top = co.m_Stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.m_Done) return;       // stopped from inside
                if (!moved)
                {
                    co.m_Stack.Pop();
                    continue;
                }
                object y = top.Current;
                if (top is CustomYieldInstruction)
                {
                    co.m_Waiting = NextFrame;  // keepWaiting: check again next frame
                    return;
                }
                if (y == null) { co.m_Waiting = NextFrame; return; }
                if (y is WaitForSeconds ws) { co.m_Waiting = y; co.m_WaitUntil = Time.time + ws.m_Seconds; return; }
                if (y is WaitForEndOfFrame) { co.m_Waiting = y; return; }
                if (y is Coroutine other) { co.m_Waiting = other; return; }
                if (y is AsyncOperation op) { co.m_Waiting = op; return; }
                if (y is IEnumerator nested)
                {
                    if (nested is CustomYieldInstruction cy && !cy.keepWaiting) continue;
                    co.m_Stack.Push(nested);
                    continue;
                }
                co.m_Waiting = NextFrame;       // anything else waits a frame
                return;
            }
        }

        static void Finish(Coroutine co)
        {
            co.m_Done = true;
            co.m_Stack.Clear();
            if (co.m_Owner != null) co.m_Owner.m_Coroutines.Remove(co);
        }

        internal static void Resume(Phase phase)
        {
            s_All.RemoveAll(c => c.m_Done);
            foreach (var co in s_All.ToArray())
            {
                if (co.m_Done) continue;
                var owner = co.m_Owner;
                if (owner == null || owner.m_Destroyed || !owner.m_GameObject.activeInHierarchy) continue;
                if (Ready(co, phase)) Advance(co);
            }
        }

        static bool Ready(Coroutine co, Phase phase)
        {
            object w = co.m_Waiting;
            switch (phase)
            {
                case Phase.EndOfFrame: return w is WaitForEndOfFrame;
                default:
                    if (co.m_LastFrame >= Time.frameCount) return false;     // yielded this frame: next frame
                    if (ReferenceEquals(w, NextFrame)) return true;
                    if (w is WaitForSeconds) return Time.time >= co.m_WaitUntil;
                    if (w is Coroutine other) return other.m_Done;
                    if (w is AsyncOperation op) return op.isDone;
                    return false;
            }
        }
    }

    /// <summary>MonoBehaviour.Invoke / InvokeRepeating timers.</summary>
    internal static class Invoker
    {
        class Entry { public MonoBehaviour Target; public string Method; public float Due; public float Repeat; }

        static readonly List<Entry> s_Entries = new List<Entry>();

        internal static void Add(MonoBehaviour mb, string method, float delay, float repeat)
        {
            s_Entries.Add(new Entry { Target = mb, Method = method, Due = Time.time + delay, Repeat = repeat });
        }

        internal static void Cancel(MonoBehaviour mb, string method)
        {
            s_Entries.RemoveAll(e => e.Target == (object)mb && (method == null || e.Method == method));
        }

        internal static void Run()
        {
            foreach (var e in s_Entries.ToArray())
            {
                if (e.Target.m_Destroyed) { s_Entries.Remove(e); continue; }
                if (e.Due > Time.time || !e.Target.m_GameObject.activeInHierarchy) continue;
                if (e.Repeat > 0f) e.Due += e.Repeat; else s_Entries.Remove(e);
                if (!Lifecycle.CallMessage(e.Target, e.Method, null))
                    Debug.LogError("Trying to Invoke method: " + e.Target.GetType().Name + "." + e.Method + " couldn't be called.");
            }
        }

        internal static void Reset() { s_Entries.Clear(); }
    }
}

namespace StandIn
{
    using UnityEngine;

    /// <summary>
    /// OnMouseEnter / OnMouseOver / OnMouseExit: the main camera's ray through Input.mousePosition against the colliders it
    /// shows: the nearest that no other camera holds (the plan and its backdrop, held by the 2D camera, are not in the 3D view).
    /// </summary>
    internal static class MouseMessages
    {
        internal static GameObject s_Over;

        internal static void Run()
        {
            GameObject hovered = null;
            var cam = Camera.main;
            if (cam != null)
            {
                foreach (var hit in Physics.RaycastAll(cam.ScreenPointToRay(Input.mousePosition)))     // nearest first
                {
                    var holder = hit.collider.GetComponentInParent<Camera>();
                    if (holder == null || holder == cam) { hovered = hit.collider.gameObject; break; }
                }
            }
            var before = s_Over;
            if (!ReferenceEquals(before, hovered))
            {
                if (before != null) Send(before, "OnMouseExit");
                s_Over = hovered;
                if (hovered != null) Send(hovered, "OnMouseEnter");
            }
            if (hovered != null && hovered == s_Over) Send(hovered, "OnMouseOver");
        }

        static void Send(GameObject go, string message)
        {
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour mb && Lifecycle.Runs(mb)) Lifecycle.Call(mb, message);
        }
    }

    /// <summary>Each enabled camera "renders" once a frame (a blank image into its target texture), then its scripts get OnPostRender.</summary>
    internal static class CameraMessages
    {
        internal static void PostRender()
        {
            foreach (var go in ObjectRegistry.SceneObjects())
            {
                if (!go.activeInHierarchy) continue;
                var cam = go.GetComponent<Camera>();
                if (cam == null || !cam.enabled) continue;
                if (cam.targetTexture != null) cam.Render();
                foreach (var c in go.m_Components.ToArray())
                    if (c is MonoBehaviour mb && mb.m_Started && Lifecycle.Runs(mb)) Lifecycle.Call(mb, "OnPostRender");
            }
        }
    }
}
