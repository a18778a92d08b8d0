// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace Dilitech.CommonModel.DTO { internal static class OwnNamespacePlaceholder { } }
namespace Dilitech.Linov.Log { internal static class OwnNamespacePlaceholder { } }
namespace Dilitech.Net { internal static class OwnNamespacePlaceholder { } }
namespace Dilitech.Sence.Space { internal static class OwnNamespacePlaceholder { } }
namespace dilitech.api { internal static class OwnNamespacePlaceholder { } }
namespace dilitech.proto { internal static class OwnNamespacePlaceholder { } }
