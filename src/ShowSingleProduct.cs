/*
 * Drives a paged product catalogue screen: it builds product request objects from the search box,
 * the chosen category and the filter panel, sends them through the controller, and draws each
 * returned product into a pooled grid of summary cards. A search, category or filter change always
 * asks for page 1; the page controller that answers rebuilds its callback, and later page requests
 * go through that callback. The response sets the current page list, and setting it redraws every
 * card: title, price, new tag, 3D button, brand logo and a thumbnail downloaded in a coroutine.
 * The view also selects and caches the current customer, opens the order, scan, VIP and
 * create-product panels, and shows timed waiting tips while a request is pending.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// A view panel. Init wires the buttons once, and Open decides whether the list must be fetched
/// again. The shared fields Index, pageNum, Color, Brand and the others are read by SetRequestData
/// and the callbacks, so they must be set before a request is built.
/// </summary>
public class ShowSingleProduct : UIView
{
    public Text goodsText;
    /// <summary>
    /// A toggle in the filter's category popup group. Turning it on clears the chosen category and
    /// reloads all products.
    /// </summary>
    public Toggle closeGoodsBtn;

    /// <summary>
    /// A filter panel. Its category button and popup are reused here, and RefreshData is called on
    /// it when the product range changes.
    /// </summary>
    public SingleProductFilter filt;


    public GameObject SelfTogGame;

    public GameObject categoryGame;
    public GameObject goodsGame;

    public InputField mKeyInput;
    public Button searchBtn;

    public Button ScanBtn;
    public Button GetVIPBtn;
    public Button selectCustomBtn;
    public Button addCustomBtn;
    public Text customNameTxt;
    public Button orderBtn;
    public GameObject orderNumberObj;
    public Text orderNumberText;
    public Button CreateProductBtn;
    public Transform productSummariesParent;
    public GameObject productSummariesPrefab;
    public PageManager pageController;
    /// <summary>
    /// The page index of the latest request, copied from the request in GetProductSummariesFun.
    /// Page 1 resets the page controller and lets non-VIP users open cards; 0 means the view was
    /// closed.
    /// </summary>
    private int Index = 0;
    /// <summary>
    /// The page size sent as PageSize and used to compute the page count. It starts at 14, but Open
    /// sets it to 13 before any request it makes, and Init pre-creates 13 cards.
    /// </summary>
    private int pageNum = 14;
    /// <summary>
    /// The total number of pages from the last response: the record count divided by pageNum,
    /// rounded up.
    /// </summary>
    private int pageCount = 0;

    //无产品图片
    public GameObject showResult;



    //产品缩略图信息列表
    private List<ProductSummariesNode> summariesNode;
    /// <summary>
    /// One pooled product card. It keeps references to the child widgets of the instantiated
    /// prefab, plus the product ID and brand name that the card's button handlers read when
    /// clicked.
    /// </summary>
    public class ProductSummariesNode
    {
        public GameObject item;
        public GameObject vipMask;
        public Button _3dShow;//3D展示按钮
        public Button addShoppingCart;//添加购物车
        public GameObject newTag;
        public Text idText;
        /// <summary>
        /// The ID of the product currently shown on this card. The 3D and add-to-cart handlers read
        /// it at click time, so it must be updated whenever the card is reused.
        /// </summary>
        public int id;
        public string BrandName;
        public Text finnalPriceText;

        public Text crossPriceText;
        public RawImage contentImage;
        public RawImage LogoImage;

    }



    /// <summary>
    /// Setting this redraws the grid from the new list. Any exception during the redraw is caught
    /// and uploaded as a diagnostic, so the caller never sees it.
    /// </summary>
    private List<ProductSummariesData> ResultProducts
    {
        get { return resultProducts; }
        set
        {
            resultProducts = value;
            try
            {
                UpdataSingleItem(value);
            }
            catch (Exception e)
            {
                string msg = "ShowSingleProduct UpdataSingleItem 报错 : " + e.Message;
                PCExampleClass ppc = new PCExampleClass();
                ppc.UploadAppDiagnosisForError(msg);
            }

        }
    }

    /// <summary>
    /// The customer chosen in the customer panels. It is also written to the shared cache by
    /// saveCurClientDataJson, and read back from that cache by RefreshCurCustomer.
    /// </summary>
    private ClientsResponseData clientData { get; set; }


    /// <summary>
    /// Starts at -1 so that it differs from the controller's range until Open copies the range
    /// across.
    /// </summary>
    private int CurShowRangeType = -1;//需要展示的类型，优质、商家、自有产品



    /// <summary>
    /// The selected category ID; -1 means all categories. SetRequestData only sends it when it is
    /// greater than 0.
    /// </summary>
    private int clientMenuID = 0;
    private string clientMenuTxt;//分类名称


    /// <summary>
    /// The request built by ShowFilterData. It is set to null when the close-category toggle resets
    /// the view.
    /// </summary>
    private GetProductsRequestData RequestData;

    public GameObject showPriceGame;
    /// <summary>
    /// Copied from the controller in Open. When true, every card's price row is hidden.
    /// </summary>
    private bool dontDisplayProductPrice = false;
    /// <summary>
    /// Builds the JSON log record that is sent with each summaries request, with every timestamp
    /// set to now. The response returns it as userInfoStr, and SummariesCallBack adds the end time
    /// and sends it to the server.
    /// </summary>
    private string getSendLogStr() {
        SendLogToServerRequest SendData = new SendLogToServerRequest();
        SendData.MethodName = "GetProductSummaries";
        SendData.CallerStartTime = System.DateTime.Now;
        SendData.StartTime = System.DateTime.Now;
        SendData.CheckOne = System.DateTime.Now;
        SendData.CheckTwo = System.DateTime.Now;
        SendData.CheckThree = System.DateTime.Now;
        SendData.EndTime = System.DateTime.Now;

        string sdString = JsonConvert.SerializeObject(SendData);
        return sdString;
    }


    [HideInInspector]
    public bool ChangedLicences = false;
    [HideInInspector]
    public bool ChangedLogo = false;
    private bool DisplayLogoOnBrochure = true;//是否展示全局Logo
    private List<ProductSummariesData> resultProducts;

    /// <summary>
    /// Runs once: it pre-creates the card pool and wires every listener. Because it uses
    /// AddListener, calling it again would register duplicate handlers.
    /// </summary>
    public override void Init()
    {
        base.Init();
        CreatePool(13);
        clientMenuID = -1;


        orderNumberObj.SetActive(false);
        orderNumberText.text = "";
        goodsGame.SetActive(false);
        // Puts the toggle in the same ToggleGroup as the popup's category toggles, so choosing a
        // category turns it off and turning it on deselects them.
        closeGoodsBtn.group = filt.CatePop.GetComponentInChildren<ToggleGroup>();
        closeGoodsBtn.onValueChanged.AddListener(delegate (bool a) {
            if (closeGoodsBtn.isOn)
            {
               
                // Order matters here: the category must be reset to -1 before SetCategoryState so
                // that it takes the "all categories" branch and searches with the current keyword.
                clientMenuID = -1;
                RequestData = null;

                
                SetCategoryState();
                filt.SetBtnBlockAndText(filt.categoryBtn, MultilingualController.GetLocalizationStringByKey("产品分类"), false);
                filt.categoryBtn.onClick.Invoke();
                filt.RefreshData(CurShowRangeType, false);
            }
        });

        showResult.gameObject.SetActive(false);
        showResult.GetComponentInChildren<Text>(true).text = "";

        GetVIPBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ShowCyleLixQRPanel>().Open(MultilingualController.GetLocalizationStringByKey("会员试用"), true);
        });
        selectCustomBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
        });
        addCustomBtn.onClick.AddListener(delegate
        {
            UIManger.Instance.OpenPanel<CreateCustomPanel>().Open(SelecCallBack, true);
        });
        orderBtn.onClick.AddListener(delegate
        {
            // An order can only be opened after a customer has been chosen in the product detail;
            // otherwise a tip is shown for 2.5 seconds.
            if (string.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr()))
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("请在产品详情中选择客户在打开"), 2.5f);

            }
            else
            {
                 
                QuotationOrderPanel.Instance.Open();
            }

        });
        CreateProductBtn.onClick.AddListener(delegate
        {
            UIManger.Instance.OpenPanel<CreateProductPanel>().Open();
        });
        EventTriggerListener.Get(mKeyInput.gameObject).onSelect = OnSelectKey;
        // When editing ends, an empty text restores the placeholder and still searches, which
        // lists products with no keyword. The search button below ignores empty text instead.
        mKeyInput.onEndEdit.AddListener(delegate (string n)
        {
            if (string.IsNullOrEmpty(n))
            {
                mKeyInput.placeholder.GetComponent<Text>().text = MultilingualController.GetLocalizationStringByKey("请输入搜索的商品名称或ID");
            }
            GetProductSummariesFun(SetRequestData(n, 1));
        });
        searchBtn.onClick.AddListener(delegate
        {
            if (string.IsNullOrEmpty(mKeyInput.text))
            {
                return;
            }
            GetProductSummariesFun(SetRequestData(mKeyInput.text, 1));
        });
        ScanBtn.onClick.AddListener(delegate
        {
            SelectPicturePanel.Instance.OpenDiaogBack(ScanImgCallback);
        });
    }


    /// <summary>
    /// js回调方法
    /// </summary>
    /// <param name="JsFileInfoStr"></param>
    public void FileDialogResult(string JsFileInfoStr)
    {
        if (this != null && gameObject != null && gameObject.activeSelf)
        {
            JSFileInfo data = JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
            StartCoroutine(LoadLocalImageData(data));
        }
    }
    /// <summary>
    /// Downloads the picked file from its path with UnityWebRequestTexture. On success it passes
    /// the texture to ScanImgCallback with a new GUID name that keeps the original file extension,
    /// for example "….png". On failure it only logs the error.
    /// </summary>
    private IEnumerator LoadLocalImageData(JSFileInfo jsFileInfo)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !this.enabled)
        {
            yield return null;
        }

        var request = UnityEngine.Networking.UnityWebRequestTexture.GetTexture(jsFileInfo.Path);
        yield return request.SendWebRequest();
        if (request.result == UnityEngine.Networking.UnityWebRequest.Result.Success)
        {
            var texture = UnityEngine.Networking.DownloadHandlerTexture.GetContent(request);
            ScanImgCallback(texture, System.Guid.NewGuid().ToString() + System.IO.Path.GetExtension(jsFileInfo.FileName), true);
        }
        else
            Debug.Log(request.error);
    }
    /// <summary>
    /// The flag marks a successful pick; only then is the scan-image panel opened with the texture.
    /// </summary>
    private void ScanImgCallback(Texture2D texture, string path, bool flag)
    {
        if (flag)
        {
            UIManger.Instance.OpenPanel<SingleProductScanImagePanel>().Open(path, texture, false);
        }
    }
    /// <summary>
    /// Used by both the select-customer and create-customer panels. It passes the customer to the
    /// detail panel, shows the name, and caches the customer so that the order button and
    /// RefreshCurCustomer can find it.
    /// </summary>
    private void SelecCallBack(ClientsResponseData data)
    {
        UIManger.Instance.OpenPanel<SingleDetailItem>().SelecCallBack(data);
        customNameTxt.text = data.Name;
        saveCurClientDataJson(data);
    }

    /// <summary>
    /// 选择当前的客户资料，缓存
    /// </summary>
    private void saveCurClientDataJson(ClientsResponseData data)
    {
        clientData = data;
        // The cached customer is stamped with the logged-in account's customer ID before it is
        // stored.
        clientData.CustomerID = ZFTools.GetCustomerID();
        ZFTools.SetCurSelectClientDataJsonStr(clientData);
    }
    private void OnSelectKey(GameObject go)
    {
        mKeyInput.placeholder.GetComponent<Text>().text = "";
    }

    /// <summary>
    /// Shows the loading mask and tip, then requests page 1. With a category selected it shows the
    /// category name and searches with no keyword; with no category (ID below 0) it searches with
    /// the current search text.
    /// </summary>
    private void SetCategoryState()
    {
        bool AllSelect = clientMenuID < 0 ? true : false;
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);
        if (!AllSelect)
        {
            string txt = clientMenuTxt;
            goodsText.text = txt;

            // The label's text has just changed, so the parent layout is rebuilt at once to fit
            // the new width.
            LayoutRebuilder.ForceRebuildLayoutImmediate(goodsText.transform.parent.GetComponent<RectTransform>());
            GetProductSummariesFun(SetRequestData(null, 1));
        }
        else
        {
            string keyWord = "";
            if (!string.IsNullOrEmpty(mKeyInput.text))
            {
                keyWord = mKeyInput.text;
            }
            GetProductSummariesFun(SetRequestData(keyWord, 1));
        }

    }
    /// <summary>
    /// Redraws the grid, but only while the view is active. Card i shows itemData[i]. It first
    /// stops every running thumbnail coroutine and clears the old images so that no late download
    /// lands on a reused card.
    /// </summary>
    private void UpdataSingleItem(List<ProductSummariesData> itemData)
    {
        if (gameObject.activeSelf)
        {
            this.StopAllCoroutines();
            ResetContentImage();
            // CreatePool hides every card and grows the pool to itemData.Count. It returns false
            // only when the prefab is missing, and then nothing is drawn.
            if (CreatePool(itemData.Count))
            {
                bool state = ZFTools.IsVip;
                for (int i = 0; i < itemData.Count; i++)
                {
                    if (summariesNode.Count > i)
                    {
                        summariesNode[i].vipMask.SetActive(false);
                        summariesNode[i].item.SetActive(true);
                        //未开通会员，出遮罩
                        if (this.Index != 1 && !state)
                        {
                            summariesNode[i].vipMask.SetActive(true);
                            EventTriggerListener.Get(summariesNode[i].item).onClick = (go) =>
                            {
                                VipRequestPanel.Instance.Open();
                            };
                        }
                        else
                        {
                            EventTriggerListener.Get(summariesNode[i].item).onClick = ClickItemData;
                        }

                        summariesNode[i].id = itemData[i].ID;
                        summariesNode[i].BrandName = itemData[i].BrandName;
                        // When the title is missing, empty or a single space, the card shows the
                        // product ID instead of the title.
                        if (string.IsNullOrEmpty(itemData[i].Title) || itemData[i].Title == " ")
                        {
                            summariesNode[i].idText.text = itemData[i].ID.ToString();
                        }
                        else
                        {
                            summariesNode[i].idText.text = itemData[i].Title.Trim();
                        }


                        // F0 rounds to whole yuan, for example 1299.6 shows as "￥1300". A price of
                        // exactly 0 hides the whole price row.
                        summariesNode[i].finnalPriceText.text = $"￥{(itemData[i].DefaultFinallyPrice):F0}";
                        if (dontDisplayProductPrice || itemData[i].DefaultFinallyPrice == 0)
                            summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(false);
                        else
                            summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(true);

                        summariesNode[i]._3dShow.gameObject.SetActive(itemData[i].CanUseIn3D);

                        DateTime t;
                        // A product whose publish date is within 30 days of now shows the new tag.
                        // If the date does not parse, the tag is left as it was.
                        if (DateTime.TryParse(itemData[i].PublishDate, out t)) //预发布时间存在时
                        {
                            TimeSpan date = DateTime.Now - t;
                            if (date.TotalDays <= 30) summariesNode[i].newTag.SetActive(true);
                            else summariesNode[i].newTag.SetActive(false);
                        }

                        #region Logo赋值


                        //Logo
                        var logoTransform = summariesNode[i].LogoImage.transform;
                        var isCurCustomerCreate = itemData[i].CustomerID == ZFTools.GetCustomerID();//是否是当前客户的产品
                        // A logo is drawn only when logos are enabled and the product either has a
                        // company ID or was created by the current account. Own products use the
                        // "-999" key and other products use the company ID. The logo is hidden if
                        // no file exists at the resolved path.
                        if (DisplayLogoOnBrochure && (itemData[i].ProductCompanyID != 0 || isCurCustomerCreate))
                        {
                            string LogoGuid = "-999";//这个是当前客户的产品 渲染当前产品

                            if (!isCurCustomerCreate)
                            {
                                LogoGuid = itemData[i].ProductCompanyID.ToString();
                            }
                            string path = ZFTools.GetLogoPath(LogoGuid);

                            if (!string.IsNullOrEmpty(path) && ZFTools.isExit(path))
                            {
                                logoTransform.gameObject.SetActive(true);
                                Texture logoTexture = ZFTools.ReadTexture(path);

                                SetLogo(logoTexture, logoTransform);

                            }
                            else
                            {
                                logoTransform.gameObject.SetActive(false);
                            }

                        }
                        else
                        {
                            logoTransform.gameObject.SetActive(false);
                        }



                        #endregion

                        // The thumbnail download only starts while this view and its parent are
                        // active. Its coroutine is kept in _coroutines so that a page change can
                        // stop it.
                        if (!string.IsNullOrEmpty(itemData[i].MiddleImageURL) && this != null && gameObject != null && gameObject.activeSelf && gameObject.transform.parent != null && gameObject.transform.parent.gameObject.activeSelf)
                        {
                            _coroutines.Add(StartCoroutine(LoadTexture(itemData[i].MiddleImageURL, summariesNode[i].contentImage)));
                        }

                    }
                }
            }
        }
    }

    /// <summary>
    /// Thumbnail coroutines started by UpdataSingleItem. The page-change callback stops them all
    /// and empties the list before requesting a new page.
    /// </summary>
    private List<Coroutine> _coroutines = new List<Coroutine>();
    /// <summary>
    /// Fits the logo into a box. A square logo is 42×42. Otherwise the long side is 80, or 42 when
    /// the short/long ratio is above 0.8, and the short side keeps the aspect ratio. For example,
    /// 200×100 has ratio 0.5 and becomes 80×40; 100×90 has ratio 0.9 and becomes 42×37.8.
    /// </summary>
    private void SetLogo(Texture texture, Transform logoTransform)
    {
        if (texture != null)
        {
            texture.filterMode = FilterMode.Trilinear;
            logoTransform.GetComponent<RawImage>().texture = texture;
            texture.filterMode = FilterMode.Trilinear;
            int twidth = texture.width;
            int theight = texture.height;
            float targetWidth = 80;
            if (twidth == theight)
            {
                targetWidth = 42;
                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth);
            }
            else if (twidth > theight)
            {
                if ((float)theight / twidth > 0.8f) targetWidth = 42;
                float scale = targetWidth / (float)twidth;
                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth / (float)twidth * (float)theight);
            }
            else
            {
                if ((float)twidth / theight > 0.8f) targetWidth = 42;
                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth / (float)theight * (float)twidth, targetWidth);
            }
        }
        if (texture != null)
        {
            texture.filterMode = FilterMode.Trilinear;
            logoTransform.GetComponent<RawImage>().texture = texture;
            texture.filterMode = FilterMode.Trilinear;
            int twidth = texture.width;
            int theight = texture.height;
            float targetWidth = 80;
            if (twidth == theight)
            {
                targetWidth = 42;
                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth);
            }
            else if (twidth > theight)
            {
                if ((float)theight / twidth > 0.8f) targetWidth = 42;
                float scale = targetWidth / (float)twidth;
                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth / (float)twidth * (float)theight);
            }
            else
            {
                if ((float)twidth / theight > 0.8f) targetWidth = 42;
                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth / (float)theight * (float)twidth, targetWidth);
            }
        }
    }

    /// <summary>
    /// Clears the thumbnail on every pooled card, including hidden ones, so that a reused card
    /// never shows the previous product's image.
    /// </summary>
    private void ResetContentImage()
    {
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].contentImage.texture = null;
        }
    }
    /// <summary>
    /// The card's GameObject name is its pool index, set in CreatePool, and that index is used to
    /// look up the product in the current result list. So card i must always show
    /// ResultProducts[i].
    /// </summary>
    private void ClickItemData(GameObject go)
    {

        int ids = 0;
        if (int.TryParse(go.name, out ids))
        {
            string productListData = ResultProducts[ids].ID.ToString();
            SingleDetailItem ss = UIManger.Instance.OpenPanel<SingleDetailItem>();
            ss.InitItemData(productListData);

            ss.Open();
        }
    }
    /// <summary>
    /// Downloads an image with WWW and decodes it into a texture. It then makes a mipmapped copy
    /// through ZFTools and sets the image size inside a 224×217 box.
    /// </summary>
    IEnumerator LoadTexture(string url, RawImage rawImage)
    {

        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !enabled)
        {
            yield return null;
        }

        WWW www = new WWW(url);

        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {

            Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            texture.LoadImage(www.bytes);
            texture.Apply();


            Texture2D t = ZFTools.SetTextureUseMipMap(texture);


            t.filterMode = FilterMode.Trilinear;



            Vector2 size = new Vector2(224, 217);

            // A wider image gets width 224 and height 217/width×height; for example, 400×300 gives
            // 224×162. A taller or square image gets height 217 and width 224/height×width; for
            // example, 300×400 gives 168×217, and a square image gives 224×217.
            switch (t.width > t.height)
            {
                case true: size = new Vector2(224, (int)(217f / t.width * t.height)); break;
                case false: size = new Vector2((int)(224f / t.height * t.width), 217); break;
            }

            rawImage.texture = t;



            rawImage.rectTransform.sizeDelta = size;
        }



        // Called after each download, whether it succeeded or not.
        Resources.UnloadUnusedAssets();
    }

    #region 单品 回调
    /// <summary>
    /// Called when a category is chosen. It stores the ID and name, then shows the category and
    /// reloads page 1.
    /// </summary>
    public void InitCategoryIDS(int Ids, string text)
    {
        clientMenuID = Ids;
        clientMenuTxt = text;
        SetCategoryState();
    }

    /// <summary>
    /// Refreshes the buttons on every open, but fetches the list again only when a controller
    /// setting differs from the copy kept here, when no list has been loaded yet, or when a Changed
    /// flag is set.
    /// </summary>
    public override void Open()
    {
        base.Open();
        // The order button is usable only while the order-number object is shown; otherwise it is
        // faded to 30% opacity.
        orderBtn.interactable = orderNumberObj.activeSelf;
        orderBtn.GetComponent<CanvasGroup>().alpha = orderBtn.interactable ? 1 : 0.3f;
        CreateProductBtn.transform.parent.gameObject.SetActive(true); 
        pageNum = 13;
        if (DisplayLogoOnBrochure != PCController.DisplayLogoOnBrochure  ||
            dontDisplayProductPrice != PCController.dontDisplayProductPrice ||
            PCController.CurrentRangeType != CurShowRangeType ||
            ResultProducts == null || ChangedLogo || ChangedLicences)
        {
            ChangedLogo = false;
            var pan = UIManger.Instance.OpenPanel<SingleProductFilter>();
            DisplayLogoOnBrochure = PCController.DisplayLogoOnBrochure;
            dontDisplayProductPrice = PCController.dontDisplayProductPrice;
            pan.RefreshData(PCController.CurrentRangeType, ChangedLicences);
            ChangedLicences = false;
            CurShowRangeType = PCController.CurrentRangeType;
            GetProductSummariesFun(SetRequestData(null, 1));
        }
        // Customer selection controls are hidden for the YeZhu identity and shown for every other
        // identity.
        bool customerActive = ZFTools.PersonIdentity == CustomerIdentity.YeZhu ? false : true;
        selectCustomBtn.gameObject.SetActive(customerActive);
        addCustomBtn.gameObject.SetActive(customerActive);
        customNameTxt.gameObject.SetActive(customerActive);
        GetVIPBtn.gameObject.SetActive(!ZFTools.IsVip);
        UIManger.Instance.OpenPanel<SingleProductFilter>().Open();
    }
    /// <summary>
    /// Reloads page 1 with the current search text, with the category and filter fields unchanged.
    /// </summary>
    public void DeleteCusRefresh()
    {
        string keyWord = "";
        if (!string.IsNullOrEmpty(mKeyInput.text))
        {
            keyWord = mKeyInput.text;
        }
        GetProductSummariesFun(SetRequestData(keyWord, 1));
    }
    /// <summary>
    /// 更新批价后 刷新当前客户数据
    /// </summary>
    public void RefreshCurCustomer()
    {
        clientData = ZFTools.GetCurSelectClientDataJsonStr();
        if (clientData != null && !string.IsNullOrEmpty(clientData.Name))
        {
            PCController.pcController.personalGetCustomerClients(ZFTools.GetCustomerID(), "SingleProduct", clientData.Name, SearchCallBack, 8, 1, "");
        }

    }
    /// <summary>
    /// The this == null test catches a destroyed Unity object when the reply arrives. Only the
    /// first item whose ID matches the cached customer is reselected.
    /// </summary>
    private void SearchCallBack(bool state, GetCustomerClientsData data)
    {
        if (this == null)
        {
            return;
        }
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(0))
        {
            if (data.Result.Items.Count > 0)
            {
                foreach (var item in data.Result.Items)
                {
                    if (item.ID == clientData.ID)
                    {
                        customNameTxt.text = clientData.Name;
                        SelecCallBack(item);
                        break;
                    }
                }
            }
        }

    }
    #region 网络请求
    /// <summary>
    /// Every list request goes through here. The page index is saved before sending because
    /// SummariesCallBack decides how to update the page controller from it. The visible tip image
    /// also starts the waiting timer in FixedUpdate.
    /// </summary>
    public void GetProductSummariesFun(GetProductsRequestData data)
    {
        Index = data.PageIndex;
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);

        PCController.pcController.personGetProductSummaries(data, SummariesCallBack, getSendLogStr());
    }
    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {


    }
    /// <summary>
    /// Handles a summaries reply: it sends the timing log if enabled, hides the loading animation,
    /// then on success updates paging, shows the empty-result tip and sets the product list. Any
    /// exception is uploaded along with the request's log string.
    /// </summary>
    private void SummariesCallBack(bool state, ProductSummariesReponseData data)
    {
        if (this == null)
        {
            return;
        }
        if (UnityToService.unityToService != null && UnityToService.callAPISendLog)
        {
            SendLogToServerRequest SendData;
            if (!string.IsNullOrEmpty(data.userInfoStr))
            {
                // The request's log record returns in userInfoStr, so its start times are kept and
                // only the end marker and end time are added.
                SendData = JsonConvert.DeserializeObject<SendLogToServerRequest>(data.userInfoStr);
                SendData.Parameters = "SummariesCallBack end";
            }
            else //这个情况应该不会存在
            {
                SendData = JsonConvert.DeserializeObject<SendLogToServerRequest>(getSendLogStr());
                SendData.Parameters = "string.IsNullOrEmpty(data.userInfoStr)";
            }
            SendData.CallerEndTime = System.DateTime.Now;
            UnityToService.unityToService.SendLogToServer(SendData,
                           SendLogToServerSuccessCallback, SendLogToServerFailCallback, "");
        }
        try
        {

            // The reply is used only while scene 0 is the current scene.
            if (ZFTools.IsCurrentScene(0))
            {
                // The loading animation is closed before the failure check, so a failed request
                // also removes it before the error tip is shown.
                if (tipImage != null && tipImage.gameObject != null && MaskBG != null)
                {
                    var appearance = MaskBG.GetComponent<UiappearAnmiEvent>();//展示加载动画
                    appearance.CloseWithAnmi();
                    tipImage.gameObject.SetActive(false);
                }
                if (!state || !data.IsOperationSuccess)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
                    return;
                }
                if (this != null && gameObject != null && gameObject.activeSelf)
                {
                    // For example, 40 records with a page size of 13 gives 40/13 ≈ 3.08, which
                    // rounds up to 4 pages; 0 records gives 0 pages and shows the empty tip.
                    pageCount = Mathf.CeilToInt((float)data.Result.RecordCount / (float)pageNum);
                    //加载图片
                    switch (Index)
                    {
                        // A first-page reply resets the page controller and gives it a callback
                        // that loads page n. Replies for other pages only update the controller's
                        // state.
                        case 1:
                            pageController.ResetPageControllerState();
                            pageController.RefreshPageState(pageCount, (n) =>
                            {
                                foreach (var item in _coroutines)
                                {
                                    StopCoroutine(item);
                                }
                                _coroutines.Clear();
                                string keyWord = "";
                                if (!string.IsNullOrEmpty(mKeyInput.text))
                                {
                                    keyWord = mKeyInput.text;
                                }
                                GetProductSummariesFun(SetRequestData(keyWord, n));
                            });
                            break;

                        default:
                            pageController.SetPageControllerState();
                            break;
                    }
                    showResult.gameObject.SetActive(pageCount == 0);
                    if (pageCount == 0)
                        showResult.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
                    // This is read before ResultProducts is replaced below, so the "account has no
                    // products" text appears only when no list had been loaded before; otherwise
                    // the "category is empty" text is used.
                    showResult.GetComponentInChildren<Text>(true).text
                        = pageCount == 0 ? TipsMessage : "";
                    ResultProducts = data.Result.Products;
                }
            }

        }
        catch (Exception e)
        {
            string msg = "单品界面SummariesCallBack报错 : " + e.Message;
            if (data != null)
            {
                msg = msg + " userinfo : " + data.userInfoStr;
            }
            PCExampleClass ppc = new PCExampleClass();
            ppc.UploadAppDiagnosisForError(msg);
        }
    }

    /// <summary>
    /// Picks the empty-result message according to whether a product list has been stored yet.
    /// </summary>
    private string TipsMessage
    {
        get
        {
            string TM = "";
            if (ResultProducts == null)
            {
                TM = MultilingualController.GetLocalizationStringByKey("此账户无产品");
            }
            else
            {
                TM = MultilingualController.GetLocalizationStringByKey("当前类别没有产品");
            }

            return TM;
        }
    }

    #endregion

    /// <summary>
    /// 创建数据 或者 直接从列表里展示出来
    /// </summary>
    /// <param name="count"></param>
    /// <returns></returns>
    private bool CreatePool(int count)
    {
        if (productSummariesPrefab == null)
        {
            return false;
        }
        if (summariesNode == null)
        {
            summariesNode = new List<ProductSummariesNode>();
        }
        for (int i = summariesNode.Count; i < count; i++)
        {
            var go = GameObject.Instantiate(productSummariesPrefab);
            go.name = i.ToString();
            // The card is parented with worldPositionStays, so its rotation and scale are reset
            // right afterwards to match the grid.
            go.transform.SetParent(productSummariesParent, true);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            ProductSummariesNode node = new ProductSummariesNode();
            node.item = go;
            node.vipMask = go.transform.Find("Vipmask").gameObject;
            node.idText = go.transform.Find("idText").GetComponent<Text>();
            node.finnalPriceText = go.transform.Find("Bottom/finnalPriceText").GetComponent<Text>();
            node.crossPriceText = go.transform.Find("Bottom/crossPriceText").GetComponent<Text>();
            node.contentImage = go.transform.Find("MaskImage/contentImage").GetComponent<RawImage>();
            node._3dShow = go.transform.Find("3D").gameObject.GetComponent<Button>();
            node.addShoppingCart = go.transform.Find("Add").gameObject.GetComponent<Button>();
            node.newTag = go.transform.Find("new").gameObject;

            //点击 3D展示按钮
            node._3dShow.onClick.AddListener(() =>
            {
                UIManger.Instance.OpenPanel<ProductShow3DPanel>().OpenShow3D(node.idText.text, node.BrandName, node.id);
            });

            //点击 添加购物车按钮
            node.addShoppingCart.onClick.AddListener(() =>
            {
                showAddShoppingCartView(node.id);
            });
            node.LogoImage = go.transform.Find("brand").GetComponent<RawImage>();
            summariesNode.Add(node);
        }
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].item.SetActive(false);
        }
        return true;
    }
    #region 添加购物车
    /// <summary>
    /// Shows a loading panel and asks for the details of this single product; ProductDetailCallBack
    /// closes the panel.
    /// </summary>
    private void showAddShoppingCartView(int proID)
    {
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在获取产品价格"));
        List<string> ids = new List<string>();
        ids.Add(proID.ToString());
        PCController.pcController.GetProductDetailController(ids, ProductDetailCallBack);
    }

    /// <summary>
    /// 产品详情回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    private void ProductDetailCallBack(bool isSuceess, GetProductDetailsResponseData data)
    {
        // The loading panel is closed on success and on both failure tips.
        if (isSuceess && data.IsOperationSuccess)
        {
            if (data.Result.Products.Count > 0)
            {
                ZFTools.CloseLoadingPanel();
                UIManger.Instance.OpenPanel<SingleDetailItem>().DetailsCallBack(isSuceess, data);
                UIManger.Instance.OpenPanel<SingleDetailItem>().ShowPricePanel(false);
            }
            else
            {
                ZFTools.CloseLoadingPanel();
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("产品信息获取失败"), 3);
            }
        }
        else
        {
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3);
        }

        if (isSuceess)
        {
            int ss = data.Result.Products.Count;
        }


    }
    #endregion

    /// <summary>
    /// Starts loading the sprite only while this view is active.
    /// </summary>
    public void LoadTitleImageSprite(string url, Image image)
    {
        if (this != null && gameObject != null && gameObject.activeSelf)
        {
            StartCoroutine(LoadSprite(url, image));
        }
    }


    /// <summary>
    /// An empty URL clears the image's sprite and ends. Otherwise the downloaded texture is wrapped
    /// whole in a sprite with a centred pivot.
    /// </summary>
    public IEnumerator LoadSprite(string url, Image image)
    {
        if (this == null || this.gameObject == null || !this.gameObject.activeSelf || !enabled)
        {
            yield return null;
        }
        if (string.IsNullOrEmpty(url))
        {
            image.sprite = null;
            yield return 0;
            yield break;
        }

        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;

            //生成Sprite
            Sprite mySprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
            //把生成的sprite赋值给目标Image的Sprite
            image.sprite = mySprite;
        }
    }
    #endregion


    /// <summary>
    /// Stops every coroutine on this behaviour when it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        this.StopAllCoroutines();
    }


    #region 筛选数据 
    /// <summary>
    /// Filter values from the filter panel. SetRequestData reads them on every request, so they
    /// stay in effect for later searches and page changes until the filter is applied again.
    /// </summary>
    private string Color;
    private string Brand;
    private string Material;
    private string Series;
    private int BrandID;
    private int SeriesID;
    private bool IsOnlyCustomerCreate = false;
    private bool IsShowIn3D = false;
    /// <summary>
    /// Stores the filter panel's choices and requests page 1 with the current search text. Index is
    /// set to 1 here as well as in GetProductSummariesFun.
    /// </summary>
    public void ShowFilterData(string color, string material, string brand, int brandID, string series, int seriesID, bool isOnlyCustomerCreate, bool isShowIn3D)
    {
        Index = 1;
        Color = color;
        Brand = brand;
        BrandID = brandID;
        SeriesID = seriesID;
        Material = material;
        Series = series;
        IsOnlyCustomerCreate = isOnlyCustomerCreate;
        IsShowIn3D = isShowIn3D;
        string keyWord = "";
        if (!string.IsNullOrEmpty(mKeyInput.text))
        {
            keyWord = mKeyInput.text;
        }
        RequestData = SetRequestData(keyWord, 1);
        GetProductSummariesFun(RequestData);
    }
    /// <summary>
    /// Builds a request from the current filters, category and page size. A nonzero brand or series
    /// ID replaces the name: the name is set to null so that only the ID is sent. The category is
    /// sent only when it is greater than 0.
    /// </summary>
    private GetProductsRequestData SetRequestData(string key, int pageIndex)
    {
        GetProductsRequestData ss = new GetProductsRequestData();
        ss.CustomerID = ZFTools.GetCustomerID();
        ss.IsProductPortal = true;
        ss.OrderByType = 2;
        ss.PurposeType = 1;
        ss.SearchKey = key;
        ss.ColorName = Color;
        ss.Meterial = Material;
        ss.SeriesName = Series;
        ss.BrandName = Brand;
        if (BrandID != 0)
        {
            ss.BrandID = BrandID;
            ss.BrandName = null;
        }
        if (SeriesID != 0)
        {
            ss.SeriesID = SeriesID;
            ss.SeriesName = null;
        }
        ss.PageIndex = pageIndex;
        ss.PageSize = pageNum;
        ss.isShowIn3D = false;
        ss.IsOnlyPendingProductModelTest = false;//增加参数是否只显示预发布产品
        if (clientMenuID > 0)
        {
            ss.ClientMenuID = clientMenuID;
        }
        ss.IsDescending = true;
        ss.IsOnlyCustomerCreate = IsOnlyCustomerCreate;
        ss.isShowIn3D = IsShowIn3D;
        return ss;
    }
    #endregion


    #region 生命周期
    /// <summary>
    /// Stops every coroutine and resets the page state, so that the next request starts from a
    /// clean paging state.
    /// </summary>
    public override void Close()
    {
        base.Close();
        this.StopAllCoroutines();
        Index = 0;
        pageCount = 0;
    }
    #endregion
    #region 数据提示逻辑
    /// <summary>
    /// The number of ten-second waits reached while the tip is visible; it is reset when the tip
    /// hides.
    /// </summary>
    public int alertCount = 0;

    /// <summary>
    /// While the loading tip is visible, a waiting message appears every 10 seconds. From the sixth
    /// message on, at about 60 seconds, a poor-network warning is shown instead. Inside
    /// FixedUpdate, Time.deltaTime is the fixed step.
    /// </summary>
    private void FixedUpdate()
    {
        if (tipImage.gameObject.activeSelf)
        {
            passedTime += Time.deltaTime;
            if (passedTime > 10)
            {
                alertCount += 1;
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
            if (alertCount > 0)
            {
                alertCount = 0;
            }
        }
    }
    #endregion
    #region Loading动画
    /// <summary>
    /// The loading mask and tip image. They are shown before each request, hidden in
    /// SummariesCallBack, and the tip's visibility drives FixedUpdate.
    /// </summary>
    public GameObject MaskBG;
    public Image tipImage;
    private float passedTime = 0;
    #endregion
}
