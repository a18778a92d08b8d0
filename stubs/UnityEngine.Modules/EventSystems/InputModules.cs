// Stand-in for Unity's input modules and raycasters (com.unity.ugui): BaseInput, BaseInputModule,
// StandaloneInputModule, BaseRaycaster. The stand-in has no devices: input reaches the UI through the
// host calls in StandIn.UIPointer, so the modules only hold their configuration.
namespace UnityEngine.EventSystems
{
    /// <summary>Input reading for the input modules; an override replaces it (m_InputOverride).</summary>
    public class BaseInput : UIBehaviour
    {
        private Vector2 m_CompositionCursorPos;

        public virtual string compositionString { get { return string.Empty; } }

        /// <summary>Where the IME composition window goes (screen position); kept for the host to read.</summary>
        public virtual Vector2 compositionCursorPos
        {
            get { return m_CompositionCursorPos; }
            set { m_CompositionCursorPos = value; }
        }

        public virtual Vector2 mousePosition { get { return Input.mousePosition; } }
    }

    public abstract class BaseInputModule : UIBehaviour
    {
        private BaseInput m_DefaultInput;

        /// <summary>Replaces the module's input reading when set (the field name is Unity's; code sets it by reflection).</summary>
        [System.NonSerialized]
        protected BaseInput m_InputOverride;

        public BaseInput input
        {
            get
            {
                if (m_InputOverride != null) return m_InputOverride;
                if (m_DefaultInput == null)
                {
                    foreach (var c in GetComponents<BaseInput>())
                    {
                        if (c != null && c.GetType() == typeof(BaseInput)) { m_DefaultInput = c; break; }
                    }
                    if (m_DefaultInput == null) m_DefaultInput = gameObject.AddComponent<BaseInput>();
                }
                return m_DefaultInput;
            }
        }
    }

    public abstract class PointerInputModule : BaseInputModule
    {
    }

    public class StandaloneInputModule : PointerInputModule
    {
    }

    /// <summary>A raycaster names the camera that events on its objects are seen through.</summary>
    public abstract class BaseRaycaster : UIBehaviour
    {
        public abstract Camera eventCamera { get; }

        public virtual int sortOrderPriority { get { return int.MinValue; } }

        public virtual int renderOrderPriority { get { return int.MinValue; } }
    }
}
