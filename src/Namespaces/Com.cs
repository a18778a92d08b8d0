// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace Com.Dilitech.Share { internal static class OwnNamespacePlaceholder { } }
namespace com.dy.homestyler.proto.Common { internal static class OwnNamespacePlaceholder { } }
namespace com.dy.homestyler.proto.Message { internal static class OwnNamespacePlaceholder { } }
