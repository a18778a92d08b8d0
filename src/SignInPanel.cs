/*
 * Drives a sign-in screen where the user enters a phone number or email, requests a verification
 * code and logs in, plus a small contact panel it opens. Input listeners keep the code button,
 * code field and login button enabled only while the entered identifier looks valid. A code
 * request starts a 60-second countdown coroutine, which ends early if the identifier changes. A
 * successful login stores the user id and serialized user data through ZFTools, then chains server
 * requests; the last callback reads that stored data back to open the identity or home panel. The
 * isPhoneLogin flag, set from the current language, picks which validation and which send-code
 * endpoint apply, and closing the panel stops coroutines and clears the inputs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.Localization;
using UnityEngine.Localization.Settings;



/// <summary>
/// Panel opened by the sign-in screen's contact and trial buttons; it shows a title, an optional
/// contact block and a phone-number block.
/// </summary>
public class ShowCyleLixQRPanel : UIView
{
    public Button closeBtn;
    public Text TitleText;

    public GameObject ContactObj;
    public GameObject PhoneNumberObj;
    public Button CopyBtn;

    public override void Init()
    {
        // Plays the close animation through the attached UiappearAnmiEvent while the object is
        // active; otherwise it calls Close directly.
        closeBtn.onClick.AddListener(() =>
        {
            if (gameObject.activeSelf)
            {
                GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
            }
            else
            {
                Close();
            }
        });
        CopyBtn.onClick.AddListener(() =>
        {
            // Copies a fixed contact number to the system clipboard, then shows a localized
            // confirmation tip.
            GUIUtility.systemCopyBuffer = "13000000000";
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("复制成功!"), 2);
        });
    }

    /// <summary>
    /// Runs the base Open first, then sets the title. needPhoneNumber controls only the contact
    /// block; the phone-number block shows only when the current language is zh-hans, compared
    /// case-insensitively.
    /// </summary>
    public void Open(string TltleText, bool needPhoneNumber)
    {
        Open();

        TitleText.text = TltleText;
        
        this.ContactObj.SetActive(needPhoneNumber);
        if (CSencesController.curLanguageStr.ToLower() == "zh-hans")
        {
            this.PhoneNumberObj.SetActive(true);
        }
        else
        {
            this.PhoneNumberObj.SetActive(false);
        }
        
    }

    public override void Close()
    {
        base.Close();
    }
}

public class SignInPanel : UIView
{
    public Text LogInTitle;
    public InputField PhoneNumberField;
    public InputField TestField;
    public InputField LicensField;
    public Button TestBtn;
    public Text TestBtnText;
    public Button GetLicensBtn;
    public Button LogInBtn;
    public Button AgreenmentBtn;
    public Button phoneLoginBtn;
    public Button emailLoginBtn;
    public Button ContactusBtn;
    public Button GetVIPBtn;
    /// <summary>
    /// Identifier the last code request was sent for, null until the first request; CoolDown
    /// compares the field against it to end the countdown early.
    /// </summary>
    private string LastGetPhoneNumber = null;
    /// <summary>
    /// Re-read on each access so it follows the current language; a label equal to it means no
    /// countdown is running.
    /// </summary>
    private string GetTestStr => MultilingualController.GetLocalizationStringByKey("获取验证码");
    /// <summary>
    /// True selects phone validation (exactly 11 characters) and the SMS send call; false selects
    /// email validation and the email send call.
    /// </summary>
    bool isPhoneLogin = true;

    public override void Init()
    {
        // Runs on every edit of the identifier. When the identifier is valid, the code button is
        // enabled only if its label shows the idle text. During a countdown the code field is
        // enabled instead, so a code already sent can still be typed. When the identifier is
        // invalid, both are disabled.
        PhoneNumberField.onValueChanged.AddListener((a) =>
        {
            CheckCanLogIn();
            if (isPhoneLogin) //手机号判断
            {
                if (PhoneNumberField.text.Length == 11)
                {
                    if (TestBtnText.text == GetTestStr)
                    {
                        TestBtn.interactable = true;
                    }
                    else
                    {
                        TestField.interactable = true;
                    }
                }
                else
                {
                    TestBtn.interactable = false;
                    TestField.interactable = false;
                }
            }
            else //邮箱判断
            {
                if (!String.IsNullOrEmpty(PhoneNumberField.text) && ShareMethods.IsEmail(PhoneNumberField.text))
                {
                    if (TestBtnText.text == GetTestStr)
                    {
                        TestBtn.interactable = true;
                    }
                    else
                    {
                        TestField.interactable = true;
                    }
                }
                else
                {
                    TestBtn.interactable = false;
                    TestField.interactable = false;
                }
            }
        });
        TestField.onValueChanged.AddListener((a =>
        {
            CheckCanLogIn();
        }));
        LicensField.onValueChanged.AddListener((a =>
        {
            CheckCanLogIn();
        }));
        // Each code request first goes through the permission panel; only a true result records
        // the identifier, locks the button, enables the code field, starts the countdown and sends
        // the request.
        TestBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<GetPermissionPanel>().CheckOpen((n) =>
            {
                if (n)
                {
                    LastGetPhoneNumber = PhoneNumberField.text;
                    TestBtn.interactable = false;
                    TestField.interactable = true;
                    // The countdown starts before the send call returns, so the button stays
                    // locked until CoolDown finishes or the identifier changes, whatever the send
                    // result.
                    StartCoroutine(CoolDown(60));

                    if (isPhoneLogin)
                    {
                        PCController.pcController.personDeviceSendVerifyCode(PhoneNumberField.text, SendCodeType.YZAPP_DesignerLogin,
                            AppIDType.YZAapp, VerifyNewCallBack);
                    }
                    else
                    {
                        PCController.pcController.personDeviceSendVerifyCodeByEmail(PhoneNumberField.text, SendCodeType.YZAPP_DesignerLogin,
                            AppIDType.YZAapp, VerifyNewCallBack);
                    }
                }
            });
        });
        AgreenmentBtn.onClick.AddListener(() =>
        {
            try
            {
                // zh-hans keeps the first address; any other language uses the second.
                string url = "https://www.vendor.example/app/agreement.htm"; //国内
                if (CSencesController.curLanguageStr.ToLower() != "zh-hans") //所有非国内以外
                {
                    url = "https://www.vendor-intl.example/privacy-policy"; //国外
                }

                // Process.Start hands the address to the operating system shell; if it throws,
                // only zh-hans shows a tip, and other languages show nothing.
                System.Diagnostics.Process.Start(url);
            }
            catch (Exception e)
            {
                if (CSencesController.curLanguageStr.ToLower() == "zh-hans") //国内
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开失败,请前往官网查看"), 1);
                }
            }
        });
        LogInBtn.onClick.AddListener(() =>
        {
            // Disabled on click and re-enabled at the end of LoginNewCallBack, which blocks
            // repeated submissions while a request is pending; phone and email both use this one
            // login call.
            LogInBtn.interactable = false;
            PCController.pcController.PersonDeviceLoginAndRegister(PhoneNumberField.text, TestField.text,
                LoginNewCallBack);
        });
        phoneLoginBtn.onClick.AddListener(() =>
        {
            isPhoneLogin = true;
            changeUIDisplayType();
        });
        emailLoginBtn.onClick.AddListener(() =>
        {
            isPhoneLogin = false;
            changeUIDisplayType();
        });
        GetVIPBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ShowCyleLixQRPanel>().Open(MultilingualController.GetLocalizationStringByKey("会员试用"),
                true);
        });
        ContactusBtn.onClick.AddListener((() =>
        {
            UIManger.Instance.OpenPanel<ShowCyleLixQRPanel>().Open(MultilingualController.GetLocalizationStringByKey("会员试用"),
                true);
        }));

        // Both mode buttons start hidden, and changeUIDisplayType hides them again on every mode
        // change; the mode comes from the language instead.
        phoneLoginBtn.gameObject.SetActive(false);
        emailLoginBtn.gameObject.SetActive(false);

        GetLicensBtn.onClick.AddListener(() =>
        {
            // Two-step dialog: when the first dialog's callback receives true, a second dialog
            // opens with an empty cancel text and a callback that does nothing.
            GlobalAlterPanel.Instance.Open(
                MultilingualController.GetLocalizationStringByKey(
                    "喜云＆工厂免费合作活动正在进行中,工厂将获得专属的喜云授权码,免费使用喜云工厂版,详情请电联咨询"),
                MultilingualController.GetLocalizationStringByKey("取消"),
                MultilingualController.GetLocalizationStringByKey("马上联系"),
                MultilingualController.GetLocalizationStringByKey("工厂免费合作咨询"), (n) =>
                {
                    if (n)
                        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey(
                            "请拨打喜云商务联系电话：13000000000"),
                            "",
                            MultilingualController.GetLocalizationStringByKey("确定"),
                            MultilingualController.GetLocalizationStringByKey("联系我们"),
                            (a) => { });
                });
        });

        // 语言切换
        LocalizationSettings.SelectedLocaleChanged -= OnLocaleChanged;
        // The removal just above keeps a single subscription to this static event even if Init
        // runs more than once.
        LocalizationSettings.SelectedLocaleChanged += OnLocaleChanged;
    }

    /// <summary>
    /// Ignores newLocale and reads CSencesController.curLanguageStr instead. Non-zh-hans shows the
    /// contact button, hides the trial button and switches to email; zh-hans reverses this and
    /// switches to phone. The Unity null checks skip buttons whose objects were destroyed while the
    /// static subscription remains.
    /// </summary>
    private void OnLocaleChanged(Locale newLocale)
    {
        if (CSencesController.curLanguageStr.ToLower() != "zh-hans") //国外
        {
            if (ContactusBtn != null && ContactusBtn.gameObject != null)
            {
                ContactusBtn.gameObject.SetActive(true);
            }
            if (GetVIPBtn != null && GetVIPBtn.gameObject != null)
            {
                GetVIPBtn.gameObject.SetActive(false);
            }
            isPhoneLogin = false;
            changeUIDisplayType();
        }
        else  //国内
        {
            if (ContactusBtn != null && ContactusBtn.gameObject != null)
            {
                ContactusBtn.gameObject.SetActive(false);
            }
            if (GetVIPBtn != null && GetVIPBtn.gameObject != null)
            {
                GetVIPBtn.gameObject.SetActive(true);
            }

            isPhoneLogin = true;
            changeUIDisplayType();
        }
    }



    /// <summary>
    /// Opens through the base view, then runs the language check in GetIpAddress.
    /// </summary>
    public virtual void Open()
    {
        base.Open();
        GetIpAddress();
    }

    public void GetIpAddress()
    {
        if (CSencesController.curLanguageStr.ToLower() != "zh-hans") //国外
        {
        }
    }

    /// <summary>
    /// Chains two requests: GetURL yields the public IP, and a non-empty result starts
    /// FetchIpAddress on a lookup URL built from it. A null or empty IP ends the chain.
    /// </summary>
    private IEnumerator GetIPAddressCoroutine()
    {
        yield return GetURL((ip) =>
        {
            if (!string.IsNullOrEmpty(ip))
            {
                string url = $"http://ip-api.com/json/{ip}?lang=zh-CN";
                StartCoroutine(FetchIpAddress(url));
            }
        });
    }

    /// <summary>
    /// The callback gets null on a connection or protocol error and the trimmed response body
    /// otherwise; the using block disposes the request after the callback returns.
    /// </summary>
    public static IEnumerator GetURL(Action<string> callback)
    {
        using (UnityWebRequest webRequest = UnityWebRequest.Get("https://api.ipify.org"))
        {
            yield return webRequest.SendWebRequest();

            if (webRequest.result == UnityWebRequest.Result.ConnectionError || webRequest.result == UnityWebRequest.Result.ProtocolError)
            {
                // Handle the error here
                callback(null);
            }
            else
            {
                string rawIP = webRequest.downloadHandler.text.Trim();
                callback(rawIP);
            }
        }
    }

    private IEnumerator FetchIpAddress(string url)
    {
        using (UnityWebRequest www = UnityWebRequest.Get(url))
        {
            yield return www.SendWebRequest();

            if (www.result != UnityWebRequest.Result.ConnectionError &&
                www.result != UnityWebRequest.Result.ProtocolError)
            {
                string jsonResponse = www.downloadHandler.text;

                // 使用Unity JsonUtility来解析JSON数据

                try
                {
                    // JsonUtility fills only the fields declared on
                    // HouseTypeSearchPanel.LocationInfo; the status check drops failed lookups,
                    // and parse exceptions are swallowed.
                    HouseTypeSearchPanel.LocationInfo locationInfo =
                        JsonUtility.FromJson<HouseTypeSearchPanel.LocationInfo>(jsonResponse);
                    if (locationInfo != null && locationInfo.status == "success")
                    {
                        if (locationInfo.countryCode == "CN")
                        {
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            }
        }

    }


    /// <summary>
    /// 切换UI布局 
    /// </summary>
    private void changeUIDisplayType()
    {
        // Sets placeholders, content type and highlight colors for the current mode, then clears
        // both fields. Clearing fires onValueChanged when the text actually changes, which reruns
        // CheckCanLogIn and the button checks. Any exception, such as a missing Image or
        // placeholder Text component, is swallowed.
        try
        {

            if (isPhoneLogin)
            {
                phoneLoginBtn.gameObject.SetActive(false);
                emailLoginBtn.gameObject.SetActive(false);
                phoneLoginBtn.GetComponent<Image>().color = Color.red;
                emailLoginBtn.GetComponent<Image>().color = Color.gray;
                PhoneNumberField.placeholder.GetComponent<Text>().text = "输入你的手机号";
                TestField.placeholder.GetComponent<Text>().text = "输入短信验证码";
                // Limits phone input to integer characters; the 11-character length check in the
                // listeners completes the phone check.
                PhoneNumberField.contentType = InputField.ContentType.IntegerNumber;
                PhoneNumberField.text = "";
                TestField.text = "";
            }
            else
            {
                phoneLoginBtn.gameObject.SetActive(false);
                emailLoginBtn.gameObject.SetActive(false);
                phoneLoginBtn.GetComponent<Image>().color = Color.gray;
                emailLoginBtn.GetComponent<Image>().color = Color.red;
                PhoneNumberField.placeholder.GetComponent<Text>().text = "Please enter an email address";
                TestField.placeholder.GetComponent<Text>().text = "Enter verification code";
                PhoneNumberField.contentType = InputField.ContentType.EmailAddress;
                PhoneNumberField.text = "";
                TestField.text = "";
            }

        }
        catch
        {

        }

    }



    /// <summary>
    /// A fake result carries the code itself, which is written into the code field; that assignment
    /// fires onValueChanged and so CheckCanLogIn. If state or IsOperationSuccess is false,
    /// data.ErrorMessage is shown.
    /// </summary>
    void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.IsFake)
            {
                TestField.text = data.Result.VerificationCode;
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                    MultilingualController.GetLocalizationStringByKey("测试账号,验证码自动输入"), 2.5f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    private void myCallAPIGetIsLogEnabledCallback()
    {
        // Acts only while the sign-in scene is active. It reads back the user data stored by
        // LoginNewCallBack, hands it to the home panel and fires the category, menu,
        // category-config and logo requests. Then it closes this panel, which also resets its
        // fields.
        if (ZFTools.IsCurrentScene((int)SceneType.SignInScene))
        {
            MutilDeviceLoginReponseResultData resultData =
                JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData);
            // Results arrive in CategorySuccessCallBack, which writes them to PCDatabase.
            PCController.pcController.personProductCategoryABCs(resultData.ID, 0, "",
                CategorySuccessCallBack); //获取数据库布局
            PCController.pcController.GetClientMenuData();
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            PCController.pcController.personCompanyLogos(UIManger.Instance.GetLogosCallBack);
            Close();
            // With no IdentityType, the identity panel opens and is set to login state 1, and the
            // home panel is not opened here.
            if (resultData.IdentityType == null)
            {
                UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
                UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
                UIManger.Instance.openCylelixGiftPack(!resultData.IsReadRegisterCylelixGiftPack,
                    resultData.RegisterfromSource, 0);
            }
            else
            {
                // Known identity: it is saved before the home panel opens. The gift pack call gets
                // 2 here and 0 on a first login.
                UIManger.Instance.openCylelixGiftPack(!resultData.IsReadRegisterCylelixGiftPack,
                    resultData.RegisterfromSource, 2);
                ZFTools.SetCutomerIdentity(resultData.IdentityType);
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
        }
    }

    /// <summary>
    /// On transport and operation success, the customer ID and user JSON are stored before any
    /// follow-up request, since myCallAPIGetIsLogEnabledCallback reads that JSON back. On operation
    /// failure the server message is shown and the code is cleared. On transport failure, the exact
    /// message checked below takes the re-entry path, and any other message behaves like an
    /// operation failure.
    /// </summary>
    void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                ZFTools.SetLoginD3UserDataJsonStr(JsonConvert.SerializeObject(resultData.Result));

                PCController.pcController.personGetCustomerInfo(
                    ZFTools.GetCustomerID(), CustomerInfoCallBack);
                ZFTools.IsProductModerTester = resultData.Result.IsProductModelQCTester;
                PCController.SetCurrentRangeType(resultData.Result);

                PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
                LoginFailResetInfo();
            }
        }
        else
        {
            // Only an exact string match takes this path; LoginFailedReset clears the code and
            // leaves the field editable, so a new code can be typed without another request.
            if (resultData.ErrorMessage == "未找到验证码")
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(
                    MultilingualController.GetLocalizationStringByKey("验证码输入有误请重新输入"), 2.5f);
                LoginFailedReset();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
                LoginFailResetInfo();
            }
        }

        // Runs after every branch, re-enabling the button disabled on click; the null check and
        // try cover a button already destroyed.
        try
        {
            if (LogInBtn != null)
            {
                LogInBtn.interactable = true;
            }
        }
        catch (Exception e)
        {
            Debug.Log("ex = " + e.Message);
        }
    }

    void CustomerInfoCallBack(bool state, GetCustomerInfoReponseData data)
    {
        // Stores the whole response rather than data.Result, and only on success with a result; a
        // failure leaves the earlier stored value in place.
        if (data.IsOperationSuccess && data.Result != null)
        {
            ZFTools.SetCustomerInfoDataJsonStr(JsonConvert.SerializeObject(data));
        }
    }

    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Inserts only when ActionResult.Result equals exactly Success; the isSuceess flag is not
        // read.
        if (data != null && data.ActionResult != null && data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        // An empty result list writes nothing; a failure shows the message and uploads a diagnosis
        // report naming this method.
        if (data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
            PCExampleClass exCalss = new PCExampleClass();
            exCalss.UploadAppDiagnosisForError("SingInPanel - CategorySuccessCallBack ErrorMessage: " +
                                               data.ErrorMessage);
        }
    }

    /// <summary>
    /// Called by all three field listeners. Phone mode needs exactly 11 characters plus a non-empty
    /// code; email mode needs a non-empty code and an IsEmail match. Example: a 10-digit number
    /// with code 1234 leaves login disabled, and adding an eleventh digit enables it.
    /// </summary>
    public void CheckCanLogIn()
    {
        if (isPhoneLogin)
        {
            if (PhoneNumberField.text.Length == 11 && !String.IsNullOrEmpty(TestField.text))
            {
                LogInBtn.interactable = true;
            }
            else
            {
                LogInBtn.interactable = false;
            }
        }
        else
        {
            if (!String.IsNullOrEmpty(TestField.text) && ShareMethods.IsEmail(PhoneNumberField.text))
            {
                LogInBtn.interactable = true;
            }
            else
            {
                LogInBtn.interactable = false;
            }
        }
    }


    /// <summary>
    /// Each pass shows the remaining seconds, waits one second, then decrements. Starting at 60,
    /// the label reads (60S) down to (1S). After the 60th wait timer is 0, so the idle text returns
    /// and the button is enabled. ResetInfo's StopAllCoroutines can also end it.
    /// </summary>
    private IEnumerator CoolDown(int timer)
    {
        while (timer > 0)
        {
            TestBtnText.text = String.Format("({0}S)", timer.ToString());
            yield return new WaitForSeconds(1.0f);
            timer--;

            // In phone mode, an edit ends the countdown only once the new number is 11 characters
            // again, so a partial edit keeps counting; in email mode, any difference ends it.
            // Setting timer to 0 exits the loop after the field is cleared.
            if (isPhoneLogin && LastGetPhoneNumber != null && PhoneNumberField.text.Length == 11 &&
                PhoneNumberField.text != LastGetPhoneNumber)
            {
                TestBtnText.text = GetTestStr;
                TestBtn.interactable = true;
                TestField.text = null;
                timer = 0;
            }
            else if (!isPhoneLogin && LastGetPhoneNumber != null && PhoneNumberField.text != LastGetPhoneNumber)
            {
                TestBtnText.text = GetTestStr;
                TestBtn.interactable = true;
                TestField.text = null;
                timer = 0;
            }
            else if (timer <= 0)
            {
                TestBtnText.text = GetTestStr;
                TestBtn.interactable = true;
            }
        }
    }

    public override void Close()
    {
        // The base close runs first; ResetInfo then stops coroutines and clears the fields.
        base.Close();
        ResetInfo();
    }

    /// <summary>
    /// Clears the code but keeps the field editable and login disabled, so a corrected code can be
    /// typed for the same request.
    /// </summary>
    public void LoginFailedReset()
    {
        if (TestField != null)
        {
            TestField.text = null;
            TestField.interactable = true;
        }

        if (LogInBtn != null)
        {
            LogInBtn.interactable = false;
        }
    }

    public void ResetInfo()
    {
        // Ends any running CoolDown first, which is why the label and button are reset by hand
        // below. The mode is then chosen by language, and changeUIDisplayType clears the fields
        // again.
        StopAllCoroutines();
        PhoneNumberField.text = null;
        TestField.text = null;
        LicensField.text = null;

        TestBtnText.text = GetTestStr;
        TestBtn.interactable = false;
        TestField.interactable = false;

        LogInBtn.interactable = false;

        if (CSencesController.curLanguageStr.ToLower() != "zh-hans") //国外
        {
            isPhoneLogin = false;
            changeUIDisplayType();
        }
        else //国内
        {
            isPhoneLogin = true;
            changeUIDisplayType();
        }
    }

    /// <summary>
    /// Unlike ResetInfo, this leaves coroutines, the identifier and the enabled states of the
    /// button and fields untouched.
    /// </summary>
    public void LoginFailResetInfo()
    {
        TestField.text = null;
        TestBtnText.text = GetTestStr;
    }


    public void refreshAgreement(RectTransform trans)
    {
        // Forces an immediate layout pass on the given RectTransform, so its sizes are correct in
        // the same frame instead of after the next layout update.
        LayoutRebuilder.ForceRebuildLayoutImmediate(trans);
    }
}
