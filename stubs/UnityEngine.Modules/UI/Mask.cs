// Stand-in for UnityEngine.UI.Mask (com.unity.ugui): its object's rectangle clips what its children show,
// and so where they catch the pointer (the UI raycast, StandIn.UIMouse, passes over a point outside it).
namespace UnityEngine.UI
{
    public class Mask : EventSystems.UIBehaviour
    {
    }
}
