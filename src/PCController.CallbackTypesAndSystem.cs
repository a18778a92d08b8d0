/*
 * Declares the callback delegate types through which PCController hands server replies back to its
 * callers, and wraps several service requests in one shared pattern. In that pattern the public
 * method stores the caller's delegate in a single field and asks UnityToService to make the call
 * with a private success handler and a private fail handler. Each handler deserializes the
 * returned JSON string into the response type and forwards it with true or false. Because each
 * request kind keeps only one stored delegate, a second call made before the first reply arrives
 * replaces the callback that both replies reach. The file also holds static session settings, a
 * memory check run from FixedUpdate that lowers texture mip levels, a self-update launcher that
 * ends the process, and a translator that turns server errors into alerts and uploads a diagnosis
 * string.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Ookii.Dialogs;
using Newtonsoft.Json;
using UnityEngine.Networking;
using TestDownload;
using UnityEngine.EventSystems;
using System.Runtime.InteropServices;
using UniRx;

public partial class PCController : MonoBehaviour
{
    /// <summary>
    /// Each delegate takes a success flag first and the deserialized response second; the handlers
    /// in this file pass true from the service's success path and false from its fail path, and
    /// parse the reply as the same type in both cases.
    /// </summary>
    public delegate void perosnalDeleteCustomerCallback(bool isSuccess, DeleteCustomerResponseData resultData);
    public delegate void perosnalCreateCustomerCallback(bool isSuccess, CreateCustomResponseData resultData);
    public delegate void personAddFavoriteCallback(bool isSuceess, defaultData data);
    public delegate void personDelFavoriteCallback(bool isSuceess, DelFavoriteResponeData data);

    public delegate void personMultiDeviceAutoLoginCallback(bool isSuceess, MutilDeviceLoginReponseData data);
    public delegate void persongetRecommedingCallback(bool isSuceess, GetRecommedProductResulstData data);

    public delegate void CreateOrEditCustomerProductCallback(bool isSuccess, defaultData resultData);
    public delegate void DeleteCustomerProductCallback(bool isSuccess, defaultData resultData);
    public delegate void GetGroupCategoriesCallBack(bool isSuccess, GetGroupCategoriesReponseResultData resultData);
    public delegate void IdentifyLayoutDwgToDxfCallBack(bool isSuccess, IdentifyLayoutDwgToDxfReponseData resultData);
    public delegate void PersonCompanyLogosCallBack(bool isSuccess, CompanyMiniLogosReponseResultData resultData);
    public delegate void PersonDeviceLoginAndRegisterCallback(bool isSuceess, MutilDeviceLoginReponseData data);
    public delegate void PersonFavrioutAllGroupsCallBack(bool isSuccess, GetFavoriteGroupsReponseResultData resultData);
    public delegate void PersonFavrioutGroupDetailCallBack(bool isSuccess, FavrioutGroupsDetailReponseData resultData);
    public delegate void PersonFavrioutGroupsCallBack(bool isSuccess, FavoriteGroupsReponseResultData resultData);
    public delegate void PersonFavrioutRoomSolutionCallBack(bool isSuccess, defaultAddData resultData);
    public delegate void PersonGetCustomerUploadImagesCallBack(bool isSuccess, GetCustomerUploadData resultData);
    public delegate void PersonGetSELVELORCommunityCallBack(bool isSuccess, GetCommunityReponseResultData resultData);
    public delegate void PersonGetMaterialCategoriesCallBack(bool isSuccess, MaterialCategoryReponseResultData resultData);
    public delegate void PersonGetProdcutSummaCallBack(bool isSuccess, ProductSummariesReponseData resultData);
    public delegate void PersonGetSolutionCallBack(bool isSuccess, SolutionJsonsReponseResultData resultData);
    public delegate void PersonIdentityType(bool isSuccess, defaultAddData resultData);
    public delegate void PersonIdentityTypeAddress(bool isSuccess, defaultAddData resultData);
    public delegate void PersonIdentityTypeName(bool isSuccess, defaultAddData resultData);
    public delegate void PersonMaterialCallBack(bool isSuccess, MaterialsReponseResultData resultData);
    public delegate void PersonRemoveFavrioutGroupsCallBack(bool isSuccess, RemoveFavoriteReponseResulteData resultData);
    public delegate void PersonScanHouseLayoutDiagramCallBack(bool isSuccess, ScanCoreHouseLayoutDiagramReponseData resultData);
    public delegate void PersonUploadFilesCallBack(bool isSuccess, UploadFilesReponseData resultData);
    public delegate void SaveRoomCallback(bool isSuccess, SaveRoomSolutionResponseData resultData);
    public delegate void deviceAutoLoginCallback(bool isSuceess, DeviceAutoLoginResponseData data);
    public delegate void deviceLogoffCallback(bool isSuceess, DeviceLogoffResponseData data);
    public delegate void getFilterDataCallback(bool isSucess, GetFilterDataResponseData resultData);
    public delegate void personBindLoginCallback(bool isSuceess, BindLicenseReponseReultData data);
    public delegate void personDeleteOrderCallback(bool isSuceess, defaultAddData data);
    public delegate void personDeviceAutoLogin2Callback(bool isSuceess, MutilDeviceLoginReponseData data);
    public delegate void personDeviceLogoff2Callback(bool isSuceess, defaultAddData data);
    public delegate void personDeviceRegisterCallback(bool isSuceess, defaultAddData data);
    public delegate void personDeviceSendVerifyCallback(bool isSuceess, DeviceSendPhoneVerifyCodeReposneData data);
    public delegate void personExportOrderCallback(bool isSuceess, ExportExcelResponsetData data);
    public delegate void personGetAIRoomsCallback(bool isSuceess, GetAIRoomsReponseResultData data);
    public delegate void personGetCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data);
    public delegate void personGetCustomerClientsBack(bool isSuccess, GetCustomerClientsData resultData);
    public delegate void personGetCustomerMiniProductsCallback(bool isSuceess, GetProductDetailsResponseData data);
    public delegate void personGetCustomerOrderTemplatePPTCallback(bool isSuceess, GetCustomerOrderTemplatePPTResultData data);
    public delegate void personGetFeeConfsCallback(bool isSuceess, GetUpgradeFeeConfsReponseResultData data);
    public delegate void personGetHouseAuditingCallback(bool isSuccess, GetHouseLayoutSolutionResponseResultData reslutData);
    public delegate void personGetHouseLayoutSolutionsCallback(bool isSuccess, GetHouseLayoutSolutionResponseResultData reslutData);
    public delegate void personGetLanguageCodeServeiceCallBack(bool isSuceess, GetLanguageCodeResultData data);
    public delegate void personGetProducctDetailsCallback(bool isSuceess, GetProductDetailsResponseData data);
    public delegate void personGetProductParentCallback(bool isSuceess, GetProductParentResponseData data);
    public delegate void personGetQuotationOrderNoteAndBankInfoCallback(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData data);
    public delegate void personGetRegisterCylelixGiftPackCallBack(bool isSuceess, GetRegisterCylelixGiftPackResultData data);
    public delegate void personGetRenderCoinCallback(bool isSuceess, GetRenderCoinReponseData data);
    public delegate void personGetRenderConfigCallback(bool isSuceess, GetRenderConfigReponseData data);
    public delegate void personGetRenderFeesCallback(bool isSuceess, GetRenderFeeReponseResultData data);
    public delegate void personGetURLsForExcelGeneratedCallback(bool isSuceess, GetURLsForExcelGeneratedResponseData data);
    public delegate void personGetValidResolutionForRenderIDCallback(bool isSuceess, GetValidResolutionForRenderIDReponseData data);
    public delegate void personMemberShipQCUrlCallback(bool isSuceess, MemberShipGetQCUrlReponseResultData data);
    public delegate void personRenderStatusCallback(bool isSuceess, GetRenderProejctStatusReponseResultData data);
    public delegate void personRenderWithNewResolutionCallback(bool isSuceess, RenderWithNewResolutionReponseData data);
    public delegate void personSaveQuotationOrderNoteAndBankInfoCallback(bool isSuceess, defaultAddData data);
    public delegate void personSendCodeCallback(bool isSuceess, SendPhoneReponseResultData data);
    public delegate void personSetIsReadRegisterCylelixGiftPackCallBack(bool isSuceess, SetIsReadRegisterCylelixGiftPackResultData data);
    public delegate void personSubmitRenderCallback(bool isSuceess, SubmitRenderReponseResultData data);
    public delegate void personUploadFeedBackCallback(bool isSuceess, UploadFeedBackResponsetData data);
    public delegate void personalGetClientMenuMateDataCallback(bool isSucess, GetClientMeunMateResponseData resultData);
    public delegate void personalLoginCallback(bool isSuccess, PersonalLoginResponseData resultData);
    public delegate void personalRegisterCallback(bool isSuccess, PersonalRegisterResponseData resultData);

    public delegate void PersonRenderHousePanoramaCallBack(bool isSuccess, RenderHousePanoramaReponseData resultData);

    /// <summary>
    /// Only this delegate carries a third argument; its handlers fill it from the userInfoStr the
    /// service hands back, not from the guid given to PersonGenerateKrPanoNavUrl.
    /// </summary>
    public delegate void PersonGenerateKrPanoNavUrlCallback(bool isSuccess, GenerateKrPanoNavUrlResultData resultData,string guid);

    private Dictionary<string, personGetCustomerClientsBack> myPersonGetCustomerClientbacks = new Dictionary<string, personGetCustomerClientsBack>();
    private Dictionary<string, personGetHouseLayoutSolutionsCallback> myPersonGetHouseLayoutSolutionsCallbacks = new Dictionary<string, personGetHouseLayoutSolutionsCallback>();


    /// <summary>
    /// The callback is stored before the request is sent, so the handlers invoke whichever delegate
    /// is current when the reply arrives.
    /// </summary>
    public void personRenderHousePanorama(RenderHousePanoramaRequestData data, PersonRenderHousePanoramaCallBack callBack) {
        myPersonRenderHousePanoramaCallBack = callBack;
        UnityToService.unityToService.RenderHousePanoramaService(data, PersonalRenderHousePanoramaSuccessCallback, PersonalRenderHousePanoramaFailCallback);
    }

    /// <summary>
    /// The body is parsed only when a callback is registered; with none, the reply is dropped
    /// without being read.
    /// </summary>
    private void PersonalRenderHousePanoramaSuccessCallback(string str, string userInfoStr = "") {
        if (myPersonRenderHousePanoramaCallBack != null) {
            RenderHousePanoramaReponseData tempData = JsonConvert.DeserializeObject<RenderHousePanoramaReponseData>(str);
            myPersonRenderHousePanoramaCallBack(true, tempData);
        }
    }

    /// <summary>
    /// The fail path parses the body as the same response type as the success path, so the caller
    /// receives false together with whatever fields the error body fills.
    /// </summary>
    private void PersonalRenderHousePanoramaFailCallback(string str, string userInfoStr = "") {
        if (myPersonRenderHousePanoramaCallBack != null) {
            RenderHousePanoramaReponseData tempData = JsonConvert.DeserializeObject<RenderHousePanoramaReponseData>(str);
            myPersonRenderHousePanoramaCallBack(false, tempData);
        }
    }

    public void PersonGenerateKrPanoNavUrl(GenerateKrPanoNavUrlRequestData data,string guid, PersonGenerateKrPanoNavUrlCallback callBack) {
        myPersonGenerateKrPanoNavUrlCallback = callBack;
        // The guid goes to the service along with the request data; the reply handlers below read
        // userInfoStr instead.
        UnityToService.unityToService.GenerateKrPanoNavUrlService(data,guid, PersonGenerateKrPanoNavUrlSuccessCallback, PersonGenerateKrPanoNavUrlFailCallback);
    }

    private void PersonGenerateKrPanoNavUrlSuccessCallback(string str, string userInfoStr = "")
    {
        if (myPersonGenerateKrPanoNavUrlCallback != null) {
            GenerateKrPanoNavUrlResultData tempData = JsonConvert.DeserializeObject<GenerateKrPanoNavUrlResultData>(str);
            // userInfoStr is forwarded as the delegate's guid argument, and it defaults to an
            // empty string when the service supplies none.
            myPersonGenerateKrPanoNavUrlCallback(true, tempData, userInfoStr);
        }
    }

    private void PersonGenerateKrPanoNavUrlFailCallback(string str, string userInfoStr = "")
    {
        if (myPersonGenerateKrPanoNavUrlCallback != null) {
            GenerateKrPanoNavUrlResultData tempData = JsonConvert.DeserializeObject<GenerateKrPanoNavUrlResultData>(str);
            myPersonGenerateKrPanoNavUrlCallback(false, tempData, userInfoStr);
        }
    }

    #region 加载StreamingAssets 中的文件夹
    /// <summary>
    /// 加载StreamingAssets 中的文件夹
    /// </summary>
    /// <param name="path"></param>
    /// <returns></returns>
    public string ReturnStreamingAssetsPath(string path)
    {
        // Only the file name of the input is kept; the directory is rebuilt from
        // Application.streamingAssetsPath for the editor and desktop player platforms, so any
        // folders in the given path are discarded.
        string fileName = Path.GetFileName(path);
        if (Application.platform == RuntimePlatform.OSXEditor)
        {
            path = Application.streamingAssetsPath + "/";
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            // In the Windows editor both the added separator and every forward slash in the
            // streaming path become backslashes, while the Windows player keeps forward slashes.
            path = Application.streamingAssetsPath + "\\";
            path = path.Replace("/", "\\");
        }
        else if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            path = Application.streamingAssetsPath + "/";
        }

        if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            path = path + fileName;
        }
        else
        {
            path = "file://" + path + fileName;
        }

        return path;
    }
    #endregion

    public void runCMD(string localURL)
    {
        // The updater is expected beside the data folder: everything after the last slash of
        // Application.dataPath is cut. For example "C:/App/Game_Data" becomes
        // "C:/App/RawDownload.exe".
        string downloadExePath = Application.dataPath;
        int lastSlashIndex = downloadExePath.LastIndexOf("/");
        downloadExePath = downloadExePath.Remove(lastSlashIndex + 1) + "RawDownload.exe";
        string extension = Path.GetExtension(localURL);
        string currentProcessPath = null;
        // If the path of the running executable cannot be read, a tip is shown and the method
        // returns without launching the updater or ending the process.
        try
        {
            currentProcessPath = System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        }
        catch (Exception)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("获取新版本出错,请前往官网下载"), 1f);
            return;
        }
        // For any extension containing "rar", the running executable's file name is appended after
        // a space as an extra argument to the updater.
        if (extension.Contains("rar"))
        {
            localURL = localURL + " " + Path.GetFileName(currentProcessPath);
        }
        Shell32Data.RunDownLoadExe(downloadExePath, localURL);
        // The process is killed right after the updater starts, so nothing after this call runs,
        // and unsaved state in this process is lost.
        System.Diagnostics.Process.GetCurrentProcess().Kill();
    }

    #region 获取系统参数
    /// <summary>
    /// The struct is passed by reference to GlobalMemoryStatus, which writes its fields in
    /// declaration order, so the order and field types must stay as they are.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct MEMORY_INFO
    {
        public uint dwLength;               // Current structure size
        public uint dwMemoryLoad;           // Percentage of memory in use
        public ulong dwTotalPhys;            // Physical memory size
        public ulong dwAvailPhys;            // Free physical memory size
        public ulong dwTotalPageFile;        // Size of paging file
        public ulong dwAvailPageFile;        // Free memory in paging file
        public ulong dwTotalVirtual;         // Virtual address space size
        public ulong dwAvailVirtual;         // Free virtual address space size
    }
    [HideInInspector]
    public static string curHouseLayoutJson = null;

    /// <summary>
    /// These statics live for the whole process and are shared across scene loads. A value set in
    /// one scene stays visible in the next until code resets it, and HideInInspector only keeps the
    /// public ones out of the Inspector.
    /// </summary>
    [HideInInspector]
    public static bool ActivityState = false;
    [HideInInspector]
    public static int CurrentRangeType = -1;
    /// <summary>
    /// 打印时显示Smarthome logo，由官网配置
    /// </summary>
    [HideInInspector]
    public static bool DisplayLogoOnBrochure = false;
    /// <summary>
    /// 资料与自存文件显示Smarthome logo，由官网配置
    /// </summary>
    [HideInInspector]
    public static bool DisplayLogoOnDesign = false;
    /// <summary>
    /// 报价单显示Smarthome logo，由官网配置
    /// </summary>
    [HideInInspector]
    public static bool DisplayLogoOnQuotation = false;
    /// <summary>
    /// 配置不显示产品的价格
    /// </summary>
    [HideInInspector]
    public static bool dontDisplayProductPrice = false;

    /// <summary>
    /// The array starts empty rather than null, so code can loop over it before any range types are
    /// assigned.
    /// </summary>
    public static int[] CurrentRangeTypes = new int[] { };
    /// <summary>
    /// alertMessageCallback resets this to 0 when the user confirms leaving the design.
    /// </summary>
    [HideInInspector]
    public static int saveStatus = 0;
    [HideInInspector]
    public static bool IsMember = true;
    [HideInInspector]
    public static bool isDesignBtnClick = false;
    [HideInInspector]
    public static bool isNewBuildBtnClick = false;
    [HideInInspector]
    public static bool IsSwitchCode = false;
    /// <summary>
    /// alertMessageCallback sets this to true only when the user confirms leaving the design.
    /// </summary>
    [HideInInspector]
    public static bool backExitDesign = false;
    /// <summary>
    /// The three-argument Color constructor sets alpha to 1; the channels are 92, 163 and 78 out of
    /// 255, about (0.361, 0.639, 0.306).
    /// </summary>
    [HideInInspector]
    public static Color textGreenColor = new Color(92.0f / 255.0f, 163 / 255.0f, 78.0f / 255.0f);

    /// <summary>
    /// 用户选择默认访问第二栏菜单的路径。如果未选择，那么为空。
    /// </summary>
    public static string clientMenuPath = string.Empty;

    /// <summary>
    /// GetMemoryStatus uses this as a floor for the texture mipmap limit; -1 or 0 adds no floor
    /// beyond the memory rules.
    /// </summary>
    public static int GraphyMemorize = -1;

    public static string effectName = string.Empty;


    /// <summary>
    /// 用户设置的点击单品是单选还是多选，默认是单选，true时单选
    /// </summary>
    public static bool isOpenSingleItem = true;


    #region 获取内存
    /// <summary>
    /// Texture quality is chosen from video memory first and free RAM second; GlobalMemoryStatus
    /// runs outside the try, so its failures are not passed through the catch.
    /// </summary>
    private void GetMemoryStatus()
    {
        MEMORY_INFO mi;
        mi = new MEMORY_INFO();
        GlobalMemoryStatus(ref mi);
        try
        {
            // Free physical memory is converted to whole megabytes by integer division, so
            // 3,221,225,472 bytes gives 3072.
            avaliableMb = (mi.dwAvailPhys / 1024 / 1024);

            //显存>512M 不降低贴图质量
            if (SystemInfo.graphicsMemorySize <= 512)
            {
                QualitySettings.globalTextureMipmapLimit = 2;
            }
            else if (avaliableMb > 2000)
            {
                QualitySettings.globalTextureMipmapLimit = GraphyMemorize <= 0 ? 0 : GraphyMemorize;
            }
            else if (avaliableMb < 800)
            {
                QualitySettings.globalTextureMipmapLimit = GraphyMemorize <= 2 ? 2 : GraphyMemorize;
            }
        }
        catch
        {
            // The catch only rethrows, so exceptions reach the caller unchanged.
            throw;
        }
    }

    /// <summary>
    /// Inside FixedUpdate Time.deltaTime returns the fixed step, so the check runs about every 10
    /// seconds of game time, about 500 steps at a 0.02 step.
    /// </summary>
    private void FixedUpdate()
    {
        // When isSlowComputer is true the timer does not advance and no memory check happens.
        if (!isSlowComputer)
        {
            _elpise += Time.deltaTime;
            if (_elpise > 10)
            {
                // The timer is reset to 0 rather than reduced by 10, so any overshoot past 10
                // seconds is discarded.
                _elpise = 0;
                GetMemoryStatus();
            }
        }
    }


    #endregion
    #endregion


    /// <summary>
    /// Used as the result handler of the error dialogs in toServerErrorAlert; false does nothing.
    /// True clears the save state, stops the auto-save timing and marks the exit before the current
    /// program data is cleared with "QuitUnity".
    /// </summary>
    void alertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            saveStatus = 0;
            AutoSave.beginAutoSaveTime = false;
            backExitDesign = true;
            CUserInterface.userInterface.fnClearCurrentProgramData("QuitUnity");
        }
    }

    public delegate void callAPIGetIsLogEnabledCallback();
    /// <summary>
    /// The loading panel opens here and both reply handlers close it, so the caller's callback runs
    /// after the panel closes whatever the outcome.
    /// </summary>
    public void callAPIGetIsLogEnabled(callAPIGetIsLogEnabledCallback callBack) {
        LoadingPanel.loadingPanel.openLoading(MultilingualController.GetLocalizationStringByKey("获取账号配置,请稍候"));
        mycallAPIGetIsLogEnabledCallback = callBack;
        UnityToService.unityToService.GetIsLogEnabled(callAPISendLogSuccessCallback, callAPISendLogFailCallback);
    }

    private void callAPISendLogSuccessCallback(string callBackStr,string userInfoStr = "")
    {
        // UnityToService.callAPISendLog changes only for a non-empty body whose IsOperationSuccess
        // is true; otherwise it keeps its previous value.
        if (!string.IsNullOrEmpty(callBackStr)) {
            IsLogEnabledResultData data = JsonConvert.DeserializeObject<IsLogEnabledResultData>(callBackStr);
            if (data.IsOperationSuccess) {
                UnityToService.callAPISendLog = data.Result;
            }
        }
        LoadingPanel.loadingPanel.closeLoading();
        if (mycallAPIGetIsLogEnabledCallback != null)
        {
            mycallAPIGetIsLogEnabledCallback();
        }
    }

    /// <summary>
    /// The fail path still invokes the caller's callback, with no arguments, so the caller cannot
    /// tell failure from success by the call alone.
    /// </summary>
    private void callAPISendLogFailCallback(string callBackStr,string userInfoStr = "")
    {
        LoadingPanel.loadingPanel.closeLoading();
        if (mycallAPIGetIsLogEnabledCallback != null)
        {
            mycallAPIGetIsLogEnabledCallback();
        }
    }


    #region 获取产品销售价

    public delegate void getProductSalePriceDetailsCallback(bool isSuccess, GetProductSalePriceDetailsResponseData resultData);
    public void GetProductSalePriceDetails(List<int> proIDs, getProductSalePriceDetailsCallback callBack) {
        // The id list is assigned by reference, so changes to the caller's list before the request
        // is serialized would reach the request.
        GetProductSalePriceDetailsRequestData request = new GetProductSalePriceDetailsRequestData();
        request.ProductPriceIDs = proIDs;
        mygetProductSalePriceDetailsCallback = callBack;
        UnityToService.unityToService.GetProductSalePriceDetailsToService(request, GetProductSalePriceDetailsSuccessCallback, GetProductSalePriceDetailsFailCallback);
    }

    private void GetProductSalePriceDetailsSuccessCallback(string callBackStr, string userInfoStr = "") {
        if (mygetProductSalePriceDetailsCallback != null) {
            GetProductSalePriceDetailsResponseData returnData = JsonConvert.DeserializeObject<GetProductSalePriceDetailsResponseData>(callBackStr);
            mygetProductSalePriceDetailsCallback(true, returnData);
        }
    }

    private void GetProductSalePriceDetailsFailCallback(string callBackStr, string userInfoStr = "") {
        if (mygetProductSalePriceDetailsCallback != null) {
            GetProductSalePriceDetailsResponseData returnData = JsonConvert.DeserializeObject<GetProductSalePriceDetailsResponseData>(callBackStr);
            mygetProductSalePriceDetailsCallback(false, returnData);
        }
    }


    #endregion

    #region 上传图片
    /// <summary>
    /// 用于方案提交失败的临时保存。
    /// key值为保存时的索引，保存本地时的文件id。value为方案的Json字符串
    /// </summary>
    [HideInInspector]
    public Dictionary<string, string> tempSaveHouseJsonDic = new Dictionary<string, string>();
    /// <summary>
    /// Removing a Texture2D from these dictionaries does not free its native memory; that takes
    /// Destroy or an unload of unused assets.
    /// </summary>
    public Dictionary<string, Texture2D> tempUploadImageDic = new Dictionary<string, Texture2D>();



    #endregion

    #region xypan图片库的缩略图与裁剪图
    public Dictionary<string, Texture2D> pcPictureLibaryCutImageDic = new Dictionary<string, Texture2D>();
    #endregion

    /// <summary>
    /// Keeps raw file bytes in memory per string key until an entry is removed.
    /// </summary>
    public Dictionary<string, byte[]> tempDWGFileDic = new Dictionary<string, byte[]>();

    #region AppDiagnosis
    public delegate void uploadAppDiagnosisCallback(bool isSuccess, defaultData resultData);

    /// <summary>
    /// The zip path is passed to the service alongside the request data; reply handling follows the
    /// same single-field pattern as the other requests.
    /// </summary>
    public void uploadAppDiagnosis(UploadAppDiagnosisRequest data, string zipFilePath, uploadAppDiagnosisCallback callBack) {
        myUploadAppDiagnosisCallback = callBack;
        UnityToService.unityToService.uploadAppDiagnosisToService(data, zipFilePath, uploadAppDiagnosisSuccessCallback, uploadAppDiagnosisFailCallback);
    }

    private void uploadAppDiagnosisSuccessCallback(string callBackStr, string userInfoStr = "") {
        if (myUploadAppDiagnosisCallback != null) {
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(callBackStr);
            myUploadAppDiagnosisCallback(true, resultData);
        }
    }

    private void uploadAppDiagnosisFailCallback(string callBackStr, string userInfoStr = "") {
        if (myUploadAppDiagnosisCallback != null) {
            defaultData resultData = JsonConvert.DeserializeObject<defaultData>(callBackStr);
            myUploadAppDiagnosisCallback(false, resultData);
        }
    }


    #endregion


    #region 截取服务器错误信息
    /// <summary>
    /// 截取服务器错误信息
    /// </summary>
    /// <param name="data"></param>
    public string toServerErrorAlert(defaultData data,string apiName,bool showQuitApp = false) {
        // Checks run in order and the first match wins. Three message patterns produce "save
        // failed" alerts prefixed E01, E02 or E03 whatever showQuitApp is. With showQuitApp, an
        // exit dialog is shown with code A5100, C5601, C5603 or C5600. Otherwise the raw message
        // is shown. The return value is the code or the message.
        string reStr = "";
        string errorStr = "";
        try {
            errorStr = data.ErrorMessage;
            if (!string.IsNullOrEmpty(data.ErrorMessage) && data.ErrorMessage.Contains("前方拥挤")) {
                reStr = data.ErrorMessage;
                showAlertMessage(MultilingualController.GetLocalizationStringByKey("保存失败") + "!E01:" + data.ErrorMessage,3);
            } else if (!string.IsNullOrEmpty(data.ErrorMessage)&&(data.ErrorMessage.Contains("与另一个进程被死锁在")|| data.ErrorMessage.Contains("已经被其他用户更改了"))) {
                reStr = data.ErrorMessage;
                showAlertMessage(MultilingualController.GetLocalizationStringByKey("保存失败") + "!E02:" + data.ErrorMessage, 3);
            } else if (!string.IsNullOrEmpty(data.ErrorMessage) && (data.ErrorMessage.Contains("B5002") || data.ErrorMessage.Contains("B5003"))) {
                reStr = data.ErrorMessage;
                showAlertMessage(MultilingualController.GetLocalizationStringByKey("保存失败") + "!E03:" + data.ErrorMessage, 3);
            }else if (showQuitApp) {
                //服务器报错弹出框1
                if (!string.IsNullOrEmpty(data.ErrorMessage) && data.ErrorMessage.Contains("LocalCatchError : ")) {
                    reStr = "A5100";
                    GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("A5001ErrorTip")  , MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("退出方案"), null, alertMessageCallback);
                } else {

                    // apiName is tested before the 404 text, so a 404 from GetFilterData still
                    // yields C5601.
                    if (apiName == "GetFilterData")
                    {
                        reStr = "C5601";
                    }
                    else if (!string.IsNullOrEmpty(data.ErrorMessage) && data.ErrorMessage.Contains("响应状态代码不指示成功: 404 (Not Found)。"))
                    {
                        reStr = "C5603";
                    }
                    else
                    {
                        reStr = "C5600";
                    }
                    // Only C5603 uses the second follow-up tip; C5600 and C5601 share the third.
                    if (reStr == "C5603")
                    {
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("C560xErrorTip1") + "[" + "" + reStr + "" + "]" + "\r\n" + MultilingualController.GetLocalizationStringByKey("C560xErrorTip2"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("退出方案"), null, alertMessageCallback);
                    }
                    else
                    {
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("C560xErrorTip1") + "[" + "" + reStr + "" + "]" + "\r\n" + MultilingualController.GetLocalizationStringByKey("C560xErrorTip3"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("退出方案"), null, alertMessageCallback);
                    }
                }
            } else {
                reStr = data.ErrorMessage;
                showAlertMessage(data.ErrorMessage, 3);
            }
        } catch (Exception ex) {
            reStr = "ex = " + ex;
        }
        // The diagnosis upload happens on every path, including after an exception, and joins the
        // returned code with the original server message.
        string tempErrorStr = reStr;
        PCExampleClass PCTS = new PCExampleClass();
        tempErrorStr = tempErrorStr + "牛角尖类问题 errorStr: " + errorStr;
        PCTS.UploadAppDiagnosisForError(tempErrorStr);
        return reStr;
    }
    #endregion

    #region 添加蓝屏日志信息
    /// <summary>
    /// Empty strings are ignored. The xypan scene takes priority over Main. If neither scene is
    /// current or its holder object is null, the message is dropped.
    /// </summary>
    public void addLogMessage(string logStr) {
        if (!string.IsNullOrEmpty(logStr) && ShareMethods.shareMethods != null && ZFTools.IsCurrentScene((int)SceneType.xypan)) {
            ShareMethods.shareMethods.AddLogStrMessage(logStr, true);
        } else if (!string.IsNullOrEmpty(logStr) && PCExampleClass.current != null && ZFTools.IsCurrentScene((int)SceneType.Main)) {
            // In the Main scene each message is appended to pcLogStr on a new line introduced by a
            // space and CRLF.
            PCExampleClass.current.pcLogStr += " \r\n" + logStr;
        }
    }
    #endregion
}
