// Stand-ins for Unity plug-ins: namespace placeholder until the first plug-in lands.
namespace Plugins { }
