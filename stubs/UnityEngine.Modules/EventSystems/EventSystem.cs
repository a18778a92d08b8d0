// Stand-in for UnityEngine.EventSystems.EventSystem (com.unity.ugui): the current event system, the
// selected GameObject (Select/Deselect events), and what the pointer is over. No renderer means no
// real raycast: the pointer is over what the host or a test says (StandIn.UIPointer.Over / OverUI).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> s_Systems = new List<EventSystem>();
        private static EventSystem s_Current;

        private GameObject m_CurrentSelected;
        private bool m_SelectionGuard;
        private BaseEventData m_DummyData;

        /// <summary>
        /// The event system of the running scene. A scene always holds one; when the host built none,
        /// the first use makes one (with a StandaloneInputModule) as the scene's would be.
        /// </summary>
        public static EventSystem current
        {
            get
            {
                if (s_Current != null) return s_Current;
                s_Systems.RemoveAll(s => s == null);
                foreach (var s in s_Systems)
                {
                    if (s.isActiveAndEnabled) { s_Current = s; return s; }
                }
                var go = new GameObject("EventSystem");
                s_Current = go.AddComponent<EventSystem>();
                go.AddComponent<StandaloneInputModule>();
                return s_Current;
            }
        }

        internal static void ResetState()
        {
            s_Current = null;
            s_Systems.Clear();
        }

        public EventSystem()
        {
            s_Systems.Add(this);
        }

        /// <summary>The input module on this event system's GameObject (the scene's StandaloneInputModule).</summary>
        public BaseInputModule currentInputModule
        {
            get { return gameObject == null ? null : GetComponent<BaseInputModule>(); }
        }

        public GameObject currentSelectedGameObject { get { return m_CurrentSelected; } }

        internal bool alreadySelecting { get { return m_SelectionGuard; } }

        private BaseEventData baseEventDataCache
        {
            get { return m_DummyData ?? (m_DummyData = new BaseEventData(this)); }
        }

        /// <summary>Selects the object: the old selection gets OnDeselect, the new one OnSelect.</summary>
        internal void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            if (m_SelectionGuard)
            {
                Debug.LogError("Attempting to select " + selected + "while already selecting an object.");
                return;
            }
            m_SelectionGuard = true;
            try
            {
                if (selected == m_CurrentSelected) return;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.deselectHandler);
                m_CurrentSelected = selected;
                ExecuteEvents.Execute(m_CurrentSelected, pointer, ExecuteEvents.selectHandler);
            }
            finally
            {
                m_SelectionGuard = false;
            }
        }

        internal void SetSelectedGameObject(GameObject selected)
        {
            SetSelectedGameObject(selected, baseEventDataCache);
        }

        /// <summary>The objects under the pointer, topmost first (what the host says the pointer is over).</summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var over = StandIn.UIPointer.Over;
            if (over == null || !over.activeInHierarchy) return;
            var result = new RaycastResult
            {
                gameObject = over,
                module = over.GetComponentInParent<BaseRaycaster>(),
                distance = 0f,
                index = 0,
                depth = 0,
                screenPosition = eventData != null ? eventData.position : Vector2.zero,
                worldPosition = over.transform.position,
                worldNormal = Vector3.forward,
            };
            raycastResults.Add(result);
        }

        /// <summary>
        /// Whether the pointer is over a UI object: false unless the host says it is. A click that began
        /// on UI is over UI for the frame of its release, also when the click hid the object (as the input
        /// module's entered object stays until its next raycast).
        /// </summary>
        public bool IsPointerOverGameObject()
        {
            return IsPointerOverGameObject(-1);
        }

        public bool IsPointerOverGameObject(int pointerId)
        {
            if (StandIn.UIPointer.OverUI) return true;
            var over = StandIn.UIPointer.Over;
            return over != null && (over.activeInHierarchy || Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1) || Input.GetMouseButtonUp(2));
        }

        public override string ToString()
        {
            return "<b>Selected:</b>" + currentSelectedGameObject;
        }
    }
}
