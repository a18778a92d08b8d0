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

    public void Back2D(bool isClear3D, bool isSendToHost) { }
    public void CreateBoDaXianDto(Vector3 tapPoint, bool isHand) { }
    public void SetCurrentBoDaXianLength(float length) { }
    public void SetLightGObj(RoomDto room, bool isHome = false) { }
    public void TwoClickGuiZaoNiShangPin(RoomProductDto product) { }
    public void TwoClickGuiZaoNiSuCai(RoomProductDto product) { }
    public void myTapTwoAction_Door(FurnitureInfo3D furnitureInfo, GameObject hitGObj) { }
    public void myTapTwoAction_Win(FurnitureInfo3D furnitureInfo, GameObject hitGObj) { }
    public void myTapTwoAction_Hole(FurnitureInfo3D furnitureInfo, GameObject hitGObj) { }
    public void onTapLight() { }
    /// <summary>
    /// The render camera: where the 3D camera stands and where it looks (world position, pitch and
    /// yaw), its field of view and near clip, as the video frames carry them for each frame.
    /// </summary>
    public void SetCloudRenderResultCameraData(CloudRenderResult cloudRender, Camera camera)
    {
        Camera cam = camera != null ? camera : GlobalObject.camera3D;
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

    public void cancelHandBoDaXian()
    {
        isBeginDrawBoDaXian = false;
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
    /// The render camera settings of CameraSettingPanel, "type_value": 0 the field of view as the
    /// slider shows it (the camera's times 1.33333), 1 the near clip, 2 the camera's height; 3 puts
    /// back the panel's defaults (60 on the slider, 0.3 m, 1.4 m).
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
                cam.fieldOfView = value / 1.33333f;
                break;
            case "1":
                cam.nearClipPlane = value;
                break;
            case "2":
                Vector3 p = cam.transform.localPosition;
                cam.transform.localPosition = new Vector3(p.x, value, p.z);
                break;
            case "3":
                cam.fieldOfView = 60 / 1.33333f;
                cam.nearClipPlane = 0.3f;
                Vector3 q = cam.transform.localPosition;
                cam.transform.localPosition = new Vector3(q.x, 1.4f, q.z);
                break;
        }
    }
    public void checkCloudPanorama(string info) { }
    public void ChangeTiJiaoXianAndDingXianHeight(int height, bool isRecord) { }
    public IEnumerator ClearCurrentProgramData(bool isClearAll, string strMessage) { yield break; }
    public void CreateTiJiaoXianAndDingXianByData(RoomWallDto wall, GameObject wall3D) { }
    public void CreateWinAndDoorWallMesh(RoomWallDto wall) { }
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
    /// The 3D click panels' commands (CUI.fnModifyProduce3D, ChangeType JSON): ChangeProduct's 3D
    /// entry acts on the chosen product (currentChooseProduct).
    /// </summary>
    public void Modification3DHouseParams(string strMessage)
    {
        if (ChangeProduct.Instance != null)
        {
            ChangeProduct.Instance.fnUserModifyProduce3D(strMessage);
        }
    }
    public void Modification3DHouseWinDoor(string strMessage, string objName, bool isRecord) { }
    public void ModificationCustomImageTransitionData(string jsonvalue) { }
    public void OpenOrCloseCloudLight(bool isOpen) { }
    public void RefulshWall(bool isAll) { }
    public string RequestBuyProductsData() { return null; }
    public string RequestPrintInventoryData() { return null; }
    public void Setfacsimile3D(string state) { }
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
