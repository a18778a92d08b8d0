// Stand-in for UnityEngine.Object: identity, names, destroyed-equals-null, Instantiate (clone of a
// hierarchy with its serialized fields, references inside the clone remapped), Destroy at the end of
// the frame, DestroyImmediate, DontDestroyOnLoad.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Only DontSave is defined in this stub, while Unity's HideFlags has other flags as well.
    /// </summary>
    public enum HideFlags { DontSave = 52 }

    public partial class Object
    {
        static int s_nextId;
        readonly int m_InstanceID = System.Threading.Interlocked.Increment(ref s_nextId);
        internal bool m_Destroyed;
        string m_Name = "";

        internal Object() { }

        /// <summary>A component's name is its GameObject's.</summary>
        public string name
        {
            get
            {
                var c = this as Component;
                if (!ReferenceEquals(c, null) && !ReferenceEquals(c.m_GameObject, null)) return c.m_GameObject.name;
                return m_Name;
            }
            set
            {
                var c = this as Component;
                if (!ReferenceEquals(c, null) && !ReferenceEquals(c.m_GameObject, null)) c.m_GameObject.name = value;
                else m_Name = value ?? "";
            }
        }

        /// <summary>
        /// The getter is internal here, but in Unity hideFlags can be read publicly.
        /// </summary>
        public HideFlags hideFlags { internal get; set; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object exists) { return !IsNull(exists); }

        public override bool Equals(object other)
        {
            if (other == null) return m_Destroyed;
            var o = other as Object;
            if (ReferenceEquals(o, null)) return false;
            return this == o;
        }

        public override int GetHashCode() { return m_InstanceID; }

        /// <summary>
        /// This uses the stored m_Name instead of the name property. A component therefore prints
        /// its own field, usually empty, where Unity shows its GameObject's name.
        /// </summary>
        public override string ToString() { return m_Name + " (" + GetType().FullName + ")"; }

        // ---- destruction ----

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            EngineLoop.QueueDestroy(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            obj.DestroyNow();
        }

        public static void DestroyObject(Object obj) { Destroy(obj); }

        /// <summary>Does the destruction: objects override it (a GameObject takes its children and components along).</summary>
        internal virtual void DestroyNow() { m_Destroyed = true; }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (ReferenceEquals(go, null) && target is Component) go = ((Component)target).gameObject;
            if (IsNull(go)) return;
            if (go.transform.parent != null)
            {
                Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.MoveToScene(SceneRegistry.DontDestroyScene);
        }

        // ---- instantiation ----

        public static Object Instantiate(Object original) { return Cloner.Clone(original, null, false, null, null); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }

        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }

        /// <summary>Copies the object's own state into a fresh clone (non-hierarchy objects: materials, textures, meshes).</summary>
        internal virtual Object CloneAsset()
        {
            var copy = (Object)Activator.CreateInstance(GetType(), true);
            Cloner.CopyAllFields(this, copy, null);
            copy.m_Destroyed = false;
            copy.name = name + "(Clone)";
            return copy;
        }
    }
}
