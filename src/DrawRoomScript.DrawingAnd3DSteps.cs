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
            currentChooseFloor = floor;     // the Delete key asks to delete the picked room (ShortCutKeys)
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

    /// <summary>Shows the size labels of the plan's products (SetSingleFurnitureSize).</summary>
    public void ShowLengthRulers()
    {
        IsLengthShow = true;
        SetAllFurnitureSize();
    }

    /// <summary>Hides the size labels of the plan's products.</summary>
    public void HideLengthRulers()
    {
        IsLengthShow = false;
        SetAllFurnitureSize();
    }

    void SetAllFurnitureSize()
    {
        if (ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (RoomProductDto product in ShareMethods.currentProgramData.RoomProductDtoList)
        {
            if (product != null && product.DeleteStatus != 1)
            {
                GameObject obj = ShareMethods.GetProductGObj(product.gUID);
                if (obj != null)
                {
                    SetSingleFurnitureSize(null, obj, IsLengthShow);
                }
            }
        }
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

    /// <summary>Shows every 2D floor's name with its area ("NameAndAreaLabel") or its name alone ("NameLabel").</summary>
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
                Transform floor = root.transform.GetChild(i);
                if (floor.Find("NameAndAreaLabel") != null)
                {
                    floor.Find("NameLabel").gameObject.SetActive(!isShow);
                    floor.Find("NameAndAreaLabel").gameObject.SetActive(isShow);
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
                        // the floor's name labels at once, as the room-type change writes them (fnSetPanoramRoomTypeToU3D)
                        GameObject floor = ShareMethods.GetFloorGObj(room.gUID);
                        if (floor != null)
                        {
                            floor.transform.Find("NameLabel").GetComponent<UILabel>().text = room.name;
                            floor.transform.Find("NameAndAreaLabel").GetComponent<UILabel>().text = room.name + " \r\n" + floor.transform.Find("AreaLabel").GetComponent<UILabel>().text;
                        }
                    }
                    room.roomStyleID = p.roomStyleID;
                    CHouse2D_UndoAndRedo.isRecordHave2D = true;
                }
                break;
            case "delete_Room":
                DeleteRoom(ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID));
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

    /// <summary>
    /// Deletes a room (the room panel's delete, the Delete key): its walls that no other live room
    /// has, and the points that no wall then holds, leave the drawing walls and points, which are
    /// written into the plan as a drawing edit writes them (DrawHouseImage.FinishDrawEdit); the room
    /// and its products get DeleteStatus 1, its 2D floor and its 3D floor and ceiling go, and one
    /// DeleteRoom step keeps the walls as they were and the deleted products
    /// (CHouse2D_UndoAndRedo.UndoOrRedoDeleteRoom brings both back).
    /// </summary>
    private void DeleteRoom(RoomDto room)
    {
        if (room == null)
        {
            return;
        }
        UnselectedRoom();
        DrawHouseV2SenseController sense = DrawHouseV2SenseController.Instance;
        string athenaBegin = sense.AthenaJsonStr;
        List<RoomDto> others = ShareMethods.currentProgramData.RoomList.Where(r => r != null && r.DeleteStatus != 1 && r != room).ToList();
        sense.athenaHouseLayoutSolution.Walls.RemoveAll(w => w != null && room.WallGUIDList.Contains(w.GUID) && !others.Any(r => r.WallGUIDList.Contains(w.GUID)));
        sense.athenaHouseLayoutSolution.Points.RemoveAll(a => a != null && room.PointGUIDList.Contains(a.GUID) && a.getRelationWalls().Count == 0);
        room.DeleteStatus = 1;
        List<RoomProductDto> delProducts = ShareMethods.currentProgramData.RoomProductDtoList.Where(pro => pro != null && pro.DeleteStatus != 1 && pro.RoomDtoGuid == room.gUID).ToList();
        foreach (RoomProductDto pro in delProducts)
        {
            pro.DeleteStatus = 1;
            foreach (GameObject obj in new[] { ShareMethods.GetProductGObj(pro.gUID), ShareMethods.GetProduct3DGObj(pro.gUID) })
            {
                if (obj != null)
                {
                    obj.SetActive(false);
                }
            }
        }
        GameObject ceil3D;
        GameObject floor3D;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil3D, out floor3D);
        CHouse3D.all3DFloorParent.Remove(floor3D);
        CHouse3D.all3DCeilingParent.Remove(ceil3D);
        foreach (GameObject obj in new[] { floor3D, ceil3D })
        {
            if (obj != null)
            {
                Destroy(obj);
            }
        }
        sense.CreateRoomDtoByAthenaRoom(true);
        sense.DeleteObj();
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        ReloadWallMarkingLine();
        currentChooseRoom = null;
        currentChooseFloor = null;
        ShareMethods.currentClickRoomGUID = "";
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.DeleteRoom, null, null, room, null, null, null, null, null, null, null, null, delProducts,
            null, null, null, null, null, null, null, null, null, null, athenaBegin);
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
        // the wall and the walls it meets are drawn at the new thickness
        RoomPointDto begin;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
        if (begin != null && end != null && DrawHouseImage.current != null)
        {
            RedrawAroundPoints(new List<RoomPointDto> { begin, end });
        }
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
    /// (ShareMethods.is3D), the 3D house is built from the plan (Go3D), the 3D camera takes over
    /// from the 2D one, aimed at the middle of the plan, and the host is told that the 3D view is
    /// up (fnUserClickMapGoto3D → TopOpratePanel.goto3DReloadView).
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
        // the plan's pinch (the wheel) gives way to the 3D camera's
        GetComponent<PinchRecognizer>().enabled = false;
        // with no room tapped, the 3D view (its renders) takes the last room, as setCur2DDisplayScale leaves it
        if (ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID) == null)
        {
            RoomDto lastRoom = ShareMethods.currentProgramData.RoomList.LastOrDefault(r => r != null && r.DeleteStatus != 1);
            if (lastRoom != null)
            {
                ShareMethods.currentClickRoomGUID = lastRoom.gUID;
            }
        }
        Go3D(isCreate2DReallayout: false);
        if (GlobalObject.camera2D != null)
        {
            GlobalObject.camera2D.enabled = false;     // the plan lies in the 2D camera (DrawRoomScript.SlidersetCur2DDisplayScaleEnd): its object stays active
        }
        if (GlobalObject.camera3D != null)
        {
            GlobalObject.camera3D.gameObject.SetActive(true);
        }
        if (cHouse3D_Set3DCam != null)
        {
            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, (float)ShareMethods.currentProgramData.houseHeight * 1000f);
        }
        CSencesController.Instance.fnUserClickMapGoto3D();
    }

    /// <summary>Back from 3D to the 2D plan (CSencesController.fnReturn3Dto2D): the scene counts as 2D again.</summary>
    public void From3DHomeTo2D()
    {
        ShareMethods.is3D = false;
        GetComponent<PinchRecognizer>().enabled = true;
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

    // ----------------------------------------------------------------------------------------
    // Moving points and walls in 2D (DragPoingOrWall, the arrow-key fine tuning of ChangeProduct)
    // ----------------------------------------------------------------------------------------

    /// <summary>The points joined by a wall to the point being dragged (setCurCheckPointOverlapRelationPoints).</summary>
    List<RoomPointDto> movePointRelationPoints = new List<RoomPointDto>();

    /// <summary>
    /// Before a point is dragged: the points lying on it (as a drawn rectangle leaves two corners
    /// on one place) go into rightAnglePoints, so the drag's overlap check does not hold the point
    /// on them. A wall leaves the list empty.
    /// </summary>
    public void WallWithJudgementRightAngle(GameObject gObj)
    {
        rightAnglePoints.Clear();
        RoomPointDto point = gObj != null ? ShareMethods.GetPointDataByGUID(gObj.name) : null;
        if (point == null)
        {
            return;
        }
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p != null && p != point && p.DeleteStatus != 1
                && Vector2.Distance(p.MyV2(), point.MyV2()) < PlatformDefaultValue.overlapDifference)
            {
                rightAnglePoints.Add(p);
            }
        }
    }

    /// <summary>A point's drag begins: it becomes the chosen point.</summary>
    public void MovePointBegin(GameObject pointGObj)
    {
        currentChoosePoint = pointGObj;
        movePointRelationPoints.Clear();
    }

    /// <summary>The points joined by a wall to the chosen point, which the drag lines it up with.</summary>
    public void setCurCheckPointOverlapRelationPoints()
    {
        movePointRelationPoints.Clear();
        RoomPointDto point = currentChoosePoint != null ? ShareMethods.GetPointDataByGUID(currentChoosePoint.name) : null;
        if (point != null)
        {
            ShareMethods.GetDragPointObtainOtherPoint(point, out movePointRelationPoints);
        }
    }

    /// <summary>
    /// The dragged point's data follows its object (within overlapDifference of the line through a
    /// joined point it snaps onto it, so its walls stay square); its walls and their rooms' floors
    /// are redrawn. isEnd (a nudge, dropped at once): the point's drop position is marked, which the
    /// drag's end writes into the wall model after keeping the model for undo.
    /// </summary>
    public void MovePoint(GameObject pointGObj, bool isEnd, bool isRefresh3D, bool isCheckOverlap)
    {
        RoomPointDto point = pointGObj != null ? ShareMethods.GetPointDataByGUID(pointGObj.name) : null;
        if (point == null)
        {
            return;
        }
        Vector3 at = pointGObj.transform.localPosition;
        foreach (RoomPointDto other in movePointRelationPoints)
        {
            if (other == null || other.DeleteStatus == 1)
            {
                continue;
            }
            if (Mathf.Abs(at.x - (float)other.x) < PlatformDefaultValue.overlapDifference)
            {
                at.x = (float)other.x;
            }
            if (Mathf.Abs(at.y - (float)other.y) < PlatformDefaultValue.overlapDifference)
            {
                at.y = (float)other.y;
            }
        }
        pointGObj.transform.localPosition = at;
        point.x = at.x;
        point.y = at.y;
        if (isEnd && DragPoingOrWall.current != null)
        {
            DragPoingOrWall.current.athena2DPointEdit.MarkDragV3(at.x, at.y);
        }
        RedrawAroundPoints(new List<RoomPointDto> { point });
    }

    /// <summary>The ends of the wall that MoveWall_New moves, as they were when its move began.</summary>
    Vector2 moveWallBeginStart, moveWallBeginEnd;

    /// <summary>A wall's move begins (arrow fine tuning, drag): its ends are kept and it is the chosen wall.</summary>
    public void MoveWallBegin(GameObject wallGObj)
    {
        RoomWallDto wall = wallGObj != null ? ShareMethods.GetWallDataByGUID(wallGObj.name) : null;
        if (wall == null)
        {
            return;
        }
        currentChooseWall = wallGObj;
        moveWallBeginStart = wall.MyBPV2();
        moveWallBeginEnd = wall.MyEPV2();
    }

    /// <summary>
    /// Moves the wall by distance (plan units) from where its move began, parallel to itself, its
    /// ends sliding along the walls they meet (DragPoingOrWall's wall drag does the same).
    /// </summary>
    public void MoveWall_New(GameObject wallGObj, Vector3 distance)
    {
        if (wallGObj == null || DragPoingOrWall.current == null)
        {
            return;
        }
        Athena2DFingerScript finger = DragPoingOrWall.current.athena2DFingerScript;
        finger.MarkCurrentWall(wallGObj);
        Vector2 through = (moveWallBeginStart + moveWallBeginEnd) / 2f + new Vector2(distance.x, distance.y);
        Vector2 begin;
        Vector2 end;
        finger.Intersect(through.x, through.y, out begin, out end);
        MoveWall_Athena(wallGObj, begin, end, false);
        finger.EndDragWall(true);
    }

    /// <summary>
    /// The wall's ends go to begin and end (plan units): its points (shared with the walls it meets,
    /// which so follow it), the walls' objects and the floors of the rooms on those points, which
    /// follow the walls. The wall model takes the ends when the drag ends (Athena2DFingerScript.EndDragWall),
    /// after DragPoingOrWall keeps the model as it was for undo. isMoving: a drag still under way.
    /// </summary>
    public void MoveWall_Athena(GameObject wallGObj, Vector2 begin, Vector2 end, bool isMoving)
    {
        RoomWallDto wall = wallGObj != null ? ShareMethods.GetWallDataByGUID(wallGObj.name) : null;
        RoomPointDto beginPoint;
        RoomPointDto endPoint;
        ShareMethods.GetWallBeginAndEndPoint(wall, out beginPoint, out endPoint);
        if (beginPoint == null || endPoint == null)
        {
            return;
        }
        beginPoint.x = begin.x;
        beginPoint.y = begin.y;
        endPoint.x = end.x;
        endPoint.y = end.y;
        foreach (RoomPointDto p in new[] { beginPoint, endPoint })
        {
            GameObject pointObj = ShareMethods.GetPointGObj(p);
            if (pointObj != null)
            {
                pointObj.transform.localPosition = new Vector3((float)p.x, (float)p.y, pointObj.transform.localPosition.z);
            }
        }
        RedrawAroundPoints(new List<RoomPointDto> { beginPoint, endPoint });
    }

    /// <summary>
    /// A wall's move (arrow fine tuning) ends: the walls and points are redrawn from the plan, the
    /// doors and windows follow their walls, the wall stays chosen and its dimensions are redrawn.
    /// </summary>
    public void MoveWallEnd(GameObject wallGObj)
    {
        DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            ShareMethods.RefreshDoorAndWinLocationTo2D(wall, null, null, null);
        }
        DrawHouseImage.current.ReloadAllPointGObj(true);
        StartCoroutine(SetAll2DFloorTexture());
        if (wallGObj != null)
        {
            currentChooseWall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(wallGObj.name));
        }
        ReloadWallMarkingLine();
    }

    /// <summary>
    /// After a wall moved: a live wall now lying on another live wall (both ends on the other's
    /// line, within overlapDifference) is the same wall twice; the shorter one is deleted with its
    /// object, and the walls are redrawn.
    /// </summary>
    public void DeleteOverlapWall(GameObject wallGObj)
    {
        List<RoomWallDto> walls = ShareMethods.currentProgramData.WallList.Where(w => w != null && w.DeleteStatus != 1).ToList();
        bool deleted = false;
        foreach (RoomWallDto a in walls)
        {
            foreach (RoomWallDto b in walls)
            {
                if (a == b || a.DeleteStatus == 1 || b.DeleteStatus == 1 || a.WallLength() > b.WallLength())
                {
                    continue;
                }
                if (DistanceToSegment(a.MyBPV2(), b.MyBPV2(), b.MyEPV2()) < PlatformDefaultValue.overlapDifference
                    && DistanceToSegment(a.MyEPV2(), b.MyBPV2(), b.MyEPV2()) < PlatformDefaultValue.overlapDifference)
                {
                    a.DeleteStatus = 1;
                    deleted = true;
                }
            }
        }
        if (deleted)
        {
            DrawHouseImage.current.ReloadAllWall(true, true, ShareMethods.currentProgramData.WallList, false);
        }
    }

    static float DistanceToSegment(Vector2 p, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        float t = ab.sqrMagnitude < 0.0001f ? 0f : Mathf.Clamp01(Vector2.Dot(p - a, ab) / ab.sqrMagnitude);
        return Vector2.Distance(p, a + ab * t);
    }

    /// <summary>Redraws the walls through the points and the floors of the rooms holding them.</summary>
    void RedrawAroundPoints(List<RoomPointDto> points)
    {
        List<RoomWallDto> walls = new List<RoomWallDto>();
        foreach (RoomPointDto p in points)
        {
            foreach (RoomWallDto w in ShareMethods.GetPointAllRelationWalls(p))
            {
                if (!walls.Contains(w))
                {
                    walls.Add(w);
                }
            }
        }
        DrawHouseImage.current.ReloadAllWall(false, false, walls, true);
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList)
        {
            if (room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            if (points.Any(p => room.PointGUIDList.Contains(p.gUID)) || walls.Any(w => room.WallGUIDList.Contains(w.gUID)))
            {
                DrawHouseImage.current.CreateFloorGObj(room);
            }
        }
    }

    // Steps whose work the sources do not show: least bodies
    // ----------------------------------------------------------------------------------------

    public IEnumerator AccurateDrawGo3DByAsynchronous(GaiaDrawingEnginee.GaiaRoom gaiaRoom, bool isCreate3D, bool isAsynchronous) { yield break; }
    /// <summary>
    /// Builds the 3D house of a version-1 plan, or of one room (room given: after an AI sample
    /// room is dropped), a room a frame: the walls with the holes of their doors, windows and
    /// openings (CHouse3D.CreateWinAndDoorWallMesh, named by wall GUID in all3DWallParent), each
    /// room's floor and ceiling ("&lt;room&gt;_3DFloor" / "&lt;room&gt;_3DCeil", with colliders for
    /// the taps, in all3DFloorParent / all3DCeilingParent) and border lines, the doors, windows and openings
    /// (CreateDoorWinHole3D), the design's own pictures on walls, floors and ceilings
    /// (CHouse3D_DragObject.CreateCustomImageTo3D), the products from their 2D data (CreateProduct3D) and the plan's
    /// finishes on walls, floors and ceilings (SetAllWallTexture, SetAllCeilAndFloorTexture) and the walls'
    /// waist lines (RefulshYaoXian, as AIRoomManager's room build makes them); what a
    /// former build left (until Back2D clears it) is remade in place. isCreate3D false makes nothing.
    /// </summary>
    public IEnumerator Go3DByAsynchronous(bool isCreate3D, RoomDto room)
    {
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (!isCreate3D || plan == null || CHouse3D.cHouse3D == null)
        {
            yield break;
        }
        List<RoomDto> rooms = plan.RoomList.Where(r => r != null && r.DeleteStatus != 1 && (room == null || r.gUID == room.gUID)).ToList();
        List<RoomWallDto> walls = plan.WallList.Where(w => w != null && w.DeleteStatus != 1
            && (room == null || room.WallGUIDList.Contains(w.gUID))).ToList();
        // objects of a former design scene (left in 3D) are gone; the lists outlive the scene
        CHouse3D.all3DWallParent.RemoveAll(g => g == null);
        CHouse3D.all3DFloorParent.RemoveAll(g => g == null);
        CHouse3D.all3DCeilingParent.RemoveAll(g => g == null);
        CHouse3D.FurnitureInfoList.RemoveAll(f => f == null);
        foreach (RoomWallDto wall in walls)
        {
            CHouse3D.cHouse3D.CreateWinAndDoorWallMesh(wall);
            CHouse3D.cHouse3D.CreateTiJiaoXianAndDingXianByData(wall, ShareMethods.GetWall3DGObj(wall));
            foreach (RoomWallDoorDto door in wall.WallDoorList.Where(d => d != null && d.DeleteStatus != 1))
            {
                CreateDoorWinHole3D(wall, door.gUID, 1, door.doorProductID);
            }
            foreach (RoomWallWindowDto window in wall.WallWindowList.Where(d => d != null && d.DeleteStatus != 1))
            {
                CreateDoorWinHole3D(wall, window.gUID, 2, window.doorProductID);
            }
            foreach (RoomWallHoleDto hole in wall.WallHoleList.Where(d => d != null && d.DeleteStatus != 1))
            {
                CreateDoorWinHole3D(wall, hole.gUID, 3, hole.doorProductID);
            }
            foreach (HouseUsedCustomImage image in plan.HouseUsedCustomImage.Where(i => i != null && i.WallGUID == wall.gUID))
            {
                yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(image, true, false);
            }
        }
        foreach (RoomDto r in rooms)
        {
            CreateRoomFloorAndCeil3D(r);
            createCurrentRoomBoDaXian(r);
            foreach (HouseUsedCustomImage image in plan.HouseUsedCustomImage.Where(i => i != null && i.WallGUID != null && i.WallGUID.Contains(r.gUID)))
            {
                yield return CHouse3D_DragObject.current.CreateCustomImageTo3D(image, true, false);
            }
            foreach (RoomProductDto product in plan.RoomProductDtoList.Where(p => p != null && p.DeleteStatus != 1 && p.RoomDtoGuid == r.gUID))
            {
                CreateProduct3D(product);
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateTiJiaoXianAndDingXianByRoomProDto(product, ShareMethods.GetProduct3DGObj(product.gUID));   // a column's lines
                DownloadAndCreateAssect.downloadAndCreateAssect.CreateYaoXianGObjToZhuZi(product);
            }
            yield return null;
        }
        yield return SetAllWallTexture(walls);
        yield return SetAllCeilAndFloorTexture();
        foreach (RoomWallDto wall in walls)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(wall, true);
        }
        if (room == null)
        {
            // products in no room
            foreach (RoomProductDto product in plan.RoomProductDtoList.Where(p => p != null && p.DeleteStatus != 1 && string.IsNullOrEmpty(p.RoomDtoGuid)))
            {
                CreateProduct3D(product);
            }
            go3DCoroutine = null;
        }
        // Update closes the loading view once the products' downloads have ended
        beginLoad = true;
    }

    /// <summary>
    /// The 3D house from the current plan (entering 3D, or the guide's start): the build runs as
    /// a coroutine (Go3DByAsynchronous for the whole house), which stopGo3DCoroutine can stop.
    /// A version-2 (precise drawing) plan is built by its own engine and not here.
    /// </summary>
    public void Go3D(bool isCreate2DReallayout)
    {
        if (ShareMethods.currentProgramData == null || ShareMethods.currentProgramData.ProviderVersion != 1)
        {
            return;
        }
        stopGo3DCoroutine();
        go3DCoroutine = StartCoroutine(Go3DByAsynchronous(true, null));
    }

    /// <summary>
    /// A door (type 1), window (2) or opening (3) in 3D: "&lt;GUID&gt;_3D" on its wall's 3D object,
    /// tagged Furniture, with its FurnitureInfo3D (the product read from the design's product
    /// data) and a box collider of its size, placed in the wall by Set3DDoorWinHoleTransform.
    /// The maker's models are not decoded, so the box is its placeholder.
    /// </summary>
    public GameObject CreateDoorWinHole3D(RoomWallDto wall, string guid, int type, string productID)
    {
        Products product = string.IsNullOrEmpty(productID) || productID == "0" ? null : CSencesController.Instance.fnGetProducts(productID);
        GameObject obj = wall == null ? null : DownloadAndCreateAssect.downloadAndCreateAssect.DoorWinHoleObjIn3D(wall.gUID, guid, type, product);
        if (obj == null)
        {
            return null;
        }
        RoomPointDto start;
        RoomPointDto end;
        ShareMethods.GetWallBeginAndEndPoint(wall, out start, out end);
        if (type == 1)
        {
            Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, ShareMethods.GetDoorDataByGUID(guid), type, start, end, product);
        }
        else if (type == 2)
        {
            Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, ShareMethods.GetWindowDataByGUID(guid), type, start, end, product);
        }
        else
        {
            Create3DDoorWinHoleGobj.Set3DDoorWinHoleTransform(obj, ShareMethods.GetHoleDataByGUID(guid), type, start, end, product);
        }
        return obj;
    }

    /// <summary>
    /// A room's floor and ceiling: its outline (the room's points in order, plan units over
    /// ShareMethods.exceptNum, plan y as 3D z) as a flat mesh on the floor and at the room's
    /// height, each with its mesh collider, tagged Floor / Celling, with the default floor and
    /// wall materials; an existing one is remade.
    /// </summary>
    private void CreateRoomFloorAndCeil3D(RoomDto room)
    {
        List<Vector2> outline = new List<Vector2>();
        foreach (string pointGUID in room.PointGUIDList)
        {
            RoomPointDto p = ShareMethods.GetPointDataByGUID(pointGUID);
            if (p != null && p.DeleteStatus != 1)
            {
                outline.Add(new Vector2((float)p.x / ShareMethods.exceptNum, (float)p.y / ShareMethods.exceptNum));
            }
        }
        if (outline.Count < 3)
        {
            return;
        }
        int[] tris = shareMathD.TriangulatePolygon(outline.ToArray());
        float height = ShareMethods.returnRoomHeight(room);
        GameObject floor3D;
        GameObject ceil3D;
        ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil3D, out floor3D);
        floor3D = FlatMesh3D(floor3D, room.gUID + "_3DFloor", "Floor", outline, tris, 0f, false, GlobalObject.defFloorColorMat);
        ceil3D = FlatMesh3D(ceil3D, room.gUID + "_3DCeil", "Celling", outline, tris, height, true, GlobalObject.defWallColorMat);
        // The taps read a Floor object's name as its room: the floor is tapped on a part of its
        // own named by the room's GUID (its collider), the mesh keeps "<room>_3DFloor".
        floor3D.tag = "Untagged";
        floor3D.GetComponent<MeshCollider>().enabled = false;
        Transform floorTap = floor3D.transform.Find(room.gUID);
        if (floorTap == null)
        {
            floorTap = new GameObject(room.gUID, typeof(MeshCollider)).transform;
        }
        floorTap.SetParent(floor3D.transform, false);
        floorTap.tag = "Floor";
        floorTap.GetComponent<MeshCollider>().sharedMesh = floor3D.GetComponent<MeshFilter>().mesh;
        if (!CHouse3D.all3DFloorParent.Contains(floor3D))
        {
            CHouse3D.all3DFloorParent.Add(floor3D);
        }
        if (!CHouse3D.all3DCeilingParent.Contains(ceil3D))
        {
            CHouse3D.all3DCeilingParent.Add(ceil3D);
        }
    }

    private GameObject FlatMesh3D(GameObject obj, string name, string tag, List<Vector2> outline, int[] tris, float y, bool facingDown, Material mat)
    {
        if (obj == null)
        {
            obj = new GameObject(name, typeof(MeshFilter), typeof(MeshRenderer), typeof(MeshCollider));
            obj.transform.SetParent(CHouse3D.cHouse3D.transform, false);
        }
        obj.tag = tag;
        Mesh mesh = new Mesh();
        mesh.name = name;
        mesh.vertices = outline.Select(v => new Vector3(v.x, y, v.y)).ToArray();
        int[] t = (int[])tris.Clone();
        // tris run as the outline, and clockwise (x right, z up) faces up: the floor up, the ceiling down
        if (facingDown == shareMathD.JudgeClockwise(outline))
        {
            for (int i = 0; i + 2 < t.Length; i += 3)
            {
                int k = t[i + 1];
                t[i + 1] = t[i + 2];
                t[i + 2] = k;
            }
        }
        mesh.triangles = t;
        mesh.uv = outline.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        obj.GetComponent<MeshFilter>().mesh = mesh;
        obj.GetComponent<MeshCollider>().sharedMesh = mesh;
        if (mat != null)
        {
            obj.GetComponent<Renderer>().material = mat;
        }
        return obj;
    }

    /// <summary>
    /// A product in 3D from its 2D data, when no 3D object of it was made (its model is not
    /// decoded here): "&lt;GUID&gt;_3D" under the furniture panel, tagged Furniture, a box of its
    /// real size (length_width_height in mm) at its coordinate, height above the floor and
    /// angle, with its FurnitureInfo3D and an empty model place, so it can be tapped and edited
    /// in 3D and the render request lists it. A plaster is made as a dropped one is
    /// (DragEndCreateLoadingBox.CreateGuiZaoNi3D: its mesh over its wall, wearing its texture), a
    /// floor pattern piece as its load makes it (DownloadAndCreateAssect.createPinHuaGobjIn3D: its
    /// flat mesh from its template, wearing its texture).
    /// </summary>
    public void CreateProduct3D(RoomProductDto product)
    {
        if (ShareMethods.GetProduct3DGObj(product.gUID) != null || string.IsNullOrEmpty(product.productID))
        {
            return;
        }
        // a member of a group: its group's 3D node is made, as a loaded member's makes it
        // (CreateProductGobj), which a 3D nudge of the group moves; the member stays beside it,
        // its coordinate being the plan's, not the node's
        HouseGroupProduct group;
        HouseGroupProduct topGroup;
        GroupController.Instance.GetProductInGroupAndLevel1Group(product.gUID, out group, out topGroup);
        GroupController.Instance.addGroupParentNodeIn3D(topGroup);
        Products proDto = CSencesController.Instance.fnGetProducts(product.productID);
        if (proDto != null && (proDto.proSort == ProduceSortList.defaultGuiZaoNiChanPin || proDto.proSort == ProduceSortList.defaultGuiZaoNiSuCai))
        {
            DragEndCreateLoadingBox.CreateGuiZaoNi3D(proDto, product, ShareMethods.GetWallDataByGUID(product.wallGUID));
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(product.gUID);
            return;
        }
        if (proDto != null && proDto.proSort == ProduceSortList.defaultPinHua)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.createPinHuaGobjIn3D(product, proDto);
            DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(product.gUID);
            return;
        }
        string[] pos = string.IsNullOrEmpty(product.coordinate) ? new string[0] : product.coordinate.Split('_');
        string[] size = string.IsNullOrEmpty(product.realSize) ? new string[0] : product.realSize.Split('_');
        float x = pos.Length > 0 ? shareMathD.StringToFloat(pos[0]) : 0f;
        float z = pos.Length > 1 ? shareMathD.StringToFloat(pos[1]) : 0f;
        float length = size.Length > 0 ? shareMathD.StringToFloat(size[0]) : 0f;
        float width = size.Length > 1 ? shareMathD.StringToFloat(size[1]) : 0f;
        float height = size.Length > 2 ? shareMathD.StringToFloat(size[2]) : 0f;
        float mmTo3D = 1f / ShareMethods.furnitureScale / ShareMethods.exceptNum;

        GameObject obj = new GameObject(product.gUID + "_3D");
        if (GlobalObject.furniturePanel != null)
        {
            obj.transform.SetParent(GlobalObject.furniturePanel.transform, false);
        }
        obj.tag = "Furniture";
        obj.transform.localPosition = new Vector3(x / ShareMethods.exceptNum, (float)product.marginFloor / ShareMethods.exceptNum, z / ShareMethods.exceptNum);
        // The model's place (child 0), as the loading leaves a loaded model (CreateProductGobj,
        // Set3DGObjPointAndRotation): a product standing free turns and scales its model, real
        // size over original size; one on a wall or column, or a ceiling piece, turns as a whole.
        GameObject model = new GameObject(product.gUID + "_model");
        model.transform.SetParent(obj.transform, false);
        float turn = 0f;
        Vector3 scale = Vector3.one;
        string[] original = string.IsNullOrEmpty(product.originalSize) ? new string[0] : product.originalSize.Split('_');
        if (original.Length > 2 && shareMathD.StringToFloat(original[0]) != 0 && shareMathD.StringToFloat(original[1]) != 0)
        {
            float originalHeight = shareMathD.StringToFloat(original[2]);
            scale = new Vector3(length / shareMathD.StringToFloat(original[0]), originalHeight != 0 ? height / originalHeight : 1f, width / shareMathD.StringToFloat(original[1]));
        }
        if ((product.wallGUID == null || product.wallGUID.Length <= 5) && (product.onZhuZiGUID == null || product.onZhuZiGUID.Length <= 5)
            && product.categoryID != 7333 && product.categoryID != 22300)
        {
            model.transform.localEulerAngles = new Vector3(0f, -(float)product.angle + 180f, 0f);
            model.transform.localScale = scale;
            turn = (float)product.angle * Mathf.Deg2Rad;
        }
        else
        {
            obj.transform.localEulerAngles = new Vector3(0f, -(float)product.angle, 0f);
            if (scale.x > 0 && scale.y > 0 && scale.z > 0)
            {
                // scaled as a whole, its contents of the original size (later size changes set this scale)
                obj.transform.localScale = scale;
            }
        }
        BoxCollider box = obj.AddComponent<BoxCollider>();
        // the box round the turned footprint
        float boxLength = Mathf.Max(length, 1f), boxWidth = Mathf.Max(width, 1f);
        Vector3 rootScale = obj.transform.localScale;
        box.size = new Vector3((Mathf.Abs(boxLength * Mathf.Cos(turn)) + Mathf.Abs(boxWidth * Mathf.Sin(turn))) * mmTo3D / rootScale.x, Mathf.Max(height, 1f) * mmTo3D / rootScale.y,
            (Mathf.Abs(boxLength * Mathf.Sin(turn)) + Mathf.Abs(boxWidth * Mathf.Cos(turn))) * mmTo3D / rootScale.z);
        box.center = new Vector3(0f, box.size.y / 2f, 0f);
        FurnitureInfo3D info = obj.AddComponent<FurnitureInfo3D>();
        info.myType = 0;
        info.myProGUID = product.gUID;
        info.furniture = obj;
        info.dtoParms = proDto;
        if (proDto != null)
        {
            info.myProSort = proDto.proSort;
        }
        if (!string.IsNullOrEmpty(product.wallGUID))
        {
            info.parentWall = ShareMethods.GetWallGObj(ShareMethods.GetWallDataByGUID(product.wallGUID));
        }
        CHouse3D.FurnitureInfoList.Add(info);
        Vector3 s = model.transform.localScale;
        CreateModelXNT(model.transform, info, new Vector3(Mathf.Max(length, 1f) * mmTo3D / s.x / rootScale.x, Mathf.Max(height, 1f) * mmTo3D / s.y / rootScale.y, Mathf.Max(width, 1f) * mmTo3D / s.z / rootScale.z));
        // the 3D loading box made with its plan box (CreateProLoadingBoxIn2D) goes, as the boxes go
        // when a loaded model's object is made, so that this object is the one picked in 3D
        DownloadAndCreateAssect.downloadAndCreateAssect._3DLoadingBoxDic.Destroy(product.gUID);
    }

    /// <summary>
    /// The part a loaded model is picked by, under its model's place ("Furniture_XNT", tagged
    /// Furniture, with the product's FurnitureInfo3D: what a tap or double tap in 3D hits): a hidden
    /// box of the size given (in the place's units, standing on its origin) with a box collider for
    /// its bounds, which a later tap turns off (CHouse3D.OnTap), and a mesh collider of the same box
    /// by which the product is still picked.
    /// </summary>
    public static void CreateModelXNT(Transform place, FurnitureInfo3D info, Vector3 size)
    {
        GameObject xnt = new GameObject("Furniture_XNT", typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider), typeof(MeshCollider));
        xnt.tag = "Furniture";
        xnt.transform.SetParent(place, false);
        xnt.transform.localScale = size;
        Mesh mesh = new Mesh();
        mesh.vertices = Enumerable.Range(0, 8).Select(i => new Vector3((i & 1) - 0.5f, (i >> 1) & 1, ((i >> 2) & 1) - 0.5f)).ToArray();
        mesh.triangles = new int[] { 0, 1, 5, 0, 5, 4, 2, 6, 7, 2, 7, 3, 0, 2, 3, 0, 3, 1, 4, 5, 7, 4, 7, 6, 0, 4, 6, 0, 6, 2, 1, 3, 7, 1, 7, 5 };
        mesh.RecalculateBounds();
        xnt.GetComponent<MeshFilter>().mesh = mesh;
        xnt.GetComponent<MeshCollider>().sharedMesh = mesh;
        xnt.GetComponent<MeshRenderer>().enabled = false;
        xnt.GetComponent<BoxCollider>().center = new Vector3(0f, 0.5f, 0f);
        FurnitureInfo3D part = xnt.AddComponent<FurnitureInfo3D>();
        part.myType = info.myType;
        part.myProGUID = info.myProGUID;
        part.myProSort = info.myProSort;
        part.furniture = info.furniture;
        part.dtoParms = info.dtoParms;
        part.parentWall = info.parentWall;
    }
    public void Goto3DHomeClickDown() { }
    /// <summary>
    /// Bird's-eye view (TopOpratePanel.BirdViewBtn, RightBottomBase.birdeyeviveBtn): from the plan
    /// the scene first goes to 3D (Goto3DClickDown); the 3D camera is then aimed at the middle of
    /// the plan (CHouse3D_Set3DCameraTarget), its panning dropped, and looks straight down from
    /// the highest pitch it allows, at the distance that shows the whole plan.
    /// </summary>
    public void BirdEyeView()
    {
        if (ShareMethods.currentProgramData == null || GlobalObject.camera3D == null)
        {
            return;
        }
        if (!ShareMethods.is3D)
        {
            Goto3DClickDown();
        }
        if (cHouse3D_Set3DCam != null)
        {
            cHouse3D_Set3DCam.SetCameraTargetPosition(ShareMethods.currentProgramData.PointList, (float)ShareMethods.currentProgramData.houseHeight * 1000f);
        }
        TBOrbit orbit = GlobalObject.camera3D.GetComponent<TBOrbit>();
        if (orbit != null)
        {
            orbit.ResetPanning();
            orbit.IdealYaw = 0f;
            orbit.IdealPitch = orbit.maxPitch;
        }
    }
    /// <summary>The drawing tool's hint for the host (its help text): what the next tap or drag does.</summary>
    public void setDrawWallHelpMessage()
    {
        string key = "";
        if (isDrawRoom)
        {
            key = _lastPoint == null ? "点击开始绘制墙体" : "点击继续绘制墙体，点击起点闭合房间，右键结束";
        }
        else if (isDrawRectRoom)
        {
            key = "按住鼠标拖动绘制矩形房间，右键结束";
        }
        CSencesController.Instance.fnSetDrawWallHelpMessage(key == "" ? "" : MultilingualController.GetLocalizationStringByKey(key));
    }
    /// <summary>
    /// Gives the plan's rooms, walls, points and products new GUIDs (isFixHouseJsonAll: the design
    /// itself too), as a copy opened from the store or a template (status 3/6) needs: every
    /// reference to an old GUID in the plan (a room's point and wall lists, a wall's points, a
    /// product's room and wall, names built on a GUID such as "&lt;room&gt;_3DFloor", the drawing
    /// engine's data text) takes the new one. The data object stays the same, its contents replaced.
    /// </summary>
    public void ChangeCurDataGUID(HouseLayoutSolutionDto data, bool isFixHouseJsonAll)
    {
        if (data == null)
        {
            return;
        }
        Dictionary<string, string> newGUIDs = new Dictionary<string, string>();
        Action<string> add = guid =>
        {
            if (!string.IsNullOrEmpty(guid) && !newGUIDs.ContainsKey(guid))
            {
                newGUIDs.Add(guid, Guid.NewGuid().ToString());
            }
        };
        if (isFixHouseJsonAll)
        {
            add(data.gUID);
        }
        foreach (RoomDto room in data.RoomList.Where(r => r != null))
        {
            add(room.gUID);
        }
        foreach (RoomWallDto wall in data.WallList.Where(w => w != null))
        {
            add(wall.gUID);
        }
        foreach (RoomPointDto point in data.PointList.Where(p => p != null))
        {
            add(point.gUID);
        }
        foreach (RoomProductDto product in data.RoomProductDtoList.Where(p => p != null))
        {
            add(product.gUID);
        }
        if (newGUIDs.Count == 0)
        {
            return;
        }
        // A GUID is replaced only where it stands whole (not inside a longer GUID or word).
        string json = JsonConvert.SerializeObject(data);
        string pattern = "(?<![A-Za-z0-9-])(" + string.Join("|", newGUIDs.Keys.OrderByDescending(k => k.Length).Select(k => System.Text.RegularExpressions.Regex.Escape(k)).ToArray()) + ")(?![A-Za-z0-9-])";
        json = System.Text.RegularExpressions.Regex.Replace(json, pattern, m => newGUIDs[m.Value]);
        HouseLayoutSolutionDto changed = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(json);
        foreach (System.Reflection.FieldInfo field in typeof(HouseLayoutSolutionDto).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
        {
            field.SetValue(data, field.GetValue(changed));
        }
    }
    public void ChangeNameAndAddress(string jsonvalue) { }
    public void ChangeWallCustomImageScale() { }
    /// <summary>
    /// Snaps the drawing cursor (followMouseGObj) while walls or rooms are drawn: onto a point
    /// within the overlap distance, or as many screen pixels (isOverlapPoint, overlapPoint), else level or plumb with the
    /// last point (the guide lines DragHorLine / DragVerLine show it), else onto a wall it is
    /// near (isAdsorbsWall, adsorbsWallObj).
    /// </summary>
    public void CheckPointOverlapAndHorizontalAndVertical()
    {
        if (followMouseGObj == null || GlobalObject.points == null || ShareMethods.currentProgramData == null)
        {
            return;
        }
        Transform plan = GlobalObject.points.transform;
        Vector3 local = plan.InverseTransformPoint(followMouseGObj.transform.position);
        Vector2 v = new Vector2(local.x, local.y);
        float tolerance = PlatformDefaultValue.overlapDifference;
        if (GlobalObject.camera2D != null)
        {
            // the snap reaches at least as many screen pixels at any zoom
            Vector3 w0 = GlobalObject.camera2D.ScreenToWorldPoint(Vector3.zero);
            Vector3 w1 = GlobalObject.camera2D.ScreenToWorldPoint(new Vector3(PlatformDefaultValue.overlapDifference, 0f, 0f));
            tolerance = Mathf.Max(tolerance, Vector3.Distance(plan.InverseTransformPoint(w1), plan.InverseTransformPoint(w0)));
        }
        if (DragHorLine != null)
        {
            DragHorLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        if (DragVerLine != null)
        {
            DragVerLine.transform.localPosition = new Vector3(10000, 10000, 10000);
        }
        float best = tolerance;
        foreach (RoomPointDto p in ShareMethods.currentProgramData.PointList)
        {
            if (p == null || p.DeleteStatus == 1)
            {
                continue;
            }
            float d = Vector2.Distance(p.MyV2(), v);
            if (d <= best)
            {
                best = d;
                overlapPoint = p;
                isOverlapPoint = true;
            }
        }
        if (isOverlapPoint)
        {
            v = overlapPoint.MyV2();
        }
        else
        {
            if (_lastPoint != null && _lastPoint.DeleteStatus != 1)
            {
                if (Mathf.Abs(v.x - (float)_lastPoint.x) <= tolerance)
                {
                    v.x = (float)_lastPoint.x;
                    if (DragVerLine != null)
                    {
                        DragVerLine.transform.position = plan.TransformPoint(new Vector3(v.x, v.y, local.z));
                    }
                }
                if (Mathf.Abs(v.y - (float)_lastPoint.y) <= tolerance)
                {
                    v.y = (float)_lastPoint.y;
                    if (DragHorLine != null)
                    {
                        DragHorLine.transform.position = plan.TransformPoint(new Vector3(v.x, v.y, local.z));
                    }
                }
            }
            foreach (RoomWallDto w in ShareMethods.currentProgramData.WallList)
            {
                if (w == null || w.DeleteStatus == 1)
                {
                    continue;
                }
                Vector2 a = w.MyBPV2();
                Vector2 b = w.MyEPV2();
                if (shareMathD.GetMinDistance(a, b, v) <= tolerance)
                {
                    bool isInSegment;
                    Vector2 onWall = shareMathD.GetVerticalIntersectionPoint(a, b, v, out isInSegment);
                    if (isInSegment)
                    {
                        v = onWall;
                        isAdsorbsWall = true;
                        adsorbsWallObj = ShareMethods.GetWallGObj(w);
                        break;
                    }
                }
            }
        }
        followMouseGObj.transform.position = plan.TransformPoint(new Vector3(v.x, v.y, local.z));
    }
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
    /// <summary>Whether the plan's current drag began over the UI: its finger went down there (OnFingerDown).</summary>
    bool isDragOnUI;
    /// <summary>
    /// The plan's drag (the DragRecognizer beside the plan's tap recognizer sends OnDrag): its begin,
    /// moves and end go to the wall-line script's drag handlers, which call MyDragBegin/Move/End.
    /// As the plan's finger down, tap and double tap, it takes no drag that begins over the UI (a
    /// catalogue tile dragged onto the plan), asked where its finger went down, as the drag begins
    /// only after the pointer has moved on, maybe onto an empty spot of the catalogue or the plan.
    /// </summary>
    void OnDrag(DragGesture gesture)
    {
        if (isDragOnUI)
        {
            return;
        }
        switch (gesture.Phase)
        {
            case ContinuousGesturePhase.Started:
                WallCenterLineDrawScript.current.wallCenterOnDragBegin(gesture);
                break;
            case ContinuousGesturePhase.Updated:
                WallCenterLineDrawScript.current.wallCenterOnDragUpdate(gesture);
                break;
            case ContinuousGesturePhase.Ended:
                WallCenterLineDrawScript.current.wallCenterOnDragEnd(gesture);
                break;
        }
    }

    /// <summary>A drag on the plan begins (WallCenterLineDrawScript): the rectangle being drawn reaches the finger.</summary>
    public void MyDragBegin(int fingerNum, Vector2 position)
    {
        if (isDrawRectRoom && DrawHouseImage.current.isDrawRectRoom)
        {
            DrawHouseImage.current.MoveRectRoom(PlanPointAt(position));
        }
    }

    /// <summary>The drag goes on: the rectangle being drawn follows the finger.</summary>
    public void MyDragMove(int fingerNum, Vector2 position, Vector2 deltaMove)
    {
        if (isDrawRectRoom && DrawHouseImage.current.isDrawRectRoom)
        {
            DrawHouseImage.current.MoveRectRoom(PlanPointAt(position));
        }
    }

    /// <summary>
    /// The drag ends: the rectangle being drawn becomes its room (DrawHouseImage.EndRectRoom); a
    /// dragged drawing dot (IsDragDot) places its point where it is let go.
    /// </summary>
    public void MyDragEnd(int fingerNum, Vector2 position)
    {
        if (isDrawRectRoom && DrawHouseImage.current.isDrawRectRoom)
        {
            DrawHouseImage.current.MoveRectRoom(PlanPointAt(position));
            DrawHouseImage.current.EndRectRoom();
            setDrawWallHelpMessage();
        }
        else if (isDrawRoom && IsDragDot)
        {
            WallCenterLineDrawScript.current.OnTapDrawRoomPoint(position, false, true);
        }
    }

    /// <summary>The plan position (local to the points' parent) under a screen position.</summary>
    private Vector2 PlanPointAt(Vector2 screen)
    {
        Vector3 world = ShareMethods.DiliScreenToWorldPoint(screen, GlobalObject.camera2D);
        return GlobalObject.points.transform.InverseTransformPoint(world);
    }
    /// <summary>
    /// The length label of every live wall (the "Sprite_B" part of its 2D object, standing for the
    /// wall when tapped): the centre-line length shown for the wall (ShareMethods.getWallDisplayLengt)
    /// or, with the inner-face marking (wallMarkingLineType InteriorWall), the length less the
    /// walls it meets at its ends (their thickness, kept as half the thickness).
    /// </summary>
    public void ReloadWallMarkingLine()
    {
        if (ShareMethods.currentProgramData == null)
        {
            return;
        }
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            GameObject wallObj = wall != null && wall.DeleteStatus != 1 ? ShareMethods.GetWallGObj(wall) : null;
            if (wallObj == null)
            {
                continue;
            }
            int length = ShareMethods.getWallDisplayLengt(wall.gUID);
            if (wallMarkingLineType == WallMarkingLine.InteriorWall)
            {
                RoomPointDto begin;
                RoomPointDto end;
                ShareMethods.GetWallBeginAndEndPoint(wall, out begin, out end);
                double inner = wall.WallLength();
                foreach (RoomPointDto p in new[] { begin, end })
                {
                    RoomWallDto other = ShareMethods.GetPointAllRelationWalls(p).FirstOrDefault(w => w != wall);
                    if (other != null)
                    {
                        inner -= other.thickness;
                    }
                }
                length = Mathf.RoundToInt((float)(inner * ShareMethods.currentProgramData.Scale));
            }
            // the label's parts as the wall tools use them (made where the wall's object lacks them):
            // its pick box, the text (its box, as big as the pick box, enabled while the length is edited), the text's
            // background with its board and the edit icon
            GameObject sprite = LabelPart(wallObj.transform, "Sprite_B", typeof(UISprite));
            sprite.tag = "Wall";
            if (sprite.GetComponent<BoxCollider>() == null)
            {
                sprite.AddComponent<BoxCollider>();
            }
            UILabel text = sprite.GetComponentInChildren<UILabel>();
            if (text == null)
            {
                text = LabelPart(sprite.transform, "Label", typeof(UILabel)).GetComponent<UILabel>();
                text.fontSize = PlatformDefaultValue.wallLabelFontSize;
            }
            if (text.GetComponent<BoxCollider>() == null)
            {
                text.gameObject.AddComponent<BoxCollider>().enabled = false;
            }
            LabelPart(LabelPart(text.transform, "bg", typeof(UISprite)).transform, "Board", typeof(UISprite));
            if (text.GetComponentInChildren<UITexture>() == null)
            {
                LabelPart(text.transform, "Icon", typeof(UITexture)).GetComponent<UITexture>().color = new Color(1, 1, 1, 0);
            }
            sprite.GetComponent<BoxCollider>().size = new Vector3(length.ToString().Length * PlatformDefaultValue.wallLabelwidth, PlatformDefaultValue.wallLabelHeight, 1f);
            text.GetComponent<BoxCollider>().size = sprite.GetComponent<BoxCollider>().size;
            sprite.GetComponentInChildren<UILabel>().text = length.ToString();
        }
    }
    /// <summary>
    /// Each live room's 2D floor (DrawHouseImage.CreateFloorGObj: named by the room's GUID, its mesh
    /// and collider the room's outline, made when the room has none), its floor material and the
    /// UVs tiled by the floor's size, and the texture of its floor product (Set2DFloorProductTexture).
    /// </summary>
    public IEnumerator SetAll2DFloorTexture()
    {
        if (ShareMethods.currentProgramData == null || DrawHouseImage.current == null)
        {
            yield break;
        }
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList.ToList())
        {
            if (room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            GameObject floor = DrawHouseImage.current.CreateFloorGObj(room);
            if (floor == null)
            {
                continue;
            }
            ChangeFloorMaterial.changeFloorMaterial(floor, room);
            float width;
            float height;
            ChangeFloorMaterial.getFloorWidthAndHeight(room, out width, out height);
            if (width > 0f && height > 0f)
            {
                ShareMethods.Refresh2DFloorMesh(floor, width, height);
            }
            Set2DFloorProductTexture(floor, room);
        }
        yield return null;
    }

    /// <summary>
    /// A 2D floor takes its room's floor product (FloorTex) as a 2D drop puts it
    /// (ReplaceProductScript.createReplaceFloorTexture): its texture, from the cache or downloaded,
    /// with the shader that turns it (see-through over the facsimile), and the saved offset and angle.
    /// </summary>
    static void Set2DFloorProductTexture(GameObject floor, RoomDto room)
    {
        if (room.FloorTex == null || string.IsNullOrEmpty(room.FloorTex.ProductID) || room.FloorTex.ProductID == "0")
        {
            return;
        }
        Products product = CSencesController.Instance.fnGetProducts(room.FloorTex.ProductID);
        if (string.IsNullOrEmpty(product.FloorTexturedownloadURL))
        {
            return;
        }
        DownloadManage.downloadManage.downloadTestureAsset2(product.FloorTexturedownloadURL, product.FloorTextureResourceSize, null, 0, null, 0,
            (tex, obj, pro, url) =>
            {
                if (tex == null || obj == null)
                {
                    return;
                }
                ChangeFloorMaterial.changeFloorMaterial(obj, true);
                Material material = obj.GetComponent<Renderer>().material;
                bool facsimile = GlobalObject.facsimileTexture.activeSelf;
                material.shader = Shader.Find(facsimile ? "Custom/RotateUVs_Alpha" : "Custom/RotateUVs");
                if (material.HasProperty("_Alpha"))
                {
                    material.SetFloat("_Alpha", facsimile ? 100f / 255 : 1f);
                }
                material.mainTexture = tex;
                if (!string.IsNullOrEmpty(room.FloorTex.TexOffset))
                {
                    ShareMethods.SetNewFloorUVMeshChange(obj, "0_" + room.FloorTex.TexOffset);
                }
                if (room.FloorTex.TexAngle != 0)
                {
                    ShareMethods.SetNewFloorUVMeshChange(obj, "2_" + room.FloorTex.TexAngle.ToString());
                }
            }, floor, product);
    }
    /// <summary>
    /// Each live room's 3D floor and ceiling take the room's finishes: the floor its colour
    /// (ChangeFloorMaterial) and the texture of its floor product (FloorTex, else floorTextureID),
    /// the ceiling the texture of its ceiling product (CeilingTex, else ceilingTextureID), from the
    /// texture cache or downloaded (ModificationWallPaperData). The textures stay blank placeholders.
    /// </summary>
    public IEnumerator SetAllCeilAndFloorTexture()
    {
        if (ShareMethods.currentProgramData == null)
        {
            yield break;
        }
        foreach (RoomDto room in ShareMethods.currentProgramData.RoomList.ToList())
        {
            if (room == null || room.DeleteStatus == 1)
            {
                continue;
            }
            GameObject ceil3D;
            GameObject floor3D;
            ShareMethods.GetRoom3DCeilAnd3DFloorByRoomGUID(room.gUID, out ceil3D, out floor3D);
            string floorID = room.FloorTex != null && !string.IsNullOrEmpty(room.FloorTex.ProductID) ? room.FloorTex.ProductID : room.floorTextureID;
            string ceilID = room.CeilingTex != null && !string.IsNullOrEmpty(room.CeilingTex.ProductID) ? room.CeilingTex.ProductID : room.ceilingTextureID;
            if (floor3D != null)
            {
                ChangeFloorMaterial.changeFloorMaterial(floor3D, room);
                if (!string.IsNullOrEmpty(floorID) && floorID != "0")
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(CSencesController.Instance.fnGetProducts(floorID), floor3D);
                }
            }
            if (ceil3D != null && !string.IsNullOrEmpty(ceilID) && ceilID != "0")
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(CSencesController.Instance.fnGetProducts(ceilID), ceil3D);
            }
        }
        yield return null;
    }

    /// <summary>
    /// The walls' faces in the 3D house take their wallpapers: each face ("WallMesh_A" /
    /// "WallMesh_B" parts of the wall's 3D object) the texture of its product (WallMeshATex /
    /// WallMeshBTex, else WallmeshATextureID / WallmeshBTextureID), from the texture cache or
    /// downloaded (ModificationWallPaperData). The textures stay blank placeholders.
    /// </summary>
    public IEnumerator SetAllWallTexture(List<RoomWallDto> walls)
    {
        if (walls == null)
        {
            yield break;
        }
        foreach (RoomWallDto wall in walls)
        {
            GameObject wall3D = wall != null ? ShareMethods.GetWall3DGObj(wall) : null;
            if (wall3D == null)
            {
                continue;
            }
            string aID = wall.WallMeshATex != null && !string.IsNullOrEmpty(wall.WallMeshATex.ProductID) ? wall.WallMeshATex.ProductID : wall.WallmeshATextureID;
            string bID = wall.WallMeshBTex != null && !string.IsNullOrEmpty(wall.WallMeshBTex.ProductID) ? wall.WallMeshBTex.ProductID : wall.WallmeshBTextureID;
            foreach (KeyValuePair<string, string> face in new[] { new KeyValuePair<string, string>("WallMesh_A", aID), new KeyValuePair<string, string>("WallMesh_B", bID) })
            {
                if (string.IsNullOrEmpty(face.Value) || face.Value == "0")
                {
                    continue;
                }
                Products product = CSencesController.Instance.fnGetProducts(face.Value);
                GameObject[] meshes = ShareMethods.GetSubGameObjectsBySubName(wall3D, face.Key);
                if (product == null || meshes == null)
                {
                    continue;
                }
                foreach (GameObject mesh in meshes)
                {
                    DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(product, mesh);
                }
            }
        }
        yield return null;
    }
    public void SetRoomLocation(string jsonstr) { }
    /// <summary>The child of parent with this name (made with the component when missing).</summary>
    static GameObject LabelPart(Transform parent, string name, Type component)
    {
        Transform part = parent.Find(name);
        if (part == null)
        {
            part = new GameObject(name).transform;
            part.SetParent(parent, false);
        }
        if (part.gameObject.GetComponent(component) == null)
        {
            part.gameObject.AddComponent(component);
        }
        return part.gameObject;
    }

    /// <summary>
    /// The size label of a product's 2D object (its "FurnitureSize2D" part): sizeText, or the
    /// product's length × width in mm; shown when isShow (the rulers are on).
    /// </summary>
    public void SetSingleFurnitureSize(string sizeText, GameObject productGObj, bool isShow)
    {
        if (productGObj == null)
        {
            return;
        }
        RoomProductDto product = ShareMethods.GetProductDataByGUID(productGObj.name.Split('_')[0]);
        if (sizeText == null && product != null && !string.IsNullOrEmpty(product.realSize))
        {
            string[] size = product.realSize.Split('_');
            sizeText = size.Length > 1 ? size[0] + "×" + size[1] : size[0];
        }
        Transform label = productGObj.transform.Find("FurnitureSize2D");
        if (label == null)
        {
            if (sizeText == null)
            {
                return;
            }
            label = new GameObject("FurnitureSize2D").transform;
            label.SetParent(productGObj.transform, false);
            label.gameObject.AddComponent<UILabel>();
        }
        if (sizeText != null)
        {
            label.GetComponent<UILabel>().text = sizeText;
        }
        label.gameObject.SetActive(isShow);
    }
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
    /// <summary>
    /// The product IDs the plan uses go into its houseLayoutProIDs (PCController.setSaveRoomProductIDs:
    /// products, their lines and textures, the rooms' floors and borders); the details of those the
    /// local product store lacks are fetched from the service and stored, so the products can be
    /// placed next (CurrentProgramDataJsonToObject). A failed fetch leaves those products unplaced.
    /// </summary>
    public IEnumerator addHouseLayoutProductIDToList()
    {
        HouseLayoutSolutionDto plan = ShareMethods.currentProgramData;
        if (plan == null)
        {
            yield break;
        }
        List<string> ids = PCController.pcController.setSaveRoomProductIDs(plan);
        List<string> have = PCDatabase.pcDatabase.getProModelIDByProIDs(ids);
        List<string> missing = ids.Where(id => !have.Contains(id)).ToList();
        if (missing.Count == 0)
        {
            yield break;
        }
        yield return UnityToService.unityToService.GetProductDetailsService(missing, ZFTools.GetCustomerID(), (str, info) =>
        {
            GetProductDetailsResponseData data = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
            if (data != null && data.IsOperationSuccess && data.Result != null)
            {
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false);
            }
        }, (str, info) =>
        {
            ShareMethods.shareMethods.AddLogStrMessage("addHouseLayoutProductIDToList fail " + str);
        });
    }
    /// <summary>The room's border lines (波打线) in 3D: each live one built again (RefulshBoDaXian).</summary>
    public void createCurrentRoomBoDaXian(RoomDto room)
    {
        if (room == null || room.BoDaXianList == null)
        {
            return;
        }
        foreach (BoDaXianDto boDaXian in room.BoDaXianList)
        {
            if (boDaXian != null && boDaXian.DeleteStatus != 1)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshBoDaXian(boDaXian, false);
            }
        }
    }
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
    /// <summary>
    /// Loads the picture to trace (a local path or a URL) as the plan's backdrop, centred on the
    /// plan's origin at its size (a pixel counts houseLayoutSolutionDiagramDto.scale plan units, cm;
    /// the desktop has no scale step, so an unset scale is taken as 1), opens the trace panel
    /// (fnLoadFacsimileImageEnd) and hands the picture on to be uploaded and scanned (fnUploadImage).
    /// </summary>
    /// <summary>The picture being traced (facsimileImageFilePath2), which the 3D view shows too (CHouse3D.Setfacsimile3D).</summary>
    public Texture2D facsimilePicture;

    public IEnumerator facsimileImageFilePath2(string path, bool isFromHost = false)
    {
        FailedLoadFas = true;
        if (string.IsNullOrEmpty(path))
        {
            yield break;
        }
        WWW www = new WWW(path.Contains("://") ? path : "file://" + path);
        yield return www;
        if (!string.IsNullOrEmpty(www.error) || www.texture == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("临摹图上传失败.请重新尝试.") + www.error, 0);
            yield break;
        }
        Texture2D picture = www.texture;
        facsimilePicture = picture;
        HouseLayoutSolutionDiagramDto diagram = ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto;
        if (diagram.scale <= 0)
        {
            diagram.scale = 1;
        }
        facsimileImgWidth = picture.width;
        facsimileImgHeight = picture.height;
        UITexture backdrop = GlobalObject.facsimileTexture.GetComponent<UITexture>();
        if (backdrop == null)
        {
            backdrop = GlobalObject.facsimileTexture.AddComponent<UITexture>();
        }
        backdrop.mainTexture = picture;
        backdrop.width = Mathf.RoundToInt(facsimileImgWidth * (float)diagram.scale);
        backdrop.height = Mathf.RoundToInt(facsimileImgHeight * (float)diagram.scale);
        GlobalObject.facsimileTexture.transform.localPosition = Vector3.zero;
        GlobalObject.facsimileTexture.SetActive(true);
        FailedLoadFas = false;
        CSencesController.Instance.fnLoadFacsimileImageEnd();
        CSencesController.Instance.fnUploadImage(path);
    }
    /// <summary>
    /// A double tap on the 2D plan (desktop and iPad; the double-tap recognizer of the plan's
    /// object): handled as onDoubleTapAndLongPressActive, as the 3D view's double tap is.
    /// </summary>
    void OnDoubleTap(TapGesture gesture)
    {
        if (PanelManger.IsClickOnUGUI || ShareMethods.is3D)
        {
            return;
        }
        if (ShareMethods.curDeviceType != MyDeviceType.iPad && ShareMethods.curDeviceType != MyDeviceType.MacOS
            && ShareMethods.curDeviceType != MyDeviceType.Windows && ShareMethods.curDeviceType != MyDeviceType.WebGL)
        {
            return;
        }
        onDoubleTapAndLongPressActive(gesture.Position, false);
    }

    /// <summary>
    /// A double tap or long press on the 2D plan (on phones also a plain tap, mobilePhoneTapAction)
    /// at a screen position, on hitGObj or else on what the 2D camera sees there first: a product
    /// opens its click panel (doubleTapFurniture), or, where several products lie under the point, the
    /// host lists them to pick one (fnDoubleClickPros, MultipleFurniturePanel); a door, window or opening its panel (ClickDoorPanel,
    /// through the host's window event); a room's floor selects the room and opens the room panel
    /// (RoomChickMessage2DPanel, "ClickRoom" with its height, name, type and style); a long press on
    /// a wall or a room asks to delete it (the host's long-press delete). The long press's closing
    /// tap is then dropped (curIsLongPress). Nothing happens in 3D, while drawing or while the
    /// plan is locked, paused or grouping.
    /// </summary>
    public void onDoubleTapAndLongPressActive(Vector2 position, bool isLongPress, GameObject hitGObj = null)
    {
        if (ShareMethods.curIsYeZhuGuide == 1 || ShareMethods.is3D || ShareMethods.currentProgramData == null)
        {
            return;
        }
        if (PanelManger.IsClickOnUGUI || ShareMethods.shareMethods.isAddProductGroup || ShareMethods.shareMethods.isPauseUnity
            || FastLoadShowRoom.current.isFastLoad || WallCenterLineDrawScript.current.isProhibitGesture()
            || isDrawRoom || isDrawRectRoom || CSencesController.Instance.IsLock2Dand3D)
        {
            return;
        }
        // the products under the point, nearest first (several overlapping ones are offered in a list)
        List<GameObject> productsAtPoint = new List<GameObject>();
        if (hitGObj == null)
        {
            foreach (RaycastHit hit in Physics.RaycastAll(ShareMethods.DiliScreenPointToRay(position, GlobalObject.camera2D), 100000f).OrderBy(h => h.distance))
            {
                GameObject pro = hit.collider.gameObject;
                if (ShareMethods.GetProductDataByGUID(pro.name.Split('_')[0]) != null && !productsAtPoint.Exists(p => p.name.Split('_')[0] == pro.name.Split('_')[0]))
                {
                    productsAtPoint.Add(pro);
                }
                if (hitGObj != null)
                {
                    continue;
                }
                GameObject obj = hit.collider.gameObject;
                // a wall's label and pick box stand for their wall
                if ((obj.name.Contains("Sprite_") || obj.name.Contains("BOX")) && obj.transform.parent != null)
                {
                    obj = obj.transform.parent.gameObject;
                }
                string guid = obj.name.Split('_')[0];
                if (ShareMethods.GetProductDataByGUID(guid) != null || ShareMethods.GetDoorDataByGUID(obj.name) != null
                    || ShareMethods.GetWindowDataByGUID(obj.name) != null || ShareMethods.GetHoleDataByGUID(obj.name) != null
                    || ShareMethods.GetWallDataByGUID(obj.name) != null || ShareMethods.GetRoomDtoDataByGUID(obj.name) != null)
                {
                    hitGObj = obj;
                }
            }
        }
        if (hitGObj == null)
        {
            return;
        }
        if (isLongPress)
        {
            curIsLongPress = true;
        }
        string name = hitGObj.name;
        RoomDto room = ShareMethods.GetRoomDtoDataByGUID(name);
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(name);
        if (ShareMethods.GetProductDataByGUID(name.Split('_')[0]) != null)
        {
            if (!isLongPress && productsAtPoint.Count > 1)
            {
                // several products overlap here: the host lists them (MultipleFurniturePanel) and the
                // one picked comes back through fnSelectDoubleClickFurGUIDToU3D
                List<DoubleClickRoomProData> list = new List<DoubleClickRoomProData>();
                foreach (GameObject pro in productsAtPoint)
                {
                    RoomProductDto data = ShareMethods.GetProductDataByGUID(pro.name.Split('_')[0]);
                    list.Add(new DoubleClickRoomProData { RoomProGUID = data.gUID, proData = CSencesController.Instance.fnGetProducts(data.productID) });
                }
                CSencesController.Instance.fnDoubleClickPros(JsonConvert.SerializeObject(list));
            }
            else if (!isLongPress)
            {
                doubleTapFurniture(hitGObj, true);
            }
        }
        else if (ShareMethods.GetDoorDataByGUID(name) != null || ShareMethods.GetWindowDataByGUID(name) != null || ShareMethods.GetHoleDataByGUID(name) != null)
        {
            if (isLongPress)
            {
                return;
            }
            RoomWallDoorDto door = ShareMethods.GetDoorDataByGUID(name);
            RoomWallWindowDto window = ShareMethods.GetWindowDataByGUID(name);
            RoomWallHoleDto hole = ShareMethods.GetHoleDataByGUID(name);
            string productID = door != null ? door.doorProductID : window != null ? window.doorProductID : hole.doorProductID;
            string size = door != null ? door.realSize : window != null ? window.realSize : hole.realSize;
            string flip = door != null ? door.FlipStatus : window != null ? window.FlipStatus : hole.FlipStatus;
            string[] lwh = (size ?? "").Split('_');
            Params click = new Params();
            click.doorGUID = door != null ? door.gUID : null;
            click.winGUID = window != null ? window.gUID : null;
            click.holeGUID = hole != null ? hole.gUID : null;
            click.productID = productID;
            click.width = lwh.Length > 0 ? shareMathD.StringToFloat(lwh[0]) : 0;
            click.length = lwh.Length > 1 ? shareMathD.StringToFloat(lwh[1]) : 0;
            click.height = lwh.Length > 2 ? shareMathD.StringToFloat(lwh[2]) : 0;
            click.margin = door != null ? door.marginFloor : window != null ? window.marginFloor : 0;
            click.MirrorValue = string.IsNullOrEmpty(flip) ? "00" : flip;
            ontapGObj = hitGObj;
            currentChooseProduct = hitGObj;
            _SendJsonToIOS(new ChangeType { methodType = door != null ? "ClickDoor" : window != null ? "ClickWindow" : "ClickHole", paramsAry = click });
        }
        else if (wall != null)
        {
            if (isLongPress && !lockWallAndPoint)
            {
                ontapGObj = hitGObj;
                ChooseWallSetState(hitGObj);
                WallCenterLineDrawScript.current.longPressDeleteWall();
            }
        }
        else if (room != null)
        {
            if (isLongPress)
            {
                WallCenterLineDrawScript.current.longPressDeleteRoom(room.gUID);
                return;
            }
            TapSelectRoom(room);
            int typeCode;
            int.TryParse(room.romeTypeCode, out typeCode);
            ChangeType click = new ChangeType
            {
                methodType = "ClickRoom",
                paramsAry = new Params { RoomHeight = room.RoomHeight, height = room.RoomHeight, RoomName = room.name, romeTypeCode = typeCode, roomStyleID = room.roomStyleID },
            };
            CSencesController.Instance.fnUserChickRoomEvent2D(JsonConvert.SerializeObject(click));
        }
    }
    public IEnumerator readScanningDataByDto(ScanningDtoV2 scanningData, string imagePath, string jsonPath) { yield break; }
}
