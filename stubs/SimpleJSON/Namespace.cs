// Stand-in for SimpleJSON (namespace SimpleJSON): the program imports the namespace but uses none of its
// types (its JSON goes through Newtonsoft.Json), so it exists holding only a placeholder.
namespace SimpleJSON { internal static class NamespacePlaceholder { } }
