using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

/// <summary>
/// Members of DragEndCreateLoadingBox that DragEnd and the replace code call and that no other
/// piece declares: the log report to the service, and the creators of the placeholder (loading)
/// boxes for a product dropped into the plan. The door creator's work is in these sources
/// (DownloadAndCreateAssect.CreateDoorData), a furniture product's is done here as a placed
/// product's is (DownloadAndCreateAssect.CreateProLoadingBoxIn2D); the others keep the least body.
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

    /// <summary>A dropped door goes through CreateDoorData; windows and openings have no creator in these sources.</summary>
    public static void CreateDoorWinHoleLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID, DoorWinHoleEnum type)
    {
        if (type.ToString().Equals("door", StringComparison.OrdinalIgnoreCase) && DownloadAndCreateAssect.downloadAndCreateAssect != null)
        {
            DownloadAndCreateAssect.downloadAndCreateAssect.CreateDoorData(productDto, is3D, hitObj, hitPoint);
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
            if (!hitObj.name.EndsWith("_3DFloor"))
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
            // A floor names its room (2D: the room GUID; 3D: "<room GUID>_3DFloor").
            string floorRoom = hitObj.name.EndsWith("_3DFloor") ? hitObj.name.Substring(0, hitObj.name.Length - "_3DFloor".Length) : hitObj.name;
            RoomDto floorRoomDto = ShareMethods.GetRoomDtoDataByGUID(floorRoom);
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
        roomProDto.originalSize = roomProDto.realSize;
        roomProDto.ModelID = model.ID;
        roomProDto.MakeupID = model.ModelMakeUPList != null && model.ModelMakeUPList.Count > 0 ? model.ModelMakeUPList[0].ID.ToString() : "0";
        roomProDto.productPriceID = proDto.DefaultPriceID.ToString();
        roomProDto.price = proDto.DefaultFinallyPrice;
        roomProDto.productCompanyID = proDto.ProductCompanyID.ToString();
        roomProDto.isMiniVersion = proDto.isMiniVersion;
        roomProDto.isMaterial = proDto.IsMaterial ? 1 : 0;
        roomProDto.isUserCreate = proDto.CanUseIn3D;

        ShareMethods.currentProgramData.RoomProductDtoList.Add(roomProDto);
        RoomDto roomDto = ShareMethods.GetRoomDtoDataByGUID(roomProDto.RoomDtoGuid);
        if (roomDto != null && !roomDto.RoomProductDtoGUIDList.Contains(roomProDto.gUID))
        {
            roomDto.RoomProductDtoGUIDList.Add(roomProDto.gUID);
        }
        ShareMethods.shareMethods.addProToUsed(roomProDto.productID);
        CSencesController.Instance.fnDragProDontAdd(false);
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
    public static void CreateBoDaXianLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateDiBanDiZhuanLoadingBox(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateTiJiaoXianOrDingXianAllOrSingle(Products productDto, bool is3D, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateWallPaperAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateYaoXianLoadingBoxAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateDingQiOrKouBanLoadingBox(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateGuiZaoNiChanPinLoadingBoxAllOrSingle(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
    public static void CreateGuiZaoNiSuCai_EditSculptureFurredCeiling(Products productDto, GameObject hitObj, Vector3 hitPoint, string proID) { }
}
