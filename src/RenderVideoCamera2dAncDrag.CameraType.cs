using UnityEngine;

/// <summary>Members of RenderVideoCamera2dAncDrag that other scripts use and that its file does not declare.</summary>
public partial class RenderVideoCamera2dAncDrag : MonoBehaviour
{
    /// <summary>Values of type (an int key frame kind): 0 start, 1 end, 2 a point on the curve between.</summary>
    public static class CameraType
    {
        public const int curveIndex = 2;
    }
}
