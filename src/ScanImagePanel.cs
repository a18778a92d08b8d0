/*
 * Shows a chosen image, uploads it, then pages through the products that a search by that image
 * returns. Open scales the preview and uploads the file. On success, personUploadFilesCallback
 * stores the page 1 request in loadData and sets curDisplayPage. The curDisplayPage setter moves
 * the scroll content and calls PageIndexChange, which sends at most one product request at a time.
 * Productcallback fills eight named item slots per page, updates PageCount, then asks for the
 * shown page if it is still missing. loadData, loadCompletePages and beginLoad hold the shared
 * paging state, and DestroyExitPrefab and resetpage clear it.
 */
using AssemblyCSharp.ActionControl.Common;
using LuaFramework;
using Ookii.Dialogs;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ScanImagePanel : MonoBehaviour
{
    public Button CancelBtn;
    public RawImage scanSelectImage;
    public Button HandleBtn;

    public ScanImageHandlePanel Handlepanel;

    /// <summary>
    /// Unscaled copy of the scaled preview texture, handed to Handlepanel; it is only rebuilt when
    /// the image was not a cut.
    /// </summary>
    Texture2D OriginTexture;

    /// <summary>
    /// Size of the box the preview RawImage is fitted into, keeping the image's aspect ratio.
    /// </summary>
    Vector2 maxVec = new Vector2(187.89f, 187.89f);
    /// <summary>
    /// Length in pixels of the longer side of the texture after ScaleTexture in Open.
    /// </summary>
    int maxNum = 450;
    bool isCut;
    /// <summary>
    /// Only ever set to true, in Productcallback, so after any page returns products the no-data
    /// text stays cleared on later callbacks.
    /// </summary>
    bool haveResult;

    public Text RecordText;

    public GameObject proLoadingImageGObj;

    public Transform ProductParent;
    public GameObject productPerfab;
    public Transform parent;
    /// <summary>
    /// Server path of the uploaded image, copied into every page request as SearchImagePath.
    /// </summary>
    string scanPath = "";
    public Button nextBtn;
    public Button preBtn;
    public Text pageText;
    public GameObject pagePanel;
    public InputField gotoInput;

    string URL = "";
    /// <summary>
    /// Page numbers, as strings, whose product response has been applied to the item slots.
    /// </summary>
    List<string> loadCompletePages = new List<string>();
    /// <summary>
    /// Keyed by page number as a string; each value is a GetProductsByImageRequestData or a null
    /// placeholder that PageIndexChange replaces with a built request.
    /// </summary>
    private Dictionary<string, object> loadData = new Dictionary<string, object>();

    /// <summary>
    /// 显示的页码
    /// </summary>
    private int displayPage;

    /// <summary>
    /// 总页数
    /// </summary>
    private int pageCount;

    /// <summary>
    ///  正在载入
    /// </summary>
    private bool beginLoad;
    public GameObject BiggerShow;
    // Use this for initialization
    void Start()
    {
        // All handlers are wired once here, so Open only has to fill state and start the upload.
        CancelBtn.onClick.AddListener(delegate ()
        {
            Close();
        });

        HandleBtn.onClick.AddListener(delegate ()
        {
            // OriginTexture is only set for images that are not cuts, so for a cut the handle
            // button does nothing unless an earlier Open left a texture.
            if (OriginTexture != null)
            {
                Handlepanel.Open(OriginTexture);
            }
        });
        // Paging goes through the curDisplayPage setter, which clamps the value, updates the
        // buttons and loads the page.
        nextBtn.onClick.AddListener(delegate ()
        {
            curDisplayPage++;
        });
        preBtn.onClick.AddListener(delegate ()
        {
            curDisplayPage--;
        });

        UnityEngine.Events.UnityAction<string> onEndEditAction = delegate (string a)
        {
            // A failed parse leaves 0, which fails the range check and shows the alert.
            int result = 0;
            int.TryParse(gotoInput.text, out result);
            if (result >= 1 && result <= PageCount)
            {
                // For a page not yet in loadData, every page up to it is prepared first with
                // callAPI false, which creates its item slots and request without sending it, so
                // the scroll content has room before it jumps. For example, from page 2 entering 5
                // prepares pages 2 to 5. Going backwards prepares pages 1 to 5.
                if (!loadData.ContainsKey(result.ToString()))
                {
                    if (curDisplayPage < result)
                    {
                        for (int i = curDisplayPage; i <= result; i++)
                        {
                            PageIndexChange(i, false);
                        }
                    }
                    else
                    {
                        for (int i = 1; i <= result; i++)
                        {
                            PageIndexChange(i, false);
                        }
                    }
                }
                // The setter then moves to the page and sends its request.
                curDisplayPage = result;
            }
            else
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请输入正确页码"), 3);
            }
        };
        gotoInput.onEndEdit.AddListener(onEndEditAction);

    }
    /// <summary>
    /// Before the upload result arrives, the preview is sized, the paging state is reset and the
    /// panel is shown.
    /// </summary>
    public void Open(string url, Texture2D texture, bool iscut = false)
    {
        RecordText.text = "";
        isCut = iscut;

        if (!string.IsNullOrEmpty(url) && texture != null)
        {
            URL = url;
            // Set before DestroyExitPrefab, whose curDisplayPage = 0 then falls in the setter's
            // out-of-range branch and becomes PageCount, which is 1. Both page buttons end up
            // disabled.
            PageCount = 1;
            DestroyExitPrefab();

            gameObject.SetActive(true);

            RectTransform rect = scanSelectImage.GetComponent<RectTransform>();
            scanSelectImage.texture = texture;
            // The longer side fills the box and the shorter side keeps the ratio. For example, a
            // 900×600 image gets a 187.89×125.26 rect and is scaled to 450×300, since 600*450/900
            // = 300 in integer math.
            if (texture.width > texture.height)
            {
                rect.sizeDelta = new Vector2(maxVec.x, texture.height * (maxVec.x / texture.width));
                texture = ShareMethods.shareMethods.ScaleTexture(texture, maxNum, texture.height * maxNum / texture.width);
            }
            else
            {
                rect.sizeDelta = new Vector2(texture.width * (maxVec.y / texture.height), maxVec.y);
                texture = ShareMethods.shareMethods.ScaleTexture(texture, texture.width * maxNum / texture.height, maxNum);
            }

            if (!isCut)
            {
                // A new texture with the same size, format and mip setting, holding copied pixels,
                // so later edits in Handlepanel work on their own texture.
                OriginTexture = new Texture2D(texture.width, texture.height, texture.format, texture.mipmapCount > 1);   //初始化宽高和图片一致。
                OriginTexture.SetPixels(texture.GetPixels());
                OriginTexture.Apply();
            }
        }
        // URL is not changed when url or texture is empty, so the check below uses whatever URL
        // holds then, which is "" after Close.
        string fileName = System.IO.Path.GetFileName(URL);
        if (File.Exists(URL) && !string.IsNullOrEmpty(fileName))
        {
            // Upload result comes back in personUploadFilesCallback.
            PCController.pcController.personUploadFiles(URL, fileName, personUploadFilesCallback);
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片文件不存在，请重新选择图片"));

            Close();
        }
    }
    void personUploadFilesCallback(bool n, UploadFilesReponseData tempData)
    {
        // A reply that says the operation failed offers a retry. Confirming uploads again with the
        // same callback, and cancelling closes the panel.
        if (n && !tempData.IsOperationSuccess)//上传文件失败
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("图片上传失败,是否重试?"), MultilingualController.GetLocalizationStringByKey("取消")
                , MultilingualController.GetLocalizationStringByKey("确定"), "", (b) =>
                {
                    if (b)
                    {
                        string fileName = System.IO.Path.GetFileName(URL);
                        if (File.Exists(URL) && !string.IsNullOrEmpty(fileName))
                        {
                            PCController.pcController.personUploadFiles(URL, fileName, personUploadFilesCallback);
                        }
                        else
                        {
                            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片文件不存在,请重新选择图片"));
                            Close();
                        }
                    }
                    else
                    {
                        Close();
                        return;
                    }
                });
        }
        else if (n && tempData.Result.Count > 0 && tempData.IsOperationSuccess)
        {
            if (isCut)
            {
                // For a cut, the temporary image saved as ScanImg.png is deleted once it has been
                // uploaded.
                ZFTools.DeleteAssetsFile(ZFTools.GetWindowsSaveFilePath() + "ScanImg.png");
            }
            GetProductsByImageRequestData getProductByImageData = new GetProductsByImageRequestData();
            scanPath = tempData.Result[0].ServerPathInfo;
            getProductByImageData.SearchImagePath = scanPath;
            getProductByImageData.CustomerID = ZFTools.GetCustomerID();
            getProductByImageData.IsProductPortal = false;
            getProductByImageData.PurposeType = 0;
            getProductByImageData.PageIndex = 1;
            // PageSize 8 matches the eight slots per page created by createDefGObj and filled in
            // Productcallback.
            getProductByImageData.PageSize = 8;
            getProductByImageData.OrderByType = 2;
            getProductByImageData.isShowIn3D = true;
            getProductByImageData.IsOnlyPendingProductModelTest = new bool?(false);
            getProductByImageData.IsDescending = false;

            // Remove before Add because the key may already be there as a null placeholder, and
            // Add throws on a duplicate key.
            loadData.Remove("1");
            loadData.Add("1", getProductByImageData);
            // Going through the setter sends the request for page 1.
            curDisplayPage = 1;
        }
        else
        {
            // Covers a failed transfer and a success with an empty result list, with the same
            // retry prompt as above.
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("图片上传失败,是否重试?"), MultilingualController.GetLocalizationStringByKey("取消")
                , MultilingualController.GetLocalizationStringByKey("确定"), "", (b) =>
                {
                    if (b)
                    {
                        string fileName = System.IO.Path.GetFileName(URL);
                        if (File.Exists(URL) && !string.IsNullOrEmpty(fileName))
                        {
                            PCController.pcController.personUploadFiles(URL, fileName, personUploadFilesCallback);
                        }
                        else
                        {
                            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片文件不存在,请重新选择图片"));
                            Close();
                        }
                    }
                    else
                    {
                        Close();
                        return;
                    }
                });
        }
    }

    /// <summary>
    /// Resets paging to its empty state and removes all item objects.
    /// </summary>
    void DestroyExitPrefab()
    {

        // Stops coroutines started from this component, such as ones left running by an earlier
        // Open.
        StopAllCoroutines();
        beginLoad = false;
        loadData.Clear();
        loadCompletePages.Clear();
        // Scrolls the content back to the top, the y position of page 1.
        parent.localPosition = new Vector3(parent.localPosition.x, 0, parent.localPosition.z);
        // 0 is not below 0, so the setter sets displayPage to PageCount and clears loadData and
        // loadCompletePages.
        curDisplayPage = 0;
        if (ProductParent.childCount > 0)
        {
            for (int i = ProductParent.childCount - 1; i >= 0; i--)
            {
                // DestroyImmediate removes the slots at once. A deferred Destroy would leave them
                // findable this frame, and createDefGObj would then skip creating new slots with
                // the same names.
                DestroyImmediate(ProductParent.GetChild(i).gameObject);
            }
        }
        for (int i = parent.GetChild(0).childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(0).GetChild(i).gameObject);
        }
    }

    /// <summary>
    /// Setting this runs the paging logic: range check, scroll position, page text, loading and
    /// button states.
    /// </summary>
    private int curDisplayPage
    {
        get { return this.displayPage; }
        set
        {
            // With no item slots yet, the loading indicator is shown until Productcallback hides
            // it.
            if (ProductParent.transform.childCount == 0)
            {
                proLoadingImageGObj.SetActive(true);
            }
            if (value > 0 && value <= this.PageCount)
            {
                this.displayPage = value;

                // A null placeholder marks the page as wanted; PageIndexChange builds its request.
                if (!loadData.ContainsKey(value.ToString()))
                {
                    loadData.Add(value.ToString(), null);
                }

                // Each page is 648 units tall in the scroll content, so page 3 sits at y = 1296.
                parent.localPosition = new Vector3(parent.localPosition.x, (648 * (displayPage - 1)), parent.localPosition.z);
                SetPageIndex();
                PageIndexChange(displayPage);
            }
            else
            {
                // Values below 0 become 0. Both 0 and values above PageCount become PageCount, and
                // the load maps are cleared, so all pages count as not loaded again.
                if (value < 0)
                {
                    displayPage = 0;
                }
                else
                {
                    displayPage = PageCount;
                }
                loadData.Clear();
                loadCompletePages.Clear();
            }


            // Example with PageCount 3: page 1 disables only previous, page 2 enables both, page 3
            // disables only next, and with PageCount 1 both are disabled.
            if (curDisplayPage == 1 && curDisplayPage < PageCount)
            {
                preBtn.interactable = false;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage > 1 && curDisplayPage < PageCount)
            {
                preBtn.interactable = true;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage == PageCount)
            {
                if (curDisplayPage <= 1)
                {
                    preBtn.interactable = false;
                    nextBtn.interactable = false;
                }
                else
                {
                    preBtn.interactable = true;
                    nextBtn.interactable = false;
                }

            }

        }
    }

    /// <summary>
    /// Pages are derived in Productcallback as RecordCount divided by 8, rounded up; for example,
    /// 19 records give 3 pages.
    /// </summary>
    public int PageCount
    {
        get { return this.pageCount; }
        private set
        {
            // The raw value is stored. Changing value below only affects the buttons and the page
            // text, which shows at least 1.
            this.pageCount = value;
            if (value <= 1)
            {
                value = 1;
                preBtn.interactable = false;
                nextBtn.interactable = false;
            }
            else if (curDisplayPage == 1 && curDisplayPage < value)
            {
                preBtn.interactable = false;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage > 1 && curDisplayPage < value)
            {
                preBtn.interactable = true;
                nextBtn.interactable = true;
            }
            else if (curDisplayPage == value)
            {
                preBtn.interactable = true;
                nextBtn.interactable = false;
            }

            pageText.text = string.Format("/{0}{1}", value, MultilingualController.GetLocalizationStringByKey("页"));

            // The page box is not overwritten while the user is typing in it.
            if (!gotoInput.isFocused)
            {
                gotoInput.text = curDisplayPage.ToString();
            }
        }
    }
    void JumpPageBtnState(bool left, bool right)
    {
        preBtn.interactable = left;
        nextBtn.interactable = right;
    }
    private void SetPageIndex()
    {
        // Guards calls made while the panel is being destroyed or hidden, such as from a late
        // callback.
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            return;
        }
        pageText.text = string.Format("/{0}{1}", PageCount, MultilingualController.GetLocalizationStringByKey("页"));

        if (gotoInput != null)
        {
            if (!gotoInput.isFocused)
            {
                gotoInput.text = curDisplayPage.ToString();
            }
        }
    }
    /// <summary>
    /// 页码改变
    /// </summary>
    private void PageIndexChange(int index, bool callAPI = true)
    {
        // Slots for page 1 are created in Productcallback instead, when the reply names page 1 or
        // lower.
        if (index != 1) createDefGObj(index);

        object obj = null;
        if (loadData.ContainsKey(index.ToString()))
        {
            obj = loadData[index.ToString()];
        }
        // Builds the request for a page that has only a placeholder or no entry yet.
        if (obj == null)
        {
            GetProductsByImageRequestData getProductByImageData = new GetProductsByImageRequestData();
            getProductByImageData.SearchImagePath = scanPath;
            getProductByImageData.CustomerID = ZFTools.GetCustomerID();
            getProductByImageData.IsProductPortal = false;
            getProductByImageData.PurposeType = 0;
            getProductByImageData.PageIndex = index;
            getProductByImageData.PageSize = 8;
            getProductByImageData.OrderByType = 2;
            getProductByImageData.isShowIn3D = true;
            getProductByImageData.IsOnlyPendingProductModelTest = new bool?(false);
            getProductByImageData.IsDescending = false;

            loadData.Remove(index.ToString());
            loadData.Add(index.ToString(), getProductByImageData);
        }
        obj = loadData[index.ToString()];
        // Only one request runs at a time, guarded by beginLoad. While one runs the call is
        // dropped, and Productcallback asks again for the shown page when it finishes.
        if (callAPI)
        {
            if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
            {
                beginLoad = true;
                PCController.pcController.personGetProductsByImage(obj as GetProductsByImageRequestData, Productcallback);
            }
            else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
            {
                // The page is already filled, so a missing nearby page is loaded instead.
                loadOtherData(index.ToString());
            }
        }

    }

    /// <summary>
    /// Picks the next page to fetch in this order: the shown page, the next page (only while it is
    /// below PageCount), the previous page, then the first key in loadData not yet loaded. For
    /// example, on page 2 of 5 with only page 2 loaded, page 3 is requested.
    /// </summary>
    void loadOtherData(string loadedPageNum)
    {
        if (loadData.Count <= 0) return;
        if (!loadCompletePages.Contains(curDisplayPage.ToString()))
        {
            PageIndexChange(curDisplayPage);
        }
        else if (!loadCompletePages.Contains((curDisplayPage + 1).ToString()) && curDisplayPage + 1 < PageCount)
        {
            PageIndexChange(curDisplayPage + 1);
        }
        else
        {
            if (curDisplayPage - 1 > 0 && !loadCompletePages.Contains((curDisplayPage - 1).ToString()))
            {
                PageIndexChange(curDisplayPage - 1);
            }
            else
            {
                foreach (string key in loadData.Keys)
                {
                    if (!string.IsNullOrEmpty(key))
                    {
                        if (!loadCompletePages.Contains(key))
                        {
                            PageIndexChange(int.Parse(key));
                            // Stops after one request, since PageIndexChange sets beginLoad and
                            // any further call would be dropped.
                            break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// 获取商品列表
    /// </summary>
    private void Productcallback(bool isSuceess, GetProductDetailsResponseData data)
    {
        // Replies that arrive while scene 0 is current are dropped.
        if (ZFTools.IsCurrentScene(0)) return;
        //有数据则改变状态
        if (data != null && data.Result != null && data.Result.Products != null && data.Result.Products.Count > 0)
        {
            haveResult = true;
        }
        proLoadingImageGObj.SetActive(false);
        RecorMsg(haveResult ? 1 : 0);
        // The reply names its page in userInfoStr as the text before the first '_'; with no
        // userInfoStr it counts as page "0".
        string readPageNum = "0";
        if (!string.IsNullOrEmpty(data.userInfoStr))
        {
            string[] getStrs = data.userInfoStr.Split('_');
            if (getStrs.Length >= 2)
            {
                readPageNum = getStrs[0];
                string productNumIndex = getStrs[1];
            }
            else
            {
                readPageNum = getStrs[0];
            }
        }

        if (int.Parse(readPageNum) <= 1)
        {
            createDefGObj(int.Parse(readPageNum));
        }


        if (isSuceess && data.IsOperationSuccess && data.Result.Products.Count >= 0)
        {

            // A reply is applied once per page, and only if loadData still has a request for it,
            // so replies for pages cleared by a reset or an out-of-range page change are ignored.
            if (!loadCompletePages.Contains(readPageNum) && loadData.ContainsKey(readPageNum) && loadData[readPageNum] != null)
            {
                loadCompletePages.Add(readPageNum);


                pagePanel.SetActive(true);
                PageCount = Mathf.CeilToInt(data.Result.RecordCount / 8f);

                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);

                bool displayLogo = true;
                displayLogo = PCController.DisplayLogoOnDesign;
                #region  创建默认prefab
                // Slots are found by the "page_index" names that createDefGObj gives. Slots beyond
                // the returned product count are hidden, so a last page with 3 products shows 3
                // slots.
                for (int i = 0; i < 8; i++)
                {
                    GameObject proItem = null;
                    if (ProductParent.Find(readPageNum + "_" + i) != null)
                    {


                        proItem = ProductParent.Find(readPageNum + "_" + i).gameObject;

                        if (i < data.Result.Products.Count)
                        {
                            #region 赋值
                            // The product ID and button image URL are stored as the names of the
                            // recordID children.
                            proItem.transform.Find("recordID").Find("ID").name = data.Result.Products[i].ID.ToString();
                            proItem.transform.Find("recordID").Find("ButtonImageUrl").name = data.Result.Products[i].ButtonImageUrl;//保存按钮Url
                            Image img = proItem.transform.Find("Image").GetComponent<Image>();
                            #region 下载图片
                            if (data.Result.Products[i].ButtonImageUrl != null)
                            {
                                if (this.gameObject.activeSelf)
                                {
                                    DownLoadUIManger.Instance.DownLoadTexture(data.Result.Products[i].ButtonImageUrl, img, new Vector2(156, 156), data.Result.Products[i].ID.ToString(), false);
                                }
                            }
                            #endregion
                            #region 显示logo
                            if (displayLogo)
                            {
                                string path = ZFTools.GetLogoPath(data.Result.Products[i].ProductCompanyID.ToString());
                                if (!string.IsNullOrEmpty(path) && ZFTools.isExit(path))
                                {
                                    Transform logoTran = proItem.transform.Find("logo").Find("logo");
                                    logoTran.gameObject.SetActive(true);
                                    Texture texture = ZFTools.ReadTexture(path);

                                    if (texture != null)
                                    {
                                        logoTran.GetComponent<RawImage>().texture = texture;
                                        texture.filterMode = FilterMode.Trilinear;
                                        int w = texture.width;
                                        int h = texture.height;
                                        float maxWidth = 72f;
                                        float maxHeight = 20;
                                        // Fits the logo into a 72×20 box keeping its ratio: 200×50
                                        // gives 72×18, while 100×50 would be 36 high at width 72,
                                        // so it becomes 40×20.
                                        if (maxWidth / w * h > maxHeight)
                                        {
                                            logoTran.GetComponent<RectTransform>().sizeDelta = new Vector2(maxHeight / h * w, maxHeight);
                                        }
                                        else
                                        {
                                            logoTran.GetComponent<RectTransform>().sizeDelta = new Vector2(maxWidth, maxWidth / w * h);
                                        }
                                    }

                                }
                                else
                                {
                                    proItem.transform.Find("logo").gameObject.SetActive(false);
                                }
                            }
                            else
                            {
                                proItem.transform.Find("logo").gameObject.SetActive(false);
                            }
                            #endregion
                            #region 横向竖向
                            GameObject mutiMat = proItem.transform.Find("mutiMat").gameObject;
                            mutiMat.SetActive(false);
                            if (data.Result.Products[i].IsMiniVersion)
                            {
                                mutiMat.SetActive(true);
                            }
                            #endregion
                            #region 赋值ID
                            DragProductItem itemDrag = proItem.GetComponent<DragProductItem>();
                            if (itemDrag == null)
                            {
                                itemDrag = proItem.AddComponent<DragProductItem>();
                            }
                            itemDrag.ID = data.Result.Products[i].ID;
                            itemDrag.CategoryID = data.Result.Products[i].CategoryID;
                            itemDrag.canShow = data.Result.Products[i].CanShow;
                            itemDrag.guid = "";

                            // Products that cannot be shown get a grey tint.
                            proItem.transform.Find("Image").GetComponent<Image>().color = itemDrag.canShow
                                ? new Color(1, 1, 1, 1) : new Color(143 / 255f, 143 / 255f, 143 / 255f, 1);
                            #endregion
                            #region 赋值Tip信息
                            proItem.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;

                            string brandName = null;
                            string money = null;
                            // Size and material start as the localized "none" text and are
                            // replaced only when the product has the values.
                            string size = MultilingualController.GetLocalizationStringByKey("尺寸") + ":" + MultilingualController.GetLocalizationStringByKey("无");
                            string meterialDescription = MultilingualController.GetLocalizationStringByKey("材质说明") + ":" + MultilingualController.GetLocalizationStringByKey("无");
                            if (!string.IsNullOrEmpty(data.Result.Products[i].BrandName))
                            {
                                brandName = MultilingualController.GetLocalizationStringByKey("品牌") + " :" + data.Result.Products[i].BrandName;
                            }
                            if (data.Result.Products[i].DefaultFinallyPrice > 0)
                            {

                                money = "?" + data.Result.Products[i].DefaultFinallyPrice.ToString();
                            }
                            if (data.Result.Products[i].ModelLength >= 0 && data.Result.Products[i].ModelWidth >= 0 && data.Result.Products[i].ModelHeight >= 0)
                            {
                                size = string.Format(@"{0}: {1}*{2}*{3}", MultilingualController.GetLocalizationStringByKey("尺寸"), data.Result.Products[i].ModelLength,
                                    data.Result.Products[i].ModelWidth, data.Result.Products[i].ModelHeight);

                            }
                            if (!string.IsNullOrEmpty(data.Result.Products[i].MeterialDescription))
                            {
                                meterialDescription = MultilingualController.GetLocalizationStringByKey("材质说明") + ":" + data.Result.Products[i].MeterialDescription;
                            }
                            // A ModelQCStatus of 0 means the product is waiting for a test. Only
                            // model testers get the test button, and only products not waiting get
                            // a new tag when published within the last 30 days.
                            bool isTestWait = data.Result.Products[i].ModelQCStatus == 0;
                            if (ZFTools.IsProductModerTester && isTestWait)
                            {
                                if (proItem.transform.GetComponent<ShowProductTip>() != null) proItem.transform.GetComponent<ShowProductTip>().showTestBtn = true;
                            }
                            else if (!isTestWait)
                            {
                                DateTime shouldTimeDate;
                                if (DateTime.TryParse(data.Result.Products[i].PublishDate, out shouldTimeDate))
                                {
                                    TimeSpan span = DateTime.Now - shouldTimeDate;
                                    proItem.transform.GetComponent<ShowProductTip>().ShowNewTag = span.TotalDays <= 30;
                                    proItem.transform.GetComponent<ShowProductTip>().NewTag.SetActive(span.TotalDays <= 30);
                                }
                            }
                            proItem.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = data.Result.Products[i].ImageURL;
                            proItem.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.Result.Products[i].ID.ToString(), data.Result.Products[i].Name,
                                brandName, money, size, meterialDescription);
                            #endregion

                            #endregion
                        }
                        else
                        {
                            proItem.SetActive(false);
                        }
                    }
                }
                #endregion

            }


        }

        else
        {
            // A failed reply shows the server's error message and sends a diagnosis entry naming
            // this method.
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            PCExampleClass pCExampleClass = new PCExampleClass();
            pCExampleClass.UploadAppDiagnosisForError("ScanImagePanel - Productcallback ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        // Cleared after the reply is handled so the next request can start.
        beginLoad = false;
        // If the user moved to another page while this request ran, that page is requested now.
        if (curDisplayPage > 0 && curDisplayPage.ToString() != readPageNum && !loadCompletePages.Contains(curDisplayPage.ToString()))
        {
            PageIndexChange(curDisplayPage);
        }
    }

    void RecorMsg(int count)
    {
        // A count of 0 or less shows the localized no-data text, otherwise the text is cleared.
        if (count <= 0)
        {
            RecordText.text = MultilingualController.GetLocalizationStringByKey("目前暂无数据");
        }
        else
        {
            RecordText.text = "";
        }
    }
    /// <summary>
    /// Adds the eight item slots for a page, skipping any name that already exists, so repeated
    /// calls for one page add nothing.
    /// </summary>
    private void createDefGObj(int pageNum, bool setActiveFalse = false)
    {
        for (int i = 0; i < 8; i++)
        {

            if (ProductParent != null && ProductParent.gameObject != null && ShareMethods.GetSubGameObjectBySubName(ProductParent.gameObject, pageNum.ToString() + "_" + i) == null)
            {
                GameObject gObj = Instantiate(productPerfab, ProductParent) as GameObject;
                gObj.name = pageNum.ToString() + "_" + i;
                // Rotation and scale are reset after parenting so the slots match the grid
                // whatever the parent's transform is.
                gObj.transform.localEulerAngles = Vector3.zero;
                gObj.transform.localScale = Vector3.one;
                if (setActiveFalse)
                {
                    gObj.SetActive(false);
                }
            }
        }
    }
    /// <summary>
    /// Setting page 1 through the setter calls PageIndexChange(1), and since DestroyExitPrefab
    /// cleared beginLoad, a request for page 1 with the current scanPath is sent.
    /// </summary>
    void resetpage()
    {
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        //加载首页
        curDisplayPage = 1;
    }
    /// <summary>
    /// Besides hiding the panel, this drops the preview texture and URL, resets paging, closes the
    /// handle panel, then unloads unused assets and runs a garbage collection.
    /// </summary>
    public void Close()
    {
        resetpage();
        RecordText.text = "";
        GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        scanSelectImage.texture = null;
        isCut = false;
        URL = "";
        Handlepanel.Close();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
}
