/*
 * Runs the phone-number login screen: it validates the number, requests a verification code with a
 * 60-second button cooldown, and sends the login request. The login flow runs as a callback chain
 * through PCController. LoginNewCallBack stores the customer ID and the serialized user data in
 * ZFTools. myCallAPIGetIsLogEnabledCallback reads that JSON back, starts the category and menu
 * requests, and opens the next panels. oldText is shared by the cooldown coroutine and ResetInfo
 * to restore the code button's label.
 */
using System.Collections;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class UltimateLoginPanel : UIView
{
    public InputField phoneInput;
    public InputField checkInput;
    public InputField inviteInput;
    public Button veriCodeBtn;
    public Button loginBtn;
    public Text veriCodeTxt;
    public Text versionText;
    /// <summary>
    /// Set to true while CoolDown is counting and back to false when it reaches zero.
    /// </summary>
    private bool coolState = false;


    public override void Init()
    {
        // Replaces the literal default of oldText with its localized form, so every later label
        // restore shows the localized text.
        oldText = MultilingualController.GetLocalizationStringByKey("获取验证码");
        phoneInput.onEndEdit.AddListener(OnCheckPhoneNumber);
        veriCodeBtn.onClick.AddListener(delegate ()
        {
            // Invalid numbers send no request and start no cooldown, so the button stays enabled.
            if (!Validateion)
            {
                return;
            }
            // The button is disabled before the request goes out and is re-enabled only when
            // CoolDown finishes or ResetInfo runs.
            StartCoroutine(CoolDown(60, veriCodeTxt));
            veriCodeBtn.interactable = false;

            PCController.pcController.personDeviceSendVerifyCode(phoneInput.text, SendCodeType.ZXB_SendPhoneCode, AppIDType.ZXB, VerifyNewCallBack);
        });
        loginBtn.onClick.AddListener(delegate ()
        {
            PCController.pcController.personMultiDeviceAutoLogin(1, phoneInput.text, checkInput.text, AppIDType.ZXB, inviteInput.text, LoginNewCallBack);
        });
        versionText.text = MultilingualController.GetLocalizationStringByKey("喜云工厂版  ") + ZFTools.Verison;
    }
    /// <summary>
    /// Label restored on the code button after a cooldown or a reset; Init overwrites it.
    /// </summary>
    string oldText = "获取验证码";
    public override void Open()
    {
        base.Open();

    }

    #region 粉色登录
    private void myCallAPIGetIsLogEnabledCallback()
    {
        // Reads back the JSON that LoginNewCallBack stored, so this callback must run after that
        // one.
        MutilDeviceLoginReponseResultData resultValue_ = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());
        PCController.pcController.personProductCategoryABCs(resultValue_.ID, 0, "", CategorySuccessCallBack);
        PCController.pcController.personGetCategory(getCategoryConfigCallback);
        PCController.pcController.GetClientMenuData();
        // The login panel closes before the next panels open; Close also clears the inputs through
        // ResetInfo.
        Close();
        // A user with no IdentityType also gets UltimateIdentityPanel, but the home panel is still
        // opened and filled after it.
        if (resultValue_.IdentityType == null)
        {
            UIManger.Instance.OpenPanel<UltimateIdentityPanel>().Open();
        }
        UIManger.Instance.OpenPanel<PersonHomePanel>().ReceivePersonInfo(resultValue_);
        UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
    }

    private void LoginNewCallBack(bool isSuccess, MutilDeviceLoginReponseData resultData)
    {
        // Any failure shows the server message and clears all inputs and any running cooldown.
        if (!isSuccess || !resultData.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(resultData.ErrorMessage);
            ResetInfo();
            return;
        }
        // The ID and user JSON must be saved before callAPIGetIsLogEnabled, because its callback
        // reads them back.
        ZFTools.SetCusotmerID(resultData.Result.ID);
        ZFTools.SetLoginD3UserDataJsonStr(JsonConvert.SerializeObject(resultData.Result));
        PCController.SetCurrentRangeType(resultData.Result);
        PCController.pcController.callAPIGetIsLogEnabled(myCallAPIGetIsLogEnabledCallback);

    }

    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        // The category config is stored only when ActionResult exists and its Result is the exact
        // string "Success".
        if (data.ActionResult != null && data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
    }

    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        // An empty result list writes nothing to the local database.
        if (data.IsOperationSuccess && data.Result.Count > 0)
        {
            PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
        }
    }
    #endregion
    private void VerifyNewCallBack(bool state, DeviceSendPhoneVerifyCodeReposneData data)
    {


        if (!state || !data.IsOperationSuccess)
        {
            ZFTools.AlertTips(data.ErrorMessage);
            return;
        }
        // For an account the server flags as fake, the returned code is filled in automatically.
        if (data.Result.IsFake)
        {
            checkInput.text = data.Result.VerificationCode;
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("测试账号,验证码自动输入"));
        }
    }
    private void OnCheckPhoneNumber(string value)
    {
        if (!Validateion)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("手机号码格式不对，请重新输入"));
        }
    }

    /// <summary>
    /// Numbers shorter than 2 characters are rejected here; longer ones are checked by
    /// ZFTools.ValidateionPhone.
    /// </summary>
    private bool Validateion
    {
        get
        {
            if (phoneInput.text.Length < 2)
                return false;
            else
                return ZFTools.ValidateionPhone(phoneInput.text);
        }
    }

    /// <summary>
    /// Counting from 60: it shows "60S", waits 1 s and drops to 59, and so on; after "1S" the timer
    /// hits 0, the label is restored and the button re-enabled, which ends the loop.
    /// </summary>
    IEnumerator CoolDown(int timer, Text text)
    {
        while (timer > 0)
        {
            text.text = string.Format("{0}S", timer.ToString());
            yield return new WaitForSeconds(1f);
            timer--;
            coolState = true;
            if (timer <= 0)
            {
                coolState = false;
                text.text = oldText;
                veriCodeBtn.interactable = true;
            }
        }
    }
    public override void Close()
    {
        base.Close();
        ResetInfo();
    }
    /// <summary>
    /// StopAllCoroutines cancels an active cooldown, so the button and label are restored by hand
    /// right after.
    /// </summary>
    private void ResetInfo()
    {
        phoneInput.text = "";
        checkInput.text = "";
        inviteInput.text = "";
        StopAllCoroutines();
        veriCodeBtn.interactable = true;
        veriCodeTxt.text = oldText;
    }
}
