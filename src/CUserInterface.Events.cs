/*
 * Forwards scene events to the desktop host read through the host property, and on this build
 * nothing else is done with them. Every forwarding method first checks that the host is present
 * and otherwise drops the event silently, with no queue, retry or error. Most methods pass their
 * string unchanged to one host method. A few reshape values first: booleans become "1"/"0" or
 * "True"/"False", the render button folds two flags into three codes, and the wall check parses
 * json. One answer goes to a panel instead of the host, and the many empty bodies further down are
 * deliberate no-ops that keep the callers' signatures.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

/// <summary>
/// The scene's events to its host. On iOS/Android the host is the native app; this is the
/// desktop build, where the host is UnityToPC (shell object, kept across scenes), whose _User…
/// methods route the events to the panels. An event that no desktop panel takes (the names ending
/// ToIOS/toIOS that UnityToPC has no handler for: mobile guides, tips, toasts of the precise
/// drawing, host queries) is declared with the signature its callers use and sends nothing here.
/// </summary>
public partial class CUserInterface
{
    /// <summary>
    /// Read again on every access rather than cached, so each call sees whatever
    /// UnityToPC.unityToPC holds at that moment, including null before the host exists or after it
    /// is gone.
    /// </summary>
    static UnityToPC host
    {
        get { return UnityToPC.unityToPC; }
    }

    #region 加载框 / 提示 / 保存

    /// <summary>
    /// 加载框 "1" open, "0" close
    /// </summary>
    public static void fnSetLoading(string str)
    {
        // The string is passed as given; nothing checks that it is "1" or "0", so any other value
        // reaches the host unchanged.
        if (host != null) host._UserSetLoadingView(str);
    }

    public static void fnNewAlertCommonToasttoIOS(string json)
    {
        // Although the name ends in toIOS, this one is forwarded, unlike the empty methods in the
        // last region; the json is not parsed here.
        if (host != null) host._newAlertCommonToast(json);
    }

    /// <summary>
    /// 返回首页时的改动记录. The host takes 0 (nothing changed: leave), 1 (changed: ask to save)
    /// or 2 (render finished); the scene reports whether the plan changed.
    /// </summary>
    public static void fnModifyRecordMessage(bool isChanged)
    {
        // Only the two codes "1" and "0" are produced here; the render-finished code described
        // above is never sent from this method.
        if (host != null) host._ModifyRecordMessageIOS(isChanged ? "1" : "0");
    }

    /// <summary>户型另存为 (DrawRoomScript.saveAsNewHouse): the design as a new one, to be shared.</summary>
    public static void fnReturnSaveAsNewHouse(string json)
    {
        // The json from saveAsNewHouse goes through unchanged; its content is not checked here.
        if (host != null) host._UserReturnSaveAsNewHouse(json);
    }

    public static void fnUserHouseSaveToDataBasetoIOS(string json)
    {
        // Forwarded to _UserHouseSaveToDataBase with the json as received.
        if (host != null) host._UserHouseSaveToDataBase(json);
    }

    public static void fnClearDataEmd(string clearEndStrMessage)
    {
        // The end message is handed over as it is; an empty or null string is not filtered out.
        if (host != null) host._UserClearCurrentProgramDataEnd(clearEndStrMessage);
    }

    /// <summary>
    /// 方案数据开始交互 (DesignHouseLayoutInfoData json from the start panel)
    /// </summary>
    public static void DesignHouseLayoutInfoToPlantform(string json)
    {
        // Goes to the host's _DesignHouseLayoutInfoToPC despite the Plantform spelling in this
        // method's name.
        if (host != null) host._DesignHouseLayoutInfoToPC(json);
    }

    /// <summary>
    /// 返回首页 (the start panel was closed)
    /// </summary>
    public static void fnBackToIosView()
    {
        // The host method name has a double leading underscore; it is called as it stands.
        if (host != null) host.__BackToIosView();
    }

    public static void fnCurrentHouseLayoutGUIDToIOS(string guid)
    {
        // The GUID string is passed without any check that it is empty.
        if (host != null) host._UserCurrentHouseLayoutGUID(guid);
    }

    #endregion

    #region 2D

    /// <summary>
    /// 2D 产品/墙体双击 (DoubleClickProduct json)
    /// </summary>
    public static void fnUserChickEvent2DtoIOS(string json)
    {
        // This and the next two methods route 2D double clicks by kind, whether product/wall,
        // room, or window/door, to three separate host methods.
        if (host != null) host._UserHouseChickMessage2D(json);
    }

    public static void fnUserChickRoomEvent2DtoIOS(string json)
    {
        if (host != null) host._UserRoomChickMessage2D(json);
    }

    public static void fnUserChickWindowEvent2DtoIOS(string json)
    {
        if (host != null) host._UserWindowAndDoorChickMessage2D(json);
    }

    /// <summary>
    /// 多个重叠家具
    /// </summary>
    public static void fnDoubleClickProsToIOS(string json)
    {
        // Used when several overlapping furniture items are hit at once; the json is forwarded as
        // is.
        if (host != null) host._UserHouseDoubleClickProsMessage2D(json);
    }

    public static void fnLongpressDeleteWalltoIOS()
    {
        // No payload, so the host learns only that a long press asked to delete a wall.
        if (host != null) host._UserLongpressDeleteWall();
    }

    public static void fnLongpressDeleteRoomtoIOS()
    {
        if (host != null) host._UserLongpressDeleteRoom();
    }

    public static void fnUserDrawRectRoomEndToIOS(string json)
    {
        // The json describing the finished rectangle room goes through unchanged.
        if (host != null) host._UserDrawRectRoomEnd(json);
    }

    public static void fnUserDrawPointAddedNewRoom()
    {
        if (host != null) host._UserDrawPointAddedNewRoom();
    }

    /// <summary>
    /// 单面墙绘制结束 (ChangeType json with length and angle)
    /// </summary>
    public static void fnDrawDrawWallComplete2DtoIOS(string json)
    {
        if (host != null) host._UserDrawSingleWallEnd(json);
    }

    public static void fnUndoOrRedoDisplayStatustoIOS(string json)
    {
        // The 2D and 3D undo/redo states go to separate host methods, this one and the next.
        if (host != null) host._UserUndoRedoDisplayStatus(json);
    }

    public static void fn3DUndoOrRedoDisplayStatustoIOS(string json)
    {
        if (host != null) host._3DUserUndoRedoDisplayStatus(json);
    }

    /// <summary>
    /// 是否有墙 (IsGoto3D json); the top panel takes "1" (walls, may go to 3D) or "0".
    /// </summary>
    public static void fnReturnCurrentHouseIsHaveWall(string json)
    {
        // Starts false, so a missing or empty json reports "0" without any parsing.
        bool haveWall = false;
        if (!string.IsNullOrEmpty(json))
        {
            // Malformed json makes JObject.Parse throw here, before anything is sent to the host.
            JObject isGoto3D = JObject.Parse(json);
            // A missing or null IsHaveWall key yields false. For example, {"IsHaveWall":true}
            // sends "1", while {} sends "0".
            haveWall = isGoto3D.Value<bool?>("IsHaveWall") ?? false;
        }
        if (host != null) host._UserReturnCurrentHouseIsHaveWall(haveWall ? "1" : "0");
    }

    public static void fnUserClickMapGoto2D()
    {
        // This and the next method carry no data; the host picks the view from which method was
        // called.
        if (host != null) host._ClickMapGoto2D();
    }

    public static void fnUserClickMapGoto3D()
    {
        if (host != null) host._ClickMapGoto3D();
    }

    /// <summary>
    /// 2D/3D 取消加载后返回成功
    /// </summary>
    public static void fnCanceEmptyReturn2DSuccesstoIOS(string json)
    {
        // The json argument is ignored; only the fact that the cancel finished is reported.
        if (host != null) host._return2D3DCancleFinsih();
    }

    /// <summary>
    /// 拖拽产品不加入本地 (true: the dragged product was not added)
    /// </summary>
    public static void fnDragProDontAddToiOS(bool dontAdd)
    {
        // Unlike the "1"/"0" codes elsewhere, bool.ToString sends "True" or "False", capitalised.
        if (host != null) host._UserDragProDontAddLocal(dontAdd.ToString());
    }

    public static void fnMeasureMentData(string json)
    {
        // The measurement json is forwarded as received.
        if (host != null) host._UserFnMeasureMentData(json);
    }

    #endregion

    #region 临摹图

    public static void fnLoadFacsimileImageEndIOS()
    {
        // Reports only that the facsimile image finished loading; the next method carries the
        // scale result as json.
        if (host != null) host._UserLoadFacsimileImageEnd();
    }

    public static void fnFacsimileRealScaleEndIOS(string json)
    {
        if (host != null) host._UserFacsimileRealScaleEnd(json);
    }

    #endregion

    #region 3D 点击

    public static void fnUserChickEvent3DtoIOS(string json)
    {
        // The 3D click events from here down each go to their own host method, one per kind of
        // object clicked.
        if (host != null) host._UserHouseChickEvent3D(json);
    }

    public static void fnUserChickWindowEvent3DtoIOS(string json)
    {
        if (host != null) host._UserWindowAndDoorChickMessage3D(json);
    }

    public static void fnUserChickEventHole3DtoIOS(string json)
    {
        if (host != null) host._UserHouseChickHoleMessage3D(json);
    }

    public static void fnUserChickEventWallDecor3DtoIOS(string json)
    {
        if (host != null) host._UserHouseChickWallDecorMessage3D(json);
    }

    public static void fnUserChickEventSculpture3DtoIOS(string json)
    {
        if (host != null) host._UserHouseChickSculptureMessage3D(json);
    }

    /// <summary>
    /// 造型吊顶
    /// </summary>
    public static void fnUserChickEventFurredCeiling3DtoIOS(string json)
    {
        // Furred ceiling clicks go to _UserHouseChickFurrMessage.
        if (host != null) host._UserHouseChickFurrMessage(json);
    }

    public static void fnUserChickEventCeilingLight3DtoIOS(string json)
    {
        if (host != null) host._UserHouseChickCeilingLightMessage3D(json);
    }

    public static void fnUserChickTiJiaoXianAndDingXian3DtoIOS(string json)
    {
        // Skirting and crown line clicks share a single host method; the json tells which one was
        // hit.
        if (host != null) host._UserHouseChickTiJiaoXianAndDingXian(json);
    }

    public static void fnUserChickEventYaoXian3DtoIOS(string json)
    {
        if (host != null) host._UserYaoXianMessageToiOS(json);
    }

    /// <summary>
    /// 灌灰泥商品 (the niche panel)
    /// </summary>
    public static void fnUserChickEventGuiZaoNiShangPin3DtoIOS(string json)
    {
        // The host method's spelling GuiZaoni differs from this method's name; it is called as it
        // stands.
        if (host != null) host._UserHouseClickGuiZaoni3D(json);
    }

    /// <summary>
    /// 拼花 (the desktop only says that pattern editing is an iPad feature)
    /// </summary>
    public static void fnUserClickEventPinHua3DtoIOS(string json)
    {
        // Still forwarded, so the host decides what to show for pattern editing.
        if (host != null) host._UserDoubleClickPinHua(json);
    }

    public static void fnCiZhuanViewMessageToiOS(string json)
    {
        if (host != null) host._UserCiZhuanViewMessageToiOS(json);
    }

    public static void fnTwoClickCloseToIOSUI(string typename)
    {
        // The type name string is passed through, so the host decides which view to close.
        if (host != null) host._UserTwoClickCloseToIOSUI(typename);
    }

    #endregion

    #region 波打线 / 吊顶分区

    public static void fnCreateBoDaXianMessageToiOS()
    {
        // This method and the ceiling-partition methods below without parameters send no data,
        // only the event itself.
        if (host != null) host._UserCreateBoDaXianMessageToiOS();
    }

    public static void fnBoDaXianMessageToiOS(string value)
    {
        if (host != null) host._UserBoDaXianMessageToiOS(value);
    }

    public static void fnHandBoDaXianCompleteToiOS(string value)
    {
        if (host != null) host._UserHandBoDaXianComplete(value);
    }

    public static void fnDoubleCeilingPartitionToiOS()
    {
        if (host != null) host._UserDoubleCeilingPartition();
    }

    public static void fnDoubleCeilingPartitionModifyToiOS(string json)
    {
        // The modification json is forwarded unchanged.
        if (host != null) host._UserDoubleCeilingPartitionModify(json);
    }

    public static void fnDrawCeilingPartitionEndToiOS()
    {
        if (host != null) host._UserDrawCeilingPartitionEnd();
    }

    public static void fnExitCeilingDrawFeedbackInformationToiOS(string value)
    {
        // The value string is passed as received.
        if (host != null) host._UserExitCeilingDrawFeedbackInformation(value);
    }

    public static void fnCloseCeilingDrawViewToiOS()
    {
        if (host != null) host._UserCloseCeilingDrawView();
    }

    #endregion

    #region 组合 / 周边 / 阵列 / 材质

    /// <summary>
    /// 组合按钮显示 (true) 或隐藏
    /// </summary>
    public static void fnSetZuHeBtnShowOrHiddenToiOS(bool isShow)
    {
        // Sends "1" to show the group button and "0" to hide it.
        if (host != null) host._UserSetZuHeBtnShowOrHidden(isShow ? "1" : "0");
    }

    public static void fnSplitGroupAlertToiOS()
    {
        if (host != null) host._UserSplitGroupAlert();
    }

    public static void fnCurrentGroupDataToiOS(string json)
    {
        // Double-underscore host method, called as named.
        if (host != null) host.__UserCurrentGroupData(json);
    }

    public static void fnCurrentAroundDataToiOS(string json)
    {
        if (host != null) host._UserCurrentAroundData(json);
    }

    /// <summary>
    /// 阵列范围 (answer to fnGetChairArrayRange); UnityToPC has no handler for it, the chair-array
    /// panel takes it itself.
    /// </summary>
    public static void fnGetChairArrayRangeBack(string json)
    {
        // The window lookup can return null when no chair-array panel is found, and then the range
        // answer is dropped.
        ChairArrayPanel panel = UIBaseManger.GetWindow<ChairArrayPanel>();
        if (panel != null) panel.GetChairArrayRangeBack(json);
    }

    public static void fnDeleteLoadingBoxMessageToIOS()
    {
        // Reports only that the loading box should be removed.
        if (host != null) host._UserDeleteLoadingBoxMessage();
    }

    public static void fnMiniModelMaterialComplete()
    {
        // Reports only that the mini model's materials are complete, with no data attached.
        if (host != null) host._UserMiniModelMaterialComplete();
    }

    #endregion

    #region 太阳 / 灯光

    public static void fnClickSunToiOS(string json)
    {
        // Sun and light clicks use separate host methods, this one and the next.
        if (host != null) host._UserClickSun(json);
    }

    public static void fnClickLightToiOS(string json)
    {
        if (host != null) host._UserClickLight(json);
    }

    #endregion

    #region 效果图 / 云渲染 / 报价

    public static void fnAlertCaptureEffectPictureEnd()
    {
        // No payload; the host learns only that the capture ended.
        if (host != null) host._UserCaptureEffectPictureEnd();
    }

    public static void fnCreateEffectPictureEndAddDB(string json)
    {
        // The json for the finished effect picture is forwarded to be added.
        if (host != null) host._UserCreateEffectPictureEndAddDB(json);
    }

    public static void fnSendiOSCreateSmallImgByLocalPath(string json)
    {
        if (host != null) host._UserCreateSmallByLocalPath(json);
    }

    public static void fnOpenEffectPictureLibraryToIos(string json)
    {
        if (host != null) host._UserOpenEffectPictureLibrary(json);
    }

    public static void fnPanoImgDisplayEnd()
    {
        if (host != null) host._UserPanoImgDisplayEnd();
    }

    public static void fnCreateCloudRenderResultEnd(string json)
    {
        // The cloud render result json is passed as received.
        if (host != null) host._UserCreateCloudRenderResultEnd(json);
    }

    /// <summary>
    /// 渲染按钮状态. The render panel takes "1" (may render), "0" (may not) or "2" (may not, with
    /// the second tip); the second tip is the camera-inside-a-product case.
    /// </summary>
    public static void fnSetCloudRenderBtnStatusToiOS(bool isRender, bool cameraInsideTheProduct)
    {
        // isRender wins: (true, any) sends "1", (false, true) sends "2" and (false, false) sends
        // "0". The status is built even when no host is present.
        string status = isRender ? "1" : (cameraInsideTheProduct ? "2" : "0");
        if (host != null) host._UserSetCloudRenderBtnStatus(status);
    }

    public static void fnReturnRenderCameraListToIOS(string json)
    {
        // The camera list json goes through unchanged.
        if (host != null) host._returnRenderCameraListToiOS(json);
    }

    public static void fnreturnPrintDataToiOSToIOS(string json)
    {
        // The print data json is handed to _UserFnGetPrintData.
        if (host != null) host._UserFnGetPrintData(json);
    }

    #endregion

    #region 人工智能样板间

    public static void _returnRoomStyleAndTypeID3DTOIOS(string json)
    {
        // The AI sample room events in this region forward their strings unchanged.
        if (host != null) host._UserReturnRoomStyleAndTypeID(json);
    }

    public static void _returnUnuserdProducts3DTOIOS(string json)
    {
        if (host != null) host._UserReturnUnuserdProducts(json);
    }

    public static void _returniOSAiRoomHaveDataIsContinue3DTOIOS(string num)
    {
        // num is a string and is passed without being parsed.
        if (host != null) host._UserReturniOSAiRoomHaveDataIsContinue(num);
    }

    public static void fnIsApplyNoopsuchePut3DtoIOS(string num)
    {
        if (host != null) host._UserReturnIsApplyNoopsuchePut(num);
    }

    public static void fnreturnAiRoomCompleteToiOS()
    {
        // Reports only that the AI room is complete.
        if (host != null) host._UserReturnAiRoomComplete();
    }

    #endregion

    #region 只发给移动端宿主的消息 (nothing on desktop)
    // These go to the native iOS/Android host: mobile guides and tips, precise (JingZhun) drawing,
    // quick copy, the host's own lists and progress counters, memory and texture-quality queries.
    // No desktop panel takes them (UnityToPC has no handler), so on desktop they send nothing.

    public static void _curIsSettingRoomAllWalls3DToIOS(string value)
    {
    }

    /// <summary>
    /// Empty body: the value is discarded and the caller receives no reply.
    /// </summary>
    public static void _returnExportCadHouseData3DToIOS(string value)
    {
    }

    public static void _ShowDeleteZhuangXiuDingWeiAlertView3DToIOS(string value)
    {
    }

    public static void changeDataEndReturnCustomLightPackages(string value)
    {
    }

    public static void fn_SetRenderListButtonStatusToiOS(string value)
    {
    }

    public static void fnAddGroupComplete(string value)
    {
    }

    public static void fnBatchChangeReturnTexturesTOios(string value)
    {
    }

    public static void fnBuyProductsDataToiOS(string value)
    {
    }

    /// <summary>
    /// Discarded on this build, like every empty method in this region.
    /// </summary>
    public static void fnCallMobileUMEventToIOS(string value)
    {
    }

    public static void fnChangeFloorMarkOrWallMarkSizetoIOS(string value)
    {
    }

    public static void fnChangeShowLinMoDiTuStatus(string value)
    {
    }

    public static void fnCheckQuickCopyIsInRoomToIOS(string value)
    {
    }

    public static void fnEditSculptureClickToiOS(string value)
    {
    }

    public static void fnEnterDecoSaveProgramDatatoIOS(string value)
    {
    }

    public static void fnExternalWallSize(string value)
    {
    }

    public static void fnFreeDrawHelpType(string value)
    {
    }

    public static void fnGetShopsDataFromU3DtoIOS(string value)
    {
    }

    public static void fnGuiZaoNiTuAnFullEndToiOS(string value)
    {
    }

    public static void fnHelpTypetoIOS(string value)
    {
    }

    public static void fnJingZhunQiangBiaoDiBiaoToastToIOS(string value)
    {
    }

    public static void fnJingZhunRuHuMenToastToIOS(string value)
    {
    }

    public static void fnLibrarySolution2DRoomChicktoIOS(string value)
    {
    }

    /// <summary>
    /// Log messages passed here are dropped.
    /// </summary>
    public static void fnListeningLogMessage(string value)
    {
    }

    public static void fnMeasureDistance(string value)
    {
    }

    /// <summary>
    /// Pause notifications go nowhere on desktop.
    /// </summary>
    public static void fnOnApplicationPause(string value)
    {
    }

    public static void fnPrintInventoryDataToIos(string value)
    {
    }

    public static void fnQuickCopyShowroomLoadAllCompleteToIOS(string value)
    {
    }

    public static void fnreturnAiRoomCurLoadingNumToiOS(string value)
    {
    }

    public static void fnreturnCancleSingleRoomToiOS(string value)
    {
    }

    public static void fnReturnCurrentHouseIsFacimile(string value)
    {
    }

    public static void fnreturnDownloadNum2DToiOS(string value)
    {
    }

    public static void fnreturnDownloadNum3DToiOS(string value)
    {
    }

    public static void fnReturnGuiZaoNiWH3DtoIOS(string value)
    {
    }

    public static void fnreturnJingZhunClickRoomByValuetoIOS(string value)
    {
    }

    public static void fnReturnPanoramas(string value)
    {
    }

    public static void fnSetBatchChangeTexturesBtnStatusToiOS(string value)
    {
    }

    public static void fnSetDrawWallHelpMessageToiOS(string value)
    {
    }

    public static void fnShowHelpView(string value)
    {
    }

    public static void fnShowMenuControllertoIOS(string value)
    {
    }

    public static void fnShowPopAlert(string value)
    {
    }

    public static void fnShowUpArrowAlertToIOS(string value)
    {
    }

    public static void fnTapMarginLinetoIOS(string value)
    {
    }

    /// <summary>
    /// 3D clicks on custom images reach no host on this build, unlike the other 3D click events
    /// above.
    /// </summary>
    public static void fnUserChickEventCustomImage3DtoIOS(string value)
    {
    }

    public static void fnUserChickEventGuiZaoNiCaiZhi3DToiOS(string value)
    {
    }

    public static void fnUserChickEventGuiZaoNiSuCai3DtoIOS(string value)
    {
    }

    public static void fnUserChickEventShadow3DtoIOS(string value)
    {
    }

    public static void fnUserChickEventSucaiToIOS(string value)
    {
    }

    public static void fnUserHouseNullToIOS(string value)
    {
    }

    public static void fnYeZhuGuideChangeDragAlerttoIOS(string value)
    {
    }

    public static void returnCustomLightPackages(string value)
    {
    }

    public static void StartLocation(string value)
    {
    }

    /// <summary>
    /// The flag is ignored entirely, unlike fnDragProDontAddToiOS, which forwards its own flag.
    /// </summary>
    public static void fnDragMarkDontAddToiOS(bool dontAdd)
    {
    }

    public static void fnAlertMessageNewRoomInOtherRoom()
    {
    }

    public static void fnCloseLightPopUIToIOsUI()
    {
    }

    public static void fnCloseSetLightEndToiOS()
    {
    }

    public static void fnDragProDataErrorToiOS()
    {
    }

    public static void fnEndFitmentGuide()
    {
    }

    public static void fnEnterHomeEndToiOS()
    {
    }

    public static void fnfinishLoad3DToIOS()
    {
    }

    public static void fnfinishScaleRoomToIOS()
    {
    }

    public static void fnFristCreateRoomDontToiOS()
    {
    }

    public static void fnFristLeftDragProDontToiOS()
    {
    }

    public static void fnFurnitureAlignAlertToiOS()
    {
    }

    /// <summary>
    /// Returns nothing, so a caller cannot obtain a memory figure through this method.
    /// </summary>
    public static void fnGetMemoryToIOS()
    {
    }

    /// <summary>
    /// Also returns nothing, so no texture-quality value comes back from it.
    /// </summary>
    public static void fnGetTextureQuality()
    {
    }

    /// <summary>The plan (or 3D house) has loaded: the desktop host closes its loading view.</summary>
    public static void fnHouseLoadingComplete()
    {
        // The only method in this region that sends anything. It sends the same "0" that
        // fnSetLoading("0") sends, which closes the loading view.
        if (host != null) host._UserSetLoadingView("0");
    }

    public static void fnInputNumberStatetoIOS()
    {
    }

    public static void fnLeftDragPro3DDontToIOS()
    {
    }

    public static void fnOnUnityStarted()
    {
    }

    public static void fnQuickCopyCancleCompleteToIos()
    {
    }

    public static void fnQuickCopyShowroomLoadCompleteToIOS()
    {
    }

    public static void fnReturnFasmileViewToIOSUI()
    {
    }

    public static void fnReturnJingZhunDrawSecondDoorPointToiOS()
    {
    }

    public static void fnReturnJingZhunDrawSecondDoorToiOS()
    {
    }

    public static void fnShowEnterDecoAlertToIOS()
    {
    }

    /// <summary>
    /// A solution-changed notice is dropped here, while changes on leaving are still reported
    /// through fnModifyRecordMessage.
    /// </summary>
    public static void fnSolutionIsChanged()
    {
    }

    /// <summary>
    /// 移动端客户信息 (the native host's member info json). The desktop has no such host, so there
    /// is no info: the empty string, with which the caller keeps its settings.
    /// </summary>
    public static string fnGetMobileClientInfo()
    {
        // Returns the empty string on every call, never null.
        return "";
    }

    #endregion
}
