/*
 * Replays one recorded edit step in a 2D house plan editor. Redo reads the step's type and hands
 * the record to a per-type handler, usually with RedoStatus. Most furniture handlers are called
 * once for the main product and, where the record lists them, once more for each product resting
 * on it. The free-draw handlers set or read the shared isBeginUndoOrRedo flag and start undo or
 * redo coroutines on AccurateDrawCreateGObj. UndoDrawHouseV2 swaps the whole house layout JSON
 * with the one stored in the record, rebuilds walls and openings from it, resumes drawing mode if
 * it was active, and restores items that were deleted along with a wall.
 */
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse2D_UndoAndRedo : MonoBehaviour
{
    //重做
    private void Redo(My2DUndoAndRedoData _data)
    {
        // The switch has no default branch, so a step whose type matches no case is ignored and
        // nothing in the scene changes.
        UndoOrRedoType undoOrRedoType = _data.type;
        switch (undoOrRedoType)
        {
            // BiHeRoom, DrawRoomPoint and DrawRectRoom all reach handlers whose redo branch calls
            // RedoDrawHouseV2 with false, so these three step types are redone the same way.
            case UndoOrRedoType.BiHeRoom:
                UndoOrRedoBiHeRoom(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomPoint:
                UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DrawRectRoom:
                UndoOrRedoDrawRectRoom(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteRoom:
                UndoOrRedoDeleteRoom(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddFloor:
                // Only the room data is passed and no status, so this handler gets no undo-or-redo
                // direction from this call.
                UndoOrRedoAddFloor(_data.roomDto);
                break;
            case UndoOrRedoType.AddFurniture:
                UndoOrRedoAddFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddDoorOrWin:
                UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.ReplaceDoorWin://替换门或窗户
                UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveDoorOrWin:
                UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveFurniture:
                // When other products sit on the moved one, the main product is redone first,
                // then each dependent product is redone, so they follow the
                // carrier.
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    // The main product is passed as productDto and each dependent as its own
                    // product, but every call also gets the whole record and the step type, so the
                    // handler can read the shared move data from _data.
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus,  _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                else
                {
                    // With no dependent products only the carrier itself is redone.
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.productDto, _data.type, _data);
                }
                // Bedding is moved separately after the main product so that it stays on it.
                if (_data.beddingDto != null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus, _data.beddingDto, _data.type, _data);
                }
                break;
            case UndoOrRedoType.RotationFurniture:
                // Here the main product is redone before the dependents are checked; with
                // dependents present the order is the same as for a move: carrier first, then each
                // dependent in list order. Bedding is not redone for a rotation.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus,  _data.productDto, _data.type, _data);
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus,  _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                break;
            case UndoOrRedoType.MirrorFurniture:
                // A mirror redoes only the main product; dependents and bedding listed in the
                // record are not passed on.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.RedoStatus,  _data.productDto, _data.type, _data);
                break;
            case UndoOrRedoType.DeleteFurniture:
                UndoOrRedoDeleteFurniture(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeThickness:
                // Wall thickness, door or window mirroring and opening resizing each get only the
                // record with no status, so the handler has to work out the change from the record
                // alone.
                UndoOrRedoWallThickness(_data);
                break;
            case UndoOrRedoType.SplitWall://打断墙壁
                UndoOrRedoSplitWall(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteWall:
                UndoOrRedoDeleteWall(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveWall:
                UndoOrRedoMoveWall(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MovePoint:
                UndoOrRedoMovePoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin:
                // No status is passed here either, so the same call would serve an undo and a redo
                // of a door or window mirror.
                UndoOrRedoSMirrorDoorWin(_data);
                break;
            case UndoOrRedoType.DeleteDoorOrWin:
                UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeDoorOrWin:
                // Resizing a door, window or hole is replayed from the record alone, with no
                // direction passed.
                UndoOrRedoChangeSizeWinAndDoorHole(_data);
                break;
            case UndoOrRedoType.DeletePoint:
                UndoOrRedoDeletePoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.AddGroup:
                UndoOrRedoAddGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DragAddFavGroup:
                UndoOrRedoDragAddFavGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MoveGroup:
                UndoOrRedoMoveGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.MirrorGroup:
                UndoOrRedoMirrorGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.DeleteGroup:
                UndoOrRedoDeleteGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.CopyGroup:
                UndoOrRedoCopyGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.RotationGroup:
                UndoOrRedoRotateGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.SplitGroup:
                UndoOrRedoSplitGroup(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.CreateAround:
                UndoOrRedoCreateAround(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ModifyAroundAngle:
                UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                UndoOrRedoChangeProductSize(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddFirstPoint:
                // The flag is set before every free-draw step; only the add-first-point handler
                // clears it again.
                isBeginUndoOrRedo = true;
                // The add-first-point handler clears the flag at its end in both directions, so
                // for this step the flag is only set while the handler runs.
                UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddSecondPoint:
                isBeginUndoOrRedo = true;
                // The second-point, add-point, close and wall-length handlers shown here never
                // reset isBeginUndoOrRedo, so after these steps the flag stays true.
                UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawBiHe:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawChangeWallLength:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.RedoStatus, _data);
                break;
            // The DrawRoomV3 steps do not touch isBeginUndoOrRedo, unlike the free-draw steps
            // above.
            case UndoOrRedoType.DrawRoomV3_addStartPointSplitWall:
                UndoOrRedoDrawRoomV3addStartPointSplitWall(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DrawRoomV3_addPoint:
                UndoOrRedoDrawRoomV3addPoint(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DrawRoomV3_changeWallSize:
                UndoOrRedoDrawRoomV3changeWallSize(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DrawRoomV3_closeRoom:
                UndoOrRedoDrawRoomV3closeRoom(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DrawRoomV3_deletePoint:
                UndoOrRedoDrawRoomV3deletePoint(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DrawRoomV3_deleteWall:
                UndoOrRedoDrawRoomV3deleteWall(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.DrawRoomV3_splitWall:
                UndoOrRedoDrawRoomV3splitWall(UndoOrRedoStatus.RedoStatus,_data);
                break;
            case UndoOrRedoType.Replace_Product:
                // Replace_Product, Replace_Door, Replace_Win and Replace_Hole each have their own
                // handler, while the PCReplace_ variants below share one handler for doors,
                // windows and holes.
                UndoOrRedoReplaceProduct(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.Replace_Door:
                UndoOrRedoReplaceDoor(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.Replace_Win:
                UndoOrRedoReplaceWin(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.Replace_Hole:
                UndoOrRedoReplaceHole(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.CreateChairArray:
                UndoOrRedoCreateChairArray(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.ChangeChairArry:
                UndoOrRedoChangeChairArry(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.SetAlign:
                UndoOrRedoSetAlign(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.PCReplace_Product:
                UndoOrRedoPCReplace_Product(UndoOrRedoStatus.RedoStatus, _data);
                break;
            case UndoOrRedoType.PCReplace_Door:
                // The last argument selects the opening kind: 1 door, 2 window, 3 hole.
                UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus.RedoStatus, _data,  1);
                break;
            case UndoOrRedoType.PCReplace_Win:
                // Same handler as for doors, with 2 selecting a window.
                UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus.RedoStatus, _data, 2);
                break;
            case UndoOrRedoType.PCReplace_Hole:
                // Same handler again, with 3 selecting a hole.
                UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus.RedoStatus, _data, 3);
                break;
        }
    }

    /// <summary>
    /// Any status other than UndoStatus or RedoStatus does nothing; both branches pass false for
    /// the V3 flag.
    /// </summary>
    private void UndoOrRedoBiHeRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus) {
            UndoDrawHouseV2(_data, false);
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            RedoDrawHouseV2(_data, false);
        }
    }

    //撤消或重做添加第一个点
    private void UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // Undoing the first point keeps drawing mode on, so the user can place a new first point
        // straight away.
        if (status == UndoOrRedoStatus.UndoStatus) {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            // Clearing haveFirstPoint together with destroying the marker object keeps the flag
            // and the scene in step, so no first point is left recorded without an object.
            FreeDrawRoom.current.haveFirstPoint = false;
            Destroy(FreeDrawRoom.current.firstPointGObj);
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            //加载第一个点
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true,false);
        }
        // This reset runs after either branch, closing the window that Redo opened by setting the
        // flag just before the call.
        isBeginUndoOrRedo = false;
    }

    //撤消或重做添加第二个点
    private void UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus) {
            // The flag is cleared before the coroutine starts, so the undo coroutine already sees
            // no second point.
            FreeDrawRoom.current.haveSecondPoint = false;
            // Undoing the second point rolls back the auto-drawn state and then recreates the
            // first point, leaving drawing ready for a new second point.
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
            FreeDrawRoom.current.createFiretOrSecondPoint(_data.firstPoint, true,false);
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            DrawRoomScript.drawRoomScript.isDrawRoom = true;
            // On redo the flag is set before the redo coroutine starts, the reverse of the undo
            // branch.
            FreeDrawRoom.current.haveSecondPoint = true;
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }

    //撤消新建的点
    private void UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // The record is not read here; both directions simply step the auto-drawn state back or
        // forward with true.
        if (status == UndoOrRedoStatus.UndoStatus) {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(true));
        }
    }

    //撤消闭合
    private void UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // The undo branch passes true and the redo branch passes false to their coroutines, so the
        // two directions are not called with matching arguments.
        if (status == UndoOrRedoStatus.UndoStatus) {
            //撤销所有自动绘制的操作
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(true));

        } else if (status == UndoOrRedoStatus.RedoStatus) {
            //恢复所有自动绘制的操作
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    //撤消改变墙壁长度
    private void UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // Both directions pass false here, unlike the add-point handler, which passes true both
        // ways.
        if (status == UndoOrRedoStatus.UndoStatus) {
            //撤销所有自动绘制的操作
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            //恢复所有自动绘制的操作
            StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
        }
    }

    /// <summary>
    /// Same as the close-room handler: the whole layout is swapped through UndoDrawHouseV2 or
    /// RedoDrawHouseV2 with false.
    /// </summary>
    private void UndoOrRedoDrawRoomPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus) {
            UndoDrawHouseV2(_data, false);
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            RedoDrawHouseV2(_data, false);
        }
    }
    
    /// <summary>
    /// A rectangle room is undone and redone through the same layout swap as a point-drawn room.
    /// </summary>
    private void UndoOrRedoDrawRectRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus) {
            UndoDrawHouseV2(_data, false);
        } else if (status == UndoOrRedoStatus.RedoStatus) {
            RedoDrawHouseV2(_data, false);
        }
    }

    /// <summary>
    /// The isDrawRoomV3 flag is not read in this method; every room-drawing undo routes here with
    /// false.
    /// </summary>
    private void UndoDrawHouseV2(My2DUndoAndRedoData _data,bool isDrawRoomV3 = false) {
        // The numbered log messages in this method mark how far it got, so a log that stops
        // between two markers shows which stage failed.
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 begin");

        // Records whether drawing was active before it is ended, so drawing mode can be resumed
        // once the layout has been swapped.
        bool isDrawingRoom = false;
        // The last point drawn now goes into the record, as the walls do below, so the same record
        // resumes drawing from the right point when it swaps back.
        string currentLastPointGUID = DORBERIX.DrawRoom.lastPoint != null ? DORBERIX.DrawRoom.lastPoint.GUID : null;
        // The room selection is dropped before drawing is ended, so no selected room from the old
        // layout stays referenced after the swap.
        DrawRoomScript.drawRoomScript.UnselectedRoom();
        if (DrawRoomScript.drawRoomScript.isDrawRoom) {
            isDrawingRoom = true;
            // Ending drawing here stops the editor from adding points to a layout that is about to
            // be replaced; BeginDrawRoom near the end restarts it.
            DrawRoomScript.drawRoomScript.EndDrawRoom();
        }

        // Any rectangle drawing in progress is ended before the layout is replaced.
        if (DrawRoomScript.drawRoomScript.isDrawRectRoom) {
            DrawRoomScript.drawRoomScript.EndRectDrawRoom();
        }

        // The chosen wall and the highlight on related walls are cleared, since that wall may not
        // exist in the restored layout.
        if (DrawRoomScript.drawRoomScript.currentChooseWall != null) {
            WallCenterLineDrawScript.current.clearSelectWallRelationWallStatus(DrawRoomScript.drawRoomScript.currentChooseWall, 0);
            DrawRoomScript.drawRoomScript.clearCurChooseWall();
        }

        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 2222");

        //设置需要撤销的阿西娜 Json 数据
        string currentAthenaJsonStr = DrawHouseV2SenseController.Instance.AthenaJsonStr;
        // The layout captured in _data is applied first and the current layout was saved just
        // above, so the same record can later swap back the other way.
        DrawHouseV2SenseController.Instance.SetAthenaHouseLayoutSolutionByJson(_data.athenaJsonStr);
        // Everything below reads ShareMethods.currentProgramData.WallList and PointList, so these
        // lists have to reflect the restored JSON by this point.
        DrawHouseV2SenseController.Instance.CreateRoomDtoByAthenaRoom(true);
        // Objects built from the old layout are removed only after the RoomDto data has been
        // rebuilt from the restored JSON; the walls, doors and windows below are recreated from
        // that data.
        DrawHouseV2SenseController.Instance.DeleteObj(); //删除所有阿西娜创建的物体，后面再根据 RoomDto 重新创建
        
        //隐藏所有 Points
        ShareMethods.showOrHidden2DRoomPoint(false);

        //重新创建所有的 walls
        DrawHouseImage.current.ReloadAllWall(true, true,ShareMethods.currentProgramData.WallList, false);

        // First pass only gathers the distinct product IDs of live, non-default doors, windows and
        // holes, so the products can be fetched in one batch call instead of one call per opening.
        List<string> tmpWallRelationAllProductDBIDs = new List<string>();
        // Openings are skipped if they are null, marked deleted (DeleteStatus 1), flagged
        // isGaiaDefault or have no product ID; windows and holes also keep their product ID in
        // doorProductID. For example, two doors sharing product A and one window with product B
        // yield the list [A, B].
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (!wall.IsNullOrDeleted())
            {
                if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
                {
                    for (int j = 0; j < wall.WallDoorList.Count; j++)
                    {
                        var doorDto = wall.WallDoorList[j];
                        if (doorDto != null && doorDto.DeleteStatus != 1 && !doorDto.isGaiaDefault &&
                            !string.IsNullOrEmpty(doorDto.doorProductID) && !tmpWallRelationAllProductDBIDs.Contains(doorDto.doorProductID))
                        {
                            tmpWallRelationAllProductDBIDs.Add(doorDto.doorProductID);
                        }
                    }
                }
                // Windows are collected under the same rules as doors and into the same list, so a
                // product shared by a door and a window is requested once.
                if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    for (int j = 0; j < wall.WallWindowList.Count; j++)
                    {
                        var windowDto = wall.WallWindowList[j];
                        if (windowDto != null && windowDto.DeleteStatus != 1 && !windowDto.isGaiaDefault &&
                            !string.IsNullOrEmpty(windowDto.doorProductID) && !tmpWallRelationAllProductDBIDs.Contains(windowDto.doorProductID))
                        {
                            tmpWallRelationAllProductDBIDs.Add(windowDto.doorProductID);
                        }
                    }
                }
                // Holes follow the same rules, which completes the set of product IDs for the
                // batch fetch.
                if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
                {
                    for (int j = 0; j < wall.WallHoleList.Count; j++)
                    {
                        var holeDto = wall.WallHoleList[j];
                        if (holeDto != null && holeDto.DeleteStatus != 1 && !holeDto.isGaiaDefault &&
                            !string.IsNullOrEmpty(holeDto.doorProductID) && !tmpWallRelationAllProductDBIDs.Contains(holeDto.doorProductID))
                        {
                            tmpWallRelationAllProductDBIDs.Add(holeDto.doorProductID);
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 3333");

        // The dictionary is keyed by product ID, and every lookup below goes through GetProductDto
        // on it rather than indexing it directly.
        Dictionary<string, Products> resultDic = CSencesController.Instance.fnGetProductsByIDs(tmpWallRelationAllProductDBIDs);
        // GUIDs already handled are tracked because an opening can appear in the lists of more
        // than one wall; without this the same door or window could be created twice.
        List<string> tmpisCreateWallRelationDoorWinHoleGUIDs = new List<string>();
        // Unlike the first pass, this pass does not filter isGaiaDefault openings or empty product
        // IDs, so such openings that already have an object are still moved to match the restored
        // data.
        foreach (RoomWallDto wall in ShareMethods.currentProgramData.WallList)
        {
            if (!wall.IsNullOrDeleted())
            {
                // Opening objects are found as children of the wall object by their GUID, so the
                // wall object is looked up once per wall and reused for doors, windows and holes.
                GameObject wallGObj = ShareMethods.GetWallGObj(wall);
                if (wall.WallDoorList != null && wall.WallDoorList.Count > 0)
                {
                    for (int j = 0; j < wall.WallDoorList.Count; j++)
                    {
                        if (wall.WallDoorList[j] != null && wall.WallDoorList[j].DeleteStatus != 1)
                        {
                            // The handled-GUID list is shared by doors, windows and holes across
                            // all walls, so an opening listed under two walls is handled only
                            // under the first one met.
                            if (!tmpisCreateWallRelationDoorWinHoleGUIDs.Contains(wall.WallDoorList[j].gUID))
                            {
                                tmpisCreateWallRelationDoorWinHoleGUIDs.Add(wall.WallDoorList[j].gUID);
                                // A missing child object means the rebuilt wall has no visual for
                                // this opening yet, so a loading box is created; otherwise the
                                // existing object is only moved to match the restored data.
                                if (ShareMethods.GetSubGameObjectBySubName(wallGObj, wall.WallDoorList[j].gUID) == null)
                                {
                                    Products doorProduct = resultDic.GetProductDto(wall.WallDoorList[j].doorProductID);
                                    // Openings whose product is not in the fetched result are
                                    // skipped and stay without a 2D object.
                                    if (doorProduct != null)
                                    {
                                        // The thumbnail download is started before the loading box
                                        // is created, so the box can show the product image once
                                        // it arrives.
                                        DownloadManage.downloadManage.downloadButtonImageUrl(doorProduct.ButtonImageUrl, doorProduct);
                                        // The three data slots are door, window and hole; only the
                                        // slot that matches the list being walked is filled and
                                        // the other two stay null.
                                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(wall.WallDoorList[j], null, null, doorProduct);
                                    }
                                }
                                else
                                {
                                    // The wall is passed along with the door so the object's 2D
                                    // position is worked out against the wall it belongs to in the
                                    // restored data.
                                    ShareMethods.RefreshDoorAndWinLocationTo2D(wall, wall.WallDoorList[j], null, null);
                                }
                            }
                        }
                    }
                }
                // Windows go through the same create-or-refresh choice as doors, with the window
                // in the second slot.
                if (wall.WallWindowList != null && wall.WallWindowList.Count > 0)
                {
                    for (int j = 0; j < wall.WallWindowList.Count; j++)
                    {
                        if (wall.WallWindowList[j] != null && wall.WallWindowList[j].DeleteStatus != 1)
                        {
                            if (!tmpisCreateWallRelationDoorWinHoleGUIDs.Contains(wall.WallWindowList[j].gUID))
                            {
                                tmpisCreateWallRelationDoorWinHoleGUIDs.Add(wall.WallWindowList[j].gUID);
                                if (ShareMethods.GetSubGameObjectBySubName(wallGObj, wall.WallWindowList[j].gUID) == null)
                                {
                                    Products winProduct = resultDic.GetProductDto(wall.WallWindowList[j].doorProductID);
                                    if (winProduct != null)
                                    {
                                        DownloadManage.downloadManage.downloadButtonImageUrl(winProduct.ButtonImageUrl, winProduct);
                                        // The window goes in the second slot of the loading-box
                                        // call, with the door and hole slots left null.
                                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, wall.WallWindowList[j], null, winProduct);
                                    }
                                }
                                else
                                {
                                    // Only the window slot is filled, so the refresh repositions
                                    // just this window on its wall.
                                    ShareMethods.RefreshDoorAndWinLocationTo2D(wall, null, wall.WallWindowList[j], null);
                                }
                            }
                        }
                    }
                }
                // Holes use the same flow, with the hole in the third slot of both the create and
                // the refresh calls.
                if (wall.WallHoleList != null && wall.WallHoleList.Count > 0)
                {
                    for (int j = 0; j < wall.WallHoleList.Count; j++)
                    {
                        if (wall.WallHoleList[j] != null && wall.WallHoleList[j].DeleteStatus != 1)
                        {
                            if (!tmpisCreateWallRelationDoorWinHoleGUIDs.Contains(wall.WallHoleList[j].gUID))
                            {
                                tmpisCreateWallRelationDoorWinHoleGUIDs.Add(wall.WallHoleList[j].gUID);
                                if (ShareMethods.GetSubGameObjectBySubName(wallGObj, wall.WallHoleList[j].gUID) == null)
                                {
                                    Products holeProduct = resultDic.GetProductDto(wall.WallHoleList[j].doorProductID);
                                    if (holeProduct != null)
                                    {
                                        DownloadManage.downloadManage.downloadButtonImageUrl(holeProduct.ButtonImageUrl, holeProduct);
                                        // The hole goes in the third slot, the same order used by
                                        // the refresh call below.
                                        DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorWinLoadingBoxIn2D(null, null, wall.WallHoleList[j], holeProduct);
                                    }
                                }
                                else
                                {
                                    ShareMethods.RefreshDoorAndWinLocationTo2D(wall,null, null, wall.WallHoleList[j]);
                                }
                            }
                        }
                    }
                }
            }
        }

        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 44444");

        //重新加载墙体标注线
        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();

        //数据替换
        _data.athenaJsonStr = currentAthenaJsonStr;
        // After the swap the record holds the layout and last point from before this call. For
        // example, if the scene shows layout A and the record holds B, the scene now shows B and
        // the record holds A, so applying the same record again swaps back.
        string resumeLastPointGUID = _data.drawRoomLastPointGUID;
        _data.drawRoomLastPointGUID = currentLastPointGUID;

        // Point and wall selection markers are cleared whether or not drawing resumes, since they
        // may belong to objects that no longer exist.
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
        // Drawing resumes from the point recorded when the step was captured, so the next segment
        // starts where the user had stopped.
        if (isDrawingRoom)
        {
            // Drawing restarts only if it was active when this method began; a stored last-point
            // GUID is used only in that case.
            DrawRoomScript.drawRoomScript.BeginDrawRoom(false);
            if (resumeLastPointGUID != null)
            {
                //这应该是绘制时记录的最后一个点GUID
                AthenaPoint lastPoint = AthenaPoint.getAthenaPointByGUID(resumeLastPointGUID);
                // If the stored point no longer exists in the restored layout, drawing still
                // resumes, but without a start point and with the alert outline cleared.
                if (lastPoint != null)
                {
                    // The start point is set both on DORBERIX.DrawRoom and on DrawRoomScript, so
                    // both hold the same point to continue from.
                    DORBERIX.DrawRoom.RecordLastPoint(lastPoint);
                    DrawRoomScript.drawRoomScript._lastPoint = ShareMethods.GetPointDataByGUID(lastPoint.GUID);
                    // The old origin point is deselected before the new one is set, so only one
                    // point shows the selected state.
                    if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    {
                        DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, false);
                    }
                    DrawRoomScript.drawRoomScript.gaOrigenPoint = ShareMethods.GetPointGObj(lastPoint);
                    if (DrawRoomScript.drawRoomScript.gaOrigenPoint != null)
                    {
                        DrawHouseImage.current.setPointSelectedStatus(DrawRoomScript.drawRoomScript.gaOrigenPoint, true);
                    }
                    

                    // Dropping the last alert vertex keeps the alert outline in step with the
                    // reverted point; when the last point no longer exists the whole outline is
                    // cleared.
                    if (DrawHouseImage.current.AlertMeshVertices.Count > 0)
                    {
                        // The outline loses exactly one vertex, the most recent one; for example
                        // four vertices become three. An empty list is left alone.
                        DrawHouseImage.current.AlertMeshVertices.RemoveAt(DrawHouseImage.current.AlertMeshVertices.Count - 1);
                    }
                }
                else
                {
                    DrawHouseImage.current.AlertMeshVertices.Clear();
                }
            }
            // On phones the anchor button is reset only when no point is being dragged, so a drag
            // in progress is not interrupted.
            if (ShareMethods.curDeviceType == MyDeviceType.iPhone || ShareMethods.curDeviceType == MyDeviceType.Android)
            {
                // The flag starts as true and is only switched off; once a dragging point is found
                // it stays false for the rest of the scan.
                bool isNotDrag = true;
                // Scans every live point; a single point tagged as dragging is enough to skip the
                // reset.
                for (int count = ShareMethods.currentProgramData.PointList.Count - 1; count >= 0; count--)
                {
                    RoomPointDto point = ShareMethods.currentProgramData.PointList[count];
                    if (!point.IsNullOrDeleted())
                    {
                        // The tag test is a substring match on the point object's tag, and the
                        // loop keeps scanning after a match, which does not change the result.
                        if (ShareMethods.GetPointGObj(point).tag.Contains("DragingPoint"))
                        {
                            isNotDrag = false;
                        }
                    }
                }
                if (isNotDrag)
                {
                    // The anchor button is reset only when the top button panel is open in
                    // wall-drawing mode and the tip panel window exists; otherwise nothing is
                    // reset.
                    if (MobileUIManager.GetWindow<MobileTopBtnPanel>() != null && MobileUIManager.GetWindow<MobileTopBtnPanel>().getOpenType() == OpenType.DrawWall
                        && MobileUIManager.GetWindow<MobileTipPanel>() != null)
                    {
                        MobileUIManager.GetWindow<MobileTipPanel>().ResetAnchorBtnAction();
                    }
                }
            }

        }

        // Products, custom images and lines deleted together with a wall are restored by clearing
        // their delete flag; this assumes every listed GUID still resolves to an object.
        if (_data.deleteWallRelationalProGUIDs != null)
        {
            // Each GUID is looked up again in the restored data, and setting DeleteStatus to 0
            // marks the product live again.
            foreach (string productGUID in _data.deleteWallRelationalProGUIDs)
            {
                var tmpProduct = ShareMethods.GetProductDataByGUID(productGUID);
                tmpProduct.DeleteStatus = 0;
            }
        }

        if (_data.deleteWallRelationalCustomImageGUIDs != null)
        {
            foreach (string customImageGUID in _data.deleteWallRelationalCustomImageGUIDs)
            {
                var tmpUserCustomImage = ShareMethods.GetUserCustomImageDataByGUID(customImageGUID, false);
                // Custom images mark deletion with State rather than DeleteStatus, so State is the
                // field reset here.
                tmpUserCustomImage.State = 0;
            }
        }

        // Lines are restored only when the record holds both the list of line GUIDs and the GUID
        // text of the deleted wall.
        if (_data.deleteWallRelationalYaoXianGUIDs != null && !string.IsNullOrEmpty(_data.deleteWallGUID))
        {
            foreach (var item in ShareMethods.currentProgramData.WallList)
            {
                // Contains is a substring test on deleteWallGUID, so that string may hold several
                // wall GUIDs; every wall that matches is handled.
                if (item != null && !string.IsNullOrEmpty(item.gUID) && _data.deleteWallGUID.Contains(item.gUID))
                {
                    // For each matching wall, every recorded line GUID is searched in that wall's
                    // line list, and the first line with that GUID is reset.
                    foreach (string tmpDeleteWallRelationalYaoXianGUID in _data.deleteWallRelationalYaoXianGUIDs)
                    {
                        foreach (var tmpWallRelationalYaoXianDto in item.YaoXianList)
                        {
                            if (tmpWallRelationalYaoXianDto != null && tmpWallRelationalYaoXianDto.GUID == tmpDeleteWallRelationalYaoXianGUID)
                            {
                                // Setting DeleteStatus back to 0 revives the line in the data
                                // only; no 2D object is rebuilt for it in this method.
                                tmpWallRelationalYaoXianDto.DeleteStatus = 0;
                                // Each line GUID is expected at most once in a wall's list, so the
                                // search stops at the first match.
                                break;
                            }
                        }
                    }
                }
            }
        }

        // The last log marker is reached only if every step above finished without an exception.
        ShareMethods.shareMethods.AddLogStrMessage("UndoDrawHouseV2 55555");
    }
}
