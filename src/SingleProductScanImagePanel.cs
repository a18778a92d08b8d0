/*
 * Shows the results of a search by image. Open scales and previews the chosen picture, uploads the
 * file, and on success asks for page 1 of products that match the uploaded server path.
 * Productcallback hides the loading mask, builds the pager on page 1 only, and hands the products
 * to ResultProducts, whose setter fills a pool of reusable item cards through UpdataSingleItem.
 * Each pager click stops the pending image downloads and requests page n through the same
 * callback, and Index records the page being loaded. The page size 14 is shared by the requests,
 * the pool built in Init and the page-count division, so they must change together.
 */
using Ionic.Zip;
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;


public class SingleProductScanImagePanel : UIView
{

    public UnityEngine.UI.Button CancelBtn;
    public RawImage scanSelectImage;
    public Button HandleBtn;
    public SingleProductScanHandlePanel Handlepanel;
    /// <summary>
    /// Copy of the scaled scan that HandleBtn hands to Handlepanel; it is only refreshed when the
    /// picture was not cut, so a cut picture keeps the previous copy.
    /// </summary>
    private Texture2D OriginTexture;
    public GameObject MaskBG;
    public Image tipImage;

    /// <summary>
    /// Server path from the upload response; every page request reuses it as SearchImagePath.
    /// </summary>
    private string scanPath = "";

    public PageManager pageController;

    /// <summary>
    /// Page being loaded: 1 makes Productcallback rebuild the pager and show every card unlocked,
    /// while any other page only refreshes the pager state and may lock cards behind the VIP mask;
    /// Close sets it to 0.
    /// </summary>
    private int Index = 0;


    private int pageCount = 0;

    public GameObject showResult;

    /// <summary>
    /// Both display flags are copied from PCController on each Open that has a URL, and
    /// UpdataSingleItem reads them.
    /// </summary>
    private bool  dontDisplayProductPrice = false;

    private bool DisplayLogoOnBrochure = true;



    /// <summary>
    /// True when the picture is a cut region: OriginTexture is then left as it is and, after a
    /// successful upload, the saved ScanImg.png is deleted.
    /// </summary>
    private bool isCut =false;


    /// <summary>
    /// Holds the references for one pooled result card, which CreatePool fills from named children
    /// of the prefab; id and BrandName are rewritten for each page, so the card's button listeners
    /// act on the product shown now.
    /// </summary>
    public class ProductSummariesNode
    {
        public GameObject item;
        public GameObject vipMask;
        public Button _3dShow;
        public Button addShoppingCart;
        public GameObject newTag;
        public Text idText;
        public int id;
        public string BrandName;
        public Text finnalPriceText, crossPriceText;
        public RawImage contentImage;
        public RawImage LogoImage;
    }

    private string URL = "";

    private List<Coroutine> _coroutines = new List<Coroutine>();

    /// <summary>
    /// maxVec bounds the on-screen preview rectangle; texturemaxVec is the size the texture is
    /// rescaled to before it is copied into OriginTexture.
    /// </summary>
    private Vector2 maxVec = new Vector2(150, 150);
    private Vector2 texturemaxVec = new Vector2(510, 420);

    public override void Init()
    {
        base.Init();
        // Pre-builds the 14 cards that one page can show; CreatePool only grows the pool after
        // this.
        CreatePool(14);
        CancelBtn.onClick.AddListener(delegate ()
        {
            Close();
        });
        HandleBtn.onClick.AddListener(delegate ()
        {
            Handlepanel.Open(OriginTexture);
        });
    }

    /// <summary>
    /// An empty url keeps the last URL, which Close resets to "", so opening without a URL after a
    /// Close reaches the missing-file branch and closes again.
    /// </summary>
    public void Open(string url, Texture2D texture,bool iscut =false)
    {

        isCut = iscut;

        if (!string.IsNullOrEmpty(url))
        {
                URL = url;
            if (!gameObject.activeSelf)
            {
                    pageController.gameObject.SetActive(false);
                    gameObject.SetActive(true);
            }
            DisplayLogoOnBrochure = PCController.DisplayLogoOnBrochure;
            dontDisplayProductPrice = PCController.dontDisplayProductPrice;

            // Fits the longer side of the texture to the preview box and rescales the texture to
            // the same aspect; e.g. a 1020x510 image gives a 150x75 preview and a 510x255 texture,
            // and a 400x840 image gives about 71x150 and 200x420.
            var vec = scanSelectImage.GetComponent<RectTransform>();

            if (texture != null)
            {

                // The preview keeps the texture as passed in; the rescaled texture only feeds
                // OriginTexture.
                scanSelectImage.texture = texture;

                if (texture.width > texture.height)
                {
                    vec.sizeDelta = new Vector2(maxVec.x, texture.height * (maxVec.x / texture.width));
                    texture = ZFTools.ScaleTexture(texture, (int)texturemaxVec.x,
                       (int)(texture.height* texturemaxVec.x / texture.width), true);
                }
                else
                {
                    vec.sizeDelta = new Vector2(texture.width * (maxVec.y / texture.height), maxVec.y);
                    texture = ZFTools.ScaleTexture(texture, (int)(texture.width * texturemaxVec.y / texture.height), 
                        (int)texturemaxVec.y,true);
                }

                if (!isCut)
                {
                    // Copies the pixels into a new texture so OriginTexture has its own pixel
                    // data.
                    OriginTexture = new Texture2D(texture.width, texture.height, texture.format, texture.mipmapCount > 1);
                    OriginTexture.SetPixels(texture.GetPixels());
                    OriginTexture.Apply();
                }
            }
        }

        string pngfileTitle = Path.GetFileName(URL);

        // The upload needs an existing file with a non-empty name; HandleBtn stays disabled until
        // the upload returns results.
        if (File.Exists(URL) && !string.IsNullOrEmpty(pngfileTitle))
        {
            HandleBtn.interactable = false;
            PCController.pcController.personUploadFiles(URL, pngfileTitle, personUploadFilesCallback);
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片文件不存在，请重新选择图片"), 1f);
            Close();
        }
    }
   
    /// <summary>
    /// Handles the upload response. A success with at least one result starts the page-1 product
    /// search. Any other outcome opens a retry dialog: confirm repeats the upload with the same URL
    /// and this callback, and cancel closes the panel. HandleBtn is enabled again only on the
    /// success path.
    /// </summary>
    private void personUploadFilesCallback(bool n, UploadFilesReponseData tempData)
    {

        if (n && tempData.IsOperationSuccess)
        {
            if (tempData.Result.Count > 0)
            {
                HandleBtn.interactable = true;
                if (isCut) { 
                ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "ScanImg.png");
                }

                // PageSize must stay 14 to match the pool and the page-count division in
                // Productcallback.
                GetProductsByImageRequestData getProducts = new GetProductsByImageRequestData();
                scanPath = tempData.Result[0].ServerPathInfo;
                getProducts.SearchImagePath = scanPath;
                getProducts.CustomerID = ZFTools.GetCustomerID();
                getProducts.IsProductPortal = false;
                getProducts.PurposeType = 0;
                getProducts.PageIndex = 1;
                getProducts.PageSize = 14;
                getProducts.OrderByType = 2;
                getProducts.isShowIn3D = false;
                getProducts.IsOnlyPendingProductModelTest = false;
                getProducts.IsDescending = false;
                // Index 1 tells Productcallback to rebuild the pager; the mask and tip stay up
                // until the response arrives.
                Index = 1;
                MaskBG.SetActive(true);
                tipImage.gameObject.SetActive(true);
                PCController.pcController.personGetProductsByImage(getProducts, Productcallback);
            }
            else
            {

                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("图片上传失败,是否重试?"),
                    MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "",
                        delegate (bool b)
                        {
                            if (b)
                            {
                                string pngfileTitle = Path.GetFileName(URL);

                                if (File.Exists(URL) && !string.IsNullOrEmpty(pngfileTitle))
                                {
                                    PCController.pcController.personUploadFiles(URL, pngfileTitle, personUploadFilesCallback);
                                }
                                else
                                {
                                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片文件不存在,请重新选择图片"), 1f);
                                    Close();
                                }
                            }
                            else
                            {
                                Close();
                            }
                        }, false, null, null, false);
            }
        }
        else
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("图片上传失败,是否重试?"),
                MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "",
                    delegate (bool b)
                    {
                        if (b)
                        {
                            string pngfileTitle = Path.GetFileName(URL);

                            if (File.Exists(URL) && !string.IsNullOrEmpty(pngfileTitle))
                            {
                                PCController.pcController.personUploadFiles(URL, pngfileTitle, personUploadFilesCallback);
                            }
                            else
                            {
                                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片文件不存在,请重新选择图片"), 1f);
                                Close();
                            }
                        }
                        else
                        {
                            Close();
                        }
                    }, false, null, null, false);
        }
    }


    /// <summary>
    /// Handles every product page response, the first page and later ones. this == null uses
    /// Unity's destroyed-object check, so a response that arrives after the panel is destroyed does
    /// nothing. Results are only applied while the ModleShow scene is current and the panel is
    /// active.
    /// </summary>
    void Productcallback(bool state, GetProductDetailsResponseData data)
    {
        if (this == null)
        {
            return;
        }

        // Optional call logging: data.userInfoStr is parsed as the log request; if it is empty or
        // fails to parse, a fresh request from getSendLogStr is used instead and the parse error
        // is kept in Parameters.
        if (UnityToService.unityToService != null)
        {
            if (UnityToService.callAPISendLog)
            {

                SendLogToServerRequest sendLogToServer = null;
                if (!string.IsNullOrEmpty(data.userInfoStr))
                {
                    string sendLogStr = "";
                    try
                    {
                        sendLogToServer = JsonConvert.DeserializeObject<SendLogToServerRequest>(data.userInfoStr);

                    }
                    catch (Exception e1)
                    {
                        sendLogStr = " Exception: " + e1.Message;
                        if (!string.IsNullOrEmpty(data.userInfoStr))
                        {
                            sendLogStr = sendLogStr + " data.userInfoStr: " + data.userInfoStr;
                        }
                        sendLogToServer = JsonConvert.DeserializeObject<SendLogToServerRequest>(getSendLogStr());
                    }
                    sendLogToServer.Parameters = "SummariesCallBack end " + sendLogStr;

                }
                else
                {
                    sendLogToServer = JsonConvert.DeserializeObject<SendLogToServerRequest>(getSendLogStr());
                    sendLogToServer.Parameters = "string.IsNullOrEmpty(data.userInfoStr)";
                }
                sendLogToServer.CallerEndTime = System.DateTime.Now;
                UnityToService.unityToService.SendLogToServer(sendLogToServer, SendLogToServerSuccessCallback, SendLogToServerFailCallback);
            }
        }


        if (ZFTools.IsCurrentScene(HomeScene.ModleShow))
        {
            // The mask is hidden before the error check, so a failed response also clears the
            // loading state.
            if (tipImage != null && tipImage.gameObject != null && MaskBG != null)
            {
                MaskBG.SetActive(false);
                tipImage.gameObject.SetActive(false);
                pageController.gameObject.SetActive(true);
            }
            if (!state || !data.IsOperationSuccess)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 2.5f);
                return;
            }
            if (this != null && gameObject != null && gameObject.activeSelf)
            {
                // Rounds up at 14 items per page; e.g. 30 records give 3 pages, and 0 records give
                // 0 pages and show the empty-result image.
                pageCount = Mathf.CeilToInt(data.Result.RecordCount / 14f);

                if (Index == 1)
                {
                    pageController.ResetPageControllerState();
                    // The page callback registered here serves every later page change until the
                    // next page-1 response replaces it.
                    pageController.RefreshPageState(pageCount, delegate (int n)
                    {
                        // Stops the image downloads still running for the current page so they
                        // cannot write into cards that the next page reuses.
                        foreach (var item in _coroutines)
                        {
                            StopCoroutine(item);
                        }
                        _coroutines.Clear();
                        GetProductsByImageRequestData getProducts = new GetProductsByImageRequestData();
                        getProducts.SearchImagePath = scanPath;
                        getProducts.CustomerID = ZFTools.GetCustomerID();
                        getProducts.IsProductPortal = false;
                        getProducts.PurposeType = 0;
                        getProducts.PageIndex = n;
                        getProducts.PageSize = 14;
                        getProducts.OrderByType = 2;
                        getProducts.isShowIn3D = false;
                        getProducts.IsOnlyPendingProductModelTest = false;
                        getProducts.IsDescending = false;
                        // Set before the request so that the response takes the later-page branch
                        // and keeps the pager.
                        Index = n;
                        MaskBG.SetActive(true);
                        tipImage.gameObject.SetActive(true);
                        PCController.pcController.personGetProductsByImage(getProducts, Productcallback);
                    });
                }
                else
                {
                    pageController.SetPageControllerState();
                }
                showResult.SetActive(pageCount == 0);

                if (pageCount == 0)
                {
                    showResult.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
                }
                // Assigning through the property also rebuilds the cards.
                ResultProducts = data.Result.Products;
            }
        }
    }


    List<ServiceResponseProductData> resultProducts;
    List<ServiceResponseProductData> ResultProducts
    {
        get
        {
            return resultProducts;
        }
        set
        {
            resultProducts = value;
            UpdataSingleItem(value);
        }
    }

    /// <summary>
    /// Fills the pooled cards from one page of products. It stops all running downloads, clears the
    /// card images, and lets CreatePool grow the pool and hide every card; it then shows and fills
    /// one card per product, and cards beyond the list stay hidden. Nothing is shown if the prefab
    /// is missing.
    /// </summary>
    void UpdataSingleItem(List<ServiceResponseProductData> itemData)
    {
        StopAllCoroutines();
        ResetContentImage();
        if (CreatePool(itemData.Count))
        {
            bool vipIsOK = ZFTools.IsVip;

            for (int i = 0; i < itemData.Count; i++)
            {
                summariesNode[i].vipMask.SetActive(false);
                summariesNode[i].item.SetActive(true);

                ///如果不是第一页, 并且是vipide的就显示vipmask
                if (Index != 1 && !vipIsOK)
                {
                    summariesNode[i].vipMask.SetActive(true);
                    EventTriggerListener.Get(summariesNode[i].item).onClick = delegate (GameObject go)
                    {
                        VipRequestPanel.Instance.Open();
                    };
                }
                else
                {
                    // Click handlers are reassigned on each page, so a card's earlier VIP handler
                    // is replaced when the page is unlocked.
                    EventTriggerListener.Get(summariesNode[i].item).onClick = delegate (GameObject go)
                    {
                        ClickItemData(go);
                    };
                }


                summariesNode[i].id = itemData[i].ID;
                summariesNode[i].BrandName = itemData[i].BrandName;
                summariesNode[i].idText.text = itemData[i].Name;
                // The price is rounded to whole units; its row is hidden when prices are turned
                // off or the price is 0.
                summariesNode[i].finnalPriceText.text = string.Format("￥{0:F0}", itemData[i].DefaultFinallyPrice);

                if ( dontDisplayProductPrice || itemData[i].DefaultFinallyPrice == 0)
                {
                    summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    summariesNode[i].finnalPriceText.transform.parent.gameObject.SetActive(true);
                }

                summariesNode[i]._3dShow.gameObject.SetActive(itemData[i].CanUseIn3D);

                Transform logoTransform = summariesNode[i].LogoImage.transform;

                // The user's own products use the logo key -999 and other products use their
                // company ID; a product with company ID 0 that is not the user's gets no logo.
                bool isMyProduct= itemData[i].CustomerID == ZFTools.GetCustomerID();

                if (DisplayLogoOnBrochure && ((itemData[i].ProductCompanyID != 0) | isMyProduct))
                {

                    string useProductCompanyID = "-999";
                    if (!isMyProduct)
                    {
                        useProductCompanyID = itemData[i].ProductCompanyID.ToString();
                    }

                    // The logo is shown only if a path is returned and the file exists; otherwise
                    // it is hidden.
                    string LogoPath = ZFTools.GetLogoPath(useProductCompanyID);

                    if (!string.IsNullOrEmpty(LogoPath) && ZFTools.isExit(LogoPath))
                    {
                        logoTransform.gameObject.SetActive(true);
                        Texture temp = ZFTools.ReadTexture(LogoPath);

                        if (temp != null)
                        {
                            logoTransform.GetComponent<RawImage>().texture = temp;

                            temp.filterMode = FilterMode.Trilinear;

                            int initial_width = temp.width;
                            int initial_height = temp.height;

                            // Fits the logo by its longer side: 74 by default, or 42 when the logo
                            // is square or its shorter side is over 0.8 of the longer one. E.g.
                            // 200x100 gives 74x37, 100x90 gives 42x37.8 and 100x200 gives 37x74.
                            float targetWidth = 74;

                            if (initial_width == initial_height)
                            {
                                targetWidth = 42;
                                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth);
                            }
                            else if (initial_width > initial_height)
                            {
                                if ((initial_height * 1.0f / initial_width) > 0.8f)
                                {
                                    targetWidth = 42;
                                }

                                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth / initial_width * initial_height);
                            }
                            else //(initial_width < initial_height)
                            {
                                if ((initial_width * 1.0f / initial_height) > 0.8f)
                                {
                                    targetWidth = 42;
                                }
                                logoTransform.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth / initial_height * initial_width, targetWidth);
                            }
                        }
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

                // Images are only downloaded while the panel is active, because a coroutine cannot
                // start on an inactive object; each coroutine is tracked so that a page change can
                // stop it.
                if (!string.IsNullOrEmpty(itemData[i].MiddleImageURL))
                {
                    if (gameObject.activeSelf)
                    {
                        _coroutines.Add(StartCoroutine(LoadTexture(itemData[i].MiddleImageURL, summariesNode[i].contentImage)));
                    }
                }
            }
        }
    }

    List<ProductSummariesNode> summariesNode;
    /// <summary>
    /// Grows the card pool to count cards, never shrinking it, then hides all of them; it returns
    /// false if no prefab is set. Each card's name is its pool index, which ClickItemData parses
    /// back to find the product.
    /// </summary>
    bool CreatePool(int count)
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
            GameObject item = Instantiate(productSummariesPrefab) as GameObject;
            item.name =  i.ToString();

            item.transform.SetParent(productSummariesParent,true);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;

            ProductSummariesNode node = new ProductSummariesNode();
            node.item = item;

            node.vipMask = item.transform.Find("Vipmask").gameObject;
            node.idText = item.transform.Find("idText").GetComponent<Text>();
            node.finnalPriceText = item.transform.Find("Bottom/finnalPriceText").GetComponent<Text>();
            node.crossPriceText = item.transform.Find("Bottom/crossPriceText").GetComponent<Text>();
            node.contentImage = item.transform.Find("MaskImage/contentImage").GetComponent<RawImage>();
            node._3dShow = item.transform.Find("3D").gameObject.GetComponent<Button>();
            node.addShoppingCart = item.transform.Find("Add").gameObject.GetComponent<Button>();

            // The listeners capture the node, so at click time they read the id, name and brand
            // that UpdataSingleItem set for the current page.
            node._3dShow.onClick.AddListener(delegate () {
                UIManger.Instance.OpenPanel<ProductShow3DPanel>().OpenShow3D(node.idText.text, node.BrandName, node.id);
            });

            node.addShoppingCart.onClick.AddListener(delegate () {
                showAddShoppingCartView(node.id);
            });

            node.LogoImage = item.transform.Find("brand").GetComponent<RawImage>();
            summariesNode.Add(node);

        }
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Opens the loading panel and asks for the details of this one product; ProductDetailCallBack
    /// closes the loading panel on every path.
    /// </summary>
    private void showAddShoppingCartView(int proID)
    {
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在获取产品价格"));
        List<string> prolist = new List<string>();
        prolist.Add(proID.ToString());
        PCController.pcController.GetProductDetailController(prolist, ProductDetailCallBack);
    }

    void ProductDetailCallBack(bool isSuceess, GetProductDetailsResponseData data)
    {
        if (isSuceess && data.IsOperationSuccess)
        {
            if (data.Result.Products.Count > 0)
            {
                // The loading panel is closed on this path and on the error tips.
                ZFTools.CloseLoadingPanel();
                // The detail panel gets the response first and then hides its price panel.
                UIManger.Instance.OpenPanel<SingleDetailItem>().DetailsCallBack(isSuceess,data);
                UIManger.Instance.OpenPanel<SingleDetailItem>().ShowPricePanel(false);
            }
            else
            {
                ZFTools.CloseLoadingPanel();
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("产品信息获取失败"),3);
            }
        }
        else
        {
            ZFTools.CloseLoadingPanel();
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage,3);
        }
    }

    /// <summary>
    /// Clears every card's image so that a new page does not show the previous page's pictures
    /// while its downloads run.
    /// </summary>
    void ResetContentImage()
    {
        for (int i = 0; i < summariesNode.Count; i++)
        {
            summariesNode[i].contentImage.texture = null;
        }
    }
    /// <summary>
    /// The card's name is its index into the current page's product list; a name that is not a
    /// number is ignored.
    /// </summary>
    void ClickItemData(GameObject go)
    {
        int index = 0;
        if (int.TryParse(go.name, out index))
        {
            var proID = ResultProducts[index].ID.ToString();
            var vice = UIManger.Instance.OpenPanel<SingleDetailItem>();
            vice.InitItemData(proID);
            vice.Open();
        }
    }

    /// <summary>
    /// Downloads one image and scales it so its longer side is 194 while keeping the aspect, e.g.
    /// 388x200 becomes 194x100; SetNativeSize then sizes the RawImage to match. On a download error
    /// the image stays empty. Unused assets are unloaded whether or not the download succeeded.
    /// </summary>
    IEnumerator LoadTexture(string url, RawImage rawImage)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D temp = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            temp.LoadImage(www.bytes);
            temp.Apply();

            if (temp.width > temp.height)
            {
                temp = ZFTools.ScaleTexture(temp, 194, (int)(194.0f / temp.width * temp.height), false);
            }
            else
            {
                temp = ZFTools.ScaleTexture(temp, (int)(194.0f / temp.height * temp.width), 194, false);
            }
            rawImage.texture = temp;
            rawImage.SetNativeSize();
        }
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Builds a log request as JSON with every time set to now; it is used when the response
    /// carries no usable log data.
    /// </summary>
    string getSendLogStr()
    {
        return JsonConvert.SerializeObject(new SendLogToServerRequest { MethodName = "GetProductsByImageOnline", CallerStartTime = System.DateTime.Now, StartTime = System.DateTime.Now, CheckOne = System.DateTime.Now, CheckTwo = System.DateTime.Now, CheckThree = System.DateTime.Now, EndTime = System.DateTime.Now });
    }


    private void SendLogToServerSuccessCallback(string callBackStr, string userInfoStr = "")
    {
    }

    private void SendLogToServerFailCallback(string callBackStr, string userInfoStr = "")
    {
    }

    /// <summary>
    /// Plays the close animation and resets state for the next Open. The mask and tip are turned
    /// back on so the next search starts in the loading look, and running downloads are stopped.
    /// </summary>
    public override void Close()
    {
        transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        MaskBG.SetActive(true);
        tipImage.gameObject.SetActive(true);
        showResult.SetActive(false);
        StopAllCoroutines();
        Index = 0;
        pageCount = 0;
        isCut = false;
        URL = "";    
    }

    /// <summary>
    /// Parent and prefab for the pooled cards; without the prefab CreatePool does nothing and no
    /// results are shown.
    /// </summary>
    public Transform productSummariesParent;
    public GameObject productSummariesPrefab;
}
