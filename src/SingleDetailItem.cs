/*
 * Shows one product's details and lets the user add a chosen price variant to a per-client quote
 * list saved as a JSON file. Open requests the product by the id given to InitItemData, and
 * DetailsCallBack assigns ItemData, whose setter fills the buttons, image gallery, favourite
 * state, logo, price rows and price range. ShowPricePanel builds one button per price option
 * detail, and OptionButtonCallBack turns a click into a matching price, tracked by mchoosedPrice
 * and GetPriceID. The confirm button builds a DetailsInfo, merges it into DetailInfo, writes the
 * list to a file named after the selected client's GUID and refreshes the order badges. Images
 * download as coroutines into a URL-keyed cache that Close destroys.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SingleDetailItem : UIView
{
    /// <summary>
    /// Image records currently shown as pages; PageIndex indexes into this list and PageCount is
    /// set from its Count in UpdateImags.
    /// </summary>
    public List<ServiceResponseProductImageData> imagesList = new List<ServiceResponseProductImageData>();
    /// <summary>
    /// Texture cache keyed by image URL; a null value means the download has been started but has
    /// not finished, which also stops the same URL from being requested twice.
    /// </summary>
    Dictionary<string, Texture2D> insetsTextureList = new Dictionary<string, Texture2D>();
    public Button closeBtn;
    public Text productID;//产品ID
    public Text productName;//产品名称
    public string BrandName;
    public RawImage solutionImage;//产品图像
    public GameObject Mask;//遮罩
    //Button
    public Button orderBtn;
    public Text OrderText;
    public Text orderNumberText;
    public Button leftBtn;//Button
    public Button rightBtn;//产品图像Button
    public Text priceText;
    public Button sureOrderBtn;
    public Sprite favrioutSprite;
    public Sprite unFavrioutSprite;
    public Button AddFavBtn;
    public Image FavImage;
    public Button CallFacBtn;
    public Button DeleteBtn;
    public Button EditBtn;
    public Button BiggerBtn;//产品图大图展示
    public Button ImageShowBtn;//产品跳转图片浏览界面按钮
    public Button plusBtn;
    public Button minusBtn;
    public Text goodsNumberTxt;
    public Text priceIDTxt;
    public Text priceStockCountTxt;
    public Text priceFinallyPriceTxt;
    public Text priceCrossedPriceTxt;
    public Button sureGoodsBtn;
    public Button closeGoodsBtn;
    public GameObject showPriceGame;
    /// <summary>
    /// Quantity to add to the quote, read back from the on-screen text, so the text and not
    /// addNumber is what AddClientSingleData stores.
    /// </summary>
    private int GoodsCount
    {
        get
        {
            int goodCount = 0;
            // TryParse leaves 0 on unparsable text, and the check below turns negatives into 0, so
            // "abc" and "-3" both give 0.
            if (int.TryParse(goodsNumberTxt.text, out goodCount))
            {
                if (goodCount <= 0)
                {
                    goodCount = 0;
                }
            }
            return goodCount;
        }
    }
    private List<ServiceResponseProductImageData> productImags = new List<ServiceResponseProductImageData>();
    /// <summary>
    /// Assigning a non-empty list starts the downloads through UpdateImags; null or an empty list
    /// is only stored, which lets Close reset it without side effects.
    /// </summary>
    private List<ServiceResponseProductImageData> ProductImages
    {
        set
        {
            productImags = value;
            if (value != null)
            {
                if (value.Count == 0)
                {
                    return;
                }
                UpdateImags(value);
            }
        }
        get
        {
            return productImags;
        }
    }

    /// <summary>
    /// Bounding box in UI units that the shown image is fitted into by the PageIndex setter.
    /// </summary>
    Vector2 maxVec = new Vector2(854, 794);
    /// <summary>
    /// Setting a page clears the current image, clamps the index, updates the arrow buttons and
    /// shows the cached texture for that page if it has already downloaded; if it has not, the
    /// image stays empty until LoadTexture finishes.
    /// </summary>
    [HideInInspector]
    public int PageIndex
    {
        get
        {
            return pageIndex;
        }
        private set
        {
            // The image is cleared first so a page whose texture is still downloading shows
            // nothing rather than the previous page.
            solutionImage.texture = null;
            // The index is capped at PageCount and floored at 0, so a click past either end cannot
            // move outside that range.
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 0)
            {
                value = 0;
            }
            // The left arrow shows only after the first page, the right arrow only while a further
            // page exists; with PageCount 3 and index 2 the right arrow hides because 3 < 3 is
            // false.
            ButtonState(value > 0,value+1 < PageCount);
            pageIndex = value;
            // Every condition must hold before the texture is read: a non-empty image list, an
            // index inside imagesList and a finished download for that URL in the cache.
            if (productImags != null && productImags.Count > 0 && imagesList != null && imagesList.Count > 0 && imagesList.Count > value && imagesList[value] != null
                && insetsTextureList.ContainsKey(imagesList[value].ImageUrl)  && insetsTextureList[imagesList[value].ImageUrl] != null)
            {
                Texture tex = insetsTextureList[imagesList[value].ImageUrl];
                float ratio = (float)tex.width / tex.height;//宽高比

                if (tex != null)
                {
                    // Landscape textures take the full width and scale the height; other textures
                    // take the full height and scale the width, each capped by maxVec. For
                    // 1000x500 this gives (854, 427); for 500x1000 it gives (397, 794).
                    Vector2 size = Vector2.zero;
                    if (tex.width > tex.height)
                    {
                        size = new Vector2(maxVec.x, Mathf.Min(tex.height * maxVec.x / tex.width, maxVec.y));

                    }
                    else
                    {
                        size = new Vector2(Mathf.Min(tex.width * maxVec.y / tex.height, maxVec.x), maxVec.y);
                    }

                    // When a wide image hit the height cap it is resized to full height instead.
                    // For 1000x950 the first pass gives (854, 794) because 811 exceeds 794, and
                    // this step turns it into about (836, 794).
                    if (ratio > 1 && size.y == maxVec.y)
                    {
                        size = new Vector2(tex.width * maxVec.y / tex.height, maxVec.y);
                    }
                    else if (ratio <= 1 && size.x == maxVec.x)
                    {
                        size = new Vector2(maxVec.x, tex.height * maxVec.x / tex.width);
                    }
                    // Hiding the mask here is what removes the loading cover set in Open, so the
                    // cover stays up until the first texture is displayed.
                    try
                    {
                        solutionImage.rectTransform.sizeDelta = size;
                        solutionImage.texture = tex;
                        Mask.SetActive(false);
                    }
                    catch (System.NullReferenceException ex)
                    {
                        Debug.Log("ex : " + ex.Message);
                    }



                }
            }
        }
    }
    /// <summary>
    /// Shows or hides the two paging arrows.
    /// </summary>
    void ButtonState(bool left,bool right)
    {
        leftBtn.gameObject.SetActive(left);
        rightBtn.gameObject.SetActive(right);
    }
    public string IsContailsHtml
    {
        get;
        private set;
    }

    /// <summary>
    /// Product id string passed to the detail request; it must be set through InitItemData before
    /// Open or Reload runs.
    /// </summary>
    private string productIDS;
    private string desciption;
    /// <summary>
    /// Number of image pages, set in UpdateImags and reset to 0 by Open and Close.
    /// </summary>
    public int PageCount;
    private int pageIndex;
    /// <summary>
    /// Price currently selected in the option panel; OptionButtonCallBack, CanChoosed, isChoosed
    /// and AddClientSingleData all read it.
    /// </summary>
    private ServiceResponseProductPriceData mchoosedPrice;
    private ServiceResponseProductData itemData;
    public ServiceResponseProductData ItemData
    {
        get
        {
            return itemData;
        }
        // A null value is ignored, so Close clears the backing field directly. A product with
        // prices preselects its first price before UpdateItemData refreshes the UI.
        private set
        {
            if(value != null)
            {
                itemData = value;
                if (value.Prices.Count > 0)
                {
                    mchoosedPrice = value.Prices[0];
                }
                UpdateItemData(value);
            }

        }
    }




    /// <summary>
    /// Backing value for CanAddNumber; it can differ from the text, which stays at the last value
    /// that passed the stock check.
    /// </summary>
    private int addNumber;
    public int CanAddNumber
    {
        get
        {
            return addNumber;
        }
        private set
        {
            // The stored value never drops below 1. The text changes only for values from 1 up to
            // the selected price's stock: with stock 5, pressing plus at 5 leaves the text at 5,
            // and pressing minus at 1 leaves it at 1.
            addNumber = value <= 1 ? 1 : value;
            if (ReturnProductPrice != null)
            {
                int stockNum = ReturnProductPrice.StockCount;
                // With no selected price there is no stock limit, only the lower bound of 1.
                if (value >= 1 && value <= stockNum)
                {
                    goodsNumberTxt.text = value.ToString();
                }
            }
            else
            {
                if (value >= 1)
                {
                    goodsNumberTxt.text = value.ToString();
                }
            }

        }
    }

    /// <summary>
    /// Fills the price panel header from the price matching GetPriceID; nothing changes when no
    /// price is selected.
    /// </summary>
    void UpdateDetailInfoPanle()
    {
        ServiceResponseProductPriceData tmpPrice = ReturnProductPrice;

        if (tmpPrice != null)
        {
            priceIDTxt.text = ItemData.Name;

            // The stock line is written only for stock above 100; otherwise the text keeps
            // whatever it held before.
            if (tmpPrice.StockCount > 100)
            {
                priceStockCountTxt.text = MultilingualController.GetLocalizationStringByKey("库存") + ":" + tmpPrice.StockCount;
            }


            if (PCController.dontDisplayProductPrice)
            {
                priceFinallyPriceTxt.text = "";
                priceCrossedPriceTxt.text = "";
            }
            else
            {
                // A final price of 0 is treated as having no price, and both price texts are
                // blanked.
                if (tmpPrice.FinallyPrice == 0)
                {
                    priceFinallyPriceTxt.text = "";
                    priceCrossedPriceTxt.text = "";
                    return;
                }
                // F0 drops decimals, so a final price of 1299.4 shows as ￥1299.
                priceFinallyPriceTxt.text = string.Format("￥{0:F0}", tmpPrice.FinallyPrice);
                priceCrossedPriceTxt.text = "";

            }
        }


    }

    /// <summary>
    /// Wires every button once and prewarms ten price rows; it also creates the empty DetailInfo
    /// list, which SetDetailInfo and isExit rely on being non-null.
    /// </summary>
    public override void Init()
    {
        showPriceGame.SetActive(false);
        DetailInfo = new List<DetailsInfo>();
        orderNumberText.transform.parent.gameObject.SetActive(false);
        orderNumberText.text = "";
        // The arrows only move PageIndex by one; its setter does the clamping and image swap.
        leftBtn.onClick.AddListener(() =>
        {
            PageIndex--;
        });
        rightBtn.onClick.AddListener(() =>
        {
            PageIndex++;
        });

        // Plus and minus go through the CanAddNumber setter, which enforces the 1..stock range.
        minusBtn.onClick.AddListener(() =>
        {
            CanAddNumber--;
        });
        plusBtn.onClick.AddListener(() =>
        {
            CanAddNumber++;
        });
        closeGoodsBtn.onClick.AddListener(() =>
        {
            showPriceGame.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        });
        // Confirms the selected price into the quote list. A client must be chosen first; without
        // one, the selection panel opens and the price panel stays open.
        sureGoodsBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr()))//客户
            {
                // Users whose identity is YeZhu get no selection panel here, so the click does
                // nothing for them.
                if (ZFTools.PersonIdentity != CustomerIdentity.YeZhu)//非技师
                {
                    UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
                }
                // Returning here skips the hide and close steps below, so the user can retry after
                // picking a client.
                return;
            }
            else
            {
                // Any exception while adding is shown to the user instead of leaving the panel
                // half updated.
                try
                {
                    AddClientSingleData();
                }
                catch (System.Exception ex)
                {

                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("加入报价单失败,请关闭界面后重新尝试!") + ex.Message);
                }
            }
            
            // The price panel hides after an add attempt whether it succeeded or not.
            showPriceGame.SetActive(false);
            // If this panel's own object is already inactive, it is closed as well.
            if (!gameObject.activeSelf)
            {
                this.Close();
            }
        });
        sureOrderBtn.onClick.AddListener(() =>
        {
            ShowPricePanel(true);
        });
        // Setting GetPriceID to 0 and removing the option buttons makes the next
        // ShowPricePanel(true) rebuild them, because its early return needs an id above 1.
        closeBtn.onClick.AddListener(() =>
        {
            this.GetPriceID = 0;
            DestroyPriceOptions();
            Close();
        });
        // Opens the quote order only when a client is stored; otherwise it asks for a client
        // first.
        orderBtn.onClick.AddListener(() =>
        {
            if (string.IsNullOrEmpty(ZFTools.GetSingleItemClientJsonStr()))//客户
            {
                UIManger.Instance.OpenPanel<SingleSelectCustomerPanel>().OpenPanel(SelecCallBack);
            }
            else
            {
                QuotationOrderPanel.Instance.Open();
            }
        });

        // Flipping FavrioutState sends the change through its setter.
        AddFavBtn.onClick.AddListener(() =>
        {
            FavrioutState = !FavrioutState;
        });
        EditBtn.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<CreateProductPanel>().EditProductOpen(ItemData);
        });
        // Deletion is offered only for a parsable non-zero product id, and runs only after the
        // confirm dialog returns true.
        DeleteBtn.onClick.AddListener(() =>
        {
            int productid = 0;
            int.TryParse(productID.text, out productid);
            if (productid != 0)
            {
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("是否删除自建产品?"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", (n) =>
                 {
                     if (n)
                     {
                         ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在删除..."));
                         PCController.pcController.DeleteCustomerProduct(ZFTools.GetCustomerID(), productid, DeleteCustomerProductCallback);
                     }
                 }, false);
            }

        });
        // Both image buttons open the enlarged view of the current page, but only when that URL
        // has a cache entry; a null entry means it is still downloading and shows a tip instead.
        BiggerBtn.onClick.AddListener(() =>
        {
            if (pageIndex >= 0 && imagesList.Count > 0 && pageIndex <= imagesList.Count - 1
                && !string.IsNullOrEmpty(imagesList[pageIndex].ImageUrl) && insetsTextureList.ContainsKey(imagesList[pageIndex].ImageUrl))
            {
                if (insetsTextureList[imagesList[pageIndex].ImageUrl] != null)
                {
                    ChangePhotoBigShowPanel.Instance.ShowImage(insetsTextureList[imagesList[pageIndex].ImageUrl],-1,"");
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片下载中..."));
                }
            }
        });
        ImageShowBtn.onClick.AddListener(() =>
        {
            if (pageIndex >= 0 && imagesList.Count > 0 && pageIndex <= imagesList.Count - 1
               && !string.IsNullOrEmpty(imagesList[pageIndex].ImageUrl) && insetsTextureList.ContainsKey(imagesList[pageIndex].ImageUrl))
            {
                if (insetsTextureList[imagesList[pageIndex].ImageUrl] != null)
                {
                    ChangePhotoBigShowPanel.Instance.ShowImage(insetsTextureList[imagesList[pageIndex].ImageUrl],-1,"");
                }
                else
                {
                    ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("图片下载中..."));
                }
            }
        });
        // Opens the 3D view with the displayed name, brand and id; the id text is parsed with
        // int.Parse.
        Has3D.onClick.AddListener(() =>
        {
            UIManger.Instance.OpenPanel<ProductShow3DPanel>().OpenShow3D(productName.text, BrandName,int.Parse(productID.text));
        });
        // Opens the contact panel; an unparsable id is passed as 0.
        CallFacBtn.onClick.AddListener(() =>
        {
            int tmpProId = 0;
            int.TryParse(productID.text,out tmpProId);
            ProductContactPanel.Instance.OpenPanel(BrandName, productName.text, tmpProId);
        });
        CallFacBtn.gameObject.SetActive(true);
        // Prewarms ten rows so most products need no new instances in UpdateItemData_changePrict.
        CreatePool(10);
    }
    /// <summary>
    /// Shows the price panel with quantity 1. With checkPriceID true and an id above 1 already
    /// selected, the existing option buttons are kept; otherwise they are rebuilt and the first
    /// price is selected.
    /// </summary>
    public void ShowPricePanel(bool checkPriceID)
    {
        CanAddNumber = 1;//v2.1
        showPriceGame.SetActive(true);

        // Open sets GetPriceID to -1 and the close button sets it to 0, so the first showing after
        // either always rebuilds.
        if (checkPriceID)
        {
            if (GetPriceID > 1)
            {
                return;
            }
        }

        if (ItemData == null)
        {
            return;
        }
        // Old option objects are destroyed from the last child backwards because DestroyImmediate
        // removes a child at once and would shift the indices of the ones after it.
        if (ItemData.Prices.Count > 0)
        {
            //清除选项
            for (int i = priceParent.childCount - 1; i >= 0; i--)//清除选项
            {
                Object.DestroyImmediate(priceParent.GetChild(i).gameObject);
            }
            // Rebuilding fills selectButtonList, which the next step needs in order to simulate a
            // click.
            UpdatePriceOptions();
            // Selecting the first price and sending the first button through OptionButtonCallBack
            // sets GetPriceID and the highlight states exactly as a real click would.
            if (ItemData.Prices.Count > 0 && selectButtonList.Count > 0)
            {
                mchoosedPrice = ItemData.Prices[0];
                OptionButtonCallBack(selectButtonList[0].gameObject);
            }
        }

        // Refreshes the header even when no price options were built.
        UpdateDetailInfoPanle();
    }

    /// <summary>
    /// Closes the loading panel in every case; only a transport success that also reports
    /// IsOperationSuccess refreshes the product list and closes this panel, and anything else shows
    /// the failure tip.
    /// </summary>
    public void DeleteCustomerProductCallback(bool isSuccess, defaultData resultData)
    {
        ZFTools.CloseLoadingPanel();
        if (isSuccess)
        {
            if (resultData.IsOperationSuccess)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除成功"));
                UIManger.Instance.OpenPanel<ShowSingleProduct>().DeleteCusRefresh();

                Close();
                return;
            }
        }
        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除失败"));
    }



    /// <summary>
    /// Client record last read from the stored JSON by the GUID property.
    /// </summary>
    ClientsResponseData selectClientData;
    /// <summary>
    /// Runs after a client is chosen: shows the name on the list panel, stores the client as JSON,
    /// then loads that client's saved quote list and refreshes the counters.
    /// </summary>
    public void SelecCallBack(ClientsResponseData data)
    {
        UIManger.Instance.OpenPanel<ShowSingleProduct>().customNameTxt.text = data.Name;

        //选择客户后，把选择客户的json文件保存下来，以便本场景项目切换使用
        string jsonClient = JsonConvert.SerializeObject(data);
        ZFTools.SetSingleItemClientJsonStr(jsonClient);
        // Reading the file before any add keeps DetailInfo in step with the newly selected
        // client's saved list.
        SetDetailInfo();
        SetOrderNumebrTxt();
    }

    /// <summary>
    /// Removes option objects from last to first, for the same index reason as in ShowPricePanel.
    /// </summary>
    void DestroyPriceOptions()
    {
        for (int i = priceParent.childCount - 1; i >= 0; i--)//清除选项
        {
            Object.DestroyImmediate(priceParent.GetChild(i).gameObject);
        }
    }


    /// <summary>
    /// Adds the selected price to the quote list. If every price detail of that price points to one
    /// child product, the entry is built from that product fetched online; otherwise it is built
    /// from ItemData and saved at once.
    /// </summary>
    void AddClientSingleData()
    {
        bool isHasComSpuCategory = false;//是否有全屋化产品
        int hasComSpuCategoryId = 0;


        Dictionary<int, int> gjcsAndJsb = new Dictionary<int, int>();//key-> 全屋化产品子项产品，value-> 所选价格点对应的价格点明细记录数
        // Links from the selected price to its option details; everything below is derived from
        // this list.
        List<ServiceResponseProductPriceDetailData> gjsPriceDetalis = PriceDetailsByPrice(mchoosedPrice);
        string selectedGuiGe = null;
        // Finds the title of the selected value in the option whose title equals the localized
        // specification key; only the first such option is read.
        if (ItemData != null && ItemData.PriceOptions != null && ItemData.PriceOptionDetails != null)
        {
            //获取规格选项
            for (int i = 0; i < ItemData.PriceOptions.Count; i++)
            {
                if (itemData.PriceOptions[i] != null && itemData.PriceOptions[i].Title == MultilingualController.GetLocalizationStringByKey("规格"))
                {
                    for (int x = 0; x < gjsPriceDetalis.Count; x++)
                    {
                        if (gjsPriceDetalis[x] != null && gjsPriceDetalis[x].PriceOptionID == itemData.PriceOptions[i].ID)
                        {
                            selectedGuiGe = gjsPriceDetalis[x].PriceOptoinDetailTitle;
                            break;
                        }
                    }
                    break;
                }

            }


            // Counts, per child product id, how many of the selected price's details point to an
            // option detail bound to that child; ids of 0 or below are skipped.
            for (int i = 0; i < ItemData.PriceOptionDetails.Count; i++)
            {
                for (int j = 0; j < gjsPriceDetalis.Count; j++)
                {
                    if (gjsPriceDetalis[j] != null && ItemData.PriceOptionDetails[i] != null && gjsPriceDetalis[j].PriceOptionDetailID == ItemData.PriceOptionDetails[i].ID)
                    {
                        if (ItemData.PriceOptionDetails[i].ChildProductID != null)
                        {
                            if (ItemData.PriceOptionDetails[i].ChildProductID.Value > 0)
                            {
                                // Removing and re-adding the key is an increment of its count.
                                if (gjcsAndJsb.ContainsKey(ItemData.PriceOptionDetails[i].ChildProductID.Value))
                                {
                                    int tmpNumber = gjcsAndJsb[ItemData.PriceOptionDetails[i].ChildProductID.Value];
                                    tmpNumber++;
                                    gjcsAndJsb.Remove(ItemData.PriceOptionDetails[i].ChildProductID.Value);
                                    gjcsAndJsb.Add(ItemData.PriceOptionDetails[i].ChildProductID.Value, tmpNumber);

                                }
                                else
                                {
                                    gjcsAndJsb.Add(ItemData.PriceOptionDetails[i].ChildProductID.Value, 1);
                                }
                            }
                        }
                    }
                }
            }
        }

        // A child qualifies only when its count equals the number of the price's details. Example:
        // two details both bound to child 57 give 57 -> 2, and 2 == 2, so 57 is used.
        foreach (var item in gjcsAndJsb.Keys)
        {
            if (gjcsAndJsb[item] == gjsPriceDetalis.Count)
            {
                isHasComSpuCategory = true;
                hasComSpuCategoryId = item;
                break;
            }
        }

        // The child product path finishes later in ProductCallBack, which reads the quantity and
        // price at that time.
        if (isHasComSpuCategory)
        {
            List<string> productIds = new List<string>() { hasComSpuCategoryId.ToString() };
            // Keeps the returned Coroutine handle in returnDetial.
            returnDetial.Add(PCController.pcController.GetProductDetailOnlineController(productIds, ProductCallBack));
        }
        else
        {

            // Builds the entry from the shown product; price fields come from the price matching
            // GetPriceID and fall back to 0 or "" when none matches.
            DetailsInfo detail = new DetailsInfo();
            detail.ID = ItemData.ID.ToString();
            detail.Name = ItemData.Name;
            // The spec found above wins over the product's default specification.
            if (!string.IsNullOrEmpty(selectedGuiGe))
            {
                detail.GuiGe = selectedGuiGe;
            }
            else
            {
                detail.GuiGe = ItemData.DefaultSpecification;
            }

            detail.imageurl = ItemData.MiddleImageURL;

            detail.CompanyID = ItemData.ProductCompanyID;
            detail.CompanyName = ItemData.BrandName;
            detail.unit = ItemData.Unit;
            detail.count = GoodsCount;
            detail.price = ReturnProductPrice == null ? 0 : ReturnProductPrice.FinallyPrice;
            detail.modifyPrice = ReturnProductPrice == null ? 0 : ReturnProductPrice.FinallyPrice;
            detail.Description = ReturnProductPrice == null ? "" : ReturnProductPrice.MaterialDescription;
            detail.PriceID = ReturnProductPrice == null ? "" : GetPriceID.ToString();

         
            detail.RoomGUID = "";
            // A selected option detail bound as a specification overrides both spec values above.
            if (ReturnProductPriceOptionDetail != null && ReturnProductPriceOptionDetail.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
            {
                detail.GuiGe = ReturnProductPriceOptionDetail.Title;
            }
            // Reloads the saved list first so the merge below works on what is on disk for this
            // client.
            SetDetailInfo();

            // isExit merges an existing entry with the same PriceID and product ID by adding the
            // counts; only a new pair is appended.
            if (!isExit(detail))
            {
                DetailInfo.Add(detail);
            }
            SaveToLocal();
            SetOrderNumebrTxt();
        }

        // Shown on both paths, so in the child product case it appears before the online lookup
        // has returned.
        ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("成功加入报价单"));
    }

    /// <summary>
    /// Completes the child product path: the entry's identity, name and image come from the fetched
    /// product, while price, quantity and spec override come from this panel's current selection. A
    /// failed or empty result adds nothing.
    /// </summary>
    public void ProductCallBack(bool isSuceess, GetProductDetailsResponseData data)
    {
        if (isSuceess && data.Result.Products.Count > 0)
        {
            ServiceResponseProductData temproductData = data.Result.Products[0];
            DetailsInfo detail = new DetailsInfo();
            detail.ID = temproductData.ID.ToString();
            detail.CompanyID = temproductData.ProductCompanyID;
            detail.CompanyName = temproductData.BrandName;
            detail.Name = temproductData.Name;
            detail.GuiGe = temproductData.DefaultSpecification;
            detail.imageurl = temproductData.MiddleImageURL;
            detail.unit = temproductData.Unit;
            // Quantity is read now, so a change made while the request was pending is what gets
            // stored.
            detail.count = GoodsCount;
            detail.price = ReturnProductPrice == null ? 0 : ReturnProductPrice.FinallyPrice;
            detail.modifyPrice = ReturnProductPrice == null ? 0 : ReturnProductPrice.FinallyPrice;
            detail.Description = ReturnProductPrice == null ? "" : ReturnProductPrice.MaterialDescription;
            detail.PriceID = ReturnProductPrice == null ? "" : GetPriceID.ToString();

            detail.RoomGUID = "";
            if (ReturnProductPriceOptionDetail != null && ReturnProductPriceOptionDetail.BindType == ProductPriceOptionDetailDtoBindType.ProductPriceOptionDetailDtoSpecification)
            {
                detail.GuiGe = ReturnProductPriceOptionDetail.Title;
            }
            SetDetailInfo();

            if (!isExit(detail))
            {
                DetailInfo.Add(detail);
            }
            SaveToLocal();
            SetOrderNumebrTxt();
        }
    }

    /// <summary>
    /// Updates the quote badge on this panel and on the ShowSingleProduct panel from DetailCount,
    /// the sum of all entry counts.
    /// </summary>
    void SetOrderNumebrTxt()
    {
        // The badge and the order button are enabled only while the list holds at least one item.
        orderNumberText.transform.parent.gameObject.SetActive(DetailCount > 0);
        orderNumberText.text = DetailCount <= 0 ? "" : DetailCount.ToString();
        orderBtn.interactable = DetailCount > 0;
        // The order label is black when ordering is possible and grey otherwise.
        OrderText.color = orderBtn.interactable ? Color.black : new Color(140 / 255f, 140 / 255f, 140 / 255f, 255);

        // The list panel's order button is also dimmed to alpha 0.3 through its CanvasGroup when
        // the list is empty.
        if (UIManger.Instance.OpenPanel<ShowSingleProduct>() != null)
        {
            if (DetailCount > 0)
            {
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderNumberObj.SetActive(true);
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderNumberText.text = DetailCount.ToString();
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderBtn.interactable = true;
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderBtn.GetComponent<CanvasGroup>().alpha = 1f;
            }
            else
            {
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderNumberObj.SetActive(false);
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderNumberText.text = "";
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderBtn.interactable = false;
                UIManger.Instance.OpenPanel<ShowSingleProduct>().orderBtn.GetComponent<CanvasGroup>().alpha = 0.3f;
            }
        }
    }
    /// <summary>
    /// Returns true when an entry with the same PriceID and product ID exists, and in that case
    /// replaces it with info carrying the summed count.
    /// </summary>
    bool isExit(DetailsInfo info)
    {
        bool isex = false;
        if (DetailInfo.Count <= 0)
        {
            isex = false;
        }
        else
        {
            for (int i = 0; i < DetailInfo.Count; i++)
            {
                // Example: a saved count of 2 plus a new count of 3 leaves the new entry in that
                // slot with count 5.
                if (DetailInfo[i].PriceID == info.PriceID && DetailInfo[i].ID == info.ID)
                {
                    int prefCount = DetailInfo[i].count + info.count;
                    DetailInfo[i] = info;
                    DetailInfo[i].count = prefCount;
                    isex = true;
                    break;
                }
            }
        }
        return isex;
    }
    /// <summary>
    /// Stores the product id used by Open and Reload.
    /// </summary>
    public void InitItemData(string productIDs)
    {
        productIDS = productIDs;
    }


    /// <summary>
    /// Resets paging and price selection, hides the price rows, sets up the order badge, covers the
    /// image with the mask and requests the product; the UI fills in when DetailsCallBack runs.
    /// </summary>
    public override void Open()
    {
        base.Open();
        // A negative id makes ReturnProductPrice and ReturnProductPriceOptionDetail return null
        // until an option is selected.
        GetPriceID = -1;
        // PageIndex is set before PageCount is reset, and its setter clears the previously shown
        // texture.
        PageIndex = 0;
        PageCount = 0;

        // Price rows from a previous product are hidden; UpdateItemData_changePrict shows the ones
        // the new product needs.
        for (int i = 0; i < listNode.Count; i++)
        {
            listNode[i].gameObject.SetActive(false);
        }
        orderBtn.interactable = !ZFTools.ChangeInputTxt(orderNumberText.text);

        orderNumberText.transform.parent.gameObject.SetActive(orderBtn.interactable);
        OrderText.color = orderBtn.interactable ? Color.black : new Color(140 / 255f, 140 / 255f, 140 / 255f, 255);

        //获取产品明细
        List<string> tStrId = new List<string>();
        tStrId.Add(productIDS);
        Mask.SetActive(true);
        // DetailsCallBack assigns ItemData when the response arrives.
        var v = PCController.pcController.GetProductDetailController(tStrId, DetailsCallBack);
    }
    /// <summary>
    /// Requests the same product again without resetting paging, price selection or the mask.
    /// </summary>
    public void Reload()
    {
        //获取产品明细
        List<string> tStrId = new List<string>();
        tStrId.Add(productIDS);
        var v = PCController.pcController.GetProductDetailController(tStrId, DetailsCallBack);
    }

    /// <summary>
    /// Only a successful response with at least one product updates the panel, and only the first
    /// product is used; otherwise the server message or a "not found" tip is shown.
    /// </summary>
    public void DetailsCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (state && data.IsOperationSuccess)
        {
            if (data.Result.Products.Count > 0)
            {
                // The ItemData setter runs UpdateItemData.
                ItemData = data.Result.Products[0];
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(productIDS + MultilingualController.GetLocalizationStringByKey(" 产品信息获取失败"), 3);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3);
        }
    }
    /// <summary>
    /// Sets the favourite icon and label from the server flag and syncs favrioutSate without going
    /// through the FavrioutState setter, so no request is sent.
    /// </summary>
    void UpdateItemData_FavStatus(ServiceResponseProductData data)
    {
        try
        {
            FavImage.sprite = data.IsCustomerFavorite ? favrioutSprite : unFavrioutSprite;
            AddFavBtn.GetComponentInChildren<Text>().text = data.IsCustomerFavorite ? MultilingualController.GetLocalizationStringByKey("已收藏") : MultilingualController.GetLocalizationStringByKey("收藏");
            // The layout is rebuilt at once so the button resizes to the new label text.
            LayoutRebuilder.ForceRebuildLayoutImmediate(AddFavBtn.GetComponent<RectTransform>());
            favrioutSate = data.IsCustomerFavorite;
        }
        catch (System.Exception e)
        {
            // Errors in each UpdateItemData step are reported through diagnostics and do not stop
            // the remaining steps.
            PCExampleClass class02 = new PCExampleClass();
            string str = "SingleDetailItem UpdateItemData_FavStatus error ; " + e.Message;
            class02.UploadAppDiagnosisForError(str);
        }


    }
    /// <summary>
    /// Shows a brand logo read from a local path when logos are enabled and a file exists, sized to
    /// keep its aspect ratio; self-created products use a fixed id string instead of the company
    /// id.
    /// </summary>
    void UpdateItemData_ChangeLogo(ServiceResponseProductData data)
    {
        try
        {

            bool isSelfCreate = data.CustomerID == ZFTools.GetCustomerID();
            // Products with no company and not created by this customer get no logo.
            if (data.ProductCompanyID != 0 || isSelfCreate)
            {
                string brandIdStr = "-999";
                if (!isSelfCreate)
                {
                    brandIdStr = data.ProductCompanyID.ToString();
                }

                if (PCController.DisplayLogoOnBrochure)
                {
                    string path = ZFTools.GetLogoPath(brandIdStr);
                    if (!string.IsNullOrEmpty(path) && ZFTools.isExit(path))
                    {

                        LogoImage.gameObject.SetActive(true);
                        Texture tex = ZFTools.ReadTexture(path);
                        if (tex != null)
                        {
                            LogoImage.GetComponent<RawImage>().texture = tex;
                            tex.filterMode = FilterMode.Trilinear;
                            int width = tex.width;
                            int height = tex.height;
                            // Logos default to 200 units on their long side; square and nearly
                            // square logos use 100.
                            float hw = 200;

                            // A square logo is shown at 100x100.
                            if (width == height)
                            {
                                hw = 100;
                                if (LogoImage.GetComponent<RectTransform>() != null)
                                {
                                    LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(hw, hw);
                                }
                            }
                            else if (width > height)
                            {
                                // A wide logo keeps its width and scales its height: 400x100 has
                                // ratio 0.25 and becomes 200x50, while 400x360 has ratio 0.9 and
                                // becomes 100x90.
                                if ((float)height / width > 0.8f)
                                {
                                    hw = 100;
                                }
                                float hh = hw / width;
                                if (LogoImage.GetComponent<RectTransform>() != null)
                                {
                                    LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(hw, hh * height);
                                }
                            }
                            else
                            {
                                // A tall logo keeps its height: 100x400 becomes 50x200.
                                if ((float)width / height > 0.8f)
                                {
                                    hw = 100;
                                }
                                if (LogoImage.GetComponent<RectTransform>() != null)
                                {
                                    LogoImage.GetComponent<RectTransform>().sizeDelta = new Vector2(hw / height * width, hw);
                                }
                            }
                        }
                    }
                    else
                    {
                        LogoImage.gameObject.SetActive(false);
                    }
                }
                else
                {
                    LogoImage.gameObject.SetActive(false);
                }
            }
            else
            {
                LogoImage.gameObject.SetActive(false);
            }

        }
        catch (System.Exception e)
        {
            PCExampleClass class02 = new PCExampleClass();
            string str2 = "SingleDetailItem UpdateItemData_ChangeLogo error ; " + e.Message;
            class02.UploadAppDiagnosisForError(str2);
        }
    }
    /// <summary>
    /// Shows delete and edit only for products created by the current customer, writes the id,
    /// title and brand used by other buttons, and shows the 3D button when the product allows it.
    /// </summary>
    void UpdateItemData_changeDefBtn(ServiceResponseProductData data)
    {
        try
        {
            bool isSelfCreate = data.CustomerID == ZFTools.GetCustomerID();
            DeleteBtn.gameObject.SetActive(isSelfCreate);
            EditBtn.gameObject.SetActive(isSelfCreate);
            // Other handlers parse the product id back from this text.
            productID.text = data.ID.ToString();
            productName.text = data.Title;

            BrandName = data.BrandName;

            Has3D.transform.gameObject.SetActive(data.CanUseIn3D);//是否有3d按钮显示
        }
        catch (System.Exception e)
        {
            PCExampleClass class02 = new PCExampleClass();
            string str3 = "SingleDetailItem UpdateItemData_changeDefBtn error ; " + e.Message;
            class02.UploadAppDiagnosisForError(str3);
        }
    }
    /// <summary>
    /// Fills the info rows and shows one price row per price, reusing pooled rows.
    /// </summary>
    void UpdateItemData_changePrict(ServiceResponseProductData data)
    {
        try
        {
            ShowInfo = data;
            // Resets the bottom area's parent position for the new product.
            mBottomParent.parent.transform.localPosition = Vector3.one;

            // CreatePool grows the pool to the price count and hides every row; only the rows used
            // here are shown again.
            if (CreatePool(data.Prices.Count))
            {
                for (int p = 0; p < data.Prices.Count; p++)
                {
                    if(listNode[p] != null && listNode[p].gameObject != null)
                    {
                        listNode[p].gameObject.SetActive(true);
                        listNode[p].SetPriceDetail(data.Prices[p], data.Unit, data.DefaultSpecification);
                    }

                }
            }
        }
        catch (System.Exception e)
        {
            PCExampleClass class02 = new PCExampleClass();
            string str = "SingleDetailItem UpdateItemData_changePrict error ; " + e.Message;
            class02.UploadAppDiagnosisForError(str);
        }
    }

    /// <summary>
    /// Runs only in the PC scene; each step has its own error handling so one failure does not stop
    /// the rest.
    /// </summary>
    void UpdateItemData(ServiceResponseProductData data)
    {
        if (ZFTools.IsCurrentScene((int)SceneTypeEnum.kScene_PC))
        {
            UpdateItemData_changeDefBtn(data);
            try
            {
                // Assigning the images starts the downloads.
                ProductImages = data.ProductImages;
            }
            catch (System.Exception e)
            {
                PCExampleClass class02 = new PCExampleClass();
                string str2 = "SingleDetailItem UpdateItemData ProductImages error ; " + e.Message;
                class02.UploadAppDiagnosisForError(str2);
            }
            UpdateItemData_FavStatus(data);
            UpdateItemData_ChangeLogo(data);
            UpdateItemData_changePrict(data);
            // UpdatePriceRange sorts this list in place, so after it runs ItemData.Prices is
            // ordered from cheapest to most expensive.
            UpdatePriceRange(data.Prices);
        }
    }

    /// <summary>
    /// Last known favourite state, from the server or from the most recent toggle.
    /// </summary>
    bool favrioutSate;
    public bool FavrioutState
    {
        get
        {
            return favrioutSate;
        }
        private set
        {
            // Setting the same value does nothing.
            if (value == favrioutSate) return;
            int productID = 0;
            int.TryParse(this.productID.text, out productID);
            if (productID != 0)
            {
                // The icon and label change only when the server call reports success, but the
                // field below changes at once either way, and no call is made for a product id of
                // 0.
                ZFTools.SetFavrioutState(productID, value, (n) =>
                {
                    if (n)
                    {
                        FavImage.sprite = value ? favrioutSprite : unFavrioutSprite;
                        AddFavBtn.GetComponentInChildren<Text>().text = value ? MultilingualController.GetLocalizationStringByKey("已收藏") : MultilingualController.GetLocalizationStringByKey("收藏");
                        LayoutRebuilder.ForceRebuildLayoutImmediate(AddFavBtn.GetComponent<RectTransform>());
                    }
                });
            }
            favrioutSate = value;
        }
    }



    /// <summary>
    /// Pooled price rows under mBottomParent; the pool grows as needed and is never shrunk.
    /// </summary>
    List<PriceDetailNode> listNode;
    public GameObject titlePrefab;
    public GameObject contentPrefab;
    public GameObject contentTitlePrefab;
    public GameObject setContentPrefab;
    public Transform priceParent;
    public GameObject priceCellPrefab;
    public RawImage LogoImage;
    public Button Has3D;

    /// <summary>
    /// Makes sure at least count rows exist, then hides them all; returns false only when no row
    /// prefab is assigned.
    /// </summary>
    private bool CreatePool(int count)
    {

        if (priceCellPrefab == null)
        {
            return false;
        }
        if (listNode == null)
        {
            listNode = new List<PriceDetailNode>();
        }
        // New rows are created only for the missing slots: with 10 rows and count 12, two are
        // added.
        for (int i = listNode.Count; i < count; i++)
        {
            GameObject priceItem = Instantiate(priceCellPrefab);
            priceItem.transform.SetParent(mBottomParent, true);
            priceItem.transform.localScale = Vector3.one;
            PriceDetailNode itemNode = priceItem.GetComponent<PriceDetailNode>();
            if (itemNode == null)
            {
                itemNode = priceItem.AddComponent<PriceDetailNode>();
            }
            listNode.Add(itemNode);
        }
        for (int i = 0; i < listNode.Count; i++)
        {
            listNode[i].gameObject.SetActive(false);
        }
        return true;

    }

    /// <summary>
    /// Write-only setter that fills the info rows; which rows show depends on the current range
    /// type.
    /// </summary>
    ServiceResponseProductData showInfo;
    ServiceResponseProductData ShowInfo
    {
        set
        {
            // Type 1 shows every row. Type 0 shows category, brand, series and material only. Any
            // other value hides them all; a row is also hidden when its value is empty.
            int mCurRangeType = PCController.CurrentRangeType;
            mTitleTxt.text = MultilingualController.GetLocalizationStringByKey("标题") + string.Format("：{0}", value.Title);
            mTitleTxt.gameObject.SetActive(mCurRangeType == 1 && !string.IsNullOrEmpty(value.Title.Trim()));
            mSubTitleTxt.text = MultilingualController.GetLocalizationStringByKey("副标题") + string.Format("：{0}", value.Name);
            mSubTitleTxt.gameObject.SetActive(mCurRangeType == 1 && !string.IsNullOrEmpty(value.Name));
            string tStrCategory = string.Empty;
            // The category name is looked up from the local database by id, and is left empty when
            // not found.
            if (PCDatabase.pcDatabase.GetProductCatogory(value.CategoryID) != null)
            {
                tStrCategory = PCDatabase.pcDatabase.GetProductCatogory(value.CategoryID).Value;//Categories
            }
            mCategoryTxt.text = MultilingualController.GetLocalizationStringByKey("类别") + string.Format("：{0}", tStrCategory);
            mCategoryTxt.gameObject.SetActive((mCurRangeType == 0 || mCurRangeType == 1) && !string.IsNullOrEmpty(tStrCategory));

            mBrandTxt.text = MultilingualController.GetLocalizationStringByKey("品牌") + string.Format("：{0}", value.BrandName);
            mBrandTxt.gameObject.SetActive((mCurRangeType == 0 || mCurRangeType == 1) && !string.IsNullOrEmpty(value.BrandName));
            mSeriesTxt.text = MultilingualController.GetLocalizationStringByKey("系列") + string.Format("：{0}", value.SeriesName);
            mSeriesTxt.gameObject.SetActive((mCurRangeType == 0 || mCurRangeType == 1) && !string.IsNullOrEmpty(value.SeriesName));
            mStyleTxt.text = MultilingualController.GetLocalizationStringByKey("风格") + string.Format("：{0}", value.Style);
            mStyleTxt.gameObject.SetActive(mCurRangeType == 1 && !string.IsNullOrEmpty(value.Style));
            mMatCategroyTxt.text = MultilingualController.GetLocalizationStringByKey("材质") + string.Format("：{0}", value.Meterial);
            mMatCategroyTxt.gameObject.SetActive((mCurRangeType == 0 || mCurRangeType == 1) && !string.IsNullOrEmpty(value.Meterial));
        }
    }


    //v2.1新增组件
    public Text mTitleTxt;//标题
    public Text mSubTitleTxt;//副标题
    public Text mBrandTxt;//品牌
    public Text mCategoryTxt;//分类
    public Text mSeriesTxt;//系列
    public Text mStyleTxt;//风格
    public Text mMatCategroyTxt;//材质
    /// <summary>
    /// Parent that new price rows are attached to.
    /// </summary>
    public Transform mBottomParent;
    //底部规格截止分界线位置

    void UpdatePriceRange(List<ServiceResponseProductPriceData> dataPrices)
    {



        // With prices hidden, the range text is blank.
        if (PCController.dontDisplayProductPrice)
        {
            priceText.text = "";
            return;
        }
        // No prices means no range text.
        if (dataPrices.Count < 1) { priceText.text = ""; return; }
        if (dataPrices.Count >= 2)
        {
            // Sorts by final price so the first and last give the range: 300, 120 and 450 show as
            // ￥120～￥450.
            dataPrices.Sort((a, b) =>
            {
                return a.FinallyPrice.CompareTo(b.FinallyPrice);
            });
            priceText.text = string.Format("￥{0}～￥{1}", dataPrices[0].FinallyPrice, dataPrices[dataPrices.Count - 1].FinallyPrice);
        }
        else
        {
            // A single price is shown only when above 0; otherwise priceText keeps its previous
            // content.
            if (dataPrices[0].FinallyPrice > 0)
            {
                priceText.text = string.Format("￥{0}", dataPrices[0].FinallyPrice);
            }
        }
    }

    /// <summary>
    /// Starts a download for each new, non-empty URL; it does nothing while the object is inactive,
    /// since coroutines need an active object.
    /// </summary>
    void UpdateImags(List<ServiceResponseProductImageData> images)
    {
        if (this != null && this.gameObject != null && gameObject.activeSelf)
        {
            imagesList = images;
            PageCount = imagesList.Count;
            for (int i = 0; i < images.Count; i++)
            {
                // The null placeholder marks the URL as in progress, so the same URL is not
                // requested twice.
                if (!string.IsNullOrEmpty(images[i].ImageUrl) && !insetsTextureList.ContainsKey(images[i].ImageUrl))
                {
                    insetsTextureList.Add(images[i].ImageUrl, null);
                    StartCoroutine(LoadTexture(images[i].ImageUrl));
                }
            }
        }

    }

    /// <summary>
    /// Downloads one image, stores it in the cache slot reserved for its URL and shows it if the
    /// first page is still empty.
    /// </summary>
    IEnumerator LoadTexture(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            if (www.isDone && www.bytes.Length > 0)
            {
                // The 1x1 texture is a starting size; LoadImage replaces it with the image's real
                // size.
                Texture2D tex2d = new Texture2D(1, 1, TextureFormat.RGBA32, false);
                tex2d.LoadImage(www.bytes);
                tex2d.Apply();
                Texture2D tx2d = ZFTools.SetTextureUseMipMap(tex2d);
                // Only a slot still holding its null placeholder takes the texture; a slot filled
                // meanwhile keeps its first texture.
                if (insetsTextureList.ContainsKey(url))
                {
                    if (insetsTextureList[url] == null)
                    {
                        insetsTextureList[url] = tx2d;
                    }
                }
                // A texture that did not end up in the cache, for instance because Close cleared
                // it during the download, is destroyed.
                if (tx2d != null && (!insetsTextureList.ContainsKey(url) || insetsTextureList[url] != tx2d))
                {
                    Destroy(tx2d);
                }
                // Re-setting page 0 displays the first image as soon as it arrives; other pages
                // show their image the next time they are selected.
                if (PageIndex == 0 && solutionImage.texture == null)
                {
                    PageIndex = 0;
                }
            }
        }
    }


    /// <summary>
    /// Option buttons of the current panel in creation order; ShowPricePanel clicks the first one
    /// to set the default selection.
    /// </summary>
    List<PriceOptionButtonNode> selectButtonList = new List<PriceOptionButtonNode>();
    /// <summary>
    /// Builds, for each price option, a title and a grid of buttons, one per distinct option detail
    /// of that option.
    /// </summary>
    void UpdatePriceOptions()
    {
        if (selectButtonList.Count > 0)
        {
            selectButtonList.Clear();
        }

        for (int i = 0; i < ItemData.PriceOptions.Count; i++)
        {
            ServiceResponseProductPriceOptionData priceOption = ItemData.PriceOptions[i];
            GameObject priceOptionTitleObj = Instantiate(titlePrefab);
            priceOptionTitleObj.name = priceOption.Title; // btn UI设置名字
            priceOptionTitleObj.transform.localEulerAngles = Vector3.zero;
            priceOptionTitleObj.transform.SetParent(priceParent);
            priceOptionTitleObj.transform.localScale = Vector3.one;
            Text title = priceOptionTitleObj.GetComponent<Text>();
            title.text = priceOption.Title + ":";//价格点标题
            GameObject priceOptionSetObj = Instantiate(setContentPrefab);
            // Display type 0 is a text grid with 150x40 cells; any other type is an image grid
            // with 90x80 cells.
            if (priceOption.DisplayType == 0)
            {
                GridLayoutGroup glayout = priceOptionSetObj.GetComponent<GridLayoutGroup>();
                glayout.spacing = new Vector2(5, 8);
                glayout.cellSize = new Vector2(150, 40);
            }
            else
            {
                GridLayoutGroup glayout = priceOptionSetObj.GetComponent<GridLayoutGroup>();
                glayout.cellSize = new Vector2(90, 80);
            }

            priceOptionSetObj.name = priceOption.Title + "Panel";
            priceOptionSetObj.transform.localEulerAngles = Vector3.zero;
            priceOptionSetObj.transform.SetParent(priceParent);
            priceOptionSetObj.transform.localScale = Vector3.one;
            List<int> priceOptionDetailIDs = new List<int>();
            for (int j = 0; j < ItemData.PriceOptionDetails.Count; j++)
            {
                ServiceResponseProductPriceOptionDetailData priceOptionDetail = ItemData.PriceOptionDetails[j];
                // Option details with a repeated ID are skipped inside the same option, so each ID
                // gets one button.
                if (priceOption.ID == priceOptionDetail.PriceOptionID && !priceOptionDetailIDs.Contains(priceOptionDetail.ID))
                {
                    priceOptionDetailIDs.Add(priceOptionDetail.ID);
                    GameObject contentObj = null;
                    // Type 0 uses the text button prefab at font size 17; other types use the
                    // image prefab at size 12.
                    if (priceOptionDetail.DisplayType == 0)
                    {
                        contentObj = Instantiate(contentTitlePrefab);//价格点明细
                    }
                    else
                    {
                        contentObj = Instantiate(contentPrefab);//价格点明细
                    }
                    if (priceOptionDetail.DisplayType == 0)
                    {
                        contentObj.transform.GetComponentInChildren<Text>().fontSize = 17;
                    }
                    else
                    {
                        contentObj.transform.GetComponentInChildren<Text>().fontSize = 12;
                    }
                    contentObj.transform.GetComponentInChildren<Text>().color = Color.black;

                    contentObj.name = priceOptionDetail.Title;
                    contentObj.transform.localEulerAngles = Vector3.zero;
                    contentObj.transform.SetParent(priceOptionSetObj.transform);
                    contentObj.transform.localScale = Vector3.one;
                    PriceOptionButtonNode priceOptionBtnNode = contentObj.GetComponent<PriceOptionButtonNode>();
                    if (priceOptionBtnNode == null)
                    {
                        priceOptionBtnNode = contentObj.AddComponent<PriceOptionButtonNode>();
                    }
                    priceOptionBtnNode.priceOptionDetailData = priceOptionDetail;
                    // Interactability comes from CanChoosed, which works on the option details of
                    // mchoosedPrice.
                    priceOptionBtnNode.GetComponent<Button>().interactable = CanChoosed(priceOptionBtnNode.priceOptionDetailData);
                    // The button is highlighted when its option detail belongs to the selected
                    // price.
                    priceOptionBtnNode.SelectState = isChoosed(priceOptionBtnNode.priceOptionDetailData);

                    if (priceOptionDetail.DisplayType == 0)
                    {
                        priceOptionBtnNode.ContextTitle = priceOptionDetail.Title;
                    }
                    else
                    {
                        priceOptionBtnNode.ContextTitle = priceOptionDetail.Title;
                        priceOptionBtnNode.ContextImageURL = priceOptionDetail.TitleImageURL;
                        // Images load on this component's coroutines while it is active; otherwise
                        // the loading is handed to the ShowSingleProduct panel.
                        if (this != null && this.gameObject != null && gameObject.activeSelf)
                        {
                            StartCoroutine(LoadSprite(priceOptionDetail.TitleImageURL, priceOptionBtnNode.ContentImage));
                        }
                        else
                        {
                            UIManger.Instance.OpenPanel<ShowSingleProduct>().LoadTitleImageSprite(priceOptionDetail.TitleImageURL, priceOptionBtnNode.ContentImage);
                        }
                    }



                    selectButtonList.Add(priceOptionBtnNode);
                    // Removing the handler before adding it keeps a reused node from being
                    // subscribed twice.
                    priceOptionBtnNode.CallBack -= OptionButtonCallBack;
                    priceOptionBtnNode.CallBack += OptionButtonCallBack;

                }

            }

            priceOptionDetailIDs.Clear();
            priceOptionDetailIDs = null;
        }
    }


    /// <summary>
    /// Turns a clicked option button into a price: on a match it stores the price and its id, then
    /// refreshes highlight and interactable state on every button. The header refresh runs even
    /// when no price matched.
    /// </summary>
    void OptionButtonCallBack(GameObject go)
    {
        if (go != null)
        {
            PriceOptionButtonNode priceNode = go.GetComponent<PriceOptionButtonNode>();
            if (priceNode != null)
            {
                // changeChoosePrice keeps the current values of the other options and swaps in the
                // clicked one.
                ServiceResponseProductPriceData canChoosedPrice = changeChoosePrice(priceNode.priceOptionDetailData);
                if (canChoosedPrice != null)
                {
                    mchoosedPrice = canChoosedPrice;
                    GetPriceID = mchoosedPrice.ID;
                    for (int i = 0; i < selectButtonList.Count; i++)
                    {
                        selectButtonList[i].SelectState = isChoosed(selectButtonList[i].priceOptionDetailData);
                        // Every button's interactable state is computed from the clicked node's
                        // data after the new price is set.
                        selectButtonList[i].transform.GetComponent<Button>().interactable = CanChoosed(priceNode.priceOptionDetailData);
                    }
                }
            }
            UpdateDetailInfoPanle();
        }
    }

    /// <summary>
    /// Loads a button image from a URL; an empty URL clears the image, and a failed download leaves
    /// it unchanged.
    /// </summary>
    IEnumerator LoadSprite(string url, Image image)
    {
        if (string.IsNullOrEmpty(url))
        {
            image.sprite = null;
            yield return 0;
        }
        else
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D tex = www.texture;
                Sprite sp = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
                image.sprite = sp;
            }
        }
    }
    /// <summary>
    /// Id of the selected price; -1 after Open, 0 after the close button, and the price's ID after
    /// an option is selected.
    /// </summary>
    private int GetPriceID { get; set; }
    /// <summary>
    /// Finds the price in ItemData.Prices whose ID equals GetPriceID, or null when the id is
    /// negative or matches nothing.
    /// </summary>
    ServiceResponseProductPriceData ReturnProductPrice
    {
        get
        {
            ServiceResponseProductPriceData tmpPrice = null;

            if (GetPriceID < 0) { return tmpPrice; }
            foreach (var item in ItemData.Prices)
            {
                if (item.ID == GetPriceID)
                {
                    tmpPrice = item;
                    break;
                }
            }
            return tmpPrice;
        }
    }

    /// <summary>
    /// Returns the option detail linked to the first price detail of the selected price, or null
    /// when nothing is selected or no link is found.
    /// </summary>
    ServiceResponseProductPriceOptionDetailData ReturnProductPriceOptionDetail
    {
        get
        {

            ServiceResponseProductPriceOptionDetailData detail = null;
            if (ItemData == null || GetPriceID < 0) { return detail; }
            foreach (var item in ItemData.PriceDetails)
            {
                if (item.PriceID == GetPriceID)
                {
                    foreach (var item1 in ItemData.PriceOptionDetails)
                    {
                        if (item1.ID == item.PriceOptionDetailID)
                        {
                            detail = item1;
                            break;
                        }
                    }
                    break;
                }
            }
            return detail;
        }
    }

    //** 以下方法全部为价格点选择相关方法内容

    bool CanChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        //^获取已选择的价格点详细信息
        List<int> choosedPriceOptiondetailIDs = PriceOptiondetailIDsByPrice(mchoosedPrice);
        // Returns true when some price contains all the option details of mchoosedPrice.
        List<ServiceResponseProductPriceOptionDetailData> tmpPriceOptionDetails = PriceOptiondetailsByPriceOptiondetailIDs(choosedPriceOptiondetailIDs);
        return PriceOptionDetailsIsInOnePriceGroup(tmpPriceOptionDetails);
    }
    /// <summary>
    /// 判断当前BTN是否属于已选中状态
    /// </summary>
    bool isChoosed(ServiceResponseProductPriceOptionDetailData BtnPriceOptionDetail)
    {
        // Checks the button's option detail ID against the IDs linked to the selected price.
        bool choosed = false;

        List<int> choosedPriceOptiondetailIDs = PriceOptiondetailIDsByPrice(mchoosedPrice);
        for (int i = 0; i < choosedPriceOptiondetailIDs.Count; i++)
        {
            if (BtnPriceOptionDetail.ID == choosedPriceOptiondetailIDs[i])
            {
                choosed = true;
                break;
            }
        }

        return choosed;
    }

    //^提供一系列的价格点选项，判断是否符合现有规定
    /// <summary>
    /// 提供一系列的价格点选项，判断是否符合现有规定
    /// </summary>
    bool PriceOptionDetailsIsInOnePriceGroup(List<ServiceResponseProductPriceOptionDetailData> tPriceOptionDetails)
    {
        // Returns true as soon as one price's detail IDs include every given option detail. An
        // empty list returns true when at least one price exists; with no prices it returns false.
        bool isCanChoosed = false;
        for (int m = 0; m < ItemData.Prices.Count; m++)
        {
            List<ServiceResponseProductPriceDetailData> tmPriceDetails = PriceDetailsByPrice(ItemData.Prices[m]);
            List<int> priceOptionDetailIDs = new List<int>();

            for (int n = 0; n < tmPriceDetails.Count; n++)
            {
                priceOptionDetailIDs.Add(tmPriceDetails[n].PriceOptionDetailID);
            }


            isCanChoosed = true;
            for (int i = 0; i < tPriceOptionDetails.Count; i++)
            {
                if (!priceOptionDetailIDs.Contains(tPriceOptionDetails[i].ID))
                {
                    isCanChoosed = false;
                    break;
                }
            }
            if (isCanChoosed)
            {
                break;
            }
        }
        return isCanChoosed;
    }

    //^根据传入的价格点列表Price,获取总关联的价格点详细信息列表PriceDetail[],并列出相关的价格点详细信息累计列表priceOptionDetails[]
    /// <summary>
    /// 根据传入的价格点列表Price,获取总关联的价格点详细信息列表PriceDetail[],并列出相关的价格点详细信息累计列表priceOptionDetails[]
    /// </summary>
    List<ServiceResponseProductPriceDetailData> PriceDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        // Returns the price details whose PriceID matches the given price, or an empty list for a
        // null price or missing data.
        List<ServiceResponseProductPriceDetailData> tArr = new List<ServiceResponseProductPriceDetailData>();
        if (tPrice == null || ItemData == null || ItemData.PriceDetails == null || ItemData.PriceDetails.Count == 0)
        {
            return tArr;
        }
        for (int i = 0; i < ItemData.PriceDetails.Count; i++)
        {
            if (tPrice.ID == ItemData.PriceDetails[i].PriceID)
            {
                tArr.Add(ItemData.PriceDetails[i]);
            }

        }
        return tArr;
    }
    //^传入需要查找的价格点，查找出相对应的价格点详细信息
    /// <summary>
    /// 传入需要查找的价格点，查找出相对应的价格点详细信息,并获取规格接口IDs
    /// </summary>
    /// <param name="tPrice"></param>
    /// <returns></returns>
    List<int> PriceOptiondetailIDsByPrice(ServiceResponseProductPriceData tPrice)
    {
        // Returns the option detail IDs linked to the given price, in ItemData.PriceDetails order;
        // a null price gives an empty list.
        List<int> newPriceDetails = new List<int>();

        for (int i = 0; i < ItemData.PriceDetails.Count; i++)
        {
            if (tPrice != null)
            {
                if (ItemData.PriceDetails[i] != null)
                {
                    if (tPrice.ID == ItemData.PriceDetails[i].PriceID)
                    {
                        newPriceDetails.Add(ItemData.PriceDetails[i].PriceOptionDetailID);
                    }
                }
            }
        }
        return newPriceDetails;
    }

    //^根据传入的价格点List<Int>列表，推送出查找到的详细信息的ProductPriceOptionDetailDtos
    /// <summary>
    /// 根据传入的价格点List<Int>列表，推送出查找到的详细信息的ProductPriceOptionDetailDtos
    /// </summary>
    List<ServiceResponseProductPriceOptionDetailData> PriceOptiondetailsByPriceOptiondetailIDs(List<int> PriceOptiondetailIDs)
    {
        // Maps IDs to option detail objects; the result follows ItemData.PriceOptionDetails order,
        // not the order of the IDs given.
        List<ServiceResponseProductPriceOptionDetailData> retrunPriceOptionDetils = new List<ServiceResponseProductPriceOptionDetailData>();

        // 因为ID会重复所以，需要过滤一下
        List<int> countIds = new List<int>();
        for (int i = 0; i < ItemData.PriceOptionDetails.Count; i++)
        {
            // Only the first option detail with a given ID is used.
            if (!countIds.Contains(ItemData.PriceOptionDetails[i].ID))
            {
                for (int x = 0; x < PriceOptiondetailIDs.Count; x++)
                {

                    if (PriceOptiondetailIDs[x] == ItemData.PriceOptionDetails[i].ID)
                    {
                        countIds.Add(ItemData.PriceOptionDetails[i].ID);
                        retrunPriceOptionDetils.Add(ItemData.PriceOptionDetails[i]);
                    }
                }

            }

        }

        return retrunPriceOptionDetils;
    }
    //^根据价格点查找对应的详细信息列表
    /// <summary>
    /// 根据价格点查找对应的详细信息列表
    /// </summary>
    List<ServiceResponseProductPriceOptionDetailData> ProductPriceOptionDetailsByPrice(ServiceResponseProductPriceData tPrice)
    {
        //^获取价格点中所包含的价格详细信息
        List<ServiceResponseProductPriceDetailData> tmpPriceDetails = PriceDetailsByPrice(tPrice);
        // Option detail IDs of the price, turned into option detail objects below.
        List<int> tmpPriceOptionDetailIDs = new List<int>();

        //^获取价格详细信息对应的临时储存的价格点ID列表
        for (int i = 0; i < tmpPriceDetails.Count; i++)
        {
            tmpPriceOptionDetailIDs.Add(tmpPriceDetails[i].PriceOptionDetailID);
        }
        return PriceOptiondetailsByPriceOptiondetailIDs(tmpPriceOptionDetailIDs);
    }
    //^根据价格点详细信息组合返回对应的价格点
    /// <summary>
    /// 根据价格点详细信息组合返回对应的价格点
    /// </summary>
    ServiceResponseProductPriceData PriceByProductPriceOptionDetails(List<ServiceResponseProductPriceOptionDetailData> PriceOptionDetails, ServiceResponseProductPriceOptionDetailData btnCanChoosedOptionDetail)
    {
        // Finds the price whose details contain a whole combination of option details, one per
        // option; when none fits, it falls back to a price containing the clicked detail.
        ServiceResponseProductPriceData tmpPrice = null;

        // Tracks the last price scanned so far that contains the clicked option detail.
        ServiceResponseProductPriceData backUpPrice = null;  //备用情况  当子的关联项拖不动父级

        // A combination that does not cover every option returns null, and changeChoosePrice falls
        // back on its own search.
        if (PriceOptionDetails.Count != ItemData.PriceOptions.Count)
        {
            return tmpPrice;
        }
        else
        {
            ServiceResponseProductPriceData tmpPriceD = new ServiceResponseProductPriceData();
            for (int i = 0; i < ItemData.Prices.Count; i++)
            {
                tmpPriceD = ItemData.Prices[i];
                List<ServiceResponseProductPriceDetailData> allPriceDetails = PriceDetailsByPrice(tmpPriceD);

                List<int> allPriceOptiondetailIDs = new List<int>();
                for (int n = 0; n < allPriceDetails.Count; n++)
                {
                    ServiceResponseProductPriceDetailData thePriceDetial = allPriceDetails[n];
                    allPriceOptiondetailIDs.Add(allPriceDetails[n].PriceOptionDetailID);
                    // Example: options colour and size, current price red-M, click L. If a price
                    // with red and L exists it is chosen; otherwise a price that contains L is
                    // used.
                    if (thePriceDetial.PriceOptionDetailID == btnCanChoosedOptionDetail.ID)
                    {
                        backUpPrice = tmpPriceD;
                    }
                }
                bool isContains = true;
                for (int j = 0; j < PriceOptionDetails.Count; j++)
                {
                    if (!allPriceOptiondetailIDs.Contains(PriceOptionDetails[j].ID))
                    {
                        isContains = false;
                        break;
                    }
                }

                // The first full match ends the scan; until then the result holds the fallback.
                if (isContains)
                {
                    tmpPrice = tmpPriceD;
                    break;
                }
                else
                {
                    tmpPrice = backUpPrice;
                }
            }


        }
        return tmpPrice;
    }

    /// <summary>
    /// 改变默认价格点之一 主要是获取价格点的方案
    /// </summary>
    /// <param name="btnCanChoosedPriceOptionDetail">当前点击的选项信息底层数据</param>
    /// <returns></returns>
    ServiceResponseProductPriceData changeChoosePrice(ServiceResponseProductPriceOptionDetailData btnCanChoosedPriceOptionDetail)
    {
        //^当前先前存储的价格点

        List<ServiceResponseProductPriceOptionDetailData> tPriceOptionDetails = ProductPriceOptionDetailsByPrice(mchoosedPrice);


        //^根据item id 匹配priceOption
        for (int i = 0; i < tPriceOptionDetails.Count; i++)
        {
            // Replaces the entry in the clicked option's group, so other options keep their
            // current values.
            if (btnCanChoosedPriceOptionDetail.PriceOptionID == tPriceOptionDetails[i].PriceOptionID)
            {
                tPriceOptionDetails[i] = btnCanChoosedPriceOptionDetail;
            }
        }

        // The clicked detail is also passed in so a fallback price can be found when the full
        // combination has no price.
        ServiceResponseProductPriceData tPrice = PriceByProductPriceOptionDetails(tPriceOptionDetails, btnCanChoosedPriceOptionDetail);

        // When nothing matched, the first price detail linked to the clicked option detail gives
        // the price; null is returned when there is none.
        if (tPrice == null)
        {
            if (ItemData != null && ItemData.PriceDetails != null && ItemData.PriceDetails.Count > 0 && ItemData.Prices != null && ItemData.Prices.Count > 0)
            {
                for (int y = 0; y < ItemData.PriceDetails.Count; ++y)
                {
                    if (btnCanChoosedPriceOptionDetail.ID == ItemData.PriceDetails[y].PriceOptionDetailID)
                    {
                        for (int x = 0; x < ItemData.Prices.Count; ++x)
                        {
                            if (ItemData.Prices[x].ID == ItemData.PriceDetails[y].PriceID)
                            {
                                tPrice = itemData.Prices[x];
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }

        return tPrice;
    }

    /// <summary>
    /// Quote entries of the selected client, loaded from and written back to that client's file.
    /// </summary>
    List<DetailsInfo> detailInfo;
    public List<DetailsInfo> DetailInfo
    {
        get
        {
            return detailInfo;
        }
        set
        {
            detailInfo = value;
        }
    }

    /// <summary>
    /// Total quantity over all entries, not the number of entries: counts 2 and 3 give 5.
    /// </summary>
    public int DetailCount
    {
        get
        {
            int count = 0;
            if (DetailInfo != null)
            {
                foreach (DetailsInfo detail in DetailInfo)
                {
                    count += detail.count;
                }
            }
            return count;
        }
    }



    /// <summary>
    /// 重新调取报价单
    /// </summary>
    public void ResetProductInfo()
    {
        // Replaces the in-memory list with the saved file when one exists, then refreshes the
        // badges.
        if (!string.IsNullOrEmpty(ExitSingleItem))
        {
            WriteData exitData = JsonConvert.DeserializeObject<WriteData>(ExitSingleItem);
            DetailInfo = exitData.info;
            SetOrderNumebrTxt();
        }
    }


    #region 保存到本地相关

    /// <summary>
    /// Deserializes the stored client JSON on every read and returns its GUID, or "" when no client
    /// could be read.
    /// </summary>
    string GUID
    {
        get
        {

            selectClientData = JsonConvert.DeserializeObject<ClientsResponseData>(ZFTools.GetSingleItemClientJsonStr());
            if (selectClientData != null)
            {
                return selectClientData.GUID;
            }
            return "";
        }
    }
    /// <summary>
    /// Serializes the list for saving. An existing file keeps its other fields and gets the new
    /// list; a new file gets the first entry's image and a freshly generated GUID, so DetailInfo
    /// must hold at least one entry.
    /// </summary>
    public string AssembleData
    {
        get
        {
            WriteData writeData = null;
            if (!string.IsNullOrEmpty(ExitSingleItem))
            {//先获取本地数据重新设置产品清单更新保存到本地
                writeData = JsonConvert.DeserializeObject<WriteData>(ExitSingleItem);
                writeData.info = DetailInfo;
            }
            else
            {
                writeData = new WriteData();
                writeData.info = DetailInfo;
                writeData.ImageUrl = DetailInfo[0].imageurl;
                writeData.GUID = System.Guid.NewGuid().ToString();
            }


            return JsonConvert.SerializeObject(writeData);
        }
    }

    void SaveToLocal()
    {
        // Each client has a file named by the client GUID in ZFTools.GeneralPath; the directory is
        // created when missing.
        string path = ZFTools.GeneralPath + "/" + GUID + ".txt";
        if (!System.IO.Directory.Exists(ZFTools.GeneralPath))
        {
            System.IO.Directory.CreateDirectory(ZFTools.GeneralPath);
        }

        // Both branches write the full serialized list, replacing any earlier content.
        if (System.IO.File.Exists(path))
        {
            //文件存在就把里面内容读取覆盖
            byte[] vs = System.Text.Encoding.UTF8.GetBytes(AssembleData);
            ZFTools.FileWrite(path, vs);
        }
        else
        {
            System.IO.FileInfo m_Info = new System.IO.FileInfo(path);
            byte[] vs = System.Text.Encoding.UTF8.GetBytes(AssembleData);
            ZFTools.FileWrite(path, vs);
        }
    }

    /// <summary>
    /// Path of the current client's file, or empty when no client is stored.
    /// </summary>
    public string TxtPath
    {
        get
        {
            if (!string.IsNullOrEmpty(GUID))
            {
                return ZFTools.GeneralPath + "/" + GUID + ".txt";
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Text of the current client's saved file, or empty when there is no client or no file.
    /// </summary>
    public string ExitSingleItem
    {
        get
        {
            if (!string.IsNullOrEmpty(GUID))
            {
                if (System.IO.File.Exists(TxtPath))
                {
                    return System.IO.File.ReadAllText(TxtPath, System.Text.Encoding.UTF8);
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                return string.Empty;
            }
        }
    }

    /// <summary>
    /// Replaces DetailInfo with the saved list, or empties it when nothing is saved, so entries
    /// from another client do not carry over.
    /// </summary>
    void SetDetailInfo()
    {
        if (!string.IsNullOrEmpty(ExitSingleItem))
        {
            WriteData exitData = JsonConvert.DeserializeObject<WriteData>(ExitSingleItem);
            DetailInfo = exitData.info;
        }
        else
        {
            DetailInfo.Clear();
        }
    }

    /// <summary>
    /// Reads the current client's file, or returns empty when it is missing.
    /// </summary>
    string ReadSaveData()
    {
        if (System.IO.File.Exists(TxtPath))
        {
            return System.IO.File.ReadAllText(TxtPath, System.Text.Encoding.UTF8);
        }
        return string.Empty;
    }

    #endregion

    /// <summary>
    /// Holds the Coroutine handles returned by child product lookups in AddClientSingleData.
    /// </summary>
    List<Coroutine> returnDetial = new List<Coroutine>();

    /// <summary>
    /// Frees the downloaded textures, plays the close animation, stops this component's coroutines
    /// and resets the product, image and paging state for the next Open.
    /// </summary>
    public override void Close()
    {
        // Cached textures are destroyed here and the cache is emptied, so a download still in
        // progress would destroy its own result in LoadTexture.
        foreach (var cachedTex in insetsTextureList.Values)
        {
            if (cachedTex != null)
            {
                Destroy(cachedTex);
            }
        }
        insetsTextureList.Clear();
        GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        StopAllCoroutines();
        // The backing field is set directly because the ItemData setter ignores null.
        itemData = null;
        solutionImage.texture = null;
        // Setting ProductImages to null only resets the list; the setter starts no downloads for
        // null.
        if (ProductImages != null && ProductImages.Count > 0)
        {
            ProductImages = null;
        }


        // Resetting the page also clears the shown texture.
        PageIndex = 0;
        PageCount = 0;
    }
}
