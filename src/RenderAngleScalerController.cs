/// <summary>
/// The angle handle of the picture-render panels (RenderImagePanel's camera angle, the sun handles
/// of RenderImageLightSettingPanel). It is the handle RenderVideoAngleScalerController implements
/// for the video panel (setHanderPositionBySun, setHanderPositionByIdealPitchAngle), used here
/// as it is.
/// </summary>
public class RenderAngleScalerController : RenderVideoAngleScalerController
{
}
