// Stand-in for Unity modules: namespace placeholder until the first module lands.
namespace UnityEngine.UI { }
