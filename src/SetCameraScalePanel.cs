/*
 * Lets the user zoom the scene with a slider and two step buttons. Slider changes only act while
 * the pointer is over the panel. In 2D they go to DrawRoomScript, and in 3D they set the 3D
 * camera's orthographic size and orbit distance. Leaving the panel ends the 2D scale change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 设置场景缩放面板
/// </summary>
public class SetCameraScalePanel : UIBase , IPointerEnterHandler, IPointerExitHandler
{
    private float currentValue;  // 缩放值
    private float minValue;      // 最小值
    private float maxValue;      // 最大值

    public Slider slider;

    public Button BiggerBtn;
    public Button SmallerBtn;
	// Use this for initialization
	public override void Init ()
    {
        base.Init();
        isclick = false;
        slider.onValueChanged.AddListener(delegate (float a) {
            // isclick is only true while the pointer is over the panel, so changes made from code,
            // such as in SetInitValue, do not move the camera.
            if(!isclick)
            {
                 
                return;
            }
            if (!ShareMethods.is3D)
            {
                DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScalebegin(slider.value);
            }
            else
            {
                // Orthographic size is 20 minus the slider value, never below 1: value 5 gives 15,
                // value 19.5 gives 1.
                GlobalObject.camera3D.GetComponent<Camera>().orthographicSize = 20 - slider.value > 1 ? 20 - slider.value : 1;
                // Distance shrinks as the slider grows, reaching 0 at maxValue.
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealDistance = maxValue - slider.value;
            }
        });
        BiggerBtn.onClick.AddListener(()=> 
        {
            // Steps of 0.5; the Slider clamps the result to its min and max.
            slider.value = slider.value + 0.5f;
        });
        SmallerBtn.onClick.AddListener(() => 
        {
            slider.value = slider.value - 0.5f;
        });
    }

    public void SetInitValue(float current, float min, float max)
    {
        this.currentValue = current;
        this.minValue = min;
        this.maxValue = max;
        // The limits are set before the value, so it is clamped against the new min and max.
        this.slider.minValue = min;
        this.slider.maxValue = max;
        this.slider.value = current;
    }
    bool isclick;
    public void OnPointerEnter(PointerEventData eventData)
    {
        isclick = true;
        
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isclick = false;
        DrawRoomScript.drawRoomScript.SlidersetCur2DDisplayScaleEnd();
    }
}
