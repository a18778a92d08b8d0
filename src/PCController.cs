/*
 * Decides how the app enters its design scene and first tunes graphics quality to the machine. It
 * builds the PlayU3DData JSON kept in curHouseLayoutJson for four cases: a blank design, a design
 * from layout-info JSON, a locally cached solution, or a saved solution downloaded from its JSON
 * URL. For cached and downloaded solutions it collects the product ids the layout refers to. When
 * there are any, it asks UnityToService for their details, and GetProductDetailsSuccessCallback
 * stores them through PCDatabase before switching to scene 1. Awake publishes the instance in the
 * static pcController and Start keeps it alive across scene loads, so coroutines and callbacks can
 * still reach it after a switch.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using ArraRenderLight;
using LifeOfGeek;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sefer;
using UniRx;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI.Extensions;
using Debug = UnityEngine.Debug;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Set to the component itself in Awake; the coroutines below call back through it, and Start's
    /// DontDestroyOnLoad keeps it valid after scene changes.
    /// </summary>
    public static PCController pcController = null;
    private SendLogToServerRequest saveHouseLogToServerRequest;
    private personalLoginCallback mypersonalLoginCallback;
    private personalRegisterCallback myPersonalRegisterCallback;
    private personalGetClientMenuMateDataCallback mypersonalGetClientMenuMateDataCallback;
    private getFilterDataCallback myGetFilterDataCallback; //产品筛选条件获取回调
    private perosnalCreateCustomerCallback myPersonCreateCustomerCallback; //添加客户回调
    private perosnalDeleteCustomerCallback myPersonDeleteCustomerCallback; //删除客户回调
    private SaveRoomCallback mysaveRoomCallback; //保存回调
    private CreateOrEditCustomerProductCallback createOrEditCustomerProductCallback; //创建或编辑客户产品
    private DeleteCustomerProductCallback myDeleteCustomerProductCallback; //删除客户产品
    private personGetHouseLayoutSolutionDetailsCallback mypersonGetHouseLayoutSolutionDetailsCallback; //获取户型方案详细信息
    private personDeleteHouseLayoutSolutionCallback mypersonDeleteHouseLayoutSolutionCallback; //删除方案
    private personGetRenderImageCallback mypersonGetRenderImageCallback;
    private personUpdateImageWithFilterCallback mypersonUpdateImageWithFilterCallback;
    private personGetCustomerInfoCallback mypersonGetCustomerInfoCallback; //获取客户拥有的信息
    private personUpdateCustomerInfoCallback mypersonUpdateCustomerInfoCallback; //更新客户auth
    private personProductModelQCTestSuccessCallback mypersonProductModelQCTestSuccessCallback;
    private personProductModelQCTestFailedCallback mypersonProductModelQCTestFailedCallback;
    private personResetAndAgainBindLicenseCallback mypersonResetAndAgainBindLicenseCallback; //假定客户重新绑定序列号
    private personCustomerAddCompanyLicenseCodeCallback mypersonCustomerAddCompanyLicenseCodeCallback; //添加企业码
    private personCustomerDeleteCompanyLicenseCodeCallback mypersonCustomerDeleteCompanyLicenseCodeCallback; //删除企业码
    private personGetRemindersCallback mypersonGetRemindersCallback;
    private personGetProductsCallback mypersonGetProductsCallback;
    private personGetProductsByImageCallback mypersonGetProductsByImageCallback;
    private personExecutionLogStartCallback mypersonExecutionLogStartCallback;
    private personExecutionLogEndCallback mypersonExecutionLogEndCallback;
    private personGetCustomerMiniProductsCallback mypersonGetCustomerMiniProductsCallback;
    private personProductGetRoomTypesCallback mypersonProductGetRoomTypesCallback;
    private personProductCategoryABCsCallback mypersonProductCategoryABCsCallback;
    private personGetMenuRelationalPropertyCallback mypersonGetMenuRelationalPropertyCallback;
    private personCreateBrandSeriesCallback mypersonCreateBrandSeriesCallback;
    private personDeleteCustomerBrandSeriesCallback mypersonDeleteCustomerBrandSeriesCallback;
    private personDeleteCustomerSeriesAndProductCallback mypersonDeleteCustomerSeriesAndProductCallback;
    private personGetAllCustomerProduceBySeriesIDsCallback mypersonGetAllCustomerProduceBySeriesIDsCallback;
    private personGetAIRoomsCallback mypersonGetAIRoomsCallback;
    private personGetCategoryConfigCallback mypersonGetCategoryConfigCallback;
    private deviceLogoffCallback mydeviceLogoffCallback;
    private deviceAutoLoginCallback mydeviceAutoLoginCallback;
    private persongetRecommedingCallback mypersongetRecommedingCallbackk;
    private personAddFavoriteCallback mypersonAddFavoriteCallback;
    private personUploadFeedBackCallback mypersonUploadFeedBackCallback;
    private personDelFavoriteCallback mypersonDelFavoriteCallback;
    private personGetRenderFeesCallback mypersonGetRenderFeesCallback;
    private personGetRenderConfigCallback mypersonGetRenderConfigCallback;
    private personRenderWithNewResolutionCallback mypersonRenderWithNewResolutionCallback;
    private personGetValidResolutionForRenderIDCallback mypersonGetValidResolutionForRenderIDCallback;
    private personGetProducctDetailsCallback mypersonGetProducctDetailsCallback; //获取产品信息详情
    private personGetProductParentCallback mypersonGetProductParentCallback;
    private personGetRenderCoinCallback mypersonGetRenderCoinCallback;
    private personBindLoginCallback mypersonBindLoginCallback;
    private personSendCodeCallback mypersonSendCodeCallback;
    private personGetFeeConfsCallback mypersonGetFeeConfsCallback;
    private personMemberShipQCUrlCallback mypersonMemberShipQCUrlCallback;
    private personSubmitRenderCallback mypersonSubmitRenderCallback;
    private personRenderStatusCallback mypersonRenderStatusCallback;
    private personExportOrderCallback mypersonExportOrderCallback;
    private personGetURLsForExcelGeneratedCallback mypersonGetURLsForExcelGeneratedCallback;
    private personDeleteOrderCallback mypersonDeleteOrderCallback;
    private personGetQuotationOrderNoteAndBankInfoCallback mypersonGetQuotationOrderNoteAndBankInfoCallback;
    private personSaveQuotationOrderNoteAndBankInfoCallback mypersonSaveQuotationOrderNoteAndBankInfoCallback;
    private personGetCustomerOrderTemplatePPTCallback mypersonGetCustomerOrderTemplatePPTCallback;
    private PersonGetSELVELORCommunityCallBack myPersonGetSELVELORCommunityCallBack;
    private PersonGetSolutionCallBack myPersonGetSolutionCallBack;
    private PersonGetProdcutSummaCallBack myPersonGetProdcutSummaCallBack;
    private PersonGetMaterialCategoriesCallBack myPersonGetMaterialCategoriesCallBack;
    private PersonMaterialCallBack myPersonMaterialCallBack;
    private PersonFavrioutGroupsCallBack myPersonFavrioutGroupsCallBack;
    private GetGroupCategoriesCallBack myGetGroupCategoriesCallBack;
    private PersonRemoveFavrioutGroupsCallBack myPersonRemoveFavrioutGroupsCallBack;
    private PersonFavrioutRoomSolutionCallBack myPersonFavrioutRoomSolutionCallBack;
    private PersonGetCustomerUploadImagesCallBack myPersonGetCustomerUploadImagesCallBack;
    private PersonFavrioutAllGroupsCallBack myPersonFavrioutAllGroupsCallBack;
    private PersonCompanyLogosCallBack myPersonCompanyLogosCallBack;
    private PersonFavrioutGroupDetailCallBack myPersonFavrioutGroupDetailCallBack;
    private PersonScanHouseLayoutDiagramCallBack myPersonScanHouseLayoutDiagramCallBack;
    private PersonUploadFilesCallBack myPersonUploadFilesCallBack;
    private IdentifyLayoutDwgToDxfCallBack myIdentifyLayoutDwgToDxfCallBack;
    private PersonIdentityType myPersonIdentityType;
    private PersonIdentityTypeAddress myPersonIdentityTypeAddress;
    private PersonIdentityTypeName myPersonIdentityTypeName;
    private PersonRenderHousePanoramaCallBack myPersonRenderHousePanoramaCallBack;
    private PersonGenerateKrPanoNavUrlCallback myPersonGenerateKrPanoNavUrlCallback;
    private callAPIGetIsLogEnabledCallback mycallAPIGetIsLogEnabledCallback;
    private getProductSalePriceDetailsCallback mygetProductSalePriceDetailsCallback;
    [HideInInspector] public static bool OpenVideoRender = false;
    /// <summary>
    /// Filled in Awake from ZFTools.GetTemporaryTxtPath(); OpenTemporary passes it unchanged as the
    /// URL of its WWW request.
    /// </summary>
    [HideInInspector] public string pcTemporaryPath;
    private uploadAppDiagnosisCallback myUploadAppDiagnosisCallback;
    private personGetHouseAuditingCallback myPersonGetHouseAuditingCallback;
    private personDeviceSendVerifyCallback mypersonDeviceSendVerifyCallback;
    private personDeviceRegisterCallback mypersonDeviceRegisterCallback;
    private personDeviceLogoff2Callback mypersonDeviceLogoff2Callback;
    private personMultiDeviceAutoLoginCallback mypersonMultiDeviceAutoLoginCallback;
    private PersonDeviceLoginAndRegisterCallback myPersonDeviceLoginAndRegisterCallback;
    private personDeviceAutoLogin2Callback mypersonDeviceAutoLogin2Callback;
    private personGetRegisterCylelixGiftPackCallBack mypersonGetRegisterCylelixGiftPackCallBack;
    private personSetIsReadRegisterCylelixGiftPackCallBack mypersonSetIsReadRegisterCylelixGiftPackCallBack;
    private personGetLanguageCodeServeiceCallBack myPersonGetLanguageCodeServeiceCallBack;
    /// <summary>
    /// Becomes true in Start when the machine passes the low-spec test (few slow cores or little
    /// graphics memory).
    /// </summary>
    private bool isSlowComputer = false;
    
    #region 方案1-4

    public bool IsRenderSave = false;

    #endregion
    /// <summary>
    /// P/Invoke into the Windows kernel32 GlobalMemoryStatus, which fills the struct passed by
    /// reference with memory figures; it only resolves on Windows.
    /// </summary>
    [DllImport("kernel32")]
    public static extern void GlobalMemoryStatus(ref MEMORY_INFO meminfo);
    private ulong avaliableMb;
    float _elpise = 0;

    /// <summary>
    /// Maps CurrentRangeType to the range label stored in PlayU3DData.UserCompanyRange: 0, 1 and 2
    /// each have their own label, and any other value, such as 5 or -1, falls back to the label of
    /// 0.
    /// </summary>
    public static string getCurrentRangeTypeString()
    {
        if (CurrentRangeType == 0)
        {
            return "办公";
        }
        else if (CurrentRangeType == 1)
        {
            return "民用";
        }
        else if (CurrentRangeType == 2)
        {
            return "办公+民用";
        }
        return "办公";
    }


    /// <summary>
    /// True only when CurrentRangeTypes holds exactly two entries; an array of one or three entries
    /// gives false, and a null array would throw on Length.
    /// </summary>
    public static bool IsCanRange
    {
        get { return CurrentRangeTypes.Length == 2; }
    }
    /// <summary>
    /// Has a fixed value of true; no state is read.
    /// </summary>
    public static bool MemberState
    {
        get { return true; }
    }

    /// <summary>
    /// Runs before Start, so pcController and both paths are set before any other component's Start
    /// can use them.
    /// </summary>
    void Awake()
    {
        pcController = this;
        pcTemporaryPath = ZFTools.GetTemporaryTxtPath();
        // AltDirectorySeparatorChar is '/', so the menu path is built with forward slashes on
        // every platform, e.g. <persistentDataPath>/APP/Menu.txt.
        clientMenuPath = Application.persistentDataPath + Path.AltDirectorySeparatorChar + "APP" + Path.AltDirectorySeparatorChar + "Menu.txt";
    }

    void Start()
    {
        // Keeps this controller through every scene load, which the static pcController and the
        // running coroutines depend on.
        DontDestroyOnLoad(this.gameObject);
        // SystemInfo.graphicsMemorySize is in megabytes; the branches below choose a texture
        // mipmap limit and an anti-aliasing sample count from it.
        int r = SystemInfo.graphicsMemorySize;
        // The two halves together match any size above 512 MB. For example, 768 or 4096 gives
        // full-resolution textures and 8x MSAA.
        if (r <= 1024 && r > 512 || r > 1024)
        {
            GraphyMemorize = 0;
            QualitySettings.antiAliasing = 8;//我们引擎的特效主要是后期处理的抗锯齿
        }
        else if (r <= 512 && r > 256)
        {
            // For 257–512 MB, textures drop one mip level (half resolution) and MSAA uses 2
            // samples; e.g. 384 MB lands here.
            GraphyMemorize = 1;
            QualitySettings.antiAliasing = 2;
        }
        else if (r <= 256)
        {
            // For 256 MB or less, including a reported 0, textures drop two mip levels (quarter
            // resolution) and MSAA is off.
            GraphyMemorize = 2;
            QualitySettings.antiAliasing = 0;
        }
        // The mipmap limit follows GraphyMemorize: 0 means full size and each step halves texture
        // width and height.
        QualitySettings.globalTextureMipmapLimit = GraphyMemorize;
        // && binds tighter than ||, so the machine counts as slow when it has at most two cores
        // under 2000 MHz, or when it has 512 MB of graphics memory or less, whatever the CPU.
        if (SystemInfo.processorCount <= 2 && SystemInfo.processorFrequency < 2000
            || r <= 512)
        {
            // 调低Quality
            isSlowComputer = true;
            // Searches the project's quality levels by name; if none is named "Fastest", the
            // current level is kept and only the two overrides below apply.
            string[] qualityNumberList = QualitySettings.names;
            for (int i = 0; i < qualityNumberList.Length; i++)
            {
                if (qualityNumberList[i] == "Fastest")
                {
                    QualitySettings.SetQualityLevel(i);
                    break;
                }
            }
            // Set after the level switch, because SetQualityLevel applies that level's own
            // settings; the result is no MSAA and quarter-size textures on slow machines.
            QualitySettings.antiAliasing = 0;
            QualitySettings.globalTextureMipmapLimit = 2;
        }
    }
    /// <summary>
    /// Starts an empty design: solution id -1 and null solution data, so the design scene gets no
    /// saved layout.
    /// </summary>
    public void BeginNewDesign()
    {
		
        // The JSON is stored in curHouseLayoutJson before CallSwitchScenes(1, false) runs; every
        // path in this file that enters scene 1 keeps this order.
        isDesignBtnClick = true;
        curHouseLayoutJson = JsonConvert.SerializeObject(new PlayU3DData()
        {
            houseLayoutSolutionID = -1,
            houseLayoutSolutionData = null,
            ProviderVersion = 1, //为1时是服务商方案，为0时是客户自主方案
            RoomGUID = null,
            DesignInfoDataJson = null,
            UserCompanyRange = getCurrentRangeTypeString(),
        });
        SceneSwitchEventHandler.CallSwitchScenes(1, false);
    }

    /// <summary>
    /// 主要用在进入AI功能的时候
    /// </summary>
    /// <param name="level"></param>
    /// <param name="loadingstr"></param>
    /// <returns></returns>
    public IEnumerator LevelCoroutine(int level, string loadingstr)
    {
        SceneManager.LoadSceneAsync(level);
        yield return null;
    }
    /// <summary>
    /// 主要用在从方案库进入AI功能的时候
    /// </summary>
    /// <param name="level"></param>
    /// <param name="loadingstr"></param>
    /// <returns></returns>
    public void LevelCoroutineV2(int level, string loadingstr)
    {
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.openLoading(loadingstr);
        }
        SceneManager.LoadSceneAsync(level);
    }

    /// <summary>
    /// 开始开启效果图请求的流程
    /// </summary>
    public void BeginDesignByDesignHouseLayoutInfoData(string jsonStr)
    {
        DesignHouseLayoutInfoData designHouseLayoutInfoData =
            JsonConvert.DeserializeObject<DesignHouseLayoutInfoData>(
                jsonStr);

        isDesignBtnClick = true;

        PlayU3DData playU3DData = new PlayU3DData();
        playU3DData.houseLayoutSolutionID = -1;
        playU3DData.houseLayoutSolutionData = null;
        playU3DData.ProviderVersion = designHouseLayoutInfoData.ProvideVersion;
        playU3DData.RoomGUID = null;
        playU3DData.DesignInfoDataJson = jsonStr;
        // Falls back to effectName when the new PlayU3DData carries no solution name.
        if (string.IsNullOrEmpty(playU3DData.HouseLayoutSolutionName))
        {
            playU3DData.HouseLayoutSolutionName = effectName;
        }
        // The client GUID is attached only when a client is currently selected; otherwise
        // ClientGUID keeps its default.
        ClientsResponseData clientsResponseData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientsResponseData != null)
        {
            playU3DData.ClientGUID = clientsResponseData.GUID;
        }
        playU3DData.UserCompanyRange = getCurrentRangeTypeString();

        curHouseLayoutJson = JsonConvert.SerializeObject(playU3DData);

        // Unlike the other entry paths, this one does not switch scenes itself; it hands the JSON
        // to CUserInterface.userInterface.fnLoadProgectList.
        CUserInterface.userInterface.fnLoadProgectList(curHouseLayoutJson);
        return;
    }

    /// <summary>
    /// Reopens the solution cached at pcTemporaryPath. It reads the file, rebuilds PlayU3DData from
    /// it and either enters scene 1 at once or first fetches product details tagged
    /// "temporaryPath".
    /// </summary>
    public IEnumerator OpenTemporary()
    {
        // Waits one frame before reading, so the request starts after the frame that started the
        // coroutine.
        yield return 0;
        if (pcController != null && !string.IsNullOrEmpty(pcController.pcTemporaryPath))
        {
            pcController.addLogMessage("OpenTemporary path =" + pcController.pcTemporaryPath);
            string temporaryResponseUrl = pcController.pcTemporaryPath;
            WWW tempWWW = new WWW(temporaryResponseUrl);
            yield return tempWWW;
            // Continues only when the request finished without error and returned text; otherwise
            // the loading panel is closed and the WWW error is shown for 2 seconds.
            if (string.IsNullOrEmpty(tempWWW.error) && tempWWW.isDone && !string.IsNullOrEmpty(tempWWW.text))
            {
                string houseLayoutSolutionJsonData = tempWWW.text;
                if (!string.IsNullOrEmpty(houseLayoutSolutionJsonData))
                {
                    try
                    {
                        HouseLayoutSolutionDto returnProgramData =
                            JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(houseLayoutSolutionJsonData);
                        if (returnProgramData != null)
                        {
                            pcController.addLogMessage("OpenTemporary dto =" + returnProgramData.gUID);
                            // setSaveRoomProductIDs also appends the collected ids to
                            // returnProgramData.houseLayoutProIDs, and it runs before the DTO is
                            // serialized, so the serialized solution carries them.
                            List<string> downLoadIds =
                                checkNeedToDownLoadProductIDs(setSaveRoomProductIDs(returnProgramData));

                           
                            PlayU3DData playU3DData = new PlayU3DData();
                            // The cached copy is reopened with SaveStatus 0 no matter what status
                            // it was stored with.
                            returnProgramData.SaveStatus = 0;
                            playU3DData.houseLayoutSolutionID = returnProgramData.id;
                            playU3DData.houseLayoutSolutionData = JsonConvert.SerializeObject(returnProgramData);
                            playU3DData.ProviderVersion = returnProgramData.ProviderVersion;
                            playU3DData.RoomGUID = null;
                            playU3DData.UserCompanyRange = getCurrentRangeTypeString();
                            playU3DData.ClientGUID = returnProgramData.ClientGUID;
                            playU3DData.HouseLayoutSolutionName = returnProgramData.name;
                            curHouseLayoutJson = JsonConvert.SerializeObject(playU3DData);

                            // With nothing left to fetch, the scene is entered directly and no
                            // detail request or loading panel is used.
                            if (downLoadIds.Count == 0)
                            {
                                SceneSwitchEventHandler.CallSwitchScenes(1, false);
                                yield break;
                            }
                            if (LoadingPanel.loadingPanel != null)
                            {
                                LoadingPanel.loadingPanel.openLoading();
                            }
                            // The "temporaryPath" tag makes GetProductDetailsSuccessCallback enter
                            // the scene even when the response reports failure or the database
                            // insert fails.
                            UnityToService.unityToService.GetProductDetailsService(downLoadIds,
                                ZFTools.GetCustomerID(),
                                new UnityToService.RequestSuccessCallback(GetProductDetailsSuccessCallback),
                                new UnityToService.RequestFailCallback(GetProductDetailsFailCallback),
                                "temporaryPath");
                            yield break;
                        }
                        else
                        {
                            // Reached when the text deserializes to null, e.g. the literal "null";
                            // the user is told to open the solution from the list, and the
                            // coroutine ends without a scene switch.
                            if (AlertGlobalTipPanel.Instance != null)
                            {
                                AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                                    MultilingualController.GetLocalizationStringByKey(
                                        "缓存文件读取失败,请从方案列表中打开该方案"), 2.0f);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // Any exception from deserializing or collecting ids ends up here: a tip
                        // for 2 seconds, plus the message written to the log.
                        if (AlertGlobalTipPanel.Instance != null)
                        {
                            AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                                MultilingualController.GetLocalizationStringByKey(
                                    "缓存文件读取失败,请从方案列表中打开该方案"), 2.0f);
                        }
                        pcController.addLogMessage("OpenTemporary error =" + e.Message);
                    }


                }
                else
                {
                    if (AlertGlobalTipPanel.Instance != null)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                            MultilingualController.GetLocalizationStringByKey("缓存文件读取失败,请从方案列表中打开该方案"),
                            2.0f);
                    }
                }
            }
            else
            {
                ZFTools.CloseLoadingPanel();
                if (AlertGlobalTipPanel.Instance != null)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae("www.error:" + tempWWW.error, 2.0f);
                }
            }
        }
    }

    /// <summary>
    /// Gathers every product id a solution uses, from textures, mouldings, doors, windows and
    /// holes. Entries with DeleteStatus 1 are skipped, and duplicates, empty ids and "0" are
    /// ignored. Ids come back in first-seen order. For example, a floor texture "15", a wall
    /// texture "15" and a door "0" give ["15"].
    /// </summary>
    public List<string> setSaveRoomProductIDs(HouseLayoutSolutionDto returnProgramData)
    {
        List<string> productIDs = new List<string>();

        // A null solution yields an empty list and nothing is changed.
        if (returnProgramData == null)
        {
            return productIDs;
        }

        if (returnProgramData.houseLayoutProIDs == null)
        {
            returnProgramData.houseLayoutProIDs = new List<string>();
        }
        // Adds an id to both the returned list and the solution's own houseLayoutProIDs, each
        // without duplicates. Because the lambda captures returnProgramData, the argument is
        // changed as a side effect.
        Action<List<string>, string> action = (List<string> list, string id) =>
        {
            if (!string.IsNullOrEmpty(id) && id != "0")
            {
                if (!list.Contains(id))
                {
                    list.Add(id);
                }
                if (!returnProgramData.houseLayoutProIDs.Contains(id))
                {
                    returnProgramData.houseLayoutProIDs.Add(id);
                }
            }
        };
        // These sub-textures come from the global ShareMethods.currentProgramData, not from the
        // argument, so ids of the program currently loaded are merged in too.
        if (ShareMethods.currentProgramData != null && ShareMethods.currentProgramData.roomProSubTexs != null)
        {
            foreach (RoomProductSubTexture subTexture in ShareMethods.currentProgramData.roomProSubTexs)
            {
                if (subTexture != null && subTexture.DeleteStatus != 1)
                {
                    // A category 22270 sub-texture without a GuiZaoNiTuAnImageURL contributes no
                    // id.
                    if (subTexture.categoryID == 22270 && string.IsNullOrEmpty(subTexture.GuiZaoNiTuAnImageURL))
                    {
                        continue;
                    }
                    action(productIDs, subTexture.productID);
                }
            }
        }
        if (returnProgramData.RoomProductDtoList != null)
        {
            //之后会删除方案里的products,用这个换算ids
            for (int i = 0; i < returnProgramData.RoomProductDtoList.Count; i++)
            {
                RoomProductDto roomProduct = returnProgramData.RoomProductDtoList[i];
                if (roomProduct != null && roomProduct.DeleteStatus != 1)
                {
                    // Each room product adds its own id plus three id fields; missing ones are
                    // filtered by the lambda's empty and "0" check.
                    action(productIDs, roomProduct.productID);
                    action(productIDs, roomProduct.zhuZiDingXianID);
                    action(productIDs, roomProduct.zhuZiTiJiaoXianID);
                    action(productIDs, roomProduct.liangZhuTexProID);
                    if (roomProduct.zhuZiYaoXianList != null && roomProduct.zhuZiYaoXianList.Count > 0)
                    {
                        foreach (YaoXianDto yaoXianDto in roomProduct.zhuZiYaoXianList)
                        {
                            // Here a moulding must have DeleteStatus exactly 0, whereas the other
                            // lists only exclude status 1.
                            if (yaoXianDto != null && yaoXianDto.DeleteStatus == 0)
                            {
                                if (yaoXianDto.YaoXianTex != null)
                                {
                                    action(productIDs, yaoXianDto.YaoXianTex.ProductID);
                                }
                                if (yaoXianDto.WallTex != null)
                                {
                                    action(productIDs, yaoXianDto.WallTex.ProductID);
                                }
                            }
                        }
                    }
                }
            }
        }
        if (returnProgramData.RoomList != null)
        {
            foreach (RoomDto roomDto in returnProgramData.RoomList)
            {
                if (roomDto != null && roomDto.DeleteStatus != 1)
                {
                    // BoDaXianList, FloorTex and CeilingTex are dereferenced without null checks,
                    // so every non-deleted room must have them set or this method throws.
                    foreach (BoDaXianDto boDaXianDto in roomDto.BoDaXianList)
                    {
                        if (boDaXianDto != null && boDaXianDto.DeleteStatus != 1)
                        {
                            if (boDaXianDto.BoDaXianTex != null)
                            {
                                action(productIDs, boDaXianDto.BoDaXianTex.ProductID);
                            }
                            if (boDaXianDto.FloorTex != null)
                            {
                                action(productIDs, boDaXianDto.FloorTex.ProductID);
                            }
                        }
                    }
                    action(productIDs, roomDto.FloorTex.ProductID);
                    action(productIDs, roomDto.CeilingTex.ProductID);
                }
            }
        }
        if (returnProgramData.WallList != null)
        {
            foreach (RoomWallDto roomWallDto in returnProgramData.WallList)
            {
                if (roomWallDto != null && roomWallDto.DeleteStatus != 1)
                {
                    if (roomWallDto.WallMeshATex != null)
                    {
                        action(productIDs, roomWallDto.WallMeshATex.ProductID);
                    }
                    if (roomWallDto.WallMeshBTex != null)
                    {
                        action(productIDs, roomWallDto.WallMeshBTex.ProductID);
                    }

                    action(productIDs, roomWallDto.WallMeshATiJiaoXianID);
                    action(productIDs, roomWallDto.WallMeshADingXianID);
                    action(productIDs, roomWallDto.WallMeshBTiJiaoXianID);
                    action(productIDs, roomWallDto.WallMeshBDingXianID);
                    // YaoXianList is iterated without a null check, so each non-deleted wall needs
                    // a list, even an empty one.
                    foreach (YaoXianDto yaoXianDto in roomWallDto.YaoXianList)
                    {
                        if (yaoXianDto != null && yaoXianDto.DeleteStatus != 1)
                        {
                            if (yaoXianDto.WallTex != null)
                            {
                                action(productIDs, yaoXianDto.WallTex.ProductID);
                            }
                            if (yaoXianDto.YaoXianTex != null)
                            {
                                action(productIDs, yaoXianDto.YaoXianTex.ProductID);
                            }
                        }
                    }
                    if (roomWallDto.WallDoorList != null && roomWallDto.WallDoorList.Count > 0)
                    {
                        foreach (RoomWallDoorDto doorDto in roomWallDto.WallDoorList)
                        {
                            // Items marked isGaiaDefault are skipped, and windows are read through
                            // their doorProductID field like doors.
                            if (doorDto != null && doorDto.DeleteStatus != 1 && !doorDto.isGaiaDefault)
                            {
                                action(productIDs, doorDto.doorProductID);
                            }
                        }
                    }
                    if (roomWallDto.WallWindowList != null && roomWallDto.WallWindowList.Count > 0)
                    {
                        foreach (RoomWallWindowDto windowDto in roomWallDto.WallWindowList)
                        {
                            if (windowDto != null && windowDto.DeleteStatus != 1 && !windowDto.isGaiaDefault)
                            {
                                action(productIDs, windowDto.doorProductID);
                            }
                        }
                    }
                    if (roomWallDto.WallHoleList != null && roomWallDto.WallHoleList.Count > 0)
                    {
                        foreach (RoomWallHoleDto doorDto in roomWallDto.WallHoleList)
                        {
                            if (doorDto != null && doorDto.DeleteStatus != 1 && !doorDto.isGaiaDefault)
                            {
                                action(productIDs, doorDto.doorProductID);
                            }
                        }
                    }
                }
            }
        }
        return productIDs;
    }

    /// <summary>
    /// Marks the switch to scene 1 as started, then downloads and prepares the solution in a
    /// coroutine; every failure path in that coroutine calls ExitSwitchScenes(0) to undo this.
    /// </summary>
    public void OpenExistingDesign(GetHouseLayoutSolutionDetailReponseData reponseData, int houseID, int stateID, bool displayFactoryHard)
    {
        SceneSwitchEventHandler.EnterSwitchScenes(1);
        StartCoroutine(downloadHouseJson(reponseData, houseID, stateID, displayFactoryHard));
        return;
    }

    /// <summary>
    /// Failure reports carry a branch marker: 1 means the solution data could not be processed, 2
    /// means the download failed or the app left scene 0 during it, 3 means there was no response
    /// data or JSON URL. Each one exits the switch, shows a 3-second alert and uploads a diagnosis
    /// with houseID and stateID.
    /// </summary>
    IEnumerator downloadHouseJson(GetHouseLayoutSolutionDetailReponseData reponseData, int houseID, int stateID, bool displayFactoryHard)
    {
        if (reponseData != null && !string.IsNullOrEmpty(reponseData.JsonUrl))
        {
            UnityWebRequest www = UnityWebRequest.Get(reponseData.JsonUrl);
            // Send is the older name of SendWebRequest; yielding it resumes once the download has
            // finished.
            yield return www.Send();
            // Results are used only if the app is still in scene 0 and this component still
            // exists; the Unity == overload makes `this != null` false for a destroyed component.
            if (ZFTools.IsCurrentScene(0) && this != null && ((Component)this).gameObject != null
                && string.IsNullOrEmpty(www.error) && www.isDone)
            {
                try
                {
                    // The text "NaN.0" and "-Infinity.0" is turned into 0 before parsing, because
                    // these tokens are not valid JSON numbers and would make Json.NET throw.
                    HouseLayoutSolutionDto returnProgramData =
                        JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(
                            www.downloadHandler.text
                          .Replace("NaN.0", "0")
                          .Replace("-Infinity.0", "0"));
                      
                    //过滤显示的数量
                    if (displayFactoryHard)
                    {
                        if (returnProgramData.RoomProductDtoList != null && returnProgramData.RoomProductDtoList.Count > 0)
                        {
                            // Walks backwards so that removing an item does not shift the next
                            // unchecked one into an index already passed. Only products whose
                            // category is in facHardDisplayCategoryCIDs are kept.
                            for (int i = returnProgramData.RoomProductDtoList.Count - 1; i >= 0; i--)
                            {
                                RoomProductDto roomProductDto = returnProgramData.RoomProductDtoList[i];
                                if (!PCDatabase.facHardDisplayCategoryCIDs.Contains(roomProductDto.categoryID))
                                {
                                    returnProgramData.RoomProductDtoList.Remove(roomProductDto);
                                }
                            }
                        }
                    }
                    if (displayFactoryHard)
                    {
                        returnProgramData.name = reponseData.FactorySolutionName;
                    }
                    else
                    {
                        returnProgramData.name = reponseData.Name;
                    }
                    // Copies main-photo flag and image URLs onto each solution texture from the
                    // first response image with the same GUID; both download URLs get the full
                    // image URL. A null solutionTextures list is treated as empty.
                    foreach (D3ProductScreenshotRelationshipDto d3ProductScreenshotRelationshipDto in returnProgramData
                        .solutionTextures ?? Enumerable.Empty<D3ProductScreenshotRelationshipDto>())
                    {
                        if (d3ProductScreenshotRelationshipDto != null)
                        {
                            foreach (BuildingImages buildingImages in reponseData.Images)
                            {
                                if (buildingImages != null &&
                                    d3ProductScreenshotRelationshipDto.gUID == buildingImages.GUID)
                                {
                                    d3ProductScreenshotRelationshipDto.isMainPhoto =
                                        buildingImages.IsMainImage;
                                    d3ProductScreenshotRelationshipDto.downLoadAllUrl =
                                        buildingImages.ImageURL;

                                    d3ProductScreenshotRelationshipDto.downLoadUrl =
                                        buildingImages.ImageURL;
                                    d3ProductScreenshotRelationshipDto.SmallImageUrl =
                                        buildingImages.SmallImageURL;
                                    break;
                                }
                            }
                        }
                    }
                    PlayU3DData playU3DData = new PlayU3DData();
                    // Summary status 3 or 6 opens the solution with id -1, the value
                    // BeginNewDesign uses, and SaveStatus 1. Any other status keeps the real id
                    // and uses stateID.
                    if (reponseData.SummaryItem != null && (reponseData.SummaryItem.Status == 3 || reponseData.SummaryItem.Status == 6))
                    {
                        returnProgramData.SaveStatus = 1;
                        playU3DData.houseLayoutSolutionID = -1;
                    }
                    else
                    {
                        returnProgramData.SaveStatus = stateID;
                        playU3DData.houseLayoutSolutionID = returnProgramData.id;
                    }

                    playU3DData.houseLayoutSolutionData = JsonConvert.SerializeObject(returnProgramData);
                    playU3DData.ProviderVersion = returnProgramData.ProviderVersion;
                    playU3DData.RoomGUID = null;
                    playU3DData.ClientGUID = returnProgramData.ClientGUID;
                    playU3DData.HouseLayoutSolutionName = returnProgramData.name;
                    playU3DData.UserCompanyRange = getCurrentRangeTypeString();
                    playU3DData.isDisplayFacHard = displayFactoryHard;
                    ShareMethods.isOpenSolutionLibrary = reponseData.Authority > 0;
                    curHouseLayoutJson = JsonConvert.SerializeObject(playU3DData);
                    List<string> downLoadIds = new List<string>();
                    // Ids come first from the response's numeric product list, with 0 skipped, and
                    // then from houseLayoutProIDs in the JSON; the Contains checks keep each id
                    // once.
                    foreach (BuildingProducts buildingProducts in reponseData.Products)
                    {
                        if (buildingProducts != null && buildingProducts.ProductID != 0)
                        {
                            if (!downLoadIds.Contains(buildingProducts.ProductID.ToString()))
                            {
                                downLoadIds.Add(buildingProducts.ProductID.ToString());
                            }
                        }
                    }

                    foreach (string productId in returnProgramData.houseLayoutProIDs)
                    {
                        if (!string.IsNullOrEmpty(productId) && !downLoadIds.Contains(productId))
                        {
                            downLoadIds.Add(productId);
                        }
                    }
                    // When no products are referenced, the scene is entered at once; otherwise the
                    // success callback enters it after the details are stored.
                    if (downLoadIds.Count == 0)
                    {
                        SceneSwitchEventHandler.CallSwitchScenes(1, false);
                    }
                    else
                    {
                        UnityToService.unityToService.GetProductDetailsService(downLoadIds, ZFTools.GetCustomerID(),
                           new UnityToService.RequestSuccessCallback(GetProductDetailsSuccessCallback),
                           new UnityToService.RequestFailCallback(GetProductDetailsFailCallback), "");
                    }
                }
                catch (Exception e)
                {
                    // The alert shows only the localized text and exception message; the branch
                    // marker, ids and URL are appended afterwards and appear only in the uploaded
                    // diagnosis.
                    SceneSwitchEventHandler.ExitSwitchScenes(0);
                    string showString = MultilingualController.GetLocalizationStringByKey("进入方案失败,请重试!") + " " + e.Message;
                    pcController.showAlertMessage(showString, 3);
                    PCExampleClass pCExampleClass = new PCExampleClass();
                    showString += $" 1 PCController downloadHouseJson houseID :{houseID} stateID : {stateID} ";
                    if (reponseData != null)
                    {
                        showString += "reponseData.JsonUrl: " + reponseData.JsonUrl + " end";
                    }
                    pCExampleClass.UploadAppDiagnosisForError(showString);
                }
            }
            else
            {
                SceneSwitchEventHandler.ExitSwitchScenes(0);
                string showString = MultilingualController.GetLocalizationStringByKey("进入方案失败,请重试!");
                if (!string.IsNullOrEmpty(www.error))
                {
                    showString += " wwwError: " + www.error;
                }
                pcController.showAlertMessage(showString, 3);
                PCExampleClass pCExampleClass = new PCExampleClass();
                showString += $" 2 PCController downloadHouseJson houseID :{houseID} stateID : {stateID} ";
                if (reponseData != null)
                {
                    showString += "reponseData.JsonUrl : " + reponseData.JsonUrl + " end";
                }
                pCExampleClass.UploadAppDiagnosisForError(showString);
            }
        }
        else
        {

            SceneSwitchEventHandler.ExitSwitchScenes(0);
            String showString = MultilingualController.GetLocalizationStringByKey("进入方案失败,请重试!");
            pcController.showAlertMessage(showString, 3);
            PCExampleClass pCExampleClass = new PCExampleClass();
            showString += $" 3 PCController downloadHouseJson houseID :{houseID} stateID : {stateID} ";
            if (reponseData == null)
            {
                showString += $" reponseData == null ";
            }
            if (reponseData != null)
            {
                showString += "reponseData.JsonUrl : " + reponseData.JsonUrl + " end";
            }
            pCExampleClass.UploadAppDiagnosisForError(showString);
            // Yields once so this branch still runs as a coroutine step after the error has been
            // reported.
            yield return 0;

        }
    }

    /// <summary>
    /// Handles the product-details response. Scene 1 is entered when the products are inserted into
    /// PCDatabase, or when the request was tagged "temporaryPath", whatever the outcome. Otherwise
    /// the loading panel closes and a 2.5-second tip asks the user to retry.
    /// </summary>
    public void GetProductDetailsSuccessCallback(String str, string userInfoStr = "")
    {
        GetProductDetailsResponseData getProductDetailsResponseData =
            JsonConvert.DeserializeObject<GetProductDetailsResponseData>(str);
        if (!string.IsNullOrEmpty(getProductDetailsResponseData.ErrorMessage))
        {
            getProductDetailsResponseData.ErrorMessage = "GetProductDetails :" + getProductDetailsResponseData.ErrorMessage;
        }
        bool complete = false;
        if (getProductDetailsResponseData.IsOperationSuccess)
        {
            //写数据
            if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(getProductDetailsResponseData.Result.Products, false))
            {
                complete = true;
            }
            else
            {
                if (userInfoStr == "temporaryPath")
                {
                    complete = true;
                }
                else
                {
                    if (LoadingPanel.loadingPanel != null)
                    {
                        LoadingPanel.loadingPanel.closeLoading();
                    }


                    // AlertGlobalTipPanel.Instance is used without the null check OpenTemporary
                    // applies, so the tip panel must exist when this path runs.
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                        MultilingualController.GetLocalizationStringByKey("方案数据加载失败,请重新尝试"),
                        2.5f);
                }
            }
        }
        else
        {
            if (userInfoStr == "temporaryPath")
            {
                complete = true;
            }
            else
            {
                if (LoadingPanel.loadingPanel != null)
                {
                    LoadingPanel.loadingPanel.closeLoading();
                }

                AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                    MultilingualController.GetLocalizationStringByKey("方案数据加载失败,请重新尝试"),
                    2.5f);
            }
        }

        if (complete)
        {
            SceneSwitchEventHandler.CallSwitchScenes(1, false);
        }
    }

    /// <summary>
    /// On a transport failure only the loading panel is closed; no scene switch happens, not even
    /// for the "temporaryPath" tag, and no message is shown.
    /// </summary>
    public void GetProductDetailsFailCallback(String str, string userInfoStr = "")
    {
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }
}
