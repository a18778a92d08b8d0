/*
 * Lets a customer either bind a licence code to their account or, without a code, send contact
 * details as a feedback request. Two toggles choose the mode. HasTog shows the licence field;
 * NoTog shows the contact fields under NoTogPar. Each switch rebuilds the layout and recomputes
 * whether the commit button is enabled. The commit handler calls one of two PCController requests,
 * whose replies come back in AddLicenceCallBack or FeedbackCallback. Open resets the panel to
 * licence mode with the button disabled, and Close clears every input.
 */
using UnityEngine;
using UnityEngine.UI;

public class AddLicencePanel : UIView
{
    public Button closeBtn;
    public Button CommitBtn;
    public Toggle HasTog;
    public Toggle NoTog;
    public InputField LicenceInputField;
    public GameObject NoTogPar;
    public RectTransform parentLayout;
    public InputField FacNameInputField;
    public InputField NameInputField;
    public InputField PhoneNumberInputField;


    /// <summary>
    /// Init wires every listener. The rule that enables CommitBtn is repeated in each toggle and
    /// input handler, so it stays current whichever control changes.
    /// </summary>
    public override void Init()
    {
        base.Init();

        closeBtn.onClick.AddListener(() =>
        {
            this.Close();
        });

        CommitBtn.onClick.AddListener(() =>
        {
            // These emptiness checks repeat the rule behind CommitBtn.interactable. A click with a
            // missing value therefore shows a tip instead of sending a request.
            if (HasTog.isOn)
            {
                if (!string.IsNullOrEmpty(LicenceInputField.text))
                {
                    PCController.pcController.personCustomerAddCompanyLicenseCode(LicenceInputField.text, ZFTools.GetCustomerID(), AddLicenceCallBack);
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请输入要绑定的授权码"), 2);
                }
            }
            else if (NoTog.isOn)
            {
                if (!string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text))
                {
                    // The three contact fields are joined with '#'. For example, factory "A", name
                    // "B" and phone "123" become "A#B#123". A '#' typed inside a field is sent
                    // unchanged.
                    string content = FacNameInputField.text + "#" + NameInputField.text + "#" + PhoneNumberInputField.text;

                    // The contact string goes through the feedback upload call with the fixed code
                    // 202.
                    PCController.pcController.personUploadFeedBack(content, 202, FeedbackCallback);
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请输入联系信息"), 2);

                }

            }

        });
        // The handler ignores its argument and acts only when HasTog is on. The off event of this
        // toggle does nothing, so the NoTog handler is left to change the view.
        HasTog.onValueChanged.AddListener((bool a) =>
        {
            if (HasTog.isOn)
            {
                LicenceInputField.transform.parent.gameObject.SetActive(true);
                NoTogPar.SetActive(false);
                // Rebuilding now lets parentLayout reposition its children in this frame, after
                // one section is hidden and the other shown.
                LayoutRebuilder.ForceRebuildLayoutImmediate(parentLayout);
                CommitBtn.interactable = !string.IsNullOrEmpty(LicenceInputField.text);
            }
        });
        NoTog.onValueChanged.AddListener((bool a) =>
        {
            if (NoTog.isOn)
            {
                LicenceInputField.transform.parent.gameObject.SetActive(false);
                NoTogPar.SetActive(true);
                LayoutRebuilder.ForceRebuildLayoutImmediate(parentLayout);

                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });
        // Each input handler updates the button only while its own mode is active. Typing in a
        // hidden field therefore cannot enable commit for the other mode.
        LicenceInputField.onValueChanged.AddListener((string a) =>
        {
            if (HasTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(LicenceInputField.text);
            }
        });

        FacNameInputField.onValueChanged.AddListener((string a) =>
        {
            if (NoTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });
        NameInputField.onValueChanged.AddListener((string a) =>
        {
            if (NoTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });
        PhoneNumberInputField.onValueChanged.AddListener((string a) =>
        {
            if (NoTog.isOn)
            {
                CommitBtn.interactable = !string.IsNullOrEmpty(FacNameInputField.text) && !string.IsNullOrEmpty(NameInputField.text) && !string.IsNullOrEmpty(PhoneNumberInputField.text);
            }
        });
    }

    /// <summary>
    /// isSuccess and data.IsOperationSuccess must both hold for a successful bind. On any failure,
    /// the server's ErrorMessage is appended to the tip when it is present.
    /// </summary>
    public void AddLicenceCallBack(bool isSuccess, defaultData data)
    {
        if(isSuccess && data != null)
        {
            if (data.IsOperationSuccess)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("授权码添加成功!"), 2);
                // On success, opens the customer info panel and sets ChangedLicences on
                // ShowSingleProduct, then closes this panel.
                var panel = UIManger.Instance.OpenPanel<CustomerDataInfoPanel>();
                panel.Open();
                UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLicences = true;
                this.Close();

            }
            else
            {
                if (!string.IsNullOrEmpty(data.ErrorMessage))
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("绑定失败") + " : " + data.ErrorMessage, 2);


                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("绑定失败"), 1);

                }
            }


        }
        else
        {

           

            if (data != null && !string.IsNullOrEmpty(data.ErrorMessage))
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("绑定失败") + " : " + data.ErrorMessage, 2);

            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("绑定失败"), 2);

            }

        }

    }


    /// <summary>
    /// Only an ActionResult.Result exactly equal to "Success" counts. Null data, a null
    /// ActionResult or any other text shows the retry tip and leaves the panel open with its inputs
    /// intact.
    /// </summary>
    void FeedbackCallback(bool isSuceess, UploadFeedBackResponsetData data)
    {
        if (isSuceess)
        {
            if(data != null && data.ActionResult != null &&data.ActionResult.Result == "Success")
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("提交成功"), 2);
                this.Close();

            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("提交失败,请重试"), 2);

            }
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("提交失败,请重试"), 2);

        }

    }


    /// <summary>
    /// If HasTog was off, turning it on fires its handler and shows the licence section. The button
    /// is then forced off, so a reopened panel starts disabled.
    /// </summary>
    public override void Open()
    {
        base.Open();
        HasTog.isOn = true;
        CommitBtn.interactable = false;
    }

    /// <summary>
    /// Close does not call base.Close; it closes through UiappearAnmiEvent. It then empties all
    /// four inputs, and their change events recompute the button state for the current mode.
    /// </summary>
    public override void Close()
    {
        base.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        LicenceInputField.text = "";
        FacNameInputField.text = "";
        NameInputField.text = "";
        PhoneNumberInputField.text = "";
    }

}
