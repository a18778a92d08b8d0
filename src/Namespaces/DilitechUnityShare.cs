// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace DilitechUnityShare.Achievement { internal static class OwnNamespacePlaceholder { } }
namespace DilitechUnityShare.Extensions { internal static class OwnNamespacePlaceholder { } }
namespace DilitechUnityShare.MountMethod { internal static class OwnNamespacePlaceholder { } }
namespace DilitechUnityShare.Reticule.Mount { internal static class OwnNamespacePlaceholder { } }
namespace DilitechUnityShare.Reticule.TrackingParameter { internal static class OwnNamespacePlaceholder { } }
namespace DilitechUnityShare.Tool { internal static class OwnNamespacePlaceholder { } }

namespace DilitechUnityShare.UI
{
    /// <summary>Named by an alias (CHouse3D.CloudRenderLinesAndSun.cs) that nothing uses.</summary>
    internal class UIController { }
}
