// Stand-in for UnityEngine.UI.Selectable and ColorBlock (com.unity.ugui): the base of the interactive
// controls. It keeps interactable, the colour tints and the pointer/selection state, and selects its
// object on pointer down. Tints are not drawn (no renderer); the target graphic's colour is left as set.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [System.Serializable]
    public struct ColorBlock : System.IEquatable<ColorBlock>
    {
        [SerializeField] private Color m_NormalColor;
        [SerializeField] private Color m_HighlightedColor;
        [SerializeField] private Color m_PressedColor;
        [SerializeField] private Color m_SelectedColor;
        [SerializeField] private Color m_DisabledColor;
        [SerializeField] private float m_ColorMultiplier;
        [SerializeField] private float m_FadeDuration;

        public Color normalColor { internal get { return m_NormalColor; } set { m_NormalColor = value; } }
        public Color highlightedColor { internal get { return m_HighlightedColor; } set { m_HighlightedColor = value; } }
        public Color pressedColor { internal get { return m_PressedColor; } set { m_PressedColor = value; } }
        internal Color selectedColor { get { return m_SelectedColor; } }
        internal Color disabledColor { get { return m_DisabledColor; } }
        public float colorMultiplier { internal get { return m_ColorMultiplier; } set { m_ColorMultiplier = value; } }
        internal float fadeDuration { get { return m_FadeDuration; } }

        internal static ColorBlock defaultColorBlock
        {
            get
            {
                var c = new ColorBlock();
                c.m_NormalColor = new Color32(255, 255, 255, 255);
                c.m_HighlightedColor = new Color32(245, 245, 245, 255);
                c.m_PressedColor = new Color32(200, 200, 200, 255);
                c.m_SelectedColor = new Color32(245, 245, 245, 255);
                c.m_DisabledColor = new Color32(200, 200, 200, 128);
                c.m_ColorMultiplier = 1f;
                c.m_FadeDuration = 0.1f;
                return c;
            }
        }

        public bool Equals(ColorBlock other)
        {
            return normalColor == other.normalColor && highlightedColor == other.highlightedColor && pressedColor == other.pressedColor
                && selectedColor == other.selectedColor && disabledColor == other.disabledColor
                && colorMultiplier == other.colorMultiplier && fadeDuration == other.fadeDuration;
        }

        public override bool Equals(object obj) { return obj is ColorBlock && Equals((ColorBlock)obj); }

        public override int GetHashCode() { return normalColor.GetHashCode() ^ pressedColor.GetHashCode(); }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler, ISelectHandler, IDeselectHandler
    {
        internal enum Transition { None, ColorTint }

        [SerializeField] private Transition m_Transition = Transition.ColorTint;
        [SerializeField] private ColorBlock m_Colors = ColorBlock.defaultColorBlock;
        [SerializeField] private bool m_Interactable = true;
        [System.NonSerialized] private Graphic m_TargetGraphic;

        private bool isPointerInside { get; set; }
        private bool isPointerDown { get; set; }
        private bool hasSelection { get; set; }

        public ColorBlock colors { get { return m_Colors; } set { m_Colors = value; } }

        /// <summary>The graphic the tints apply to: set, or else the Graphic on this object (as the editor sets it).</summary>
        internal Graphic targetGraphic
        {
            get
            {
                if (m_TargetGraphic == null && gameObject != null) m_TargetGraphic = GetComponent<Graphic>();
                return m_TargetGraphic;
            }
            set { m_TargetGraphic = value; }
        }

        /// <summary>The target graphic as an Image; an object made by the editor's menu has one, so one is added when missing.</summary>
        public Image image
        {
            get
            {
                var img = targetGraphic as Image;
                // Unity's image getter only casts the target graphic to Image and never adds a
                // component, so there it gives null when no Image is set.
                if (img == null && gameObject != null && GetComponent<Graphic>() == null)
                {
                    img = gameObject.AddComponent<Image>();
                    m_TargetGraphic = img;
                }
                return img;
            }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set
            {
                if (m_Interactable == value) return;
                m_Interactable = value;
                if (!m_Interactable && EventSystem.current != null && EventSystem.current.currentSelectedGameObject == gameObject)
                    EventSystem.current.SetSelectedGameObject(null);
            }
        }

        /// <summary>Interactable, and no CanvasGroup above forbids interaction.</summary>
        internal virtual bool IsInteractable()
        {
            if (!m_Interactable) return false;
            if (transform == null) return true;
            // This stub checks every CanvasGroup up to the root, whereas Unity stops climbing at a
            // group whose ignoreParentGroups is set, so groups above that one do not block
            // interaction there.
            for (var t = transform; t != null; t = t.parent)
            {
                foreach (var g in t.GetComponents<CanvasGroup>())
                {
                    if (g.enabled && !g.interactable) return false;
                }
            }
            return true;
        }

        /// <summary>Makes this the event system's selected object.</summary>
        public virtual void Select()
        {
            var es = EventSystem.current;
            if (es == null || es.alreadySelecting) return;
            es.SetSelectedGameObject(gameObject);
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            // This stub selects the object whatever the navigation mode, whereas Unity skips the
            // selection when the navigation mode is None.
            if (IsInteractable() && EventSystem.current != null)
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            isPointerDown = true;
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            isPointerDown = false;
        }

        public virtual void OnPointerEnter(PointerEventData eventData) { isPointerInside = true; }

        public virtual void OnPointerExit(PointerEventData eventData) { isPointerInside = false; }

        public virtual void OnSelect(BaseEventData eventData) { hasSelection = true; }

        public virtual void OnDeselect(BaseEventData eventData) { hasSelection = false; }

        /// <summary>Builds a child holding a component of type T, as the editor's default control has (used for parts left unset).</summary>
        internal T MakePart<T>(string name) where T : Component
        {
            var go = new GameObject(name);
            go.AddComponent<RectTransform>();
            go.transform.SetParent(transform, false);
            return go.GetComponent<T>() ?? go.AddComponent<T>();
        }
    }
}
