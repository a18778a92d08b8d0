using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Design-scene dialog that names the design and ties it to a customer. A designer starting a
/// design sees it first (Open(false)): confirming starts the design as the owner path does in
/// DrawRoomScript; closing goes back home. "Save as" (Open(true), VIP only, checked by
/// TopOpratePanel) saves the design as a new one under the chosen name and customer through the
/// normal save.
/// The customer is picked with SelectCutomerPanel.OpenPanel.
/// </summary>
public class SaveSolutionPanel : UIBase
{
    public static SaveSolutionPanel Instance;

    public Button closeBtn;

    public Button confirmBtn;

    /// <summary>Opens the customer picker.</summary>
    public Button selectCustomerBtn;

    public InputField nameInput;

    /// <summary>Shows the chosen customer's name.</summary>
    public Text customerText;

    /// <summary>True for "save as", false when a design is being started.</summary>
    public bool IsSaveAs { get; private set; }

    ClientsResponseData selectedClient;

    void Awake()
    {
        Instance = this;
    }

    public override void Init()
    {
        Instance = this;
        if (closeBtn != null)
        {
            closeBtn.onClick.AddListener(Cancel);
        }
        if (confirmBtn != null)
        {
            confirmBtn.onClick.AddListener(Confirm);
        }
        if (selectCustomerBtn != null)
        {
            selectCustomerBtn.onClick.AddListener(() =>
            {
                UIBaseManger.GetWindow<SelectCutomerPanel>().OpenPanel(client =>
                {
                    selectedClient = client;
                    ZFTools.SetCurSelectClientDataJsonStr(client);
                    ShowCustomer();
                });
            });
        }
    }

    /// <summary>Shows the dialog to start a design (false) or to save the design as (true).</summary>
    public void Open(bool isSaveAs)
    {
        IsSaveAs = isSaveAs;
        base.Open("");
        selectedClient = ZFTools.GetCurSelectClientDataJsonStr();
        if (nameInput != null)
        {
            string name = ShareMethods.currentProgramData != null ? ShareMethods.currentProgramData.name : null;
            nameInput.text = string.IsNullOrEmpty(name) ? ShareMethods.GetHouseLayoutSolutionDefName() : name;
        }
        ShowCustomer();
    }

    void ShowCustomer()
    {
        if (customerText != null)
        {
            customerText.text = selectedClient != null ? selectedClient.Name : MultilingualController.GetLocalizationStringByKey("请选择客户");
        }
    }

    void Confirm()
    {
        if (selectedClient == null)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请选择客户"), 2f);
            return;
        }
        if (ShareMethods.currentProgramData != null)
        {
            if (nameInput != null && !string.IsNullOrEmpty(nameInput.text))
            {
                ShareMethods.currentProgramData.name = nameInput.text;
            }
            ShareMethods.currentProgramData.ClientGUID = selectedClient.GUID;
            if (IsSaveAs)
            {
                // A new design (a new GUID and no server ID, as DrawRoomScript.saveAsNewHouse makes
                // it): the design saved before stays as it was.
                ShareMethods.currentProgramData.gUID = System.Guid.NewGuid().ToString();
                ShareMethods.currentProgramData.id = 0;
            }
        }
        Close();
        if (IsSaveAs)
        {
            UIBaseManger.GetWindow<TopOpratePanel>().saveBtnAction();
        }
        else
        {
            // A new design has no data yet: it is built from the PlayU3DData that
            // PCController.BeginDesignByDesignHouseLayoutInfoData makes, named effectName, with the
            // client chosen here (ZFTools.GetCurSelectClientDataJsonStr).
            if (nameInput != null)
            {
                PCController.effectName = nameInput.text;
            }
            // The same start data the owner path sends (DrawRoomScript.WaitToLoadPanel).
            string json = JsonConvert.SerializeObject(new DesingInfoData
            {
                CompanyRangeType = PCController.CurrentRangeType,
                CustomerID = ZFTools.GetCustomerID(),
                IsCallApiUploadLog = UnityToService.callAPISendLog
            });
            CUserInterface.userInterface.BeginDesign(json);
        }
    }

    void Cancel()
    {
        Close();
        if (!IsSaveAs)
        {
            // No design was started: the designer goes back home.
            PCController.isDesignBtnClick = false;
            SceneSwitchEventHandler.CallSwitchScenes(0);
        }
    }
}
