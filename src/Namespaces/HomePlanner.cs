// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace HomePlanner { internal static class OwnNamespacePlaceholder { } }

namespace HomePlanner
{
    /// <summary>Imported with `using static` (AccurateDrawShareMathods.cs); nothing is taken from it.</summary>
    internal static class EditOperation { }
}
