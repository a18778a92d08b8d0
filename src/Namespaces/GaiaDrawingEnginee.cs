// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace GaiaDrawingEnginee.EventData { internal static class OwnNamespacePlaceholder { } }
namespace GaiaDrawingEnginee.Room { internal static class OwnNamespacePlaceholder { } }

namespace GaiaDrawingEnginee
{
    /// <summary>Imported with `using static` (AccurateDrawShareMathods.MarksAndEnterDecoration.cs); nothing is taken from it.</summary>
    internal static class ActionResults { }
}
