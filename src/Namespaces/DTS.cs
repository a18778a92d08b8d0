// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace DTS.HPlanner_Main.Constant { internal static class OwnNamespacePlaceholder { } }
namespace DTS.HPlanner_Main.RoomDetail.SwitchSocket { internal static class OwnNamespacePlaceholder { } }
namespace DTS.HPlanner_Main.SceneController { internal static class OwnNamespacePlaceholder { } }
namespace DTS.HPlanner_Main.Utility { internal static class OwnNamespacePlaceholder { } }

namespace DTS.HPlanner_Main.Utility
{
    internal static class ConstantUtils
    {
        /// <summary>Named by an alias (`CT`, AccurateDrawShareMathods.cs) that nothing uses.</summary>
        internal static class DesignType { }
    }
}
