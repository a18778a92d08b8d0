// Stand-in for UnityEngine.EventSystems.UIBehaviour (com.unity.ugui): the base of every UI component.
// The stand-in's UI components keep no per-frame lifecycle of their own (the program's subclasses
// may declare Awake/OnEnable/Update freely); IsActive answers like Unity's.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>True when the component is enabled and its GameObject active in the hierarchy.</summary>
        internal virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
