// Stand-in for UnityEngine.UI.Slider (com.unity.ugui): a value clamped to [minValue, maxValue] (rounded
// with wholeNumbers) raising onValueChanged when it changes; a press or drag on the slider sets the
// value from the pointer's place along the slider's rect.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Slider : Selectable, IDragHandler, IInitializePotentialDragHandler
    {
        /// <summary>
        /// Unity's Direction is public and also has BottomToTop; here TopToBottom is the only
        /// vertical direction.
        /// </summary>
        internal enum Direction { LeftToRight, RightToLeft, TopToBottom }

        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        [NonSerialized] private RectTransform m_FillRect;
        [NonSerialized] private RectTransform m_HandleRect;
        [SerializeField] private Direction m_Direction = Direction.LeftToRight;
        [SerializeField] private float m_MinValue = 0;
        [SerializeField] private float m_MaxValue = 1;
        [SerializeField] private bool m_WholeNumbers = false;
        [SerializeField] internal float m_Value;
        [NonSerialized] private SliderEvent m_OnValueChanged = new SliderEvent();

        internal RectTransform fillRect { get { return m_FillRect; } set { m_FillRect = value; UpdateVisuals(); } }

        internal RectTransform handleRect { get { return m_HandleRect; } set { m_HandleRect = value; UpdateVisuals(); } }

        public float minValue
        {
            get { return m_MinValue; }
            set
            {
                if (m_MinValue == value) return;
                m_MinValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        public float maxValue
        {
            get { return m_MaxValue; }
            set
            {
                if (m_MaxValue == value) return;
                m_MaxValue = value;
                Set(m_Value);
                UpdateVisuals();
            }
        }

        /// <summary>
        /// Read-only here; Unity's wholeNumbers is public and has a setter that re-clamps the
        /// value.
        /// </summary>
        internal bool wholeNumbers
        {
            get { return m_WholeNumbers; }
        }

        public virtual float value
        {
            get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; }
            set { Set(value); }
        }

        public float normalizedValue
        {
            internal get
            {
                if (Mathf.Approximately(minValue, maxValue)) return 0;
                return Mathf.Clamp01((value - minValue) / (maxValue - minValue));
            }
            set { this.value = Mathf.Lerp(minValue, maxValue, value); }
        }

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } }

        private float ClampValue(float input)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers) newValue = Mathf.Round(newValue);
            return newValue;
        }

        internal virtual void Set(float input, bool sendCallback = true)
        {
            float newValue = ClampValue(input);
            if (m_Value == newValue) return;
            m_Value = newValue;
            UpdateVisuals();
            if (sendCallback) m_OnValueChanged.Invoke(newValue);
        }

        private int axis { get { return (m_Direction == Direction.LeftToRight || m_Direction == Direction.RightToLeft) ? 0 : 1; } }

        private bool reverseValue { get { return m_Direction == Direction.RightToLeft || m_Direction == Direction.TopToBottom; } }

        /// <summary>Places the fill's and the handle's anchors at the normalized value, as Unity does.</summary>
        private void UpdateVisuals()
        {
            float n = reverseValue ? 1f - normalizedValue : normalizedValue;
            if (m_FillRect != null)
            {
                Vector2 anchorMin = Vector2.zero, anchorMax = Vector2.one;
                if (reverseValue) anchorMin[axis] = 1 - normalizedValue; else anchorMax[axis] = normalizedValue;
                m_FillRect.anchorMin = anchorMin;
                m_FillRect.anchorMax = anchorMax;
            }
            if (m_HandleRect != null)
            {
                Vector2 anchorMin = Vector2.zero, anchorMax = Vector2.one;
                anchorMin[axis] = anchorMax[axis] = n;
                m_HandleRect.anchorMin = anchorMin;
                m_HandleRect.anchorMax = anchorMax;
            }
        }

        private bool MayDrag(PointerEventData eventData)
        {
            return IsActive() && IsInteractable() && eventData.button == PointerEventData.InputButton.Left;
        }

        /// <summary>Sets the value from the pointer's position along the slider's rect.</summary>
        private void UpdateDrag(PointerEventData eventData, Camera cam)
        {
            // The pointer is mapped onto the slider's own rect; Unity maps it onto the parent of
            // the handle, or of the fill when there is no handle.
            RectTransform clickRect = transform as RectTransform;
            if (clickRect == null) return;
            Vector2 localCursor;
            if (!RectTransformUtility.ScreenPointToLocalPointInRectangle(clickRect, eventData.position, cam, out localCursor)) return;
            Rect r = clickRect.rect;
            float size = axis == 0 ? r.width : r.height;
            if (size <= 0f) return;
            float pos = axis == 0 ? localCursor.x - r.x : localCursor.y - r.y;
            float val = Mathf.Clamp01(pos / size);
            normalizedValue = reverseValue ? 1f - val : val;
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            base.OnPointerDown(eventData);
            // Unlike Unity, a press that lands on the handle also jumps the value to the pointer,
            // as no offset from the handle is kept for the drag.
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!MayDrag(eventData)) return;
            UpdateDrag(eventData, eventData.pressEventCamera);
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData)
        {
            eventData.useDragThreshold = false;
        }
    }
}
