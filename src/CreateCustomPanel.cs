/*
 * Shows a popup that collects a new customer's name, phone and category, sends it to the server,
 * and on success either refreshes the home panel's customer list or passes a locally built
 * response record to the caller's callback. Open fills the category dropdown with localized
 * labels; the callback overload also records where the panel was opened from. ClickCallBack
 * validates the input and builds the request, CreateCallBack handles the reply, and Close resets
 * every input, the flag and the callback.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json;
using System;

/// <summary>
/// 创建客户界面
/// </summary>
public class CreateCustomPanel : UIView
{
    public Button closeBtn;
    public Button ConfirmBtn;
    public Dropdown CustomerTypeList;
    public InputField NameInput;
    public InputField PhoneInput;
    /// <summary>
    /// Static, so it is shared by every instance: false sends the user back to PersonHomePanel on
    /// close or success, true hands the result to CallBack instead.
    /// </summary>
    static public bool fromSingleItem = false;
    private Action<ClientsResponseData> CallBack;

    /// <summary>
    /// Built before the request is sent so that CreateCallBack only has to add the server-assigned
    /// ID before passing it on.
    /// </summary>
    private ClientsResponseData returnData;

    public void Open(Action<ClientsResponseData> callback,bool fromItem)
    {
        base.Open();
        fromSingleItem = fromItem;
        CallBack = callback;
        string[] options = new []{
            MultilingualController.GetLocalizationStringByKey("潜在客户"),
            MultilingualController.GetLocalizationStringByKey("意向客户"),
            MultilingualController.GetLocalizationStringByKey("重点客户"),
            MultilingualController.GetLocalizationStringByKey("签单客户"),
            MultilingualController.GetLocalizationStringByKey("VIP会员") };
        // Clearing first keeps repeated opens from appending a second set of options.
        CustomerTypeList.options.Clear();
        foreach (var option in options)
        {
            CustomerTypeList.options.Add(new Dropdown.OptionData(option));
        }

    }

    /// <summary>
    /// Leaves fromSingleItem and CallBack untouched, so they keep the values Close last set (false
    /// and null).
    /// </summary>
    public void Open()
    {
        base.Open();
        string[] options = new []{
            MultilingualController.GetLocalizationStringByKey("潜在客户"),
            MultilingualController.GetLocalizationStringByKey("意向客户"),
            MultilingualController.GetLocalizationStringByKey("重点客户"),
            MultilingualController.GetLocalizationStringByKey("签单客户"),
            MultilingualController.GetLocalizationStringByKey("VIP会员") };
        CustomerTypeList.options.Clear();
        foreach (var option in options)
        {
            CustomerTypeList.options.Add(new Dropdown.OptionData(option));
        }

    }

    public override void Init()
    {
        closeBtn.onClick.AddListener(() =>
        {
            if (!fromSingleItem)
            {
                UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            }
            Close();
        });
        ConfirmBtn.onClick.AddListener(ClickCallBack);
    }

    private void ClickCallBack()
    {
        if (string.IsNullOrEmpty(NameInput.text))
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("客户称谓不能为空"), 2.5f);
            return;
        }
        // Disabled until the server replies, to stop a double tap creating two clients; it is
        // re-enabled by a reply while the panel is active in the add-customer scene, or by Close.
        ConfirmBtn.interactable = false;
        ClientData clien = new ClientData();
        // Each tap creates a new lowercase GUID, so every submission is a distinct client.
        clien.GUID = System.Guid.NewGuid().ToString().ToLower().Trim();
        clien.Name = NameInput.text;
        // Stores the displayed localized caption, not the dropdown index.
        clien.Category = CustomerTypeList.captionText.text;
        clien.PhoneNumber = PhoneInput.text;
        returnData = SetData(clien);
        PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), clien, CreateCallBack);
    }

    private ClientsResponseData SetData(ClientData clien)
    {
        ClientsResponseData result = new ClientsResponseData();
        result.CustomerID = ZFTools.GetCustomerID();
        result.GUID = clien.GUID;
        result.Name = clien.Name;
        result.PhoneNumber = clien.PhoneNumber;
        result.Category = clien.Category;
        return result;
    }

    private void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        // The reply is ignored if the panel was destroyed, hidden or the scene changed; in that
        // case the button stays disabled until Close runs. The this != null test relies on Unity's
        // destroyed-object equality.
        if (this != null && this.gameObject != null && this.gameObject.activeSelf && ZFTools.IsCurrentScene((int)SceneType.AddCustomScene))
        {
            if (data.IsOperationSuccess)
            {
                NameInput.text = null;
                PhoneInput.text = null;
                // Index 0 is the first option, the potential-customer category.
                CustomerTypeList.value = 0;
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建成功,正在刷新客户列表..."),1);
                if (!fromSingleItem)
                {
                    UIManger.Instance.OpenPanel<PersonHomePanel>().customMgrBtn.onClick.Invoke();
                }
                else
                {
                    if (CallBack != null)
                    {
                        // data.Result becomes the new record's ID, completing the copy made in
                        // ClickCallBack.
                        returnData.ID = data.Result;
                        CallBack(returnData);
                    }
                }
                // The sibling customer-selection panel is reloaded only when it is currently
                // visible.
                if (transform.parent.transform.Find("MyCustomPanel").gameObject.activeSelf)
                {
                    transform.parent.transform.Find("MyCustomPanel").gameObject.GetComponent<SingleSelectCustomerPanel>().Initialize();
                }
                Close();
            }
            else
            {
                ZFTools.AlertTips(data.ErrorMessage, 1);
            }
            // Also re-enabled after a failure, so the user can correct the input and retry.
            ConfirmBtn.interactable = true;
        }
    }

    public override void Close()
    {
        // Hiding goes through the closing animation, while the resets below take effect at once.
        this.transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        NameInput.text = null;
        PhoneInput.text = null;
        CustomerTypeList.value = 0;
        fromSingleItem = false;
        CallBack = null;
        ConfirmBtn.interactable = true;
    }
}
