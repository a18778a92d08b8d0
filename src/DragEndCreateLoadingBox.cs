/*
 * Handles what happens when a product is dropped into the scene or chosen as a replacement. Each
 * entry point reads the product's proSort and hands the work to a routine for that category.
 * DragEnd fetches the product record, clears the previous drag's stored values and passes the
 * drag's hit object and hit point to a create routine; it takes a separate path while the
 * sculpture/furred-ceiling edit view is open. ReplaceProductByProductDto routes to replace
 * routines that first store the new product ID in a static field, then either go straight to a
 * data step or first request product details with a JSON user-data string naming the target. The
 * data step downloads the product's first asset, and its callback reads the static ID to finish
 * the swap through ReplaceProductScript.
 */
using ProductData;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public partial class DragEndCreateLoadingBox : MonoBehaviour
{
    /// <summary>
    /// Passed to ReplaceProductScript.changeProGUIDs by replaceDoorWinHole, together with the
    /// target GUID and the list of object names being replaced.
    /// </summary>
    static string curReplaceProID;
    /// <summary>
    /// replaceDoorWinHole writes one of these three fields according to its type code: 1 writes the
    /// door field, 2 the window field and 3 the hole field.
    /// </summary>
    static string curReplaceDoorID;
    static string curReplaceWinID;
    static string curReplaceHoleID;
    /// <summary>
    /// The floor, wall, baseboard, top-line, BoDaXian, YaoXian and ceiling IDs are written when a
    /// replace starts and read by the matching texture callback once the asynchronous download
    /// returns. Because they are static, a newer request of the same kind overwrites the value
    /// before an older callback reads it.
    /// </summary>
    static string curReplaceFloorID;
    /// <summary>
    /// Unlike the other fields, this one holds a composite key rather than a bare product ID: wall
    /// GUID, side A or B and product ID joined by underscores, or only yaoXian GUID and product ID
    /// when the target is a yaoXian.
    /// </summary>
    static string curReplaceWallID;
    static string curReplaceTiJiaoXianID;
    static string curReplaceDingXianID;
    static string curReplaceBoDaXianID;
    static string curReplaceYaoXianID;
    static string curReplaceCeilingID;
    //拖拽获取模型

    public static void DragEnd(string proID, bool is3D)
    {
        ShareMethods.shareMethods.AddLogStrMessage("DragEnd proID= " + proID + " is3D = " + is3D, false);
        // Orbit is switched back on as soon as the drag ends, before any validation, so it comes
        // back even when the product lookup below fails.
        ShareMethods.shareMethods.set3DCameraTBOrbitEnabled(true);
        Products productDto = CSencesController.Instance.fnGetProducts(proID, null, null);
        //清空上一次拖动所存储的数值
        DragProductToU3D.dragProductToU3D.dragEndClearLastover(is3D);
        // The previous drag state was already cleared above, so an empty ID aborts with no stale
        // values left behind. The controller is told about the bad data, and the requested ID is
        // logged to the server.
        if (string.IsNullOrEmpty(productDto.ID))
        {
            CSencesController.Instance.fnDragProDataError();
            sendLogToServer("DragEnd", "从数据库获取的数据中产品ID为null,产品ID:" + proID);
            return;
        }

        // While the edit view is open, normal placement is bypassed. SuCai items go to their own
        // routine, and every other sort, including ChanPin and CaiZhi, goes to the shared
        // ChanPin/CaiZhi edit routine.
        if (EditSculptureFurredCeiling.Instance.GetCurIsEditView())
        {
            //雕塑贴图，吊顶修饰只会出现墙之外的
            switch (productDto.proSort)
            {
                case ProduceSortList.defaultGuiZaoNiChanPin:
                    CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(productDto,
                     DragProductToU3D.dragProductToU3D.curHitObj,
                     DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                    break;
                case ProduceSortList.defaultGuiZaoNiSuCai:
                    CreateGuiZaoNiSuCai_EditSculptureFurredCeiling(productDto,
                        DragProductToU3D.dragProductToU3D.curHitObj,
                        DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                    break;
                case ProduceSortList.defaultGuiZaoNiCaiZhi:
                    CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(productDto,
                         DragProductToU3D.dragProductToU3D.curHitObj,
                         DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                    break;
                default:
                    CreateGuiZaoNiShangPinAndCaiZhi_EditSculptureFurredCeiling(productDto,
                       DragProductToU3D.dragProductToU3D.curHitObj,
                       DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                    break;
            }
            // Returning here keeps the main switch below from placing the same product a second
            // time.
            return;
        }

        // Every branch passes the hit object and hit point that DragProductToU3D captured during
        // the drag. Doors, the three window-like sorts and wall holes share one creator and differ
        // only by their DoorWinHoleEnum value.
        switch (productDto.proSort)
        {
            case ProduceSortList.defaultMenID:
                CreateDoorWinHoleLoadingBox(productDto, is3D,
                    DragProductToU3D.dragProductToU3D.curHitObj,
                    DragProductToU3D.dragProductToU3D.curHitPoint
                 , proID, DoorWinHoleEnum.door);
                break;
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultLuoDiChuangID:
            case ProduceSortList.defultYangTai:
                CreateDoorWinHoleLoadingBox(productDto, is3D,
                                        DragProductToU3D.dragProductToU3D.curHitObj,
                                      DragProductToU3D.dragProductToU3D.curHitPoint
                                       , proID, DoorWinHoleEnum.win);
                break;
            case ProduceSortList.defaultWallHole:
                CreateDoorWinHoleLoadingBox(productDto, is3D,
                                       DragProductToU3D.dragProductToU3D.curHitObj,
                                     DragProductToU3D.dragProductToU3D.curHitPoint
                                      , proID, DoorWinHoleEnum.hole);
                break;
            // Three wall-covering sorts share one routine. Unlike the door, floor and product
            // creators, it takes no is3D flag.
            case ProduceSortList.defaultQiangZhiID:
            case ProduceSortList.defaultZhengQiang:
            case ProduceSortList.defaultQiangZhuanID:
                CreateWallPaperAllOrSingle(productDto, DragProductToU3D.dragProductToU3D.curHitObj,
                    DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                break;
            case ProduceSortList.defaultTiJiaoXian:
            case ProduceSortList.defaultDingXian:
                CreateTiJiaoXianOrDingXianAllOrSingle(productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj,
                    DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                break;
            case ProduceSortList.defaultDiBanID:
            case ProduceSortList.defaultDiZhuanID:
            case ProduceSortList.defaultDiJiaoID:
                CreateDiBanDiZhuanLoadingBox(productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj,
                               DragProductToU3D.dragProductToU3D.curHitPoint
                                , proID);
                break;
            //装修模型分开创建
            case ProduceSortList.defaultBedID:
            case ProduceSortList.defaultShiPinID:
            case ProduceSortList.defaultDiTanID:
            case ProduceSortList.defaultPinHua:
            case ProduceSortList.defaultHuanRaoZhuo:
            case ProduceSortList.defaultHuanRaoYi:
            case ProduceSortList.defaultCommon:
                CreateProductLoadingBox(productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj,
                       DragProductToU3D.dragProductToU3D.curHitPoint
                        , proID);
                break;
            case ProduceSortList.defaultBoDaXian:
                CreateBoDaXianLoadingBox(productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj,
                      DragProductToU3D.dragProductToU3D.curHitPoint
                       , proID);
                break;
            case ProduceSortList.defaultYaoXian:
                CreateYaoXianLoadingBoxAllOrSingle(productDto, DragProductToU3D.dragProductToU3D.curHitObj, DragProductToU3D.dragProductToU3D.curHitPoint
                       , proID);
                break;
            // Ceiling and KouBan sorts share one creator, which also receives no is3D flag.
            case ProduceSortList.defaultDingQi:
            case ProduceSortList.defaultKouBan:
                //吊顶和踢脚线顶配线可以安装在墙和柜子面上
                CreateDingQiOrKouBanLoadingBox(productDto, DragProductToU3D.dragProductToU3D.curHitObj,
                      DragProductToU3D.dragProductToU3D.curHitPoint
                       , proID);
                break;
            case ProduceSortList.defaultGuiZaoNiChanPin:
                CreateGuiZaoNiChanPinLoadingBoxAllOrSingle(productDto, DragProductToU3D.dragProductToU3D.curHitObj,
                    DragProductToU3D.dragProductToU3D.curHitPoint, proID);
                break;
            // A TianHuaBan drop is ignored: nothing is created and no message is shown.
            case ProduceSortList.defaultTianHuaBanID:
                break;
            // Any sort not listed above is placed as an ordinary product, the same way as the
            // furniture group.
            default:
                CreateProductLoadingBox(productDto, is3D, DragProductToU3D.dragProductToU3D.curHitObj,
                              DragProductToU3D.dragProductToU3D.curHitPoint
                               , proID);
                break;
        }
    }

    /// <summary>
    /// 2D 替换产品
    /// </summary>
    /// <param name="proDto"></param>
    public static void ReplaceProductByProductDto(Products proDto, string oldProID, bool isReplaceAll)
    {
        // Replacement uses the same sort grouping as DragEnd. Door, window-like and hole sorts
        // become type codes 1, 2 and 3 for replaceDoorWinHole. Only the door/window/hole and
        // ordinary-product routines receive oldProID and isReplaceAll; the surface and line
        // routines act on the current selection instead.
        Debug.Log("ReplaceProductByProductDto proDto.proSort = " + proDto.proSort);
        switch (proDto.proSort)
        {
            case ProduceSortList.defaultMenID:
                replaceDoorWinHole(proDto, 1, oldProID, isReplaceAll);
                break;
            case ProduceSortList.defaultChuangID:
            case ProduceSortList.defaultLuoDiChuangID:
            case ProduceSortList.defultYangTai:
                replaceDoorWinHole(proDto, 2, oldProID, isReplaceAll);
                break;
            case ProduceSortList.defaultWallHole:
                replaceDoorWinHole(proDto, 3, oldProID, isReplaceAll);
                break;
            case ProduceSortList.defaultQiangZhiID:
            case ProduceSortList.defaultZhengQiang:
            case ProduceSortList.defaultQiangZhuanID:
                replaceWallPaper(proDto);
                break;
            case ProduceSortList.defaultTiJiaoXian:
            case ProduceSortList.defaultDingXian:
                replaceTiJiaoXianOrDingXian(proDto);
                break;
            case ProduceSortList.defaultDiBanID:
            case ProduceSortList.defaultDiZhuanID:
            case ProduceSortList.defaultDiJiaoID:
                replaceFloor(proDto);
                break;
            //装修模型分开创建
            case ProduceSortList.defaultBedID:
            case ProduceSortList.defaultShiPinID:
            case ProduceSortList.defaultDiTanID:
            case ProduceSortList.defaultPinHua:
            case ProduceSortList.defaultHuanRaoZhuo:
            case ProduceSortList.defaultHuanRaoYi:
            case ProduceSortList.defaultCommon:
                replaceProduct(proDto, oldProID, isReplaceAll);
                break;
            case ProduceSortList.defaultBoDaXian:
                replaceBoDaXian(proDto);
                break;
            case ProduceSortList.defaultYaoXian:
                replaceYaoXian(proDto);
                break;
            case ProduceSortList.defaultDingQi:
            case ProduceSortList.defaultKouBan:
                replaceDingQi(proDto);
                break;
            // GuiZaoNiChanPin has no replace path here, so the call does nothing for that sort.
            case ProduceSortList.defaultGuiZaoNiChanPin:
                break;
            // Unlisted sorts are replaced as ordinary products, with oldProID and isReplaceAll
            // passed through.
            default:
                replaceProduct(proDto, oldProID, isReplaceAll);
                break;
        }
    }

    /// <summary>
    /// Returns the GUID of the product selected in the active view, or null when nothing is
    /// selected there. In 3D the object name is cut at the first underscore, so "a1b2_3" yields
    /// "a1b2", and a name without '_' is returned whole. In 2D the full name is used.
    /// </summary>
    static string returnReplaceProGUID()
    {
        string roomGUID = null;
        //是3d情况下
        if (ShareMethods.is3D)
        {
            if (CHouse3D.cHouse3D.currentChooseProduct != null)
            {
                roomGUID = CHouse3D.cHouse3D.currentChooseProduct.name.Split('_')[0];
            }
        }
        else
        {
            if (DrawRoomScript.drawRoomScript.currentChooseProduct != null)
            {
                roomGUID = DrawRoomScript.drawRoomScript.currentChooseProduct.name;
            }
        }

        return roomGUID;
    }
    /// <summary>
    /// A ceiling replace targets the room that was last clicked, not a selected object. Without a
    /// clicked room GUID, the method only shows a toast.
    /// </summary>
    static void replaceDingQi(Products proDto)
    {
        if (!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
        {
            // Stored before either path runs, so that replaceCeilingTexture can pass it on when
            // the download finishes.
            curReplaceCeilingID = proDto.ID;
            bool isCreate = CheckProDataIsCreate(proDto);
            ShareMethods.shareMethods.AddLogStrMessage("replaceProduct isCreate =" + isCreate, false);
            string roomGUID = ShareMethods.currentClickRoomGUID;
            // If CheckProDataIsCreate returns true, the data step runs at once with undo/redo
            // recording on. Otherwise loading is set to "1" and product details are requested,
            // with the target GUID and product ID packed as JSON for
            // ReplaceGetProductModelsSuccessCallback.
            if (isCreate)
            {
                //替换顶面数据
                replaceCeilingData(proDto, roomGUID, true);
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                //加载模型
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = roomGUID;
                callModelUserInfo.proIDStr = proDto.ID;
                // Every replace request in this file tags its user data with
                // WallPaperDragEndType.LiangOrZhuZi, whatever its category.
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的顶面进行替换.", 0);
        }
    }

    //调整顶面模型数据
    public static void replaceCeilingData(Products proDto, string roomGUID, bool insertUndoRedo)
    {
        // A product with no models cannot be applied, so loading is reset to "0" and a toast is
        // shown. Otherwise asset index 0 is downloaded. The bool becomes text appended to the
        // GUID: room "r7" with recording on gives "r7_true", which arrives as
        // replaceCeilingTexture's last argument.
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            DownloadManage.downLoadProductDtoAssetCallback callback = replaceCeilingTexture;
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, callback, null, roomGUID + "_" + insertUndoRedoStr);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的地面进行替换.", 0);
        }
    }
    /// <summary>
    /// Download callback. On error it clears loading and asks the user to retry. On success it
    /// forwards the "GUID_true" or "GUID_false" string with curReplaceCeilingID, whose value is
    /// read now rather than when the request started.
    /// </summary>
    static void replaceCeilingTexture(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换", 0);
        }
        else
        {
            ReplaceProductScript.Instance.createReplaceCeilingTexture(proDto, insertUndoRedoStr, curReplaceCeilingID);
        }
    }
    /// <summary>
    /// Requires a selected 3D product. Its object name is used as the target GUID both for the
    /// immediate data step and in the user data sent with the details request.
    /// </summary>
    static void replaceYaoXian(Products proDto)
    {
        if (CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            // Written before the branch so that either path ends with replaceYaoXianTexture
            // reading this ID.
            curReplaceYaoXianID = proDto.ID;
            if (CheckProDataIsCreate(proDto))
            {
                //替换腰线数据
                replaceYaoXianData(proDto, CHouse3D.cHouse3D.currentChooseProduct.name, true);
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = CHouse3D.cHouse3D.currentChooseProduct.name;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的腰线进行替换.", 0);
        }
    }
    //调整腰线模型数据
    public static void replaceYaoXianData(Products proDto, string wallGUID, bool insertUndoRedo)
    {
        // Same shape as replaceCeilingData. An empty or null ModelList ends with loading "0" and a
        // toast; otherwise asset 0 is downloaded with the key wallGUID plus "_true" or "_false".
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            DownloadManage.downLoadProductDtoAssetCallback callback = replaceYaoXianTexture;
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, callback, null, wallGUID + "_" + insertUndoRedoStr);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的腰线进行替换.", 0);
        }
    }
    /// <summary>
    /// On success it forwards curReplaceYaoXianID as set by the latest replaceYaoXian call; on
    /// error it clears loading and shows a retry toast.
    /// </summary>
    static void replaceYaoXianTexture(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换", 0);
        }
        else
        {
            ReplaceProductScript.Instance.createReplaceYaoXianTexture(proDto, insertUndoRedoStr, curReplaceYaoXianID);
        }

    }
    /// <summary>
    /// Same flow as replaceYaoXian: the selected 3D product's name is the target, and the BoDaXian
    /// ID is stored for the later callback.
    /// </summary>
    static void replaceBoDaXian(Products proDto)
    {
        if (CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            curReplaceBoDaXianID = proDto.ID;
            if (CheckProDataIsCreate(proDto))
            {
                //替换波打线数据
                replaceBoDaXianData(proDto, CHouse3D.cHouse3D.currentChooseProduct.name, true);
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = CHouse3D.cHouse3D.currentChooseProduct.name;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的波打线进行替换.", 0);
        }
    }
    //调整波打线模型数据
    public static void replaceBoDaXianData(Products proDto, string wallGUID, bool insertUndoRedo)
    {
        // With no models, loading is cleared and the user is asked to reselect. Otherwise the
        // download key is the GUID plus "_true" or "_false", e.g. "b3_true".
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            DownloadManage.downLoadProductDtoAssetCallback callback = replaceBoDaXianTexture;
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, callback, null, wallGUID + "_" + insertUndoRedoStr);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的波打线进行替换.", 0);
        }
    }
    /// <summary>
    /// Forwards curReplaceBoDaXianID, read at callback time, so it reflects the most recent
    /// BoDaXian replace request.
    /// </summary>
    static void replaceBoDaXianTexture(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换", 0);
        }
        else
        {
            ReplaceProductScript.Instance.createReplaceBoDaXianTexture(proDto, insertUndoRedoStr, curReplaceBoDaXianID);
        }

    }
    /// <summary>
    /// Baseboard and top-line replacement share one path. proSort decides which of the two static
    /// IDs is written; any other sort writes neither. The target key joins the clicked room GUID
    /// and the selected line object's name, so room "r1" and object "t2" give "r1_t2".
    /// </summary>
    static void replaceTiJiaoXianOrDingXian(Products proDto)
    {
        if (CHouse3D.cHouse3D.curTiJiaoXianAndDingXian != null)
        {
            if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
            {
                curReplaceTiJiaoXianID = proDto.ID;
            }
            else if (proDto.proSort == ProduceSortList.defaultDingXian)
            {
                curReplaceDingXianID = proDto.ID;
            }
            bool isCreate = CheckProDataIsCreate(proDto);
            //获取踢脚线和顶线数据的GUID;
            string wallGUID = ShareMethods.currentClickRoomGUID + "_" + CHouse3D.cHouse3D.curTiJiaoXianAndDingXian.name;
            if (isCreate)
            {
                //替换踢脚线或顶线数据
                replaceTiJiaoXianOrDingXianData(proDto, wallGUID, true);
            }
            else
            {
                // When the product data is not ready yet, details are fetched first, and the
                // combined room-and-line key travels in the user data for the success callback.
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = wallGUID;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            // Without a selected line, only a sort-specific toast appears; any other sort gets no
            // message at all.
            if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的踢脚线进行替换.", 0);
            }
            else if (proDto.proSort == ProduceSortList.defaultDingXian)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的顶线进行替换.", 0);
            }
        }
    }
    //调整 踢脚线或者顶线模型数据
    public static void replaceTiJiaoXianOrDingXianData(Products proDto, string wallGUID, bool insertUndoRedo)
    {
        // An empty ModelList resets loading and shows the same sort-specific toast as the
        // selection check.
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            DownloadManage.downLoadProductDtoAssetCallback callback = replaceTiJiaoXianOrDingXianTexture;
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, callback, null, wallGUID + "_" + insertUndoRedoStr);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            if (proDto.proSort == ProduceSortList.defaultTiJiaoXian)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的踢脚线进行替换.", 0);
            }
            else if (proDto.proSort == ProduceSortList.defaultDingXian)
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的顶线进行替换.", 0);
            }
        }
    }
    static void replaceTiJiaoXianOrDingXianTexture(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换", 0);
        }
        else
        {
            // Both stored IDs are passed, so the receiver sees the latest baseboard and top-line
            // IDs even though this request set only one of them.
            ReplaceProductScript.Instance.createReplaceTiJiaoXianOrDingXianTexture(proDto, insertUndoRedoStr, curReplaceTiJiaoXianID, curReplaceDingXianID);
        }
    }
    static void replaceWallPaper(Products proDto)
    {
        RoomWallDto wallDto = null;
        YaoXianDto yaoXianDto = null;
        // Targets are checked in priority order: a mesh tagged Wall whose parent names the wall,
        // then an object tagged WallParent whose own name is the wall GUID, then a selected
        // product carrying a yaoXianDto. Only the first match is used.
        if (DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.CompareTag("Wall") && DrawWallSizeInfo.current.currentObj.transform.parent != null)
        {
            wallDto = ShareMethods.GetWallDataByGUID(DrawWallSizeInfo.current.currentObj.transform.parent.name);
        }
        else if (DrawWallSizeInfo.current.currentObj != null && DrawWallSizeInfo.current.currentObj.CompareTag("WallParent"))
        {
            wallDto = ShareMethods.GetWallDataByGUID(DrawWallSizeInfo.current.currentObj.transform.name);
        }
        else if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>() != null && CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto != null)
        {
            yaoXianDto = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().yaoXianDto;
        }
        // A wall target takes precedence over a yaoXian selection. With neither one, only a toast
        // is shown.
        if (wallDto != null)
        {
            // The side defaults to A and becomes B when the lower-cased name contains
            // "wallmesh_b"; for a WallParent selection, the check runs on that object's own name.
            // Example: wall "w1", side B, product "p9" gives curReplaceWallID "w1_B_p9", target
            // "w1_B" and download key "w1_B_true".
            string AorBstr = "A";
            if (DrawWallSizeInfo.current.currentObj.transform.name.ToLower().Contains("wallmesh_b"))
            {
                AorBstr = "B";
            }
            curReplaceWallID = wallDto.gUID + "_" + AorBstr + "_" + proDto.ID;
            bool isCreate = CheckProDataIsCreate(proDto);
            ShareMethods.shareMethods.AddLogStrMessage("replaceWallPaper isCreate =" + isCreate, false);
            if (isCreate)
            {
                //替换墙面数据
                replaceWallPaperData(proDto, wallDto.gUID + "_" + AorBstr, true);
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = wallDto.gUID + "_" + AorBstr;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else if (yaoXianDto != null)
        {
            // A yaoXian target has no side, so the key is the yaoXian GUID alone and the stored ID
            // is that GUID plus "_" plus the product ID.
            bool isCreate = CheckProDataIsCreate(proDto);
            ShareMethods.shareMethods.AddLogStrMessage("replaceWallPaper isCreate =" + isCreate, false);
            curReplaceWallID = yaoXianDto.GUID + "_" + proDto.ID;
            if (isCreate)
            {
                //替换墙面数据
                replaceWallPaperData(proDto, yaoXianDto.GUID, true);
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = yaoXianDto.GUID;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的墙面进行替换.", 0);
        }

    }
    //调整模型数据
    public static void replaceWallPaperData(Products proDto, string wallGUID, bool insertUndoRedo)
    {
        // Shared by both wall and yaoXian targets. An empty ModelList resets loading and shows a
        // toast; otherwise asset 0 is downloaded under the given GUID plus the recording flag
        // text.
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            DownloadManage.downLoadProductDtoAssetCallback callback = replaceWallPaperTexture;
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, callback, null, wallGUID + "_" + insertUndoRedoStr);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的墙面进行替换.", 0);
        }
    }

    /// <summary>
    /// Forwards curReplaceWallID, which is the composite key, not a bare product ID.
    /// </summary>
    static void replaceWallPaperTexture(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换", 0);
        }
        else
        {
            ReplaceProductScript.Instance.createReplaceWallPaperTexture(proDto, insertUndoRedoStr, curReplaceWallID);
        }

    }
    static void replaceFloor(Products proDto)
    {
        Debug.Log("replaceFloor");
        // The clicked room GUID is required even when a BoDaXian object will supply the final
        // target.
        if (!string.IsNullOrEmpty(ShareMethods.currentClickRoomGUID))
        {
            curReplaceFloorID = proDto.ID;
            bool isCreate = CheckProDataIsCreate(proDto);
            ShareMethods.shareMethods.AddLogStrMessage("replaceProduct isCreate =" + isCreate, false);
            string roomGUID = ShareMethods.currentClickRoomGUID;
            // If the selected 3D product carries a boDaXianDto, that object's GUID replaces the
            // room GUID as the target for both the data step and the details request.
            if (CHouse3D.cHouse3D.currentChooseProduct != null && CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>() != null && CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto != null)
            {
                roomGUID = CHouse3D.cHouse3D.currentChooseProduct.GetComponent<FurnitureInfo3D>().boDaXianDto.GUID;
            }
            if (isCreate)
            {
                //替换地面数据
                replaceFloorData(proDto, roomGUID, true);
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = roomGUID;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的地面进行替换.", 0);
        }
    }
    //调整地面模型数据
    public static void replaceFloorData(Products proDto, string roomGUID, bool insertUndoRedo)
    {
        // Mirrors the other data steps: with no models, loading goes to "0" and a toast is shown;
        // otherwise the target GUID plus "_true" or "_false" is the download key.
        if (proDto.ModelList != null && proDto.ModelList.Count > 0)
        {
            string insertUndoRedoStr = "false";
            if (insertUndoRedo)
            {
                insertUndoRedoStr = "true";
            }
            DownloadManage.downLoadProductDtoAssetCallback callback = replaceFloorTexture;
            DownloadManage.downloadManage.downLoadProductDtoAsset(proDto, 0, callback, null, roomGUID + "_" + insertUndoRedoStr);
        }
        else
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的地面进行替换.", 0);
        }
    }
    /// <summary>
    /// On success it forwards curReplaceFloorID, the product ID stored by the latest replaceFloor
    /// call.
    /// </summary>
    static void replaceFloorTexture(Products proDto, RoomProductDto _croomProDto, bool isError, string insertUndoRedoStr)
    {
        if (isError)
        {
            CUserInterface.fnSetLoading("0");
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("出了点小问题，请重新点击替换", 0);
        }
        else
        {
            ReplaceProductScript.Instance.createReplaceFloorTexture(proDto, insertUndoRedoStr, curReplaceFloorID);
        }

    }
    /// <summary>
    /// Type 1, 2 or 3 picks door, window or hole, and with it which static ID is written. The
    /// target GUID comes from returnReplaceProGUID. A null or empty GUID ends with a toast.
    /// </summary>
    static void replaceDoorWinHole(Products proDto, int type, string oldProID, bool isReplaceAll = false)
    {
        string roomGUID = returnReplaceProGUID();
        if (!string.IsNullOrEmpty(roomGUID))
        {
            if (type == 1)
            {
                curReplaceDoorID = proDto.ID;
            }
            else if (type == 2)
            {
                curReplaceWinID = proDto.ID;
            }
            else if (type == 3)
            {
                curReplaceHoleID = proDto.ID;
            }
            List<string> replaceGObjNames;
            //3d端布局手柄上的替换 需要获得所有创建此模型的GObj;
            replaceGObjNames = getAllReplaceDoorWinHoleGObjNames(type, roomGUID);
            bool isCreate = CheckProDataIsCreate(proDto);
            ShareMethods.shareMethods.AddLogStrMessage("replaceProduct isCreate =" + isCreate, false);
            //更改当前参数
            ReplaceProductScript.Instance.changeProGUIDs(replaceGObjNames, roomGUID, curReplaceProID);
            // When the data is ready, replace-all passes the name list and turns undo/redo
            // recording off. A single replace passes no list and records undo/redo unless the
            // replace view is open.
            if (isCreate)
            {
                if (isReplaceAll)
                {
                    replaceDoorWinHoleData(proDto, roomGUID, false, type, replaceGObjNames);
                }
                else
                {
                    bool insertInfo = true;
                    if (CSencesController.Instance.IsOpenRelplacView)
                    {
                        insertInfo = false;
                    }
                    replaceDoorWinHoleData(proDto, roomGUID, insertInfo, type, null);
                }
            }
            else
            {
                CUserInterface.fnSetLoading("1");
                List<string> productIDs = new List<string>();
                productIDs.Add(proDto.ID);
                //加载模型
                CallModelAPIUserInfo callModelUserInfo = new CallModelAPIUserInfo();
                callModelUserInfo.GUIDStr = roomGUID;
                callModelUserInfo.proIDStr = proDto.ID;
                callModelUserInfo.wallPaperDragEndType = WallPaperDragEndType.LiangOrZhuZi;
                // The name list goes into the user data only for replace-all when it holds at
                // least one name. The non-short-circuit & evaluates both operands every time.
                if (replaceGObjNames.Count > 0 & isReplaceAll)
                {
                    callModelUserInfo.createdGObjNames = replaceGObjNames;
                }
                string userDataString = JsonConvert.SerializeObject(callModelUserInfo);
                UnityToService.unityToService.GetProductDetailsService(productIDs,
               ZFTools.GetCustomerID(), ReplaceGetProductModelsSuccessCallback,
            ReplaceGetProductModelsFailCallback, userDataString);
            }
        }
        else
        {
            // With no selected product in the active view, nothing is replaced and the user is
            // asked to pick a model again.
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请重新选择场景中的模型进行替换.", 0);
        }
    }
}
