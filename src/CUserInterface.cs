using UnityEngine;

/// <summary>
/// Bridge between the panels and the design scene. The instance (userInterface) takes the panels'
/// commands, almost all of them one string (usually JSON) as the native hosts send it, and hands
/// each on to the scene class that does the work, mostly CSencesController's fn…ToU3D methods.
/// The static members (CUserInterface.Events.cs) carry the scene's events back to the host; on
/// desktop the host is UnityToPC, whose _User… methods route them to the panels.
/// It sits on an object of the design scene (Scene_HouseLayout) and becomes the access point in
/// Awake, so it exists before DrawRoomScript's sceneLoaded handler sends the first commands.
/// </summary>
public partial class CUserInterface : MonoBehaviour
{
    public static CUserInterface userInterface = null;

    void Awake()
    {
        userInterface = this;
    }

    void OnDestroy()
    {
        // Leaving the design scene drops the access point, so callers outside it see null.
        if (userInterface == this)
        {
            userInterface = null;
        }
    }

    #region 开始设计 / 方案读取

    /// <summary>
    /// 数据库路径
    /// </summary>
    public void fnSetDataBase(string strPath)
    {
        CSencesController.Instance.fnStartInitDataBase(strPath);
    }

    /// <summary>
    /// 读取方案 (PlayU3DData json)
    /// </summary>
    public void fnLoadProgectList(string jsonvalue)
    {
        CSencesController.Instance.EnterSolutionDetails(jsonvalue);
    }

    /// <summary>
    /// 开始设计: the owner path of DrawRoomScript.OnSceneLoaded. The json (DesingInfoData) carries
    /// range type, customer ID and the log flag, all of which the scene already reads from
    /// PCController, ZFTools and UnityToService; what is left is to let the user pick how to start
    /// the plan (free draw, floor-plan search, trace a picture, CAD).
    /// </summary>
    public void BeginDesign(string jsonvalue)
    {
        if (HouseUIManger.Instance != null)
        {
            HouseUIManger.Instance.DrawWay.Open();
        }
    }

    /// <summary>
    /// 日志设置 ("true"/"false"). The scene's log writing has no switch that this could set, so
    /// the setting is taken and nothing changes.
    /// </summary>
    public void fnSaveLogSet(string value)
    {
    }

    /// <summary>
    /// 户型保存 (SaveDataBaseDto json)
    /// </summary>
    public void fnModifySaveDataBase(string jsonvalue)
    {
        CSencesController.Instance.fnModifySaveDataBaseTo(jsonvalue);
    }

    /// <summary>
    /// 保存到服务器成功
    /// </summary>
    public void fnSaveProgramDataSuccess()
    {
        CSencesController.Instance.fnSaveProgramDataSuccessTo2D();
    }

    /// <summary>
    /// 清空当前方案 ("QuitUnity" clears everything); the end comes back as fnClearDataEmd.
    /// </summary>
    public void fnClearCurrentProgramData(string strMessage)
    {
        CSencesController.Instance.fnClearCurrentProgramDataTo3D(strMessage);
    }

    /// <summary>
    /// 返回首页: asks whether the plan changed; the answer comes back as fnModifyRecordMessage.
    /// </summary>
    public void fnClickHomepageLeave3D()
    {
        CSencesController.Instance.fnClickHomePageLevel();
    }

    #endregion

    #region 2D 绘制

    /// <summary>
    /// Commands named by a word: "DrawHouse" (draw walls), "DrawRoom" (draw rectangular rooms),
    /// "Return_3D" (back from 3D to 2D), "ShowFurnitureSize"/"HideFurnitureSize". Other words do
    /// nothing.
    /// </summary>
    public void fnCommonFromIOS(string command)
    {
        switch (command)
        {
            case "DrawHouse":
                CSencesController.Instance.fnStartDrawHouse(false);
                break;
            case "DrawRoom":
                CSencesController.Instance.fnStartDrawRoom();
                break;
            case "Return_3D":
                CSencesController.Instance.fnReturn3Dto2D();
                break;
            case "ShowFurnitureSize":
                CSencesController.Instance.fnShowFurnitureSize();
                break;
            case "HideFurnitureSize":
                CSencesController.Instance.fnHideFurnitureSize();
                break;
        }
    }

    /// <summary>
    /// 退出绘制 (walls and rectangular rooms)
    /// </summary>
    public void fnFullScreenBack()
    {
        CSencesController.Instance.fnBackOnFullScreen();
    }

    /// <summary>
    /// 单面墙绘制结束后修改长度和角度 (ChangeType json)
    /// </summary>
    public void fnModifyDrawWallEdit(string jsonvalue)
    {
        CSencesController.Instance.fnDrawSingleWallDataTo2D(jsonvalue);
    }

    /// <summary>
    /// 输入墙体尺寸
    /// </summary>
    public void fnSetWallSize(string value)
    {
        WallCenterLineDrawScript.current.ExternalSettingWallSize(value);
    }

    public void fnModify2DWall(string jsonvalue)
    {
        CSencesController.Instance.fnUserModify2dWall(jsonvalue);
    }

    public void fnModifyProduce2D(string jsonvalue)
    {
        CSencesController.Instance.fnUserModifyProduce2D(jsonvalue);
    }

    /// <summary>
    /// 锁定墙和点 ("true"/"false")
    /// </summary>
    public void fnLockWallAndPoint(string isLock)
    {
        CSencesController.Instance.fnLockWallAndPointToU3D(isLock);
    }

    /// <summary>
    /// 显示隐藏面积 ("show"/"hide")
    /// </summary>
    public void fnShowHideAreaLabel(string state)
    {
        CSencesController.Instance.fnShowHideAreaLabel3D(state);
    }

    /// <summary>
    /// 显示隐藏临摹图/CAD底图 ("show"/"hide")
    /// </summary>
    public void fnShowHideFloor(string state)
    {
        CSencesController.Instance.fnShowHideFloor2D(state);
    }

    public void fnUndoOrRedoOperation_Undo()
    {
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.UndoStatus);
    }

    public void fnUndoOrRedoOperation_Redo()
    {
        CSencesController.Instance.fnUndoOrRedoOperation(UndoOrRedoStatus.RedoStatus);
    }

    /// <summary>
    /// 开始测距
    /// </summary>
    public void fnStartProductDistance()
    {
        CSencesController.Instance.fnCreateBiaoChi3D();
    }

    /// <summary>
    /// 结束测距
    /// </summary>
    public void fnEndProductDistance()
    {
        CSencesController.Instance.fnCancelDisplayBiaoChiTOU3D();
    }

    public void fnGetFromIOSMeasureMent(string jsonvalue)
    {
        CSencesController.Instance.fnGetMeasureMentData(jsonvalue);
    }

    public void fnGetFromIOSMeasureMentToWall(string jsonvalue)
    {
        CSencesController.Instance.fnGetMeasureMentToWallData(jsonvalue);
    }

    public void fnDeleteMeasureDistance(string jsonvalue)
    {
        CSencesController.Instance.fnDeleteMeasureDistanceU3D(jsonvalue);
    }

    #endregion

    #region 临摹图

    /// <summary>
    /// 临摹图本地路径
    /// </summary>
    public void facsimileImageFilePath(string path)
    {
        CSencesController.Instance.facsimileImageFilePathTo2D(path);
    }

    /// <summary>
    /// 临摹图上传后的地址
    /// </summary>
    public void fnSetFasimilePicture(string url)
    {
        CSencesController.Instance.fnSetFasimileTexture(url);
    }

    /// <summary>
    /// 3D中显示临摹图 ("open"/"close")
    /// </summary>
    public void fnSetfacsimile3D(string state)
    {
        CSencesController.Instance.fnSetfacsimilein3D(state);
    }

    public void fnGoto3DIsFacimile()
    {
        CSencesController.Instance.fnGoto3DIsFacimileU3D();
    }

    #endregion

    #region 3D 视图

    public void fnGo3D()
    {
        CSencesController.Instance.fnGo3DToU3D();
    }

    /// <summary>
    /// 锁定3D ("True"/"False")
    /// </summary>
    public void fnLock3D(string strMessage)
    {
        CSencesController.Instance.fnSetLock3D(strMessage);
    }

    public void fnFreeDrawBirdEyeView()
    {
        CSencesController.Instance.fnFreeDrawBirdEyeViewToU3D();
    }

    /// <summary>
    /// 墙体显示高度 ("full"/"half"/"none")
    /// </summary>
    public void fnHomeModeWallHeight(string heightMode)
    {
        CSencesController.Instance.fnHomeModeWallHeightset(heightMode);
    }

    /// <summary>
    /// Turns the view's drag back on (after a panel closes or a drag on the render frame ends),
    /// in 3D or in 2D as the scene stands.
    /// </summary>
    public void fnCancelDragEnabled_True()
    {
        if (ShareMethods.is3D)
        {
            CSencesController.Instance.fnCancelDragEnabled_True3D();
        }
        else
        {
            CSencesController.Instance.fnCancelDragEnabled_True2D();
        }
    }

    public void fnCancelDragEnabled_False()
    {
        if (ShareMethods.is3D)
        {
            CSencesController.Instance.fnCancelDragEnabled_False3D();
        }
        else
        {
            CSencesController.Instance.fnCancelDragEnabled_False2D();
        }
    }

    /// <summary>
    /// 关闭边距线
    /// </summary>
    public void fnCloseBianJuLine()
    {
        CSencesController.Instance.fnCloseBianJuLineToU3D();
    }

    public void fnOpenCloseSingleClickIosUI(string jsonvalue)
    {
        CSencesController.Instance.fnOpenCloseSingleClickIosUIToU3d(jsonvalue);
    }

    /// <summary>
    /// 加载中取消: back to an empty 2D
    /// </summary>
    public void fncancelReturn2DEmpty3DResource()
    {
        CSencesController.Instance.fncancelReturn2DEmpty3DResourceToU3D();
    }

    #endregion

    #region 拖拽产品 ("id", "id_x_y")

    public void fnDragProduce2DStart(string strID)
    {
        CSencesController.Instance.fnUserDragEvent2D(strID);
    }

    public void fnMoveingProduce2D(string strID)
    {
        CSencesController.Instance.fnUserMovingEvent2D(strID);
    }

    public void fnDragProduce2DEnd(string strID)
    {
        CSencesController.Instance.fnUserReleaseEvent2D(strID);
    }

    public void fnDragProduce3DStart(string strID)
    {
        CSencesController.Instance.fnUserDragEvent3D(strID);
    }

    public void fnMoveingProduce3D(string strID)
    {
        CSencesController.Instance.fnUserMovingEvent3D(strID);
    }

    public void fnDragProduce3DEnd(string strID)
    {
        CSencesController.Instance.fnUserReleaseEvent3D(strID);
    }

    /// <summary>
    /// 收藏组合下载完成
    /// </summary>
    public void GruopDownloaded(string guid)
    {
        CSencesController.Instance.GruopDownloadedToU3d(guid);
    }

    #endregion

    #region 修改产品

    public void fnModifyProduce3D(string jsonvalue)
    {
        CSencesController.Instance.fnUserModifyProduce3D(jsonvalue);
    }

    public void fnModifyDoorAndWindow3D(string jsonvalue)
    {
        CSencesController.Instance.fnUserModifyWinAndDoor3D(jsonvalue);
    }

    /// <summary>
    /// "1": wall length and room height of the selected door/window, "length_height".
    /// </summary>
    public string fnGetWallLengthAndRoomHeight(string type)
    {
        return CSencesController.Instance.GetWallLengthAndRoomHegiht(type);
    }

    /// <summary>
    /// 多个重叠家具中选择一个
    /// </summary>
    public void fnSelectDoubleClickFurGUIDToU3D(string guid)
    {
        CSencesController.Instance.fnSelectDoubleClickFurGUID(guid);
    }

    /// <summary>
    /// 编辑材质
    /// </summary>
    public void fnEditMiniModelMaterial()
    {
        CSencesController.Instance.fnEditMiniModelMaterailToU3D();
    }

    /// <summary>
    /// 同花色: the selected product's materials go to the identical products in the room.
    /// </summary>
    public void fnSetMatSameAs()
    {
        CSencesController.Instance.fnSetMatRefreshPro();
    }

    /// <summary>
    /// 瓷砖规格
    /// </summary>
    public void CiZhuanGuiGe(string jsonvalue)
    {
        CSencesController.Instance.CiZhuanGuiGeToU3D(jsonvalue);
    }

    /// <summary>
    /// 踢脚线/顶线: "Delete" removes it, any other value is the new height.
    /// </summary>
    public void fnChangeTiJiaoXianAndDingXian(string value)
    {
        if (value == "Delete")
        {
            CSencesController.Instance.fnDeleteTiJiaoXianAndDingXian();
        }
        else
        {
            CSencesController.Instance.fnChangeTiJiaoXianAndDingXianHeight(value);
        }
    }

    /// <summary>
    /// 硅藻泥铺满
    /// </summary>
    public void fnSetGuiZaoNiFull()
    {
        CSencesController.Instance.fnSetGuiZaoNiFullToU3D();
    }

    #endregion

    #region 组合 / 周边 / 阵列

    /// <summary>
    /// 收藏组合 / 取消收藏组合 (the caption is the host's; the scene answers with the group data
    /// of the selected product through fnCurrentGroupDataToiOS).
    /// </summary>
    public void fnFavoriteGroup(string caption)
    {
        CSencesController.Instance.fnFavoriteGroupToU3D();
    }

    public void fnFavoriteGroupEnd(string jsonvalue)
    {
        CSencesController.Instance.fnFavoriteGroupEndToU3D(jsonvalue);
    }

    /// <summary>
    /// 开始摆椅子 (the caption is the host's)
    /// </summary>
    public void fnGetCurrentAroundData(string caption)
    {
        CSencesController.Instance.fnGetCurrentAroundDataToU3D();
    }

    public void fnCreateAround(string jsonvalue)
    {
        CSencesController.Instance.StartCoroutine(CSencesController.Instance.fnCreateAroundToU3d(jsonvalue));
    }

    public void fnGetChairArrayRange(string jsonvalue)
    {
        CSencesController.Instance.fnGetChairArrayRangeFun(jsonvalue);
    }

    public void fnSetChairArray(string jsonvalue)
    {
        CSencesController.Instance.fnSetChairArrayFun(jsonvalue);
    }

    public void fnSureChairArray(string jsonvalue)
    {
        CSencesController.Instance.fnSureChairArrayFun(jsonvalue);
    }

    public void fnCancelChairArray()
    {
        CSencesController.Instance.fnCancelChairArrayFun();
    }

    #endregion

    #region 替换产品

    public void fnOpenReplaceProduct(string jsonvalue)
    {
        CSencesController.Instance.fnOpenReplaceProductViewToU3D(jsonvalue);
    }

    public void fnReplaceProduct(string productID)
    {
        CSencesController.Instance.fnReplaceProductToU3D(productID);
    }

    public void fnReplaceAllIdenticalProduct(string productID)
    {
        CSencesController.Instance.fnReplaceAllIdenticalProductToU3D(productID);
    }

    public void fnSaveAndCloseReplaceProduct()
    {
        CSencesController.Instance.fnSaveAndCloseReplaceProductToU3D();
    }

    public void fnDontSaveAndCloseReplaceProduct()
    {
        CSencesController.Instance.fnDontSaveAndCloseReplaceProductToU3D();
    }

    public void fnRecoverAllProduct()
    {
        CSencesController.Instance.fnRecoverAllProductToU3D();
    }

    /// <summary>
    /// 退出替换: the scene tells whether anything was replaced ("1" asks to save first).
    /// </summary>
    public void fnExitReplaceProduct()
    {
        if (UnityToPC.unityToPC != null)
        {
            UnityToPC.unityToPC._ExitReplaceProductMessage(ReplaceProductScript.Instance.isChangeProduct());
        }
    }

    #endregion

    #region 吊顶分区

    public void fnFineTuningDrawCeilingPartition(string direction)
    {
        CSencesController.Instance.fnFineTuningDrawCeilingPartitionToU3D(direction);
    }

    public void fnDeleteDrawCeilingPartition()
    {
        CSencesController.Instance.fnDeleteDrawCeilingPartitionToU3d();
    }

    public void fnExitCeilingPartitionDelete()
    {
        CSencesController.Instance.fnExitCeilingPartitionDeleteToU3d();
    }

    public void fnCompleteDrawCeilingPartition()
    {
        CSencesController.Instance.fnCompleteDrawCeilingPartitionToU3d();
    }

    /// <summary>
    /// "true" begins drawing, "false" ends it.
    /// </summary>
    public void fnBeginOrEndDrawCeilingPartition(string value)
    {
        CSencesController.Instance.fnBeginOrEndDrawCeilingPartitionToU3D(value);
    }

    public void fnExitCeilingDrawRequest()
    {
        CSencesController.Instance.fnExitCeilingDrawRequestToU3D();
    }

    #endregion

    #region 太阳 / 灯光 / 灯光套餐

    public void fnChangeSun(string jsonvalue)
    {
        CSencesController.Instance.fnChangeSunToU3D(jsonvalue);
    }

    public void fnAddLight(string jsonvalue)
    {
        CSencesController.Instance.fnAddLightToU3D(jsonvalue);
    }

    public void fnChangeLight(string jsonvalue)
    {
        CSencesController.Instance.fnChangeLightToU3D(jsonvalue);
    }

    public void fnQuitAddLight()
    {
        CSencesController.Instance.fnQuitAddLightToU3D();
    }

    public void fnSelectAutoLightPackage(string value)
    {
        CSencesController.Instance.fnSelectAutoLightPackageToU3D(value);
    }

    public void fnSelectCustomLightPackage(string guid)
    {
        CSencesController.Instance.fnSelectCustomLightPackageToU3D(guid);
    }

    public void fnCreateCustomLightPackage(string value)
    {
        CSencesController.Instance.fnCreateCustomLightPackageToU3D(value);
    }

    /// <summary>
    /// 完成自定义灯光套餐 (its name)
    /// </summary>
    public void fnAccomplishCustomLightPackage(string name)
    {
        CSencesController.Instance.fnAccomplishCustomLightPackageToU3D(name);
    }

    public void fnEditCustomLightPackage(string guid)
    {
        CSencesController.Instance.fnEditCustomLightPackageToU3D(guid);
    }

    public void fnCopyCustomLightPackage(string guid)
    {
        CSencesController.Instance.fnCopyCustomLightPackageToU3D(guid);
    }

    public void fnDeleteCustomLightPackage(string guid)
    {
        CSencesController.Instance.fnDeleteCustomLightPackageToU3D(guid);
    }

    #endregion

    #region 效果图 / 云渲染 / 全景 / CAD

    /// <summary>
    /// 拍照
    /// </summary>
    public void fnProCaptureEffectPicture(string value)
    {
        CSencesController.Instance.fnProCaptureEffectPictureTo3D();
    }

    /// <summary>
    /// 效果图库 ("PhotoList"); the list comes back as fnOpenEffectPictureLibraryToIos.
    /// </summary>
    public void fnEffectPictureLibrary(string listType)
    {
        CSencesController.Instance.fnEffectPictureLibraryTo3D(listType);
    }

    /// <summary>
    /// 删除效果图 (GUIDs joined by '_')
    /// </summary>
    public void fnDeleteSolutionTexture(string guids)
    {
        CSencesController.Instance.fnDeleteSolutionTexture3D(guids);
    }

    /// <summary>
    /// 云渲染提交后加入效果图列表 (AddScreenshotRelationship json)
    /// </summary>
    public void fnAddCloudRenderToPhotoList(string jsonvalue)
    {
        CSencesController.Instance.fnAddEffectPictureLibrary(jsonvalue);
    }

    /// <summary>
    /// 云渲染进度 (SetRenderProgressData json)
    /// </summary>
    public void fnChangeCloudRenderProgress(string jsonvalue)
    {
        CSencesController.Instance.fnCloudRenderProgress(jsonvalue);
    }

    /// <summary>
    /// 云渲染视图 ("1" open, "0" closed)
    /// </summary>
    public void fnSetCloudRenderStatus(string state)
    {
        CSencesController.Instance.fnSetCloudRender(state);
    }

    /// <summary>
    /// 生成云渲染数据; the result comes back as fnCreateCloudRenderResultEnd.
    /// </summary>
    public void fnGetCloudRenderJSON()
    {
        CSencesController.Instance.fnCloudRenderJSON();
    }

    /// <summary>
    /// 外景 HDR ID 和亮度 ("id_brightness…")
    /// </summary>
    public void fnSetHDRIDAndBrightness(string value)
    {
        CSencesController.Instance.fnSetHDRIDAndBrightnessToU3D(value);
    }

    /// <summary>
    /// 保存渲染相机位置 (camera type, 垂直校正)
    /// </summary>
    public void fnSaveRenderCamera(string type, bool isOpenCorrection)
    {
        CSencesController.Instance.fnSaveRenderCameraToU3D(type, isOpenCorrection);
    }

    /// <summary>
    /// "guid_type"
    /// </summary>
    public void fnLoadRenderCamera(string value)
    {
        CSencesController.Instance.fnLoadRenderCameraToU3D(value);
    }

    public void fnDeleteRenderCamera(string value)
    {
        CSencesController.Instance.fnDeleteRenderCameraToU3D(value);
    }

    public void fnSetPanoramRoomType(string jsonvalue)
    {
        CSencesController.Instance.fnSetPanoramRoomTypeToU3D(jsonvalue);
    }

    /// <summary>
    /// CAD 导出提交
    /// </summary>
    public void fnCADExportCommit(string jsonvalue)
    {
        CSencesController.Instance.fnCADExportMakeData(jsonvalue);
    }

    /// <summary>
    /// 报价清单; the list comes back as fnreturnPrintDataToiOSToIOS.
    /// </summary>
    public void fnGetPrintData()
    {
        CSencesController.Instance.fnGetPrintDataTOU3D();
    }

    #endregion

    #region 人工智能样板间

    /// <summary>
    /// "x_y" while the sample room is dragged
    /// </summary>
    public void fnAIRoomDragUpDate(string value)
    {
        CSencesController.Instance.fnAIRoomDragUpdateIOSTOU3D(value);
    }

    public void fnAIRoomDragEnd(string aiRoomID)
    {
        CSencesController.Instance.fnAIRoomDragEndIOSTOU3D(aiRoomID);
    }

    /// <summary>
    /// "1" go on (the room's furniture is cleared), "0" stop
    /// </summary>
    public void fnAiRoomIsContinue(string num)
    {
        CSencesController.Instance.fnAiRoomIsContinueIOSTOU3D(num);
    }

    /// <summary>
    /// 加载中取消: the sample room is taken out again
    /// </summary>
    public void fnCancelAiRoom()
    {
        AIRoomManager.current.StartCoroutine(AIRoomManager.current.CancelAI());
    }

    #endregion
}
