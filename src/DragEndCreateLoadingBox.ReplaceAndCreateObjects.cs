/*
 * Replaces placed scene items (furniture, doors, windows and wall holes) with another catalogue
 * product, one at a time or every matching copy at once. replaceProduct picks the targets. It uses
 * local product data when its first model has an ID; otherwise it fetches product details, and
 * ReplaceGetProductModelsSuccessCallback sends the result to a data routine chosen by product
 * sort. Those routines start asset downloads whose callbacks rewrite the stored records and
 * refresh the 2D and 3D objects. State travels through the download or service call as a string or
 * JSON object, and callbacks that request undo check it against static "current replace" IDs so
 * stale results are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;
using Common;
using UnityEngine.EventSystems;

public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>
    /// Collects the GUIDs of every door (type 1), window (type 2) or hole (type 3) that shares a
    /// product ID with the one named in proName and sits on a wall of the relevant room(s). For
    /// example, door D1 of product P sits on wall W1, room R has walls W1 and W2, and W2 holds D2
    /// (product P) and D3 (product Q); the result is [D1, D2]. The result is empty when no element
    /// matches proName.
    /// </summary>
    static List<string> getAllReplaceDoorWinHoleGObjNames(int type, string proName)
    {
        List<string> names = new List<string>();
        // Holds the product ID of the matched element, which is later compared against every
        // element on the room walls.
        string oldDoorProductID = "0";
        List<string> wallGUIDList = new List<string>();
        // Index of every non-deleted wall whose list for the chosen type is non-null, so the final
        // loop can enumerate that list without a null check.
        Dictionary<string, RoomWallDto> WallList_Dic = new Dictionary<string, RoomWallDto>();
        RoomWallDto wallDto = null;
        // The three branches differ only in which wall list they scan; each stops looking for a
        // match once wallDto is set but keeps indexing the remaining walls.
        if (type == 1)
        {
            foreach (RoomWallDto rWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (rWallDto != null && rWallDto.DeleteStatus != 1 && rWallDto.WallDoorList != null)
                {
                    if (wallDto == null)
                    {
                        foreach (RoomWallDoorDto rWallDoorDto in rWallDto.WallDoorList)
                        {
                            // Substring test: a name such as "abc_true" matches an element whose
                            // gUID is "abc", so proName may carry a suffix.
                            if (proName != null && rWallDoorDto != null && proName.Contains(rWallDoorDto.gUID))
                            {
                                oldDoorProductID = rWallDoorDto.doorProductID;
                                wallDto = rWallDto;
                                // Leaves only the inner loop; the wallDto check above stops later
                                // walls from being searched.
                                break;
                            }
                        }
                    }
                    if (!WallList_Dic.ContainsKey(rWallDto.gUID))
                    {
                        WallList_Dic.Add(rWallDto.gUID, rWallDto);
                    }
                }
            }
        }
        else if (type == 2)
        {
            foreach (RoomWallDto rWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (rWallDto != null && rWallDto.DeleteStatus != 1 && rWallDto.WallWindowList != null)
                {
                    if (wallDto == null)
                    {
                        foreach (RoomWallWindowDto rWallWinDto in rWallDto.WallWindowList)
                        {
                            if (proName != null && rWallWinDto != null && proName.Contains(rWallWinDto.gUID))
                            {
                                oldDoorProductID = rWallWinDto.doorProductID;
                                wallDto = rWallDto;
                                break;
                            }
                        }
                    }
                    if (!WallList_Dic.ContainsKey(rWallDto.gUID))
                    {
                        WallList_Dic.Add(rWallDto.gUID, rWallDto);
                    }
                }
            }
        }
        else if (type == 3)
        {
            foreach (RoomWallDto rWallDto in ShareMethods.currentProgramData.WallList)
            {
                if (rWallDto != null && rWallDto.DeleteStatus != 1 && rWallDto.WallHoleList != null)
                {
                    if (wallDto == null)
                    {
                        foreach (RoomWallHoleDto rWallHoleDto in rWallDto.WallHoleList)
                        {
                            if (proName != null && rWallHoleDto != null && proName.Contains(rWallHoleDto.gUID))
                            {
                                oldDoorProductID = rWallHoleDto.doorProductID;
                                wallDto = rWallDto;
                                break;
                            }
                        }
                    }
                    if (!WallList_Dic.ContainsKey(rWallDto.gUID))
                    {
                        WallList_Dic.Add(rWallDto.gUID, rWallDto);
                    }
                }
            }

        }

        if (wallDto != null)
        {
            // In 3D the walls come from the room currently clicked, not from the rooms that
            // contain the matched wall.
            if (ShareMethods.is3D)
            {
                RoomDto rRoomDto = ShareMethods.GetRoomDtoDataByGUID(ShareMethods.currentClickRoomGUID);
                if (rRoomDto != null)
                {
                    wallGUIDList = new List<string>(rRoomDto.WallGUIDList);
                }
            }
            else
            {
                foreach (RoomDto rRoomDto in ShareMethods.currentProgramData.RoomList)
                {
                    // In 2D every non-deleted room that contains the matched wall contributes its
                    // walls, so a wall between two rooms widens the search to both.
                    if (rRoomDto != null && rRoomDto.DeleteStatus != 1 && rRoomDto.WallGUIDList != null && rRoomDto.WallGUIDList.Count > 0 && rRoomDto.WallGUIDList.Contains(wallDto.gUID))
                    {
                        if (wallGUIDList != null && wallGUIDList.Count > 0)
                        {
                            // Union removes duplicates and keeps first-seen order: rooms [W1,W2]
                            // and [W2,W3] give [W1,W2,W3].
                            wallGUIDList = Enumerable.ToList(Enumerable.Union(wallGUIDList, rRoomDto.WallGUIDList));
                        }
                        else
                        {
                            wallGUIDList = new List<string>(rRoomDto.WallGUIDList);
                        }
                    }
                }
            }
        }

        foreach (string rGUID in wallGUIDList)
        {
            // Walls missing from the index, whether deleted or without the list, are skipped, so
            // the list dereferences below cannot hit a null list.
            if (WallList_Dic.ContainsKey(rGUID))
            {
                RoomWallDto rWallDto = WallList_Dic[rGUID];
                if (type == 1)
                {
                    foreach (RoomWallDoorDto rWallDoorDto in rWallDto.WallDoorList)
                    {
                        if (rWallDoorDto != null && rWallDoorDto.doorProductID == oldDoorProductID)
                        {
                            names.Add(rWallDoorDto.gUID);
                        }
                    }
                }
                else if (type == 2)
                {
                    foreach (RoomWallWindowDto rWallWinDto in rWallDto.WallWindowList)
                    {
                        if (rWallWinDto != null && rWallWinDto.doorProductID == oldDoorProductID)
                        {
                            names.Add(rWallWinDto.gUID);
                        }
                    }

                }
                else if (type == 3)
                {
                    foreach (RoomWallHoleDto rWallHoleDto in rWallDto.WallHoleList)
                    {
                        if (rWallHoleDto != null && rWallHoleDto.doorProductID == oldDoorProductID)
                        {
                            names.Add(rWallHoleDto.gUID);
                        }
                    }
                }
            }
        }
        return names;
    }

    /// <summary>
    /// Starts the asset download for a door, window or hole replacement. It packs the target name,
    /// the undo flag and the type into an underscore-separated state string, which
    /// replaceDoorWinHoleGObj later splits by position.
    /// </summary>
    public static void replaceDoorWinHoleData(Products proDto, string doorName, bool insertUndoRedo, int type,List<string> createdGObjNames = null)
    {
        // Only the text before the first underscore is the element GUID, e.g. "D1_x" gives "D1".
        string aa = doorName.Split('_')[0];
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            // Replace-all path: one download per listed GUID. These names are packed as they are,
            // so they must not contain an underscore, or the fields the callback reads by position
            // would shift.
            if (createdGObjNames != null && createdGObjNames.Count > 0)
            {
                foreach(string str in createdGObjNames)
                {
                    // Example state: "D1_false_1", meaning GUID D1, no undo entry, door.
                    DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, replaceDoorWinHoleGObj, null, str + "_" + insertUndoRedoStr + "_" + type.ToString());
                }
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, replaceDoorWinHoleGObj, null, aa + "_" + insertUndoRedoStr + "_" + type.ToString());
            }
        }
        else
        {
            // A product without models cannot be placed, so loading is cleared and the user is
            // asked to reselect.
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的模型进行替换.");
        }
    }


    /// <summary>
    /// Download callback for doors, windows and holes. It rewrites the element record with the new
    /// product's ID and sizes, finds its wall for thickness, then updates the 2D plan icon and
    /// hands the 3D object to ReplaceProductScript. The _croomProDto argument is not read here.
    /// </summary>
    private static void replaceDoorWinHoleGObj(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            //03#1 加载模型行失败 产品数据库存下的模型地址获取不到了
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换");
            return;
        }

        // Splits the state built in replaceDoorWinHoleData: [0] GUID, [1] "true"/"false" undo
        // flag, [2] type as text.
        string doorName = insertUndoRedoStr.Split('_')[0];
        string insertStr = insertUndoRedoStr.Split('_')[1];
        string typeStr = insertUndoRedoStr.Split('_')[2];
        RoomWallDto rWallDto = null;
        RoomWallDoorDto rWallDoorDto = null;
        RoomWallWindowDto rWallWinDto = null;
        RoomWallHoleDto rWallHoleDto = null;

        if (typeStr == 1.ToString())
        {
            rWallDoorDto = ShareMethods.GetDoorDataByGUID(doorName);

            // Only undo-recording calls check staleness. If the user has since picked another door
            // product, curReplaceDoorID differs and this result is dropped. Replace-all calls pass
            // "false" and skip both the check and the undo entry.
            if (insertStr == "true")
            {
                if (curReplaceDoorID != proDto.ID)
                {
                    return;
                }
                if (ShareMethods.is3D)
                {
                    // The undo entry is recorded before the fields below change.
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_Door, null, rWallDoorDto);
                }
                else
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.Replace_Door, null, null, null, null, rWallDoorDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
            }
            rWallDoorDto.doorProductID = proDto.ID;
            // Sizes are stored as "Length_Weight_Height" of the first model, e.g. 90, 20 and 210
            // give "90_20_210"; original and real size both start equal.
            rWallDoorDto.originalSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            rWallDoorDto.realSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            rWallDoorDto.isMiniVersion = proDto.isMiniVersion;
            if (rWallDoorDto.miniModelChangeMat != null)
            {
                // Material overrides from the old product no longer apply to the new model.
                rWallDoorDto.miniModelChangeMat.Clear();
            }
            rWallDto = ShareMethods.GetWallDataByGUID(rWallDoorDto.wallGUID);
            // Falls back to the back wall when the element's own wall GUID resolves to nothing.
            if (rWallDto == null)
            {
                rWallDto = ShareMethods.GetWallDataByGUID(rWallDoorDto.backWallGUID);
            }
        }
        else if (typeStr == 2.ToString())
        {
            rWallWinDto = ShareMethods.GetWindowDataByGUID(doorName);

            if (insertStr == "true")
            {
                // Same staleness guard as for doors, against the last requested window product.
                if (curReplaceWinID != proDto.ID)
                {
                    return;
                }
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_Win, null, null, rWallWinDto, null);
                }
                else
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.Replace_Win, null, null, null, null, null, rWallWinDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
            }
            rWallWinDto.doorProductID = proDto.ID;
            rWallWinDto.originalSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            rWallWinDto.realSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            rWallWinDto.isMiniVersion = proDto.isMiniVersion;
            if (rWallWinDto.miniModelChangeMat != null)
            {
                rWallWinDto.miniModelChangeMat.Clear();
            }
            rWallDto = ShareMethods.GetWallDataByGUID(rWallWinDto.wallGUID);
            if (rWallDto == null)
            {
                rWallDto = ShareMethods.GetWallDataByGUID(rWallWinDto.backWallGUID);
            }
        }
        else if (typeStr == 3.ToString())
        {
            rWallHoleDto = ShareMethods.GetHoleDataByGUID(doorName);

            if (insertStr == "true")
            {
                // Same staleness guard as for holes, against the last requested hole product.
                if (curReplaceHoleID != proDto.ID)
                {
                    return;
                }
                if (ShareMethods.is3D)
                {
                    CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_Hole, null, null, null, rWallHoleDto);
                }
                else
                {
                    CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.Replace_Hole, null, null, null, null, null, null, rWallHoleDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
                }
            }
            rWallHoleDto.doorProductID = proDto.ID;
            rWallHoleDto.originalSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            rWallHoleDto.realSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            rWallHoleDto.isMiniVersion = proDto.isMiniVersion;
            if (rWallHoleDto.miniModelChangeMat != null)
            {
                rWallHoleDto.miniModelChangeMat.Clear();
            }
            rWallDto = ShareMethods.GetWallDataByGUID(rWallHoleDto.wallGUID);
            if (rWallDto == null)
            {
                rWallDto = ShareMethods.GetWallDataByGUID(rWallHoleDto.backWallGUID);
            }
        }
        //创建产品属性相关参数到新的产品模型到2D界面
        double thickness = 5;
        // When no wall was found, the plan icon is drawn with the default thickness of 5.
        if (rWallDto != null)
        {
            thickness = rWallDto.thickness;
        }

        GameObject gObj = ShareMethods.GetWinAndDoor2DGObj(doorName);
        GameObject go3d = ShareMethods.GetWinAndDoor3DGObj(doorName, null);
        if (gObj != null)
        {
            // Redraws the 2D top image from the new category and the first model's length and
            // weight.
            DownloadAndCreateAssect.downloadAndCreateAssect.Set2DPlanDoorWindowHoleTopImage_New(ref gObj, proDto.CategoryID, (int)proDto.ModelList[0].Length, (int)proDto.ModelList[0].Weight, thickness);

            // The new image is already sized in the call above, so the scale is reset to 1.
            gObj.transform.localScale = new Vector3(1, 1, 1);
            FurnitureInfo3D cFurnitureInfo3D = gObj.GetComponent<FurnitureInfo3D>();
            if (cFurnitureInfo3D != null)
            {
                cFurnitureInfo3D.dtoParms = proDto;
                cFurnitureInfo3D.myProSort = proDto.proSort;
            }
            // The loading indicator is turned off here only when there is no 3D object; otherwise
            // the 3D branch below handles the rest.
            if (go3d == null)
            {
                CUserInterface.fnSetLoading("0");
            }
        }
        if (go3d != null)
        {
            ReplaceProductScript.Instance.createReplaceDoorWinHoleGObjIn3DCallback(proDto, rWallDoorDto, rWallWinDto, rWallHoleDto, go3d, rWallDto);
        }

    }
    /// <summary>
    /// Entry point for replacing the selected furniture product. With isReplaceAll it gathers every
    /// non-deleted product in the same room whose productID equals oldProID, and it replaces them
    /// without undo entries. Otherwise it replaces only the selected one and refuses when the
    /// product is unchanged.
    /// </summary>
    static void replaceProduct(Products proDto, string oldProID,bool isReplaceAll=false)
    {
        string curGUID = returnReplaceProGUID();
        if (!string.IsNullOrEmpty(curGUID))
        {
            RoomProductDto rProductDto = ShareMethods.GetProductDataByGUID(curGUID);
            if (rProductDto == null)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("没有找到当前选择的物体,请重新选择物体后再尝试替换.");
                return;
            }
            List<string> names = new List<string>();
            if (!isReplaceAll)
            {
                // A single replacement by the same product is rejected with a toast and does
                // nothing else.
                if (rProductDto != null && rProductDto.productID == proDto.ID)
                {
                    CSencesController.Instance.fnNewAlertCommonToast3DToIOS("相同产品无需替换.");
                    return;
                }
            }
            else
            {
                foreach(RoomProductDto rRoomProductDto in ShareMethods.currentProgramData.RoomProductDtoList)
                {
                    // The names.Contains check keeps a GUID from being listed twice.
                    if(rRoomProductDto!=null && rRoomProductDto.DeleteStatus != 1 && rRoomProductDto.RoomDtoGuid == rProductDto.RoomDtoGuid && oldProID == rRoomProductDto.productID &&!names.Contains(rRoomProductDto.gUID))
                    {
                        names.Add(rRoomProductDto.gUID);
                    }
                }
            }

            // Set before any asynchronous work so that createProductGobj can discard results for
            // an older selection.
            curReplaceProID = proDto.ID;
            bool hasProData = CheckProDataIsCreate(proDto);
            CUserInterface.fnSetLoading("1");
            ReplaceProductScript.Instance.changeProGUIDs(names, curGUID, curReplaceProID);
            if (hasProData)
            {
                // Replace-all passes false so none of the many targets records undo; with an empty
                // names list replaceProductData falls back to the selected product.
                if (isReplaceAll)
                {
                    replaceProductData(proDto, curGUID, false, names);
                }
                else
                {
                    bool insertUndoRedo = true;
                    // While the replace view is open, no undo entry is recorded.
                    if (CSencesController.Instance.IsOpenRelplacView)
                    {
                        insertUndoRedo = false;
                    }
                    replaceProductData(proDto, curGUID, insertUndoRedo);
                }
            }
            else
            {
                //重新获取数据并处理

                List<string> productIds = new List<string>();
                productIds.Add(proDto.ID);
                // This object comes back as userInfoStr in the success callback; GUIDStr and
                // proIDStr let it find the target and the product again.
                CallModelAPIUserInfo callUserInfo = new CallModelAPIUserInfo() { GUIDStr = curGUID, proIDStr = proDto.ID, wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi };
                // The list is carried only for replace-all, which tells the callback not to record
                // undo.
                if (names.Count > 0 && isReplaceAll)
                {
                    callUserInfo.createdGObjNames = names;
                }
                string userInfo = Newtonsoft.Json.JsonConvert.SerializeObject(callUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIds, ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback, ReplaceGetProductModelsFailCallback, userInfo);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的模型进行替换.");
        }
    }
    /// <summary>
    /// Starts the asset download for one or several placed products. The RoomProductDto travels
    /// with each download so createProductGobj knows which record to update. proName must resolve
    /// to an existing product and the new product must have models; otherwise loading is cleared.
    /// </summary>
    public static void replaceProductData(Products proDto, string proName, bool insertUndoRedo = false, List<string> createdGObjNames=null)
    {
        RoomProductDto rRoomPro =  ShareMethods.GetProductDataByGUID(proName);
        if (rRoomPro != null && proDto.ModelList != null && proDto.ModelList.Count > 0)
        {

            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            if (createdGObjNames != null && createdGObjNames.Count > 0)
            {
                foreach(string str in createdGObjNames)
                {
                    // GUIDs that no longer resolve to a record are skipped silently.
                    RoomProductDto newRRoomPro = ShareMethods.GetProductDataByGUID(str);
                    if (newRRoomPro != null)
                    {
                        DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createProductGobj, newRRoomPro, insertUndoRedoStr);
                    }
                }
            }
            else
            {
                DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, createProductGobj, rRoomPro, insertUndoRedoStr);
            }

        }
        else
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的模型进行替换.");
        }
    }

    /// <summary>
    /// Download callback that rewrites a placed product's record with the new product's IDs, price,
    /// sizes and model, then refreshes the 3D object through ReplaceProductScript and the 2D plan
    /// icon here.
    /// </summary>
    private static void createProductGobj(Products proDto, RoomProductDto rRoomPro, bool isError, string insertUndoRedoStr)
    {
        // A model that could not be loaded (the maker's bundles are not decoded here) still
        // replaces the product: its record and placeholders take the new product's.
        if (isError && (proDto == null || rRoomPro == null || proDto.ModelList == null || proDto.ModelList.Count == 0))
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换");
            return;
        }
        if (insertUndoRedoStr == "true")
        {
            // Staleness guard: an undo-recording result whose product is not the latest requested
            // one is ignored; replace-all calls pass "false" and skip this.
            if (curReplaceProID != proDto.ID)
            {
                return;
            }
            if (ShareMethods.is3D)
            {
                // The undo entry is recorded before any field is overwritten.
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.Replace_Product, null, null, rRoomPro);
            }
            else
            {
                CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.Replace_Product, null,null,null,rRoomPro);
            }
        }
        //进行数据属性赋值 创建等操作
        rRoomPro.productID = proDto.ID;
        rRoomPro.productPriceID = proDto.DefaultPriceID.ToString();

        rRoomPro.price = proDto.DefaultFinallyPrice;

        rRoomPro.originalSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();


        float upHeight = 0;
       // The sizing branches read rRoomPro.categoryID before it is replaced by the new category
       // below, so they test the old product's category.
       if (rRoomPro.checkIsModelingWall())
        {
            string[] str = rRoomPro.realSize.Split('_');
            float xx = 0;
            float yy = 0;
            float zz = 0;
            if (str.Length == 3 && float.TryParse(str[0], out xx) && float.TryParse(str[1], out yy) && float.TryParse(str[2], out zz))
            {
                // Modelling walls keep their width and depth and take only the new height (second
                // field). upHeight is the growth: old "300_240_10" with a new weight of 280 gives
                // upHeight 40 and realSize "300_280_10".
                upHeight = (float)proDto.ModelList[0].Weight - yy;
                rRoomPro.realSize = xx.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + zz.ToString();
            }
        }
        else if (rRoomPro.categoryID == 7333)
        {
            string[] str = rRoomPro.realSize.Split('_');
            float xx = 0;
            float yy = 0;
            float zz = 0;
            // If realSize does not have three numeric parts, realSize is left unchanged.
            if (str.Length == 3 && float.TryParse(str[0], out xx) && float.TryParse(str[1], out yy) && float.TryParse(str[2], out zz))
            {
                // Category 7333 keeps its first two sizes and takes only the new Height as the
                // third field.
                rRoomPro.realSize = xx.ToString() + "_" + yy.ToString() + "_" + proDto.ModelList[0].Height.ToString();
            }
        }
        else if (proDto.proSort == ProduceSortList.defaultChuangLianID)
        {
            string[] str = rRoomPro.realSize.Split('_');
            float xx = 0;
            float yy = 0;
            float zz = 0;
            if (str.Length == 3 && float.TryParse(str[0], out xx) && float.TryParse(str[1], out yy) && float.TryParse(str[2], out zz))
            {
                // For the defaultChuangLianID sort the first two fields come from the new model
                // and the existing third field is kept.
                rRoomPro.realSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + zz.ToString();
            }
        }
        else
        {
            // Any other product takes all three sizes from the new model.
            rRoomPro.realSize = proDto.ModelList[0].Length.ToString() + "_" + proDto.ModelList[0].Weight.ToString() + "_" + proDto.ModelList[0].Height.ToString();
        }

        rRoomPro.isMiniVersion = proDto.isMiniVersion;
        if (proDto.IsMaterial)
        {
            rRoomPro.isMaterial = 1;
        }
        else
        {
            rRoomPro.isMaterial = 0;
        }
        string modelID = proDto.ModelList[0].ID.ToString();
        string modelMakeeupID = "0";
        // MakeupID stays "0" when the model has no makeup entries.
        if (proDto.ModelList[0].ModelMakeUPList.Count > 0)
        {
            modelMakeeupID = proDto.ModelList[0].ModelMakeUPList[0].ID.ToString();
        }
        rRoomPro.ModelID = modelID;
        rRoomPro.MakeupID = modelMakeeupID;
        rRoomPro.isUserCreate = proDto.CanUseIn3D;
        rRoomPro.categoryID = proDto.CategoryID;
        // Old material overrides are cleared because they belonged to the previous model.
        if (rRoomPro.miniModelChangeMat != null)
        {
            rRoomPro.miniModelChangeMat.Clear();
        }
        GameObject go = ShareMethods.GetProductGObj(rRoomPro.gUID);
        GameObject go3d = ShareMethods.GetProduct3DGObj(rRoomPro.gUID);
        if (go3d != null)
        {
            // upHeight is passed along so the 3D object can be adjusted for the height change of a
            // modelling wall; it is 0 for every other case.
            ReplaceProductScript.Instance.createReplaceProductGObjIn3DCallback(proDto, rRoomPro, upHeight);
        }
        if (go != null)
        {
            FurnitureInfo3D curFurnitureInfo3D = go.GetComponent<FurnitureInfo3D>();
            if (curFurnitureInfo3D != null)
            {
                curFurnitureInfo3D.dtoParms = proDto; curFurnitureInfo3D.myProSort = proDto.proSort;
            }

            int GObjWidth = 0, GObjHeight = 0;
            if (rRoomPro.realSize != null && rRoomPro.realSize.Length > 0)
            {
                string[] GObjSizeIDs = rRoomPro.realSize.Split('_');
                // Plan icon size is realSize divided by furnitureScale and truncated; with a scale
                // of 2, a width of 201 gives 100.
                GObjWidth = (int)(float.Parse(GObjSizeIDs[0]) / ShareMethods.furnitureScale);
                GObjHeight = (int)(float.Parse(GObjSizeIDs[1]) / ShareMethods.furnitureScale);
            }

            if (go.GetComponent<UITexture>() != null && go.GetComponent<UITexture>().GetComponent<UIWidget>() != null)
            {

                go.GetComponent<UITexture>().GetComponent<UIWidget>().width = GObjWidth;
                go.GetComponent<UITexture>().GetComponent<UIWidget>().height = GObjHeight;

                // The collider follows the widget size so clicks match the new icon.
                go.GetComponent<BoxCollider>().size = new Vector3(GObjWidth, GObjHeight, 1);
                // The 2D resize arrows are shown for an undo-recording replacement in 2D;
                // otherwise they are hidden.
                if (!ShareMethods.is3D && insertUndoRedoStr == "true")
                {
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(true, go);
                }
                else
                {
                    DragFurnitureOrDoorWin.current.openOrCloseArrow2D(false);
                }
            }
            string proUrl = "";
            // Products that CheckRoomProductIsPinHua accepts keep their own texture URL; all
            // others use the new model's plan image.
            if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(rRoomPro))
            {
                proUrl = rRoomPro.ProductDtoTextureURL;
            }
            else
            {
                proUrl = proDto.ModelList[0].PlanformUrl;
            }
            if (go.GetComponent<UITexture>() != null)
            {
                go.GetComponent<UITexture>().mainTexture = ShareMethods.searchDownLoadTexture(proUrl);
            }
            // As in the door path, loading is cleared here only when no 3D object exists.
            if (go3d == null)
            {
                CUserInterface.fnSetLoading("0");
            }
        }

    }
    /// <summary>
    /// Handles the product-details reply requested in replaceProduct. It stores the first product's
    /// models locally, reads the product back by ID, and routes it by product sort to the matching
    /// replace routine. The userInfo JSON it receives is the state that replaceProduct sent.
    /// </summary>
    static void ReplaceGetProductModelsSuccessCallback(string str, string userInfoStr = "")
    {
        CallModelAPIUserInfo userInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);
        bool isError = false;
        GetProductDetailsResponseData rGetProductDetailsResponseData = Newtonsoft.Json.JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (rGetProductDetailsResponseData.IsOperationSuccess)
        {
            List<ServiceResponseProductModelData> models = null;
            // Only the first product in the reply is used; a missing or empty product list counts
            // as an error.
            if (rGetProductDetailsResponseData.Result.Products!=null && rGetProductDetailsResponseData.Result.Products.Count > 0)
            {
                models = rGetProductDetailsResponseData.Result.Products[0].Models;
            }
            if (models != null)
            {
                // Models are saved before fnGetProducts is called below, which then reads the
                // product by ID.
                PCDatabase.pcDatabase.insertProductModelByModelsData(models, rGetProductDetailsResponseData.Result.Products[0].ID);
            }
            else
            {
                isError = true;
                CUserInterface.fnSetLoading("0");
                string message1 = "C4003: 替换模型失败,产品数据返回的模型数组为空";
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS(message1);
                sendLogToServer("GetProductModels2DSuccessCallback", message1 + str);
            }
        }
        else
        {
            isError = true;
            CUserInterface.fnSetLoading("0");
            string message = "C4002: 替换模型失败,产品模型API数据返回错误";
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(message);
            sendLogToServer("GetProductModels2DSuccessCallback", message + str);
        }
        if (!isError)
        {
            // userInfo is dereferenced here, so the JSON sent by the caller must deserialize into
            // a non-null object.
            Products proDto = CSencesController.Instance.fnGetProducts(userInfo.proIDStr);
            ProduceSortList pSortType = proDto.proSort;
            switch (pSortType)
            {
                // These four sorts return without replacing anything.
                case ProduceSortList.defaultTianHuaBanID:
                    return;
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    return;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    return;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    return;
                case ProduceSortList.defaultMenID:
                    // A carried name list means replace-all, so undo is off; otherwise undo is
                    // recorded unless the replace view is open, as in replaceProduct.
                    if(userInfo.createdGObjNames != null && userInfo.createdGObjNames.Count > 0)
                    {
                        // Type 1 routes to door handling, where GUIDStr becomes the door name.
                        replaceDoorWinHoleData(proDto, userInfo.GUIDStr, false, 1, userInfo.createdGObjNames);
                    }
                    else
                    {
                        bool insertUndoRedo = true;
                        if (CSencesController.Instance.IsOpenRelplacView)
                        {
                            insertUndoRedo = false;
                        }
                        replaceDoorWinHoleData(proDto, userInfo.GUIDStr, insertUndoRedo, 1);
                    }
                    break;
                // These three sorts are all handled as windows, type 2.
                case ProduceSortList.defaultChuangID:
                case ProduceSortList.defaultLuoDiChuangID:
                case ProduceSortList.defultYangTai:
                    if (userInfo.createdGObjNames != null && userInfo.createdGObjNames.Count > 0)
                    {
                        replaceDoorWinHoleData(proDto, userInfo.GUIDStr, false, 2, userInfo.createdGObjNames);
                    }
                    else
                    {
                        bool insertUndoRedo = true;
                        if (CSencesController.Instance.IsOpenRelplacView)
                        {
                            insertUndoRedo = false;
                        }
                        replaceDoorWinHoleData(proDto, userInfo.GUIDStr, insertUndoRedo, 2);
                    }
                    break;
                // Wall holes use type 3.
                case ProduceSortList.defaultWallHole:
                    if (userInfo.createdGObjNames != null && userInfo.createdGObjNames.Count > 0)
                    {
                        replaceDoorWinHoleData(proDto, userInfo.GUIDStr, false, 3, userInfo.createdGObjNames);
                    }
                    else
                    {
                        bool insertUndoRedo = true;
                        if (CSencesController.Instance.IsOpenRelplacView)
                        {
                            insertUndoRedo = false;
                        }
                        replaceDoorWinHoleData(proDto, userInfo.GUIDStr, insertUndoRedo, 3);
                    }
                    break;
                // Wall, line, floor, boarding and ceiling replacements are routed to their own
                // data routines with true as the third argument, and ignore createdGObjNames.
                case ProduceSortList.defaultQiangZhiID:
                case ProduceSortList.defaultZhengQiang:
                case ProduceSortList.defaultQiangZhuanID:
                    replaceWallPaperData(proDto, userInfo.GUIDStr,true);
                    break;
                case ProduceSortList.defaultTiJiaoXian:
                case ProduceSortList.defaultDingXian:
                    replaceTiJiaoXianOrDingXianData(proDto, userInfo.GUIDStr, true);
                    break;
                case ProduceSortList.defaultDiBanID:
                case ProduceSortList.defaultDiZhuanID:
                case ProduceSortList.defaultDiJiaoID:
                    replaceFloorData(proDto, userInfo.GUIDStr, true);
                    break;
                case ProduceSortList.defaultBedID:
                case ProduceSortList.defaultShiPinID:
                case ProduceSortList.defaultDiTanID:
                case ProduceSortList.defaultPinHua:
                case ProduceSortList.defaultHuanRaoZhuo:
                case ProduceSortList.defaultHuanRaoYi:
                case ProduceSortList.defaultCommon:
                    if (userInfo.createdGObjNames != null && userInfo.createdGObjNames.Count > 0)
                    {
                        replaceProductData(proDto, userInfo.GUIDStr,false, userInfo.createdGObjNames);
                    }
                    else
                    {
                        bool insertUndoRedo = true;
                        if (CSencesController.Instance.IsOpenRelplacView)
                        {
                            insertUndoRedo = false;
                        }
                        replaceProductData(proDto, userInfo.GUIDStr, insertUndoRedo);
                    }
                    break;
                case ProduceSortList.defaultBoDaXian:
                    replaceBoDaXianData(proDto, userInfo.GUIDStr, true);
                    break;
                case ProduceSortList.defaultYaoXian:
                    replaceYaoXianData(proDto, userInfo.GUIDStr, true);
                    break;
                case ProduceSortList.defaultDingQi:
                case ProduceSortList.defaultKouBan:
                    replaceCeilingData(proDto, userInfo.GUIDStr, true);
                    break;
                // Any unlisted sort is handled like common furniture.
                default:
                    if (userInfo.createdGObjNames != null && userInfo.createdGObjNames.Count > 0)
                    {
                        replaceProductData(proDto, userInfo.GUIDStr, false, userInfo.createdGObjNames);
                    }
                    else
                    {
                        bool insertUndoRedo = true;
                        if (CSencesController.Instance.IsOpenRelplacView)
                        {
                            insertUndoRedo = false;
                        }
                        replaceProductData(proDto, userInfo.GUIDStr, insertUndoRedo);
                    }
                    break;
            }
        }
        return;

    }
    /// <summary>
    /// Failure handler for the product-details request: it logs locally, clears loading, shows
    /// error C4001 and sends the message plus the raw reply to the server log.
    /// </summary>
    static void ReplaceGetProductModelsFailCallback(string str, string userInfoStr = "")
    {
        ShareMethods.shareMethods.AddLogStrMessage("GetProductModelsFailCallback 1");
        CUserInterface.fnSetLoading("0");
        string message = "C4001: 产品模型API调取错误";
        CSencesController.Instance.fnNewAlertCommonToast3DToIOS(message);
        SendLogToServerRequest rSendLogToServerRequest = SendLogToServerRequest.CreateRequest("GetProductModels2DFailCallback");
        rSendLogToServerRequest.Parameters = message + str;
        UnityToService.unityToService.SendLogToServer(rSendLogToServerRequest, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
    }

    /// <summary>
    /// 检查产品数据中是否存在可用的模型数据
    /// </summary>
    public static bool CheckProDataIsCreate(Products proDto)
    {
        bool productAttributeDataIsExistence = true;
        if (proDto.ModelList.Count > 0)
        {
            ProductModels cProductModels = proDto.ModelList[0];
            if (cProductModels != null && string.IsNullOrEmpty(cProductModels.ID))
            {
                productAttributeDataIsExistence = false;
                sendLogToServer("CreateProductLoadingBoxProIDError", "从数据库获取的模型ID为null,产品ID:" + proDto.ID);
            }
        }
        else
        {
            productAttributeDataIsExistence = false;
        }
        return productAttributeDataIsExistence;
    }
}
