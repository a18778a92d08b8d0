namespace TormeTia
{
    using LantaviaPCSDK;
    using LantaviaTablet;
    using Newtonsoft.Json;
    using System;
    using UnityEngine;
    using UnityEngine.UI;

    public class CreateDesignCustomerPanel : UIBase
    {
        /// <summary>
        /// 返回按钮
        /// </summary>
        public Button closeBtn;
        /// <summary>
        /// 确定按钮
        /// </summary>
        public Button ConfirmBtn;
        /// <summary>
        /// 客户类型
        /// </summary>
        public Dropdown CustomerTypeList;
        /// <summary>
        /// 客户称谓
        /// </summary>
        public InputField NameInput;
        /// <summary>
        /// 联系方式
        /// </summary>
        public InputField PhoneInput;
        public override void Open(string str)
        {
            base.Open(str);
            ConfirmBtn.interactable = true;
            string[] CustomerTypes = new string[]
            {
                "潜在客户",
                "意向客户",
                "重点客户",
                "签单客户",
                "VIP会员"
            };
            CustomerTypeList.options.Clear();
            foreach (var item in CustomerTypes)
            {
                CustomerTypeList.options.Add(new Dropdown.OptionData(MultilingualController.GetLocalizationStringByKey(item)));
            }
        }
        public override void Init()
        {
            closeBtn.onClick.AddListener(() =>
            {
                UIBaseManger.GetWindow<SelectCutomerPanel>().Open("");
                Close();
            });
            ConfirmBtn.onClick.AddListener(ClickCallBack);
        }
        private void ClickCallBack()
        {
            if (string.IsNullOrEmpty(NameInput.text))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("客户称谓不能为空"));
                return;
            }
            ConfirmBtn.interactable = false;
            ClientData clientData = new ClientData();
            clientData.GUID = System.Guid.NewGuid().ToString().ToLower().Trim();
            clientData.Name = NameInput.text;
            clientData.Category = CustomerTypeList.captionText.text;
            clientData.PhoneNumber = PhoneInput.text;
#if UNITY_EDITOR || UNITY_STANDALONE
            PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), clientData, CreateCallBack);
#elif UNITY_IPHONE && !FORMOBILE
            MobileController.Instance.personCreateCustomer(ZFTools.GetCustomerID(), clientData, CreateCallBack);
#endif
        }
        private ClientsResponseData SetData(string guid, string name, string phoneNumber)
        {
            ClientsResponseData customers = new ClientsResponseData();
            customers.GUID = guid;
            customers.Name = name;
            customers.PhoneNumber = phoneNumber;
            return customers;
        }
        private void CreateCallBack(bool state, CreateCustomResponseData data)
        {
            if (this != null && base.gameObject != null && base.gameObject.activeSelf)
            {
                if (ZFTools.IsCurrentScene(SceneMark.Design))
                {
                    if (data.IsOperationSuccess)
                    {
                        NameInput.text = null;
                        PhoneInput.text = null;
                        CustomerTypeList.value = 0;
                        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建成功"));
                        UIBaseManger.GetWindow<SelectCutomerPanel>().Open("");
                        Close();
                    }
                    else
                    {
                        ZFTools.AlertTips(data.ErrorMessage);
                    }
                    ConfirmBtn.interactable = true;
                }
            }
        }
        public override void Close()
        {
            if (NameInput != null)
            {
                NameInput.text = null;
            }
            if (PhoneInput != null)
            {
                PhoneInput.text = null;
            }
            if (CustomerTypeList != null)
            {
                CustomerTypeList.value = 0;
            }
            if (base.gameObject != null && base.gameObject.activeSelf)
            {
                if (transform != null)
                {
                    transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                }
            }
            else
            {
                base.Close();
            }
        }
    }
}
