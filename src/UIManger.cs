/*
 * Keeps one manager that registers every UIView under its object by concrete type, hands those
 * views out through OpenPanel, and drives startup: device-ID refresh, frame-rate cap, network
 * check, version check and automatic login. The login callback stores the returned customer data
 * and chains two more requests. The callAPIGetIsLogEnabled callback reads that stored data back,
 * fetches category, menu and logo data, and opens the home or identity panel. Most callbacks
 * persist results through ZFTools or PCDatabase instead of returning them. Scene events reset
 * state when the personal scene loads after leaving design, and a leftover temporary design file
 * triggers an offer to restore it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using Aspose.Slides;
using Aspose.Slides.Export;
using Dilitech.CommonModel.DTO;
using DilitechUnityShare;
using Draritix.AIService;
using DG.Tweening;
using DilitechUnityShare.Extensions;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.EventSystems;
using UnityEngine.Experimental.Rendering;
using UnityEngine.Networking;
using UnityEngine.Rendering.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManger : MonoBehaviour
{
    /// <summary>
    /// Maps each view's runtime type to its one instance. Dictionary.Add in Awake throws on a
    /// repeated key, so each UIView subclass may appear only once under the manager.
    /// </summary>
    Dictionary<Type, UIView> dict = new Dictionary<Type, UIView>();
    /// <summary>
    /// Holds all UIView components under this object, inactive ones included, in hierarchy order;
    /// CloseAll walks this array.
    /// </summary>
    private UIView[] uIViews;

    private static UIManger _instance;
    /// <summary>
    /// When true, Start closes every view and begins automatic login; OnSceneLoaded sets it to
    /// false on return from design.
    /// </summary>
    public bool isFirstOpen=true;
    public static UIManger Instance
    {
        get => _instance;
    }

    void Awake()
    {
        // A second manager destroys its own object and stops here, so the first Awake keeps the
        // static reference.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        _instance = this;
        // Passing true includes inactive children, so panels that are hidden at load are still
        // registered and initialized.
        uIViews = transform.GetComponentsInChildren<UIView>(true);

        for (int i = 0; i < uIViews.Length; i++)
        {
            dict.Add(uIViews[i].GetType(), uIViews[i]);
            // Each view's Init runs once, from this Awake, so the button listeners it wires up
            // exist before any panel is opened.
            uIViews[i].Init();
        }
        
        //如果第一次安装运行程序或者设备唯一号发生改变
        if (string.IsNullOrEmpty(ZFTools.GetDeviceID()) || ZFTools.GetDeviceID() != ZFTools.GetMyDeviceUniqueIdentifier())
        {
            ZFTools.SetDeviceID();
        }

        // Sets up DOTween with recycling off and safe mode on, logging only errors.
        DOTween.Init(false, true, LogBehaviour.ErrorsOnly);
        // Both handlers are removed in OnSceneUnLoaded, so they stay attached only until the first
        // scene unload.
        SceneManager.sceneLoaded += OnSceneLoaded;
        SceneManager.sceneUnloaded += OnSceneUnLoaded;
    }
    
    /// <summary>
    /// Handles the version check started in Start. A found version opens UpdatePanel with a prompt;
    /// a check with no new version clears old installers through DesUpdate; a successful call whose
    /// operation failed shows nothing.
    /// </summary>
    public void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so this
        // stops once the manager is gone, or when its object is missing while scene 0 is current.
        if (this == null || (gameObject == null && ZFTools.IsCurrentScene(0))) return;


        if (isSuceess)
        {
            //接口通讯成功
            if (data.IsOperationSuccess)
            {
                //接口相应情况成功
                if (data.Result.HasFound)
                {
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    // For version 2.1 the text is the localized new-version label, "(2.1) ", the
                    // localized update question, a blank line, the localized update-content label
                    // with a colon, and then the introduction.
                    var str = MultilingualController.GetLocalizationStringByKey("有新版本") + "(" + data.Result.LatestAppVersionInfo.Version +
                              ") ";
                    str += MultilingualController.GetLocalizationStringByKey("是否更新？");
                    str += "\n\n ";
                    str += MultilingualController.GetLocalizationStringByKey("更新内容") + ":\n";
                    str += data.Result.LatestAppVersionInfo.Introduction;

                    Instance.OpenPanel<UpdatePanel>().OpenCheckVersion(str, newVersionDownloadURL, data.Result.LatestAppVersionInfo.IsFocedUpgrade);
                }
                else
                {
                    DesUpdate();
                }
            }
        }
        else
        {
            // On transport failure the response's ErrorMessage is shown for 2.5 seconds, so data
            // must still be non-null here.
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// Deletes .exe files in UpdatePanel's download folder whose name contains the fixed setup
    /// prefix. The extension test is case-sensitive, so ".EXE" is kept. Any exception, including
    /// one from an unregistered UpdatePanel or a locked file, is caught and ignored.
    /// </summary>
    static void DesUpdate()
    {
        //解决过渡更新重复安装被拒绝问题;
        try
        {
            //删除更新版本文件
            string path = Instance.OpenPanel<UpdatePanel>().GetDownloadsPath();
            if (!string.IsNullOrEmpty(path))
            {
                string[] files = Directory.GetFiles(path);

                foreach (var file in files)
                {
                    if (Path.GetExtension(file) == ".exe" && Path.GetFileName(file).Contains("CyleLix_Setup"))
                    {
                        File.Delete(file);
                    }
                }
            }
        }
        catch (Exception e)
        {
        }
    }


    /// <summary>
    /// Runs checkTemporary after two WaitForEndOfFrame yields, which is the end of the second frame
    /// after the coroutine starts.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        checkTemporary();
    }

    private void Start()
    {
        ZFTools.GetAllDrive();
        // Devices reporting under 512 MB of graphics memory are capped at 60 fps; others keep the
        // existing FrapsLimit.
        if (SystemInfo.graphicsMemorySize < 512)
        {
            ZFTools.FrapsLimit = 60;
        }

        Application.targetFrameRate = ZFTools.FrapsLimit;

        // Offline, it alerts, uploads a diagnostic and returns before the version check and login.
        // Online with a stored customer ID of 0, the sign-in panel opens first.
        if (!ZFTools.IsConnectInternet())
        {
            string netError = MultilingualController.GetLocalizationStringByKey("当前没有连接网络，请联网后重新打开程序");
            PCController.pcController.showAlertMessage(netError, 3f);

            PCExampleClass upLoadHelper = new PCExampleClass();
            upLoadHelper.UploadAppDiagnosisForError("UIManager - Start Error: " + netError);
            return;
        }
        else
        {
            if (ZFTools.GetCustomerID() == 0)
            {
                this.OpenPanel<SignInPanel>().Open();
            }
        }

        PCController.pcController.checkVersion(myCheckVersionCallback);
        

        if (AlertGlobalTipPanel.Instance != null && AlertGlobalTipPanel.Instance.gameObject.activeSelf)
        {
            AlertGlobalTipPanel.Instance.Close();
        }

        // On a first open every view closes, the stored single-item client JSON is cleared, and a
        // loading panel stays up until myNewDeviceAutoLoginCallback closes it.
        if (isFirstOpen)
        {
            //当每次启动程序时
            CloseAll();
            ZFTools.SetSingleItemClientJsonStr("");
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在登录，请稍候...."));
            PCController.pcController.personNewDeviceAutoLogin(myNewDeviceAutoLoginCallback);
        }
    }

    void myCallAPIGetIsLogEnabledCallback()
    {
        // Reads back the JSON that myNewDeviceAutoLoginCallback saved, so this must run after that
        // save; the four data requests then use this login's ID.
        MutilDeviceLoginReponseResultData data = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(data.ID, 0, "", CategorySuccessCallBack);
        
        PCController.pcController.GetClientMenuData();
        PCController.pcController.personCompanyLogos(GetLogosCallBack);
        
        ZFTools.SetCutomerIdentity(data.IdentityType);

        if (ZFTools.IsCurrentScene(0))
        {
            this.OpenPanel<PersonHomePanel>().ReceivePersonInfo(data);
            
            // A null IdentityType opens the identity panel with state 4; otherwise the home panel
            // opens.
            if (data.IdentityType == null)
            {
                //没有选择身份行为 - 登录事件 - 打开身份选择界面
                this.OpenPanel<CustomerIdentityPanel>().Open();
                this.OpenPanel<CustomerIdentityPanel>().SetLogingState(4) ;
                openCylelixGiftPack(!data.IsReadRegisterCylelixGiftPack, data.RegisterfromSource, 0);
            }
            else
            {
                openCylelixGiftPack(!data.IsReadRegisterCylelixGiftPack, data.RegisterfromSource, 2);
                //正常请求
                this.OpenPanel<PersonHomePanel>().Open();
            }
        }

        // Called in every scene, but checkTemporary acts only in scene 0.
        checkTemporary();
    }

    public void myNewDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data)
    {
        // Closes the loading panel opened in Start; the outcome is then read from
        // data.IsOperationSuccess.
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            ZFTools.SetCusotmerID(data.Result.ID);
            // The serialized result must be saved before callAPIGetIsLogEnabled, whose callback
            // deserializes it.
            ZFTools.SetLoginD3UserDataJsonStr(JsonConvert.SerializeObject(data.Result));
            ZFTools.IsProductModerTester = data.Result.IsProductModelQCTester;
            PCController.SetCurrentRangeType(data.Result);
            
            PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
            PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(),CustomerInfoCallBack);
        }
        else
        {
            // If a customer ID is still stored, the server message is passed on so it is shown and
            // reported; with ID 0 the sign-in panel opens without a message.
            if (ZFTools.GetCustomerID() != 0)
            {
                logoffDisplayPanel(data.ErrorMessage);
            }
            else
            {
                logoffDisplayPanel(null);
            }
        }
    }

    private void Callback(bool state, GetClientMeunMateResponseData data)
    {
        if (data.IsOperationSuccess)
        {
            // Saves the whole response, not only its result, as left-menu JSON.
            ZFTools.SaveLeftMenuTxt(JsonConvert.SerializeObject(data));
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// Stores the whole response as JSON only when the operation succeeded and Result is non-null;
    /// anything else is ignored.
    /// </summary>
    private void CustomerInfoCallBack(bool state,GetCustomerInfoReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result != null)
            {
                ZFTools.SetCustomerInfoDataJsonStr(JsonConvert.SerializeObject(data));
            }
        }
    }

    /// <summary>
    /// Sends the same four requests as the callAPIGetIsLogEnabled callback, but keyed by the stored
    /// customer ID instead of the login data.
    /// </summary>
    public void LoginSucessGetCommonData()
    {
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, "", CategorySuccessCallBack);
        PCController.pcController.GetClientMenuData();
        PCController.pcController.personCompanyLogos(GetLogosCallBack);
    }

    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // An empty category list leaves the local database untouched.
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
    }

    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data != null)
        {
            if (data.ActionResult != null)
            {
                // Only the exact, case-sensitive string "Success" stores the properties; every
                // other outcome is dropped silently.
                if (data.ActionResult.Result == "Success")
                {
                    PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
                }
            }
        }
    }

    public void GetLogosCallBack(bool state, CompanyMiniLogosReponseResultData data)
    {
        if (this == null || gameObject == null) return;

        // The else branch also runs for a successful response outside scene 0 or with a null
        // Result, and then shows its ErrorMessage. Otherwise one download coroutine starts per
        // logo that ZFTools.CheckLogo returns.
        if (state && data.IsOperationSuccess && ZFTools.IsCurrentScene(0) && data.Result != null)
        {
            List<MiniLogosData> result = ZFTools.CheckLogo(data.Result);

            foreach (MiniLogosData str in result)
            {
                StartCoroutine(DownloadLogoData(str.CompanyID, str.LogoUrl));
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// For id 7 and a URL ending in "a.png", ZFTools.PathWay receives 7, "a.png" and the bytes, and
    /// GetCompanyLogoSuccess drops by one. A failed download leaves the counter unchanged.
    /// </summary>
    static IEnumerator DownloadLogoData(int id, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                string u = Path.GetFileName(url);
                ZFTools.PathWay(id, u, www.bytes);

                ZFTools.GetCompanyLogoSuccess--;
            }
        }
    }
     /// <summary>
     /// Follows the same flow, but the saved name is the id, an underscore and
     /// ZFTools.GetFileNameFromUrl's result, so id 7 gives "7_" plus that name; null bytes are
     /// skipped.
     /// </summary>
     static IEnumerator DownloadLogoDataForWebGL(int id, string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone)
        {
            if (string.IsNullOrEmpty(www.error))
            {
                if (www.bytes != null)
                {
                    string fileName = id + "_" + ZFTools.GetFileNameFromUrl(url);
                    ZFTools.SaveWebGLlogos(www.bytes, fileName);
                    ZFTools.GetCompanyLogoSuccess--;
                }
            }
        }
    }


    /// <summary>
    /// Clears the stored customer ID, selected client, login JSON and login GUID, then shows
    /// sign-in.
    /// </summary>
    public void logoffDisplayPanel(string message)
    {
        ZFTools.SetCusotmerID(0);
        ZFTools.SetCurSelectClientDataJsonStr(null);
        ZFTools.SetLoginD3UserDataJsonStr("");
        ZFTools.SetLoginGUID("");
        this.OpenPanel<SignInPanel>().Open();
       
        // A null or empty message skips both the alert and the diagnostic upload.
        if (!string.IsNullOrEmpty(message))
        {
            PCController.pcController.showAlertMessage(message, 3f);
            PCExampleClass upLoadHelper = new PCExampleClass();
            upLoadHelper.UploadAppDiagnosisForError("UIManager - logoffDisplayPanel Error: " + message);
        }
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        // Acts only when Scene_Personal loads while backExitDesign is set. It resets the design,
        // autosave and save flags, closes all views, opens the home panel and triggers its self
        // button.
        if (scene.name == "Scene_Personal")
        {
            if (PCController.backExitDesign)
            {
                AutoSave.beginAutoSaveTime = false;
                ZFTools.CloseLoadingPanel();
                ZFTools.HideAlert();
                // backExitDesign is cleared, so this reset runs once per return.
                PCController.backExitDesign = false;
                isFirstOpen = false;
                PCController.isDesignBtnClick = false;
                PCController.saveStatus = 0;
                CloseAll();
                this.OpenPanel<PersonHomePanel>().Open();
                this.OpenPanel<PersonHomePanel>().clickSelfBtn();
            }
        }
    }

    void OnSceneUnLoaded(Scene scene)
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
        SceneManager.sceneUnloaded -= OnSceneUnLoaded;
    }

    /// <summary>
    /// In scene 0, if a file exists at pcTemporaryPath, it asks whether to restore that design; the
    /// answer arrives in alertMessageCallback.
    /// </summary>
    public void checkTemporary()
    {
        if (ZFTools.IsCurrentScene(0))
        {
            FileInfo fi = new FileInfo(PCController.pcController.pcTemporaryPath);
            if (fi.Exists)
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否恢复到您刚才的设计?"),
                    MultilingualController.GetLocalizationStringByKey("取消"),
                    MultilingualController.GetLocalizationStringByKey("确定"), "", alertMessageCallback);
            }
        }
    }

    private void alertMessageCallback(bool isTrue)
    {
        // True runs PCController's OpenTemporary coroutine on this manager. False deletes the
        // temporary file, so checkTemporary will not prompt again for it.
        if (isTrue)
        {
            StartCoroutine(PCController.pcController.OpenTemporary());
        }
        else
        {
            FileInfo fi = new FileInfo(PCController.pcController.pcTemporaryPath);
            if (fi.Exists)
            {
                fi.Delete();
            }
        }
    }

    /// <summary>
    /// Returns the registered view without opening it, and callers call Open themselves. An
    /// unregistered type throws KeyNotFoundException from the indexer.
    /// </summary>
    public T OpenPanel<T>() where T : UIView
    {
        return dict[typeof(T)] as T;
    }
    public void openCylelixGiftPack(bool isShow, MutilDeviceLoginReponseResultData.CustomerRegisterFromSourceType giftType, int levelNum)
    {
    }


    /// <summary>
    /// Calls Close on every registered view, including views that are already inactive.
    /// </summary>
    public void CloseAll()
    {
        for (int i = 0; i < uIViews.Length; i++)
        {
            uIViews[i].Close();
        }
    }

    /// <summary>
    /// Holds the download URL from the most recent version check that found a version.
    /// </summary>
    private string newVersionDownloadURL = string.Empty;

    private void OnDestroy()
    {
        dict.Clear();
    }
    
}
