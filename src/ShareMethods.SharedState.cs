/*
 * Declares the state of the ShareMethods component that this part of the partial class owns:
 * string-keyed caches of textures, loaded objects, materials and pending Products downloads, lists
 * of room walls, the current group and room selection, mode flags, and default sizes, colours,
 * light settings and 2D z depths. Most fields are static, so their values are shared by every
 * ShareMethods instance and are not tied to any component's lifetime; the rest belong to one
 * instance. Each collection is created at declaration, so readers find it empty rather than null
 * until something replaces it. No method here reads or writes these fields.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using com.dy.homestyler.proto;
using Newtonsoft.Json;
using DestMath;
using com.dy.homestyler.proto.Common;
using System.Runtime.CompilerServices;
using com.dy.homestyler.proto.Message;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using Vector2 = UnityEngine.Vector2;
using Vector3 = UnityEngine.Vector3;
using Color = UnityEngine.Color;
using Application = UnityEngine.Application;
using Graphic = UnityEngine.UI.Graphic;
using Image = UnityEngine.UI.Image;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Unity.Localization;
using DG.Tweening;
using UnityEngine.Events;
using AseExport = Aspose.Slides.Export;

public partial class ShareMethods : MonoBehaviour {
    /// <summary>
    /// Unity does not serialize Dictionary fields, so these string-keyed caches are never restored
    /// from a scene or prefab and start empty on each run.
    /// </summary>
    [HideInInspector]
    public Dictionary<string, Texture2D> textureAssetDic = new Dictionary<string, Texture2D>();
    [HideInInspector]
    public Dictionary<string, UnityEngine.Object> loaderObjectDic = new Dictionary<string, UnityEngine.Object>();
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedShiPin = new Dictionary<string, Products>();
    [HideInInspector]
    public Dictionary<string, Products> willDownloadedWallShiPin = new Dictionary<string, Products>();
    [HideInInspector]
    public static int curIsYeZhuGuide = 0;
    /// <summary>
    /// Colour channels are 0–1 floats: 0.7254902f is 185/255, so this is full red, some green and
    /// no blue, an orange-yellow, against the plain white of sunCloseColor.
    /// </summary>
    [HideInInspector]
    public static Color sunOpenColor = new Color(1, 0.7254902f, 0);

    [HideInInspector]
    public static Color sunCloseColor = new Color(1, 1, 1);

    [HideInInspector]
    public static int tapPointDistanceNum = 30;

    [HideInInspector]
    public static float productAdsorbentMaxDistance = 8;

    [HideInInspector]
    public static int my2DProductAmount = 0;
    [HideInInspector]
    public static int my2DProductTheCurrentLoad = 0;

    [HideInInspector]
    public Dictionary<string, UsedProDto> _3DUsedPro = new Dictionary<string, UsedProDto>();

    [HideInInspector]
    public static int my3DProductAmount = 0;
    [HideInInspector]
    public static int my3DProductTheCurrentLoad = 0;

    /// <summary>
    /// Unlike its neighbours this list is neither static nor hidden, so Unity shows and serializes
    /// it, and entries saved on the component in a scene or prefab replace this empty initializer.
    /// </summary>
    public List<string> _2DModifyPro = new List<string>();

    [HideInInspector]
    public static bool isNewDrawHouseCode = true;// 判斷是否使用新戶型繪製代碼   true  為新代碼   false 為舊代碼

    [HideInInspector]
    public static List<RoomWallDto> _aloneWallList = new List<RoomWallDto>();

    /// <summary>
    /// Starts as an empty object rather than null, so code can read its members before any other
    /// solution is assigned.
    /// </summary>
    [HideInInspector]
    public static HouseLayoutSolutionDto currentProgramData = new HouseLayoutSolutionDto();

    public static List<RoomWallDto> _outerWall = new List<RoomWallDto>();

    [HideInInspector]
    public static int lineWidth = 5;

    [HideInInspector]
    public static float exceptNum = 100;

    [HideInInspector]
    public static float furnitureScale = 10;
    [HideInInspector]
    //地面Y坐标
    public static float zeroY = 0;

    [HideInInspector]
    public string currentGroupInRoomGUID = "";
    [HideInInspector]
    public Color currentClickGroupColor = Color.white;

    [HideInInspector]
    public List<GameObject> currentGroupObjs = new List<GameObject>();

    [HideInInspector]
    public List<GameObject> currentGroupObjs3D = new List<GameObject>();

    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn2D = new List<GameObject>();
    [HideInInspector]
    public List<GameObject> allGroupParentNodesIn3D = new List<GameObject>();
    [HideInInspector]
    public static int defFloorSize = 2048;

    [HideInInspector]
    public static int defFloorTileSIze = 600;

    [HideInInspector]
    public static UploadLog currentUpLoadLog = new UploadLog();



    public static bool is3D = false;
    public static bool isMoveProduct = false;

    /// <summary>
    /// 当前有材质的所有Material
    /// </summary>
    [HideInInspector]
    public static Dictionary<string, Material> loadedMaterial = new Dictionary<string, Material>();
    /// <summary>
    /// A List, so checking whether an entry is present scans all of it, and nothing here stops the
    /// same string being added twice.
    /// </summary>
    [HideInInspector]
    public static List<string> downloadedURL = new List<string>();
    //根据平台规定的最大图片内存
    [HideInInspector]
    public static int maxMemory = 50;
    public static bool isDragWallandPoint = false;

    public static bool isRotateProductIn2D = false;

    public static List<RoomWallDto> _interWall = new List<RoomWallDto>();

    //总内存使用率
    public static float useMemoryInPadValue = 0;

    public static bool isLoadedLevelFromScene1 = false;
    [HideInInspector]
    public List<string> logStrList = new List<string>();

    private List<LogInfoObject> logInfoList = new List<LogInfoObject>();
    [HideInInspector]
    public bool isWriteTxtEnd = true;
    public static string beforeLoadLevelProgramData = "";
    /// <summary>
    /// 线条的宽度宽度
    /// </summary>
    [HideInInspector]
    public static float yaoXianDefUVW = 200;

    /// <summary>
    /// 线条的高度
    /// </summary>
    [HideInInspector]
    public static float yaoXianDefUVH = 100;

    /// <summary>
    /// 波打线宽度
    /// </summary>
    [HideInInspector]
    public static float boDaXianDefUVW = 400;

    /// <summary>
    /// 波打线高度
    /// </summary>
    [HideInInspector]
    public static float boDaXianDefUVH = 100;

    [HideInInspector]
    public static int newDizhuanID = 39307;
    [HideInInspector]
    public static string defaultMianGuangType = "201";
    [HideInInspector]
    public static int defaultMianGuangBrightness = 10;
    [HideInInspector]
    public static string defaultMianGuangColor = "255_255_255";

    /// <summary>
    /// HideInInspector hides but does not stop serialization: this string, the float below and the
    /// Color fields are still saved with the component, so a stored value overrides the
    /// initializer.
    /// </summary>
    [HideInInspector]
    public string curTextureQuality = "High";

    [HideInInspector]
    public float puManGuiZaoNiScale = 1;



    /// <summary>
    /// Channels are written as 0–255 values divided by 255f to reach Unity's 0–1 range, e.g. 89 /
    /// 255f ≈ 0.349; the float divisor matters, since 89 / 255 in integers is 0.
    /// </summary>
    [HideInInspector]
    public Color BrandGreen = new Color(89 / 255f, 163 / 255f, 72 / 255f, 1f);
    [HideInInspector]
    public Color WallGreen = new Color(110 / 255f, 180 / 255f, 95 / 255f, 1f);

    public static string currentClickRoomGUID = "";

    public static string currentClickRoomPoints = "";

    //存储 当前选中产品的价格 和 价格选项内容
    private List<ProductPriceOptionDetails> changeColorPriceOptionDetailsList = new List<ProductPriceOptionDetails>();
    private List<ProductPriceDto> changeColorPriceList = new List<ProductPriceDto>();
    // 换色的数据 存储该产品源模型换色后的 材质
    public MiniModelChangeMaterial miniModelChangMaterial = new MiniModelChangeMaterial();
    /// <summary>
    /// 1024 by 768, a 4:3 aspect ratio.
    /// </summary>
    [HideInInspector]
    public static float iOSDefScreenWidth = 1024;
    [HideInInspector]
    public static float iOSDefScreenHeight = 768;
    public static bool iPhoneX = false;
    /// <summary>
    /// The 2D z defaults differ: -7.5 for this one, -6.5 for defaultDiTan2DZNum and -7 for the last
    /// two, so objects placed with different defaults sit at different depths.
    /// </summary>
    [HideInInspector]
    public static float defaultShiPin2DZNum = -7.5f;
    [HideInInspector]
    public static float defaultDiTan2DZNum = -6.5f;
    [HideInInspector]
    public static float defaultJiaJu2DZNum = -7;
    [HideInInspector]
    public static float default2DZNum = -7;

    private float fpsByDeltatime = 1.5f;

    private int writeLogTimer = 150;

    private static Dictionary<string, float> proLightLevelDic = new Dictionary<string, float>();

    [HideInInspector]
    public Dictionary<int, int> renderedImageLightPackageDic = new Dictionary<int, int>();

    public static Dictionary<string, List<Vector2>> roomMeshDots = new Dictionary<string, List<Vector2>>();
    public static GameObject cornerObj = null;
    public static bool isUpDown = false;

    public static List<GameObject> overlapProductList = new List<GameObject>();
}
