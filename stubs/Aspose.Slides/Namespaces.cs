// Stand-in for the namespaces of Aspose (Aspose.Slides.*, Aspose.Cells) that the program imports but
// takes nothing from: each exists, holding only a placeholder.
namespace Aspose { internal static class NamespacePlaceholder { } }
namespace Aspose.Cells { internal static class NamespacePlaceholder { } }
namespace Aspose.Slides.Charts { internal static class NamespacePlaceholder { } }
namespace Aspose.Slides.Diagram { internal static class NamespacePlaceholder { } }
namespace Aspose.Slides.Export { internal static class NamespacePlaceholder { } }
namespace Aspose.Slides.SmartArt { internal static class NamespacePlaceholder { } }
