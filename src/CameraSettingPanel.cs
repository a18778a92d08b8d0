/*
 * Lets the user adjust the 3D camera's field of view, near clip distance and a distance value with
 * three sliders. Each change goes to CSencesController.fnSetCloudPerspective as a "type_value"
 * string. Open seeds the sliders from GlobalObject.camera3D (the distance comes from its local y
 * position) before it attaches the listeners, so the seeding sends nothing. The reset button sends
 * "3_0" and moves the sliders back to the stored defaults.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;

public class CameraSettingPanel : UIBase
{
    public Text fovText, clipText, disText;

    public Slider fovSlider, clipSlider, disSlider;

    public Button resetBtn;

    float fov = 60;
    float clip = 0.3f;
    float dis = 1.4f;

    public override void Init()
    {
        resetBtn.onClick.AddListener(() =>
        {
            CSencesController.Instance.fnSetCloudPerspective("3_0");
            ResetValue();
        });
        ResetValue();
    }

    public override void Open(string str)
    {
        base.Open(str);

        fovSlider.onValueChanged.RemoveAllListeners();
        clipSlider.onValueChanged.RemoveAllListeners();
        disSlider.onValueChanged.RemoveAllListeners();
        // The slider shows the camera's field of view scaled by 1.33333, so a camera value of 45
        // seeds the slider at about 60.
        fovSlider.value = GlobalObject.camera3D.fieldOfView * 1.33333f;
        // The minimum is set before the value so that a near clip as low as 0.1 is not clamped to
        // the slider's previous minimum.
        clipSlider.minValue = 0.1f;
        clipSlider.value = GlobalObject.camera3D.nearClipPlane;
        disSlider.value = GlobalObject.camera3D.gameObject.transform.localPosition.y;

        fovSlider.onValueChanged.AddListener((value) =>
        {
            int type = 0;
            string temp = string.Format("{0}_{1}",type, value);
            CSencesController.Instance.fnSetCloudPerspective(temp);
            fovText.text = string.Format("{0:F0}°", value);
        });

        clipSlider.onValueChanged.AddListener((value) =>
        {
            int type = 1;
            string temp = string.Format("{0}_{1}", type, value);
            CSencesController.Instance.fnSetCloudPerspective(temp);
            clipText.text = string.Format("{0:F1}m", value);
        });

        disSlider.onValueChanged.AddListener((value) =>
        {
            int type = 2;
            string temp = string.Format("{0}_{1}", type, value);
            CSencesController.Instance.fnSetCloudPerspective(temp);
            disText.text = string.Format("{0:F1}m", value);
        });
    }

    void ResetValue()
    {
        fovSlider.value = fov;
        clipSlider.value = clip;
        disSlider.value = dis;
    }
}
