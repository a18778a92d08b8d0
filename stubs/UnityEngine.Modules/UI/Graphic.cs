// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic and VertexHelper (com.unity.ugui): the base of
// Text, Image and RawImage. Without a renderer the mesh a graphic would draw is still built (through
// OnPopulateMesh, as subclasses override it) when its vertices are marked dirty, and kept in a
// VertexHelper that can be read back; colour and raycastTarget are plain state.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;
        [System.NonSerialized] private bool m_VertsDirty;
        private static readonly HashSet<Graphic> s_RebuildQueue = new HashSet<Graphic>();
        [System.NonSerialized] private VertexHelper m_LastMesh;
        [System.NonSerialized] internal Material m_Material;
        private static Material s_DefaultUI;

        public virtual Color color
        {
            get { return m_Color; }
            set
            {
                if (m_Color.Equals(value)) return;
                m_Color = value;
                SetVerticesDirty();
            }
        }

        internal static void ResetState() { s_RebuildQueue.Clear(); }

        public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform
        {
            get
            {
                var rt = transform as RectTransform;
                return rt != null ? rt : GetComponent<RectTransform>();
            }
        }

        internal Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        public virtual Texture mainTexture { get { return null; } }

        /// <summary>The material shared by UI graphics that set none (shader "UI/Default").</summary>
        internal static Material defaultGraphicMaterial
        {
            get
            {
                if (s_DefaultUI == null) s_DefaultUI = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return s_DefaultUI;
            }
        }

        internal virtual Material defaultMaterial { get { return defaultGraphicMaterial; } }

        /// <summary>The material set on the graphic, or the default UI material.</summary>
        public virtual Material material
        {
            get { return m_Material != null ? m_Material : defaultMaterial; }
            set
            {
                if (m_Material == value) return;
                m_Material = value;
                SetMaterialDirty();
            }
        }

        internal virtual void SetAllDirty()
        {
            SetLayoutDirty();
            SetVerticesDirty();
            SetMaterialDirty();
        }

        internal virtual void SetLayoutDirty() { }

        internal virtual void SetMaterialDirty() { }

        /// <summary>Marks the mesh for a rebuild; the rebuild runs once on the frame loop, as Unity's canvas update does before drawing.</summary>
        public virtual void SetVerticesDirty()
        {
            m_VertsDirty = true;
            if (!s_RebuildQueue.Add(this)) return;
            StandIn.Engine.Post(() =>
            {
                s_RebuildQueue.Remove(this);
                if (this == null || !m_VertsDirty || !IsActive()) return;
                Rebuild();
            });
        }

        /// <summary>Builds the mesh now through OnPopulateMesh.</summary>
        internal virtual void Rebuild()
        {
            m_VertsDirty = false;
            var vh = new VertexHelper();
            OnPopulateMesh(vh);
            m_LastMesh = vh;
        }

        /// <summary>Default mesh: one quad over the rect in the graphic's colour.</summary>
        protected virtual void OnPopulateMesh(VertexHelper vh)
        {
            var rt = rectTransform;
            var r = rt != null ? rt.rect : new Rect(0, 0, 0, 0);
            Color32 color32 = color;
            vh.Clear();
            vh.AddVert(new Vector3(r.xMin, r.yMin), color32, new Vector2(0f, 0f));
            vh.AddVert(new Vector3(r.xMin, r.yMax), color32, new Vector2(0f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMax), color32, new Vector2(1f, 1f));
            vh.AddVert(new Vector3(r.xMax, r.yMin), color32, new Vector2(1f, 0f));
            vh.AddTriangle(0, 1, 2);
            vh.AddTriangle(2, 3, 0);
        }

        public virtual void SetNativeSize() { }

    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    /// <summary>Vertices and triangles of a UI mesh being built.</summary>
    public class VertexHelper : System.IDisposable
    {
        private readonly List<Vector3> m_Positions = new List<Vector3>();
        private readonly List<Color32> m_Colors = new List<Color32>();
        private readonly List<Vector4> m_Uv0S = new List<Vector4>();
        private readonly List<Vector3> m_Normals = new List<Vector3>();
        private readonly List<int> m_Indices = new List<int>();

        internal VertexHelper() { }

        public void Clear()
        {
            m_Positions.Clear();
            m_Colors.Clear();
            m_Uv0S.Clear();
            m_Normals.Clear();
            m_Indices.Clear();
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            m_Positions.Add(position);
            m_Colors.Add(color);
            m_Uv0S.Add(uv0);
            m_Normals.Add(Vector3.back);
        }

        internal void AddVert(Vector3 position, Color32 color, Vector2 uv0)
        {
            AddVert(position, color, new Vector4(uv0.x, uv0.y, 0f, 0f));
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            m_Indices.Add(idx0);
            m_Indices.Add(idx1);
            m_Indices.Add(idx2);
        }

        public void Dispose() { Clear(); }
    }
}
