// Stand-in for the Unity engine: namespace placeholder until the core lands.
namespace UnityEngine { }
