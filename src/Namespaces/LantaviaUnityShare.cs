// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace LantaviaUnityShare.NetWorkRequest { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaUnityShare.Stairs { internal static class OwnNamespacePlaceholder { } }

namespace LantaviaUnityShare
{
    /// <summary>Imported with `using static` (DrawRoomScript.PinchAndTap.cs); nothing is taken from it.</summary>
    internal static class ConstantTool { }
}
