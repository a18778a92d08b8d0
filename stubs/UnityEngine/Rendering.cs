// Stand-in for Unity's rendering and physics side, without a renderer or physics engine: Material,
// Shader, Mesh, MeshFilter, Renderer(s), LineRenderer, Light, Camera (real projection math; Render
// gives a blank image of the target's size), GL and Graphics (no drawing; Blit copies pixels),
// Collider(s) with real bounds and Physics raycasts against those bounds; Canvas, CanvasGroup,
// RectTransformUtility.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader() { }

        /// <summary>Every shader name exists here (no shader compiler to miss one).</summary>
        public static Shader Find(string name)
        {
            // Any non-empty name gets a cached shader, created on first request. Unity's
            // Shader.Find returns null for a name it does not know.
            if (string.IsNullOrEmpty(name)) return null;
            Shader s;
            lock (s_Shaders)
                if (!s_Shaders.TryGetValue(name, out s) || s == null) s_Shaders[name] = s = new Shader { name = name };
            return s;
        }

        /// <summary>
        /// This is fixed at true in the stub, whereas Unity reports false when the shader cannot
        /// run on the current hardware.
        /// </summary>
        public bool isSupported { get { return true; } }
    }

    /// <summary>Holds its properties by name (colors, floats, ints, textures with offset/scale, keywords).</summary>
    public class Material : Object
    {
        Dictionary<string, object> m_Props = new Dictionary<string, object>();
        HashSet<string> m_Keywords = new HashSet<string>();

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
        }

        internal Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            shader = source.shader;
            name = source.name;
        }

        public Shader shader { get; set; }

        public int renderQueue { get; set; } = 2000;

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }

        public bool HasProperty(string name)
        {
            // This answers true for _Color and _MainTex whatever the shader is, while Unity's
            // answer depends on what the material's shader declares.
            if (m_Props.ContainsKey(name)) return true;
            // the properties every standard shader declares
            return name == "_Color" || name == "_MainTex";
        }

        /// <summary>
        /// SetColor, GetColor, GetFloat, SetTexture, GetTexture and the texture scale and offset
        /// getters are internal here; they are public in Unity.
        /// </summary>
        internal void SetColor(string name, Color value) { m_Props[name] = value; }
        internal Color GetColor(string name) { object v; return m_Props.TryGetValue(name, out v) && v is Color c ? c : Color.white; }
        public void SetFloat(string name, float value) { m_Props[name] = value; }
        internal float GetFloat(string name) { object v; return m_Props.TryGetValue(name, out v) ? Convert.ToSingle(v) : 0f; }
        public void SetInt(string name, int value) { m_Props[name] = (float)value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        internal void SetTexture(string name, Texture value) { m_Props[name] = value; }
        internal Texture GetTexture(string name) { object v; return m_Props.TryGetValue(name, out v) ? v as Texture : null; }
        public void SetTextureScale(string name, Vector2 value) { m_Props[name + "_ST_scale"] = value; }
        internal Vector2 GetTextureScale(string name) { object v; return m_Props.TryGetValue(name + "_ST_scale", out v) ? (Vector2)v : Vector2.one; }
        public void SetTextureOffset(string name, Vector2 value) { m_Props[name + "_ST_offset"] = value; }
        internal Vector2 GetTextureOffset(string name) { object v; return m_Props.TryGetValue(name + "_ST_offset", out v) ? (Vector2)v : Vector2.zero; }

        public void EnableKeyword(string keyword) { m_Keywords.Add(keyword); }
        public void DisableKeyword(string keyword) { m_Keywords.Remove(keyword); }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            if (mat == null) throw new ArgumentNullException("mat");
            m_Props = new Dictionary<string, object>(mat.m_Props);
            m_Keywords = new HashSet<string>(mat.m_Keywords);
            renderQueue = mat.renderQueue;
        }

        /// <summary>Activates the pass for GL drawing: nothing draws here, the pass exists.</summary>
        public bool SetPass(int pass) { return pass >= 0; }

        internal override Object CloneAsset()
        {
            var m = new Material(this);
            m.name = name + "(Clone)";
            return m;
        }
    }

    public sealed class MaterialPropertyBlock
    {
        /// <summary>
        /// The constructor is internal here, so outside code cannot write new
        /// MaterialPropertyBlock(), which Unity allows.
        /// </summary>
        internal MaterialPropertyBlock() { }
    }

    public sealed class Mesh : Object
    {
        Vector3[] m_Vertices = new Vector3[0];
        Vector3[] m_Normals = new Vector3[0];
        Vector2[] m_Uv = new Vector2[0];
        int[] m_Triangles = new int[0];
        Bounds m_Bounds;

        public Mesh() { }

        public Vector3[] vertices
        {
            get { return (Vector3[])m_Vertices.Clone(); }
            set { m_Vertices = value == null ? new Vector3[0] : (Vector3[])value.Clone(); RecalculateBounds(); }
        }

        public Vector2[] uv { internal get { return (Vector2[])m_Uv.Clone(); } set { m_Uv = value == null ? new Vector2[0] : (Vector2[])value.Clone(); } }

        public int[] triangles
        {
            get { return (int[])m_Triangles.Clone(); }
            set
            {
                if (value != null)
                    foreach (var i in value)
                        if (i < 0 || i >= m_Vertices.Length) { Debug.LogError("Failed setting triangles. Some indices are referencing out of bounds vertices."); return; }
                // Assigning triangles leaves m_Bounds as it was. Unity recalculates the bounding
                // volume when a triangle array is assigned.
                m_Triangles = value == null ? new int[0] : (int[])value.Clone();
            }
        }

        internal Bounds bounds { get { return m_Bounds; } }

        public void SetVertices(List<Vector3> inVertices) { vertices = inVertices.ToArray(); }

        public void Clear() { m_Vertices = new Vector3[0]; m_Normals = new Vector3[0]; m_Uv = new Vector2[0]; m_Triangles = new int[0]; m_Bounds = new Bounds(); }

        public void RecalculateBounds()
        {
            if (m_Vertices.Length == 0) { m_Bounds = new Bounds(); return; }
            var b = new Bounds(m_Vertices[0], Vector3.zero);
            foreach (var v in m_Vertices) b.Encapsulate(v);
            m_Bounds = b;
        }

        /// <summary>Area-weighted face normals summed per vertex.</summary>
        public void RecalculateNormals()
        {
            var n = new Vector3[m_Vertices.Length];
            for (int i = 0; i + 2 < m_Triangles.Length; i += 3)
            {
                int a = m_Triangles[i], b = m_Triangles[i + 1], c = m_Triangles[i + 2];
                Vector3 fn = Vector3.Cross(m_Vertices[b] - m_Vertices[a], m_Vertices[c] - m_Vertices[a]);
                n[a] += fn; n[b] += fn; n[c] += fn;
            }
            for (int i = 0; i < n.Length; i++) n[i] = n[i].normalized;
            m_Normals = n;
        }

        internal override Object CloneAsset()
        {
            var m = new Mesh();
            m.m_Vertices = (Vector3[])m_Vertices.Clone();
            m.m_Normals = (Vector3[])m_Normals.Clone();
            m.m_Uv = (Vector2[])m_Uv.Clone();
            m.m_Triangles = (int[])m_Triangles.Clone();
            m.m_Bounds = m_Bounds;
            m.name = name + "(Clone)";
            return m;
        }
    }

    public sealed class MeshFilter : Component
    {
        Mesh m_Mesh;
        bool m_Instanced;

        internal MeshFilter() { }

        /// <summary>The engine hands out an instance of the shared mesh on first access.</summary>
        public Mesh mesh
        {
            get
            {
                if (m_Mesh == null) { m_Mesh = new Mesh(); m_Instanced = true; }
                else if (!m_Instanced) { m_Mesh = (Mesh)m_Mesh.CloneAsset(); m_Instanced = true; }
                return m_Mesh;
            }
            set { m_Mesh = value; m_Instanced = true; }
        }

        /// <summary>
        /// Here sharedMesh can only be read, while Unity lets it be assigned; the mesh setter is
        /// the only way to give this filter a mesh.
        /// </summary>
        public Mesh sharedMesh { get { return m_Mesh; } }
    }

    public class Renderer : Component
    {
        Material[] m_Materials = new Material[0];
        bool m_Enabled = true;
        bool m_Instanced;

        internal Renderer() { }

        /// <summary>
        /// The getter is internal here, but Unity's Renderer.enabled can be read publicly.
        /// </summary>
        public bool enabled { internal get { return m_Enabled; } set { m_Enabled = value; } }

        /// <summary>As the engine: the first read, and the first after a material was set, gives this renderer its own copies of the shared materials.</summary>
        public Material material
        {
            get
            {
                if (m_Materials.Length == 0) m_Materials = new[] { new Material(Shader.Find("Standard")) };
                Instance();
                return m_Materials[0];
            }
            set { if (m_Materials.Length == 0) m_Materials = new Material[1]; m_Instanced &= m_Materials[0] == value; m_Materials[0] = value; }
        }

        public Material[] materials
        {
            get { Instance(); return (Material[])m_Materials.Clone(); }
        }

        void Instance()
        {
            if (m_Instanced) return;
            for (int i = 0; i < m_Materials.Length; i++)
                if (m_Materials[i] != null)
                {
                    var m = new Material(m_Materials[i]);
                    m.name = m_Materials[i].name + " (Instance)";
                    m_Materials[i] = m;
                }
            m_Instanced = true;
        }

        /// <summary>World bounds of the mesh (MeshFilter) or of the line points; a point at the position otherwise.</summary>
        public virtual Bounds bounds
        {
            get
            {
                var mf = GetComponent<MeshFilter>();
                if (mf != null && mf.sharedMesh != null) return Physics.WorldBounds(transform, mf.sharedMesh.bounds);
                return new Bounds(transform.position, Vector3.zero);
            }
        }
    }

    public class MeshRenderer : Renderer
    {
        internal MeshRenderer() { }
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_Positions = new Vector3[0];

        internal LineRenderer() { }

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public Vector3 GetPosition(int index) { return m_Positions[index]; }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
    }

    public sealed class Light : Behaviour
    {
        internal Light() { }
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public sealed class Camera : Behaviour
    {
        RenderTexture m_Target;
        Rect m_Rect = new Rect(0f, 0f, 1f, 1f);

        internal Camera() { }

        public static Camera main
        {
            get
            {
                foreach (var go in ObjectRegistry.SceneObjects())
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy)
                    {
                        var c = go.GetComponent<Camera>();
                        if (c != null && c.enabled) return c;
                    }
                return null;
            }
        }

        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        /// <summary>
        /// farClipPlane is fixed at 1000 with no setter. In Unity it can be assigned, as can
        /// orthographic and orthographicSize, whose getters here are internal.
        /// </summary>
        public float farClipPlane { get; } = 1000f;
        public bool orthographic { internal get; set; }
        public float orthographicSize { internal get; set; } = 5f;
        /// <summary>
        /// This colour is internal and fixed here, while Unity's Camera.backgroundColor is public
        /// and settable.
        /// </summary>
        internal Color backgroundColor { get; } = new Color(0.19f, 0.3f, 0.47f, 0f);

        public RenderTexture targetTexture { get { return m_Target; } set { m_Target = value; } }

        /// <summary>Viewport rectangle (normalized).</summary>
        public Rect rect { internal get { return m_Rect; } set { m_Rect = value; } }

        int TargetWidth { get { return m_Target != null ? m_Target.width : Screen.width; } }
        int TargetHeight { get { return m_Target != null ? m_Target.height : Screen.height; } }

        public Rect pixelRect
        {
            internal get { return new Rect(m_Rect.x * TargetWidth, m_Rect.y * TargetHeight, m_Rect.width * TargetWidth, m_Rect.height * TargetHeight); }
            set
            {
                float w = TargetWidth, h = TargetHeight;
                m_Rect = new Rect(value.x / w, value.y / h, value.width / w, value.height / h);
            }
        }

        internal float aspect { get { var r = pixelRect; return r.height == 0 ? 1f : r.width / r.height; } }

        float HalfHeightAt(float depthZ) { return orthographic ? orthographicSize : depthZ * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f); }

        /// <summary>World point -> screen pixels (z: distance in front of the camera).</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect pr = pixelRect;
            float hh = orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f) * v.z;
            float hw = hh * aspect;
            float nx = hw == 0 ? 0 : v.x / hw, ny = hh == 0 ? 0 : v.y / hh;
            return new Vector3(pr.x + (nx + 1f) * 0.5f * pr.width, pr.y + (ny + 1f) * 0.5f * pr.height, v.z);
        }

        /// <summary>Screen pixels (z: distance in front of the camera) -> world point.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect pr = pixelRect;
            float nx = pr.width == 0 ? 0 : (position.x - pr.x) / pr.width * 2f - 1f;
            float ny = pr.height == 0 ? 0 : (position.y - pr.y) / pr.height * 2f - 1f;
            float hh = HalfHeightAt(position.z);
            var v = new Vector3(nx * hh * aspect, ny * hh, position.z);
            return transform.position + transform.rotation * v;
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            if (orthographic)
            {
                Vector3 o = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
                return new Ray(o, transform.forward);
            }
            Vector3 near = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane));
            Vector3 far = ScreenToWorldPoint(new Vector3(pos.x, pos.y, nearClipPlane + 1f));
            return new Ray(near, far - near);
        }

        /// <summary>No renderer: the target gets a blank image (background colour) of its size.</summary>
        public void Render()
        {
            if (m_Target == null) return;
            Color32 bg = new Color(backgroundColor.r, backgroundColor.g, backgroundColor.b, 1f);
            m_Target.Fill(bg);
        }
    }

    /// <summary>Immediate-mode drawing: there is no renderer, so the calls keep only the matrix stack balanced.</summary>
    public static class GL
    {
        public const int LINES = 1;
        public const int QUADS = 7;

        static int s_Depth;
        static int s_Mode = -1;

        public static void PushMatrix() { s_Depth++; }

        public static void PopMatrix()
        {
            if (s_Depth == 0) { Debug.LogError("GL.PopMatrix: matrix stack empty"); return; }
            s_Depth--;
        }

        public static void Begin(int mode) { s_Mode = mode; }

        public static void End() { s_Mode = -1; }

        public static void Color(Color c) { }

        public static void Vertex(Vector3 v) { }

        public static void Vertex3(float x, float y, float z) { }
    }

    public static class Graphics
    {
        /// <summary>Copies the source's pixels into the destination, scaled to its size (the material's shader cannot run here).</summary>
        public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, (Material)null); }

        public static void Blit(Texture source, RenderTexture dest, Material mat)
        {
            var target = dest;
            if (target == null) return;        // to the screen: nothing to see
            target.Touched();
            int w = target.width, h = target.height;
            for (int y = 0; y < h; y++)
                for (int x = 0; x < w; x++)
                {
                    Color32 c = new Color32(0, 0, 0, 255);
                    float u = (x + 0.5f) / w, v = (y + 0.5f) / h;
                    if (source is Texture2D t2 && t2.width > 0 && t2.height > 0) c = t2.GetPixelBilinear(u, v);
                    else if (source is RenderTexture rt && rt.width > 0 && rt.height > 0) c = rt.Read((int)(u * rt.width), (int)(v * rt.height));
                    target.m_Pixels[y * w + x] = c;
                }
        }
    }

    // ---- colliders and physics ----

    public class Collider : Component
    {
        bool m_Enabled = true;

        internal Collider() { }

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

        internal virtual Bounds LocalBounds { get { return new Bounds(Vector3.zero, Vector3.zero); } }

        /// <summary>World-space axis-aligned bounds of the collider's shape.</summary>
        public Bounds bounds { get { return Physics.WorldBounds(transform, LocalBounds); } }
    }

    public sealed class BoxCollider : Collider
    {
        internal BoxCollider() { }
        public Vector3 center { get; set; } = Vector3.zero;
        public Vector3 size { get; set; } = Vector3.one;
        internal override Bounds LocalBounds { get { return new Bounds(center, size); } }
    }

    public sealed class MeshCollider : Collider
    {
        internal MeshCollider() { }
        public Mesh sharedMesh { internal get; set; }

        /// <summary>The mesh it stands for: its own, else its MeshFilter's.</summary>
        Mesh Shape
        {
            get
            {
                Mesh m = sharedMesh;
                if (m == null) { var mf = GetComponent<MeshFilter>(); if (mf != null) m = mf.sharedMesh; }
                return m;
            }
        }

        internal override Bounds LocalBounds { get { Mesh m = Shape; return m == null ? new Bounds() : m.bounds; } }

        /// <summary>
        /// The nearest point where the ray crosses one of the mesh's triangles in world space, from
        /// its front only, as the engine's rays meet a mesh collider: the front is the side from
        /// which the triangle runs clockwise (its normal Cross(b - a, c - a)), kept under a mirroring scale.
        /// </summary>
        internal bool IntersectRay(Ray ray, out float distance, out Vector3 normal)
        {
            distance = float.PositiveInfinity;
            normal = Vector3.zero;
            Mesh m = Shape;
            if (m == null) return false;
            var mx = transform.localToWorldMatrix;
            Vector3 o = mx.MultiplyPoint3x4(Vector3.zero);
            float mirror = Vector3.Dot(Vector3.Cross(mx.MultiplyPoint3x4(Vector3.right) - o, mx.MultiplyPoint3x4(Vector3.up) - o), mx.MultiplyPoint3x4(Vector3.forward) - o) < 0f ? -1f : 1f;
            Vector3[] v = m.vertices;
            int[] t = m.triangles;
            Vector3 dir = ray.direction;
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                Vector3 a = mx.MultiplyPoint3x4(v[t[i]]);
                Vector3 e1 = mx.MultiplyPoint3x4(v[t[i + 1]]) - a, e2 = mx.MultiplyPoint3x4(v[t[i + 2]]) - a;
                Vector3 n = Vector3.Cross(e1, e2) * mirror;
                if (Vector3.Dot(dir, n) >= 0f) continue;            // its back, or edge on
                Vector3 p = Vector3.Cross(dir, e2);
                float inv = 1f / Vector3.Dot(e1, p);
                Vector3 s = ray.origin - a;
                float u = Vector3.Dot(s, p) * inv;
                if (u < 0f || u > 1f) continue;
                Vector3 q = Vector3.Cross(s, e1);
                float w = Vector3.Dot(dir, q) * inv;
                if (w < 0f || u + w > 1f) continue;
                float d = Vector3.Dot(e2, q) * inv;
                if (d >= 0f && d < distance) { distance = d; normal = n.normalized; }
            }
            return !float.IsPositiveInfinity(distance);
        }
    }

    public class Collider2D : Behaviour
    {
        internal Collider2D() { }
        public Vector2 offset { internal get; set; }
    }

    public sealed class BoxCollider2D : Collider2D
    {
        internal BoxCollider2D() { }
        public Vector2 size { internal get; set; } = Vector2.one;
    }

    public struct LayerMask
    {
        int m_Mask;
        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }
    }

    /// <summary>No physics engine: rays are tested against the enabled colliders' world bounds, a mesh collider's against its triangles.</summary>
    public static class Physics
    {
        /// <summary>
        /// The constant is internal here and public in Unity. The Raycast overload that takes a
        /// layerMask is internal too, so outside code can filter layers only through RaycastAll.
        /// </summary>
        internal const int DefaultRaycastLayers = -5;

        internal static Bounds WorldBounds(Transform t, Bounds local)
        {
            Vector3 c = local.center, e = local.extents;
            var m = t.localToWorldMatrix;
            var b = new Bounds(m.MultiplyPoint3x4(c), Vector3.zero);
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3(c.x + ((i & 1) == 0 ? -e.x : e.x), c.y + ((i & 2) == 0 ? -e.y : e.y), c.z + ((i & 4) == 0 ? -e.z : e.z));
                b.Encapsulate(m.MultiplyPoint3x4(corner));
            }
            return b;
        }

        static List<RaycastHit> Cast(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var go in ObjectRegistry.SceneObjects())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (var c in go.GetComponents<Collider>())
                {
                    if (!c.enabled) continue;
                    float d;
                    Vector3 n = -ray.direction;
                    var mc = c as MeshCollider;
                    if ((mc != null ? mc.IntersectRay(ray, out d, out n) : c.bounds.IntersectRay(ray, out d)) && d <= maxDistance)
                        hits.Add(new RaycastHit { m_Collider = c, m_Distance = d, m_Point = ray.GetPoint(d), m_Normal = n });
                }
            }
            hits.Sort((a, b) => a.m_Distance.CompareTo(b.m_Distance));
            return hits;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, float.PositiveInfinity, DefaultRaycastLayers); }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers); }

        internal static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            var hits = Cast(ray, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : new RaycastHit();
            return hits.Count > 0;
        }

        public static RaycastHit[] RaycastAll(Ray ray) { return Cast(ray, float.PositiveInfinity, DefaultRaycastLayers).ToArray(); }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance) { return Cast(ray, maxDistance, DefaultRaycastLayers).ToArray(); }

        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask) { return Cast(ray, maxDistance, layerMask).ToArray(); }

        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance) { return Cast(new Ray(origin, direction), maxDistance, DefaultRaycastLayers).ToArray(); }
    }

    // ---- UI side that lives in namespace UnityEngine ----

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        internal Canvas() { }
        /// <summary>
        /// renderMode and worldCamera have no setters here, so a canvas stays in ScreenSpaceOverlay
        /// with a null camera. Unity lets both be assigned.
        /// </summary>
        public RenderMode renderMode { get; }
        public Camera worldCamera { get; }
        public int sortingOrder { get; set; }
        /// <summary>A canvas nested in another is drawn in its place there, unless it overrides the sorting: then by its own sortingOrder.</summary>
        public bool overrideSorting { get; set; }
        public float scaleFactor { get; set; } = 1f;

        /// <summary>A root screen-space canvas covers the screen, as the engine lays it out.</summary>
        internal void FitScreen()
        {
            var rt = transform as RectTransform;
            if (rt == null || rt.parent != null || renderMode == RenderMode.WorldSpace) return;
            float f = scaleFactor > 0f ? scaleFactor : 1f;
            rt.sizeDelta = new Vector2(Screen.width / f, Screen.height / f);
            rt.pivot = new Vector2(0.5f, 0.5f);
            rt.localScale = new Vector3(f, f, f);
            rt.localPosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0f);
        }

        internal static void FitAll()
        {
            foreach (var go in ObjectRegistry.SceneObjects())
            {
                var c = go.GetComponent<Canvas>();
                if (c != null) c.FitScreen();
            }
        }
    }

    public sealed class CanvasGroup : Behaviour
    {
        float m_Alpha = 1f;
        internal CanvasGroup() { }
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool blocksRaycasts { get; set; } = true;
        /// <summary>
        /// interactable is fixed at true with no setter, while Unity's CanvasGroup.interactable can
        /// be assigned.
        /// </summary>
        public bool interactable { get; } = true;
    }

    internal sealed class CanvasRenderer : Component { }

    public static class RectTransformUtility
    {
        static Ray ScreenRay(Camera cam, Vector2 screenPos)
        {
            if (cam != null) return cam.ScreenPointToRay(screenPos);
            return new Ray(new Vector3(screenPos.x, screenPos.y, -100f), Vector3.forward);
        }

        public static bool ScreenPointToWorldPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector3 worldPoint)
        {
            worldPoint = Vector2.zero;
            Ray ray = ScreenRay(cam, screenPoint);
            var plane = new Plane(rect.rotation * Vector3.back, rect.position);
            float enter;
            float vdot = Vector3.Dot(ray.direction, plane.normal);
            if (Mathf.Approximately(vdot, 0f)) return false;
            // A negative enter, meaning the plane lies behind the ray's origin, still gives a
            // point and true here. Unity's version returns false in that case, because
            // Plane.Raycast reports no hit.
            enter = (-Vector3.Dot(ray.origin, plane.normal) - plane.distance) / vdot;
            worldPoint = ray.GetPoint(enter);
            return true;
        }

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 world;
            if (!ScreenPointToWorldPointInRectangle(rect, screenPoint, cam, out world)) return false;
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }

        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            Vector2 local;
            return ScreenPointToLocalPointInRectangle(rect, screenPoint, cam, out local) && rect.rect.Contains(local);
        }

        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            if (cam == null) return new Vector2(worldPoint.x, worldPoint.y);
            return cam.WorldToScreenPoint(worldPoint);
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        internal Animator() { }
        /// <summary>
        /// Any name is stored. Unity warns when the animator's controller has no parameter of that
        /// name, and it applies the value to the controller.
        /// </summary>
        public void SetBool(string name, bool value) { m_Bools[name] = value; }
    }
}
