/*
 * Shows one client's details with a view/edit toggle, plus three paged tabs: house-layout
 * solutions, render images and quotation orders. Init wires the buttons, builds reusable item
 * pools (10 solution, 10 render, 15 quotation) and subscribes to PersonHomePanel, which supplies
 * the client through ShowCustomDetails. Open then clicks the solution tab. Each tab click sets
 * curSelectType, hides the pools and requests a page. The reply callback drops itself if the tab
 * has changed, configures the tab's PageManager, fills the pool items, starts tracked thumbnail
 * coroutines and finally updates the empty-state panel. Leaving edit mode with CanSave set saves
 * the client, and quotation rows export Excel, PDF or PPT files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DG.Tweening;
using Ookii.Dialogs;
using SFB;
using UnityEngine;
using UnityEngine.UI;
public class CustomDetailsPanel : UIView
{
    public Action<string> HouseLayoutDeatailsHandel;

    /// <summary>
    /// The client currently shown, stored by ShowCustomDetails. The tab buttons skip their requests
    /// while it is null. Solution and render requests use its ID, quotation requests and saves use
    /// its GUID, and Refresh writes the edited fields back into it.
    /// </summary>
    private ClientsResponseData clientDetailsData;

    /// <summary>
    /// The solutions from the last successful solution reply. Entry i is shown by
    /// solutionButonPool[i], and EnterView uses the clicked item's index to read it.
    /// </summary>
    private List<GetHouseLayoutMutiData> houseLayoutMutiDataItems
    {
        get;
        set;
    }
    /// <summary>
    /// The render images of the current page. Position i matches renderButtonPool[i] and the index
    /// that ClickRenderImage receives.
    /// </summary>
    private List<RenderImageData> renderImageDataItems
    {
        get;
        set;
    }

    /// <summary>
    /// The orders of the current quotation page. ClickQuotation and the PDF/PPT lambdas index it at
    /// click time, so it must still be the page that filled the rows.
    /// </summary>
    private List<OrdersData> ordersDataItems
    {
        get;
        set;
    }

    /// <summary>
    /// The last solution query built by ShowSolutionLayout. It is rebuilt on every page change.
    /// </summary>
    private GetHouseLayoutSolutionsRequestData Request {
        get;
        set;          
    }

    public Button closeBtn;
    public Button editorBtn;
    public Button deleteBtn;

    /// <summary>
    /// Edit-mode inputs paired with the view-mode labels below them. The State setter shows one set
    /// and hides the other.
    /// </summary>
    public Dropdown customTypeDropDown;
    public InputField customnameInput;
    public InputField telephoneInput;
    public Text customerName;
    public Text customerType;
    public Text customerPhone;

    /// <summary>
    /// Tab buttons. Each click picks the visible scroll view, restyles the tabs through
    /// ViewButtonState and requests page 1 of that tab.
    /// </summary>
    public Button solutionBtn;
    public Button renderBtn;
    public Button quotationBtn;

    /// <summary>
    /// Underline under the selected tab. ViewButtonState tweens it to a fixed local x for each tab.
    /// </summary>
    public Transform GreenLine;

    /// <summary>
    /// Text colour for unselected tab labels. The selected tab uses ZFTools.ThemBlack.
    /// </summary>
    private Color gray = new Color(109f/255,114f/255,120f/255);

    /// <summary>
    /// Ten prebuilt solution items. The page size of 10 in ShowSolutionLayout must not exceed this
    /// count, because RefreshHouseLayout indexes the pool by result position.
    /// </summary>
    private List<SolutionButtonNode> solutionButonPool;
    public GameObject solutionPrefab;
    public Transform solutionParent;

    /// <summary>
    /// Ten prebuilt render items, matching the page size of 10 that RenderImage requests.
    /// </summary>
    private List<RenderImageButtonNode> renderButtonPool;
    public GameObject renderImagePrefab;
    public Transform renderParent;

    /// <summary>
    /// Fifteen quotation rows, matching the page size of 15 that RefreshQuotation requests. Each
    /// row's GameObject is named after its 0-based pool index.
    /// </summary>
    private List<QuotationNode> quotaionButtonPool;
    public GameObject quotationPrefab;
    public Transform quotationParent;

    /// <summary>
    /// Only one scroll view is active at a time. Each tab handler activates its own view and
    /// deactivates the other two.
    /// </summary>
    public GameObject solutionScrollView;
    public GameObject renderScrollView;
    public GameObject quotaioScrollView;

    /// <summary>
    /// One pager per tab. It is rebuilt with the page count whenever page 1 arrives and only
    /// refreshed for other pages.
    /// </summary>
    public PageManager solutionpageController;
    public PageManager renderpageController;
    public PageManager quotaiopageController;

    /// <summary>
    /// Page counts and 1-based page indexes per tab. Clear resets them to 0 and 1.
    /// </summary>
    int SolutionPageCount;
    private int SolutionPageIndex = 1;

    int RenderPageCount;
    private int RenderPageIndex = 1;

    int QuotaioPageCount;
    private int QuotaioPageIndex = 1;

    /// <summary>
    /// Its parent object is the empty-state panel. NoRecordsMessage shows or hides that panel and
    /// sets its sprite.
    /// </summary>
    public Text noRecordText;

    bool bNoRecords=false;

    /// <summary>
    /// Item counts from the most recent fill of each tab. NoRecordsMessage reads the one for the
    /// tab it is given and then zeroes all three.
    /// </summary>
    int solutionNum = 0;
    int quotationNum = 0;
    int renderNum = 0;

    /// <summary>
    /// Handles of thumbnail downloads started by the refresh methods. They are stopped and cleared
    /// before a page change, so a late download cannot write into a pool item that now shows other
    /// data.
    /// </summary>
    List<Coroutine> _coroutines = new List<Coroutine>();

    private bool SolutionViewState
    {
        get
        {
            return solutionScrollView.gameObject.activeSelf;
        }
    }
    private bool RenderViewState
    {
        get
        {
           
            return renderScrollView.gameObject.activeSelf;
        }
    }

    private bool QuotaioViewState
    {
        get
        {

            return quotaioScrollView.activeSelf;
        }
    }

    /// <summary>
    /// The edit button's icon. The State setter swaps between these two sprites.
    /// </summary>
    public Image StateImage;
    public Sprite EditSprite;
    public Sprite SaveSprite;
    /// <summary>
    /// Set just before edit mode is left when the edits should be saved. The State setter consumes
    /// it by calling Refresh once and clearing it.
    /// </summary>
    private bool CanSave;
    bool state = false;
    /// <summary>
    /// True while editing. Setting the current value again returns early, so inputs are only
    /// reloaded on a real change. When the value goes from true to false, Refresh runs only if
    /// CanSave was already set, so callers must set CanSave before they change State.
    /// </summary>
    public bool State
    {
        get
        {
            return state;
        }
        set
        {
            if (state == value)
            {
                return;
            }
            // The button's text and sprite name the action of the next click: edit while viewing,
            // save while editing.
            EditorText.text = !value ? MultilingualController.GetLocalizationStringByKey("编辑") : MultilingualController.GetLocalizationStringByKey("保存");
            StateImage.sprite = !value ? EditSprite : SaveSprite;
            state = value;
            // Entering edit mode reloads the inputs from the labels, so anything typed in an
            // earlier unsaved edit is discarded.
            if(value)
            {
                customnameInput.text = customerName.text;
                customTypeDropDown.captionText.text = customerType.text;
                telephoneInput.text = customerPhone.text;

             }
            customnameInput.gameObject.SetActive(state);
            telephoneInput.gameObject.SetActive(state);
            customTypeDropDown.gameObject.SetActive(state);
            customerName.gameObject.SetActive(!state);
            customerType.gameObject.SetActive(!state);
            customerPhone.gameObject.SetActive(!state);
            // Leaving edit mode without CanSave (a declined prompt) leaves the labels unchanged,
            // and the typed values are not stored anywhere.
            if (!state)
            {
                if (CanSave)
                {
                    Refresh();
                    CanSave = false;
                }
            }
        }
    }

    /// <summary>
    /// Looked up on every access; it finds the first Text under the edit button.
    /// </summary>
    private Text EditorText
    {
        get { return editorBtn.GetComponentInChildren<Text>(); }
    }

    /// <summary>
    /// Selected tab: 1 solutions, 2 renders, 3 quotations, 0 before any tab is chosen. Each
    /// callback compares it with its own number and ignores replies for a tab the user has already
    /// left.
    /// </summary>
    int curSelectType = 0;

    /// <summary>
    /// Registers every button handler, then builds the pools before the scroll views are hidden.
    /// HidePool and the refresh methods index the pools and expect them to exist.
    /// </summary>
    public override void Init()
    {
        //获取客户详情面板用于修改该客户的详情信息

        closeBtn.onClick.AddListener(()=> {
            // While editing, closing asks whether to save. Confirming sets CanSave, so the State
            // change triggers Refresh, and sets edited, so Close reloads the customer list. Either
            // way edit mode ends before Close runs.
            if (State)
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存客户信息?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
                {
                    if (n)
                    {
                        CanSave = true;
                        edited = true;
                    }
                    // 更改状态
                    State = !State;
                    Close();

                }, false);
                return;
            }
            Close();
        });

        // A click in edit mode means save, so CanSave is set before State flips to false. A click
        // in view mode only enters edit mode.
        editorBtn.onClick.AddListener(() =>
        {
            if (State)
            {
                CanSave = true;
            }
            State = !State;
        });
        // After confirmation, shows a loading panel and asks the server to delete this client for
        // the logged-in customer. DeleteCallBack closes the loading panel.
        deleteBtn.onClick.AddListener(()=> {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除该客户?(客户已创建样板不会被删除)"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
            {
                if (n)
                {
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在删除..."));
                    PCController.pcController.personDeleteCustomer(ZFTools.GetCustomerID(), clientDetailsData.ID, DeleteCallBack);
                }
            }, false);
        });

        // Detaches render-item clicks, shows the solution view and clears all pools before
        // requesting page 1. The empty-state panel stays hidden until the reply's NoRecordsMessage
        // decides.
        solutionBtn.onClick.AddListener(()=> {
            curSelectType = 1;
            renderButtonPoolClear();
            solutionScrollView.gameObject.SetActive(true);
            renderScrollView.gameObject.SetActive(false);
            ViewButtonState(2);
            HidePool();
            quotaioScrollView.SetActive(false);
            if (clientDetailsData != null)
            {
                ShowSolutionLayout(clientDetailsData, 1);
                noRecordText.text = "";

                noRecordText.transform.parent.gameObject.SetActive(false);
            }
      
        });

        // Resets to render page 1 before loading it. The render click handlers are re-attached by
        // RefreshRenderImage, so they are not detached here.
        renderBtn.onClick.AddListener(()=> {
            curSelectType = 2;
            HidePool();
            solutionScrollView.gameObject.SetActive(false);
            renderScrollView.gameObject.SetActive(true);
            quotaioScrollView.SetActive(false);
            ViewButtonState(1);
            if (clientDetailsData != null)
            {
                RenderPageIndex = 1;
                RenderImage(RenderPageIndex);
                noRecordText.transform.parent.gameObject.SetActive(false);
                noRecordText.text = "";
            }
        });

        // Detaches render clicks and hides all pools, then loads quotation page 1 for the current
        // client.
        quotationBtn.onClick.AddListener(()=> {
            curSelectType = 3;
            renderButtonPoolClear();
            HidePool();
            renderScrollView.SetActive(false);
            solutionScrollView.SetActive(false);
            quotaioScrollView.SetActive(true);
            ViewButtonState(0);
            if(clientDetailsData!=null)
            {
                noRecordText.transform.parent.gameObject.SetActive(false);
                noRecordText.text = "";
                RefreshQuotation(1);
            }
 
        });

        // The pools must exist before the views are hidden and before any tab handler runs.
        CreateSolutionLayoutButton();

        solutionScrollView.gameObject.SetActive(false);
        renderScrollView.gameObject.SetActive(false);
        quotaioScrollView.gameObject.SetActive(false);

        // OpenPanel returns the PersonHomePanel instance, and its client-selection event then
        // feeds ShowCustomDetails.
        UIManger.Instance.OpenPanel<PersonHomePanel>().SetCusotmerDataDetailHandel += ShowCustomDetails;

    }

    /// <summary>
    /// Clicking the solution tab selects it and requests page 1 for the stored client. Clearing
    /// edited means Close reloads the customer list only after a save made during this opening.
    /// </summary>
    public override void Open()
    {
        base.Open();
        solutionBtn.onClick.Invoke();
        edited = false;
        // Category option keys. The options are rebuilt with localized text on every Open, so they
        // follow the current language.
        string[] strs = { "潜在客户", "意向客户", "重点客户", "签单客户", "VIP会员" };
            customTypeDropDown.options.Clear();
            foreach (string str in strs)
            {
                customTypeDropDown.options.Add(new Dropdown.OptionData(MultilingualController.GetLocalizationStringByKey(str)));
            }
    }

    /// <summary>
    /// Selects the solution tab once the current frame has finished rendering.
    /// </summary>
    IEnumerator Wait()
    {
        yield return new WaitForEndOfFrame();
        solutionBtn.onClick.Invoke();
    }
    /// <summary>
    /// A null client is ignored and the previous client stays shown. Otherwise both the inputs and
    /// the view labels get the client's name, category and phone.
    /// </summary>
    private void ShowCustomDetails(ClientsResponseData data)
    {
        if (data != null)
        {
            this.clientDetailsData = data;
            customTypeDropDown.captionText.text = data.Category;
            customnameInput.text = data.Name;
            telephoneInput.text = data.PhoneNumber;

            customerName.text = data.Name;
            customerType.text = data.Category;
            customerPhone.text = data.PhoneNumber;
        }
    }
    /// <summary>
    /// 请求样板间数据
    /// </summary>
    private void ShowSolutionLayout(ClientsResponseData data, int index)
    {
        // PageSize 10 matches the solution pool. The chained assignment stores the page in
        // SolutionPageIndex as well, and the callback uses that copy to tell page 1 from later
        // pages.
        Request = new GetHouseLayoutSolutionsRequestData()
        {
            SolutionName = "",
            LoginCustomerID = ZFTools.GetCustomerID(),
            SolutionCustomerID = data.ID,
            SolutionAuthorityTypes = new int[] { 0 },
            Status = new int[] { 1, 2, 3, 4, 5, 6, 7 },
            OrderBy = 8,
            IsOrderByDescending = true,
            IsOlnyCustomerFavorite = false,
            IsListCustomerAllSolutions = true,
            PageSize = 10,
            PageIndex = SolutionPageIndex = index,
        };
  

        PCController.pcController.personGetHouseLayoutSolutions(Request, "CUSTOM", GetSolutionLayoutCallBack);
    }

    /// <summary>
    /// 获取个案板间的回调方法
    /// </summary>
    private void GetSolutionLayoutCallBack(bool state, GetHouseLayoutSolutionResponseResultData data)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a
        // reply that arrives after the panel is gone does nothing.
        if (this == null)
        {
            return;
        }
        // Ignores the reply unless the solution tab is still selected.
        if (curSelectType == 1)
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result != null)
                {
                    houseLayoutMutiDataItems = data.Result.Solutions;
                    // Ten per page, rounded up: RecordCount 23 gives 23/10f = 2.3, so 3 pages;
                    // RecordCount 0 gives 0 pages.
                    SolutionPageCount = Mathf.CeilToInt(data.Result.RecordCount / 10f);
                    // Only a page-1 reply rebuilds the pager and installs its page handler. The
                    // handler stops the tracked thumbnail coroutines and then requests page n for
                    // the stored client.
                    if (SolutionPageIndex == 1)
                    {
                        solutionpageController.ResetPageControllerState();
                        solutionpageController.RefreshPageState(SolutionPageCount, (n) =>
                        {
                            if (clientDetailsData != null)
                            {
                                foreach (var item in _coroutines)
                                {
                                    StopCoroutine(item);
                                }
                                _coroutines.Clear();
                                ShowSolutionLayout(clientDetailsData, n);
                            }
                        });
                    }
                    else
                    {
                        solutionpageController.SetPageControllerState();
                    }
                }
                // Stops downloads from the previous fill before RefreshHouseLayout reuses the
                // items, so an earlier image cannot appear on a new entry.
                StopAllCoroutines();
                RefreshHouseLayout();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            }
        }
    }

    /// <summary>
    /// indexTab uses ViewButtonState numbering: 0 quotations, 1 renders, 2 solutions. Because
    /// &amp;&amp; binds tighter than ||, the condition reads as three tab-and-count pairs. For
    /// example, renderNum 0 with indexTab 1 matches no pair, so the empty-state panel is shown.
    /// </summary>
    private void NoRecordsMessage(int indexTab)
    {
        if (quotationNum > 0 && indexTab == 0 || renderNum > 0 && indexTab == 1 || solutionNum > 0 && indexTab == 2)
        {
            bNoRecords = false;
        }
        else
        {
            bNoRecords = true;
        }
        if (bNoRecords)
        {
            noRecordText.text = MultilingualController.GetLocalizationStringByKey("目前尚无记录！");
            noRecordText.transform.parent.gameObject.SetActive(true);
            // The empty-state sprite also comes from localization, so it can differ by language.
            noRecordText.transform.parent.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
        }
        else
        {
            noRecordText.text = "";
            noRecordText.transform.parent.gameObject.SetActive(false);
        }
        // All counters are zeroed, so the next call reflects only the fill that ran just before
        // it.
        quotationNum = 0;
        renderNum = 0;
        solutionNum = 0;
    }

    /// <summary>
    /// Hides the whole pool, then shows one item per returned solution. Items are filled only while
    /// the current scene is UserCenter; otherwise they stay hidden and the empty-state check sees a
    /// count of 0.
    /// </summary>
    public void RefreshHouseLayout()
    {
        solutionNum = 0;
        HidePool();

        if (houseLayoutMutiDataItems != null && ZFTools.IsCurrentScene(SceneEntry.UserCenter) == true)
        {
            solutionNum = houseLayoutMutiDataItems.Count;
            // Users who are not VIP and whose identity is not YeZhu see each solution's remaining
            // trial days; everyone else has that element hidden.
            bool subVersion = false;
            if (!ZFTools.IsVip && ZFTools.PersonIdentity != CustomerIdentity.YeZhu)
            {
                subVersion = true;
            }
            for (int i = 0; i < solutionNum; i++)
            {
                // A null pool entry or null solution is skipped, and that item stays hidden from
                // the earlier HidePool.
                if (solutionButonPool[i] != null && houseLayoutMutiDataItems[i] != null)
                {
                    solutionButonPool[i].item.SetActive(true);
                    solutionButonPool[i].timerText.text = houseLayoutMutiDataItems[i].UpdatedOn;
                    solutionButonPool[i].nameText.text = houseLayoutMutiDataItems[i].SolutionName;
                    if (subVersion)//如果是商家端
                    {
                        int timeRemain = houseLayoutMutiDataItems[i].TimeRemaining;
                        solutionButonPool[i].TimeRemaingObj.SetActive(true);
                        if (timeRemain > 0)
                        {
                            // English puts the number first; other languages wrap it between a
                            // localized prefix and a day suffix. For example, 5 days gives prefix
                            // + "5" + suffix, and 0 or fewer days shows the expired text.
                            if (CSencesController.curLanguageStr == "en")
                            {
                                solutionButonPool[i].TimeRemaingText.text = timeRemain + MultilingualController.GetLocalizationStringByKey("体验余");
                            }
                            else
                            {
                                solutionButonPool[i].TimeRemaingText.text = MultilingualController.GetLocalizationStringByKey("体验余") + timeRemain + MultilingualController.GetLocalizationStringByKey("天");
                            }
                        }
                        else
                        {
                            solutionButonPool[i].TimeRemaingText.text = MultilingualController.GetLocalizationStringByKey("体验已过期");
                        }
                    }
                    else
                    {
                        solutionButonPool[i].TimeRemaingObj.SetActive(false);
                    }

                    if (solutionButonPool[i].rangeText != null)//如果商家端重复了 这个元素被默认销毁
                    {
                        // Range type 0 picks the first localized label; any other value picks the
                        // second.
                        solutionButonPool[i].rangeText.text = houseLayoutMutiDataItems[i].SolutionRangeType == 0 ? MultilingualController.GetLocalizationStringByKey(" 办 公") : MultilingualController.GetLocalizationStringByKey(" 民 用");
                    }

                    // The thumbnail is loaded only when a URL exists and the panel is active,
                    // because Unity cannot start a coroutine on an inactive GameObject. The handle
                    // is kept so a page change can stop it.
                    if (!string.IsNullOrEmpty(houseLayoutMutiDataItems[i].SmallImageFullName) && this.gameObject.activeSelf)
                    {
                        _coroutines.Add(StartCoroutine(GetSprite(houseLayoutMutiDataItems[i].SmallImageFullName, solutionButonPool[i].ImageShow, isSolution: true, solutionButonPool[i].Loading, SolutionTextSize)));
                    }
                    else
                    {
                        solutionButonPool[i].ImageShow.sprite = null;
                        solutionButonPool[i].Loading.SetActive(false);
                    }

                    // Removing before adding leaves exactly one ClickSolution subscription per
                    // item across repeated refreshes. Removing a handler that is not attached does
                    // nothing.
                    solutionButonPool[i].CallBack -= ClickSolution;
                    solutionButonPool[i].CallBack += ClickSolution;
                }
            }
          }

            NoRecordsMessage(2);
    }

    /// <summary>
    /// 获取当前类型的样板间
    /// </summary>
    [Obsolete("获取当前类型的样板间")]
    private List<GetHouseLayoutMutiData> ReturnCurrentRangeType(List<GetHouseLayoutMutiData> data)
    {
        // Keeps, in order, only the solutions whose range type equals
        // PCController.CurrentRangeType. An input with no matches returns an empty list.
        List<GetHouseLayoutMutiData> createDataList = new List<GetHouseLayoutMutiData>();
        foreach (var item in data)
        {
            if (item.SolutionRangeType == PCController.CurrentRangeType)
            {
                createDataList.Add(item);
            }
        }
        return createDataList;
    }

    /// <summary>
    /// 点击查看样板间
    /// </summary>
    /// <param name="index">Index.</param>
    private void ClickSolution(int index)
    {

        // While editing, a prompt asks whether to save. Confirming sets CanSave so the State
        // change saves; edit mode ends and the solution opens in both cases.
        if (State)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否保存客户信息?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
            {
                if (n)
                {
                    CanSave = true;
                }
                // 更改状态
                State = !State;
                EnterView(index);

            }, false);
            return;
        }
        EnterView(index);
    }

    private void EnterView(int index)
    {

        // A solution whose range type differs from the current one cannot be opened. The prompt's
        // CallBack leaves for the home panel when confirmed.
        if (houseLayoutMutiDataItems[index].SolutionRangeType != PCController.CurrentRangeType)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("选择的类型不匹配，无法操作，如果查看请切换类型"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"),"",CallBack, false);
            return;
        }

        // Provider version 2 only shows an informational alert, with an empty handler.
        if (houseLayoutMutiDataItems[index].ProviderVersion == 2)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("精准量房、样板间电脑端暂时不支持打开，请使用iPad端打开。"), "", MultilingualController.GetLocalizationStringByKey("确定"), "",(a)=> { }, false);
            return;
        }

        // The details panel opens right away. GetCallBack later gets the same panel through
        // OpenPanel and fills it with the fetched data.
        var panel = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
        panel.Open();

        PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[index].SolutionGUID, GetCallBack);
        // GetCallBack passes id to the details panel, so id must hold this solution's ID before
        // the reply is handled.
        id = houseLayoutMutiDataItems[index].SolutionID;
    }




    /// <summary>
    /// 授权操作的回调方法
    /// </summary>
    /// <param name="state">State.</param>
    private void CallBack(bool state)
    {
        // On confirmation this panel closes and the home panel opens on its basic view.
        if (state)
        {
            Close();
            PersonHomePanel panel = UIManger.Instance.OpenPanel<PersonHomePanel>();
            panel.Open();
            panel.ClickBaic();
        }

    }

    /// <summary>
    /// SolutionID of the solution most recently opened through EnterView.
    /// </summary>
    int id;
    private void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        // The reply is applied only while the UserCenter scene is current. The loading panel is
        // closed whether or not it is applied.
        if (ZFTools.IsCurrentScene(SceneEntry.UserCenter))
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result == null)
                {

                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"), 2f);
                    return;
                }
                var panel = UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>();
                // Passes the fetched solution and the stored id; isHide is always true from this
                // panel.
                panel.Initialize(data.Result, id, isHide: true);

            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
            }
        }
        ZFTools.CloseLoadingPanel();
    }

    #region 生成条目初始化

    /// <summary>
    /// 预生成布局按钮图
    /// </summary>
    private bool CreateSolutionLayoutButton()
    {
        // If any of the three prefabs is missing, nothing is built. The lists are created lazily,
        // and each loop starts at the current count, so repeated calls top the pools up to 10, 10
        // and 15 without duplicating items.
        if (solutionPrefab == null || renderImagePrefab == null || quotationPrefab == null)
        {
            return false;
        }
        if (solutionButonPool == null)
        {
            solutionButonPool = new List<SolutionButtonNode>();
        }
        if (renderButtonPool == null)
        {
            renderButtonPool = new List<RenderImageButtonNode>();
        }
        if (quotaionButtonPool == null)
        {
            quotaionButtonPool = new List<QuotationNode>();
        }
        for (int i = solutionButonPool.Count; i < 10; i++)
        {
            GameObject item = GameObject.Instantiate<GameObject>(solutionPrefab);
            // Solution and render items are named 1-based. Quotation rows below are named 0-based
            // because ClickQuotation parses the name as an index.
            item.name = (i + 1).ToString();
            Transform trans = item.transform;
            // The item is parented while keeping its world position, then its local rotation and
            // scale are reset to identity.
            trans.SetParent(solutionParent, true);
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;
            // The component is reused if the prefab has one and added otherwise. Its index is the
            // pool position, so item i, pool entry i and data entry i all line up.
            SolutionButtonNode node = item.GetComponent<SolutionButtonNode>();
            if (node == null)
            {
                node = item.AddComponent<SolutionButtonNode>();
            }
            node.index = i;
            solutionButonPool.Add(node);
        }
        for (int i = renderButtonPool.Count; i < 10; i++)
        {
            GameObject item = GameObject.Instantiate<GameObject>(renderImagePrefab);
            item.name = (i + 1).ToString();
            Transform trans = item.transform;
            trans.SetParent(renderParent, true);
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;
            RenderImageButtonNode node = item.GetComponent<RenderImageButtonNode>();
            if (node == null)
            {
                node = item.AddComponent<RenderImageButtonNode>();
            }
            node.index = i;
            renderButtonPool.Add(node);
        }

        for (int i = quotaionButtonPool.Count; i < 15; i++)
        {
            GameObject item = GameObject.Instantiate<GameObject>(quotationPrefab);
            // This 0-based name is what ClickQuotation turns back into an ordersDataItems index.
            item.name = i.ToString();
            Transform trans = item.transform;
            trans.SetParent(quotationParent, true);
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;

            // Row references are found by child path. The prefab must contain every one of these
            // paths, or Find returns null and the GetComponent call throws.
            QuotationNode node = new QuotationNode();
            node.item = item;
            node.creatTime = item.transform.Find("Time").GetComponent<Text>();
            node.QuotationName = item.transform.Find("Parent/QuotationName/Input").GetComponent<Text>();
            node.price = item.transform.Find("Parent/Price/Input").GetComponent<Text>();
            node.count = item.transform.Find("Parent/Num/Input").GetComponent<Text>();
            node.downloadExcel = item.transform.Find("Parent/Download/Excel").GetComponent<Button>();
            node.downloadPDF = item.transform.Find("Parent/Download/PDF").GetComponent<Button>();
            node.downloadPPT = item.transform.Find("Parent/Download/PPT").GetComponent<Button>();
            quotaionButtonPool.Add(node);
        }

        // Every pooled item starts hidden until a refresh shows it.
        for (int i = 0; i < solutionButonPool.Count; i++)
        {
            solutionButonPool[i].item.SetActive(false);
        }
        for (int i = 0; i < renderButtonPool.Count; i++)
        {
            renderButtonPool[i].item.SetActive(false);
        }
        for (int i = 0; i < quotaionButtonPool.Count; i++)
        {
            quotaionButtonPool[i].item.SetActive(false);
        }
        return false;
    }


    #endregion

    #region 更新呈现内容
    /// <summary>
    /// 显示样板间
    /// </summary>
    private void UpdateSolution(ClientsResponseData data)
    {
    }



    #endregion

    /// <summary>
    /// Shows the placeholder and spinner on every render item, then requests page index with 10 per
    /// page. A client must already be loaded, because its ID is read here.
    /// </summary>
    public void RenderImage(int index)
    {
        foreach (var item in renderButtonPool)
        {
            item.ImageShow.sprite = PicLoad;
            item.Loading.SetActive(true);
        }

        this.RenderPageIndex = index;
        PCController.pcController.personGetRenderImage(ZFTools.GetCustomerID(), clientDetailsData.ID, index, 10, null, GetRenderImageCallBack);
    }
    private void GetRenderImageCallBack(bool state, GetRenderImageResponseResultData data)
    {
        if (this == null)
        {
            return;
        }
        if (curSelectType == 2)
        {
            if (data.IsOperationSuccess)
            {
                renderImageDataItems = data.Result.Images;
                // Ten per page, rounded up: 10 images give one page and 11 give two.
                RenderPageCount = Mathf.CeilToInt(data.Result.RecordCount / 10f);
                if (RenderPageIndex == 1)
                {
                    renderpageController.ResetPageControllerState();
                    // The page handler stops the tracked thumbnail downloads and then loads page
                    // n.
                    renderpageController.RefreshPageState(RenderPageCount, (n) =>
                    {
                        foreach (var item in _coroutines)
                        {
                            StopCoroutine(item);
                        }
                        _coroutines.Clear();
                        RenderImage(n);
                    });
                }
                else
                {
                    renderpageController.SetPageControllerState();
                }
                // The items are filled first, so NoRecordsMessage(1) sees the new renderNum.
                RefreshRenderImage();
                NoRecordsMessage(1);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
            }
        }
    }
    /// <summary>
    /// Target boxes for thumbnails. GetSprite first sizes the image to the box, then scales it to
    /// cover the box without changing the aspect ratio.
    /// </summary>
    private Vector2 SolutionTextSize = new Vector2(314.77f, 224.64f);
    private Vector2 RenderTextSize = new Vector2(318.05f, 239.08f);
    /// <summary>
    /// 刷新效果图
    /// </summary>
    private void RefreshRenderImage()
    {
        // With a null list the pool is left as it is and renderNum stays 0, so the empty-state
        // panel appears.
        renderNum = 0;
        if (renderImageDataItems != null)
        {
            renderNum = renderImageDataItems.Count;
            for (int i = 0; i < renderImageDataItems.Count; i++)
            {
                renderButtonPool[i].timerText.text = renderImageDataItems[i].CreateDate;
                // The light-package label is resolved from its ID by ShareMethods.
                renderButtonPool[i].renderPackageText.text = ShareMethods.returnLightPackageStringByID(renderImageDataItems[i].RenderLightPackage);

                // The item's name text is the label ZFTools returns for the image type.
                string str = ZFTools.ReturnImageType(renderImageDataItems[i].ImageType);
                renderButtonPool[i].nameText.text = str;

                // A thumbnail download starts only when a small-image URL exists and the panel is
                // active. Otherwise the sprite is cleared and the spinner hidden.
                if (renderImageDataItems[i].SmallImageUrl != null && this.gameObject.activeSelf)
                {
                    _coroutines.Add(StartCoroutine(GetSprite(renderImageDataItems[i].SmallImageUrl, renderButtonPool[i].ImageShow, isSolution: false, renderButtonPool[i].Loading, RenderTextSize)));
                }
                else
                {
                    renderButtonPool[i].ImageShow.sprite = null;
                    renderButtonPool[i].Loading.SetActive(false);
                }
                renderButtonPool[i].CallBack -= ClickRenderImage;
                renderButtonPool[i].CallBack += ClickRenderImage;
                renderButtonPool[i].item.SetActive(true);
            }
            // Items beyond the returned count are hidden; for example, 4 images leave items 4 to 9
            // hidden.
            for (int i = renderImageDataItems.Count; i < renderButtonPool.Count; i++)
            {
                renderButtonPool[i].item.SetActive(false);
            }

        }
    }

    /// <summary>
    /// Detaches ClickRenderImage from every render item, so render items ignore clicks while
    /// another tab is shown. RefreshRenderImage attaches it again.
    /// </summary>
    public void renderButtonPoolClear()
    {
        if (renderButtonPool.Count > 0 && renderButtonPool != null)
        {
            for (int i = 0; i < renderButtonPool.Count; i++)
            {
                renderButtonPool[i].CallBack -= ClickRenderImage;
            }
        }
    }

    /// <summary>
    /// 点击效果图OnClickRenderImage
    /// </summary>
    private void ClickRenderImage(int index)
    {
        // Render items cannot be opened while client details are being edited.
        if (State)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请先退出编辑状态"), 2.5f);
            return;
        }
        string desImageUrl = renderImageDataItems[index].ImageUrl;
        string panoramaURL = renderImageDataItems[index].Panourl;
        string imageGUID = renderImageDataItems[index].ImageGUID;
        int imageType = renderImageDataItems[index].ImageType;


        // Fails only when both the panorama URL and the image URL are empty.
        if (String.IsNullOrEmpty(panoramaURL)&& String.IsNullOrEmpty(desImageUrl))
        {

            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("图片地址不存在"), 2.5f);
            return;
        }


        // Types 5 and 3 are panoramas, 7, 8 and 9 go to the video preview, and any other type
        // opens the image viewer.
        if(renderImageDataItems[index].ImageType == 5|| renderImageDataItems[index].ImageType == 3)
        {
 
            
            if (renderImageDataItems[index].ImageType == 5)// 5是新的全景图
            {
                // A type-5 panorama is accepted only when its URL ends in .html, compared in lower
                // case. A QR code is prepared for the URL before the browser is tried, so the code
                // is ready if the launch fails.
                if (!String.IsNullOrEmpty(panoramaURL) && panoramaURL.ToLower().EndsWith(".html"))
                {
                    QrCodeManger.Instance.InitializeQC(panoramaURL, "");
                    OpenWithBrowser( panoramaURL);
                    return;
                }
                else
                {

                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("图片地址不存在"), 2.5f);
                    return;
                }
            }

            // For type 3 the order is: an .html panorama URL, then an .html image URL, then a
            // server-rendered panorama made from the image URL. If none of these applies, the
            // click does nothing.
            if (renderImageDataItems[index].ImageType == 3)//3为旧全景图
            {

                if (!String.IsNullOrEmpty(panoramaURL) && panoramaURL.ToLower().EndsWith(".html"))
                {
                    QrCodeManger.Instance.InitializeQC(panoramaURL, "");
                    OpenWithBrowser( panoramaURL);
                    return;
                }
                //新版本插件要先渲染才能查看
                if (!String.IsNullOrEmpty(desImageUrl))
                {

                    if (desImageUrl.ToLower().EndsWith(".html"))// 为了兼容新版本模型
                    {
                        QrCodeManger.Instance.InitializeQC(desImageUrl, "");
                        OpenWithBrowser(desImageUrl);
                        return;
                    }

                    // Only the image GUID and URL identify the panorama to render; room and
                    // solution GUIDs are sent as empty strings.
                    RenderHousePanoramaRequestData data = new RenderHousePanoramaRequestData()
                    {
                        RoomGUID = "",
                        SolutionGUID = "",
                        ImageGUID = imageGUID,
                        ImageURL = desImageUrl,
                    };

                    // The loading panel opened here is closed inside the reply callback, whether
                    // it succeeds or fails.
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在生成链接,请稍候..."));
                    if (data != null)
                    {
                        PCController.pcController.personRenderHousePanorama(data, (n, tempData) =>
                        {
                            ZFTools.CloseLoadingPanel();
                            if (n && tempData.IsOperationSuccess)
                            {
                                // 打开全景图
                                QrCodeManger.Instance.InitializeQC(tempData.Result, "");
                                OpenWithBrowser( tempData.Result);
                            }
                            else
                            {
                                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("生成失败") + ":" + tempData.ErrorMessage, 1);
                            }
                        });
                    }
                    else
                    {
                        ZFTools.CloseLoadingPanel();
                    }
                    return;
                }
            }
        }
        else
        {
            // Types 7, 8 and 9 pass their ImageUrl to the video preview panel.
            if (imageType == 7 || imageType == 8 || imageType == 9)
            {
                VideoPreviewPanel.Instance.InitializeVideo(renderImageDataItems[index].ImageUrl);
                return;
            }

            // 直接打开图片
            if (!String.IsNullOrEmpty(renderImageDataItems[index].ImageUrl))
            {
                ChangePhotoBigShowPanel.Instance.ShowImage(null, renderImageDataItems[index].ImageType, renderImageDataItems[index].ImageUrl);
            }
        }
    }
    #region 打开视频封面点击
    /// <summary>
    /// 直接打开新浏览器打开
    /// </summary>
    public void OpenWithBrowser(String url)
    {
        Uri uri;
        // Accepts only absolute http or https URIs; relative, empty or other-scheme strings show
        // the failure tip instead.
        if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开全景图失败，请扫描二维码查看"), 1);
            return;
        }
        try
        {
            // Process.Start with a URL lets the operating system open it with the default handler.
            // Any exception shows the same failure tip.
            System.Diagnostics.Process.Start(uri.AbsoluteUri);
        }
        catch (Exception)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("浏览器打开全景图失败，请扫描二维码查看"), 1);
        }

    }
    #endregion
    /// <summary>
    /// 展示报价单
    /// </summary>
    private void RefreshQuotation(int index)
    {

        // Requests quotation page index with 15 per page, keyed by the client's GUID.
        QuotaioPageIndex = index;
        PCController.pcController.personGetQuotationOrder(clientDetailsData.GUID, "2", QuotaioPageIndex, 15, QuotationCallBack);
    }

    private void QuotationCallBack(bool state, GetQuotationOrderReponseData data)
    {
        if (this == null)
        {
            return;
        }
        if (curSelectType == 3)
        {
            if (data.IsOperationSuccess)
            {
                ordersDataItems = data.Result.Orders;
                // Fifteen per page, rounded up: 31 orders give 31/15f ≈ 2.07, so 3 pages.
                QuotaioPageCount = Mathf.CeilToInt(data.Result.RecordCount / 15f);
                if (QuotaioPageIndex == 1)
                {
                    quotaiopageController.ResetPageControllerState();
                    // No coroutines are stopped on a page change here, because quotation rows
                    // start no image downloads.
                    quotaiopageController.RefreshPageState(QuotaioPageCount, (n) =>
                    {
                        RefreshQuotation(n);
                    });
                }
                else
                {
                    quotaiopageController.SetPageControllerState();
                }
                RefreshQuotationItem();
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
            }
        }
    }

    /// <summary>
    /// 刷新rfq
    /// </summary>
    private void RefreshQuotationItem()
    {
        // Each order fills the row at the same index. The name falls back to the client's name
        // when DisplayName is empty, and the count is the number of detail lines.
        quotationNum = 0;
        if (ordersDataItems != null)
        {
            quotationNum = ordersDataItems.Count;
            for (int i = 0; i < ordersDataItems.Count; i++)
            {
                if (!string.IsNullOrEmpty(ordersDataItems[i].DisplayName))
                {
                    quotaionButtonPool[i].QuotationName.text = ordersDataItems[i].DisplayName;
                }
                else
                {
                    quotaionButtonPool[i].QuotationName.text = ordersDataItems[i].Client.Name;
                }

                quotaionButtonPool[i].creatTime.text = ordersDataItems[i].CreatedTime;

                quotaionButtonPool[i].count.text = ordersDataItems[i].Details.Count.ToString();
                // If FinalTotalAmount holds no value, Nullable's ToString prints an empty string.
                quotaionButtonPool[i].price.text = ordersDataItems[i].FinalTotalAmount.ToString();
                quotaionButtonPool[i].quotationGUID = ordersDataItems[i].GUID;
                quotaionButtonPool[i].item.SetActive(true);


                // Copying i gives each lambda its own row index, because C# for-loop variables are
                // shared across iterations. RemoveAllListeners first keeps reused rows from
                // stacking handlers from earlier pages.
                int index = i;
                quotaionButtonPool[index].downloadExcel.onClick.RemoveAllListeners();
                quotaionButtonPool[index].downloadExcel.onClick.AddListener(() =>
                {
                    // Excel needs only the order GUID, read from the row at click time. PDF and
                    // PPT also read downloadOrderData, so those handlers store the clicked order
                    // first.
                    downloadQuotationOrderByType(quotaionButtonPool[index].quotationGUID, 1);
                });
                quotaionButtonPool[index].downloadPDF.onClick.RemoveAllListeners();
                quotaionButtonPool[index].downloadPDF.onClick.AddListener(() =>
                {
                    downloadOrderData = ordersDataItems[index];
                    downloadQuotationOrderByType(quotaionButtonPool[index].quotationGUID, 2);
                });
                quotaionButtonPool[index].downloadPPT.onClick.RemoveAllListeners();
                quotaionButtonPool[index].downloadPPT.onClick.AddListener(() =>
                {
                    downloadOrderData = ordersDataItems[index];
                    downloadQuotationOrderByType(quotaionButtonPool[index].quotationGUID, 3);
                }); 
                quotaionButtonPool[index].downloadPDF.gameObject.SetActive(true);
                quotaionButtonPool[index].downloadPPT.gameObject.SetActive(true);
                // The click handler is assigned rather than added, so each row keeps a single
                // ClickQuotation handler.
                EventTriggerListener.Get(quotaionButtonPool[i].item).onClick = ClickQuotation;


            }
            // Rows past the number of returned orders are hidden.
            for (int i = ordersDataItems.Count; i < quotaionButtonPool.Count; i++)
            {
                quotaionButtonPool[i].item.SetActive(false);
            }

        }
        // Runs even when no order list arrived, so a reply without orders shows the empty-state
        // panel.
        NoRecordsMessage(0);
    }

    #region 全景图

    /// <summary>
    /// The order picked by the last PDF or PPT click. The export coroutines read it only after
    /// asynchronous steps, so they use whatever is stored when they run.
    /// </summary>
    private OrdersData downloadOrderData;

    /// <summary>
    /// 对报价单进行下载
    /// </summary>
    /// <param name="guid"></param>
    /// <param name="type"></param>
    public void downloadQuotationOrderByType(string guid, int type)
    {
        // type 1 /2 /3
        if (type == 1)
        {

            // Type 1 (Excel) asks the server for generated Excel URLs, and GetExcelUrlsCallBack
            // handles the reply.
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在获取Excel地址"));
            PCController.pcController.personGetURLsForExcelGenerated(guid, GetExcelUrlsCallBack);
        }
        else if (type == 2)
        {

            // Type 2 (PDF) first fetches the note and bank info; the PDF itself is built in
            // GetRemarkCallback.
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在导出PDF"));
            PCController.pcController.personGetQuotationOrderNoteAndBankInfo(GetRemarkCallback);

        }
        else if (type == 3)
        {
            // Type 3 (PPT) builds its data locally without a server call. Any type other than 1 to
            // 3 does nothing.
            if (downloadOrderData != null)
            {
                ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在导出PPT"));
                StartCoroutine(CreateExportPPTData());

            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("导出失败,请重新尝试"), 2.5f);
            }
            return;
        }
    }
    // 保存PPT的数据创造
    private IEnumerator CreateExportPPTData()
    {
        // Yielding 0 resumes on the next frame, so the work starts after the frame in which the
        // loading panel was opened.
        yield return 0;

        //获取提交时和RFQ需要的producte数据
        List<QuotationProductNode> productNode = new List<QuotationProductNode>();
        Dictionary<string, Texture2D> proImageDic = new Dictionary<string, Texture2D>();
        // Groups detail lines by RoomGUID: the first line of each room supplies its name, and
        // products collect in line order. For example, lines A(room1), B(room2), C(room1) give
        // room1 [A, C] and room2 [B].
        if (downloadOrderData.Details != null)
        {
            if (downloadOrderData.Details.Count > 0)
            {
                Dictionary<string, string> roomGUIDAndName = new Dictionary<string, string>();
                Dictionary<string, List<TempNode>> roomProDic = new Dictionary<string, List<TempNode>>();
                for (int i = 0; i < downloadOrderData.Details.Count; i++)
                {
                    DetailsData d = downloadOrderData.Details[i];
                    if (!roomGUIDAndName.ContainsKey(d.RoomGUID))
                    {
                        roomGUIDAndName.Add(d.RoomGUID, d.RoomName);
                    }
                    TempNode node = new TempNode
                    {
                        ID = d.ProductID.ToString(),
                        CompanyID = d.productCompanyID,
                        CompanyName = d.BrandName,
                        Name = d.ProductName,
                        Size = d.ProductSpecification
                    };

                    // A brand logo is attached only when quotations show logos and a file exists
                    // at the company's logo path.
                    if (!PCController.DisplayLogoOnQuotation)
                    {
                        node.LogoTexture = null;
                    }
                    else
                    {
                        string logoPath = ZFTools.GetLogoPath(d.productCompanyID.ToString());
                        if (!string.IsNullOrEmpty(logoPath))
                        {
                            bool e = ZFTools.isExit(logoPath);
                            if (e)
                            {
                                Texture2D t = ZFTools.ReadTexture(logoPath);
                                if (t != null)
                                {
                                    t.filterMode = FilterMode.Bilinear;
                                    int iw = t.width;
                                    int ih = t.height;
                                    node.LogoTexture = t;
                                }
                            }
                        }
                    }

                    // Product images are cached by URL for this export, so a repeated image
                    // downloads once. A failed download is not cached and leaves the texture
                    // unset.
                    if (!string.IsNullOrEmpty(d.ProductImageUrl))
                    {
                        if (proImageDic.ContainsKey(d.ProductImageUrl))
                        {
                            node.texture = proImageDic[d.ProductImageUrl];
                        }
                        else
                        {
                            WWW unitytexture = new WWW(d.ProductImageUrl);
                            // Yielding the WWW suspends until that download finishes, so detail
                            // lines are processed one at a time.
                            yield return unitytexture;
                            if (string.IsNullOrEmpty(unitytexture.error) && unitytexture.isDone)
                            {
                                Texture2D tNew = unitytexture.texture;
                                proImageDic.Add(d.ProductImageUrl, tNew);
                                node.texture = tNew;
                            }
                        }

                    }
                    else
                    {
                        node.texture = null;
                    }
                    node.Unit = d.ProductUnit;
                    node.Number = d.ProductCount.ToString();
                    node.Price = d.ModifiedPrice.ToString();
                    // Both modifyPrice and Count take the formula-modified amount.
                    node.modifyPrice = d.FormulaModifiledAmount.ToString();
                    node.Count = d.FormulaModifiledAmount.ToString();
                    node.Description = d.ProductMaterialDescription;
                    if (roomProDic.ContainsKey(d.RoomGUID))
                    {
                        roomProDic[d.RoomGUID].Add(node);
                    }
                    else
                    {
                        List<TempNode> temp = new List<TempNode>();
                        temp.Add(node);
                        roomProDic.Add(d.RoomGUID, temp);
                    }
                }
                // One product group per distinct room, titled with the room name and without a
                // solution GUID.
                foreach (var item in roomGUIDAndName.Keys)
                {
                    QuotationProductNode qdata = new QuotationProductNode()
                    {
                        solutionGUID = null,
                        titleStr = roomGUIDAndName[item],
                        RoomGuid = item,
                        CustomDetailsPanelTempData = roomProDic[item]
                    };
                    productNode.Add(qdata);
                }

            }
        }
        // Hands the room groups and the order's display name to a new SelectPPTphotoPanel.
        new SelectPPTphotoPanel { displayName = downloadOrderData.DisplayName }.openByOrdersData(productNode);
    }
    private IEnumerator saveFile(string url, string fileName)
    {
        WWW www = new WWW(url);
        yield return www;
    }


    #region 获取表格二进制文件
    /// <summary>
    /// 下载连接
    /// </summary>
    private void GetExcelUrlsCallBack(bool isSuceess, GetURLsForExcelGeneratedResponseData data)
    {
        // The loading panel closes first. The save dialog appears only for exactly one result with
        // a non-empty URL; any other successful reply ends without a message.
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.IsOperationSuccess)
        {
                if (data.Result != null && data.Result.Count == 1)
                {
                    if (data.Result[0] != null)
                    {
                        if (!string.IsNullOrEmpty(data.Result[0].ResultURL))
                        {
                            // Default file name: the current time as two-digit year, month, day,
                            // hour, minute and second. The result's DisplayName replaces it when
                            // present.
                            string name = System.DateTime.Now.ToString("yyMMddHHmmss");
                            if (!string.IsNullOrEmpty(data.Result[0].DisplayName))
                            {
                                name = data.Result[0].DisplayName;
                            }
                            var extensions = new[] {
                                new ExtensionFilter("", "xlsx"),
                            };
                            // The dialog offers only the xlsx extension. A chosen path starts the
                            // download, and a cancelled dialog returns an empty path and shows a
                            // tip.
                            StandaloneFileBrowser.SaveFilePanelAsync(MultilingualController.GetLocalizationStringByKey("保存文件"), "", name, extensions, (string path) =>
                            {
                                if (!string.IsNullOrEmpty(path))
                                {
                                    DownloadCanvas.Instance.StartDownload(data.Result[0].ResultURL, path, (str) =>
                                    {
                                        string dirpath = Path.GetDirectoryName(path);//文件夹的路径
                                        // The directory is quoted, so a path with spaces reaches
                                        // explorer.exe as one argument.
                                        System.Diagnostics.Process.Start("explorer.exe", "\"" + dirpath + "\"");
                                    });
                                }
                                else
                                {
                                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("您已取消下载"), 2.5f);
                                }
                            });
                        }
                    }
                }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
        }
    }

    /// <summary>
    /// The PDF is built even if fetching the notes failed; CreateExportPDFData uses the note data
    /// only when the fetch succeeded. Without a selected order, the loading panel closes and an
    /// error tip shows.
    /// </summary>
    public void GetRemarkCallback(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData Remarkdata)
    {

        // 修改获取的数据
        if (downloadOrderData != null)
        {
            StartCoroutine(CreateExportPDFData(isSuceess, Remarkdata));
        }
        else
        {
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("导出失败,请重新尝试"), 2.5f);
        }

    }
    private IEnumerator CreateExportPDFData(bool isSuceess, GetQuotationOrderNoteAndBankInfoResponseData Remarkdata)
    {
        yield return 0;
        ExportData data = new ExportData();
        // The header comes from the order. The seller's nickname is preferred as the user name,
        // with the order creator's name as fallback.
        data.displayName = downloadOrderData.DisplayName; //订单显示的名称
        data.companyName = downloadOrderData.CompanyName;
        if (!string.IsNullOrEmpty(downloadOrderData.Seller.Nickname))
        {
            data.userName = downloadOrderData.Seller.Nickname;
        }
        else
        {
            data.userName = downloadOrderData.CreatedByCustomerName;
        }

        data.userPhone = downloadOrderData.Seller.SellerPhoneNumber;
        data.clientName = downloadOrderData.Client.Name;
        data.clientContanctName = downloadOrderData.Client.ContactName;
        data.clientPhone = downloadOrderData.Client.ContactPhoneNumber;
        //获取提交时和RFQ需要的producte数据
        Dictionary<string, Texture2D> proImageDic = new Dictionary<string, Texture2D>();


        if (downloadOrderData.Details != null)
        {
            if (downloadOrderData.Details.Count > 0)
            {
                Dictionary<string, string> roomGUIDAndName = new Dictionary<string, string>();
                Dictionary<string, List<TempNode>> roomProDic = new Dictionary<string, List<TempNode>>();
                for (int i = 0; i < downloadOrderData.Details.Count; i++)
                {
                    DetailsData d = downloadOrderData.Details[i];
                    if (!roomGUIDAndName.ContainsKey(d.RoomGUID))
                    {
                        roomGUIDAndName.Add(d.RoomGUID, d.RoomName);
                    }
                    TempNode node = new TempNode
                    {
                        ID = d.ProductID.ToString(),
                        CompanyID = d.productCompanyID,
                        CompanyName = d.BrandName,
                        RoomName = d.RoomName,
                        Name = d.ProductName,
                        Size = d.ProductSpecification
                    };
                    if (!PCController.DisplayLogoOnQuotation)
                    {
                        node.LogoTexture = null;
                    }
                    else
                    {

                        string logoPath = ZFTools.GetLogoPath(d.productCompanyID.ToString());


                        if (!string.IsNullOrEmpty(logoPath))
                        {
                            bool e = ZFTools.isExit(logoPath);
                            if (e)
                            {
                                Texture2D t = ZFTools.ReadTexture(logoPath);
                                if (t != null)
                                {
                                    t.filterMode = FilterMode.Bilinear;
                                    int iw = t.width;
                                    int ih = t.height;
                                    node.LogoTexture = t;
                                }
                            }
                        }
                    }

                    if (!string.IsNullOrEmpty(d.ProductImageUrl))
                    {
                        if (proImageDic.ContainsKey(d.ProductImageUrl))
                        {
                            node.texture = proImageDic[d.ProductImageUrl];
                        }
                        else
                        {
                            WWW unitytexture = new WWW(d.ProductImageUrl);
                            yield return unitytexture;
                            if (string.IsNullOrEmpty(unitytexture.error) && unitytexture.isDone)
                            {
                                Texture2D tNew = unitytexture.texture;
                                proImageDic.Add(d.ProductImageUrl, tNew);
                                node.texture = tNew;
                            }
                        }

                    }
                    else
                    {
                        node.texture = null;
                    }
                    node.Unit = d.ProductUnit;
                    node.Number = d.ProductCount.ToString();
                    node.Price = d.ModifiedPrice.ToString();
                    node.modifyPrice = d.FormulaModifiledAmount.ToString();
                    node.Count = d.FormulaModifiledAmount.ToString();
                    node.Description = d.ProductMaterialDescription;
                    if (roomProDic.ContainsKey(d.RoomGUID))
                    {
                        roomProDic[d.RoomGUID].Add(node);
                    }
                    else
                    {
                        List<TempNode> temp = new List<TempNode>();
                        temp.Add(node);
                        roomProDic.Add(d.RoomGUID, temp);
                    }
                }
                // Keys are the room name plus a running index, so two rooms with the same name
                // stay separate entries, such as "Kitchen0" and "Kitchen1".
                int index = 0;
                foreach (var item in roomGUIDAndName.Keys)
                {
                    data.dicProducts.Add(roomGUIDAndName[item] + index, roomProDic[item]);
                    index++;
                }

            }
        }



        // 获取总价 

        if (downloadOrderData.FinalTotalAmount.HasValue)
        {

            // Splits the total by deposit percent: total 10000 with DepositPercent 25 gives
            // disCount "2500" and remindCount "7500". With no total, these fields keep their
            // ExportData defaults.
            double finalTotal = downloadOrderData.FinalTotalAmount.Value;

            data.totalCount = finalTotal.ToString();
            data.DepositPercent = downloadOrderData.DepositPercent;
            data.disCount = (finalTotal * (downloadOrderData.DepositPercent / 100f)).ToString();
            data.remindCount = (finalTotal * ((100 - downloadOrderData.DepositPercent) / 100f)).ToString();
        }
        // The discount line is a localized prefix plus the order's description, or a localized
        // no-discount text.
        if (!String.IsNullOrEmpty(downloadOrderData.PriceDiscountDescripiton))
        {
            data.dis = MultilingualController.GetLocalizationStringByKey("已折扣") + downloadOrderData.PriceDiscountDescripiton;
        }
        else
        {
            data.dis = MultilingualController.GetLocalizationStringByKey("无折扣");
        }
        if (isSuceess)
        {
            if (Remarkdata.IsOperationSuccess)
            {
                // Notes and bank details are copied only when both the request and the operation
                // succeeded.
                data.Notes = Remarkdata.Result.Notes;
                data.Banks = Remarkdata.Result.Banks;//Banks
            }
        }



        ZFTools.CloseLoadingPanel();
        // The loading panel is closed before the PDF is handed to SelectPicturePanel.
        SelectPicturePanel.Instance.SavePdf(data);

    }

    #endregion

    #region rfc点击
    private void ClickQuotation(GameObject go)
    {
        // The row's 0-based GameObject name is the index into the current ordersDataItems page.
        int index = int.Parse(go.name);
        // JsonValue is cleared before the order panel opens with the clicked order.
        QuotationOrderPanel.Instance.JsonValue = "";//重置订单值
        QuotationOrderPanel.Instance.Open(ordersDataItems[index]);

    }
    #endregion

    #endregion

    #region 修改客户
    /// <summary>
    /// 从客户管理页面点到编辑框的刷新操作 
    /// </summary>
    private void Refresh()
    {
        if (clientDetailsData != null)
        {
            // Copies the typed name, phone and category caption into the stored client. The saved
            // category is whatever caption text is showing, not an option index.
            clientDetailsData.Name = customnameInput.text;
            clientDetailsData.PhoneNumber = telephoneInput.text;
            clientDetailsData.Category = customTypeDropDown.captionText.text;
            // The client record is changed in place before the request, so it already holds the
            // new name, phone and category even if the save fails.
            clientDetailsData.CustomerID = ZFTools.GetCustomerID();
            // The save payload carries the client's existing GUID together with the typed fields;
            // the reminder time is set to the current time.
            ClientData data = new ClientData()
            {
                GUID = clientDetailsData.GUID,
                Name = customnameInput.text,
                Category = clientDetailsData.Category,
                HouseAddress = clientDetailsData.HouseAddress,
                PhoneNumber = clientDetailsData.PhoneNumber,
                ReminderTime = ZFTools.GetNowTime(),
                ReminderContent = clientDetailsData.ReminderContent,
                Country = clientDetailsData.Country,
                Provience = clientDetailsData.Provience,
                City = clientDetailsData.City,
                ContactName = clientDetailsData.ContactName
            };
            PCController.pcController.personCreateCustomer(ZFTools.GetCustomerID(), data, CreateCallBack);
        }
    }

    /// <summary>
    /// Set after a successful save, or when the close prompt confirms saving. Close then reloads
    /// the customer list, and Open clears it.
    /// </summary>
    private bool edited = false;
    /// <summary>
    /// 增加客户接口的回调方法
    /// </summary>
    /// <param name="state">If set to <c>true</c> state.</param>
    /// <param name="data">Data.</param>
    private void CreateCallBack(bool state, CreateCustomResponseData data)
    {
        if (this != null)
        {
             // The labels are updated only while the panel exists and is active; a reply that
             // arrives later changes nothing on screen.
             if (this.gameObject != null && this.gameObject.activeSelf)
             {
                if (data.IsOperationSuccess)
                {
                    // On success the view labels take the typed values, and the updated client is
                    // stored through ZFTools.
                    customerName.text = customnameInput.text;
                    customerType.text = customTypeDropDown.captionText.text;
                    customerPhone.text = telephoneInput.text;
                           AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存成功"), 2.5f);
                           edited = true;
                     if (clientDetailsData != null)
                     {
                            ZFTools.SetCurSelectClientDataJsonStr(clientDetailsData);
                     }
                }
                else
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("保存失败") + ":" + data.ErrorMessage, 2.5f);
                }
             }
        }
    }

    #endregion

    private void DeleteCallBack(bool state, DeleteCustomerResponseData data)
    {
        // The loading panel from the delete request closes first. Success then closes this panel
        // and reloads the home panel's customer management list.
        ZFTools.CloseLoadingPanel();
        if (state&&data.IsOperationSuccess == true)
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("客户删除成功!"), 2.5f);
            this.Close();
            var panel = UIManger.Instance.OpenPanel<PersonHomePanel>();
            //get the customer manage panel current state
            panel.customMgrBtn.onClick.Invoke();
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("客户删除失败,请重试"), 2.5f);
        }
    }
    public Font regular;
    public Font Bold;
    /// <summary>
    /// Downloads an image into the given Image, then sizes it to cover the box without distortion.
    /// For example, with a 314.77×224.64 box and a 400×350 texture, height-fitting gives 256.73
    /// wide, which is narrower than 314.77, so the size becomes about 314.77×275.43. A failed
    /// download clears the sprite and leaves the spinner visible.
    /// </summary>
    private IEnumerator GetSprite(string str, Image image, bool isSolution, GameObject picLoad, Vector2 size)
    {
        WWW www = new WWW(str);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            Texture2D texture2D = www.texture;
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0.5f, 0.5f));
            image.sprite = sprite;
            image.rectTransform.sizeDelta = size;
            // size0 is the rect size after the box has been applied, and the cover fit is computed
            // from it.
            Vector2 size0 = image.rectTransform.rect.size;
            Vector2 sizeNew = size0;
            if (texture2D.width > texture2D.height)
            {
                sizeNew = new Vector2(texture2D.width * size0.y / texture2D.height, size0.y);
                if (sizeNew.x<size0.x)
                {
                    sizeNew = new Vector2(size0.x, sizeNew.y *size0.x/ sizeNew.x);
                }
            }
            else
            {
                sizeNew = new Vector2(size0.x, size0.x * texture2D.height / texture2D.width);
                if ( sizeNew.y <size0.y)
                {
                    sizeNew = new Vector2(sizeNew.x*size0.y/sizeNew.y, size0.y);
                }
            }
             image.rectTransform.sizeDelta = sizeNew;
        }
        else
        {
            image.sprite = null;
            yield break;
        }
        picLoad.SetActive(false);
    }

    /// <summary>
    /// 关闭本界面，或者从本界面去开启其他界面
    /// </summary>
    public override void Close()
    {
        // An active panel closes through the PanelMoveXEvent slide animation on the same object;
        // an inactive one calls base.Close directly. The same cleanup follows in both cases.
        if (this != null && this.gameObject != null)
        {
            if (this.gameObject.activeSelf)
            {
                this.transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            }
            else
            {
                base.Close();
            }
            Clear();
            StopAllCoroutines();
            // Detaches the solution and render click handlers, so items clicked after closing do
            // nothing until a refresh attaches them again.
            if (solutionButonPool != null && solutionButonPool.Count > 0)
            {
                for (int i = 0; i < solutionButonPool.Count; i++)
                {
                    solutionButonPool[i].CallBack -= ClickSolution;
                }
            }
            renderButtonPoolClear();
            if (noRecordText != null && !string.IsNullOrEmpty(noRecordText.text))
            {
                noRecordText.text = "";
                noRecordText.transform.parent.gameObject.SetActive(false);
            }
            //编辑了就需要刷新，要不然等下次进去的时候才刷新
            if (edited == true)
            {
                var sr = UIManger.Instance.OpenPanel<PersonHomePanel>();
                sr.customMgrBtn.onClick.Invoke();
            }
        }

    }

    /// <summary>
    /// Resets every tab to page 1 with a page count of 0, hides the scroll views and forces a
    /// garbage collection.
    /// </summary>
    public void Clear()
    {
        SolutionPageCount = 0;
        SolutionPageIndex = 1;
        RenderPageCount = 0;
        RenderPageIndex = 1;
        QuotaioPageCount = 0;
        QuotaioPageIndex = 1;
        solutionScrollView.gameObject.SetActive(false);
        renderScrollView.gameObject.SetActive(false);
        quotaioScrollView.gameObject.SetActive(false);
        System.GC.Collect();
    }

    #region 切换视图状态
    /// <summary>
    /// Index 0 is quotations, 1 renders and 2 solutions, the reverse of curSelectType's 3, 2, 1.
    /// The underline tweens over 0.3 seconds with OutExpo easing.
    /// </summary>
    private void ViewButtonState(int index)
    {
        switch (index)
        {
            case 0:
                orderState(true);
                renderState(false);
                solutionState(false);
                GreenLine.transform.DOLocalMove(new Vector3(-317, 0, 0f), 0.3f).SetEase(Ease.OutExpo);
                break;
            case 1:
                orderState(false);
                renderState(true);
                solutionState(false);
                GreenLine.transform.DOLocalMove(new Vector3(-495f, 0, 0f), 0.3f).SetEase(Ease.OutExpo);
                break;
            case 2:
                orderState(false);
                renderState(false);
                solutionState(true);
                GreenLine.transform.DOLocalMove(new Vector3(-669, 0, 0f), 0.3f).SetEase(Ease.OutExpo);
                break;
        }
    }
    /// <summary>
    /// A selected tab gets bold font, the theme colour and an active first child; an unselected one
    /// gets regular font, gray and a hidden first child.
    /// </summary>
    private void orderState(bool state)
    {
        quotationBtn.GetComponentInChildren<Text>().font = state ? Bold : regular;
        quotationBtn.GetComponentInChildren<Text>().color = state ? ZFTools.ThemBlack : gray;
        quotationBtn.transform.GetChild(0).gameObject.SetActive(state);
    }
    private void renderState(bool state)
    {
        renderBtn.GetComponentInChildren<Text>().font = state ? Bold : regular;
        renderBtn.GetComponentInChildren<Text>().color = state ? ZFTools.ThemBlack : gray;
        renderBtn.transform.GetChild(0).gameObject.SetActive(state);
    }

    private void solutionState(bool state)
    {
        solutionBtn.GetComponentInChildren<Text>().font = state ? Bold : regular;
        solutionBtn.GetComponentInChildren<Text>().color = state ? ZFTools.ThemBlack : gray;
        solutionBtn.transform.GetChild(0).gameObject.SetActive(state);
    }
    #endregion

    /// <summary>
    /// 隐藏对象池
    /// </summary>
    #region 隐藏
    void HidePool()
    {
        // StopAllCoroutines stops every coroutine on this component, including PDF or PPT exports
        // that are still running. It also stops the thumbnail downloads.
        StopAllCoroutines();
        // Each item is hidden and reset to the placeholder sprite with its spinner on, so the next
        // fill starts from a blank state.
        if (solutionButonPool.Count > 0 && solutionButonPool != null)
        {
            for (int i = 0; i < solutionButonPool.Count; i++)
            {
                solutionButonPool[i].item.SetActive(false);
                solutionButonPool[i].ImageShow.sprite = PicLoad;
                solutionButonPool[i].Loading.SetActive(true);
            }
        }

        if (renderButtonPool.Count > 0 && renderButtonPool != null)
        {
            for (int i = 0; i < renderButtonPool.Count; i++)
            {
                renderButtonPool[i].item.SetActive(false);
                // Render names are also cleared, so a reused item never shows an old type label.
                renderButtonPool[i].nameText.text = "";
                renderButtonPool[i].ImageShow.sprite = PicLoad;
                renderButtonPool[i].Loading.SetActive(true);
            }
        }
        if (quotaionButtonPool.Count > 0 && quotaionButtonPool != null)
        {
            for (int i = 0; i < quotaionButtonPool.Count; i++)
            {
                quotaionButtonPool[i].item.SetActive(false);
            }
        }
        // The handles are already stopped above; clearing the list keeps it from holding handles
        // of finished downloads.
        foreach (var item in _coroutines)
        {
            StopCoroutine(item);
        }
        _coroutines.Clear();
    }
    #endregion

    /// <summary>
    /// References to one quotation row, gathered by child path when the pool is built.
    /// </summary>
    private class QuotationNode
    {
        public GameObject item;
        public Text QuotationName;
        public Text creatTime;
        public Text price;
        public Text count;
        public Button downloadExcel;
        public Button downloadPDF;
        public Button downloadPPT;
        /// <summary>
        /// GUID of the order shown in this row, rewritten on each fill; the Excel download reads it
        /// at click time.
        /// </summary>
        public string quotationGUID;
    }

    /// <summary>
    /// Placeholder sprite shown on pooled items while their thumbnails load.
    /// </summary>
    public Sprite PicLoad;
}
