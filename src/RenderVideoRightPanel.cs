/*
 * Drives a side panel that edits one of three selections in a video-path editor: a single camera,
 * a whole path, or a segment between two cameras. Each SetRightPanel overload stores its selection
 * in curDragCam, curLocus or curSelectCut and shows only the matching sub-view. Awake wires the
 * sliders, buttons and inputs that write values back to the 3D camera, the selected object and the
 * package settings. Most inputs clamp typed text and then set a slider, so the slider's listener
 * does the actual write for both paths. CloseRightPanel clears all three selections and hides
 * every view.
 */
using LitJson;
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Dilitech.Net;
using LinqTools;
using DG.Tweening;

public class RenderVideoRightPanel : MonoBehaviour
{
    #region
    public RenderVideoPanel renderVideoPanel;

    public GameObject CameraSetView;
    public TBOrbit Camera3dTBorbit;
    public Transform RightContTran;

    public Slider CameraFovSlider;
    public Slider CameraHeightSlider;
    public RenderVideoAngleScalerController CameraAngleSlider;
    public Slider CameraCutDeepSlider;

    /// <summary>
    /// Dot colours used by SetCamerScaleSliderState. DotFillColor marks a FOV preset the slider has
    /// reached or passed, and DotColor marks one it has not reached.
    /// </summary>
    private Color DotFillColor = new Color(219f / 255f, 219f / 255f, 219f / 255f);
    private Color DotColor = new Color(70f / 255f, 70f / 255f, 75f / 255f);

    public InputField CameraFovInput;

    public Text cameraHeightText;

    public InputField CameraHeightInput;
    public InputField CameraAngleInput;
    public InputField CameraCutDeepInput;

    public Button CameraFovSingleBtn;
    public Button CameraFovStandBtn;
    public Button CameraFovWideBtn;

    public Button CameraFovSingleDotBtn;
    public Button CameraFovStandDotBtn;
    public Button CameraFovWideDotBtn;

    public Button CameraDeleteBtn;

    public GameObject CameraExposedObj;
    public InputField CameraExposedInput;
    public Slider CameraExposedSlider;


    public GameObject OutSideObj;
    public InputField OutSideInput;
    public Slider OutSideSlider;


    public GameObject LightsObj;
    public InputField LightsInput;
    public Slider LightsSlider;


    public GameObject LocusSetView;
    public Button LocusCopyBtn;
    public Button LocusDeleteBtn;
    public Toggle FocusModeTog;

    public GameObject SequenceInputParent;
    public InputField SequenceInput;

    public GameObject FocusHeightInputParent;
    public InputField FocusHeightInput;
    public Slider FocusHeightSlider;

    public GameObject CutLocusSetView;
    public Button CreateCameraBtn;
    public InputField SecondInput;
    #endregion
    [HideInInspector]
    public int curRenderPixelWidth;
    [HideInInspector]
    public int curRenderPixelHeight;

    /// <summary>
    /// Set to false only when the user cancels the "enable focus" dialog. The toggle is then forced
    /// off, and this flag keeps that re-entry from showing the "focus closed" alert.
    /// </summary>
    private bool showCloseFocusAlert = true;

    /// <summary>
    /// True only while SetRightPanel(locus) copies the path's focus state into FocusModeTog. The
    /// toggle listener then skips all its side effects, such as the dialog and changeVideoPath.
    /// </summary>
    private bool isOpenSet = false;

    public void Awake()
    {
        // In portrait output (width smaller than height), a FOV above 100 only shows an alert and
        // returns before anything is applied to the camera or the path.
        CameraFovSlider.onValueChanged.AddListener((a) =>
        {
            if (curRenderPixelWidth < curRenderPixelHeight)
            {
                if (CameraFovSlider.value > 100)
                {
                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("FOV数值过高,请降低该数值."), 3);
                    return;
                }
            }
            GlobalObject.camera3D.fieldOfView = CameraFovSlider.value;
            CameraFovInput.text = CameraFovSlider.value.ToString();
            SetCamerScaleSliderState();

            // The cloud view receives the FOV truncated to an integer after a "0_" prefix, so 60.7
            // is sent as "0_60".
            CSencesController.Instance.fnSetCloudPerspective("0_" + ((int)CameraFovSlider.value).ToString());

            if (CameraAngleSlider.fovImage != null)
            {
                // Rotates the 3D FOV wedge to the pitch plus half the FOV. The half comes from
                // integer division, so 45 gives 22. The fill is FOV/360 of a circle, so 60 fills
                // about 0.167.
                float idealPitch = (int)GlobalObject.camera3D.GetComponent<TBOrbit>().IdealPitch;
                float cameraFoc = (int)CameraFovSlider.value / 2;
                CameraAngleSlider.fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, idealPitch + cameraFoc));
                CameraAngleSlider.fovImage.GetComponent<Image>().fillAmount = CameraFovSlider.value / 360;
            }
            // Dereferences curDragCam without a null check. The listener therefore needs a camera
            // selected, as SetRightPanel(camera) arranges before it sets the slider. The 2D wedge
            // is rotated by 90 plus the camera's angle plus half the FOV.
            if (curDragCam.angleController.fovImage != null)
            {
                curDragCam.angleController.fov = (int)CameraFovSlider.value;
                curDragCam.angleController.fovImage.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 90 + curDragCam.angleController.myAngle + CameraFovSlider.value / 2));
                curDragCam.angleController.fovImage.GetComponent<Image>().fillAmount = CameraFovSlider.value / 360;
            }
            curDragCam.fov = (int)CameraFovSlider.value;


            renderVideoPanel.pathAnimationController.RefreshPathData();
        });
        CameraHeightSlider.onValueChanged.AddListener((a) =>
        {
            // The slider holds metres and the input shows millimetres, so 1.5 shows as "1500". The
            // orbit target, the camera's Height and the Y of its Vec all move together before the
            // path is refreshed.
            Camera3dTBorbit.target.position = new Vector3(Camera3dTBorbit.target.position.x, CameraHeightSlider.value, Camera3dTBorbit.target.position.z);
            CameraHeightInput.text = ((int)(CameraHeightSlider.value * 1000))+"";
            curDragCam.Height = (int)(CameraHeightSlider.value * 1000);
            curDragCam.Vec = new Vector3(curDragCam.Vec.x, CameraHeightSlider.value, curDragCam.Vec.z);
            curDragCam.RefreshVec();
            renderVideoPanel.pathAnimationController.RefreshPathData();
        });
        CameraCutDeepSlider.onValueChanged.AddListener((a) =>
        {
            // The near clip plane is shown in hundredths, so a slider value of 0.25 displays "25".
            GlobalObject.camera3D.nearClipPlane = CameraCutDeepSlider.value;
            CameraCutDeepInput.text = ((int)(CameraCutDeepSlider.value * 100)).ToString();
            curDragCam.clip = CameraCutDeepSlider.value;
            renderVideoPanel.pathAnimationController.RefreshPathData();
        });
        CameraFovSingleBtn.onClick.AddListener(() =>
        {
            // Preset buttons only set the slider; its listener applies the FOV. Each dot button
            // below repeats the preset of its matching button.
            CameraFovSlider.value = 45;
        });
        CameraFovStandBtn.onClick.AddListener(() =>
        {
            CameraFovSlider.value = 60;
        });
        CameraFovWideBtn.onClick.AddListener(() =>
        {
            CameraFovSlider.value = 120;
        });
        CameraFovSingleDotBtn.onClick.AddListener(() =>
        {
            CameraFovSlider.value = 45;
        });
        CameraFovStandDotBtn.onClick.AddListener(() =>
        {
            CameraFovSlider.value = 60;
        });
        CameraFovWideDotBtn.onClick.AddListener(() =>
        {
            CameraFovSlider.value = 120;
        });
        CameraDeleteBtn.onClick.AddListener(() =>
        {
            CameraDelete();
        });
        CameraFovInput.onEndEdit.AddListener((a) =>
        {
            int iValue = 0;
            int.TryParse(CameraFovInput.text, out iValue);
            // Clamps to 45–120. Unparseable text becomes 0 and so 45, and the slider listener
            // rewrites the text.
            CameraFovSlider.value = iValue < 120 ? (iValue > 45 ? iValue : 45) : 120;
        });
        CameraHeightInput.onEndEdit.AddListener((a) =>
        {
            int iValue = 0;
            float fValue = 0;
            if (int.TryParse(CameraHeightInput.text, out iValue))
            {
                fValue = (float)iValue / 1000;
            }
            // Converts millimetres to metres and clamps to 0.3 up to the slider maximum. With a
            // maximum of 2.8, "2500" gives 2.5, and bad text gives 0.3.
            CameraHeightSlider.value = fValue < CameraHeightSlider.maxValue ? (fValue > .3f ? fValue : .3f) : CameraHeightSlider.maxValue;
        });
        CameraAngleInput.onEndEdit.AddListener((a) =>
        {
            int value = 0;
            int.TryParse(CameraAngleInput.text, out value);
            // Clamps the pitch to -90–90 and writes the clamped value back before moving the angle
            // handle.
            value = value < 90 ? (value > -90 ? value : -90) : 90;
            CameraAngleInput.text = value.ToString();
            CameraAngleSlider.setHanderPositionByIdealPitchAngle(value, true);
        });
        CameraCutDeepInput.onEndEdit.AddListener((a) =>
        {
            int iValue = 0;
            float fValue = 0;
            if (int.TryParse(CameraCutDeepInput.text, out iValue))
            {
                fValue = (float)iValue / 100;
            }
            // Reads hundredths and clamps to 0.01–3, so "150" gives 1.5 and "900" gives 3.
            CameraCutDeepSlider.value = fValue < 3 ? (fValue > 0.01f ? fValue : 0.01f) : 3;
        });
        CameraExposedInput.onEndEdit.AddListener((a) =>
        {
            float value = 0;
            float.TryParse(CameraExposedInput.text, out value);
            // The field is a percentage from 0 to 100, while the slider runs from 0 to 1.
            value = value < 100 ? (value > 0 ? value : 0) : 100;
            CameraExposedInput.text = value.ToString();
            CameraExposedSlider.value = value / 100;
        });
        CameraExposedSlider.onValueChanged.AddListener((a) =>
        {
            // Maps the slider inversely onto ExposedValue: 1 gives 5.5, 0.5 gives 9.5 and 0 gives
            // 13.5.
            renderVideoPanel.curPackageSetting.ExposedValue = ((CameraExposedSlider.value-1) * -(8f)) + 5.5f;
            CameraExposedInput.text = (CameraExposedSlider.value * 100).ToString();
        });

        OutSideInput.onEndEdit.AddListener((a) =>
        {
            float value = 0;
            float.TryParse(OutSideInput.text, out value);
            value = value < 100 ? (value > 0 ? value : 0) : 100;
            OutSideInput.text = value.ToString();
            OutSideSlider.value = value / 100;
        });
        OutSideSlider.onValueChanged.AddListener((a) =>
        {
            OutSideInput.text = (OutSideSlider.value * 100).ToString();
            // GetOutSideValues may return null. In that case only the text changes. Otherwise
            // slider 0 maps to 1, 0.5 to 6 and 1 to 11.
            var outsideValue = renderVideoPanel._room.GetOutSideValues(renderVideoPanel.curPackageSetting);
            if (outsideValue != null)
            {
                outsideValue.OutSideValue = OutSideSlider.value * 10 + 1;
            }
        });

        LightsInput.onEndEdit.AddListener((a) =>
        {
            float value = 0;
            float.TryParse(LightsInput.text, out value);
            value = value < 100 ? (value > 0 ? value : 0) : 100;
            LightsInput.text = value.ToString();
            LightsSlider.value = value / 100;
        });
        LightsSlider.onValueChanged.AddListener((a) =>
        {
            // LightsValue ranges from 0 to 2, twice the slider value.
            renderVideoPanel.curPackageSetting.LightsValue = LightsSlider.value * 2;
            LightsInput.text = (LightsSlider.value * 100).ToString();
        });


        CreateCameraBtn.onClick.AddListener(() =>
        {
            craeteCamera();
        });
        // Sets the new duration first, then sums seconds over every camera of every path, so the
        // total includes the new value. If the total exceeds MaxSeconds, the old value is
        // restored. The alert's upper bound is the largest value that fits: if other cameras total
        // 40 and 15 is typed, the total is 55 and the bound is 10. With no segment selected, a
        // valid number does nothing.
        SecondInput.onEndEdit.AddListener(a =>
        {
            int value = 0;
            if (int.TryParse(SecondInput.text, out value))
            {
                if (curSelectCut != null)
                {
                    int sourcetime = curSelectCut.camera.seconds;
                    curSelectCut.camera.seconds = value;

                    int num = 0;
                    foreach (var item in renderVideoPanel.RenderLocusNodes)
                    {
                        foreach (var item1 in item.Cameras)
                        {
                            num = item1.seconds + num;
                        }
                    }
                    if (num > MaxSeconds)
                    {
                        int delmit = num - value;
                        PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("整体时长超过50秒,输入限制范围") + ":1 - " + ((MaxSeconds - delmit).ToString()), 3f);
                        curSelectCut.camera.seconds = sourcetime;
                        SecondInput.text = sourcetime + "";
                    }
                    else
                    {
                        // The curve is redrawn only when the new duration is kept.
                        curSelectCut.locusNode.DrawBezierCurve();
                    }
                }
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("时长输入错误,请重新设置"), 3f);
            }
        });
        LocusCopyBtn.onClick.AddListener(() =>
        {
            if (curLocus != null)
            {
                renderVideoPanel.CopyLocus(curLocus.index);
            }
        });
        LocusDeleteBtn.onClick.AddListener(() =>
        {
            // Refuses to delete the last remaining path. This check runs before the null check on
            // curLocus.
            if (renderVideoPanel.RenderLocusNodes.Count == 1)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("至少需要一条轨迹哦!"), 1);
                return;
            }
            if (curLocus != null)
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定删除当前轨迹?"),
                    MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", new Action<bool>((n) =>
                    {
                        if (n)
                        {
                            // The callback reads curLocus when the user confirms, not when the
                            // button was clicked.
                            renderVideoPanel.DeleteLocus(curLocus.index);
                        }
                    }));
            }
        });
        // The slider holds metres and focusHeight holds millimetres. The listener needs curLocus
        // set, which SetRightPanel(locus) does before it assigns the slider value.
        FocusHeightSlider.onValueChanged.AddListener(a=> {
            int height = (int)(FocusHeightSlider.value * 1000f);
            curLocus.focusHeight = height;
            FocusHeightInput.text = height + "";
            curLocus.changeFocusPointRefreshTargetData();
        });
        FocusHeightInput.onEndEdit.AddListener(a=> {
            // Accepts 0 up to the room height in millimetres. Out-of-range or unparseable text
            // only shows an alert and leaves everything unchanged. In-range text sets the slider,
            // whose listener already writes focusHeight and refreshes, and the next two lines
            // repeat that directly.
            int maxheight = (int)(FocusHeightSlider.maxValue * 1000f);
            int minheight = 0;
            int height = 0;
            if (int.TryParse(FocusHeightInput.text, out height))
            {
                if(height > maxheight  || height < minheight)
                {
                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("焦点高度输入错误,输入限制范围") + " : " + minheight + " - " + maxheight, 3f);
                    return;
                }
                FocusHeightSlider.value = height / 1000f;
                curLocus.focusHeight = height;
                curLocus.changeFocusPointRefreshTargetData();
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("焦点高度输入错误,输入限制范围") + " : " + minheight + " - " + maxheight, 3f);
            }
        });
        // Takes the current path's 1-based position in the list. Empty, unparseable or
        // out-of-range text restores the current position.
        SequenceInput.onEndEdit.AddListener(a =>
        {
            if (!string.IsNullOrEmpty(SequenceInput.text))
            {
                int num = 0;
                if (int.TryParse(SequenceInput.text, out num))
                {
                    if (num > renderVideoPanel.RenderLocusNodes.Count || num <= 0)
                    {
                        PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("输入数字限制范围")+ " : 1 - "+ renderVideoPanel.RenderLocusNodes.Count, 3f);
                        SequenceInput.text = (curLocus.index + 1).ToString();
                    }
                    else
                    {
                        if (num - 1 != curLocus.index)
                        {
                            // Moves the path by removing and reinserting it. For example, with
                            // three paths and the current one at index 0, typing 3 turns [A,B,C]
                            // into [B,C,A]. Every path is then renumbered, which expects each path
                            // to have at least one camera for its label.
                            renderVideoPanel.RenderLocusNodes.Remove(curLocus);
                            renderVideoPanel.RenderLocusNodes.Insert(num - 1, curLocus);
                            SequenceInput.text = (num).ToString();
                            for (int i = 0; i < renderVideoPanel.RenderLocusNodes.Count; i++)
                            {
                                renderVideoPanel.RenderLocusNodes[i].index = i;
                                renderVideoPanel.RenderLocusNodes[i].Cameras[0].IndexText.text = (i + 1).ToString();
                            }
                            curLocus = renderVideoPanel.RenderLocusNodes[num - 1];
                        }
                    }
                }
                else
                {
                    SequenceInput.text = (curLocus.index + 1).ToString();
                }
            }
            else
            {
                SequenceInput.text = (curLocus.index + 1).ToString();
            }
        });

        // Turning the toggle off hides the height controls and target marker, clears isOpenFocus
        // and collapses every camera's target line. Turning it on only asks for confirmation, and
        // the real change happens in the dialog callback. Any exception is reported as an alert
        // rather than thrown.
        FocusModeTog.onValueChanged.AddListener(a =>
        {
            try
            {
                if (!isOpenSet)
                {
                    if (!FocusModeTog.isOn)
                    {
                        if (showCloseFocusAlert)
                        {
                            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("已关闭相机视角聚焦模式"), 3);
                        }
                        FocusHeightSlider.gameObject.SetActive(false);
                        FocusHeightInputParent.gameObject.SetActive(false);
                        curLocus.renderVideoCameraTargetListener.transform.parent.gameObject.SetActive(false);
                        curLocus.isOpenFocus = false;
                        foreach (var item in curLocus.Cameras)
                        {
                            item.TargetLine.sizeDelta = Vector2.zero;
                        }
                    }
                    else
                    {
                        // Re-arms the close alert whenever the user switches focus mode on.
                        showCloseFocusAlert = true;
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("打开聚焦模式后,轨迹上的所有相机的设置都被自动调整,请确认是否打开?"),
                            MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", new Action<bool>((n) =>
                            {
                                if (n)
                                {
                                    FocusHeightSlider.gameObject.SetActive(true);
                                    FocusHeightInputParent.gameObject.SetActive(true);
                                    curLocus.renderVideoCameraTargetListener.transform.parent.gameObject.SetActive(true);
                                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("已开启相机视角聚焦模式"), 3);
                                    curLocus.isOpenFocus = true;
                                    // Places the focus marker automatically and refreshes the
                                    // path's target data.
                                    calculationFocusPoint();
                                }
                                else
                                {
                                    // Cancel forces the toggle back off. That re-enters this
                                    // listener on the off branch, and the cleared flag keeps it
                                    // from showing the close alert.
                                    showCloseFocusAlert = false;
                                    FocusModeTog.isOn = false;
                                }
                            }));
                    }
                    // This runs as soon as the dialog is opened, before the user answers it.
                    renderVideoPanel.changeVideoPath();
                }

            }
            catch (Exception e)
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("切换相机视角模式有问题,请重新选择轨迹后尝试.") + e.Message, 3f);
            }
        });
    }
    public void CameraDelete()
    {
        curDragCam.locusNode.deleteCamera(curDragCam);
    }
    /// <summary>
    /// Fills preset dots up to the current FOV. From 60 up, the single and standard dots are both
    /// filled. From 45 to below 60, only the single dot is filled. Below 45, neither is. At 50, the
    /// first block fills the single dot and the second resets the standard dot. The wide dot is
    /// never changed here.
    /// </summary>
    public void SetCamerScaleSliderState()
    {
        if (CameraFovSlider.value >= 60)
        {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotFillColor;
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotFillColor;
        }
        else if (CameraFovSlider.value >= 45)
        { CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotFillColor; }

        if (CameraFovSlider.value < 45) {
            CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotColor;
            CameraFovSingleDotBtn.transform.GetComponent<Image>().color = DotColor;
        }
        else if (CameraFovSlider.value < 60) { CameraFovStandDotBtn.transform.GetComponent<Image>().color = DotColor; }
    }
    /// <summary>
    /// Shows the camera sub-view. The delete button is visible only for cameras of type curveIndex.
    /// </summary>
    public void SetRightPanel(RenderVideoCamera2dAncDrag dragcamera)
    {
        if (dragcamera != null)
        {
            if (dragcamera.type == RenderVideoCamera2dAncDrag.CameraType.curveIndex)
            {
                CameraDeleteBtn.gameObject.SetActive(true);
            }
            else
            {
                CameraDeleteBtn.gameObject.SetActive(false);
            }
            gameObject.SetActive(true);
            // curDragCam must be assigned before the sliders are set, because their listeners
            // write into the selected camera. When a value is unchanged, Unity's Slider does not
            // raise onValueChanged, which is why the texts are also set explicitly below.
            curDragCam = dragcamera;
            CameraSetView.SetActive(true);
            LocusSetView.SetActive(false);
            CutLocusSetView.SetActive(false);
            CameraFovSlider.value = dragcamera.fov;
            CameraCutDeepSlider.value = (float)dragcamera.clip;

            CameraFovInput.text = CameraFovSlider.value.ToString();
            CameraCutDeepInput.text = ((int)(CameraCutDeepSlider.value * 100)).ToString();
            CameraAngleInput.text = dragcamera.VerAngle.ToString();
            CameraAngleSlider.setHanderPositionByIdealPitchAngle(dragcamera.VerAngle, true);

            // The maximum is set before the value, so a new height isn't clamped by the previous
            // room's maximum.
            CameraHeightSlider.maxValue = (float)ZFTools.RoomHeight() / 1000f;
            cameraHeightText.text = ((int)ZFTools.RoomHeight()) + "mm";
            CameraHeightSlider.value = dragcamera.Height / 1000f;
            if (GlobalObject.camera3D != null && GlobalObject.camera3D.GetComponent<TBOrbit>() != null)
            {
                // Turns the 3D orbit camera to match the 2D camera, with yaw equal to 270 minus
                // the camera's angle.
                GlobalObject.camera3D.GetComponent<TBOrbit>().IdealYaw = 270 - dragcamera.angle;
            }
            // While the camera's path is in focus mode, the pitch cannot be edited by typing or by
            // dragging the angle control.
            if (dragcamera.locusNode.isOpenFocus)
            {
                CameraAngleInput.interactable = false;
                CameraAngleSlider.fovImage.GetComponent<Button>().interactable = false;
                CameraAngleSlider.Hander.GetComponent<Button>().interactable = false;
                CameraAngleSlider.fovImage.GetComponent<RenderVideoAngleScalerController>().changeFocus(true);
                CameraAngleSlider.Hander.GetComponent<RenderVideoAngleScalerController>().changeFocus(true);
            }
            else
            {
                CameraAngleInput.interactable =true;
                CameraAngleSlider.fovImage.GetComponent<Button>().interactable = true;
                CameraAngleSlider.Hander.GetComponent<Button>().interactable = true;
                CameraAngleSlider.fovImage.GetComponent<RenderVideoAngleScalerController>().changeFocus(false);
                CameraAngleSlider.Hander.GetComponent<RenderVideoAngleScalerController>().changeFocus(false);
            }

            displayCameraArrow(dragcamera);
        }
    }

    public void displayCameraArrow(RenderVideoCamera2dAncDrag dragcamera)
    {
    }
    /// <summary>
    /// Shows the path sub-view and syncs its controls from the path's stored state.
    /// </summary>
    public void SetRightPanel(RenderLocusNode locus)
    {
        if (locus != null)
        {
            curLocus = locus;
            gameObject.SetActive(true);
            CameraSetView.SetActive(false);
            LocusSetView.SetActive(true);
            CutLocusSetView.SetActive(false);
            // Guards the toggle assignment so that showing a path neither opens the confirmation
            // dialog nor rebuilds the video path.
            isOpenSet = true;
            FocusModeTog.isOn = curLocus.isOpenFocus;
            isOpenSet = false;
            // The range is set before the value for the same clamping reason as the camera height.
            // Setting the value refreshes the path's target data through the slider listener.
            FocusHeightSlider.minValue = .0f;
            FocusHeightSlider.maxValue = (float)ZFTools.RoomHeight() / 1000f;
            FocusHeightSlider.value = curLocus.focusHeight / 1000f;
            if (curLocus.isOpenFocus)
            {
                FocusHeightSlider.gameObject.SetActive(true);
                FocusHeightInputParent.gameObject.SetActive(true);
                curLocus.renderVideoCameraTargetListener.transform.parent.gameObject.SetActive(true);
            }
            else
            {
                FocusHeightSlider.gameObject.SetActive(false);
                FocusHeightInputParent.gameObject.SetActive(false);
                curLocus.renderVideoCameraTargetListener.transform.parent.gameObject.SetActive(false);
            }
            // Reordering makes sense only with more than one path, so the sequence field is
            // otherwise hidden.
            if (renderVideoPanel.RenderLocusNodes.Count > 1)
            {
                SequenceInputParent.gameObject.SetActive(true);
                SequenceInput.text = (locus.index + 1).ToString();
            }
            else
            {
                SequenceInputParent.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Places the focus marker 150 units beyond the first camera's first child, on the side away
    /// from the camera's own position. A negative step makes MoveTowards move away from the target.
    /// With the camera at (0,0) and the child at (10,0), the marker lands at (160,0). If both
    /// points coincide, MoveTowards returns the camera position.
    /// </summary>
    void calculationFocusPoint()
    {
        var targetCamera = curLocus.Cameras[0];
        var targetCar = targetCamera.transform.GetChild(0).GetComponent<RectTransform>();

        var targetCamV2 = new Vector2(targetCamera.rect.position.x, targetCamera.rect.position.y);
        var targetCarV2 = new Vector2(targetCar.position.x, targetCar.position.y);

        var targeRtt = curLocus.renderVideoCameraTargetListener.transform.parent.GetComponent<RectTransform>();
        var targetV2 = Vector2.MoveTowards(targetCarV2, targetCamV2, -150);
        targeRtt.position = new Vector3(targetV2.x, targetV2.y, 0);
        curLocus.changeFocusPointRefreshTargetData();
    }
    /// <summary>
    /// Shows the segment sub-view with the duration of the segment's camera.
    /// </summary>
    public void SetRightPanel(RenderLocusNode.Cut_LocusData cut)
    {

        if (cut != null)
        {
            curSelectCut = cut;
            gameObject.SetActive(true);
            CameraSetView.SetActive(false);
            LocusSetView.SetActive(false);
            CutLocusSetView.SetActive(true);
            SecondInput.text = cut.camera.seconds.ToString();
        }
    }
    /// <summary>
    /// Inserts a new camera into the segment's path at the segment's stored point and index.
    /// </summary>
    private void craeteCamera()
    {
        curSelectCut.locusNode.insertCamera(curSelectCut.lineCenterV3, curSelectCut.camera, curSelectCut.indexNum);
    }
    public RenderVideoCamera2dAncDrag curDragCam;
    public RenderLocusNode curLocus;
    public RenderLocusNode.Cut_LocusData curSelectCut;
    /// <summary>
    /// Upper limit on the sum of all camera durations across every path, checked by the SecondInput
    /// listener.
    /// </summary>
    const int MaxSeconds = 50;
    /// <summary>
    /// Hides the selected camera's angle indicators before dropping the reference. It then clears
    /// all three selections so no listener acts on a stale object.
    /// </summary>
    public void CloseRightPanel()
    {
        if (curDragCam != null)
        {
            curDragCam.AngleObj.SetActive(false);
            curDragCam.AngleObj_dot.SetActive(false);
        }
        curDragCam = null;
        curLocus = null;
        curSelectCut = null;
        gameObject.SetActive(false);
        CameraSetView.SetActive(false);
        LocusSetView.SetActive(false);
        CutLocusSetView.SetActive(false);
    }
}
