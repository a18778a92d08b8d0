// Stand-in for UnityEngine.UI.ScrollRect (com.unity.ugui): moves its content inside the viewport on
// drag and scroll (within the content's bounds when clamped; elastic content is put back in bounds at
// the end of a drag, there being no animation) and through normalizedPosition; raises onValueChanged
// with the normalized position when the content moves. Geometry assumes the content is a child of the
// viewport (the editor's Scroll View layout).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IEndDragHandler, IDragHandler, IScrollHandler
    {
        internal enum MovementType { Unrestricted, Elastic, Clamped }

        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [NonSerialized] private RectTransform m_Content;
        [NonSerialized] private RectTransform m_Viewport;
        [SerializeField] private bool m_Horizontal = true;
        [SerializeField] private bool m_Vertical = true;
        [SerializeField] private MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] private float m_Elasticity = 0.1f;
        /// <summary>
        /// Inertia, deceleration rate and elasticity are stored here but never read, so content
        /// stops the moment a drag ends; Unity keeps the content moving after release with this
        /// decaying velocity and eases elastic content back over time.
        /// </summary>
        [SerializeField] private bool m_Inertia = true;
        [SerializeField] private float m_DecelerationRate = 0.135f;
        [SerializeField] private float m_ScrollSensitivity = 1.0f;
        [NonSerialized] private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        [NonSerialized] private Vector2 m_PointerStartLocalCursor = Vector2.zero;
        [NonSerialized] private Vector2 m_ContentStartPosition = Vector2.zero;
        [NonSerialized] private Vector2 m_Velocity;
        [NonSerialized] private bool m_Dragging;

        public RectTransform content { internal get { return m_Content; } set { m_Content = value; } }

        internal bool horizontal { get { return m_Horizontal; } }

        public bool vertical { internal get { return m_Vertical; } set { m_Vertical = value; } }

        internal RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }

        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } }

        internal RectTransform viewRect
        {
            get
            {
                if (m_Viewport != null) return m_Viewport;
                return transform as RectTransform;
            }
        }

        // Bounds of the view and of the content, in the view's local space.
        private void GetBounds(out Vector2 viewMin, out Vector2 viewMax, out Vector2 contentMin, out Vector2 contentMax)
        {
            Rect vr = viewRect != null ? viewRect.rect : new Rect(0, 0, 0, 0);
            viewMin = vr.min;
            viewMax = vr.max;
            if (m_Content == null)
            {
                contentMin = viewMin;
                contentMax = viewMax;
                return;
            }
            Rect cr = m_Content.rect;
            Vector3 p = m_Content.localPosition;
            Vector3 s = m_Content.localScale;
            if (viewRect != null && m_Content.parent != viewRect)
            {
                // content elsewhere in the hierarchy: go through world space
                p = viewRect.InverseTransformPoint(m_Content.position);
            }
            contentMin = new Vector2(p.x + cr.xMin * s.x, p.y + cr.yMin * s.y);
            contentMax = new Vector2(p.x + cr.xMax * s.x, p.y + cr.yMax * s.y);
            // content smaller than the view behaves as if it were as large, kept at its pivot
            Vector2 size = contentMax - contentMin;
            Vector2 viewSize = viewMax - viewMin;
            Vector2 pivot = m_Content.pivot;
            if (size.x < viewSize.x)
            {
                float diff = viewSize.x - size.x;
                contentMin.x -= diff * pivot.x;
                contentMax.x += diff * (1 - pivot.x);
            }
            if (size.y < viewSize.y)
            {
                float diff = viewSize.y - size.y;
                contentMin.y -= diff * pivot.y;
                contentMax.y += diff * (1 - pivot.y);
            }
        }

        private static float Axis(Vector2 v, int axis) { return axis == 0 ? v.x : v.y; }

        internal Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
        }

        internal float horizontalNormalizedPosition
        {
            get { return GetNormalizedPosition(0); }
        }

        internal float verticalNormalizedPosition
        {
            get { return GetNormalizedPosition(1); }
        }

        private float GetNormalizedPosition(int axis)
        {
            Vector2 viewMin, viewMax, contentMin, contentMax;
            GetBounds(out viewMin, out viewMax, out contentMin, out contentMax);
            float contentSize = Axis(contentMax - contentMin, axis), viewSize = Axis(viewMax - viewMin, axis);
            if (contentSize <= viewSize || Mathf.Approximately(contentSize, viewSize))
                return Axis(viewMin, axis) > Axis(contentMin, axis) ? 1 : 0;
            return (Axis(viewMin, axis) - Axis(contentMin, axis)) / (contentSize - viewSize);
        }

        /// <summary>Moves the content (only along enabled axes) and raises onValueChanged when it moved.</summary>
        internal virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (m_Content == null) return;
            Vector2 old = m_Content.anchoredPosition;
            if (!m_Horizontal) position.x = old.x;
            if (!m_Vertical) position.y = old.y;
            if (position == old) return;
            m_Content.anchoredPosition = position;
            // This stub raises onValueChanged at once on each move, whereas Unity raises it later
            // in LateUpdate, and only when the bounds or position changed since the previous
            // frame.
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>How far the content must move (for a pending move by delta) to stay over the view.</summary>
        private Vector2 CalculateOffset(Vector2 delta)
        {
            Vector2 offset = Vector2.zero;
            if (m_MovementType == MovementType.Unrestricted) return offset;
            Vector2 viewMin, viewMax, contentMin, contentMax;
            GetBounds(out viewMin, out viewMax, out contentMin, out contentMax);
            Vector2 min = contentMin, max = contentMax;
            if (m_Horizontal)
            {
                min.x += delta.x; max.x += delta.x;
                if (min.x > viewMin.x) offset.x = viewMin.x - min.x;
                else if (max.x < viewMax.x) offset.x = viewMax.x - max.x;
            }
            if (m_Vertical)
            {
                min.y += delta.y; max.y += delta.y;
                if (max.y < viewMax.y) offset.y = viewMax.y - max.y;
                else if (min.y > viewMin.y) offset.y = viewMin.y - min.y;
            }
            return offset;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Velocity = Vector2.zero;
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            m_PointerStartLocalCursor = Vector2.zero;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out m_PointerStartLocalCursor);
            m_ContentStartPosition = m_Content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
            if (m_Content != null && m_MovementType == MovementType.Elastic)
            {
                Vector2 offset = CalculateOffset(Vector2.zero);
                if (offset != Vector2.zero) SetContentAnchoredPosition(m_Content.anchoredPosition + offset);
            }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || m_Content == null) return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(viewRect, eventData.position, eventData.pressEventCamera, out localCursor)) return;
            Vector2 pointerDelta = localCursor - m_PointerStartLocalCursor;
            Vector2 position = m_ContentStartPosition + pointerDelta;
            // During a drag, elastic content follows the pointer one-to-one past its bounds in
            // this stub, whereas Unity pulls it back towards the bounds by a rubber-band amount
            // that grows with the overshoot.
            if (m_MovementType == MovementType.Clamped)
                position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }

        public virtual void OnScroll(PointerEventData data)
        {
            if (!IsActive() || m_Content == null) return;
            Vector2 delta = data.scrollDelta;
            // Down is positive for scroll events, while in the UI system up is positive.
            delta.y *= -1;
            if (vertical && !horizontal)
            {
                if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y)) delta.y = delta.x;
                delta.x = 0;
            }
            if (horizontal && !vertical)
            {
                if (Mathf.Abs(delta.y) > Mathf.Abs(delta.x)) delta.x = delta.y;
                delta.y = 0;
            }
            Vector2 position = m_Content.anchoredPosition;
            position += delta * m_ScrollSensitivity;
            // This stub clamps elastic content at once on scroll, whereas Unity clamps here only
            // for Clamped and lets elastic content overshoot and ease back later.
            if (m_MovementType != MovementType.Unrestricted)
                position += CalculateOffset(position - m_Content.anchoredPosition);
            SetContentAnchoredPosition(position);
        }
    }
}
