// Stand-in for UnityEngine.UI.Text (com.unity.ugui): a label holding its string, font, size, style,
// alignment and colour. Nothing is drawn; the preferred size is measured by the stand-in's
// TextGenerator (an estimate from the characters and the font size), wrapped at the rect's width.
namespace UnityEngine.UI
{
    public class Text : MaskableGraphic, ILayoutElement
    {
        [SerializeField] private string m_Text = string.Empty;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private float m_LineSpacing = 1f;
        [SerializeField] private bool m_BestFit;
        [System.NonSerialized] private Font m_Font;
        [System.NonSerialized] private TextGenerator m_LayoutGenerator;

        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text)) return;
                    m_Text = "";
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                }
                else return;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// Write-only here, as are fontSize, fontStyle and alignment; Unity's have getters too.
        /// </summary>
        public Font font
        {
            set
            {
                if (m_Font == value) return;
                m_Font = value;
                SetAllDirty();
            }
        }

        public int fontSize
        {
            set
            {
                if (m_FontSize == value) return;
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public FontStyle fontStyle
        {
            set
            {
                if (m_FontStyle == value) return;
                m_FontStyle = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextAnchor alignment
        {
            set
            {
                if (m_Alignment == value) return;
                m_Alignment = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>
        /// Unity's setter skips an unchanged value and also marks the layout dirty; this one always
        /// marks only the vertices.
        /// </summary>
        internal bool supportRichText { set { m_RichText = value; SetVerticesDirty(); } }

        /// <summary>Pixels per layout unit: the canvas scale factor (1 without a canvas).</summary>
        public float pixelsPerUnit
        {
            get
            {
                // Unity returns the font's own size over fontSize for a non-dynamic font; here it
                // is always the canvas scale factor.
                var c = canvas;
                if (c == null) return 1f;
                return c.scaleFactor;
            }
        }

        public TextGenerator cachedTextGeneratorForLayout
        {
            get { return m_LayoutGenerator ?? (m_LayoutGenerator = new TextGenerator()); }
        }

        /// <summary>The settings a generator lays this text out with, for a box of the given extents.</summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            // Unity also sets colour, pivot, wrap and overflow modes and more; here those stay at
            // their defaults.
            var settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            settings.font = m_Font;
            settings.fontSize = m_FontSize;
            settings.fontStyle = m_FontStyle;
            settings.textAnchor = m_Alignment;
            settings.lineSpacing = m_LineSpacing;
            settings.richText = m_RichText;
            settings.scaleFactor = pixelsPerUnit;
            settings.resizeTextForBestFit = m_BestFit;
            return settings;
        }

        private string MeasuredText { get { return m_RichText ? StripTags(m_Text ?? "") : (m_Text ?? ""); } }

        /// <summary>Width of the longest line as the layout text generator measures it, in layout units.</summary>
        public virtual float preferredWidth
        {
            get
            {
                var settings = GetGenerationSettings(Vector2.zero);
                settings.scaleFactor = 1f;
                return cachedTextGeneratorForLayout.GetPreferredWidth(MeasuredText, settings);
            }
        }

        /// <summary>Lines (each paragraph wrapped at the rect's width) times the line height.</summary>
        public virtual float preferredHeight
        {
            get
            {
                var rt = rectTransform;
                float wrapWidth = rt != null ? rt.rect.width : 0f;
                var settings = GetGenerationSettings(Vector2.zero);
                settings.scaleFactor = 1f;
                int lines = 0;
                foreach (var paragraph in MeasuredText.Split('\n'))
                {
                    float w = cachedTextGeneratorForLayout.GetPreferredWidth(paragraph, settings);
                    // Unity's generator wraps at word breaks; here a paragraph just takes
                    // ceil(width / wrap width) lines, e.g. 250 wide in a 100-wide rect gives 3.
                    lines += wrapWidth > 0f && w > wrapWidth ? Mathf.CeilToInt(w / wrapWidth) : 1;
                }
                return Mathf.Max(1, lines) * m_FontSize * m_LineSpacing * 1.15f;
            }
        }

        public virtual void CalculateLayoutInputHorizontal() { }

        public virtual void CalculateLayoutInputVertical() { }

        public virtual float minWidth { get { return 0; } }

        public virtual float flexibleWidth { get { return -1; } }

        public virtual float minHeight { get { return 0; } }

        public virtual float flexibleHeight { get { return -1; } }

        public virtual int layoutPriority { get { return 0; } }

        private static string StripTags(string s)
        {
            if (s.IndexOf('<') < 0) return s;
            var sb = new System.Text.StringBuilder(s.Length);
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == '<')
                {
                    int close = s.IndexOf('>', i);
                    string tag = close > i ? s.Substring(i + 1, close - i - 1).TrimStart('/') : null;
                    if (tag != null && (tag.StartsWith("color") || tag.StartsWith("size") || tag == "b" || tag == "i" || tag.StartsWith("material")))
                    {
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(s[i]);
                i++;
            }
            return sb.ToString();
        }

        public override string ToString() { return text; }
    }
}
