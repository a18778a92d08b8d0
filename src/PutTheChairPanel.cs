/*
 * Lets the user pick a chair from a paged, filterable server product list and lay several of them
 * along an arc beside a main product, then hands the arrangement on as JSON. Open needs SetSize to
 * have run, and Dto supplies the main product's size. Open requests page one and the filter
 * options. GetChairBack and PageCallBack store each page in the local database, fill a grow-only
 * pool of list nodes and start one thumbnail coroutine per node. A click on a node sets selectID,
 * which the count, spacing and create steps check. CaculateSpaceAndCount turns a chair count into
 * a gap or a gap into a count and writes the result into the other input, and createAroundProduct
 * validates every input, serializes a HouseProAround and closes the panel.
 */
using Newtonsoft.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Init wires every listener once and builds ten pooled nodes. Open loads data for a session, and
/// Close undoes the per-session state, so listeners are never added again on each opening.
/// </summary>
public class PutTheChairPanel : UIBase
{
    /// <summary>
    /// Grow-only pool of list entries. Entry i shows the i-th product of the current page, and its
    /// GameObject is named with i so that ClickBack can map a click back to it.
    /// </summary>
    private List<PutTheChairPanel.ChairNode> _chairNodePool;
    public Transform chairNum;
    public Transform chairParent;
    public GameObject chairPrefab;
    /// <summary>
    /// Number of products on the page last applied. It bounds ClickBack's loop.
    /// </summary>
    private int count;
    /// <summary>
    /// ID of the chosen chair product, with 0 meaning none. The create button and both chair inputs
    /// refuse to go on while it is 0, and Close resets it.
    /// </summary>
    private int selectID;
    /// <summary>
    /// Input the user focused last: 1 for chair count, 2 for chair spacing, 0 after Close. The
    /// orientation toggles recompute from that input and do nothing while it is 0.
    /// </summary>
    private int recordToggle;
    private int m_chairCount;
    private double m_chairSpace;
    /// <summary>
    /// Main product size as "length_width", stored by SetSize and split on '_' in Open. For
    /// example, "2000_1000" gives a length of 2000 and a width of 1000.
    /// </summary>
    private string m_size;
    private string material;
    private string style;
    private string series;
    [SerializeField]
    private InputField chairNumInput;
    [SerializeField]
    private InputField chairSpaceInput;
    [SerializeField]
    private Button cancleBtn;
    [SerializeField]
    private Dropdown categoryList;
    [SerializeField]
    private Button createBtn;
    [SerializeField]
    private InputField deskSpaceInput;
    /// <summary>
    /// Products of the page last stored successfully. FindProduct searches only these, so a chair
    /// selected on another page is not found after paging.
    /// </summary>
    private List<ServiceResponseProductData> Items { get; set; }
    /// <summary>
    /// Filled from m_size in Open.
    /// </summary>
    private double length;
    private double width;
    [SerializeField]
    private Dropdown materialList;
    /// <summary>
    /// Thumbnail coroutines started by Refreash, kept so that Close can stop each one and clear the
    /// list.
    /// </summary>
    public List<IEnumerator> Coroutines;
    [SerializeField]
    private Button searchBtn;
    [SerializeField]
    private InputField searchInput;
    [SerializeField]
    private Dropdown seriesList;
    [SerializeField]
    private Dropdown styleList;
    [SerializeField]
    private Toggle verticalToggle;
    [SerializeField]
    private Toggle horizonToggle;
    public Text recordText;
    /// <summary>
    /// Pager. GetChairBack rebuilds it with the page count for page one, and PageCallBack updates
    /// its state for later pages.
    /// </summary>
    public PageManager pageController;
    private int pageCount;
    private int pageIndex;
    /// <summary>
    /// Category IDs loaded from the local database in Open. The category dropdown's selected index
    /// is used as an index into this list.
    /// </summary>
    private List<int> productExtra;
    /// <summary>
    /// Holds zero or one category ID, sent with every product request. Open seeds it with the first
    /// ID, and the category dropdown replaces it.
    /// </summary>
    private List<int> curProductExtra;
    /// <summary>
    /// This field and the next two hold the single localized 全部 entry set in Init, and they are put
    /// back into their dropdowns when the category meta request fails.
    /// </summary>
    private List<string> styleContent;
    private List<string> materialContent;
    private List<string> seriesContent;
    /// <summary>
    /// Options of the category dropdown. Open clears the 全部 entry from Init and rebuilds the list
    /// from the database.
    /// </summary>
    private List<string> categoryContent;
    /// <summary>
    /// Builds one request for a page of ten items, the same size the page count divides by, in
    /// descending order with isShowIn3D set, for the current customer. Empty filter strings and an
    /// empty key are sent as they are, and temp carries the category IDs.
    /// </summary>
    private GetProductsRequestData GetData(int pageIndex, string material, string style, string seriname, List<int> temp, string key = "")
    {
        return new GetProductsRequestData
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = false,
            PurposeType = 0,
            SearchKey = key,
            Meterial = material,
            BrandName = seriname,
            Style = style,
            PageIndex = pageIndex,
            ProductCategoryCIDs = temp,
            PageSize = 0xa,
            OrderByType = 2,
            isShowIn3D = true,
            IsDescending = true,
            IsOlnyCustomerFavorite = false,
            IsOnlyPendingProductModelTest = false
        };
    }
    /// <summary>
    /// Starts the pager at page 1 of 1 so that PageIndex's clamp and the PageCount guard have sane
    /// values before the first response.
    /// </summary>
    public PutTheChairPanel()
    {
        this.Coroutines = new List<IEnumerator>();
        this.pageIndex = 1;
        this.pageCount = 1;
        this.material = string.Empty;
        this.style = string.Empty;
        this.series = string.Empty;
        this.curProductExtra = new List<int>();
        this.styleContent = new List<string>();
        this.materialContent = new List<string>();
        this.seriesContent = new List<string>();
        this.categoryContent = new List<string>();
    }
    /// <summary>
    /// Recomputes the arrangement from one input. A positive nums yields the gap between chairs,
    /// written into chairSpaceInput, and a positive space yields a count, written into
    /// chairNumInput; callers pass -1 for the argument they don't use. Returns false when no chair
    /// on the current page is selected (both inputs are then cleared) or when nums chairs don't
    /// fit.
    /// </summary>
    private bool CaculateSpaceAndCount(int nums, double space)
    {
        Debug.Log("111");
        // The chair must be on the current page. Its size comes from the scene-side Products
        // record, which prefers the first model's dimensions.
        ServiceResponseProductData productData = this.FindProduct(this.selectID);
        Products products = CSencesController.Instance.fnGetProducts(this.selectID.ToString(), null, null);
        ChariBounds bounds = new ChariBounds();
        if (productData != null)
        {
            if (products.ModelList.Count > 0 && products.ModelList[0] != null)
            {
                bounds.lenth = products.ModelList[0].ProductLength;
                bounds.width = products.ModelList[0].ProductWeight;
            }
            else
            {
                bounds.lenth = products.ModelLength;
                bounds.width = products.ModelWidth;
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请选择椅子"), 3f);
            this.chairNumInput.text = "";
            this.chairSpaceInput.text = "";
            return false;
        }
        double chairSpace = 0.0;
        // Desk spacing is read from its input, with empty counting as 0, and it moves the chair
        // arc outward.
        double deskSpace = double.Parse(string.IsNullOrEmpty(this.deskSpaceInput.text) ? "0" : this.deskSpaceInput.text);
        double mainProLength = this.Dto.MainProLength;
        double mainProWidth = this.Dto.MainProWidth;
        double productLength = bounds.lenth;
        double productWeight = bounds.width;
        double length = 0.0;
        // Chairs follow an arc whose chord is the main product's length and whose bulge is half
        // its width, so radius = (L²+W²)/(4W). Chair centres lie deskSpace further out, less half
        // of bounds.width, and the arc length there, less one chair length, is shared by chairs
        // and gaps. For example, with L 2000, W 1000, deskSpace 0 and a 400×400 chair, the radius
        // is 1250, chairRadius is 1050, the angle is 2·asin(0.8)≈1.8546, the arc is ≈1947 and
        // length is ≈1547.
        if (this.verticalToggle.isOn)
        {
            double radius = ((mainProLength * mainProLength) + (mainProWidth * mainProWidth)) / (mainProWidth * 4.0);
            double chairRadius = (radius + deskSpace) - (productWeight / 2.0);
            length = (2.0 * Math.Asin((0.5 * mainProLength) / radius)) * chairRadius;
            length -= productLength;
        }
        else
        {
            double radius = ((mainProLength * mainProLength) + (mainProWidth * mainProWidth)) / (mainProLength * 4.0);
            double chairRadius = (radius + deskSpace) - (productWeight / 2.0);
            length = (2.0 * Math.Asin((0.5 * mainProWidth) / radius)) * chairRadius;
            length -= productLength;
        }
        // One chair has no gap. Otherwise gap = length/(nums-1) - chair length; continuing the
        // example with 3 chairs, 1547.3/2 - 400 ≈ 374, shown rounded by F0.
        if (nums > 0)
        {
            if (nums > 0)
            {
                if (nums == 1)
                {
                    chairSpace = 0.0;
                }
                else
                {
                    chairSpace = (length / ((double)(nums - 1))) - productLength;
                }
                this.chairSpaceInput.text = $"{chairSpace:F0}";
            }
            // A negative gap means the chairs don't fit along that side. The negative value is
            // already in chairSpaceInput when the alert appears.
            if (chairSpace < 0.0)
            {
                object[] messageParameters = new object[] { MultilingualController.GetLocalizationStringByKey("输入的椅子数量大于桌子的"), this.verticalToggle.isOn ? MultilingualController.GetLocalizationStringByKey("长度") : MultilingualController.GetLocalizationStringByKey("宽度") };
                PCController.pcController.showAlertMessage(string.Format("{0}" + "{1}", messageParameters), 3f);
                return false;
            }
        }
        // Inverse direction: count = round(length / (space + chair length)) + 1. In the example a
        // gap of 374 gives round(1547.3/774) = 2, so 3 chairs.
        if (space > 0.0)
        {
            int chairCount = (int) Mathf.Round((float) (length / (space + productLength))) + 1;
            this.chairNumInput.text = $"{chairCount:F0}";
        }
        return true;
    }
    /// <summary>
    /// Resets per-session state. It clears the search and selection, hides pooled nodes and their
    /// highlights, stops thumbnail coroutines so none writes into a node after closing, and plays
    /// the close animation through UiappearAnmiEvent on this object.
    /// </summary>
    public override void Close()
    {
        this.searchInput.text = "";
        base.transform.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        this.pageController.gameObject.SetActive(false);
        this.selectID = 0;
        base.StopAllCoroutines();
        this.recordText.gameObject.SetActive(false);
        this.recordToggle = 0;
        foreach (ChairNode node in this._chairNodePool)
        {
            node.item.SetActive(false);
            node.button.onClick.RemoveAllListeners();
            node.selectedGObj.SetActive(false);
        }
        foreach (IEnumerator enumerator in this.Coroutines)
        {
            base.StopCoroutine(enumerator);
        }
        this.Coroutines.Clear();
    }
    /// <summary>
    /// Receives the clicked Mask object, whose parent is the pool entry that CreatePool named with
    /// its index. That index picks the entry's product ID and shows only its highlight among the
    /// first count entries, and a name that isn't a number does nothing.
    /// </summary>
    private void ClickBack(GameObject go)
    {
        if (go != null)
        {
            go = go.transform.parent.gameObject;
        }
        else
        {
            return;
        }
        int result = 0;
        if (int.TryParse(go.name, out result))
        {
            int index = 0;
            while (index < this.count)
            {
                if (result == index)
                {
                    this.selectID = this._chairNodePool[index].ID;
                    this._chairNodePool[index].selectedGObj.SetActive(true);
                }
                else
                {
                    this._chairNodePool[index].selectedGObj.SetActive(false);
                }
                index++;
            }
        }
    }
    /// <summary>
    /// Validates desk spacing, chair count and chair spacing in that order, alerting and stopping
    /// at the first bad one, then sends the arrangement and closes the panel.
    /// </summary>
    private void createAroundProduct()
    {
        HouseProAround around = new HouseProAround();
        double deskSpace = 0.0;
        if (!string.IsNullOrEmpty(this.deskSpaceInput.text) && double.TryParse(this.deskSpaceInput.text, out deskSpace))
        {
            around.MainProSpace = deskSpace;
        }
        else
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("桌椅间距输入错误.请重新输入."), 3f);
            return;
        }
        int chairCount = 0;
        if (!string.IsNullOrEmpty(this.chairNumInput.text) && int.TryParse(this.chairNumInput.text, out chairCount))
        {
            around.AroundProNum = chairCount;
        }
        else
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("椅子数量输入错误.请重新输入"), 3f);
            return;
        }
        // Runs after the count is parsed because it rewrites chairSpaceInput, which is read next.
        // It returns false when no chair is selected or the count doesn't fit, and creation then
        // stops.
        if (!this.CaculateSpaceAndCount(chairCount, deskSpace))
        {
            return;
        }
        double chairSpace = 0.0;
        if (!string.IsNullOrEmpty(this.chairSpaceInput.text) && double.TryParse(this.chairSpaceInput.text, out chairSpace))
        {
            around.AroundProSpace = chairSpace;
        }
        else
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("椅子间距输入错误.请重新输入"), 3f);
            return;
        }
        around.AroundProID = this.selectID.ToString();
        around.AroundType = this.verticalToggle.isOn ? $"{1},{2}" : $"{3},{4}";
        // Newtonsoft.Json turns HouseProAround's members into the JSON keys. After fnCreateAround,
        // the single-click UI call receives "1" and the panel closes.
        string str = JsonConvert.SerializeObject(around);
        CUserInterface.userInterface.fnCreateAround(str);
        CUserInterface.userInterface.fnOpenCloseSingleClickIosUI("1");
        this.Close();
    }
    /// <summary>
    /// Grows the pool to at least count entries and never shrinks it, then hides every entry so
    /// that Refreash shows only the ones it fills. Returns false without a prefab. The prefab must
    /// contain TitleText, Mask, Mask/Image, selectedGObj and LoadingAngle, because a missing child
    /// makes Find return null and the following GetComponent throw.
    /// </summary>
    private bool CreatePool(int count)
    {
        if (this.chairPrefab == null)
        {
            return false;
        }
        if (this._chairNodePool == null)
        {
            this._chairNodePool = new List<ChairNode>();
        }
        int index = this._chairNodePool.Count;
        while (index < count)
        {
            GameObject time = UnityEngine.Object.Instantiate<GameObject>(this.chairPrefab);
            // The pool index as name is what ClickBack parses back.
            time.name = index.ToString();
            time.transform.SetParent(this.chairParent);
            time.transform.localEulerAngles = Vector3.zero;
            time.transform.localScale = Vector3.one;
            ChairNode item = new ChairNode();
            item.item = time;
            item.text = time.transform.Find("TitleText").GetComponent<Text>();
            item.button = time.transform.Find("Mask").GetComponent<Button>();
            item.image = time.transform.Find("Mask/Image").GetComponent<Image>();
            item.selectedGObj = time.transform.Find("selectedGObj").gameObject;
            item.wait = time.transform.Find("LoadingAngle").gameObject;
            this._chairNodePool.Add(item);
            index++;
        }
        for (int i = 0; i < this._chairNodePool.Count; i++)
        {
            this._chairNodePool[i].item.SetActive(false);
        }
        return true;
    }
    /// <summary>
    /// Downloads one thumbnail with WWW and turns the whole texture into a centre-pivot sprite for
    /// node i, then hides that node's loading indicator. On an error nothing changes, so the
    /// indicator stays visible.
    /// </summary>
    private IEnumerator PutTheChairPanelLoadSprite(string url, int i)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, (float) texture.width, (float) texture.height), new Vector2(0.5f, 0.5f));
            this._chairNodePool[i].image.sprite = sprite;
            this._chairNodePool[i].wait.SetActive(false);
        }
    }
    /// <summary>
    /// Handles page one. The response can arrive after the panel has closed, so nothing happens
    /// unless the object is still active.
    /// </summary>
    private void GetChairBack(bool state, GetProductDetailsResponseData data)
    {
        if ((this != null) && ((base.gameObject != null) && base.gameObject.activeSelf))
        {
            if (data.IsOperationSuccess)
            {
                // The page count is derived with 10 records per page. It is only applied while on
                // the first page (see PageCount).
                this.PageCount = Mathf.CeilToInt(((float) data.Result.RecordCount) / 10f);
                // Count, Items and the nodes change only when the page is also stored in the local
                // database; otherwise the previous list stays, while the pager is still rebuilt
                // below.
                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
                {
                    this.count = data.Result.Products.Count;
                    this.Items = data.Result.Products;
                    this.Refreash(data.Result.Products);
                }
                this.pageController.gameObject.SetActive(true);
                this.pageController.ResetPageControllerState();
                // The pager is reset to PageCount pages and calls LoadProducts(n) for the page
                // picked, which sends pages after the first to PageCallBack.
                this.pageController.RefreshPageState(this.PageCount, n => this.LoadProducts(n));
                this.recordText.gameObject.SetActive(data.Result.Products.Count <= 0);
            }
            else
            {
                this.recordText.gameObject.SetActive(true);
                this.pageController.gameObject.SetActive(false);
            }
            // Set after visibility, so whenever this text is shown it reads 暂无记录, replacing the
            // loading text from LoadProducts.
            this.recordText.text = MultilingualController.GetLocalizationStringByKey("暂无记录");
        }
    }
    /// <summary>
    /// Returns null when no page is loaded or id isn't on the current page.
    /// </summary>
    private ServiceResponseProductData FindProduct(int id)
    {
        if (this.Items != null)
        {
            return this.Items.Find(item => (item.ID == id));
        }
        return null;
    }
    /// <summary>
    /// Restarts from page one after a filter, category or search change. Order matters: PageCount 1
    /// is set first, and its setter applies while PageIndex is at most 1. This keeps PageIndex's
    /// upper clamp from turning 1 into 0 after an empty result has left PageCount at 0.
    /// </summary>
    private void LoadProducts()
    {
        this.PageCount = 1;
        this.PageIndex = 1;
        this.LoadProducts(this.PageIndex);
    }
    /// <summary>
    /// Page one shows the loading text, hides all nodes and answers through GetChairBack, which
    /// rebuilds the pager. Other pages keep the nodes until PageCallBack refreshes them. Filters
    /// are read from the dropdown captions and the search box at call time.
    /// </summary>
    private void LoadProducts(int index)
    {
        if (index == 1)
        {
            this.recordText.gameObject.SetActive(true);
            this.recordText.text = MultilingualController.GetLocalizationStringByKey("加载数据中,请稍后.");
            if (this._chairNodePool != null)
            {
                for (int j = 0; j < this._chairNodePool.Count; j++)
                {
                    this._chairNodePool[j].item.SetActive(false);
                }
            }
            PCController.pcController.personGetProducts(this.GetData(index, this.MaterialContent, this.StyleContent, this.SeriesContent, this.curProductExtra, this.searchInput.text), new PCController.personGetProductsCallback(this.GetChairBack));
        }
        else
        {
            PCController.pcController.personGetProducts(this.GetData(index, this.MaterialContent, this.StyleContent, this.SeriesContent, this.curProductExtra, this.searchInput.text), new PCController.personGetProductsCallback(this.PageCallBack));
        }
    }
    /// <summary>
    /// Returns the names of the single entry for categoryID. Single throws when there is no such
    /// entry or more than one.
    /// </summary>
    public List<string> GetBrands<T>(int categoryID, List<BrandNamesData> data, Dropdown downList)
    {
        return data.Single(t => t.CategoryID == categoryID).Names;
    }
    /// <summary>
    /// Wires all listeners once and fills style, material and series with only the localized 全部
    /// option until StyleBrandCallBack supplies real ones. Every dropdown change reloads from page
    /// one.
    /// </summary>
    public override void Init()
    {
        this.styleContent = new List<string> { MultilingualController.GetLocalizationStringByKey("全部") };
        this.materialContent = new List<string> { MultilingualController.GetLocalizationStringByKey("全部") };
        this.seriesContent = new List<string> { MultilingualController.GetLocalizationStringByKey("全部") };
        this.categoryContent = new List<string> { MultilingualController.GetLocalizationStringByKey("全部") };
        this.styleList.ClearOptions();
        this.styleList.AddOptions(this.styleContent);
        this.materialList.ClearOptions();
        this.materialList.AddOptions(this.materialContent);
        this.seriesList.ClearOptions();
        this.seriesList.AddOptions(this.seriesContent);
        this.styleList.onValueChanged.AddListener(n =>
        {
            this.LoadProducts();
        });
        this.materialList.onValueChanged.AddListener(n =>
        {
            this.LoadProducts();
        });
        this.seriesList.onValueChanged.AddListener(n =>
        {
            this.LoadProducts();
        });
        this.categoryList.onValueChanged.AddListener(n =>
        {
            // An index past productExtra keeps the previous category and search text, and the
            // listener only reloads.
            if (this.categoryList.value < this.productExtra.Count)
            {
                this.searchInput.text = "";
                this.curProductExtra.Clear();
                if (this.productExtra.Count > 0)
                {
                    this.curProductExtra.Add(this.productExtra[this.categoryList.value]);
                }
            }
            this.LoadProducts();
        });
        this.cancleBtn.onClick.AddListener(delegate
        {
            this.selectID = 0;
            this.Close();
        });
        this.searchBtn.onClick.AddListener(delegate
        {
            this.LoadProducts();
        });
        // Focusing either chair input records which one drives the next recomputation, or clears
        // the input when no chair is chosen.
        EventTriggerListener.Get(this.chairNumInput.gameObject).onSelect = new EventTriggerListener.VoidDelegate(this.OnSelectNum);
        EventTriggerListener.Get(this.chairSpaceInput.gameObject).onSelect = new EventTriggerListener.VoidDelegate(this.OnSelectSpace);
        // A negative count is rejected. Zero and above go to m_ChairCount, whose setter warns on
        // zero, caps at 30 and recomputes the gap. Non-numeric text is cleared.
        this.chairNumInput.onEndEdit.AddListener(n =>
        {
            int chairCount;
            if (int.TryParse(n, out chairCount))
            {
                if (chairCount < 0)
                {
                    this.chairNumInput.text = "";
                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请输入一个大于0的数"), 3f);
                }
                else
                {
                    this.m_ChairCount = chairCount;
                }
            }
            else
            {
                this.chairNumInput.text = "";
            }
        });
        // A valid non-negative spacing goes to m_ChairSpace, whose setter recomputes the count.
        this.chairSpaceInput.onEndEdit.AddListener(n =>
        {
            double chairSpace;
            if (double.TryParse(n, out chairSpace))
            {
                if (chairSpace < 0.0)
                {
                    this.chairSpaceInput.text = string.Empty;
                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请输入一个大于0的数"), 3f);
                }
                else
                {
                    this.m_ChairSpace = chairSpace;
                    this.chairSpaceInput.interactable = true;
                }
            }
            else
            {
                this.chairSpaceInput.text = string.Empty;
            }
        });
        // Clamps the desk spacing to 0..1000 as it is typed and writes the clamped value back;
        // text that doesn't parse is cleared. For example, 1500 becomes 1000 with an alert, and -5
        // becomes 0.
        this.deskSpaceInput.onValueChanged.AddListener(n =>
        {
            double deskSpace;
            if (double.TryParse(n, out deskSpace))
            {
                if (deskSpace > 1000.0)
                {
                    deskSpace = 1000.0;
                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("桌椅间距超过1000"), 3f);
                }
                if (deskSpace <= 0.0)
                {
                    deskSpace = 0.0;
                }
                this.deskSpaceInput.text = $"{deskSpace}";
            }
            else
            {
                this.deskSpaceInput.text = "";
            }
        });
        // Creating needs a selected chair and a count, and empty desk spacing is set to 0 first.
        this.createBtn.onClick.AddListener(delegate
        {
            if (this.selectID == 0)
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请选择需要环绕的商品"), 3f);
            }
            else
            {
                if (this.deskSpaceInput.text.Equals(""))
                {
                    this.deskSpaceInput.text = 0.ToString();
                }
                if (string.IsNullOrEmpty(this.chairNumInput.text))
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有输入椅子数量"), 1.5f);
                }
                else
                {
                    // If the chair's scene-side record has no models yet, its details are fetched
                    // and stored first, and ProductDetailCallBack then continues with
                    // createAroundProduct.
                    Products products = CSencesController.Instance.fnGetProducts(this.selectID.ToString(), null, null);
                    if ((products.ModelList != null) && (products.ModelList.Count > 0))
                    {
                        this.createAroundProduct();
                    }
                    else
                    {
                        CUserInterface.fnSetLoading("1");
                        List<string> temp = new List<string> {
                selectID.ToString()
            };
                        PCController.pcController.GetProductDetailController(temp, new PCController.personGetProducctDetailsCallback(this.ProductDetailCallBack));
                    }
                }
            }
        });
        // Switching orientation recomputes from the input edited last (see recordToggle), and only
        // when the toggle turns on.
        this.verticalToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                switch (this.recordToggle)
                {
                    case 1:
                        this.CaculateSpaceAndCount(this.m_ChairCount, -1.0);
                        return;

                    case 2:
                        this.CaculateSpaceAndCount(-1, this.m_ChairSpace);
                        return;
                }
            }
        });
        this.horizonToggle.onValueChanged.AddListener(n =>
        {
            if (n)
            {
                switch (this.recordToggle)
                {
                    case 1:
                        this.CaculateSpaceAndCount(this.m_ChairCount, -1.0);
                        return;

                    case 2:
                        this.CaculateSpaceAndCount(-1, this.m_ChairSpace);
                        return;
                }
            }
        });
        // Ten initial entries, matching the page size in GetData.
        this.CreatePool(10);
    }
    /// <summary>
    /// Starts a session. It loads category IDs and names from the local database, resets every
    /// dropdown to its first option, requests page one of the first category with no filters,
    /// parses m_size and requests the filter options.
    /// </summary>
    public override void Open(string str)
    {
        base.Open(str);
        this.productExtra = PCDatabase.pcDatabase.GetPutChairData("环绕椅");
        this.categoryList.ClearOptions();
        this.categoryContent.Clear();
        List<string> chairCategory = PCDatabase.pcDatabase.GetChairCategory(this.productExtra);
        if (chairCategory.Count > 0)
        {
            this.categoryContent.AddRange(chairCategory);
        }
        this.categoryList.AddOptions(this.categoryContent);
        // Setting a dropdown value that differs from the current one fires the listeners from
        // Init, and each of them also reloads page one.
        this.categoryList.value = 0;
        this.styleList.value = 0;
        this.materialList.value = 0;
        this.seriesList.value = 0;
        this.recordText.gameObject.SetActive(false);
        this.PageIndex = 1;
        this.curProductExtra.Clear();
        if (this.productExtra.Count > 0)
        {
            this.curProductExtra.Add(this.productExtra[0]);
        }
        PCController.pcController.personGetProducts(this.GetData(1, "", "", "", this.curProductExtra, ""), new PCController.personGetProductsCallback(this.GetChairBack));
        string[] strArray = this.m_size.Split(new char[] { '_' });
        this.length = double.Parse(strArray[0]);
        this.width = double.Parse(strArray[1]);
        this.chairNumInput.text = this.chairSpaceInput.text = this.deskSpaceInput.text = string.Empty;
        // The options arrive in StyleBrandCallBack and are picked by the main product's category
        // from SetSize.
        PCController.pcController.personCategoryMeta(0, true, null, new PCController.persontCategoryMetaCallback(this.StyleBrandCallBack));
        LayoutRebuilder.ForceRebuildLayoutImmediate(this.chairNum.GetComponent<RectTransform>());
    }
    /// <summary>
    /// Stores the main product. Its categoryID picks the filter options, and realSize gives the
    /// size parsed in Open.
    /// </summary>
    public void SetSize(RoomProductDto dct)
    {
        this.RProduct = dct;
        this.m_size = dct.realSize;
    }
    /// <summary>
    /// Refuses the count input until a chair is chosen. Otherwise it marks the count as the input
    /// the orientation toggles recompute from.
    /// </summary>
    private void OnSelectNum(GameObject go)
    {
        if (this.selectID == 0)
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请选择需要环绕的商品"), 3f);
            this.chairNumInput.text = "";
        }
        else
        {
            this.recordToggle = 1;
        }
    }
    private void OnSelectSpace(GameObject go)
    {
        if (this.selectID == 0)
        {
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请选择需要环绕的商品"), 3f);
            this.chairSpaceInput.text = "";
        }
        else
        {
            this.recordToggle = 2;
        }
    }
    /// <summary>
    /// Handles pages after the first like GetChairBack, but updates the existing pager instead of
    /// rebuilding it. SetPageControllerState runs even when the panel is no longer active.
    /// </summary>
    private void PageCallBack(bool state, GetProductDetailsResponseData data)
    {
        if ((this != null) && ((base.gameObject != null) && base.gameObject.activeSelf))
        {
            if (data.IsOperationSuccess)
            {
                // Takes effect only while PageIndex is at most 1.
                this.PageCount = Mathf.CeilToInt(((float) data.Result.RecordCount) / 10f);
                if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
                {
                    this.count = data.Result.Products.Count;
                    this.Items = data.Result.Products;
                    this.Refreash(data.Result.Products);
                }
                this.recordText.gameObject.SetActive(data.Result.Products.Count <= 0);
            }
            else
            {
                this.recordText.gameObject.SetActive(true);
            }
            this.recordText.text = MultilingualController.GetLocalizationStringByKey("暂无记录");
        }
        this.pageController.SetPageControllerState();
    }
    /// <summary>
    /// Ends the loading state started by the create button and continues creation once the details
    /// are stored. flag stays true on any failure, so a failed request shows the server message and
    /// then the generic one, and both are uploaded as diagnostics.
    /// </summary>
    private void ProductDetailCallBack(bool state, GetProductDetailsResponseData data)
    {
        bool flag = true;
        CUserInterface.fnSetLoading("0");
        if (state && data.IsOperationSuccess)
        {
            if (PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products, false))
            {
                this.createAroundProduct();
                flag = false;
            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
            new PCExampleClass().UploadAppDiagnosisForError("PutTheChairPanel - ProductDetailCallBack ErrorMessage: 后台返回错误 " + data.ErrorMessage);
        }
        if (flag)
        {
            string errorMsg = MultilingualController.GetLocalizationStringByKey("椅子数据获取失败,请重新尝试.");
            PCController.pcController.showAlertMessage(errorMsg, 3f);
            new PCExampleClass().UploadAppDiagnosisForError("PutTheChairPanel - ProductDetailCallBack ErrorMessage: " + errorMsg);
        }
    }
    /// <summary>
    /// Shows one pooled node per product with its name and ID, clears the old sprite and shows the
    /// loading indicator, then starts a thumbnail load and hooks ClickBack through
    /// EventTriggerListener. The check stops the loop once the panel is inactive or disabled, since
    /// a coroutine cannot start then.
    /// </summary>
    private void Refreash(List<ServiceResponseProductData> Products)
    {
        if (this.CreatePool(Products.Count))
        {
            for (int i = 0; i < Products.Count; i++)
            {
                this._chairNodePool[i].item.SetActive(true);
                this._chairNodePool[i].image.sprite = null;
                this._chairNodePool[i].wait.SetActive(true);
                this._chairNodePool[i].text.text = Products[i].Name;
                this._chairNodePool[i].ID = Products[i].ID;
                if (((this == null) || ((base.gameObject == null) || !base.enabled)) || !base.gameObject.activeSelf)
                {
                    break;
                }
                // Tracked in Coroutines so that Close can stop it.
                this.Coroutines.Add(this.PutTheChairPanelLoadSprite(Products[i].SmallImageURL, i));
                base.StartCoroutine(this.Coroutines[this.Coroutines.Count - 1]);
                EventTriggerListener.Get(this._chairNodePool[i].button.gameObject).onClick = new EventTriggerListener.VoidDelegate(this.ClickBack);
            }
        }
    }
    /// <summary>
    /// For styles, materials and series in turn, takes the first entry whose CategoryID equals the
    /// main product's category, removes one empty name, puts the localized 全部 first and uses the
    /// result as the dropdown's options. The response lists are changed in place. A dropdown with
    /// no matching entry keeps its options, and on failure all three go back to the single 全部
    /// option.
    /// </summary>
    private void StyleBrandCallBack(bool isSuceess, CategoryMetaReponseData data)
    {
        if (data.IsOperationSuccess)
        {
            if (data.Result.Styles != null)
            {
                for (int k = 0; k < data.Result.Styles.Count; k++)
                {
                    if (data.Result.Styles[k].CategoryID != this.RProduct.categoryID)
                    {
                        continue;
                    }
                    this.styleList.ClearOptions();
                    // Only the first empty name is removed. The 全部 entry at index 0 is what the
                    // *Content properties map back to an empty filter.
                    if (data.Result.Styles[k].Names.Contains(""))
                    {
                        int index = data.Result.Styles[k].Names.FindIndex(n => n.Equals(""));
                        data.Result.Styles[k].Names.RemoveAt(index);
                    }
                    data.Result.Styles[k].Names.Insert(0, MultilingualController.GetLocalizationStringByKey("全部"));
                    this.styleList.AddOptions(data.Result.Styles[k].Names);
                    break;
                }
            }
            for (int i = 0; i < data.Result.Materials.Count; i++)
            {
                if (data.Result.Materials[i].CategoryID == this.RProduct.categoryID)
                {
                    this.materialList.ClearOptions();
                    if (data.Result.Materials[i].Names.Contains(""))
                    {
                        int materialIndex = data.Result.Materials[i].Names.FindIndex(n => n.Equals(""));
                        data.Result.Materials[i].Names.RemoveAt(materialIndex);
                    }
                    data.Result.Materials[i].Names.Insert(0, MultilingualController.GetLocalizationStringByKey("全部"));
                    this.materialList.AddOptions(data.Result.Materials[i].Names);
                    break;
                }
            }
            for (int j = 0; j < data.Result.BrandNames.Count; j++)
            {
                if (data.Result.BrandNames[j].CategoryID == this.RProduct.categoryID)
                {
                    this.seriesList.ClearOptions();
                    if (data.Result.BrandNames[j].Names.Contains(""))
                    {
                        int brandIndex = data.Result.BrandNames[j].Names.FindIndex(n => n.Equals(""));
                        data.Result.BrandNames[j].Names.RemoveAt(brandIndex);
                    }
                    data.Result.BrandNames[j].Names.Insert(0, MultilingualController.GetLocalizationStringByKey("全部"));
                    this.seriesList.AddOptions(data.Result.BrandNames[j].Names);
                    return;
                }
            }
        }
        else
        {
            this.materialList.ClearOptions();
            this.materialList.AddOptions(this.materialContent);
            this.styleList.ClearOptions();
            this.styleList.AddOptions(this.styleContent);
            this.seriesList.ClearOptions();
            this.seriesList.AddOptions(this.seriesContent);
        }
    }

    /// <summary>
    /// Setting warns on zero or less, caps values above 30 at 30, recomputes the gap and then
    /// stores the value, including zero or less. For example, 45 is stored as 30.
    /// </summary>
    public int m_ChairCount
    {
        get
        {
            return this.m_chairCount;
        }
        set
        {
            if (value <= 0)
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("当前椅子数为0"), 3f);
            }
            else if (value > 30)
            {
                value = 30;
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("家具数量超过限制个数"), 3f);
            }
            this.CaculateSpaceAndCount(value, -1.0);
            this.m_chairCount = value;
            Debug.Log("m_chairCount = " + this.m_chairCount);
        }
    }

    /// <summary>
    /// Main product dimensions (MainProLength, MainProWidth) read by CaculateSpaceAndCount.
    /// </summary>
    public AroundData Dto { get; set; }

    /// <summary>
    /// Setting recomputes the chair count from the spacing before storing it.
    /// </summary>
    private double m_ChairSpace
    {
        get
        {
            return this.m_chairSpace;
        }
        set
        {
            this.CaculateSpaceAndCount(-1, value);
            this.m_chairSpace = value;
        }
    }

    /// <summary>
    /// Written only while PageIndex is at most 1, so responses for later pages can't change the
    /// total the pager was built with.
    /// </summary>
    public int PageCount
    {
        get
        {
            return this.pageCount;
        }
        set
        {
            if (this.PageIndex <= 1)
            {
                this.pageCount = value;
            }
        }
    }
    /// <summary>
    /// Clamped to 1..PageCount, with the upper bound applied last, so with PageCount 0 a value of 1
    /// ends up as 0.
    /// </summary>
    public int PageIndex
    {
        get
        {
            return this.pageIndex;
        }
        set
        {
            if (value <= 1)
            {
                value = 1;
            }
            if (value >= this.PageCount)
            {
                value = this.PageCount;
            }
            this.pageIndex = value;
        }
    }
    private RoomProductDto RProduct { get; set; }

    /// <summary>
    /// Caption of the material dropdown, or empty when it shows 全部, so the request then carries no
    /// material filter.
    /// </summary>
    public string MaterialContent
    {
        get
        {
            if (!this.materialList.captionText.text.Equals(MultilingualController.GetLocalizationStringByKey("全部")))
            {
                return this.materialList.captionText.text;
            }
            return "";
        }
    }
    /// <summary>
    /// Same mapping for style: 全部 becomes no filter.
    /// </summary>
    public string StyleContent
    {
        get
        {
            if (!this.styleList.captionText.text.Equals(MultilingualController.GetLocalizationStringByKey("全部")))
            {
                return this.styleList.captionText.text;
            }
            return "";
        }
    }
    /// <summary>
    /// Same mapping for the series dropdown, sent as BrandName.
    /// </summary>
    public string SeriesContent
    {
        get
        {
            if (!this.seriesList.captionText.text.Equals(MultilingualController.GetLocalizationStringByKey("全部")))
            {
                return this.seriesList.captionText.text;
            }
            return "";
        }
    }
    /// <summary>
    /// Compared against a different key, 所有分类, than the other three.
    /// </summary>
    public string CategoryContent
    {
        get
        {
            if (!this.categoryList.captionText.text.Equals(MultilingualController.GetLocalizationStringByKey("所有分类")))
            {
                return this.categoryList.captionText.text;
            }
            return "";
        }
    }

    /// <summary>
    /// One pooled list entry. item is the root, button is the Mask whose parent ClickBack reads,
    /// selectedGObj is the highlight, wait is the loading indicator and ID is the product shown.
    /// </summary>
    public class ChairNode
    {
        public GameObject item;
        public Image image;
        public Text text;
        public Button button;
        public int ID;
        public GameObject selectedGObj;
        public GameObject wait;
    }

    /// <summary>
    /// Chair footprint for CaculateSpaceAndCount: lenth is subtracted per chair along the arc, and
    /// half of width comes off the arc radius.
    /// </summary>
    private class ChariBounds
    {
        public double width { get; set; }
        public double lenth { get; set; }
    }
}
