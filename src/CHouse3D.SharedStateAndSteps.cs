using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Members of CHouse3D that the other scripts use and that no other piece declares: the shared
/// instance, the 3D object lists, the selection and render state, and the small steps built on
/// them. Steps whose work the sources do not show keep the least body their callers need.
/// </summary>
public partial class CHouse3D : MonoBehaviour
{
    /// <summary>The scene's CHouse3D; set when it wakes, like the other singletons.</summary>
    public static CHouse3D cHouse3D;

    /// <summary>The 3D walls (named by wall GUID), floors ("&lt;room&gt;_3DFloor") and ceilings ("&lt;room&gt;_3DCeil").</summary>
    public static List<GameObject> all3DWallParent = new List<GameObject>();
    public static List<GameObject> all3DFloorParent = new List<GameObject>();
    public static List<GameObject> all3DCeilingParent = new List<GameObject>();

    /// <summary>The furniture info of every 3D product made.</summary>
    public static List<FurnitureInfo3D> FurnitureInfoList = new List<FurnitureInfo3D>();

    /// <summary>Wall display step of the home mode (0: walls as drawn).</summary>
    public static int homeModeWallStatus = 0;
    public static bool isShowHideWallSwitch = false;

    public GameObject currentChooseProduct;
    public GameObject curTiJiaoXianAndDingXian;
    public GameObject curTapOneSelectLight;
    public LightDto curTapOnSelectLightDto;
    public RenderLightPackage curSelectRenderLightPackage;
    public bool cloudRenderStatus;
    public bool curIsLongPress;
    public bool isBeginDrawBoDaXian;
    public bool isSelectCusLight;
    public bool isSetCloudLight;
    public bool isSetQuanJingCamera;

    /// <summary>Times and place of the last tap, to drop a second tap that comes too soon.</summary>
    public float t1;
    public float t2;
    public Vector2 LastTapgesture;

    /// <summary>The panorama view object (scene wiring).</summary>
    public GameObject quanJingObj;
    /// <summary>The 3D camera (scene wiring).</summary>
    public Camera _3DCamera;

    /// <summary>Doors, windows and openings, and lights, already written into the current render request.</summary>
    public List<string> addedRenderDoorWinHole = new List<string>();
    public List<string> addedLightGUID = new List<string>();

    /// <summary>Zero texture ID of the render request's floor.</summary>
    public long longZeroNum = 0;

    private void Awake()
    {
        // The static reference is set by the most recent instance, as the other scripts do.
        cHouse3D = this;
    }

    /// <summary>
    /// Size, angle and offset of a texture placement: TexSize "length_width" (one number for
    /// both), TexAngle, TexOffset "x_y"; missing parts are 0.
    /// </summary>
    public void GetTexDtoData(MyTextureDto tex, out double length, out double width, out double angle, out double x, out double y)
    {
        length = 0;
        width = 0;
        angle = 0;
        x = 0;
        y = 0;
        if (tex == null)
        {
            return;
        }
        if (!string.IsNullOrEmpty(tex.TexSize))
        {
            string[] s = tex.TexSize.Split('_');
            length = ParseNumber(s[0]);
            width = s.Length > 1 ? ParseNumber(s[1]) : length;
        }
        angle = Convert.ToDouble(tex.TexAngle);
        if (!string.IsNullOrEmpty(tex.TexOffset))
        {
            string[] o = tex.TexOffset.Split('_');
            x = ParseNumber(o[0]);
            y = o.Length > 1 ? ParseNumber(o[1]) : 0;
        }
    }

    private static double ParseNumber(string s)
    {
        double v;
        return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0;
    }

    /// <summary>Whether the "apply to the same" button shows: another live product has the same product ID.</summary>
    public void ShowMatSameAs(RoomProductDto product)
    {
        if (product == null || ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomProductDtoList == null)
        {
            return;
        }
        product.ShowMatSameAs = ShareMethods.currentProgramData.RoomProductDtoList.Any(p =>
            p != null && p != product && p.DeleteStatus != 1 && p.productID == product.productID);
    }

    /// <summary>Forgets the light selected by a tap.</summary>
    public void clearTapOneSelectLight()
    {
        curTapOneSelectLight = null;
        curTapOnSelectLightDto = null;
    }

    /// <summary>Forgets the lights added to the current render request.</summary>
    public void resetAddLight()
    {
        if (addedLightGUID != null)
        {
            addedLightGUID.Clear();
        }
    }

    // ----------------------------------------------------------------------------------------
    // Steps whose work the sources do not show: least bodies
    // ----------------------------------------------------------------------------------------

    /// <summary>
    /// Back from 3D to the plan: the 2D camera takes over from the 3D one, the 3D house is
    /// dropped when isClear3D (walls, floors, ceilings and the 3D placeholders; the next switch
    /// to 3D builds it again from the plan), the 3D selection is forgotten, and the host is told
    /// (fnUserClickMapGoto2D) when isSendToHost.
    /// </summary>
    public void Back2D(bool isClear3D, bool isSendToHost)
    {
        DrawRoomScript.drawRoomScript.stopGo3DCoroutine();
        ShareMethods.is3D = false;
        currentChooseProduct = null;
        if (GlobalObject.camera3D != null)
        {
            GlobalObject.camera3D.gameObject.SetActive(false);
        }
        if (GlobalObject.camera2D != null)
        {
            GlobalObject.camera2D.enabled = true;
        }
        if (isClear3D)
        {
            foreach (GameObject g in all3DWallParent.Concat(all3DFloorParent).Concat(all3DCeilingParent))
            {
                if (g != null)
                {
                    Destroy(g);
                }
            }
            all3DWallParent.Clear();
            all3DFloorParent.Clear();
            all3DCeilingParent.Clear();
            foreach (FurnitureInfo3D info in FurnitureInfoList)
            {
                if (info != null && info.furniture != null && info.furniture.name.EndsWith("_3D"))
                {
                    Destroy(info.furniture);
                }
            }
            FurnitureInfoList.Clear();
        }
        if (isSendToHost)
        {
            CSencesController.Instance.fnUserClickMapGoto2D();
        }
    }
    /// <summary>The border line being drawn by hand (its corners so far), null when none.</summary>
    BoDaXianDto handBoDaXian;

    /// <summary>
    /// A tap on the floor (or a border) of the clicked room while a border line is drawn by hand
    /// (tapPoint in plan units: x, and z as the plan's y): the first tap starts the line with the
    /// dropped border product; each further tap adds a corner, whose side's length (mm) is offered
    /// for typing (ClickBoDaXianPointPanel through fnBoDaXianMessage); a tap within the border's
    /// width of the first corner, with three corners placed, closes the line: it joins the room's
    /// border lines, is built, and hand drawing ends (fnHandBoDaXianComplete "1").
    /// </summary>
    public void CreateBoDaXianDto(Vector3 tapPoint, bool isHand)
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
        if (room == null)
        {
            return;
        }
        if (handBoDaXian == null || handBoDaXian.RoomGUID != room.gUID)
        {
            handBoDaXian = DownloadAndCreateAssect.downloadAndCreateAssect.NewBoDaXianDto(room, 0);
            handBoDaXian.Width /= (float)ShareMethods.currentProgramData.Scale;   // mm to plan units, as the automatic line
        }
        List<BoDaXianPointDto> points = handBoDaXian.BoDaXianPoints;
        Vector2 point = new Vector2(tapPoint.x, tapPoint.z);
        if (points.Count >= 3 && Vector2.Distance(point, new Vector2(points[0].X, points[0].Y)) <= handBoDaXian.Width)
        {
            BoDaXianDto done = handBoDaXian;
            handBoDaXian = null;
            setBoDaXianOpenDrawState(false);
            DownloadAndCreateAssect.downloadAndCreateAssect.AddClosedBoDaXian(room, done);
            CSencesController.Instance.fnHandBoDaXianComplete("1");
            return;
        }
        points.Add(new BoDaXianPointDto { GUID = Guid.NewGuid().ToString(), X = point.x, Y = point.y });
        if (points.Count > 1)
        {
            BoDaXianPointDto last = points[points.Count - 2];
            CSencesController.Instance.fnBoDaXianMessage((Vector2.Distance(new Vector2(last.X, last.Y), point) * (float)ShareMethods.currentProgramData.Scale).ToString());
        }
    }

    /// <summary>
    /// The length (mm) typed for the last side of the border line drawn by hand: its last corner
    /// moves along the side so that the side has that length.
    /// </summary>
    public void SetCurrentBoDaXianLength(float length)
    {
        if (handBoDaXian == null || handBoDaXian.BoDaXianPoints.Count < 2 || length <= 0)
        {
            return;
        }
        List<BoDaXianPointDto> points = handBoDaXian.BoDaXianPoints;
        BoDaXianPointDto from = points[points.Count - 2];
        BoDaXianPointDto to = points[points.Count - 1];
        Vector2 direction = (new Vector2(to.X, to.Y) - new Vector2(from.X, from.Y)).normalized;
        length /= (float)ShareMethods.currentProgramData.Scale;   // plan units
        to.X = from.X + direction.x * length;
        to.Y = from.Y + direction.y * length;
    }
    /// <summary>
    /// Builds the light objects of the plan's lights (of the room, or of the whole home): each
    /// LightDto without its object under the lights parent (named by its GUID) is made
    /// (CreateLightByLightDto); objects of lights no longer in the list are removed.
    /// </summary>
    public void SetLightGObj(RoomDto room, bool isHome = false)
    {
        if (GlobalObject.lightsParent == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        List<LightDto> lights = isHome || room == null ? ShareMethods.currentProgramData.addLightList : room.addLightList;
        if (lights == null)
        {
            lights = new List<LightDto>();
        }
        HashSet<string> guids = new HashSet<string>(lights.Where(l => l != null).Select(l => l.GUID));
        Transform parent = GlobalObject.lightsParent.transform;
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            GameObject child = parent.GetChild(i).gameObject;
            if (child.CompareTag("MyLightTag") && !guids.Contains(child.name))
            {
                child.transform.parent = null;
                Destroy(child);
            }
        }
        foreach (LightDto light in lights.ToList())
        {
            if (light != null && parent.Find(light.GUID) == null)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateLightByLightDto(null, light);
            }
        }
    }
    /// <summary>
    /// A double tap on a plaster product (硅藻泥商品) in 3D: its click JSON (GuiZaoNiClick) goes to
    /// the host (fnUserChickEventGuiZaoNiShangPin3D → HouseClickGuiZaoNi3Dpanel: size, nudge,
    /// delete, full wall).
    /// </summary>
    public void TwoClickGuiZaoNiShangPin(RoomProductDto product)
    {
        CSencesController.Instance.fnUserChickEventGuiZaoNiShangPin3D(Newtonsoft.Json.JsonConvert.SerializeObject(GuiZaoNiClick(product)));
    }

    /// <summary>A double tap on a plaster pattern (硅藻泥图案) in 3D: as a plaster product's, to fnUserChickEventGuiZaoNiSuCai3D.</summary>
    public void TwoClickGuiZaoNiSuCai(RoomProductDto product)
    {
        CSencesController.Instance.fnUserChickEventGuiZaoNiSuCai3D(Newtonsoft.Json.JsonConvert.SerializeObject(GuiZaoNiClick(product)));
    }

    /// <summary>
    /// The click JSON of a plaster on a wall, as BespreadGuiZaoNi returns its size: the product,
    /// its width, depth and height (realSize, mm), its height above the floor times ten, its turn
    /// (GuiZaoNiAngel); phones also get where to show the menu.
    /// </summary>
    ChangeType GuiZaoNiClick(RoomProductDto product)
    {
        ChangeType type = new ChangeType();
        if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
        {
            type.MenuLocation = new ShowMenuControllerPointDto()
            {
                X = Input.mousePosition.x / Screen.width,
                Y = (Screen.height - Input.mousePosition.y) / Screen.height
            };
        }
        type.methodType = "";
        type.paramsAry.roomProductGUID = product.gUID;
        type.paramsAry.productID = product.productID;
        string[] size = product.realSize.Split('_');
        type.paramsAry.length = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]);
        type.paramsAry.width = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[1]);
        type.paramsAry.height = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]);
        type.paramsAry.margin = product.marginFloor * 10;
        type.paramsAry.angle = product.GuiZaoNiAngel;
        type.paramsAry.isMiniVersion = product.isMiniVersion;
        return type;
    }
    /// <summary>
    /// A double tap on a door in 3D (myTapTwoAction): the door becomes the chosen object and its
    /// click JSON (DoorWinHoleClick) goes to the host (fnUserChickWindowEvent3D →
    /// ClickWinsowAndDoorMessag3DPanel).
    /// </summary>
    public void myTapTwoAction_Door(FurnitureInfo3D furnitureInfo, GameObject hitGObj)
    {
        RoomWallDoorDto door = furnitureInfo != null ? furnitureInfo.GetMyDoorDto(false) : null;
        if (door == null)
        {
            return;
        }
        ChangeType click = DoorWinHoleClick(furnitureInfo, hitGObj, door.doorProductID, door.realSize, door.marginFloor, door.FlipStatus, door.isMiniVersion, door.wallGUID,
            ShareMethods.currentProgramData.WallList.Any(w => w != null && w.DeleteStatus != 1 && w.WallDoorList.Any(d => d != null && d != door && d.DeleteStatus != 1 && d.doorProductID == door.doorProductID)));
        click.paramsAry.doorGUID = door.gUID;
        CSencesController.Instance.fnUserChickWindowEvent3D(Newtonsoft.Json.JsonConvert.SerializeObject(click));
    }

    /// <summary>A double tap on a window in 3D: as a door's, with the window's data (winGUID).</summary>
    public void myTapTwoAction_Win(FurnitureInfo3D furnitureInfo, GameObject hitGObj)
    {
        RoomWallWindowDto window = furnitureInfo != null ? furnitureInfo.GetMyWinDto(false) : null;
        if (window == null)
        {
            return;
        }
        ChangeType click = DoorWinHoleClick(furnitureInfo, hitGObj, window.doorProductID, window.realSize, window.marginFloor, window.FlipStatus, window.isMiniVersion, window.wallGUID,
            ShareMethods.currentProgramData.WallList.Any(w => w != null && w.DeleteStatus != 1 && w.WallWindowList.Any(d => d != null && d != window && d.DeleteStatus != 1 && d.doorProductID == window.doorProductID)));
        click.paramsAry.winGUID = window.gUID;
        CSencesController.Instance.fnUserChickWindowEvent3D(Newtonsoft.Json.JsonConvert.SerializeObject(click));
    }

    /// <summary>A double tap on an opening in 3D: its click JSON (holeGUID) goes to the host as an opening's (fnUserChickEventHole3D).</summary>
    public void myTapTwoAction_Hole(FurnitureInfo3D furnitureInfo, GameObject hitGObj)
    {
        RoomWallHoleDto hole = furnitureInfo != null ? furnitureInfo.GetMyHoleDto(false) : null;
        if (hole == null)
        {
            return;
        }
        ChangeType click = DoorWinHoleClick(furnitureInfo, hitGObj, hole.doorProductID, hole.realSize, hole.marginFloor, hole.FlipStatus, hole.isMiniVersion, hole.wallGUID, false);
        click.paramsAry.holeGUID = hole.gUID;
        CSencesController.Instance.fnUserChickEventHole3D(Newtonsoft.Json.JsonConvert.SerializeObject(click));
    }
    /// <summary>
    /// A tap in the light-setting mode: a light under the pointer (a collider tagged MyLightTag,
    /// whose parent is the light object) becomes the selected one (curTapOneSelectLight and its
    /// LightDto, with the drag arrow on it, as myCopyLightAction selects); its settings open on a
    /// double tap (myTapTwoLightAction). The sun's marker ("taiyang") sends the room's sun to the
    /// host (fnClickSun → ClickSunPanel). A tap on nothing clears the selection.
    /// </summary>
    public void onTapLight()
    {
        if (PanelManger.IsClickOnUGUI || GlobalObject.camera3D == null)
        {
            return;
        }
        Ray ray = ShareMethods.DiliScreenPointToRay(Input.mousePosition, GlobalObject.camera3D);
        foreach (RaycastHit hit in Physics.RaycastAll(ray, 10000))
        {
            if (hit.collider == null || !hit.collider.CompareTag("MyLightTag") || hit.collider.transform.parent == null)
            {
                continue;
            }
            if (hit.collider.name == "taiyang")
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (room == null || room.sunDto == null)
                {
                    return;
                }
                ShareMethods.curClickLight = hit.collider.transform.parent.gameObject;
                if (room.sunDto.waiJing == 0)
                {
                    room.sunDto.waiJing = DrawRoomScript.drawRoomScript.UserCompanyRange == "办公" ? 5 : 1;
                }
                CSencesController.Instance.fnClickSun(Newtonsoft.Json.JsonConvert.SerializeObject(room.sunDto));
                return;
            }
            curTapOneSelectLight = hit.collider.transform.parent.gameObject;
            curTapOnSelectLightDto = ShareMethods.getLightByName(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), curTapOneSelectLight.name);
            if (GlobalObject.threeDJianTou != null && GlobalObject.threeDJianTou.activeSelf)
            {
                GlobalObject.threeDJianTou.transform.localPosition = curTapOneSelectLight.transform.localPosition;
            }
            DrawWallSizeInfo.current.OnTapChooseLight();
            if (ShareMethods.shareMethods.my3DDragArrow != null)
            {
                ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(true, curTapOneSelectLight, null, curTapOnSelectLightDto);
            }
            return;
        }
        clearTapOneSelectLight();
        if (ShareMethods.shareMethods.my3DDragArrow != null)
        {
            ShareMethods.shareMethods.my3DDragArrow.openOrCloseDragArrow(false, null, null, null, null);
        }
    }

    /// <summary>
    /// What the 3D door/window/opening panel reads: the product, width, thickness (length) and
    /// height of the real size (mm), the height above the floor and the room height in mm, the
    /// mirror state, whether its materials can be edited (mini version) or applied to the same
    /// ones, and the replace button. The tapped object becomes the chosen one (its name is the
    /// GUID the panel's edits go back to), as in the product branch of myTapTwoAction.
    /// </summary>
    private ChangeType DoorWinHoleClick(FurnitureInfo3D furnitureInfo, GameObject hitGObj, string productID, string realSize, double marginFloor, string flipStatus, bool isMiniVersion, string wallGUID, bool showMatSameAs)
    {
        if (!cloudRenderStatus && !DrawCeilingPartition.current.isDrawCeilingState)
        {
            CSencesController.Instance.fnTwoClickCloseIOSUI("3");
        }
        currentChooseProduct = furnitureInfo.furniture != null ? furnitureInfo.furniture : hitGObj;
        ShareMethods.cornerObj = null;
        DrawWallSizeInfo.current.currentObj = hitGObj;
        DrawWallSizeInfo.current.currentXNT = hitGObj;
        string[] size = string.IsNullOrEmpty(realSize) ? new string[0] : realSize.Split('_');
        MathD math = DrawRoomScript.drawRoomScript.shareMathD;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        RoomDto room = wall != null ? ShareMethods.GetRoomDtoDataByGUID(!string.IsNullOrEmpty(wall.WallmeshARoomGuid) ? wall.WallmeshARoomGuid : wall.WallmeshBRoomGuid) : null;
        ChangeType click = new ChangeType();
        click.methodType = "";
        click.paramsAry.productID = productID;
        click.paramsAry.width = size.Length > 0 ? math.StringToFloat(size[0]) : 0;
        click.paramsAry.length = size.Length > 1 ? math.StringToFloat(size[1]) : 0;
        click.paramsAry.height = size.Length > 2 ? math.StringToFloat(size[2]) : 0;
        click.paramsAry.margin = marginFloor * 10;
        click.paramsAry.RoomHeight = ShareMethods.returnRoomHeight(room) * 1000;
        click.paramsAry.MirrorValue = string.IsNullOrEmpty(flipStatus) ? "00" : flipStatus;
        click.paramsAry.isMiniVersion = isMiniVersion;
        click.paramsAry.ShowMatSameAs = showMatSameAs;
        click.paramsAry.ShowReplaceBtn = true;
        return click;
    }
    /// <summary>
    /// The render camera: where the 3D camera stands and where it looks (world position, pitch and
    /// yaw), its field of view and near clip, as the video frames carry them for each frame. The
    /// view's camera is the one the render panel and the camera sliders move (GlobalObject.camera3D);
    /// the camera given stands in when there is none.
    /// </summary>
    public void SetCloudRenderResultCameraData(CloudRenderResult cloudRender, Camera camera)
    {
        Camera cam = GlobalObject.camera3D != null ? GlobalObject.camera3D : camera;
        if (cam == null)
        {
            return;
        }
        Vector3 pos = cam.transform.position;
        Vector3 rot = cam.transform.eulerAngles;
        cloudRender.cameraCoordinate = new CloudRenderPointDto { X = pos.x, Y = pos.y, Z = pos.z };
        cloudRender.cameraAngle = new CloudRenderPointDto { X = rot.x, Y = rot.y, Z = 0 };
        cloudRender.CameraFieldOfView = cam.fieldOfView;
        cloudRender.CameraClippingPlanes = cam.nearClipPlane;
    }

    /// <summary>
    /// The room's floor outline: its corner points in drawing order (plan x in X, plan y in Y, as
    /// the room centre and radius read them), scaled by exceptNum; missing or deleted points are
    /// left out.
    /// </summary>
    public void SetCloudRenderResultPointData(CloudRenderResult cloudRender, RoomDto room)
    {
        if (room == null || room.PointGUIDList == null)
        {
            return;
        }
        foreach (string guid in room.PointGUIDList)
        {
            RoomPointDto point = ShareMethods.GetPointDataByGUID(guid);
            if (point == null || point.DeleteStatus == (int)UnityUsedStatusEnum.Deleted)
            {
                continue;
            }
            cloudRender.Points.Add(new CloudRenderPointDto { X = point.x / ShareMethods.exceptNum, Y = (float)(point.y / ShareMethods.exceptNum), Z = 0 });
        }
    }

    public void SetCloudRenderResultPointData_Accurate(CloudRenderResult cloudRender, RoomDto room) { }

    /// <summary>
    /// The room's walls (ends and length in drawing units, thickness, the texture of each side),
    /// and the doors, windows and openings on them as products cut out of the wall
    /// (isBooleanDoorWin), each once per request (addedRenderDoorWinHole), placed along the wall
    /// at their distance from its start and height above the floor.
    /// </summary>
    public void SetCloudRenderResultWallData(CloudRenderResult cloudRender, RoomDto room)
    {
        if (room == null || room.WallGUIDList == null)
        {
            return;
        }
        foreach (string guid in room.WallGUIDList)
        {
            RoomWallDto wall = ShareMethods.GetWallDataByGUID(guid);
            if (wall == null || wall.IsNullOrDeleted())
            {
                continue;
            }
            cloudRender.Walls.Add(NewCloudRenderWall(wall));
            Vector2 begin = wall.MyBPV2();
            Vector2 dir = (wall.MyEPV2() - begin).normalized;
            float yaw = -Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            foreach (RoomWallDoorDto door in wall.WallDoorList)
            {
                if (door != null && door.DeleteStatus != 1)
                    AddRenderDoorWinHole(cloudRender, door.gUID, door.doorProductID, door.realSize, door.distanceFromStart, door.marginFloor, begin, dir, yaw);
            }
            foreach (RoomWallWindowDto win in wall.WallWindowList)
            {
                if (win != null && win.DeleteStatus != 1)
                    AddRenderDoorWinHole(cloudRender, win.gUID, win.doorProductID, win.realSize, win.distanceFromStart, win.marginFloor, begin, dir, yaw);
            }
            foreach (RoomWallHoleDto hole in wall.WallHoleList)
            {
                if (hole != null && hole.DeleteStatus != 1)
                    AddRenderDoorWinHole(cloudRender, hole.gUID, hole.doorProductID, hole.realSize, hole.distanceFromStart, hole.marginFloor, begin, dir, yaw);
            }
        }
    }

    private static CloudRenderWallDto NewCloudRenderWall(RoomWallDto wall)
    {
        Vector2 b = wall.MyBPV2(), e = wall.MyEPV2();
        CloudRenderWallDto w = new CloudRenderWallDto();
        w.wallGUID = wall.gUID;
        w.BeginX = Mathf.RoundToInt(b.x);
        w.BeginY = Mathf.RoundToInt(b.y);
        w.EndX = Mathf.RoundToInt(e.x);
        w.EndY = Mathf.RoundToInt(e.y);
        w.WallLength = wall.WallLength();
        w.Thickness = wall.thickness;
        w.WallMeshATextureID = WallSideTextureID(wall.WallMeshATex, wall.WallmeshATextureID);
        w.WallMeshBTextureID = WallSideTextureID(wall.WallMeshBTex, wall.WallmeshBTextureID);
        return w;
    }

    /// <summary>The texture of a wall side: its texture record's product, else the side's texture ID (0: none).</summary>
    private static long WallSideTextureID(MyTextureDto tex, string textureID)
    {
        string productID = tex != null && !string.IsNullOrEmpty(tex.ProductID) ? tex.ProductID : textureID;
        long id;
        if (string.IsNullOrEmpty(productID) || !long.TryParse(productID, out id) || id <= 0)
        {
            return 0;
        }
        return CSencesController.Instance.fnGetTextureIDByProductID(productID);
    }

    private void AddRenderDoorWinHole(CloudRenderResult cloudRender, string guid, string productID, string realSize, double distanceFromStart, double marginFloor, Vector2 begin, Vector2 dir, float yaw)
    {
        if (string.IsNullOrEmpty(guid) || addedRenderDoorWinHole.Contains(guid))
        {
            return;
        }
        addedRenderDoorWinHole.Add(guid);
        CloudRenderProductDto p = new CloudRenderProductDto();
        p.gUID = guid;
        p.isBooleanDoorWin = true;
        long id;
        if (long.TryParse(productID, out id))
        {
            p.ProductID = id;
            p.TextureID = CSencesController.Instance.fnGetTextureIDByProductID(productID);
        }
        string[] size = (realSize ?? "").Split('_');
        p.Length = size.Length > 0 ? ParseNumber(size[0]) : 0;
        p.Width = size.Length > 1 ? ParseNumber(size[1]) : 0;
        p.Height = size.Length > 2 ? ParseNumber(size[2]) : 0;
        Vector2 at = begin + dir * (float)distanceFromStart;
        p.Coordinate = new CloudRenderPointDto { X = at.x / ShareMethods.exceptNum, Y = (float)(marginFloor / ShareMethods.exceptNum), Z = at.y / ShareMethods.exceptNum };
        p.RotateAngle = new CloudRenderRotateAngle();
        p.RotateAngle.Y = yaw;
        p.Scale = new CloudRenderScale();
        p.Scale.X = 1;
        p.Scale.Y = 1;
        p.Scale.Z = 1;
        cloudRender.Products.Add(p);
    }

    /// <summary>
    /// The user's pictures put on the room's walls (HouseUsedCustomImage of category "wall" on one
    /// of its walls, not deleted), as the floor's are written with the floor.
    /// </summary>
    public void SetCloudRenderResultFloorMarkAndWallMarkData(CloudRenderResult cloudRender, RoomDto room)
    {
        if (room == null || ShareMethods.currentProgramData.HouseUsedCustomImage == null)
        {
            return;
        }
        foreach (HouseUsedCustomImage item in ShareMethods.currentProgramData.HouseUsedCustomImage)
        {
            if (item == null || item.State == 1 || item.BelongCategory == null || item.WallGUID == null)
            {
                continue;
            }
            if (item.BelongCategory.ToLower() == "wall" && room.WallGUIDList.Contains(item.WallGUID))
            {
                AddCustomImageToCloud(cloudRender, item);
            }
        }
    }

    public void SetCloudRenderResultSubTex(CloudRenderResult cloudRender, RoomDto room) { }

    /// <summary>
    /// The render lights (灯光) the person set: the room's, or in home mode (no room) the home's;
    /// lights switched off are not sent, and each light goes once into a request (addedLightGUID).
    /// Position and size are scaled by exceptNum like the sun's (plan y in Z, height in Y).
    /// </summary>
    public void SetCloudRenderResultLight(CloudRenderResult cloudRender, RoomDto room)
    {
        List<LightDto> lights = room != null ? room.addLightList : ShareMethods.currentProgramData.addLightList;
        if (lights == null)
        {
            return;
        }
        if (cloudRender.CustomizedLights == null)
        {
            cloudRender.CustomizedLights = new List<CloudRenderLightDto>();
        }
        foreach (LightDto light in lights)
        {
            if (light == null || light.isOff || string.IsNullOrEmpty(light.GUID) || addedLightGUID.Contains(light.GUID))
            {
                continue;
            }
            addedLightGUID.Add(light.GUID);
            CloudRenderLightDto l = new CloudRenderLightDto();
            l.GUID = light.GUID;
            l.LightType = light.lightType;
            string[] at = (light.coordinate ?? "").Split('_');
            l.Position = new CloudRenderPointDto
            {
                X = (at.Length > 0 ? ParseNumber(at[0]) : 0) / ShareMethods.exceptNum,
                Y = (float)(light.marginFloor / ShareMethods.exceptNum),
                Z = (at.Length > 1 ? ParseNumber(at[1]) : 0) / ShareMethods.exceptNum,
            };
            l.RotateAngle = new CloudRenderRotateAngle();
            l.RotateAngle.X = (float)light.angleX;
            l.RotateAngle.Y = (float)light.angle;
            l.RotateAngle.Z = (float)light.angleZ;
            string[] size = (light.size ?? "").Split('_');
            l.Length = (size.Length > 0 ? ParseNumber(size[0]) : 0) / ShareMethods.exceptNum;
            l.Width = (size.Length > 1 ? ParseNumber(size[1]) : 0) / ShareMethods.exceptNum;
            l.Brightness = light.brightness;
            l.Color = light.color;
            l.Temperature = light.temperature;
            l.userTemperature = light.userTemperature;
            l.intensityType = light.intensityType;
            l.lightDistribution = light.lightDistribution;
            l.closeAffectSpecualr = light.closeAffectSpecualr;
            l.openAffectReflections = light.openAffectReflections;
            l.excludeList = light.excludeList != null ? new List<string>(light.excludeList) : new List<string>();
            cloudRender.CustomizedLights.Add(l);
        }
    }

    /// <summary>
    /// One face (furniture01…06) of a beam or column as its own entry: the face's four corners in
    /// the furniture panel's space (as the wall overlays send theirs), the product's size, and the
    /// texture chosen for the beam or column (else the product's own).
    /// </summary>
    public void SetCloudRenderResultLiangOrZhuMianData(CloudRenderResult cloudRender, RoomProductDto product, GameObject productGObj, GameObject faceGObj, CloudRenderProType productType, long textureID)
    {
        MeshFilter filter = faceGObj != null ? faceGObj.GetComponent<MeshFilter>() : null;
        if (filter == null || filter.mesh == null || filter.mesh.vertices.Length < 4)
        {
            return;
        }
        CloudRenderProductDto p = new CloudRenderProductDto();
        p.gUID = product.gUID + "_" + faceGObj.name;
        p.isMiniVersion = product.isMiniVersion;
        long id;
        if (long.TryParse(product.productID, out id))
        {
            p.ProductID = id;
        }
        string[] size = (product.realSize ?? "").Split('_');
        p.Length = size.Length > 0 ? ParseNumber(size[0]) : 0;
        p.Width = size.Length > 1 ? ParseNumber(size[1]) : 0;
        p.Height = size.Length > 2 ? ParseNumber(size[2]) : 0;
        p.pinHuaPoints = new List<CloudRenderPointDto>();
        for (int k = 0; k < 4; k++)
        {
            Vector3 world = faceGObj.transform.TransformPoint(filter.mesh.vertices[k]);
            Vector3 local = GlobalObject.furniturePanel != null ? GlobalObject.furniturePanel.transform.InverseTransformPoint(world) : world;
            p.pinHuaPoints.Add(new CloudRenderPointDto { X = local.x, Y = local.y, Z = local.z });
        }
        p.TextureID = textureID != 0 ? textureID : CSencesController.Instance.fnGetTextureIDByProductID(product.productID);
        p.isCeilObj = false;
        cloudRender.Products.Add(p);
    }

    /// <summary>
    /// The waist lines (腰线) put around a column: each, not deleted, as a band around the
    /// column's footprint (its corners from its place, size and turn in the plan) at its height
    /// above the floor, with its width and texture, among the column's lines.
    /// </summary>
    public void SetCloudRenderResultYaoXianOnColumn(CloudRenderResult cloudRender, RoomProductDto product)
    {
        if (product == null || product.zhuZiYaoXianList == null || product.zhuZiYaoXianList.Count == 0 || string.IsNullOrEmpty(product.coordinate))
        {
            return;
        }
        if (cloudRender.zhuZiTiJiaoXianAndDingXians == null)
        {
            cloudRender.zhuZiTiJiaoXianAndDingXians = new List<CloudRenderTiJiaoXianAndDingXianDto>();
        }
        string[] at = product.coordinate.Split('_');
        string[] size = (product.realSize ?? "").Split('_');
        Vector2 center = new Vector2((float)ParseNumber(at[0]), at.Length > 1 ? (float)ParseNumber(at[1]) : 0);
        float halfL = (size.Length > 0 ? (float)ParseNumber(size[0]) : 0) / 2f;
        float halfW = (size.Length > 1 ? (float)ParseNumber(size[1]) : 0) / 2f;
        Quaternion turn = Quaternion.Euler(0, 0, (float)product.angle);
        foreach (YaoXianDto yaoXian in product.zhuZiYaoXianList)
        {
            if (yaoXian == null || yaoXian.DeleteStatus == 1)
            {
                continue;
            }
            CloudRenderTiJiaoXianAndDingXianDto line = new CloudRenderTiJiaoXianAndDingXianDto();
            line.TiJiaoXianHeight = (float)(yaoXian.Width / ShareMethods.exceptNum);
            if (yaoXian.YaoXianTex != null && !string.IsNullOrEmpty(yaoXian.YaoXianTex.ProductID))
            {
                line.TiJiaoXianTextureID = CSencesController.Instance.fnGetTextureIDByProductID(yaoXian.YaoXianTex.ProductID);
            }
            line.TiJiaoXianPoints = new List<CloudRenderPointDto>();
            foreach (Vector2 corner in new[] { new Vector2(-halfL, -halfW), new Vector2(halfL, -halfW), new Vector2(halfL, halfW), new Vector2(-halfL, halfW) })
            {
                Vector2 p = center + (Vector2)(turn * corner);
                line.TiJiaoXianPoints.Add(new CloudRenderPointDto { X = p.x / ShareMethods.exceptNum, Y = (float)(yaoXian.MarginFloor / ShareMethods.exceptNum), Z = p.y / ShareMethods.exceptNum });
            }
            cloudRender.zhuZiTiJiaoXianAndDingXians.Add(line);
        }
    }

    /// <summary>
    /// Home mode: a wall that none of the request's rooms wrote (a wall standing free of any
    /// room) is added to the main request, so the whole home's walls are rendered.
    /// </summary>
    public void addCloudrenderResultFillWallBorder(CloudRenderResult cloudRender, RoomWallDto wall)
    {
        if (wall == null || wall.IsNullOrDeleted())
        {
            return;
        }
        if (cloudRender.Walls.Any(w => w.wallGUID == wall.gUID)
            || (cloudRender.holeRelationRoom != null && cloudRender.holeRelationRoom.Any(r => r.Walls != null && r.Walls.Any(w => w.wallGUID == wall.gUID))))
        {
            return;
        }
        cloudRender.Walls.Add(NewCloudRenderWall(wall));
    }

    // ----------------------------------------------------------------------------------------
    // Members reached through CHouse3D.cHouse3D
    // ----------------------------------------------------------------------------------------

    /// <summary>Called back when a product model asked for by ChangeProduct is downloaded; unset until a caller sets it.</summary>
    public Action<ProductModels, FurnitureData, object> DownLoadModelCallBackTo;

    /// <summary>The 3D wall with this GUID, or null.</summary>
    public GameObject getWallByGUID(string wallGUID)
    {
        return ShareMethods.GetWall3DGObjByWallGUID(wallGUID);
    }

    /// <summary>Gives a 3D wall face (or moulding) the default wall material, or the one given.</summary>
    public void setWallDefMat(GameObject wallObj, Material mat = null)
    {
        if (wallObj == null)
        {
            return;
        }
        Renderer r = wallObj.GetComponent<Renderer>();
        Material use = mat != null ? mat : GlobalObject.defWallColorMat;
        if (r != null && use != null)
        {
            r.material = use;
        }
    }

    /// <summary>Whether a cloud render is under way ("1") or not.</summary>
    public void SetCurCloudRenderStatus(string state)
    {
        cloudRenderStatus = state == "1" || string.Equals(state, "true", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>Starts or ends hand-drawing a skirting band in 3D.</summary>
    public void setBoDaXianOpenDrawState(bool isOpen)
    {
        isBeginDrawBoDaXian = isOpen;
    }

    /// <summary>Hand drawing left unfinished: the line drawn so far is dropped.</summary>
    public void cancelHandBoDaXian()
    {
        isBeginDrawBoDaXian = false;
        handBoDaXian = null;
    }

    /// <summary>Leaves the add-light mode of the render view.</summary>
    public void quitAddLight()
    {
        isSetCloudLight = false;
        clearTapOneSelectLight();
    }

    public IEnumerator DownLoadTexture(GameObject product3D, ProductModelTextures textures, Products product) { yield break; }

    public IEnumerator DownLoadTexture(GameObject product3D, Products product)
    {
        if (CHouse3D_DragObject.current != null)
        {
            yield return CHouse3D_DragObject.current.DownLoadTexture(product3D, product);
        }
    }

    // Steps whose work the sources do not show: least bodies.
    public void AutoSetCurCloudPanorama() { }
    public void SetCurCloudPanorama(string state) { }
    /// <summary>
    /// The render camera settings, "type_value": 0 the camera's field of view (the render panels'
    /// CameraFovSlider sets the camera to its value and sends it), 1 the near clip, 2 the camera's
    /// height; 3 puts back the defaults (60, 0.3 m, 1.4 m).
    /// </summary>
    public void SetCurCloudPerspective(string cValue)
    {
        Camera cam = GlobalObject.camera3D;
        string[] parts = (cValue ?? "").Split('_');
        if (cam == null || parts.Length < 2)
        {
            return;
        }
        float value = (float)ParseNumber(parts[1]);
        switch (parts[0])
        {
            case "0":
                cam.fieldOfView = value;
                break;
            case "1":
                cam.nearClipPlane = value;
                break;
            case "2":
                Vector3 p = cam.transform.localPosition;
                cam.transform.localPosition = new Vector3(p.x, value, p.z);
                break;
            case "3":
                cam.fieldOfView = 60;
                cam.nearClipPlane = 0.3f;
                Vector3 q = cam.transform.localPosition;
                cam.transform.localPosition = new Vector3(q.x, 1.4f, q.z);
                break;
        }
    }
    public void checkCloudPanorama(string info) { }
    /// <summary>
    /// The height (cm) of the chosen skirting or crown line (curTiJiaoXianAndDingXian, named
    /// "&lt;wall&gt;_&lt;side&gt;_…" on a wall or "&lt;column&gt;_TiJiaoXian|DingXian" on a column):
    /// on a wall it goes round the room of that side (each of the room's walls whose side towards
    /// it has the line), on a column to the column's line; the undo step is kept first, as a
    /// delete keeps it, and the lines' bands are rebuilt.
    /// </summary>
    public void ChangeTiJiaoXianAndDingXianHeight(int height, bool isRecord)
    {
        if (curTiJiaoXianAndDingXian == null)
        {
            return;
        }
        string[] parts = curTiJiaoXianAndDingXian.name.Split('_');
        bool isDingXian = curTiJiaoXianAndDingXian.CompareTag("DingXian");
        RoomWallDto wallData = ShareMethods.GetWallDataByGUID(parts[0]);
        if (wallData == null)
        {
            RoomProductDto productData = ShareMethods.currentProgramData.RoomProductDtoList.FirstOrDefault(p => p != null && curTiJiaoXianAndDingXian.name.ToLower().Contains(p.gUID.ToLower()));
            if (productData == null)
            {
                return;
            }
            if (isRecord)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(isDingXian ? ThreeDUndoOrRedoType.ChangeDingXian : ThreeDUndoOrRedoType.ChangeTiJiaoXian, null, productData);
            }
            if (isDingXian)
            {
                productData.zhuZiDingXianHeight = height;
            }
            else
            {
                productData.zhuZiTiJiaoXianHeight = height;
            }
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(productData, ShareMethods.GetProduct3DGObj(productData.gUID));
            return;
        }
        string roomGUID = parts.Length > 1 && parts[1].ToLower() == "b" ? wallData.WallmeshBRoomGuid : wallData.WallmeshARoomGuid;
        if (isRecord)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(isDingXian ? ThreeDUndoOrRedoType.ChangeDingXian : ThreeDUndoOrRedoType.ChangeTiJiaoXian, wallData, null);
        }
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (wall == null || wall.DeleteStatus == 1 || string.IsNullOrEmpty(roomGUID) || (wall != wallData && wall.WallmeshARoomGuid != roomGUID && wall.WallmeshBRoomGuid != roomGUID))
            {
                continue;
            }
            bool sideA = wall == wallData ? roomGUID == wallData.WallmeshARoomGuid : wall.WallmeshARoomGuid == roomGUID;
            if (isDingXian && !string.IsNullOrEmpty(sideA ? wall.WallMeshADingXianID : wall.WallMeshBDingXianID))
            {
                if (sideA) wall.WallMeshADingXianHeight = height; else wall.WallMeshBDingXianHeight = height;
            }
            else if (!isDingXian && !string.IsNullOrEmpty(sideA ? wall.WallMeshATiJiaoXianID : wall.WallMeshBTiJiaoXianID))
            {
                if (sideA) wall.WallMeshATiJiaoXianHeight = height; else wall.WallMeshBTiJiaoXianHeight = height;
            }
            CreateTiJiaoXianAndDingXianByData(wall, ShareMethods.GetWall3DGObj(wall));
        }
    }
    /// <summary>
    /// Clears the open design (new design, leaving it): its 2D objects (walls, points, floors,
    /// products, doors, windows and openings and their loading boxes) and 3D objects (walls,
    /// floors, ceilings, furniture), the plan (an empty one in its place, so the scene's readers
    /// keep a plan), the wall model of the drawing tools and the 2D and 3D undo history; then the
    /// end goes to the host (CSencesController.fnClearCurrentProgramDataEmd). isClearAll
    /// ("QuitUnity") leaves the design scene as well: the host is told to go back to its own view.
    /// </summary>
    public IEnumerator ClearCurrentProgramData(bool isClearAll, string strMessage)
    {
        // A save asked for by the same click reads the plan a frame later
        // (DrawRoomScript.SaveProgramDataToJson): that read comes first.
        yield return null;
        yield return null;
        // A design left from the 3D view goes back to the plan first, so the next design's scene
        // finds the program as leaving from 2D leaves it.
        if (ShareMethods.is3D)
        {
            CSencesController.Instance.fnReturn3Dto2D();
        }
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan != null)
        {
            List<string> names = new List<string>();
            names.AddRange(plan.RoomProductDtoList.Where(p => p != null).Select(p => p.gUID));
            foreach (RoomWallDto wall in plan.WallList.Where(w => w != null))
            {
                names.AddRange(wall.WallDoorList.Where(d => d != null).Select(d => d.gUID));
                names.AddRange(wall.WallWindowList.Where(d => d != null).Select(d => d.gUID));
                names.AddRange(wall.WallHoleList.Where(d => d != null).Select(d => d.gUID));
            }
            foreach (string name in names)
            {
                Destroy(ShareMethods.GetProductGObj(name));
                Destroy(ShareMethods.GetProduct3DGObj(name));
            }
        }
        DownloadAndCreateAssect loader = DownloadAndCreateAssect.downloadAndCreateAssect;
        if (loader != null)
        {
            foreach (string key in loader._2DLoadingBoxDic.Keys.Concat(loader._3DLoadingBoxDic.Keys).ToList())
            {
                loader._2DLoadingBoxDic.Destroy(key);
                loader._3DLoadingBoxDic.Destroy(key);
            }
            loader.waitingLoadDic.Clear();
            loader.loadingBoxs.Clear();
            loader._doorDtoDic.Clear();
        }
        foreach (GameObject root in new[] { GlobalObject.lines, GlobalObject.points, GlobalObject.flools })
        {
            if (root == null)
            {
                continue;
            }
            for (int i = root.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(root.transform.GetChild(i).gameObject);
            }
        }
        foreach (List<GameObject> list in new[] { all3DWallParent, all3DFloorParent, all3DCeilingParent })
        {
            foreach (GameObject obj in list)
            {
                Destroy(obj);
            }
            list.Clear();
        }
        foreach (FurnitureInfo3D info in FurnitureInfoList)
        {
            if (info != null)
            {
                Destroy(info.furniture);
            }
        }
        FurnitureInfoList.Clear();
        currentChooseProduct = null;

        DrawRoomScript draw = DrawRoomScript.drawRoomScript;
        if (draw != null)
        {
            draw.currentChooseWall = null;
            draw.currentChoosePoint = null;
            draw.currentChooseProduct = null;
            draw.ontapGObj = null;
            draw._lastPoint = null;
            DORBERIX.DrawRoom.ClearLastPoint();
        }
        ShareMethods.currentClickRoomGUID = "";
        if (plan != null)
        {
            HouseLayoutSolutionDto empty = HouseLayoutSolutionDto.createHouseLayoutSolution(0, Guid.NewGuid().ToString());
            empty.ProviderType = plan.ProviderType;
            empty.basicsProviderType = plan.basicsProviderType;
            empty.ProviderVersion = plan.ProviderVersion;
            ShareMethods.currentProgramData = empty;
        }
        if (DrawHouseV2SenseController.Instance != null)
        {
            DrawHouseV2SenseController.Instance.SetAthenaHouseLayoutSolutionByJson(null);
        }
        if (CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo != null)
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
        CHous3D_UndoAndRedo.isRecordHave3D = false;

        CSencesController.Instance.fnClearCurrentProgramDataEmd(strMessage);
        if (isClearAll)
        {
            CUserInterface.fnBackToIosView();
        }
    }
    /// <summary>
    /// The skirting (踢脚线) and crown (顶线) lines of a wall's two sides in 3D: each side whose line
    /// names a product has a band along its face "WallMesh_A|B" (under the skirting or crown
    /// parent, named "&lt;wall&gt;_&lt;a|b&gt;_tijiaoxian|dingxian", tagged TiJiaoXian / DingXian, with
    /// its mesh collider and the product's texture): the skirting from the floor up by its height,
    /// the crown from the face's top down by its height (cm; none set: the product's). A side
    /// without its line, or a wall without its face, loses its band.
    /// </summary>
    public void CreateTiJiaoXianAndDingXianByData(RoomWallDto wall, GameObject wall3D)
    {
        if (wall == null)
        {
            return;
        }
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        foreach (string side in new[] { "a", "b" })
        {
            bool isA = side == "a";
            GameObject face = wall3D != null && wall.DeleteStatus != 1 && begin != null && end != null ? ShareMethods.GetSubGameObjectBySubName(wall3D, isA ? "WallMesh_A" : "WallMesh_B") : null;
            WallLineBand(wall, face, begin, end, side, false, isA ? wall.WallMeshATiJiaoXianID : wall.WallMeshBTiJiaoXianID, isA ? wall.WallMeshATiJiaoXianHeight : wall.WallMeshBTiJiaoXianHeight);
            WallLineBand(wall, face, begin, end, side, true, isA ? wall.WallMeshADingXianID : wall.WallMeshBDingXianID, isA ? wall.WallMeshADingXianHeight : wall.WallMeshBDingXianHeight);
        }
    }

    void WallLineBand(RoomWallDto wall, GameObject face, RoomPointDto begin, RoomPointDto end, string side, bool isDingXian, string productID, int height)
    {
        GameObject parent = isDingXian ? GlobalObject.dingxianParent : GlobalObject.tijiaoxianParent;
        string name = wall.gUID + "_" + side + (isDingXian ? "_dingxian" : "_tijiaoxian");
        GameObject band = ShareMethods.GetSubGameObjectBySubName(parent, name);
        MeshFilter faceMesh = face != null ? face.GetComponent<MeshFilter>() : null;
        if (faceMesh == null || faceMesh.mesh == null || faceMesh.mesh.vertices.Length == 0 || string.IsNullOrEmpty(productID) || productID == "0")
        {
            if (band != null)
            {
                Destroy(band);
            }
            return;
        }
        if (height <= 0)
        {
            height = DownloadAndCreateAssect.LineProductHeight(CSencesController.Instance.fnGetProducts(productID));
        }
        // the face lies off the wall's centre line on one side: the band stands on it, into the room
        Vector2 a = begin.MyV2() / ShareMethods.exceptNum;
        Vector2 b = end.MyV2() / ShareMethods.exceptNum;
        Vector2 dir = (b - a).normalized;
        Vector2 left = new Vector2(-dir.y, dir.x);
        Vector3[] faceVertices = faceMesh.mesh.vertices.Select(v => face.transform.TransformPoint(v)).ToArray();
        float offset = Vector2.Dot(new Vector2(faceVertices[0].x, faceVertices[0].z) - a, left);
        Vector2 normal = offset < 0 ? left * -1f : left;
        offset = Mathf.Abs(offset);
        float depth = 10f / ShareMethods.exceptNum;
        float top = faceVertices.Max(v => v.y);
        float y0 = isDingXian ? top - height / ShareMethods.exceptNum : 0f;
        float y1 = isDingXian ? top : height / ShareMethods.exceptNum;
        Vector2[] corners = { a + normal * offset, b + normal * offset, b + normal * (offset + depth), a + normal * (offset + depth) };
        if (band == null)
        {
            band = DownloadAndCreateAssect.LineBandObject(name, isDingXian ? "DingXian" : "TiJiaoXian", parent);
        }
        DownloadAndCreateAssect.SetLineBandMesh(band, corners, y0, y1);
        DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(CSencesController.Instance.fnGetProducts(productID), band);
    }
    /// <summary>
    /// (Re)makes a wall's 3D object (named by the wall's GUID under the 3D house, in
    /// all3DWallParent): its two faces "WallMesh_A" (the side of room WallmeshARoomGuid) and
    /// "WallMesh_B", each a mesh at half the wall's thickness from its centre line, as high as
    /// the wall display height (WallDisplayHeight), with the holes of the wall's doors, windows
    /// and openings cut out, tagged Wall, with its mesh collider and the default wall material.
    /// A deleted wall loses its 3D object.
    /// </summary>
    public void CreateWinAndDoorWallMesh(RoomWallDto wall)
    {
        if (wall == null)
        {
            return;
        }
        GameObject wall3D = ShareMethods.GetWall3DGObj(wall);
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (wall.DeleteStatus == 1 || begin == null || end == null)
        {
            if (wall3D != null)
            {
                all3DWallParent.Remove(wall3D);
                Destroy(wall3D);
            }
            return;
        }
        if (wall3D == null)
        {
            wall3D = new GameObject(wall.gUID);
            wall3D.transform.SetParent(transform, false);
            all3DWallParent.Add(wall3D);
        }
        Vector2 a = begin.MyV2() / ShareMethods.exceptNum;
        Vector2 b = end.MyV2() / ShareMethods.exceptNum;
        float length = Vector2.Distance(a, b);
        if (length <= 0f)
        {
            return;
        }
        Vector2 dir = (b - a) / length;
        Vector2 left = new Vector2(-dir.y, dir.x);
        float half = (float)wall.thickness / ShareMethods.exceptNum;
        float height = WallDisplayHeight(wall);
        List<Rect> holes = WallHoles(wall, length);

        // face A looks into its room: the side whose nearby point lies in the room's outline
        bool aOnLeft = true;
        RoomDto roomA = ShareMethods.GetRoomDtoDataByGUID(wall.WallmeshARoomGuid);
        if (roomA != null)
        {
            List<Vector2> outline = roomA.PointGUIDList.Select(g => ShareMethods.GetPointDataByGUID(g)).Where(p => p != null)
                .Select(p => p.MyV2() / ShareMethods.exceptNum).ToList();
            Vector2 probe = (a + b) / 2f + left * Mathf.Max(half * 2f, 0.01f);
            aOnLeft = !DrawRoomScript.drawRoomScript.shareMathD.TriangleInPolygonOuterOther(outline, probe);
        }
        Vector2 sideA = aOnLeft ? left : left * -1f;
        SetWallFace(wall3D, "WallMesh_A", a, dir, sideA * half, length, height, holes);
        SetWallFace(wall3D, "WallMesh_B", a, dir, sideA * -half, length, height, holes);
    }

    /// <summary>
    /// The height the 3D walls show (the wall display height of fnHomeModeWallHeight): the
    /// room's height (ShareMethods.returnRoomHeight of the wall's room) when full, half of it
    /// when half, none (0: the faces are hidden) when none.
    /// </summary>
    private static float WallDisplayHeight(RoomWallDto wall)
    {
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(!string.IsNullOrEmpty(wall.WallmeshARoomGuid) ? wall.WallmeshARoomGuid : wall.WallmeshBRoomGuid);
        float height = ShareMethods.returnRoomHeight(room);
        switch (homeModeWallStatus)
        {
            case 1:
                return height / 2f;
            case 2:
                return 0f;
            default:
                return height;
        }
    }

    /// <summary>
    /// The wall's openings in its face frame (x along the wall from its begin point, y up, in 3D
    /// units): each live door, window and opening centred at its distanceFromStart, as wide and
    /// high as its real size (width_thickness_height, mm) and at its height above the floor.
    /// </summary>
    public static List<Rect> WallHoles(RoomWallDto wall, float length)
    {
        List<Rect> holes = new List<Rect>();
        List<KeyValuePair<double, KeyValuePair<string, double>>> items = new List<KeyValuePair<double, KeyValuePair<string, double>>>();
        foreach (RoomWallDoorDto d in wall.WallDoorList.Where(d => d != null && d.DeleteStatus != 1))
        {
            items.Add(new KeyValuePair<double, KeyValuePair<string, double>>(d.distanceFromStart, new KeyValuePair<string, double>(d.realSize, d.marginFloor)));
        }
        foreach (RoomWallWindowDto d in wall.WallWindowList.Where(d => d != null && d.DeleteStatus != 1))
        {
            items.Add(new KeyValuePair<double, KeyValuePair<string, double>>(d.distanceFromStart, new KeyValuePair<string, double>(d.realSize, d.marginFloor)));
        }
        foreach (RoomWallHoleDto d in wall.WallHoleList.Where(d => d != null && d.DeleteStatus != 1))
        {
            items.Add(new KeyValuePair<double, KeyValuePair<string, double>>(d.distanceFromStart, new KeyValuePair<string, double>(d.realSize, d.marginFloor)));
        }
        float mmTo3D = 1f / ShareMethods.furnitureScale / ShareMethods.exceptNum;
        foreach (var item in items)
        {
            string[] size = string.IsNullOrEmpty(item.Value.Key) ? new string[0] : item.Value.Key.Split('_');
            if (size.Length < 3)
            {
                continue;
            }
            float w = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[0]) * mmTo3D;
            float h = DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(size[2]) * mmTo3D;
            float centre = (float)item.Key / ShareMethods.exceptNum;
            float y0 = (float)item.Value.Value / ShareMethods.exceptNum;
            float x0 = Mathf.Max(0f, centre - w / 2f);
            float x1 = Mathf.Min(length, centre + w / 2f);
            if (x1 > x0 && h > 0f)
            {
                holes.Add(new Rect(x0, y0, x1 - x0, h));
            }
        }
        return holes;
    }

    /// <summary>
    /// One face of a wall: vertices 0–3 are its corners (begin and end at the floor, then at the
    /// top: 2 and 3 span the wall's length), then the face is laid as vertical strips between the
    /// holes' edges, each strip covering what no hole covers. The face looks towards its offset
    /// side, away from the wall's middle (a ray meets only its front).
    /// </summary>
    private void SetWallFace(GameObject wall3D, string name, Vector2 a, Vector2 dir, Vector2 offset, float length, float height, List<Rect> holes)
    {
        Transform t = wall3D.transform.Find(name);
        GameObject face = t != null ? t.gameObject : null;
        if (face == null)
        {
            face = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
            face.transform.SetParent(wall3D.transform, false);
            setWallDefMat(face);
        }
        face.tag = "Wall";
        face.SetActive(height > 0f);
        Func<float, float, Vector3> at = (s, y) =>
        {
            Vector2 p = a + dir * s + offset;
            return new Vector3(p.x, y, p.y);
        };
        List<Vector3> verts = new List<Vector3> { at(0f, 0f), at(length, 0f), at(0f, height), at(length, height) };
        List<Vector2> uvs = new List<Vector2> { new Vector2(0f, 0f), new Vector2(length, 0f), new Vector2(0f, height), new Vector2(length, height) };
        List<int> tris = new List<int>();
        List<float> cuts = new List<float> { 0f, length };
        foreach (Rect h in holes)
        {
            cuts.Add(h.xMin);
            cuts.Add(h.xMax);
        }
        cuts = cuts.Where(c => c >= 0f && c <= length).Distinct().OrderBy(c => c).ToList();
        for (int i = 0; i + 1 < cuts.Count; i++)
        {
            float s0 = cuts[i];
            float s1 = cuts[i + 1];
            float mid = (s0 + s1) / 2f;
            float y = 0f;
            foreach (Rect h in holes.Where(h => h.xMin <= mid && h.xMax >= mid).OrderBy(h => h.yMin))
            {
                float top = Mathf.Min(h.yMin, height);
                if (top > y)
                {
                    AddQuad(verts, uvs, tris, at, s0, s1, y, top);
                }
                y = Mathf.Max(y, Mathf.Min(h.yMax, height));
            }
            if (height > y)
            {
                AddQuad(verts, uvs, tris, at, s0, s1, y, height);
            }
        }
        if (Vector2.Dot(offset, new Vector2(-dir.y, dir.x)) > 0f)
        {
            // the strips look to the right of dir: a face offset to the left is turned round
            tris.Reverse();
        }
        Mesh mesh = new Mesh();
        mesh.name = name;
        mesh.vertices = verts.ToArray();
        mesh.triangles = tris.ToArray();
        mesh.uv = uvs.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        face.GetComponent<MeshFilter>().mesh = mesh;
        face.GetComponent<MeshCollider>().sharedMesh = mesh;
    }

    private static void AddQuad(List<Vector3> verts, List<Vector2> uvs, List<int> tris, Func<float, float, Vector3> at, float s0, float s1, float y0, float y1)
    {
        int i = verts.Count;
        verts.Add(at(s0, y0));
        verts.Add(at(s1, y0));
        verts.Add(at(s0, y1));
        verts.Add(at(s1, y1));
        uvs.Add(new Vector2(s0, y0));
        uvs.Add(new Vector2(s1, y0));
        uvs.Add(new Vector2(s0, y1));
        uvs.Add(new Vector2(s1, y1));
        tris.AddRange(new[] { i, i + 2, i + 1, i + 1, i + 2, i + 3 });
    }
    /// <summary>
    /// Wall display height of the 3D view (TopOpratePanel full/half/none buttons, RenderImagePanel):
    /// "full" 0, "half" 1, "none" 2 in homeModeWallStatus (read back by RenderImagePanel.BirdSetWall
    /// and by the crown-moulding steps), then the walls are refreshed. Other words change nothing.
    /// </summary>
    public void HomeModeWallHeight(string heightMode)
    {
        switch (heightMode)
        {
            case "full":
                homeModeWallStatus = 0;
                break;
            case "half":
                homeModeWallStatus = 1;
                break;
            case "none":
                homeModeWallStatus = 2;
                break;
            default:
                return;
        }
        RefulshWall(true);
    }
    /// <summary>
    /// The 3D click panels' commands (CUI.fnModifyProduce3D, ChangeType JSON): a waist line's
    /// ("modifyYaoXian", "deleteYaoXian", HouseClickYaoXian3DPanel) go to ChangeProduct's waist-line
    /// steps on the chosen line, a border line's delete ("deleteBoDaXian", the whole-line prompt) to
    /// ChangeProduct.modifyDeleteBoDaXian; the others to ChangeProduct's 3D entry, which acts on the chosen
    /// product (currentChooseProduct).
    /// </summary>
    public void Modification3DHouseParams(string strMessage)
    {
        if (ChangeProduct.Instance == null)
        {
            return;
        }
        ChangeType command = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(strMessage);
        if (command != null && command.methodType == "modifyYaoXian")
        {
            ChangeProduct.Instance.ModifyYaoXian(command.paramsAry, currentChooseProduct, true);
        }
        else if (command != null && command.methodType == "deleteYaoXian")
        {
            ChangeProduct.Instance.ModifyDeleteYaoXian(command.paramsAry, currentChooseProduct, true);
        }
        else if (command != null && command.methodType == "deleteBoDaXian")
        {
            ChangeProduct.Instance.modifyDeleteBoDaXian(command.paramsAry, currentChooseProduct);
        }
        else
        {
            ChangeProduct.Instance.fnUserModifyProduce3D(strMessage);
        }
    }
    /// <summary>
    /// The 3D door/window/opening panel's commands (CUI.fnModifyDoorAndWindow3D, ChangeType JSON)
    /// on the object objName ("&lt;GUID&gt;_3D"): "sure_3DDoorAndWindow" sets its width, thickness
    /// (length) and height (mm) and its height above the floor (margin, mm), "mirror_…" its mirror
    /// state, "delete_…" takes it off its wall. The change is recorded for undo (with its wall),
    /// then its 3D object is placed again, its wall (and back wall) re-cut around their openings
    /// and its 2D box resized.
    /// </summary>
    public void Modification3DHouseWinDoor(string strMessage, string objName, bool isRecord)
    {
        if (string.IsNullOrEmpty(strMessage) || string.IsNullOrEmpty(objName))
        {
            return;
        }
        ChangeType change = Newtonsoft.Json.JsonConvert.DeserializeObject<ChangeType>(strMessage);
        string guid = objName.EndsWith("_3D") ? objName.Substring(0, objName.Length - 3) : objName;
        RoomWallDoorDto door = ShareMethods.GetDoorDataByGUID(guid);
        RoomWallWindowDto window = door == null ? ShareMethods.GetWindowDataByGUID(guid) : null;
        RoomWallHoleDto hole = door == null && window == null ? ShareMethods.GetHoleDataByGUID(guid) : null;
        object record = (object)door ?? (object)window ?? hole;
        if (change == null || record == null)
        {
            return;
        }
        string wallGUID = door != null ? door.wallGUID : window != null ? window.wallGUID : hole.wallGUID;
        string backWallGUID = door != null ? door.backWallGUID : window != null ? window.backWallGUID : hole.backWallGUID;
        string realSize = door != null ? door.realSize : window != null ? window.realSize : hole.realSize;
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallGUID);
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, record, wall);
        string method = change.methodType ?? "";
        if (method.StartsWith("sure"))
        {
            string[] size = string.IsNullOrEmpty(realSize) ? new string[] { "0", "0", "0" } : realSize.Split('_');
            string width = change.paramsAry.width > 0 ? change.paramsAry.width.ToString() : size[0];
            string thick = change.paramsAry.length > 0 ? change.paramsAry.length.ToString() : (size.Length > 1 ? size[1] : "0");
            string height = change.paramsAry.height > 0 ? change.paramsAry.height.ToString() : (size.Length > 2 ? size[2] : "0");
            realSize = width + "_" + thick + "_" + height;
            double margin = change.paramsAry.margin / 10;
            if (door != null) { door.realSize = realSize; door.marginFloor = margin; }
            if (window != null) { window.realSize = realSize; window.marginFloor = margin; }
            if (hole != null) { hole.realSize = realSize; hole.marginFloor = margin; }
            GameObject box2D = ShareMethods.GetWinAndDoor2DGObj(guid);
            if (box2D != null)
            {
                box2D.transform.localScale = new Vector3(DrawRoomScript.drawRoomScript.shareMathD.StringToFloat(width) / ShareMethods.furnitureScale, box2D.transform.localScale.y, box2D.transform.localScale.z);
            }
        }
        else if (method.StartsWith("mirror"))
        {
            string flip = change.paramsAry.MirrorValue;
            if (door != null) { door.FlipStatus = flip; }
            if (window != null) { window.FlipStatus = flip; }
            if (hole != null) { hole.FlipStatus = flip; }
        }
        else if (method.StartsWith("delete"))
        {
            if (door != null) { door.DeleteStatus = 1; }
            if (window != null) { window.DeleteStatus = 1; }
            if (hole != null) { hole.DeleteStatus = 1; }
            GameObject obj3D = ShareMethods.GetWinAndDoor3DGObj(guid, null);
            if (obj3D != null)
            {
                Destroy(obj3D);
            }
            GameObject box2D = ShareMethods.GetWinAndDoor2DGObj(guid);
            if (box2D != null)
            {
                Destroy(box2D);
            }
            currentChooseProduct = null;
        }
        else
        {
            return;
        }
        GameObject obj = ShareMethods.GetWinAndDoor3DGObj(guid, null);
        if (obj != null && !method.StartsWith("delete"))
        {
            RoomPointDto start;
            RoomPointDto end;
            ShareMethods.GetWallBeginAndEndPoint(wall, out start, out end);
            if (door != null) { Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, door, 1, start, end, null); }
            if (window != null) { Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, window, 2, start, end, null); }
            if (hole != null) { Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, hole, 3, start, end, null); }
        }
        if (wall != null)
        {
            CreateWinAndDoorWallMesh(wall);
        }
        RoomWallDto backWall = ShareMethods.GetWallDataByGUID(backWallGUID);
        if (backWall != null)
        {
            CreateWinAndDoorWallMesh(backWall);
        }
    }
    public void ModificationCustomImageTransitionData(string jsonvalue) { }
    /// <summary>
    /// Opens or leaves the light-setting mode: opening builds the lights of the home (home mode)
    /// or of the clicked room and shows them, so a tap picks one (onTapLight); leaving hides them
    /// and forgets the selection.
    /// </summary>
    public void OpenOrCloseCloudLight(bool isOpen)
    {
        isSetCloudLight = isOpen;
        if (isOpen)
        {
            bool isHome = DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode;
            SetLightGObj(isHome ? null : ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID), isHome);
        }
        else
        {
            clearTapOneSelectLight();
        }
        if (GlobalObject.lightsParent != null)
        {
            GlobalObject.lightsParent.SetActive(isOpen);
        }
    }
    /// <summary>
    /// Rebuilds the 3D walls from the plan (after a wall or point edit, and for the wall display
    /// height): every wall is remade with its holes (CreateWinAndDoorWallMesh), deleted ones lose
    /// their 3D object. While no 3D house is built there is nothing to refresh, unless isAll asks
    /// for every wall to be made.
    /// </summary>
    public void RefulshWall(bool isAll)
    {
        if (ShareMethods.currentProgramData == null || (!isAll && all3DWallParent.Count == 0))
        {
            return;
        }
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList.Where(w => w != null).ToList())
        {
            CreateWinAndDoorWallMesh(wall);
        }
    }
    public string RequestBuyProductsData() { return null; }
    public string RequestPrintInventoryData() { return null; }
    /// <summary>
    /// Shows ("open") or hides (any other state) the traced picture under the 3D house: a quad on the
    /// floor ("Facsimile3D"), centred on the plan's origin and as large as the 2D backdrop, with the
    /// picture (DrawRoomScript.facsimilePicture) on it. Without a picture there is nothing to show.
    /// </summary>
    public void Setfacsimile3D(string state)
    {
        Transform found = transform.Find("Facsimile3D");
        GameObject quad = found != null ? found.gameObject : null;
        Texture2D picture = DrawRoomScript.drawRoomScript.facsimilePicture;
        if (state != "open" || picture == null)
        {
            if (quad != null)
            {
                quad.SetActive(false);
            }
            return;
        }
        if (quad == null)
        {
            quad = new GameObject("Facsimile3D", typeof(MeshFilter), typeof(MeshRenderer));
            quad.transform.SetParent(transform, false);
        }
        float scale = (float)ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale / ShareMethods.exceptNum;
        float w = picture.width * scale / 2f;
        float h = picture.height * scale / 2f;
        float y = ShareMethods.zeroY - 0.01f;
        Mesh mesh = new Mesh();
        mesh.name = "Facsimile3D";
        mesh.vertices = new[] { new Vector3(-w, y, -h), new Vector3(w, y, -h), new Vector3(-w, y, h), new Vector3(w, y, h) };
        mesh.uv = new[] { new Vector2(0f, 0f), new Vector2(1f, 0f), new Vector2(0f, 1f), new Vector2(1f, 1f) };
        mesh.triangles = new[] { 0, 2, 1, 1, 2, 3 };
        quad.GetComponent<MeshFilter>().mesh = mesh;
        quad.GetComponent<MeshRenderer>().material.mainTexture = picture;
        quad.SetActive(true);
    }
    public void ShowHideInterWall(string state) { }
    public void refreshTextureByCurTextureQuality() { }
    /// <summary>
    /// Renders the 3D camera into a picture of width x height (after the frame has been drawn)
    /// and writes it as PNG under the design's local picture folder (FangAnBrowse); returns
    /// the file path.
    /// </summary>
    private string CapturePictureToFile(string name, int width, int height)
    {
        Camera cam = _3DCamera != null ? _3DCamera : Camera.main;
        width = Mathf.Max(1, width);
        height = Mathf.Max(1, height);
        RenderTexture rt = RenderTexture.GetTemporary(width, height, 24);
        RenderTexture oldTarget = cam != null ? cam.targetTexture : null;
        RenderTexture oldActive = RenderTexture.active;
        if (cam != null)
        {
            cam.targetTexture = rt;
            cam.Render();
        }
        RenderTexture.active = rt;
        Texture2D picture = new Texture2D(width, height, TextureFormat.RGB24, false);
        picture.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        picture.Apply();
        RenderTexture.active = oldActive;
        if (cam != null)
        {
            cam.targetTexture = oldTarget;
        }
        RenderTexture.ReleaseTemporary(rt);
        string houseID = ShareMethods.currentProgramData != null ? ShareMethods.currentProgramData.id.ToString() : null;
        string path = ShareMethods.ReturnChoosePath(name + ".png", houseID).Replace("/Furnitures/", "/FangAnBrowse/").Replace("file://", "");
        byte[] bytes = picture.EncodeToPNG();
        ShareMethods.CreateAssetsFile(path, bytes, bytes.Length);
        Destroy(picture);
        return path;
    }

    /// <summary>
    /// The last step of a render request (CreateCloudRenderResult / CreateHomeModeCloudrenderResult):
    /// after the frame, the current 3D view is taken as the cover ("loading") picture of the task,
    /// at the proportion of the chosen render size, its path goes into the request, and the request
    /// goes to the host as JSON (fnCreateCloudRenderResultEnd → RenderImageAndVideoController.CommitRender).
    /// </summary>
    public IEnumerator CutImage_LoadingRender(CloudRenderResult cloudRender, bool isHomeMode = false)
    {
        yield return new WaitForEndOfFrame();
        int w = cloudRender.pixelWidth > 0 ? cloudRender.pixelWidth : Screen.width;
        int h = cloudRender.pixelHeight > 0 ? cloudRender.pixelHeight : Screen.height;
        // the cover is a preview: its long side is kept to 512 pixels
        float scale = Mathf.Min(1f, 512f / Mathf.Max(w, h));
        string name = string.IsNullOrEmpty(cloudRender.GUID) ? Guid.NewGuid().ToString() : cloudRender.GUID;
        cloudRender.LoadingImagePath = CapturePictureToFile(name + "_loading", Mathf.RoundToInt(w * scale), Mathf.RoundToInt(h * scale));
        if (isHomeMode)
        {
            cloudRender.isHomeMode = 1;
        }
        if (string.IsNullOrEmpty(cloudRender.RoomGUID) && !isHomeMode)
        {
            cloudRender.RoomGUID = ShareMethods.currentClickRoomGUID;
        }
        string json = Newtonsoft.Json.JsonConvert.SerializeObject(cloudRender);
        CSencesController.Instance.fnCreateCloudRenderResultEndSendMessage(json);
    }

    /// <summary>
    /// Screenshot (效果图截图): after the frame, the 3D view is written as a picture and a
    /// thumbnail in the design's local picture folder and added to the design's picture list as
    /// type 0 (a screenshot; uploaded with the next save), linked to the clicked room (none in
    /// home mode); then the host is told that the picture is taken.
    /// </summary>
    public IEnumerator CutImage(bool isHomeMode)
    {
        yield return new WaitForEndOfFrame();
        if (ShareMethods.currentProgramData == null)
        {
            yield break;
        }
        string guid = Guid.NewGuid().ToString();
        int w = Screen.width, h = Screen.height;
        string big = CapturePictureToFile(guid, w, h);
        string small = CapturePictureToFile(guid + "_s", Mathf.Max(1, w / 5), Mathf.Max(1, h / 5));
        AddScreenshotRelationship shot = new AddScreenshotRelationship();
        shot.gUID = guid;
        shot.Type = 0;
        shot.CloudRenderProgress = 100;
        shot.downLoadUrl = big;
        shot.SmallImageUrl = small;
        shot.RoomGUID = (isHomeMode || DrawRoomScript.drawRoomScript == null || DrawRoomScript.drawRoomScript.AppCurrentMode == AppMode.HomeMode)
            ? null : ShareMethods.currentClickRoomGUID;
        CSencesController.Instance.fnAddEffectPictureLibrary(Newtonsoft.Json.JsonConvert.SerializeObject(shot));
        CSencesController.Instance.fnCaptureEffectPictureEnd();
    }
    /// <summary>
    /// The quotation list of the design (报价清单), for fnGetPrintData: after the frame, every live
    /// product of the plan, one line per product and room with its count, named and priced from
    /// the product data the design loaded (default price), with the design's GUID and main picture;
    /// handed to the host as JSON (fnreturnPrintDataTo3DToIOS → QuotationOrderPanel.Open).
    /// </summary>
    public IEnumerator returnPrintData()
    {
        yield return new WaitForEndOfFrame();
        returnPrintData data = new returnPrintData();
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan != null)
        {
            data.GUID = plan.gUID;
            data.soulutionGUID = plan.gUID;
            data.ImageUrl = plan.MainImageFullName;
            RoomDto firstRoom = plan.RoomList.FirstOrDefault(r => r != null && r.DeleteStatus == 0);
            data.DefaultRoomGuid = firstRoom != null ? firstRoom.gUID : null;
            Dictionary<string, PrintDataproductlist> lines = new Dictionary<string, PrintDataproductlist>();
            foreach (RoomProductDto product in plan.RoomProductDtoList)
            {
                if (product == null || product.DeleteStatus != 0 || string.IsNullOrEmpty(product.productID))
                {
                    continue;
                }
                string key = product.productID + "|" + product.RoomDtoGuid;
                PrintDataproductlist line;
                if (lines.TryGetValue(key, out line))
                {
                    line.count += 1;
                    continue;
                }
                RoomDto room = plan.RoomList.FirstOrDefault(r => r != null && r.gUID == product.RoomDtoGuid);
                ServiceResponseProductData info;
                PCDatabase.allProductsDataDic.TryGetValue(product.productID, out info);
                line = new PrintDataproductlist
                {
                    ID = product.productID,
                    count = 1,
                    RoomGUID = product.RoomDtoGuid,
                    RoomName = room != null ? room.name : null,
                    SolutionGuid = plan.gUID,
                    GuiGe = product.realSize,
                    Name = info != null ? info.Name : null,
                    imageurl = info != null ? (string.IsNullOrEmpty(info.SmallImageURL) ? info.ImageURL : info.SmallImageURL) : null,
                    price = info != null ? info.DefaultFinallyPrice : 0,
                    PriceID = info != null ? info.DefaultPriceID.ToString() : null,
                    CompanyID = info != null ? info.ProductCompanyID : 0,
                    MaterialDescription = info != null ? info.Meterial : null,
                    unit = info != null ? info.Unit : null,
                };
                lines.Add(key, line);
            }
            data.ProductList = lines.Values.ToList();
        }
        CSencesController.Instance.fnreturnPrintDataTo3DToIOS(Newtonsoft.Json.JsonConvert.SerializeObject(data));
    }
}
