/*
 * Drives a profile panel that shows the signed-in customer's details, lets the user edit the
 * nickname, company name, avatar and company logo, switch the bound license code, and list or
 * remove extra company license codes. Each open clears the pending image keys and requests
 * customer info; CustomerInfoCallBack fills every label, starts image downloads and rebuilds the
 * license list from the first result entry. Edits go out through UpdateCustomerInfo, and a
 * successful UpdateCallBack fetches the info again, so the screen always redraws from server data.
 * The EditorState setter, isSaveChange and SaveAndQuit together decide whether leaving edit mode
 * saves, discards or also closes the panel.
 */
using DilitechUnityShare;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

public class CustomerDataInfoPanel : UIView
{
    public Button closeBtn;
    public Button editorBtn;
    public Button disBtn;
    public Image vipShowImage;
    public Button headBtn;
    public GameObject vipItems;
    public Button vipBtn;
    public Text vipText;
    public GameObject LogoText, UploadText;
    public Text userNameText;
    public Text shipOnText;
    /// <summary>
    /// Customer ID as text, taken from the last successful info response. It stays null until then,
    /// so the license switch refuses to run before the first load.
    /// </summary>
    string idText;
    public Text nickText;
    public Image teleIconImage;    //手机与邮箱登录的logo
    public Sprite phoneIconSprite;    //手机登录的logo图标
    public Sprite emailIconSprite;    //邮箱登录的logo图标
    public Text teleTitleText;    //手机号：  邮箱：文本框
    public Text teleText;    //登录手机号、邮箱不固定显示
    public Text licenseText;
    public Button ChangeLicenseBtn;
    public InputField ChangeLicenseField;
    public Button ChangeLicenseConfirm;
    public Button ChangeLicenseCancel;
    public Text cpyNameText;
    public GameObject cpyNameLogo;
    public RawImage headImage;
    public InputField nickInput;
    public InputField companyNameInput;
    public GameObject logoLabel;
    public GameObject cmpLabel;
    public GameObject cmpLabellog;
    public Button logoBtn;
    public RawImage logoImage;
    public GameObject vipImage;
    public GameObject selectHeadPanel;
    public RawImage selectperosnRaw;
    public RawImage selectLogoRaw;
    public Button selectCloseBtn;
    public Button selcetBtn;
    public Button selectSureBtn;

    /// <summary>
    /// Upload keys for a newly chosen avatar or logo. An empty key means the server image is
    /// current: CustomerInfoCallBack downloads server images only while the matching key is empty,
    /// and UpdateCustomerInfo sends an image only when its key is set.
    /// </summary>
    private string headImageKey = string.Empty;
    private string companyImagKey = string.Empty;
    private string nickName = string.Empty;
    private string companyName = string.Empty;

    /// <summary>
    /// Texture the avatar had in the scene at Init, restored when the server returns no avatar URL.
    /// </summary>
    Texture2D headDefaulteTex;

    /// <summary>
    /// Last first-entry result from CustomerInfoCallBack, handed to PersonHomePanel whenever this
    /// panel closes.
    /// </summary>
    GetCustomerInfoData dataInfo;
    /// <summary>
    /// Leaving edit mode either saves or reloads, depending on isSaveChange. Entering edit mode
    /// only switches the widgets.
    /// </summary>
    public bool EditorState
    {
        get
        {
            return editorState;
        }
        set
        {
            // Setting the same value again is ignored, so the save or reload below runs once per
            // real change.
            if (editorState == value)
            {
                return;
            }
            EditorText.text = value == false ? MultilingualController.GetLocalizationStringByKey("编辑") : MultilingualController.GetLocalizationStringByKey("保存");
            StateImage.sprite = value == false ? EditSprite : SaveSprite;
            EditorGameOrButtonState(value);
            // Stored before the branches below, so the else-if test reads the new value. Both
            // branches need value to be false, so entering edit mode never saves or reloads.
            editorState = value;
            
            // Discard path: fetching the customer info again overwrites the labels and inputs with
            // server values, which drops unsaved text.
            if (!value && !isSaveChange)
            {
                PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
            }
            else if(!editorState && isSaveChange)
            {
                // Save path: the flag is cleared after the call, so the next exit does not save
                // unless the edit button sets it again.
                UpdateCustomerInfo();
                isSaveChange = false;
            }
            
            // The discard button is visible only while editing.
            disBtn.gameObject.SetActive(value);
            if (!value)
            {
                // When viewing, the placeholder shows only if no logo texture is loaded. When
                // editing, the upload hint replaces it.
                LogoText.SetActive(logoImage.texture == null);
                UploadText.SetActive(false);
            }
            else
            {
                LogoText.SetActive(false);
                UploadText.SetActive(true);
            }
        }
    }

    /// <summary>
    /// First Text found under the edit button, which carries the edit or save label.
    /// </summary>
    private Text EditorText
    {
        get
        {
            return editorBtn.GetComponentInChildren<Text>();
        }
    }
    public Image StateImage;
    public Sprite EditSprite;
    public Sprite SaveSprite;

    private bool editorState = false;
    /// <summary>
    /// Set when editing starts from the edit button or the save prompt, cleared by the discard
    /// button. It tells the EditorState setter to upload instead of reload when editing ends.
    /// </summary>
    bool isSaveChange;

    public GameObject PersonPanel;
    public GameObject CompanyLicencePanel;
    public Button AddLicenceBtn;
    public Button AddLicenceBtn2;
    public GameObject CompanyLicencePrefab;
    public Transform CompanyLicenceContent;

    public override void Init()
    {
        // While editing, closing first asks whether to save; CheckSaveCallback finishes the close.
        // Otherwise the home panel gets the current data and refreshes before this panel closes.
        closeBtn.onClick.AddListener(() =>
        {
            if (EditorState)
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存修改?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", CheckSaveCallback);
            }
            else
            {
                UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
                UIManger.Instance.OpenPanel<PersonHomePanel>().OpenWithRefreshData();
                Close();
            }
        });
        // Marks the session as saving before toggling, so the second press (on to off) goes down
        // the upload branch of EditorState.
        editorBtn.onClick.AddListener(() =>
        {
            if (!isSaveChange)
            {
                isSaveChange = true;
            }
            EditorState = !EditorState;
        });
        // Clearing the flag before toggling off sends EditorState down the reload branch, which
        // throws away the edits.
        disBtn.onClick.AddListener(() =>
        {
            isSaveChange = false;
            EditorState = !EditorState;
        });
        headBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(HeadPictureBack);
        });
        vipBtn.onClick.AddListener(() =>
        {
            // Any open edit is discarded through the discard button's own handler before the VIP
            // panel opens.
            if (EditorState)
            {
                disBtn.onClick.Invoke();
            }
            VipRequestPanel.Instance.Open();
        });
        logoBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(CompanyPictureBack);
            
        });
        selectCloseBtn.onClick.AddListener(() =>
        {
            selectHeadPanel.SetActive(false);
        });
        selcetBtn.onClick.AddListener(() =>
        {
            
        });
        selectSureBtn.onClick.AddListener(() =>
        {
            
        });
        // Swaps the license label for the input's container and focuses the field so the new code
        // can be typed at once.
        ChangeLicenseBtn.onClick.AddListener(()=> 
        {
            ChangeLicenseBtn.gameObject.SetActive(false);
            licenseText.gameObject.SetActive(false);
            ChangeLicenseField.transform.parent.gameObject.SetActive(true);
            ChangeLicenseField.ActivateInputField();
        });
        ChangeLicenseConfirm.onClick.AddListener(()=> 
        {
            // Both checks must pass before the loading overlay opens; otherwise a tip is shown and
            // nothing is sent.
            if (string.IsNullOrEmpty(ChangeLicenseField.text))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请输入要切换的授权码"), 2.5f);
                return;
            }
            int customerID = 0;
            if (!int.TryParse(idText, out customerID))
			{
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("当前用户ID有误") + ":("+idText+ "),"+ MultilingualController.GetLocalizationStringByKey("请关闭软件重新打开后再次尝试"), 2.5f);
                return;
            }

            LoadingPanel.loadingPanel.openLoading(MultilingualController.GetLocalizationStringByKey("正在切换，请稍候..."));
            // The current code is read from the label and the new one from the field; the reply is
            // handled in personResetAndAgainBindLicenseCallBack, which also hides the overlay.
            PCController.pcController.personResetAndAgainBindLicense(licenseText.text, ChangeLicenseField.text, customerID, personResetAndAgainBindLicenseCallBack);
        });
        ChangeLicenseCancel.onClick.AddListener(()=> 
        {
            ChangeLicenseBtn.gameObject.SetActive(true);
            licenseText.gameObject.SetActive(true);
            ChangeLicenseField.transform.parent.gameObject.SetActive(false);
        });
       
        selectHeadPanel.SetActive(false);

        // Starts in view mode with the inputs hidden, matching editorState's initial false.
        EditorGameOrButtonState(false);

        // Both add buttons share the same rule: members open the add panel, everyone else gets the
        // no-permission panel.
        AddLicenceBtn.onClick.AddListener(delegate {
            if (ZFTools.IsVip)
            {
                UIManger.Instance.OpenPanel<AddLicencePanel>().Open();
            }
            else
            {
                NoPermissionPanel.Instance.Open(2);
            }
        });
     

        AddLicenceBtn2.onClick.AddListener(delegate {
            if (ZFTools.IsVip)
            {
                UIManger.Instance.OpenPanel<AddLicencePanel>().Open();
            }
            else
            {
                NoPermissionPanel.Instance.Open(2);
            }
        });
        // Captured last, before any download replaces the avatar texture, so it keeps the scene's
        // default image.
        headDefaulteTex = headImage.mainTexture as Texture2D;
    }



    /// <summary>
    /// Chooses whether a file picked through FileDialogResult becomes the avatar or the company
    /// logo.
    /// </summary>
    bool loadLocalFileIsHeadPicture;
    /// <summary>
    /// Receives the picked file as JSON. The target key gets a new GUID plus the original
    /// extension, e.g. a picked "photo.png" becomes "&lt;guid&gt;.png". The image itself then loads
    /// asynchronously from the given path.
    /// </summary>
    public void FileDialogResult(string JsFileInfoStr)
    {
        JSFileInfo jsFileInfo = JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
        if (loadLocalFileIsHeadPicture)
        {
            headImageKey = Guid.NewGuid() + Path.GetExtension(jsFileInfo.FileName);
        }
        else
        {
            companyImagKey = Guid.NewGuid() + Path.GetExtension(jsFileInfo.FileName);
        }
        StartCoroutine(LoadLocalImageData(jsFileInfo));
    }

    IEnumerator LoadLocalImageData(JSFileInfo jsFileInfo)
    {
        // The local path is read with a texture request; on failure only the error is logged and
        // no key is uploaded.
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(jsFileInfo.Path);
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            Texture2D target = DownloadHandlerTexture.GetContent(request);
            if (loadLocalFileIsHeadPicture)
            {
                headImage.texture = target;
            }
            else
            {
                logoImage.texture = target;
                target.filterMode = FilterMode.Bilinear;
                // Logo sizing: the longer side gets minLength and the other side keeps the aspect
                // ratio. A 300x100 image gives 150x50. A square, or a side ratio above 0.8, uses
                // 60 instead, so 100x90 gives 60x54.
                float w = (float)target.width;
                float h = (float)target.height;
                float minLength = 150f;
                if (w == h)
                {
                    minLength = 60;
                    logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minLength, minLength);
                }
                else if (w > h)
                {
                    if ((h / w) > 0.8f)
                        minLength = 60f;
                    logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minLength, (minLength / w) * h);
                }
                else
                {
                    if ((w / h) > 0.8f)
                        minLength = 60f;
                    logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2((minLength / h) * w, minLength);
                }
            }
            // A picked file is uploaded right away, for the avatar and for the logo alike.
            UpdateCustomerInfo();
        }
        else
        {
            Debug.Log(request.error);
        }
    }

    /// <summary>
    /// Answer to the close prompt. Yes sets SaveAndQuit and leaves edit mode with isSaveChange set,
    /// which uploads; the panel then closes in CustomerInfoCallBack after the refetch that follows
    /// a successful update. No leaves edit mode with the flag cleared, which reloads, then opens
    /// the home panel and closes at once.
    /// </summary>
    void CheckSaveCallback(bool IsCheck)
    {
        if (IsCheck)
        {
            SaveAndQuit = true;
            if (!isSaveChange)
            {
                isSaveChange = true;
            }
            EditorState = !EditorState;
        }
        else
        {
            isSaveChange = false;
            EditorState = !EditorState;
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            Close();
        }
        
    }
    /// <summary>
    /// Set only by a confirmed close prompt; the next CustomerInfoCallBack clears it, opens the
    /// home panel and closes this one.
    /// </summary>
    bool SaveAndQuit = false;
    //公司logo 回调
    void CompanyPictureBack(Texture2D texture, string companyImagePath, bool flag)
    {
        if (flag)
        {
            logoImage.texture = texture;
            texture.filterMode = FilterMode.Bilinear;
            float w = (float)texture.width;
            float h = (float)texture.height;
            float minLength = 150f;
            if (w == h)
            {
                minLength = 60;
                logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minLength, minLength);
            }
            else if (w > h)
            {
                if ((h / w) > 0.8f)
                    minLength = 60f;
                logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(minLength, (minLength / w) * h);
            }
            else
            {
                if ((w / h) > 0.8f)
                    minLength = 60f;
                logoImage.GetComponent<RectTransform>().sizeDelta = new Vector2((minLength / h) * w, minLength);
            }
            companyImagKey = companyImagePath;
        }
    }

    /// <summary>
    /// A picked avatar replaces the image and is uploaded at once through UpdateCustomerInfo.
    /// </summary>
    void HeadPictureBack(Texture2D texture, string headImagePath, bool flag)
    {
        if (flag)
        {
            headImage.texture = texture;
            headImageKey = headImagePath;
            UpdateCustomerInfo();
        }
    }

    public override void Open()
    {
        // Leaving edit mode here runs the setter's save or reload branch, depending on
        // isSaveChange.
        if (EditorState)
        {
            EditorState = false;
        }
        // The YeZhu identity hides all company widgets and widens the personal panel from 823 to
        // 1590 to fill the space.
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            cmpLabellog.SetActive(false);
            cmpLabel.SetActive(false);
            cpyNameText.gameObject.SetActive(false);
            cpyNameLogo.SetActive(false);
            logoLabel.SetActive(false);
            logoImage.gameObject.SetActive(false);
            vipItems.gameObject.SetActive(false);
            CompanyLicencePanel.SetActive(false);
            PersonPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(1590, 0);
        }
        else
        {
            cmpLabellog.SetActive(true);
            cmpLabel.SetActive(true);
            cpyNameText.gameObject.SetActive(true);
            cpyNameLogo.SetActive(true);
            logoLabel.SetActive(true);
            logoImage.gameObject.SetActive(true);
            vipItems.gameObject.SetActive(true);
            CompanyLicencePanel.SetActive(true);
            PersonPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(823, 0);
        }
        vipImage.SetActive(ZFTools.IsVip);
        if (ZFTools.IsVip)
        {
            vipText.text = MultilingualController.GetLocalizationStringByKey("立即续费");
        }
        else
        {
            vipText.text = MultilingualController.GetLocalizationStringByKey("购买会员");
        }
        base.Open();
        // Clearing the keys after base.Open makes the callback download the server's avatar and
        // logo again, and stops an earlier selection from being re-sent.
        headImageKey = string.Empty;
        companyImagKey = string.Empty;
        nickName = string.Empty;
        companyName = string.Empty;
        PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
        vipShowImage.sprite = MultilingualController.GetLocalizationSpriteByKey("vip_show");
    }

    /// <summary>
    /// Write-only property: merges avatar, nickname, logo URL, phone and membership expiry into the
    /// stored login JSON and saves it back. It does nothing for a null value or when no login JSON
    /// is stored.
    /// </summary>
    private GetCustomerInfoData SetDeviceAutoLoginData
    {
        set
        {
            if (value == null)
            {
                return;
            }
            string jsonStr = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(jsonStr))
            {
                return;
            }
            MutilDeviceLoginReponseResultData mutilDeviceLoginResultData = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(jsonStr);
            mutilDeviceLoginResultData.ImageUrl = value.ImageUrl;
            mutilDeviceLoginResultData.NickName = value.NickName;
            mutilDeviceLoginResultData.CompanyIpadLogoUrl = value.PersonalCompanyLogoUrl;
            mutilDeviceLoginResultData.PhoneNumber = value.MobilePhoneNumber;
            mutilDeviceLoginResultData.YZAppMemberShipExpiredOn = value.MemberShipExpiredOn;
            ZFTools.SetLoginD3UserDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(mutilDeviceLoginResultData));
        }
    }
    private void CustomerInfoCallBack(bool state, GetCustomerInfoReponseData data)
    {
        // Replies that arrive after the scene has changed, after the panel has been destroyed
        // (Unity's overloaded null check), or while it is hidden are dropped.
        if (!ZFTools.IsCurrentScene(CScenes.ELoginScene))
        {
            //如果返回时，不是首页，那么直接不响应回调
            return;
        }
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            if (data.Result != null)
            {
                ZFTools.SetCustomerInfoDataJsonStr(Newtonsoft.Json.JsonConvert.SerializeObject(data));
                // Only the first result entry is used, here and in every field below.
                SetDeviceAutoLoginData = data.Result[0];
                if (!string.IsNullOrEmpty(data.Result[0].NickName))
                {
                    userNameText.text = data.Result[0].NickName + "  ";
                }
                else
                {
                    userNameText.text = MultilingualController.GetLocalizationStringByKey("喜云") + "-" + data.Result[0].CustomerID + "  ";
                }
                if (ZFTools.IsVip)
                {
                    if (data.Result[0].MemberShipExpiredOn != null && shipOnText.gameObject.activeSelf)
                    {
                        // Drops the last 8 characters when the string is longer than 8; a
                        // 19-character value keeps its first 11. The expiry is written only while
                        // its label is active.
                        string dateStrTime = data.Result[0].MemberShipExpiredOn;
                        try
                        {
                            if (dateStrTime.Length > 8)
                            {
                                dateStrTime = dateStrTime.Substring(0, dateStrTime.Length - 8);
                            }
                        }
                        catch (Exception ex)
                        {
                            ShareMethods.shareMethods.AddLogStrMessage(ex.Message, true);
                        }

                        // Only for zh-hans does the localized suffix follow the date; every other
                        // language puts it before the date.
                        if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
                        {
                            shipOnText.text = MultilingualController.GetLocalizationStringByKey("到期") + dateStrTime;
                        }
                        else
                        {
                            shipOnText.text = dateStrTime + MultilingualController.GetLocalizationStringByKey("到期");
                        }
                    }
                }
                else
                {
                    shipOnText.text = "";
                }
                idText = data.Result[0].CustomerID.ToString();
                nickText.text = !string.IsNullOrEmpty(data.Result[0].NickName) ? data.Result[0].NickName : MultilingualController.GetLocalizationStringByKey("喜云") + "-" + data.Result[0].CustomerID;
                teleText.text = data.Result[0].MobilePhoneNumber;
                // The login account may be an email or a phone number, and the title and icon
                // follow that check.
                if (ShareMethods.IsEmail(data.Result[0].MobilePhoneNumber))
                {
                    teleTitleText.text = MultilingualController.GetLocalizationStringByKey("登录邮箱:");
                    teleIconImage.sprite = emailIconSprite;
                }
                else
                {
                    teleTitleText.text = MultilingualController.GetLocalizationStringByKey("登录手机号:");
                    teleIconImage.sprite = phoneIconSprite;
                }
                licenseText.text = data.Result[0].LicenseCode.ToString();

                // Forces layout now so the name row and the license row fit the new text lengths
                // in this frame.
                LayoutRebuilder.ForceRebuildLayoutImmediate(userNameText.transform.parent.GetComponent<RectTransform>());
                LayoutRebuilder.ForceRebuildLayoutImmediate(ChangeLicenseBtn.transform.parent.GetComponent<RectTransform>());

                cpyNameText.text = data.Result[0].PersonalCompanyName;

                // Inputs are primed from the labels so that a later save without any typing sends
                // the current values back.
                nickInput.text = nickText.text;
                companyNameInput.text = cpyNameText.text;

                if (!string.IsNullOrEmpty(data.Result[0].PersonalCompanyLogoUrl) && gameObject.activeSelf)
                {
                    // A logo picked but not yet reflected by the server (key set) is not
                    // overwritten by the download.
                    if (string.IsNullOrEmpty(companyImagKey))
                    {
                        LogoText.SetActive(false);
                        //如果需要更换，从网提取
                        StartCoroutine(GetTexture(data.Result[0].PersonalCompanyLogoUrl, true, logoImage));
                    }
                }
                else
                {
                    logoImage.texture = null;
                    LogoText.SetActive(true);
                }

                if (!string.IsNullOrEmpty(data.Result[0].ImageUrl) && gameObject.activeSelf)
                {
                    if (string.IsNullOrEmpty(headImageKey))
                    {
                        StartCoroutine(GetTexture(data.Result[0].ImageUrl, false, headImage));
                    }
                }
                else
                {
                    headImage.texture = headDefaulteTex;
                }
                dataInfo = data.Result[0];

                if (data.Result[0].CustomerExtraLicenseList != null)
                {
                    // Removes every child except index 0, counting backwards so indices stay
                    // valid. DestroyImmediate makes childCount correct at once for later code.
                    for (int num = CompanyLicenceContent.childCount - 1; num >= 1; num--)
                    {
                        DestroyImmediate(CompanyLicenceContent.GetChild(num).gameObject);
                    }
                    // An empty list shows the standalone add button's container; a non-empty list
                    // shows the list with its own add button.
                    if (data.Result[0].CustomerExtraLicenseList.Count == 0)
                    {
                        AddLicenceBtn.gameObject.SetActive(false);
                        AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
                        CompanyLicenceContent.gameObject.SetActive(false);
                    }
                    else
                    {
                        AddLicenceBtn.gameObject.SetActive(true);
                        AddLicenceBtn2.transform.parent.gameObject.SetActive(false);
                        CompanyLicenceContent.gameObject.SetActive(true);
                        foreach (var license in data.Result[0].CustomerExtraLicenseList)
                        {
                            GameObject item = Instantiate(CompanyLicencePrefab, CompanyLicenceContent);
                            CompanyLicenseItem cti = item.GetComponent<CompanyLicenseItem>();
                            // Items are named by license code so DeleteLicenseCallback can find
                            // one with Transform.Find.
                            item.name = license.LicenseCode;
                            cti.IDText.text = license.LicenseCode;
                            cti.NameText.text = license.CompanyName;
                            if (!string.IsNullOrEmpty(license.CompanyMiniLogoPath))
                            {
                                // Item logos use the 100 base length, so a 200x100 logo gets
                                // 100x50.
                                StartCoroutine(GetTexture(license.CompanyMiniLogoPath, true, cti.LogoImage,100));
                            }
                            // Each delete button captures its own license from the loop and asks
                            // for confirmation before sending the delete request.
                            cti.DeleteBtn.onClick.AddListener(delegate {
                                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否确认删除工厂授权码？"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", n =>
                                {
                                    if (n)
                                    {
                                        PCController.pcController.personCustomerDeleteCompanyLicenseCode(license.LicenseCode, ZFTools.GetCustomerID(), DeleteLicenseCallback);
                                    }
                                });
                            });
                        }
                        var myPadding = CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding;
                        // Bottom padding shrinks by 100 per item down to a floor of 50: 1 item
                        // gives 300, 3 give 100, 4 or more give 50.
                        int d = 400 - data.Result[0].CustomerExtraLicenseList.Count * 100;
                        myPadding.bottom = d > 50 ? d : 50;

                        CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding = myPadding;
                    }
                }
                else
                {
                    AddLicenceBtn.gameObject.SetActive(false);
                    AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
                    CompanyLicenceContent.gameObject.SetActive(false);
                }
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        // Runs after success and failure alike, so a confirmed save-and-close also closes when
        // this fetch reports an error.
        if (this.SaveAndQuit)
        {
            this.SaveAndQuit = false;
            UIManger.Instance.OpenPanel<PersonHomePanel>().ReceiveInfoData(dataInfo);
            UIManger.Instance.OpenPanel<PersonHomePanel>().Open();
            Close();
        }
    }

    void DeleteLicenseCallback(bool isSuccess, defaultData data,string licenseID)
    {
        // Both a successful call and a success flag in the reply are needed before the item is
        // removed; every other case shows a failure tip, with the server message when one is
        // present.
        if(isSuccess&&data !=null)
		{
            if (data.IsOperationSuccess)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("解除成功！"), 2f);
                // Tells the product view that its license data is out of date.
                UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLicences = true;
                Transform license = CompanyLicenceContent.Find(licenseID);
                if (license!=null)
                {
                    DestroyImmediate(license.gameObject);
                    var myPadding = CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding;
                    // Here childCount includes the kept first child, so two remaining items (three
                    // children) give 400 - 300 = 100.
                    int d = 400 - CompanyLicenceContent.childCount * 100;
                    myPadding.bottom = d > 50 ? d : 50;

                    CompanyLicenceContent.GetComponent<VerticalLayoutGroup>().padding = myPadding;
                }
                // Only the kept first child is left, so the empty-state add button replaces the
                // list.
                if (CompanyLicenceContent.childCount == 1)
                {
                    CompanyLicenceContent.gameObject.SetActive(false);
                    AddLicenceBtn.gameObject.SetActive(false);
                    AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
                }
                LayoutRebuilder.ForceRebuildLayoutImmediate(CompanyLicenceContent.GetComponent<RectTransform>());
            }
            else 
            {
                if (!string.IsNullOrEmpty(data.ErrorMessage))
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("解除失败") + ": " + data.ErrorMessage, 2f);
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("解除失败"), 1f);
                }
            }
		}
		else
		{
            if(data!=null && !string.IsNullOrEmpty(data.ErrorMessage))
			{
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("解除失败") + ": " + data.ErrorMessage, 2f);
            }
			else
			{
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("解除失败"), 2f);
            }
        }
    }

    /// <summary>
    /// Downloads an image into the given RawImage, showing its "loadingMask" child, if any, while
    /// it waits. For logos, deflength is the longer side, with the same 60 rule for squares and
    /// ratios above 0.8 as the local logo sizing. On error the mask stays visible and the texture
    /// is unchanged.
    /// </summary>
    IEnumerator GetTexture(string url,bool isLogo, RawImage iamge, float deflength = 150)
    {
        Transform loadingTs = iamge.transform.Find("loadingMask");
        if (loadingTs != null)
        {
            if (!loadingTs.gameObject.activeSelf)
            {
                loadingTs.gameObject.SetActive(true);
            }
        }
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Transform loadingTs2 = iamge.transform.Find("loadingMask");
            if (loadingTs2 != null)
            {
                if (loadingTs2.gameObject.activeSelf)
                {
                    loadingTs2.gameObject.SetActive(false);
                }
            }
            var targetTex = www.texture;
            iamge.texture = targetTex;
            if (isLogo)
            {
                targetTex.filterMode = FilterMode.Bilinear;
                int w = targetTex.width;
                int h = targetTex.height;
                if (w == h)
                {
                    deflength = 60f;
                    iamge.GetComponent<RectTransform>().sizeDelta = new Vector2(deflength, deflength);
                }
                else if (w > h)
                {
                    // The cast gives float division; with ints, any ratio below 1 would be 0.
                    if (((float)h / w) > 0.8f)
                        deflength = 60f;
                    iamge.GetComponent<RectTransform>().sizeDelta = new Vector2(deflength, (deflength / w) * h);
                }
                else
                {
                    if (((float)w / h) > 0.8f)
                        deflength = 60f;
                    iamge.GetComponent<RectTransform>().sizeDelta = new Vector2((deflength / h) * w, deflength);
                }
            }
        }
    }

    /// <summary>
    /// On success the panel closes and a new device auto-login runs with the switch flag set, which
    /// reloads the session for the new code. Both paths restore the license label and button and
    /// hide the loading overlay.
    /// </summary>
    void personResetAndAgainBindLicenseCallBack(bool state, ResetAndAgainBindLicenseReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            ChangeLicenseField.transform.parent.gameObject.SetActive(false);
            ChangeLicenseBtn.gameObject.SetActive(true);
            licenseText.gameObject.SetActive(true);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("切换成功"), 2.5f);
            this.Close();
            if (LoadingPanel.loadingPanel != null)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            PCController.IsSwitchCode = true;
            PCController.pcController.personNewDeviceAutoLogin(UIManger.Instance.myNewDeviceAutoLoginCallback);
        }
        else
        {
            ChangeLicenseField.transform.parent.gameObject.SetActive(false);
            ChangeLicenseBtn.gameObject.SetActive(true);
            licenseText.gameObject.SetActive(true);
            if (LoadingPanel.loadingPanel != null)
            {
                LoadingPanel.loadingPanel.closeLoading();
            }
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("切换失败,请确认后重试...错误信息:") + data.ErrorMessage, 2.5f);
        }
    }

    void ShowSelectPanel(bool sate)
    {
        selectHeadPanel.SetActive(true);
        selectperosnRaw.gameObject.SetActive(sate);
        selectLogoRaw.gameObject.SetActive(!sate);
    }

    /// <summary>
    /// True shows the inputs and false the labels. Company fields switch only for non-YeZhu users,
    /// because Open hides them otherwise. Entering edit mode copies the labels into the inputs.
    /// </summary>
    void EditorGameOrButtonState(bool state)
    {
        nickInput.gameObject.SetActive(state);
        nickText.gameObject.SetActive(!state);
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
        {
            companyNameInput.gameObject.SetActive(state);
            cpyNameText.gameObject.SetActive(!state);
        }
        logoBtn.interactable = state;
        if (state)
        {
            nickInput.text = nickText.text;
            companyNameInput.text = cpyNameText.text;
        }
    }
    /// <summary>
    /// Sends the nickname and company name from the inputs, plus any pending image. Each image key
    /// goes in the upload list in full and in the request without its extension, e.g.
    /// "&lt;guid&gt;.png" becomes "&lt;guid&gt;". The keys stay set until Open clears them, so each
    /// later save sends those images again.
    /// </summary>
    private void UpdateCustomerInfo()
    {
        UpdateCustomerInfoRequestData requestData = new UpdateCustomerInfoRequestData();
        requestData.CustomerID = ZFTools.GetCustomerID();
        requestData.Nickname = nickInput.text;
        requestData.PersonalCompanyName = companyNameInput.text;
        nickName = nickInput.text;
        companyName = companyNameInput.text;
        List<string> imagPaths = new List<string>();
        if (!string.IsNullOrEmpty(headImageKey))
        {
          
            imagPaths.Add(headImageKey);
            requestData.PersonalHeadImageKey = Path.GetFileNameWithoutExtension(headImageKey);
        }
        if (!string.IsNullOrEmpty(companyImagKey))
        {
            imagPaths.Add(companyImagKey);
            requestData.PersonalCompanyLogoKey = Path.GetFileNameWithoutExtension(companyImagKey);

            // A pending logo is also saved locally as JPG data, and the product view is told the
            // logo changed.
            byte[] logobtyes = (logoImage.texture as Texture2D).EncodeToJPG();
            ZFTools.PathWay(-999, "company.png", logobtyes);
            UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLogo = true;
        }
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("正在上传..."), 2.5f);
        PCController.pcController.personUpdateCustomerInfo(requestData, imagPaths, UpdateCallBack);
    }
    /// <summary>
    /// A successful update fetches the profile again; that refetch redraws the panel and completes
    /// a pending save-and-close.
    /// </summary>
    void UpdateCallBack(bool state, defaultData data)
    {
        if (data.IsOperationSuccess)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("更新成功"), 2.5f);
            PCController.pcController.personGetCustomerInfo(ZFTools.GetCustomerID(), CustomerInfoCallBack);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("更新失败") + ":" + data.ErrorMessage, 2.5f);
        }
    }
    public override void Close()
    {
        // An active panel closes through its slide animation; an inactive one closes directly.
        if (gameObject.activeSelf)
        {
            this.transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }
        // Clears the license items and resets the license switch and logo, so the next Open starts
        // from the empty state. Stopping coroutines cancels downloads that would otherwise write
        // into the closed panel.
        for (int num = CompanyLicenceContent.childCount - 1; num >= 1; num--)
        {
            DestroyImmediate(CompanyLicenceContent.GetChild(num).gameObject);
        }
        ChangeLicenseField.transform.parent.gameObject.SetActive(false);
        ChangeLicenseBtn.gameObject.SetActive(true);
        licenseText.gameObject.SetActive(true);
        CompanyLicenceContent.gameObject.SetActive(false);
        AddLicenceBtn.gameObject.SetActive(false);
        AddLicenceBtn2.transform.parent.gameObject.SetActive(true);
        logoImage.texture = null;
        StopAllCoroutines();
    }
}
