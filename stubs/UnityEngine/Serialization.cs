// Stand-in for the engine's serialization side: Instantiate's clone (objects, components and their
// serialized fields, references inside the clone remapped) and the editor's wiring of serialized fields
// in place of scenes and prefabs (see Wiring).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using UnityEngine;
using UnityEngine.Events;

namespace StandIn
{
    internal static class Serialized
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        /// <summary>The stand-ins' own assemblies (engine, modules, plug-ins): their components are not the program's.</summary>
        internal static bool IsStandIn(Type t)
        {
            string n = t.Assembly.GetName().Name;
            return n == "UnityEngine" || n.StartsWith("UnityEngine.") || n == "Plugins" || n == "mscorlib" || n.StartsWith("System");
        }

        static bool IsBase(Type t)
        {
            return t == null || t == typeof(UnityEngine.Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(object);
        }

        /// <summary>Fields of a program type that the engine serializes: public (not [NonSerialized]) or [SerializeField], not static/readonly.</summary>
        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (Type t = type; !IsBase(t) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral) continue;
                    bool ser = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true);
                    if (ser && IsSerializableType(f.FieldType)) yield return f;
                }
        }

        internal static IEnumerable<FieldInfo> AllFields(Type type)
        {
            for (Type t = type; !IsBase(t) && t != typeof(ValueType); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!f.IsLiteral) yield return f;
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(UnityEngine.Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
            if (t.IsGenericTypeDefinition || typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract && !typeof(UnityEventBase).IsAssignableFrom(t)) return false;
            if (t.Namespace == "UnityEngine" && t.IsValueType) return true;     // Vector3, Color, Rect ...
            return t.IsSerializable && !t.IsGenericType || typeof(UnityEventBase).IsAssignableFrom(t);
        }

        /// <summary>Copies a value into a clone: engine objects inside the clone are remapped, collections and serializable classes copied.</summary>
        internal static object CopyValue(object v, Dictionary<UnityEngine.Object, UnityEngine.Object> map, int depth)
        {
            if (v == null) return null;
            var uo = v as UnityEngine.Object;
            if (!ReferenceEquals(uo, null))
            {
                UnityEngine.Object mapped;
                return map != null && map.TryGetValue(uo, out mapped) ? mapped : uo;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return v;
            if (v is Delegate) return null;
            if (v is UnityEventBase ev)
            {
                // runtime listeners stay behind; the persistent calls come along, pointed at the copies
                var copy = (UnityEventBase)Activator.CreateInstance(t, true);
                foreach (var p in ev.m_Persistent)
                {
                    UnityEngine.Object target;
                    if (map == null || !map.TryGetValue(p.Key, out target)) target = p.Key;
                    copy.m_Persistent.Add(new KeyValuePair<UnityEngine.Object, MethodInfo>(target, p.Value));
                }
                copy.m_Arguments.AddRange(ev.m_Arguments);
                return copy;
            }
            if (depth > 7) return null;
            if (v is Array arr)
            {
                var copy = Array.CreateInstance(t.GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var e in (IList)v) list.Add(CopyValue(e, map, depth + 1));
                return list;
            }
            if (t.IsSerializable && !IsStandIn(t))
            {
                object copy = New(t);
                foreach (var f in SerializedFields(t)) f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }

        internal static object New(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : FormatterServices.GetUninitializedObject(t);
        }
    }

    /// <summary>Instantiate: clones a GameObject hierarchy (or a plain asset such as a material).</summary>
    internal static class Cloner
    {
        internal static UnityEngine.Object Clone(UnityEngine.Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject;
            if (ReferenceEquals(srcGo, null) && original is Component comp) srcGo = comp.gameObject;
            if (ReferenceEquals(srcGo, null)) return original.CloneAsset();

            var map = new Dictionary<UnityEngine.Object, UnityEngine.Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneObject(srcGo, map, pairs);
            root.name = srcGo.name + "(Clone)";
            foreach (var p in pairs) CopyComponent(p.Key, p.Value, map);

            // place it: parent first (as the engine does before Awake), then position/rotation
            var rt = root.transform;
            if (parent != null)
            {
                rt.m_Parent = parent;
                parent.m_Children.Add(rt);
                root.MoveToScene(parent.gameObject.m_Scene);
                if (worldStays && !pos.HasValue)
                {
                    rt.position = srcGo.transform.position;
                    rt.rotation = srcGo.transform.rotation;
                }
            }
            else
            {
                root.MoveToScene(ObjectRegistry.SceneForNewObject());
                // no parent: the clone stands where the original stands in the world
                rt.m_LocalPosition = srcGo.transform.position;
                rt.m_LocalRotation = srcGo.transform.rotation;
            }
            if (pos.HasValue) rt.position = pos.Value;
            if (rot.HasValue) rt.rotation = rot.Value;

            if (root.m_Scene != null)
            {
                var all = new List<Component>();
                foreach (var p in pairs) all.Add(p.Value);
                foreach (var c in all) Lifecycle.Register(c);
                if (ObjectRegistry.Building) Lifecycle.s_Pending.AddRange(all);
                else
                    foreach (var c in all)
                        if (!c.m_Destroyed && c.gameObject.activeInHierarchy) Lifecycle.AwakeAndEnable(c);
            }
            UnityEngine.Object result;
            return map.TryGetValue(original, out result) ? result : root;
        }

        static GameObject CloneObject(GameObject src, Dictionary<UnityEngine.Object, UnityEngine.Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var dst = new GameObject(src.name, null, src.transform is RectTransform);
            dst.m_ActiveSelf = src.m_ActiveSelf;
            dst.tag = src.tag;
            dst.layer = src.layer;
            dst.hideFlags = src.hideFlags;
            map[src] = dst;
            map[src.transform] = dst.transform;
            dst.transform.CopyLocal(src.transform);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.m_GameObject = dst;
                if (c is Behaviour b) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                dst.m_Components.Add(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in src.transform.m_Children)
            {
                var cc = CloneObject(child.gameObject, map, pairs);
                cc.transform.m_Parent = dst.transform;
                dst.transform.m_Children.Add(cc.transform);
            }
            return dst;
        }

        static void CopyComponent(Component src, Component dst, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            bool standIn = Serialized.IsStandIn(src.GetType());
            // the program's scripts: serialized fields only; engine components: their whole state
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != null; t = t.BaseType)
            {
                bool all = Serialized.IsStandIn(t);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral) continue;
                    if (!all)
                    {
                        if (f.IsInitOnly) continue;
                        bool ser = f.IsPublic ? !f.IsNotSerialized : f.IsDefined(typeof(SerializeField), true);
                        if (!ser || !Serialized.IsSerializableType(f.FieldType)) continue;
                    }
                    f.SetValue(dst, Serialized.CopyValue(f.GetValue(src), map, 0));
                }
            }
        }

        /// <summary>Copies every field of an asset (material, texture, mesh) below UnityEngine.Object.</summary>
        internal static void CopyAllFields(UnityEngine.Object src, UnityEngine.Object dst, Dictionary<UnityEngine.Object, UnityEngine.Object> map)
        {
            foreach (var f in Serialized.AllFields(src.GetType()))
            {
                object v = f.GetValue(src);
                if (v is Array a) v = a.Clone();
                else if (v is IList l && v.GetType().IsGenericType) v = Serialized.CopyValue(v, map, 0);
                else if (v is IDictionary d && v.GetType().IsGenericType)
                {
                    var nd = (IDictionary)Activator.CreateInstance(v.GetType());
                    foreach (DictionaryEntry e in d) nd[e.Key] = e.Value;
                    v = nd;
                }
                f.SetValue(dst, v);
            }
        }
    }

    /// <summary>
    /// The editor's wiring, in place of scenes and prefabs. A program component added to a scene object
    /// while the scene builder runs, or held by a Resources prefab view, gets its null serialized fields
    /// (public or [SerializeField], not [HideInInspector]) filled:
    /// GameObject: a child object named after the field (an existing child of that name if there is one);
    /// Transform/RectTransform or an engine/UI component type: such a child holding that component (added
    /// through AddComponent, so it is awakened with the scene; a UI control with its default parts); Sprite/Texture/Material: a blank placeholder; Shader: the shader of the field's name;
    /// a program class: the scene's (or the prefab's) instance, where there is one. Arrays and lists become
    /// empty (arrays and lists of art hold one placeholder), strings "", UnityEvents and [Serializable] classes new instances, as the engine's
    /// deserialization leaves them.
    /// </summary>
    internal static class Wiring
    {
        const int MaxDepth = 4;

        internal static void WireScene(SceneData scene)
        {
            var done = new HashSet<Component>();
            // pass 1: engine-type fields (may add children with components: loop until none is new)
            bool more = true;
            int guard = 0;
            while (more && guard++ < 50)
            {
                more = false;
                foreach (var c in Lifecycle.s_Pending.ToArray())
                {
                    if (c.m_Destroyed || c.gameObject.m_Scene != scene || done.Contains(c)) continue;
                    done.Add(c);
                    more = true;
                    WireEngineFields(c, Depth(c));
                }
            }
            // pass 2: program-class fields point at the scene's instances
            var candidates = new List<Component>();
            foreach (var go in ObjectRegistry.SceneObjects())
                if (go.m_Scene == scene) candidates.AddRange(go.m_Components);
            foreach (var c in done) WireProgramFields(c, candidates);
            s_Depth.Clear();
        }

        /// <summary>Wires a prefab asset's components (their scope is the prefab itself).</summary>
        internal static void WirePrefab(GameObject root)
        {
            var comps = new List<Component>();
            Collect(root, comps);
            var done = new HashSet<Component>();
            bool more = true;
            int guard = 0;
            while (more && guard++ < 50)
            {
                more = false;
                var now = new List<Component>();
                Collect(root, now);
                foreach (var c in now)
                {
                    if (done.Contains(c)) continue;
                    done.Add(c);
                    more = true;
                    WireEngineFields(c, Depth(c));
                }
            }
            var all = new List<Component>();
            Collect(root, all);
            foreach (var c in all) WireProgramFields(c, all);
            s_Depth.Clear();
        }

        static void Collect(GameObject go, List<Component> list)
        {
            list.AddRange(go.m_Components);
            foreach (var ch in go.transform.m_Children) Collect(ch.gameObject, list);
        }

        static readonly Dictionary<GameObject, int> s_Depth = new Dictionary<GameObject, int>();

        static int Depth(Component c)
        {
            int d;
            return s_Depth.TryGetValue(c.gameObject, out d) ? d : 0;
        }

        static bool Wired(FieldInfo f)
        {
            if (f.IsDefined(typeof(HideInInspector), true)) return false;
            return true;
        }

        static void WireEngineFields(Component c, int depth)
        {
            Type type = c.GetType();
            if (Serialized.IsStandIn(type)) return;
            foreach (var f in Serialized.SerializedFields(type))
            {
                if (!Wired(f))
                {
                    // [HideInInspector] fields are still serialized: a list or array is empty, never null
                    Type ht = f.FieldType;
                    if (ReferenceEquals(f.GetValue(c), null) && (ht.IsArray || (ht.IsGenericType && ht.GetGenericTypeDefinition() == typeof(List<>))))
                        f.SetValue(c, ht.IsArray ? (object)Array.CreateInstance(ht.GetElementType(), 0) : Activator.CreateInstance(ht));
                    continue;
                }
                object cur = f.GetValue(c);
                Type ft = f.FieldType;
                if (cur is UnityEngine.Object uo && uo != null) continue;
                if (!ReferenceEquals(cur, null) && !(cur is UnityEngine.Object)) continue;
                try
                {
                    object v = MakeValue(c, f.Name, ft, depth);
                    if (v != null) f.SetValue(c, v);
                }
                catch (Exception e) { Debug.LogWarning("wiring " + type.Name + "." + f.Name + ": " + e.Message); }
            }
        }

        static object MakeValue(Component owner, string fieldName, Type ft, int depth)
        {
            if (ft == typeof(string)) return "";
            if (ft.IsArray)
            {
                // a list of art holds one blank placeholder (the art is missing, not the list); others stay empty
                var et = ft.GetElementType();
                object art = IsArt(et) ? MakeValue(owner, fieldName, et, depth) : null;
                var arr = Array.CreateInstance(et, art == null ? 0 : 1);
                if (art != null) arr.SetValue(art, 0);
                return arr;
            }
            if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(ft);
                var et = ft.GetGenericArguments()[0];
                if (IsArt(et)) list.Add(MakeValue(owner, fieldName, et, depth));
                return list;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(ft)) return ft.IsAbstract ? null : Activator.CreateInstance(ft, true);
            if (ft == typeof(Sprite)) return Placeholders.Sprite(fieldName);
            if (ft == typeof(Texture2D) || ft == typeof(Texture)) return Placeholders.Texture(fieldName);
            if (ft == typeof(Material)) return Placeholders.Material(fieldName);
            if (ft == typeof(Shader)) return Shader.Find(fieldName);    // the shader asset the field names (no shader compiler: every name exists)
            if (ft == typeof(Font)) return new Font(fieldName);
            if (ft == typeof(GUISkin)) return new GUISkin { name = fieldName };
            if (depth >= MaxDepth) return null;
            if (ft == typeof(GameObject)) return Child(owner, fieldName, false, depth).gameObject;
            if (ft == typeof(Transform)) return Child(owner, fieldName, false, depth);
            if (ft == typeof(RectTransform)) return Child(owner, fieldName, true, depth);
            if (typeof(Component).IsAssignableFrom(ft))
            {
                if (!Serialized.IsStandIn(ft) || ft.IsAbstract) return null;    // program classes: pass 2
                // base classes the editor cannot add as such
                if (ft == typeof(MonoBehaviour) || ft == typeof(Behaviour) || ft == typeof(Component) || ft == typeof(Collider) || ft == typeof(Renderer) || ft == typeof(Collider2D)) return null;
                var child = Child(owner, fieldName, ObjectRegistry.WantsRectTransform(ft), depth);
                var made = child.gameObject.GetComponent(ft) ?? child.gameObject.AddComponent(ft);
                DefaultParts(made);
                return made;
            }
            if (!typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.IsClass && ft.IsSerializable && !Serialized.IsStandIn(ft) && !ft.IsAbstract)
                return Serialized.New(ft);
            return null;
        }

        static MethodInfo s_AddDefaultParts;

        /// <summary>
        /// A UI control made by the editor's UI menu holds its parts (a Button its Image and "Text" label, an
        /// InputField its Text and Placeholder, a Toggle its Background/Checkmark/Label ...): the UI module's
        /// StandIn.UIDefaults adds them (the module builds on this assembly, so it is found by name).
        /// </summary>
        internal static void DefaultParts(Component control)
        {
            if (s_AddDefaultParts == null)
            {
                var t = Type.GetType("StandIn.UIDefaults, UnityEngine.Modules");
                if (t == null) return;
                s_AddDefaultParts = t.GetMethod("AddDefaultParts", BindingFlags.Public | BindingFlags.Static);
            }
            s_AddDefaultParts.Invoke(null, new object[] { control });
        }

        static bool IsArt(Type t) { return t == typeof(Sprite) || t == typeof(Texture2D) || t == typeof(Texture) || t == typeof(Material); }

        static Transform Child(Component owner, string name, bool rect, int depth)
        {
            var parent = owner.transform;
            var existing = parent.Find(name);
            if (existing != null)
            {
                if (rect) existing.gameObject.EnsureRectTransform();
                return existing.gameObject.transform;
            }
            bool asRect = rect || parent is RectTransform;
            var go = new GameObject(name, owner.gameObject.m_Scene, asRect);
            go.transform.m_Parent = parent;
            parent.m_Children.Add(go.transform);
            go.layer = owner.gameObject.layer;
            s_Depth[go] = depth + 1;
            return go.transform;
        }

        static void WireProgramFields(Component c, List<Component> candidates)
        {
            Type type = c.GetType();
            if (Serialized.IsStandIn(type)) return;
            foreach (var f in Serialized.SerializedFields(type))
            {
                Type ft = f.FieldType;
                if (!typeof(Component).IsAssignableFrom(ft) || Serialized.IsStandIn(ft) || !Wired(f)) continue;
                var cur = f.GetValue(c) as UnityEngine.Object;
                if (cur != null) continue;
                foreach (var cand in candidates)
                    if (!cand.m_Destroyed && ft.IsInstanceOfType(cand)) { f.SetValue(c, cand); break; }
            }
        }
    }
}
