// Stand-in for Unity's UnityEngine.EventSystems event data (com.unity.ugui): BaseEventData,
// PointerEventData and RaycastResult, as ExecuteEvents hands them to the handlers. Filled by the
// stand-in's host calls (StandIn.UIPointer) in place of a real input module.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public abstract class AbstractEventData
    {
    }

    /// <summary>
    /// Unity's BaseEventData has a public constructor and also offers used, Use, Reset,
    /// currentInputModule and selectedObject. This stub has an internal constructor and none of
    /// those members.
    /// </summary>
    public class BaseEventData : AbstractEventData
    {
        private readonly EventSystem m_EventSystem;

        internal BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
    }

    public class PointerEventData : BaseEventData
    {
        /// <summary>
        /// Unity's enum also has Middle = 2; this stub stops at Right.
        /// </summary>
        public enum InputButton { Left = 0, Right = 1 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            eligibleForClick = false;
            pointerId = -1;
            position = Vector2.zero;
            delta = Vector2.zero;
            pressPosition = Vector2.zero;
            clickTime = 0f;
            clickCount = 0;
            scrollDelta = Vector2.zero;
            useDragThreshold = true;
            dragging = false;
            button = InputButton.Left;
        }

        /// <summary>
        /// Unity's versions of most of these members are public. Here all but pointerEnter,
        /// pointerId, position, button and pressEventCamera are internal, and the setters of
        /// pointerEnter, pointerId and button are internal too.
        /// </summary>
        public GameObject pointerEnter { get; internal set; }
        internal GameObject lastPress { get; private set; }
        internal GameObject rawPointerPress { get; set; }
        internal GameObject pointerDrag { get; set; }
        internal RaycastResult pointerCurrentRaycast { get; set; }
        internal RaycastResult pointerPressRaycast { get; set; }
        internal List<GameObject> hovered = new List<GameObject>();
        internal bool eligibleForClick { get; set; }
        /// <summary>-1 for the left mouse button (Unity's mouse pointer ids: -1, -2, -3), touch ids from 0.</summary>
        public int pointerId { get; internal set; }
        public Vector2 position { get; set; }
        internal Vector2 delta { get; set; }
        internal Vector2 pressPosition { get; set; }
        internal float clickTime { get; set; }
        internal int clickCount { get; set; }
        internal Vector2 scrollDelta { get; set; }
        internal bool useDragThreshold { get; set; }
        internal bool dragging { get; set; }
        public InputButton button { get; internal set; }

        public Camera pressEventCamera
        {
            get { return pointerPressRaycast.module == null ? null : pointerPressRaycast.module.eventCamera; }
        }

        internal GameObject pointerPress
        {
            get { return m_PointerPress; }
            set
            {
                if (m_PointerPress == value) return;
                lastPress = m_PointerPress;
                m_PointerPress = value;
            }
        }
        private GameObject m_PointerPress;

        public override string ToString()
        {
            return "<b>Position</b>: " + position + "\n<b>delta</b>: " + delta + "\n<b>eligibleForClick</b>: " + eligibleForClick
                + "\n<b>pointerEnter</b>: " + pointerEnter + "\n<b>pointerPress</b>: " + pointerPress
                + "\n<b>pointerDrag</b>: " + pointerDrag + "\n<b>Use Drag Threshold</b>: " + useDragThreshold;
        }
    }

    public struct RaycastResult
    {
        private GameObject m_GameObject;

        public GameObject gameObject { get { return m_GameObject; } internal set { m_GameObject = value; } }
        internal BaseRaycaster module;
        internal float distance;
        internal float index;
        internal int depth;
        internal Vector3 worldPosition;
        internal Vector3 worldNormal;
        internal Vector2 screenPosition;

        internal bool isValid { get { return module != null && gameObject != null; } }

        public override string ToString()
        {
            if (!isValid) return "";
            return "Name: " + gameObject + "\nmodule: " + module + "\ndistance: " + distance + "\nindex: " + index + "\ndepth: " + depth;
        }
    }
}
