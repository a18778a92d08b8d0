/*
 * Edits the sun settings. Open parses the given JSON and sets the on/off switch, the brightness
 * and outdoor-view toggles and the height field. Confirming checks the height, fills a clone of
 * the parsed SunDto with the panel's values and sends it to fnChangeSun. The toggle groups report
 * their choice through the toggle names, which are read as integers into lightIndex and
 * outDoorIndex.
 */
using Newtonsoft.Json;
using UnityEngine.UI;

public class ClickSunPanel : UIBase
{
    public Button sureBtn, sunStateBtn;
    public Slider sunStateSlider;
    public ToggleGroup lightGroup, outDoorGroup;
    public InputField disInput;


    Toggle[] lightToggle;
    Toggle[] outDoorToggle;

    int lightIndex, outDoorIndex;

    bool sunState;
    /// <summary>
    /// Setting the state also moves the slider to 1 for on and 0 for off, so the button and
    /// SetState keep the two in step.
    /// </summary>
    public bool SunState
    {
        get { return sunState; }
        set
        {
            sunState = value;
            sunStateSlider.value = value ? 1 : 0;
        }
    }



    public override void Init()
    {
        sureBtn.onClick.AddListener(() =>
        {
            // A height outside 10 to 1000000000 stops the confirm and leaves the panel open.
            if (!ZFTools.JudgeInput(disInput, 10, 1000000000, "离地高"))
            {
                return;
            }
            SunDto dto = SType.Clone();
            dto.isOpen = SunState;
            dto.status = lightIndex;
            dto.marginFloor = float.Parse(disInput.text);
            dto.waiJing = outDoorIndex;
            string Value = JsonConvert.SerializeObject(dto);
            CUserInterface.userInterface.fnChangeSun(Value);
            // the light setting's sun toggle, whose state its AccomplishBtn writes back to the sun, shows the new one
            UIBaseManger.GetWindow<RenderImageLightSettingPanel>().SunApplyTog.isOn = SunState;
            Close();
        });

        sunStateBtn.onClick.AddListener(() =>
        {
            SunState = !SunState;
        });


        // Passing true includes inactive toggles, so the arrays hold every toggle under these
        // children.
        lightToggle = transform.Find("center/brightToggle").GetComponentsInChildren<Toggle>(true);
        foreach (Toggle item in lightToggle)
        {
            item.onValueChanged.AddListener(LightToggleEvent);
        }
        outDoorToggle = transform.Find("center/OutDoorGroup").GetComponentsInChildren<Toggle>(true);
        foreach (var item in outDoorToggle)
        {
            item.onValueChanged.AddListener(OutDoorToggleEvent);
        }
    }

    /// <summary>
    /// Takes the index from the name of the toggle that is on, so each toggle must be named with an
    /// integer, e.g. a toggle named 2 sets lightIndex to 2.
    /// </summary>
    private void LightToggleEvent(bool state)
    {
        foreach (var item in lightGroup.ActiveToggles())
        {
            if (item.isOn)
            {
                lightIndex = int.Parse(item.name);
            }
        }
    }
    private void OutDoorToggleEvent(bool state)
    {
        foreach (var item in outDoorGroup.ActiveToggles())
        {
            if (item.isOn)
            {
                outDoorIndex = int.Parse(item.name);
            }
        }
    }


    public override void Open(string str)
    {
        base.Open(str);
        IsPopup = true;
        UIBaseManger.AddPop(this);
        SetState();
    }

    private void SetState()
    {
        SunState = SType.isOpen;
        for (int i = 0; i < lightToggle.Length; i++)
        {
            // status is one-based: a status of 2 turns on lightToggle[1] and sets lightIndex to 2,
            // while a status that matches no toggle turns all of them off.
            if (SType.status - 1 == i)
            {
                lightToggle[i].isOn = true;
                lightIndex = SType.status;
            }
            else
            {
                lightToggle[i].isOn = false;
            }
        }
        disInput.text = string.Format("{0:F0}", SType.marginFloor);

        for (int i = 0; i < outDoorToggle.Length; i++)
        {
            // The same one-based rule applies to the outdoor view.
            if (SType.waiJing - 1 == i)
            {
                outDoorToggle[i].isOn = true;
                outDoorIndex = SType.waiJing;
            }
            else
            {
                outDoorToggle[i].isOn = false;
            }
        }
    }
    public SunDto SType
    {
        get
        {
            return JsonConvert.DeserializeObject<SunDto>(JsonValue);
        }
    }
}
