/*
 * Runs the lighting-template editor used while rendering a still image or a video. Open reads the
 * template either from the project data (bird view) or from the current room. It then fills the
 * left lists with draggable lights and loads the room's sun settings into the sun controls.
 * OpenLightSetting loads one light, copies it into cldto and fills the right panel. After that,
 * each control writes its field into cldto and sends the whole payload as JSON, tagged with a
 * change type, to CUserInterface.fnChangeLight. Closing, whether the template is saved or not,
 * goes through CloseState, which restores the camera and the parent panel.
 */
using DG.Tweening;
using DilitechUnityShare;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.DilateComponent;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Depends on exactly one of renderImagePanel or renderVideoPanel being active. Open, OpenSetStatus
/// and CloseState each branch on which one is active and touch only that one.
/// </summary>
public class RenderImageLightSettingPanel : UIBase
{
    //灯光设置界面
    [Header("关闭、应用、撤销、取消按钮")]
    public Button CloseBtn;
    public Button AccomplishBtn;
    public Button UndoBtn;
    public Button RedoBtn;
    public Button ResetBtn;
    [Header("灯光名字")]
    public InputField NameField;
    [Header("阳光选项按钮")]
    public GameObject SwitchSunLightObj;//切换自然光与灯光的隐藏显示
    public Toggle LightOptionTog;
    public Toggle SunOptionTog;
    //新的面光,射灯转换后的左侧灯光生成
    public Transform MianguangLightTrans;
    public Transform SpotLightTrans;
    public GameObject LightPrefab;
    public List<GameObject> SunObjs;
    [Header("阳光设置")]
    public Toggle SunApplyTog;
    public Slider SunColorTemSlider;
    public Button RiseBtn;
    public Button MorningBtn;
    public Button AfterBtn;
    public InputField SunColorTemField;
    public Slider SunLightnessSlider;
    public InputField SunLightnessField;
    public Toggle AutoSunTog;
    public Toggle CustomerSunTog;
    public Button SunLocateDragBG;
    public Button SunLocateDragBtn;
    public Button SunAngleDragBtn;
    public Button SunAngleDragBG;

    #region 灯光列表右侧
    [Header("灯光设置")]
    public GameObject RightPanel;
    public Text LightNameText;
    public Button ResetLightBtn;
    public Toggle LightSwitch;
    public Toggle ColorTempSwitch;
    public Transform ColorTempSwitchDot;//滑动的点
    public GameObject LightColorTempTrans;//颜色与色温的选项
    public GameObject LightColorTempObj;//色温的界面
    public Slider LightColorTemSlider;
    public Button LightRiseBtn;
    public Button LightMorningBtn;
    public Button LightAfterBtn;
    public InputField LightColorTemField;
    //颜色的界面
    public GameObject LightColorObj;
    public ToggleGroup DefColorGroup;
    public List<Toggle> DefColorTog;
    public Toggle MoreColorTog;
    public GameObject ColorSelectPanel;
    public RenderColorSelectPanel renderColorSelectPanel;
    public Slider LightLightnessSlider;
    public InputField LightLightnessField;
    [Header("灯光参数")]
    public Slider LengthSlider;
    public InputField LengthField;
    public Slider WidthSlider;
    public InputField WidthField;
    public Slider HeightSlider;
    public InputField HeightField;
    public Slider XSlider;
    public InputField XField;
    public Slider YSlider;
    public InputField YField;
    public Slider ZSlider;
    public InputField ZField;
    public Slider Raidiuslider;
    public InputField RaidiusField;
    public Button ApplySameLightBtn;
    public Button LightDeleteBtn;
    public Button LightCopybtn;
    //需要显示/隐藏的UI
    public Transform Content;//改成用active
    public List<GameObject> MianguangShowList;
    public List<GameObject> QiuguangShowList;
    public List<GameObject> ShedengShowList;
    #endregion

    /// <summary>
    /// The template being edited. It is assigned in Open, and a null here makes Open show an alert
    /// and return before base.Open.
    /// </summary>
    public CustomerLightModeDto _curentLightMode;
    /// <summary>
    /// Name and numeric-type pairs, filled as light entries are created. SetRightPanel uses them to
    /// build the header for the selected light's type.
    /// </summary>
    public List<LightName> LightNames = new List<LightName>();

    public RenderImagePanel renderImagePanel;
    public RenderVideoPanel renderVideoPanel;

    /// <summary>
    /// The last non-empty template name the user entered. CloseState sets it to null, so the next
    /// empty entry falls back to the template's own name.
    /// </summary>
    private string PreName = "";

    private bool setLeftTrans = true;

    /// <summary>
    /// Scale between the 0–100 sun-brightness slider and the stored SunBrightness. OpenSetStatus
    /// picks 0.1 or 5 depending on the template's light package.
    /// </summary>
    private float SunMaxValue = 5;
    public bool SetLeftTrans
    {
        get
        {
            return setLeftTrans;
        }
        // The setter writes no backing field. true shows both light lists and hides every object
        // in SunObjs; false does the reverse.
        set
        {
            MianguangLightTrans.gameObject.SetActive(value);
            SpotLightTrans.gameObject.SetActive(value);
            foreach (GameObject item in SunObjs)
            {
                item.SetActive(!value);
            }
        }
    }

    private bool setLightCorlorOrTem = false;
    public bool SetLightCorlorOrTem
    {
        get
        {
            return setLightCorlorOrTem;
        }
        // true shows the colour-temperature controls and hides the colour swatches, and also
        // closes the colour picker. false shows the swatches instead.
        set
        {
            LightColorTempTrans.SetActive(value);
            LightColorTempObj.SetActive(value);
            LightColorObj.SetActive(!value);
            if (value)
                ColorSelectPanel.SetActive(false);
        }
    }

    #region
    /// <summary>
    /// The light shown in the right panel. CloseLightSetting sets it to null.
    /// </summary>
    public LightDto clickLight = new LightDto();
    /// <summary>
    /// Pending change payload. SetChangeLightDto rebuilds it from clickLight, each control then
    /// edits one field, and ChangeLightWithType sends it.
    /// </summary>
    ChangeLightDto cldto = new ChangeLightDto();
    #endregion
    public override void Init()
    {
        //关闭按钮
        CloseBtn.onClick.AddListener(() =>
        {
            try
            {
                // The callback gets true or false from the dialog. On true the template is saved
                // through AccomplishBtn's handler, which also calls CloseState; otherwise only
                // CloseState runs. In both cases the active render panel then rebuilds its light
                // package.
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存灯光模板?"), 
                    MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
                {
                    if (n)
                    {
                        AccomplishBtn.onClick.Invoke();
                    }
                    else
                    {
                        CloseState();
                    }

                    if (renderImagePanel.gameObject.activeSelf)
                    {
                        renderImagePanel.CreateLighPackage(true);
                    }
                    else if (renderVideoPanel.gameObject.activeSelf)
                    {
                        renderVideoPanel.CreateLighPackage(true);
                    }
                });
            }
            catch
            {
            }
        });
        AccomplishBtn.onClick.AddListener(() =>
        {
            // The sun settings are written back to the room's sun record before the template is
            // saved under the entered name.
            SaveSunValue();
            CUserInterface.userInterface.fnAccomplishCustomLightPackage(NameField.text);
            CloseState();
        });

        ResetBtn.onClick.AddListener(() =>
        {
            // Resets the added lights, then reloads the sun controls from the room's sun record.
            CHouse3D.cHouse3D.resetAddLight();
            SetSunValue();
        });
        //灯光编辑
        NameField.onEndEdit.AddListener((a) =>
        {
            // An emptied name field is refilled, first with the last accepted name and otherwise
            // with the template's name. Only non-empty text becomes PreName.
            if (string.IsNullOrEmpty(NameField.text))
            {
                if (!string.IsNullOrEmpty(PreName))
                    NameField.text = PreName;
                else
                    NameField.text = _curentLightMode.name;
                return;
            }
            PreName = NameField.text;
        });
        //灯光选项
        LightOptionTog.onValueChanged.AddListener((a) =>
        {
            // The two option toggles act as a pair, so only the one turning on switches the left
            // side; the one turning off does nothing.
            if (LightOptionTog.isOn)
                SetLeftTrans = true;
        });
        SunOptionTog.onValueChanged.AddListener((a) =>
        {
            if (SunOptionTog.isOn)
                SetLeftTrans = false;
        });
        //阳光
        //启用阳光
        SunApplyTog.onValueChanged.AddListener((a) =>
        {
            if (SunApplyTog.isOn)
            { }  
        });
        //阳光颜色温度
        SunColorTemSlider.onValueChanged.AddListener((a) =>
        {
            // The slider holds hundreds of kelvin, so a value of 35 shows as 3500.
            SunColorTemField.text = ((int)(SunColorTemSlider.value * 100)).ToString();
        });
        // Preset buttons set 20, 35 and 65, which the field shows as 2000, 3500 and 6500.
        RiseBtn.onClick.AddListener(() =>
        {
            SunColorTemSlider.value = 20;
        });
        MorningBtn.onClick.AddListener(() =>
        {
            SunColorTemSlider.value = 35;
        });
        AfterBtn.onClick.AddListener(() =>
        {
            SunColorTemSlider.value = 65;
        });
        SunColorTemField.onEndEdit.AddListener((a) =>
        {
            int value = 0;
            int.TryParse(SunColorTemField.text, out value);
            // Integer division drops the last two digits, so "4580" becomes 45. The result is then
            // clamped to 20–65, so "1000" gives 20, which is 2000 in the field.
            value /= 100;
            SunColorTemSlider.value = value < 20 ? 20 : value > 65 ? 65 : value;
        });
        //阳光亮度
        SunLightnessSlider.onValueChanged.AddListener((a) =>
        {
            SunLightnessField.text = SunLightnessSlider.value.ToString();
        });
        SunLightnessField.onEndEdit.AddListener((a) =>
        {
            float value = 0;
            float.TryParse(SunLightnessField.text, out value);
            // An unparsable entry parses as 0. Values are clamped to 0–100 before they reach the
            // slider, whose listener then rewrites the field.
            SunLightnessSlider.value = value < 0 ? 0 : value > 100 ? 100 : value;
        });
        AutoSunTog.onValueChanged.AddListener((a) =>
        {
            if (AutoSunTog.isOn)
            {
                // Auto mode places the sun for the current room, then locks all four drag
                // controls. Each handle controller first snaps its handle to the sun's new
                // position and only then is disabled, so the handles show where the sun went.
                RenderLight.UIAutoSetSun_PlywoodOrPaint(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));
                SunLocateDragBtn.interactable = false;
                SunAngleDragBtn.interactable = false;
                SunLocateDragBG.interactable = false;
                SunAngleDragBG.interactable = false;
                SunLocateDragBtn.transform.GetComponent<RenderAngleScalerController>().setHanderPositionBySun();
                SunAngleDragBtn.transform.GetComponent<RenderAngleScalerController>().setHanderPositionBySun();
                SunLocateDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = false;
                SunAngleDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = false;
            }
        });
        CustomerSunTog.onValueChanged.AddListener((a) =>
        {
            if (CustomerSunTog.isOn)
            {
                // Custom mode unlocks the drag buttons and backgrounds and re-enables the handle
                // controllers so the sun can be dragged again.
                SunLocateDragBtn.interactable = true;
                SunAngleDragBtn.interactable = true;
                SunLocateDragBG.interactable = true;
                SunAngleDragBG.interactable = true;
                SunLocateDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = true;
                SunAngleDragBtn.transform.GetComponent<RenderAngleScalerController>().enabled = true;
            }
        });
        InitSetRightPanel();
    }

    public override void Open(string str)
    {
        // Any open render tip panel is closed first.
        if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        }
        if (renderImagePanel.gameObject.activeSelf)
        {
            // Stops the orbit camera's render-image behaviour and hides the camera switch button
            // while lights are being edited. CloseState turns both back on.
            renderImagePanel.Camera3dTBorbit.isInRenderImage = false;
            renderImagePanel.SwitchCamera = false;
            renderImagePanel.SwitchBtn.gameObject.SetActive(false);
            if (renderImagePanel.JsonValue == "BirdView")
            {
                // In bird view the minimum pitch goes down to -90 and the sun option and sun
                // object are hidden. The template comes from the project data rather than from a
                // room.
                renderImagePanel.Camera3dTBorbit.minPitch = -90;
                SwitchSunLightObj.SetActive(false);
                GlobalObject.taiYang.SetActive(false);
                _curentLightMode = ShareMethods.currentProgramData.GetCustomerLightMode(ShareMethods.currentProgramData.curSelectCustomerLightModeGUID);
            }
            else
            {
                // Outside bird view, cloud render status is switched off. The template is the
                // room's currently selected one, and a missing room leaves _curentLightMode
                // unchanged.
                CHouse3D.cHouse3D.cloudRenderStatus = false;
                RoomDto tempDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (tempDto != null)
                    _curentLightMode = tempDto.GetCustomerLightMode(tempDto.curSelectCustomerLightModeGUID);
            }
        }
        else if (renderVideoPanel.gameObject.activeSelf)
        {
            renderVideoPanel.Camera3dTBorbit.isInRenderImage = false;
            // For video, isCreateLight is raised and the camera switch is turned off. CloseState
            // reverses both.
            renderVideoPanel.isCreateLight = true;
            renderVideoPanel.SwitchCamera = false;
            renderVideoPanel.CalV3ToV2();
            CHouse3D.cHouse3D.cloudRenderStatus = false;
            RoomDto tempDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
            if (tempDto != null)
                _curentLightMode = tempDto.GetCustomerLightMode(tempDto.curSelectCustomerLightModeGUID);
        }
        if (_curentLightMode == null)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("打开灯光失败,请重试"), 1);
            return;
        }
        // The window is opened only after a template has been found.
        base.Open(str);
        OpenSetStatus();
    }

    public void OpenSetStatus()
    {
        NameField.text = _curentLightMode.name;
        // Each open starts on the light lists rather than the sun page.
        LightOptionTog.isOn = true;
        SunOptionTog.isOn = false;
        SetLeftTrans = true;
        // Light entries are created only for names not already under their list, so reopening the
        // panel adds no duplicates.
        CreateDragLights();
        switch (_curentLightMode.renderLightPackage)
        {
            case RenderLightPackage.LightingSet_Campus_MiLanDiGe:
            case RenderLightPackage.LightingSet_Dim:
            case RenderLightPackage.LightingSet_Zen:
            case RenderLightPackage.LightingSet_Modern:
            case RenderLightPackage.LightingSet_Natural:
                // These five packages store sun brightness on a 0–0.1 scale, and the rest on 0–5.
                // The scale has to be set before SetSunValue, which divides by it.
                SunMaxValue = 0.1f;
                break;
            default:
                SunMaxValue = 5;
                break;
        }
        SetSunValue();
        if (renderImagePanel.gameObject.activeSelf)
        {
            // The sun transform is shown for the editor, except in bird view where the sun stays
            // hidden. CloseState hides it again.
            if (renderImagePanel.JsonValue != "BirdView")
                renderImagePanel.CameraCtrl.SunTrans.gameObject.SetActive(true);
        }
        else if (renderVideoPanel.gameObject.activeSelf)
            renderVideoPanel.CameraLightCtrl.SunTrans.gameObject.SetActive(true);
    }

    private void CreateDragLights()
    {
        foreach (LightTypeData item in RoomStyleAndType.Instance.MianGuagnList)
        {
            // Entries marked NoShow in the configured lists are skipped.
            if (item.ShowInLIst != RenderLightShowType.NoShow)
                CreateDragLightsObj(item, MianguangLightTrans);
        }
        foreach (LightTypeData item in RoomStyleAndType.Instance.SpotLightList)
        {
            if (item.ShowInLIst != RenderLightShowType.NoShow)
                CreateDragLightsObj(item, SpotLightTrans);
        }
    }
    public void CreateDragLightsObj(LightTypeData lightdata, Transform partent)
    {
        // Existing entries are found by child name, so a repeated light type gets neither a second
        // object nor a second LightNames entry.
        if (partent.Find(lightdata.Name) != null)   //同样的灯光不再生成
            return;
        GameObject obj = Instantiate(LightPrefab, partent);
        obj.name = lightdata.Name;
        RenderDragLightPrefabNode pre = obj.GetComponent<RenderDragLightPrefabNode>();
        DragLight drag = obj.GetComponent<DragLight>();
        pre.item = obj;
        // The sprite is loaded by light name from the 2D/NewLight folder, and the label is the
        // localized light name.
        pre.image.sprite = ZFTools.LoadSprite(lightdata.Name, "2D/NewLight");
        pre.text.text = MultilingualController.GetLocalizationStringByKey(lightdata.Name);
        drag.lightData = lightdata;
        LightName lightName = new LightName();
        lightName.Name = lightdata.Name;
        int lightType = 0;
        // A LightType string that does not parse as an integer is recorded as type 0.
        int.TryParse(lightdata.LightType, out lightType);
        lightName.Type = lightType;
        LightNames.Add(lightName);
    }
    /// <summary>
    /// 阳光设置
    /// </summary>
    public void SetSunValue()
    {
        // Nothing changes when the room has no sun record.
        SunDto dto = ShareMethods.getSunDtoByRoom(ShareMethods.currentClickRoomGUID);
        if (dto != null)
        {
            SunApplyTog.isOn = dto.isOpen;
            // kNum holds kelvin and the slider holds hundreds, so 3500 gives 35.
            SunColorTemSlider.value = dto.kNum / 100;
            // Brightness is scaled to a 0–100 percentage of SunMaxValue. For example,
            // SunBrightness 2.5 with a max of 5 gives 50, and 0.05 with a max of 0.1 also gives
            // 50.
            SunLightnessSlider.value = ((float)dto.SunBrightness / SunMaxValue * 100);
            if (dto.isAutoSet)
            {
                AutoSunTog.isOn = true;
                CustomerSunTog.isOn = false;
            }
            else
            {
                AutoSunTog.isOn = false;
                CustomerSunTog.isOn = true;
            }
        }
    }
    public void SaveSunValue()
    {
        // As in SetSunValue, nothing is written when the room has no sun record.
        SunDto dto = ShareMethods.getSunDtoByRoom(ShareMethods.currentClickRoomGUID);
        if (dto == null)
            return;
        dto.isOpen = SunApplyTog.isOn;
        // The slider value is truncated before being multiplied by 100, so 35.7 is stored as 3500.
        dto.kNum = (int)(SunColorTemSlider.value) * 100;
        // The sun's RGB is taken from the first ColorTempList entry with the same kelvin value.
        // Without a match, r, g and b keep their previous values.
        foreach (ColorTempNode item in RoomStyleAndType.Instance.ColorTempList)
        {
            if (item.Knum == dto.kNum)
            {
                dto.r = item.R;
                dto.g = item.G;
                dto.b = item.B;
                break;
            }
        }
        // Inverse of SetSunValue: 50 on the slider with a max of 5 stores 2.5.
        dto.SunBrightness = (SunLightnessSlider.value / 100 * SunMaxValue);
        dto.isAutoSet = AutoSunTog.isOn;
    }
    //灯光右侧
    public void InitSetRightPanel()
    {
        // A reset is sent first, and the light is then reloaded by its GUID so the panel shows the
        // values after the reset.
        ResetLightBtn.onClick.AddListener(() =>
        {
            ChangeLightWithType("Reset");
            OpenLightSetting(clickLight.GUID);
        });
        //打开关闭灯光
        LightSwitch.onValueChanged.AddListener(a =>
        {
            // The toggle shows "on", while the payload stores "off".
            cldto.isOff = !LightSwitch.isOn;
            ChangeLightWithType("ColorOrLight");
        });
        //颜色与色温切换
        ColorTempSwitch.onValueChanged.AddListener(a =>
        {
            cldto.userTemperature = ColorTempSwitch.isOn;
            // The dot moves to x = 30 for temperature or x = -30 for colour, over 0.15 s with an
            // OutBack ease.
            float Dotx = ColorTempSwitch.isOn ? 30 : -30;
            ColorTempSwitchDot.DOLocalMoveX(Dotx, 0.15f).SetEase(Ease.OutBack);
            SetLightCorlorOrTem = ColorTempSwitch.isOn;
            ChangeLightWithType("ColorOrLight");
        });
        //色温
        LightColorTemSlider.onValueChanged.AddListener(a =>
        {
            // The slider holds hundreds of kelvin, so 55 sends 5500.
            cldto.temperature = (int)(LightColorTemSlider.value * 100);
            LightColorTemField.text = (LightColorTemSlider.value * 100).ToString();
            ChangeLightWithType("ColorOrLight");
        });
        LightColorTemField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(LightColorTemField.text, out value);
            value /= 100;
            // After the last two digits are dropped, the value is clamped to 20–150, which is
            // 2000–15000 in the field.
            LightColorTemSlider.value = value < 20 ? 20 : value > 150 ? 150 : value;
        });
        LightRiseBtn.onClick.AddListener(() =>
        {
            // Light presets set 20, 55 and 150, which is 2000, 5500 and 15000.
            LightColorTemSlider.value = 20;
        });
        LightMorningBtn.onClick.AddListener(() =>
        {
            LightColorTemSlider.value = 55;
        });
        LightAfterBtn.onClick.AddListener(() =>
        {
            LightColorTemSlider.value = 150;
        });
        //调色
        foreach (Toggle ColorTog in DefColorTog)
        {
            ColorTog.onValueChanged.AddListener(a =>
            {
                if (ColorTog.isOn)
                {
                    Color color =ColorTog.transform.GetComponent<Image>().color;
                    // Colours are sent as "r_g_b" with 0–255 components, the format SetRightPanel
                    // splits on '_'.
                    cldto.color = string.Format("{0}_{1}_{2}", color.r * 255, color.g * 255, color.b * 255);
                    ChangeLightWithType("ColorOrLight");
                }

            });
        }
        MoreColorTog.onValueChanged.AddListener(a =>
        {
            //弹出色卡
            if (MoreColorTog.isOn)
            {
                // When the toggle turns on, the picker's visibility flips. The toggle's current
                // swatch colour is sent at once.
                ColorSelectPanel.SetActive(!ColorSelectPanel.activeSelf);
                Color color = MoreColorTog.transform.GetComponent<Image>().color;
                changeMoreColor(color);
            }

            else
            {
                ColorSelectPanel.SetActive(false);
            }

        });

        LightLightnessSlider.onValueChanged.AddListener(a =>
        {
            cldto.brightness = LightLightnessSlider.value;
            float num = LightLightnessSlider.value;
            float maxValue = LightLightnessSlider.maxValue;
            float minValue = LightLightnessSlider.minValue;
            // The field shows the position inside the slider's range as a percentage. For example,
            // range 100–500 with value 300 gives 50.00 ("F" gives two decimals), and a negative
            // result shows "0".
            double SliderStatus = (num - minValue) / (maxValue - minValue) * 100;
            LightLightnessField.text = SliderStatus >= 0 ? SliderStatus.ToString("F") : "0";
            ChangeLightWithType("ColorOrLight");
        });
        LightLightnessField.onEndEdit.AddListener(a =>
        {
            double value = 0;
            double.TryParse(LightLightnessField.text, out value);
            if (value > 100)
                value = 100;
            else if (value < 0.1)
                value = 0.1;
            // The entry is clamped to 0.1–100 and applied as a fraction of the slider range. For
            // example, 50 on a 100–500 range sets 300. The field is then rewritten with the
            // clamped value.
            LightLightnessSlider.normalizedValue = (float)(value / 100);
            LightLightnessField.text = value.ToString("F");
        });
        LengthSlider.onValueChanged.AddListener(a =>
        {
            // Size is sent as "length_width", so both sliders are read whichever one moved.
            cldto.size = string.Format("{0}_{1}", LengthSlider.value, WidthSlider.value);
            LengthField.text = LengthSlider.value.ToString();
            ChangeLightWithType("Size");
        });
        LengthField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(LengthField.text, out value);
            // The slider receives a value clamped to 0–13000.
            LengthSlider.value = (int)(value < 0 ? 0 : value > 13000 ? 13000 : value);
            LengthField.text = value.ToString();
        });
        WidthSlider.onValueChanged.AddListener(a =>
        {
            cldto.size = string.Format("{0}_{1}", LengthSlider.value, WidthSlider.value);
            WidthField.text = WidthSlider.value.ToString();
            ChangeLightWithType("Size");
        });
        WidthField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(WidthField.text, out value);
            WidthSlider.value = (int)(value < 0 ? 0 : value > 13000 ? 13000 : value);
            WidthField.text = value.ToString();
        });
        HeightSlider.onValueChanged.AddListener(a =>
        {
            cldto.marginFloor = HeightSlider.value;
            HeightField.text = HeightSlider.value.ToString();
            ChangeLightWithType("MarginFloor");
        });
        HeightField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(HeightField.text, out value);
            // The upper bound is the slider's current max, which SetRightPanel sets to the room
            // height.
            HeightSlider.value = (float)(value < 0 ? 0 : value > HeightSlider.maxValue ? HeightSlider.maxValue : value);
            HeightField.text = value.ToString();
        });
        XSlider.onValueChanged.AddListener(a =>
        {
            cldto.angleX = XSlider.value;
            XField.text = XSlider.value.ToString();
            ChangeLightWithType("Rotate");
        });
        XField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(XField.text, out value);
            // Rotation is clamped to -180–180, and the field is refilled from the slider so it
            // shows the clamped value.
            XSlider.value = (int)(value < -180 ? -180 : value > 180 ? 180 : value);
            XField.text = XSlider.value.ToString();
        });
        YSlider.onValueChanged.AddListener(a =>
        {
            cldto.angle = YSlider.value;
            YField.text = YSlider.value.ToString();
            ChangeLightWithType("Rotate");
        });
        YField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(YField.text, out value);
            YSlider.value = (int)(value < -180 ? -180 : value > 180 ? 180 : value);
            YField.text = YSlider.value.ToString();
        });
        ZSlider.onValueChanged.AddListener(a =>
        {
            cldto.angleZ = ZSlider.value;
            ZField.text = ZSlider.value.ToString();
            ChangeLightWithType("Rotate");
        });
        ZField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(ZField.text, out value);
            ZSlider.value = (int)(value < -180 ? -180 : value > 180 ? 180 : value);
            ZField.text = ZSlider.value.ToString();
        });
        Raidiuslider.onValueChanged.AddListener(a =>
        {
            // Sphere lights send a single radius value as size, with no '_' separator.
            cldto.size = string.Format("{0}", Raidiuslider.value);
            RaidiusField.text = Raidiuslider.value.ToString();
            ChangeLightWithType("Size");
        });
        RaidiusField.onEndEdit.AddListener(a =>
        {
            int value = 0;
            int.TryParse(RaidiusField.text, out value);
            // The slider receives a value clamped to 0–3000.
            Raidiuslider.value = (int)(value < 0 ? 0 : value > 3000 ? 3000 : value);
            RaidiusField.text = value.ToString();
        });
        LightDeleteBtn.onClick.AddListener(() =>
        {
            // After a delete the right panel is hidden and clickLight is cleared.
            ChangeLightWithType("Delete");
            CloseLightSetting();
        });
        LightCopybtn.onClick.AddListener(() =>
        {
            ChangeLightWithType("Copy");
        });
        ApplySameLightBtn.onClick.AddListener(() =>
        {
            // Area lights, recognised by the localized area-light name in the header, need
            // confirmation before their settings go to every area light in the room. Other lights
            // are sent directly.
            if (LightNameText.text.Contains(MultilingualController.GetLocalizationStringByKey("面光")))
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("此操作将会改变该房间所有面光的参数设置,是否应用至所有面光?"),
                    MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
                {
                    if (n)
                    ChangeLightWithType("UseSame");
                });
            }
            else
            {
                ChangeLightWithType("UseSame");
            }
        });

    }

    public void changeMoreColor(Color color)
    {
        cldto.color = string.Format("{0}_{1}_{2}", color.r * 255, color.g * 255, color.b * 255);
        ChangeLightWithType("ColorOrLight");
    }
    /// <summary>
    /// Looks the light up in the current room by GUID through getLightByName. If nothing is found,
    /// the panel is left as it was.
    /// </summary>
    public void OpenLightSetting(string lightGuid)
    {
        RoomDto tempDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        clickLight = ShareMethods.getLightByName(tempDto, lightGuid);

        if (clickLight != null)
        {
            // cldto must be rebuilt before the controls are filled. Filling them fires their
            // listeners, and those send cldto, so the payload has to carry this light's own
            // values.
            SetChangeLightDto();
            RightPanel.SetActive(true);
            SetRightPanel();
            // Swatch switch-off is disabled so one preset can stay selected.
            if (DefColorGroup != null)
                DefColorGroup.allowSwitchOff = false;
        }
    }

    public void SetRightPanel()
    {
        int lightType = 0;
        int.TryParse(clickLight.lightType, out lightType);
        // The header falls back to a generic title when no recorded LightName matches the light's
        // type.
        LightNameText.text = MultilingualController.GetLocalizationStringByKey("灯光参数设置");
        foreach (LightName item in LightNames)
        {
            if (item.Type == lightType)
            {
                LightNameText.text = MultilingualController.GetLocalizationStringByKey(item.Name) + " " + MultilingualController.GetLocalizationStringByKey("参数设置");
                break;
            }
        }
        LightSwitch.isOn = !clickLight.isOff;

        // size is "length_width" for area lights, and its first part is the radius for sphere
        // lights.
        string[] size = clickLight.size.Split('_');
        switch (lightType)
        {
            //面光
            case (int)LightTpye.Mianguang:
                SetRightPanelObj(MianguangShowList);
                // Brightness limits come from the area-light list; the sphere case below uses the
                // same list.
                SetLightSliderValue(RoomStyleAndType.Instance.MianGuagnList);

                float lengthValue = 0;
                float.TryParse(size[0], out lengthValue);
                LengthSlider.value = (int)lengthValue;
                LengthField.text = size[0];

                float widthValue = 0;
                float.TryParse(size[1], out widthValue);
                WidthSlider.value = (int)widthValue;
                WidthField.text = size[1];

                SetLightRotate();
                break;
            //球光
            case (int)LightTpye.Qiuguang:
                SetRightPanelObj(QiuguangShowList);
                SetLightSliderValue(RoomStyleAndType.Instance.MianGuagnList);
                int size2 = 0;
                int.TryParse(size[0], out size2);
                Raidiuslider.value = size2;
                break;
            //射灯    
            default:
                SetRightPanelObj(ShedengShowList);
                // Any type other than area or sphere is treated as a spotlight, with limits from
                // the spotlight list.
                SetLightSliderValue(RoomStyleAndType.Instance.SpotLightList);
                SetLightRotate();
                break;
        }


        ColorTempSwitch.isOn = clickLight.userTemperature;
        SetLightCorlorOrTem = clickLight.userTemperature;
        // The stored kelvin value goes on the slider in hundreds and into the field unchanged.
        LightColorTemSlider.value = clickLight.temperature / 100;
        LightColorTemField.text = clickLight.temperature.ToString();
        string[] color = clickLight.color.Split('_');
        float r = 0, g = 0, b = 0;
        float.TryParse(color[0], out r);
        float.TryParse(color[1], out g);
        float.TryParse(color[2], out b);
        // Components are stored as 0–255 and converted to Unity's 0–1 range with full alpha.
        Color PresentColor = new Color(r / 255, g / 255, b / 255, 1);
        bool ColorMatching = false;
        foreach (Toggle ColorTog in DefColorTog)
        {
            // Exact colour equality against each preset swatch decides whether a preset is
            // selected.
            if (ColorTog.transform.GetComponent<UnityEngine.UI.Image>().color == PresentColor)
            {
                ColorTog.isOn = true;
                ColorMatching = true;
                break;
            }
        }
        if (!ColorMatching)
        {
            // With no matching preset, the more-colours toggle is turned on and tinted with the
            // light's colour, the picker is shown the same colour, and the picker itself is kept
            // closed.
            MoreColorTog.isOn = true;
            ColorSelectPanel.SetActive(false);
            MoreColorTog.transform.GetComponent<UnityEngine.UI.Image>().color = PresentColor;
            renderColorSelectPanel.EndEditRefreshColor(PresentColor);
        }
        // Colours chosen in the picker are routed through changeMoreColor, so they are sent like
        // swatch picks.
        renderColorSelectPanel.renderImageLightSaveColor = changeMoreColor;
        // The maximum is set before the value, so the light's height is limited by the room height
        // and not by the previous maximum.
        HeightSlider.maxValue = (float)ZFTools.RoomHeight();
        HeightSlider.value = (float)clickLight.marginFloor;
        HeightField.text = clickLight.marginFloor.ToString();
    }

    public void SetRightPanelObj(List<GameObject> objlist)
    {
        // Every child of Content is hidden first, and then only the given list is shown for this
        // light type.
        for (int i = 0; i < Content.childCount; i++)
        {
            Content.GetChild(i).gameObject.SetActive(false);
        }
        foreach (GameObject item in objlist)
        {
            item.SetActive(true);
        }
    }
    //设置灯光亮度
    public void SetLightSliderValue(List<LightTypeData> lightlist)
    {

        foreach (LightTypeData item in lightlist)
        {
            // Only the first entry with the same LightType string is used. With no match, the
            // slider's range and value stay as they were.
            if (clickLight.lightType == item.LightType)
            {
                float value = (float)clickLight.brightness;
                if (item.LightMaxValue == 0)
                {
                    // Without a configured maximum, the range is 0–DefaultLight, or
                    // 100–DefaultLight when DefaultLight is above 100. For example, 500 gives
                    // 100–500 and 80 gives 0–80.
                    LightLightnessSlider.maxValue = item.DefaultLight;
                    LightLightnessSlider.minValue = 100 < item.DefaultLight ? 100 : 0;
                }
                else
                {
                    LightLightnessSlider.maxValue = item.LightMaxValue;
                    // A configured minimum of 1 or less is treated as 0.
                    if (item.LightMinValue <= 1)
                        LightLightnessSlider.minValue = 0;
                    else
                        LightLightnessSlider.minValue = item.LightMinValue;
                }
                // The value is assigned after the range, so it is clamped against the new limits.
                LightLightnessSlider.value = value;
                return;
            }
        }
    }
    //设置灯光旋转角度
    public void SetLightRotate()
    {
        // Y uses the light's plain angle field; X and Z use angleX and angleZ.
        XSlider.value = (float)clickLight.angleX;
        XField.text = clickLight.angleX.ToString();
        YSlider.value = (float)clickLight.angle;
        YField.text = clickLight.angle.ToString();
        ZSlider.value = (float)clickLight.angleZ;
        ZField.text = clickLight.angleZ.ToString();
    }

    public void SetChangeLightDto()
    {
        // Copies every editable field from the light, so each change message carries the full
        // current state and not only the edited field.
        cldto = new ChangeLightDto();
        cldto.size = clickLight.size;
        cldto.marginFloor = clickLight.marginFloor;
        cldto.temperature = clickLight.temperature;
        cldto.brightness = clickLight.brightness;
        cldto.color = clickLight.color;
        cldto.angle = clickLight.angle;
        cldto.angleX = clickLight.angleX;
        cldto.angleZ = clickLight.angleZ;
        cldto.isOff = clickLight.isOff;
        cldto.userTemperature = clickLight.userTemperature;
    }

    void ChangeLightWithType(string type)
    {
        ChangeLightDto aptemp = cldto;
        // Stamps the change type ("Reset", "ColorOrLight", "Size", "MarginFloor", "Rotate",
        // "Delete", "Copy" or "UseSame") and sends the payload to fnChangeLight as Newtonsoft
        // JSON.
        aptemp.ChangeType = type;
        string botString = Newtonsoft.Json.JsonConvert.SerializeObject(aptemp);
        CUserInterface.userInterface.fnChangeLight(botString);
    }
    public void CloseLightSetting()
    {
        RightPanel.SetActive(false);
        clickLight = null;
    }

    public void CloseState() 
    {
        // Ends single-light editing, then leaves add-light mode before the render panel is
        // restored.
        CloseLightSetting();
        CUserInterface.userInterface.fnQuitAddLight();
        if (renderImagePanel.gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(true);
            renderImagePanel.SwitchBtn.gameObject.SetActive(true);
            if (renderImagePanel.JsonValue == "BirdView")
            {
                // Undoes Open's bird-view setup: the pitch floor returns to 0, a camera pitched
                // below 0 is raised to 0, and the sun option is shown again.
                renderImagePanel.Camera3dTBorbit.minPitch = 0;
                SwitchSunLightObj.SetActive(true);
                if (renderImagePanel.Camera3dTBorbit.idealPitch < 0)
                {
                    renderImagePanel.Camera3dTBorbit.idealPitch = 0f;
                }
                renderImagePanel.BirdSetWall();
            }
            else
            {
                // Outside bird view, cloud rendering and render-image mode are turned back on and
                // the orbit distance is reset to 0.
                CHouse3D.cHouse3D.cloudRenderStatus = true;
                renderImagePanel.Camera3dTBorbit.idealDistance = 0f;
                renderImagePanel.Camera3dTBorbit.isInRenderImage = true;
            }
            renderImagePanel.CreateLighPackage(true);
            renderImagePanel.CameraCtrl.SunTrans.gameObject.SetActive(false);
            // The camera's near clip plane is set back to the render panel's cut-depth slider
            // value.
            GlobalObject.camera3D.nearClipPlane = renderImagePanel.CameraCutDeepSlider.value;
        }
        else if (renderVideoPanel.gameObject.activeSelf)
        {
            UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderVideoPanelObj.SetActive(true);
            CHouse3D.cHouse3D.cloudRenderStatus = true;
            renderVideoPanel.Camera3dTBorbit.idealDistance = 0;
            renderVideoPanel.SwitchCamera = true;
            renderVideoPanel.isCreateLight = false;
            renderVideoPanel.Camera3dTBorbit.isInRenderImage = true;
            renderVideoPanel.CameraLightCtrl.SunTrans.gameObject.SetActive(false);
            // The video path restores the camera switch, clears isCreateLight and hides the sun,
            // then rebuilds the light package.
            renderVideoPanel.CreateLighPackage(true);
        }
        // Clearing PreName makes the next empty name entry fall back to the template's name.
        PreName = null;
        Close();
    }
    /// <summary>
    /// Pairs a light's name with its numeric type. CreateDragLightsObj creates one per distinct
    /// light shown, and SetRightPanel reads them to title the panel.
    /// </summary>
    public class LightName
    {
        public string Name;
        public int Type;
    }
}
