/*
 * Shows a paged grid of products recommended for the product in ProductID, fetched through
 * PCController and built from the ProductItem template under AssortTrans. Init wires the toggle,
 * previous and next buttons and the page-jump field so that each one changes PageIndex and then
 * calls GetAssort. GetAssort clears the grid, locks the controls and requests one page.
 * RecommedCallBack stores the returned products in PCDatabase, recomputes PageCount from the
 * record count and builds one item per product with its image, logo, VIP lock and hover-tip text.
 * Close resets the product, the paging and the grid, so the next opening starts empty.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AssortPanelCtl : MonoBehaviour
{
    public Toggle assortTog;
    public GameObject ProductItem;
    public GameObject NoAssort;
    public GameObject LoadImage;
    public GameObject BiggerShow;
    public Transform AssortTrans;
    public InputField jumpField;
    public Text PageCountText;
    public Button lastBtn;
    public Button nextBtn;

    /// <summary>
    /// The setter clamps into 1..PageCount, and the lower bound is checked last, so it wins. With
    /// PageCount 3, 5 becomes 3 and 0 becomes 1; with PageCount 0, every value becomes 1.
    /// </summary>
    public int PageIndex
    {
        get { return pageIndex; }
        private set
        {
            if (value >= PageCount)
            {
                value = PageCount;
            }
            if (value <= 1)
            {
                value = 1;
            }
            pageIndex = value;
        }
    }
    public int PageCount
    {
        get { return pageCount; }
        // The setter also sets the arrow buttons before storing the count. One page or fewer
        // disables both buttons, more pages while on page 1 enables only next, and any other case
        // leaves the buttons as they are.
        private set { if (value <= 1) { ButtonState(false, false); } else if (value > 1 && PageIndex == 1) { ButtonState(false, true); } pageCount = value; }
    }

    public int ProductID;
    private int pageIndex = 1;
    private int pageCount;
    /// <summary>
    /// Local position applied to the first child of every item's Tip object in RecommedCallBack.
    /// </summary>
    private Vector3 showimageVec = new Vector3(-330, -97, 0);

    private void ButtonState(bool left, bool right)
    {
        lastBtn.interactable = left;
        nextBtn.interactable = right;
    }

    public void Init()
    {
        // Turning the toggle on reloads from page 1; turning it off only hides the enlarged
        // preview.
        assortTog.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                PageIndex = 1;
                GetAssort();
            }
            else
            {
                BiggerShow.SetActive(false);
            }
        });
        lastBtn.onClick.AddListener(() =>
        {
            PageIndex--;
            GetAssort();
        });
        nextBtn.onClick.AddListener(() =>
        {
            PageIndex++;
            GetAssort();
        });
        jumpField.onEndEdit.AddListener(a =>
        {
            int i;
            // The event argument is ignored and the field text is parsed instead. Text that isn't
            // a number leaves i at 0, which the next line turns into page 1. With 4 pages, "9"
            // goes to page 4 and "-2" goes to page 1.
            int.TryParse(jumpField.text, out i);
            PageIndex = i <= PageCount ? (i >= 1 ? i : 1) : PageCount;
            GetAssort();
        });
    }
    public void GetAssort()
    {
        // Clears the grid and disables the arrows and the jump field while loading;
        // RecommedCallBack turns them back on.
        DestroyAssort();
        ButtonState(false, false);
        jumpField.enabled = false;
        LoadImage.SetActive(true);
        // With ProductID 0 no request is made, and the loading image and locked controls stay as
        // set above.
        if (ProductID != 0)
        {
            List<int> ids = new List<int>();
            ids.Add(ProductID);
            List<ServiceResponseProductData> dataList = PCDatabase.pcDatabase.GetProduct(ids);
            int seriesID = 0;
            // The series ID is taken from the local database only when exactly one record matches;
            // otherwise 0 is sent.
            if (dataList.Count == 1)
            {
                seriesID = dataList[0].SeriesID;
            }
            PCController.pcController.GetRecommedProducts(ZFTools.GetCustomerID(), ProductID, seriesID, PageIndex, RecommedCallBack);
        }
    }
    public void DestroyAssort()
    {
        // Walks the children from last to first, because DestroyImmediate removes each child at
        // once and shifts the indices of those after it.
        for (int i = AssortTrans.childCount - 1; i >= 0; i--)
        {
            DestroyImmediate(AssortTrans.GetChild(i).gameObject);
        }
    }

    private void RecommedCallBack(bool state, GetRecommedProductResulstData data)
    {
        // Unity's overloaded == makes this catch a destroyed panel; a hidden panel also drops the
        // response.
        if (this == null || gameObject == null || !gameObject.activeSelf) return;
        // Only a successful response while scene 1 is current builds the grid; any other response
        // changes nothing.
        if (data.IsOperationSuccess && ZFTools.IsCurrentScene(1))
        {
            // Clears again before building, so the grid holds only this response's items.
            DestroyAssort();
            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack 111 ProductID = " + ProductID);
            LoadImage.SetActive(false);
            ButtonState(pageIndex > 1, pageIndex < PageCount);
            jumpField.enabled = true;

            NoAssort.SetActive(data.Result.RecordCount == 0);
            // Six records per page, plus one: 0 records gives 1 page and 13 records gives 3.
            PageCount = data.Result.RecordCount / 6 + 1;
            PageCountText.text = string.Format("/{0}{1}", PageCount, MultilingualController.GetLocalizationStringByKey("页"));
            jumpField.text = PageIndex.ToString();
            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack 222");
            PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false);
            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack 333 data.Result.Products = " + data.Result.Products.Count);
            foreach (ServiceResponseProductData _data in data.Result.Products)
            {
                GameObject go = Instantiate(ProductItem, AssortTrans);
                // The two marker children under recordID are renamed to the product ID and the
                // button image URL, so that data travels in the object names.
                go.transform.Find("recordID").Find("ID").name = _data.ID.ToString();
                go.transform.Find("recordID").Find("ButtonImageUrl").name = _data.ButtonImageUrl;
                Image image = go.transform.Find("Image").GetComponent<Image>();
                if(_data.ButtonImageUrl != null)
                {
                    DownLoadUIManger.Instance.DownLoadTexture(_data.ButtonImageUrl, image, new Vector2(107, 107), _data.ID.ToString());
                }
                // logo 水印图片
                string logoPath = ZFTools.GetLogoPath(_data.ProductCompanyID.ToString());
                GameObject type = go.transform.Find("mutiMat").gameObject;
                type.SetActive(false);
                // The mutiMat marker shows only for products that are both viewable and flagged
                // IsMiniVersion.
                if ((_data.CanShow && _data.IsMiniVersion))
                {
                    type.SetActive(true);
                }
                // The company logo shows only when its path is non-empty and the file exists;
                // otherwise the whole logo container is hidden.
                if (!string.IsNullOrEmpty(logoPath) && ZFTools.isExit(logoPath))
                {

                    Transform logoObject = go.transform.Find("logo").Find("logo");
                    logoObject.gameObject.SetActive(true);

                    Texture Watermarktexture = ZFTools.ReadTexture(logoPath);
                    if (Watermarktexture != null)
                    {
                        logoObject.GetComponent<RawImage>().texture = Watermarktexture;
                        Watermarktexture.filterMode = FilterMode.Trilinear;

                        int imageWidth = Watermarktexture.width;
                        int imageHeight = Watermarktexture.height;
                        float targetWidth = 72;
                        float targetHeight = 20;

                        // Fits the logo into a 72 by 20 box and keeps its aspect ratio. A 144x20
                        // logo scaled to width 72 is 10 high, so it gets 72x10. A 40x40 logo would
                        // be 72 high, so the height is capped and it gets 20x20.
                        if (targetWidth / imageWidth * imageHeight > targetHeight)
                        {
                            logoObject.GetComponent<RectTransform>().sizeDelta = new Vector2(targetHeight / imageHeight * imageWidth, targetHeight);
                        }
                        else
                        {
                            logoObject.GetComponent<RectTransform>().sizeDelta = new Vector2(targetWidth, targetWidth / imageWidth * imageHeight);
                        }
                    }
                }
                else
                {
                    go.transform.Find("logo").gameObject.SetActive(false);
                }

                DragProductItem d = go.GetComponent<DragProductItem>();
                if (d == null)
                {
                    d = go.AddComponent<DragProductItem>();
                }
                d.ID = _data.ID;
                d.CategoryID = _data.CategoryID;
                d.canShow = _data.CanShow;
                d.guid = "";
                // Products the customer can't view are greyed and marked VIP, lose their tip and
                // drag components, and open the VIP request panel when clicked.
                if (!d.canShow)
                {
                    go.transform.Find("Image").GetComponent<Image>().color = new Color(143f / 255f, 143f / 255f, 143f / 255f, 1f);
                    go.transform.Find("Vip").gameObject.SetActive(true);
                    if (go.GetComponent<ShowProductTip>() != null)
                        Destroy(go.GetComponent<ShowProductTip>());
                    Destroy(go.GetComponent<DragProductItem>());
                    go.transform.GetComponent<Button>().onClick.AddListener(() =>
                    {
                        VipRequestPanel.Instance.Open();
                    });
                }
                if (go.GetComponent<ShowProductTip>() != null)
                {
                    go.GetComponent<ShowProductTip>().SetFavSprite(_data.IsCustomerFavorite);
                    go.GetComponent<ShowProductTip>().ID = _data.ID;
                }
                go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
                go.transform.Find("Tip").GetChild(0).localPosition = showimageVec;
                string brand = null, price = null, size = null, material = null;
                // Size and material start as a "none" text. Brand and price stay null unless data
                // is present, and price also needs to be above 0.
                size = MultilingualController.GetLocalizationStringByKey("尺寸") + " : " + MultilingualController.GetLocalizationStringByKey("无");
                material = MultilingualController.GetLocalizationStringByKey("材质说明") + ": " + MultilingualController.GetLocalizationStringByKey("无");
                if (!string.IsNullOrEmpty(_data.BrandName))
                {
                    brand = MultilingualController.GetLocalizationStringByKey("品牌") + ":" + _data.BrandName;
                }
                if (_data.DefaultFinallyPrice > 0)
                {
                    price = "¥" + _data.DefaultFinallyPrice.ToString();
                }
                // The dimensions replace the default only when none is negative and at least one
                // is non-zero: 0*0*0 keeps "none", while 120*60*75 is shown as is.
                if (_data.ModelLength >= 0 && _data.ModelWidth >= 0 && _data.ModelHeight >= 0)
                {
                    if (_data.ModelLength != 0 || _data.ModelWidth != 0 || _data.ModelHeight != 0)
                    {
                        size = string.Format("{0}: {1}*{2}*{3}", MultilingualController.GetLocalizationStringByKey("尺寸"), _data.ModelLength, _data.ModelWidth, _data.ModelHeight);
                    }
                }
                if (!string.IsNullOrEmpty(_data.MeterialDescription))
                {
                    material = MultilingualController.GetLocalizationStringByKey("材质说明") + ":" + _data.MeterialDescription;
                }

                //核模组件
                bool ShowTestBtn = (_data.ModelQCStatus == 0);

                if (ZFTools.IsProductModerTester && ShowTestBtn)
                {
                    if (go.transform.GetComponent<ShowProductTip>() != null)
                    {
                        go.transform.GetComponent<ShowProductTip>().showTestBtn = true;
                    }
                }

                go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = _data.ImageURL;
                go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(_data.ID.ToString(), _data.Name, brand, price, size, material);
            }
            ShareMethods.shareMethods.AddLogStrMessage("RecommedCallBack end");
        }
    }
    public void Close()
    {
        NoAssort.SetActive(false);
        BiggerShow.SetActive(false);
        // pageIndex is written through the field, which skips the clamp, and PageCount 0 then
        // disables both arrows.
        ProductID = 0;
        pageIndex = 1;
        PageCount = 0;
        DestroyAssort();
    }
}
