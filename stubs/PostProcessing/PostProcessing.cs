// Stand-in for Unity's Post Processing Stack v2 (UnityEngine.Rendering.PostProcessing): the camera's
// PostProcessLayer with its anti-aliasing mode and temporal anti-aliasing settings, and the
// PostProcessVolume component. They hold their settings; there is no renderer to apply them.
namespace UnityEngine.Rendering.PostProcessing
{
    /// <summary>The post-processing of one camera: which anti-aliasing it uses and its settings.</summary>
    public sealed class PostProcessLayer : MonoBehaviour
    {
        public enum Antialiasing
        {
            None,
            TemporalAntialiasing,
        }

        public Antialiasing antialiasingMode = Antialiasing.None;

        /// <summary>The settings used when antialiasingMode is TemporalAntialiasing.</summary>
        public TemporalAntialiasing temporalAntialiasing = new TemporalAntialiasing();
    }

    /// <summary>Temporal anti-aliasing settings (the package's defaults).</summary>
    [System.Serializable]
    public sealed class TemporalAntialiasing
    {
        /// <summary>How far the projection is jittered, 0.1 to 1: lower is sharper, higher less aliased.</summary>
        public float jitterSpread = 0.75f;

        /// <summary>How much the result is sharpened, 0 to 3.</summary>
        public float sharpness = 0.25f;
    }

    /// <summary>A volume of post-processing settings; enabled decides whether it applies.</summary>
    public sealed class PostProcessVolume : MonoBehaviour
    {
    }
}
