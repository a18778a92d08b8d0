using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Members of DrawRoomScript that the other scripts use and that no other piece declares. The
/// fields carry what their writers put in; the methods whose work the sources do not show (the
/// 2D drawing, dragging, saving and 3D switching steps) keep the least body their callers need
/// and say so.
/// </summary>
public partial class DrawRoomScript : MonoBehaviour
{
    /// <summary>Which line of a wall the length markers follow.</summary>
    public enum WallMarkingLine
    {
        CenterWall,
        InteriorWall,
    }

    /// <summary>Whether furniture length labels are shown in 2D.</summary>
    public bool IsLengthShow;
    /// <summary>Whether the user (rather than the host) is driving the 2D edit; set true in Start.</summary>
    public bool IsUserCntrol;
    /// <summary>Smoothing time of the 2D view's inertia; set in Start.</summary>
    public float SmoothTime;
    /// <summary>Current 2D display scale (setCur2DDisplayScale).</summary>
    public float curScaleSize = 1;
    /// <summary>Inverse of the plan scale, applied to overlays so their screen size stays.</summary>
    public float numScale = 1;

    /// <summary>
    /// Colour a 2D wall returns to when it is no longer selected. Serialized in the scene, which
    /// these sources do not hold; it starts as the grey that Start gives the 2D walls.
    /// </summary>
    public Color defaultWallColor = new Color(0.52156866f, 0.52156866f, 0.52156866f, 1.0f);
    public Color defaulttWallColor_2D;
    public Color defaulttWallColor_Orange;
    public Color facsimileWallColor;

    public Vector2 fingerDownV2;
    public Vector2 fingerTwoFirstPoint;
    public Vector2 fingerTwoSecondPoint;

    /// <summary>Category IDs (as text) of floor decorations, walls, modelling walls and tables with chairs around.</summary>
    public List<string> floorShiPinCategorys = new List<string>();
    public List<string> wallCategorys = new List<string>();
    public List<string> modelingWallCategorys = new List<string>();
    public List<string> aroundTableCategorys = new List<string>();

    /// <summary>Timed logs of opening a design.</summary>
    public SendLogController mySendLogController = new SendLogController();

    /// <summary>Status texts of the scanning link (TCPScriptV2) and of the local test run.</summary>
    public string readScanningStatusStr = "";
    public string tcpInputStr = "";
    public string tcpRetrunStr = "";
    public string tcpStatusStr = "";

    /// <summary>Points whose corner is held at a right angle while a neighbour is dragged.</summary>
    public List<RoomPointDto> rightAnglePoints = new List<RoomPointDto>();

    /// <summary>Original GUIDs of a scanned house and the GUIDs given to them.</summary>
    public List<TransformationHouseLayoutData> transformationGUIDs = new List<TransformationHouseLayoutData>();

    public WallMarkingLine wallMarkingLineType = WallMarkingLine.CenterWall;

    /// <summary>Product ID placed by the test keys in Update.</summary>
    public string _2DTestProID = "";

    /// <summary>Corner points collected while a rectangular room is drawn.</summary>
    public List<RoomPointDto> drawRoomFourPointList = new List<RoomPointDto>();

    // ----------------------------------------------------------------------------------------
    // Work that follows from the data the class keeps
    // ----------------------------------------------------------------------------------------

    /// <summary>The scanned point with this GUID, or null.</summary>
    public ScanningPointDto GetScanningPointDtoByGUID(ScanningDto scanningDto, string guid)
    {
        if (scanningDto == null || scanningDto.PointList == null)
        {
            return null;
        }
        return scanningDto.PointList.FirstOrDefault(p => p != null && p.gUID == guid);
    }

    /// <summary>The scanned walls that start or end at a point.</summary>
    public List<ScanningWallDto> GetScanningPointUsedWall(ScanningDto scanningDto, string pointGUID)
    {
        if (scanningDto == null || scanningDto.WallList == null)
        {
            return new List<ScanningWallDto>();
        }
        return scanningDto.WallList.Where(w => w != null && (w.BeginPointGUID == pointGUID || w.EndPointGUID == pointGUID)).ToList();
    }

    /// <summary>How many scanned walls start or end at a point.</summary>
    public int GetScanningPointUsedWallNum(ScanningDto scanningDto, string pointGUID)
    {
        return GetScanningPointUsedWall(scanningDto, pointGUID).Count;
    }

    /// <summary>The drag cursor while something is dragged, the system cursor otherwise.</summary>
    public void SetCursDragStatus(bool isDrag)
    {
        Cursor.SetCursor(isDrag ? CursDragTex : null, Vector2.zero, CursorMode.Auto);
    }

    public void stopGo3DCoroutine()
    {
        if (go3DCoroutine != null)
        {
            StopCoroutine(go3DCoroutine);
            go3DCoroutine = null;
        }
    }

    public void SetHouseOwnerRequestID(string requestID)
    {
        HouseOwnerRequestID = requestID;
        if (ShareMethods.currentProgramData != null)
        {
            ShareMethods.currentProgramData.HouseOwnerRequestID = requestID;
        }
    }

    /// <summary>Renders only the room in 3D, or everything again when the render view is left.</summary>
    public void SetRenderInSingleRoom(RoomDto room, bool isQuit)
    {
        Set3DGObjRendered(isQuit ? null : room);
    }

    /// <summary>Makes the room the selected one (its 2D floor and GUID).</summary>
    public void TapSelectRoom(RoomDto room)
    {
        if (room == null)
        {
            return;
        }
        ShareMethods.currentClickRoomGUID = room.gUID;
        GameObject floor = ShareMethods.GetFloorGObj(room.gUID);
        if (floor != null)
        {
            currentChooseRoom = floor;
        }
    }

    /// <summary>Makes the wall the selected one.</summary>
    public void ChooseWallSetState(GameObject wall)
    {
        currentChooseWall = wall;
    }

    /// <summary>Removes the object that follows the mouse while a wall is drawn.</summary>
    public void RemoveFollowMouseGObjAndLine()
    {
        if (followMouseGObj != null)
        {
            Destroy(followMouseGObj);
            followMouseGObj = null;
        }
    }

    /// <summary>Shows the length markers along the walls' centre lines.</summary>
    public void ShowWallsMidline()
    {
        wallMarkingLineType = WallMarkingLine.CenterWall;
        ReloadWallMarkingLine();
    }

    /// <summary>Shows the length markers along the walls' inner faces.</summary>
    public void ShowWallsWithin()
    {
        wallMarkingLineType = WallMarkingLine.InteriorWall;
        ReloadWallMarkingLine();
    }

    public void ShowLengthRulers()
    {
        IsLengthShow = true;
    }

    public void HideLengthRulers()
    {
        IsLengthShow = false;
    }

    public void ShowAreaRulers()
    {
        IsAreaShow = true;
        SetFloorAreaLabels(true);
    }

    public void HideAreaRulers()
    {
        IsAreaShow = false;
        SetFloorAreaLabels(false);
    }

    /// <summary>Shows or hides the area label ("AreaLabel") of every 2D floor.</summary>
    private void SetFloorAreaLabels(bool isShow)
    {
        foreach (GameObject root in new[] { GlobalObject.flools, floors })
        {
            if (root == null)
            {
                continue;
            }
            for (int i = 0; i < root.transform.childCount; i++)
            {
                Transform label = root.transform.GetChild(i).Find("AreaLabel");
                if (label != null)
                {
                    label.gameObject.SetActive(isShow);
                }
            }
        }
    }

    /// <summary>Shows ("1"/"true") or hides the traced (facsimile) image under the plan.</summary>
    public void ShowHideFacsimileImage(string state)
    {
        bool isShow = state == "1" || string.Equals(state, "true", StringComparison.OrdinalIgnoreCase);
        if (GlobalObject.facsimileTexture != null)
        {
            GlobalObject.facsimileTexture.SetActive(isShow);
        }
    }

    /// <summary>Starts or ends turning a product in 2D.</summary>
    public void isStartOrEndRotateProduct(bool isStart)
    {
        ShareMethods.isRotateProductIn2D = isStart;
    }

    /// <summary>Forgets the GUID pairs of the last scanned (OpenCV) house.</summary>
    public void clearOpenCVData()
    {
        transformationGUIDs.Clear();
    }

    /// <summary>Adds the products whose 2D objects lie in the rectangle between two world points to the current group selection.</summary>
    public void getAddGroupRectProducts(Vector3 corner1, Vector3 corner2)
    {
        if (ShareMethods.shareMethods == null || ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.RoomProductDtoList == null)
        {
            return;
        }
        float minX = Mathf.Min(corner1.x, corner2.x);
        float maxX = Mathf.Max(corner1.x, corner2.x);
        float minY = Mathf.Min(corner1.y, corner2.y);
        float maxY = Mathf.Max(corner1.y, corner2.y);
        foreach (RoomProductDto pro in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (pro == null || pro.DeleteStatus == 1)
            {
                continue;
            }
            GameObject g = ShareMethods.GetProductGObj(pro.gUID);
            if (g == null)
            {
                continue;
            }
            Vector3 p = g.transform.position;
            if (p.x >= minX && p.x <= maxX && p.y >= minY && p.y <= maxY && !ShareMethods.shareMethods.currentGroupObjs.Contains(g))
            {
                ShareMethods.shareMethods.currentGroupObjs.Add(g);
            }
        }
    }

    /// <summary>
    /// Hands the current design to the host as JSON to be saved: on entering full decoration
    /// (accurate draw) through fnEnterDecoSaveProgramData, otherwise through
    /// fnUserChickEventSaveProgramData (UnityToPC._UserHouseSaveToDataBase reads it back as a
    /// HouseLayoutSolutionDto).
    /// </summary>
    public IEnumerator SaveProgramDataToJson(bool isAccurateDraw, bool isSaveAs = false, bool autoClickSave = false)
    {
        if (ShareMethods.currentProgramData == null || CSencesController.Instance == null)
        {
            yield break;
        }
        // One frame passes first, so changes made in the frame of the request are in the data.
        yield return null;
        string json = JsonConvert.SerializeObject(ShareMethods.currentProgramData);
        if (isAccurateDraw)
        {
            CSencesController.Instance.fnEnterDecoSaveProgramData(json);
        }
        else
        {
            CSencesController.Instance.fnUserChickEventSaveProgramData(json);
        }
    }

    /// <summary>The host saved the design: the plan no longer counts as changed.</summary>
    public void SaveProgramDataSuccess()
    {
        CHouse2D_UndoAndRedo.isRecordHave2D = false;
    }

    // ----------------------------------------------------------------------------------------
    // Drawing modes and the 2D edit commands of the panels
    // ----------------------------------------------------------------------------------------

    /// <summary>
    /// Starts drawing walls point by point (TopOpratePanel.drawWallBtn → fnCommonFromIOS("DrawHouse")):
    /// the rectangle tool ends, the selection is dropped and the next tap places a first point
    /// (WallCenterLineDrawScript.OnTapDrawRoomPoint reads isDrawRoom and _lastPoint).
    /// </summary>
    public void BeginDrawRoom(bool fromMobile)
    {
        if (isDrawRectRoom)
        {
            EndRectDrawRoom();
        }
        UnselectedRoom();
        currentChooseWall = null;
        currentChoosePoint = null;
        _lastPoint = null;
        DORBERIX.DrawRoom.ClearLastPoint();
        isDrawRoom = true;
        setDrawWallHelpMessage();
    }

    /// <summary>
    /// Ends drawing walls (right click with no pending point, cancel, fnFullScreenBack): the pending
    /// point, the object following the mouse and the drawing hints go.
    /// </summary>
    public void EndDrawRoom()
    {
        isDrawRoom = false;
        _lastPoint = null;
        DORBERIX.DrawRoom.ClearLastPoint();
        RemoveFollowMouseGObjAndLine();
        if (DrawHouseImage.current != null)
        {
            DrawHouseImage.current.DestoryTip();
        }
    }

    /// <summary>Starts the rectangular-room tool (drawRoomBtn → fnCommonFromIOS("DrawRoom")); wall drawing ends.</summary>
    public void BeginRectDrawRoom()
    {
        if (isDrawRoom)
        {
            EndDrawRoom();
        }
        UnselectedRoom();
        drawRoomFourPointList.Clear();
        isDrawRectRoom = true;
    }

    /// <summary>Ends the rectangular-room tool.</summary>
    public void EndRectDrawRoom()
    {
        isDrawRectRoom = false;
        drawRoomFourPointList.Clear();
        if (DrawHouseImage.current != null)
        {
            DrawHouseImage.current.EndRectRoom();
        }
    }

    /// <summary>
    /// The 2D wall and room panels' commands (CUI.fnModify2DWall, ChangeType JSON with a method
    /// name). The wall commands act on the chosen wall (currentChooseWall, named by its GUID), the
    /// room commands on the clicked room (ShareMethods.currentClickRoomGUID). Thicknesses come in
    /// the data's units (the panel divides millimetres by 20).
    /// </summary>
    public void Modification2DHouseParams(string strMessage)
    {
        ChangeType change = JsonConvert.DeserializeObject<ChangeType>(strMessage);
        if (change == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        Params p = change.paramsAry;
        switch (change.methodType)
        {
            case "sure_WallAndPoint":
                if (currentChooseWall != null && p != null)
                {
                    SetWallThickness(currentChooseWall.name, (float)p.Thickness, true, p.UndoRedoValue);
                }
                break;
            case "delete_WallAndPoint":
                if (currentChooseWall != null)
                {
                    DeleteWall(currentChooseWall, true, true);
                }
                break;
            case "separate_WallAndPoint":
                if (currentChooseWall != null && p != null)
                {
                    SplitWall(currentChooseWall, p.Thickness);
                }
                break;
            case "sure_ChangeRoom":
                {
                    RoomDto room = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                    if (room == null || p == null)
                    {
                        break;
                    }
                    if (p.RoomHeight > 0)
                    {
                        room.RoomHeight = (int)Math.Round(p.RoomHeight);
                    }
                    if (!string.IsNullOrEmpty(p.RoomName))
                    {
                        room.name = p.RoomName;
                        room.romeTypeCode = p.romeTypeCode.ToString();
                    }
                    room.roomStyleID = p.roomStyleID;
                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                }
                break;
            default:
                // The product and door/window commands of the 2D click panels (…_2DProduct,
                // …_2DDoorAndWindow, finetuning_2DWall) are ChangeProduct's (its 2D entry, which
                // acts on currentChooseProduct).
                if (change.methodType != null && (change.methodType.EndsWith("_2DProduct") || change.methodType.EndsWith("_2DDoorAndWindow") || change.methodType == "finetuning_2DWall")
                    && ChangeProduct.Instance != null)
                {
                    ChangeProduct.Instance.fnUserModifyProduce2D(strMessage);
                }
                break;
        }
    }

    /// <summary>The wall and its thickness before a run of changes sent with no undo value (slider steps).</summary>
    private string thicknessRunWallGUID;
    private double thicknessRunBegin;

    /// <summary>
    /// Gives the wall (by its GUID) a new thickness in the data's units and marks the plan changed.
    /// A change sent with an undo value (beginThickness not 0: a button, the typed value, the end of
    /// a slider drag) records one ChangeThickness step holding the wall as it was before the change,
    /// or before the run of slider steps (sent with 0) that led up to it; undo swaps it back.
    /// </summary>
    public void SetWallThickness(string wallName, float thickness, bool isInsertUndoAndRedo, double beginThickness)
    {
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(wallName);
        if (wall == null || thickness <= 0)
        {
            return;
        }
        if (thicknessRunWallGUID != wall.gUID)
        {
            thicknessRunWallGUID = wall.gUID;
            thicknessRunBegin = wall.thickness;
        }
        wall.thickness = thickness;
        if (!isInsertUndoAndRedo)
        {
            thicknessRunWallGUID = null;
            return;
        }
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        if (beginThickness == 0)
        {
            return;
        }
        thicknessRunWallGUID = null;
        if (thicknessRunBegin == thickness || CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo == null)
        {
            return;
        }
        RoomWallDto before = wall.Clone();
        before.thickness = thicknessRunBegin;
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.ChangeThickness, null, before,
            null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// The 2D/3D switch (TopOpratePanel.planAndWorldBtn → CUI.fnGo3D): the scene counts as 3D
    /// (ShareMethods.is3D) and the host is told that the 3D view is up (fnUserClickMapGoto3D →
    /// TopOpratePanel.goto3DReloadView). Building the 3D house from the plan is the work of the
    /// 3D steps (Go3D, CHouse3D), which keep their least bodies.
    /// </summary>
    public void Goto3DClickDown()
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.is3D)
        {
            return;
        }
        if (isDrawRoom)
        {
            EndDrawRoom();
        }
        if (isDrawRectRoom)
        {
            EndRectDrawRoom();
        }
        ShareMethods.is3D = true;
        CSencesController.Instance.fnUserClickMapGoto3D();
    }

    /// <summary>Back from 3D to the 2D plan (CSencesController.fnReturn3Dto2D): the scene counts as 2D again.</summary>
    public void From3DHomeTo2D()
    {
        ShareMethods.is3D = false;
    }

    // ----------------------------------------------------------------------------------------
    /// <summary>
    /// 给2D序列化方案另存为: the plan serialized as a new design (for publishing it to the
    /// solution store, RightBottomBase/RightBottom3DPanel.shareHouseBtn): after the frame, a copy of
    /// the current design with a new design GUID and no server ID (the service stores it as a
    /// design of its own, the designer's design stays as it is) goes to the host
    /// (UnityToPC._UserReturnSaveAsNewHouse → ShareHousePanel).
    /// </summary>
    public IEnumerator saveAsNewHouse()
    {
        yield return null;
        if (ShareMethods.currentProgramData == null)
        {
            CUserInterface.fnSetLoading("0");
            yield break;
        }
        HouseLayoutSolutionDto copy = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(JsonConvert.SerializeObject(ShareMethods.currentProgramData));
        copy.gUID = Guid.NewGuid().ToString();
        copy.id = 0;
        CUserInterface.fnReturnSaveAsNewHouse(JsonConvert.SerializeObject(copy));
    }

    // Steps whose work the sources do not show: least bodies
    // ----------------------------------------------------------------------------------------

    public IEnumerator AccurateDrawGo3DByAsynchronous(GaiaDrawingEnginee.GaiaRoom gaiaRoom, bool isCreate3D, bool isAsynchronous) { yield break; }
    public IEnumerator Go3DByAsynchronous(bool isCreate3D, RoomDto room) { yield break; }
    public void Go3D(bool isCreate2DReallayout) { }
    public void Goto3DHomeClickDown() { }
    public void BirdEyeView() { }
    public void setDrawWallHelpMessage() { }
    public void ChangeCurDataGUID(HouseLayoutSolutionDto data, bool isFixHouseJsonAll) { }
    public void ChangeNameAndAddress(string jsonvalue) { }
    public void ChangeWallCustomImageScale() { }
    public void CheckPointOverlapAndHorizontalAndVertical() { }
    public void CreateDefaultRoomByRoomType(CreateRoomType roomType) { }
    public void MobileCreateDefaultRoomByRoomType(CreateRoomType roomType) { }
    /// <summary>
    /// Chairs round a table (fnCreateAroundToU3d, once per side: type 1 and 2 the table's long
    /// sides, above and below; 3 and 4 its short sides, right and left). As the chair panel
    /// measures them, the chairs of a side stand on an arc fitted to the table (chord the side
    /// between its corners, sagitta half the other side: R = (L² + W²) / 4W), pushed out by the desk gap
    /// (aroundProDistance) less half a chair's depth, aroundProNum of them aroundProSpace apart
    /// (plan units), each facing the arc's centre. The chair's details are fetched first when its
    /// models are not known. The chairs join the table's group (a new one when the table has none)
    /// and the table's around record (proAroundList), so they move and are deleted with it.
    /// </summary>
    public IEnumerator CreateSurroundDeskChair(string mainProName, string aroundProID, int aroundProNum, int aroundProSpace, int aroundProDistance, int aroundProType)
    {
        RoomProductDto main = ShareMethods.GetProductDataByGUID(mainProName);
        if (main == null || main.DeleteStatus == 1 || aroundProNum <= 0 || string.IsNullOrEmpty(aroundProID))
        {
            yield break;
        }
        Products chair = CSencesController.Instance.fnGetProducts(aroundProID);
        if (!DragEndCreateLoadingBox.CheckProDataIsCreate(chair))
        {
            bool answered = false;
            UnityToService.unityToService.GetProductDetailsService(new List<string> { aroundProID }, ZFTools.GetCustomerID(), (str, info) =>
            {
                GetProductDetailsResponseData response = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
                if (response != null && response.IsOperationSuccess && response.Result != null && response.Result.Products != null && response.Result.Products.Count > 0)
                {
                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(response.Result.Products, false);
                    if (response.Result.Products[0].Models != null)
                    {
                        PCDatabase.pcDatabase.insertProductModelByModelsData(response.Result.Products[0].Models, response.Result.Products[0].ID);
                    }
                }
                answered = true;
            }, (str, info) => { answered = true; });
            while (!answered)
            {
                yield return null;
            }
            chair = CSencesController.Instance.fnGetProducts(aroundProID);
            if (!DragEndCreateLoadingBox.CheckProDataIsCreate(chair))
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("C4003: 获取产品模型失败,请重新拖入");
                yield break;
            }
        }
        ProductModels model = chair.ModelList[0];
        RoomProductDto template = new RoomProductDto
        {
            id = "0", productID = chair.ID, categoryID = chair.CategoryID, RoomDtoGuid = main.RoomDtoGuid, FlipStatus = "00",
            realSize = model.Length + "_" + model.Weight + "_" + model.Height,
            ModelID = model.ID, MakeupID = model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0 ? model.ModelMakeUPList[0].ID.ToString() : "0",
            productPriceID = chair.DefaultPriceID.ToString(), price = chair.DefaultFinallyPrice, productCompanyID = chair.ProductCompanyID.ToString(),
            isMiniVersion = chair.isMiniVersion, isMaterial = chair.IsMaterial ? 1 : 0, isUserCreate = chair.CanUseIn3D, canDelete = 1,
            BeddingGUID = "", UpProductGUID = "",
        };
        template.originalSize = template.realSize;
        float chairLength = (float)model.Length / ShareMethods.furnitureScale;
        float chairDepth = (float)model.Weight / ShareMethods.furnitureScale;
        string[] size = main.realSize.Split('_');
        float tableLength = shareMathD.StringToFloat(size[0]) / ShareMethods.furnitureScale;
        float tableWidth = shareMathD.StringToFloat(size[1]) / ShareMethods.furnitureScale;
        string[] c = main.coordinate.Split('_');
        Vector2 tableCentre = new Vector2(shareMathD.StringToFloat(c[0]), shareMathD.StringToFloat(c[1]));

        // the side in the table's own axes: its outward direction, and the chord and sagitta
        bool longSide = aroundProType == 1 || aroundProType == 2;
        float chord = longSide ? tableLength : tableWidth;
        float other = longSide ? tableWidth : tableLength;
        Vector2 outward = aroundProType == 1 ? Vector2.up : aroundProType == 2 ? Vector2.down : aroundProType == 3 ? Vector2.right : Vector2.left;
        float radius = (tableLength * tableLength + tableWidth * tableWidth) / (other * 4f);
        float chairRadius = radius + aroundProDistance - chairDepth / 2f;
        // the arc runs through the side's two corners and bulges out by half the other side
        Vector2 arcCentre = outward * (other - radius);
        float step = aroundProNum > 1 ? (chairLength + aroundProSpace) / chairRadius : 0f;
        float first = -step * (aroundProNum - 1) / 2f;
        float tableAngle = (float)main.angle * Mathf.Deg2Rad;
        float outwardAngle = Mathf.Atan2(outward.y, outward.x);

        List<string> chairs = new List<string>();
        for (int i = 0; i < aroundProNum; i++)
        {
            float a = outwardAngle + first + step * i;
            Vector2 local = arcCentre + new Vector2(Mathf.Cos(a), Mathf.Sin(a)) * chairRadius;
            Vector2 world = tableCentre + new Vector2(local.x * Mathf.Cos(tableAngle) - local.y * Mathf.Sin(tableAngle), local.x * Mathf.Sin(tableAngle) + local.y * Mathf.Cos(tableAngle));
            // a chair's front (its local -y at angle 0) turned towards the arc's centre
            double chairAngle = (a - Mathf.PI / 2f + tableAngle) * Mathf.Rad2Deg;
            chairs.Add(GroupController.Instance.AddProductCopy(template, world, chairAngle).gUID);
        }

        HouseGroupProduct group;
        HouseGroupProduct topGroup;
        GroupController.Instance.GetProductInGroupAndLevel1Group(main.gUID, out group, out topGroup);
        if (topGroup == null)
        {
            topGroup = new HouseGroupProduct
            {
                GUID = Guid.NewGuid().ToString(), Level = 1, FlipStatus = "00", Products = new[] { main.gUID },
                RoomDtoGUID = main.RoomDtoGuid, HouseLayoutGUID = ShareMethods.currentProgramData.gUID,
            };
            ShareMethods.currentProgramData.groupProductList.Add(topGroup);
        }
        topGroup.Products = topGroup.Products.Concat(chairs).ToArray();
        Vector2 maxPoint;
        Vector2 minPoint;
        Vector2 centre;
        GroupController.Instance.getMinAndMaxPointInGroup(topGroup, null, out maxPoint, out minPoint, out centre);
        topGroup.coordinate = centre.x + "_" + centre.y;
        topGroup.realSize = (maxPoint.x - minPoint.x) + "_" + (maxPoint.y - minPoint.y);
        GroupController.Instance.setGroupLevel2D();

        if (ShareMethods.currentProgramData.proAroundList == null)
        {
            ShareMethods.currentProgramData.proAroundList = new List<HouseProAround>();
        }
        HouseProAround around = ShareMethods.currentProgramData.proAroundList.FirstOrDefault(a => a != null && a.DeleteStatus != 1 && a.SubProGUIDs != null && a.SubProGUIDs.Split(',').Contains(main.gUID));
        if (around == null)
        {
            around = new HouseProAround { SubProGUIDs = main.gUID, AroundType = "" };
            ShareMethods.currentProgramData.proAroundList.Add(around);
        }
        around.AroundProID = aroundProID;
        around.AroundProNum = aroundProNum;
        around.AroundProSpace = aroundProSpace * ShareMethods.furnitureScale;
        around.MainProSpace = aroundProDistance * ShareMethods.furnitureScale;
        around.AroundType = string.IsNullOrEmpty(around.AroundType) ? aroundProType.ToString() : around.AroundType + "," + aroundProType;
        around.MainProLength = (int)(tableLength * ShareMethods.furnitureScale);
        around.MainProWidth = (int)(tableWidth * ShareMethods.furnitureScale);
        around.MainProX = (int)tableCentre.x;
        around.MainProY = (int)tableCentre.y;
        around.SubProGUIDs = around.SubProGUIDs + "," + string.Join(",", chairs);
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        CHous3D_UndoAndRedo.isRecordHave3D = true;
    }
    public void DeleteBiLiChiWall() { }
    public void DeleteOverlapWall(GameObject wallGObj) { }
    public void MovePointBegin(GameObject pointGObj) { }
    public void MovePoint(GameObject pointGObj, bool isEnd, bool isRefresh3D, bool isCheckOverlap) { }
    public void MoveWallBegin(GameObject wallGObj) { }
    public void MoveWallEnd(GameObject wallGObj) { }
    public void MoveWall_Athena(GameObject wallGObj, Vector2 begin, Vector2 end, bool isMoving) { }
    public void MoveWall_New(GameObject wallGObj, Vector3 distance) { }
    public void MyDragBegin(int fingerNum, Vector2 position) { }
    public void MyDragMove(int fingerNum, Vector2 position, Vector2 deltaMove) { }
    public void MyDragEnd(int fingerNum, Vector2 position) { }
    public void ReloadWallMarkingLine() { }
    public IEnumerator SetAll2DFloorTexture() { yield break; }
    public IEnumerator SetAllCeilAndFloorTexture() { yield break; }
    public IEnumerator SetAllWallTexture(List<RoomWallDto> walls) { yield break; }
    public void SetRoomLocation(string jsonstr) { }
    public void SetSingleFurnitureSize(string sizeText, GameObject productGObj, bool isShow) { }
    /// <summary>
    /// The chair panel opens for the chosen table: its length and width (mm) go to the host
    /// (fnCurrentAroundDataToiOS → PutTheChairPanel.Dto), which fits the chairs to them.
    /// </summary>
    public void TapCurrentAroundData()
    {
        GameObject chosen = ShareMethods.is3D ? CHouse3D.cHouse3D.currentChooseProduct : currentChooseProduct;
        RoomProductDto table = chosen != null ? ShareMethods.GetProductDataByGUID(chosen.name.Split('_')[0]) : null;
        if (table == null || string.IsNullOrEmpty(table.realSize))
        {
            return;
        }
        string[] size = table.realSize.Split('_');
        AroundData data = new AroundData
        {
            MainProLength = (int)shareMathD.StringToFloat(size[0]),
            MainProWidth = size.Length > 1 ? (int)shareMathD.StringToFloat(size[1]) : 0,
        };
        CUserInterface.fnCurrentAroundDataToiOS(JsonConvert.SerializeObject(data));
    }
    public void WallWithJudgementRightAngle(GameObject gObj) { }
    public IEnumerator addHouseLayoutProductIDToList() { yield break; }
    public void createCurrentRoomBoDaXian(RoomDto room) { }
    public void createHouselayoutSolutionByScanningSolutionJson(string json) { }

    /// <summary>
    /// A double tap on a placed product in 2D (or its pick in MultipleFurniturePanel): it becomes
    /// the chosen product (currentChooseProduct, which the 2D edit commands act on) and its click
    /// panel is asked for as the 3D double tap does (CHouse3D.myTapTwoAction): a DoubleClickProduct
    /// with the plan's GUID, a copy of the product's record, the group it is in (isGroup 1 and the
    /// group's margin, flip, chair-array message and favourite) or its surround type, and the room height.
    /// An object that is no product does nothing.
    /// </summary>
    public void doubleTapFurniture(GameObject productGObj, bool isFromTap = false)
    {
        if (productGObj == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        RoomProductDto product = ShareMethods.GetProductDataByGUID(productGObj.name.Split('_')[0]);
        if (product == null || product.DeleteStatus == 1)
        {
            return;
        }
        currentChooseProduct = productGObj;
        HouseGroupProduct group = null;
        HouseGroupProduct topGroup = null;
        GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out group, out topGroup);
        DoubleClickProduct click = new DoubleClickProduct();
        click.HouseLayoutSolutionGuid = ShareMethods.currentProgramData.gUID;
        click.RoomProduct = product.Clone();
        click.isGroup = 0;
        double radian = 0;
        if (ShareMethods.shareMethods.isproAroundProdut(product))
        {
            click.Type = 1;
        }
        else if (ShareMethods.shareMethods.isAroundProductByData(product, out radian))
        {
            click.AroundRadian = radian;
            click.Type = 2;
        }
        else
        {
            click.Type = 0;
        }
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(product.RoomDtoGuid);
        click.roomHeight = ShareMethods.returnRoomHeight(room) * ShareMethods.exceptNum * ShareMethods.currentProgramData.Scale;
        if (topGroup != null)
        {
            click.GroupMarginFloor = topGroup.marginFloor * 10;
            click.FlipStatus = topGroup.FlipStatus;
            click.ChairArraymsg = topGroup.ChairArraymsg;
            click.isGroup = 1;
            if (!string.IsNullOrEmpty(topGroup.FavoriteGroupGUID))
            {
                click.FavoriteGroupGUID = topGroup.FavoriteGroupGUID;
                click.isFavoriteGroup = "1";
            }
            else
            {
                click.isFavoriteGroup = "0";
            }
            // the group's 2D node position goes with its GUID for a later copy
            GameObject node = GroupController.Instance.getGroupNodeObjIn2D(topGroup.GUID);
            ChangeProduct.Instance.setLastCopyGUIDAndV2(topGroup.GUID, node != null ? new Vector2(node.transform.localPosition.x, node.transform.localPosition.y) : Vector2.zero);
        }
        CSencesController.Instance.fnUserChickEvent2D(JsonConvert.SerializeObject(click));
    }
    public void facsimileChooseProportion(string strMessage) { }
    public IEnumerator facsimileImageFilePath2(string path, bool isFromHost = false) { yield break; }
    public void onDoubleTapAndLongPressActive(Vector2 position, bool isLongPress, GameObject hitGObj = null) { }
    public IEnumerator readScanningDataByDto(ScanningDtoV2 scanningData, string imagePath, string jsonPath) { yield break; }
    public void setCurCheckPointOverlapRelationPoints() { }
}
