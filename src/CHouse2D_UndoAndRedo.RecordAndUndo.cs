/*
 * Records edits to the 2D house plan in a bounded history list and replays them as undo or redo
 * steps. Each Insert method does the same things in order: it snapshots its inputs into a new
 * My2DUndoAndRedoData, drops any records after the cursor curUndoAndRedoNum, appends the new
 * record, evicts the oldest record when the list grows past maxUndoAndRedoNum, and moves the
 * cursor to the end. UndoOrRedoOperation moves the cursor one step back or forward and hands the
 * record at that position to Undo or Redo. Undo dispatches on the record type to a handler for
 * that action. After a change, setUndoRedoStatus reports as JSON whether undo and redo are
 * currently possible, and the flag isBeginUndoOrRedo blocks new requests while it is set.
 */
using DtsMath;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

public partial class CHouse2D_UndoAndRedo : MonoBehaviour
{
    //PC版，墙体，小部件替换记录要恢复的
    public void InsertPCReplaceUndoAndRedo(UndoOrRedoType type, Dictionary<string, string> allChangeProOriginalIDDic, Dictionary<string, string> allChangeProNewIDDic)
    {
        // Records a replacement as only a type and two ID dictionaries, with no DTO snapshots. The
        // type later selects one of the PC replace handlers in Undo, and those handlers read back
        // these two maps.
        ShareMethods.shareMethods.AddLogStrMessage("InsertPCReplaceUndoAndRedo type = " + type.ToString());
        // Each of the three Insert methods writes the current layout before it touches the
        // history, and each one sets isRecordHave2D to true.
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        // Cursor invariant: records in [0, curUndoAndRedoNum) are applied and can be undone, and
        // records in [curUndoAndRedoNum, Count) were undone and can be redone. A new action leaves
        // that redo tail without meaning, so the tail is discarded before the new record is added.
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            // The loop walks from the end down so that each index stays valid as RemoveAt shrinks
            // the list. For example, with 5 records and the cursor at 3, it removes index 4 and
            // then index 3, leaving 3 records. Each dropped record is passed to DeleteProGObj
            // before it leaves the list.
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        My2DUndoAndRedoData tempData = new My2DUndoAndRedoData();
        tempData.type = type;
        // Copying into new dictionaries keeps the record unchanged if the caller later edits or
        // reuses its own maps.
        tempData.allChangeProOriginalIDDic = new Dictionary<string, string>(allChangeProOriginalIDDic);
        tempData.allChangeProNewIDDic = new Dictionary<string, string>(allChangeProNewIDDic);

        _my2DUndoAndRedoList.Add(tempData);
        // The history is bounded by removing one record from the front after the add. For example,
        // with maxUndoAndRedoNum at 4 and 4 records, the add makes 5, index 0 is removed, and 4
        // records remain.
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }
        // The cursor ends past the newest record, so after any insert there is something to undo
        // and nothing to redo.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        // Refreshes the undo and redo display state for the new cursor.
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertPCReplaceUndoAndRedo type = " + type.ToString() + "   end");
    }
    //增加撤销
    public void InsertUndoAndRedo(UndoOrRedoType type, RoomPointDto lastPointDto, RoomWallDto wallDto,
    RoomDto roomDto, RoomProductDto productDto, RoomWallDoorDto doorDto, RoomWallWindowDto winDto, RoomWallHoleDto holeDto,
    List<RoomPointDto> addPoints, List<RoomPointDto> delPoints, List<RoomWallDto> addWalls, List<RoomWallDto> delWalls, List<RoomProductDto> delProducts,
    RoomPointDto currentPointDto, RoomWallDto currentWallDto, List<RoomProductDto> onCurrentProducts, List<RoomDto> currentRooms,
    List<GameObject> delPointGObjs, List<GameObject> delWallGObjs, RoomProductDto beddingProDto,
    HouseGroupProduct cGroupPro, HouseProAround cAroundPro, List<HouseGroupProduct> cGroupList, string athenaJson = null)
    {
        // General recorder for point, wall, room, product, door, window, hole and group edits.
        // Callers pass null or an empty list for anything the action does not touch, and the
        // matching record fields are then left as the new record holds them.
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString());
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        // A fresh record is built on each call, and its type decides which handler Undo picks
        // later.
        My2DUndoAndRedoData tempData = new My2DUndoAndRedoData();
        tempData.type = type;
        // The JSON string is stored as given, without being parsed or checked.
        tempData.athenaJsonStr = athenaJson;
        if (lastPointDto != null)
        {
            // Most single DTOs are cloned so that later edits to the live plan do not change the
            // snapshot. The current point and the current wall, just below, are kept as the
            // caller's own instances.
            tempData.pointDto = lastPointDto.Clone();
        }

        if (currentPointDto != null)
        {
            tempData.currentPointDto = currentPointDto;
        }
        if (currentWallDto != null)
        {
            tempData.currentWallDto = currentWallDto;
        }
        if (wallDto != null)
        {
            ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo wallDto = " + wallDto.gUID);
            tempData.wallDto = wallDto.Clone();
        }
        if (roomDto != null)
        {
            tempData.roomDto = roomDto.Clone();
        }
        if (productDto != null)
        {
            tempData.productDto = productDto.Clone();
        }
        if (doorDto != null)
        {
            tempData.doorDto = doorDto.Clone();
        }
        if (winDto != null)
        {
            tempData.winDto = winDto.Clone();
        }
        if (holeDto != null)
        {
            tempData.holeDto = holeDto.Clone();
        }
        if (beddingProDto != null)
        {
            tempData.beddingDto = beddingProDto.Clone();
        }

        // Each DTO list is copied item by item into a record list that is created only when
        // needed. A null or empty input adds nothing.
        if (addPoints != null && addPoints.Count > 0)
        {
            if (tempData.addPoints == null)
            {
                tempData.addPoints = new List<RoomPointDto>();
            }
            foreach (RoomPointDto item in addPoints)
            {
                RoomPointDto tempPointDto = item.Clone();
                tempData.addPoints.Add(tempPointDto);
            }
        }
        if (delPoints != null && delPoints.Count > 0)
        {
            if (tempData.delPoints == null)
            {
                tempData.delPoints = new List<RoomPointDto>();
            }
            foreach (RoomPointDto item in delPoints)
            {
                RoomPointDto tempPointDto = item.Clone();
                tempData.delPoints.Add(tempPointDto);
            }
        }
        // For the GameObject lists only the list itself is new. The entries are the same scene
        // objects the caller passed, so the record refers to those objects and not to copies.
        if (delPointGObjs != null && delPointGObjs.Count > 0)
        {
            if (tempData.delPointGObjs == null)
            {
                tempData.delPointGObjs = new List<GameObject>();
            }
            tempData.delPointGObjs.AddRange(delPointGObjs);
        }
        if (delWallGObjs != null && delWallGObjs.Count > 0)
        {
            if (tempData.delWallGObjs == null)
            {
                tempData.delWallGObjs = new List<GameObject>();
            }
            tempData.delWallGObjs.AddRange(delWallGObjs);
        }
        if (addWalls != null && addWalls.Count > 0)
        {
            if (tempData.addWalls == null)
            {
                tempData.addWalls = new List<RoomWallDto>();
            }
            foreach (RoomWallDto item in addWalls)
            {
                RoomWallDto wDto = item.Clone();
                tempData.addWalls.Add(wDto);
            }
        }
        if (delWalls != null && delWalls.Count > 0)
        {
            if (tempData.delWalls == null)
            {
                tempData.delWalls = new List<RoomWallDto>();
            }
            foreach (RoomWallDto item in delWalls)
            {
                RoomWallDto wDto = item.Clone();
                tempData.delWalls.Add(wDto);
            }
        }
        if (delProducts != null && delProducts.Count > 0)
        {
            if (tempData.delProducts == null)
            {
                tempData.delProducts = new List<RoomProductDto>();
            }
            foreach (RoomProductDto item in delProducts)
            {
                RoomProductDto pDto = item.Clone();
                tempData.delProducts.Add(pDto);
            }
        }
        if (onCurrentProducts != null && onCurrentProducts.Count > 0)
        {
            if (tempData.onCurrentProducts == null)
            {
                tempData.onCurrentProducts = new List<RoomProductDto>();
            }
            foreach (RoomProductDto item in onCurrentProducts)
            {
                RoomProductDto pDto = item.Clone();
                tempData.onCurrentProducts.Add(pDto);
            }
        }
        if (currentRooms != null && currentRooms.Count > 0)
        {
            if (tempData.currentRooms == null)
            {
                tempData.currentRooms = new List<RoomDto>();
            }
            foreach (var item in currentRooms)
            {
                RoomDto rDto = item.Clone();
                tempData.currentRooms.Add(rDto);
            }
        }
        // The group and the surrounding product are cloned in the same way as the DTOs above, and
        // the group list below is cloned item by item.
        if (cGroupPro != null)
        {
            tempData.houseGroupPro = cGroupPro.Clone();
        }
        if (cAroundPro != null)
        {
            tempData.houseProAround = cAroundPro.Clone();
        }
        if (cGroupList != null && cGroupList.Count > 0)
        {
            if (tempData.houseGroupProList == null)
            {
                tempData.houseGroupProList = new List<HouseGroupProduct>();
            }
            foreach (HouseGroupProduct pDto in cGroupList)
            {
                HouseGroupProduct tempPDto = pDto.Clone();
                tempData.houseGroupProList.Add(tempPDto);
            }
        }
        // From here the steps match InsertPCReplaceUndoAndRedo: append, evict one record if the
        // list is past maxUndoAndRedoNum, move the cursor to the end, and refresh the status.
        _my2DUndoAndRedoList.Add(tempData);
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString() + "   end");
    }
    public void InsertUndoAndRedo(UndoOrRedoType type, List<HouseGroupProduct> groupDtos, List<RoomProductDto> roomProductDtos, List<string> proGUIDList = null, RoomProductDto oldArrayProduct = null, ChairArrayMessage chairArrayMsg = null)
    {
        // Overload for group and array edits. Instead of cloning, it stores groups and products as
        // Newtonsoft JSON strings, which stay independent of the live objects.
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString());
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }
        My2DUndoAndRedoData tempData = new My2DUndoAndRedoData();
        tempData.type = type;
        List<string> groupDtosJson = new List<string>();
        List<string> proDtoJsonList = new List<string>();

        // Null entries are skipped, so a JSON list can be shorter than its input. Both JSON lists
        // are assigned to the record even when they are empty.
        if (groupDtos != null && groupDtos.Count > 0)
        {
            foreach (var item in groupDtos)
            {
                if (item != null)
                {
                    string groupJson = JsonConvert.SerializeObject(item);
                    groupDtosJson.Add(groupJson);
                }
            }
        }
        if (roomProductDtos != null && roomProductDtos.Count > 0)
        {
            foreach (var item in roomProductDtos)
            {
                if (item != null)
                {
                    string proJson = JsonConvert.SerializeObject(item);
                    proDtoJsonList.Add(proJson);
                }
            }
        }
        tempData.groupDtosJson = groupDtosJson;
        tempData.proDtoJsonList = proDtoJsonList;
        if (proGUIDList != null)
        {
            // The GUID list and the old product are copied, but the chair message below is stored
            // as the instance the caller passed.
            tempData.proGUIDList = new List<string>(proGUIDList);
        }
        if (oldArrayProduct != null)
        {
            // The old array product goes into the productDto field, the same field the general
            // overload fills from its productDto argument.
            tempData.productDto = oldArrayProduct.Clone();
        }
        if (chairArrayMsg != null)
        {
            tempData.chairArrayMsg = chairArrayMsg;
        }
        _my2DUndoAndRedoList.Add(tempData);
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString() + "   end");
    }

    public void setUndoRedoStatus()
    {
        // Both flags come from the cursor and the list length alone. For example, 3 records with
        // the cursor at 0 give canUndo false and canRedo true, and the cursor at 3 gives canUndo
        // true and canRedo false.
        UndoRedoDisplayStatusData data = new UndoRedoDisplayStatusData();
        if (curUndoAndRedoNum > 0)
        {
            data.canUndo = true;
        }
        else
        {
            data.canUndo = false;
        }
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            data.canRedo = true;
        }
        else
        {
            data.canRedo = false;
        }
        // The flags are sent as a JSON string to the scene controller's display-status method.
        string str = JsonConvert.SerializeObject(data);
        CSencesController.Instance.fnUndoOrRedoDisplayStatus(str);
    }

    public void UndoOrRedoOperation(UndoOrRedoStatus status)
    {
        ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation begin");
        // When ProviderVersion and ProviderType are both 2, the whole step goes to the
        // accurate-drawing coroutines, each called with false. On this path the method neither
        // moves curUndoAndRedoNum nor calls setUndoRedoStatus.
        if (ShareMethods.currentProgramData.ProviderVersion == 2
            && ShareMethods.currentProgramData.ProviderType == 2)
        {
            // isBeginUndoOrRedo is set before the coroutine starts, so repeated requests are
            // ignored while it runs. This method never clears the flag.
            if (isBeginUndoOrRedo == false)
            {
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    isBeginUndoOrRedo = true;
                    StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomUndoAction(false));
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    isBeginUndoOrRedo = true;
                    StartCoroutine(AccurateDrawCreateGObj.current.accurateDrawRoomRedoAction(false));
                }
            }
        }
        else
        {
            // Requests that arrive while isBeginUndoOrRedo is set are dropped, with no end log and
            // no status refresh.
            if (isBeginUndoOrRedo == false)
            {
                if (status == UndoOrRedoStatus.UndoStatus)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation UndoStatus curUndoAndRedoNum= " + curUndoAndRedoNum.ToString());
                    // Undo takes the record just before the cursor and applies it before the
                    // cursor moves. For example, with the cursor at 3, index 2 is undone and the
                    // cursor becomes 2.
                    if (curUndoAndRedoNum > 0 && curUndoAndRedoNum - 1 < _my2DUndoAndRedoList.Count)
                    {
                        My2DUndoAndRedoData undoData = _my2DUndoAndRedoList[curUndoAndRedoNum - 1];
                        Undo(undoData);
                        curUndoAndRedoNum--;
                        //更新标注
                        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                        if (curUndoAndRedoNum < 0)
                        {
                            curUndoAndRedoNum = 0;
                        }
                    }
                }
                else if (status == UndoOrRedoStatus.RedoStatus)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation RedoStatus curUndoAndRedoNum= " + curUndoAndRedoNum.ToString());
                    // Redo takes the record at the cursor itself and then advances. For example,
                    // with 4 records and the cursor at 2, index 2 is redone and the cursor becomes
                    // 3.
                    if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
                    {
                        My2DUndoAndRedoData redoData = _my2DUndoAndRedoList[curUndoAndRedoNum];
                        // The matching redo handler runs before the cursor moves, in the same
                        // order as undo, and the wall marking lines are reloaded after both.
                        Redo(redoData);
                        curUndoAndRedoNum++;
                        //更新标注
                        DrawRoomScript.drawRoomScript.ReloadWallMarkingLine();
                    }
                }
                ShareMethods.shareMethods.AddLogStrMessage("UndoOrRedoOperation end curUndoAndRedoNum= " + curUndoAndRedoNum.ToString());
                // This runs after either branch, even when neither bound check allowed a step.
                setUndoRedoStatus();
            }
        }
    }
    private void Undo(My2DUndoAndRedoData _data)
    {
        // Maps each record type to its handler, passing UndoStatus to handlers that serve both
        // directions. A type with no case here changes nothing, yet UndoOrRedoOperation still
        // moves the cursor past that record.
        UndoOrRedoType type = _data.type;
        switch (type)
        {
            case UndoOrRedoType.BiHeRoom://比合
                UndoOrRedoBiHeRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomPoint://绘制房间
                UndoOrRedoDrawRoomPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRectRoom://绘制矩形房间
                UndoOrRedoDrawRectRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteRoom:
                UndoOrRedoDeleteRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddFloor://增加地板
                // The AddFloor handler receives only the saved room. The thickness, door or window
                // mirror, and door or window size handlers take the record but no direction
                // argument.
                UndoOrRedoAddFloor(_data.roomDto);
                break;
            case UndoOrRedoType.AddFurniture://增加家具
                UndoOrRedoAddFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddDoorOrWin://增加门和窗
                UndoOrRedoAddDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ReplaceDoorWin://替换门和窗
                UndoOrRedoReplaceDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveDoorOrWin://移动门
                UndoOrRedoMoveDoorOrWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveFurniture://移动家具
                // A move reverts the main product first, then each product in onCurrentProducts in
                // list order, then the bedding product if one was saved.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                if (_data.beddingDto != null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
                }
                break;
            case UndoOrRedoType.RotationFurniture://旋转家具
                // A rotation reverts the same products as a move but in a different order: the
                // bedding product comes before the onCurrentProducts entries.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                if (_data.beddingDto != null)
                {
                    UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.beddingDto, _data.type, _data);
                }
                if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
                {
                    for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                    {
                        UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.onCurrentProducts[i], _data.type, _data);
                    }
                }
                break;
            case UndoOrRedoType.MirrorFurniture:
                // A mirror reverts only the main product, even when onCurrentProducts or a bedding
                // product are present on the record.
                UndoOrRedoChangeFurniture(UndoOrRedoStatus.UndoStatus, _data.productDto, _data.type, _data);
                break;
            case UndoOrRedoType.DeleteFurniture:
                UndoOrRedoDeleteFurniture(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeThickness:
                UndoOrRedoWallThickness(_data);
                break;
            case UndoOrRedoType.SplitWall://分割墙
                UndoOrRedoSplitWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteWall://删除墙
                UndoOrRedoDeleteWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveWall://移动墙
                UndoOrRedoMoveWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MovePoint://移动墙点
                UndoOrRedoMovePoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MirrorDoorOrWin://镜像门或窗
                UndoOrRedoSMirrorDoorWin(_data);
                break;
            case UndoOrRedoType.DeleteDoorOrWin://删除门或窗
                UndoOrRedoDeleteDoorWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeDoorOrWin://修改门和窗的大小
                UndoOrRedoChangeSizeWinAndDoorHole(_data);
                break;
            case UndoOrRedoType.DeletePoint://删除墙点
                UndoOrRedoDeletePoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.AddGroup:
                UndoOrRedoAddGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DragAddFavGroup:
                UndoOrRedoDragAddFavGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MoveGroup:
                UndoOrRedoMoveGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.MirrorGroup:
                UndoOrRedoMirrorGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DeleteGroup:
                UndoOrRedoDeleteGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.CopyGroup:
                UndoOrRedoCopyGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.RotationGroup:
                UndoOrRedoRotateGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.SplitGroup:
                UndoOrRedoSplitGroup(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.CreateAround:
                UndoOrRedoCreateAround(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ModifyAroundAngle:
                UndoOrRedoModifyAroundAngle(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeSuCai:
                UndoOrRedoChangeProductSize(UndoOrRedoStatus.UndoStatus, _data);
                break;
            #region 精准绘图相关
            // Each free-drawing case sets isBeginUndoOrRedo before calling its handler, so
            // UndoOrRedoOperation ignores further requests until that flag is cleared outside this
            // method.
            case UndoOrRedoType.FreeDrawAddFirstPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddFirstPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddSecondPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddSecondPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawAddPoint:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawAddPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawBiHe:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawBiHe(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.FreeDrawChangeWallLength:
                isBeginUndoOrRedo = true;
                UndoOrRedoFreeDrawChangeWallLength(UndoOrRedoStatus.UndoStatus, _data);
                break;
            #endregion
            #region v3
            // The v3 drawing cases pass the record and UndoStatus straight to their handlers
            // without touching isBeginUndoOrRedo.
            case UndoOrRedoType.DrawRoomV3_addStartPointSplitWall:
                UndoOrRedoDrawRoomV3addStartPointSplitWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomV3_addPoint:
                UndoOrRedoDrawRoomV3addPoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomV3_changeWallSize:
                UndoOrRedoDrawRoomV3changeWallSize(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomV3_closeRoom:
                UndoOrRedoDrawRoomV3closeRoom(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomV3_deletePoint:
                UndoOrRedoDrawRoomV3deletePoint(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomV3_deleteWall:
                UndoOrRedoDrawRoomV3deleteWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.DrawRoomV3_splitWall:
                UndoOrRedoDrawRoomV3splitWall(UndoOrRedoStatus.UndoStatus, _data);
                break;
            #endregion
            // Single-item replacements, chair arrays and alignment each have their own handler and
            // are also called with UndoStatus.
            case UndoOrRedoType.Replace_Product:
                UndoOrRedoReplaceProduct(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.Replace_Door:
                UndoOrRedoReplaceDoor(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.Replace_Win:
                UndoOrRedoReplaceWin(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.Replace_Hole:
                UndoOrRedoReplaceHole(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.CreateChairArray:
                UndoOrRedoCreateChairArray(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.ChangeChairArry:
                UndoOrRedoChangeChairArry(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.SetAlign:
                UndoOrRedoSetAlign(UndoOrRedoStatus.UndoStatus, _data);
                break;
            #region PC版，墙体，小部件替换
            // The PC door, window and hole types share one handler and are told apart by its last
            // argument: 1, 2 or 3. The product type has a separate handler.
            case UndoOrRedoType.PCReplace_Product:
                UndoOrRedoPCReplace_Product(UndoOrRedoStatus.UndoStatus, _data);
                break;
            case UndoOrRedoType.PCReplace_Door:
                UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus.UndoStatus, _data, 1);
                break;
            case UndoOrRedoType.PCReplace_Win:
                UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus.UndoStatus, _data, 2);
                break;
            case UndoOrRedoType.PCReplace_Hole:
                UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus.UndoStatus, _data, 3);
                break;
            #endregion
            // Any other type falls through to here and does nothing.
            default:
                break;
        }
    }

}
