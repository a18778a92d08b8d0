// Stand-in for the namespaces of plug-ins that the program imports (`using X;`) but takes nothing from:
// A* Pathfinding, AVPro Video demos, Agora, Best HTTP, Capstones, DATracker, EasyTouch, Highlighting
// System, LightJson, LuaFramework, Luban, Mogoson CameraExtension, New UI Widgets, Odin Inspector,
// Ookii.Dialogs, Outline Effect (cakeslice), Poly Toolkit, Polybrush, RestSharp, SharpZipLib, UniGLTF,
// zFrame. Each exists holding only a placeholder, so that the imports resolve.
namespace Pathfinding { internal static class NamespacePlaceholder { } }
namespace AVProVideo { internal static class NamespacePlaceholder { } }
namespace AVProVideo.Demos { internal static class NamespacePlaceholder { } }
namespace Agora { internal static class NamespacePlaceholder { } }
namespace Agora.Util { internal static class NamespacePlaceholder { } }
namespace BestHTTP { internal static class NamespacePlaceholder { } }
namespace Capstones { internal static class NamespacePlaceholder { } }
namespace Capstones.UnityEditorEx { internal static class NamespacePlaceholder { } }
namespace Capstones.UnityEngineEx { internal static class NamespacePlaceholder { } }
namespace DATracker { internal static class NamespacePlaceholder { } }
namespace HedgehogTeam.EasyTouch { internal static class NamespacePlaceholder { } }
namespace HighlightingSystem { internal static class NamespacePlaceholder { } }
namespace LightJson { internal static class NamespacePlaceholder { } }
namespace LuaFramework { internal static class NamespacePlaceholder { } }
namespace Luban { internal static class NamespacePlaceholder { } }
namespace Mogoson { internal static class NamespacePlaceholder { } }
namespace Mogoson.CameraExtension { internal static class NamespacePlaceholder { } }
namespace UIWidgets { internal static class NamespacePlaceholder { } }
namespace Sirenix { internal static class NamespacePlaceholder { } }
namespace Sirenix.Utilities { internal static class NamespacePlaceholder { } }
namespace Ookii.Dialogs { internal static class NamespacePlaceholder { } }
namespace cakeslice { internal static class NamespacePlaceholder { } }
namespace PolyToolkit { internal static class NamespacePlaceholder { } }
namespace Polybrush { internal static class NamespacePlaceholder { } }
namespace RestSharp { internal static class NamespacePlaceholder { } }
namespace ICSharpCode.SharpZipLib { internal static class NamespacePlaceholder { } }
namespace ICSharpCode.SharpZipLib.GZip { internal static class NamespacePlaceholder { } }
namespace UniGLTF { internal static class NamespacePlaceholder { } }
namespace zFrame { internal static class NamespacePlaceholder { } }
namespace zFrame.UI { internal static class NamespacePlaceholder { } }
