/*
 * Sends every request this client makes to one backend and hands the results back through two
 * callbacks. Each public method fills a request DTO with caller arguments and shared context
 * (device and OS codes, device or customer ID, versions, language code), serializes it with
 * Json.NET and starts a coroutine on this component. Three kinds of sender do the transport.
 * postDataToService posts a JSON body with an HMAC-signed Authorization header and makes up to
 * three attempts. postImageAndDataToservice posts multipart files plus a "dto" JSON part once. The
 * form senders serve the "/akservice" endpoints. Requests depend on Awake having set APIUrl and
 * the static instance, on Start having set the device and OS codes, and optionally on
 * setMobileClientInfo replacing both.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.Networking;
using System.Security.Cryptography;
using Newtonsoft.Json;
using UnityEngine.UI;
using DilitechUnityShare;
using AVProVideo.Demos;

public class UnityToService : MonoBehaviour
{
    /// <summary>
    /// Copied from IsCallApiUploadLog in the mobile client info by setMobileClientInfo; it stays
    /// false wherever that method finds no info to apply.
    /// </summary>
    [HideInInspector]
    public static bool callAPISendLog=false;
    /// <summary>
    /// Assigned in Awake to the waking instance, so with two such components the later one replaces
    /// the earlier. The JSON and multipart senders report their failures by calling SendLogToServer
    /// through this static reference, not through this.
    /// </summary>
    public static UnityToService unityToService;
    /// <summary>
    /// Root that every endpoint path is appended to by plain string concatenation, so a root ending
    /// in '/api' plus '/AngellService/DeviceLogoff' gives '.../api/AngellService/DeviceLogoff'; a
    /// trailing slash on the root would therefore double up. Awake sets it and setMobileClientInfo
    /// may replace it.
    /// </summary>
    [HideInInspector]
    public string APIUrl { get; set; }
    [HideInInspector]
    public string ZhiFuUrl { get; set; }
    [HideInInspector]
    public string OrderUrl { get; set; }
    [HideInInspector]
    public string XuanRanBiURL { get; set; }
    /// <summary>
    /// Numeric OS code sent as ClientOSType, OSType or ClientType in many requests. It holds the
    /// int default 0 until Start or setMobileClientInfo assigns it.
    /// </summary>
    private int myClientOSType;
    /// <summary>
    /// Numeric device code sent as DeviceType. Like the OS code it is 0 before Start runs, then 2
    /// unless the platform is Android, iPhone or WebGL.
    /// </summary>
    private int myDeviceType;
    /// <summary>
    /// Called on success with the raw response text and the caller's userInfoStr. The JSON sender
    /// echoes that string back, so one callback can tell several requests in flight apart, for
    /// example by page index.
    /// </summary>
    public delegate void RequestSuccessCallback(string callBackStr,string userInfoStr="");

    /// <summary>
    /// Called on failure. The text is either the server's own body (HTTP 200 with
    /// IsOperationSuccess false) or a serialized defaultData built locally with a localized message
    /// and an error code in brackets.
    /// </summary>
    public delegate void RequestFailCallback(string callBackStr, string userInfoStr = "");


    /// <summary>
    /// Unity runs Awake before the Start of objects loaded with it, so requests issued from other
    /// components' Start methods already find APIUrl and the static instance set.
    /// </summary>
    void Awake()
    {
        unityToService = this;

        // All four URLs are fixed here; only APIUrl can be replaced later, by setMobileClientInfo.
        APIUrl = "https://api.service.example/api";
        ZhiFuUrl = "https://api.service.example/license/notify";
        OrderUrl = "https://api.service.example/";
        XuanRanBiURL = "https://api.service.example/MobileAliPay/Notify";
    }

    /// <summary>
    /// Maps the running platform to the OS and device codes the server expects. Any platform not
    /// listed below keeps OS code 0 and device code 2.
    /// </summary>
    void Start()
    {
        // The device code defaults to 2 before the checks, so the desktop and editor branches only
        // need to set the OS code.
        myDeviceType = 2;
        // The Windows player, the macOS player and editor, and the Windows editor all end with OS
        // code 2 and device code 2.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            myClientOSType = 2;
        }
        else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            myClientOSType = 2;
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Android is the branch that gives code 1 for both fields.
            myClientOSType = 1;
            myDeviceType = 1;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // iPhone uses 0 for both fields, the same value the fields hold before Start runs, so
            // these fields cannot tell an iPhone build from a request sent too early.
            myClientOSType = 0;
            myDeviceType = 0;
        }
        else if (Application.platform == RuntimePlatform.WebGLPlayer)
        {
            // WebGL gets OS code 5 and device code 4.
            myClientOSType = 5;
            myDeviceType = 4;
        }
        else if (Application.platform == RuntimePlatform.WindowsEditor)
        {
            myClientOSType = 2;
        }
        // Keeps this object, and the coroutines it runs, alive across scene loads. Without this, a
        // request started just before a scene change would stop with no callback at all.
        DontDestroyOnLoad(gameObject);

    }

    /// <summary>
    /// 移动端客户信息
    /// </summary>
    public void setMobileClientInfo()
    {
        // Pulls client details as JSON from CUserInterface.fnGetMobileClientInfo and applies them
        // over the values Start chose. The customer ID and versions go to ZFTools, the device and
        // OS codes replace the fields, the upload-log flag goes to callAPISendLog and the API root
        // replaces APIUrl. If this runs before Start, Start later overwrites the two codes, so it
        // must be called after Start for them to stick.
        string clientInfoStr = "";
        clientInfoStr = CUserInterface.fnGetMobileClientInfo();
        // A null or empty string leaves every setting untouched, so builds without mobile info
        // keep the values from Awake and Start.
        if (!string.IsNullOrEmpty(clientInfoStr))
        {
            ReturnMemerInfoData memberInfo = JsonConvert.DeserializeObject<ReturnMemerInfoData>(clientInfoStr);
            ZFTools.SetCusotmerID(memberInfo.CustomerID);
            myDeviceType = memberInfo.DeviceType;
            myClientOSType = memberInfo.OSType;
            ZFTools.SetMobileVerison(memberInfo.Version);
            ZFTools.SetMobileInterVersion(memberInfo.InternalVersion);
            callAPISendLog = memberInfo.IsCallApiUploadLog;
            // On iOS and Android every backslash is removed from the received URL, so an escaped
            // form such as '\/api' becomes '/api' before it is stored.
            if (ShareMethods.isIOSandAndroid())
            {
                APIUrl = memberInfo.APIUrl.Replace("\\", "");
                return;
            }
            // Other platforms store the URL exactly as received, backslashes included.
            APIUrl = memberInfo.APIUrl;
        }
    }

    /// <summary>
    /// Returns Unix time in whole seconds: local now minus local 1970-01-01, then minus the current
    /// local UTC offset. At UTC+8, a local time of 08:00 one day after the epoch gives a span of
    /// 115200 s; subtracting 28800 s gives 86400.
    /// </summary>
    private uint GetLongTime()
    {
        System.DateTime startTime = new System.DateTime(1970, 1, 1);
        System.DateTime now = System.DateTime.Now;
        System.TimeSpan span = now - startTime;
        System.TimeSpan offset = System.TimeZone.CurrentTimeZone.GetUtcOffset(now);
        span -= offset;
        // The cast drops the fractional part, so a span of 86400.9 s becomes 86400. The result is
        // the timestamp half of the request signature built in postDataToService.
        return (uint)span.TotalSeconds;
    }

    /// <summary>
    /// 个人登录请求
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personalLoginToService(string phoneNum,string verifyCode,RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Logs in by phone number and verify code. It builds PersonalLoginRequestData with the
        // plain phone number, the ZFTools device ID, the current device code and AppID 2. It then
        // posts through postDataToService with its defaults: a 300-second timeout per attempt, up
        // to three attempts and an empty userInfoStr.
        string curUrl = APIUrl + "/AngellService/Yz2cCustomerMigrationLogin";
        PersonalLoginRequestData personalLoginData = new PersonalLoginRequestData();
        personalLoginData.PhoneNumber = phoneNum;
        personalLoginData.VerifyCode = verifyCode;
        personalLoginData.DeviceID = ZFTools.GetDeviceID();
        personalLoginData.DeviceType = myDeviceType;
        personalLoginData.AppID = 2;
        // Language rule repeated in most builders below. When curLanguageStr is set, 'zh-Hans' in
        // any letter case (ToLower gives 'zh-hans') sends an empty LanguageCode and any other
        // value sends toServerLanguageStr; e.g. 'en' sends whatever toServerLanguageStr holds.
        // When curLanguageStr is null or empty, LanguageCode keeps the DTO's default.
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 个人注册请求
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personalregistToService(string phoneNum, string verifyCode, string inventationCodev, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Registers a phone number with verify code and invitation code. CompanyID is fixed at
        // 1210 and no AppID is set, unlike the login call above; all values go in plain text.
        string curUrl = APIUrl + "/AngellService/DeviceRegisterYZApp";
        PersonalRegisterRequestData personalLoginData = new PersonalRegisterRequestData();
        personalLoginData.PhoneNumber = phoneNum;
        personalLoginData.VerifyCode = verifyCode;
        personalLoginData.DeviceID = ZFTools.GetDeviceID();
        personalLoginData.InventationCode = inventationCodev;
        personalLoginData.CompanyID = 1210;
        personalLoginData.DeviceType = myDeviceType;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 个人退出
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void persontDeviceLogoffService(AppIDType idType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Logs this device off for the given app. The AppIDType value is cast to int and sent with
        // the plain device ID and device code in a DeviceAutoLoginRequestData, the same DTO the
        // auto-login call uses.
        string curUrl = APIUrl + "/AngellService/DeviceLogoff";

        DeviceAutoLoginRequestData personalLoginData = new DeviceAutoLoginRequestData();
        personalLoginData.AppID = (int)idType;
        personalLoginData.DeviceID = ZFTools.GetDeviceID();
        personalLoginData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 个人自动登录
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void persontDeviceAutoLoginService(AppIDType idType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Auto-login for the given app using only device identity, with no phone or code. The
        // explicit 300 and empty string equal postDataToService's defaults, so behaviour matches
        // the shorter calls.
        string curUrl = APIUrl + "/AngellService/DeviceAutoLogin";

        DeviceAutoLoginRequestData personalLoginData = new DeviceAutoLoginRequestData();
        personalLoginData.AppID = (int)idType;
        personalLoginData.DeviceID = ZFTools.GetDeviceID();
        personalLoginData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback,300,""));

    }

    /// <summary>
    /// 个人获取验证码
    /// </summary>
    /// <param name="phoneNumber"></param>
    /// <param name="busCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeviceSendVerifyCodeByEMailService(string email, SendCodeType busCode, AppIDType idType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Requests an email verify code. PhoneNumber is sent as null and the address in plain,
        // while the device ID is passed through ShareMethods.AesEncrypt with a fixed key string.
        // BusinessCaseCode is the SendCodeType member name from ToString, not its number, and the
        // 50-second timeout applies to each of up to three attempts.
        string curUrl = APIUrl + "/AngellService/O_DeviceSendEmailVerifyCodeForOversea";

        DeviceSendPhoneVerifyCodeRequestData personalLoginData = new DeviceSendPhoneVerifyCodeRequestData();
        personalLoginData.AppID = (int)idType;
        personalLoginData.PhoneNumber = null;
        personalLoginData.EmailAddress = email;
        personalLoginData.BusinessCaseCode = busCode.ToString();
        personalLoginData.DeviceType = myDeviceType;
        personalLoginData.ClientOSType = myClientOSType;
        personalLoginData.DeviceID = ShareMethods.AesEncrypt(ZFTools.GetDeviceID(), "YOUR_AES_KEY");
        personalLoginData.IPAddress = ZFTools.GetIPAddress();

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 50));

    }

    /// <summary>
    /// 个人获取验证码
    /// </summary>
    /// <param name="phoneNumber"></param>
    /// <param name="busCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeviceSendVerifyCodeService(string phoneNumber, SendCodeType busCode, AppIDType idType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Phone counterpart of the email call. The phone number and the device ID both go through
        // ShareMethods.AesEncrypt with the same fixed key string, EmailAddress is null, and the
        // client IP address from ZFTools is included.
        string curUrl = APIUrl + "/AngellService/DeviceSendPhoneVerifyCodeWithLogEncrypt";

        DeviceSendPhoneVerifyCodeRequestData personalLoginData = new DeviceSendPhoneVerifyCodeRequestData();
        personalLoginData.AppID = (int)idType;
        personalLoginData.PhoneNumber =ShareMethods.AesEncrypt( phoneNumber, "YOUR_AES_KEY");
        personalLoginData.EmailAddress = null;
        personalLoginData.BusinessCaseCode = busCode.ToString();
        personalLoginData.DeviceType = myDeviceType;
        personalLoginData.ClientOSType = myClientOSType;
        personalLoginData.DeviceID = ShareMethods.AesEncrypt(ZFTools.GetDeviceID(), "YOUR_AES_KEY");
        personalLoginData.IPAddress = ZFTools.GetIPAddress();

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 50));

    }

    /// <summary>
    /// 验证码注册
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="verifyCode"></param>
    /// <param name="invetCode"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonDeviceRegisterService(AppIDType idType,string phoneNum, string verifyCode, string invetCode, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Registers a device for the given app with phone, verify code and invitation code, all in
        // plain text, and passes an explicit empty userInfoStr.
        string curUrl = APIUrl + "/AngellService/DeviceRegister";

        DeviceRegisterRequestData requestData = new DeviceRegisterRequestData();
        requestData.AppID = (int)idType;
        requestData.PhoneNumber = phoneNum;
        requestData.VerifyCode = verifyCode;
        requestData.InventationCode = invetCode;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.DeviceType = myDeviceType;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, ""));


    }

    /// <summary>
    /// 个人退出
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonDeviceLogoffNewService(AppIDType idType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Logs off through the DeviceLogoff2 endpoint with its own DTO type. The fields sent are
        // the same as in persontDeviceLogoffService; only the endpoint and the DTO type differ.
        string curUrl = APIUrl + "/AngellService/DeviceLogoff2";

        DeviceLogoffReqestData personDeviceLogoffRequestData = new DeviceLogoffReqestData();
        personDeviceLogoffRequestData.AppID = (int)idType;
        personDeviceLogoffRequestData.DeviceID = ZFTools.GetDeviceID();
        personDeviceLogoffRequestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personDeviceLogoffRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personDeviceLogoffRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 个人登录
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonMulitDeviceLoginService(int loginType, string phoenNum, string verifyCode, AppIDType idType, string licecode, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Encrypted login: the phone number and device ID are AES-encrypted, while the verify code
        // and licence code go in plain. loginType is passed through unchanged, and the version and
        // internal version from ZFTools are added along with both platform codes.
        string curUrl = APIUrl + "/AngellService/DeviceLoginEncrypt";

        DeviceLoginPersonRequestData deviceLoginPersonRequestData = new DeviceLoginPersonRequestData();
        deviceLoginPersonRequestData.LoginType = loginType;
        deviceLoginPersonRequestData.PhoneNumber = ShareMethods.AesEncrypt(phoenNum, "YOUR_AES_KEY");
        deviceLoginPersonRequestData.VerifyCode = verifyCode;
        deviceLoginPersonRequestData.AppID = (int)idType;
        deviceLoginPersonRequestData.DeviceID = ShareMethods.AesEncrypt(ZFTools.GetDeviceID(), "YOUR_AES_KEY");
        deviceLoginPersonRequestData.LicenseCode = licecode;
        deviceLoginPersonRequestData.DeviceType =  myDeviceType;
        deviceLoginPersonRequestData.OsType = myClientOSType;
        deviceLoginPersonRequestData.Version = ZFTools.Verison;
        deviceLoginPersonRequestData.InternalVersion = ZFTools.InterVersion;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            deviceLoginPersonRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(deviceLoginPersonRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 个人登录注册
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PersonDeviceLoginAndRegisterService(string phoneNum, string verifyCode, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Combined login-or-register through the Encrypt endpoint. It uses the same encryption as
        // PersonMulitDeviceLoginService but sends no AppID or licence, and it sends a fixed
        // numeric invitation code of 121518 instead of a caller value.
        string curUrl = APIUrl + "/AngellService/DeviceLoginAndRegisterEncrypt";

        DeviceLoginAndRegisterRequest deviceLoginPersonRequestData = new DeviceLoginAndRegisterRequest();
      
        deviceLoginPersonRequestData.PhoneNumber = ShareMethods.AesEncrypt( phoneNum, "YOUR_AES_KEY");
        deviceLoginPersonRequestData.VerifyCode = verifyCode;
        deviceLoginPersonRequestData.DeviceType = myDeviceType;
        deviceLoginPersonRequestData.OsType = myClientOSType;
        deviceLoginPersonRequestData.DeviceID = ShareMethods.AesEncrypt(ZFTools.GetDeviceID(),"YOUR_AES_KEY");
        deviceLoginPersonRequestData.Version = ZFTools.Verison;
        deviceLoginPersonRequestData.InternalVersion = ZFTools.InterVersion;
        deviceLoginPersonRequestData.InventationCode = 121518;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            deviceLoginPersonRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(deviceLoginPersonRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 新版自动登录
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void PerosnNewDeviceAutoLogService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Newer auto-login. It sends the current device ID together with ZFTools' old-style
        // identifier, plus version, OS code, internal version and a free-text system description,
        // with AppID fixed at 2.
        string curUrl = APIUrl + "/AngellService/DeviceAutoLogin2";

        DeviceAutoLoginNewRequest personalLoginData = new DeviceAutoLoginNewRequest();
        personalLoginData.AppID = 2;
        personalLoginData.DeviceID = ZFTools.GetDeviceID();
        personalLoginData.oldDeviceID = ZFTools.GetMyDeviceUniqueIdentifier_old();
        personalLoginData.DeviceType = myDeviceType;
        personalLoginData.Version = ZFTools.Verison;
        personalLoginData.OsType = myClientOSType;
        personalLoginData.InternalVersion = ZFTools.InterVersion;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        // The description begins with 'PC : ' and the version on every platform, mobile and WebGL
        // included.
        personalLoginData.SystemInfoString = "PC : " + ZFTools.Verison;
        // Any exception while reading SystemInfo is swallowed, leaving only the prefix and
        // version; the request still goes out with a 300-second timeout.
        try
        {
            personalLoginData.SystemInfoString += $" 操作系统:{SystemInfo.operatingSystem} CPU:{SystemInfo.processorType} 显卡:{SystemInfo.graphicsDeviceName} 内存:{SystemInfo.systemMemorySize}";
        }
        catch
        {

        }
        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300));

    }


    /// <summary>
    /// 获取注册红包
    /// </summary>
    /// <param name="CustomerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRegisterCylelixGiftPackServeice(int CustomerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Requests the registration gift pack for the given customer ID; only the ID and the
        // language code are sent.
        string curUrl = APIUrl + "/AngellService/GetRegisterCylelixGiftPack";

        GetRegisterCylelixGiftPackRequestData personGetRegisterCylelixGiftPackRequestData = new GetRegisterCylelixGiftPackRequestData();
        personGetRegisterCylelixGiftPackRequestData.CustomerID = CustomerID;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personGetRegisterCylelixGiftPackRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(personGetRegisterCylelixGiftPackRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 设置获取线稿的已读
    /// </summary>
    /// <param name="CustomerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personSetIsReadRegisterCylelixGiftPackServeice(int CustomerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Marks that gift pack as read for the customer, with the same minimal body as the fetch
        // above.
        string curUrl = APIUrl + "/AngellService/SetIsReadRegisterCylelixGiftPack";

        SetIsReadRegisterCylelixGiftPackRequestData setIsReadRegisterCylelixGiftPackRequestData = new SetIsReadRegisterCylelixGiftPackRequestData();

        setIsReadRegisterCylelixGiftPackRequestData.CustomerID = CustomerID;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            setIsReadRegisterCylelixGiftPackRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(setIsReadRegisterCylelixGiftPackRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取语言
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetLanguageCodeServeice(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches language data with a 5-second timeout per attempt. Unlike the other builders it
        // sends toServerLanguageStr directly, even for 'zh-hans', and it sends fixed codes 2 and 2
        // instead of the platform fields.
        string curUrl = APIUrl + "/AngellService/GetLanguageCode";
        string jsonData = JsonConvert.SerializeObject(new GetLanguageCodeData()
        {
            LanguageCode = CSencesController.toServerLanguageStr,
            ClientOSType = 2,
            DeviceType = 2
        });

        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback,5));

    }

    /// <summary>
    /// 获取菜单
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetClientMenuMataDataToService(int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches the client menu for a customer with PurposeType 0. The codes are fixed at 2 and
        // 2, so mobile and WebGL builds report the same codes as desktop here.
        string curUrl = APIUrl + "/AngellService/GetClientMenuMateDataOnline";

        GetClientMenuMateRequestData personalLoginData = new GetClientMenuMateRequestData();
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            personalLoginData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        personalLoginData.CustomerID = customerID;
        personalLoginData.PurposeType = 0;
        personalLoginData.ClientOSType = 2;
        personalLoginData.DeviceType = 2;
        string jsonData = JsonConvert.SerializeObject(personalLoginData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));


    }

    /// <summary>
    /// 产品质检成功
    /// </summary>
    /// <param name="productID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personProductModelQCTestSuccessService(int productID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Reports a passed quality check for one product. The customer ID comes from ZFTools
        // rather than a parameter, and ClientOSType is fixed at 2.
        string curUrl = APIUrl + "/AngellService/ProductModelQCTestSuccess";

        ProductModelQCTestSuccessRequestData productModelQCTestSuccessRequestData = new ProductModelQCTestSuccessRequestData();
        productModelQCTestSuccessRequestData.CustomerID = ZFTools.GetCustomerID();
        productModelQCTestSuccessRequestData.ProductID = productID;
        productModelQCTestSuccessRequestData.ClientOSType = 2;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            productModelQCTestSuccessRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(productModelQCTestSuccessRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 产品质检探测
    /// </summary>
    /// <param name="productID"></param>
    /// <param name="note"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personProductModelQCTestFailedService(int productID, string note, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Failure counterpart of the call above, which also sends the caller's free-text note.
        string curUrl = APIUrl + "/AngellService/ProductModelQCTestFailed";

        ProductModelQCTestFailedRequestData productModelQCTestFailedRequestData = new ProductModelQCTestFailedRequestData();
        productModelQCTestFailedRequestData.CustomerID = ZFTools.GetCustomerID();
        productModelQCTestFailedRequestData.ProductID = productID;
        productModelQCTestFailedRequestData.Note = note;
        productModelQCTestFailedRequestData.ClientOSType = 2;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            productModelQCTestFailedRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(productModelQCTestFailedRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// 获取产品列表
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetFilterDataToService(int ClientMenuID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Loads filter options for one menu with PurposeType 0, OrderByType 2 and IsShowIn3D true,
        // using the ZFTools customer ID and the platform codes.
        string curUrl = APIUrl + "/AngellService/GetFilterData";

        GetFilterRequestData getFilterRequestData = new GetFilterRequestData();
        getFilterRequestData.CustomerID = ZFTools.GetCustomerID();
        getFilterRequestData.ClientMenuID = ClientMenuID;
        getFilterRequestData.PurposeType = 0;
        getFilterRequestData.ClientOSType = myClientOSType;
        getFilterRequestData.DeviceType = myDeviceType;
        getFilterRequestData.OrderByType = 2;
        getFilterRequestData.IsShowIn3D = true;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            getFilterRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(getFilterRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 创建或编辑个人产品
    /// </summary>
    /// <param name="data"></param>
    /// <param name="imagePaths"></param>
    /// <returns></returns>
    public void CreateOrEditCustomerProductToServer(CreateOrEditCustomerProductRequestData data, List<string> imagePaths, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Saves a product and its images as one multipart request. The OS code, device code and
        // language are set on the passed DTO, which is then serialized indented. imagePaths become
        // file parts and the JSON becomes the 'dto' part.
        string curUrl = APIUrl + "/AngellService/CreateOrEditCustomerProduct";

        CreateOrEditCustomerProductRequestData requestData = data;
        requestData.OSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        // Null properties are left out of the JSON, so fields the caller never set are absent from
        // the body rather than sent as null.
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.NullValueHandling = NullValueHandling.Ignore;

        string jsonData = JsonConvert.SerializeObject(requestData, Formatting.Indented, settings);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, imagePaths, successCallback, failCallback));
    }
    /// <summary>
    /// 删除产品
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="productID"></param>
    /// <returns></returns>
    public void DeleteCustomerProductToServer(int customerID, int productID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes one product of a customer, with both IDs and the platform codes in the body.
        string curUrl = APIUrl + "/AngellService/DeleteCustomerProduct";

        DeleteCustomerProductToServerRequestData requestData = new DeleteCustomerProductToServerRequestData();
        requestData.CustomerID = customerID;
        requestData.ProductID = productID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 保存数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="imagePaths"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void SaveHouseToServer(SaveHouseSolutionRequestData data, List<string> imagePaths, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Saves a house layout solution with images through the multipart sender. The OS and
        // device codes are set on data, no language code is added, and nulls are omitted from the
        // indented JSON.
        string curUrl = APIUrl + "/AngellService/SaveHouseLayoutSolution";

        new SaveHouseSolutionRequestData();
        data.OSType = myClientOSType;
        data.DeviceType = myDeviceType;
        SaveHouseSolutionRequestData reqeustData = data;
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.NullValueHandling = NullValueHandling.Ignore;
        string jsonData = JsonConvert.SerializeObject(reqeustData, Formatting.Indented, settings);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, imagePaths, successCallback, failCallback));


    }

    /// <summary>
    /// 个人获取客户列表
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="DicID"></param>
    /// <param name="key"></param>
    /// <param name="pageSize"></param>
    /// <param name="pageIndex"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCustomerClientsService(string clientGUID, int customerID, string DicID, string key, int pageSize, int pageIndex, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages through a customer's clients by search key. DicID is not put in the body; it is
        // passed as userInfoStr and comes back to the callback with the result.
        string curUrl = APIUrl + "/AngellService/GetCustomerClients";

        ClientsRequestData clientsRequestData = new ClientsRequestData();
        clientsRequestData.ClientGUID = clientGUID;
        clientsRequestData.CustomerID = customerID;
        clientsRequestData.Key = key;
        clientsRequestData.PageSize = pageSize;
        clientsRequestData.PageIndex = pageIndex;
        clientsRequestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            clientsRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(clientsRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, DicID));

    }

    /// <summary>
    /// 创建或者修改客户信息
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personCreateCustomerService(int customerID, ClientData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Creates or updates a client record by wrapping the caller's ClientData with the customer
        // ID and OS code.
        string curUrl = APIUrl + "/AngellService/SaveCustomerClient";

        CreateCustomRequestData createCustomRequestData = new CreateCustomRequestData();
        createCustomRequestData.CustomerID = customerID;
        createCustomRequestData.ClientData = data;
        createCustomRequestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            createCustomRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(createCustomRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 删除客户
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="clientID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeleteCustomerClientService(int customerID, int clientID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes one client of a customer by client ID.
        string curUrl = APIUrl + "/AngellService/DeleteCustomerClient";

        DeleteCustomerRequestData deleteRequestData = new DeleteCustomerRequestData();
        deleteRequestData.CustomerID = customerID;
        deleteRequestData.ClientID = clientID;
        deleteRequestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            deleteRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(deleteRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取审核数据
    /// </summary>
    /// <param name="searchKey"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageSize"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetHouseAuditingService(string searchKey, int pageIndex, int pageSize, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches solutions awaiting audit. The login customer ID comes from ZFTools, the codes
        // are fixed at 2 and 2, and the caller controls the search key and paging.
        string curUrl = APIUrl + "/AngellService/GetHouseLayoutSolutionsForSuperAuditing";

        GetHouseAuditingRequestData requestData = new GetHouseAuditingRequestData();
        requestData.SearchKey = searchKey;
        requestData.LoginCustomerID = ZFTools.GetCustomerID();
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pageSize;
        requestData.DeviceType = 2;
        requestData.ClientOSType = 2;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取套图方案数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetHouseLayoutSolutionService(GetHouseLayoutSolutionsRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string index)
    {
        // Fetches a page of layout solutions. The fresh DTO is replaced at once by data, so the
        // body is data with codes 2 and 2 and the language applied, and index is echoed to the
        // callback as userInfoStr.
        string curUrl = APIUrl + "/AngellService/GetHouseLayoutSolutions";
        GetHouseLayoutSolutionsRequestData requestData = new GetHouseLayoutSolutionsRequestData();
        requestData = data;
        requestData.DeviceType = 2;
        requestData.ClientOSType = 2;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, index));

    }

    /// <summary>
    /// 获取方案详情下
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="guiID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetHouseLayoutSolutionDetailService(int customerID, string guiID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches one solution's details by GUID, using the platform codes.
        string curUrl = APIUrl + "/AngellService/GetHouseLayoutSolutionDetail";

        GetHouseLayoutSolutionDetailRequestData requestData = new GetHouseLayoutSolutionDetailRequestData();
        requestData.CustomerID = customerID;
        requestData.SolutionGUID = guiID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取方案详情上
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="guiID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetHouseLayoutSolutionDetailOnlineService(int customerID, string guiID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends the same body as the detail call above to the Online endpoint.
        string curUrl = APIUrl + "/AngellService/GetHouseLayoutSolutionDetailOnline";

        GetHouseLayoutSolutionDetailRequestData requestData = new GetHouseLayoutSolutionDetailRequestData();
        requestData.CustomerID = customerID;
        requestData.SolutionGUID = guiID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 删除方案
    /// </summary>
    /// <param name="customerId"></param>
    /// <param name="guiId"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeleteHouseLayoutSolutionService(int customerId, string guiId, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes a solution by GUID; only the OS code is added, not the device code.
        string curUrl = APIUrl + "/AngellService/DeleteHouseLayoutSolution";
        DeleteHouseLayoutSolutionRequestData requestData = new DeleteHouseLayoutSolutionRequestData();
        requestData.CustomerID = customerId;
        requestData.GUID = guiId;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }


    /// <summary>
    /// 获取渲染图
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRenderImageService(int customerId, int clientId, int pageIndex, int pageSize, List<int> renderIDs, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages rendered images for a client. The customer ID is sent in the UserID field, and the
        // caller's render ID list goes in renderIDs unchanged.
        string curUrl = APIUrl + "/AngellService/GetRenderImage";
        GetRenderImageRequestData requestData = new GetRenderImageRequestData();
        requestData.UserID = customerId;
        requestData.ClientID = clientId;
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pageSize;
        requestData.renderIDs = renderIDs;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 更新图片
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="ImageGUID"></param>
    /// <param name="ImageStreamName"></param>
    /// <param name="SmallImageStreamName"></param>
    /// <param name="url"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personUpdateImageWithFilterService(string guid, string ImageGUID, string ImageStreamName, string SmallImageStreamName, List<string> url, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Updates a solution image through the multipart sender. The url list holds local file
        // paths that become file parts, while ImageStreamName and SmallImageStreamName are written
        // into the ImageStream and SmallImageStream JSON fields.
        string curUrl = APIUrl + "/AngellService/UpdateImageWithFilter";

        UpdateImageWithFilterRequestData requestData = new UpdateImageWithFilterRequestData();
        requestData.SolutionGUID = guid;
        requestData.ImageGUID = ImageGUID;
        requestData.ImageStream = ImageStreamName;
        requestData.SmallImageStream = SmallImageStreamName;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, url, successCallback, failCallback));

    }

    /// <summary>
    /// 获取账户详情
    /// </summary>
    /// <param name="customerId"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCutomerInfoService(int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches account details for a customer, sending the device code with the ID.
        string curUrl = APIUrl + "/AngellService/GetCustomerInfo";

        GetCustomerInfoRequestData requestData = new GetCustomerInfoRequestData();
        requestData.CustomerID = customerId;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 七天重新绑定
    /// </summary>
    /// <param name="oldLicense"></param>
    /// <param name="licenseCode"></param>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personResetAndAgainBindLicenseService(string oldLicense, string licenseCode, int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Rebinds a licence. A nested LoginParameterData carries the new licence code with AppID
        // 0, LoginType 1 and SwitchLicenseMode true, plus the plain device ID, both codes and both
        // versions; the outer DTO names the old licence.
        string curUrl = APIUrl + "/AngellService/ResetAndAgainBindLicense";
        ResetAndAgainBindLicenseRequestData requestData = new ResetAndAgainBindLicenseRequestData();
        LoginParameterData data = new LoginParameterData();

        requestData.CustomerID = customerID;
        requestData.OldLicense = oldLicense;
        data.AppID = 0;
        data.LicenseCode = licenseCode;
        data.LoginType = 1;
        data.DeviceType = myDeviceType;
        data.DeviceID = ZFTools.GetDeviceID();
        data.OSType = myClientOSType;
        data.Version = ZFTools.Verison;
        data.InternalVersion = ZFTools.InterVersion;
        data.SwitchLicenseMode = true;
        requestData.LoginParameter = data;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// 增加公司码
    /// </summary>
    /// <param name="licenseCode"></param>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personCustomerAddCompanyLicenseCodeService(string licenseCode, int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Adds a company licence code to a customer, with the device code.
        string curUrl = APIUrl + "/AngellService/CustomerAddCompanyLicenseCode";

        AddOrDeleteCompanyLicenseRequestData addCompanyLicenseRequestData = new AddOrDeleteCompanyLicenseRequestData();
        addCompanyLicenseRequestData.CustomerID = customerID;
        addCompanyLicenseRequestData.CompanyLicenseCode = licenseCode;
        addCompanyLicenseRequestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            addCompanyLicenseRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(addCompanyLicenseRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 删除公司许可码
    /// </summary>
    /// <param name="licenseCode"></param>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personCustomerDeleteCompanyLicenseCodeService(string licenseCode, int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Removes a company licence code. The code is also passed as userInfoStr, so the callback
        // receives it back with the result.
        string curUrl = APIUrl + "/AngellService/CustomerDeleteCompanyLicenseCode";

        AddOrDeleteCompanyLicenseRequestData deleteCompanyLicenseRequestData = new AddOrDeleteCompanyLicenseRequestData();
        deleteCompanyLicenseRequestData.CustomerID = customerID;
        deleteCompanyLicenseRequestData.CompanyLicenseCode = licenseCode;
        deleteCompanyLicenseRequestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            deleteCompanyLicenseRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(deleteCompanyLicenseRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, licenseCode));
    }

    /// <summary>
    /// 设置个人信息(提交过去加密)
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void perosnUpdateCustomerInfoService(UpdateCustomerInfoRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends the profile with four text fields AES-encrypted under the fixed key string. Only
        // CustomerID and those four fields are carried over from data into a fresh DTO, so any
        // other field set on data is not carried over and the fresh DTO's defaults go instead.
        string curUrl = APIUrl + "/AngellService/UpdateCustomerBasicInfoEncrypt";

        UpdateCustomerInfoRequestData updateCustomerInfoRequestData = new UpdateCustomerInfoRequestData();
        updateCustomerInfoRequestData.CustomerID = data.CustomerID;
        updateCustomerInfoRequestData.Nickname = ShareMethods.AesEncrypt(data.Nickname, "YOUR_AES_KEY");
        updateCustomerInfoRequestData.PersonalCompanyName = ShareMethods.AesEncrypt(data.PersonalCompanyName, "YOUR_AES_KEY");
        updateCustomerInfoRequestData.PersonalCompanyLogoKey = ShareMethods.AesEncrypt(data.PersonalCompanyLogoKey, "YOUR_AES_KEY");
        updateCustomerInfoRequestData.PersonalHeadImageKey = ShareMethods.AesEncrypt(data.PersonalHeadImageKey, "YOUR_AES_KEY");
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            updateCustomerInfoRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(updateCustomerInfoRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// 设置个人信息
    /// </summary>
    /// <param name="data"></param>
    /// <param name="paths"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateCustomerInfoService(UpdateCustomerInfoRequestData data, List<string> paths, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Unencrypted profile update through the multipart sender. data is serialized exactly as
        // given, with no language or platform codes added, and paths become the file parts.
        string curUrl = APIUrl + "/AngellService/UpdateCustomerBasicInfo";
        UpdateCustomerInfoRequestData updateCustomerInfoRequestData = new UpdateCustomerInfoRequestData();

        string jsonData = JsonConvert.SerializeObject(data);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, paths, successCallback, failCallback));

    }

    /// <summary>
    /// 币历史
    /// </summary>
    /// <param name="data"></param>
    /// <param name="DicID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCoinHistroyService(GetCustomerCoinHistoryRequestData data, string DicID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages render-coin balance changes. The OS code and language are set on the request
        // before serializing, and DicID goes back to the callback as userInfoStr.
        string curUrl = APIUrl + "/AngellService/GetCustomerRenderCoinAccountBalanceChangeHistories";

        GetCustomerCoinHistoryRequestData getCustomerCoinHistoryRequestData = new GetCustomerCoinHistoryRequestData();
        getCustomerCoinHistoryRequestData = data;
        getCustomerCoinHistoryRequestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            getCustomerCoinHistoryRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(getCustomerCoinHistoryRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, DicID));

    }

    /// <summary>
    /// 获取迷你产品
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCustomerMiniProductsOnlineService(GetCustomerMiniProductsRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages mini products with the platform codes; the page index, as a string, is echoed to
        // the callback.
        string curUrl = APIUrl + "/AngellService/GetCustomerMiniProductsOnline";

        GetCustomerMiniProductsRequestData getCustomerMiniProductsRequestData = new GetCustomerMiniProductsRequestData();
        getCustomerMiniProductsRequestData = data;
        getCustomerMiniProductsRequestData.ClientOSType = myClientOSType;
        getCustomerMiniProductsRequestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            getCustomerMiniProductsRequestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(getCustomerMiniProductsRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, data.PageIndex.ToString()));
    }

    /// <summary>
    /// 统计，登录开始 
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void ExecutionLogStartService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Opens a usage-statistics record; the body names the API itself in APIName.
        string curUrl = APIUrl + "/AngellService/ExecutionLogStart";
        ExecutionLogStartRequestData requestData = new ExecutionLogStartRequestData();
        requestData.APIName = "ExecutionLogStart";
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 统计，登录结束
    /// </summary>
    /// <param name="ID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void ExecutionLogEndService(int ID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Closes the statistics record whose ID the caller passes, sent as executionLogID.
        string curUrl = APIUrl + "/AngellService/ExecutionLogEnd";

        ExecutionLogEndRequestData requestData = new ExecutionLogEndRequestData();
        requestData.executionLogID = ID;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取产品
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetProductsOnlineService(GetProductsRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Searches products page by page using the platform codes and language.
        string curUrl = APIUrl + "/AngellService/GetProductsOnline";

        GetProductsRequestData requestData = new GetProductsRequestData();
        requestData = data;
        // When BrandID or SeriesID is above 0, the brand and series names are set to null, so the
        // body carries the IDs with values and the names as null.
        if (requestData.BrandID > 0 || requestData.SeriesID>0)
        {
            requestData.BrandName = null;
            requestData.SeriesName = null;
        }
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        // userInfoStr joins page, menu and series with underscores: PageIndex 2, ClientMenuID 15
        // and SeriesID 0 give '2_15_0'.
        string userInfoStr = data.PageIndex + "_" + data.ClientMenuID + "_" + data.SeriesID;
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, userInfoStr));
    }

    /// <summary>
    /// AI 智能搜索(圖片搜索)
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetProductsByImageOnlineService(GetProductsByImageRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Image-based product search with a 30-second timeout per attempt. userInfoStr is
        // 'PageIndex_ClientMenuID', e.g. '1_15'.
        string curUrl = APIUrl + "/AngellService/GetProductsByImageOnline";
        GetProductsByImageRequestData requestData = new GetProductsByImageRequestData();
        requestData = data;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 30, data.PageIndex + "_" + data.ClientMenuID));
    }

    /// <summary>
    /// 获取产品模型
    /// </summary>
    /// <param name="IDs"></param>
    /// <param name="customerId"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetProductModelsService(List<string> IDs, int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string userInfoStr)
    {
        // Fetches models for a list of product IDs. It writes the request JSON to the Unity
        // console first and echoes userInfoStr to the callback.
        string curUrl = APIUrl + "/AngellService/GetProductModels";

        GetProductDetailsRequestData requestData = new GetProductDetailsRequestData();
        requestData.CustomerID = customerId;
        requestData.ProductIDs = IDs;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        Debug.Log(" personGetProductModelsService = " + jsonData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, userInfoStr));
    }


    /// <summary>
    /// 获取产品模型
    /// </summary>
    /// <param name="IDs"></param>
    /// <param name="customerId"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetProductModelsForFavGroupService(List<string> IDs, int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string userInfoStr)
    {
        // Same endpoint, body and timeout as personGetProductModelsService, without the console
        // log line.
        string curUrl = APIUrl + "/AngellService/GetProductModels";

        GetProductDetailsRequestData requestData = new GetProductDetailsRequestData();
        requestData.CustomerID = customerId;
        requestData.ProductIDs = IDs;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300, userInfoStr));
    }
    /// <summary>
    /// 获取产品参数
    /// </summary>
    /// <param name="IDs"></param>
    /// <param name="customerId"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetProductPricesService(List<string> IDs, int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches prices for a list of product IDs with the default timeout and no userInfoStr.
        string curUrl = APIUrl + "/AngellService/GetProductPrices";

        GetProductDetailsRequestData requestData = new GetProductDetailsRequestData();
        requestData.CustomerID = customerId;
        requestData.ProductIDs = IDs;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// Returns the Coroutine from StartCoroutine, so the caller can yield on it or stop it. It uses
    /// a 60-second timeout per attempt, and ProductID takes a long.
    /// </summary>
    public Coroutine GetProductParentService(long idNumr, int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback,string userInfoStr="")
    {

        string curUrl = APIUrl + "/AngellService/GetProductParent";

        GetProductParentRequestData requestData = new GetProductParentRequestData();
        requestData.CustomerID = customerId;
        requestData.ProductID = idNumr;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType= myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        return StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 60, userInfoStr));
    }
    /// <summary>
    /// Fetches product details for several IDs and returns the Coroutine. Its body, endpoint and
    /// timeout match GetProductDetailsOnlineService.
    /// </summary>
    public Coroutine GetProductDetailsService(List<string> idStr, int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback,string userInfoStr="")
    {

        string curUrl = APIUrl + "/AngellService/GetProductDetailsOnline";

        GetProductDetailsRequestData requestData = new GetProductDetailsRequestData();
        requestData.CustomerID = customerId;
        requestData.ProductIDs = idStr;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        return StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 60, userInfoStr));
    }

    /// <summary>
    /// 获取产品数据
    /// </summary>
    /// <param name="idStr"></param>
    /// <param name="customerId"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public Coroutine GetProductDetailsOnlineService(List<string> idStr, int customerId, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string userInfoStr = "")
    {

        // Identical to GetProductDetailsService: same DTO, endpoint, 60-second timeout and
        // returned Coroutine.
        string curUrl = APIUrl + "/AngellService/GetProductDetailsOnline";

        GetProductDetailsRequestData requestData = new GetProductDetailsRequestData();
        requestData.CustomerID = customerId;
        requestData.ProductIDs = idStr;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        return StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 60, userInfoStr));
    }
    /// <summary>
    /// 获取提醒
    /// </summary>
    /// <param name="data"></param>
    /// <param name="index"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRemindersService(GetReminderRequestData data, int index, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches reminders. The PageIndex on the passed request is overwritten with index before
        // sending, together with the device code.
        string curUrl = APIUrl + "/AngellService/GetReminders";

        GetReminderRequestData requestData = new GetReminderRequestData();
        requestData = data;
        requestData.PageIndex = index;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }



    /// <summary>
    /// 获取三级分类
    /// </summary>
    /// <param name="id"></param>
    /// <param name="purpose"></param>
    /// <param name="isMaterial"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void persontProductCategoryABCsService(int id, int purpose, string isMaterial, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches three-level categories. The caller's id is sent as CustomerID, and isMaterial is
        // passed as a string.
        string curUrl = APIUrl + "/AngellService/GetProductCategoryABCs";
        ProductCategoryABCsRequestData requestData = new ProductCategoryABCsRequestData();

        requestData.CustomerID = id;
        requestData.PurposeType = purpose;
        requestData.IsMaterial = isMaterial;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));


    }

    /// <summary>
    /// 获取品牌系列
    /// </summary>
    /// <param name="customerid"></param>
    /// <param name="id"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetMenuRelationalPropertyService(int customerid, int id, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches brand and series properties for one menu, with the platform codes.
        string curUrl = APIUrl + "/AngellService/GetMenuRelationalProperty";
        GetMenuRelationalPropertyRequestData requestData = new GetMenuRelationalPropertyRequestData();

        requestData.CustomerID = customerid;
        requestData.ClientMenuID = id;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }
    /// <summary>
    /// 创建品牌系列
    /// </summary>
    /// <param name="customerid"></param>
    /// <param name="Brand"></param>
    /// <param name="Series"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personCreateBrandSeriesService(int customerid, string Brand, string Series, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Creates a brand and series by name with a 5-second timeout per attempt; the series name
        // goes in the SerieName field.
        string curUrl = APIUrl + "/AngellService/CreateBrandSeries";

        CreateOrDeleteBrandSeriesRequestData createData = new CreateOrDeleteBrandSeriesRequestData();
        createData.CustomerID = customerid;
        createData.BrandName = Brand;
        createData.SerieName = Series;
        createData.ClientOSType = myClientOSType;
        createData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            createData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(createData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 5));

    }
    /// <summary>
    /// 删除品牌系列
    /// </summary>
    /// <param name="customerid"></param>
    /// <param name="BrandName"></param>
    /// <param name="SeriesID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeleteCustomerBrandSeries(int customerid, string BrandName, int SeriesID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes a series of a customer, identified by brand name and series ID.
        string curUrl = APIUrl + "/AngellService/DeleteCustomerBrandSeries";

        CreateOrDeleteBrandSeriesRequestData createData = new CreateOrDeleteBrandSeriesRequestData();
        createData.CustomerID = customerid;
        createData.BrandName = BrandName;
        createData.SeriesID = SeriesID;
        createData.ClientOSType = myClientOSType;
        createData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            createData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(createData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 删除系列产品
    /// </summary>
    /// <param name="customerid"></param>
    /// <param name="SeriesIDs"></param>
    /// <param name="deleteSeries"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDeleteCustomerSeriesAndProduct(int customerid, List<int> SeriesIDs, bool deleteSeries, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes several series, with deleteSeries sent as a flag alongside the ID list.
        string curUrl = APIUrl + "/AngellService/DeleteCustomerSeriesAndProduct";

        CreateOrDeleteBrandSeriesRequestData requestData = new CreateOrDeleteBrandSeriesRequestData();
        requestData.CustomerID = customerid;
        requestData.SeriesIDs = SeriesIDs;
        requestData.deleteSeries = deleteSeries;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取产品)根据系列ids
    /// </summary>
    /// <param name="customerid"></param>
    /// <param name="SeriesIDs"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetAllCustomerProduceBySeriesIDs(int customerid, List<int> SeriesIDs, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches all products of the listed series. It reuses the brand-series DTO and gives an
        // explicit 300-second timeout.
        string curUrl = APIUrl + "/AngellService/GetAllCustomerProduceBySeriesIDs";

        CreateOrDeleteBrandSeriesRequestData requestData = new CreateOrDeleteBrandSeriesRequestData();
        requestData.CustomerID = customerid;
        requestData.SeriesIDs = SeriesIDs;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 300));
    }
    /// <summary>
    /// 获取房间
    /// </summary>
    /// <param name="id"></param>
    /// <param name="type"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRoomTypes(int id, int type, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches room types for a customer and range type.
        string curUrl = APIUrl + "/AngellService/GetRoomTypes";

        GetRoomTypesRequestData requestData = new GetRoomTypesRequestData();
        requestData.CustomerID = id;
        requestData.RangeType = type;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 套图智能优选查询
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="styleID"></param>
    /// <param name="roomType"></param>
    /// <param name="pageIndex"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetAIRoomsService(int customerID, int? styleID, int roomType, int pageIndex, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages AI room suggestions five at a time. A null styleID is serialized as JSON null, and
        // the customer ID goes into the field named CutomerID.
        string curUrl = APIUrl + "/AngellService/GetAIRooms";
        GetAIRoomsRequestData reqestData = new GetAIRoomsRequestData();
        reqestData.CutomerID = customerID;
        reqestData.StyleID = styleID;
        reqestData.RoomType = roomType;
        reqestData.PageIndex = pageIndex;
        reqestData.PageSize = 5;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            reqestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(reqestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 分类数据
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCategoryConfigServie(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Posts an empty string, so postDataToService attaches no upload handler and the request
        // carries only headers. The path uses /akservice but goes through the JSON sender.
        string curUrl = APIUrl + "/akservice/GetCategoryConfig";
        StartCoroutine(postDataToService(curUrl, "", successCallback, failCallback));
    }

    /// <summary>
    /// 获取推荐产品
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="productID"></param>
    /// <param name="SeriesID"></param>
    /// <param name="pageIndex"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRecommedingProductsServie(int customerID, int productID, int SeriesID, int pageIndex, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages recommended products six at a time for a product and series, with PurposeType 0
        // and the platform codes.
        string curUrl = APIUrl + "/AngellService/GetRecommedingProductsOnline";
        GetRecommedProductRequestData reqestData = new GetRecommedProductRequestData();
        reqestData.CustomerID = customerID;
        reqestData.ProductID = productID;
        reqestData.SeriesID = SeriesID;
        reqestData.ClientOSType = myClientOSType;
        reqestData.PageIndex = pageIndex;
        reqestData.PurposeType = 0;
        reqestData.DeviceType = myDeviceType;
        reqestData.PageSize = 6;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            reqestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(reqestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }
    /// <summary>
    /// 收藏请求
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="type"></param>
    /// <param name="objectID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personAddFavoriteSerivice(int customerID, int type, int objectID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Adds a favourite of the given type and object ID for a customer.
        string curUrl = APIUrl + "/AngellService/AddCustomerFavorite";
        CustomerAddFavoriteRequestData addData = new CustomerAddFavoriteRequestData();

        addData.CustomerID = customerID;
        addData.Type = type;
        addData.ObjectID = objectID;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            addData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(addData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 取消收藏
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="type"></param>
    /// <param name="objectID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personDelFavoriteSerivice(int customerID, int type, int objectID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Removes a favourite through the form-based PostService. The DTO is serialized to JSON
        // here, and PostService parses it back to build the form and also stores it in the local
        // log.
        string curUrl = APIUrl + "/akservice/DoDelFavorite";
        DelFavoriteRequestData addData = new DelFavoriteRequestData();

        addData.customerID = customerID;
        addData.objectType = type;
       
        addData.objectID = objectID;
        string jsonData = JsonConvert.SerializeObject(addData);
        StartCoroutine(PostService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 取消收藏
    /// </summary>
    /// <param name="url"></param>
    /// <param name="jsonStr"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public IEnumerator PostService(string url, string jsonStr, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Coroutine for the delete-favourite endpoint; it must be started with StartCoroutine,
        // since calling it alone only creates an iterator. It posts objectID, objectType and
        // customerID as form fields once, with no retry and no timeout set.
        DelFavoriteRequestData addData = Newtonsoft.Json.JsonConvert.DeserializeObject<DelFavoriteRequestData>(jsonStr);
       
        WWWForm form = new WWWForm();
        form.AddField("objectID", addData.objectID);
        form.AddField("objectType", addData.objectType);
        form.AddField("customerID", addData.customerID);

        using (UnityWebRequest www = UnityWebRequest.Post(url, form))
        {
            yield return www.SendWebRequest();

            // Any non-success result, including HTTP 4xx and 5xx, sends the raw response text to
            // failCallback with no defaultData wrapper and no userInfoStr. Only the local log
            // records the outcome; nothing is reported remotely.
            if (www.result != UnityWebRequest.Result.Success)
            {
                failCallback(www.downloadHandler.text);
                PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, "", "", false);
            }
            else
            {
                successCallback(www.downloadHandler.text);
                PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, "", "", true);
            }
        }
    }

    /// <summary>
    /// 反馈请求
    /// </summary>
    /// <param name="Content"></param>
    /// <param name="Type"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personUploadFeedBackSerivice(string Content, int Type, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends feedback as one form field, 'FeedbackJson', holding the JSON of content, type and
        // the ZFTools customer ID, through the retrying form sender.
        string curUrl = APIUrl + "/akservice/UploadFeedBack";
        UploadFeedBackRequestData addData = new UploadFeedBackRequestData();
        addData.Content = Content;
        addData.Type = Type;
        addData.UserID = ZFTools.GetCustomerID();
        string jsonData = JsonConvert.SerializeObject(addData);
        Dictionary<string, object> field = new Dictionary<string, object>();
        field.Add("FeedbackJson", jsonData);
        StartCoroutine(postDataToAKService(curUrl, field, successCallback, failCallback));
    }
    /// <summary>
    /// 获取色币页面信息
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRenderFeesService(int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches the render-coin fee page for a customer.
        string curUrl = APIUrl + "/AngellService/GetRenderFees";

        GetRenderFeesRequestData requestData = new GetRenderFeesRequestData();
        requestData.CustomerID = customerID;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }
    /// <summary>
    /// 获取色币
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetCoinCountService(int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches a customer's render-coin balance, sending the OS code.
        string curUrl = APIUrl + "/AngellService/GetCustomerRenderCoinBalance";

        GetRenderCoinRequestData requestData = new GetRenderCoinRequestData();
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取渲染设置接口
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetRenderConfigService(int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches render settings as a single page of 100 entries with DisplayVideoConfig 1.
        string curUrl = APIUrl + "/AngellService/GetRenderConfig";

        GetRenderConfigRequestData requestData = new GetRenderConfigRequestData();
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.PageIndex = 1;
        requestData.PageSize = 100;
        requestData.DisplayVideoConfig = 1;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 重新渲染获取分辩率
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="renderIDs"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetValidResolutionForRenderIDService(int customerID, List<int> renderIDs, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Asks which resolutions are valid for re-rendering the listed render IDs.
        string curUrl = APIUrl + "/AngellService/GetValidResolutionForRenderID";

        GetValidResolutionForRenderIDRequestData requestData = new GetValidResolutionForRenderIDRequestData();
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.RenderIDs = renderIDs;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }
    /// <summary>
    /// 以新分辨率重新渲染
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="renderID"></param>
    /// <param name="resolutionID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personRenderWithNewResolutionService(int customerID, int renderID,int resolutionID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Re-renders one render with the chosen export resolution ID.
        string curUrl = APIUrl + "/AngellService/RenderWithNewResolution";

        RenderWithNewResolutionlRequestData requestData = new RenderWithNewResolutionlRequestData();
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.RenderID = renderID;
        requestData.ExportImageResolutionID = resolutionID;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 产品绑定获取最新许可码
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="code"></param>
    /// <param name="verify"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personBindLoginService(string phoneNum, string code, string verify, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Logs in by licence code. The phone and verify code go in plain text, with AppID 0 and
        // the plain device ID.
        string curUrl = APIUrl + "/AngellService/DeviceLoginByLicenseCode";

        BindLicenseRequestData requestData = new BindLicenseRequestData();
        requestData.PhoneNumber = phoneNum;
        requestData.LicenseCode = code;
        requestData.VerifyCode = verify;
        requestData.DeviceType = myDeviceType;
        requestData.DeviceID = ZFTools.GetDeviceID();
        requestData.AppID = 0;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 产品绑定发验证码
    /// </summary>
    /// <param name="phoneNum"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void SendPhoneVerifyCodeForPadBind(string phoneNum, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends a phone code for pad binding with AppID 0; only the phone number and language go
        // in the body.
        string curUrl = APIUrl + "/AngellService/SendPhoneCode";

        SendPhoneRequestData requestData = new SendPhoneRequestData();
        requestData.PhoneNumber = phoneNum;
        requestData.AppID = 0;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取会员升级信息
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personGetFeeConfsService(int customerID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches upgrade fee options from the /YZApp path rather than /AngellService. The OS code
        // is sent twice, as ClientOSType and OSType, and ReturnNotOnlyOneYear is true.
        string curUrl = APIUrl + "/YZApp/GetUpgradeFeeConfs";

        GetUpgradeFeeConfsRequestData requestData = new GetUpgradeFeeConfsRequestData();
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.ReturnNotOnlyOneYear = true;
        requestData.OSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 升级
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="licenseCode"></param>
    /// <param name="periodType">1=>1M，3=>3M，6=>6M，12=>12M</param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void personMemberShipGetQCUrlService(int customerID, string licenseCode, int periodType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {

        // Requests a payment QR URL for a licence. periodType is passed through unchanged, with no
        // check against the 1, 3, 6 and 12 listed above.
        string curUrl = APIUrl + "/YZApp/LicenseMemberShipGetQCUrl";

        MemberShipGetQCUrlRequestData requestData = new MemberShipGetQCUrlRequestData();
        requestData.CustomerID = customerID;
        requestData.LicenseCode = licenseCode;
        requestData.PeriodType = periodType;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 提交渲染
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void SubmitRenderService(SubmitRenderRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Submits a render request built by the caller, adding the OS code and language to it
        // before serializing.
        string curUrl = APIUrl + "/AngellService/SubmitRenderRequest";

        SubmitRenderRequestData requestData = new SubmitRenderRequestData();
        requestData = data;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取渲染项目状态信息接口
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="renderIDs"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void MultipleRenderProejctStatusService(int customerID, List<int> renderIDs, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Polls status for several render projects in one request.
        string curUrl = APIUrl + "/AngellService/GetMultipleRenderProejctStatus";

        GetRenderProejctStatusRequestData requestData = new GetRenderProejctStatusRequestData();
        requestData.CustomerID = customerID;
        requestData.ClientOSType = myClientOSType;
        requestData.RenderProjectIDList = renderIDs;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取提示列表
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetIntroducitonService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches company introduction tips for the ZFTools customer.
        string curUrl = APIUrl + "/AngellService/GetCompanyIntroductions";

        GetIntroductionRequestData requestData = new GetIntroductionRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// Marks one reminder as read for the ZFTools customer.
    /// </summary>
    public void ReadReminderService(int remindID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string curUrl = APIUrl + "/AngellService/ReadReminder";

        ReadReminderRequestData requestData = new ReadReminderRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ReminderID = remindID;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }



    /// <summary>
    /// 获取多级菜单
    /// </summary>
    /// <param name="purpose"></param>
    /// <param name="CanUseIn3D"></param>
    /// <param name="clientMenuID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void CategoryMetaService(int purpose, bool CanUseIn3D, int? clientMenuID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches category metadata. A null clientMenuID is sent as JSON null, and CanUseIn3D
        // fills the Has3DModel field.
        string curUrl = APIUrl + "/AngellService/GetProductCategoryMetaData";

        CategoryMetaRequestData requestData = new CategoryMetaRequestData();
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.PurposeType = purpose;
        requestData.ClientOSType = myClientOSType;
        requestData.ClientMenuID = clientMenuID;
        requestData.Has3DModel = CanUseIn3D;

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 检查版本
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void checkVersionService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Asks for the latest app version. AppId is a fixed string, the internal version comes
        // from ZFTools, and the OS code goes in ClientType.
        string curUrl = APIUrl + "/AngellService/GetLatestAppVersion";

        CheckVersionRequestData requestData = new CheckVersionRequestData();
        requestData.AppId = "YOUR_APP_ID";
        requestData.AppInternalVersion = ZFTools.InterVersion;
        requestData.ClientType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        // A ZFTools customer ID of 0 is written as JSON null rather than 0.
        if (ZFTools.GetCustomerID() == 0)
        {
            requestData.CustomerID = null;
        }
        else
        {
            requestData.CustomerID = ZFTools.GetCustomerID();
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// 联系我们
    /// </summary>
    /// <param name="phoneNumber"></param>
    /// <param name="name"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void OMCustomerEnquiryService(string phoneNumber, string name, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends a contact enquiry with name and phone. As in the version check, a ZFTools customer
        // ID of 0 becomes null.
        string curUrl = APIUrl + "/AngellService/OMCustomerEnquiry";

        OMCustomerEnquiryRequestData requestData = new OMCustomerEnquiryRequestData();
        requestData.PhoneNumber = phoneNumber;
        requestData.Name = name;
        requestData.DeviceType = myDeviceType;
        requestData.ClientType = myClientOSType;
        if (ZFTools.GetCustomerID() == 0)
        {
            requestData.CustomerID = null;
        }
        else
        {
            requestData.CustomerID = ZFTools.GetCustomerID();
        }
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 切换业务模式
    /// </summary>
    /// <param name="rangeType"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateRangeTypeSerivece(int rangeType, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Switches the customer's business range type to the given value.
        string curUrl = APIUrl + "/AngellService/DeviceUpdateRangeType";

        RangeTypeRequestData requestData = new RangeTypeRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ToRangeType = rangeType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 更新设置
    /// </summary>
    /// <param name="DisplayLogoOnBrochure"></param>
    /// <param name="DisplayLogoOnDesign"></param>
    /// <param name="DisplayLogoOnQuotation"></param>
    /// <param name="dontDisplayProductPrice"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateCustomerPreference(int DisplayLogoOnBrochure, int DisplayLogoOnDesign
        , int DisplayLogoOnQuotation, int dontDisplayProductPrice, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Saves display preferences as four integer flags, with the platform codes.
        string curUrl = APIUrl + "/AngellService/UpdateCustomerPreference";

        UpdateCustomerPreferenceRequestData requestData = new UpdateCustomerPreferenceRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.DisplayLogoOnBrochure = DisplayLogoOnBrochure;
        requestData.DisplayLogoOnDesign = DisplayLogoOnDesign;
        requestData.DisplayLogoOnQuotation = DisplayLogoOnQuotation;
        requestData.dontDisplayProductPrice = dontDisplayProductPrice;
        requestData.DeviceType = myDeviceType;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取设置
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetCustomerPreference(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Reads those preferences back for the ZFTools customer.
        string curUrl = APIUrl + "/AngellService/GetCustomerPreference";

        GetCustomerPreferenceRequestData requestData = new GetCustomerPreferenceRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.DeviceType = myDeviceType;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 获取房间类型
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetAIRoomTypeService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches AI room types; the customer ID goes into the CutomerID field.
        string curUrl = APIUrl + "/AngellService/GetAIRoomTypes";
        AIRoomTypeRequestData requestData = new AIRoomTypeRequestData();
        requestData.CutomerID = ZFTools.GetCustomerID();
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }
    /// <summary>
    /// 保存报价单
    /// </summary>
    /// <param name="data"></param>
    /// <param name="keys"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetSaveQuotation(SaveQuotationOrder2ReqeustData data, List<string> keys, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Saves a quotation through the multipart sender. data is serialized as given and keys are
        // local file paths for the file parts; no language or platform codes are added.
        string curUrl = APIUrl + "/AngellService/SaveQuotationOrder2";
        string jsonData = JsonConvert.SerializeObject(data);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, keys, successCallback, failCallback));
    }

    /// <summary>
    /// 获取报价单
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="flag"></param>
    /// <param name="pageIndex"></param>
    /// <param name="pageCount"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetQuotationOrder(string guid, string flag, int pageIndex, int pageCount, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages quotations for a client GUID. flag is sent as a string in
        // HasSubmitToFinanceAuditingFlag.
        string curUrl = APIUrl + "/AngellService/GetQuotationOrdere2s";
        GetQuotationOrdere2sRequestData requestData = new GetQuotationOrdere2sRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientGUID = guid;
        requestData.HasSubmitToFinanceAuditingFlag = flag;
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pageCount;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }

    /// <summary>
    /// 导出CAD
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void ExportCAD(string solutionGUID, string clientGUID, string email, string format, string json, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Requests a DWG export of a solution to an email address. The caller's solution JSON is
        // embedded as one string field, so the body grows with the solution.
        string curUrl = APIUrl + "/AngellService/ExportHouseLayoutSolutionToDWGWithID";
        ExportCADRequestData requestData = new ExportCADRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.SolutionGUID = solutionGUID;
        requestData.EmailAddress = email;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.Format = format;
        requestData.SolutionJsonContent = json;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }
    /// <summary>
    /// 获取CAD数据
    /// </summary>
    /// <param name="IDs"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetCADImage(List<int> IDs, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches CAD images for the listed export IDs.
        string curUrl = APIUrl + "/AngellService/GetHouseLayoutSolutionCADImage";
        GetCADImageRequestData requestData = new GetCADImageRequestData();
        requestData.ExportDWGIDs = IDs;
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取CAD数据Urls
    /// </summary>
    /// <param name="dwgID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetURLsForDwgGenerated(int dwgID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches download URLs for one generated DWG.
        string curUrl = APIUrl + "/AngellService/GetURLsForDwgGenerated";
        GetURLsForDwgGeneratedRequestData requestData = new GetURLsForDwgGeneratedRequestData();
        requestData.DwgID = dwgID;
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// Asks the server to export a quotation, found by GUID, to Excel.
    /// </summary>
    public void ExportOrder(string guid, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string curUrl = APIUrl + "/AngellService/ExportQuotationOrderToExcelWithID";
        ExportExcelRequestData requestData = new ExportExcelRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.GUID = guid;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// Fetches Excel download URLs by quotation GUID, with ExcelID fixed at 0.
    /// </summary>
    public void GetURLsForExcelGenerated(string ExcelOrderGUID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string curUrl = APIUrl + "/AngellService/GetURLsForExcelGenerated";
        GetURLsForExcelGeneratedRequestData requestData = new GetURLsForExcelGeneratedRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ExcelID = 0;
        requestData.QuotationOrderGUID = ExcelOrderGUID;
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }
    /// <summary>
    /// 删除报价单
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void DeleteOrder(string guid, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Deletes a quotation by GUID.
        string curUrl = APIUrl + "/AngellService/DeleteQuotationOrder2";
        DeleteQuotationOrdeRequest requestData = new DeleteQuotationOrdeRequest();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.GUID = guid;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// Fetches the quotation notes and bank details for the ZFTools customer.
    /// </summary>
    public void GetQuotationOrderNoteAndBankInfo(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string curUrl = APIUrl + "/AngellService/GetQuotationOrderNoteAndBankInfo";
        GetQuotationOrderNoteAndBankInfoRequestData requestData = new GetQuotationOrderNoteAndBankInfoRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// Saves quotation notes and bank entries; updateCompany is sent as UpdateCompany.
    /// </summary>
    public void SaveQuotationOrderNoteAndBankInfo(bool updateCompany, List<string> Notes, List<OrderNoteAndBankInfoBanks> Banks, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string curUrl = APIUrl + "/AngellService/SaveQuotationOrderNoteAndBankInfo";
        SaveQuotationOrderNoteAndBankInfoRequestData requestData = new SaveQuotationOrderNoteAndBankInfoRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.UpdateCompany = updateCompany;
        requestData.Notes = Notes;
        requestData.Banks = Banks;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 订单模板
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetCustomerOrderTemplatePPT(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {

        // Fetches the order template. It returns at once, without calling either callback, when
        // ZFTools holds no stored login JSON, so a caller waiting on a callback gets none.
        string curUrl = APIUrl + "/AngellService/GetCustomerOrderTemplatePPT";
        string currentLogUserStr = ZFTools.GetLoginD3UserDataJsonStr();
        if (string.IsNullOrEmpty(currentLogUserStr))
        {
            return;
        }
        // The stored login JSON must parse as MutilDeviceLoginReponseResultData; a malformed
        // string throws here before any request starts.
        MutilDeviceLoginReponseResultData currentLoginData = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(currentLogUserStr);
        GetCustomerOrderTemplatePPTRequest requestData = new GetCustomerOrderTemplatePPTRequest();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.DeviceType = myDeviceType;
        requestData.OSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取小区名称
    /// </summary>
    /// <param name="proAndCity"></param>
    /// <param name="coutry"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetSELVELORCommunityNames(string proAndCity, string coutry, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    { 
        // Looks up community names. proAndCity is split on '-', so 'P-C' gives province P and city
        // C. With fewer than two parts both stay unset, and with more, as in 'P-C-D', the parts
        // after the second are ignored.
        string curUrl = APIUrl + "/AngellService/GetSELVELORCommunityNames";
        GetSELVELORCommunityNamesRequestData requestData = new GetSELVELORCommunityNamesRequestData();
        string[] citys =proAndCity.Split('-',System.StringSplitOptions.None);
        if (citys.Length>=2)
        {
            requestData.ProvienceName = citys[0];
            requestData.CityName = citys[1];
        }
        requestData.QueryCommunityName = coutry;
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.DeviceType = myDeviceType;
        requestData.OSType = myClientOSType;
        requestData.Version = ZFTools.Verison;
        requestData.InternalVersion = ZFTools.InterVersion;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取小区信息
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetSELVELORSolutionJsonData(string names, string commitePos, int index, int pageSize, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages solution JSONs for a community, splitting names on '-' the same way as the lookup
        // above.
        string curUrl = APIUrl + "/AngellService/GetSELVELORSolutionJsons";
        GetSELVELORSolutionJsonsRequestData requestData = new GetSELVELORSolutionJsonsRequestData();

        string[] citys = names.Split('-', System.StringSplitOptions.None);
        if (citys.Length >= 2)
        {
            requestData.ProvienceName = citys[0];
            requestData.CityName = citys[1];
        }

        requestData.CommunityName = commitePos;
        requestData.PageIndex = index;
        requestData.PageSize = pageSize;
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.DeviceType = myDeviceType;
        requestData.OSType = myClientOSType;
        requestData.Version = ZFTools.Verison;
        requestData.InternalVersion = ZFTools.InterVersion;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// 获取产品参数列表
    /// </summary>
    /// <param name="data"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetProductSummaries(GetProductsRequestData data, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string userInfoStr = "")
    {
        // Fetches product summaries. The codes are fixed at 2 and 2 on data itself, and
        // userInfoStr is echoed with a 300-second timeout.
        string curUrl = APIUrl + "/AngellService/GetProductSummaries";
        data.ClientOSType = 2;
        data.DeviceType = 2;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            data.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(data);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback,300, userInfoStr));
    }

    /// <summary>
    /// 获取材料分类
    /// </summary>
    /// <param name="ProductID"></param>
    /// <param name="MaterialCategoryID"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetMaterialCategory(long? ProductID, int MaterialCategoryID, RequestSuccessCallback successCallback, RequestFailCallback failCallback, bool dispalyall)
    {
        // Fetches material categories. A MaterialCategoryID of -1 leaves the field unset, yet
        // userInfoStr is still the ID text, e.g. '-1'. dispalyall fills DisplayAll, and a null
        // ProductID is sent as null.
        string curUrl = APIUrl + "/AngellService/GetMaterialCategories";
        RequestMaterailCategoryData requestData = new RequestMaterailCategoryData();
        requestData.ProductID = ProductID;
        requestData.CustomerID = ZFTools.GetCustomerID();
        if (MaterialCategoryID != -1)
        {
            requestData.MaterialCategoryID = MaterialCategoryID;
        }
        requestData.DeviceType = myDeviceType;
        requestData.ClientOSType = myClientOSType;
        requestData.DisplayAll = dispalyall;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback,300,MaterialCategoryID.ToString()));

    }

    /// <summary>
    /// 获取材料分类材料
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetMaterialByCategoryID(int categoryID, int pageIndex, int pagesize, int type, string serchchar, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages materials for one category with a type and search text.
        string curUrl = APIUrl + "/AngellService/GetMaterials";
        RequestMaterailsData requestData = new RequestMaterailsData();

        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.DeviceType = myDeviceType;
        requestData.ClientOSType = myClientOSType;
        requestData.PageIndex = pageIndex;
        requestData.PageSize = pagesize;
        requestData.CategoryID = categoryID;
        requestData.Type = type;
        requestData.SearchChar = serchchar;


        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));

    }


    /// <summary>
    /// 获取收藏分组
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetGroupCategories(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches favourite-group categories. Like the template call, it returns without any
        // callback when there is no stored login JSON, and the company ID comes from that stored
        // login.
        string currentLogUserStr = ZFTools.GetLoginD3UserDataJsonStr();
        if (string.IsNullOrEmpty(currentLogUserStr))
        {
            return;
        }
        MutilDeviceLoginReponseResultData currentLoginData = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(currentLogUserStr);

        RequestGetGroupCategoriesData requestData = new RequestGetGroupCategoriesData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.CompanyID = currentLoginData.CompanyID;
        requestData.BusinessRangeType = currentLoginData.CompanyID;
        requestData.DeviceType = myDeviceType;
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string curUrl = APIUrl + "/AngellService/GetGroupCategories";
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 保存收藏
    /// </summary>
    /// <param name="data"></param>
    /// <param name="keys"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void AddCustomerFavoriteGroup(RequestFavoriteGroupsData data, List<string> keys, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Saves a favourite group with images through the multipart sender; data is serialized as
        // given.
        string curUrl = APIUrl + "/AngellService/AddCustomerFavoriteGroup";
        string jsonData = JsonConvert.SerializeObject(data);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, keys, successCallback, failCallback));
    }

    /// <summary>
    /// 8AKIPA  AddCustomerFavoriteGroup 接口
    /// </summary>
    /// <param name="data"></param>
    /// <param name="keys"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void AddCustomerFavoriteGroup_iPad(RequestFavoriteGroupsData data, List<string> keys, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Form-based variant for the /akservice path. The group JSON goes in 'jsonString', the
        // ZFTools ID in 'LoginCustomID' and 'Windows' in 'ClientType'. Each path in keys must name
        // a readable file.
        string saveJsonParam = JsonConvert.SerializeObject(data);
        string curUrl = APIUrl + "/akservice/CollectFavoriteGroup";
        Dictionary<string, object> field = new Dictionary<string, object>();
        field.Add("LoginCustomID", ZFTools.GetCustomerID());
        field.Add("jsonString", saveJsonParam);
        field.Add("ClientType", "Windows");
        StartCoroutine(postImageAndDataAKService(curUrl, field, keys, successCallback, failCallback));
    }

    /// <summary>
    /// 移除收藏
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void RemoveFavrioutGroups(string guid, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Cancels a favourite group by GUID through the retrying form sender.
        string curUrl = APIUrl + "/akservice/CancelFavoriteGroup";
        Dictionary<string, object> field = new Dictionary<string, object>();
        field.Add("LoginCustomID", ZFTools.GetCustomerID());
        field.Add("Guid", guid);
        StartCoroutine( postDataToAKService(curUrl, field, successCallback, failCallback, 300, "1"));
    }

    /// <summary>
    /// Pages the favourite list ten at a time with type 3. The language is added as a form field
    /// only when curLanguageStr is set, following the zh-hans rule.
    /// </summary>
    public void GetMyFavoriteList(int index, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        string curUrl = APIUrl + "/akservice/GetMyFavoriteList";
        Dictionary<string, object> field = new Dictionary<string, object>();
        field.Add("CustomerID", ZFTools.GetCustomerID());
        field.Add("PageSize", 10);
        field.Add("PageIndex", index);
        field.Add("type",3);
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            string language = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
            field.Add("LanguageCode", language);
        }
        StartCoroutine(postDataToAKService(curUrl, field, successCallback, failCallback, 300, "1"));
    }



    /// <summary>
    /// 方案收藏
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="favrioutState"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void RoomSolutionFavriout(string guid, bool favrioutState, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {

        // favrioutState picks the endpoint: true adds the solution to favourites and false removes
        // it. The body is the same either way.
        string curUrl = "";
        if (favrioutState)
        {
            curUrl = APIUrl + "/AngellService/AddHouseLayoutSolutionToCustomerFavorite";
        }
        else
        {
            curUrl = APIUrl + "/AngellService/RemoveHouseLayoutSolutionRomCustomerFavorite";
        }

        HouseLayoutSolutionRoomFavrioutRequestData requestData = new HouseLayoutSolutionRoomFavrioutRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.SolutionGUID = guid;

        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }

        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }



    /// <summary>
    /// 获取上传的素材图片
    /// </summary>
    /// <param name="customerID"></param>
    /// <param name="pageNum"></param>
    /// <param name="pageSize"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetCustomerUploadImages(int customerID, int pageNum, int pageSize, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Pages uploaded images through the form sender. Category and style go as empty strings,
        // and the field names are lower-case.
        string curUrl = APIUrl + "/akservice/GetUserDefandImage";
        Dictionary<string, object> field = new Dictionary<string, object>();
        field.Add("customID", customerID);
        field.Add("categoryID", "");
        field.Add("pagesize", pageSize);
        field.Add("page", pageNum);
        field.Add("styleID", "");
        StartCoroutine(postDataToAKService(curUrl, field, successCallback, failCallback, 300, "1"));
    }

    /// <summary>
    /// 公司LOGO
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void CompanyLogosService(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches the company mini logos for the ZFTools customer.
        string curUrl = APIUrl + "/AngellService/GetCompanyMiniLogos";
        GetCompanyMiniLogosRequestData requestData = new GetCompanyMiniLogosRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取收藏分组详情
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GroupDetailService(string guid, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches one favourite group's details by relation GUID.
        string curUrl = APIUrl + "/AngellService/GetCustomerFavoriteGroupDetail";
        FavrioutGroupsDetailsRequestData requestData = new FavrioutGroupsDetailsRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.RelationGUID = guid;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 获取分组详情
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GroupDetailOnlineService(string guid, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends the same body as GroupDetailService to the Online endpoint.
        string curUrl = APIUrl + "/AngellService/GetCustomerFavoriteGroupDetailOnline";

        FavrioutGroupsDetailsRequestData requestData = new FavrioutGroupsDetailsRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.RelationGUID = guid;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }


    /// <summary>
    /// 上传请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="name"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UploadFiles(string url, string name, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Uploads one local file: the url argument is the file path, and the dto part is the empty
        // object '{}'.
        string curUrl = APIUrl + "/AngellService/CommonUploadFiles";
        List<string> paths = new List<string>();
        paths.Add(url);
        StartCoroutine(postImageAndDataToservice(curUrl, "{}", paths, successCallback, failCallback));
    }

    /// <summary>
    /// 扫描平面图
    /// </summary>
    /// <param name="path"></param>
    /// <param name="type"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void ScanHouseLayoutDiagramService(string path, int type, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends a floor-plan scan request with a local path string, a scan type and a scale, using
        // a 30-second timeout per attempt. The path is sent as text, not as a file.
        string curUrl = APIUrl + "/AngellService/ScanCoreHouseLayoutDiagram";

        ScanCoreHouseLayoutDiagramReqeustData requestData = new ScanCoreHouseLayoutDiagramReqeustData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.TmpFileLocalPath = path;
        requestData.ScanType = type;
        // ShareMethods.currentProgramData and its houseLayoutSolutionDiagramDto must be set before
        // this call, since the scale is read through both.
        requestData.Scale = ShareMethods.currentProgramData.houseLayoutSolutionDiagramDto.scale;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback,30));
    }

    /// <summary>
    /// 智能识别DWG文件接口
    /// </summary>
    /// <param name="path"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void IdentifyLayoutDwgToDxf(string path, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Sends a DWG path for recognition with a 600-second timeout per attempt, so three
        // attempts can take about thirty minutes before failCallback runs.
        string curUrl = APIUrl + "/AngellService/IdentifyLayoutDwgToDxf";

        ScanCoreHouseLayoutDiagramReqeustData requestData = new ScanCoreHouseLayoutDiagramReqeustData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        requestData.DeviceType = myDeviceType;
        requestData.TmpFileLocalPath = path;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback,600));

    }

    /// <summary>
    /// 更新身份
    /// </summary>
    /// <param name="type"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateCustomerIdentity(int type, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Updates the customer's business identity type.
        string curUrl = APIUrl + "/AngellService/UpdateCustomerBusinessIdentityType";
        UpdateCustomeIdentityTypeRequetData requestData = new UpdateCustomeIdentityTypeRequetData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.IdentityType = type;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 地址更新请求
    /// </summary>
    /// <param name="address"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateIndentityAddressDetail(string address, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Updates the customer's address text.
        string curUrl = APIUrl + "/AngellService/UpdateCustomerAddressDetail";
        UpdateIdentityAddress requestData = new UpdateIdentityAddress();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.CustomerAddressDetail = address;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 姓名更新
    /// </summary>
    /// <param name="name"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void UpdateIndentityName(string name, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Updates the customer's basic-info name.
        string curUrl = APIUrl + "/AngellService/UpdateCustomerBasicInfoName";
        UpdateIdentityName requestData = new UpdateIdentityName();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.CustomerBasicInfoName = name;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 全景图
    /// </summary>
    /// <param name="requestData"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void RenderHousePanoramaService(RenderHousePanoramaRequestData requestData, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {

        // Requests panorama renders of a layout solution. The customer ID, OS code and language
        // are set on the caller's DTO, which is then serialized.
        string curUrl = APIUrl + "/AngellService/RenderHouseLayoutSolution2ImagePanorama";



        new RenderHousePanoramaRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.ClientOSType = myClientOSType;
        RenderHousePanoramaRequestData panoramaRequestData = requestData;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(panoramaRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    ///  漫游
    /// </summary>
    /// <param name="requestData"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GenerateKrPanoNavUrlService(GenerateKrPanoNavUrlRequestData requestData, string GUID, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Generates a panorama tour URL with a fixed style name and background music ID 2. The
        // 1800-second timeout allows thirty minutes per attempt, and GUID is echoed to the
        // callback.
        string curUrl = APIUrl + "/AngellService/GenerateKrPanoNavUrl"; ;

        new GenerateKrPanoNavUrlRequestData();
        requestData.PanoNavStyle = "全屋漫游风格";
        requestData.BackGroundMusicID = 2;
        requestData.CustomerID = ZFTools.GetCustomerID();
        GenerateKrPanoNavUrlRequestData panoramaRequestData = requestData;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(panoramaRequestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 1800, GUID));
    }

    /// <summary>
    /// 价格明细
    /// </summary>
    /// <param name="requestData"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetProductSalePriceDetailsToService(GetProductSalePriceDetailsRequestData requestData, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Fetches sale-price details, setting the customer ID, OS code and language on the passed
        // DTO.
        string curUrl = APIUrl + "/AngellService/GetProductSalePriceDetails";
        GetProductSalePriceDetailsRequestData data = new GetProductSalePriceDetailsRequestData();
        data = requestData;
        data.CustomerID = ZFTools.GetCustomerID();
        data.ClientOSType = myClientOSType;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            data.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(data);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback));
    }

    /// <summary>
    /// 是否允许日志
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void GetIsLogEnabled(RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Asks whether logging is enabled, with a 10-second timeout. Because its URL contains
        // 'IsLogEnabled', its own failures are not reported to the log endpoint.
        string curUrl = APIUrl + "/AngellService/IsLogEnabled";

        IsLogEnabledRequest requestData = new IsLogEnabledRequest();
        requestData.CustomerID = ZFTools.GetCustomerID();
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
                requestData.ClientType = 8;
                break;
            case MyDeviceType.Android:
                requestData.ClientType = 7;
                break;
            case MyDeviceType.iPad:
                requestData.ClientType = 9;
                break;
            case MyDeviceType.Windows:
                requestData.ClientType = 6;
                break;

            case MyDeviceType.WebGL:
                requestData.ClientType = 3;
                break;
        }
        requestData.ClientType = 6;
        if (!string.IsNullOrEmpty(CSencesController.curLanguageStr))
        {
            requestData.LanguageCode = CSencesController.curLanguageStr.ToLower() == "zh-hans" ? "" : CSencesController.toServerLanguageStr;
        }
        string jsonData = JsonConvert.SerializeObject(requestData);
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 10));
    }
    /// <summary>
    /// SendLogToServer
    /// </summary>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    public void SendLogToServer(SendLogToServerRequest data, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string userInfoStr = "")
    {
        // Uploads a diagnostic record. Version, device info and customer ID are filled in, and the
        // device type maps to a client code: iPhone 8, Android 7, iPad 9, Windows 6, WebGL 3.
        // Other device types leave ClientType as the caller set it.
        string curUrl = APIUrl + "/AngellService/SendLogToServer";
        data.VersionInfo = ZFTools.Verison;
        data.DeviceInfo = ZFTools.GetCurDeviceInfo();
        data.CustomerID = ZFTools.GetCustomerID();
        switch (ShareMethods.curDeviceType)
        {
            case MyDeviceType.iPhone:
                data.ClientType = 8;
                break;
            case MyDeviceType.Android:
                data.ClientType = 7;
                break;
            case MyDeviceType.iPad:
                data.ClientType = 9;
                break;
            case MyDeviceType.Windows:
                data.ClientType = 6;
                break;

            case MyDeviceType.WebGL:
                data.ClientType = 3;
                break;
        }
        // If serialization throws, the body becomes the plain text 'SendLogToServer error = ' plus
        // the message, so a request is still sent.
        string jsonData = "";
        try
        {
            jsonData = JsonConvert.SerializeObject(data);
        }
        catch (System.Exception e)
        {
            jsonData = "SendLogToServer error = " + e.Message;
        }
        // Clearing the parameter only drops this method's reference; the caller's variable still
        // points at its object.
        data = null;
        // Because this URL contains 'SendLogToServer', the sender does not report this request's
        // own failure again.
        StartCoroutine(postDataToService(curUrl, jsonData, successCallback, failCallback, 10, userInfoStr));
    }



    /// <summary>
    /// App诊断 Zip文件上传接口
    /// </summary>
    /// <param name="data"></param>
    /// <param name="zipFilePath"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    /// <param name="userInfoStr"></param>
    public void uploadAppDiagnosisToService(UploadAppDiagnosisRequest data, string zipFilePath, RequestSuccessCallback successCallback, RequestFailCallback failCallback, string userInfoStr = "")
    {
        // Uploads a diagnosis zip through the multipart sender. For this URL the zip part's field
        // name keeps its extension, and nulls are dropped from the indented JSON.
        string curUrl = APIUrl + "/AngellService/UploadAppDiagnosis";
        JsonSerializerSettings settings = new JsonSerializerSettings();
        settings.NullValueHandling = NullValueHandling.Ignore;
        string jsonData = JsonConvert.SerializeObject(data, Formatting.Indented, settings);
        List<string> pathStrList = new List<string>();
        pathStrList.Add(zipFilePath);
        StartCoroutine(postImageAndDataToservice(curUrl, jsonData, pathStrList, successCallback, failCallback));
    }

    /// <summary>
    /// Retrying form sender for /akservice endpoints. The dictionary becomes a WWWForm once, then
    /// up to three POSTs are made with the given timeout. The first HTTP 200 calls successCallback
    /// with the raw body and stops, without examining any success flag in the body. After three
    /// failures failCallback gets a serialized defaultData and an empty userInfoStr. Nothing here
    /// writes to the local log or the remote log.
    /// </summary>
    private IEnumerator postDataToAKService(string url, Dictionary<string, object> dataDic, RequestSuccessCallback successCallback, RequestFailCallback failCallback, int timeout = 300, string userInfoStr = "")
    {
        defaultData _error = new defaultData();

        int tryCount = 3;
        bool isError = false;
        WWWForm form = new WWWForm();
        // Only values whose runtime type is Int32 or String become form fields; a long or a bool,
        // for example, is skipped without notice. A null value has no runtime type, so every value
        // must be non-null.
        foreach (var key in dataDic.Keys)
        {
            if (dataDic[key].GetType().Name == "Int32")
            {
                form.AddField(key, (int)dataDic[key]);
            }
            else if (dataDic[key].GetType().Name == "String")
            {
                form.AddField(key, (string)dataDic[key]);
            }
        }

        // Each attempt builds a new request from the same form. isError carries the last attempt's
        // outcome to the check after the loop.
        for (int i = 0; i < tryCount; ++i)
        {
            using (UnityWebRequest www = UnityWebRequest.Post(url, form))
            {
                // The timeout is in seconds and applies to each attempt separately.
                www.timeout = timeout;
                yield return www.SendWebRequest();

                if (www.result != UnityWebRequest.Result.Success)
                {
                    // Connectivity probe shared by the senders: a POST to a public site with a
                    // 1-second timeout. Its result becomes the suffix of the error code: '1' when
                    // the probe failed too, '0' when it went through, which separates a dead
                    // connection from a failure of this API alone.
                    UnityWebRequest baiduWWW = new UnityWebRequest("https://www.baidu.com/", "POST");
                    baiduWWW.timeout = 1;
                    yield return baiduWWW.SendWebRequest();
                    string curString = "-1";
                    if (baiduWWW.result != UnityWebRequest.Result.Success)
                    {
                        curString = "1";
                    }
                    else
                    {
                        curString = "0";
                    }
                    isError = true;
                    _error.IsOperationSuccess = false;
                    // ConnectionError gives code B5002. Every other failure, including HTTP 4xx
                    // and 5xx that Unity reports as ProtocolError, gives B5003. The letter names
                    // the sender: A here, B for the form multipart, C for JSON, D for JSON
                    // multipart. A refused connection with a failed probe reads '[B5002A_1]'.
                    if (www.result == UnityWebRequest.Result.ConnectionError)
                    {
                        _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5002A_" + curString + "] " + www.error + "," + baiduWWW.error;
                        var log = www.error;
                    }
                    else
                    {
                        _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5003A_" + curString + "] " + www.error + "," + baiduWWW.error;
                        var log = www.error;
                    }

                }
                else if (www.responseCode == 200)
                {
                    _error.IsOperationSuccess = true;
                    _error.ErrorMessage = "";
                    isError = false;
                    string userInfo = www.GetRequestHeader("userInfoStr");
                    successCallback(www.downloadHandler.text, userInfo);
                }
                else
                {
                    // B5005 covers only codes that Unity counts as success but that are not 200,
                    // such as 204; such a response is retried like a failure.
                    isError = true;
                    _error.IsOperationSuccess = false;
                    _error.ErrorMessage = string.Format("前方拥挤 •﹏•，等会儿再来试试 [B5005] {0}", www.responseCode);
                    string log = "responseCode:" + www.responseCode + " handler:" + www.downloadHandler.text;
                }
            }
            if (!isError)
            {
                break;
            }
        }

        // Reached with isError true only after the third failed attempt, so failCallback runs at
        // most once.
        if (isError)
        {
            failCallback(JsonConvert.SerializeObject(_error), "");
        }

    }

    /// <summary>
    /// Single-attempt multipart sender for /akservice. Each file becomes a file part, then the int
    /// and string dictionary values become text parts, and the body is posted with a 500-second
    /// timeout. HTTP 200 calls successCallback with the body alone; other outcomes send a
    /// serialized defaultData to failCallback. There is no retry and no local or remote logging.
    /// </summary>
    private IEnumerator postImageAndDataAKService(string url, Dictionary<string, object> dataDic, List<string> filePathList, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        List<IMultipartFormSection> multipartFormSections = new List<IMultipartFormSection>();


        foreach (var path in filePathList)
        {
            byte[] imageBytes = File.ReadAllBytes(path.Replace("file://", ""));
            string fileName = Path.GetFileName(path);
            string fileName1 = Path.GetFileNameWithoutExtension(path);
            string contentType = "image/*";
            if (fileName.ToLower().Contains(".txt"))
            {
                contentType = "text/plain";
            }

            MultipartFormFileSection multipartFormFile1 = new MultipartFormFileSection(fileName1, imageBytes, fileName, contentType);
            multipartFormSections.Add(multipartFormFile1);

        }
        foreach (var key in dataDic.Keys)
        {
            // Same Int32 and String filter as the form sender; ints are written as decimal text
            // parts.
            if (dataDic[key].GetType().Name == "Int32")
            {
                int curInt = (int)dataDic[key];
                multipartFormSections.Add(new MultipartFormDataSection(key, curInt.ToString()));
            }
            else if (dataDic[key].GetType().Name == "String")
            {
                multipartFormSections.Add(new MultipartFormDataSection(key, (string)dataDic[key]));
            }
        }

        // The serialized sections are followed by '\r\n--' plus the boundary plus '--', the
        // closing delimiter of a multipart body. The Content-Type header names the same boundary
        // so the server can split the parts.
        byte[] boundary = UnityWebRequest.GenerateBoundary();
        byte[] formSections = UnityWebRequest.SerializeFormSections(multipartFormSections, boundary);
        byte[] terminate = Encoding.UTF8.GetBytes(String.Concat("\r\n--", Encoding.UTF8.GetString(boundary), "--"));
        byte[] body = new byte[formSections.Length + terminate.Length];
        Buffer.BlockCopy(formSections, 0, body, 0, formSections.Length);
        Buffer.BlockCopy(terminate, 0, body, formSections.Length, terminate.Length);
        string contentType1 = "multipart/form-data; boundary=" + Encoding.UTF8.GetString(boundary);

        using (var www = new UnityWebRequest(url, "POST"))
        {
            www.timeout = 500;
            UploadHandlerRaw uploadHandlerRaw = new UploadHandlerRaw(body);
            www.uploadHandler = uploadHandlerRaw;
            www.uploadHandler.contentType = contentType1;
            www.downloadHandler = new DownloadHandlerBuffer();
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {

                UnityWebRequest baiduWWW = new UnityWebRequest("https://www.baidu.com/", "POST");
                baiduWWW.timeout = 1;
                yield return baiduWWW.SendWebRequest();
                string curString = "-1";
                if (baiduWWW.result != UnityWebRequest.Result.Success)
                {
                    curString = "1";
                }
                else
                {
                    curString = "0";
                }
                defaultData _error = new defaultData();
                _error.IsOperationSuccess = false;
                if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5002B_" + curString + "] " + www.error + "," + baiduWWW.error;
                }
                else
                {
                    _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5003B_" + curString + "] " + www.error + "," + baiduWWW.error;
                }
                failCallback(JsonConvert.SerializeObject(_error), "");
            }
            else if (www.responseCode == 200)
            {
                successCallback(www.downloadHandler.text);
            }
            else
            {
                defaultData _error = new defaultData();
                _error.IsOperationSuccess = false;
                _error.ErrorMessage = string.Format("前方拥挤 •﹏•，等会儿再来试试 [B5005] {0}", www.responseCode);
                failCallback(JsonConvert.SerializeObject(_error), "");
            }


        }

    }

    /// <summary>
    /// Web 请求
    /// </summary>
    /// <param name="url"></param>
    /// <param name="jsonStr"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    /// <param name="timeout"></param>
    /// <param name="userInfoStr"></param>
    /// <returns></returns>
    private IEnumerator postDataToService(string url, string jsonStr, RequestSuccessCallback successCallback, RequestFailCallback failCallback, int timeout = 300, string userInfoStr = "")
    {
        // Core JSON sender. It logs the request locally, signs it, then makes up to three POSTs
        // with the JSON body. An HTTP 200 ends the loop, and the body's IsOperationSuccess chooses
        // successCallback or failCallback, both with the echoed userInfoStr; transport failures
        // and other codes retry. After three failures failCallback gets a serialized defaultData.
        // Server-declared failures and exhausted retries are also sent to SendLogToServer unless
        // the URL is one of the logging endpoints.
        SendLogToServerRequest _sendLog = null;
        // Recorded before sending and marked as successful; the outcome is logged again below with
        // the response or error text.
        PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, "", "",true);
        // Signature: Unix seconds followed by a new GUID, hashed with HMAC-SHA512 under a fixed
        // key string and Base64-encoded. The 64-byte hash gives an 88-character header value. It
        // is computed once, so all three attempts send the same Authorization value.
        uint interval1 = GetLongTime();
        string guid = System.Guid.NewGuid().ToString();
        string signatureString = interval1.ToString() + guid;
        string key = "YOUR_HMAC_KEY";
        HMACSHA512 hMACSHA512 = new HMACSHA512(System.Text.Encoding.UTF8.GetBytes(key));
        byte[] SignatureByte = hMACSHA512.ComputeHash(System.Text.Encoding.UTF8.GetBytes(signatureString));
        string signature = System.Convert.ToBase64String(SignatureByte);

        defaultData _error = new defaultData();

        int tryCount = 3;
        bool isError = false;
        string apiErrorLog = "";
        for (int i = 0; i < tryCount; ++i)
        {
            using (UnityWebRequest www = new UnityWebRequest(url, "POST"))
            {
                www.timeout = timeout;
                // An empty jsonStr attaches no upload handler, so the POST goes without a body;
                // GetCategoryConfig sends its request this way.
                if (!string.IsNullOrEmpty(jsonStr))
                {
                    byte[] bodyRaw = Encoding.UTF8.GetBytes(jsonStr);
                    www.uploadHandler = new UploadHandlerRaw(bodyRaw);
                }

                // A buffer download handler is set on each attempt so downloadHandler.text can be
                // read in every branch below.
                www.downloadHandler = new DownloadHandlerBuffer();

                www.SetRequestHeader("Content-Type", "application/json");
                www.SetRequestHeader("Authorization", signature);
                // userInfoStr travels as a request header and is read back from the same request
                // object in every outcome, so the callbacks receive exactly the string the caller
                // passed.
                www.SetRequestHeader("userInfoStr", userInfoStr);

                yield return www.SendWebRequest();

                if (www.result != UnityWebRequest.Result.Success)
                {
                    // isError is set before the probe, so the loop retries whatever the probe
                    // result; the probe only changes the message.
                    isError = true;
                    UnityWebRequest baiduWWW = new UnityWebRequest("https://www.baidu.com/", "POST");
                    baiduWWW.timeout = 1;
                    yield return baiduWWW.SendWebRequest();
                    string curString = "-1";
                    if (baiduWWW.result != UnityWebRequest.Result.Success)
                    {
                        curString = "1";
                    }
                    else
                    {
                        curString = "0";
                    }

                    string userInfo = www.GetRequestHeader("userInfoStr");
                    _error.userInfoStr = userInfo;
                    _error.IsOperationSuccess = false;
                    // Same code scheme as the form sender with letter C. apiErrorLog keeps Unity's
                    // error text for the remote report.
                    if (www.result == UnityWebRequest.Result.ConnectionError)
                    {
                        _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5002C_" + curString + "] " + www.error + "," + baiduWWW.error;
                        apiErrorLog = www.error;
                    }
                    else
                    {
                        _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5003C_" + curString + "] " + www.error + "," + baiduWWW.error;
                        apiErrorLog = www.error;
                    }

                }
                else if (www.responseCode == 200)
                {
                    // HTTP 200 does not retry: isError becomes false even when the server reports
                    // failure, so a rejected request gets exactly one failCallback with the
                    // server's own JSON.
                    isError = false;
                    // The body must parse as a defaultData object, since its IsOperationSuccess
                    // decides which callback runs.
                    defaultData data = Newtonsoft.Json.JsonConvert.DeserializeObject<defaultData>(www.downloadHandler.text);
                    if (data.IsOperationSuccess)
                    {
                        string userInfo = www.GetRequestHeader("userInfoStr");
                        successCallback(www.downloadHandler.text, userInfo);
                    }
                    else
                    {
                        string userInfo = www.GetRequestHeader("userInfoStr");
                        failCallback(www.downloadHandler.text, userInfo);
                        // A server-declared failure becomes a report record whose time fields are
                        // all set to now and whose Parameters hold the response body. It is sent
                        // after the loop.
                        _sendLog = new SendLogToServerRequest();
                        _sendLog.MethodName = "AllAPIIsOperationSuccessFalseError";
                        _sendLog.CallerStartTime = System.DateTime.Now;
                        _sendLog.StartTime = System.DateTime.Now;
                        _sendLog.CheckOne = System.DateTime.Now;
                        _sendLog.CheckTwo = System.DateTime.Now;
                        _sendLog.CheckThree = System.DateTime.Now;
                        _sendLog.EndTime = System.DateTime.Now;
                        _sendLog.CallerEndTime = System.DateTime.Now;
                        _sendLog.Parameters = www.downloadHandler.text;
                    }
                    // Second local log entry, this time with the response body and the server's
                    // success flag.
                    PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, www.downloadHandler.text, "", data.IsOperationSuccess);
                }
                else
                {
                    // Codes that Unity treats as success but that are not 200 retry too, reported
                    // as B5005 with the code, e.g. '[B5005] 204'.
                    isError = true;
                    _error.IsOperationSuccess = false;
                    _error.ErrorMessage = string.Format("前方拥挤 •﹏•，等会儿再来试试 [B5005] {0}", www.responseCode);
                    string userInfo = www.GetRequestHeader("userInfoStr");
                    _error.userInfoStr = userInfo;
                    apiErrorLog = "responseCode:" + www.responseCode + " handler:" + www.downloadHandler.text;

                }
            }
            if (!isError)
            {
                break;
            }
        }

        // Exhausted retries: the last attempt's error goes into the report, failCallback gets it
        // with the userInfoStr read from that attempt, and the local log stores the message marked
        // as failed.
        if (isError)
        {
            _sendLog = new SendLogToServerRequest();
            _sendLog.MethodName = "AllWebRequestError";
            _sendLog.CallerStartTime = System.DateTime.Now;
            _sendLog.StartTime = System.DateTime.Now;
            _sendLog.CheckOne = System.DateTime.Now;
            _sendLog.CheckTwo = System.DateTime.Now;
            _sendLog.CheckThree = System.DateTime.Now;
            _sendLog.EndTime = System.DateTime.Now;
            _sendLog.CallerEndTime = System.DateTime.Now;
            _sendLog.Parameters = "api :" + url + " _errorMessage :" + _error.ErrorMessage + apiErrorLog;
            failCallback(JsonConvert.SerializeObject(_error), _error.userInfoStr);

            PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, _error.ErrorMessage, "", false);
        }
       
        // Loop guard: SendLogToServer posts through this same sender, so its own URL and the
        // IsLogEnabled check are excluded. Without the exclusion, a failing log upload would
        // report itself again on every failure.
        if (_sendLog != null && !string.IsNullOrEmpty(url) && !url.Contains("SendLogToServer") && !url.Contains("IsLogEnabled"))
        {
            unityToService.SendLogToServer(_sendLog, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
        }

    }

    /// <summary>
    /// Reads a whole file into one array. FileShare.ReadWrite lets it open a file that another
    /// stream still holds open for writing.
    /// </summary>
    byte[] fileToBytes(string filePath)
    {
        FileStream fs = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        byte[] bytes = new byte[fs.Length];
        fs.Read(bytes, 0, bytes.Length);
        fs.Seek(0, SeekOrigin.Begin);
        fs.Close();
        return bytes;
    }


    /// <summary>
    /// 提交图片和数据
    /// </summary>
    /// <param name="url"></param>
    /// <param name="jsonStr"></param>
    /// <param name="imagePaths"></param>
    /// <param name="successCallback"></param>
    /// <param name="failCallback"></param>
    /// <returns></returns>
    private IEnumerator postImageAndDataToservice(string url, string jsonStr, List<string> imagePaths, RequestSuccessCallback successCallback, RequestFailCallback failCallback)
    {
        // Single-attempt multipart sender for the JSON endpoints. Existing files become file
        // parts, the JSON is appended last as a 'dto' part with type application/json, and the
        // body is posted with a fixed 300-second timeout. HTTP 200 calls successCallback with the
        // body alone, without examining the body's success flag. Any other outcome builds a
        // defaultData for failCallback and a report for SendLogToServer.
        SendLogToServerRequest _sendLog = null;
        string picPath = "";
        // The path list is logged locally only when imagePaths is not null. A null list still
        // sends the dto part.
        if (imagePaths != null)
        {
            picPath = Newtonsoft.Json.JsonConvert.SerializeObject(imagePaths);
            PCDatabase.pcDatabase.AddServiceLogToLogInfo(url, jsonStr, picPath, "",true);
        }

        List<IMultipartFormSection> multipartFormSections = new List<IMultipartFormSection>();
        var dumpShare = new MultipartFormDataSection("dto", jsonStr, "application/json");


        if (imagePaths != null)
        {
            foreach (var path in imagePaths)
            {
                // Null or empty entries are skipped.
                if (string.IsNullOrEmpty(path))
                {
                    continue;
                }
                if (!File.Exists(path) && !File.Exists(path.Replace("file://", "")))
                {
                    continue;
                }
                byte[] imageBytes = fileToBytes(path.Replace("file://", ""));
                string fileName = Path.GetFileName(path);
                string fileName1 = Path.GetFileNameWithoutExtension(path);
                string contentType = "image/*";
                if (fileName.ToLower().Contains(".txt"))
                {
                    contentType = "text/plain";
                }
                else if (fileName.ToLower().Contains(".zip"))
                {
                    contentType = "application/zip";
                    // For diagnosis uploads the part's field name keeps the extension, so
                    // 'diag.zip' is sent under 'diag.zip' rather than 'diag'.
                    if (url.Contains("UploadAppDiagnosis"))
                    {
                        fileName1 = fileName;
                    }
                }

                // Zero-length files add no part at all.
                if (imageBytes.Length > 0)
                {
                    multipartFormSections.Add(new MultipartFormFileSection(fileName1, imageBytes, fileName, contentType));
                }
            }
        }
        // The dto part is added after the files, so it is the last section in the body.
        multipartFormSections.Add(dumpShare);

        byte[] boundary = UnityWebRequest.GenerateBoundary();
        byte[] formSections = UnityWebRequest.SerializeFormSections(multipartFormSections, boundary);
        byte[] terminate = Encoding.UTF8.GetBytes(String.Concat("\r\n--", Encoding.UTF8.GetString(boundary), "--"));
        byte[] body = new byte[formSections.Length + terminate.Length];
        Buffer.BlockCopy(formSections, 0, body, 0, formSections.Length);
        Buffer.BlockCopy(terminate, 0, body, formSections.Length, terminate.Length);
        string contentType1 = "multipart/form-data; boundary=" + Encoding.UTF8.GetString(boundary);


        using (var www = new UnityWebRequest(url, "POST"))
        {
            www.timeout = 300;
            UploadHandlerRaw uploadHandlerRaw = new UploadHandlerRaw(body);
            www.uploadHandler = uploadHandlerRaw;
            www.uploadHandler.contentType = contentType1;
            www.downloadHandler = new DownloadHandlerBuffer();
            yield return www.SendWebRequest();
            if (www.result != UnityWebRequest.Result.Success)
            {
                // Same probe and code scheme as the JSON sender, with letter D.
                UnityWebRequest baiduWWW = new UnityWebRequest("https://www.baidu.com/", "POST");
                baiduWWW.timeout = 1;
                yield return baiduWWW.SendWebRequest();
                string curString = "-1";
                if (baiduWWW.result != UnityWebRequest.Result.Success)
                {
                    curString = "1";
                }
                else
                {
                    curString = "0";
                }

                defaultData _error = new defaultData();
                _error.IsOperationSuccess = false;
                if (www.result == UnityWebRequest.Result.ConnectionError)
                {
                    _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5002D_" + curString + "] " + www.error + "," + baiduWWW.error;
                }
                else
                {
                    _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + " [B5003D_" + curString + "] " + www.error + "," + baiduWWW.error;
                }
                _sendLog = new SendLogToServerRequest();
                _sendLog.MethodName = "PostFileWebRequestError";
                _sendLog.CallerStartTime = System.DateTime.Now;
                _sendLog.StartTime = System.DateTime.Now;
                _sendLog.CheckOne = System.DateTime.Now;
                _sendLog.CheckTwo = System.DateTime.Now;
                _sendLog.CheckThree = System.DateTime.Now;
                _sendLog.EndTime = System.DateTime.Now;
                _sendLog.CallerEndTime = System.DateTime.Now;
                _sendLog.Parameters = "api :" + url + " _errorMessage :" + _error.ErrorMessage + " www.error;" + www.error;

                failCallback(JsonConvert.SerializeObject(_error), "");
            }
            else if (www.responseCode == 200)
            {
                successCallback(www.downloadHandler.text);
            }
            else
            {
                defaultData _error = new defaultData();
                _error.IsOperationSuccess = false;
                // Non-200 codes that Unity treats as success get the localized slow-network text
                // plus ' [B5005] ' and the code, unlike the JSON sender's fixed wording.
                _error.ErrorMessage = MultilingualController.GetLocalizationStringByKey("网络链接较慢, 请再试试") + string.Format(" [B5005] {0}", www.responseCode);
                failCallback(JsonConvert.SerializeObject(_error), "");
                _sendLog = new SendLogToServerRequest();
                _sendLog.MethodName = "PostFileWebRequestError";
                _sendLog.CallerStartTime = System.DateTime.Now;
                _sendLog.StartTime = System.DateTime.Now;
                _sendLog.CheckOne = System.DateTime.Now;
                _sendLog.CheckTwo = System.DateTime.Now;
                _sendLog.CheckThree = System.DateTime.Now;
                _sendLog.EndTime = System.DateTime.Now;
                _sendLog.CallerEndTime = System.DateTime.Now;
                _sendLog.Parameters = "api :" + url + " _errorMessage :" + _error.ErrorMessage + " responseCode:" + www.responseCode + " handler:" + www.downloadHandler.text;
            }

        }

        // Same loop guard as the JSON sender.
        if (_sendLog != null && !string.IsNullOrEmpty(url) && !url.Contains("SendLogToServer") && !url.Contains("IsLogEnabled"))
        {
            unityToService.SendLogToServer(_sendLog, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
        }
    }


    /// <summary>
    /// 日志请求
    /// </summary>
    /// <param name="callBackStr"></param>
    /// <param name="userInfoStr"></param>
    /// <returns></returns>
    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    /// <summary>
    /// When a log upload itself fails, the failure text is passed to UploadAppDiagnosisForError on
    /// a new PCExampleClass instance.
    /// </summary>
    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
        PCExampleClass data = new PCExampleClass();
        data.UploadAppDiagnosisForError(callBackStr);
    }

}
