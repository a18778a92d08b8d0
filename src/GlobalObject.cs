/*
 * Publishes scene objects, cameras, materials and textures assigned in the Inspector through
 * static fields, then chooses an anti-aliasing setup from the machine's hardware. Each public
 * field with a leading underscore is paired with a static field, and Start copies the instance
 * value into it so other scripts can reach the reference without holding this component. The
 * statics stay unset until Start runs, so code reading them in its own Awake or an earlier Start
 * sees null. Start ends with SetAntiAliasing, which reads the camera3D and camera2D statics and so
 * must follow their assignment.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.Rendering.PostProcessing;

public class GlobalObject : MonoBehaviour
{
    /// <summary>
    /// This is the Inspector side of a pair, and the static below mirrors it once Start has run.
    /// The same pairing holds for each field down to CutImageCamera. Names match apart from the
    /// underscore and, for boDaXianCornerTex and groupDeleteBtn, the case of the first letter.
    /// </summary>
    public GameObject _weiTiao3DLine;
    /// <summary>
    /// Because it is static, it is shared by every instance and outlives scene loads. If more than
    /// one GlobalObject runs Start, the last one's values win. A reference to an object destroyed
    /// with its scene afterwards compares equal to null.
    /// </summary>
    public static GameObject weiTiao3DLine;
    public GameObject _weiTiao2DLine;
    public static GameObject weiTiao2DLine;
    public GameObject _threeDJianTou;
    public static GameObject threeDJianTou;

    public GameObject _quanJingXiangJi;
    public static GameObject quanJingXiangJi;
    public GameObject _lightRange;
    public static GameObject lightRange;
    public GameObject _sheDeng1;
    public static GameObject sheDeng1;
    public GameObject _sheDeng2;
    public static GameObject sheDeng2;
    public GameObject _sheDeng3;
    public static GameObject sheDeng3;
    public GameObject _sheDeng4;
    public static GameObject sheDeng4;
    public GameObject _sheDeng5;
    public static GameObject sheDeng5;
    public GameObject _sheDeng6;
    public static GameObject sheDeng6;
    public GameObject _sheDeng7;
    public static GameObject sheDeng7;
    public GameObject _mianGuang;
    public static GameObject mianGuang;
    public GameObject _qiuGuang;
    public static GameObject qiuGuang;
    public GameObject _taiYang;
    public static GameObject taiYang;
    public GameObject _lightsParent;
    public static GameObject lightsParent;

    /// <summary>
    /// These are typed as UISprite rather than GameObject, so callers get the sprite component
    /// directly; Start copies them the same way.
    /// </summary>
    public UISprite _cloudRenderStatusLabel;
    public static UISprite cloudRenderStatusLabel;
    public UISprite _cloudRenderStatus;
    public static UISprite cloudRenderStatus;

    public Camera _camera3D;
    public static Camera camera3D;
    public Camera _camera2D;
    public static Camera camera2D;
    public GameObject _camera3DTarget;
    public static GameObject camera3DTarget;

    public GameObject _cameraRoam;
    public static GameObject cameraRoam;
    public GameObject _roamObj;
    public static GameObject roamObj;

    public GameObject _furniturePanel;
    public static GameObject furniturePanel;

    public GameObject _lines;
    public static GameObject lines;
    public GameObject _points;
    public static GameObject points;
    public GameObject _flools;
    public static GameObject flools;
    public GameObject _lineTarget;
    public static GameObject lineTarget;
    public GameObject _facsimileTexture;
    public static GameObject facsimileTexture;
    public GameObject _facsimileTextureMask;
    public static GameObject facsimileTextureMask;
    public GameObject _houseAnchor;
    public static GameObject houseAnchor;

    public GameObject _playerPanel;
    public static GameObject playerPanel;
    public GameObject _playerController;
    public static GameObject playerController;

    public GameObject _screenshotPanel;
    public static GameObject screenshotPanel;

    public GameObject _leftjoy;
    public static GameObject leftjoy;
    public GameObject _rightjoy;
    public static GameObject rightjoy;

    /// <summary>
    /// wall_choosestate and point_choosestate are separate fields from wallChooseState and
    /// pointChooseState further down. Each pair is filled from its own Inspector slot, so setting
    /// one does not set the other.
    /// </summary>
    public GameObject _wall_choosestate;
    public static GameObject wall_choosestate;
    public GameObject _point_choosestate;
    public static GameObject point_choosestate;
    public GameObject _bilichiBar;
    public static GameObject bilichiBar;

    public GameObject _customImageItem;
    public static GameObject customImageItem;
    public GameObject _effectImageItem;
    public static GameObject effectImageItem;

    /// <summary>
    /// This is a RenderTexture reference. Start's assignment shares the same texture object; it
    /// does not create a new one.
    /// </summary>
    public RenderTexture _newRenderTexture2D;
    public static RenderTexture newRenderTexture2D;

    public GameObject _mapPanelObj2D;
    public static GameObject mapPanelObj2D;

    public Material _defWallMat;
    public static Material defWallMat;

    public Material _defWallColorMat;
    public static Material defWallColorMat;

    public Material _defFloorColorMat;
    public static Material defFloorColorMat;

    /// <summary>
    /// These five floor materials are held only as references. Start copies them in a different
    /// order from the declarations, which has no effect because each assignment is independent.
    /// </summary>
    public Material _floor52856;
    public static Material floor52856;
    public Material _floor124396;
    public static Material floor124396;
    public Material _floor52838;
    public static Material floor52838;
    public Material _floor127113;
    public static Material floor127113;
    public Material _floor160153;
    public static Material floor160153;

    public GameObject _shadowsclieItem;
    public static GameObject shadowsclieItem;

    /// <summary>
    /// 提交线
    /// </summary>
    public GameObject _tijiaoxian;
    public static GameObject tijiaoxian;

    /// <summary>
    /// 定型线
    /// </summary>
    public GameObject _dingxian;
    public static GameObject dingxian;

    /// <summary>
    /// 3D波点线转角
    /// </summary>
    public static GameObject boDaXianZhuanJiao;

    public GameObject _boDaXianZhuanJiao;

    public GameObject _tijiaoxianParent;
    public static GameObject tijiaoxianParent;

    public GameObject _dingxianParent;
    public static GameObject dingxianParent;

    //用于显示面的mesh父节点
    public GameObject _faceMeshParentObj;
    public static GameObject faceMeshParentObj;
    //用于显示面的mesh物体
    public GameObject _faceMeshItemObj;
    public static GameObject faceMeshItemObj;

    //左边可以拖动的UI点
    public GameObject _leftDragPointObj;
    public static GameObject leftDragPointObj;
    //右边可以拖动的UI点
    public GameObject _rightDragPointObj;
    public static GameObject rightDragPointObj;
    //拖线背景
    public GameObject _fasDragBG;
    public static GameObject fasDragBG;

    //全局比例尺
    public GameObject _bilichiObj;
    public static GameObject bilichiObj;
    public Texture2D _bilichiTexture;
    public static Texture2D bilichiTexture;

    public GameObject _yaoXianParent;
    public static GameObject yaoXianParent;

    public GameObject _boDaXianParent;
    public static GameObject boDaXianParent;

    public Texture2D _BoDaXianCornerTex;
    public static Texture2D boDaXianCornerTex;

    public GameObject _GroupDeleteBtn;
    public static GameObject groupDeleteBtn;

    public GameObject _ChuangHuObj;
    public static GameObject ChuangHuObj;
    public GameObject _DanKaiMenObj;
    public static GameObject DanKaiMenObj;
    public GameObject _LuoDiChuangObj;
    public static GameObject LuoDiChuangObj;
    public GameObject _PiaoChuangObj;
    public static GameObject PiaoChuangObj;
    public GameObject _ShuangKaiMenObj;
    public static GameObject ShuangKaiMenObj;
    public GameObject _TuiLaMenObj;
    public static GameObject TuiLaMenObj;

    /// <summary>
    /// 2D波点线
    /// </summary>
    public GameObject _BoDaXianParent_2D;
    public static GameObject BoDaXianParent_2D;

    public GameObject _wallChooseState;
    public static GameObject wallChooseState;
    public GameObject _pointChooseState;
    public static GameObject pointChooseState;

    public GameObject _CeilingPartitionParent;
    public static GameObject CeilingPartitionParent;

    public GameObject _Linmo_ReferenceLineY;
    public static GameObject Linmo_ReferenceLineY;

    public GameObject _GuiZaoNiSuCai;
    public static GameObject GuiZaoNiSuCai;

    public GameObject _CameraSafe;
    public static GameObject CameraSafe;

    public GameObject _DebugCanvas;
    public static GameObject DebugCanvas;

    public Camera _CutImageCamera;
    public static Camera CutImageCamera;

    /// <summary>
    /// Unity calls Start once, before this component's first Update, and only if the component is
    /// enabled. A disabled GlobalObject leaves these statics unassigned by this class.
    /// </summary>
    private void Start()
    {
        weiTiao3DLine = _weiTiao3DLine;
        weiTiao2DLine = _weiTiao2DLine;
        threeDJianTou = _threeDJianTou;
        quanJingXiangJi = _quanJingXiangJi;
        lightRange = _lightRange;
        sheDeng1 = _sheDeng1;
        sheDeng2 = _sheDeng2;
        sheDeng3 = _sheDeng3;
        sheDeng4 = _sheDeng4;
        sheDeng5 = _sheDeng5;
        sheDeng6 = _sheDeng6;
        sheDeng7 = _sheDeng7;
        mianGuang = _mianGuang;
        qiuGuang = _qiuGuang;
        taiYang = _taiYang;
        lightsParent = _lightsParent;
        cloudRenderStatus = _cloudRenderStatus;
        cloudRenderStatusLabel = _cloudRenderStatusLabel;
        camera3D = _camera3D;
        camera2D = _camera2D;
        camera3DTarget = _camera3DTarget;
        cameraRoam = _cameraRoam;
        lines = _lines;
        points = _points;
        lineTarget = _lineTarget;
        houseAnchor = _houseAnchor;
        flools = _flools;
        furniturePanel = _furniturePanel;
        playerPanel = _playerPanel;
        playerController = _playerController;
        leftjoy = _leftjoy;
        rightjoy = _rightjoy;
        screenshotPanel = _screenshotPanel;
        facsimileTexture = _facsimileTexture;
        facsimileTextureMask = _facsimileTextureMask;
        point_choosestate = _point_choosestate;
        wall_choosestate = _wall_choosestate;
        bilichiBar = _bilichiBar;
        customImageItem = _customImageItem;
        effectImageItem = _effectImageItem;
        newRenderTexture2D = _newRenderTexture2D;
        roamObj = _roamObj;
        mapPanelObj2D = _mapPanelObj2D;
        defWallMat = _defWallMat;
        defWallColorMat = _defWallColorMat;
        defFloorColorMat = _defFloorColorMat;
        shadowsclieItem = _shadowsclieItem;
        floor52856 = _floor52856;
        floor52838 = _floor52838;
        floor160153 = _floor160153;
        floor127113 = _floor127113;
        floor124396 = _floor124396;
        tijiaoxian = _tijiaoxian;
        dingxian = _dingxian;
        boDaXianZhuanJiao = _boDaXianZhuanJiao;
        tijiaoxianParent = _tijiaoxianParent;
        dingxianParent = _dingxianParent;
        faceMeshParentObj = _faceMeshParentObj;
        faceMeshItemObj = _faceMeshItemObj;
        leftDragPointObj = _leftDragPointObj;
        rightDragPointObj = _rightDragPointObj;
        fasDragBG = _fasDragBG;
        bilichiObj = _bilichiObj;
        bilichiTexture = _bilichiTexture;
        yaoXianParent = _yaoXianParent;
        boDaXianParent = _boDaXianParent;
        // The instance and static names differ in the case of the first letter, so a text search
        // for one spelling misses the other.
        boDaXianCornerTex = _BoDaXianCornerTex;
        groupDeleteBtn = _GroupDeleteBtn;
        ChuangHuObj = _ChuangHuObj;
        DanKaiMenObj = _DanKaiMenObj;
        LuoDiChuangObj = _LuoDiChuangObj;
        PiaoChuangObj = _PiaoChuangObj;
        ShuangKaiMenObj = _ShuangKaiMenObj;
        TuiLaMenObj = _TuiLaMenObj;
        BoDaXianParent_2D = _BoDaXianParent_2D;
        wallChooseState = _wallChooseState;
        pointChooseState = _pointChooseState;
        CeilingPartitionParent = _CeilingPartitionParent;
        Linmo_ReferenceLineY = _Linmo_ReferenceLineY;
        GuiZaoNiSuCai = _GuiZaoNiSuCai;
        CameraSafe = _CameraSafe;
        DebugCanvas = _DebugCanvas;

        // CutImageCamera is the last field copied, so SetAntiAliasing below runs with every static
        // of this class filled.
        CutImageCamera = _CutImageCamera;

        // This call must stay after the camera3D and camera2D assignments. Called earlier, it
        // would dereference unset statics and throw.
        SetAntiAliasing();

    }

    /// <summary>
    /// 抗锯齿初始化设置
    /// </summary>
    private void SetAntiAliasing()
    {
        // Post-processing is kept only when every check passes: the OS description contains "64",
        // graphics run multithreaded, more than one render target is supported, system memory is
        // above 4096 MB, and the device name starts with "NVIDIA" or "ATI " (case-sensitive,
        // trailing space included). For example, a machine reporting exactly 4096 MB fails the
        // strict comparison and takes the else branch, while one with 8192 MB passes if the other
        // checks hold.
        string graphicsDeviceName = SystemInfo.graphicsDeviceName;

        //满足以下要求就开启,否则直接销毁组件
        if (SystemInfo.operatingSystem.Contains("64") &&
            SystemInfo.graphicsMultiThreaded &&
            SystemInfo.supportedRenderTargetCount > 1 &&
            SystemInfo.systemMemorySize > 4096 &&
            (graphicsDeviceName.StartsWith("NVIDIA") || graphicsDeviceName.StartsWith("ATI ")))
        {
            // This turns on temporal anti-aliasing for the 3D camera. GetComponent is called again
            // for each setting, so the camera must carry a PostProcessLayer or each of these lines
            // throws.
            camera3D.GetComponent<PostProcessLayer>().antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
            camera3D.GetComponent<PostProcessLayer>().temporalAntialiasing.jitterSpread = 0.1f;
            camera3D.GetComponent<PostProcessLayer>().temporalAntialiasing.sharpness = 0.5f;

            // The volume is searched on the camera itself and its active children. It is enabled
            // only in this branch and destroyed in the other.
            camera3D.GetComponentInChildren<PostProcessVolume>().enabled = true;


            // The 2D camera gets only the mode switch. Its jitter spread and sharpness stay at
            // whatever its layer already holds.
            camera2D.GetComponent<PostProcessLayer>().antialiasingMode = PostProcessLayer.Antialiasing.TemporalAntialiasing;
        }
        else//不符合就销毁
        {
            // DestroyImmediate removes the components at once rather than at frame end, so later
            // GetComponent calls in this frame already find nothing. The QualitySettings step
            // after these lines also switches off the quality setting's MSAA.
            DestroyImmediate(camera3D.GetComponent<PostProcessLayer>());
            DestroyImmediate(camera3D.GetComponentInChildren<PostProcessVolume>());
            DestroyImmediate(camera2D.GetComponent<PostProcessLayer>());
            //关闭unity抗锯齿
            QualitySettings.antiAliasing = 0;
        }

    }
}
