/*
 * Runs a phone-number login form. The phone field is checked when editing ends. The code button
 * requests a verification code and starts a 60-second countdown, and the login button sends phone
 * and code to PCController. A successful login stores the customer ID and the serialized user
 * record through ZFTools, then asks for the log-enabled setting. That callback reads the record
 * back, starts the category and menu loads, and routes to the identity panel or the home panel.
 */
using Newtonsoft.Json;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;


public class LoginPanel : UIView
{

    Button closeBtn;

    private InputField phoneInput;
    private InputField checkInput;
    private Button veriCodeBtn;
    private Button loginBtn;
    private Text veriCodeTxt;
    public Text versionText;

    private bool coolState;
    /// <summary>
    /// Label that is put back on the code button when the countdown ends or the form resets. Init
    /// replaces this default with the localized text, so Init must run first.
    /// </summary>
    private string oldText = "获取验证码";

    public override void Init()
    {
        oldText = MultilingualController.GetLocalizationStringByKey("获取验证码");
        this.versionText.text= MultilingualController.GetLocalizationStringByKey("喜云  ")+ZFTools.Verison;
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        // Closing through this button also opens HomePanel, whereas Close alone only resets the
        // form.
        closeBtn.onClick.AddListener(
            () =>
            {
                this.Close();
                UIManger.Instance.OpenPanel<HomePanel>().Open();
            }
            );
        phoneInput = transform.Find("Center/PhoneInput").GetComponent<InputField>();
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);

        checkInput = transform.Find("Center/Check/CheckInput").GetComponent<InputField>();
        veriCodeBtn = transform.Find("Center/Check/VeriCodeBtn").GetComponent<Button>();
        veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
        veriCodeBtn.onClick.AddListener(() =>
        {
            // An invalid number sends nothing and leaves the button enabled. Otherwise the button
            // stays disabled until CoolDown finishes or ResetInfo runs.
            if (!Validateion)
            {
                return;
            }

            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.YZAPP_DesignerLogin, AppIDType.YZAapp, VerifyNewCallBack);
        });

        loginBtn = transform.Find("Center/LoginBtn").GetComponent<Button>();
        loginBtn.onClick.AddListener(() =>
        {
            PCController.pcController.personMultiDeviceAutoLogin(0, phoneInput.text, checkInput.text, AppIDType.YZAapp, null, LoginNewCallBack);
        });
    }


    private void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {
        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            return;
        }

        // For fake results the returned code is typed into the code field; real codes leave the
        // field for the user to fill.
        if (data.Result.IsFake)
        {
            this.checkInput.text = data.Result.VerificationCode;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("测试账号,验证码自动输入"), 2.5f);
        }
    }


    #region 登陆流程

    /// <summary>
    /// 启动日志服务回调
    /// </summary>
    private void myCallAPIGetIsLogEnabledCallback()
    {
        // Reads back the JSON that LoginNewCallBack saved before it requested this callback, so
        // this only works after a successful login.
        MutilDeviceLoginReponseResultData resultData = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());

        UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultData);

        PCController.pcController.personProductCategoryABCs(resultData.ID, 0, "", CategorySuccessCallBack);
        PCController.pcController.GetClientMenuData();

        //获取分类配置信息
        PCController.pcController.personGetCategory(getCategoryConfigCallback);

        this.Close();
        // A missing identity type opens CustomerIdentityPanel in state 1 and passes 0 as the gift
        // pack's last argument. A known type is saved, PersonHomePanel is opened, and 2 is passed
        // instead.
        if (!resultData.IdentityType.HasValue)
        {
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
            UIManger.Instance.openCylelixGiftPack(!resultData.IsReadRegisterCylelixGiftPack, resultData.RegisterfromSource, 0);
        }
        else
        {
            UIManger.Instance.openCylelixGiftPack(!resultData.IsReadRegisterCylelixGiftPack, resultData.RegisterfromSource, 2);
            ZFTools.SetCutomerIdentity(resultData.IdentityType);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
        }
    }

    /// <summary>
    /// A failed call and an unsuccessful operation both show the error message, but only a failed
    /// call also clears the form and stops the countdown.
    /// </summary>
    private void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.SetCusotmerID(resultData.Result.ID);
                ZFTools.SetLoginD3UserDataJsonStr(JsonConvert.SerializeObject(resultData.Result));
                PCController.SetCurrentRangeType(resultData.Result);
                PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage, 2.5f);
            this.ResetInfo();
        }
    }
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Only the exact string Success stores the configuration, and the isSuceess flag is not
        // consulted.
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }


    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // An empty category list writes nothing.
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);

            }
        }
        else
        {
            // Failures are both shown to the user and uploaded as a diagnosis message naming this
            // method.
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3);
            PCExampleClass pc = new PCExampleClass();
            pc.UploadAppDiagnosisForError("LoginPanel - CategorySuccessCallBack ErrorMessage: " + data.ErrorMessage);
        }
    }
    #endregion

    /// <summary>
    /// With timer 60 the label reads 60S, then 59S, and so on. After the wait that follows 1S, the
    /// counter reaches 0, oldText is restored, the button is re-enabled and the loop ends, about 60
    /// seconds in all.
    /// </summary>
    IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1.0f);
            if (--timer <= 0)
            {
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }

        }
    }

    bool Validateion
    {
        get
        {
            // Input shorter than two characters fails without calling ZFTools. Anything longer is
            // judged by ValidateionPhone.
            if (phoneInput.text.Length < 2)
            {
                return false;
            }

            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }

    private void OnCheckPhoneNumber(string value)
    {
        // This only shows a 1.5-second tip; the text stays in the field and nothing is blocked.
        if (!Validateion)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入正确的手机号"), 1.5f);
            return;
        }
    }

    public override void Close()
    {
        base.Close();
        ResetInfo();
    }

    private void ResetInfo()
    {
        phoneInput.text = "";
        checkInput.text = "";
        veriCodeTxt.text = oldText;
        // Stopping the coroutines ends any running CoolDown before it can re-enable the button, so
        // the next line does that itself.
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
    }

    public void OnPionterDownEvent()
    {
    }

}
