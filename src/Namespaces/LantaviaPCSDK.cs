// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace LantaviaPCSDK { internal static class OwnNamespacePlaceholder { } }
