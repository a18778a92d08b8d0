/*
 * Drives a personal home screen: a left menu that slides one of three content pages into view, a
 * bottom toggle row that swaps the home, product and solution panels, and a customer list shown
 * eight rows at a time from a reusable row pool. Open picks the display name and avatar from
 * whichever login data is present and starts a reminder fetch. It then either loads the single
 * owner client or opens customer management, which also runs an empty search. Search and page
 * callbacks fill Items and dataCount, which Refresh copies into the pool, and clicking a row
 * stores that client as the current selection. The range-type switch sends a request; on success
 * it refetches three data sets, closes the loading panel once all three callbacks have set their
 * flags, and VersionChangeState rebuilds menus and preference toggles for the new type.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.Diagnostics;
using DG.Tweening;
using System.IO;

/// <summary>
/// Lifecycle is Init once to wire listeners and build the row pool, then Open and Close as the
/// screen is shown and hidden; Close clears the login data that Open reads.
/// </summary>
public class PersonHomePanel : UIView
{
    #region 公共
    /// <summary>
    /// Raised from OnCallBack with the clicked client, before that client's CustomerID is
    /// overwritten and it is stored as the current selection.
    /// </summary>
    public Action<ClientsResponseData> SetCusotmerDataDetailHandel;
    public Button selfDataBtn;//用户信息 
    public Button AddLicenceBtn;//添加证件
    public Transform ButtonTrans;
    public RectTransform BGtransform;

    /// <summary>
    /// Left menu buttons whose GameObjects were active at the last RefreshButtons, in child order
    /// under ButtonTrans; SetLeftBtnState uses the position in this list to place the highlight, so
    /// it must be rebuilt after any menu button is shown or hidden.
    /// </summary>
    private List<Button> ActiveButtons = new List<Button>();
    /// <summary>
    /// Range type most recently requested by VersionChangeClick; it is -1 until the first switch
    /// and is copied into PCController.CurrentRangeType only when the server reports success.
    /// </summary>
    private int rangeTypeIndex = -1; 
    #region 左侧按钮
    public Button customMgrBtn;//客户管理
    public Button basicBtn;//基础数据
    public Button solutionBtn;//方案
    public Button VipGetBtn;//会员领取
    #endregion

    #region 右侧按钮
    public Text selfText;
    public RawImage selfImage;
    public GameObject vipImage;
    private Texture2D defaultTexture;
    public Toggle SolutionStoreBtn;//方案库
    public Toggle singleItemBtn;//单品
    public Toggle selfBtn;//返回首页
    public Toggle designBtn;//设计
    public Image SolutionStoreBtnImage;
    public Image singleItemBtnImage;
    public Image selfBtnImage;
    public Image designBtnImage;
                                 
    public Text SolutionStoreBtnText;
    public Text singleItemBtnText;
    public Text selfBtnText;//返回首页
    public Text designBtnText;
    #endregion

    #region 客户管理页面
    public Button createBtn;//创建客户按钮
    public Button searchBtn;//搜索按钮
    public InputField searchInput;//搜索输入框
    #endregion

    #region 基础数据页面
    public Button activityBtn;//活动按钮
    public Button renderBtn;//渲染
    public Button editRemarkBtn;//修改报价单备注
    public Button abortBtn;//abort us
    public Button versionBtn;//版本更新
    public Button ClearCacheBtn;//清理缓存
    public Button quitBtn;//退出
    public Button houseAuditBtn;//户型审核
    public GameObject civeAndOfficeGame;//公装
    public Button VersionChangeBtn;//疏忽化切换
    public Button VersionChangeBtn2;//疏忽化切换
    public Text CiveText;
    public Text OfficeText;
    public Toggle PhotoBrandTog;//照片水印
    public Toggle DesignBrandTog;//设计角水印
    public Toggle ShopBrandTog;//加盖水印
    public Toggle NoPriceTog;//无价报价单
    #endregion

    #region 界面

    public GameObject clientInfoGameObject;
    public GameObject basicGameObject;
    public GameObject personSolutionGameObject;
    public GameObject HomePanel;
    public GameObject ProductPanel;
    public GameObject SolutionPanel;

    public Transform ButtonBG;
    #endregion

    #endregion

    #region  客户管理

    #region Instance
    /// <summary>
    /// 客户信息的 列表
    /// </summary>
    private List<ButtonNode> _buttonPool;

    /// <summary>
    /// 服务器上储存的 客户总数
    /// </summary>
    private int dataCount;

    /// <summary>
    /// One reusable customer row: cached Text references for its columns plus the pool slot index
    /// that a click reports back.
    /// </summary>
    public class ButtonNode
    {
        public GameObject item;
        public Button button;
        public Text import;
        public Text name;
        public Text phone;
        public Text timer;
        public int index;
        public System.Action<int> CallBack;
        /// <summary>
        /// The click listener captures the constructor's index argument, so a node always reports
        /// its original pool slot even if the public index field is later changed; CallBack may be
        /// null, in which case a click does nothing.
        /// </summary>
        public ButtonNode(GameObject item, Button button, Text import, Text name, Text phone, Text timer, int index)
        {
            this.item = item;
            this.button = button;
            this.import = import;
            this.name = name;
            this.phone = phone;
            this.timer = timer;
            this.index = index;
            this.button.onClick.AddListener(() =>
            {
                if (CallBack != null)
                {
                    CallBack(index);
                }
            });
        }
    }

    /// <summary>
    /// Search text of the last search request, copied by SearchCallBack into the page-request
    /// closure so later pages use the same filter.
    /// </summary>
    private string lastSearchText = "";

    /// <summary>
    /// Number of eight-row pages, derived from the record count in SearchCallBack and handed to the
    /// page controller; PageCallBack does not recompute it.
    /// </summary>
    private int pageCount
    {
        get;
        set;
    }
    /// <summary>
    /// Clients of the page currently shown; row slot i of the pool displays Items[i], and
    /// OnCallBack indexes into it by slot.
    /// </summary>
    private List<ClientsResponseData> Items
    {
        get;
        set;
    }


    /// <summary>
    /// Page controller that is reset and given the page count after each search, and that requests
    /// page n through the closure passed to it.
    /// </summary>
    public PageManager pageController;


    #endregion

    #region 基础数据
    /// <summary>
    /// Only ever cleared in Close; no shown code reads or assigns it otherwise.
    /// </summary>
    private DeviceAutoLoginResponseResultData LoginData;

    //领贝登录数据
    private MutilDeviceLoginReponseResultData NewLoginData;
    private GetCustomerInfoData infoData;
    /// <summary>
    /// 客户信息实例
    /// </summary>
    public GameObject customItemPrefab;

    public Transform viewParent;
    public GameObject NoRecords;
    //顾客数量
    private int customerNum;
    #endregion

    #region check_version
    private string newVersionDownloadURL;
    #endregion

    #endregion

    #region Init Panel
    /// <summary>
    /// The string table is not read; Refresh rewrites the visible rows so localized text, such as
    /// the placeholder for a missing phone number, picks up the current language.
    /// </summary>
    public override void LoadStrings(UnityEngine.Localization.Tables.StringTable stringTable)
    {
        Refresh();
    }
    /// <summary>
    /// Wires every button and toggle listener, so it must run once before Open; running it twice
    /// would register each listener twice.
    /// </summary>
    public override void Init()
    {

        #region 左侧
        // Left menu: the profile button opens the customer data panel, and the three page buttons
        // each slide in one content page and move the highlight.
        selfDataBtn.onClick.AddListener(() =>
        {

            UIManger.Instance.OpenPanel<CustomerDataInfoPanel>().Open();
        });
        //客户管理按钮
        customMgrBtn.onClick.AddListener(ClickCustomerBtn);
        //基础数据按钮
        basicBtn.onClick.AddListener(ClickBasicInfoBtn);
        //方案设计按钮
        solutionBtn.onClick.AddListener(ClickSolutionBtn);
        // Opens the QR panel with a localized title and a flag set to true.
        VipGetBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ShowCyleLixQRPanel>().Open( MultilingualController.GetLocalizationStringByKey("会员试用"), true);            
        }); 
        #endregion



        #region 客户管理

        //创建客户按钮
        createBtn.onClick.AddListener(()=>
        {
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open();
        });


        //搜索客户
        searchBtn.onClick.AddListener(() =>
        {
            // The text is stored before the request so that SearchCallBack can bind later page
            // requests to the same filter; onEndEdit below repeats the same request when editing
            // of the search field ends.
            lastSearchText = searchInput.text;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "PersonHome", searchInput.text, SearchCallBack);
        });
        //搜索输入框
        searchInput.onEndEdit.AddListener(n =>
        {
            lastSearchText = searchInput.text;
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "PersonHome", searchInput.text, SearchCallBack);
        });
        #endregion

        #region 基础数据

       

        //搜索客户
        customMgrBtn.onClick.AddListener(() => {
            // This second listener on customMgrBtn runs after ClickCustomerBtn, so opening
            // customer management also clears the filter and reloads the first page unfiltered;
            // Open relies on this by invoking the button.
            lastSearchText = "";
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "PersonHome", "", SearchCallBack);
        });

        AddLicenceBtn.onClick.AddListener(()=> {
            // Adding a licence is open to VIP users only; others get the no-permission panel with
            // code 2.
            if (ZFTools.IsVip)
            {
                UIManger.Instance.OpenPanel<AddLicencePanel>().Open();
            }
            else
            {
                NoPermissionPanel.Instance.Open(2);
            }
        });

        #endregion

        #region 界面
        //方案界面
        SolutionStoreBtn.onValueChanged.AddListener(a =>
        {
            // Each bottom toggle acts only when turned on, opening its panel and sliding the
            // others out; the colour lines below run on both on and off, so a toggle being turned
            // off is greyed back to the theme colour.
            if(SolutionStoreBtn.isOn)
            {
                UIManger.Instance.OpenPanel<SolutionStorePanel>().Open();
                HomeAnimiOpen(SolutionPanel);
                HomeAnimClose(HomePanel);
                HomeAnimClose(ProductPanel);
            }
            SolutionStoreBtnImage.color = SolutionStoreBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
            SolutionStoreBtnText.color = SolutionStoreBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
        });
        //单品界面
        singleItemBtn.onValueChanged.AddListener(a =>
        {
            if (singleItemBtn.isOn)
            {
                UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();
                // OpenPanel is called a second time to reach the same panel and refresh its
                // current customer after opening it.
                UIManger.Instance.OpenPanel<ShowSingleProduct>().RefreshCurCustomer();
                HomeAnimiOpen(ProductPanel);
                HomeAnimClose(HomePanel);
                // The solution panel leaves to the left (factor -1) while the home panel leaves to
                // the right, matching the toggle order.
                HomeAnimClose(SolutionPanel, -1);
            }
            singleItemBtnImage.color = singleItemBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
            singleItemBtnText.color = singleItemBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
        });

        //个人界面
        selfBtn.onValueChanged.AddListener(a =>
        {
            if (selfBtn.isOn)
            {
                HomeAnimiOpen(HomePanel);
                HomeAnimClose(ProductPanel, -1);
                HomeAnimClose(SolutionPanel, -1);
            }
            selfBtnImage.color = selfBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
            selfBtnText.color = selfBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
        });

        //设计界面
        designBtn.onValueChanged.AddListener(a =>
        {
            if (designBtn.isOn)
            {
                // New designs are limited for non-VIP users by the number of existing solutions:
                // owners may start one while they have fewer than 10, others while they have none.
                // For example, an owner with 9 solutions starts a design, while one with 10, or a
                // non-owner with 1, is sent back to the home toggle and shown the no-permission
                // panel with code 0.
                if (!ZFTools.IsVip)
                {
                    if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
                    {
                        if (ZFTools.getSolutionNum() >= 10) {
                            selfBtn.isOn = true;
                            NoPermissionPanel.Instance.Open(0);
                        }else{
                            PCController.pcController.BeginNewDesign();
                        }
                    }
                    else
                    {
                        if (ZFTools.getSolutionNum() >= 1)
                        {
                            selfBtn.isOn = true;

                            NoPermissionPanel.Instance.Open(0);
                        }else{
                            PCController.pcController.BeginNewDesign();
                        }
                    }

                }
                else
                {
                    PCController.pcController.BeginNewDesign();
                }



            }
            designBtnImage.color = designBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
            designBtnText.color = designBtn.isOn ? ZFTools.BrandGreen : ZFTools.ThemBlack;
        });

        #endregion

        #region Panel

        activityBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ActivityPanel>().Open();
        });


        renderBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<RenderMangerPanel>().Open();
        });

        editRemarkBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<EditQuotationRemarkPanel>().Open();
        });
        abortBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<AbortUsPanel>().Open();
        });
        houseAuditBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<HouseAuditPanel>().Open();
        });
        ClearCacheBtn.onClick.AddListener(() =>
        {
            // The exit and clear-cache buttons only ask for confirmation; the real work happens in
            // the dialog callbacks, and any exception while opening a dialog is discarded.
            try
            {                
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定要清除缓存文件吗?"),
                    MultilingualController.GetLocalizationStringByKey("取消"),
                    MultilingualController.GetLocalizationStringByKey("确定"), "", ClearCacheAlertMessageCallback);
            }
            catch
            {

            }
        }); 
        quitBtn.onClick.AddListener(() =>
        {
            try
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("确定要退出吗?"),
                    MultilingualController.GetLocalizationStringByKey("取消"),
                    MultilingualController.GetLocalizationStringByKey("确定"), "", alertMessageCallback);
            }
            catch
            {

            }
        });
        VersionChangeBtn.onClick.AddListener(() =>
        {
            // The alpha of CiveText encodes the current range type, since VersionChangeState fades
            // it to 0.5 for type 0 and to 1 otherwise; passing it lets VersionChangeClick request
            // the other type.
            VersionChangeClick(CiveText.color.a);
        });

        VersionChangeBtn2.onClick.AddListener(()=> {
            VersionChangeClick(CiveText.color.a);
        });

        versionBtn.onClick.AddListener(() =>
        {
            PCController.pcController.checkVersion(myCheckVersionCallback);
        });

        // The avatar texture set in the scene is kept so RefreshSelfInfo can restore it when there
        // is no avatar URL.
        defaultTexture = selfImage.mainTexture as Texture2D;
        #endregion

        // Eight rows matches the page size of 8 used in every client request and in the page-count
        // division.
        CreateButtonPool(8);
        // The activity entry is shown only when the current language is zh-hans, compared
        // case-insensitively.
        if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
        {
            activityBtn.gameObject.SetActive(false);
        }
        else
        {
            activityBtn.gameObject.SetActive(true);
        }

    }
    #endregion

    /// <summary>
    /// 模拟点击基础数据
    /// </summary>
    public void ClickBaic()
    {
        // Invoking onClick runs every listener attached to the basic-data button, the same as a
        // real click.
        basicBtn.onClick.Invoke();
    }
    /// <summary>
    /// 公装家居状态改变事件
    /// </summary>
    public void SetCivleOrOffice(int tempValue)
    {
        // StopCoroutine is given a newly created enumerator here, before the range type is
        // switched immediately.
        StopCoroutine(Waitfor());
        VersionChangeClick(tempValue);
    }

    /// <summary>
    /// Both switch buttons are disabled until RangeTypeCallBack re-enables them, so a second
    /// request cannot be sent while one is pending.
    /// </summary>
    private void VersionChangeClick(float value)
    {
        VersionChangeBtn.interactable = false;
        VersionChangeBtn2.interactable = false;
        // Maps value 1 to range type 0 and any other value to 1. For example, with CiveText fully
        // opaque (alpha 1, current type non-zero) the request is for type 0; with alpha 0.5 (type
        // 0) it is for type 1.
        int data = (value == 1) ? 0 : 1;
        rangeTypeIndex = data;
        PCController.pcController.personUpdateRangeType(data, RangeTypeCallBack);
    }

    /// <summary>
    /// Sends all four preference toggles together, each as 1 for on and 0 for off;
    /// UpdateCustomerPreferenceCallBack then stores them locally or rolls the toggles back.
    /// </summary>
    private void CustomerPreferenceClick()
    {
        PCController.pcController.personUpdateCustomerPreference(Convert.ToInt32(PhotoBrandTog.isOn),
                                                      Convert.ToInt32(DesignBrandTog.isOn),
                                                      Convert.ToInt32(ShopBrandTog.isOn),
                                                      Convert.ToInt32(NoPriceTog.isOn),
                                                      UpdateCustomerPreferenceCallBack);
    }

    /// <summary>
    /// Started from Open; after three end-of-frame waits, non-owner users get the range switch
    /// shown or hidden according to PCController.IsCanRange.
    /// </summary>
    private IEnumerator Waitfor()
    {
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
        {
            SwitchRangeType(PCController.IsCanRange);
        }
    }

    /// <summary>
    /// 处理切换范围类型按钮
    /// </summary>
    /// <param name="state"></param>
    private void SwitchRangeType(bool state)
    {
        // When the switch is allowed, VersionChangeState(false) lays out the menus from the
        // locally stored preferences without a server request.
        civeAndOfficeGame.SetActive(state);
        if (!state) return;
        VersionChangeState(false);
    }
    /// <summary>
    /// 切换开关状态
    /// </summary>
    /// <param name="iscallback"></param>
    private void VersionChangeState(bool iscallback)
    {
        // Returns early if this component has been destroyed, its object is inactive, or the
        // current scene is scene 1, so a late callback does not touch the UI in those cases.
        if (this == null || gameObject == null || !gameObject.activeSelf ||
            VersionChangeBtn.gameObject == null ||
            ZFTools.IsCurrentScene(1)) return;
        // Range type 0 is the only type that shows the four poster preference toggles and, for
        // non-VIP users in zh-hans, the VIP trial button.
        bool value = (PCController.CurrentRangeType == 0) ? true : false;
        #region 海报样式菜单
        PhotoBrandTog.transform.parent.gameObject.SetActive(value);                                                           //照片水印
        DesignBrandTog.transform.parent.gameObject.SetActive(value);                                                          //设计水印    
        ShopBrandTog.transform.parent.gameObject.SetActive(value);                                                            //加盖水印    
        NoPriceTog.transform.parent.gameObject.SetActive(value);                                                              //无价报价单
        #endregion
        #region 左侧按钮
        if (!ZFTools.IsVip)
        {
            if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
            {
                VipGetBtn.gameObject.SetActive(false);
            }
            else
            {
                VipGetBtn.gameObject.SetActive(value);
            }
            // Showing or hiding the VIP button changes the active menu list. If its size changed
            // while the basic page is open, ClickBasicInfoBtn runs again so the highlight moves to
            // that button's new position.
            int oldCount = ActiveButtons.Count;
            RefreshButtons();
            if (oldCount != ActiveButtons.Count && basicGameObject.activeSelf)
            {
                ClickBasicInfoBtn();
            }
        }
        else
        {
            VipGetBtn.gameObject.SetActive(false);
            RefreshButtons();
        }
        #endregion
        // Forces the container of the toggles to lay out again in this frame, so the rows just
        // shown or hidden do not leave gaps until the next layout pass.
        LayoutRebuilder.ForceRebuildLayoutImmediate(PhotoBrandTog.transform.parent.parent.GetComponent<RectTransform>());

        // After a range switch (iscallback true) the preferences are fetched from the server;
        // otherwise the toggles are set from the values already held in PCController.
        if (value)
        {
            if (iscallback)
            {
                PCController.pcController.personGetCustomerPreference(GetCustomerPreferenceCallBack);
            }
            else
            {
                SetCustomerPreference();
            }
        }
        if (value)
        {
            // Slides the switch knob to x = 30 for type 0 and to x = -30 otherwise, then fades the
            // unselected label to half-grey with alpha 0.5; that alpha is what the switch buttons
            // read back on the next click.
            VersionChangeBtn.gameObject.transform.DOLocalMove(new Vector3(30, -2, 0), 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                    CiveText.DOColor(new Color(0.5f, 0.5f, 0.5f, 0.5f), 1);
                    OfficeText.DOColor(Color.white, 1);
            });
        }
        else
        {
            VersionChangeBtn.gameObject.transform.DOLocalMove(new Vector3(-30, -2, 0), 0.5f).SetEase(Ease.InOutSine).OnComplete(() =>
            {
                CiveText.DOColor(Color.white, 1);
                OfficeText.DOColor(new Color(0.5f, 0.5f, 0.5f, 0.5f), 1);
            });
        }
    }
    /// <summary>
    /// 设置色彩预览海报模版按钮状态
    /// </summary>
    private void SetCustomerPreference()
    {
        // Listeners are removed before isOn is set because setting isOn on a Unity Toggle fires
        // onValueChanged when the value changes, which would send an update request for every
        // restored value.
        PhotoBrandTog.onValueChanged.RemoveAllListeners();
        DesignBrandTog.onValueChanged.RemoveAllListeners();
        ShopBrandTog.onValueChanged.RemoveAllListeners();
        NoPriceTog.onValueChanged.RemoveAllListeners();

        PhotoBrandTog.isOn = PCController.DisplayLogoOnBrochure;
        DesignBrandTog.isOn = PCController.DisplayLogoOnDesign ;
        ShopBrandTog.isOn = PCController.DisplayLogoOnQuotation;
        NoPriceTog.isOn = PCController.dontDisplayProductPrice;

        // The listeners are attached again only after the stored values are in place, so later
        // user changes are sent through CustomerPreferenceClick.
        PhotoBrandTog.onValueChanged.AddListener(a =>
        {
            CustomerPreferenceClick();
        });
        DesignBrandTog.onValueChanged.AddListener(a =>
        {
            CustomerPreferenceClick();
        });
        ShopBrandTog.onValueChanged.AddListener(a =>
        {
            CustomerPreferenceClick();
        });
        NoPriceTog.onValueChanged.AddListener(a =>
        {
            CustomerPreferenceClick();
        });
    }

    /// <summary>
    /// 自定义模版数据  转换公装范围类型回调
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void RangeTypeCallBack(bool state, defaultData data)
    {
        // Re-enabling the switch buttons runs first, whatever the result, and any exception is
        // reported through the diagnosis upload rather than stopping the callback.
        try
        {
            if (VersionChangeBtn != null)
            {
                VersionChangeBtn.interactable = true;
            }
            if (VersionChangeBtn2 != null)
            {
                VersionChangeBtn2.interactable = true;
            }
        }
        catch (Exception ex)
        {
            PCExampleClass aes = new PCExampleClass();
            string aa = "RangeTypeCallBack error ; " + ex.Message;
            aes.UploadAppDiagnosisForError(aa);
        }

        // On success the three completion flags are cleared before the three requests are issued;
        // each callback sets its own flag and whichever finishes last closes the loading panel.
        // The new range type is recorded at this point.
        if (state && data.IsOperationSuccess)
        {
            CategorySuccessCallBackSucess = false;
            getCategoryConfigCallbackSuccess = false;
            MenuCallBackSucess = false;
            PCController.pcController.personGetCategory(getCategoryConfigCallback);
            PCController.pcController.personProductCategoryABCs(ZFTools.GetCustomerID(), 0, "", CategorySuccessCallBack);
            PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), MenuCallBack);
            PCController.CurrentRangeType = rangeTypeIndex;
        }
        else
        {
            if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
            {
                // Owners get no failure message.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("切换失败，请重试"), 2.5f);
            }
        }

        // Runs on both success and failure, so the UI always matches
        // PCController.CurrentRangeType, which changes only on success.
        VersionChangeState(true);
    }

    /// <summary>
    /// 客户偏好 状态修改 回调方法
    /// </summary>
    private void UpdateCustomerPreferenceCallBack(bool state, defaultData data)
    {
        // The toggles already show the new values, so on success they are copied into
        // PCController; on failure SetCustomerPreference resets them to the last stored values
        // without sending another request.
        if (state && data.IsOperationSuccess)
        {
            PCController.DisplayLogoOnBrochure = PhotoBrandTog.isOn;
            PCController.DisplayLogoOnDesign = DesignBrandTog.isOn;
            PCController.DisplayLogoOnQuotation = ShopBrandTog.isOn;
            PCController.dontDisplayProductPrice = NoPriceTog.isOn;
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("切换失败，请重试"), 2.5f);
            SetCustomerPreference();            
        }
    }

    /// <summary>
    /// Loads the preferences from the server into PCController and applies them to the toggles; on
    /// failure the toggles are reset from the values already stored.
    /// </summary>
    private void GetCustomerPreferenceCallBack(bool state, GetCustomerPreferenceResponseData data)
    {
        // The loading panel is closed here whether or not the request succeeded.
        ZFTools.CloseLoadingPanel();
        if (state && data.IsOperationSuccess)
        {
            PCController.DisplayLogoOnBrochure = data.Result.DisplayLogoOnBrochure;
            PCController.DisplayLogoOnDesign = data.Result.DisplayLogoOnDesign;
            PCController.DisplayLogoOnQuotation = data.Result.DisplayLogoOnQuotation;
            PCController.dontDisplayProductPrice = data.Result.dontDisplayProductPrice;
            SetCustomerPreference();
        }else{
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("切换失败，请重试"), 2.5f);
            SetCustomerPreference();
        }
    }
    /// <summary>
    /// Completion flags for the three requests sent after a successful range switch; the loading
    /// panel closes only once all three are true, whether each request succeeded or failed.
    /// </summary>
    private bool CategorySuccessCallBackSucess = false;
    private bool getCategoryConfigCallbackSuccess = false;
    private bool MenuCallBackSucess = false;

    /// <summary>
    /// Categories are written to the local database only when the response holds at least one; a
    /// failed response shows its error message but still counts as finished.
    /// </summary>
    private void CategorySuccessCallBack(bool state, ProductCategoryABCsReposneData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result.Count > 0)
                PCDatabase.pcDatabase.insertProductCategoryByResponseDatas(data.Result);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        // The same flag set and three-way check appear in each of the three callbacks, so their
        // order of arrival does not matter.
        CategorySuccessCallBackSucess = true;
        if (CategorySuccessCallBackSucess && getCategoryConfigCallbackSuccess && MenuCallBackSucess)
        {
            ZFTools.CloseLoadingPanel();
        }
    }

    /// <summary>
    /// Success is judged by the result string being "Success" rather than by the boolean argument,
    /// which is not read.
    /// </summary>
    private void getCategoryConfigCallback(bool isSuceess, CategoryConfigResponseData data)
    {
        if (data.ActionResult.Result == "Success")
        {
            PCDatabase.pcDatabase.insertCategoryProperties(data.CategoryConfig);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ActionResult.Message, 2.5f);
        }
        getCategoryConfigCallbackSuccess = true;
        if (CategorySuccessCallBackSucess && getCategoryConfigCallbackSuccess && MenuCallBackSucess)
        {
            ZFTools.CloseLoadingPanel();
        }
    }

    //获取菜单 更新本地
    private void MenuCallBack(bool state, GetClientMeunMateResponseData data)
    {
        // The whole response is serialized to JSON and saved as the local menu text; the success
        // tip is shown from this callback only.
        if (data.IsOperationSuccess)
        {
            string data1 = JsonConvert.SerializeObject(data);
            ZFTools.SaveLeftMenuTxt(data1);
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("切换成功,基础数据获取成功"), 1.5f);
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        MenuCallBackSucess = true;
        if (CategorySuccessCallBackSucess && getCategoryConfigCallbackSuccess && MenuCallBackSucess)
        {
            ZFTools.CloseLoadingPanel();
        }
    }

    #region check_version
    /// <summary>
    /// Three failure levels (transport, operation, and no UpdatePanel) show the same failure tip.
    /// When a newer version exists, the message is built from the localized prompt with the version
    /// in parentheses, then a blank line and the introduction text, and passed to the update panel
    /// with the forced-upgrade flag.
    /// </summary>
    private void myCheckVersionCallback(bool isSuceess, CheckVersionReposneData data)
    {
        if (isSuceess)
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result.HasFound)
                {
                    newVersionDownloadURL = data.Result.LatestAppVersionInfo.DownloadUrl;
                    // OpenPanel is called once to check that the panel exists and again to reach
                    // it and show the prompt.
                    if (UIManger.Instance.OpenPanel<UpdatePanel>() != null)
                    {
                        string str = MultilingualController.GetLocalizationStringByKey("有新版本") + "(" + data.Result.LatestAppVersionInfo.Version + ") " +
                                       MultilingualController.GetLocalizationStringByKey("是否更新？");
                        string str1 = "\n\n " + MultilingualController.GetLocalizationStringByKey("更新内容") + ":\n" + data.Result.LatestAppVersionInfo.Introduction;

                        UIManger.Instance.OpenPanel<UpdatePanel>().OpenCheckVersion(str + str1, newVersionDownloadURL, data.Result.LatestAppVersionInfo.IsFocedUpgrade);
                    }
                    else
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae( MultilingualController.GetLocalizationStringByKey("获取版本信息失败"), 2.5f);
                    }
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("当前已是最新版本"), 2.5f);
                }
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("获取版本信息失败"), 2.5f);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("获取版本信息失败"), 2.5f);
        }
    }

    /// <summary>
    /// On confirmation the update panel starts its download check.
    /// </summary>
    private void checkVersionAlertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            UIManger.Instance.OpenPanel<UpdatePanel>().ChecKDownload();
        }
    }
    #endregion

    #region clearCache

    /// <summary>
    /// Runs only when the user confirms. It deletes three cache folders under persistentDataPath,
    /// then prunes the install directory; the loading panel is opened and closed within this same
    /// call.
    /// </summary>
    private void ClearCacheAlertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            string str = "";
            string str2 = "";
            string str3 = "";
            str = Application.persistentDataPath + "/APP/Furnitures";

            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在清理,请稍候..."));

            // Each folder is deleted in its own try block, so a failure on one is logged and the
            // next folder is still attempted.
            if (Directory.Exists(str))
            {
                try
                {
                    Directory.Delete(str, true);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("path error = " + ex.Message);
                }

            }
            str2 = Application.persistentDataPath + "/APP/Others/Materials";
            if (Directory.Exists(str2))
            {
                try
                {
                    Directory.Delete(str2, true);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("path error = " + ex.Message);
                }

            }
            str3 = Application.persistentDataPath + "/APP/ClientMenu";
            if (Directory.Exists(str3))
            {
                try
                {
                    Directory.Delete(str3, true);
                }
                catch (Exception ex)
                {
                    UnityEngine.Debug.Log("path error = " + ex.Message);
                }

            }
            try{
                // The install directory is taken from the path of the running process's main
                // module.
                string str5 = Process.GetCurrentProcess().MainModule.FileName;
                string insDir = Path.GetDirectoryName(str5);
                if (!string.IsNullOrEmpty(insDir) && !string.IsNullOrEmpty(str5))
                {
                    str5 = Path.GetFileName(str5);
                    // Deletes every .exe in the install directory whose name does not contain
                    // Application.version, except uninst.exe and the two Unity crash handler
                    // executables.
                    string[] files = Directory.GetFiles(insDir, "*.exe");
                    for (int i = files.Length - 1; i >= 0; i--)
                    {
                        string subFileName = Path.GetFileName(files[i]);
                        UnityEngine.Debug.Log("subFileName = " + subFileName);
                        // Contains is a substring test, so any file name that includes the version
                        // string anywhere is kept.
                        if (!subFileName.Contains(Application.version))
                        {
                            if (subFileName != "uninst.exe" && subFileName != "UnityCrashHandler32.exe" && subFileName != "UnityCrashHandler64.exe")
                            {
                                File.Delete(files[i]);
                            }
                        }
                    }
                }
                // Subfolders are pruned by the same version-substring rule, keeping
                // MonoBleedingEdge; any exception in this part is logged and stops the rest of the
                // pruning.
                string[] dirs = Directory.GetDirectories(insDir);
                for (int i = dirs.Length - 1; i >= 0; i--)
                {
                    string folderName = Path.GetFileName(dirs[i]);
                    UnityEngine.Debug.Log("folderName = " + folderName);
                    if (!folderName.Contains(Application.version) && folderName != "MonoBleedingEdge")
                    {
                        Directory.Delete(dirs[i], true);
                    }
                }
            }catch(Exception ex){
                 UnityEngine.Debug.Log("安装目录 error = " + ex.Message);
            }
            // The completion tip is shown even when some deletions failed, since those failures
            // are only logged.
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("清理缓存完成"), 1f);

        }
    }

    #endregion
    #region loginOut

    private void alertMessageCallback(bool isTrue)
    {
        if (isTrue)
        {
            // The panel closes at once. NewDeviceLogoffCallback closes it again and opens sign-in
            // when the logoff succeeds, and reopens this panel when it fails.
            PCController.pcController.PersonNewDeviceLogoff(AppIDType.YZAapp, NewDeviceLogoffCallback);
            this.Close();
        }
    }

    /// <summary>
    /// new 注销回调
    /// </summary>
    private void NewDeviceLogoffCallback(bool isSuceess, defaultAddData data)
    {
        // On success the stored current client is deleted, the panel is closed and the sign-in
        // panel opened; on failure the error is shown and this panel, closed when the logoff was
        // requested, is opened again.
        if (isSuceess && data.IsOperationSuccess)
        {
            ZFTools.DeleteCurSelectClientData();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("退出成功"), 1f);

            Close();
            UIManger.Instance.OpenPanel<SignInPanel>().Open();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            Open();
        }
    }

    #endregion
    #region 左侧
    /// <summary>
    /// 客户管理按钮点击事件
    /// </summary>
    private void ClickCustomerBtn()
    {
        // Each page button moves the highlight first, then slides its page in and the other two
        // out; AnimClose skips pages that are already inactive.
        SetLeftBtnState(customMgrBtn);
        AnimiOpen(clientInfoGameObject);
        AnimClose(basicGameObject);
        AnimClose(personSolutionGameObject);
    }
    /// <summary>
    /// 基础资料按钮点击事件
    /// </summary>
    private void ClickBasicInfoBtn()
    {
        SetLeftBtnState(basicBtn);
        SetNoRecordMsg(false);
        AnimiOpen(basicGameObject);
        AnimClose(clientInfoGameObject);
        AnimClose(personSolutionGameObject);
    }
    /// <summary>
    /// 方案设置按钮点击事件
    /// </summary>
    private void ClickSolutionBtn()
    {
        SetLeftBtnState(solutionBtn);
        AnimiOpen(personSolutionGameObject);
        AnimClose(basicGameObject);
        AnimClose(clientInfoGameObject);
    }
   /// <summary>
   /// 设置左侧按钮的状态
   /// </summary>
   /// <param name="ClickBtn"></param>
    private void SetLeftBtnState(Button ClickBtn)
    {
        // The highlight's y offset is 72 units per position in ActiveButtons. For example, the
        // third active button (index 2) moves it to y = -144. A button not in the list leaves the
        // highlight where it is, though every listed button is still recoloured to the theme
        // colour.
        int index = 0;

        foreach (var item in ActiveButtons)
        {
            if (item == ClickBtn)
            {
                if (item.GetComponentInChildren<Text>() != null)
                    item.GetComponentInChildren<Text>().color = Color.white;
                if (item.transform.Find("Image") != null && item.transform.Find("Image").GetComponent<Image>() != null)
                    item.transform.Find("Image").GetComponent<Image>().color = Color.white;
                // Only the highlight is moved; the clicked button's text and "Image" child, when
                // present, turn white while all others turn to the theme colour.
                float tar = -index * 72;
                ButtonBG.DOLocalMoveY(tar, 0.15f).SetEase(Ease.Linear);
            }
            else
            {
                if (item.GetComponentInChildren<Text>() != null)
                    item.GetComponentInChildren<Text>().color = ZFTools.ThemBlack;
                if (item.transform.Find("Image") != null && item.transform.Find("Image").GetComponent<Image>() != null)
                    item.transform.Find("Image").GetComponent<Image>().color = ZFTools.ThemBlack;

            }
            index++;
        }
    }
    
    /// <summary>
    /// Slides an active page 1500 units to the right, shrinks it to 0.7 and fades it out. The
    /// object stays active, so it remains in the hierarchy but is invisible.
    /// </summary>
    void AnimClose(GameObject obj)
    {
        if (obj.activeSelf)
        {
            obj.transform.DOLocalMoveX(1500, 0.5f).SetEase(Ease.InBack);
            obj.transform.DOScale(new Vector3(0.7f, 0.7f, 0.7f), 0.5f).SetEase(Ease.InBack);
            obj.transform.GetComponent<CanvasGroup>().DOFade(0, 0.2f);
        }
    }

    /// <summary>
    /// Activates the page if needed, resets alpha to 0 so the fade always starts from transparent,
    /// and moves it to x = 10 at full scale. Each page needs a CanvasGroup component.
    /// </summary>
    void AnimiOpen(GameObject obj)
    {
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        obj.transform.DOLocalMoveX(10, 0.5f).SetEase(Ease.InBack);
        obj.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InBack);
        obj.transform.GetComponent<CanvasGroup>().alpha = 0;
        obj.transform.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
    }

    /// <summary>
    /// closeXValue sets the exit side: 1 moves the panel to x = 2600 and -1 to x = -2600. Closing
    /// the product panel first asks the product filter to close its popup.
    /// </summary>
    void HomeAnimClose(GameObject obj, float closeXValue = 1)
    {
        if (obj.activeSelf)
        {
            if (obj == ProductPanel)
            {
                UIManger.Instance.OpenPanel<SingleProductFilter>().CheckPopClose();
            }

            obj.transform.DOLocalMoveX(2600 * closeXValue, 0.5f).SetEase(Ease.InBack);
            obj.transform.DOScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f).SetEase(Ease.InBack);
            obj.transform.GetComponent<CanvasGroup>().DOFade(0, 0.5f);
        }
    }

    /// <summary>
    /// Same as AnimiOpen but centred at x = 0 with a fade of 0.2 seconds; closing fades over 0.5
    /// seconds.
    /// </summary>
    void HomeAnimiOpen(GameObject obj)
    {
        if (!obj.activeSelf)
        {
            obj.SetActive(true);
        }
        obj.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.InBack);
        obj.transform.DOScale(new Vector3(1, 1, 1), 0.5f).SetEase(Ease.InBack);
        obj.transform.GetComponent<CanvasGroup>().alpha = 0;
        obj.transform.GetComponent<CanvasGroup>().DOFade(1, 0.2f);
    }

    #endregion

    #region Method
    /// <summary>
    /// 自动加载个人信息存储数据
    /// </summary>
    /// <param name="data"></param>
    public void ReceivePersonInfo(MutilDeviceLoginReponseResultData data)
    {
        NewLoginData = data;
    }
    public void ReceiveInfoData(GetCustomerInfoData data)
    {
        infoData = data;
    }
    /// <summary>
    /// 创建
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreateButtonPool(int count)
    {
        // Without a prefab no pool is built and false is returned, leaving _buttonPool null.
        if (customItemPrefab == null)
        {
            return false;
        }
        if (_buttonPool == null)
        {
            _buttonPool = new List<ButtonNode>();
        }

        // Only grows the pool: starting at the current count means a repeat call with the same
        // count creates nothing, and rows are named from 1 while their slot indexes start at 0.
        for (int i = _buttonPool.Count; i < count; i++)
        {
            GameObject obj = GameObject.Instantiate(customItemPrefab);
            obj.name = (i + 1).ToString();
            Transform item = obj.transform;
            item.SetParent(viewParent, true);
            item.localEulerAngles = Vector3.zero;
            item.localScale = Vector3.one;
            Text name = item.Find("CustomerName").GetComponent<Text>();
            Text import = item.Find("Category").GetComponent<Text>();
            Text phone = item.Find("Number").GetComponent<Text>();
            Text timer = item.Find("UpdateTime").GetComponent<Text>();
            Button button = item.GetComponent<Button>();
            // Each row must have CustomerName, Category, Number and UpdateTime children with Text
            // components and a Button on its root.
            ButtonNode node = new ButtonNode(obj, button, import, name, phone, timer, i);
            _buttonPool.Add(node);
        }

        // Every row starts hidden; Refresh shows only as many as the current page has clients.
        for (int i = 0; i < _buttonPool.Count; i++)
        {
            _buttonPool[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Handles the first page of a search and sets up paging for the rest.
    /// </summary>
    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // A destroyed Unity object compares equal to null, so a response arriving after the panel
        // is gone is ignored.
        if (this == null)
        {
            return;
        }
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            // Page count rounds up at eight per page. For example, 17 records give ceil(2.125) = 3
            // pages, and 0 records give 0.
            pageCount = Mathf.CeilToInt(dataCount / 8f);
            Refresh();
            pageController.ResetPageControllerState();
            // Later pages are requested with the same search text as the first page.
            string pageSearchText = lastSearchText;
            pageController.RefreshPageState(pageCount, n =>
            {
                PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "PersonHome", pageSearchText, PageCallBack, 8, n);
            });
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        // Runs after both success and failure, so the empty-list image reflects whatever dataCount
        // holds at this point.
        SetNoRecordMsg(true);
    }

    /// <summary>
    /// Handles later pages: it updates the rows and record count but keeps the page count from the
    /// first search, then returns the page controller to its normal state.
    /// </summary>
    private void PageCallBack(bool state, GetCustomerClientsData data)
    {
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {
            dataCount = data.Result.RecordCount;
            Items = data.Result.Items;
            Refresh();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
        pageController.SetPageControllerState();
        SetNoRecordMsg(true);
    }

    /// <summary>
    /// 是否展示 没有记录时的提示信息
    /// </summary>
    /// <param name="NotFirstLoad">客户列表数据是否成功加载 且 没有客户</param>
    private void SetNoRecordMsg(bool NotFirstLoad)
    {
        // false always hides the image. true shows it only when the last loaded record count is
        // zero, using the localized "none_tip" sprite.
        if (NoRecords != null)
        {
            if (!NotFirstLoad)
            {
                NoRecords.SetActive(false);
                return;
            }

            if (dataCount == 0 & NotFirstLoad)
            {
                if(NoRecords != null){
                    NoRecords.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
                    NoRecords.SetActive(true);                    
                }

            }
            else
            {
                NoRecords.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The house audit button is hidden first and shown again only for product tester accounts, so
    /// repeat calls track the current flag.
    /// </summary>
    public void changeHouseAuditBtnStatus()
    {
        houseAuditBtn.gameObject.SetActive(false);
        if (ZFTools.IsProductModerTester)
        {
            houseAuditBtn.gameObject.SetActive(true);
        }
    }
    #endregion
    #region 实现

    /// <summary>
    /// Opening runs in this order: show the panel and VIP badge, rebuild the menu list, start the
    /// reminder fetch, show the home panel and start the range-switch check, set the name and
    /// avatar, prepare the solution, store and product panels, then apply owner or non-owner
    /// layout.
    /// </summary>
    public override void Open()
    {
        base.Open();
        vipImage.SetActive(ZFTools.IsVip);
        ZFTools.HideAlert();
        // ActiveButtons is rebuilt here and again after the identity branch below changes which
        // menu buttons are visible.
        RefreshButtons();
        UpdateIsPopup(1);

        HomeAnimiOpen(HomePanel);
        // The range switch is evaluated a few frames later by Waitfor, after the rest of Open has
        // run.
        StartCoroutine(Waitfor()); 

        // The display name comes from the first source present: the multi-device login data, then
        // the customer info, then the login JSON stored by ZFTools. Without a nickname, a
        // localized prefix joined by "-" to the user's ID is used.
        if (NewLoginData != null)
        {
            if (!string.IsNullOrEmpty(NewLoginData.NickName))
            {
                RefreshSelfInfo(NewLoginData.NickName.ToString(), NewLoginData.ImageUrl);

            }
            else
            {
                RefreshSelfInfo(MultilingualController.GetLocalizationStringByKey("喜云") + "-" + NewLoginData.ID.ToString(), NewLoginData.ImageUrl);
            }
        }
        else if (infoData != null)
        {
            if (!string.IsNullOrEmpty(infoData.NickName))
            {
                RefreshSelfInfo(infoData.NickName, infoData.ImageUrl);

            }
            else
            {
                RefreshSelfInfo(MultilingualController.GetLocalizationStringByKey("喜云") + "-" + infoData.CustomerID.ToString(), infoData.ImageUrl);
            }

        }

        // The stored JSON is used only when neither in-memory source is set, which is the state
        // Close leaves behind.
        if (!string.IsNullOrEmpty(ZFTools.GetLoginD3UserDataJsonStr())
            && NewLoginData == null
            && infoData == null)
        {
            MutilDeviceLoginReponseResultData ldata = JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(ZFTools.GetLoginD3UserDataJsonStr());


            if (!string.IsNullOrEmpty(ldata.NickName))
            {
                RefreshSelfInfo(ldata.NickName, ldata.ImageUrl);

            }
            else
            {
                RefreshSelfInfo(MultilingualController.GetLocalizationStringByKey("喜云") + "-" + ldata.ID.ToString(), ldata.ImageUrl);
            }
        }
        //初始化
        personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().IsFirstLoad = true;
        // The solution page is marked for a first load before its house solutions are requested
        // with an empty filter and page 1.
        personSolutionGameObject.transform.GetComponent<PersonSoluionPanel>().GetHouseSolution("", 1);
        
        //打开
        UIManger.Instance.OpenPanel<SolutionStorePanel>().Open();
        // The store and product panels are opened so they are initialised, then immediately slid
        // out to the left so the home panel stays in view.
        UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();
        UIManger.Instance.OpenPanel<ShowSingleProduct>().RefreshCurCustomer();
        //关闭不需要的


        HomeAnimClose(ProductPanel,-1);
        HomeAnimClose(SolutionPanel,-1);

        changeHouseAuditBtnStatus();
        AddLicenceBtn.gameObject.SetActive(false);
        // Owners have no customer management: the button is hidden, the menu list rebuilt, and the
        // solution page opened. Their single client record is loaded through GetCusotmerData, and
        // the range switch and poster toggles are hidden.
        if (ZFTools.PersonIdentity == CustomerIdentity.YeZhu)
        {
            customMgrBtn.gameObject.SetActive(false);
            RefreshButtons();
            // Invoking onClick runs ClickSolutionBtn, which moves the highlight using the list
            // just rebuilt.
            solutionBtn.onClick.Invoke();

            // The "PersonHomeYeZhu" source routes the result to GetCusotmerData instead of the
            // list callbacks.
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "PersonHomeYeZhu", "", GetCusotmerData);

            civeAndOfficeGame.SetActive(false);//公装
            PhotoBrandTog.transform.parent.gameObject.SetActive(false);//照片水印
            DesignBrandTog.transform.parent.gameObject.SetActive(false);//设计水印    
            ShopBrandTog.transform.parent.gameObject.SetActive(false);//加盖水印    
            NoPriceTog.transform.parent.gameObject.SetActive(false);//无价报价单
        }
        else
        {
            AddLicenceBtn.gameObject.SetActive(true);
            customMgrBtn.gameObject.SetActive(true); 
            civeAndOfficeGame.SetActive(true);//公装
            // Non-VIP users on range type 0 see the VIP trial button only in zh-hans; in any other
            // case this branch leaves the button as it was.
            if(!ZFTools.IsVip && PCController.CurrentRangeType == 0)
            {
                if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
                {
                    VipGetBtn.gameObject.SetActive(false);
                }
                else {
                    VipGetBtn.gameObject.SetActive(true);
                }
            }
            PhotoBrandTog.transform.parent.gameObject.SetActive(true);//照片水印
            DesignBrandTog.transform.parent.gameObject.SetActive(true);//设计水印    
            ShopBrandTog.transform.parent.gameObject.SetActive(true);//加盖水印    
            NoPriceTog.transform.parent.gameObject.SetActive(true);//无价报价单
            // Rebuilt after customer management is shown, so that button takes its place in the
            // highlight order.
            RefreshButtons();
            
            // Triggers both customer-management listeners: the page slides in and an unfiltered
            // search loads the first page.
            customMgrBtn.onClick.Invoke();
        }
    }

    /// <summary>
    /// 获取已经激活的按钮
    /// </summary>
    private void RefreshButtons()
    {
        // Collects every child of ButtonTrans whose own GameObject is active and has a Button, in
        // child order; a child active locally but under an inactive parent still counts.
        ActiveButtons.Clear();
        for (int i = 0; i < ButtonTrans.childCount; i++)
        {
            if (ButtonTrans.GetChild(i) != null &&
                   ButtonTrans.GetChild(i).gameObject.activeSelf &&
                   ButtonTrans.GetChild(i).GetComponent<Button>() != null)
            {
                ActiveButtons.Add(ButtonTrans.GetChild(i).GetComponent<Button>());
            }
        }
    }
    /// <summary>
    /// 打开界面并刷新头像
    /// </summary>
    public void OpenWithRefreshData()
    {
        // A lighter reopen: it only refreshes the VIP badge and the name and avatar from the
        // customer info, without the page, range or reminder setup that Open performs.
        base.Open();
        vipImage.SetActive(ZFTools.IsVip);
        ZFTools.HideAlert();

        if (infoData != null)
        {
            if (!string.IsNullOrEmpty(infoData.NickName))
            {
                RefreshSelfInfo(infoData.NickName, infoData.ImageUrl);

            }
            else
            {
                RefreshSelfInfo(MultilingualController.GetLocalizationStringByKey("喜云") + "-" + infoData.CustomerID.ToString(), infoData.ImageUrl);
            }


        }
    }
    /// <summary>
    /// 个人信息按钮点击
    /// </summary>
    public void clickSelfBtn()
    {
        selfBtn.isOn = true;
    }

    /// <summary>
    ///获取需要显示的数据是否能找到了
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    private void GetCusotmerData(bool state, GetCustomerClientsData data)
    {
        // Any failed request or empty result leaves flag true, which creates a default client.
        bool flag = true;
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.Items.Count >= 1)
            {
                // The first client returned is stamped with the logged-in customer ID and stored
                // both as the current selection and as the single-item client JSON.
                data.Result.Items[0].CustomerID = ZFTools.GetCustomerID();                   
                ZFTools.SetCurSelectClientDataJsonStr(data.Result.Items[0]);
                ZFTools.SetSingleItemClientJsonStr(JsonConvert.SerializeObject(data.Result.Items[0]));
                flag = false;
            }
        }

        // After a successful creation the same query runs again, so this repeats until a client is
        // returned; a failed creation ends the chain with no client stored.
        if (flag)
        {
            //创建个顾客
            PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), new ClientData
            {
                GUID = Guid.NewGuid().ToString(),
                CreatedOn = ZFTools.GetNowTime(),
                ReminderTime = ZFTools.GetNowTime(),
                Name = "业主",
                Category = "普通用户"
            }, (bool isCreated, CreateCustomResponseData tempData) =>
            {
                if (isCreated && tempData.IsOperationSuccess)
                {
                    PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "PersonHomeYeZhu", "", GetCusotmerData);
                }

            });
        }

    }

    /// <summary>
    /// 更新消息提示信息
    /// </summary>
    /// <param name="index"></param>
    private void UpdateIsPopup(int index)
    {
        // Reminders are fetched only until PCController.ActivityState is set, which happens after
        // the last page; index is the page number, with 10 reminders per page.
        if (!PCController.ActivityState)
        {
            GetReminderRequestData data = new GetReminderRequestData();
            data.CustomerID = ZFTools.GetCustomerID();
            data.IsOnlyPopup = true;
            data.IsAllArchivedIDsRequired = true;
            // The page size of 10 must match the 10-per-page arithmetic in UpdateActivityCallBack.
            data.PageSize = 10;
            PCController.pcController.personGetReminder(data, index, UpdateActivityCallBack);
        }
    }
    /// <summary>
    /// Reminder data collected across pages, with the image URLs and titles in matching order for
    /// the activity panel.
    /// </summary>
    private List<RemindersData> remindersItem = new List<RemindersData>();
    private List<String> popTextureList = new List<String>();
    private List<String> popStr = new List<String>();
    /// <summary>
    /// Next reminder page to handle, starting at 1; Close resets it.
    /// </summary>
    private int _index = 1;
    private int count = 0;



    /// <summary>
    /// 提示信息 活动
    /// </summary>
    private void UpdateActivityCallBack(bool state, GetReminderReponseResultData data)
    {
        // A failed response does nothing, leaving ActivityState false so the next Open fetches
        // again.
        if (data.IsOperationSuccess)
        {
            count = data.Result.RecordCount;
            // Total pages at 10 per page. For example, 23 reminders give ceil(2.3) = 3 pages;
            // pages 1 to 3 are collected and the fourth callback finishes.
            int countPage = Mathf.CeilToInt(count / 10.0f);
            if (_index <= countPage)
            {
                // i runs over the absolute positions of this page's reminders, such as 10 to 19 on
                // page 2, and the offset is subtracted to index the page's own list.
                for (int i = (_index - 1) * 10; i < (_index - 1) * 10 + data.Result.Reminders.Count; i++)
                {
                    if (i >= 10)
                    {
                        // Page 2, i = 13 reads element |10 - 13| = 3 of this page. On page 1 every
                        // i is below 10 and is used directly.
                        remindersItem.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)]);
                        popTextureList.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)].Url);
                        popStr.Add(data.Result.Reminders[Math.Abs(10 * (_index - 1) - i)].Title);
                    }
                    else
                    {
                        remindersItem.Add(data.Result.Reminders[i]);
                        popTextureList.Add(data.Result.Reminders[i].Url);
                        popStr.Add(data.Result.Reminders[i].Title);
                    }
                }

                _index++;
                UpdateIsPopup(_index);
            }
            else
            {
                // Marking the fetch done stops further requests; the activity panel opens only if
                // there are reminders, the main scene (0) is current and the language is zh-hans.
                PCController.ActivityState = true;
                if (count > 0 &&
                    ZFTools.IsCurrentScene(0) &&
                    CSencesController.curLanguageStr.ToLower() == "zh-hans")
                {
                    UIManger.Instance.OpenPanel<ActivityPanel>().OpenWithAwake(popTextureList, popStr);
                }
            }
        }
    }
    /// <summary>
    /// 判断自动登录 刷新自动登录数据
    /// </summary>
    /// <param name="name"></param>
    /// <param name="url"></param>
    private void RefreshSelfInfo(string name, string url)
    {
        selfText.text = name;
        // StartCoroutine cannot run on an inactive GameObject, so the avatar is downloaded only
        // while the panel is active; otherwise, and whenever the URL is empty, the default texture
        // is shown.
        if (!string.IsNullOrEmpty(url) && gameObject.activeSelf)
        {
            StartCoroutine(GetHead(url));
        }
        else
        {
            selfImage.texture = defaultTexture;
        }
    }

    /// <summary>
    /// 自动登录 加载头像数据
    /// </summary>
    /// <param name="url"></param>
    /// <returns></returns>
    private IEnumerator GetHead(string url)
    {
        // Downloads the avatar with Unity's WWW; on error the current texture is kept.
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            selfImage.texture = www.texture;
        }
    }

    /// <summary>
    /// 刷新界面
    /// </summary>
    private void Refresh()
    {
        // Writes Items into the pool rows in order and hides the unused ones. It runs only when
        // both the list and the record count are non-empty; a zero record count hides every row.
        if (Items != null && Items.Count > 0 &&
            dataCount > 0)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                // Stops partway if the scene changes, leaving rows already written as they are.
                if (!ZFTools.IsCurrentScene(0))
                {
                    return;
                }
                _buttonPool[i].import.text = Items[i].Category;
                _buttonPool[i].name.text = Items[i].Name;
                if (string.IsNullOrEmpty(Items[i].PhoneNumber))
                {
                    _buttonPool[i].phone.text = MultilingualController.GetLocalizationStringByKey("未记录");
                }
                else
                {
                    _buttonPool[i].phone.text = Items[i].PhoneNumber;
                }
                _buttonPool[i].timer.text = Items[i].CreatedOn;
                // Removing before adding keeps exactly one OnCallBack subscription per row across
                // repeated refreshes.
                _buttonPool[i].CallBack -= OnCallBack;
                _buttonPool[i].CallBack += OnCallBack;
                _buttonPool[i].item.SetActive(true);
            }
            // Hides the rows after the last client, for example rows 3 to 7 when a page holds 3
            // clients.
            for (int i = Items.Count; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
        // With zero records every row is hidden, even if Items was not updated.
        if (dataCount == 0)
        {
            for (int i = 0; i < _buttonPool.Count; i++)
            {
                _buttonPool[i].item.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 点击回调 对应的index
    /// </summary>
    /// <param name="index"></param>
    private void OnCallBack(int index)
    {
        // Acts only in the main scene and only for a slot within the current page's list.
        if (ZFTools.IsCurrentScene(0))
        {
            if (Items.Count > index)
            {
                if(SetCusotmerDataDetailHandel != null){
                    SetCusotmerDataDetailHandel(Items[index]);
                }
                // The handler has already received the client; its CustomerID is then replaced by
                // the logged-in customer's ID before it is stored as the current selection and the
                // details panel is opened.
                Items[index].CustomerID = ZFTools.GetCustomerID();
                ZFTools.SetCurSelectClientDataJsonStr(Items[index]);
                UIManger.Instance.OpenPanel<CustomDetailsPanel>().Open();
            }

        }
    }
    public override void Close()
    {
        base.Close();
        
        // Clearing the login data makes the next Open fall back to the stored login JSON unless
        // new data is passed in first.
        infoData = null;
        LoginData = null;
        NewLoginData = null;
        // Stops Waitfor and any avatar download, so neither touches the UI after closing.
        StopAllCoroutines();
        // Resetting the page counter lets the reminder fetch start from page 1 if it runs again.
        _index = 1;
        SetNoRecordMsg(false);
        clientInfoGameObject.SetActive(false);
        basicGameObject.SetActive(false);        
        personSolutionGameObject.SetActive(false);
    }
    #endregion

}
