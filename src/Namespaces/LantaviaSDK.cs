// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace LantaviaSDK.CloudRender.Net.Dto.Response.Video { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.CommandFramework.Command { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.CommandFramework.Scene { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.CommandFramework.View { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.ImageAndVideoController { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.MyDebug { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.MyEvent { internal static class OwnNamespacePlaceholder { } }
namespace LantaviaSDK.U3DMobile { internal static class OwnNamespacePlaceholder { } }
