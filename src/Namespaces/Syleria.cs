// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace Syleria.Welvatra.Tool.GifPPM { internal static class OwnNamespacePlaceholder { } }
namespace Syleria.Welvatra.Tools { internal static class OwnNamespacePlaceholder { } }

namespace Syleria.Welvatra.Tools
{
    /// <summary>Imported with `using static` (UnityToPC.cs); nothing is taken from it.</summary>
    internal static class Tools { }
}
