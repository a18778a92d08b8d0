// Stand-in for Unity's input modules and raycasters (com.unity.ugui): BaseInput, BaseInputModule,
// StandaloneInputModule, BaseRaycaster. The stand-in has no devices: input reaches the UI through the
// host calls in StandIn.UIPointer, so the modules only hold their configuration.
namespace UnityEngine.EventSystems
{
    /// <summary>Input reading for the input modules; an override replaces it (m_InputOverride).</summary>
    public class BaseInput : UIBehaviour
    {
        private Vector2 m_CompositionCursorPos;

        /// <summary>Where the IME composition window goes (screen position); kept for the host to read.</summary>
        public virtual Vector2 compositionCursorPos
        {
            get { return m_CompositionCursorPos; }
            set { m_CompositionCursorPos = value; }
        }
    }

    public abstract class BaseInputModule : UIBehaviour
    {

        /// <summary>Replaces the module's input reading when set (the field name is Unity's; code sets it by reflection).</summary>
        [System.NonSerialized]
        protected BaseInput m_InputOverride;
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
    }
}
