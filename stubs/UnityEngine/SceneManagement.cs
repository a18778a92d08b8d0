// Stand-in for UnityEngine.SceneManagement: scenes are built by the host's builders (StandIn.Scenes),
// loaded on the frame loop (Single or Additive), unloaded, made active, with the engine's events.
using System;
using System.Collections.Generic;
using StandIn;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    /// <summary>
    /// Unlike Unity's Scene, this stub has no == or != operators and no IsValid or path, so scenes
    /// compare only through Equals, which matches on the same underlying data object.
    /// </summary>
    public struct Scene : IEquatable<Scene>
    {
        readonly SceneData m_Data;

        internal Scene(SceneData data) { m_Data = data; }

        internal SceneData Data { get { return m_Data; } }

        internal int handle { get { return m_Data == null ? 0 : m_Data.Handle; } }
        public string name { get { return m_Data == null ? null : m_Data.Name; } }
        public int buildIndex { get { return m_Data == null ? -1 : m_Data.BuildIndex; } }
        public bool isLoaded { get { return m_Data != null && m_Data.IsLoaded; } }

        public GameObject[] GetRootGameObjects() { return m_Data == null ? new GameObject[0] : ObjectRegistry.Roots(m_Data).ToArray(); }

        public bool Equals(Scene other) { return ReferenceEquals(m_Data, other.m_Data); }
        public override bool Equals(object other) { return other is Scene && Equals((Scene)other); }
        public override int GetHashCode() { return handle; }
    }

    /// <summary>
    /// Unlike Unity's SceneManager, this stub loads scenes only by build index: it has no overload
    /// that takes a scene name.
    /// </summary>
    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        public static int sceneCount { get { return SceneRegistry.s_Loaded.Count; } }

        public static Scene GetActiveScene() { return new Scene(SceneRegistry.ActiveOrDefault); }

        public static bool SetActiveScene(Scene scene)
        {
            if (scene.Data == null || !scene.Data.IsLoaded) return false;
            SceneRegistry.SetActive(scene.Data);
            return true;
        }

        public static Scene GetSceneAt(int index)
        {
            if (index < 0 || index >= SceneRegistry.s_Loaded.Count) throw new ArgumentException("The scene index is out of range.");
            return new Scene(SceneRegistry.s_Loaded[index]);
        }

        public static Scene GetSceneByBuildIndex(int buildIndex)
        {
            foreach (var s in SceneRegistry.s_Loaded)
                if (s.BuildIndex == buildIndex) return new Scene(s);
            SceneRegistry.Builder b;
            if (SceneRegistry.s_Builders.TryGetValue(buildIndex, out b))
                return new Scene(new SceneData(b.Name, buildIndex));
            return new Scene(null);
        }

        public static void LoadScene(int sceneBuildIndex) { LoadScene(sceneBuildIndex, LoadSceneMode.Single); }

        /// <summary>
        /// Unity makes this overload public; here it is internal, so outside callers get only
        /// Single mode through LoadScene.
        /// </summary>
        internal static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) { SceneRegistry.Queue(sceneBuildIndex, null, mode); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) { return LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single); }

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode) { return SceneRegistry.Queue(sceneBuildIndex, null, mode); }

        public static AsyncOperation UnloadSceneAsync(Scene scene) { return SceneRegistry.QueueUnload(scene.Data); }

        internal static void RaiseLoaded(Scene s, LoadSceneMode m) { var h = sceneLoaded; if (h != null) h(s, m); }
        internal static void RaiseUnloaded(Scene s) { var h = sceneUnloaded; if (h != null) h(s); }
        internal static void ClearEvents() { sceneLoaded = null; sceneUnloaded = null; }
    }
}

namespace StandIn
{
    using UnityEngine.SceneManagement;
    using UnityEngine;

    internal sealed class SceneData
    {
        static int s_NextHandle;
        internal readonly int Handle = ++s_NextHandle;
        internal readonly string Name;
        internal readonly int BuildIndex;
        internal bool IsLoaded;

        internal SceneData(string name, int buildIndex) { Name = name; BuildIndex = buildIndex; }
    }

    /// <summary>Loaded scenes, the active one, the DontDestroyOnLoad scene and the loads waiting for the next frame.</summary>
    internal static class SceneRegistry
    {
        internal class Builder { public string Name; public Action<Scene> Build; }

        sealed class SceneOp : AsyncOperation
        {
            public int Index; public string Name; public LoadSceneMode Mode; public SceneData Unload; public bool IsUnload;
            public void Done() { Finish(); }
        }

        internal static readonly Dictionary<int, Builder> s_Builders = new Dictionary<int, Builder>();
        internal static readonly List<SceneData> s_Loaded = new List<SceneData>();
        static readonly List<SceneOp> s_Ops = new List<SceneOp>();
        static SceneData s_Active;
        static SceneData s_DontDestroy;

        internal static SceneData DontDestroyScene
        {
            get
            {
                if (s_DontDestroy == null) s_DontDestroy = new SceneData("DontDestroyOnLoad", -1) { IsLoaded = true };
                return s_DontDestroy;
            }
        }

        /// <summary>The active scene; before any load, an untitled scene (what an empty player holds).</summary>
        internal static SceneData ActiveOrDefault
        {
            get
            {
                if (s_Active == null || !s_Active.IsLoaded)
                {
                    s_Active = s_Loaded.Count > 0 ? s_Loaded[0] : null;
                    if (s_Active == null)
                    {
                        s_Active = new SceneData("", -1) { IsLoaded = true };
                        s_Loaded.Add(s_Active);
                    }
                }
                return s_Active;
            }
        }

        internal static void SetActive(SceneData s)
        {
            s_Active = s;
        }

        internal static AsyncOperation Queue(int index, string name, LoadSceneMode mode)
        {
            Builder b = null;
            if (name != null)
            {
                foreach (var kv in s_Builders)
                    if (kv.Value.Name == name || (kv.Value.Name != null && name.EndsWith("/" + kv.Value.Name))) { index = kv.Key; b = kv.Value; break; }
            }
            else s_Builders.TryGetValue(index, out b);
            if (b == null)
            {
                Debug.LogError(name != null
                    ? "Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded."
                    : "Scene with build index: " + index + " couldn't be loaded because it has not been added to the build settings");
                return null;
            }
            var op = new SceneOp { Index = index, Name = b.Name, Mode = mode };
            s_Ops.Add(op);
            return op;
        }

        internal static AsyncOperation QueueUnload(SceneData s)
        {
            if (s == null || !s.IsLoaded || !s_Loaded.Contains(s)) return null;
            var op = new SceneOp { IsUnload = true, Unload = s };
            s_Ops.Add(op);
            return op;
        }

        /// <summary>At the start of a frame: the loads and unloads asked for earlier complete.</summary>
        internal static void ProcessPending()
        {
            if (s_Ops.Count == 0) return;
            var ops = s_Ops.ToArray();
            s_Ops.Clear();
            foreach (var op in ops)
            {
                if (op.IsUnload) UnloadNow(op.Unload);
                else LoadNow(op.Index, op.Mode);
                op.Done();
            }
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            var b = s_Builders[index];
            if (mode == LoadSceneMode.Single)
                foreach (var s in s_Loaded.ToArray()) UnloadNow(s);
            var scene = new SceneData(b.Name, index);
            s_Loaded.Add(scene);
            var prev = ObjectRegistry.s_BuildingScene;
            ObjectRegistry.s_BuildingScene = scene;
            try
            {
                if (b.Build != null) EngineLoop.Safe(() => b.Build(new Scene(scene)));
                Wiring.WireScene(scene);
            }
            finally { ObjectRegistry.s_BuildingScene = prev; }
            scene.IsLoaded = true;
            if (mode == LoadSceneMode.Single || s_Active == null || !s_Active.IsLoaded) SetActive(scene);
            if (!ObjectRegistry.Building) Lifecycle.AwakePending();
            SceneManager.RaiseLoaded(new Scene(scene), mode);
        }

        internal static void UnloadNow(SceneData s)
        {
            if (!s_Loaded.Contains(s)) return;
            foreach (var go in ObjectRegistry.Roots(s)) EngineLoop.Safe(go.DestroyNow);
            s.IsLoaded = false;
            s_Loaded.Remove(s);
            if (s_Active == s) s_Active = null;
            if (s.BuildIndex >= 0 || s.Name.Length > 0) SceneManager.RaiseUnloaded(new Scene(s));
        }

        internal static void Reset()
        {
            s_Builders.Clear();
            s_Loaded.Clear();
            s_Ops.Clear();
            s_Active = null;
            s_DontDestroy = null;
            SceneManager.ClearEvents();
        }
    }
}
