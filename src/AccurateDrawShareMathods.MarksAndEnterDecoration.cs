/*
 * Places fixture marks such as switches, sockets, meters, radiators, columns, flues and beams onto
 * walls of a floor plan held by a drawing engine, and moves the plan into decoration mode.
 * addWallMark checks what the drop ray hit and maps the mark's display name to a WallMarkType. It
 * then projects the drop point onto the wall, clamps it inside the wall, and may push it into a
 * corner against a perpendicular neighbouring wall. Finally it sets the height by type, asks the
 * engine to add the mark and re-renders. EnterDecoration is a coroutine that cleans unused product
 * data, saves, converts columns and flues, and rebuilds the engine from its own serialized string.
 * It then gives the layout a new id and GUID, clears undo history, and rebuilds door, window and
 * hole records and their 2D objects through CreateRoomWallDoorWinHoleByGaiaData. The drag methods
 * parse string messages and forward them to the drag helper; MarkDragBegin stores curAddMarkData,
 * which MarkDragEnd later hands over.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DestMath;
using DilitechUnityMeshVertFormat;
using GaiaDrawingEnginee;
using GaiaDrawingEnginee.Attachment;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using static CHouse3D;
using static GaiaDrawingEnginee.ActionResults;

/// <summary>
/// 精准绘制关于 gaia 画图的 公用的方法
/// </summary>
public partial class AccurateDrawShareMathods : MonoBehaviour
{
    /// <summary>
    /// 添加 标记
    /// </summary>
    /// <param name="markData"></param>
    /// <param name="V3"></param>
    /// <param name="hitGobj"></param>
    public void addWallMark(AddMarkData markData, Vector3 V3, GameObject hitGobj)
    {

        /*********************************************************  标识 区域 *********************************************************/
        //true 表示 放梁柱烟道,false 表示其他
        bool roomColumnAndFlue = false;

        /*********************************************************  标识 区域 *********************************************************/


        if (hitGobj == null)
        {
            // With nothing hit, the drag is flagged as not addable and the method stops; only a
            // hit on a wall clears that flag again.
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        else
        {
            // Only objects tagged "Wall" accept a mark; any other hit is flagged as not addable
            // and rejected.
            if (hitGobj.CompareTag("Wall"))//墙
            {
                CSencesController.Instance.fnDragMarkDontAdd(false);
            }
            else
            {
                CSencesController.Instance.fnDragMarkDontAdd(true);
                return;
            }

        }
        // The hit object's transform name is used as the wall GUID for a linear lookup over the
        // engine's walls.
        GaiaWall gaiaWall = current.GetGaiaWallByWallGUID(hitGobj.transform.name);

        // A wall that already carries any double-face attachment (the door, window and pass
        // objects handled further down) refuses a new mark, and the drag is flagged as not
        // addable.
        if ((gaiaWall).GetDoubleFaceAttachments().Count > 0 && (gaiaWall).GetDoubleFaceAttachments() != null)
        {
            //说明 已经添加了其他的了,添加多个的地方不着急换，先不让添加
            CSencesController.Instance.fnDragMarkDontAdd(true);
            return;
        }
        // Height, width and length are copied from the mark data into the specification that the
        // engine receives; length is the size along the wall and width the depth off it.
        Specification3 specification3 = new Specification3 { Height = markData.Height, Width = markData.Width, Length = markData.Length };


        if (roomColumnAndFlue)
        {
            if (hitGobj.name.Split('_').Length > 0)
            {
                GaiaRoom gaiaRoom = GetGaiaRoomByRoomGUID(hitGobj.name.Split('_')[0]);
                if (gaiaRoom != null)
                {
                    if (AccurateDrawCreateGObj.current.drawingEnginee.AddBeam(gaiaRoom, V3 * (ShareMethods.exceptNum), specification3).IsSuccess)
                    {
                        AccurateDrawCreateGObj.current.createWallMark3DGobjByRoom(gaiaRoom);
                    }
                    return;
                }
            }

        }
        else
        {

            // AirConditionVent is the fallback, so a name that matches no case below is added as
            // an air-conditioning vent.
            WallMarkType wallMarkType = WallMarkType.AirConditionVent;
            // Names are matched by exact string equality; each case only picks the engine's mark
            // type.
            switch (markData.Name)
            {
                case "壁挂炉":
                    wallMarkType = WallMarkType.HangingStove;
                    break;
                case "开关":
                    wallMarkType = WallMarkType.Switch;
                    break;
                case "空调孔":
                    wallMarkType = WallMarkType.AirConditionVent;
                    break;
                case "暖气片":
                    wallMarkType = WallMarkType.Radiator;
                    break;
                case "强电箱":
                    wallMarkType = WallMarkType.ForceElectricityBox;
                    break;
                case "燃气表":
                    wallMarkType = WallMarkType.NaturalGasMeter;
                    break;
                case "弱电箱":
                    wallMarkType = WallMarkType.WeekElectricityBox;
                    break;
                case "三孔":
                    wallMarkType = WallMarkType.ThreeHoles;
                    break;
                case "水表":
                    wallMarkType = WallMarkType.WaterMeter;
                    break;
                case "网口":
                    wallMarkType = WallMarkType.NetWorkSocket;
                    break;
                case "五孔":
                    wallMarkType = WallMarkType.FineHoles;
                    break;
                case "有线":
                    wallMarkType = WallMarkType.CableTV;
                    break;
                case "房梁":
                    wallMarkType = WallMarkType.WallBeam;
                    break;
                case "墙柱":
                    wallMarkType = WallMarkType.WallColumn;
                    break;
                case "烟道":
                    wallMarkType = WallMarkType.Flue;
                    break;

            }

            // The drop point is taken into the local space of the 2D drawing parent and its z is
            // dropped. That plane's x and y are then compared with the wall's world x and z, so
            // the 2D y axis stands for the wall's z.
            Vector3 startPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(V3);
            startPoint = new Vector2(startPoint.x, startPoint.y);
            // The room record is found through the wall's GUID; it is needed later only for the
            // room height of columns, flues and beams.
            RoomDto roomDtoData = ShareMethods.GetRoomDtoDataByGUID(gaiaWall.GUID);
            Vector2 wallSP = new Vector2(gaiaWall.StartingPoint.ToVector3().x, gaiaWall.StartingPoint.ToVector3().z);
            Vector2 wallEP = new Vector2(gaiaWall.EndingPoint.ToVector3().x, gaiaWall.EndingPoint.ToVector3().z);
            bool isAnchorPoint = false;
            // 40 is the snap distance handed to GetPointIsAdsorbsSegment; intersectingPoint
            // receives the point on the wall line that the rest of the placement is measured from.
            int adsorbDis = 40;
            Vector2 intersectingPoint = Vector2.zero; //断点坐标
            Vector2 startPointXZ = new Vector2(startPoint.x, startPoint.y);


            DrawRoomScript.drawRoomScript.shareMathD.GetPointIsAdsorbsSegment(wallSP, wallEP, startPointXZ, adsorbDis, out intersectingPoint, out isAnchorPoint);

            //如果没有吸附，那么上面的运算只是得到了当前点的垂线的位置，并不是想要的开始的点，所以需要再判断一下，如果垂线的位置在墙的外面就需要调整

            float wallLength = Vector2.Distance(gaiaWall.StartingPoint.ToVector2(), gaiaWall.EndingPoint.ToVector2());

            // Offset along the wall from its start to the projected point; this becomes the mark's
            // centre distance unless clamped below.
            float chuizhiInWallLength = Vector2.Distance(wallSP, intersectingPoint);



            // MoveTowards walks from the wall start toward its end and never passes the end. For a
            // wall from (0,0,0) to (400,0,0) and an offset of 150, the centre is (150,0,0).
            Vector3 wallMarkStartPoint = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), chuizhiInWallLength);

            //开始点的位置，完全在墙的外面，那么就设置为 开始点的坐标等于起始点加上 标识宽度的一半，结束点的坐标是起始点的坐标加上 （墙的长度 减去 标识的宽度的一半）
            if (chuizhiInWallLength <= markData.Length / 2)
            {
                // Keeps the mark's first half inside the wall. With Length 60, any offset of 30 or
                // less puts the centre at 30 from the start.
                wallMarkStartPoint = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), markData.Length / 2);
            }
            else if (chuizhiInWallLength > wallLength - markData.Length / 2)
            {
                // Mirrors the clamp at the far end: a 400-long wall, Length 60 and an offset of
                // 390 give a centre at 370.
                wallMarkStartPoint = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), (wallLength - markData.Length / 2));
            }

            GaiaWall nextWall = null;
            // This distance equals chuizhiInWallLength; together with the distance to the end it
            // decides which end the point is nearer.
            float chuizhiXToWallStart = Vector2.Distance(intersectingPoint, new Vector2(gaiaWall.StartingPoint.ToVector3().x, gaiaWall.StartingPoint.ToVector3().z));
            float chuizhiXToWallEnd = Vector2.Distance(intersectingPoint, new Vector2(gaiaWall.EndingPoint.ToVector3().x, gaiaWall.EndingPoint.ToVector3().z));
            bool ifTheChuiZhiPointCloseToTheStartPoint = false;
            bool ifWallEndPoint = false;
            // A point counts as near an end when it is within 10 plus half the mark length of the
            // nearer end, for example 40 for Length 60. Near the end sets ifWallEndPoint false,
            // near the start sets it true, and equal distances match neither branch.
            if (chuizhiXToWallStart > chuizhiXToWallEnd && chuizhiXToWallEnd <= 10 + markData.Length / 2)
            {
                ifTheChuiZhiPointCloseToTheStartPoint = true;
                ifWallEndPoint = false;
            }
            else if (chuizhiXToWallStart < chuizhiXToWallEnd && chuizhiXToWallStart <= 10 + markData.Length / 2)
            {
                ifTheChuiZhiPointCloseToTheStartPoint = true;
                ifWallEndPoint = true;
            }
            if (ifTheChuiZhiPointCloseToTheStartPoint)
            {

                //需要判断放置的 墙 是否跟邻墙 呈现垂直，如果不是垂直或者是比较远的距离这里不允许添加
                AccurateDrawCreateGObj.current.JudgeWhetherTheTwoWallsAreRightAngles(gaiaWall, intersectingPoint, out nextWall, out bool isVerticalFlag);
                if (isVerticalFlag)
                {
                    // A throwaway 2D mark is placed at the clamped centre and turned along the
                    // wall, only so the world position of its "closingfalngpoint" child can be
                    // read; it is destroyed three lines later.
                    GameObject wallMarkBj = NGUITools.AddChild(AccurateDrawCreateGObj.current.accurateDraw2DParent, AccurateDrawCreateGObj.current.WallMark_2DPrefab);
                    wallMarkBj.transform.localPosition = new Vector3(wallMarkStartPoint.x, wallMarkStartPoint.z, 0);
                    // The mark is rotated to the wall line's angle plus 180 degrees, which fixes
                    // the side that the child offset below points to.
                    float rotation = DrawRoomScript.drawRoomScript.shareMathD.anglefromLine(wallSP, wallEP);
                    wallMarkBj.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation + 180));
                    GameObject closingfalngpointObj = ShareMethods.GetSubGameObjectBySubName(wallMarkBj, "closingfalngpoint");
                    // Moving the child by minus half the mark width in the mark's local y puts it
                    // on the mark's outer edge, off the wall line.
                    closingfalngpointObj.transform.localPosition = new Vector3(0, -specification3.Width / 2, 0);
                    // The child's world position is taken back into the 2D parent's local space,
                    // so it can be tested against the neighbouring wall's coordinates.
                    Vector2 targetPoint = AccurateDrawCreateGObj.current.accurateDraw2DParent.transform.InverseTransformPoint(closingfalngpointObj.transform.position);
                    UnityEngine.Object.Destroy(wallMarkBj);
                    bool canCreateFlag = false;
                    // Only the out flag of the perpendicular test against the neighbouring wall is
                    // used; the returned point is ignored.
                    DrawRoomScript.drawRoomScript.shareMathD.GetVerticalIntersectionPoint(nextWall.StartingPoint.ToVector2(), nextWall.EndingPoint.ToVector2(), new Vector2(targetPoint.x, targetPoint.y), out canCreateFlag);

                    if (canCreateFlag)
                    {
                        // An accepted neighbour pulls the mark flush into that corner. On a
                        // 400-long wall with Length 60, the centre goes to 30 when near the start
                        // and to 370 when near the end.
                        if (ifWallEndPoint)
                        {
                            wallMarkStartPoint = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), markData.Length / 2);
                        }
                        else
                        {
                            wallMarkStartPoint = Vector3.MoveTowards(gaiaWall.StartingPoint.ToVector3(), gaiaWall.EndingPoint.ToVector3(), wallLength - markData.Length / 2);
                        }
                    }
                    else
                    {
                        // Without a neighbour the engine gets null, and the mark keeps the clamped
                        // position worked out earlier.
                        nextWall = null;
                    }
                }
                else
                {
                    // A non-perpendicular neighbour is discarded the same way.
                    nextWall = null;
                }
            }

            //墙上区域的添加方式

            if (wallMarkType == WallMarkType.WallColumn || wallMarkType == WallMarkType.Flue)
            {
                // Columns and flues fill the whole room height. The room height times 100,
                // truncated to int, becomes the mark height, so 2.8 gives 280 with the centre at y
                // 140.
                specification3.Height = (int)(ShareMethods.returnRoomHeight(roomDtoData) * 100);
                wallMarkStartPoint = new Vector3(wallMarkStartPoint.x, (float)specification3.Height / 2, wallMarkStartPoint.z);
            }
            else if (wallMarkType == WallMarkType.WallBeam)
            {
                //标识的中心点的高度应该是房屋高度 减去 梁高度的一半
                wallMarkStartPoint = new Vector3(wallMarkStartPoint.x, ((float)ShareMethods.returnRoomHeight(roomDtoData) * 100) - specification3.Height / 2, wallMarkStartPoint.z);
            }
            else
            {
                // Other marks sit Margin above the floor, measured to their bottom: Margin 30 and
                // Height 20 give a centre at y 40.
                wallMarkStartPoint = new Vector3(wallMarkStartPoint.x, markData.Margin + specification3.Height / 2, wallMarkStartPoint.z);
            }

            if (gaiaWall != null)
            {
                // The scene is cleared and rendered before the engine call; the second render,
                // with true, runs only after a successful add.
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom();
                // nextWall is either the accepted perpendicular neighbour or null; the engine
                // receives the centre point, not a corner.
                ManagerWallMarkResult managerWallMarkResult = AccurateDrawCreateGObj.current.drawingEnginee.AddWallMark(gaiaWall, wallMarkType, wallMarkStartPoint, specification3, nextWall);

                if (!managerWallMarkResult.IsSuccess)
                {
                    // On failure the engine's message is shown as a toast, and the method returns
                    // without the second render or the counter update.
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS(managerWallMarkResult.ErrorMessage);
                    return;
                }
                else
                {
                    // addMarkByDataNum counts only marks the engine accepted.
                    addMarkByDataNum += 1;
                }
                AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(true);

                // After a column or flue is added, the hit wall's 3D object is destroyed through
                // destoryWallGObj.
                if (wallMarkType == WallMarkType.WallColumn || wallMarkType == WallMarkType.Flue)
                {
                    //先摧毁3d 移除的墙
                    destoryWallGObj(hitGobj);
                }
            }

        }

    }
    /// <summary>
    /// Linear scan of the engine's walls; returns the first match by GUID or null when none
    /// matches.
    /// </summary>
    public GaiaWall GetGaiaWallByWallGUID(string guid)
    {
        List<GaiaWall> gaiaWalls = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetWalls();
        GaiaWall gaiaWall = null;
        foreach (GaiaWall item in gaiaWalls)
        {
            if (item.GUID == guid)
            {
                gaiaWall = item;
                break;
            }
        }
        return gaiaWall;
    }
    /// <summary>
    /// Scans Result.Rooms rather than the data context's room list; returns the first match or
    /// null.
    /// </summary>
    public GaiaRoom GetGaiaRoomByRoomGUID(string guid)
    {
        GaiaRoom gaiaRoom = null;
        foreach (GaiaRoom item in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (item.GUID == guid)
            {
                gaiaRoom = item;
                break;
            }
        }
        return gaiaRoom;
    }
    /// <summary>
    /// Shows a localized toast and stops when there are no rooms, or when at least one room is
    /// still open; otherwise it asks the UI to show the enter-decoration prompt.
    /// </summary>
    public void CanEnterDeco()
    {
        List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetRooms();
        if (gaiaRooms.Count <= 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("请先画房间"));
            return;
        }
        bool allRoomIsClosedFlag = true;
        foreach (GaiaRoom item in gaiaRooms)
        {
            if (!item.IsClosed)
            {
                allRoomIsClosedFlag = false;
                break;
            }

        }
        if (!allRoomIsClosedFlag)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(MultilingualController.GetLocalizationStringByKey("请先闭合房间"));
            return;
        }
        CSencesController.Instance.fnShowEnterDecoAlert();
    }
    /// <summary>
    /// Must run as a coroutine because it waits for the save and for the end of a frame. newHouseID
    /// must be an integer string, or int.Parse throws a FormatException partway through the switch.
    /// </summary>
    public IEnumerator EnterDecoration(string newHouseID)
    {
        AccurateDrawCreateGObj.current.SetDoorMarkingLineDisplay();
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.my3DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.my2DfloorMarkWallDisplay();
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint();
        // The display type is reset and the loading indicator shown before any data changes.
        ShareMethods.currentProgramData.DisplayType = 0;
        CUserInterface.fnSetLoading("1");

        //在进入装修之前，需要清除房屋中不在使用的商品数据
        foreach (var item in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            // For each room, the product IDs its record marks as removable are collected and
            // purged from program data before saving.
            RoomDto roomDtoData = ShareMethods.GetRoomDtoDataByGUID(item.GUID);
            List<string> allRemoveProductIDs = ShareMethods.shareMethods.getRemoveProductIDsByRoom(roomDtoData);
            ShareMethods.shareMethods.clearDontUsedProByIDs(allRemoveProductIDs);
        }
        // Waits for the JSON save to finish, so the saved state includes the product cleanup but
        // not the column and flue conversion that follows.
        yield return StartCoroutine(DrawRoomScript.drawRoomScript.SaveProgramDataToJson(true));
        AccurateDrawCreateGObj.current.ClearAllAndRenderRoom(false);

        // A failed conversion only shows a toast; the switch into decoration continues anyway.
        var result = AccurateDrawCreateGObj.current.drawingEnginee.EnterDecorationChangeWallColumnAndflue();
        if (!result.IsSuccess)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(result.ErrorMessage);
        }
        // The engine is serialized with ToString and then rebuilt from that same string by
        // weakupDrawingEnginee, so the data read below comes from the reloaded engine.
        ShareMethods.currentProgramData.GaiaHouseSolutionDataString = AccurateDrawCreateGObj.current.drawingEnginee.ToString();
        DrawRoomScript.drawRoomScript.ChangeCurDataGUID(ShareMethods.currentProgramData, true);
        AccurateDrawCreateGObj.current.weakupDrawingEnginee(ShareMethods.currentProgramData.GaiaHouseSolutionDataString);
        // The new house id and a fresh GUID replace the old ones; the loop further down copies
        // this GUID into every group product, so it must run after this line.
        ShareMethods.currentProgramData.id = int.Parse(newHouseID);
        ShareMethods.currentProgramData.gUID = Guid.NewGuid().ToString();
        // Each wall record is re-linked to the room whose wall list contains it. A wall listed by
        // two rooms ends up linked to whichever room comes later in the list.
        List<GaiaRoom> gaiaRooms = AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms;
        if (gaiaRooms != null && gaiaRooms.Count > 0)
        {
            foreach (GaiaRoom item in gaiaRooms)
            {
                List<GaiaWall> GaiaWalls = item.GetWalls();
                foreach (GaiaWall gaiaWall in GaiaWalls)
                {
                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(gaiaWall.GUID);
                    if (roomWallDto != null)
                    {
                        if (roomWallDto.WallmeshARoomGuid != item.GUID)
                        {
                            roomWallDto.WallmeshARoomGuid = item.GUID;
                        }
                    }
                }
            }
        }
        foreach (HouseGroupProduct item in ShareMethods.currentProgramData.groupProductList)
        {
            item.HouseLayoutGUID = ShareMethods.currentProgramData.gUID;
        }

        // Undo and redo history of both the engine and the 2D layer is dropped, textures are
        // cleared, and the UI is told that both buttons are disabled.
        AccurateDrawCreateGObj.current.drawingEnginee.ClearRedoUndoStacks();
        CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.ClearUndoAndRedo();
        ShareMethods.currentProgramData.solutionTextures.Clear();
        string undoReDoStringEr = JsonConvert.SerializeObject(new UndoRedoDisplayStatusData { canUndo = false, canRedo = false });
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(undoReDoStringEr);
        if (ShareMethods.is3D)
        {
            // Switching back from 3D happens before the 2D doors, windows and holes are rebuilt
            // below.
            CHouse3D.cHouse3D.Back2D(true, true);
        }

        // The provider type is set to 1 before the attachment records are rebuilt from engine
        // data.
        ShareMethods.currentProgramData.ProviderType = 1;
        // Called with no wall, so it processes every double-face attachment in the engine and
        // appends door, window and hole records to the wall data.
        CreateRoomWallDoorWinHoleByGaiaData();
        // Waiting one frame lets objects destroyed during the rebuild go away before all rooms are
        // rendered.
        yield return new WaitForEndOfFrame();
        CHouse2D_UndoAndRedo.isRecordHave2D = true;
        AccurateDrawCreateGObj.current.RenderAllRoom();
        List<string> allCreateNDoubleAttachmentGUIDs = new List<string>();
        // Walks every wall record not marked deleted that still has an engine wall, and draws 2D
        // objects for doors, windows and holes that came from the engine.
        for (int i = 0; i < ShareMethods.currentProgramData.WallList.Count; i++)
        {
            RoomWallDto item = ShareMethods.currentProgramData.WallList[i];
            if (item.DeleteStatus != 1)
            {
                GaiaWall gaiaWall = current.GetGaiaWallByWallGUID(item.gUID);
                if (gaiaWall != null)
                {

                    if (item.WallDoorList != null && item.WallDoorList.Count > 0)
                    {
                        for (int j = 0; j < item.WallDoorList.Count; j++)
                        {
                            // The same record is stored on both its face and back wall, so the
                            // GUID list makes each attachment get at most one 2D object. GUIDs are
                            // recorded even when the record is not engine-default.
                            if (item.WallDoorList[j].DeleteStatus != 1 && !allCreateNDoubleAttachmentGUIDs.Contains(item.WallDoorList[j].gUID))
                            {
                                allCreateNDoubleAttachmentGUIDs.Add(item.WallDoorList[j].gUID);
                                if (item.WallDoorList[j].isGaiaDefault)
                                {
                                    // The engine attachment is fetched by GUID and drawn on the
                                    // wall currently being walked.
                                    DoubleFaceAttachment doubleFaceAttachment = current.GetDoubleFaceAttachmentByGUID(item.WallDoorList[j].gUID);
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(doubleFaceAttachment, gaiaWall);
                                }
                            }
                        }
                    }
                    if (item.WallWindowList != null && item.WallWindowList.Count > 0)
                    {
                        for (int j = 0; j < item.WallWindowList.Count; j++)
                        {
                            if (item.WallWindowList[j].DeleteStatus != 1 && !allCreateNDoubleAttachmentGUIDs.Contains(item.WallWindowList[j].gUID))
                            {
                                allCreateNDoubleAttachmentGUIDs.Add(item.WallWindowList[j].gUID);
                                if (item.WallWindowList[j].isGaiaDefault)
                                {
                                    DoubleFaceAttachment doubleFaceAttachment = current.GetDoubleFaceAttachmentByGUID(item.WallWindowList[j].gUID);
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(doubleFaceAttachment, gaiaWall);
                                }
                            }
                        }
                    }
                    if (item.WallHoleList != null && item.WallHoleList.Count > 0)
                    {
                        for (int j = 0; j < item.WallHoleList.Count; j++)
                        {
                            if (item.WallHoleList[j].DeleteStatus != 1 && !allCreateNDoubleAttachmentGUIDs.Contains(item.WallHoleList[j].gUID))
                            {
                                allCreateNDoubleAttachmentGUIDs.Add(item.WallHoleList[j].gUID);
                                if (item.WallHoleList[j].isGaiaDefault)
                                {
                                    DoubleFaceAttachment doubleFaceAttachment = current.GetDoubleFaceAttachmentByGUID(item.WallHoleList[j].gUID);
                                    AccurateDrawCreateGObj.current.create2DDoubleFaceAttachments(doubleFaceAttachment, gaiaWall);
                                }
                            }
                        }
                    }

                }

            }
        }
        // Start points are cleared again after the rebuild; the layout write is started without
        // waiting, and the Athena room is built from the room records.
        AccurateDrawCreateGObj.current.deleteDoubleFaceAttachmentBeginPoint();
        StartCoroutine(ShareMethods.shareMethods.writeCurHouseLayoutDataJsonStr());
        DrawHouseV2SenseController.Instance.CreateAthenaRoomByRoomDto();

    }

    //通过gaia数据创建 门窗洞
    public void CreateRoomWallDoorWinHoleByGaiaData(GaiaDrawingEnginee.GaiaWall _gaiaWall = null)
    {
        // Without a wall, every attachment in the engine is processed; with one, only that wall's
        // attachments are processed.
        List<DoubleFaceAttachment> doubleFaceAttachments;
        if (_gaiaWall == null)
        {
            doubleFaceAttachments = AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments();
        }
        else
        {
            doubleFaceAttachments = _gaiaWall.GetDoubleFaceAttachments();
        }

        foreach (DoubleFaceAttachment item in doubleFaceAttachments)
        {
            // Doors become door records; attachment types other than door, the window types and
            // pass get no record but still go through the 3D cleanup at the end of the loop.
            if (item.Type == AttachmentType.Door)//门 的 情况
            {
                RoomWallDoorDto roomWallDoorDto = new RoomWallDoorDto();
                roomWallDoorDto.gUID = item.GUID;
                roomWallDoorDto.DeleteStatus = 0;
                // A missing height from ground is stored as 0.
                if (item.HeightFromGround.HasValue)
                {
                    roomWallDoorDto.marginFloor = item.HeightFromGround.Value;
                }
                else
                {
                    roomWallDoorDto.marginFloor = 0;
                }
                roomWallDoorDto.distanceFromStart = item.OffsetOfFaceWallLineStartingPoint;
                roomWallDoorDto.wallGUID = item.AttachedWallFaceGUID;
                roomWallDoorDto.backWallDistanceFromStart = item.OffsetOfBackWallLineStartingPoint;
                roomWallDoorDto.backWallGUID = item.AttachedWallBackGUID;
                // Size strings are Length_Width_Height, each times 10; a 90 by 24 by 210 door
                // gives "900_240_2100", and originalSize gets the same value.
                roomWallDoorDto.realSize = (item.Specification.Length * 10).ToString() + "_" + (item.Specification.Width * 10).ToString() + "_" + (item.Specification.Height * 10).ToString();
                roomWallDoorDto.doorProductID = "0";
                // FlipStatus is two characters: the first is 1 when mirrorX is true, the second is
                // 1 when mirrorZ is true, so mirrorX false with mirrorZ true gives "01".
                if (item.mirrorX == false && item.mirrorZ == true)
                {
                    roomWallDoorDto.FlipStatus = "01";
                }
                else if (item.mirrorX == false && item.mirrorZ == false)
                {
                    roomWallDoorDto.FlipStatus = "00";
                }
                if (item.mirrorX == true && item.mirrorZ == true)
                {
                    roomWallDoorDto.FlipStatus = "11";
                }
                else if (item.mirrorX == true && item.mirrorZ == false)
                {
                    roomWallDoorDto.FlipStatus = "10";
                }
                roomWallDoorDto.originalSize = (item.Specification.Length * 10).ToString() + "_" + (item.Specification.Width * 10).ToString() + "_" + (item.Specification.Height * 10).ToString();
                roomWallDoorDto.isGaiaDefault = true;
                //添加到数据里面
                if (roomWallDoorDto.wallGUID != null)
                {
                    // The same record object is added to the face wall's list and, below, to the
                    // back wall's list, so a change made through either wall is seen on both.
                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(roomWallDoorDto.wallGUID);
                    if (roomWallDto != null)
                    {
                        roomWallDto.WallDoorList.Add(roomWallDoorDto);
                    }
                }
                if (roomWallDoorDto.backWallGUID != null)
                {
                    RoomWallDto roomWallDto1 = ShareMethods.GetWallDataByGUID(roomWallDoorDto.backWallGUID);
                    if (roomWallDto1 != null)
                    {
                        roomWallDto1.WallDoorList.Add(roomWallDoorDto);
                    }
                }

            }
            else if (item.Type == AttachmentType.Window || item.Type == AttachmentType.FrenchWindow || item.Type == AttachmentType.BayWindow || item.Type == AttachmentType.LBayWindow)//窗户
            {
                RoomWallWindowDto roomWallWindowDto = new RoomWallWindowDto();
                roomWallWindowDto.gUID = item.GUID;
                roomWallWindowDto.DeleteStatus = 0;
                if (item.HeightFromGround.HasValue)
                {
                    roomWallWindowDto.marginFloor = item.HeightFromGround.Value;
                }
                else
                {
                    roomWallWindowDto.marginFloor = 0;
                }
                roomWallWindowDto.CurWinType = item.Type;
                roomWallWindowDto.distanceFromStart = item.OffsetOfFaceWallLineStartingPoint;
                roomWallWindowDto.wallGUID = item.AttachedWallFaceGUID;
                roomWallWindowDto.backWallDistanceFromStart = item.OffsetOfBackWallLineStartingPoint;
                roomWallWindowDto.backWallGUID = item.AttachedWallBackGUID;
                // Uses the same Length_Width_Height times 10 size string as doors.
                roomWallWindowDto.realSize = (item.Specification.Length * 10).ToString() + "_" + (item.Specification.Width * 10).ToString() + "_" + (item.Specification.Height * 10).ToString();
                roomWallWindowDto.doorProductID = "0";
                // Same two-character mirror encoding as for doors.
                if (item.mirrorX == false && item.mirrorZ == true)
                {
                    roomWallWindowDto.FlipStatus = "01";
                }
                else if (item.mirrorX == false && item.mirrorZ == false)
                {
                    roomWallWindowDto.FlipStatus = "00";
                }
                if (item.mirrorX == true && item.mirrorZ == true)
                {
                    roomWallWindowDto.FlipStatus = "11";
                }
                else if (item.mirrorX == true && item.mirrorZ == false)
                {
                    roomWallWindowDto.FlipStatus = "10";
                }
                roomWallWindowDto.originalSize = (item.Specification.Length * 10).ToString() + "_" + (item.Specification.Width * 10).ToString() + "_" + (item.Specification.Height * 10).ToString();
                roomWallWindowDto.isGaiaDefault = true;
                //添加到数据里面
                if (roomWallWindowDto.wallGUID != null)
                {
                    // The window record is attached to the face wall here and to the back wall
                    // below, again as one shared instance.
                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(roomWallWindowDto.wallGUID);
                    if (roomWallDto != null)
                    {
                        roomWallDto.WallWindowList.Add(roomWallWindowDto);
                    }
                }
                if (roomWallWindowDto.backWallGUID != null)
                {
                    RoomWallDto roomWallDto1 = ShareMethods.GetWallDataByGUID(roomWallWindowDto.backWallGUID);
                    if (roomWallDto1 != null)
                    {
                        roomWallDto1.WallWindowList.Add(roomWallWindowDto);
                    }
                }
            }
            else if (item.Type == AttachmentType.Pass)
            {
                // A pass becomes a wall hole record with the same fields, size string and flip
                // encoding as doors.
                RoomWallHoleDto roomWallHoleDto = new RoomWallHoleDto();
                roomWallHoleDto.gUID = item.GUID;
                roomWallHoleDto.DeleteStatus = 0;
                if (item.HeightFromGround.HasValue)
                {
                    roomWallHoleDto.marginFloor = item.HeightFromGround.Value;
                }
                else
                {
                    roomWallHoleDto.marginFloor = 0;
                }
                roomWallHoleDto.distanceFromStart = item.OffsetOfFaceWallLineStartingPoint;
                roomWallHoleDto.wallGUID = item.AttachedWallFaceGUID;
                roomWallHoleDto.backWallDistanceFromStart = item.OffsetOfBackWallLineStartingPoint;
                roomWallHoleDto.backWallGUID = item.AttachedWallBackGUID;
                roomWallHoleDto.realSize = (item.Specification.Length * 10).ToString() + "_" + (item.Specification.Width * 10).ToString() + "_" + (item.Specification.Height * 10).ToString();
                roomWallHoleDto.doorProductID = "0";
                if (item.mirrorX == false && item.mirrorZ == true)
                {
                    roomWallHoleDto.FlipStatus = "01";
                }
                else if (item.mirrorX == false && item.mirrorZ == false)
                {
                    roomWallHoleDto.FlipStatus = "00";
                }
                if (item.mirrorX == true && item.mirrorZ == true)
                {
                    roomWallHoleDto.FlipStatus = "11";
                }
                else if (item.mirrorX == true && item.mirrorZ == false)
                {
                    roomWallHoleDto.FlipStatus = "10";
                }
                roomWallHoleDto.originalSize = (item.Specification.Length * 10).ToString() + "_" + (item.Specification.Width * 10).ToString() + "_" + (item.Specification.Height * 10).ToString();
                roomWallHoleDto.isGaiaDefault = true;
                //添加到数据里面
                if (roomWallHoleDto.wallGUID != null)
                {
                    // The hole record is attached to the face wall and then to the back wall as
                    // one shared instance.
                    RoomWallDto roomWallDto = ShareMethods.GetWallDataByGUID(roomWallHoleDto.wallGUID);
                    if (roomWallDto != null)
                    {
                        roomWallDto.WallHoleList.Add(roomWallHoleDto);
                    }
                }
                if (roomWallHoleDto.backWallGUID != null)
                {
                    RoomWallDto roomWallDto1 = ShareMethods.GetWallDataByGUID(roomWallHoleDto.backWallGUID);
                    if (roomWallDto1 != null)
                    {
                        roomWallDto1.WallHoleList.Add(roomWallHoleDto);
                    }
                }

            }

            //删除墙面上三件套的3D
            GameObject wall3dObj = null;
            // A GUID of five characters or fewer counts as absent; the face wall is preferred and
            // the back wall is used only when the face GUID is missing.
            if (item.AttachedWallFaceGUID != null && item.AttachedWallFaceGUID.Length > 5)
            {
                wall3dObj = ShareMethods.GetWall3DGObjByWallGUID(item.AttachedWallFaceGUID);
            }
            else if (item.AttachedWallBackGUID != null && item.AttachedWallBackGUID.Length > 5)
            {
                wall3dObj = ShareMethods.GetWall3DGObjByWallGUID(item.AttachedWallBackGUID);
            }
            if (wall3dObj != null)
            {
                // Destroys the first child of the wall's 3D object whose lowercased name contains
                // the attachment GUID; the GUID itself is compared as is.
                for (int j = 0; j < wall3dObj.transform.childCount; j++)
                {
                    GameObject innerChild = wall3dObj.transform.GetChild(j).gameObject;
                    if (innerChild.name.ToLower().Contains(item.GUID))
                    {
                        Destroy(innerChild);
                        break;
                    }
                }
            }

        }
    }

    /// <summary>
    /// 标识开始拖拽的时候
    /// </summary>
    /// <param name="value"></param>
    public void MarkDragBegin(string value)
    {
        // The parsed JSON is kept in curAddMarkData, which MarkDragEnd passes on; all sizes are
        // divided by furnitureScale truncated to int, so with a scale of 10 a length of 600
        // becomes 60.
        curAddMarkData = JsonConvert.DeserializeObject<AddMarkData>(value);
        curAddMarkData.Length = curAddMarkData.Length / (int)ShareMethods.furnitureScale;
        curAddMarkData.Width = curAddMarkData.Width / (int)ShareMethods.furnitureScale;
        curAddMarkData.Length2 = curAddMarkData.Length2 / (int)ShareMethods.furnitureScale;
        curAddMarkData.Width2 = curAddMarkData.Width2 / (int)ShareMethods.furnitureScale;
        curAddMarkData.Height = curAddMarkData.Height / (int)ShareMethods.furnitureScale;
        curAddMarkData.Margin = curAddMarkData.Margin / (int)ShareMethods.furnitureScale;

        // MarkType picks the drag category: 1 and 3 are common, 2 and 10 are wall elements, 4 is
        // cabinet doors, 5, 7, 8 and 9 are the window category, and 6 is wall holes. Any other
        // value stores the data but starts no drag.
        if (curAddMarkData.MarkType == 1)//顶部
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);//顶灯
        }
        else if (curAddMarkData.MarkType == 2 || curAddMarkData.MarkType == 10)//墙区域
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.default3DWallParentID);//墙上元素
        }
        else if (curAddMarkData.MarkType == 3)//地体产品
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultCommon);//地面产品
        }
        else if (curAddMarkData.MarkType == 4)//柜门
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultMenID);//柜门
        }
        else if (curAddMarkData.MarkType == 5 || curAddMarkData.MarkType == 7 || curAddMarkData.MarkType == 8 || curAddMarkData.MarkType == 9)//门、窗、飘窗、L型飘台窗
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultChuangID);//墙上元素
        }
        else if (curAddMarkData.MarkType == 6)//墙洞
        {
            DragProductToU3D.dragProductToU3D.beginDrag(ProduceSortList.defaultWallHole);//墙洞
        }
    }

    /// <summary>
    /// 标识在拖拽经行移动的时候，做什么
    /// </summary>
    /// <param name="value"></param>
    public void MarkDragUpDate(string value)
    {
        // The value is "x_y"; parts after the second are ignored, fewer than two throw, and
        // float.Parse follows the current culture.
        string[] valueList = value.Split('_');
        Vector2 targetPoint = new Vector2();
        targetPoint.x = float.Parse(valueList[0]);
        targetPoint.y = float.Parse(valueList[1]);

        if (ShareMethods.is3D)
        {
            // The 3D flag only tells the drag helper which view the screen point belongs to.
            DragProductToU3D.dragProductToU3D.moveDrag(targetPoint, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.moveDrag(targetPoint, false);
        }
    }
    /// <summary>
    /// 标识拖拽完成 执行相关数据
    /// </summary>
    /// <param name="value"></param>
    public void MarkDragEnd(string value)
    {
        // Same "x_y" parsing as MarkDragUpDate; it ends the drag with the mark data stored by
        // MarkDragBegin, so that call must come first for this drag.
        string[] valueList = value.Split('_');
        Vector2 targetPoint = new Vector2();
        targetPoint.x = float.Parse(valueList[0]);
        targetPoint.y = float.Parse(valueList[1]);

        if (ShareMethods.is3D)
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, targetPoint, true);
        }
        else
        {
            DragProductToU3D.dragProductToU3D.endDragMark(curAddMarkData, targetPoint, false);
        }
    }

    /// <summary>
    /// 
    /// </summary>
    /// <param name="guid"></param>
    /// <returns></returns>
    public DoubleFaceAttachment GetDoubleFaceAttachmentByGUID(string guid)
    {
        // Linear scan of all engine attachments; returns the first match by GUID or null.
        DoubleFaceAttachment doubleFaceAttachment = null;
        foreach (DoubleFaceAttachment item in AccurateDrawCreateGObj.current.drawingEnginee.Result.DataContext.GetDoubleFaceAttachments())
        {
            if (item.GUID == guid)
            {
                doubleFaceAttachment = item;
                break;
            }
        }
        return doubleFaceAttachment;
    }

    /// <summary>
    /// 判断自建模式下所有的房间是否是闭合的
    /// </summary>
    /// <returns></returns>
    public bool AllRoomIsClosed()
    {
        // Returns true when there are no rooms at all, unlike CanEnterDeco, which rejects an empty
        // plan.
        bool allRoomIsClosedFlag = true;
        foreach (GaiaRoom item in AccurateDrawCreateGObj.current.drawingEnginee.Result.Rooms)
        {
            if (item.IsClosed == false)
            {
                allRoomIsClosedFlag = false;
                break;
            }
        }
        return allRoomIsClosedFlag;
    }

    //标识绿色
    private void greenGObj(GameObject lvsegobj)
    {
        // The same object becomes both the current object and currentXNT; the null check below
        // therefore tests the argument itself.
        DrawWallSizeInfo.current.currentObj = lvsegobj;
        DrawWallSizeInfo.current.currentXNT = lvsegobj;
        if (DrawWallSizeInfo.current.currentXNT != null)
        {
            // The size bounds list is replaced by a single entry spanning the object's BoxCollider
            // min and max, and wall size display is switched on; the object needs a BoxCollider.
            DrawWallSizeInfo.furnitureBounds.Clear();
            DrawWallSizeInfo.furnitureBounds.Add(new LineJoint(DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.min, DrawWallSizeInfo.current.currentXNT.GetComponent<BoxCollider>().bounds.max));
            DrawWallSizeInfo.showWallSize = true;
        }

    }

}
