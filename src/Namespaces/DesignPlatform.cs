// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace DesignPlatform.Controller { internal static class OwnNamespacePlaceholder { } }
namespace DesignPlatform.DesignPlatform { internal static class OwnNamespacePlaceholder { } }
namespace DesignPlatform.Utils { internal static class OwnNamespacePlaceholder { } }
