// Stand-in for Unity namespaces that the program only imports (a `using` with nothing used from it):
// TextMesh Pro, Unity.Collections, Unity.Jobs, Unity.Localization, UnityEngine.Assertions,
// UnityEngine.DilateComponent, UnityEngine.Experimental(.Rendering), UnityEngine.Profiling,
// UnityEngine.ResourceManagement(.ResourceProviders), UnityEngine.Serialization, UnityEngine.UIElements.
// An empty namespace declaration does not make a namespace exist in C#, so each holds an internal marker type.
namespace TMPro { internal static class NamespaceMarker { } }
namespace Unity.Collections { internal static class NamespaceMarker { } }
namespace Unity.Collections.LowLevel { internal static class NamespaceMarker { } }
namespace Unity.Collections.LowLevel.Unsafe { internal static class NamespaceMarker { } }
namespace Unity.Jobs { internal static class NamespaceMarker { } }
namespace Unity.Localization { internal static class NamespaceMarker { } }
namespace UnityEngine.Assertions { internal static class NamespaceMarker { } }
namespace UnityEngine.DilateComponent { internal static class NamespaceMarker { } }
namespace UnityEngine.Experimental { internal static class NamespaceMarker { } }
namespace UnityEngine.Experimental.Rendering { internal static class NamespaceMarker { } }
namespace UnityEngine.Profiling { internal static class NamespaceMarker { } }
namespace UnityEngine.ResourceManagement { internal static class NamespaceMarker { } }
namespace UnityEngine.ResourceManagement.ResourceProviders { internal static class NamespaceMarker { } }
namespace UnityEngine.Serialization { internal static class NamespaceMarker { } }
namespace UnityEngine.UIElements { internal static class NamespaceMarker { } }
