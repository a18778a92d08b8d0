// Stand-in for UnityEngine.UI.Image and RawImage (com.unity.ugui): graphics that show a sprite or a
// texture. They hold what they show (sprite, texture, uvRect, fill settings); SetNativeSize sizes the
// RectTransform to the picture's pixel size, as Unity does.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic, ILayoutElement
    {
        internal enum Type { Simple = 0 }

        [System.NonSerialized] private Sprite m_Sprite;
        [System.NonSerialized] private Sprite m_OverrideSprite;
        [SerializeField] private Type m_Type = Type.Simple;
        [SerializeField] private float m_FillAmount = 1.0f;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set
            {
                if (m_Sprite == value) return;
                m_Sprite = value;
                SetAllDirty();
            }
        }

        internal Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
        }

        /// <summary>Part of a Filled image shown, clamped to 0..1.</summary>
        public float fillAmount
        {
            set
            {
                float v = value < 0f ? 0f : (value > 1f ? 1f : value);
                if (m_FillAmount == v) return;
                m_FillAmount = v;
                SetVerticesDirty();
            }
        }

        public override Texture mainTexture
        {
            get
            {
                var s = overrideSprite;
                return s == null ? null : s.texture;
            }
        }

        public virtual void CalculateLayoutInputHorizontal() { }

        public virtual void CalculateLayoutInputVertical() { }

        public virtual float minWidth { get { return 0; } }

        /// <summary>The sprite's width in pixels (0 without a sprite).</summary>
        public virtual float preferredWidth { get { var s = overrideSprite; return s == null ? 0 : s.rect.width; } }

        public virtual float flexibleWidth { get { return -1; } }

        public virtual float minHeight { get { return 0; } }

        public virtual float preferredHeight { get { var s = overrideSprite; return s == null ? 0 : s.rect.height; } }

        public virtual float flexibleHeight { get { return -1; } }

        public virtual int layoutPriority { get { return 0; } }

        /// <summary>Sizes the RectTransform to the sprite's rect in pixels.</summary>
        public override void SetNativeSize()
        {
            var s = overrideSprite;
            var rt = rectTransform;
            if (s == null || rt == null) return;
            var r = s.rect;
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(r.width, r.height);
            SetAllDirty();
        }
    }

    public class RawImage : MaskableGraphic
    {
        [System.NonSerialized] private Texture m_Texture;
        [SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

        public Texture texture
        {
            get { return m_Texture; }
            set
            {
                if (m_Texture == value) return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        /// <summary>The texture drawn: the one set, else (as Unity's RawImage) the engine's white texture.</summary>
        public override Texture mainTexture { get { return m_Texture != null ? m_Texture : White; } }

        static Texture2D s_White;

        static Texture2D White
        {
            get
            {
                if (s_White == null)
                {
                    s_White = new Texture2D(4, 4);
                    var px = new Color32[16];
                    for (int i = 0; i < px.Length; i++) px[i] = new Color32(255, 255, 255, 255);
                    s_White.SetPixels32(px);
                    s_White.Apply();
                }
                return s_White;
            }
        }

        internal Rect uvRect
        {
            get { return m_UVRect; }
        }

        /// <summary>Sizes the RectTransform to the texture's size scaled by uvRect.</summary>
        public override void SetNativeSize()
        {
            var tex = mainTexture;
            var rt = rectTransform;
            if (tex == null || rt == null) return;
            int w = Mathf.RoundToInt(tex.width * uvRect.width);
            int h = Mathf.RoundToInt(tex.height * uvRect.height);
            rt.anchorMax = rt.anchorMin;
            rt.sizeDelta = new Vector2(w, h);
        }
    }
}
