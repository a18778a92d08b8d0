// Stand-in for Unity UI Extensions (namespace UnityEngine.UI.Extensions): the program imports the
// namespace but uses none of its types, so it exists holding only a placeholder.
namespace UnityEngine.UI.Extensions { internal static class NamespacePlaceholder { } }
