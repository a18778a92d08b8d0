// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace Game.Account { internal static class OwnNamespacePlaceholder { } }
namespace Game.EnableCoinCost { internal static class OwnNamespacePlaceholder { } }
namespace Game.EventTracking { internal static class OwnNamespacePlaceholder { } }
namespace Game.Inventory { internal static class OwnNamespacePlaceholder { } }
namespace Game.New { internal static class OwnNamespacePlaceholder { } }
namespace Game.ProductCatalog { internal static class OwnNamespacePlaceholder { } }
namespace Game.ProductDesign { internal static class OwnNamespacePlaceholder { } }
namespace Game.Run { internal static class OwnNamespacePlaceholder { } }
namespace Game.ToolBarCharacter { internal static class OwnNamespacePlaceholder { } }
