/*
 * Central controller of the 2D floor-plan editor. Awake makes it the static instance, and the
 * scene hooks pick a loading path when the house layout scene opens. Start sets up shared math,
 * anchors, arrow parts and licence company IDs. Each frame, Update waits for queued downloads to
 * finish and closes the loading indicators, records mouse releases, and runs a product placement
 * mode. It then either moves a cursor-following object for the drawing tools or raycasts to place
 * a hover marker. Other methods import LIDAR points and walls, load a DXF drawing from a URL or a
 * local cache, and turn arrow and WASD keys into JSON fine-tuning commands.
 */
using Aspose.Slides.Export;
using DilitechUnityShare;
using DXFConvert;
using Ionic.Zip;
using Loader;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using System.Xml.Schema;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Rendering;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.UIElements;
using com.google.zxing.qrcode.decoder;
using Newtonsoft.Json.Linq;
using UnityEngine.Events;
using UnityEngine.Profiling;
using Object = UnityEngine.Object;

public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>
    /// Created and started in Start; Update asks it for a wall's angle from the wall's end points.
    /// </summary>
    [HideInInspector]
    public MathD shareMathD;
    public GameObject mianGuang_Heng;
    public GameObject mianGuang_Shu;
    public GameObject mianGuang_Qiu;

    public GameObject SheDeng;
    public GameObject RotationCircle;
    public GameObject Arrow2D;
    public GameObject Arrow2D_RightArrow;
    public GameObject Arrow2D_UpArrow;
    public GameObject Arrow2D_Rotation;
    public GameObject Arrow2D_Box;
    public GameObject wallSelectAlertAnimationPrefab;

    public GameObject pointPrefab;
    public GameObject wallPrefab;
    public GameObject houseParent;
    public GameObject BGanchor;
    public GameObject floorPrefab;
    public GameObject biaoChiPrefab;
    public GameObject biaoChi;
    public GameObject floors;
    public GameObject horizontalLine;
    public GameObject verticalLine;
    public GameObject DragHorLine;
    public GameObject DragVerLine;
    /// <summary>
    /// Static instance set in Awake, so the last instance to wake replaces any earlier one; Start
    /// reaches Arrow2D through it.
    /// </summary>
    public static DrawRoomScript drawRoomScript;

    #region ============点=线状态属性==============
    [HideInInspector]
    public RoomPointDto _lastPoint;
    /// <summary>
    /// True only in the frame where the left button is released; Update sets it again every frame.
    /// </summary>
    [HideInInspector]
    public bool isMouseLeftBtnClick;
    [HideInInspector]
    public bool isMouseRightBtnClick;
    /// <summary>
    /// Update moves it to the cursor's world position while a drawing tool is active, and makes it
    /// again whenever it has been destroyed.
    /// </summary>
    public GameObject followMouseGObj;

    /// <summary>
    /// Cleared at the start of every drawing frame, so only the check run in that same frame can
    /// set it.
    /// </summary>
    [HideInInspector]
    public bool isOverlapPoint;
    [HideInInspector]
    public RoomPointDto overlapPoint;

    [HideInInspector]
    public bool isMovePointOrWall;

    #endregion

    #region ============其他状态属性==============
    [HideInInspector]
    public bool isDrawRoom;
    [HideInInspector]
    public bool isAddClosePoints;
    [HideInInspector]
    public bool isDrawRectRoom;
    public CHouse3D cHouse3D;
    #endregion

    #region ===========墙吸附处理=================

    /// <summary>
    /// Cleared every drawing frame together with the overlap state, before the per-frame check
    /// runs.
    /// </summary>
    [HideInInspector]
    public bool isAdsorbsWall;
    [HideInInspector]
    public GameObject adsorbsWallObj;

    #endregion

    #region ============拖动2D相机位置处理==============

    [HideInInspector]
    public bool isDragCameraLocation;
    private float scaleChangeNum;


    #endregion
    /// <summary>
    /// Empty marker made in Start under houseParent, with zero local position and unit scale.
    /// </summary>
    private GameObject localPointGObj;

    #region ============画房间过程中处理变量===============
    [HideInInspector]
    public Vector2 drawRoomBeginPoint;
    #endregion

    #region =============双指操作处理===============

    public bool isPinch;
    private bool isMoveCanvas;
    #endregion

    public int recordProductNumber;
    public int recordRoomNumber;

    public GameObject currentChooseWall;
    public GameObject currentChooseFloor;
    public GameObject currentChooseRoom;
    public GameObject currentChooseProduct;
    public GameObject currentChoosePoint;
    [HideInInspector]
    public GameObject dragendChooseProduct;

    private CHouse2D cHouse2D;

    [HideInInspector]
    public bool lockWallAndPoint;
    public CHouse3D_Set3DCameraTarget cHouse3D_Set3DCam;
    #region ==========客户户型图下载库处理=========
    /// <summary>
    /// 客户户型图下载库 公司范围 A 或 办公 或 null，进入户型图是设置。
    /// </summary>
    [HideInInspector]
    public string UserCompanyRange;
    /// <summary>
    /// 客户户型图下载库 额外公司范围 公司id组，进入户型图是设置。
    /// </summary>
    [HideInInspector]
    public List<int> CustomerExtraCompanyIDs;
    #endregion

    /// <summary>
    /// Handle of a coroutine, so that it can be stopped later.
    /// </summary>
    private Coroutine go3DCoroutine;
    private Coroutine readJsonCoroutine;

    [HideInInspector]
    public bool IsAreaShow;
    /// <summary>
    /// 原点坐标
    /// </summary>
    [HideInInspector]
    public GameObject gaOrigenPoint;

    [HideInInspector]
    public bool facsimileStart;

    private ChangeDoorWin cChangeDoorWin;

    /// <summary>
    /// While true, Update checks the download queue every frame; the flag is cleared once the queue
    /// is empty.
    /// </summary>
    [HideInInspector]
    public bool beginLoad;
    [HideInInspector]
    public bool isLoadHouseFromData;
    /// <summary>
    /// Read only when the download queue empties: if it is set, the house-load-end callback also
    /// runs, and in 3D the native loading bar closes.
    /// </summary>
    [HideInInspector]
    public bool load2DOrGo3DScene;
    public bool isBeiZhuLabelTag;
    [HideInInspector]
    public bool isFineTuningWallAndPoint;
    [HideInInspector]
    public List<D3ProductScreenshotRelationshipDto> origenSenolutionTextures;
    [HideInInspector]
    public bool isBeginFacsimileScanning;

    public Transform houseAnParent;
    [HideInInspector]
    public bool isAccurateDrawRoom;
    [HideInInspector]
    public AppMode AppCurrentMode;
    [HideInInspector]
    public bool isDoubleDrag;
    [HideInInspector]
    public bool isBeginDrag;
    [HideInInspector]
    public bool isBeginDragBox;
    [HideInInspector]
    public bool isDragWall;

    [HideInInspector]
    public bool isDrag2DArrow;
    [HideInInspector]
    public GameObject drag2DArrowGObj;
    [HideInInspector]
    public Vector3 drag2DArrowOldV3;
    [HideInInspector]
    public bool isDragFurniture;
    [HideInInspector]
    public bool userFingerDownV2;
    /// <summary>
    /// When true, OnSceneLoaded skips the whole desktop and WebGL loading path.
    /// </summary>
    [HideInInspector]
    public bool isUnityMobileUI;
    public GameObject singleProductModelGObj;
    public MobelSingleModelUI myMobelSingleModelUIScript;

    [HideInInspector]
    public bool isSaveAsFacHard;
    [HideInInspector]
    public bool isDisplayFacHard;

    [HideInInspector]
    public GameObject ontapGObj;
    /// <summary>
    /// Written by OnGUI from the current event and read as the mouse wheel state.
    /// </summary>
    private bool isMouseScrollWhell;
    private bool isFingerDown;
    /// <summary>
    /// While set, Update lets the middle button drag a product; a right press or the Y key clears
    /// it and reports the release.
    /// </summary>
    private bool isCreate;
    private static System.Timers.Timer objTimer;
    [HideInInspector]
    public bool beginReadScanning;
    public TCPScriptV2 tcpScriptV2;
    private int testmirror_2DDoor;
    private ExportUnityDataDto curExportUnityDataDto;
    public int isFirstPreservation;
    [HideInInspector]
    public string HouseOwnerRequestID;
    [HideInInspector]
    public bool facsimileState;
    [HideInInspector]
    public bool isLinmoDrag;
    [HideInInspector]
    public bool FailedLoadFas;
    [HideInInspector]
    public string FasImageURL;
    private float facsimileImgWidth;
    private float facsimileImgHeight;
    private RoomPointDto _curMoveWallLastBeginPoint;
    private RoomPointDto _curMoveWallLastEndPoint;
    public int currentRoomChooseNumber;
    private float t1;
    private float t2;
    private Vector2 LastTapgesture;
    private bool isWaitDragEnd;
    private bool curIsLongPress;
    private bool isSetFirstPoint;
    private int curDragType;
    private float facsimileAngle;
    [HideInInspector]
    public bool IsDragDot;
    [HideInInspector]
    public bool dragDotInLine;
    [HideInInspector]
    public GameObject dragDotGObj;
    private Vector3 _velocity;
    private bool _underInertia;
    private float _time;
    public Texture2D CursDragTex;
    public GameObject magnifierObj;
    public Camera magnifyCamera;
    public GameObject MagnifyPoint1;
    public GameObject MagnifyPoint2;

    void Awake()
    {
        // The sceneUnloaded handler removes both subscriptions on the first unload of any scene.
        drawRoomScript = this;

        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnLoaded;
    }
    /// <summary>
    /// 场景切换监听事件
    /// </summary>
    /// <param name="scene"></param>
    /// <param name="mode"></param>
    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // The load path runs only for the house layout scene, and only on Windows, macOS or WebGL
        // without the mobile UI.
        if (scene.name == "Scene_HouseLayout")
        {
            if (!isUnityMobileUI && (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer))
            {
                // Design mode: an owner (YeZhu) gets a short loading screen followed by
                // BeginDesign; any other identity gets the save-solution panel one frame later.
                if (PCController.isDesignBtnClick)
                {
                    if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
                    {
                        StartCoroutine(WaitToOpenSaveSolutionPanel());
                    }
                    else
                    {
                        StartCoroutine(WaitToLoadPanel());
                    }

                    CUserInterface.userInterface.fnSetDataBase(PCDatabase.pcDBPath);
                }
                else
                {
                    // Outside design mode, logging is switched on and the saved layout JSON is
                    // loaded after the frame ends.
                    CUserInterface.userInterface.fnSaveLogSet("true");
                    StartCoroutine(PCLoadScene());
                }
            }

        }

        // Android tells the native side on every scene load, whatever the scene's name; iOS does
        // so from Start.
        if (Application.platform == RuntimePlatform.Android)
        {
            CUserInterface.fnOnUnityStarted();
        }

    }
    /// <summary>
    /// 场景结束监听事件
    /// </summary>
    /// <param name="scene"></param>
    void OnSceneUnLoaded(Scene scene)
    {
        // Removing both handlers here means later loads of the house layout scene no longer reach
        // OnSceneLoaded until Awake subscribes again.
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnLoaded;

    }
    IEnumerator WaitToOpenSaveSolutionPanel()
    {
        // Waits for the end of the frame so UIBaseManger.Start has closed all its panels first.
        yield return new WaitForEndOfFrame();
        SaveSolutionPanel.Instance.Open(false);
    }
    IEnumerator WaitToLoadPanel()
    {
        // Shows the loading panel for one second, then sends BeginDesign a JSON object with the
        // range type, the customer ID and the log-upload flag.
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在加载"));
        yield return new WaitForSeconds(1f);
        ZFTools.CloseLoadingPanel();

        var json = JsonConvert.SerializeObject(
        new DesingInfoData
        {
            CompanyRangeType = PCController.CurrentRangeType,
            CustomerID = ZFTools.GetCustomerID(),
            IsCallApiUploadLog = UnityToService.callAPISendLog
        });
        CUserInterface.userInterface.BeginDesign(json);
    }
    IEnumerator PCLoadScene()
    {
        yield return new WaitForEndOfFrame();
        // The cancel behaviour is set before the project list starts loading, so that a cancel
        // during the load returns to 2D.
        LoadingPanel.loadingPanel.cancelType = LoadingCancelType.BackTo2D; //在加载中点取消时 是 2D 还是回退
        CUserInterface.userInterface.fnSetDataBase(PCDatabase.pcDBPath);
        CUserInterface.userInterface.fnLoadProgectList(PCController.curHouseLayoutJson);
    }
    void OnEnable()
    {
        Application.targetFrameRate = 60;//先到60帧，重新取值
        Application.targetFrameRate = ZFTools.FrapsLimit;
        if (ShareMethods.shareMethods != null)
        {
            // Both OnEnable and OnDisable reset these shared counters, so each enable starts from
            // zero.
            ShareMethods.shareMethods.downto45 = 0;
            ShareMethods.shareMethods.downto30 = 0;
        }
    }
    void OnDisable()
    {
        // Restores 60 fps on disable, whatever FrapsLimit was set to.
        Application.targetFrameRate = 60;
        if (ShareMethods.shareMethods != null)
        {
            ShareMethods.shareMethods.downto45 = 0;
            ShareMethods.shareMethods.downto30 = 0;
        }
    }
    void OnApplicationPause(bool focus)
    {
        CUserInterface.fnOnApplicationPause(focus.ToString());
    }
    void Start()
    {
        SmoothTime = 1.5f;

        facsimileWallColor = new Color(0.52156866f, 0.52156866f, 0.52156866f, 1.0f);
        defaulttWallColor_2D = new Color(0.52156866f, 0.52156866f, 0.52156866f, 1.0f);
        defaulttWallColor_Orange = new Color(1.0f, 0.4f, 0.0f, 1.0f);

        // Each of these tip and guide status flags is reset to 1 every time the scene starts.
        ZFTools.setShowWallSelectAlertStringStatus(1);

        ZFTools.setMobileAnchorFirstResetStatus(1);
        ZFTools.setMobileAnchorFirstDrawEndStatus(1);
        ZFTools.setMobileAnchorFirstSetStatus(1);
        ZFTools.setMobileGuidStringStatus(1);
        ZFTools.setMobileMatStringStatus(1);
        ZFTools.setFirstDesignStatus(1);
        ZFTools.setMobileFasSetAnchorTipStringStatus(1);
        ZFTools.setMobileFasGuidStringStatus(1);
        // startMathD has to run before the first Update, which calls anglefromLine on this object.
        shareMathD = new MathD();
        shareMathD.startMathD();
        IsUserCntrol = true;
        localPointGObj = new GameObject();
        localPointGObj.name = "LocalPoint";
        localPointGObj.transform.parent = houseParent.transform;
        localPointGObj.transform.localPosition = new Vector3(0, 0, 0);
        localPointGObj.transform.localScale = new Vector3(1, 1, 1);

        // GameObject.Find returns null when no active object has that name, and calling
        // GetComponent on null then throws; both objects must exist and be active here.
        cHouse2D = GameObject.Find("HouseAnchor").GetComponent<CHouse2D>();
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();

        var twoAnchor = GameObject.Find("HouseAnchor");
        if (twoAnchor != null && twoAnchor.GetComponents<TapRecognizer>() != null)
        {
            foreach (TapRecognizer tr in twoAnchor.GetComponents<TapRecognizer>())
            {
                // Two taps must come within 0.3 seconds of each other to count as a multi-tap.
                tr.MaxDelayBetweenTaps = 0.3f;
            }
        }

        QualitySettings.shadows = ShadowQuality.Disable;
        // The arrow parts are looked up by child name under Arrow2D, which replaces anything
        // assigned to these fields in the inspector.
        Arrow2D_Box = ShareMethods.GetSubGameObjectBySubName(drawRoomScript.Arrow2D, "Box");
        Arrow2D_RightArrow = ShareMethods.GetSubGameObjectBySubName(drawRoomScript.Arrow2D, "Right");
        Arrow2D_UpArrow = ShareMethods.GetSubGameObjectBySubName(drawRoomScript.Arrow2D, "Up");
        Arrow2D_Rotation = ShareMethods.GetSubGameObjectBySubName(drawRoomScript.Arrow2D, "Rotation");
  var jsonString = ZFTools.GetCustomerInfoDataJsonStr();

        // Only the first entry of Result is read; each extra licence adds its CompanyID, and
        // duplicate IDs are kept.
        var customerInfo = JsonConvert.DeserializeObject<GetCustomerInfoReponseData>(jsonString);
        if (customerInfo != null && customerInfo.Result[0] != null && customerInfo.Result[0].CustomerExtraLicenseList != null && customerInfo.Result[0].CustomerExtraLicenseList.Count > 0)
        {
            foreach (CustomerExtraLicenseData licence in customerInfo.Result[0].CustomerExtraLicenseList)
            {
                CustomerExtraCompanyIDs.Add(licence.CompanyID);
            }
        }

        // iOS reports the Unity start here, after setup; Android reports it in OnSceneLoaded
        // instead.
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            CUserInterface.fnOnUnityStarted();
        }
    }

    #region=================LIDAR 调用新方法添加数据  =============================
    [HideInInspector]
    public int CurRoomhasDiTai
    {
        get { return curRoomhasDiTai; }
        set { curRoomhasDiTai = value; }
    }
    private int curRoomhasDiTai;

    /// <summary>
    /// Appends the LIDAR points and walls to the current program data without clearing what is
    /// already there; each wall links its two points by GUID.
    /// </summary>
    public void CreateLIDARJson(string JsonPar)
    {

        var lidardto = JsonConvert.DeserializeObject<LIDARDto>(JsonPar);
        if (lidardto != null)
        {
            foreach (var lpoint in lidardto.PointList)
            {
                var pdto = RoomPointDto.CreatePointByLIDARPoint(lpoint);
                ShareMethods.currentProgramData.PointList.Add(pdto);
            }
            foreach (var Lwall in lidardto.WallList)
            {
                var wdto = RoomWallDto.CreateWallByStartAndEndPointGUID(Lwall.BeginPointGUID, Lwall.EndPointGUID);
                ShareMethods.currentProgramData.WallList.Add(wdto);
            }
            // Builds objects only when both lists are non-empty, and loops over every point in the
            // list, including points that were there before the import.
            if (ShareMethods.currentProgramData.PointList.Count > 0 && ShareMethods.currentProgramData.WallList.Count > 0)
            {
                foreach (var p in ShareMethods.currentProgramData.PointList)
                {
                    DrawHouseImage.current.CreatePointGObj(p, new Vector3((float)p.x, (float)p.y, 0f), true);
                }
                DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
            }
            // Runs even when the import added nothing or the lists stay empty.
            DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();

        }
    }
    #endregion

    public void closeSingleProductModel()
    {
        // Clears the current program data with the "QuitUnity" reason.
        StartCoroutine(CHouse3D.cHouse3D.ClearCurrentProgramData(true, "QuitUnity"));
    }

    public IEnumerator openSingleProductModel()
    {
        singleProductModelGObj.SetActive(true);
        // Waits until the end of the frame after activation before OpenProduct runs.
        yield return new WaitForEndOfFrame();
        myMobelSingleModelUIScript.OpenProduct();
    }

    /// <summary>
    /// When urlStr is given, the path argument is replaced by the cache path derived from the URL.
    /// A download failure nulls the path, which skips parsing; changeVersionTo1 still runs for a
    /// new layout.
    /// </summary>
    public IEnumerator LoadDXF(string path, string urlStr, bool isOpenHouseLayout)
    {
        byte[] bytes = null;
        if (!string.IsNullOrEmpty(urlStr))
        {
            var url = urlStr;//url 用于下载 
            path = ShareMethods.ReturnChoosePath(urlStr);//path 指定写路径
            // A cached file is read through UnityWebRequest from its local path instead of being
            // downloaded again.
            if (new FileInfo(path).Exists == true)
            {
                url = path;
            }

            var www = UnityWebRequest.Get(url);
            // A download may take up to 600 seconds before it fails.
            www.timeout = 600;
            yield return www.SendWebRequest();
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                // Writes the cache file only on the first download; later loads read the existing
                // file.
                if (new FileInfo(path).Exists == false)
                {
                    ShareMethods.CreateAssetsFile(path, www.downloadHandler.data, (int)www.downloadedBytes);
                }
                www.Dispose();
            }
            else
            {
                path = null;
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("CAD文件加载失败,") + www.error);
            }
        }

        yield return new WaitForEndOfFrame();

        if (!string.IsNullOrEmpty(path))
        {

            var diskFile = new DiskFile(path, bytes);
            var dxfSt = new DXFStructure(diskFile);
            dxfSt.Load();
            // The file handle is released as soon as parsing ends; the scene uses only the parsed
            // structure.
            diskFile.Dispose();

            CADParentGObj.Set(dxfSt);
            // The CAD drawing is shown at one tenth of its size.
            CADParentGObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
            if (!isOpenHouseLayout)
            {
                // A new layout first resets the program data, then sets the default height, stores
                // the source URL and starts the conversion to room data.
                yield return CurrentProgramDataJsonToObject(null, true, true);
                UserCompanyRange = PCController.getCurrentRangeTypeString();
                ShareMethods.currentProgramData.houseHeight = 2.8f;
                //如果是办公的情况默认设定为3.4米
                if (!string.IsNullOrEmpty(UserCompanyRange) && UserCompanyRange == "办公")
                {
                    ShareMethods.currentProgramData.houseHeight = 3.4f;
                }
                ShareMethods.currentProgramData.dxfFileURL = urlStr;
                StartCoroutine(DXFToCyleLix.dxfToCyleLix.createCyleLixData());
            }
            else
            {
                // When an existing layout is opened, only the CAD parent's position is adjusted;
                // no conversion runs.
                var objSpriteFill = CADParentGObj.GetComponent<GoView>();
                DXFToCyleLix.dxfToCyleLix.fixCadParentLocalPosition(objSpriteFill);
            }

        }
        if (!isOpenHouseLayout)
        {
            // Runs even when the DXF failed to load, so the data is marked version 1 in any case.
            changeVersionTo1();//强制转1 
        }
    }
    private void OnGUI()
    {
        var mouseCurrent = Event.current;
        if (mouseCurrent != null)
        {
            // OnGUI can run several times per frame, so the flag keeps the value from the last GUI
            // event of that frame.
            isMouseScrollWhell = mouseCurrent.isScrollWheel;
        }
    }
    public void changeVersionTo1()
    {
        ShareMethods.currentProgramData.ProviderVersion = 1;
        // ProviderVersion and basicsProviderType are both set to 1 here.
        ShareMethods.currentProgramData.basicsProviderType = 1; //设置数据为1 ，这样3D界面无底色且不可编辑，等解析完后设置为0
    }
    void Update()
    {
        if (myMobelSingleModelUIScript != null && myMobelSingleModelUIScript.displayMyView)//  查看模型状态下不进行计算
        {
            return;
        }
        if (beginLoad) //检查下载情况
        {
            // Loading is complete when the waiting dictionary has no keys; the crash GUID and both
            // load flags are then cleared.
            if (DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys == null || DownloadAndCreateAssect.downloadAndCreateAssect.waitingLoadDic.Keys.Count <= 0)
            {
                ShareMethods.currentProgramData.CrashGUID = null;
                beginLoad = false;
                isLoadHouseFromData = false;
                if (load2DOrGo3DScene)
                {
                    load2DOrGo3DScene = false;
                    CSencesController.Instance.fnLoadHouseEnd();// 修复下载异常时读条未消失
                    if (ShareMethods.is3D)
                    {
                        CUserInterface.fnSetLoading("0");//C# 调用 OC 3D到2D界面关闭读条 
                    }
                }

                // The mobile loading bar is closed whether or not load2DOrGo3DScene was set.
                if (ShareMethods.curDeviceType == MyDeviceType.IOS || ShareMethods.curDeviceType == MyDeviceType.Android)
                {
                    CUserInterface.fnSetLoading("0");//C# 调用 OC 关闭设置读条
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isMouseLeftBtnClick = true;
        }
        else
        {
            isMouseLeftBtnClick = false;
        }
        if (Input.GetMouseButtonUp(1))
        {
            isMouseRightBtnClick = true;
            // A right-button release cancels the wall tool's current tap and refreshes the top
            // panel's draw sprite.
            WallCenterLineDrawScript.current.OnTapCancel();
            UIBaseManger.GetWindow<TopOpratePanel>().DrawSpriteChange();
        }
        else
        {
            isMouseRightBtnClick = false;
        }
        if (isCreate)
        {
            if (Input.GetMouseButton(2))
            {
                DragProductToU3D.dragProductToU3D.moveDrag(Input.mousePosition, false);
            }
            if (Input.GetMouseButton(1))
            {
                isCreate = false;
                // The release message has the form "productID_x_y" using screen coordinates; for
                // example ID 12 at (300, 200) gives "12_300_200".
                CSencesController.Instance.fnUserReleaseEvent2D(_2DTestProID + "_" + Input.mousePosition.x + "_" + Input.mousePosition.y);
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                isCreate = false;
                CSencesController.Instance.fnUserReleaseEvent2D(_2DTestProID + "_" + Input.mousePosition.x + "_" + Input.mousePosition.y);
            }
        }
        // EndDrawRoom removes the object that follows the mouse; it is made again, for the drawing
        // tools and for the wall and point drags (DragPoingOrWall), which move it too.
        if (followMouseGObj == null)
        {
            followMouseGObj = new GameObject("followMouseGObj");
            followMouseGObj.transform.SetParent(transform, false);
        }
        if (isDrawRoom || isDrawRectRoom)
        {
            // The overlap and wall-snap state is cleared before the check, so a frame with no
            // valid input leaves it cleared.
            isOverlapPoint = false;
            overlapPoint = null;
            isAdsorbsWall = false;
            // On Android and iOS the object follows only a single touch, with the finger down and
            // a dot being dragged.
            if ((MyDeviceType.Android == ShareMethods.curDeviceType || MyDeviceType.IOS == ShareMethods.curDeviceType) && Input.touchCount == 1 && isFingerDown)
            {
                if (IsDragDot)
                {
                    var sp = Input.mousePosition;
                    var postion = ShareMethods.DiliScreenToWorldPoint(sp, GlobalObject.camera2D);
                    followMouseGObj.transform.position = postion;
                    CheckPointOverlapAndHorizontalAndVertical();
                }
            }
            else if (MyDeviceType.Windows == ShareMethods.curDeviceType || MyDeviceType.WebGL == ShareMethods.curDeviceType || (MyDeviceType.iPad == ShareMethods.curDeviceType && Input.touchCount == 1))
            {
                var sp = Input.mousePosition;
                var postion = ShareMethods.DiliScreenToWorldPoint(sp, GlobalObject.camera2D);
                followMouseGObj.transform.position = postion;
                CheckPointOverlapAndHorizontalAndVertical();
            }
        }
        else
        {
            // Outside the drawing tools the hover marker is updated, except during a wall or point
            // drag and on iOS.
            if (!ShareMethods.isDragWallandPoint)
            {
                if (!ShareMethods.CheckPlatformIsiOS())
                {
                    RaycastHit hit;
                    // The ray comes from UICamera.mainCamera at the mouse position; if nothing is
                    // hit, the marker stays where it was.
                    if (Physics.Raycast(ShareMethods.DiliScreenPointToRay(Input.mousePosition, UICamera.mainCamera), out hit))
                    {
                        if (hit.collider != null)
                        {
                            var hitPosition = new Vector3();
                            if (hit.collider.tag == "Wall")
                            {
                                // A wall hit moves the point marker to 10000 on every axis, which
                                // takes it out of view.
                                hitPosition = GlobalObject.lines.transform.InverseTransformPoint(hit.point);
                                var wdto = ShareMethods.GetWallDataByGUID(hit.collider.name);
                                var v2begin = new Vector2();
                                var v2end = new Vector2();
                                if (wdto != null)
                                {
                                    RoomPointDto bpointdto = null;
                                    RoomPointDto epointdto = null;
                                    ShareMethods.GetWallBeginAndEndPoint(wdto, out bpointdto, out epointdto);
                                    if (bpointdto != null)
                                    {
                                        v2begin.Set((float)bpointdto.x, (float)bpointdto.y);
                                        v2end.Set((float)epointdto.x, (float)epointdto.y);
                                    }
                                }
                                var i = shareMathD.anglefromLine(v2begin, v2end);
                                GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                            }
                            else if (hit.collider.tag == "Point")//点
                            {
                                hitPosition = GlobalObject.points.transform.InverseTransformPoint(hit.point);
                                // A point hit puts the marker on the point in the points
                                // container's local space, at z = -8.
                                GlobalObject.point_choosestate.transform.localPosition = new Vector3(hitPosition.x, hitPosition.y, -8);
                            }
                            else
                            {
                                GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                            }
                        }
                        else
                        {
                            GlobalObject.point_choosestate.transform.localPosition = new Vector3(10000, 10000, 10000);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns true only when the tapped object is also the selected object, either a product whose
    /// myType is 0 or a wall; the key handling runs only in that case.
    /// </summary>
    public bool CheckMoveFurniture()
    {
        var isTrue = false;
        if (ontapGObj != null && currentChooseProduct != null && ontapGObj == currentChooseProduct)
        {
            var info = currentChooseProduct.GetComponent<FurnitureInfo3D>();
            if (info != null && info.myType == 0)
            {
                CheckMoveFurniture(0);
                isTrue = true;
            }
        }
        else if (ontapGObj != null && currentChooseWall != null && ontapGObj == currentChooseWall)
        {
            CheckMoveFurniture(1);
            isTrue = true;
        }
        return isTrue;
    }
    private void CheckMoveFurniture(int type)//0 product 1 wall
    {
        // Keys pressed while either Control key is held are ignored.
        if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
        {
            if (type == 0)
            {
                if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                {
                    FineTurning("up", type);
                }
                else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
                {
                    FineTurning("down", type);
                }
                else if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
                {
                    FineTurning("left", type);
                }
                else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                {
                    FineTurning("right", type);
                }
            }
            else if (type == 1)
            {
                // The angle is cut to an integer and made positive, so -170 becomes 170.
                var angle = Mathf.Abs((int)ShareMethods.GetWallAngle(null, drawRoomScript.ontapGObj.name));

                // Walls within 45° of horizontal move with up and down, and the rest with left and
                // right. For example, 30, 170 and 320 take up and down, 90 takes left and right,
                // and exactly 45, 135, 225 and 315 fall to left and right.
                if (angle < 45 || (angle < 225 && angle > 135) || (angle > 315))
                {
                    if (Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W))
                    {
                        FineTurning("up", type);
                    }
                    else if (Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S))
                    {
                        FineTurning("down", type);
                    }
                }
                else
                {
                    if (Input.GetKeyDown(KeyCode.LeftArrow) || Input.GetKeyDown(KeyCode.A))
                    {
                        FineTurning("left", type);
                    }
                    else if (Input.GetKeyDown(KeyCode.RightArrow) || Input.GetKeyDown(KeyCode.D))
                    {
                        FineTurning("right", type);
                    }
                }
            }
        }
    }
    private void FineTurning(string dir, int type)
    {
        // Builds the command object; for a type other than 0 or 1 the method type is left unset
        // and the command is still sent.
        var call = new ChangeType();
        call.paramsAry.changeType = dir;
        switch (type)
        {
            case 0:
                call.methodType = "finetuning_2DProduct";
                break;
            case 1:
                call.methodType = "finetuning_2DWall";
                break;
        }

        var jsonStr = JsonConvert.SerializeObject(call);
        CUserInterface.userInterface.fnModifyProduce2D(jsonStr);
    }

    #region=================测试调用截图参数=========================

    public void readScanningData(ExportUnityDataDto dto)
    {
        curExportUnityDataDto = dto;
    }
    bool isTestLocalHouseJson;
    List<FileInfo> testLocalHouseJsons;
    int curTestLocalHouseJsonNum;
    public GoView CADParentGObj;
    private void testLocalHouseJson()
    {
        // Each call handles one file and moves the index on; once every file has been handled it
        // does nothing.
        if (curTestLocalHouseJsonNum >= testLocalHouseJsons.Count)
        {
            return;
        }
        else
        {
            var tF = testLocalHouseJsons[curTestLocalHouseJsonNum];
            // The status reads as "index/count path = full path", for example "3/10 path = ...".
            tcpStatusStr = curTestLocalHouseJsonNum + "/" + testLocalHouseJsons.Count + " path = " + tF.FullName;
            // The outputs are named after the input: "a-result.json" gives "a-result-unity.jpg"
            // and "a-result-unity.json".
            var path = tF.FullName.Replace("-result.json", "-result-unity.jpg");
            var pathJson = tF.FullName.Replace("-result.json", "-result-unity.json");
            FileStream filestream = new FileStream(tF.FullName, FileMode.Open, FileAccess.Read);
            StreamReader fileReader = new StreamReader(filestream);

            var firstLoadData = fileReader.ReadToEnd();
            fileReader.Close();
            filestream.Close();
            var testTempScanningData = JsonConvert.DeserializeObject<ScanningDtoV2>(firstLoadData);
            // The parsed scan data and both output paths are passed to the scan-reading coroutine.
            StartCoroutine(readScanningDataByDto(testTempScanningData,path,pathJson));
            curTestLocalHouseJsonNum++;
        }
    }


    #endregion


}
