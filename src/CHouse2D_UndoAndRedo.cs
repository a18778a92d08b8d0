/*
 * Keeps a bounded, linear history of 2D floor-plan edits and replays its entries in either
 * direction. The insert methods save the layout, drop every entry past curUndoAndRedoNum, append a
 * new My2DUndoAndRedoData, trim the oldest entry once the list exceeds maxUndoAndRedoNum, and then
 * move the cursor to the end. Every entry they discard goes through DeleteProGObj, so products
 * marked as deleted lose their scene objects. Wall-drawing handlers hand the work to
 * UndoDrawHouseV2 or RedoDrawHouseV2. Single-item replacements, chair-array changes and alignment
 * instead swap the recorded state with the live state, so one call serves both directions. Batch
 * replacements read one of two stored ID maps, and recording any entry sets isRecordHave2D, which
 * notifies the host that the solution changed.
 */
using CCMiniGame.Frameworks;
using ICSharpCode.SharpZipLib.GZip;
using LantaviaSDK9.CoreSDK;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
public partial class CHouse2D_UndoAndRedo : MonoBehaviour {

    /// <summary>
    /// Static handle assigned in Awake; if several instances wake, the last one to run wins.
    /// </summary>
    public static CHouse2D_UndoAndRedo cHouse2D_UndoAndRedo;
    
    /// <summary>
    /// Entries below this cursor are applied, and entries from it to the end form the redo tail.
    /// For example, a value of 3 with five entries means indexes 3 and 4 can still be redone. The
    /// insert methods set it to Count, and ClearUndoAndRedo sets it to 0.
    /// </summary>
    public int curUndoAndRedoNum = 0;//当前撤销重做数组index

    /// <summary>
    /// Looked up once in Awake, on the object named "Initial".
    /// </summary>
    private ChangeDoorWin cChangeDoorWin;
    [HideInInspector]
    public bool isBeginUndoOrRedo = false;
    private static bool chouse2D_isRecordHave2D;//设置了2D数据改变 就要变更户型
    /// <summary>
    /// Every assignment of true calls fnSolutionIsChangedToHost, even when the flag is already
    /// true. Assigning false only stores the value and sends nothing.
    /// </summary>
    public static bool isRecordHave2D {
        get { return chouse2D_isRecordHave2D; }
        set
        {
            chouse2D_isRecordHave2D = value;
            if (chouse2D_isRecordHave2D)
            {
                CSencesController.Instance.fnSolutionIsChangedToHost();
            }
        }
    }

    /// <summary>
    /// The singleton is assigned first, so it is already set even if the lookup below fails. That
    /// lookup needs an active GameObject named "Initial": GameObject.Find returns null otherwise,
    /// and the chained GetComponent call then throws.
    /// </summary>
    private void Awake()
    {
        cHouse2D_UndoAndRedo = this;
        cChangeDoorWin = GameObject.Find("Initial").GetComponent<ChangeDoorWin>();
    }

    /// <summary>
    /// Acts only on the first wall parent whose name contains guid as a substring, and returns
    /// right after. Later matches are left alone, and nothing changes when no name matches.
    /// </summary>
    private void Set3DWallActive(string guid, bool isActve)
    {
        foreach (var item in CHouse3D.all3DWallParent)
        {
            if (item.name.Contains(guid))
            {
                item.SetActive(isActve);
                return;
            }
        }
    }
    /// <summary>
    /// Each entry passes through DeleteProGObj before the list is emptied, so products still marked
    /// deleted lose their 2D and 3D objects. The cursor ends at 0 because Count is read after
    /// Clear.
    /// </summary>
    public void ClearUndoAndRedo()
    {
        foreach (var data in _my2DUndoAndRedoList)
        {
            DeleteProGObj(data);
        }
        _my2DUndoAndRedoList.Clear();
        // Reading Count here keeps the cursor tied to the list rather than to a literal.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
    }

    /// <summary>
    /// The wall-drawing handlers share one shape: replay the entry through UndoDrawHouseV2 or
    /// RedoDrawHouseV2 with true, then clear a selection if that handler does so. A status other
    /// than UndoStatus or RedoStatus skips the replay, but the clearing step still runs.
    /// </summary>
    void UndoOrRedoDrawRoomV3addStartPointSplitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        // Wall selection is cleared after the replay in both directions, and also when neither
        // status matched.
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Same replay as the other wall handlers, but no selection is cleared afterwards.
    /// </summary>
    void UndoOrRedoDrawRoomV3addPoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
    }
    /// <summary>
    /// Clears wall selection after resizing, like the split and delete-wall handlers.
    /// </summary>
    void UndoOrRedoDrawRoomV3changeWallSize(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    /// <summary>
    /// Like addPoint, this handler clears no selection after closing a room.
    /// </summary>
    void UndoOrRedoDrawRoomV3closeRoom(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
    }
    /// <summary>
    /// Clears point selection rather than wall selection; it is the only handler here that does.
    /// </summary>
    void UndoOrRedoDrawRoomV3deletePoint(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearPointSelectedStatusGObj();
    }
    void UndoOrRedoDrawRoomV3deleteWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }
    void UndoOrRedoDrawRoomV3splitWall(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoDrawHouseV2(_data, true);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoDrawHouseV2(_data, true);
        }
        DrawRoomScript.drawRoomScript.clearWallSelectedStatusGObj();
    }

    //一个产品替换另一个产品
    void UndoOrRedoReplaceProduct(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // The status is ignored, because one swap serves both undo and redo. The product ID is
        // read from the stored record before that record is overwritten with a clone of the live
        // data, so the record always holds the other side of the swap. For example, a record
        // naming product A while the scene shows B loads A and leaves B recorded, so the next call
        // loads B again.
        if (_data != null && _data.productDto != null)
        {
            //获取当前的产品布局
            RoomProductDto cur_data = ShareMethods.GetProductDataByGUID(_data.productDto.gUID);
            //获取目标产品
            Products _Product = CSencesController.Instance.fnGetProducts(_data.productDto.productID);
            // If the live data is missing or the target product has no models, neither the record
            // nor the scene changes.
            if (cur_data != null &&  _Product.ModelList != null && _Product.ModelList.Count > 0)
            {
                _data.productDto = cur_data.Clone();
                DragEndCreateLoadingBox.replaceProductData(_Product, _data.productDto.gUID);
            }
        }
    }
    //一个门替换另一个门
    void UndoOrRedoReplaceDoor(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // Same swap as the product handler, applied to a door record; the product ID comes from
        // doorProductID.
        if (_data != null && _data.doorDto != null)
        {
            //获取当前的布局
            RoomWallDoorDto cur_data = ShareMethods.GetDoorDataByGUID(_data.doorDto.gUID);
            //获取目标产品
            Products _Product = CSencesController.Instance.fnGetProducts(_data.doorDto.doorProductID);
            if (cur_data != null && _Product.ModelList != null && _Product.ModelList.Count > 0)
            {
                _data.doorDto = cur_data.Clone();
                // Passes false and 1 here; the window and hole handlers pass 2 and 3 in the same
                // position.
                DragEndCreateLoadingBox.replaceDoorWinHoleData(_Product, _data.doorDto.gUID, false, 1);
            }
        }
    }
    //一个窗户替换另一个窗户
    void UndoOrRedoReplaceWin(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // Window version of the swap. The window record also keeps its product ID in
        // doorProductID.
        if (_data != null && _data.winDto != null)
        {
            //获取当前的布局
            RoomWallWindowDto cur_data = ShareMethods.GetWindowDataByGUID(_data.winDto.gUID);
            //获取目标产品
            Products _Product = CSencesController.Instance.fnGetProducts(_data.winDto.doorProductID);
            if (cur_data != null && _Product.ModelList != null && _Product.ModelList.Count > 0)
            {
                _data.winDto = cur_data.Clone();
                DragEndCreateLoadingBox.replaceDoorWinHoleData(_Product, _data.winDto.gUID, false, 2);
            }
        }
    }
    //一个窗户孔替换另一个窗户孔
    void UndoOrRedoReplaceHole(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // Hole version of the same swap, again keyed by doorProductID.
        if (_data != null && _data.holeDto != null)
        {
            //获取当前的布局
            RoomWallHoleDto cur_data = ShareMethods.GetHoleDataByGUID(_data.holeDto.gUID);
            //获取目标产品
            Products _Product = CSencesController.Instance.fnGetProducts(_data.holeDto.doorProductID);
            if (cur_data != null && _Product.ModelList != null && _Product.ModelList.Count > 0)
            {
                _data.holeDto = cur_data.Clone();
                DragEndCreateLoadingBox.replaceDoorWinHoleData(_Product, _data.holeDto.gUID, false, 3);
            }
        }
    }

    /// <summary>
    /// Unlike the swap handlers, creating a chair array has separate undo and redo paths; any other
    /// status does nothing.
    /// </summary>
    void UndoOrRedoCreateChairArray(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        if (status == UndoOrRedoStatus.UndoStatus)
        {
            UndoCreateChairArray(_data);
        }
        else if (status == UndoOrRedoStatus.RedoStatus)
        {
            RedoCreateChairArray(_data);
        }
    }

    /// <summary>
    /// Only the first stored group that deserializes with a ChairArraymsg is used, and the break
    /// ends the loop after it whether or not a split took place. For a grouped array, the node GUID
    /// names a group, and the first product of that group supplies the object passed to splitGroup.
    /// Otherwise the node GUID names a single product directly.
    /// </summary>
    void UndoCreateChairArray(My2DUndoAndRedoData _data) {
        if (_data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            foreach (var targetJsonStr in _data.groupDtosJson)
            {
                var group = JsonConvert.DeserializeObject<HouseGroupProduct>(targetJsonStr);
                // A string that yields null, or a group without ChairArraymsg, is skipped and the
                // next string is tried.
                if (group != null && group.ChairArraymsg != null)
                {
                    if (group.ChairArraymsg.IsGroup)
                    {
                        var group22 = GroupController.Instance.GetHouseGroupProductByGUID(group.ChairArraymsg.ChairArrayNodeGUID);
                        List<string> allProduct = GroupController.Instance.GetGroupAllSubProduct(group22);
                        // If the group has no sub-products, nothing is split for this entry.
                        if (allProduct != null && allProduct.Count > 0)
                        {
                            GameObject progObj = ShareMethods.GetProductGObj(allProduct[0]);
                            if (progObj != null)
                            {
                                GroupController.Instance.splitGroup(false, group.ChairArraymsg, progObj);
                            }
                        }
                    }
                    else
                    {
                        GameObject progObj = ShareMethods.GetProductGObj(group.ChairArraymsg.ChairArrayNodeGUID);
                        if (progObj != null)
                        {
                            GroupController.Instance.splitGroup(false, group.ChairArraymsg, progObj);
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the array from the first usable stored group's ChairArraymsg through GetChairArray;
    /// the log calls only trace progress. The record changes only inside the callback, when
    /// GetChairArray reports new groups. The callback swaps groupDtosJson for the rebuilt groups,
    /// so a later undo reads those groups instead of the ones captured at record time.
    /// </summary>
    void RedoCreateChairArray(My2DUndoAndRedoData _data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 11", false);
        if (_data != null && _data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 22", false);
            foreach (var targetJsonStr in _data.groupDtosJson)
            {
                var group = JsonConvert.DeserializeObject<HouseGroupProduct>(targetJsonStr);
                if (group != null && group.ChairArraymsg != null)
                {
                    ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 33", false);
                    if (group.ChairArraymsg.IsGroup)
                    {
                        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 44", false);
                        //套组
                        var group22 = GroupController.Instance.GetHouseGroupProductByGUID(group.ChairArraymsg.ChairArrayNodeGUID);
                        // A grouped node must still exist both as group data and as a 2D node
                        // object; otherwise nothing is rebuilt and the record stays as it was.
                        if (group22 != null)
                        {
                            var thisGroupObj = GroupController.Instance.getGroupNodeObjIn2D(group22.GUID);
                            if (thisGroupObj != null)
                            {
                                ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 55", false);
                                ChairArrayController.Instance.GetChairArray(null, group.ChairArraymsg, null, (newgroups) =>
                                {
                                    if (newgroups != null && newgroups.Count > 0)
                                    {
                                        //记录当前的连串的GUID
                                        _data.groupDtosJson.Clear();
                                        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 66", false);
                                        foreach (var allnewGr in newgroups)
                                        {
                                            if (allnewGr != null)
                                            {
                                                //刷新之前的编辑
                                                for (int j = curUndoAndRedoNum; j < _my2DUndoAndRedoList.Count; j++)
                                                {
                                                    My2DUndoAndRedoData did = _my2DUndoAndRedoList[j];
                                                    if (did.type == UndoOrRedoType.MoveGroup || did.type == UndoOrRedoType.MirrorGroup || did.type == UndoOrRedoType.RotationGroup)
                                                    {
                                                        if (did.houseGroupPro != null)
                                                        {
                                                            if (did.houseGroupPro.GUID == group.GUID)
                                                            {
                                                                did.houseGroupPro.GUID = allnewGr.GUID;
                                                                did.houseGroupPro.Products = allnewGr.Products;
                                                            }
                                                        }
                                                    }
                                                }
                                                //转换成json数据并保存
                                                var allnewGrStr = JsonConvert.SerializeObject(allnewGr);
                                                _data.groupDtosJson.Add(allnewGrStr);

                                            }
                                        }
                                    }
                                });
                            }
                        }

                    }
                    else
                    {
                        // Non-grouped array: the node GUID names one product, and that product
                        // must have a 2D object before the array is rebuilt.
                        ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 77", false);
                        //查找需要的物品
                        var progObj = ShareMethods.GetProductGObj(group.ChairArraymsg.ChairArrayNodeGUID);
                        if (progObj != null)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 88", false);
                            ChairArrayController.Instance.GetChairArray(null, group.ChairArraymsg, null, (newgroups) =>
                            {
                                if (newgroups != null && newgroups.Count > 0)
                                {
                                    ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray 99", false);
                                    //记录当前的连串的GUID
                                    _data.groupDtosJson.Clear();
                                    foreach (var allnewGr in newgroups)
                                    {
                                        if (allnewGr != null)
                                        {
                                            //刷新之前的编辑
                                            for (int j = curUndoAndRedoNum; j < _my2DUndoAndRedoList.Count; j++)
                                            {
                                                My2DUndoAndRedoData did = _my2DUndoAndRedoList[j];
                                                if (did.type == UndoOrRedoType.MoveGroup || did.type == UndoOrRedoType.MirrorGroup || did.type == UndoOrRedoType.RotationGroup)
                                                {
                                                    if (did.houseGroupPro != null)
                                                    {
                                                        if (did.houseGroupPro.GUID == group.GUID)
                                                        {
                                                            did.houseGroupPro.GUID = allnewGr.GUID;
                                                            did.houseGroupPro.Products = allnewGr.Products;
                                                        }
                                                    }
                                                }
                                            }
                                            //转换成json数据并保存
                                            var allnewGrStr = JsonConvert.SerializeObject(allnewGr);
                                            _data.groupDtosJson.Add(allnewGrStr);
                                        }
                                    }
                                }
                            });
                        }
                    }
                    // This break must stay right after the first usable group. The callback can
                    // clear and refill groupDtosJson while the foreach is walking it. Leaving the
                    // loop before the enumerator advances avoids an InvalidOperationException when
                    // the callback runs synchronously.
                    break;
                }
            }
            ShareMethods.shareMethods.AddLogStrMessage("RedoCreateChairArray end", false);
        }
    }

    /// <summary>
    /// The status is ignored: ChangeChairArry swaps settings, so one call serves both directions.
    /// </summary>
    void UndoOrRedoChangeChairArry(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        ChangeChairArry(_data);
    }

    /// <summary>
    /// Only the first stored group that deserializes is used. Its current ChairArraymsg is kept as
    /// oldarrayMsg, and the array is rebuilt with the recorded _data.chairArrayMsg. When new groups
    /// come back, the record takes the rebuilt groups and the old settings, so the next call
    /// restores them. For example, a record holding settings S2 over groups built with S1 rebuilds
    /// with S2 and then holds S1.
    /// </summary>
    void ChangeChairArry(My2DUndoAndRedoData _data) {
        if (_data.chairArrayMsg != null && _data.groupDtosJson != null && _data.groupDtosJson.Count > 0)
        {
            ChairArrayMessage oldarrayMsg = null;
            foreach (var targetJsonStr in _data.groupDtosJson)
            {
                var group = JsonConvert.DeserializeObject<HouseGroupProduct>(targetJsonStr);
                if (group != null)
                {
                    oldarrayMsg = group.ChairArraymsg;
                    ChairArrayController.Instance.GetChairArray(null, _data.chairArrayMsg, group, (newgroups) =>
                    {
                        // If the stored group had no ChairArraymsg, oldarrayMsg is null and the
                        // record stays unchanged, even though GetChairArray was still called.
                        if (newgroups != null && newgroups.Count > 0 && oldarrayMsg != null)
                        {
                            //记录当前的连串的GUID
                            _data.groupDtosJson.Clear();
                            foreach (var allnewGr in newgroups)
                            {
                                if (allnewGr != null)
                                {
                                    //转换成json数据并保存
                                    var allnewGrStr = JsonConvert.SerializeObject(allnewGr);
                                    _data.groupDtosJson.Add(allnewGrStr);
                                }
                            }
                            _data.chairArrayMsg = oldarrayMsg;
                        }
                    });
                    // As in RedoCreateChairArray, leaving the loop here stops the enumerator from
                    // advancing over a list the callback may already have cleared.
                    break;
                }
            }
        }
    }


    //所有门/窗/孔 批量替换
    void UndoOrRedoPCReplace_DoorWinHole(UndoOrRedoStatus status, My2DUndoAndRedoData _data,int type) {
        // Undo reads allChangeProOriginalIDDic and redo reads allChangeProNewIDDic. In both maps
        // the keys are passed as the element GUID and the values go to fnGetProducts, whatever the
        // loop variables are called. The first pass resolves each distinct product ID once, and
        // the second applies it to every element with the caller's type. For example, three
        // windows mapped to P1, P1 and P2 cost two lookups and three replacements.
        if (status == UndoOrRedoStatus.UndoStatus)//撤销 变成原来的样子
        {
            Dictionary<string, Products> ppProductDic = new Dictionary<string, Products>();
            foreach (var NewElementsGuid in _data.allChangeProOriginalIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProOriginalIDDic[NewElementsGuid];
                // This check keeps Add from throwing when two elements share a product ID.
                if (!ppProductDic.ContainsKey(OldElementsID))
                {
                    Products _Product = CSencesController.Instance.fnGetProducts(OldElementsID);
                    ppProductDic.Add(OldElementsID, _Product);
                }
            }
            foreach (var NewElementsGuid in _data.allChangeProOriginalIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProOriginalIDDic[NewElementsGuid];
                // Every value was added in the first pass, so this lookup always succeeds here.
                if (ppProductDic.ContainsKey(OldElementsID))
                {
                    DragEndCreateLoadingBox.replaceDoorWinHoleData(ppProductDic[OldElementsID], NewElementsGuid, false, type);
                }
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)//恢复
        {
            Dictionary<string, Products> ppProductDic = new Dictionary<string, Products>();
            // Same two passes as the undo branch, driven by the new-ID map.
            foreach (var NewElementsGuid in _data.allChangeProNewIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProNewIDDic[NewElementsGuid];
                if (!ppProductDic.ContainsKey(OldElementsID))
                {
                    Products _Product = CSencesController.Instance.fnGetProducts(OldElementsID);
                    ppProductDic.Add(OldElementsID, _Product);
                }
            }
            foreach (var NewElementsGuid in _data.allChangeProNewIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProNewIDDic[NewElementsGuid];
                if (ppProductDic.ContainsKey(OldElementsID))
                {
                    DragEndCreateLoadingBox.replaceDoorWinHoleData(ppProductDic[OldElementsID], NewElementsGuid, false, type);
                }
            }
           
        }
    }

    //所有产品 批量替换
    void UndoOrRedoPCReplace_Product(UndoOrRedoStatus status, My2DUndoAndRedoData _data) {
        // Same two-pass lookup as the door, window and hole batch, but each element is swapped
        // through replaceProductData, which takes no type argument.
        if (status == UndoOrRedoStatus.UndoStatus)//撤销 变成原来的样子
        {
            Dictionary<string, Products> ppProductDic = new Dictionary<string, Products>();
            foreach (var NewElementsGuid in _data.allChangeProOriginalIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProOriginalIDDic[NewElementsGuid];
                if (!ppProductDic.ContainsKey(OldElementsID))
                {
                    Products _Product = CSencesController.Instance.fnGetProducts(OldElementsID);
                    ppProductDic.Add(OldElementsID, _Product);
                }
            }
            foreach (var NewElementsGuid in _data.allChangeProOriginalIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProOriginalIDDic[NewElementsGuid];
                if (ppProductDic.ContainsKey(OldElementsID))
                {
                    DragEndCreateLoadingBox.replaceProductData(ppProductDic[OldElementsID], NewElementsGuid);
                }
            }
        }
        else if (status == UndoOrRedoStatus.RedoStatus)//恢复
        {
            Dictionary<string, Products> ppProductDic = new Dictionary<string, Products>();
            foreach (var NewElementsGuid in _data.allChangeProNewIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProNewIDDic[NewElementsGuid];
                if (!ppProductDic.ContainsKey(OldElementsID))
                {
                    Products _Product = CSencesController.Instance.fnGetProducts(OldElementsID);
                    ppProductDic.Add(OldElementsID, _Product);
                }
            }
            foreach (var NewElementsGuid in _data.allChangeProNewIDDic.Keys)
            {
                var OldElementsID = _data.allChangeProNewIDDic[NewElementsGuid];
                if (ppProductDic.ContainsKey(OldElementsID))
                {
                    DragEndCreateLoadingBox.replaceProductData(ppProductDic[OldElementsID], NewElementsGuid);
                }
            }
        }
    }

    /// <summary>
    /// The status is ignored. Each call moves groups and products to the recorded coordinates and
    /// writes their previous coordinates back into the record, so the next call reverses the move.
    /// Coordinates are strings split on '_', with x first and y second.
    /// </summary>
    void UndoOrRedoSetAlign(UndoOrRedoStatus status, My2DUndoAndRedoData _data)
    {
        if (_data != null)
        {
            //set coordinate for same group
            if (_data.houseGroupProList != null && _data.houseGroupProList.Count > 0)
            {
                for (int i = 0; i < _data.houseGroupProList.Count; i++)
                {
                    // Parsed before the record is overwritten below, so this holds the target
                    // position rather than the one saved for the next call.
                    string[] currentCoordsplis = _data.houseGroupProList[i].coordinate.Split('_');
                    GameObject _groupObj = GroupController.Instance.getGroupNodeObjIn2D(_data.houseGroupProList[i].GUID);
                    if (_groupObj != null)
                    {
                        // The 2D position uses plan units, with z pinned to default2DZNum.
                        _groupObj.transform.localPosition = new Vector3(float.Parse(currentCoordsplis[0]), float.Parse(currentCoordsplis[1]), ShareMethods.default2DZNum);
                        if (ShareMethods.shareMethods.isMeasuringDistance)
                        {
                            ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(_groupObj);
                        }

                        HouseGroupProduct curGroup = GroupController.Instance.GetHouseGroupProductByGUID(_data.houseGroupProList[i].GUID);
                        if (curGroup != null)
                        {
                            // The old data coordinate must be saved into the record before it is
                            // replaced, which is what lets the next call move the group back. The
                            // new value is written as "x_y_0", with a fixed trailing 0.
                            _data.houseGroupProList[i].coordinate = curGroup.coordinate;
                            curGroup.coordinate = _groupObj.transform.localPosition.x.ToString() + "_" + _groupObj.transform.localPosition.y.ToString() + "_0";
                            curGroup.marginFloor = _data.houseGroupProList[i].marginFloor;
                            if (GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupProList[i].GUID) != null)
                            {
                                // The 3D node maps 2D x to x, the recorded marginFloor to height
                                // and 2D y to z, each divided by exceptNum. For example, a target
                                // "1200_300" gives (1200, marginFloor, 300) divided by exceptNum.
                                GroupController.Instance.getGroupNodeObjIn3D(_data.houseGroupProList[i].GUID).transform.localPosition = new Vector3(float.Parse(currentCoordsplis[0]) / ShareMethods.exceptNum, (float)_data.houseGroupProList[i].marginFloor / ShareMethods.exceptNum, float.Parse(currentCoordsplis[1]) / ShareMethods.exceptNum);
                            }

                            // Wall lengths and furniture labels are refreshed once per moved
                            // group, inside the loop.
                            DrawLineTo2D.current.refreshWallSize(Vector2.zero);//刷新长度

                            //重新设置标签
                            FurnitureSize2D.Instance.GroupSetLabels(curGroup);


                        }
                    }
                }
            }



            //set coordinate
            if (_data.onCurrentProducts != null && _data.onCurrentProducts.Count > 0)
            {
                for (int i = 0; i < _data.onCurrentProducts.Count; i++)
                {
                    GameObject onProductObj = ShareMethods.GetProductGObj(_data.onCurrentProducts[i].gUID);
                    // A missing 2D object returns from the whole method. This product and every
                    // later one in the list keep both their positions and their records.
                    if (onProductObj == null)
                    {
                        return;
                    }
                    
                    // Split before the record is overwritten below, for the same reason as in the
                    // group loop.
                    string[] currentCoordsplis = _data.onCurrentProducts[i].coordinate.Split('_');

                    // Only live entries (DeleteStatus other than 1) are matched. If none matches,
                    // the record keeps its target coordinate, and the next call moves the product
                    // to the same place again.
                    foreach (var proData in ShareMethods.currentProgramData.RoomProductDtoList)
                    {
                        if (proData.DeleteStatus != 1)
                        {
                            if (proData.gUID == _data.onCurrentProducts[i].gUID)
                            {
                                //保存撤销/恢复中的物品的旧坐标
                                _data.onCurrentProducts[i].coordinate = proData.coordinate;
                                break;
                            }
                        }
                    }


                    //设计效果
                    onProductObj.transform.localPosition = new Vector3(float.Parse(currentCoordsplis[0]), float.Parse(currentCoordsplis[1]), onProductObj.transform.localPosition.z);
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        // MoveProductEnd runs twice while distance measuring is on and once
                        // otherwise.
                        CHouse2D.cHouse2D.MoveProductEnd(onProductObj, false);
                    }
                    CHouse2D.cHouse2D.MoveProductEnd(onProductObj, false);
                    if (ShareMethods.shareMethods.isMeasuringDistance)
                    {
                        ShareMethods.shareMethods.distanceLineController.refreshMoveObjBiaoChi(onProductObj);
                    }

                    //刷新数据
                    FurnitureInfo3D f3 = onProductObj.GetComponent<FurnitureInfo3D>();
                    // A missing FurnitureInfo3D or missing product data also returns from the
                    // whole method. The 2D move has already happened by then, but the data and 3D
                    // object for this and later products stay unchanged.
                    if (f3 == null)
                    {
                        return;
                    }
                    RoomProductDto _RoomProductDto = ShareMethods.GetProductDataByGUID(f3.myProGUID);
                    if (_RoomProductDto == null)
                    {
                        return;
                    }
                    // Product coordinates are stored as "x_y" with no third part, unlike group
                    // coordinates.
                    _RoomProductDto.coordinate = onProductObj.transform.localPosition.x.ToString() + "_" + onProductObj.transform.localPosition.y.ToString() ;
                    GameObject _f3 = ShareMethods.GetProduct3DGObj(f3.myProGUID);
                    if (_f3 != null)
                    {
                        // Same 2D-to-3D mapping as for groups, using this product's recorded
                        // marginFloor.
                        _f3.transform.localPosition = new Vector3((float)(onProductObj.transform.localPosition.x / ShareMethods.exceptNum), (float)_data.onCurrentProducts[i].marginFloor / ShareMethods.exceptNum, (float)(onProductObj.transform.localPosition.y / ShareMethods.exceptNum));
                        // The room assignment is updated only when a 3D object exists and the
                        // position falls inside a room; a null result keeps the old RoomDtoGuid.
                        string newRoomGUID = ShareMethods.GetLoactionInRoomInside(new Vector2(onProductObj.transform.localPosition.x, onProductObj.transform.localPosition.y));
                        if (newRoomGUID != null)
                        {
                            _RoomProductDto.RoomDtoGuid = newRoomGUID;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Called for each entry dropped from the history. It acts only on products whose data is
    /// marked DeleteStatus 1 at that moment. For those, the matching FurnitureInfo3D is removed
    /// from CHouse3D.FurnitureInfoList and the 2D and 3D objects are deactivated, while the data
    /// stays in RoomProductDtoList. Other entry types go straight to the CheckZuHeBtnShowOrHidden
    /// call at the end, which runs for every entry.
    /// </summary>
    void DeleteProGObj(My2DUndoAndRedoData _data)
    {
        if (_data.type == UndoOrRedoType.DeleteRoom)
        {
            if (_data.delProducts != null && _data.delProducts.Count > 0)
            {
                // The GUIDs are collected first so each product data entry can be tested against
                // the whole deleted-room set in a single pass.
                List<string> guids = new List<string>();
                foreach (var item in _data.delProducts)
                {
                    guids.Add(item.gUID);
                }
                foreach (var data in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    if (guids.Contains(data.gUID))
                    {
                        if (data.DeleteStatus == 1)
                        {
                            //3D里直接销毁这个物品
                            foreach (var item in CHouse3D.FurnitureInfoList)
                            {
                                if (item == null)
                                {
                                    continue;
                                }
                                if (item.myProGUID == data.gUID)
                                {
                                    // Only the first matching entry is removed. The break right
                                    // after Remove is required, because continuing the foreach
                                    // over a list that was just modified would throw on the next
                                    // step.
                                    CHouse3D.FurnitureInfoList.Remove(item);
                                    break;
                                }
                            }
                            GameObject _Threedobj = ShareMethods.GetProduct3DGObj(data.gUID);
                            if (_Threedobj != null)
                            {
                                // Deactivated, not destroyed, so the object remains findable by
                                // GUID.
                                _Threedobj.SetActive(false);
                            }
                            //把2d里的这个物品设置为不激活
                            GameObject _obj = ShareMethods.GetProductGObj(data.gUID);
                            if (_obj != null)
                            {
                                _obj.SetActive(false);
                            }
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.DeleteFurniture)
        {
            // Same cleanup for a single deleted product, keyed by the record's productDto.gUID.
            foreach (var data in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_data.productDto.gUID == data.gUID)
                {
                    if (data.DeleteStatus == 1)
                    {
                        //3D里直接销毁这个物品
                        foreach (var item in CHouse3D.FurnitureInfoList)
                        {
                            if (item == null)
                            {
                                continue;
                            }
                            if (item.myProGUID == data.gUID)
                            {
                                CHouse3D.FurnitureInfoList.Remove(item);
                                break;
                            }
                        }
                        GameObject _Threedobj = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (_Threedobj != null)
                        {
                            _Threedobj.SetActive(false);
                        }
                        //把2d里的这个物品设置为不激活
                        GameObject _obj = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (_obj != null)
                        {
                            _obj.SetActive(false);
                        }
                    }
                }
            }
        }
        else if (_data.type == UndoOrRedoType.AddFurniture)
        {
            // AddFurniture uses the same test: a product whose add entry is being discarded is
            // cleaned up only if its data is marked deleted.
            foreach (var data in ShareMethods.currentProgramData.RoomProductDtoList)
            {
                if (_data.productDto.gUID == data.gUID)
                {
                    if (data.DeleteStatus == 1)
                    {
                        //3D里直接销毁这个物品
                        foreach (var item in CHouse3D.FurnitureInfoList)
                        {
                            if (item == null)
                            {
                                continue;
                            }
                            if (item.myProGUID == data.gUID)
                            {
                                CHouse3D.FurnitureInfoList.Remove(item);
                                break;
                            }
                        }
                        GameObject _Threedobj = ShareMethods.GetProduct3DGObj(_data.productDto.gUID);
                        if (_Threedobj != null)
                        {
                            _Threedobj.SetActive(false);
                        }
                        //把2d里的这个物品设置为不激活
                        GameObject _obj = ShareMethods.GetProductGObj(_data.productDto.gUID);
                        if (_obj != null)
                        {
                            _obj.SetActive(false);
                        }
                    }
                }
            }
        }
        //根据撤销 恢复后的结果 来判断
        ShareMethods.CheckZuHeBtnShowOrHidden();
    }

    /// <summary>
    /// Records a free-draw step that holds copies of two points and an optional wall clone. The
    /// steps are: save the layout, flag the change, drop the redo tail, append, trim, move the
    /// cursor to the end and refresh the undo/redo state.
    /// </summary>
    public void InsertFreeDrawUndoAndRedo(UndoOrRedoType type, Vector3 firstPoint, Vector3 secondPoint, RoomWallDto wallDto)
    {
        ShareMethods.shareMethods.AddLogStrMessage("InsertFreeDrawUndoAndRedo type = " + type.ToString(), false);
        //每当产生新添加的时候 都要将正式数据记录一下 方便 撤销操作
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;

        //先判断当前是否有撤销后的数据 如果有的话  先把之后的数据先删除了
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count && _my2DUndoAndRedoList.Count >= 1)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }

        My2DUndoAndRedoData _mUAR = new My2DUndoAndRedoData();
        _mUAR.type = type;
        _mUAR.firstPoint = new Vector3(firstPoint.x, firstPoint.y, firstPoint.z);
        _mUAR.secondPoint = new Vector3(secondPoint.x, secondPoint.y, secondPoint.z);
        if (wallDto != null)
        {
            // Stored as a clone rather than as the caller's object; with a null wallDto, the entry
            // carries no wall.
            _mUAR.wallDto = wallDto.Clone();
        }
        _my2DUndoAndRedoList.Add(_mUAR);

        // At most one oldest entry is dropped per insert, which holds the list at
        // maxUndoAndRedoNum if it was within that limit before. DeleteProGObj runs before RemoveAt
        // so the dropped entry's deleted products are cleaned up.
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }
        // Taken after trimming, so the cursor sits past the newest entry and nothing is left to
        // redo.
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("InsertUndoAndRedo type = " + type.ToString() + "   end", false);
    }

    //绘制新的户型v2产生的记录数据
    public void drawHouseV2InsertUndoAndRedo(UndoOrRedoType type, List<RoomPointDto> changePoints, List<RoomWallDto> changeWalls, string athenaJson, string lastPointGUID, List<string> deleteProGUIDs = null, List<string> deleteYaoXianGUIDs = null, List<string> deleteTiJiaoXianGUIDs = null, List<string> deleteDingXianGUIDs = null, List<string> deleteCustomImageGUIDs = null, string deleteWallGUID = null)
    {
        // Same insertion flow as InsertFreeDrawUndoAndRedo, without the Count >= 1 guard, which
        // the cursor test already implies when the cursor is not negative.
        ShareMethods.shareMethods.AddLogStrMessage("drawHouseV2InsertUndoAndRedo type = " + type.ToString() + " curUndoAndRedoNum= " + curUndoAndRedoNum.ToString() + " _my2DUndoAndRedoList.Count = " + _my2DUndoAndRedoList.Count.ToString(), false);
        //每当产生新添加的时候 都要将正式数据记录一下 方便 撤销操作
        ShareMethods.shareMethods.writeCurHouseLayoutData();
        isRecordHave2D = true;

        //先判断当前是否有撤销后的数据 如果有的话  先把之后的数据先删除了
        if (curUndoAndRedoNum < _my2DUndoAndRedoList.Count)
        {
            for (int i = _my2DUndoAndRedoList.Count - 1; i >= curUndoAndRedoNum; i--)
            {
                DeleteProGObj(_my2DUndoAndRedoList[i]);
                _my2DUndoAndRedoList.RemoveAt(i);
            }
        }

        My2DUndoAndRedoData _mUAR = new My2DUndoAndRedoData();
        _mUAR.type = type;
        // The delete-related GUID lists are stored as the caller's references, while points and
        // walls below are cloned item by item. A caller that later changes one of these lists
        // changes the recorded entry too.
        _mUAR.deleteWallRelationalProGUIDs = deleteProGUIDs;
        _mUAR.deleteWallRelationalYaoXianGUIDs = deleteYaoXianGUIDs;
        _mUAR.deleteWallRelationalTiJiaoXianGUIDs = deleteTiJiaoXianGUIDs;
        _mUAR.deleteWallRelationalDingXianGUIDs = deleteDingXianGUIDs;
        _mUAR.deleteWallRelationalCustomImageGUIDs = deleteCustomImageGUIDs;
        _mUAR.deleteWallGUID = deleteWallGUID;
        // A null or empty changePoints leaves addPoints as the new entry holds it by default; the
        // same holds for changeWalls and addWalls.
        if (changePoints != null && changePoints.Count > 0)
        {
            if (_mUAR.addPoints == null)
            {
                _mUAR.addPoints = new List<RoomPointDto>();
            }
            foreach (var item in changePoints)
            {
                RoomPointDto p = item.Clone();
                _mUAR.addPoints.Add(p);
            }
        }
        if (changeWalls != null && changeWalls.Count > 0)
        {
            if (_mUAR.addWalls == null)
            {
                _mUAR.addWalls = new List<RoomWallDto>();
            }
            foreach (var item in changeWalls)
            {
                RoomWallDto p = item.Clone();
                _mUAR.addWalls.Add(p);
            }
        }
        // The last point GUID and the JSON string are kept exactly as passed in.
        _mUAR.drawRoomLastPointGUID = lastPointGUID;
        _mUAR.athenaJsonStr = athenaJson;

        _my2DUndoAndRedoList.Add(_mUAR);
        ShareMethods.shareMethods.AddLogStrMessage("_my2DUndoAndRedoList.Count = " + _my2DUndoAndRedoList.Count.ToString() + " maxUndoAndRedoNum = " + maxUndoAndRedoNum.ToString(), false);
        // Same single-entry trim as the free-draw insert, with DeleteProGObj run on the dropped
        // entry first.
        if (_my2DUndoAndRedoList.Count > maxUndoAndRedoNum)
        {
            DeleteProGObj(_my2DUndoAndRedoList[0]);
            _my2DUndoAndRedoList.RemoveAt(0);
        }
        curUndoAndRedoNum = _my2DUndoAndRedoList.Count;
        setUndoRedoStatus();
        ShareMethods.shareMethods.AddLogStrMessage("drawHouseV2InsertUndoAndRedo type = " + type.ToString() + " end", false);

    }
}
