// Stand-in for UnityEngine.Resources, TextAsset and AssetBundle: assets are read from the Resources
// folder (STANDIN_RESOURCES, else the nearest "src/Resources" above the current or base directory).
//
// Prefab views. A GameObject "prefab" <path> is the plain file <root>/<path>.prefab.txt:
//   # comment lines and blank lines are skipped
//   Panel : CanvasGroup, LoginPanel
//     Title : UnityEngine.UI.Text
//     Buttons [inactive]
//       Ok : Button
// One line per object: its name, then optional flags in brackets ([inactive], [rect], [tag=Name], [range=min:max:value] of its slider),
// then after " : " the component types it holds, comma-separated (simple or full type names, found in
// any loaded assembly). [own=field] points that field of the object's program components at the
// object's own component of the field's type (an item script naming its root's Toggle), not a child. Indentation (spaces or tabs, deeper than the line above) makes a child.
// The first line is the root. Objects get a RectTransform when [rect] is given or any object of the
// view holds a UI component. Program components then get their serialized fields wired (see
// StandIn.Wiring), with the prefab as their scope, and the host lays it out (StandIn.Engine.PrefabBuilt). Missing art
// loads as a blank placeholder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using StandIn;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly byte[] m_Bytes;

        internal TextAsset() : this("") { }

        internal TextAsset(string text) { m_Bytes = Encoding.UTF8.GetBytes(text ?? ""); }

        internal TextAsset(byte[] bytes) { m_Bytes = bytes; }

        public string text
        {
            get
            {
                int skip = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, skip, m_Bytes.Length - skip);
            }
        }

        public override string ToString() { return text; }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

        internal static Object Load(string path, Type systemTypeInstance)
        {
            if (path == null) return null;
            path = path.Replace('\\', '/').Trim('/');
            string key = systemTypeInstance.FullName + "|" + path;
            Object cached;
            if (s_Cache.TryGetValue(key, out cached) && cached != null) return cached;
            Object result = LoadUncached(path, systemTypeInstance);
            if (result != null) s_Cache[key] = result;
            return result;
        }

        static Object LoadUncached(string path, Type t)
        {
            string root = ResourceRoot.Path;
            if (t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t == typeof(Object))
            {
                string view = root == null ? null : System.IO.Path.Combine(root, path + ".prefab.txt");
                if (view != null && File.Exists(view))
                {
                    var go = PrefabViews.Build(view, System.IO.Path.GetFileName(path));
                    Engine.RaisePrefabBuilt(go);
                    if (t == typeof(GameObject) || t == typeof(Object)) return go;
                    return go.GetComponent(t);
                }
                if (t != typeof(Object)) return null;
            }
            if (t == typeof(TextAsset) || t == typeof(Object))
            {
                string file = FindFile(root, path, null);
                if (file != null && !file.EndsWith(".prefab.txt")) return new TextAsset(File.ReadAllBytes(file)) { name = System.IO.Path.GetFileName(path) };
                if (t == typeof(TextAsset)) return null;
            }
            if (t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(Sprite))
            {
                string file = FindFile(root, path, new[] { ".png", ".jpg", ".jpeg" });
                Texture2D tex = null;
                if (file != null)
                {
                    tex = new Texture2D(2, 2);
                    if (!tex.LoadImage(File.ReadAllBytes(file))) tex = null;
                }
                if (tex == null) tex = Placeholders.Texture(path);
                tex.name = System.IO.Path.GetFileName(path);
                if (t == typeof(Sprite)) return Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                return tex;
            }
            if (t == typeof(Material)) return Placeholders.Material(System.IO.Path.GetFileName(path));
            return null;
        }

        static string FindFile(string root, string path, string[] extensions)
        {
            if (root == null) return null;
            string dir = System.IO.Path.GetDirectoryName(System.IO.Path.Combine(root, path));
            string name = System.IO.Path.GetFileName(path);
            if (!Directory.Exists(dir)) return null;
            var files = Directory.GetFiles(dir, name + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (var f in files)
            {
                if (f.EndsWith(".meta")) continue;
                if (System.IO.Path.GetFileNameWithoutExtension(f) != name) continue;
                if (extensions == null) return f;
                foreach (var e in extensions)
                    if (f.EndsWith(e, StringComparison.OrdinalIgnoreCase)) return f;
            }
            return null;
        }

        /// <summary>Forgets loaded assets no longer needed: the cache is dropped (prefab assets are rebuilt on the next load).</summary>
        public static AsyncOperation UnloadUnusedAssets()
        {
            s_Cache.Clear();
            var op = new AsyncOperation();
            op.FinishInternal();
            return op;
        }

        internal static void ResetCache() { s_Cache.Clear(); }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        internal AssetBundle m_Bundle;
        internal AssetBundleCreateRequest() { }
        public AssetBundle assetBundle { get { return m_Bundle; } }
    }

    /// <summary>
    /// The stand-in reads no AssetBundle format (the program's bundles are also stored encrypted): a load
    /// from memory completes with no bundle, as the engine does for data it cannot read.
    /// </summary>
    public class AssetBundle : Object
    {
        internal AssetBundle() { }

        public Object mainAsset { get; internal set; }

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary)
        {
            var req = new AssetBundleCreateRequest();
            Debug.LogError("Failed to read data for the AssetBundle (no AssetBundle format in the engine stand-in).");
            req.FinishInternal();
            return req;
        }

        public void Unload(bool unloadAllLoadedObjects) { m_Destroyed = true; }
    }
}

namespace StandIn
{
    using UnityEngine;

    internal static class ResourceRoot
    {
        /// <summary>STANDIN_RESOURCES, else the first "src/Resources" (or "Resources") found walking up from the current, then the base directory.</summary>
        internal static string Path
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("STANDIN_RESOURCES");
                if (!string.IsNullOrEmpty(env)) return env;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppDomain.CurrentDomain.BaseDirectory })
                {
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                    {
                        var p = System.IO.Path.Combine(d.FullName, "src", "Resources");
                        if (Directory.Exists(p)) return p;
                    }
                }
                return null;
            }
        }
    }

    /// <summary>Blank stand-ins for art the repository does not hold.</summary>
    internal static class Placeholders
    {
        internal static Texture2D Texture(string name)
        {
            var t = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            var px = new Color32[16];
            for (int i = 0; i < px.Length; i++) px[i] = new Color32(255, 255, 255, 255);
            t.SetPixels32(px);
            t.name = name ?? "";
            return t;
        }

        internal static Sprite Sprite(string name)
        {
            var t = Texture(name);
            var s = UnityEngine.Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
            s.name = name ?? "";
            return s;
        }

        internal static Material Material(string name)
        {
            var m = new Material(Shader.Find("Standard"));
            m.name = name ?? "";
            return m;
        }
    }

    /// <summary>Builds a prefab asset from its view file (format: see the top of Resources.cs).</summary>
    internal static class PrefabViews
    {
        class Line { public int Indent; public string Name; public bool Inactive, Rect; public string Tag, Own, Range; public List<Type> Types = new List<Type>(); }

        internal static GameObject Build(string file, string fallbackName)
        {
            var lines = new List<Line>();
            foreach (var raw in File.ReadAllLines(file, Encoding.UTF8))
            {
                if (raw.Trim().Length == 0 || raw.TrimStart().StartsWith("#")) continue;
                var l = new Line();
                int i = 0;
                while (i < raw.Length && (raw[i] == ' ' || raw[i] == '\t')) { l.Indent += raw[i] == '\t' ? 4 : 1; i++; }
                string rest = raw.Substring(i).TrimEnd();
                string comps = null;
                int colon = rest.IndexOf(" : ", StringComparison.Ordinal);
                if (colon < 0 && rest.EndsWith(" :")) { colon = rest.Length - 2; }
                if (colon >= 0) { comps = rest.Substring(colon + 3 > rest.Length ? rest.Length : colon + 3); rest = rest.Substring(0, colon); }
                while (rest.EndsWith("]"))
                {
                    int b = rest.LastIndexOf('[');
                    if (b < 0) break;
                    string flag = rest.Substring(b + 1, rest.Length - b - 2).Trim();
                    if (flag == "inactive") l.Inactive = true;
                    else if (flag == "rect") l.Rect = true;
                    else if (flag.StartsWith("tag=")) l.Tag = flag.Substring(4);
                    else if (flag.StartsWith("own=")) l.Own = flag.Substring(4);
                    else if (flag.StartsWith("range=")) l.Range = flag.Substring(6);
                    rest = rest.Substring(0, b).TrimEnd();
                }
                l.Name = rest.Trim();
                if (comps != null)
                    foreach (var n in comps.Split(','))
                    {
                        var tn = n.Trim();
                        if (tn.Length == 0) continue;
                        var t = TypeByName(tn);
                        if (t == null) Debug.LogWarning("prefab view " + file + ": no component type " + tn);
                        else l.Types.Add(t);
                    }
                lines.Add(l);
            }
            bool anyUi = false;
            foreach (var l in lines)
                foreach (var t in l.Types)
                    if (t == typeof(RectTransform) || ObjectRegistry.WantsRectTransform(t)) anyUi = true;

            ObjectRegistry.s_PrefabBuild++;
            try
            {
                if (lines.Count == 0) return new GameObject(fallbackName, null, false);
                var stack = new List<KeyValuePair<int, GameObject>>();
                GameObject root = null;
                foreach (var l in lines)
                {
                    var go = new GameObject(l.Name, null, anyUi || l.Rect);
                    if (l.Tag != null) go.tag = l.Tag;
                    while (stack.Count > 0 && stack[stack.Count - 1].Key >= l.Indent) stack.RemoveAt(stack.Count - 1);
                    if (stack.Count > 0)
                    {
                        var parent = stack[stack.Count - 1].Value.transform;
                        go.transform.m_Parent = parent;
                        parent.m_Children.Add(go.transform);
                    }
                    else if (root == null) root = go;
                    else
                    {
                        // a second top-level line: under the root
                        go.transform.m_Parent = root.transform;
                        root.transform.m_Children.Add(go.transform);
                    }
                    foreach (var t in l.Types) go.AddComponent(t);
                    if (l.Own != null)
                        foreach (var c in go.GetComponents<MonoBehaviour>())
                        {
                            var f = c.GetType().GetField(l.Own);
                            if (f != null && typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(c, go.GetComponent(f.FieldType));
                        }
                    if (l.Range != null) SetRange(go, l.Range);
                    go.m_ActiveSelf = !l.Inactive;
                    stack.Add(new KeyValuePair<int, GameObject>(l.Indent, go));
                }
                // the UI controls hold the parts the editor's UI menu makes (a button's label ...), beside the view's own children
                foreach (var c in root.GetComponentsInChildren<Component>(true)) Wiring.DefaultParts(c);
                Wiring.WirePrefab(root);
                return root;
            }
            finally { ObjectRegistry.s_PrefabBuild--; }
        }

        /// <summary>[range=min:max:value]: the range and value of the object's slider (a UI module type, set by its properties).</summary>
        static void SetRange(GameObject go, string range)
        {
            var parts = range.Split(':');
            var inv = System.Globalization.CultureInfo.InvariantCulture;
            foreach (var c in go.m_Components)
            {
                var t = c.GetType();
                if (t.GetProperty("minValue") == null) continue;
                t.GetProperty("minValue").SetValue(c, float.Parse(parts[0], inv));
                t.GetProperty("maxValue").SetValue(c, float.Parse(parts[1], inv));
                if (parts.Length > 2) t.GetProperty("value").SetValue(c, float.Parse(parts[2], inv));
            }
        }

        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();

        internal static Type TypeByName(string name)
        {
            Type found;
            if (s_Types.TryGetValue(name, out found)) return found;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = asm.GetTypes(); }
                catch (System.Reflection.ReflectionTypeLoadException e) { types = e.Types; }
                foreach (var t in types)
                {
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) continue;
                    if (t.FullName == name || t.Name == name) { found = t; if (t.FullName == name) break; }
                }
                if (found != null && found.FullName == name) break;
            }
            s_Types[name] = found;
            return found;
        }
    }
}
