// Stand-in for UnityEngine.GameObject: components, activation (activeSelf / activeInHierarchy with
// OnEnable/OnDisable and the deferred Awake), tags, layers, Find by name or path among active objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using StandIn;

namespace UnityEngine
{
    public sealed partial class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_ActiveSelf = true;
        internal SceneData m_Scene;            // null: a prefab asset (no scene, no lifecycle)
        string m_Tag = "Untagged";

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, null) { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_Scene = ObjectRegistry.SceneForNewObject();
            ObjectRegistry.Register(this);
            if (components != null)
                foreach (var t in components)
                    if (t != typeof(Transform) && t != typeof(RectTransform)) AddComponent(t);
        }

        /// <summary>Makes a GameObject that lives nowhere (prefab asset, clone under construction).</summary>
        internal GameObject(string name, SceneData scene, bool rect)
        {
            this.name = name;
            m_Transform = rect ? new RectTransform() : new Transform();
            m_Transform.m_GameObject = this;
            m_Components.Add(m_Transform);
            m_Scene = scene;
            ObjectRegistry.Register(this);
        }

        public Transform transform { get { return m_Transform; } }

        public GameObject gameObject { get { return this; } }

        /// <summary>
        /// Any int is kept as the layer in this stub, while Unity accepts only layers 0 to 31 and
        /// logs an error for any other value.
        /// </summary>
        public int layer { get; set; }

        public string tag
        {
            get { return m_Tag; }
            // Any non-empty string is stored as the tag here, and null or empty becomes
            // "Untagged", whereas Unity throws when the tag is not defined in the Tag Manager.
            set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
        }

        /// <summary>
        /// A plain string comparison here, so an undefined tag just gives false, while Unity
        /// reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string tag) { return m_Tag == tag; }

        public UnityEngine.SceneManagement.Scene scene { get { return new UnityEngine.SceneManagement.Scene(m_Scene); } }

        internal bool IsAsset { get { return m_Scene == null; } }

        // ---- activation ----

        public bool activeSelf { get { return m_ActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                if (m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_ActiveSelf) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Destroyed || m_ActiveSelf == value) return;
            bool before = activeInHierarchy;
            m_ActiveSelf = value;
            bool after = activeInHierarchy;
            if (before != after) Lifecycle.HierarchyActivationChanged(this, after);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            if (m_Destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            if (componentType == typeof(Transform)) return m_Transform;
            if (componentType == typeof(RectTransform))
            {
                EnsureRectTransform();
                return m_Transform;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType)) return null;
            foreach (RequireComponent req in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                if (req.m_Type0 != null && GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
            if (ObjectRegistry.WantsRectTransform(componentType)) EnsureRectTransform();
            var c = (Component)Activator.CreateInstance(componentType, true);
            c.m_GameObject = this;
            m_Components.Add(c);
            if (c is Canvas canvas) canvas.FitScreen();
            Lifecycle.ComponentAdded(c);
            return c;
        }

        /// <summary>Swaps the plain Transform for a RectTransform (what the editor does for UI objects).</summary>
        internal void EnsureRectTransform()
        {
            if (m_Transform is RectTransform) return;
            var old = m_Transform;
            var rt = new RectTransform();
            rt.m_GameObject = this;
            rt.CopyFrom(old);
            m_Transform = rt;
            m_Components[0] = rt;
            old.m_Destroyed = true;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            // A destroyed GameObject gives null in this stub, unlike Unity, which throws
            // MissingReferenceException when GetComponent is called on it.
            if (m_Destroyed) return null;
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            Collect(this, typeof(T), list, false, true);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)FindInChildren(this, typeof(T), includeInactive);
        }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<T>();
            CollectChildren(this, typeof(T), list, includeInactive);
            return list.ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        /// <summary>
        /// GetComponentInChildren: the object it is called on is always searched, whatever its state; below
        /// it only active children are (all with includeInactive), depth first.
        /// </summary>
        internal static Component FindInChildren(GameObject go, Type type, bool includeInactive)
        {
            var c = go.GetComponent(type);
            if (c != null) return c;
            foreach (var child in go.m_Transform.m_Children)
            {
                if (!includeInactive && !child.m_GameObject.m_ActiveSelf) continue;
                c = FindInChildren(child.m_GameObject, type, includeInactive);
                if (c != null) return c;
            }
            return null;
        }

        internal static void Collect<T>(GameObject go, Type type, List<T> list, bool unused, bool includeInactive)
        {
            foreach (var c in go.m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add((T)(object)c);
        }

        internal static void CollectChildren<T>(GameObject go, Type type, List<T> list, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            Collect(go, type, list, false, includeInactive);
            foreach (var child in go.m_Transform.m_Children.ToArray())
                CollectChildren(child.m_GameObject, type, list, includeInactive);
        }

        // ---- messages ----

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (var c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                if (Lifecycle.CallMessage(c, methodName, value)) received = true;
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (string.IsNullOrEmpty(name)) return null;
            bool rooted = name.StartsWith("/");
            string path = rooted ? name.Substring(1) : name;
            string[] parts = path.Split('/');
            foreach (var go in ObjectRegistry.SceneObjects())
            {
                if (go.name != parts[parts.Length - 1] || !go.activeInHierarchy) continue;
                // walk the path upwards
                Transform t = go.m_Transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.m_Parent;
                    if (t == null || t.m_GameObject.name != parts[i]) { ok = false; break; }
                }
                if (ok && rooted && t.m_Parent != null) ok = false;
                if (ok) return go;
            }
            return null;
        }

        // ---- scenes and destruction ----

        internal void MoveToScene(SceneData scene)
        {
            m_Scene = scene;
            foreach (var child in m_Transform.m_Children) child.m_GameObject.MoveToScene(scene);
        }

        internal override void DestroyNow()
        {
            if (m_Destroyed) return;
            // the engine disables the whole hierarchy (OnDisable, parents first, with the hierarchy
            // intact) before it destroys anything in it
            if (activeInHierarchy && !IsAsset) DisableTree();
            // then destroys children first
            foreach (var child in m_Transform.m_Children.ToArray())
                child.m_GameObject.DestroyNow();
            foreach (var c in m_Components.ToArray())
                if (!c.m_Destroyed) Lifecycle.ComponentDestroyed(c);
            if (m_Transform.m_Parent != null) m_Transform.m_Parent.m_Children.Remove(m_Transform);
            m_Transform.m_Parent = null;
            foreach (var c in m_Components) c.m_Destroyed = true;
            m_Destroyed = true;
            ObjectRegistry.Unregister(this);
        }

        /// <summary>OnDisable of this object's enabled behaviours, then of its children's (each once: they end disabled).</summary>
        void DisableTree()
        {
            foreach (var c in m_Components.ToArray())
                if (c is Behaviour b && b.m_Enabled && b.m_Awoken && !c.m_Destroyed)
                {
                    Lifecycle.CallDisable(b);
                    b.m_Enabled = false;
                }
            foreach (var child in m_Transform.m_Children.ToArray())
                if (child.m_GameObject.m_ActiveSelf) child.m_GameObject.DisableTree();
        }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    internal class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }
}
