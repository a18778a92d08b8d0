// Namespaces of the program and its maker that src/ imports (`using`), of which nothing is
// used: each exists holding one placeholder, so that the imports resolve.
namespace UI.AppHomePage { internal static class OwnNamespacePlaceholder { } }
namespace UI.HomePage { internal static class OwnNamespacePlaceholder { } }
namespace UI.MyCompany.Reminder.ReminderItem { internal static class OwnNamespacePlaceholder { } }
namespace UI.SimpleHomePage { internal static class OwnNamespacePlaceholder { } }
