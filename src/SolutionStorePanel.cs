/*
 * Fetches house-layout solutions from the server page by page and shows them as clickable cards
 * with prices and thumbnails. Init wires the toggles so that switching one on calls ShowStore with
 * a set of authority types; ShowStore fills the shared requestData and sends the request, and
 * GetSolutionLayoutCallBack rebuilds the card list, sets up paging and starts a coroutine per card
 * to load its image. Clicking a card opens the details panel and requests its details, whose
 * callback receives the remembered id. A mask and tip stay visible while a request is pending, and
 * FixedUpdate turns that time into periodic notices. Open cycles storeTog off and on so the store
 * list reloads on every opening, and Close resets the toggles and paging state that makes this
 * work.
 */
using LantaviaUnityShare;
using DG.Tweening;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SolutionStorePanel : UIView
{
    /// <summary>
    /// 进入单品库
    /// </summary>
    public GameObject showSingleProduct;
    public Button showSingleProductBtn;

    /// <summary>
    /// 获会员
    /// </summary>
    public Button GetVIPBtn;
    /// <summary>
    /// 三个按钮
    /// </summary>
    public Transform TogParent;
    public Toggle facHardTog;
    public Toggle storeTog;
    public Toggle FacTog;
    public Text facHardTogText;
    public Text storeTogText;
    public Text FacTogText;
    public Image facHardTogBG;
    public Image storeTogBG;
    public Image FacTogBG;
    public GameObject line1;
    public GameObject line2;
    /// <summary>
    /// 与供应商硬装沙滩内容
    /// </summary>
    public GameObject facHardInfoGObj;
    /// <summary>
    /// 客户名称
    /// </summary>
    public Button selectCustomBtn;
    public Button addCustomBtn;
    public Text customNameTxt;
    /// <summary>
    /// Last selected client, set either from stored data in RefreshCurCustomer or by
    /// saveCurClientDataJson; SearchCallBack matches search results against its ID.
    /// </summary>
    ClientsResponseData clientData { get; set; }
    /// <summary>
    /// Reads and deserializes the stored login JSON on every access, so each use parses it again;
    /// returns null when nothing is stored.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string json = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(json);
        }
    }

    /// <summary>
    /// 方案集合
    /// </summary>
    public Transform SolutionsParent;
    public GameObject SolutionPrefab;
    public Text recordTxt;

    /// <summary>
    /// 当前页
    /// </summary>
    public PageManager pageController;

    /// <summary>
    /// 当前选中的页
    /// </summary>
    int Index;
    int pageCount;
    public GameObject MaskBG;
    public Image tipImage;

    public override void Init()
    {
        base.Init();
        // Computed once here and captured by the toggle handlers below, so a later change of login
        // is not seen by them until Init runs again.
        bool isStandCompany = false;
        if (D3UserData != null)
        {
            isStandCompany = D3UserData.CompanyID == 1000;
        }
        showSingleProductBtn.onClick.AddListener( () =>
        {
            showSingleProductBtnClick();
        });
        
        // 提供商风格风格
        storeTog.onValueChanged.AddListener(a =>
        {
            if (storeTog.isOn)
            {
                int[] Types = { 2 };
                // When the CompanyID equals 1000, the store and factory toggles both request types
                // 1 and 2 and therefore show the same list.
                if (isStandCompany)
                {
                    Types = new int[] { 1, 2 };
                }
                ShowStore(Types, false);

                storeTogText.color = Color.white;
                storeTogBG.color = ZFTools.ThemBlack;

                
            }
            else
            {

                // Grey used for every unselected toggle label.
                storeTogText.color = new Color(0.3372549f, 0.3372549f, 0.3372549f);
                storeTogBG.color = Color.white;
            }
          
        });
        // 工厂风格风格
        FacTog.onValueChanged.AddListener(a =>
        {
            if (FacTog.isOn)
            {
                int[] Types = { 1 };
                if (isStandCompany)
                {
                    Types = new int[] { 1, 2 };
                }
                ShowStore(Types, false);
                FacTogText.color = Color.white;
                FacTogBG.color = ZFTools.ThemBlack;
            }
            else
            {

                FacTogText.color = new Color(0.3372549f, 0.3372549f, 0.3372549f);
                FacTogBG.color = Color.white;
            }
        });
        // 提供商硬装
        facHardTog.onValueChanged.AddListener(a =>
        {
            if (facHardTog.isOn)
            {
                int[] Types = { 2 };

                ShowStore(Types, true);
                facHardTogText.color = Color.white;
                facHardTogBG.color = ZFTools.ThemBlack;

                facHardInfoGObj.SetActive(true);
                // Places the info panel 20 units right of the toggle group's right edge while
                // keeping its own y; for example a group at x 100 with width 300 puts it at x 420.
                facHardInfoGObj.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(TogParent.transform.
                    GetComponent<RectTransform>().anchoredPosition.x + TogParent.transform.GetComponent<RectTransform>().sizeDelta.x + 20, facHardInfoGObj.transform.GetComponent<RectTransform>().anchoredPosition.y);
            }
            else
            {
                facHardTogText.color = new Color(0.3372549f, 0.3372549f, 0.3372549f);
                facHardTogBG.color = Color.white;
                facHardInfoGObj.SetActive(false);
            }
        });
        facHardInfoGObj.SetActive(false);
        facHardTog.gameObject.SetActive(false);//提供商提给出的硬装，现在不用了
        line1.SetActive(false);
        GetVIPBtn.onClick.AddListener( () =>
        {
            UIManger.Instance.OpenPanel<ShowCyleLixQRPanel>().Open(MultilingualController.GetLocalizationStringByKey("会员试用"), true);
        });
    }

    void showSingleProductBtnClick()
    {
        UIManger.Instance.OpenPanel<PersonHomePanel>().singleItemBtn.isOn = true;
        UIManger.Instance.OpenPanel<SingleProductFilter>().BrandBtnClick();
    }
    /// <summary>
    /// Shows the chosen client's name and persists the client through saveCurClientDataJson.
    /// </summary>
    void SelecCallBack(ClientsResponseData data)
    {
        customNameTxt.text = data.Name;
        saveCurClientDataJson(data);
    }

    public override void Open()
    {
        base.Open();
        if (D3UserData != null)
        {
            FacTogText.text = D3UserData.CompanyName;
        }

        var personState = ZFTools.PersonIdentity;
        //没有登录或则是没有会员使用的时候进来默认是普通用户，控制按钮自动切换为体验会员
        if (ZFTools.IsVip == false)
        {
            
            GetVIPBtn.gameObject.SetActive(true);
        }
        else
        {
           
            GetVIPBtn.gameObject.SetActive(false);
        }

        // CurShowRangeType is only synced here and read nowhere else in this class.
        if (PCController.CurrentRangeType != CurShowRangeType)
        {
            CurShowRangeType = PCController.CurrentRangeType;
        }
        // Turning the toggle off first makes the following assignment to true an actual change, so
        // onValueChanged fires and ShowStore reloads even if the toggle was already on.
        storeTog.isOn = false;
        storeTog.isOn = true;
        showSingleProduct.SetActive(true);

        // With the toggle group hidden, the store list opened above is the view the user gets.
        TogParent.gameObject.SetActive(false);
    }

    /// <summary>
    /// 刷新当前的客户名称
    /// </summary>
    public void RefreshCurCustomer()
    {
        // The saved name is shown only after SearchCallBack finds a search result whose ID matches
        // the saved client.
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null && !string.IsNullOrEmpty(clientData.Name))//name同步过来，校验一次是否当前的用户存在与客户列表中
        {
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SolutionStore", clientData.Name, SearchCallBack, 8, 1, "");
        }
    }

    /// <summary>
    /// 搜索一次具体的客户名称来确定是否该客户显示
    /// </summary>
    /// <param name="state"></param>
    /// <param name="data"></param>
    void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        // Unity's overloaded equality makes this true when the component was destroyed before the
        // reply arrived.
        if (this == null)
        {
            return;
        }
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(ConstValue.SceneMain))
        {
            // When no result matches, customNameTxt keeps whatever text it already had.
            if (data.Result.Items.Count > 0)
            {
                foreach (var p in data.Result.Items)
                {
                    if (p.ID == clientData.ID)
                    {
                        customNameTxt.text = clientData.Name;
                        return;
                    }
                }
            }
        }
    }

    void saveCurClientDataJson(ClientsResponseData data)
    {
        clientData = data;
        // Stamps the logged-in customer's ID onto the client before it is stored.
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData);
    }

    /// <summary>
    /// 进入方案集合
    /// </summary>
    /// <param name="type">类型</param>
    /// <param name="GetDisplayToFactory">是否选择硬装</param>
    public void ShowStore(int[] type, bool GetDisplayToFactory)
    {
        // requestData is one shared instance: every filter is reset here and the page goes back to
        // 1, and the pager callback later changes only PageIndex, so page switches keep these
        // filters.
        requestData.GetDisplayToFactory = GetDisplayToFactory;
        requestData.IsListCustomerAllSolutions = false;
        requestData.IsOlnyCustomerFavorite = false;
        requestData.IsOrderByDescending = true;
        requestData.SolutionName = "";
        requestData.LoginCustomerID = ZFTools.GetCustomerID();
        requestData.SolutionAuthorityTypes = type;
        var temp = new int[] { 3 };
        requestData.Status = temp;
        requestData.OrderBy = 8;
        requestData.PageSize = 15;
        requestData.PageIndex = 1;
        // Index 1 makes the response handler rebuild the pager for the new filter.
        Index = 1;
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);
        // The mask and tip stay visible until GetSolutionLayoutCallBack hides them when the response arrives.
        PCController.pcController.personGetHouseLayoutSolutions(requestData, "STORE", GetSolutionLayoutCallBack);
    }
    GetHouseLayoutSolutionsRequestData requestData = new GetHouseLayoutSolutionsRequestData();
    void GetSolutionLayoutCallBack(bool state, GetHouseLayoutSolutionResponseResultData data)
    {
        // Replies that arrive after the panel was destroyed or hidden are dropped, which also
        // leaves the mask and tip as they were.
        if (this == null || gameObject == null || gameObject.activeSelf == false)
        {
            return;
        }
        if (ZFTools.IsCurrentScene(ConstValue.SceneMain) == false)
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            if (tipImage != null && tipImage.gameObject != null)
            {
                if (MaskBG != null)
                {
                    MaskBG.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                    tipImage.gameObject.SetActive(false);
                }
            }

            if (data.Result == null)
            {
                recordTxt.text = MultilingualController.GetLocalizationStringByKey("没有加载到数据");
                return;
            }

            recordTxt.text = data.Result.RecordCount > 0 ? "" : MultilingualController.GetLocalizationStringByKey("没有加载到数据");
            // Divides by 15 to match PageSize; for example 31 records give 3 pages and 0 records
            // give 0 pages.
            pageCount = Mathf.CeilToInt((data.Result.RecordCount / 15f));
            // 分布页签
            if (Index == 1)
            {
                pageController.ResetPageControllerState();
                // The page callback stops this page's running thumbnail loads, shows the mask and
                // requests page n with the same filters; choosing page 1 again sets Index to 1 and
                // rebuilds the pager.
                pageController.RefreshPageState(pageCount, n =>
                {
                    requestData.PageIndex = n;
                    Index = n;
                    foreach (var p in _coroutines)
                    {
                        StopCoroutine(p);
                    }
                    _coroutines.Clear();
                    MaskBG.SetActive(true);
                    tipImage.gameObject.SetActive(true);
                    PCController.pcController.personGetHouseLayoutSolutions(requestData, "STORE", GetSolutionLayoutCallBack);
                });
            }
            else
            {
                pageController.SetPageControllerState();
            }
            // 清除列表
            for (var i = SolutionsParent.childCount - 1; i >= 0; i--)
            {
                if (SolutionsParent.transform.GetChild(i) != null && SolutionsParent.transform.GetChild(i).gameObject.activeSelf)
                {
                    DestroyImmediate(SolutionsParent.transform.GetChild(i).gameObject);
                }
            }
            // Cancels image loads still running for the cards just removed.
            StopAllCoroutines();
            // 创建预制体
            foreach (var Solution in data.Result.Solutions)
            {
                var nodes = Instantiate(SolutionPrefab, SolutionsParent).transform.GetComponent<SolutionStoreItemNode>();
                // The factory-facing name is used only while the hardware toggle is on.
                if (facHardTog.isOn)
                {
                    nodes.name.text = Solution.FactorySolutionName;
                }
                else
                {
                    nodes.name.text = Solution.SolutionName;
                }
                // Loading starts only for a non-empty URL while this panel and its parent are
                // active in the main scene, since StartCoroutine cannot run on an inactive object.
                if (!string.IsNullOrEmpty(Solution.SmallImageFullName) && this != null && gameObject != null
                    && gameObject.activeInHierarchy && gameObject.transform.parent != null && gameObject.transform.parent.gameObject != null
                    && gameObject.transform.parent.gameObject.activeInHierarchy && ZFTools.IsCurrentScene(ConstValue.SceneMain))
                {
                    _coroutines.Add(StartCoroutine(SolutionStorePanelLoadTexture(Solution.SmallImageFullName, nodes.image, nodes.LoadingObj)));
                }
                //设置样板间价格
                nodes.DePrice.text = "";
                nodes.Price.text = "";

                if (Solution.FurnitureAmount != null)
                {
                    if (Solution.FurnitureAmount.Value != 0.0)
                    {
                        nodes.DePrice.text = "¥ " + Solution.FurnitureAmount.Value.ToString();
                    }
                }
                if (Solution.CorssedFurnitureAmount != null)
                {
                    if (Solution.CorssedFurnitureAmount.Value != 0.0)
                    {
                        nodes.Price.text = "¥ " + Solution.CorssedFurnitureAmount.Value.ToString();
                    }
                }
                nodes.Price.gameObject.SetActive(true);
                // 点击按钮
                nodes.clickBtn.onClick.AddListener(() =>
                {
                    UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Open();
                    PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), Solution.SolutionGUID, GetSolutionLayoutDetialCallBack);
                    id = Solution.SolutionID;
                });
            }
        }
        else
        {
            // On a failed request the mask and tip are hidden and the server's ErrorMessage is
            // shown for 3 seconds.
            if (tipImage != null && tipImage.gameObject != null)
            {
                if (MaskBG != null)
                {
                    MaskBG.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                    tipImage.gameObject.SetActive(false);
                }
            }
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);//单例用法
        }
    }
    int id;
    /// <summary>
    /// 查看方案
    /// </summary>
    void GetSolutionLayoutDetialCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        // Outside the main scene the result is ignored, but the loading panel is still closed
        // below.
        if (ZFTools.IsCurrentScene(ConstValue.SceneMain))
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result == null)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"), 2f);//单例用法
                    return;
                }
                var IsVipApply = false;
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, id, false, IsVipApply, false);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);//单例用法
            }
        }
        ZFTools.CloseLoadingPanel ();
    }

    /// <summary>
    /// Handles of the current page's thumbnail loads, kept so a page switch can stop them.
    /// </summary>
    List<Coroutine> _coroutines = new List<Coroutine>();
    IEnumerator SolutionStorePanelLoadTexture(string url, RawImage rawImage, GameObject LoadingObj)
    {
        //加载网络图片(使用WWW加载技术)  
        WWW www = new WWW(url);
        //加载图片
        yield return www;
        // After the download, nothing is applied if the panel is gone or hidden or the layout
        // editor scene is current.
        if (this == null || gameObject == null || gameObject.activeSelf == false || ZFTools.IsCurrentScene(ConstValue.SceneLayoutEditor))
        { yield break; }

        //判断图片是否已经加载完成
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            var tex = ZFTools.SetTextureUseMipMap(www.texture);
            rawImage.texture = tex;
            
            // Scales the image to cover a 315 x 195 box while keeping its aspect ratio: 800 x 400
            // becomes 390 x 195; 400 x 300 first becomes 260 x 195, which is too narrow, so it
            // grows to 315 x about 236; 300 x 600 becomes 315 x 630.
            Vector2 kunit = new Vector2(315, 195);
            Vector2 size = kunit;
            if (tex.width > tex.height)
            {
                size = new Vector2(tex.width * kunit.y / tex.height, kunit.y);
                if (size.x < kunit.x)
                {
                    size = new Vector2(kunit.x, size.y * kunit.x / size.x);
                }
            }
            else
            {
                size = new Vector2(kunit.x, kunit.x * tex.height / tex.width);
                if (size.y < kunit.y)
                {
                    size = new Vector2(size.x * kunit.y / size.y, kunit.y);
                }
            }
            rawImage.GetComponent<RectTransform>().sizeDelta = size;
            if (LoadingObj != null)
                LoadingObj.SetActive(false); //加载成功关掉提示
        }
        // Reached after both a successful and a failed download, but skipped when the checks above
        // broke out early.
        Resources.UnloadUnusedAssets();
    }

    private int CurShowRangeType = -1;
    public override void Close()
    {
        if (tipImage != null && tipImage.gameObject != null)
        {
            if (MaskBG != null)
            {
                MaskBG.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                tipImage.gameObject.SetActive(false);
            }
        }
        base.Close();
        // Turning both toggles off restores their grey look and lets the next Open's off-on cycle
        // trigger a fresh load.
        FacTog.isOn = false;
        storeTog.isOn = false;
        base.StopAllCoroutines();
        Index = 0;
        pageCount = 0;
    }
    /// <summary>
    /// Time the tip has been visible; it is not reset when the tip hides, so leftover time carries
    /// into the next request.
    /// </summary>
    float passedTime;

    public int alertCount = 0;
    //如果超过10秒一直在加载资源，提示等级
    void FixedUpdate()
    {
        // Every time more than 10 seconds accumulate, a notice is shown: the first five are the
        // wait message and from the sixth, after about a minute, the network message.
        if (tipImage.gameObject.activeSelf)
        {
            passedTime += Time.deltaTime;
            if (passedTime > 10)
            {

                alertCount++;
                passedTime = 0;
                if (AlertGlobalTipPanel.Instance != null)
                {
                    if (alertCount >= 6)
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("当前您的网络连接质量不佳,请检测网络状况..."), 2.5f);
                    }
                    else
                    {
                        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("资源加载中,请耐心等待..."), 2.5f);
                    }
                }
            }
        }
        else
        {
            // Hiding the tip resets the count, so the next long request starts again with the wait
            // message.
            if (alertCount > 0)
            {
                alertCount = 0;
            }
        }
    }    
}
