using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Members of DragEndCreateLoadingBox that DragEnd and the replace code call and that no other
/// piece declares: the log report to the service, and the creators of the placeholder (loading)
/// boxes for a product dropped into the plan. The door creator's work is in these sources
/// (DownloadAndCreateAssect.CreateDoorData), a window's or opening's is done here as a door's is,
/// a furniture product's as a placed product's is (DownloadAndCreateAssect.CreateProLoadingBoxIn2D); the others keep the least body.
/// </summary>
public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>Reports a failed step to the service's log, when log sending is switched on.</summary>
    public static void sendLogToServer(string methodName, string parameters)
    {
        if (UnityToService.unityToService == null || !UnityToService.callAPISendLog)
        {
            return;
        }
        SendLogToServerRequest request = SendLogToServerRequest.CreateRequest(methodName);
        request.Parameters = parameters;
        UnityToService.unityToService.SendLogToServer(request, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
    }

    public static void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    /// <summary>A log report that fails is passed on as an error diagnosis, as UnityToService does.</summary>
    public static void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
        PCExampleClass data = new PCExampleClass();
        data.UploadAppDiagnosisForError(callBackStr);
    }

    /// <summary>
    /// A dropped door goes through CreateDoorData. A window or opening is placed as a door is
    /// there: dropped on a wall that a live room lists it becomes a record in the wall's
    /// WallWindowList / WallHoleList (DragEndCreateData), with its plan box
    /// (CreateDoorWinLoadingBoxIn2D) and, in 3D, its object in its wall as the 3D build makes them
    /// (CreateDoorWinHoleIn3D, the wall cut round it); a drop elsewhere is refused.
    /// </summary>
    public static void CreateDoorWinHoleLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID, DoorWinHoleEnum type)
    {
        DownloadAndCreateAssect creator = DownloadAndCreateAssect.downloadAndCreateAssect;
        if (type.ToString().Equals("door", StringComparison.OrdinalIgnoreCase))
        {
            if (creator != null)
            {
                creator.CreateDoorData(productDto, is3D, hitObj, hitPoint);
            }
            return;
        }
        string wallGUID = hitObj == null || !hitObj.CompareTag("Wall") ? null : !is3D ? hitObj.name : hitObj.transform.parent != null ? hitObj.transform.parent.name : null;
        if (wallGUID == null || productDto == null || !ShareMethods.currentProgramData.RoomList.Exists(r => r != null && r.DeleteStatus != 1 && r.WallGUIDList != null && r.WallGUIDList.Contains(wallGUID)))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        CSencesController.Instance.fnDragProDontAdd(false);
        bool isWin = type == DoorWinHoleEnum.win || type == DoorWinHoleEnum.Window;
        RoomWallWindowDto window = isWin ? DragEndCreateData.CreateWinData_NewData(productDto, is3D, hitObj, hitPoint) : null;
        RoomWallHoleDto hole = isWin ? null : DragEndCreateData.CreateHoleData_NewData(productDto, is3D, hitObj, hitPoint);
        if (window == null && hole == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(isWin ? "创建窗数据失败,请重新尝试" : "创建门洞数据失败,请重新尝试", 0);
            return;
        }
        creator.CreateDoorWinLoadingBoxIn2D(null, window, hole, productDto);
        if (is3D)
        {
            creator.CreateDoorWinHoleIn3D(window != null ? window.gUID : hole.gUID);
        }
    }

    /// <summary>Drops waiting for their product's models (by the new record's GUID), with the view they were made in.</summary>
    static readonly Dictionary<string, KeyValuePair<RoomProductDto, bool>> waitingProductDrops = new Dictionary<string, KeyValuePair<RoomProductDto, bool>>();

    /// <summary>
    /// A product dropped into the plan: the drop must land in a live room (on its floor or a
    /// point inside it, in 2D also the drag's screen point through the 2D camera; a floor hit whose point lies outside puts it in the room's centre). A new
    /// RoomProductDto is made at the drop (plan coordinates: the 2D point under the house, or the
    /// 3D point's x/z times exceptNum, its height above the floor as marginFloor), its sizes and
    /// model from the product's first model. When the product has no model data yet, its details
    /// are fetched first (GetProductDetailsService) and the drop goes on in the callback.
    /// </summary>
    public static void CreateProductLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        ShareMethods.shareMethods.AddLogStrMessage("CreateProductLoadingBox proID = " + proID + " is3D = " + is3D, false);
        // In 2D the drop is also found by its screen point (the last one the drag reported), without a surface hit.
        bool byScreenPoint = !is3D && hitObj == null && GlobalObject.camera2D != null;
        if ((hitObj == null && !byScreenPoint) || productDto == null || ShareMethods.currentProgramData == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        Vector2 pos;
        double marginFloor = 0;
        if (is3D)
        {
            pos = new Vector2(hitPoint.x * ShareMethods.exceptNum, hitPoint.z * ShareMethods.exceptNum);
            if (!hitObj.CompareTag("Floor"))
            {
                marginFloor = Mathf.Max(0f, hitPoint.y * ShareMethods.exceptNum);
            }
        }
        else
        {
            if (byScreenPoint)
            {
                // The screen point taken at the plan's depth in front of the 2D camera.
                Transform cam = GlobalObject.camera2D.transform;
                Vector3 plan = DrawRoomScript.drawRoomScript.houseParent != null ? DrawRoomScript.drawRoomScript.houseParent.transform.position : Vector3.zero;
                Vector2 screen = DragProductToU3D.dragProductToU3D.curDragPoint;
                hitPoint = ShareMethods.DiliScreenToWorldPoint(new Vector3(screen.x, screen.y, Vector3.Dot(plan - cam.position, cam.rotation * Vector3.forward)), GlobalObject.camera2D);
            }
            Vector3 local = DrawRoomScript.drawRoomScript.houseParent != null
                ? DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(hitPoint) : hitPoint;
            pos = new Vector2(local.x, local.y);
        }
        string roomGUID = ShareMethods.GetLoactionInRoomInside(pos);
        if (roomGUID == null && hitObj != null)
        {
            // A floor (2D, or the tapped part of a 3D one) is named by its room's GUID.
            RoomDto floorRoomDto = ShareMethods.GetRoomDtoDataByGUID(hitObj.name);
            if (floorRoomDto != null && floorRoomDto.DeleteStatus != 1)
            {
                float range;
                roomGUID = floorRoomDto.gUID;
                pos = ShareMethods.GetRoomCenter(floorRoomDto, out range);
            }
        }
        if (roomGUID == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        RoomProductDto roomProDto = new RoomProductDto
        {
            gUID = Guid.NewGuid().ToString(), id = "0", productID = productDto.ID, categoryID = productDto.CategoryID,
            RoomDtoGuid = roomGUID, coordinate = pos.x.ToString() + "_" + pos.y.ToString(), angle = 0, FlipStatus = "00",
            marginFloor = marginFloor, BeddingGUID = "", UpProductGUID = "", canDelete = 1,
        };
        // A wall product (wall-hung, or a modelling wall) dropped on a wall in 3D stands on that wall.
        string side;
        RoomWallDto dropWall = is3D && roomProDto.checkOnTheWall() ? DropWall(hitObj, out side) : null;
        if (dropWall != null)
        {
            roomProDto.wallGUID = dropWall.gUID;
        }
        if (CheckProDataIsCreate(productDto))
        {
            PlaceDroppedProduct(productDto, roomProDto, is3D);
            return;
        }
        waitingProductDrops[roomProDto.gUID] = new KeyValuePair<RoomProductDto, bool>(roomProDto, is3D);
        CallModelAPIUserInfo callUserInfo = new CallModelAPIUserInfo() { GUIDStr = roomProDto.gUID, proIDStr = productDto.ID };
        UnityToService.unityToService.GetProductDetailsService(new List<string> { productDto.ID }, ZFTools.GetCustomerID(),
            DropGetProductModelsSuccessCallback, DropGetProductModelsFailCallback, JsonConvert.SerializeObject(callUserInfo));
    }

    /// <summary>The dropped product's details came: its models are stored and the drop placed.</summary>
    static void DropGetProductModelsSuccessCallback(string str, string userInfoStr = "")
    {
        CallModelAPIUserInfo userInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);
        KeyValuePair<RoomProductDto, bool> drop;
        if (userInfo == null || userInfo.GUIDStr == null || !waitingProductDrops.TryGetValue(userInfo.GUIDStr, out drop))
        {
            return;
        }
        waitingProductDrops.Remove(userInfo.GUIDStr);
        GetProductDetailsResponseData response = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (response == null || !response.IsOperationSuccess || response.Result == null || response.Result.Products == null
            || response.Result.Products.Count == 0 || response.Result.Products[0].Models == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("C4003: 获取产品模型失败,请重新拖入");
            sendLogToServer("CreateProductLoadingBox", "产品模型API数据返回错误:" + str);
            return;
        }
        PCDatabase.pcDatabase.insertProductModelByModelsData(response.Result.Products[0].Models, response.Result.Products[0].ID);
        Products proDto = CSencesController.Instance.fnGetProducts(userInfo.proIDStr);
        if (!CheckProDataIsCreate(proDto))
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            return;
        }
        PlaceDroppedProduct(proDto, drop.Key, drop.Value);
    }

    static void DropGetProductModelsFailCallback(string str, string userInfoStr = "")
    {
        CallModelAPIUserInfo userInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);
        if (userInfo != null && userInfo.GUIDStr != null)
        {
            waitingProductDrops.Remove(userInfo.GUIDStr);
        }
        CSencesController.Instance.fnDragProDontAdd(true);
        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("C4002: 获取产品模型失败,请检查网络后重新拖入");
    }

    /// <summary>
    /// The record takes the product's first model (sizes, model, make-up, price), joins the plan
    /// and its room, gets its loading box (CreateProLoadingBoxIn2D, which starts the download),
    /// and the addition is recorded for undo in the view it was made in.
    /// </summary>
    static void PlaceDroppedProduct(Products proDto, RoomProductDto roomProDto, bool is3D)
    {
        ProductModels model = proDto.ModelList[0];
        roomProDto.realSize = model.Length.ToString() + "_" + model.Weight.ToString() + "_" + model.Height.ToString();
        // a floor pattern piece's model, a flat picture, has no size: the piece is as large as its product
        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProDto))
        {
            roomProDto.realSize = model.ProductLength.ToString() + "_" + model.ProductWeight.ToString() + "_" + model.ProductHeight.ToString();
        }
        roomProDto.originalSize = roomProDto.realSize;
        roomProDto.ModelID = model.ID;
        roomProDto.MakeupID = model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0 ? model.ModelMakeUPList[0].ID.ToString() : "0";
        roomProDto.productPriceID = proDto.DefaultPriceID.ToString();
        roomProDto.price = proDto.DefaultFinallyPrice;
        roomProDto.productCompanyID = proDto.ProductCompanyID.ToString();
        roomProDto.isMiniVersion = proDto.isMiniVersion;
        roomProDto.isMaterial = proDto.IsMaterial ? 1 : 0;
        roomProDto.isUserCreate = proDto.CanUseIn3D;
        // a floor pattern piece keeps its own texture URL (its model's texture), which its 3D and 2D objects show
        if (ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProDto))
        {
            roomProDto.ProductDtoTextureURL = proDto.FloorTexturedownloadURL;
        }

        ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProDto);
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomProDto.RoomDtoGuid);
        if (roomDto != null && !roomDto.RoomProductDtoGUIDList.Contains(roomProDto.gUID))
        {
            roomDto.RoomProductDtoGUIDList.Add(roomProDto.gUID);
        }
        ShareMethods.shareMethods.addProToUsed(roomProDto.productID);
        CSencesController.Instance.fnDragProDontAdd(false);
        // dropped in 3D: its 3D box is named as its 3D object ("<GUID>_3D"), and the 2D box joins it; not a
        // floor pattern piece's, whose 3D object is made from its template (createPinHuaGobjIn3D, which takes
        // one of that name for it): its boxes are the plan's, named by its GUID
        if (is3D && !ShareMethods.shareMethods.CheckRoomProductIsPinHua(roomProDto))
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn3D(roomProDto, proDto);
        }
        DownloadAndCreateAssect.downloadAndCreateAssect.CreateProLoadingBoxIn2D(roomProDto, proDto, false);
        if (is3D)
        {
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFurniture, null, null, roomProDto);
        }
        else
        {
            CHouse2D_UndoAndRedo.cHouse2D_UndoAndRedo.InsertUndoAndRedo(UndoOrRedoType.AddFurniture, null, null, null, roomProDto, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null);
        }
    }
    /// <summary>Finish drops waiting for their product's details (by a request GUID), with what each does once they came.</summary>
    static readonly Dictionary<string, Action<Products>> waitingFinishDrops = new Dictionary<string, Action<Products>>();

    /// <summary>
    /// Goes on with a dropped finish once its product has its models (and so its texture): at once
    /// when they are stored, else after GetProductDetailsService, as the replace flows fetch them;
    /// the drop is then accepted (fnDragProDontAdd(false): the drag picture goes), as a product's is.
    /// </summary>
    static void WithProductModels(Products productDto, Action<Products> place)
    {
        if (CheckProDataIsCreate(productDto))
        {
            CSencesController.Instance.fnDragProDontAdd(false);
            place(productDto);
            return;
        }
        string key = Guid.NewGuid().ToString();
        waitingFinishDrops[key] = place;
        CUserInterface.fnSetLoading("1");
        CallModelAPIUserInfo callUserInfo = new CallModelAPIUserInfo() { GUIDStr = key, proIDStr = productDto.ID, wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi };
        UnityToService.unityToService.GetProductDetailsService(new List<string> { productDto.ID }, ZFTools.GetCustomerID(),
            FinishDropModelsSuccessCallback, FinishDropModelsFailCallback, JsonConvert.SerializeObject(callUserInfo));
    }

    static void FinishDropModelsSuccessCallback(string str, string userInfoStr = "")
    {
        CallModelAPIUserInfo userInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);
        Action<Products> place;
        if (userInfo == null || userInfo.GUIDStr == null || !waitingFinishDrops.TryGetValue(userInfo.GUIDStr, out place))
        {
            return;
        }
        waitingFinishDrops.Remove(userInfo.GUIDStr);
        GetProductDetailsResponseData response = JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (response == null || !response.IsOperationSuccess || response.Result == null || response.Result.Products == null
            || response.Result.Products.Count == 0 || response.Result.Products[0].Models == null)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("C4003: 替换模型失败,产品数据返回的模型数组为空");
            sendLogToServer("FinishDropModelsSuccessCallback", "产品模型API数据返回错误:" + str);
            return;
        }
        PCDatabase.pcDatabase.insertProductModelByModelsData(response.Result.Products[0].Models, response.Result.Products[0].ID);
        CSencesController.Instance.fnDragProDontAdd(false);
        place(CSencesController.Instance.fnGetProducts(userInfo.proIDStr));
    }

    static void FinishDropModelsFailCallback(string str, string userInfoStr = "")
    {
        CallModelAPIUserInfo userInfo = JsonConvert.DeserializeObject<CallModelAPIUserInfo>(userInfoStr);
        if (userInfo != null && userInfo.GUIDStr != null)
        {
            waitingFinishDrops.Remove(userInfo.GUIDStr);
        }
        CUserInterface.fnSetLoading("0");
        CSencesController.Instance.fnNewAlertCommonToast3DToIOS("C4002: 替换模型失败,请检查网络后重新拖入");
    }

    /// <summary>
    /// The room a finish was dropped on: a floor names it (2D, or the tapped part of a 3D one,
    /// tag Floor, named by the room's GUID); otherwise the room holding the drop point (3D: x/z times
    /// exceptNum; 2D: the point under the house).
    /// </summary>
    static RoomDto DropRoom(bool is3D, GameObject hitObj, Vector3 hitPoint)
    {
        if (ShareMethods.currentProgramData == null)
        {
            return null;
        }
        if (hitObj != null)
        {
            RoomDto named = ShareMethods.GetRoomDtoDataByGUID(hitObj.name);
            if (named != null && named.DeleteStatus != 1)
            {
                return named;
            }
        }
        if (hitObj == null && !is3D)
        {
            return null;
        }
        Vector2 pos;
        if (is3D)
        {
            pos = new Vector2(hitPoint.x * ShareMethods.exceptNum, hitPoint.z * ShareMethods.exceptNum);
        }
        else
        {
            Vector3 local = DrawRoomScript.drawRoomScript.houseParent != null
                ? DrawRoomScript.drawRoomScript.houseParent.transform.InverseTransformPoint(hitPoint) : hitPoint;
            pos = new Vector2(local.x, local.y);
        }
        return ShareMethods.GetRoomDtoDataByGUID(ShareMethods.GetLoactionInRoomInside(pos));
    }

    /// <summary>
    /// The wall side a finish was dropped on: a 3D wall face ("WallMesh_A…"/"WallMesh_B…" under the
    /// wall named by its GUID), or a wall itself (2D line or 3D wall), whose side is the one facing
    /// its room (A when side A has one). side is "A" or "B".
    /// </summary>
    static RoomWallDto DropWall(GameObject hitObj, out string side)
    {
        side = "A";
        if (hitObj == null)
        {
            return null;
        }
        if (hitObj.name.StartsWith("WallMesh_") && hitObj.transform.parent != null)
        {
            side = hitObj.name.StartsWith("WallMesh_B") ? "B" : "A";
            return ShareMethods.GetWallDataByGUID(hitObj.transform.parent.name);
        }
        RoomWallDto wall = ShareMethods.GetWallDataByGUID(hitObj.name);
        if (wall != null && string.IsNullOrEmpty(wall.WallmeshARoomGuid) && !string.IsNullOrEmpty(wall.WallmeshBRoomGuid))
        {
            side = "B";
        }
        return wall != null && wall.DeleteStatus != 1 ? wall : null;
    }

    /// <summary>The side ("A"/"B") of a wall that faces the room.</summary>
    static string RoomSideOfWall(RoomWallDto wall, RoomDto room)
    {
        return wall.WallmeshBRoomGuid == room.gUID && wall.WallmeshARoomGuid != room.gUID ? "B" : "A";
    }

    /// <summary>
    /// A border line dropped: on a border line it replaces that line's texture (replaceBoDaXianData);
    /// on a room's floor the room becomes the clicked one, the product the border line to draw,
    /// and the host is asked how to make it (fnCreateBoDaXianMessage → ClickCreateBoDaXianPanel:
    /// automatically or by hand).
    /// </summary>
    public static void CreateBoDaXianLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        FurnitureInfo3D info = hitObj != null ? hitObj.GetComponent<FurnitureInfo3D>() : null;
        if (info != null && info.boDaXianDto != null && hitObj.CompareTag("boDaXian"))
        {
            curReplaceBoDaXianID = productDto.ID;
            string lineName = hitObj.name;
            WithProductModels(productDto, pro => replaceBoDaXianData(pro, lineName, true));
            return;
        }
        RoomDto room = DropRoom(is3D, hitObj, hitPoint);
        if (room == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的地面进行替换.", 0);
            return;
        }
        ShareMethods.currentClickRoomGUID = room.gUID;
        WithProductModels(productDto, pro =>
        {
            CUserInterface.fnSetLoading("0");
            DownloadAndCreateAssect.downloadAndCreateAssect.curBoDaXianProduct = pro;
            CSencesController.Instance.fnCreateBoDaXianMessage();
        });
    }

    /// <summary>
    /// A floor (wood, tile, vinyl) dropped on a room's floor, or on a border line's zone, replaces
    /// that floor through replaceFloorData.
    /// </summary>
    public static void CreateDiBanDiZhuanLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        string floorGUID = null;
        FurnitureInfo3D info = hitObj != null ? hitObj.GetComponent<FurnitureInfo3D>() : null;
        if (info != null && info.boDaXianDto != null)
        {
            floorGUID = info.boDaXianDto.GUID;
        }
        else
        {
            RoomDto room = DropRoom(is3D, hitObj, hitPoint);
            if (room != null)
            {
                floorGUID = room.gUID;
                ShareMethods.currentClickRoomGUID = room.gUID;
            }
        }
        if (floorGUID == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的地面进行替换.", 0);
            return;
        }
        curReplaceFloorID = productDto.ID;
        WithProductModels(productDto, pro => replaceFloorData(pro, floorGUID, true));
    }

    /// <summary>
    /// A skirting or crown line dropped on a room (its floor, a wall side of it, or a line of it)
    /// goes round all the room's walls (replaceTiJiaoXianOrDingXianData, keyed by the room and the
    /// line's name "&lt;wall&gt;_&lt;side&gt;_tijiaoxian|dingxian").
    /// </summary>
    public static void CreateTiJiaoXianOrDingXianAllOrSingle(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        string side;
        RoomWallDto wall = DropWall(hitObj, out side);
        RoomDto room = null;
        if (wall != null)
        {
            room = ShareMethods.GetRoomDtoDataByGUID(side == "B" ? wall.WallmeshBRoomGuid : wall.WallmeshARoomGuid);
        }
        if (room == null)
        {
            room = DropRoom(is3D, hitObj, hitPoint);
        }
        if (room == null || room.WallGUIDList.Count == 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(productDto.proSort == ProduceSortList.defaultDingXian ? "请重新选择场景中的顶线进行替换." : "请重新选择场景中的踢脚线进行替换.", 0);
            return;
        }
        if (wall == null)
        {
            wall = ShareMethods.GetWallDataByGUID(room.WallGUIDList[0]);
            side = RoomSideOfWall(wall, room);
        }
        if (productDto.proSort == ProduceSortList.defaultDingXian)
        {
            curReplaceDingXianID = productDto.ID;
        }
        else
        {
            curReplaceTiJiaoXianID = productDto.ID;
        }
        ShareMethods.currentClickRoomGUID = room.gUID;
        string lineGUID = room.gUID + "_" + wall.gUID + "_" + side.ToLower() + (productDto.proSort == ProduceSortList.defaultDingXian ? "_dingxian" : "_tijiaoxian");
        WithProductModels(productDto, pro => replaceTiJiaoXianOrDingXianData(pro, lineGUID, true));
    }

    /// <summary>
    /// A wallpaper (or wall tile, whole-wall finish) dropped on a wall side covers that side
    /// (replaceWallPaperData, "&lt;wall&gt;_&lt;side&gt;"); dropped on a room's floor it covers the
    /// room's side of all its walls. A side is covered through its 3D wall face, so walls not
    /// yet built in 3D are left.
    /// </summary>
    public static void CreateWallPaperAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        List<KeyValuePair<RoomWallDto, string>> sides = new List<KeyValuePair<RoomWallDto, string>>();
        string side;
        RoomWallDto wall = DropWall(hitObj, out side);
        if (wall != null)
        {
            sides.Add(new KeyValuePair<RoomWallDto, string>(wall, side));
        }
        else
        {
            RoomDto room = DropRoom(ShareMethods.is3D, hitObj, hitPoint);
            if (room != null)
            {
                ShareMethods.currentClickRoomGUID = room.gUID;
                foreach (RoomWallDto roomWall in ShareMethods.shareMethods.getCurrentRoomAllWallData(room))
                {
                    sides.Add(new KeyValuePair<RoomWallDto, string>(roomWall, RoomSideOfWall(roomWall, room)));
                }
            }
        }
        sides.RemoveAll(s => ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWall3DGObj(s.Key), "WallMesh_" + s.Value) == null);
        if (sides.Count == 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的墙面进行替换.", 0);
            return;
        }
        // One side records its undo step (the last, whose key the replace callback checks); the others go with it.
        KeyValuePair<RoomWallDto, string> last = sides[sides.Count - 1];
        curReplaceWallID = last.Key.gUID + "_" + last.Value + "_" + productDto.ID;
        WithProductModels(productDto, pro =>
        {
            foreach (KeyValuePair<RoomWallDto, string> s in sides)
            {
                replaceWallPaperData(pro, s.Key.gUID + "_" + s.Value, s.Equals(last));
            }
        });
    }

    /// <summary>
    /// A waist line dropped on a waist line replaces its texture (replaceYaoXianData); dropped on a
    /// wall side it runs along that side, on the room's floor along all the room's walls, as one
    /// group at the default height, and is built (RefulshYaoXian).
    /// </summary>
    public static void CreateYaoXianLoadingBoxAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        FurnitureInfo3D info = hitObj != null ? hitObj.GetComponent<FurnitureInfo3D>() : null;
        if (info != null && info.yaoXianDto != null)
        {
            curReplaceYaoXianID = productDto.ID;
            string lineName = hitObj.name;
            WithProductModels(productDto, pro => replaceYaoXianData(pro, lineName, true));
            return;
        }
        List<KeyValuePair<RoomWallDto, string>> sides = new List<KeyValuePair<RoomWallDto, string>>();
        string side;
        RoomWallDto wall = DropWall(hitObj, out side);
        RoomDto room = null;
        if (wall != null)
        {
            room = ShareMethods.GetRoomDtoDataByGUID(side == "B" ? wall.WallmeshBRoomGuid : wall.WallmeshARoomGuid);
            sides.Add(new KeyValuePair<RoomWallDto, string>(wall, side));
        }
        else
        {
            room = DropRoom(ShareMethods.is3D, hitObj, hitPoint);
            if (room != null)
            {
                foreach (RoomWallDto roomWall in ShareMethods.shareMethods.getCurrentRoomAllWallData(room))
                {
                    sides.Add(new KeyValuePair<RoomWallDto, string>(roomWall, RoomSideOfWall(roomWall, room)));
                }
            }
        }
        if (room == null || sides.Count == 0)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的墙面进行替换.", 0);
            return;
        }
        ShareMethods.currentClickRoomGUID = room.gUID;
        WithProductModels(productDto, pro =>
        {
            CUserInterface.fnSetLoading("0");
            string groupGUID = Guid.NewGuid().ToString();
            List<string> added = new List<string>();
            foreach (KeyValuePair<RoomWallDto, string> s in sides)
            {
                // the default height (mm) in the units of the waist line's panel
                YaoXianDto yaoXian = DownloadAndCreateAssect.downloadAndCreateAssect.NewYaoXianDto(room, s.Key, pro, groupGUID, DownloadAndCreateAssect.defaultYaoXianMarginFloor / ShareMethods.furnitureScale * ShareMethods.currentProgramData.Scale);
                yaoXian.WallMeshName = s.Value.ToLower();
                s.Key.YaoXianList.Add(yaoXian);
                added.Add(JsonConvert.SerializeObject(yaoXian));
                DownloadAndCreateAssect.downloadAndCreateAssect.RefulshYaoXian(yaoXian);
            }
            if (ShareMethods.is3D)
            {
                CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeYaoXian, null, null, null, null, added);
            }
        });
    }

    /// <summary>A ceiling paint or ceiling panel dropped on a room (its ceiling or floor) replaces the room's ceiling (replaceCeilingData).</summary>
    public static void CreateDingQiOrKouBanLoadingBox(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        RoomDto room = null;
        if (hitObj != null && hitObj.name.EndsWith("_3DCeil"))
        {
            room = ShareMethods.GetRoomDtoDataByGUID(hitObj.name.Substring(0, hitObj.name.Length - "_3DCeil".Length));
        }
        if (room == null)
        {
            room = DropRoom(ShareMethods.is3D, hitObj, hitPoint);
        }
        if (room == null)
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的顶面进行替换.", 0);
            return;
        }
        ShareMethods.currentClickRoomGUID = room.gUID;
        curReplaceCeilingID = productDto.ID;
        string roomGUID = room.gUID;
        WithProductModels(productDto, pro => replaceCeilingData(pro, roomGUID, true));
    }
    /// <summary>
    /// A plaster product (硅藻泥商品) dropped on a wall face covers that side of the wall; dropped on
    /// a room's floor it covers the room's side of each of its walls. Each side gets a product
    /// record on its wall (wallGUID, in the room of that side, the product's first model) spread
    /// over the side's face between its skirting and crown lines (ChangeProduct.
    /// BespreadGuiZaoNiWithAllWall, which takes the side of the clicked room), and its 3D object
    /// (CreateGuiZaoNi3D); each addition is recorded for undo. A side is covered through its 3D
    /// wall face, so walls not yet built in 3D are left.
    /// </summary>
    public static void CreateGuiZaoNiChanPinLoadingBoxAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        List<KeyValuePair<RoomWallDto, string>> sides = new List<KeyValuePair<RoomWallDto, string>>();
        string side;
        RoomWallDto wall = DropWall(hitObj, out side);
        if (wall != null)
        {
            sides.Add(new KeyValuePair<RoomWallDto, string>(wall, side));
        }
        else
        {
            RoomDto room = DropRoom(ShareMethods.is3D, hitObj, hitPoint);
            if (room != null)
            {
                foreach (RoomWallDto roomWall in ShareMethods.shareMethods.getCurrentRoomAllWallData(room))
                {
                    sides.Add(new KeyValuePair<RoomWallDto, string>(roomWall, RoomSideOfWall(roomWall, room)));
                }
            }
        }
        sides.RemoveAll(s => ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWall3DGObj(s.Key), "WallMesh_" + s.Value) == null
            || ShareMethods.GetRoomDtoDataByGUID(s.Value == "B" ? s.Key.WallmeshBRoomGuid : s.Key.WallmeshARoomGuid) == null);
        if (sides.Count == 0 || ShareMethods.currentProgramData == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的墙面进行替换.", 0);
            return;
        }
        WithProductModels(productDto, pro =>
        {
            CUserInterface.fnSetLoading("0");
            foreach (KeyValuePair<RoomWallDto, string> s in sides)
            {
                RoomDto room = ShareMethods.GetRoomDtoDataByGUID(s.Value == "B" ? s.Key.WallmeshBRoomGuid : s.Key.WallmeshARoomGuid);
                ShareMethods.currentClickRoomGUID = room.gUID;
                RoomProductDto roomProDto = NewGuiZaoNiRecord(pro, room, s.Key);
                ChangeProduct.Instance.BespreadGuiZaoNiWithAllWall(s.Key, roomProDto);
                AddGuiZaoNi(pro, roomProDto, room, s.Key);
            }
            CSencesController.Instance.fnDragProDontAdd(false);
        });
    }

    /// <summary>A plaster's new record on a wall, in the room of its side, with the product's first model (its size the model's).</summary>
    static RoomProductDto NewGuiZaoNiRecord(Products pro, RoomDto room, RoomWallDto wall)
    {
        ProductModels model = pro.ModelList[0];
        RoomProductDto roomProDto = new RoomProductDto
        {
            gUID = Guid.NewGuid().ToString(), id = "0", productID = pro.ID, categoryID = pro.CategoryID, RoomDtoGuid = room.gUID,
            wallGUID = wall.gUID, angle = 0, FlipStatus = "00", BeddingGUID = "", UpProductGUID = "", canDelete = 1,
            realSize = model.Length.ToString() + "_" + model.Weight.ToString() + "_" + model.Height.ToString(),
            ModelID = model.ID, MakeupID = model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0 ? model.ModelMakeUPList[0].ID.ToString() : "0",
            productPriceID = pro.DefaultPriceID.ToString(), price = pro.DefaultFinallyPrice, productCompanyID = pro.ProductCompanyID.ToString(),
            isMiniVersion = pro.isMiniVersion, isMaterial = pro.IsMaterial ? 1 : 0, isUserCreate = pro.CanUseIn3D,
        };
        roomProDto.originalSize = roomProDto.realSize;
        return roomProDto;
    }

    /// <summary>A plaster's record joins the plan and its room, gets its 3D object, and its addition is recorded for undo.</summary>
    static void AddGuiZaoNi(Products pro, RoomProductDto roomProDto, RoomDto room, RoomWallDto wall)
    {
        ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProDto);
        if (!room.RoomProductDtoGUIDList.Contains(roomProDto.gUID))
        {
            room.RoomProductDtoGUIDList.Add(roomProDto.gUID);
        }
        ShareMethods.shareMethods.addProToUsed(roomProDto.productID);
        CreateGuiZaoNi3D(pro, roomProDto, wall);
        CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.AddFurniture, null, null, roomProDto);
    }

    /// <summary>
    /// The wall side a drop in the plaster edit view lands on: a wall face, or a plaster (or
    /// pattern) on a wall, whose record gives the wall and the room. Null when neither.
    /// </summary>
    static RoomWallDto GuiZaoNiDropWall(GameObject hitObj, out RoomDto room, out RoomProductDto onPlaster)
    {
        room = null;
        onPlaster = null;
        GameObject xnt = CHouse3D_Drag.getXNT(hitObj);
        FurnitureInfo3D info = xnt != null ? xnt.GetComponent<FurnitureInfo3D>() : null;
        if (info != null && (info.myProSort == ProduceSortList.defaultGuiZaoNiChanPin || info.myProSort == ProduceSortList.defaultGuiZaoNiSuCai))
        {
            onPlaster = info.GetMyProductDto();
            RoomWallDto plasterWall = onPlaster != null ? ShareMethods.GetWallDataByGUID(onPlaster.wallGUID) : null;
            room = onPlaster != null ? ShareMethods.GetRoomDtoDataByGUID(onPlaster.RoomDtoGuid) : null;
            return room != null ? plasterWall : null;
        }
        string side;
        RoomWallDto wall = DropWall(hitObj, out side);
        room = wall != null ? ShareMethods.GetRoomDtoDataByGUID(side == "B" ? wall.WallmeshBRoomGuid : wall.WallmeshARoomGuid) : null;
        return room != null && ShareMethods.GetSubGameObjectBySubName(ShareMethods.GetWall3DGObj(wall), "WallMesh_" + side) != null ? wall : null;
    }

    /// <summary>
    /// The 3D object of a plaster product on its wall, dropped or rebuilt (DrawRoomScript.
    /// CreateProduct3D): "&lt;GUID&gt;_3D" under the furniture panel, tagged Furniture, with its
    /// FurnitureInfo3D (the wall's 2D object as its parentWall, as a loaded wall product's:
    /// ChangeProduct.FurnitureFineTuning moves it in the wall's plane), its mesh over the wall
    /// (ShareMethods.createGuiZaoNiShangPinMesh) wearing the product's texture (a blank
    /// placeholder here), set on the wall with the wall's other plasters (setGuiZaoNiLayerByWallGUID).
    /// </summary>
    internal static void CreateGuiZaoNi3D(Products pro, RoomProductDto roomProDto, RoomWallDto wall)
    {
        GameObject obj = new GameObject(roomProDto.gUID + "_3D");
        if (GlobalObject.furniturePanel != null)
        {
            obj.transform.SetParent(GlobalObject.furniturePanel.transform, false);
        }
        obj.tag = "Furniture";
        FurnitureInfo3D info = obj.AddComponent<FurnitureInfo3D>();
        info.myType = 0;
        info.myProGUID = roomProDto.gUID;
        info.myProSort = pro.proSort;
        info.furniture = obj;
        info.dtoParms = pro;
        info.parentWall = ShareMethods.GetWallGObj(wall);
        CHouse3D.FurnitureInfoList.Add(info);
        ShareMethods.shareMethods.createGuiZaoNiShangPinMesh(wall, roomProDto, obj);
        if (obj.transform.childCount > 0)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(pro, ShareMethods.GetSubGameObjectBySubName(obj.transform.GetChild(0).gameObject, "Furniture01"));
        }
        ShareMethods.shareMethods.setGuiZaoNiLayerByWallGUID(roomProDto.wallGUID);
    }
    /// <summary>
    /// In the plaster edit view, a plaster product or material dropped on a plaster (or pattern)
    /// becomes that plaster's product (its record's product and model, its texture); dropped on a
    /// bare wall face it covers the face as a plaster product dropped outside the view does.
    /// </summary>
    public static void CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        RoomDto room;
        RoomProductDto onPlaster;
        GuiZaoNiDropWall(hitObj, out room, out onPlaster);
        if (onPlaster == null)
        {
            CreateGuiZaoNiChanPinLoadingBoxAllOrSingle(productDto, hitObj, hitPoint, proID);
            return;
        }
        WithProductModels(productDto, pro =>
        {
            CUserInterface.fnSetLoading("0");
            CHous3D_UndoAndRedo.Instance.InsertOperation(ThreeDUndoOrRedoType.ChangeFurniture, null, null, onPlaster);
            ProductModels model = pro.ModelList[0];
            onPlaster.productID = pro.ID;
            onPlaster.ModelID = model.ID;
            onPlaster.MakeupID = model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0 ? model.ModelMakeUPList[0].ID.ToString() : "0";
            onPlaster.productPriceID = pro.DefaultPriceID.ToString();
            onPlaster.price = pro.DefaultFinallyPrice;
            ShareMethods.shareMethods.addProToUsed(pro.ID);
            GameObject obj = ShareMethods.GetProduct3DGObj(onPlaster.gUID);
            if (obj != null && obj.transform.childCount > 0)
            {
                DownloadAndCreateAssect.downloadAndCreateAssect.ModificationWallPaperData(pro, ShareMethods.GetSubGameObjectBySubName(obj.transform.GetChild(0).gameObject, "Furniture01"));
            }
        });
    }

    /// <summary>
    /// In the plaster edit view, a plaster pattern (硅藻泥图案) dropped on a wall face or a plaster
    /// is laid on that wall where it was dropped (its centre at the point, at the point's height),
    /// at its model's size, over the wall's other plasters (AddGuiZaoNi).
    /// </summary>
    public static void CreateGuiZaoNiSuCai_EditSculptureFurredCeiling(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID)
    {
        RoomDto room;
        RoomProductDto onPlaster;
        RoomWallDto wall = GuiZaoNiDropWall(hitObj, out room, out onPlaster);
        if (wall == null || ShareMethods.currentProgramData == null)
        {
            CSencesController.Instance.fnDragProDontAdd(true);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的墙面进行替换.", 0);
            return;
        }
        WithProductModels(productDto, pro =>
        {
            CUserInterface.fnSetLoading("0");
            RoomProductDto roomProDto = NewGuiZaoNiRecord(pro, room, wall);
            roomProDto.coordinate = (hitPoint.x * ShareMethods.exceptNum).ToString() + "_" + (hitPoint.z * ShareMethods.exceptNum).ToString();
            roomProDto.setProMarginFloor(hitPoint.y * ShareMethods.exceptNum);
            AddGuiZaoNi(pro, roomProDto, room, wall);
            CSencesController.Instance.fnDragProDontAdd(false);
        });
    }
}
