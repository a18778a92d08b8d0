/*
 * Drives the render-setup panel that sits between the 3D scene and a cloud render request. Open
 * picks Normal or BirdView mode from JsonValue, points the 3D camera and a 2D map preview at the
 * clicked room or the whole program, and either reuses cached render configuration or fetches it
 * through RenderConfigCallBack. With that configuration, SetRennderPackagegSettingList seeds
 * per-package exposure, outside-brightness and light values. CreateScaleAndOutsideUI then builds
 * the proportion, resolution and outside-image toggles, and CreateLighPackage builds the preset or
 * custom light-package toggles; selecting a package loads its RennderPackagegSettingDto into
 * curPackageSetting and into the sliders through SetPackageSetting. Listeners wired once in Init
 * write camera and package values back, and most scene commands go out through CUserInterface.
 * CloseState undoes the scene changes, stops tracked coroutines and destroys the generated toggles
 * so the next Open rebuilds them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Beltarix.Internationalization;

public class RenderImagePanel : UIBase
{
    /// <summary>
    /// Receives the chosen resolution, coin cost, safe-frame size and image type from this panel,
    /// and performs the submission through BeginRenderBtnClick. Its SetCurRenderTimes list is
    /// cleared on each Open before CreateScaleAndOutsideUI adds new free-count callbacks to it.
    /// </summary>
    public RenderImageAndVideoController renderController;

    /// <summary>
    /// Set when the render button starts a submission and cleared only by callAPIEnd or CloseState.
    /// While it is set, further clicks show a wait message instead of submitting again.
    /// </summary>
    private bool beginCallApi = false;
    private float timerCount = 10 * 60;

    public Button CancelBtn;
    public Toggle NormalRenderTog;
    public GameObject NormalRenderText;
    public Toggle PanoRenderTog;
    public GameObject PannoRenderText;

    /// <summary>
    /// True means normal (non-panorama) mode: NormalRenderTog sets it true and PanoRenderTog sets
    /// it false. It starts true, matching NormalRenderTog being forced on by OpenSetPanel and
    /// OpenSetState.
    /// </summary>
    private bool switchPanoAndNormal = true;
    public Transform TopLineTrans;
    public GameObject BirdViewTitle;

    public Button PotographBtn;

    public Transform LeftContTran;
    public GameObject ResolutionPrefab;
    public GameObject ProportionPrefab;
    public GameObject ImageSelectPrefab;
    public GameObject CusRenderLightPrefab;

    /// <summary>
    /// Holds every resolution node built by CreateScaleAndOutsideUI, across all scale Types.
    /// Proportion and mode changes show or hide members of it, and DestroyPrefabs clears it.
    /// </summary>
    public List<ResolutionPrefabNode> ResolutionPrefabNodeList;
    public Transform ResolutionTrans;
    public Transform ProportionTrans;
    public Transform LightTrans;
    public Transform CreatCusLightTrans;
    public Transform CusLightTrans;
    public Transform OutsideImageTrans;

    public GameObject ProportionTextObj;

    public GameObject WallsetText;
    public GameObject WallSetTrans; //全墙、半墙等切换节点
    public Toggle FullWallTog; //全墙
    public Toggle HalfWallTog; //半墙
    public Toggle NoneWallTog; //无墙

    public Toggle AutoLightBtn;
    public Toggle CusLightBtn;
    public Button CreatCusLightBtn;

    public Transform RightContTran;

    public Slider CameraFovSlider;
    public Slider CameraHeightSlider;
    public RenderAngleScalerController CameraAngleSlider;
    public Slider CameraCutDeepSlider;
    public InputField CameraFovInput;
    public InputField CameraHeightInput;
    public InputField CameraAngleInput;
    public InputField CameraCutDeepInput;
    public Button CameraFovSingleBtn, CameraFovStandBtn, CameraFovWideBtn;
    public Button CameraFovSingleDotBtn, CameraFovStandDotBtn, CameraFovWideDotBtn;
    /// <summary>
    /// The darker gray is used for FOV preset dots above the current field of view, and
    /// DotFillColor is the lighter gray for dots at or below it; see SetCamerScaleSliderState.
    /// </summary>
    Color DotColor = new Color(70.0f / 255, 70.0f / 255, 75.0f / 255);
    Color DotFillColor = new Color(219.0f / 255, 219.0f / 255, 219.0f / 255);
    public Transform SaveCameraTrans;
    public GameObject SaveCameraPrefab;
    public Button SaveCameraLocatedBtn;
    public Toggle CamreaCorrectToggle; //全景图 图片矫正 
    public GameObject CameraExposedObj;
    public InputField CameraExposedInput;
    public Slider CameraExposedSlider; //曝光调节
    public GameObject OutSideObj;
    public InputField OutSideInput;
    public Slider OutSideSlider; //外景亮度
    public GameObject LightsObj;
    public InputField LightsInput;
    public Slider LightsSlider; //灯光亮度
    public List<GameObject> CameraAdjustObj;

    /// <summary>
    /// Setting this also enables or disables BeginRenderBtn, so the button mirrors the stored flag.
    /// CloseState re-enables the button directly without going through this property.
    /// </summary>
    public bool RenderState
    {
        get { return renderState; }
        set
        {
            BeginRenderBtn.interactable = value;
            renderState = value;
        }
    }

    private bool renderState;

    public Camera Show2DCamera; //预览相机 
    public RenderTexture RenderTex3D;

    public RenderCamera2dAncDrag CameraDrag;
    public RenderCamera2DCtl CameraCtrl;
    public Button SwitchBtn; //切换按钮   
    public GameObject Scroll2D;
    public GameObject RawImage2D; //2D相机的RawImage
    public GameObject RawImage3D; //3D相机的RawImage
    public Transform ImageContent; //图片物体
    public GameObject center3Dpanel;
    public GameObject center2Dpanel;
    public Transform centerImageContent; //中心物体
    public TBOrbit Camera3dTBorbit;

    public Button BeginRenderBtn;
    public Transform BeginRenderAnimiImage;
    public Transform RenderRedShow;
    public Text RenderRedShowText;
    public Transform RenderRedDot;
    public RectTransform CutBG;
    public RectTransform CutBG2D;

    /// <summary>
    /// True sends the 3D camera into RenderTex3D, shown by RawImage3D, and moves the 2D preview
    /// image under centerImageContent. False clears targetTexture so the 3D camera draws to the
    /// screen again, and moves the 2D image back into the Scroll2D content. SwitchBtn flips it and
    /// CloseState forces it to false.
    /// </summary>
    public bool SwitchCamera
    {
        get { return switchcamera; }
        set
        {
            if (value)
            {
                // The tip panel is closed whenever the texture view is entered.
                if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf == true)
                {
                    UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
                }

                GlobalObject.camera3D.GetComponent<Camera>().targetTexture = RenderTex3D;
                RawImage3D.SetActive(true);
                Scroll2D.SetActive(false);
                // Reparenting the 2D image and pointing CameraCtrl.ContentTrans at its new parent
                // go together, because ResetImage and the following CalV3ToV2 work on CameraCtrl's
                // image inside that container.
                RawImage2D.transform.parent = centerImageContent;
                RawImage2D.transform.localPosition = Vector3.zero;
                CameraCtrl.ContentTrans = centerImageContent.GetComponent<RectTransform>();
                center3Dpanel.SetActive(false);
                center2Dpanel.SetActive(true);
                CameraCtrl.ResetImage(true);
                CalV3ToV2();
            }
            else
            {
                GlobalObject.camera3D.GetComponent<Camera>().targetTexture = null;
                RawImage3D.SetActive(false);
                Scroll2D.SetActive(true);
                RawImage2D.transform.parent = ImageContent;
                RawImage2D.transform.localPosition = Vector3.zero;
                CameraCtrl.ContentTrans = ImageContent.GetComponent<RectTransform>();
                // In this branch center3Dpanel is shown only in normal mode. In panorama it stays
                // hidden, matching SwitchPanoAndNormal, which toggles it with the mode.
                if (SwitchPanoAndNormal)
                {
                    center3Dpanel.SetActive(true);
                }

                center2Dpanel.SetActive(false);
                CameraCtrl.ResetImage(false);
                CalV3ToV2();
            }

            // The backing field changes only after the work above, so anything run from those
            // branches still reads the previous value through the getter.
            switchcamera = value;
        }
    }

    private bool switchcamera = false;


    public RoomDto _room;

    public RennderPackagegSettingDto curPackageSetting;

    /// <summary>
    /// These configuration lists survive CloseState, so later opens by users other than YeZhu
    /// rebuild the UI without a new request. RenderConfigCallBack fills them.
    /// </summary>
    public List<GetRenderConfigReponseData.RenderImageScale> renderImageScale;
    public List<GetRenderConfigReponseData.RenderOutsideImage> renderOutsideImage;

    /// <summary>
    /// 0 is normal, 1 is panorama and 2 is bird view. It is sent as the type in save, load and
    /// delete camera commands.
    /// </summary>
    private int curType;

    /// <summary>
    /// Every coroutine started by this panel is recorded here so that CloseState can stop it.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    /// <summary>
    /// Reconfigures the panel for normal (true) or panorama (false) rendering. Each set runs the
    /// whole reconfiguration even when the value is unchanged, and it ends by rebuilding the
    /// saved-camera list for the new mode.
    /// </summary>
    public bool SwitchPanoAndNormal
    {
        get { return switchPanoAndNormal; }
        set
        {
            switchPanoAndNormal = value;
            // Slides the tab underline to x = -70 for normal or to x = 70 for panorama over 0.15
            // seconds.
            TopLineTrans.DOLocalMoveX(switchPanoAndNormal ? -70f : 70f, 0.15f).SetEase(Ease.Flash);
            ProportionTextObj.SetActive(value);
            ProportionTrans.gameObject.SetActive(value);
            // Every camera adjustment block except the one named "Camera" follows the mode, so
            // panorama keeps only that block visible.
            foreach (var item in CameraAdjustObj)
            {
                if (item.name != "Camera")
                {
                    item.SetActive(value);
                }
            }

            // The near clip plane is reset to 0.01 on every mode switch. CameraCutDeepSlider and
            // its input are not touched here, so they keep their previous display until they are
            // changed.
            GlobalObject.camera3D.nearClipPlane = 0.01f;

            // Panorama always starts at 60 degrees, and the slider listener then pushes that FOV
            // to the camera and to fnSetCloudPerspective. This only happens when the slider value
            // actually changes.
            if (!value)
            {
                CameraFovSlider.value = 60;
            }

            CamreaCorrectToggle.gameObject.SetActive(value);

            center3Dpanel.SetActive(value);
            NormalRenderText.SetActive(!value);
            PannoRenderText.SetActive(value);

            // Turning the first proportion toggle off and on again makes its onValueChanged fire
            // with isOn true, because a Toggle raises the event only on a change. That listener
            // picks the safe frame and the matching resolutions for normal mode.
            if (value && ProportionTrans.childCount > 0)
            {
                ProportionTrans.GetChild(0).GetComponent<Toggle>().isOn = false;
                ProportionTrans.GetChild(0).GetComponent<Toggle>().isOn = true;
            }
            else
            {
                // Panorama, and the case with no proportions, show only the Type 0 resolutions
                // (the ones that get no proportion toggle) and turn on the first interactable one;
                // showNum stops the search after that pick. Example: if Type 0 holds an ImageType
                // 1 node disabled by a zero free count and an enabled ImageType 2 node, the second
                // is selected.
                bool showNum = true;
                foreach (ResolutionPrefabNode item in ResolutionPrefabNodeList)
                {
                    if (item.Type == 0)
                    {
                        item.gameObject.SetActive(true);
                        if (showNum && item.gameObject.GetComponent<Toggle>().interactable)
                        {
                            item.gameObject.GetComponent<Toggle>().isOn = true;
                            showNum = false;
                        }
                    }
                    else
                    {
                        item.gameObject.SetActive(false);
                    }
                }
            }

            // In panorama the two normal-render light presets are relabelled with
            // panorama-specific localized keys. In normal mode they get back the label keyed by
            // their node name, which CreateLightPackage_Auto sets to the package Name.
            for (int i = 0; i < LightTrans.childCount; i++)
            {
                if (LightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                {
                    RenderImageItemNode LightTransItemNode = LightTrans.GetChild(i)
                        .GetComponent<RenderImageItemNode>();
                    if (LightTransItemNode != null)
                    {
                        if (LightTransItemNode.renderlighType ==
                            RenderLightPackage.CVRenderNormal)
                        {
                            if (value)
                            {
                                LightTransItemNode.Text.text =
                                    MultilingualController.GetLocalizationStringByKey(LightTransItemNode.name);
                            }
                            else
                            {
                                LightTransItemNode.Text.text =
                                    MultilingualController.GetLocalizationStringByKey("极速全景");
                            }
                        }
                        else if (LightTransItemNode.renderlighType ==
                                 RenderLightPackage.CVRenderNormalGamma22)
                        {
                            if (value)
                            {
                                LightTransItemNode.Text.text =
                                    MultilingualController.GetLocalizationStringByKey(LightTransItemNode.name);
                            }
                            else
                            {
                                LightTransItemNode.Text.text =
                                    MultilingualController.GetLocalizationStringByKey("极速全景Gamma2.2");
                            }
                        }
                    }
                }
            }

            // Layouts are rebuilt at once so that container sizes reflect the toggles just shown
            // or hidden, without waiting for the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(RightContTran.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(ResolutionTrans.transform.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(ProportionTrans.transform.GetComponent<RectTransform>());
            RefreshRenderCamera();
        }
    }

    /// <summary>
    /// Wires every control listener once. The listeners read fields such as curPackageSetting,
    /// _room and JsonValue at event time, so they follow whatever Open and the light-package
    /// builders assign later.
    /// </summary>
    public override void Init()
    {
        // These listeners act only for the toggle that became on; the one switched off by its
        // group also raises onValueChanged and is ignored. RefreshRenderCamera, run inside the
        // setter before curType changes, derives its own type from NormalRenderTog, and its
        // buttons read curType only when clicked.
        NormalRenderTog.onValueChanged.AddListener((bool a) =>
        {
            if (NormalRenderTog.isOn)
            {
                SwitchPanoAndNormal = true;
                curType = 0;
            }
        });
        PanoRenderTog.onValueChanged.AddListener((bool a) =>
        {
            if (PanoRenderTog.isOn)
            {
                SwitchPanoAndNormal = false;
                curType = 1;
            }
        });


        // Opening the picture library also clears the red dot.
        PotographBtn.onClick.AddListener(() =>
        {
            if (RenderRedDot.gameObject.activeSelf)
            {
                RenderRedDot.gameObject.SetActive(false);
            }

            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        CancelBtn.onClick.AddListener(() => { CloseState(); });
        // The wall toggles send "full", "half" or "none" to the scene only when switched on.
        // BirdSetWall sets them from CHouse3D.homeModeWallStatus.
        FullWallTog.onValueChanged.AddListener((bool a) =>
        {
            if (FullWallTog.isOn)
            {
                CUserInterface.userInterface.fnHomeModeWallHeight("full");
            }
        });
        HalfWallTog.onValueChanged.AddListener((bool a) =>
        {
            if (HalfWallTog.isOn)
            {
                CUserInterface.userInterface.fnHomeModeWallHeight("half");
            }
        });
        NoneWallTog.onValueChanged.AddListener((bool a) =>
        {
            if (NoneWallTog.isOn)
            {
                CUserInterface.userInterface.fnHomeModeWallHeight("none");
            }
        });
        // Switching between automatic and custom lighting rebuilds the matching package list, and
        // each builder hides the other list's container.
        AutoLightBtn.onValueChanged.AddListener((bool a) =>
        {
            if (AutoLightBtn.isOn)
            {
                CreateLighPackage(false);
            }
        });
        CusLightBtn.onValueChanged.AddListener((bool a) =>
        {
            if (CusLightBtn.isOn)
            {
                CreateLighPackage(true);
            }
        });
        CreatCusLightBtn.onClick.AddListener(() =>
        {
            // At most ten custom light templates are allowed. With 10 or more children in
            // CusLightTrans, a localized warning toast is shown and the create panel does not
            // open. Otherwise the create panel receives JsonValue, the current mode string.
            if (CusLightTrans.childCount >= 10)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                    MultilingualController.GetLocalizationStringByKey("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限"),
                    (int)StateMessageTypeClass.aleatWaringState);
                return;
            }

            UIBaseManger.GetWindow<RenderCreateLightPanel>().Open(JsonValue);
        });
        SwitchBtn.onClick.AddListener(() => { SwitchCamera = !SwitchCamera; });
        // Moving the FOV slider updates the 3D camera, the input text and the preset dots. The
        // cloud command gets the truncated whole number, so a slider value of 60.7 sends "0_60".
        CameraFovSlider.onValueChanged.AddListener((float a) =>
        {
            GlobalObject.camera3D.fieldOfView = CameraFovSlider.value;
            CameraFovInput.text = CameraFovSlider.value.ToString();
            SetCamerScaleSliderState();

            CSencesController.Instance.fnSetCloudPerspective("0_" + ((int)CameraFovSlider.value).ToString());
        });
        // The height slider holds meters and moves only the orbit target's y. The input shows
        // millimeters, so 1.55 is shown as "1550".
        CameraHeightSlider.onValueChanged.AddListener((float a) =>
        {
            Camera3dTBorbit.target.position = new Vector3(Camera3dTBorbit.target.position.x, CameraHeightSlider.value,
                Camera3dTBorbit.target.position.z);
            CameraHeightInput.text = ((int)(CameraHeightSlider.value * 1000)).ToString();
        });
        // The near clip slider is in meters and its input in hundredths, so 0.25 is shown as "25".
        CameraCutDeepSlider.onValueChanged.AddListener((float a) =>
        {
            GlobalObject.camera3D.nearClipPlane = CameraCutDeepSlider.value;
            CameraCutDeepInput.text = ((int)(CameraCutDeepSlider.value * 100)).ToString();
        });

        // The preset buttons and their dots set 45, 60 or 120 degrees, and the slider listener
        // does the rest.
        CameraFovSingleBtn.onClick.AddListener(() => { CameraFovSlider.value = 45; });
        CameraFovStandBtn.onClick.AddListener(() => { CameraFovSlider.value = 60; });
        CameraFovWideBtn.onClick.AddListener(() => { CameraFovSlider.value = 120; });
        CameraFovSingleDotBtn.onClick.AddListener(() => { CameraFovSlider.value = 45; });
        CameraFovStandDotBtn.onClick.AddListener(() => { CameraFovSlider.value = 60; });
        CameraFovWideDotBtn.onClick.AddListener(() => { CameraFovSlider.value = 120; });

        // The nested conditional clamps to [45, 120]: 30 becomes 45, 90 stays 90 and 200 becomes
        // 120. Unparsable text leaves num at 0 and so gives 45. The input text is rewritten only
        // by the slider listener, and only when the slider value changes.
        CameraFovInput.onEndEdit.AddListener((string a) =>
        {
            int num = 0;
            int.TryParse(CameraFovInput.text, out num);
            CameraFovSlider.value = num < 120 ? num > 45 ? num : 45 : 120;
        });

        // The input is in millimeters, converted to meters and clamped to [0.3, maxValue]. With
        // maxValue 2.8, "1500" gives 1.5 and "5000" gives 2.8. Text that does not parse as an
        // integer gives 0, and so 0.3.
        CameraHeightInput.onEndEdit.AddListener((string a) =>
        {
            int num = 0;
            float realNum = 0;
            if (int.TryParse(CameraHeightInput.text, out num))
            {
                realNum = num / 1000f;
            }

            CameraHeightSlider.value =
                realNum < CameraHeightSlider.maxValue ? realNum > 0.3f ? realNum : 0.3f : CameraHeightSlider.maxValue;
        });

        // The angle is clamped to [-90, 90] and written back to the input before it is passed to
        // CameraAngleSlider. For example, "120" becomes 90 and "abc" becomes 0.
        CameraAngleInput.onEndEdit.AddListener((string a) =>
        {
            int num = 0;
            int.TryParse(CameraAngleInput.text, out num);
            num = num < 90 ? num > -90 ? num : -90 : 90;
            CameraAngleInput.text = num.ToString();
            CameraAngleSlider.setHanderPositionByIdealPitchAngle(num, true);
        });

        // The input is in hundredths of a meter, clamped to [0.01, 3]: "50" gives 0.5, "0" gives
        // 0.01 and "400" gives 3.
        CameraCutDeepInput.onEndEdit.AddListener((string a) =>
        {
            int num = 0;
            float realNum = 0;
            if (int.TryParse(CameraCutDeepInput.text, out num))
            {
                realNum = num / 100f;
            }

            CameraCutDeepSlider.value = realNum < 3 ? realNum > 0.01f ? realNum : 0.01f : 3;
        });

        // Saving is refused while the tip panel is open, with a localized prompt instead.
        // Otherwise the view is saved under curType. The correction flag is passed only while the
        // correction toggle is shown, which happens in normal mode.
        SaveCameraLocatedBtn.onClick.AddListener(() =>
        {
            if (UIBaseManger.GetWindow<RenderTipImagePanel>().gameObject.activeSelf == true)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请将相机移动至房间内"), 1f);
                return;
            }

            if (CamreaCorrectToggle.gameObject.activeSelf)
            {
                CUserInterface.userInterface.fnSaveRenderCamera(curType.ToString(), CamreaCorrectToggle.isOn);
            }
            else
            {
                CUserInterface.userInterface.fnSaveRenderCamera(curType.ToString(), false);
            }
        });

        CamreaCorrectToggle.onValueChanged.AddListener((bool a) =>
        {
        });

        // The exposure input is a 0 to 100 percentage, clamped and written back, then handed to
        // the slider as 0 to 1. For example, "150" becomes "100" with slider 1, and "-5" becomes
        // "0".
        CameraExposedInput.onEndEdit.AddListener((string a) =>
        {
            float CameraExposedValue = 0;
            float.TryParse(CameraExposedInput.text, out CameraExposedValue);
            CameraExposedValue = CameraExposedValue < 100 ? CameraExposedValue > 0 ? CameraExposedValue : 0 : 100;
            CameraExposedInput.text = CameraExposedValue.ToString();
            CameraExposedSlider.value = CameraExposedValue / 100;
        });
        // Exposure maps inversely from the slider: ExposedValue = (s - 1) * -8 + 5.5, so s = 0
        // gives 13.5, s = 0.5 gives 9.5 and s = 1 gives 5.5. SetPackageSetting uses the inverse 1
        // - (E - 5.5) / 8. The value is written into curPackageSetting, which a light package
        // selection sets.
        CameraExposedSlider.onValueChanged.AddListener((float a) =>
        {
            curPackageSetting.ExposedValue = (CameraExposedSlider.value - 1) * -8 + 5.5f;
            CameraExposedInput.text = (CameraExposedSlider.value * 100).ToString();
        });

        // Uses the same 0 to 100 clamp and 0 to 1 hand-off as the exposure input.
        OutSideInput.onEndEdit.AddListener((string a) =>
        {
            float OutSideValue = 0;
            float.TryParse(OutSideInput.text, out OutSideValue);
            OutSideValue = OutSideValue < 100 ? OutSideValue > 0 ? OutSideValue : 0 : 100;
            OutSideInput.text = OutSideValue.ToString();
            OutSideSlider.value = OutSideValue / 100;
        });
        // Outside brightness is stored as s * 10 + 1, so the slider range 0 to 1 maps to 1 to 11,
        // and 0.5 gives 6. The value goes into the OutSideValues entry that GetOutSideValues
        // returns for curPackageSetting: from program data in bird view, from _room otherwise.
        // When no entry comes back, only the text changes.
        OutSideSlider.onValueChanged.AddListener((float a) =>
        {
            OutSideInput.text = (OutSideSlider.value * 100).ToString();
            if (JsonValue == "BirdView")
            {
                var curpackagevalue = ShareMethods.currentProgramData.GetOutSideValues(curPackageSetting);
                if (curpackagevalue != null)
                {
                    curpackagevalue.OutSideValue = OutSideSlider.value * 10 + 1;
                }
            }
            else
            {
                var curpackagevalue = _room.GetOutSideValues(curPackageSetting);
                if (curpackagevalue != null)
                {
                    curpackagevalue.OutSideValue = OutSideSlider.value * 10 + 1;
                }
            }
        });

        // Uses the same 0 to 100 clamp and 0 to 1 hand-off as the other percentage inputs.
        LightsInput.onEndEdit.AddListener((string a) =>
        {
            float LightsValue = 0;
            float.TryParse(LightsInput.text, out LightsValue);
            LightsValue = LightsValue < 100 ? LightsValue > 0 ? LightsValue : 0 : 100;
            LightsInput.text = LightsValue.ToString();
            LightsSlider.value = LightsValue / 100;
        });
        // Light fill is stored as s * 2, so the slider covers 0 to 2. The default LightsValue of 1
        // shows as slider 0.5 and text "50".
        LightsSlider.onValueChanged.AddListener((float a) =>
        {
            curPackageSetting.LightsValue = LightsSlider.value * 2;
            LightsInput.text = (LightsSlider.value * 100).ToString();
        });

        // The flag is raised before the call, so a second click during a slow submission is
        // rejected. It stays raised until callAPIEnd or CloseState clears it.
        BeginRenderBtn.onClick.AddListener(() =>
        {
            if (beginCallApi)
            {
                string txt = MultilingualController.GetLocalizationStringByKey("正在提交渲染,请稍后再试");
                PCController.pcController.showAlertMessage(txt, 3f);
                return;
            }

            beginCallApi = true;
            renderController.BeginRenderBtnClick();
        });
    }


    /// <summary>
    /// Called when a submission ends, so that BeginRenderBtn can submit again.
    /// </summary>
    public void callAPIEnd()
    {
        beginCallApi = false;
    }

    /// <summary>
    /// Colors the 45 and 60 degree dots: a dot gets DotFillColor when the FOV is at or above its
    /// preset, and DotColor when below it. At 50 the 45 dot is filled and the 60 dot is plain; at
    /// 30 both are plain; at 90 both are filled. The 120 dot is not recolored here.
    /// </summary>
    public void SetCamerScaleSliderState()
    {
        if (CameraFovSlider.value >= 60)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotFillColor;
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotFillColor;
        }
        else if (CameraFovSlider.value >= 45)
        {
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotFillColor;
        }

        if (CameraFovSlider.value < 45)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotColor;
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotColor;
        }
        else if (CameraFovSlider.value < 60)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotColor;
        }
    }

    /// <summary>
    /// Prepares the panel for JsonValue "Normal" (a single room) or "BirdView" (the whole program).
    /// Any other value skips both mode blocks and runs only the shared steps below.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        renderController.RenderCompeleteAnimi();
        renderController.SetCurRenderTimes.Clear();
        // _room is looked up from the clicked room GUID on every open, so it can be null in bird
        // view. Code that also runs in bird view checks it.
        _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (JsonValue == "Normal")
        {
            OpenSetState(true);
            // "1" turns render mode on in the scene, and CloseState sends "0".
            CUserInterface.userInterface.fnSetCloudRenderStatus("1");
            OpenSetPanel();
            Camera3dTBorbit.isInRenderImage = true;
            RefreshRenderCamera();
            curType = 0;
            ShareMethods.Goto3DSetHouseCenterPoint(ShareMethods.shareMethods.getCurrentRoomAllPointData(_room));
            DrawRoomScript.drawRoomScript.SetRenderInSingleRoom(_room, false);
            // Rooms with saved custom light modes open on the custom list. Turning a toggle on
            // fires its listener and builds the list. An already-on toggle raises nothing, which
            // is why the cached-configuration path below calls CreateLighPackage again.
            if (_room.customerLightModeList.Count > 0)
            {
                CusLightBtn.isOn = true;
            }
            else
            {
                AutoLightBtn.isOn = true;
            }

            // The correction toggle follows the mode, so it is shown only when normal mode is
            // active.
            CamreaCorrectToggle.gameObject.SetActive(SwitchPanoAndNormal);
        }
        else if (JsonValue == "BirdView")
        {
            // Bird view hides the mode tabs and camera adjustments and applies the stored wall
            // height. Its saved cameras and light modes come from ShareMethods.currentProgramData
            // rather than from _room.
            OpenSetState(false);
            RefreshRenderCamera();
            CUserInterface.userInterface.fnSetCloudRenderStatus("1");
            curType = 2;

            // Passes null rather than a room's point data, unlike normal mode.
            ShareMethods.Goto3DSetHouseCenterPoint(null);

            if (ShareMethods.currentProgramData.homeModeCustomerLightModeList.Count > 0)
            {
                CusLightBtn.isOn = true;
            }
            else
            {
                AutoLightBtn.isOn = true;
            }
        }

        UIBaseManger.CloseOpenPane();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();
        // The 2D preview camera runs only while the panel is open, and CloseState turns it off
        // again.
        Show2DCamera.gameObject.SetActive(true);
        CalV3ToV2();
        CameraCtrl.ResetImage(false);
        // imageType starts at 1, so the first proportion selection in CreateScaleAndOutsideUI
        // prefers a resolution with ImageType 1.
        renderController.imageType = 1;
        // The coin balance is fetched asynchronously and stored in renderController.Coincount by
        // RenderCountCallBack.
        PCController.pcController.personGetRenderCoin(ZFTools.GetCustomerID(), RenderCountCallBack);
        // Cached configuration is reused only for identities other than YeZhu and when both lists
        // are non-empty. Otherwise a loading overlay is shown and RenderConfigCallBack finishes
        // the build. Settings are seeded before the light list is built, because selecting a light
        // package looks up its settings.
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu && renderImageScale != null && renderImageScale.Count > 0 &&
            renderOutsideImage != null && renderOutsideImage.Count > 0)
        {
            SetRennderPackagegSettingList();
            CreateScaleAndOutsideUI();
            CreateLighPackage(CusLightBtn.isOn);
        }
        else
        {
            CUserInterface.fnSetLoading("1");
            PCController.pcController.personGetRenderConfig(ZFTools.GetCustomerID(), RenderConfigCallBack);
        }
    }

    /// <summary>
    /// While the user drags the orbit camera with the mouse or keys, the 2D marker follows at each
    /// physics step. The height slider tracks the target's y only when the allowed maximum is above
    /// 0.3 m, which is the lower clamp used by the height input.
    /// </summary>
    public void FixedUpdate()
    {
        if (this.gameObject.activeSelf)
        {
            if (Camera3dTBorbit.onDragCamera || Camera3dTBorbit.onKeyDragCamera)
            {
                CalV3ToV2();
                if (Camera3dTBorbit.RenderImageMaxHeight > 0.3f)
                    CameraHeightSlider.value = Camera3dTBorbit.target.position.y;
            }
        }
    }

    /// <summary>
    /// Projects the orbit target into the 2D preview: its (x, z) becomes (x, y) in houseAnchor's
    /// local plane, scaled by ShareMethods.exceptNum, and then goes to screen space through
    /// Show2DCamera. The screen point is scaled by image width over texture width and shifted so
    /// the image center is (0, 0). With a 1024-wide texture, a 2048 by 1024 image and screen point
    /// (512, 256), the result is (1024, 512) - (1024, 512) = (0, 0). The x ratio scales both axes.
    /// </summary>
    public void CalV3ToV2()
    {
        Vector3 tempPosition = GlobalObject.houseAnchor.transform.TransformPoint(new Vector3(
            Camera3dTBorbit.target.position.x, Camera3dTBorbit.target.position.z, 0) * ShareMethods.exceptNum);
        Vector2 position = Show2DCamera.WorldToScreenPoint(tempPosition);
        position = CameraCtrl.imageTrans.sizeDelta.x / Show2DCamera.targetTexture.width * position -
                   CameraCtrl.imageTrans.sizeDelta / 2;
        // The marker moves only when the point lies within half of CameraCtrl.littleScale on both
        // axes; otherwise it keeps its last position.
        if (CameraCtrl.littleScale.x / 2 > Mathf.Abs(position.x) && CameraCtrl.littleScale.y / 2 > Mathf.Abs(position.y))
        {
            CameraDrag.rect.anchoredPosition = position;
        }
    }

    /// <summary>
    /// Resets the normal-mode camera controls from the scene: FOV to 60, height range and value
    /// from the room and the orbit target, and near clip from the camera. Room height is divided by
    /// 1000, so 2800 gives a slider maximum of 2.8. The orbit also receives that maximum as
    /// RenderImageMaxHeight.
    /// </summary>
    public void OpenSetPanel()
    {
        // Setting NormalRenderTog on runs SwitchPanoAndNormal = true only if it was off. The text
        // swap below repeats that setter's effect for the case where it was already on.
        NormalRenderTog.isOn = true;
        NormalRenderText.SetActive(false);
        PannoRenderText.SetActive(true);
        CameraFovSlider.value = 60;
        CameraFovInput.text = "60";
        SetCamerScaleSliderState();

        CameraHeightSlider.maxValue = (float)ZFTools.RoomHeight() / 1000f;
        CameraHeightSlider.value = Camera3dTBorbit.target.position.y;
        CameraHeightInput.text = ((int)(CameraHeightSlider.value * 1000)).ToString();
        Camera3dTBorbit.RenderImageMaxHeight = CameraHeightSlider.maxValue;
        CameraCutDeepSlider.value = GlobalObject.camera3D.nearClipPlane;
        CameraCutDeepInput.text = ((int)(CameraCutDeepSlider.value * 100)).ToString();
    }

    /// <summary>
    /// True shows the mode tabs and all camera adjustment blocks. False hides them, shows the bird
    /// view title and wall controls, and applies the stored wall height. NormalRenderTog is forced
    /// on first in both cases.
    /// </summary>
    private void OpenSetState(bool value)
    {
        NormalRenderTog.isOn = true;
        NormalRenderTog.gameObject.SetActive(value);
        PanoRenderTog.gameObject.SetActive(value);
        TopLineTrans.gameObject.SetActive(value);
        BirdViewTitle.SetActive(!value);
        WallsetText.SetActive(!value);
        WallSetTrans.SetActive(!value);
        if (!value)
        {
            BirdSetWall();
        }

        foreach (var item in CameraAdjustObj)
        {
            item.SetActive(value);
        }
    }

    /// <summary>
    /// Maps homeModeWallStatus 0, 1 and 2 to "full", "half" and "none"; any other value changes
    /// nothing. The command is sent explicitly as well as setting the toggle, because a toggle that
    /// is already on raises no event.
    /// </summary>
    public void BirdSetWall()
    {
        switch (CHouse3D.homeModeWallStatus)
        {
            case 0:
                FullWallTog.isOn = true;
                CUserInterface.userInterface.fnHomeModeWallHeight("full");
                break;
            case 1:
                HalfWallTog.isOn = true;
                CUserInterface.userInterface.fnHomeModeWallHeight("half");
                break;
            case 2:
                NoneWallTog.isOn = true;
                CUserInterface.userInterface.fnHomeModeWallHeight("none");
                break;
        }
    }

    //Panel存活时刷保存视角
    public void RefreshRenderCamera()
    {
        // Returns early when the panel is destroyed, disabled or inactive, or when ZFTools reports
        // the Scenes3D scene. Calls from the SwitchPanoAndNormal setter in those states therefore
        // change nothing.
        if (this == null || this.gameObject == null || !this.enabled ||
            !this.gameObject.activeSelf || ZFTools.IsCurrentScene(SceneNames.Scenes3D)) return;
        // Child 0 of SaveCameraTrans is kept, and all later children are destroyed from the end.
        // DestroyImmediate lowers childCount at once, so the rebuild and the layout pass in the
        // same frame see only the new entries.
        if (SaveCameraTrans.childCount > 1)
        {
            for (int i = SaveCameraTrans.childCount - 1; i >= 1; i--)
            {
                DestroyImmediate(SaveCameraTrans.GetChild(i).gameObject);
            }
        }

        // The list source follows the mode: bird view uses program data (2); otherwise
        // NormalRenderTog chooses the room's cameraList (0) or panoCameraList (1). With _room null
        // in modes 0 and 1, the list stays empty.
        int Type = 0;
        if (JsonValue == "BirdView")
        {
            Type = 2;
        }
        else if (NormalRenderTog.isOn == true)
        {
            Type = 0;
        }
        else
        {
            Type = 1;
        }


        List<RenderCameraDto> cameraList = new List<RenderCameraDto>();
        switch (Type)
        {
            case 0:
                if (_room != null)
                {
                    cameraList = _room.cameraList;
                }

                break;
            case 1:
                if (_room != null)
                {
                    cameraList = _room.panoCameraList;
                }

                break;
            case 2:
                cameraList = ShareMethods.currentProgramData.homeModeCameraList;
                break;
        }

        if (cameraList != null)
        {
            foreach (RenderCameraDto renderCameraDto in cameraList)
            {
                // Each saved view gets a node whose thumbnail loads through a tracked coroutine,
                // so CloseState can stop the download.
                GameObject obj = Instantiate(SaveCameraPrefab, SaveCameraTrans);
                SaveCameraPrefabNode renderCameraNode = obj.GetComponent<SaveCameraPrefabNode>();
                if (!(this == null || this.gameObject == null || !this.enabled ||
                      !this.gameObject.activeSelf || ZFTools.IsCurrentScene(SceneNames.Scenes3D)))
                {
                    IEnumerator ie = RenderImagePanelLoadTexture(renderCameraDto.listImage, renderCameraNode.Image);
                    Coroutines.Add(ie);
                    StartCoroutine(ie);
                }

                // Load and delete send GUID_curType, reading curType at click time. A GUID "abc"
                // clicked in panorama therefore becomes "abc_1".
                renderCameraNode.Button.onClick.AddListener(() =>
                {
                    CUserInterface.userInterface.fnLoadRenderCamera(renderCameraDto.GUID + "_" + curType);
                });
                // Deletion asks for confirmation. On confirm it sends the command, removes the
                // node at once and rebuilds the right column, so the gap closes in the same frame.
                renderCameraNode.DeleteBtn.onClick.AddListener(() =>
                {
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确认删除该视角"),
                        MultilingualController.GetLocalizationStringByKey("取消"),
                        MultilingualController.GetLocalizationStringByKey("确定"), "", (bool n) =>
                        {
                            if (n)
                            {
                                //删除
                                CUserInterface.userInterface.fnDeleteRenderCamera(renderCameraDto.GUID + "_" + curType);
                                DestroyImmediate(renderCameraNode.gameObject);
                                LayoutRebuilder.ForceRebuildLayoutImmediate(RightContTran
                                    .GetComponent<RectTransform>());
                                LayoutRebuilder.ForceRebuildLayoutImmediate(SaveCameraTrans
                                    .GetComponent<RectTransform>());
                            }
                        });
                });
            }
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(RightContTran.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(SaveCameraTrans.GetComponent<RectTransform>());
    }

    //保存视角回调
    public void loadRenderCameraEnd(RenderCameraDto renderCamera)
    {
        // Restores the panel from a loaded RenderCameraDto. Nothing is restored while
        // renderImageScale has not been loaded.
        if (renderImageScale != null)
        {
            int type = 0;
            int width, height;
            // Finds the scale Type that owns the saved imageResolutionID. type stays 0 when no
            // resolution matches.
            foreach (GetRenderConfigReponseData.RenderImageScale scale in renderImageScale)
            {
                foreach (GetRenderConfigReponseData.RenderImageScale.RenderImageResolution resolution in scale
                             .Resolution)
                {
                    if (resolution.ID == renderCamera.imageResolutionID)
                    {
                        type = scale.Type;
                        width = resolution.Width;
                        height = resolution.Height;
                        break;
                    }
                }
            }

            // Proportion toggles are named by their Type in CreateScaleAndOutsideUI, so a name
            // match selects the saved aspect ratio. Type 0 never gets a proportion toggle, so a
            // type of 0 selects nothing.
            for (int i = 0; i < ProportionTrans.childCount; i++)
            {
                if (ProportionTrans.GetChild(i) != null)
                {
                    if (ProportionTrans.GetChild(i).name == type.ToString())
                    {
                        ProportionTrans.GetChild(i).GetComponent<Toggle>().isOn = true;
                        break;
                    }
                }
            }


            // The marker is placed before the sliders are set. Setting CameraFovSlider runs its
            // listener, which updates the camera FOV and the cloud perspective.
            CalV3ToV2();

            float fov = (float)renderCamera.fieldOfView;
            CameraFovSlider.value = fov;
            // Height is read back from the orbit target, which the load has already moved, rather
            // than from the DTO.
            CameraHeightSlider.value = Camera3dTBorbit.target.position.y;
            CameraCutDeepSlider.value = (float)renderCamera.clippingPlanes;
            CamreaCorrectToggle.isOn = renderCamera.IsOpenCorrection;
        }
    }

    /// <summary>
    /// Leaves render mode. It clears the submit guard, sends "0", reverses Open's
    /// SetRenderInSingleRoom call for normal mode and returns the 3D camera to the screen. It then
    /// destroys generated toggles, stops tracked coroutines, closes this and related windows, and
    /// opens the main UI. RenderConfigCallBack also calls it when loading fails.
    /// </summary>
    public void CloseState()
    {
        beginCallApi = false;
        CUserInterface.userInterface.fnSetCloudRenderStatus("0");
        if (JsonValue == "Normal")
        {
            DrawRoomScript.drawRoomScript.SetRenderInSingleRoom(_room, true);
        }

        Camera3dTBorbit.isInRenderImage = false;
        SwitchCamera = false;
        DestroyPrefabs();
        BeginRenderBtn.interactable = true;
        // Only coroutines recorded in Coroutines are stopped. The list is cleared so the next Open
        // starts empty.
        foreach (var item in Coroutines)
        {
            StopCoroutine(item);
        }

        Coroutines.Clear();
        CamreaCorrectToggle.gameObject.SetActive(false);
        CamreaCorrectToggle.isOn = false;
        Close();
        // The coin count is zeroed, and Open fetches it again.
        renderController.Coincount = 0;
        Show2DCamera.gameObject.SetActive(false);
        UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.Instance.Open();
    }


    /// <summary>
    /// Destroys the resolution, proportion, outside-image and custom light nodes, and clears
    /// ResolutionPrefabNodeList. Destroy is deferred to the end of the frame, so children are
    /// walked from the last index. LightTrans nodes are kept and are reused by name on the next
    /// build.
    /// </summary>
    public void DestroyPrefabs()
    {
        ResolutionPrefabNodeList.Clear();

        for (int i = ResolutionTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ResolutionTrans.GetChild(i).gameObject);
        }

        for (int i = ProportionTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ProportionTrans.GetChild(i).gameObject);
        }

        for (int i = OutsideImageTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(OutsideImageTrans.GetChild(i).gameObject);
        }


        for (int i = CusLightTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(CusLightTrans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Builds either list in one method. When the range matches neither value, the preset branch
    /// falls back to OfficeLightPackage, and selecting a preset here loads no package setting. The
    /// custom branch matches the two CreateLightPackage_Customer methods except that it does not
    /// seed missing settings.
    /// </summary>
    public void CreateLighPackage_old(bool IsCustomer)
    {
        if (!IsCustomer)
        {
            LightTrans.gameObject.SetActive(true);
            //预设布渲染灯光套餐
            for (int i = 0; i < LightTrans.childCount; i++)
            {
                if (LightTrans.GetChild(i) != null)
                {
                    LightTrans.GetChild(i).gameObject.SetActive(false);
                }
            }

            CusLightTrans.gameObject.SetActive(false);
            CreatCusLightTrans.gameObject.SetActive(false);
            // The preset list is read as JSON from a Resources text asset, and packages with
            // Display 0 stay hidden.
            var msg_Txt = Resources.Load<TextAsset>("Share/LightPackageJson_V2").text;
            LightPackageData lightPackage = JsonConvert.DeserializeObject<LightPackageData>(msg_Txt);
            var packages = new List<lightpackage>();
            if (!string.IsNullOrEmpty(msg_Txt) && lightPackage != null)
            {
                // The first recognized range value picks OfficeLightPackage and the second picks
                // HomeLightPackage.
                if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                {
                    packages = lightPackage.OfficeLightPackage;
                }
                else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                {
                    packages = lightPackage.HomeLightPackage;
                }
                else
                {
                    //默认办公风格
                    packages = lightPackage.OfficeLightPackage;
                }

                foreach (var item in packages)
                {
                    if (item.Display != 0)
                    {
                        // Nodes are looked up by package Name, so repeated calls reuse existing
                        // toggles instead of adding duplicates.
                        if (LightTrans.Find(item.Name) == null)
                        {
                            GameObject obj = Instantiate(ImageSelectPrefab, LightTrans);
                            RenderImageItemNode light_Node = obj.GetComponent<RenderImageItemNode>();
                            obj.name = item.Name;
                            light_Node.Text.text =
                                MultilingualController.GetLocalizationStringByKey(item
                                    .Name);

                            string _ButtonImageName = item.MainImageName;
                            if (!string.IsNullOrEmpty(_ButtonImageName))
                            {
                                // The last four characters are cut from the image name before the
                                // sprite is loaded, so "sun.png" becomes "sun".
                                _ButtonImageName =
                                    _ButtonImageName.Remove(_ButtonImageName.Length - 4,
                                        4); //将.png");改成图名给预览农
                                light_Node.Image.sprite = ZFTools.LoadSprite(_ButtonImageName, "3D/灯光套餐主图");
                            }

                            light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();
                            light_Node.renderlighType = item.RenderlighType;

                            light_Node.Toggle.onValueChanged.AddListener((bool a) =>
                            {
                                if (light_Node.Toggle.isOn)
                                {
                                    CUserInterface.userInterface.fnSelectAutoLightPackage(
                                        Convert.ToInt32(light_Node.renderlighType).ToString());
                                }
                            });
                        }
                        else
                        {
                            LightTrans.Find(item.Name).gameObject.SetActive(true);
                        }
                    }
                }

                // If a toggle is already on, its package is sent again. Otherwise the first child
                // is switched on, and its listener sends the package.
                if (LightTrans.childCount > 0)
                {
                    bool haveSelect = false;
                    foreach (var item in LightTrans.GetComponentsInChildren<RenderImageItemNode>())
                    {
                        if (item.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectAutoLightPackage(
                                Convert.ToInt32(item.renderlighType).ToString());
                            haveSelect = true;
                            break;
                        }
                    }

                    if (!haveSelect)
                    {
                        LightTrans.GetChild(0).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                    }
                }
            }
        }
        else
        {
            CusLightTrans.gameObject.SetActive(true);
            CreatCusLightTrans.gameObject.SetActive(true);
            LightTrans.gameObject.SetActive(false);
            // Custom modes are matched to nodes by GUID, reordered into list order with
            // SetSiblingIndex, and given fresh listeners each time, because reused nodes keep
            // their old ones.
            bool haveSetCurrent = false;
            int sameTypeIndex = 0;
            if (JsonValue == "BirdView")
            {
                foreach (var item in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
                {
                    GameObject CusRenderLightObj;
                    //存在重复的则不删除创建
                    if (CusLightTrans.Find(item.GUID) != null)
                    {
                        CusRenderLightObj = CusLightTrans.Find(item.GUID).gameObject;
                    }
                    else
                    {
                        CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                    }

                    //保持各类型与渲染页面的一致order
                    CusRenderLightObj.transform.SetSiblingIndex(sameTypeIndex);
                    sameTypeIndex++;

                    CusRenderlightNode CusRenderLightNode =
                        CusRenderLightObj.GetComponent<CusRenderlightNode>();
                    CusRenderLightObj.name = item.GUID;
                    CusRenderLightNode.Text.text = item.name;
                    CusRenderLightNode.renderlighType = item.renderLightPackage;
                    CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();

                    CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                    CusRenderLightNode.Toggle.onValueChanged.AddListener((bool a) =>
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                        }
                    });
                    CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.EditBtn.onClick.AddListener(() =>
                    {
                        if (!string.IsNullOrEmpty(item.GUID))
                        {
                            CUserInterface.userInterface.fnEditCustomLightPackage(item.GUID);
                            UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                            UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                        }
                    });
                    CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.CopyBtn.onClick.AddListener(() =>
                    {
                        if (!string.IsNullOrEmpty(item.GUID))
                        {
                            CUserInterface.userInterface.fnCopyCustomLightPackage(item.GUID);
                            CreateLighPackage(true);
                        }
                    });
                    CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.DeleteBtn.onClick.AddListener(() =>
                    {
                        string content =
                            MultilingualController.GetLocalizationStringByKey("确认删除") + " " + item.name + " ?";
                        GlobalAlterPanel.Instance.Open(content,
                            MultilingualController.GetLocalizationStringByKey("取消"),
                            MultilingualController.GetLocalizationStringByKey("确定"), "",
                            (bool n) =>
                            {
                                if (n)
                                {
                                    if (!string.IsNullOrEmpty(item.GUID))
                                    {
                                        CUserInterface.userInterface.fnDeleteCustomLightPackage(item.GUID);
                                        Destroy(CusRenderLightObj);
                                        LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans
                                            .GetComponent<RectTransform>());
                                        LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran
                                            .GetComponent<RectTransform>());
                                        CreateLighPackage(IsCustomer);
                                    }
                                }
                            });
                    });
                    if (CusRenderLightObj.name == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
                    {
                        CusRenderLightNode.Toggle.isOn = true;
                        CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                        haveSetCurrent = true;
                    }
                }
            }
            else
            {
                foreach (var item in _room.customerLightModeList)
                {
                    GameObject CusRenderLightObj;
                    //存在重复的则不删除创建
                    if (CusLightTrans.Find(item.GUID) != null)
                    {
                        CusRenderLightObj = CusLightTrans.Find(item.GUID).gameObject;
                    }
                    else
                    {
                        CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                    }

                    //保持各类型与渲染页面的一致order
                    CusRenderLightObj.transform.SetSiblingIndex(sameTypeIndex);
                    sameTypeIndex++;

                    CusRenderlightNode CusRenderLightNode =
                        CusRenderLightObj.GetComponent<CusRenderlightNode>();
                    CusRenderLightObj.name = item.GUID;
                    CusRenderLightNode.Text.text = item.name;
                    CusRenderLightNode.renderlighType = item.renderLightPackage;
                    CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();

                    CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                    CusRenderLightNode.Toggle.onValueChanged.AddListener((bool a) =>
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                        }
                    });
                    CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.EditBtn.onClick.AddListener(() =>
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnEditCustomLightPackage(item.GUID);
                        }
                        else
                        {
                            CusRenderLightNode.Toggle.isOn = true;
                        }

                        CusRenderLightNode.BtnPar.SetActive(false);
                        _room.isOpenedSetLight = true;
                        UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                        UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                    });
                    CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.CopyBtn.onClick.AddListener(() =>
                    {
                        _room.copyCustomerLightMode(item.GUID, false);
                        CreateLighPackage(true);
                    });
                    CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.DeleteBtn.onClick.AddListener(() =>
                    {
                        string content =
                            MultilingualController.GetLocalizationStringByKey("确认删除") + " " + item.name + " ?";
                        GlobalAlterPanel.Instance.Open(content,
                            MultilingualController.GetLocalizationStringByKey("取消"),
                            MultilingualController.GetLocalizationStringByKey("确定"), "",
                            (bool n) =>
                            {
                                if (n)
                                {
                                    _room.deleteCustomerLightMode(item.GUID);
                                    Destroy(CusRenderLightObj);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans
                                        .GetComponent<RectTransform>());
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran
                                        .GetComponent<RectTransform>());
                                    CreateLighPackage(IsCustomer);
                                }
                            });
                    });
                    if (CusRenderLightObj.name == _room.curSelectCustomerLightModeGUID)
                    {
                        CusRenderLightNode.Toggle.isOn = true;
                        CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                        haveSetCurrent = true;
                    }
                }
            }


            // With no stored current mode, the first child is switched on.
            if (CusLightTrans.childCount > 0 && !haveSetCurrent)
            {
                CusLightTrans.GetChild(0).GetComponent<CusRenderlightNode>().Toggle.isOn = true;
            }

            LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Builds the preset list when IsCustomer is false. Otherwise it shows the custom container and
    /// builds that list from program data in bird view, or from _room. If no node matched the
    /// stored current GUID, it turns on the first active child that passes the component check,
    /// which runs that node's selection listener.
    /// </summary>
    public void CreateLighPackage(bool IsCustomer)
    {
        if (!IsCustomer)
        {
            CreateLightPackage_Auto();
        }
        else
        {
            CusLightTrans.gameObject.SetActive(true);
            CreatCusLightTrans.gameObject.SetActive(true);
            LightTrans.gameObject.SetActive(false);
            bool haveSetCurrent = false;
            if (JsonValue == "BirdView")
            {
                haveSetCurrent = CreateLightPackage_CustomerBirdView();
            }
            else
            {
                haveSetCurrent = CreateLightPackage_CustomerNormal();
            }

            if (CusLightTrans.childCount > 0 && !haveSetCurrent)
            {
                for (int i = 0; i < CusLightTrans.childCount; i++)
                {
                    if (CusLightTrans.GetChild(i).gameObject.activeSelf &&
                        CusLightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                    {
                        CusLightTrans.GetChild(i).GetComponent<CusRenderlightNode>().Toggle.isOn = true;
                        break;
                    }
                }
            }

            LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Hides every preset node, then shows or creates one node per displayed package from the
    /// mode's JSON file, so nodes left from the other mode's file stay hidden. When the range
    /// matches neither recognized value, packages stays empty and no preset is shown.
    /// </summary>
    public void CreateLightPackage_Auto()
    {
        LightTrans.gameObject.SetActive(true);
        //预设布渲染灯光套餐
        for (int i = 0; i < LightTrans.childCount; i++)
        {
            if (LightTrans.GetChild(i) != null)
            {
                LightTrans.GetChild(i).gameObject.SetActive(false);
            }
        }

        CusLightTrans.gameObject.SetActive(false);
        CreatCusLightTrans.gameObject.SetActive(false);

        // Bird view reads its own preset file.
        var fileUrl = "Share/LightPackageJson_V2";
        if (JsonValue == "BirdView")
        {
            fileUrl = "Share/LightPackageJson_V2_BirdView";
        }

        var msg_Txt = Resources.Load<TextAsset>(fileUrl).text;
        LightPackageData lightPackage = JsonConvert.DeserializeObject<LightPackageData>(msg_Txt);
        var packages = new List<lightpackage>();
        if (!string.IsNullOrEmpty(msg_Txt) && lightPackage != null)
        {
            if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
            {
                packages = lightPackage.OfficeLightPackage;
            }
            else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
            {
                packages = lightPackage.HomeLightPackage;
            }

            foreach (var item in packages)
            {
                if (item.Display != 0)
                {
                    if (LightTrans.Find(item.Name) == null)
                    {
                        GameObject obj = Instantiate(ImageSelectPrefab, LightTrans);
                        RenderImageItemNode light_Node = obj.GetComponent<RenderImageItemNode>();
                        obj.name = item.Name;
                        light_Node.Text.text =
                            MultilingualController.GetLocalizationStringByKey(item
                                .Name);

                        string _ButtonImageName = item.MainImageName;
                        if (!string.IsNullOrEmpty(_ButtonImageName))
                        {
                            // Uses the same four-character cut as above: "lamp.png" becomes
                            // "lamp".
                            _ButtonImageName =
                                _ButtonImageName.Remove(_ButtonImageName.Length - 4,
                                    4); //将.png");改成图名给预览农
                            light_Node.Image.sprite = ZFTools.LoadSprite(_ButtonImageName, "3D/灯光套餐主图");
                        }

                        light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();
                        light_Node.renderlighType = item.RenderlighType;
                        // Four package types get the SuggestTip badge.
                        if (light_Node.renderlighType == RenderLightPackage.CVRenderNormal ||
                            light_Node.renderlighType == RenderLightPackage.CVRenderNormalGamma22 ||
                            light_Node.renderlighType == RenderLightPackage.CVRenderHandle ||
                            light_Node.renderlighType == RenderLightPackage.CVRenderHandleGamma22)
                        {
                            light_Node.SuggestTip.SetActive(true);
                        }


                        // Selecting a preset sends its numeric type and loads its
                        // RennderPackagegSettingDto into the sliders. In bird view the setting
                        // comes from program data. In normal mode it comes from _room, and only
                        // when the room returns a setting for that type.
                        light_Node.Toggle.onValueChanged.AddListener((bool a) =>
                        {
                            if (light_Node.Toggle.isOn)
                            {
                                CUserInterface.userInterface.fnSelectAutoLightPackage(
                                    Convert.ToInt32(light_Node.renderlighType).ToString());
                                //更新参数信息

                                if (JsonValue == "BirdView")
                                {
                                    curPackageSetting =
                                        ShareMethods.currentProgramData.GetRennderPackagegSettingDto(light_Node
                                            .renderlighType);
                                    SetPackageSetting();
                                }
                                else if (_room != null)
                                {
                                    if (_room.GetRennderPackagegSettingDto(
                                            light_Node.renderlighType) != null)
                                    {
                                        curPackageSetting =
                                            _room.GetRennderPackagegSettingDto(light_Node.renderlighType);
                                        SetPackageSetting();
                                    }
                                }
                            }
                        });
                    }
                    else
                    {
                        LightTrans.Find(item.Name).gameObject.SetActive(true);
                    }
                }
            }

            // GetComponentsInChildren skips inactive nodes by default, so only the presets shown
            // above are checked. An already-on toggle gets its package resent and its settings
            // reloaded; in normal mode with _room null, the loop does not break. If no toggle is
            // on, the first active preset is switched on and its listener does the loading.
            if (LightTrans.childCount > 0)
            {
                bool haveSelect = false;
                foreach (var item in LightTrans.GetComponentsInChildren<RenderImageItemNode>())
                {
                    if (item.Toggle.isOn)
                    {
                        CUserInterface.userInterface.fnSelectAutoLightPackage(
                            Convert.ToInt32(item.renderlighType).ToString());
                        haveSelect = true;
                        if (JsonValue == "BirdView")
                        {
                            curPackageSetting =
                                ShareMethods.currentProgramData.GetRennderPackagegSettingDto(item.renderlighType);
                            SetPackageSetting();
                            break;
                        }
                        else
                        {
                            if (_room != null)
                            {
                                curPackageSetting = _room.GetRennderPackagegSettingDto(item.renderlighType);
                                SetPackageSetting();
                                break;
                            }
                        }
                    }
                }

                if (!haveSelect)
                {
                    for (int j = 0; j < LightTrans.childCount; j++)
                    {
                        if (LightTrans.GetChild(j).gameObject.activeSelf &&
                            LightTrans.GetChild(j).GetComponent<RenderImageItemNode>() != null)
                        {
                            LightTrans.GetChild(j).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Pushes curPackageSetting into the exposure, outside-brightness and light sliders. Each
    /// slider is assigned only when its target differs, because assigning the same value raises no
    /// onValueChanged; when equal, the input text is refreshed directly. Assigning a slider runs
    /// its listener, which writes the value back into the package settings.
    /// </summary>
    public void SetPackageSetting()
    {
        try
        {
            // The exposure block is shown only for the two handle package types. ExposedValue 9.5
            // gives slider 1 - 4 / 8 = 0.5 and text "50".
            if (curPackageSetting.PackageType == RenderLightPackage.CVRenderHandle ||
                curPackageSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
            {
                if (CameraExposedObj != null)
                {
                    CameraExposedObj.SetActive(true);
                }

                if (CameraExposedSlider != null)
                {
                    if (CameraExposedSlider.value == (1f - (float)(curPackageSetting.ExposedValue - 5.5) / 8f))
                    {
                        CameraExposedInput.text = (CameraExposedSlider.value * 100).ToString();
                    }
                    else
                    {
                        CameraExposedSlider.value = (1f - (float)(curPackageSetting.ExposedValue - 5.5) / 8f);
                    }
                }
            }
            else
            {
                if (CameraExposedObj != null)
                {
                    CameraExposedObj.SetActive(false);
                }
            }
        }
        catch
        {
            // Any exception in the exposure block, including one from a null curPackageSetting,
            // leaves the exposure block hidden.
            if (CameraExposedObj != null)
            {
                CameraExposedObj.SetActive(false);
            }
        }

        // Outside brightness v maps to slider (v - 1) / 10, so 6 gives 0.5. Exceptions in this
        // block and in the light block are swallowed, and the remaining steps are skipped.
        try
        {
            //预览页景亮度各值
            if (JsonValue == "BirdView")
            {
                var curpackagevalue = ShareMethods.currentProgramData.GetOutSideValues(curPackageSetting);
                if (curpackagevalue != null)
                {
                    if (OutSideSlider != null)
                    {
                        if (OutSideSlider.value == (float)(curpackagevalue.OutSideValue - 1) / 10f)
                        {
                            OutSideInput.text = (OutSideSlider.value * 100).ToString();
                        }
                        else
                        {
                            OutSideSlider.value = (float)(curpackagevalue.OutSideValue - 1) / 10f;
                        }
                    }
                }
            }
            else
            {
                var curpackagevalue = _room.GetOutSideValues(curPackageSetting);
                if (curpackagevalue != null)
                {
                    if (OutSideSlider != null)
                    {
                        if (OutSideSlider.value == (float)(curpackagevalue.OutSideValue - 1) / 10f)
                        {
                            OutSideInput.text = (OutSideSlider.value * 100).ToString();
                        }
                        else
                        {
                            OutSideSlider.value = (float)(curpackagevalue.OutSideValue - 1) / 10f;
                        }
                    }
                }
            }


//灯光补光    
            if (LightsSlider != null && LightsInput != null)
            {
                // Light fill v maps to slider v / 2, so the default 1 gives 0.5.
                if (LightsSlider.value == ((float)curPackageSetting.LightsValue / 2f))
                {
                    LightsInput.text = (LightsSlider.value * 100).ToString();
                }
                else
                {
                    LightsSlider.value = ((float)curPackageSetting.LightsValue / 2f);
                }
            }
        }
        catch
        {
        }
    }

    /// <summary>
    /// Builds custom light nodes from currentProgramData.homeModeCustomerLightModeList. It returns
    /// true if one matches curSelectCustomerLightModeGUID, which is then selected and loaded. Edit,
    /// copy and delete go through CUserInterface commands.
    /// </summary>
    public bool CreateLightPackage_CustomerBirdView()
    {
        int sameTypeIndex = 0;
        bool haveSetCurrent = false;
        foreach (var item in ShareMethods.currentProgramData.homeModeCustomerLightModeList)
        {
            GameObject CusRenderLightObj;
            //存在重复的则不删除创建
            if (CusLightTrans.Find(item.GUID) != null)
            {
                CusRenderLightObj = CusLightTrans.Find(item.GUID).gameObject;
            }
            else
            {
                CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
            }


            //保持各类型与渲染页面的一致order
            CusRenderLightObj.transform.SetSiblingIndex(sameTypeIndex);
            sameTypeIndex++;

            // Modes without settings get defaults once renderOutsideImage is loaded: ExposedValue
            // 9.5 for handle types, LightsValue 1, and each outside image's DefaultBrightness.
            // This gives exposure slider 0.5 and light slider 0.5.
            if (item.rennderPackagegSettingDto == null)
            {
                if (renderOutsideImage != null)
                {
                    RennderPackagegSettingDto renderSetting =
                        new RennderPackagegSettingDto();
                    renderSetting.PackageType = item.renderLightPackage;
                    if (renderSetting.PackageType == RenderLightPackage.CVRenderHandle ||
                        renderSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
                    {
                        renderSetting.ExposedValue = 9.5;
                    }

                    renderSetting.LightsValue = 1;
                    foreach (var OutSideItem in renderOutsideImage)
                    {
                        var currentOutside = new OutSideValues();
                        currentOutside.ID = OutSideItem.ID;
                        currentOutside.OutSideValue = OutSideItem.DefaultBrightness;
                        renderSetting.outSideValues.Add(currentOutside);
                    }

                    item.rennderPackagegSettingDto = renderSetting;
                }
            }


            CusRenderlightNode CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();
            CusRenderLightObj.name = item.GUID;
            CusRenderLightNode.Text.text = item.name;
            CusRenderLightNode.renderlighType = item.renderLightPackage;
            CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
            // All listeners are removed before new ones are added; otherwise reused nodes would
            // collect one more handler per rebuild.
            CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
            CusRenderLightNode.Toggle.onValueChanged.AddListener((bool a) =>
            {
                if (CusRenderLightNode.Toggle.isOn)
                {
                    CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                    if (item.rennderPackagegSettingDto != null)
                    {
                        curPackageSetting = item.rennderPackagegSettingDto;
                        SetPackageSetting();
                    }
                }
            });

            CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
            CusRenderLightNode.EditBtn.onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(item.GUID))
                {
                    CUserInterface.userInterface.fnEditCustomLightPackage(item.GUID);
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                    UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                }
            });
            CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
            CusRenderLightNode.CopyBtn.onClick.AddListener(() =>
            {
                if (!string.IsNullOrEmpty(item.GUID))
                {
                    CUserInterface.userInterface.fnCopyCustomLightPackage(item.GUID);
                    CreateLighPackage(true);
                }
            });
            CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
            // Delete asks for confirmation first. DestroyImmediate removes the node at once, so
            // the CreateLighPackage rebuild that follows no longer counts it.
            CusRenderLightNode.DeleteBtn.onClick.AddListener(() =>
            {
                string content = MultilingualController.GetLocalizationStringByKey("确认删除") + " " + item.name + " ?";
                GlobalAlterPanel.Instance.Open(content,
                    MultilingualController.GetLocalizationStringByKey("取消"),
                    MultilingualController.GetLocalizationStringByKey("确定"), "",
                    (bool n) =>
                    {
                        if (n)
                        {
                            if (!string.IsNullOrEmpty(item.GUID))
                            {
                                CUserInterface.userInterface.fnDeleteCustomLightPackage(item.GUID);
                                DestroyImmediate(CusRenderLightObj);
                                LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans
                                    .GetComponent<RectTransform>());
                                LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>
                                    ());
                                CreateLighPackage(true);
                            }
                        }
                    });
            });
            // Switching on the current mode also fires the toggle listener when it was off. The
            // explicit select and load cover a toggle that was already on.
            if (CusRenderLightObj.name == ShareMethods.currentProgramData.curSelectCustomerLightModeGUID)
            {
                CusRenderLightNode.Toggle.isOn = true;
                CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                if (item.rennderPackagegSettingDto != null)
                {
                    curPackageSetting = item.rennderPackagegSettingDto;
                    SetPackageSetting();
                }

                haveSetCurrent = true;
            }
        }

        return haveSetCurrent;
    }

    /// <summary>
    /// Does the same build from _room.customerLightModeList. With no room or an empty list, it
    /// returns false and builds nothing. Copy and delete act on _room directly instead of through
    /// CUserInterface.
    /// </summary>
    public bool CreateLightPackage_CustomerNormal()
    {
        bool haveSetCurrent = false;
        int sameTypeIndex = 0;
        if (_room != null && _room.customerLightModeList != null && _room.customerLightModeList.Count > 0)
        {
            foreach (var item in _room.customerLightModeList)
            {
                GameObject CusRenderLightObj;
                //存在重复的则不删除创建
                if (CusLightTrans.Find(item.GUID) != null)
                {
                    CusRenderLightObj = CusLightTrans.Find(item.GUID).gameObject;
                }
                else
                {
                    CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                }


                //保持各类型与渲染页面的一致order
                CusRenderLightObj.transform.SetSiblingIndex(sameTypeIndex);
                sameTypeIndex++;

                if (item.rennderPackagegSettingDto == null)
                {
                    if (renderOutsideImage != null)
                    {
                        RennderPackagegSettingDto renderSetting =
                            new RennderPackagegSettingDto();
                        renderSetting.PackageType = item.renderLightPackage;
                        if (renderSetting.PackageType == RenderLightPackage.CVRenderHandle ||
                            renderSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
                        {
                            renderSetting.ExposedValue = 9.5;
                        }

                        renderSetting.LightsValue = 1;
                        foreach (var OutSideItem in renderOutsideImage)
                        {
                            var currentOutside = new OutSideValues();
                            currentOutside.ID = OutSideItem.ID;
                            currentOutside.OutSideValue = OutSideItem.DefaultBrightness;
                            renderSetting.outSideValues.Add(currentOutside);
                        }

                        item.rennderPackagegSettingDto = renderSetting;
                    }
                }

                CusRenderlightNode CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();
                CusRenderLightObj.name = item.GUID;
                CusRenderLightNode.Text.text = item.name;
                CusRenderLightNode.renderlighType = item.renderLightPackage;
                CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
                CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                CusRenderLightNode.Toggle.onValueChanged.AddListener((bool a) =>
                {
                    if (CusRenderLightNode.Toggle.isOn)
                    {
                        CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                        if (item.rennderPackagegSettingDto != null)
                        {
                            curPackageSetting = item.rennderPackagegSettingDto;
                            SetPackageSetting();
                        }
                    }
                });

                CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                // Edit first makes this mode the selected one, so its settings are loaded before
                // the settings panel opens. It then hides this node's BtnPar and sets the room's
                // isOpenedSetLight.
                CusRenderLightNode.EditBtn.onClick.AddListener(() =>
                {
                    if (!CusRenderLightNode.Toggle.isOn)
                    {
                        CusRenderLightNode.Toggle.isOn = true;
                    }

                    CUserInterface.userInterface.fnEditCustomLightPackage(item.GUID);
                    CusRenderLightNode.BtnPar.SetActive(false);
                    _room.isOpenedSetLight = true;
                    UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                    UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderImagePanelObj.SetActive(false);
                });
                CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                CusRenderLightNode.CopyBtn.onClick.AddListener(() =>
                {
                    // Copy adds a mode to the room, then the whole custom list is rebuilt to show
                    // it.
                    _room.copyCustomerLightMode(item.GUID, false);
                    CreateLighPackage(true);
                });
                CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                CusRenderLightNode.DeleteBtn.onClick.AddListener(() =>
                {
                    string content =
                        MultilingualController.GetLocalizationStringByKey("确认删除") + " " + item.name + " ?";
                    GlobalAlterPanel.Instance.Open(content,
                        MultilingualController.GetLocalizationStringByKey("取消"),
                        MultilingualController.GetLocalizationStringByKey("确定"), "",
                        (bool n) =>
                        {
                            if (n)
                            {
                                _room.deleteCustomerLightMode(item.GUID);
                                DestroyImmediate(CusRenderLightObj);
                                LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans
                                    .GetComponent<RectTransform>());
                                LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>
                                    ());
                                CreateLighPackage(true);
                            }
                        });
                });
                if (CusRenderLightObj.name == _room.curSelectCustomerLightModeGUID)
                {
                    CusRenderLightNode.Toggle.isOn = true;
                    CUserInterface.userInterface.fnSelectCustomLightPackage(item.GUID);
                    if (item.rennderPackagegSettingDto != null)
                    {
                        curPackageSetting = item.rennderPackagegSettingDto;
                        SetPackageSetting();
                    }

                    haveSetCurrent = true;
                }
            }
        }

        return haveSetCurrent;
    }

    /// <summary>
    /// 渲染币回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void RenderCountCallBack(bool state, GetRenderCoinReponseData data)
    {
        // Only a successful response updates the coin count; state is not consulted.
        if (data.IsOperationSuccess)
        {
            renderController.Coincount = data.Result;
        }
    }

    /// <summary>
    /// Handles the configuration request from Open. On success it caches ImageScale and
    /// OutsideImage for later opens, seeds settings, builds the light list and then the proportion
    /// and outside UI, and hides the loading overlay. On failure it hides the overlay, shows a
    /// localized error for 3 seconds, uploads a diagnosis text with state and ErrorMessage, and
    /// closes through CloseState.
    /// </summary>
    private void RenderConfigCallBack(bool state, GetRenderConfigReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            renderImageScale = data.Result.ImageScale;
            renderOutsideImage = data.Result.OutsideImage;
            SetRennderPackagegSettingList();
            CreateLighPackage(CusLightBtn.isOn);
            CreateScaleAndOutsideUI();
            CUserInterface.fnSetLoading("0");
        }
        else
        {
            CUserInterface.fnSetLoading("0");

            string txt = MultilingualController.GetLocalizationStringByKey("获取渲染配置信息失败,请重试");
            PCController.pcController.showAlertMessage(txt, 3f);

            PCExampleClass pcClass = new PCExampleClass();
            txt += "RenderImagePanel - RenderConfigCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                txt = txt + string.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            }

            pcClass.UploadAppDiagnosisForError(txt);
            CloseState();
        }
    }

    //初始化用户的设置（自动和个人）开启前灯光参数用户可以更改
    void SetRennderPackagegSettingList()
    {
        // Seeds defaults only when the list is empty, so values edited during earlier opens
        // persist. Each displayed preset gets its PackageType, ExposedValue 9.5 for the two handle
        // types, LightsValue 1, and one OutSideValues entry per outside image at its
        // DefaultBrightness. renderOutsideImage must be loaded before this runs.
        if (JsonValue == "BirdView")
        {
            if (ShareMethods.currentProgramData != null &&
                ShareMethods.currentProgramData.RennderPackagegSettingList.Count == 0)
            {
                var msg_Txt = Resources.Load<TextAsset>("Share/LightPackageJson_V2_BirdView").text;
                LightPackageData lightPackage = JsonConvert.DeserializeObject<LightPackageData>(msg_Txt);
                var packages = new List<lightpackage>();
                if (!string.IsNullOrEmpty(msg_Txt) && lightPackage != null)
                {
                    if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                    {
                        packages = lightPackage.OfficeLightPackage;
                    }
                    else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                    {
                        packages = lightPackage.HomeLightPackage;
                    }

                    foreach (var item in packages)
                    {
                        if (item.Display != 0)
                        {
                            RennderPackagegSettingDto renderSetting = new RennderPackagegSettingDto();
                            renderSetting.PackageType = item.RenderlighType;
                            if (renderSetting.PackageType == RenderLightPackage.CVRenderHandle ||
                                renderSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
                            {
                                renderSetting.ExposedValue = 9.5;
                            }

                            renderSetting.LightsValue = 1;
                            foreach (var OutSideItem in renderOutsideImage)
                            {
                                var currentOutside = new OutSideValues();
                                currentOutside.ID = OutSideItem.ID;
                                currentOutside.OutSideValue = OutSideItem.DefaultBrightness;
                                renderSetting.outSideValues.Add(currentOutside);
                            }

                            ShareMethods.currentProgramData.RennderPackagegSettingList.Add(renderSetting);
                        }
                    }
                }
            }
        }
        else
        {
            if (_room != null)
            {
                if (_room.RennderPackagegSettingList.Count == 0)
                {
                    var msg_Txt = Resources.Load<TextAsset>("Share/LightPackageJson_V2").text;
                    LightPackageData lightPackage = JsonConvert.DeserializeObject<LightPackageData>(msg_Txt);
                    var packages = new List<lightpackage>();
                    if (!string.IsNullOrEmpty(msg_Txt) && lightPackage != null)
                    {
                        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                        {
                            packages = lightPackage.OfficeLightPackage;
                        }
                        else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                        {
                            packages = lightPackage.HomeLightPackage;
                        }

                        foreach (var item in packages)
                        {
                            if (item.Display != 0)
                            {
                                RennderPackagegSettingDto renderSetting = new RennderPackagegSettingDto();
                                renderSetting.PackageType = item.RenderlighType;
                                if (renderSetting.PackageType == RenderLightPackage.CVRenderHandle ||
                                    renderSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
                                {
                                    renderSetting.ExposedValue = 9.5;
                                }

                                renderSetting.LightsValue = 1;
                                foreach (var OutSideItem in renderOutsideImage)
                                {
                                    var currentOutside = new OutSideValues();
                                    currentOutside.ID = OutSideItem.ID;
                                    currentOutside.OutSideValue = OutSideItem.DefaultBrightness;
                                    renderSetting.outSideValues.Add(currentOutside);
                                }

                                _room.RennderPackagegSettingList.Add(renderSetting);
                            }
                        }
                    }
                }

                // Custom modes in the room get the same defaults when they have none. Bird view
                // custom modes are instead seeded while their list is built.
                if (_room.customerLightModeList.Count > 0)
                {
                    foreach (var item in _room.customerLightModeList)
                    {
                        if (item.rennderPackagegSettingDto == null)
                        {
                            RennderPackagegSettingDto renderSetting = new RennderPackagegSettingDto();
                            renderSetting.PackageType = item.renderLightPackage;
                            if (renderSetting.PackageType == RenderLightPackage.CVRenderHandle ||
                                renderSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
                            {
                                renderSetting.ExposedValue = 9.5;
                            }

                            renderSetting.LightsValue = 1;
                            foreach (var OutSideItem in renderOutsideImage)
                            {
                                var currentOutside = new OutSideValues();
                                currentOutside.ID = OutSideItem.ID;
                                currentOutside.OutSideValue = OutSideItem.DefaultBrightness;
                                renderSetting.outSideValues.Add(currentOutside);
                            }

                            item.rennderPackagegSettingDto = renderSetting;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 根据图片生成合适视角的和室外亮度list
    /// </summary>
    private void CreateScaleAndOutsideUI()
    {
        // isYeZhu limits which resolutions a proportion shows, and turns the ImageType 1 price
        // into a free-image count.
        bool isYeZhu = ZFTools.PersonIdentity == CustomerIdentity.YeZhu;
        ToggleGroup renderScaletoggleGroup = ResolutionTrans.GetComponent<ToggleGroup>();
        if (renderScaletoggleGroup != null)
        {
            // Switch-off is allowed while toggles are built and reselected, so code can turn off
            // the last toggle that is on without the group turning it back on. It is disallowed
            // again once a selection exists.
            renderScaletoggleGroup.allowSwitchOff = true;
        }

        foreach (var renderScale in renderImageScale)
        {
            foreach (var resolution in renderScale.Resolution)
            {
                // Only resolutions with ImageType up to 5 get a toggle.
                if (resolution.ImageType <= 5)
                {
                    GameObject resolutionObj = Instantiate(ResolutionPrefab, ResolutionTrans);
                    Toggle resolutionObjToggle = resolutionObj.GetComponent<Toggle>();
                    if (renderScaletoggleGroup != null)
                    {
                        resolutionObjToggle.group = renderScaletoggleGroup;
                    }

                    ResolutionPrefabNode resolutionNode = resolutionObj.GetComponent<ResolutionPrefabNode>();

                    ResolutionPrefabNodeList.Add(resolutionNode);
                    resolutionNode.Type = renderScale.Type;
                    resolutionNode.ImageType = resolution.ImageType;
                    resolutionNode.NameText.text =
                        MultilingualController.getMultilingualByKey(resolution.DisplayName);
                    resolutionNode.PixelText.text = resolution.Width + "*" + resolution.Height;
                    resolutionNode.Width = resolution.Width;
                    resolutionNode.Height = resolution.Height;
                    resolutionNode.Coin = (int)resolution.Coin;
                    // For YeZhu, ImageType 1 shows a free count instead of a price. The action
                    // added to SetCurRenderTimes relabels the node whenever the controller reports
                    // a count, and a count of 0 disables and deselects the toggle. RenderTimes is
                    // seeded from FreeImageNum.
                    if (isYeZhu && resolutionNode.ImageType == 1)
                    {
                        Action<int> action = delegate(int n)
                        {
                            resolutionNode.CoinText.text = n.ToString() + " " +
                                                           MultilingualController.getMultilingualByKey("张免费");
                            if (n == 0)
                            {
                                resolutionObjToggle.interactable = false;
                                resolutionObjToggle.isOn = false;
                            }
                        };
                        renderController.SetCurRenderTimes.Add(action);

                        renderController.RenderTimes = resolution.FreeImageNum;
                    }
                    else
                    {
                        // A price of 0 shows the localized free label; otherwise the coin amount
                        // is shown with a localized unit.
                        resolutionNode.CoinText.text = resolution.Coin == 0
                            ? MultilingualController.getMultilingualByKey("免费")
                            : resolution.Coin.ToString() + " " + MultilingualController.getMultilingualByKey("渲染币");
                    }

                    // Selecting a resolution turns off every other resolution node by hand. It
                    // then hands width, height, image type, resolution ID and cost to
                    // renderController and sends a "4_" perspective command. For 1920*1080 at FOV
                    // 60, scale Type 1 and a 1154 by 649.125 safe frame, the command is
                    // "4_1920_1080_60_1_1154_649.125".
                    resolutionNode.Toggle.onValueChanged.AddListener((bool a) =>
                    {
                        if (resolutionNode.Toggle.isOn)
                        {
                            foreach (var item in ResolutionPrefabNodeList)
                            {
                                if (resolutionNode != item)
                                {
                                    if (item.Toggle.isOn)
                                    {
                                        item.Toggle.isOn = false;
                                    }
                                }
                            }

                            renderController.imageType = resolutionNode.ImageType;
                            renderController.imageResolutionID = resolution.ID;
                            renderController.curRenderPixelWidth = resolutionNode.Width;
                            renderController.curRenderPixelHeight = resolutionNode.Height;

                            renderController.Coin = resolutionNode.Coin;
                            CSencesController.Instance.fnSetCloudPerspective("4_" +
                                                                             renderController.curRenderPixelWidth
                                                                                 .ToString() +
                                                                             "_" +
                                                                             renderController.curRenderPixelHeight
                                                                                 .ToString() +
                                                                             "_" + ((int)CameraFovSlider.value) + "_" +
                                                                             renderScale.Type + "_" +
                                                                             renderController.curSafelWidth +
                                                                             "_" + renderController.curSafeHeight);
                        }
                    });

                    resolutionObj.SetActive(false); //预设为不开启，有第一个按钮绑的显示信息开启
                }
            }

            // Type 0 gets no proportion toggle; SwitchPanoAndNormal shows its resolutions in
            // panorama mode. Other types get a toggle named by the Type number, which
            // loadRenderCameraEnd matches.
            if (renderScale.Type != 0)
            {
                GameObject proportionObj = Instantiate(ProportionPrefab, ProportionTrans);
                proportionObj.GetComponentInChildren<Text>().text = renderScale.DisplayName;
                proportionObj.name = renderScale.Type.ToString();
                Toggle proportionNodeToggle = proportionObj.GetComponent<Toggle>();
                proportionNodeToggle.group = ProportionTrans.GetComponent<ToggleGroup>();
                // Choosing a proportion resizes the safe frame, sets the near clip slider to 0,
                // and shows only that Type's resolutions, hiding and deselecting the rest. For
                // YeZhu, bird view keeps ImageType up to 2 and normal mode keeps only ImageType 1.
                // The resolution matching renderController.imageType is kept when interactable;
                // otherwise the first interactable one shown is selected.
                proportionNodeToggle.onValueChanged.AddListener((bool a) =>
                {
                    if (proportionNodeToggle.isOn)
                    {
                        setSafeFrames(renderScale.Type);
                        CameraCutDeepSlider.value = 0f;

                        bool showNum = true;
                        ResolutionPrefabNode firstActive = null;
                        foreach (ResolutionPrefabNode item in ResolutionPrefabNodeList)
                        {
                            if (item.Type == renderScale.Type)
                            {
                                //联动渲染图选项
                                if (isYeZhu)
                                {
                                    if (JsonValue == "BirdView")
                                    {
                                        if (item.ImageType > 2)
                                        {
                                            continue;
                                        }
                                    }
                                    else
                                    {
                                        if (item.ImageType != 1)
                                        {
                                            continue;
                                        }
                                    }
                                }

                                item.gameObject.SetActive(true);
                                if (firstActive == null && item.gameObject.GetComponent<Toggle>().interactable)
                                {
                                    firstActive = item;
                                }

                                //不切换分辨率则保留原来的，除了renderController.imageType不变的情况上干掉这串判断
                                if (showNum && renderController.imageType == item.ImageType &&
                                    item.gameObject.GetComponent<Toggle>().interactable)
                                {
                                    item.gameObject.GetComponent<Toggle>().isOn = true;
                                    showNum = false;
                                }
                            }
                            else
                            {
                                item.gameObject.GetComponent<Toggle>().isOn = false;
                                item.gameObject.SetActive(false);
                            }
                        }

                        if (showNum && firstActive != null &&
                            firstActive.gameObject.GetComponent<Toggle>().interactable)
                        {
                            firstActive.gameObject.GetComponent<Toggle>().isOn = true;
                        }
                    }
                });
            }
        }

        // Switching on the first proportion runs its listener, which selects the resolution.
        if (ProportionTrans.childCount > 0)
        {
            ProportionTrans.GetChild(0).GetComponent<Toggle>().isOn = true;
        }

        if (renderScaletoggleGroup != null)
        {
            renderScaletoggleGroup.allowSwitchOff = false;
        }


        // In bird view only outside images with ID 7, 8 or 10 are listed.
        foreach (var outsideImage in renderOutsideImage)
        {
            if (JsonValue == "BirdView" && outsideImage.ID != 7 && outsideImage.ID != 8 && outsideImage.ID != 10)
            {
                continue;
            }

            RenderImageItemNode outsideImageNode =
                Instantiate(ImageSelectPrefab, OutsideImageTrans).GetComponent<RenderImageItemNode>();
            if (!(this == null || this.gameObject == null || !this.enabled ||
                  !this.gameObject.activeSelf || ZFTools.IsCurrentScene(SceneNames.Scenes3D)))
            {
                IEnumerator ie =
                    RenderImagePanelLoadTexture(outsideImage.ButtonImageURL, outsideImageNode.Image);
                Coroutines.Add(ie);
                StartCoroutine(ie);
            }

            outsideImageNode.Toggle.group = OutsideImageTrans.GetComponent<ToggleGroup>();
            Debug.Log("outsideImage.DisplayName = " + outsideImage.DisplayName);
            outsideImageNode.Text.text = MultilingualController.GetLocalizationStringByKey(outsideImage.DisplayName);
            // Selecting an outside image sends "ID_DefaultBrightness", so ID 7 with brightness 6
            // gives "7_6". It then moves the brightness slider to the stored value for the current
            // package, and the slider's listener writes that value back.
            outsideImageNode.Toggle.onValueChanged.AddListener((bool a) =>
            {
                if (outsideImageNode.Toggle.isOn)
                {
                    CUserInterface.userInterface.fnSetHDRIDAndBrightness(outsideImage.ID.ToString() + "_" +
                                                                         outsideImage.DefaultBrightness.ToString());

                    //更新参数信息
                    if (JsonValue == "BirdView")
                    {
                        var curpackagevalue = ShareMethods.currentProgramData.GetOutSideValues(curPackageSetting);
                        if (curpackagevalue != null)
                        {
                            OutSideSlider.value = (float)(curpackagevalue.OutSideValue - 1) / 10f;
                        }
                    }
                    else
                    {
                        if (_room != null && curPackageSetting != null)
                        {
                            var curpackagevalue = _room.GetOutSideValues(curPackageSetting);
                            if (curpackagevalue != null)
                            {
                                OutSideSlider.value = (float)(curpackagevalue.OutSideValue - 1) / 10f;
                            }
                        }
                    }
                }
            });
        }

        // The first outside image is switched on, so a background is chosen after every build.
        if (OutsideImageTrans.childCount > 0)
        {
            OutsideImageTrans.GetChild(0).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
        }

        // Each nested ContentSizeFitter is rebuilt after the container so it picks up the children
        // just created.
        LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        foreach (ContentSizeFitter contentSizeFitter in LeftContTran.GetComponentsInChildren<ContentSizeFitter>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(contentSizeFitter.transform.GetComponent<RectTransform>());
        }
    }

    private void setSafeFrames(int type)
    {
        // Computes the safe frame for an aspect Type inside a 1080 by 1920 area minus margins.
        // Width is 1080 - 103 * 2 = 874 and height is 1920 - 383 * 2 = 1154. Types 1 to 4 use
        // 16:9, 9:16, 4:3 and 3:4, and any other type keeps 1:1.
        float SourceContentWidth = 1080;
        float SourceContentHeight = 1920;
        float _SafeWidthLines = 380f;
        float _SafeHeightLines = 100f;

        Transform renderbg = center3Dpanel.transform.Find("CutBG");
        Transform panding_trans = renderbg.parent.Find("Panding"); //呼吸边框


        float ContentWidth = SourceContentWidth - (_SafeHeightLines + 3) * 2;
        float ContentHeight = SourceContentHeight - (_SafeWidthLines + 3) * 2;
        float widthScale = 1;
        float heightScale = 1;
        switch (type)
        {
            case 1:
                widthScale = 16;
                heightScale = 9;
                break;
            case 2:
                widthScale = 9;
                heightScale = 16;
                break;
            case 3:
                widthScale = 4;
                heightScale = 3;
                break;
            case 4:
                widthScale = 3;
                heightScale = 4;
                break;
        }

        // The frame starts 874 tall and ratio times 874 wide, and is capped to 1154 wide when it
        // exceeds that. So 16:9 gives 1553.8, capped to 1154 by 649.125; 9:16 gives 491.625 by
        // 874; 4:3 gives 1154 by 865.5; 3:4 gives 655.5 by 874; 1:1 gives 874 by 874.
        renderController.curSafelWidth = ContentWidth * (widthScale / heightScale);
        renderController.curSafeHeight = ContentWidth;

        if (renderController.curSafelWidth > ContentHeight)
        {
            renderController.curSafelWidth = ContentHeight;
            renderController.curSafeHeight = ContentHeight / (widthScale / heightScale);
        }


        // The frame's localScale is tweened over 0.3 s only when the size changes. The breathing
        // border is hidden during the tween, and FramesAnmi shows it at the new size after the
        // same 0.3 s.
        Vector3 wantScale = new Vector3(renderController.curSafelWidth, renderController.curSafeHeight, 1);
        if (wantScale != renderbg.localScale)
        {
            renderbg.DOScale(wantScale, 0.3f).SetEase(Ease.InOutSine);

            panding_trans.gameObject.SetActive(false);

            if (!(this == null || this.gameObject == null || !this.enabled ||
                  !this.gameObject.activeSelf || ZFTools.IsCurrentScene(SceneNames.Scenes3D)))
            {
                IEnumerator ie = FramesAnmi(panding_trans.GetComponent<RectTransform>(),
                    new Vector2(renderController.curSafelWidth, renderController.curSafeHeight));
                Coroutines.Add(ie);
                StartCoroutine(ie);
            }
        }
    }

    /// <summary>
    /// Waits 0.3 seconds, the length of the scale tween, then shows the border at the given size.
    /// When the panel is destroyed or disabled, it only yields one frame.
    /// </summary>
    IEnumerator FramesAnmi(RectTransform pandingRec, Vector2 size)
    {
        if (this == null || this.gameObject == null || !this.enabled)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(0.3f);
            pandingRec.gameObject.SetActive(true);
            pandingRec.sizeDelta = size;
        }
    }

    /// <summary>
    /// Parses a RoomImageLibrary from JSON and deletes the texture of the first image whose
    /// CloudRenderID matches. A null result or an empty list does nothing, and later matches are
    /// left alone.
    /// </summary>
    public void DeleteUpPhoto(string json, int UpdateResolutionRenderID)
    {
        RoomImageLibrary roomImageLibrary =
            JsonConvert.DeserializeObject<RoomImageLibrary>(json);
        if (roomImageLibrary != null && roomImageLibrary.RoomImages.Count > 0)
        {
            foreach (var roomImage in roomImageLibrary.RoomImages)
            {
                if (roomImage.CloudRenderID == UpdateResolutionRenderID)
                {
                    CUserInterface.userInterface.fnDeleteSolutionTexture(roomImage.imageID);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Downloads an image with WWW and sets it as the target Image's sprite, with the pivot at the
    /// lower left. On a download error or a destroyed target, nothing is set. It is started through
    /// Coroutines so that CloseState can stop it.
    /// </summary>
    IEnumerator RenderImagePanelLoadTexture(string url, Image image)
    {
        if (this == null || this.gameObject == null || !this.enabled)
        {
            yield return null;
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                if (www.isDone)
                {
                    Texture2D tex = www.texture;
                    if (image != null)
                    {
                        image.sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                    }
                }
            }
        }
    }
}
