// Stand-in for UnityEngine.UI.CanvasScaler and GraphicRaycaster (com.unity.ugui). CanvasScaler sets its
// canvas's scaleFactor from the screen size as Unity's does (constant pixel size, scale with screen size
// by match/expand/shrink, constant physical size at 96 dpi), each frame and when its settings change.
// GraphicRaycaster names the camera a canvas's events are seen through.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Recomputes the canvas scaleFactor on enable, on every Update and after each setter, choosing
    /// the formula by scale mode; the properties only have setters here, unlike Unity's.
    /// </summary>
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public enum ScreenMatchMode { MatchWidthOrHeight = 0, Expand = 1, Shrink = 2 }

        internal enum Unit { Centimeters, Millimeters, Inches, Points, Picas }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        [SerializeField] internal float m_ScaleFactor = 1;
        [SerializeField] internal Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] internal ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [SerializeField] internal float m_MatchWidthOrHeight = 0;
        [SerializeField] internal Unit m_PhysicalUnit = Unit.Points;
        [SerializeField] internal float m_FallbackScreenDPI = 96;

        public ScaleMode uiScaleMode { set { m_UiScaleMode = value; Handle(); } }
        public float scaleFactor { set { m_ScaleFactor = Mathf.Max(0.01f, value); Handle(); } }
        public Vector2 referenceResolution
        {
            set
            {
                m_ReferenceResolution = value;
                const float k_MinimumResolution = 0.00001f;
                if (m_ReferenceResolution.x > -k_MinimumResolution && m_ReferenceResolution.x < k_MinimumResolution) m_ReferenceResolution.x = k_MinimumResolution * Mathf.Sign(m_ReferenceResolution.x);
                if (m_ReferenceResolution.y > -k_MinimumResolution && m_ReferenceResolution.y < k_MinimumResolution) m_ReferenceResolution.y = k_MinimumResolution * Mathf.Sign(m_ReferenceResolution.y);
                Handle();
            }
        }
        public ScreenMatchMode screenMatchMode { set { m_ScreenMatchMode = value; Handle(); } }
        public float matchWidthOrHeight { set { m_MatchWidthOrHeight = value; Handle(); } }

        protected virtual void OnEnable() { Handle(); }

        protected virtual void Update() { Handle(); }

        /// <summary>Works out the scale factor for the current screen and gives it to the canvas on this object.</summary>
        internal virtual void Handle()
        {
            if (gameObject == null) return;
            var canvas = GetComponent<Canvas>();
            // Unlike Unity, this stub does not require a root canvas, and it leaves world-space
            // canvases untouched instead of applying dynamic pixels per unit.
            if (canvas == null || canvas.renderMode == RenderMode.WorldSpace) return;
            float scale;
            switch (m_UiScaleMode)
            {
                case ScaleMode.ScaleWithScreenSize:
                    scale = ScaleWithScreenSize();
                    break;
                case ScaleMode.ConstantPhysicalSize:
                    scale = ConstantPhysicalSize();
                    break;
                default:
                    scale = m_ScaleFactor;
                    break;
            }
            // Unity also sets referencePixelsPerUnit here; this stub sets only scaleFactor.
            canvas.scaleFactor = scale;
        }

        private float ScaleWithScreenSize()
        {
            Vector2 screenSize = new Vector2(Screen.width, Screen.height);
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                default:
                    const float kLogBase = 2;
                    float logWidth = (float)System.Math.Log(screenSize.x / m_ReferenceResolution.x, kLogBase);
                    float logHeight = (float)System.Math.Log(screenSize.y / m_ReferenceResolution.y, kLogBase);
                    float logWeightedAverage = Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight);
                    return Mathf.Pow(kLogBase, logWeightedAverage);
            }
        }

        private float ConstantPhysicalSize()
        {
            // Unity uses Screen.dpi and falls back only when that is 0; this stub always uses the
            // fallback, so Points give 96 / 72 ≈ 1.33.
            float currentDpi = m_FallbackScreenDPI;
            float targetDPI = 1;
            switch (m_PhysicalUnit)
            {
                case Unit.Centimeters: targetDPI = 2.54f; break;
                case Unit.Millimeters: targetDPI = 25.4f; break;
                case Unit.Inches: targetDPI = 1; break;
                case Unit.Points: targetDPI = 72; break;
                case Unit.Picas: targetDPI = 6; break;
            }
            return currentDpi / targetDPI;
        }
    }

    public class GraphicRaycaster : BaseRaycaster
    {
        internal enum BlockingObjects { None = 0 }

        [SerializeField] private bool m_IgnoreReversedGraphics = true;
        [SerializeField] private BlockingObjects m_BlockingObjects = BlockingObjects.None;

        /// <summary>No camera for an overlay canvas (or a camera canvas without one); else the canvas's camera.</summary>
        public override Camera eventCamera
        {
            get
            {
                var canvas = GetComponent<Canvas>();
                if (canvas == null) return null;
                if (canvas.renderMode == RenderMode.ScreenSpaceOverlay || (canvas.renderMode == RenderMode.ScreenSpaceCamera && canvas.worldCamera == null))
                    return null;
                return canvas.worldCamera != null ? canvas.worldCamera : Camera.main;
            }
        }
    }
}
