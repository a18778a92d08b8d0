// Stand-in for UnityEngine.Rendering.BlendMode (the blend factors a material's shader is given, e.g.
// _SrcBlend/_DstBlend); values as Unity's.
namespace UnityEngine.Rendering
{
    public enum BlendMode
    {
        SrcAlpha = 5,
        OneMinusSrcAlpha = 10
    }
}
