/*
 * Drives the phone registration screen: Init finds its widgets by path, the code button sends a
 * verification code and starts a 60-second cooldown, and the register button submits phone, code
 * and invite code. A successful registration chains into an auto-login, which stores the customer
 * ID and the serialized user data and then runs a logging check. Its callback reads that JSON back
 * to load categories and menu data and to open the personal home panel. Closing the screen, or a
 * failed registration, clears the inputs and stops the cooldown through ResetInfo.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class RegisterPanel : UIView
{
    private static string centerPoint = "CenterPoint/";
    /// <summary>
    /// Every Find in Init builds its child path from these prefixes, so renaming CenterPoint or
    /// CheckImage in the prefab breaks those lookups.
    /// </summary>
    private static string checkPoint = centerPoint + "CheckImage/";
    private InputField phoneInput;
    private InputField checkInput;
    private Button veriCodeBtn;
    private InputField inviteInput;
    private Button registerBtn;
    private Button closeBtn;
    private Text veriCodeTxt;
    private Text versionText;
    private float timer;
    private float allTimer = 60f;
    private string oldText = "获取验证码";
    private bool coolState;
    public override void Init()
    {
        versionText = transform.Find("VersionText").GetComponent<Text>();
        // The label is localized here, so ResetInfo and CoolDown restore the localized text rather
        // than the initial literal.
        oldText = MultilingualController.GetLocalizationStringByKey("获取验证码");
        versionText.text = MultilingualController.GetLocalizationStringByKey("喜云  ") + ZFTools.Verison;
        phoneInput = transform.Find(centerPoint + "PhoneInput").GetComponent<InputField>();
        phoneInput.onEndEdit.AddListener((string n) => { CheckNumber(n); });
        checkInput = transform.Find(checkPoint + "CheckInput").GetComponent<InputField>();
        veriCodeBtn = transform.Find(checkPoint + "VeriCodeBtn").GetComponent<Button>();
        veriCodeTxt = veriCodeBtn.GetComponentInChildren<Text>();
        veriCodeBtn.onClick.AddListener(() =>
        {
            // A code is requested only for a number that passes Validateion. The button is
            // disabled before the request and enabled again by CoolDown after 60 seconds, or at
            // once by ResetInfo.
            if (!Validateion)
            {
                ShowMeesgage(MultilingualController.GetLocalizationStringByKey("请输入正确的手机号"));
                return;
            }
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;
            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.YZAPP_PlayerRegister, AppIDType.YZAapp, CallBackNewVeriCode);


        });
        inviteInput = transform.Find(centerPoint + "InviteInput").GetComponent<InputField>();

        registerBtn = transform.Find("Bottom/RegisterBtn").GetComponent<Button>();
        closeBtn = transform.Find("Top/CloseBtn").GetComponent<Button>();
        closeBtn.onClick.AddListener(() =>
        {
            Close();
            UIManger.Instance.OpenPanel<HomePanel>().Open();
        });
        registerBtn.onClick.AddListener(() =>
        {
            PCController.pcController.personDeviceRegister(AppIDType.YZAapp, phoneInput.text, checkInput.text, inviteInput.text, LoginNewCallBack);
            // This loading panel is closed by LoginNewCallBack on failure, or by
            // myNewDeviceAutoLoginCallback once the follow-up login answers.
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("注册中"));
        });
    }
    void LoginNewCallBack(bool state, defaultAddData data)
    {
        if (!data.IsOperationSuccess || !state)
        {
            // On failure ResetInfo wipes all inputs and the cooldown, so the user must retype the
            // number and request a new code.
            ShowMeesgage(data.ErrorMessage + MultilingualController.GetLocalizationStringByKey("注册失败"));
            ZFTools.CloseLoadingPanel();
            ResetInfo();
            return;
        }
        PCController.pcController.personNewDeviceAutoLogin(myNewDeviceAutoLoginCallback);
        ShowMeesgage(MultilingualController.GetLocalizationStringByKey("注册成功"), 1.5f);
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("登录中"));
    }
    private void myCallAPIGetIsLogEnabledCallback()
    {

        // Reads back the JSON that myNewDeviceAutoLoginCallback stored, so this callback depends
        // on that step having run first.
        MutilDeviceLoginReponseResultData userData = Newtonsoft.Json.JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());

        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.personProductCategoryABCs(userData.ID, 0, "", CategorySuccessCallBack);
        PCController.pcController.GetClientMenuData();
        Close();
        UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(userData);
        // A user with no identity type is sent to the identity picker first; the last argument to
        // openCylelixGiftPack then differs, 0 here and 2 otherwise.
        if (!userData.IdentityType.HasValue)
        {
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().SetLogingState(1);
            UIManger.Instance.OpenPanel<CustomerIdentityPanel>().Open();
            UIManger.Instance.openCylelixGiftPack(!userData.IsReadRegisterCylelixGiftPack, userData.RegisterfromSource, 0);
        }
        else
        {
            UIManger.Instance.openCylelixGiftPack(!userData.IsReadRegisterCylelixGiftPack, userData.RegisterfromSource, 2);
        }
    }
    void myNewDeviceAutoLoginCallback(bool isSuccess, MutilDeviceLoginReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (data.IsOperationSuccess)
        {
            // The customer ID and user JSON must be stored before callAPIGetIsLogEnabled, because
            // its callback deserializes that JSON and the requests it sends take the stored
            // customer ID.
            ZFTools.SetCusotmerID(data.Result.ID);
            string dataStr = Newtonsoft.Json.JsonConvert.SerializeObject(data.Result);
            ZFTools.SetLoginD3UserDataJsonStr(dataStr);
            PCController.SetCurrentRangeType(data.Result);

            PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);
        }
        else
        {
            ShowMeesgage(data.ErrorMessage + MultilingualController.GetLocalizationStringByKey("登录失败"));
            Close();
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        }
    }
    void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // Category properties are saved only when the result string is exactly Success; any other
        // result is dropped without a message.
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            // A successful but empty list leaves the database untouched.
            if (data.Result.Count > 0)
            {
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
        }
    }
    private void CallBackNewVeriCode(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {

        if (!state || !data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
        }
        else
        {
            // For test accounts the server returns the code itself, and it is written into the
            // code field so the user does not have to type it.
            if (data.Result.IsFake)
            {
                checkInput.text = data.Result.VerificationCode;
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("测试账号,验证码自动输入"));
            }
        }
    }

    public override void Close()
    {
        base.Close();
        ResetInfo();
    }
    void ResetInfo()
    {
        phoneInput.text = "";
        checkInput.text = "";
        inviteInput.text = "";
        // Stopping coroutines ends any running CoolDown; the lines below then re-enable the button
        // and restore its label at once.
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
        allTimer = 60f;
        timer = 0f;
        veriCodeTxt.text = oldText;
    }
    private void ShowMeesgage(string msg, float timer = 3f)
    {
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(msg);
    }
    /// <summary>
    /// 设置按钮冷却 
    /// </summary>
    /// <param name="timer"></param>
    /// <param name="text"></param>
    /// <returns></returns>
    IEnumerator CoolDown(int timer, Text text)
    {
        // Counts down from the given value, showing 60S, 59S and so on down to 1S, one second
        // apart. When the count reaches 0, the original label returns and the button becomes
        // usable again.
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1f);// 等待1秒
            timer--;// 计数器递减1 
            coolState = true;
            if (timer <= 0)// 如果计数器为0 
            {
                coolState = false;
                text.text = oldText;
                veriCodeBtn.interactable = true;// 重新设置按钮为可用 
            }
        }
    }
    bool Validateion
    {
        get
        {
            // Input shorter than two characters fails before ZFTools.ValidateionPhone is
            // consulted.
            if (phoneInput.text.Length < 2) { return false; }
            return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }
    /// <summary>
    /// 检查手机号是否合法
    /// </summary>
    /// <param name="msg"></param>
    void CheckNumber(string msg)
    {
        // An invalid entry only replaces the placeholder text with a format hint. Nothing is
        // cleared or blocked here; the send button checks Validateion on its own.
        if (msg.Length < 2 || string.IsNullOrEmpty(msg) || !ZFTools.ValidateionPhone(msg))
        {
            phoneInput.placeholder.GetComponent<Text>().text = MultilingualController.GetLocalizationStringByKey("手机号码格式不对");
            return;
        }
    }
}
