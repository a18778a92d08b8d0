/*
 * Drives a panel for setting up a cloud-rendered walkthrough video of one room. Opening the panel
 * loads the room, then a video record: either an existing one or a new one. It fetches the render
 * config once and builds the UI for aspect ratio, resolution, outside image and lighting package.
 * It also rebuilds the camera path nodes from the saved loci. Saving works in two steps:
 * SaveRefresh turns the live path nodes back into DTOs and uploads a thumbnail, and saveAction
 * triggers the project save. CloseState undoes everything Open set up and destroys the generated
 * UI. The isChange, beginCallApi and quitUI flags are shared across the button handlers, the
 * callbacks and the close path.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Dest.Math;
using LantaviaUnityShare;
using Interaction;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class RenderVideoPanel : UIBase
{
    public RenderImageAndVideoController renderController;
    /// <summary>
    /// Live path nodes that sit under CameraCtrl.transform. A node's position in this list is its
    /// index and sortNum, so DeleteLocus renumbers the list and SaveRefresh writes the list out in
    /// this order.
    /// </summary>
    public List<RenderLocusNode> RenderLocusNodes = new List<RenderLocusNode>();

    /// <summary>
    /// Tracks coroutines started for texture loading and safe-frame animation, so that CloseState
    /// can stop any of them still running and then clear the list.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();
    /// <summary>
    /// Set when a render request is sent and cleared by callAPIEnd or CloseState. While it is set,
    /// further clicks on the begin-render button only show a wait message.
    /// </summary>
    private bool beginCallApi;
    public Button CancelBtn;
    public InputField NameField;
    public Button PotographBtn;
    public Button ResetBtn;
    public Button SaveBtn;

    public Transform LeftContTran;

    public GameObject ResolutionPrefab; //分辨率

    public GameObject ProportionPrefab;

    public GameObject ImageSelectPrefab;
    public GameObject CusRenderLightPrefab;

    public List<ResolutionPrefabNode> ResolutionPrefabNodeList;

    public Transform ResolutionTrans;
    public Transform ProportionTrans;
    public Transform LightTrans;
    public Transform CreatCusLightTrans;
    public Transform CusLightTrans;
    public Transform OutsideImageTrans;
    public GameObject ProportionTextObj;

    public Toggle AutoLightBtn;
    public Toggle CusLightBtn;
    public Button CreatCusLightBtn;

    public RenderVideoPathAnimationController pathAnimationController;
    public Camera Show2DCamera;
    public RenderTexture RenderTex3D;
    public GameObject RawImage3D;
    public GameObject Scroll2D;

    public GameObject RawImage2D;
    public Transform ImageContent;
    public GameObject PlayerBtnsContent;
    public RenderVideoCamera2DCtl CameraCtrl;
    public RenderCamera2DCtl CameraLightCtrl;
    public Transform RenderLineShowParent;
    public TBOrbit Camera3dTBorbit;
    public Button BeginRenderBtn;
    public GameObject center2Dpanel;
    public Transform centerImageContent;
    public Transform BeginRenderAnimiImage;
    public Transform RenderRedShow;
    public Text RenderRedShowText;
    public Transform RenderRedDot;

    public RectTransform CutBG; //3D相机安全框
    public RectTransform CutBG2D; //2D相机安全框
    public RenderVideoRightPanel renderVideoRightPanel;

    public VideoModelDto curVideoDto;
    public GameObject RenderLocusPrefab;

    public RoomDto _room;

    public List<GetRenderConfigReponseData.RenderImageScale> renderImageScale;

    public List<GetRenderConfigReponseData.RenderOutsideImage> renderOutsideImage;

    public bool quitUI;

    public RennderPackagegSettingDto curPackageSetting;

    /// <summary>
    /// Holds the last non-empty name typed into NameField. The field falls back to it when the user
    /// clears the name.
    /// </summary>
    private string PreName = "";
    public bool isCreateLight;

    public RenderCamera2dAncDrag CameraDrag;
    public RectTransform CameraPanel;
    public Transform pandingGObj;
    /// <summary>
    /// Aspect-ratio code taken from the selected proportion toggle. setSafeFrames maps 1 to 16:9, 2
    /// to 9:16, 3 to 4:3 and 4 to 3:4; any other value gives 1:1.
    /// </summary>
    private int SafeType = 0;
    /// <summary>
    /// True when unsaved edits exist. The cancel button checks it to decide whether to ask about
    /// saving first. Open sets it to false for an existing video and true for a new one; reset and
    /// path changes set it to true, and SaveRefresh sets it to false.
    /// </summary>
    private bool isChange = true;
    
    public override void Init()
    {
        // Cancel either closes at once or, when there are unsaved edits, asks first. Confirming
        // runs SaveRefresh with isQuit true, whose upload callback then sets quitUI and calls
        // saveAction. Declining closes without saving.
        CancelBtn.onClick.AddListener(() =>
        {
            if (isChange)
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存修改?"),
                    MultilingualController.GetLocalizationStringByKey("取消"),
                    MultilingualController.GetLocalizationStringByKey("确定"), "", n =>
                    {
                        if (n)
                        {
                            StartCoroutine(this.SaveRefresh(true));
                        }
                        else
                            CloseState();
                    }, false);
            }
            else
            {
                CloseState();
            }
        });

        // Reset only happens after the user confirms. ResetRefresh then throws away every path and
        // puts a single default path in their place.
        ResetBtn.onClick.AddListener(() =>
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("所有设置将恢复至初始状态，是否重置?"),
                MultilingualController.GetLocalizationStringByKey("取消"),
                MultilingualController.GetLocalizationStringByKey("确定"), "", n =>
                {
                    if (n)
                    {
                        ResetRefresh();
                    }
                }, false);
        });

        // SaveRefresh rebuilds the locus DTOs synchronously up to its first yield, so saveAction
        // runs on updated data while the thumbnail upload finishes later.
        SaveBtn.onClick.AddListener(() =>
        {
            StartCoroutine(this.SaveRefresh());
            saveAction();
        });

        PotographBtn.onClick.AddListener(() =>
        {
            UIBaseManger.GetWindow<PictureLibraryPanel>().Open("");
        });

        // If the name is left empty, the field reverts to the last non-empty name; with none
        // remembered, it reverts to the video record's name. Any other text becomes the new
        // fallback.
        NameField.onEndEdit.AddListener(a =>
        {
            if (string.IsNullOrEmpty(NameField.text))
            {
                if (!string.IsNullOrEmpty(PreName))
                {
                    NameField.text = PreName;
                }
                else
                {
                    NameField.text = curVideoDto.Name;
                }
            }
            else
            {
                PreName = NameField.text;
            }
        });
        // These two handlers react only when a toggle turns on, so one change of the pair of
        // toggles builds the package list once, not twice.
        AutoLightBtn.onValueChanged.AddListener(a => { if (AutoLightBtn.isOn) CreateLighPackage(false); });
        CusLightBtn.onValueChanged.AddListener(a => { if (CusLightBtn.isOn) CreateLighPackage(true); });
        CreatCusLightBtn.onClick.AddListener(() =>
        {
            // A cap of ten custom light templates, counted by the children under CusLightTrans. At
            // the cap a toast appears and the create panel does not open.
            if (CusLightTrans.childCount >= 10)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("已经超过保存的灯光模板限制了，请删除一些多余的灯光模板限"), 0);
                return;
            }

            UIBaseManger.GetWindow<RenderCreateLightPanel>().Open(JsonValue);
        });

        // beginCallApi stops a second render submission while the first request is still in
        // flight.
        BeginRenderBtn.onClick.AddListener(() =>
        {
            if (beginCallApi)
            {
                var str = MultilingualController.GetLocalizationStringByKey("正在提交渲染,请稍后再试");
                PCController.pcController.showAlertMessage(str);
            }
            else
            {
                beginCallApi = true;
                renderController.BeginRenderBtnClick();
            }
        });
    }

    //改变了视频，修改标志位
    public void changeVideoPath()
    {
        isChange = true;
    }

    //渲染api完成
    public void callAPIEnd()
    {
        beginCallApi = false;
    }

    /// <summary>
    /// Open needs the room for the current room GUID. If it is not found, the panel stays closed
    /// and a toast is shown. Otherwise it moves into render mode, focuses the 3D view on the room
    /// and sets up the lighting, scale and outside-image UI. Then it picks or creates the video
    /// record and finally turns on the camera setup through SwitchCamera.
    /// </summary>
    public override void Open(string str)
    {
        _room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);

        if (_room == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(
                MultilingualController.GetLocalizationStringByKey("房间信息读取失败,请重新进入3D后再次尝试."), 0);
            return;
        }

        base.Open(str);
        curVideoDto = null;
        quitUI = false;
        CUserInterface.userInterface.fnSetCloudRenderStatus("1");
        Camera3dTBorbit.isInRenderImage = true;
        ShareMethods.Goto3DSetHouseCenterPoint(ShareMethods.shareMethods.getCurrentRoomAllPointData(_room));
        DrawRoomScript.drawRoomScript.SetRenderInSingleRoom(_room, false);

        // Auto lighting is switched on first. The custom toggle then overrides it when the room
        // has custom light modes; each change triggers CreateLighPackage through the toggle
        // listeners.
        AutoLightBtn.isOn = true;
        if (_room.customerLightModeList.Count > 0) CusLightBtn.isOn = true;
        UIBaseManger.CloseOpenPane();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.GetWindow<SetCameraScalePanel>().Close();

        PCController.pcController.personGetRenderCoin(ZFTools.GetCustomerID(),
            this.RenderCountCallBack);
        // The render config is kept in renderImageScale and renderOutsideImage. When both lists
        // already hold data, the UI is built at once; otherwise it waits for RenderConfigCallBack,
        // with a loading indicator shown in the meantime.
        if (renderImageScale != null && renderImageScale.Count > 0 &&
            renderOutsideImage != null && renderOutsideImage.Count > 0)
        {
            SetRennderPackagegSettingList();
            CreateScaleAndOutsideUI();
            CreateLighPackage(CusLightBtn.isOn);
        }
        else
        {
            CUserInterface.fnSetLoading("1");
            PCController.pcController.personGetRenderConfig(ZFTools.GetCustomerID(),
                this.RenderConfigCallBack);
        }

        Show2DCamera.gameObject.SetActive(true);

        // A non-empty str is the GUID of an existing video in the room, and its name is shown in
        // the field. An empty str creates a new video record.
        if (!string.IsNullOrEmpty(str))
        {
            foreach (var locusDto in _room.videoModelList)
            {
                if (locusDto.GUID == str)
                {
                    curVideoDto = locusDto;
                    NameField.text = curVideoDto.Name;
                    break;
                }
            }
        }
        else
        {
            CreateVideoNode();
        }

        // This must come after curVideoDto is set, because the SwitchCamera setter reads
        // curVideoDto.VideoLocusList when it rebuilds the paths.
        SwitchCamera = true;
        //修改过需要保存提示退出
        if (!string.IsNullOrEmpty(str))
        {
            isChange = false;
        }
        else
        {
            isChange = true;
        }
    }

    /// <summary>
    /// Fills in default per-package render settings, but only when the room has none yet. Each
    /// displayed auto package gets exposure 9.5 for the two Handle package types, a lights value of
    /// 1, and one outside value per configured outside image at its default brightness. Custom
    /// light modes without settings get the same defaults. It reads renderOutsideImage, so it runs
    /// only after the config is loaded.
    /// </summary>
    private void SetRennderPackagegSettingList()
    {
        if (_room != null)
        {
            if (_room.RennderPackagegSettingList.Count == 0)
            {
                var jsonFile = Resources.Load<TextAsset>("Share/LightPackageJson_V2").text;
                var packageInfo = JsonConvert.DeserializeObject<LightPackageData>(jsonFile);
                var _lightpackages = new List<lightpackage>();
                if (string.IsNullOrEmpty(jsonFile) || packageInfo == null) return;
                // One range value picks OfficeLightPackage and the other picks HomeLightPackage.
                // Any other value leaves the list empty, and no defaults are added.
                if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
                {
                    _lightpackages = packageInfo.OfficeLightPackage;
                }
                else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
                {
                    _lightpackages = packageInfo.HomeLightPackage;
                }

                foreach (var temp in _lightpackages)
                {
                    // Packages with Display equal to 0 get no default settings entry.
                    if (temp.Display != 0)
                    {
                        var _RennderPackagegSettingDto = new RennderPackagegSettingDto();
                        _RennderPackagegSettingDto.PackageType = temp.RenderlighType;
                        if (_RennderPackagegSettingDto.PackageType ==
                            RenderLightPackage.CVRenderHandle ||
                            _RennderPackagegSettingDto.PackageType ==
                            RenderLightPackage.CVRenderHandleGamma22)
                        {
                            _RennderPackagegSettingDto.ExposedValue = 9.5;
                        }

                        _RennderPackagegSettingDto.LightsValue = 1;

                        foreach (var temp2 in renderOutsideImage)
                        {
                            var _outsideValue = new OutSideValues();
                            _outsideValue.ID = temp2.ID;
                            _outsideValue.OutSideValue = temp2.DefaultBrightness;
                            _RennderPackagegSettingDto.outSideValues.Add(_outsideValue);
                        }

                        _room.RennderPackagegSettingList.Add(_RennderPackagegSettingDto);
                    }
                }
            }

            // Custom light modes that already have settings keep them; only null ones are filled
            // with defaults.
            if (_room.customerLightModeList.Count > 0)
            {
                foreach (var _dto in _room.customerLightModeList)
                {
                    if (_dto.rennderPackagegSettingDto == null)
                    {
                        var _RennderPackagegSettingDto = new RennderPackagegSettingDto();
                        _RennderPackagegSettingDto.PackageType = _dto.renderLightPackage;
                        if (_RennderPackagegSettingDto.PackageType ==
                            RenderLightPackage.CVRenderHandle ||
                            _RennderPackagegSettingDto.PackageType ==
                            RenderLightPackage.CVRenderHandleGamma22)
                        {
                            _RennderPackagegSettingDto.ExposedValue = 9.5;
                        }

                        _RennderPackagegSettingDto.LightsValue = 1;

                        foreach (var temp2 in renderOutsideImage)
                        {
                            var _outsideValue = new OutSideValues();
                            _outsideValue.ID = temp2.ID;
                            _outsideValue.OutSideValue = temp2.DefaultBrightness;
                            _RennderPackagegSettingDto.outSideValues.Add(_outsideValue);
                        }

                        _dto.rennderPackagegSettingDto = _RennderPackagegSettingDto;
                    }
                }
            }
        }
    }

    //创建一个录制的视频节点
    void CreateVideoNode()
    {
        // The list may be missing on older room data, so an empty one is created before it is
        // counted.
        if (_room.videoModelList == null)
        {
            _room.videoModelList = new List<VideoModelDto>();
        }

        var NodeName = MultilingualController.GetLocalizationStringByKey("视频") + " " +
                       (_room.videoModelList.Count + 1).ToString();

        var videoDto = new VideoModelDto();
        videoDto.GUID = Guid.NewGuid().ToString();
        videoDto.Name = NodeName;
        NameField.text = NodeName;
        _room.videoModelList.Insert(0, videoDto);
        curVideoDto = videoDto;
    }

    /// <summary>
    /// Backing field for SwitchCamera. The setter has side effects, so the backing value changes
    /// only at the end of the setter.
    /// </summary>
    private bool switchcamera;

    /// <summary>
    /// 当第一次打开UI的时候， 如果有视频记录数据的话，则载入之前视频的记录坐标，否则载入两点视频坐标V2[用作裁切区域和轨迹区域]
    /// </summary>
    public bool SwitchCamera
    {
        // On true, the setter sets a default render size of 720x480 and sends the 3D camera's
        // output to RenderTex3D. Then, in light-creation mode, it shows the 3D preview; otherwise
        // it rebuilds the paths from curVideoDto, or makes a default path when none is saved. On
        // false, it stops sending the 3D camera output to the render texture and hides the
        // preview.
        set
        {
            if (value)
            {
                renderController.curRenderPixelWidth = 720;
                renderController.curRenderPixelHeight = 480;
                GlobalObject.camera3D.GetComponent<Camera>().targetTexture = RenderTex3D;
                CameraCtrl.ContentTrans = centerImageContent.GetComponent<RectTransform>();
                CameraCtrl.ResetImage(true);
                if (isCreateLight)
                {
                    //2D
                    RawImage3D.SetActive(true);
                    Scroll2D.SetActive(false);
                    PlayerBtnsContent.SetActive(true);
                }
                else
                {
                    // Needs curVideoDto to be non-null. Open sets it before it assigns
                    // SwitchCamera.
                    if (curVideoDto.VideoLocusList.Count == 0)
                    {
                        CreateDefaultLocus();
                    }
                    else
                    {
                        //通过Model 创建轨迹
                        foreach (var locusDto in curVideoDto.VideoLocusList)
                        {
                            CreateLocusByData(locusDto);
                        }

                        // Tapping the first camera of the first path gives an initial selection in
                        // the 2D view after the saved paths are loaded.
                        if (RenderLocusNodes.Count > 0)
                        {
                            var node = RenderLocusNodes[0];
                            if (node != null && node.Cameras != null && node.Cameras.Count > 0)
                                node.Cameras[0].ontapMyCamera();
                        }
                    }
                }
            }
            else
            {
                GlobalObject.camera3D.GetComponent<Camera>().targetTexture =
                    null;
                CameraCtrl.ResetImage(false);
                if (isCreateLight)
                {
                    //2D
                    RawImage3D.SetActive(false);
                    Scroll2D.SetActive(true);
                    PlayerBtnsContent.SetActive(false);
                }
            }

            switchcamera = value;
        }
        get { return switchcamera; }
    }

    /// <summary>
    /// Only in light-creation mode, and only while the orbit camera is being dragged by mouse or
    /// key, does the 2D marker follow the 3D camera's target.
    /// </summary>
    public void FixedUpdate()
    {
        if (gameObject.activeSelf)
        {
            if (isCreateLight)
            {
                if (Camera3dTBorbit.onDragCamera ||
                    Camera3dTBorbit.onKeyDragCamera)
                {
                    CalV3ToV2();
                }
            }
        }
    }

    /// <summary>
    /// Maps the orbit target's floor position (x and z) into the 2D top view. The position is
    /// scaled by exceptNum into house-anchor space and projected by Show2DCamera into screen
    /// pixels. It is then rescaled by image width over texture width and shifted by half the image
    /// size, so that (0,0) is the image centre.
    /// </summary>
    public void CalV3ToV2()
    {
        var Pos = GlobalObject.houseAnchor.transform.TransformPoint(
            new Vector3(Camera3dTBorbit.target.position.x, Camera3dTBorbit.target.position.z, 0) *
            ShareMethods.exceptNum);
        var v3 = (Vector2)Show2DCamera.WorldToScreenPoint(Pos);

        v3 = (CameraCtrl.imageTrans.sizeDelta.x / Show2DCamera.targetTexture.width) * v3 -
             (CameraCtrl.imageTrans.sizeDelta / 2); //V3ToV2
        // The drag marker moves only when the mapped point lies inside the half-extents of
        // littleScale. Points outside it leave the marker where it was.
        if (CameraCtrl.littleScale.x / 2 > Mathf.Abs(v3.x) &&
            CameraCtrl.littleScale.y / 2 > Mathf.Abs(v3.y))
            CameraDrag.rect.anchoredPosition = v3;
    }

    //创建一个默认的轨迹
    void CreateDefaultLocus()
    {
        var LocusNode = Instantiate(RenderLocusPrefab, CameraCtrl.transform).GetComponent<RenderLocusNode>();
        LocusNode.renderVideoPanel = this;
        LocusNode.CreateLocus();
        RenderLocusNodes.Add(LocusNode);
        if (LocusNode != null)
        {
            if (LocusNode.Cameras != null && LocusNode.Cameras.Count > 0)
            {
                LocusNode.Cameras[0].ontapMyCamera();
            }
        }
    }

    /// <summary>
    /// Rebuilds one saved path from its DTO. Unlike the default path, no camera is selected here;
    /// the SwitchCamera setter selects one after all paths are built.
    /// </summary>
    private void CreateLocusByData(VideoLocusDto locusDto)
    {
        var LocusNode = Instantiate(RenderLocusPrefab, CameraCtrl.transform).GetComponent<RenderLocusNode>();
        LocusNode.renderVideoPanel = this;
        LocusNode.CreateLocus(locusDto);
        RenderLocusNodes.Add(LocusNode);
    }


    //重置
    void ResetRefresh()
    {
        isChange = true;
        curVideoDto.VideoLocusList.Clear();
        RenderLocusNodes.Clear();
        for (var i = CameraCtrl.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(CameraCtrl.transform.GetChild(i).gameObject);
        }

        CreateDefaultLocus();

        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("视频轨迹已重置"), 1f);
    }

    /// <summary>
    /// Removes the path at indexNum, then renumbers the remaining paths from 0. Their camera labels
    /// show the index plus one, so deleting the first of three paths relabels the other two as 1
    /// and 2.
    /// </summary>
    public void DeleteLocus(int indexNum)
    {
        var obj = RenderLocusNodes[indexNum].transform.gameObject;
        RenderLocusNodes.RemoveAt(indexNum);
        DestroyImmediate(obj);
        var _index = 0;
        foreach (var temp in RenderLocusNodes)
        {
            temp.index = _index;
            temp.Cameras[0].IndexText.text = (_index + 1).ToString();
            _index++;
        }

        CameraCtrl.openOrCloseArrow2DByVideoLine(false);

        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("视频轨迹已删除"));
    }

    /// <summary>
    /// Copying works only while fewer than three paths exist. SaveRefresh runs synchronously up to
    /// its first yield and so refreshes VideoLocusList first; the copy is then built from the saved
    /// DTO at indexNum and takes the next free index.
    /// </summary>
    public void CopyLocus(int indexNum)
    {
        if (RenderLocusNodes.Count < 3)
        {
            StartCoroutine(this.SaveRefresh());
            var LocusNode = Instantiate(RenderLocusPrefab, CameraCtrl.transform).GetComponent<RenderLocusNode>();
            LocusNode.renderVideoPanel = this;
            LocusNode.CreateLocus(curVideoDto.VideoLocusList[indexNum], RenderLocusNodes.Count, true);
            RenderLocusNodes.Add(LocusNode);
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("轨迹不可超过三条哦!"));
        }
    }


    //保存刷新
    IEnumerator SaveRefresh(bool isQuit = false)
    {
        // videoDto is captured here so that the upload callback still writes to this record after
        // CloseState sets curVideoDto to null.
        var videoDto = curVideoDto;
        curVideoDto.Name = NameField.text;
        curVideoDto.VideoLocusList.Clear();
        isChange = false;
        var sortnum = 0;
        foreach (var temp in RenderLocusNodes)
        {
            var _locusDto = new VideoLocusDto();
            _locusDto.sortNum = sortnum;
            sortnum++;
            _locusDto.focusMode = temp.isOpenFocus;
            _locusDto.focusHeight = temp.focusHeight;
            _locusDto.focusVecX = temp.focusV2.x * ShareMethods.exceptNum;
            _locusDto.focusVecY = temp.focusV2.y * ShareMethods.exceptNum; 
            var _VideoPathCameraNodeDtoList = new List<VideoPathCameraNodeDto>();
            foreach (var temp2 in temp.Cameras)
            {
                var _path = new VideoPathCameraNodeDto();
                _path.Type = temp2.type;
                _path.x = temp2.Vec.x * ShareMethods.exceptNum;
                _path.y = temp2.Vec.z * ShareMethods.exceptNum;
                _path.marginFloor = temp2.Height;
                _path.Angle = temp2.angle;
                _path.VerticleAngle = temp2.VerAngle;
                _path.CameraClippingPlanes = temp2.clip;
                _path.CameraFieldOfView = temp2.fov;
                _path.seconds = temp2.seconds;
                _VideoPathCameraNodeDtoList.Add(_path);
            }

            _locusDto.cameraNodeList = _VideoPathCameraNodeDtoList;
            curVideoDto.VideoLocusList.Add(_locusDto);
        }

        var tempTexture = new Texture2D(Show2DCamera.targetTexture.width,
            Show2DCamera.targetTexture.height,
            TextureFormat.RGBA32, false);
        // ReadPixels copies from the active RenderTexture, so the 2D camera's target has to be
        // made active before the read.
        RenderTexture.active = Show2DCamera.targetTexture;
        tempTexture.ReadPixels(
            new Rect(0, 0, Show2DCamera.targetTexture.width, Show2DCamera.targetTexture.height),
            0, 0);
        tempTexture.Apply();
        var resizedTexture = new Texture2D(tempTexture.width, tempTexture.height);

        // Integer division by five. For example, a 720x480 target gives a 144x96 thumbnail.
        var newWidth = (int)(tempTexture.width / 5f);
        var newHeight = (int)(tempTexture.height / 5f);
        var newTexture = new Texture2D(newWidth, newHeight);
        var pixels = tempTexture.GetPixels();
        newTexture.SetPixels(0, 0, newWidth, newHeight,
            ResizeTexture(pixels, tempTexture.width, tempTexture.height, newWidth, newHeight));
        newTexture.Apply();

        newTexture.name = curVideoDto.GUID;
        var ImageURL = ShareMethods.ReturnChoosePath(newTexture.name + ".png",
            ShareMethods.currentProgramData.id.ToString());
        //本地生成
        var localURL = ImageURL.Replace("/Furnitures/", "/FangAnBrowse/");
        var bytes = newTexture.EncodeToPNG();
        ShareMethods.CreateAssetsFile(localURL.Replace("file://", ""), bytes, bytes.Length); //写进去
        var timeout = 5f;
        // Polls every 0.1 s until the file exists. Each pass takes Time.deltaTime off the timeout
        // counter, and the loop also ends once the counter reaches zero.
        while (!File.Exists(localURL.Replace("file://", "")) && timeout > 0)
        {
            yield return new WaitForSeconds(.1f);
            timeout -= Time.deltaTime;
        }

        bytes = null;
        PCController.pcController.personUploadFiles(localURL, videoDto.GUID + ".png",
            (state, tempData) =>
            {
                // The local PNG is deleted whether or not the upload worked. ImgUrl changes only
                // when the upload succeeded and returned at least one file.
                ZFTools.DeleteAssetsFile(localURL);
                if (state && tempData.IsOperationSuccess)
                {
                    if (tempData.Result != null && tempData.Result.Count > 0)
                    {
                        videoDto.ImgUrl = tempData.Result[0].FileUrl;
                    }
                }

                if (isQuit)
                {
                    quitUI = true;
                    this.saveAction();
                }
            });
    }

    /// <summary>
    /// Nearest-neighbour downscale on row-major pixel arrays. Each target pixel takes the source
    /// pixel at (x*oldWidth/newWidth, y*oldHeight/newHeight), using integer division. For example,
    /// going from 720 to 144 wide, target x=10 reads source x=50.
    /// </summary>
    Color[] ResizeTexture(Color[] pixels, int oldWidth, int oldHeight, int newWidth, int newHeight)
    {
        var result = new Color[newWidth * newHeight];

        for (var y = 0; y < newHeight; y++)
        {
            for (var x = 0; x < newWidth; x++)
            {
                var x2 = (x * oldWidth) / newWidth;
                var y2 = (y * oldHeight) / newHeight;
                result[y * newWidth + x] = pixels[y2 * oldWidth + x2];
            }
        }

        return result;
    }

    //保存操作
    public void saveAction()
    {
        // Resets the autosave timer so that an autosave does not run right after this manual save.
        // It then raises the save flags and sends a SaveDataBaseDto built with 0 and 1 as JSON
        // through the user interface bridge.
        AutoSave.autoSaveCurTimer = 0;

        LoadingPanel.loadingPanel.openLoading();
        PCController.saveStatus = LocalBoolType.FALSE_ITRUE;
        UnityToPC.isSaveData = true;
        SaveDataBaseDto saveDataBaseDto = new SaveDataBaseDto(0, 1);
        CUserInterface.userInterface.fnModifySaveDataBase(saveDataBaseDto.toJsonStr());
    }

    //获取渲染图今日免费次数
    private void RenderCountCallBack(bool state, GetRenderCoinReponseData data)
    {
        // The coin count changes only on success. On failure, whatever value was there before
        // stays.
        if (data.IsOperationSuccess)
        {
            renderController.Coincount = data.Result;
        }
    }

    //获取渲染配置信息
    private void RenderConfigCallBack(bool state, GetRenderConfigReponseData data)
    {
        // On success, stores the weekly video quotas and the config lists, then builds the
        // settings and the lighting and scale UI in the same order Open uses for cached config. On
        // failure, it reports the error, uploads a diagnostic string and closes the panel, because
        // the UI cannot be built without config.
        if (data.IsOperationSuccess)
        {
            renderController.Video480pNum = data.Result.Video480p;
            renderController.Video720pNum = data.Result.Video720p;
            renderController.Video1080pNum = data.Result.Video1080p;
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
            var str = MultilingualController.GetLocalizationStringByKey("获取渲染配置信息失败,请重试");
            PCController.pcController.showAlertMessage(str);

            var ErrorObj = new PCExampleClass();
            str += "RenderImagePanel - RenderConfigCallBack: ";
            if (!string.IsNullOrEmpty(data.ErrorMessage))
            {
                str += String.Format(" state: {0} data.ErrorMessage: ", state) + data.ErrorMessage;
            }

            ErrorObj.UploadAppDiagnosisForError(str);
            CloseState();
        }
    }


    /// <summary>
    /// Undoes what Open and the generated UI set up: it leaves render mode, returns the room to
    /// normal display and stops tracked coroutines. It also destroys the generated toggles and path
    /// nodes and clears the per-video state. SwitchCamera false stops the 3D camera from rendering
    /// into RenderTex3D.
    /// </summary>
    public void CloseState()
    {
        quitUI = false;
        beginCallApi = false;
        CUserInterface.userInterface.fnSetCloudRenderStatus("0");
        CameraCtrl.openOrCloseArrow2DByVideoLine(false);
        DrawRoomScript.drawRoomScript.SetRenderInSingleRoom(_room, true);
        Camera3dTBorbit.isInRenderImage = false;
        DestroyPrefabs();
        BeginRenderBtn.interactable = true;
        // StopCoroutine is given the same IEnumerator instances that were passed to
        // StartCoroutine, so the stored references are enough to stop them.
        foreach (var temp in Coroutines)
        {
            StopCoroutine(temp);
        }

        Coroutines.Clear();
        Close();
        renderController.Coincount = 0;
        SwitchCamera = false;
        Show2DCamera.gameObject.SetActive(false);
        curVideoDto = null;
        RenderLocusNodes.Clear();
        PreName = null;
        // Backward iteration with DestroyImmediate removes every path object, so a later Open
        // starts with an empty parent.
        for (var i = CameraCtrl.transform.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(CameraCtrl.transform.GetChild(i).gameObject);
        }

        UIBaseManger.GetWindow<RenderTipImagePanel>().Close();
        UIBaseManger.ClosePopPanel();
        UIBaseManger.Instance.Open();
    }

    //销毁预制里面的东西
    public void DestroyPrefabs()
    {
        ResolutionPrefabNodeList.Clear();
        for (var i = ResolutionTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ResolutionTrans.GetChild(i).gameObject);
        }

        for (var i = ProportionTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(ProportionTrans.GetChild(i).gameObject);
        }

        for (var i = OutsideImageTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(OutsideImageTrans.GetChild(i).gameObject);
        }

        for (var i = CusLightTrans.childCount - 1; i >= 0; i--)
        {
            Destroy(CusLightTrans.GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Rewrites the remaining-count label of each resolution node. Image types 7, 8 and 9 show the
    /// 480p, 720p and 1080p weekly quotas; any other type shows 0.
    /// </summary>
    public void reloadVideoNum()
    {
        foreach (var temp in ResolutionPrefabNodeList)
        {
            var num = 0;
            if (temp.ImageType == 7)
            {
                num = renderController.Video480pNum;
            }

            if (temp.ImageType == 8)
            {
                num = renderController.Video720pNum;
            }

            if (temp.ImageType == 9)
            {
                num = renderController.Video1080pNum;
            }

            temp.CoinText.text = MultilingualController.GetLocalizationStringByKey("剩余") + " " + num.ToString() +
                                 " " +
                                 MultilingualController.GetLocalizationStringByKey("次/周");
        }
    }

    /// <summary>
    /// Builds the proportion and resolution toggles from renderImageScale and the outside-image
    /// toggles from renderOutsideImage, then selects the first item of each. Resolution nodes start
    /// hidden; a proportion toggle shows only the nodes of its own scale type. allowSwitchOff is
    /// kept on while building so that toggles can be switched off by code, and is turned off again
    /// afterwards.
    /// </summary>
    private void CreateScaleAndOutsideUI()
    {
        var isYeZhu = ZFTools.PersonIdentity == CustomerIdentity.YeZhu;
        var ResolutionToggleGroup =
            ResolutionTrans.GetComponent<ToggleGroup>();
        if (ResolutionToggleGroup != null) ResolutionToggleGroup.allowSwitchOff = true;
        foreach (var renderScale in renderImageScale)
        {
            foreach (var resolution in renderScale.Resolution)
            {
                // Only resolutions with ImageType 5 or higher get a node.
                if (resolution.ImageType < 5) continue;

                var resolutionObj = Instantiate(ResolutionPrefab, ResolutionTrans);
                var resolutionToggle = resolutionObj.GetComponent<Toggle>();
                if (ResolutionToggleGroup != null)
                {
                    resolutionToggle.group = ResolutionToggleGroup;
                }

                var resolutionNode = resolutionObj.GetComponent<ResolutionPrefabNode>();
                ResolutionPrefabNodeList.Add(resolutionNode);
                resolutionNode.Type = renderScale.Type;
                resolutionNode.ImageType = resolution.ImageType;
                resolutionNode.NameText.text = resolution.DisplayName;
                resolutionNode.PixelText.text = resolution.Width + "*" + resolution.Height;
                resolutionNode.Width = resolution.Width;
                resolutionNode.Height = resolution.Height;
                resolutionNode.Coin = (int)resolution.Coin;
                var num = 0;
                if (resolution.ImageType == 7)
                {
                    num = renderController.Video480pNum;
                }

                if (resolution.ImageType == 8)
                {
                    num = renderController.Video720pNum;
                }

                if (resolution.ImageType == 9)
                {
                    num = renderController.Video1080pNum;
                }

                resolutionNode.CoinText.text = MultilingualController.GetLocalizationStringByKey("剩余") + " " +
                                               num.ToString() + " " +
                                               MultilingualController.GetLocalizationStringByKey("次/周");
                //Show Select
                resolutionNode.Toggle.onValueChanged.AddListener(a =>
                {
                    if (resolutionNode.Toggle.isOn)
                    {
                        foreach (var temp in ResolutionPrefabNodeList)
                        {
                            if (resolutionNode != temp && temp.Toggle.isOn)
                                temp.Toggle.isOn = false;
                        }

                        renderController.imageType = resolutionNode.ImageType;
                        renderController.imageResolutionID = resolution.ID;
                        renderController.curRenderPixelWidth = resolutionNode.Width;
                        renderController.curRenderPixelHeight = resolutionNode.Height;
                        renderController.Coin = resolutionNode.Coin;
                        CSencesController.Instance.fnSetCloudPerspective("4_" +
                                                                         renderController.curRenderPixelWidth +
                                                                         "_" +
                                                                         renderController.curRenderPixelHeight +
                                                                         "_" +
                                                                         (int)renderVideoRightPanel.CameraFovSlider
                                                                             .value +
                                                                         "_" + renderScale.Type + "_" +
                                                                         renderController.curSafelWidth +
                                                                         "_" +
                                                                         renderController.curSafeHeight);
                        BeginRenderBtn.interactable = true;
                        if (resolutionNode.ImageType == 7 && renderController.Video480pNum <= 0)
                        {
                            BeginRenderBtn.interactable = false;
                        }
                        else if (resolutionNode.ImageType == 8 && renderController.Video720pNum <= 0)
                        {
                            BeginRenderBtn.interactable = false;
                        }
                        else if (resolutionNode.ImageType == 9 && renderController.Video1080pNum <= 0)
                        {
                            BeginRenderBtn.interactable = false;
                        }
                    }
                });
                resolutionObj.SetActive(false);
            }

            // Scale type 0 has no proportion toggle, so its resolution nodes are only shown by
            // other means.
            if (renderScale.Type != 0)
            {
                var proportionObj = Instantiate(ProportionPrefab, ProportionTrans);
                proportionObj.GetComponentInChildren<Text>().text = renderScale.DisplayName;
                proportionObj.name = renderScale.Type.ToString() + "";
                var proportionNodeToggle = proportionObj.GetComponent<Toggle>();
                proportionNodeToggle.group = ProportionTrans.GetComponent<ToggleGroup>();
                proportionNodeToggle.onValueChanged.AddListener(a =>
                {
                    if (proportionNodeToggle.isOn)
                    {
                        // Chosen proportion: it sets the safe frame, shows the resolution nodes of
                        // this type and hides the others, switching them off. It then reselects
                        // the node that matches the current render image type, or else the first
                        // interactable node shown.
                        SafeType = renderScale.Type;
                        setSafeFrames();
                        var show = true;
                        ResolutionPrefabNode firstRsNode = null;
                        foreach (var temp in ResolutionPrefabNodeList)
                        {
                            if (temp.Type == renderScale.Type)
                            {
                                //判断地主身份
                                if (isYeZhu)
                                {
                                    if (JsonValue == "BirdView")
                                    {
                                        if (temp.ImageType > 2) continue;
                                    }
                                    else
                                    {
                                        if (temp.ImageType != 1) continue;
                                    }
                                }

                                temp.gameObject.SetActive(true);
                                if (firstRsNode == null && temp.gameObject.GetComponent<Toggle>().interactable)
                                    firstRsNode = temp;
                                if (show && renderController.imageType == temp.ImageType &&
                                    temp.gameObject.GetComponent<Toggle>().interactable)
                                {
                                    temp.gameObject.GetComponent<Toggle>().isOn = true;
                                    show = false;
                                }
                            }
                            else
                            {
                                temp.gameObject.GetComponent<Toggle>().isOn = false;
                                temp.gameObject.SetActive(false);
                            }
                        }

                        if (show && firstRsNode != null && firstRsNode.gameObject.GetComponent<Toggle>().interactable)
                        {
                            firstRsNode.gameObject.GetComponent<Toggle>().isOn = true;
                        }
                    }
                });
            }
        }

        // Turning on the first proportion fires its handler, which sets the safe frame and picks a
        // default resolution.
        if (ProportionTrans.childCount > 0)
            ProportionTrans.GetChild(0)
                .GetComponent<Toggle>()
                .isOn = true;
        if (ResolutionToggleGroup != null) ResolutionToggleGroup.allowSwitchOff = false;
        foreach (var outsideImage in renderOutsideImage)
        {
            // In BirdView, only outside images with ID 7, 8 or 10 are offered.
            if (JsonValue == "BirdView" && !(outsideImage.ID == 7 || outsideImage.ID == 8 || outsideImage.ID == 10))
                continue;
            var outsideImageNode = Instantiate(ImageSelectPrefab, OutsideImageTrans).GetComponent<RenderImageItemNode>();

            // The thumbnail coroutine starts only while this panel is alive, enabled and active,
            // and scene 0 is not current; otherwise the item keeps its prefab image.
            if (!(this == null || ((object)gameObject) == null ||
                  !enabled || !gameObject.activeSelf || ZFTools.IsCurrentScene(0)))
            {
                var co = this.RenderVideoPanelLoadTexture(outsideImage.ButtonImageURL, outsideImageNode.Image);
                Coroutines.Add(co);
                StartCoroutine(co);
            }

            outsideImageNode.Toggle.group = OutsideImageTrans.GetComponent<ToggleGroup>();
            outsideImageNode.Text.text = MultilingualController.GetLocalizationStringByKey(outsideImage.DisplayName);
            outsideImageNode.Toggle.onValueChanged.AddListener(a =>
            {
                if (outsideImageNode.Toggle.isOn)
                {
                    // Sends the outside image ID and its default brightness joined by an
                    // underscore, for example ID 7 with brightness 5 gives "7_5".
                    CUserInterface.userInterface.fnSetHDRIDAndBrightness(outsideImage.ID + "_" +
                                                                         outsideImage.DefaultBrightness);
                }
            });
        }

        if (OutsideImageTrans.childCount > 0)
            OutsideImageTrans.GetChild(0)
                .GetComponent<RenderImageItemNode>()
                .Toggle.isOn = true;

        // Layout is rebuilt at once, both the container and every nested ContentSizeFitter, so
        // that the new toggles get their sizes in this frame.
        LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        foreach (var temp in LeftContTran.GetComponentsInChildren<ContentSizeFitter>())
        {
            LayoutRebuilder.ForceRebuildLayoutImmediate(temp.transform.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Downloads an image with WWW and sets it as a sprite with a (0,0) pivot. If the download
    /// fails or the target Image is gone, nothing changes.
    /// </summary>
    IEnumerator RenderVideoPanelLoadTexture(string url, Image image)
    {
        if (this == null || (object)gameObject == null || !enabled)
        {
            yield return null;
        }
        else
        {
            var www = new WWW(url);
            yield return www;
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                var tex = www.texture;
                if (image != null)
                    image.sprite =
                        Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height),
                            Vector2.zero);
            }
        }
    }

    /// <summary>
    /// Waits 0.3 s, then shows the safe-frame rectangle and resizes it. This is how setSafeFrames
    /// applies the new frame size with a short delay.
    /// </summary>
    IEnumerator FramesAnmi(RectTransform pandingRec, Vector2 size)
    {
        if (this == null || (object)gameObject == null || !enabled)
        {
            yield return null;
        }
        else
        {
            yield return new WaitForSeconds(.3f);
            pandingRec.gameObject.SetActive(true);
            pandingRec.sizeDelta = size;
        }
    }

    /// <summary>
    /// The safe frame keeps the 3D preview's height and takes its width from the chosen ratio. For
    /// example, a height of 480 with SafeType 1 gives a width of 480*16/9, about 853.3; SafeType 2
    /// gives 270. Both values go into the render controller before the frame coroutine starts.
    /// </summary>
    public void setSafeFrames()
    {
        var raywidth = RawImage3D.GetComponent<RectTransform>().sizeDelta.y;
        var rayheight = RawImage3D.GetComponent<RectTransform>().sizeDelta;
        float x = 1, y = 1;
        switch (SafeType)
        {
            case 1: //16:9 horizontal width
                x = 16;
                y = 9;
                break;
            case 2: //9:16 vertical  heigth  
                x = 9;
                y = 16;
                break;
            case 3: //4:3 horizontal width
                x = 4;
                y = 3;
                break;
            case 4: //3:4 vertical heigth
                x = 3;
                y = 4;
                break;
        }

        renderController.curSafelWidth = raywidth * (x / y);
        renderController.curSafeHeight = raywidth;

        if (!(this == null || ((object)gameObject) == null ||
              !enabled || !gameObject.activeSelf || ZFTools.IsCurrentScene(0)))
        {
            var co = FramesAnmi(pandingGObj.GetComponent<RectTransform>(),
                new Vector2(renderController.curSafelWidth, renderController.curSafeHeight));
            Coroutines.Add(co);
            StartCoroutine(co);
        }
    }

    /// <summary>
    /// Auto mode rebuilds the auto package list. Custom mode shows the custom list, rebuilds it,
    /// and selects the first active item when no stored selection matched.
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
            bool hasset = false;
            hasset = CreateLightPackage_CustomerNormal();
            if (CusLightTrans.childCount > 0 && !hasset)
            {
                for (var i = 0; i < CusLightTrans.childCount; i++)
                {
                    if (CusLightTrans.GetChild(i).gameObject.activeSelf &&
                        CusLightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                    {
                        CusLightTrans.GetChild(i).GetComponent<CusRenderlightNode>().Toggle.isOn = true;
                        break;
                    }
                }
            }

            // The custom list changes size, so both it and the left column are rebuilt so the
            // following items shift into place.
            LayoutRebuilder.ForceRebuildLayoutImmediate(CusLightTrans.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(LeftContTran.GetComponent<RectTransform>());
        }
    }

    /// <summary>
    /// Shows the auto light list, with every existing item hidden to start. Nodes are reused by
    /// name: only missing packages get a new node with a listener, and existing ones are just shown
    /// again. Nodes whose type is not one of the four Normal or Handle types are then hidden. An
    /// item already on is selected again; otherwise the first active item is turned on.
    /// </summary>
    public void CreateLightPackage_Auto()
    {
        LightTrans.gameObject.SetActive(true);
        for (var i = 0; i < LightTrans.childCount; i++)
        {
            if (LightTrans.GetChild(i) != null)
            {
                LightTrans.GetChild(i).gameObject.SetActive(false);
            }
        }

        CusLightTrans.gameObject.SetActive(false);
        CreatCusLightTrans.gameObject.SetActive(false);
        var jsonFile = Resources.Load<TextAsset>("Share/LightPackageJson_V2").text;
        var packageInfo = JsonConvert.DeserializeObject<LightPackageData>(jsonFile);
        var _lightpackages = new List<lightpackage>();
        if (string.IsNullOrEmpty(jsonFile) || packageInfo == null) return;
        if (DrawRoomScript.drawRoomScript.UserCompanyRange == "办公")
        {
            _lightpackages = packageInfo.OfficeLightPackage;
        }
        else if (DrawRoomScript.drawRoomScript.UserCompanyRange == "民用")
        {
            _lightpackages = packageInfo.HomeLightPackage;
        }

        foreach (var temp in _lightpackages)
        {
            if (temp.Display != 0)
            {
                // Nodes are looked up by package name, so each named package gets one node and one
                // listener for the whole time the panel object exists.
                if (LightTrans.Find(temp.Name) == null)
                {
                    var lightObj = Instantiate(ImageSelectPrefab, LightTrans);
                    var light_Node = lightObj.GetComponent<RenderImageItemNode>();
                    lightObj.name = temp.Name;
                    light_Node.Text.text = MultilingualController.GetLocalizationStringByKey(temp.Name);
                    var url = temp.MainImageName;
                    if (!string.IsNullOrEmpty(url))
                    {
                        // Removes the last four characters of the image name before loading the
                        // sprite, so "main.png" loads as "main".
                        url = url.Remove(url.Length - 4, 4);
                        light_Node.Image.sprite = ZFTools.LoadSprite(url, "3D/灯光套餐主图");
                    }

                    light_Node.Toggle.group = LightTrans.GetComponent<ToggleGroup>();
                    light_Node.renderlighType = temp.RenderlighType;
                    if (light_Node.renderlighType == RenderLightPackage.CVRenderNormal ||
                        light_Node.renderlighType == RenderLightPackage.CVRenderNormalGamma22 ||
                        light_Node.renderlighType == RenderLightPackage.CVRenderHandle ||
                        light_Node.renderlighType == RenderLightPackage.CVRenderHandleGamma22)
                    {
                        light_Node.SuggestTip.SetActive(true);
                    }

                    light_Node.Toggle.onValueChanged.AddListener(a =>
                    {
                        // When turned on, sends the package type as an integer string to the
                        // bridge and applies this package's stored settings to the right panel, if
                        // the room has any.
                        if (light_Node.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectAutoLightPackage(
                                Convert.ToInt32(light_Node.renderlighType).ToString());
                            if (_room != null && _room.GetRennderPackagegSettingDto(light_Node.renderlighType) != null)
                            {
                                curPackageSetting = _room.GetRennderPackagegSettingDto(light_Node.renderlighType);
                                SetPackageSetting();
                            }
                        }
                    });
                }
                else
                {
                    LightTrans.Find(temp.Name).gameObject.SetActive(true);
                }
            }
        }

        if (LightTrans.childCount > 0)
        {
            var hasset = false;
            var _list = LightTrans.GetComponentsInChildren<RenderImageItemNode>();
            foreach (var temp in _list)
            {
                if (temp.renderlighType != RenderLightPackage.CVRenderNormal &&
                    temp.renderlighType != RenderLightPackage.CVRenderNormalGamma22 &&
                    temp.renderlighType != RenderLightPackage.CVRenderHandle &&
                    temp.renderlighType != RenderLightPackage.CVRenderHandleGamma22)
                {
                    temp.gameObject.SetActive(false);
                    continue;
                }

                // An item that is already on does not raise onValueChanged again, so its selection
                // and settings are applied directly here.
                if (temp.Toggle.isOn)
                {
                    CUserInterface.userInterface.fnSelectAutoLightPackage(
                        Convert.ToInt32(temp.renderlighType).ToString());
                    hasset = true;
                    if (_room != null)
                    {
                        curPackageSetting = _room.GetRennderPackagegSettingDto(temp.renderlighType);
                        SetPackageSetting();
                    }
                }
            }

            if (!hasset)
            {
                for (var i = 0; i < LightTrans.childCount; i++)
                {
                    if (LightTrans.GetChild(i).gameObject.activeSelf &&
                        LightTrans.GetChild(i).GetComponent<RenderImageItemNode>() != null)
                    {
                        LightTrans.GetChild(i).GetComponent<RenderImageItemNode>().Toggle.isOn = true;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Moves curPackageSetting onto the right panel sliders. Exposure maps to 1-(value-5.5)/8, so
    /// 9.5 gives 0.5, and it is shown only for the two Handle types. Outside brightness maps to
    /// (value-1)/10, and lights to value/2, so 1 gives 0.5. Setting a slider to the value it
    /// already holds does not fire its change event, so in that case only the input text is
    /// written, as the slider value times 100.
    /// </summary>
    public void SetPackageSetting()
    {
        if (curPackageSetting.PackageType == RenderLightPackage.CVRenderHandle ||
            curPackageSetting.PackageType == RenderLightPackage.CVRenderHandleGamma22)
        {
            renderVideoRightPanel.CameraExposedObj.SetActive(true);
            //设置曝光滑动条
            if (renderVideoRightPanel.CameraExposedSlider.value ==
                1 - ((float)(curPackageSetting.ExposedValue - 5.5) / 8))
            {
                renderVideoRightPanel.CameraExposedInput.text =
                    (renderVideoRightPanel.CameraExposedSlider.value * 100).ToString();
            }
            else
            {
                renderVideoRightPanel.CameraExposedSlider.value =
                    1 - (float)(curPackageSetting.ExposedValue - 5.5) / 8;
            }
        }
        else
        {
            renderVideoRightPanel.CameraExposedObj.SetActive(false);
        }

        // Outside brightness comes from the room, matched to this package setting. When the room
        // returns none, the slider stays as it is.
        var _outsideValue = _room.GetOutSideValues(curPackageSetting);
        if (_outsideValue != null)
        {
            if (renderVideoRightPanel.OutSideSlider.value ==
                ((float)(_outsideValue.OutSideValue - 1) / 10))
            {
                renderVideoRightPanel.OutSideInput.text =
                    (renderVideoRightPanel.OutSideSlider.value * 100).ToString();
            }
            else
            {
                renderVideoRightPanel.OutSideSlider.value = (float)(_outsideValue.OutSideValue - 1) / 10;
            }
        }

        if (renderVideoRightPanel.LightsSlider.value == (float)curPackageSetting.LightsValue / 2)
        {
            renderVideoRightPanel.LightsInput.text = (renderVideoRightPanel.LightsSlider.value * 100).ToString();
        }
        else
        {
            renderVideoRightPanel.LightsSlider.value = (float)curPackageSetting.LightsValue / 2;
        }
    }

    /// <summary>
    /// Creates or reuses a node under CusLightTrans for each custom light mode of the four Normal
    /// or Handle types. Nodes are matched by GUID and placed in list order with SetSiblingIndex.
    /// Returns true when the mode stored as selected in the room was found; that mode is selected
    /// and its settings are applied.
    /// </summary>
    public bool CreateLightPackage_CustomerNormal()
    {
        var curselect = false;
        var temps = 0;
        if (_room != null && _room.customerLightModeList != null && _room.customerLightModeList.Count > 0)
        {
            foreach (var _dto in _room.customerLightModeList)
            {
                if (_dto.renderLightPackage == RenderLightPackage.CVRenderNormal ||
                    _dto.renderLightPackage == RenderLightPackage.CVRenderNormalGamma22 ||
                    _dto.renderLightPackage == RenderLightPackage.CVRenderHandle ||
                    _dto.renderLightPackage == RenderLightPackage.CVRenderHandleGamma22)
                {
                    GameObject CusRenderLightObj;
                    if (CusLightTrans.Find(_dto.GUID) != null)
                    {
                        CusRenderLightObj = CusLightTrans.Find(_dto.GUID).gameObject;
                    }
                    else
                    {
                        CusRenderLightObj = Instantiate(CusRenderLightPrefab, CusLightTrans);
                    }

                    CusRenderLightObj.transform.SetSiblingIndex(temps);
                    temps++;
                    var CusRenderLightNode = CusRenderLightObj.GetComponent<CusRenderlightNode>();
                    CusRenderLightObj.name = _dto.GUID;
                    CusRenderLightNode.Text.text = _dto.name;
                    CusRenderLightNode.renderlighType = _dto.renderLightPackage;
                    CusRenderLightNode.Toggle.group = CusLightTrans.GetComponent<ToggleGroup>();
                    // Reused nodes would otherwise build up duplicate handlers on every rebuild,
                    // so each listener is cleared before it is added again.
                    CusRenderLightNode.Toggle.onValueChanged.RemoveAllListeners();
                    CusRenderLightNode.Toggle.onValueChanged.AddListener(a =>
                    {
                        if (CusRenderLightNode.Toggle.isOn)
                        {
                            CUserInterface.userInterface.fnSelectCustomLightPackage(_dto.GUID);
                            if (_dto.rennderPackagegSettingDto != null)
                            {
                                curPackageSetting = _dto.rennderPackagegSettingDto;
                                SetPackageSetting();
                            }
                        }
                    });
                    CusRenderLightNode.EditBtn.onClick.RemoveAllListeners();
                    // Editing makes sure the item is selected first, so the bridge edits the
                    // active package. It then marks the room as having the light settings open and
                    // opens the settings panel while hiding the video panel object of the create
                    // panel.
                    CusRenderLightNode.EditBtn.onClick.AddListener(() =>
                    {
                        if (!CusRenderLightNode.Toggle.isOn)
                        {
                            CusRenderLightNode.Toggle.isOn = true;
                        }
                        CUserInterface.userInterface.fnEditCustomLightPackage(_dto.GUID);
                        CusRenderLightNode.BtnPar.SetActive(false);
                        _room.isOpenedSetLight = true;
                        UIBaseManger.GetWindow<RenderImageLightSettingPanel>().Open("");
                        UIBaseManger.GetWindow<RenderCreateLightPanel>().RenderVideoPanelObj.SetActive(false);
                    });
                    CusRenderLightNode.CopyBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.CopyBtn.onClick.AddListener(() =>
                    {
                        // Copies the mode through the room and rebuilds the list, so the copy
                        // appears as a new node.
                        _room.copyCustomerLightMode(_dto.GUID, false);
                        CreateLighPackage(true);
                    });
                    CusRenderLightNode.DeleteBtn.onClick.RemoveAllListeners();
                    CusRenderLightNode.DeleteBtn.onClick.AddListener(delegate
                    {
                        var tips = MultilingualController.GetLocalizationStringByKey("确认删除") + " " +
                                   _dto.name + " ?";
                        GlobalAlterPanel.Instance.Open(tips,
                            MultilingualController.GetLocalizationStringByKey("取消"),
                            MultilingualController.GetLocalizationStringByKey("确定"), "", n =>
                            {
                                if (n)
                                {
                                    // The node is destroyed at once and the layouts are rebuilt
                                    // before CreateLighPackage runs. Find by GUID then no longer
                                    // sees the deleted item, and the next selection falls to the
                                    // first remaining item.
                                    _room.deleteCustomerLightMode(_dto.GUID);
                                    DestroyImmediate(CusRenderLightObj);
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(
                                        CusLightTrans.GetComponent<RectTransform>());
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(
                                        LeftContTran.GetComponent<RectTransform>());
                                    CreateLighPackage(true);
                                }
                            }, false);
                    });

                    // Only the mode whose GUID matches the room's stored selection is turned on
                    // and applied here.
                    if ((CusRenderLightObj).name == _room.curSelectCustomerLightModeGUID)
                    {
                        CusRenderLightNode.Toggle.isOn = true;
                        CUserInterface.userInterface.fnSelectCustomLightPackage(_dto.GUID);
                        if (_dto.rennderPackagegSettingDto != null)
                        {
                            curPackageSetting = _dto.rennderPackagegSettingDto;
                            SetPackageSetting();
                        }

                        curselect = true;
                    }
                }
            }
        }

        return curselect;
    }
    
    /// <summary>
    /// Redraws the curve of every path by asking each node to draw its own.
    /// </summary>
    public void DrawBezierCurve()
    {
        foreach (var temp in RenderLocusNodes)
        {
            temp.DrawBezierCurve();
        }
    }
}
