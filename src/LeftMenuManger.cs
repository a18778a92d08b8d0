/*
 * Drives the left product menu of the design scene: it builds up to three levels of menu buttons
 * from client menu data, turns a click on a menu, brand, series, search, favorite or replace entry
 * into paged product requests, and fills pooled product tiles from the responses. Paging state is
 * shared: loadData maps page-number strings to cached request objects, loadCompletePages lists
 * pages already drawn, and beginLoad allows one request at a time. Every selection handler first
 * resets paging (DestroyExitPrefab, PageCount, curDisplayPage = 0) and then sets curDisplayPage =
 * 1, whose setter calls PageIndexChange. Each response callback clears beginLoad and calls
 * loadOtherData, which fetches the next missing page. The filter panel keeps pending choices in
 * the filt* fields and copies them into the Surefilt* fields when the user confirms.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.IO;
using Newtonsoft.Json;
using UnityEngine.Networking;
using TormeTia;

/// <summary>
/// Unity UI panel driven through UIBase: Init wires every listener and asks for the menu, Open
/// resets the visible panels, and Close or OnDisable tear down tiles and stop coroutines. The click
/// handlers below assume Init has already run, because they read the registered single panels and
/// the wired buttons.
/// </summary>
public class LeftMenuManger : UIBase
{

    /// <summary>
    /// Keyed by page number as a string. The value is the request for that page: a
    /// GetProductsRequestData, a GetCustomerMiniProductsRequestData in the personal menu, or the
    /// boxed page index for favorite groups. It is null while the page has only been registered by
    /// the curDisplayPage setter. PageIndexChange fills null slots lazily, and loadOtherData walks
    /// the keys to find pages still to fetch.
    /// </summary>
    private Dictionary<string, object> loadData = new Dictionary<string, object>();
    /// <summary>
    /// Page keys whose response has been drawn into tiles. A listed page is not requested again
    /// until a selection change or DestroyExitPrefab clears the list. Callbacks add a page only
    /// while loadData still holds a request for it, so a response that arrives after a reset is
    /// dropped.
    /// </summary>
    private List<string> loadCompletePages = new List<string>();
    /// <summary>
    /// Filled in Init with one entry per LeftSingleBase child, keyed by its concrete type, so
    /// OpenSinglePanel&lt;T&gt; is a plain lookup. Two children of the same concrete type would
    /// make dict.Add throw during Init.
    /// </summary>
    private Dictionary<Type, LeftSingleBase> dict = new Dictionary<Type, LeftSingleBase>();

    /// <summary>
    /// 品牌的button
    /// </summary>
    List<MaterialButtonNode> _BrandNode = new List<MaterialButtonNode>();

    /// <summary>
    /// 按钮list的记录值
    /// </summary>
    List<MaterialButtonNode> _materialNode = new List<MaterialButtonNode>();
    /// <summary>
    /// 按钮list的记录值
    /// </summary>
    List<StyleButtonNode> _styleNode = new List<StyleButtonNode>();
    /// <summary>
    /// 按钮list的记录值
    /// </summary>
    List<ExtraButtonNode> _extraNode = new List<ExtraButtonNode>();

    /// <summary>
    /// 选择的filter值
    /// </summary>
    string filtBrand = "";
    /// <summary>
    /// Set only by OnClickSeries. PageIndexChange sends it only on the series path, where the
    /// current menu ID is -1. The filter panel has no series group.
    /// </summary>
    string filtSeries = "";
    string filtMaterail = "";
    string filtStyle = "";
    /// <summary>
    /// Holds at most one ExtraValue: ClickExtraData clears the list and adds a single entry unless
    /// the first, 全部, button is picked. Readers look only at filtExtra[0].Values[0].
    /// </summary>
    List<ExtraValue> filtExtra = new List<ExtraValue>();
    /// <summary>
    /// 确定选择的值
    /// </summary>
    string SurefiltBrand = "";
    string SurefiltMaterail = "";
    string SurefiltStyle = "";
    /// <summary>
    /// When any Surefilt value is non-empty, PageIndexChange takes its filtered branch ahead of
    /// search, favorite groups and the default listing. ShowFiltButton renders these values as
    /// removable chips.
    /// </summary>
    List<ExtraValue> SurefiltExtra = new List<ExtraValue>();
    /// <summary>
    /// One chip node per filtType value. CreateFiltButon swaps out a same-type chip that has a
    /// different name and leaves an identical one in place.
    /// </summary>
    List<LeftMenuFilterNode> FilterNodes = new List<LeftMenuFilterNode>();
    /// <summary>
    /// Brand list for the factory menu, filled asynchronously by GetFacList. OnClickFactory refuses
    /// to build the brand buttons while this list is empty.
    /// </summary>
    List<localBrandData> localBrandDatas = new List<localBrandData>();
    /// <summary>
    /// Brand entries from the last filter-data response. ClickBrand looks up the brand ID here by
    /// name.
    /// </summary>
    private List<ClientMeunFilterBrandAndSeriesData> curFilterBrandSeries;
    /// <summary>
    /// Dark grey used both as the background of a selected filter button and as the text colour of
    /// unselected ones.
    /// </summary>
    private Color FilterBlackColor = new Color(0.25f, 0.25f, 0.25f, 1f);

    /// <summary>
    /// One brand in the factory menu. series maps series ID to name and is merged from every
    /// matching brand entry in the category meta response. Sequence and CompanySequence come from
    /// the first BrandSequences entry with the same name.
    /// </summary>
    public class localBrandData
    {
        public string brandName { set; get; }
        public int brandID { set; get; }
        public int Sequence { set; get; }
        public double CompanySequence { set; get; }
        public int CustomerID { set; get; }
        public Dictionary<int, string> series { get; set; }
    }
    /// <summary>
    /// Links a filter button to the string it applies. Both the brand group and the material group
    /// use this type.
    /// </summary>
    private class MaterialButtonNode
    {
        public GameObject item;
        public string value;
        public int id;
    }
    /// <summary>
    /// Links a style filter button to its value. The same shape is used as for materials.
    /// </summary>
    public class StyleButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
    }
    /// <summary>
    /// Links a category-extra filter button to its display value. id carries the ConfID that
    /// becomes ExtraValue.ExtraConfID.
    /// </summary>
    public class ExtraButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
        public int id;
    }
    /// <summary>
    /// Each value is cast to int and stored in LeftMenuFilterNode.type. A chip's delete handler
    /// casts it back to pick which pending filter to clear.
    /// </summary>
    enum filtType
    {
        filtBrand,
        filtMaterail,
        filtStyle,
        filtExtra
    }
    /// <summary>
    /// One button container per menu level: index 0 holds level-one buttons, 1 the second column, 2
    /// the third. The clickedMenuLevel methods destroy the children of every container above the
    /// clicked item's Level.
    /// </summary>
    public GameObject[] contentArr;
    /// <summary>
    /// Button prefabs per level, indexed like contentArr: [0] level one, [1] second column, [2]
    /// third column.
    /// </summary>
    public GameObject[] btnType;
    /// <summary>
    /// Placeholder put in the second column when the personal menu has no subcategories.
    /// </summary>
    public GameObject MineNoBtn;

    private LeftMenuCtor[] buttonArray;

    /// <summary>
    /// Currently highlighted level-one button. Clicking it again deselects it and sets this field
    /// to null. CloseActivityPanel relies on that to collapse the menu.
    /// </summary>
    private LeftMenuCtor curLeftMenuLevel1;
    /// <summary>
    /// Highlighted second-column button. Its data.ProcessType == 1 tells showBtn to reopen
    /// threePanel. The personal request reads its ID as CategoryBID.
    /// </summary>
    private LeftMenuCtor curLeftMenuLevel2;
    /// <summary>
    /// Highlighted third-column button. The personal request reads its ID as CategoryCID, or 0 when
    /// this is null.
    /// </summary>
    private LeftMenuCtor curLeftMenuLevel3;

    public Sprite DefaultIcon;
    public Sprite DefaultSelectedIcon;
    public Sprite ModelTesterIcon;
    public Sprite ModelTesterSelectedIcon;
    public Sprite ReplaceIcon;
    public Sprite ReplaceSelectIcon;
    public Sprite FactoryIcon;
    public Sprite FactorySelectedIcon;
    /// <summary>
    /// 最上面的panel
    /// </summary>
    public GameObject FirstPanel;

    /// <summary>
    /// 收藏和类型的panel
    /// </summary>
    public GameObject twoOrThreePanel;

    /// <summary>
    /// 品牌的panel
    /// </summary>
    public GameObject threePanel;

    /// <summary>
    /// 显示供下拉数据的物体
    /// </summary>
    public GameObject showItem;
    private LeftMenuCtor curLeft22;

    /// <summary>
    /// 四 filter
    /// </summary>
    private LeftMenuCtor currentLeftMenu;
    /// <summary>
    /// Parent of the chip objects that show the applied filters.
    /// </summary>
    public Transform showFilteTextParent;

    /// <summary>
    /// 产品显示的父类
    /// </summary>
    public Transform ProductParent;
    /// <summary>
    /// Its onValueChanged listener, Offset, has an empty body.
    /// </summary>
    public ScrollRect ScrollRect;
    /// <summary>
    /// 显示大图片的物体
    /// </summary>
    public GameObject BiggerShow;

    /// <summary>
    /// Product tile prefab. Tiles are named "page_slot" so that callbacks can find them with
    /// ProductParent.Find.
    /// </summary>
    public GameObject productPerfab;
    /// <summary>
    /// The curDisplayPage setter moves this container by 810 units per page. DestroyExitPrefab
    /// resets it and clears the children of its first child.
    /// </summary>
    public Transform parent;
    #region 按钮
    /// <summary>
    /// 显示按钮
    /// </summary>
    public Button showBtn;

    /// <summary>
    /// 筛选按钮
    /// </summary>
    public Button filtBtn;
    /// <summary>
    /// Shows filterSprite while the filter panel is open and unfilterSprite otherwise.
    /// </summary>
    public Image filtBtnImage;

    /// <summary>
    /// 关闭筛选界面
    /// </summary>
    public Button FilterBackBtn;

    /// <summary>
    /// 收藏中单品按钮
    /// </summary>
    public Toggle favrioutProBtn;
    /// <summary>
    /// 收藏中组合按钮
    /// </summary>
    public Toggle favrioutGroBtn;

    /// <summary>
    /// toggle底部绿色选中边框
    /// </summary>
    public Transform favGreenLine;

    /// <summary>
    /// 下一页
    /// </summary>
    public Button nextBtn;
    /// <summary>
    /// 上一页
    /// </summary>
    public Button preBtn;
    public Text pageText;
    public GameObject pagePanel;
    /// <summary>
    /// Page-jump field. Its onEndEdit handler in Init validates the number and pre-registers the
    /// pages in between.
    /// </summary>
    public InputField gotoInput;

    public Text text;
    public Text RecordText;

    /// <summary>
    /// Sprites that FilterView switches on filtBtnImage.
    /// </summary>
    public Sprite filterSprite;
    public Sprite unfilterSprite;
    public GameObject filterPanel;
    public Button sureBtn;
    public Button resetBtn;
    /// <summary>
    /// Menu button the current filter was confirmed for. When it equals currentLeftMenu, the
    /// Create* filter builders restore the highlights from the filt* values instead of selecting
    /// the first button, and click handlers skip ClearFilter.
    /// </summary>
    private LeftMenuCtor tempMenuCtor;
    #endregion
    public Button backBtn;

    /// <summary>
    /// 替换规则
    /// </summary>
    public GameObject ReplaceBtnPanel;
    public Button exitReplaceBtn;
    public Button recoveProBtn;
    public Button saveReplaceBtn;

	/// <summary>
	/// Last menu list that was drawn. ReadSuccess compares it, serialized, with the file on disk.
	/// change2D3DViewReloadMenu and closeReplaceView rebuild from it.
	/// </summary>
	private List<ClientMeunData> myClientMenuData;

	/// <summary>
	/// These flags choose the PageIndexChange branch: personal menu, favorite menu (Type 1) and
	/// model-test list. OnClickLevel1, OnClickFactory and OnClickModelTest reset all of them.
	/// </summary>
	private bool isClickPersonal = false;
    private bool isClickFavriout = false;
    private bool isClickModelTest = false;

    /// <summary>
    /// True between displayReplaceViewByCategoryID and closeReplaceView. It sends PageIndexChange
    /// to the replace branch and turns tile dragging into click-to-replace.
    /// </summary>
    private bool isDisplayReplace = false;
    private int replaceProCategoryID = 0;
    /// <summary>
    /// Replace mode: 0 asks the user each time, 1 replaces the clicked scene item only, 2 replaces
    /// all identical items. It is reset to 0 on entering and leaving replace mode.
    /// </summary>
    private int replaceProOperateType = 0;

    //用于群组刷新当前左侧菜单菜单
    [HideInInspector]
    public bool isFavrioutZuhe = false;

    /// <summary>
    /// Set before a product request is sent and cleared in every response callback and in
    /// DestroyExitPrefab. While it is set, PageIndexChange and loadOtherData start no second
    /// request.
    /// </summary>
    private bool beginLoad;

    public GameObject proLoadingImageGObj;
    /// <summary>
    /// Backing field of curDisplayPage. It also takes 0 or PageCount when an out-of-range value is
    /// assigned.
    /// </summary>
    int displayPage;

    public InputField searchInput;
    public Button searchBtn;
    public Button scanBtn;
    public ScanImagePanel ScanImagePanel;
    private LeftSingleBase[] singleBase;
    public Button proBtn;
    public Button combinBtn;
    public GameObject favrioutGamePanel;
    public Transform favrioutParent;
    public GameObject filtTitleText;
    public GameObject filterContentPanel;
    public GameObject filtButton;
    public GameObject filtShowButton;
    public Transform filtParent;
    /// <summary>
    /// Brand and series IDs used by GetData. When non-zero they replace the brand or series name in
    /// the request.
    /// </summary>
    private int filtBrandID;
    private int filtSeriesID;
    private int logoCount;
    /// <summary>
    /// Reset by searchEnter and set by SearchCallback when a result holds products. It decides
    /// whether the no-data text is shown.
    /// </summary>
    private bool haveResult;

    /// <summary>
    /// Every set reloads, even for the current page. A value in 1..PageCount registers the page in
    /// loadData, scrolls to it and calls PageIndexChange. Any other value clears both page caches:
    /// a negative value gives 0 and anything else, 0 included, gives PageCount. Handlers therefore
    /// set it to 0 to drop stale pages and then to 1 to load.
    /// </summary>
    int curDisplayPage
    {
        get { return displayPage; }
        set
        {
            if (value > 0 && value <= PageCount)
            {
                displayPage = value;
                if (!loadData.ContainsKey(value.ToString()))
                {
                    loadData.Add(value.ToString(), null);
                }
                // Scrolls the tile container 810 units per page, so page 3 puts it at y = 1620.
                parent.localPosition = new Vector3(parent.localPosition.x, 810 * (displayPage - 1), parent.localPosition.z);
                SetPageIndex();
                PageIndexChange(displayPage);
            }
            else
            {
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

            // Button states for the new page. Page 1 of 3 disables previous and enables next, page
            // 2 of 3 enables both, and page 3 of 3 disables next. A single page disables both.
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
    /// Creates the 10 tiles of one page, named "page_0" to "page_9", skipping names that already
    /// exist, so a repeat call for the same page adds nothing. Favorite groups pass setActiveFalse,
    /// because their callback activates only the tiles it fills. The ProductParent null check skips
    /// creation entirely.
    /// </summary>
    private void createDefGObj(int pageNum, bool setActiveFalse = false)
    {
        for (int i = 0; i < 10; i++)
        {
            if (ProductParent != null && ProductParent.gameObject != null)
            {
                if (ShareMethods.GetSubGameObjectBySubName(ProductParent.gameObject, pageNum.ToString() + "_" + i.ToString()) == null)
                {
                    GameObject go = Instantiate(productPerfab, ProductParent);
                    go.name = pageNum.ToString() + "_" + i.ToString();
                    go.transform.localEulerAngles = Vector3.zero;
                    go.transform.localScale = Vector3.one;
                    if (setActiveFalse)
                    {
                        go.SetActive(false);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Fills the level-one container with count empty buttons, named by index, with mask and label
    /// hidden. They show only until displayResultData destroys every child of that container and
    /// draws the real menu.
    /// </summary>
    void CreateButtonPool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject go = Instantiate(btnType[0]);
            go.transform.SetParent(contentArr[0].transform);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            go.transform.Find("mask").gameObject.SetActive(false);
            go.transform.Find("Text").gameObject.SetActive(false);
            go.SetActive(true);
        }
    }
    /// <summary>
    /// Returns early once this component is destroyed or inactive, because response callbacks can
    /// arrive after the panel closes. The label reads "/{PageCount}" plus the localized page word.
    /// The jump field is left alone while the user is typing in it.
    /// </summary>
    void SetPageIndex()
    {
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            return;
        }

        pageText.text = string.Format("/{0}{1}", PageCount, MultilingualController.GetLocalizationStringByKey("页"));
        if (gotoInput != null && !gotoInput.isFocused)
        {
            gotoInput.text = curDisplayPage.ToString();
        }
    }

    /// <summary>
    /// 记录总共有多少页
    /// </summary>
    int pageCount;
    /// <summary>
    /// Set from RecordCount / 10 rounded up, so 25 records give 3 pages.
    /// </summary>
    public int PageCount
    {
        get { return pageCount; }
        private set
        {
            // The field keeps the value as given. Only the label and the buttons below use the
            // clamped value of 1 when it is 1 or less.
            pageCount = value;
            if (value <= 1)
            {
                value = 1;
                preBtn.interactable = false;
                nextBtn.interactable = false;
            }
            else
            {
                // Same button rules as the curDisplayPage setter, but checked against the new
                // count. On page 2 of a new count of 5, both buttons are enabled.
                if (curDisplayPage == 1 && curDisplayPage < value)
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
            }
            pageText.text = string.Format("/{0}{1}", value, MultilingualController.GetLocalizationStringByKey("页"));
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
    /// <summary>
    /// Shows or hides the two favorite toggles and the green underline together.
    /// </summary>
    bool FavrioutBtnChildState
    {
        set
        {
            favrioutGroBtn.gameObject.SetActive(value);
            favrioutProBtn.gameObject.SetActive(value);
            favGreenLine.gameObject.SetActive(value);
        }
    }
    #region 党政
    /// <summary>
    /// Reads the menu JSON at PCController.clientMenuPath through ReadMenuToLocal, which retries.
    /// It rebuilds only when a menu is already shown (myClientMenuData set) and the serialized
    /// Result differs from it. An IOException from displayResultData is shown to the user and
    /// uploaded as diagnosis A01.
    /// </summary>
    public async void ReadSuccess()
    {
        var clientMenuStr = await ReadMenuToLocal(PCController.clientMenuPath);
        GetClientMeunMateResponseData data = JsonConvert.DeserializeObject<GetClientMeunMateResponseData>(clientMenuStr);
        if (data.Result != null)
        {
            string newMenu = JsonConvert.SerializeObject(data.Result);
            if (myClientMenuData == null)
            {
                return;
            }
            // Comparing the serialized forms treats the menus as equal only when every field
            // serializes identically, order included.
            string curMenu = JsonConvert.SerializeObject(myClientMenuData);
            if (newMenu.Equals(curMenu))
            {
                return;
            }
            try
            {
                displayResultData(data.Result, ShareMethods.is3D);
            }
            catch (IOException ex)
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("列表数据错误A01,请重新尝试"));
                new PCExampleClass().UploadAppDiagnosisForError("ReadSuccess A01 displayResultData try catch ex.Message: " + ex.Message);
            }
        }
    }
    #endregion

    #region 行为
    /// <summary>
    /// Adds the favorited product's categories to the favorite menu, so it shows them without a
    /// refetch. It finds the product's third-level category, then its parent, in
    /// allD3ProductCategoryDic. Under the menu with Type 1 it adds the parent when missing and then
    /// the category. For a category 305 with parent 30: look for an entry with ID 30, create it if
    /// absent, then add 305 below it unless it is already there. Any missing dictionary entry or
    /// parent leaves the menu unchanged.
    /// </summary>
    public void addFavoriteEndInsertCategory(string productID)
    {
        if (PCDatabase.allProductsDataDic.ContainsKey(productID))
        {
            ServiceResponseProductData curProductData = PCDatabase.allProductsDataDic[productID];
            if (PCDatabase.allD3ProductCategoryDic.ContainsKey(curProductData.CategoryID.ToString()))
            {
                ProductCategoryABCs pca3 = PCDatabase.allD3ProductCategoryDic[curProductData.CategoryID.ToString()];
                if (pca3.ParentID.HasValue)
                {
                    int parentID = pca3.ParentID.Value;
                    if (PCDatabase.allD3ProductCategoryDic.ContainsKey(parentID.ToString()))
                    {
                        ProductCategoryABCs pca2 = PCDatabase.allD3ProductCategoryDic[parentID.ToString()];//parent
                        foreach (ClientMeunData menu in myClientMenuData)
                        {
                            if (menu.Type == 1 /*1是收藏菜单*/)
                            {
                                // Despite its name, isHaveLevel1 stays true only when no existing
                                // second-level entry matches the parent category, which is the
                                // case where a new entry is created.
                                bool isHaveLevel1 = true;
                                ClientMeunData cMenuLevel2 = null;
                                foreach (ClientMeunData level2 in menu.SubCategorys)
                                {
                                    if (level2.ID == pca2.ID)
                                    {
                                        cMenuLevel2 = level2;
                                        isHaveLevel1 = false;
                                        break;
                                    }
                                }
                                if (isHaveLevel1)
                                {
                                    cMenuLevel2 = new ClientMeunData();

                                    cMenuLevel2.ID = pca2.ID;                        //品类ID，若当条数据是子菜单，则取自对应的数据服ProductCategory的SN
                                    cMenuLevel2.Title = pca2.Value;                    // 1 = 单品，0 = 组合 （代替原字段Category2.Type）
                                    cMenuLevel2.LanguageValue = pca2.LanguageValue;
                                    cMenuLevel2.TitleDisplayType = 0;        //左菜单标题显示方式，0  ：文本显示；1  ：图片显示
                                    cMenuLevel2.TitleImageUrl = null;      //（原字段Category2.BannerUrl）      Unselected_IconUrl：非选中状态图标地址（非选中状态默认 #FF9800 ）
                                    cMenuLevel2.TitleSelectedImageUrl = null;  //Selected_IconUrl：选中状态图标地址（  选中状态默认 #000000 

                                    cMenuLevel2.IsForZXQ = false;              //菜单项，是否在装修器/模型师显示   （原字段Category2.IsForEmployee）
                                    cMenuLevel2.IsShowFactoryFilter = false;   // (原字段Category2.IsForFactoryFilter)菜单项子级，是否只显示当前厂家的数据（若无子菜单，则此字段为Null，若为True，则查询产品的时候只算品牌SN=当前客户SN的品牌）

                                    cMenuLevel2.Scope = 2;                     //显示范围，1（默认）：3D和2D 两个视图下都显示，  2 : 只在2D 裁图显示 ，3 : 只在3D 装修显示
                                    cMenuLevel2.Type = 100;                     //字段与下面的best菜单进行区别
                                    // ProcessType 1 makes OnClickLevel2 expand this entry into a
                                    // third column through clickedMenuLevel2, instead of listing
                                    // its products.
                                    cMenuLevel2.ProcessType = 1;               //菜单类型，1 :  表示单纯的菜单分组数据行，用于客户端替换更改显示效果（原字段Category2.ProcessType） 
                                    cMenuLevel2.Level = 1;                     //菜单等级   1：一级菜单       2：二级菜单
                                    cMenuLevel2.Sequence = 0;                  //排序号
                                    cMenuLevel2.SubMenus = null;               //子菜单

                                    cMenuLevel2.SubCategorys = new List<ClientMeunData>();
                                    menu.SubCategorys.Add(cMenuLevel2);
                                }
                                bool isHaveLevel3 = true;
                                //遍历判断level3 是否被收藏过，如未收藏则从本地添加
                                foreach (ClientMeunData item in cMenuLevel2.SubCategorys)
                                {
                                    if (item.ID == pca3.ID)
                                    {
                                        isHaveLevel3 = false;
                                        break;
                                    }
                                }
                                // The category is already listed, so nothing is added. The break
                                // leaves the menu loop after the first favorite menu.
                                if (!isHaveLevel3)
                                {
                                    break;
                                }

                                ClientMeunData cMenuLevel3 = new ClientMeunData();
                                cMenuLevel3.ID = pca3.ID;                     //品类ID，若当条数据是子菜单，则取自对应的数据服ProductCategory的SN

                                cMenuLevel3.Title = pca3.Value;                 //标题
                                cMenuLevel3.LanguageValue = pca3.LanguageValue;

                                cMenuLevel3.TitleDisplayType = 0;          //左菜单标题显示方式，0 : 文本显示；1 : 图片显示
                                cMenuLevel3.TitleImageUrl = null;       //（原字段Category2.BannerUrl）标题图标地址（非选中状态默认 #FF9800 ）
                                cMenuLevel3.TitleSelectedImageUrl = null;   //选中状态时显示的图标地址（选中状态默认 #000000 ）

                                cMenuLevel3.IsForZXQ = false;              //菜单项，是否在装修器/模型师显示   （原字段Category2.IsForEmployee）
                                cMenuLevel3.IsShowFactoryFilter = false;   // (原字段Category2.IsForFactoryFilter)菜单项子级，是否只显示当前厂家的数据（若无子菜单，则此字段为Null，若为True，则查询产品的时候只算品牌SN=当前客户SN的品牌）

                                cMenuLevel3.Scope = 2;                     //显示范围，1（默认）：3D和2D 两个视图下都显示，  2 : 只在2D 裁图显示 ，3 : 只在3D 装修显示
                                cMenuLevel3.Type = 100;                     //字段与下面的best菜单进行区别
                                cMenuLevel3.ProcessType = 0;               //菜单类型，0 :  菜单项数据（原字段Category2.ProcessType） 
                                cMenuLevel3.Level = 2;                     //菜单等级   1：一级菜单       2：二级菜单
                                cMenuLevel3.Sequence = 0;                  //排序号
                                cMenuLevel3.SubMenus = null;              //子菜单
                                cMenuLevel3.SubCategorys = new List<ClientMeunData>();
                                cMenuLevel2.SubCategorys.Add(cMenuLevel3);
                                // Stops after the first menu with Type 1. Other favorite menus, if
                                // any, are not updated.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

	/// <summary>
	/// Clears the tiles and paging and hides the product and page panels. Setting FilterView to
	/// false also closes the filter panel.
	/// </summary>
	private void OnDisable()
	{
        DestroyExitPrefab();
        showItem.SetActive(false);
		pagePanel.SetActive(false);
        FilterView = false;
    }
	#endregion

	#region 功能
	/// <summary>
	/// 初始化
	/// </summary>
	public override void Init()
	{
		CreateButtonPool(5);

		if (PCController.pcController != null)
		{
			// Asynchronous: Callback runs later and draws the real menu over the pooled buttons.
			PCController.pcController.personGetClientMenuMataData(ZFTools.GetCustomerID(), Callback);
		}

		singleBase = transform.GetComponentsInChildren<LeftSingleBase>(true);
		for (int i = 0; i < singleBase.Length; i++)
		{
			dict.Add(singleBase[i].GetType(), singleBase[i]);
			singleBase[i].Init();
		}

		// A non-zero GetCompanyLogoSuccess means logos are still wanted. Each finished download
		// decrements it.
		if (ZFTools.GetCompanyLogoSuccess != 0)
		{
			PCController.pcController.personCompanyLogos(GetLogosCallBack);
		}

		//左边显示面板的显示关闭功能按钮
		showBtn.onClick.AddListener(() =>
		{
			RecorMsg(1);
			HideProdcutView();
			DestroyExitPrefab();
            ClearFilter();
            isFavrioutZuhe = false;
			twoOrThreePanel.SetActive(true);
			if (curLeftMenuLevel2 != null && curLeftMenuLevel2.data != null && curLeftMenuLevel2.data.ProcessType == 1)
			{
                threePanel.SetActive(true);
			}
		});

		//左边显示筛选界面的开启关闭功能按钮
		filtBtn.onClick.AddListener(() =>
         {
				FilterView = !FilterView;
         });
		//左边显示筛选界面的关闭功能按钮
		FilterBackBtn.onClick.AddListener(() =>
         {
				FilterView = false;
				showItem.SetActive(true);
				pagePanel.SetActive(true);
         });

		//下一页
		nextBtn.onClick.AddListener(() =>
		{
			// Goes through the curDisplayPage setter, which scrolls and loads the page. The next
			// button is disabled on the last page, so the value stays in range.
			curDisplayPage++;
		});
		//上一页
		preBtn.onClick.AddListener(() =>
		{
			// The previous button is disabled on page 1, so this does not reach 0 from the UI.
			curDisplayPage--;
		});

		// Acts only when the toggle turns on. It switches to single favorites: isFavrioutZuhe
		// false, then paging reset to page 1. The underline slides to x = -56 for this toggle and
		// to 59 for the group toggle.
		favrioutProBtn.onValueChanged.AddListener((a) => {
            if (favrioutProBtn.isOn)
            {

                RecordText.text = null;
                isFavrioutZuhe = false;
                DestroyExitPrefab();
                PageCount = 1;
                curDisplayPage = 1;
                int x = -56;
                favGreenLine.DOLocalMoveX(x, 0.3f).SetEase(Ease.OutBack);
                return;
            }
        });
		favrioutGroBtn.onValueChanged.AddListener((a) => {
            if (favrioutGroBtn.isOn)
            {
                RecordText.text = null;
                isFavrioutZuhe = true;
                DestroyExitPrefab();
                PageCount = 1;
                curDisplayPage = 1;
                int x = 59;
                favGreenLine.DOLocalMoveX(x, 0.3f).SetEase(Ease.OutBack);
            }
        });

		// TryParse leaves 0 for text that is not a number, and 0 fails the range check. When the
		// target page has no cached request, every page from the current one up to the target is
		// registered with callAPI false, so loadOtherData can fetch them. From page 2, jumping to
		// 5 registers pages 2 to 5. A jump backwards registers pages 1 up to the target.
		gotoInput.onEndEdit.AddListener((string a) => {
			int tempGotoPageNum;
			int.TryParse(gotoInput.text,out tempGotoPageNum);
			if(tempGotoPageNum >= 1 && tempGotoPageNum <= PageCount)
			{
				if (!loadData.ContainsKey(tempGotoPageNum.ToString()))
				{
					if (curDisplayPage < tempGotoPageNum)
					{
						for (int i = curDisplayPage; i <= tempGotoPageNum; i++)
						{
							PageIndexChange(i, false);
						}
					}
					else
					{
						for (int i = 1; i <= tempGotoPageNum; i++)
						{
							PageIndexChange(i, false);
						}
					}
				}
				curDisplayPage = tempGotoPageNum;
			}
			else
			{
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请输入正确页码"));
			}
		});

		//重置筛选值
		resetBtn.onClick.AddListener(ResetFilter);
		//确定筛选
		sureBtn.onClick.AddListener(FilterSearch);
        // Both menu columns stay hidden until a level-one click opens them.
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        //InputField 展开的回调
        searchInput.onEndEdit.AddListener((n) => { searchEnter(); });

        //写入扫描图像的点击事件
        scanBtn.onClick.AddListener(() =>
        {
            SelectPicturePanel.Instance.OpenDiaogBack(ScanImgCallback);
        });
		//扫描图片面板的退出按钮
		backBtn.onClick.AddListener(
			()=>
		{
            backBtnAction();
        });


		exitReplaceBtn.onClick.AddListener(
			()=>
		{
			CUserInterface.userInterface.fnExitReplaceProduct();
		});

		//替换面板中还原远场景按钮
		recoveProBtn.onClick.AddListener(
			()=>
		{
			CUserInterface.userInterface.fnRecoverAllProduct();
        });

		//替换面板中保存替换按钮
        saveReplaceBtn.onClick.AddListener(() => { closeReplaceView(true); });

		//清空搜索记录显示
		RecordText.text = "";
        // Offset has an empty body, so scrolling changes nothing here.
        ScrollRect.onValueChanged.AddListener(Offset);
    }


    /// <summary>
    /// Expects JSON with Path and FileName. It loads the image at Path and hands it to the scan
    /// panel under a new GUID name that keeps the original extension.
    /// </summary>
    public void FileDialogResult(string JsFileInfoStr)
    {
        var jsFileInfo = JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
        StartCoroutine(LoadLocalImageData(jsFileInfo));
    }

    /// <summary>
    /// A failed request ends the coroutine without a message. The using block disposes the request
    /// whether or not the load succeeds.
    /// </summary>
    IEnumerator LoadLocalImageData(JSFileInfo jsFileInfo)
    {
        using (var request=UnityWebRequestTexture.GetTexture(jsFileInfo.Path))
        {
            yield return request.SendWebRequest();
            if(request.result==UnityWebRequest.Result.Success)
            {
                var texture=DownloadHandlerTexture.GetContent(request);
                ScanImgCallback(texture, Guid.NewGuid().ToString() + Path.GetExtension(jsFileInfo.FileName), true);
            }
            
        }
    }
    /// <summary>
    /// A false flag means no picture was chosen, and nothing opens.
    /// </summary>
    private  void ScanImgCallback(Texture2D texture, string path, bool flag)
    {
        if (flag)
        {
            this.ScanImagePanel.Open(path,texture,false);
        }
    }


    /// <summary>
    /// The search branch of PageIndexChange reads searchInput.text itself. SearchInputEnd only
    /// resets paging so that page 1 is requested again.
    /// </summary>
    private void searchEnter()
	{
		RecorMsg(1);

		if (!string.IsNullOrEmpty(searchInput.text))
		{
			haveResult = false;
			SearchInputEnd(searchInput.text);
		}
		else
		{
            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请先输入要搜索的内容"));
        }
	}
	/// <summary>
	/// Ignores late calls after this object is destroyed. Logo downloads start only in scene 1, on
	/// a successful response with a result. Every other case shows data.ErrorMessage.
	/// </summary>
	private void GetLogosCallBack(bool state, CompanyMiniLogosReponseResultData data)
	{
        if(this == null || gameObject == null)
        {
            return;
        }
        if (state && data.IsOperationSuccess && ZFTools.IsCurrentScene(1) && data.Result != null)
		{
            List<MiniLogosData> tempLogoDownload = ZFTools.CheckLogo(data.Result);
            foreach (MiniLogosData i in tempLogoDownload)
            {
                StartCoroutine(DownloadLogoData(i.CompanyID, i.LogoUrl));
            }
		}
		else
		{
			AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
		}
	}

	/// <summary>
	/// Saves the logo bytes with ZFTools.PathWay under the company ID and the file name taken from
	/// the URL, then decrements the pending-logo counter. A failed download leaves the counter as
	/// it was.
	/// </summary>
	private static IEnumerator DownloadLogoData(int id, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			string fileName = Path.GetFileName(url);
			ZFTools.PathWay(id, fileName, www.bytes);
			ZFTools.GetCompanyLogoSuccess--;
		}
	}
	/// <summary>
	/// WebGL variant: it stores the bytes under "id_filename" through ZFTools.SaveWebGLlogos
	/// instead of a file path.
	/// </summary>
	private static IEnumerator DownloadLogoDataForWebGL(int id, string url)
	{
		WWW www = new WWW(url);
		yield return www;
		if (www.isDone && string.IsNullOrEmpty(www.error))
		{
			string fileName = id + "_" + ZFTools.GetFileNameFromUrl(url);
			ZFTools.SaveWebGLlogos(www.bytes, fileName);
			ZFTools.GetCompanyLogoSuccess--;
		}
	}

    private void Offset(Vector2 offset)
    {
    }
    #region Update
    public override void Update()
    {
    }
    void UpdatePage()
    {

    }
	/// <summary>
	/// Waits for the file to appear: up to 3 checks, 200 ms apart, about 600 ms in total, then
	/// gives up with an empty string. FileShare.ReadWrite lets the read succeed while another
	/// writer holds the file open. The read runs on a worker task, and disposing the StreamReader
	/// also closes the FileStream.
	/// </summary>
	async Task<string> ReadMenuToLocal(string path)
	{
		int i = 3;
		while (i > 0)
		{
			if (File.Exists(path))
			{
				FileStream user = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
				string clientMenuStr = "";
				using (var reader = new StreamReader(user))
				{
					clientMenuStr = await Task.Run(() =>
					{
						return reader.ReadToEnd();
					});
				}
                return clientMenuStr;
			}
			i--;
			await Task.Delay(200);
		}
		return string.Empty;

	}
    #endregion

    /// <summary>
    /// Clears the search placeholder text when the field is selected.
    /// </summary>
    private void OnSelectInput(GameObject go)
	{
		searchInput.placeholder.GetComponent<Text>().text = "";
	}

	/// <summary>
	/// Raises PCController.backExitDesign before CUserInterface leaves the 3D design for the home
	/// page.
	/// </summary>
	private void backBtnAction(){
        PCController.backExitDesign = true;
        CUserInterface.userInterface.fnClickHomepageLeave3D();
	}


    /// <summary>
    /// Deletes the temporary file at pcTemporaryPath and ignores an IOException while doing so. It
    /// then closes the loading panel if it is showing.
    /// </summary>
    public void LoadScene()
    {
        FileInfo FileInfoParentA = new FileInfo(PCController.pcController.pcTemporaryPath);
        if (FileInfoParentA.Exists)
        {
            try
            {
                FileInfoParentA.Delete();
            }
            catch (IOException)
            {

            }
        }
        if (LoadingPanel.loadingPanel != null && LoadingPanel.loadingPanel.gameObject.activeSelf)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
    }

    void CloseAllSinglePanel()
    {
        for (int i = 0; i < singleBase.Length; i++)
        {
            singleBase[i].Close();
        }
    }

    /// <summary>
    /// Only returns the instance registered in Init. The caller opens it, as OnClickLevel1 does
    /// with Open(). A type with no registered child throws KeyNotFoundException.
    /// </summary>
    public T OpenSinglePanel<T>() where T : LeftSingleBase
    {
        return dict[typeof(T)] as T;
    }

    /// <summary>
    /// 页面改变获取值
    /// </summary>
    /// <param name="index"></param>
    /// <param name="callAPI"></param>
    private void PageIndexChange(int index, bool callAPI = true)
    {
        // Page 1 tiles are created by the response callbacks (createDefGObj for pages 1 or lower).
        // Other pages get their tiles here, before the request goes out.
        if (index != 1)
        {
            createDefGObj(index);
        }

        object needLoadDataTemp = null;
        if (loadData.ContainsKey(index.ToString()))
        {
            needLoadDataTemp = loadData[index.ToString()];
        }

        // Branches are tried in a fixed order: replace mode, personal menu, applied filter, open
        // search, favorite groups, then the default listing. Each branch builds the page's request
        // once and caches it in loadData. It sends the request only when no load is running and
        // the page is not drawn yet. An already drawn page passes control to loadOtherData so the
        // chain of prefetches continues.
        if (isDisplayReplace)
        {
            if (needLoadDataTemp == null)
            {
                // The null search ID sends no ClientMenuID, so the only constraint is the replaced
                // item's category in ProductCategoryCIDs. This branch sends the request without
                // looking at callAPI.
                GetProductsRequestData tempData = GetData(null, "", index, false);
                tempData.ProductCategoryCIDs = new List<int>();
                tempData.ProductCategoryCIDs.Add(replaceProCategoryID);

                loadData.Remove(index.ToString());
                loadData.Add(index.ToString(), tempData);
                needLoadDataTemp = loadData[index.ToString()];
            }
            if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
            {
                beginLoad = true;
                personGetProducts(needLoadDataTemp as GetProductsRequestData, true);
            }
        }
        else
        {
            if (isClickPersonal)
            {
                if (needLoadDataTemp == null)
                {
                    // A 0 means that level has no selection and is sent as such to GetMiniData.
                    int _categoryBID = 0;
                    int _categoryCID = 0;
                    if (curLeftMenuLevel2 != null && curLeftMenuLevel2.data != null)
                    {
                        _categoryBID = curLeftMenuLevel2.data.ID;
                    }
                    if (curLeftMenuLevel3 != null && curLeftMenuLevel3.data != null)
                    {
                        _categoryCID = curLeftMenuLevel3.data.ID;
                    }
                    GetCustomerMiniProductsRequestData tempData;

                    tempData = GetMiniData(_categoryBID, _categoryCID, index);
                    loadData.Remove(index.ToString());
                    loadData.Add(index.ToString(), tempData);
                    needLoadDataTemp = loadData[index.ToString()];
                }
                if (callAPI)
                {
                    if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
                    {
                        beginLoad = true;
                        RecorMsg(1);
                        PCController.pcController.personGetCustomerMiniProducts(needLoadDataTemp as GetCustomerMiniProductsRequestData, ProductCallBack);
                    }
                    else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                    {
                        loadOtherData(index.ToString());
                    }
                }
            }
            else if (!SurefiltBrand.Equals("") || !SurefiltMaterail.Equals("") || !SurefiltStyle.Equals("") || SurefiltExtra.Count > 0)
            {
                // ID -1 marks a series selected in the factory menu. Chips for the applied filters
                // are shown only for regular menu entries.
                if (currentLeftMenu.data.ID != -1)
                {
                    ShowFiltButton();
                }
                if (needLoadDataTemp == null)
                {
                    if (currentLeftMenu.data.ID != -1)
                    {
                        // The request is built from the filt* values, not the Surefilt* copies.
                        // Here the series is left out; the -1 branch below sends it too.
                        GetProductsRequestData tempData = GetData(currentLeftMenu.data.ID, "", index, false, filtBrand, filtBrandID, "", 0, filtMaterail, filtStyle, filtExtra);
                        loadData.Remove(index.ToString());
                        loadData.Add(index.ToString(), tempData);
                        needLoadDataTemp = loadData[index.ToString()];
                    }
                    else
                    {
                        GetProductsRequestData tempData = GetData(currentLeftMenu.data.ID, "", index, false, filtBrand, filtBrandID,
                            filtSeries, filtSeriesID, filtMaterail, filtStyle, filtExtra);
                        loadData.Remove(index.ToString());
                        loadData.Add(index.ToString(), tempData);
                        needLoadDataTemp = loadData[index.ToString()];
                    }
                }
                if (callAPI)
                {
                    if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
                    {
                        beginLoad = true;
                        personGetProducts(needLoadDataTemp as GetProductsRequestData, true);
                    }
                    else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                    {
                        loadOtherData(index.ToString());
                    }
                }
            }
            else if (searchInput.gameObject.activeSelf)
            {
                if (needLoadDataTemp == null)
                {
                    var searchKey = searchInput.text;
                    GetProductsRequestData tempData = GetData(null, searchKey, index, isClickFavriout);
                    loadData.Remove(index.ToString());
                    loadData.Add(index.ToString(), tempData);
                    needLoadDataTemp = loadData[index.ToString()];
                }
                if (callAPI)
                {

                    if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
                    {
                        beginLoad = true;
                        personGetProducts(needLoadDataTemp as GetProductsRequestData, false);
                    }
                    else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                    {
                        loadOtherData(index.ToString());
                    }
                }
            }
            else if (isFavrioutZuhe)
            {
                if (needLoadDataTemp == null)
                {
                    loadData.Remove(index.ToString());
                    // No request object exists for groups: the boxed page index itself is cached,
                    // and a non-null value marks the page as prepared.
                    loadData.Add(index.ToString(), index);
                    needLoadDataTemp = loadData[index.ToString()];
                }
                if (callAPI)
                {
                    if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
                    {
                        beginLoad = true;
                        // FavrioutZuHeCallBack draws every group from one response and marks all
                        // pages done. Later pages therefore reach loadOtherData instead of a new
                        // request.
                        int pageIndex = int.Parse(needLoadDataTemp.ToString());
                        PCController.pcController.personFavriouAllGroups(pageIndex, FavrioutZuHeCallBack);
                    }
                    else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                    {
                        loadOtherData(index.ToString());
                    }
                }
            }
            else
            {
                // Search ID: null for the model-test list, otherwise the current menu ID, or 0
                // when no menu is selected. GetData turns it into ClientMenuID, or into a category
                // filter for favorites.
                int? searchID = 0;
                if (isClickModelTest)
                {
                    searchID = null;
                }
                else
                {
                    if (currentLeftMenu != null && currentLeftMenu.data != null)
                    {
                        searchID = currentLeftMenu.data.ID;
                    }
                }
                if (needLoadDataTemp == null)
                {
                    GetProductsRequestData tempData = GetData(searchID, "", index, isClickFavriout);
                    loadData.Remove(index.ToString());
                    loadData.Add(index.ToString(), tempData);
                    needLoadDataTemp = loadData[index.ToString()];
                }
                if (callAPI)
                {
                    if (!beginLoad && !loadCompletePages.Contains(index.ToString()))
                    {
                        beginLoad = true;
                        GetProductsRequestData data = needLoadDataTemp as GetProductsRequestData;
                        if (isClickModelTest)
                        {
                            // The flag is written into the cached request object, so a retry of
                            // the same page keeps it.
                            data.IsOnlyPendingProductModelTest = true;
                        }
                        personGetProducts(data, true);
                    }
                    else if (!beginLoad && loadCompletePages.Contains(index.ToString()))
                    {
                        loadOtherData(index.ToString());
                    }
                }
            }
        }
    }
    #endregion

    #region 面板管理
    /// <summary>
    /// 显示今日上新面板和3D设计模式
    /// </summary>
    public override void Open(string str)
	{
        base.Open(str);

		showItem.SetActive(false);
		pagePanel.SetActive(false);
        FilterView = false;
        ScanImagePanel.gameObject.SetActive(false);

        FirstPanel.SetActive(!ShareMethods.isOpenSolutionLibrary);
		if(PCController.CurrentRangeType == 0)
		{
            GetFacList();
		}
	}


	/// <summary>
	/// Builds localBrandDatas, then gives each brand the union of the series of every brand entry
	/// with the same name. Brand A listed in two groups with series {1,2} and {2,3} gets {1,2,3}.
	/// Its brandID comes from the first match while still 0. count runs in step with the foreach,
	/// so it indexes the same brand as item.
	/// </summary>
	public void GetFacList()
	{
        PCController.pcController.personCategoryMeta(1, true, null, (n, data) =>
        {

            if (n && data.IsOperationSuccess)
            {
                int count = 0;
                localBrandDatas = getLocalBrandsByServiceData(data.Result);
                foreach (var item in localBrandDatas)
                {
                    Dictionary<int, string> series = new Dictionary<int, string>();
                    foreach (var i in data.Result.BrandSeries)
                    {
                        foreach (var j in i.Brands)
                        {
                            if (j.Name == item.brandName)
                            {
                                foreach (var z in j.Series)
                                {
                                    if (!series.ContainsKey(z.ID))
                                    {
                                        series.Add(z.ID, z.Name);
                                    }
                                }
                                if (localBrandDatas[count].brandID == 0)
                                {  localBrandDatas[count].brandID = j.ID; }
                            }
                        }
                    }
                    localBrandDatas[count].series = series;
                    count++;
                }
            }
        });
    }

    /// <summary>
    /// 2D，3D视图切换时重新刷新菜单
    /// </summary>
    /// <param name="isDisplay3D"></param>
    public void change2D3DViewReloadMenu(bool isDisplay3D)
    {
        CloseActivityPanel();
        try
        {
            displayResultData(myClientMenuData, isDisplay3D);
        }
        catch (IOException ex)
        {
            new PCExampleClass().UploadAppDiagnosisForError("change2D3DViewReloadMenu A02 displayResultData try catch ex.Message: " + ex.Message);
        }
    }
    //"2D窗帘", “2D轨道”, “2D电机”
    private void displayResultData(List<ClientMeunData> clientMenuData, bool isDisplay3D)
    {
        ShareMethods.shareMethods.AddLogStrMessage("displayResultData start");
        if (clientMenuData == null || clientMenuData.Count == 0)
        {
            return;
        }
        myClientMenuData = clientMenuData;

        ShareMethods.shareMethods.AddLogStrMessage("displayResultData contentArr.Length = " + contentArr.Length.ToString());
        //销毁原来的菜单子物体
        for (int i = 0; i < contentArr.Length; i++)
        {
            if (contentArr[i] == null)
            {
                continue;
            }
            for (int j = contentArr[i].transform.childCount - 1; j >= 0; j--)
            {
                if (contentArr[i].transform.GetChild(j) == null)
                {
                    continue;
                }
                Destroy(contentArr[i].transform.GetChild(j).gameObject);
            }
        }

        GameObject firGo = null;
        //加载第一级菜单     
        ShareMethods.shareMethods.AddLogStrMessage("displayResultData ZFTools.IsProductModerTester = " + ZFTools.IsProductModerTester.ToString());
        //只有模型师可见 “质检”菜单
        if (ZFTools.IsProductModerTester == true)
        {
            GameObject go1 = Instantiate(btnType[0]);
            go1.transform.SetParent(contentArr[0].transform);
            go1.transform.localEulerAngles = Vector3.zero;
            go1.transform.localScale = Vector3.one;
            go1.name = "tester";
            go1.SetActive(true);
            go1.GetComponentInChildren<Text>().text = MultilingualController.GetLocalizationStringByKey("质 检");//"质 检"
            go1.transform.Find("Image1").GetComponent<Image>().sprite = ModelTesterIcon;                    //显示正常状态图标
            go1.transform.Find("mask").GetComponent<Image>().sprite = ModelTesterSelectedIcon;              //选中状态默认不选中白色

            go1.GetComponent<Button>().onClick.AddListener(() => { OnClickModelTest(go1); });
        }

        ShareMethods.shareMethods.AddLogStrMessage("displayResultData clientMenuData.Count = " + clientMenuData.Count.ToString());
        for (int i = 0; i < clientMenuData.Count; i++)
        {
            GameObject go;
            if (isDisplay3D)
            {
                // In 3D, entries with Scope 1 or 3 are skipped. In 2D, entries with Scope 0 or 3
                // are skipped. Scope 2 is shown in both views and Scope 3 in neither.
                if (clientMenuData[i].Scope == 1 || clientMenuData[i].Scope == 3) continue;
            }
            else
            {
                if (clientMenuData[i].Scope == 0 || clientMenuData[i].Scope == 3) continue;
            }
            // A menu titled 办公, plain or localized, with or without the space, gets an extra
            // factory button placed just before it. That button's data is a fresh ClientMeunData
            // with Level 0, and its click goes to OnClickFactory.
            if (clientMenuData[i].Title.Equals(MultilingualController.GetLocalizationStringByKey("办公")) || clientMenuData[i].Title.Equals(MultilingualController.GetLocalizationStringByKey("办 公"))
                || clientMenuData[i].Title.Equals("办公") || clientMenuData[i].Title.Equals("办 公"))
            {
                GameObject fac = Instantiate(btnType[0]);
                fac.transform.SetParent(contentArr[0].transform);
                fac.transform.localEulerAngles = Vector3.zero;
                fac.transform.localScale = Vector3.one;
                fac.name = "factory";
                fac.SetActive(true);
                fac.GetComponentInChildren<Text>().text = MultilingualController.GetLocalizationStringByKey("工厂");
                fac.GetComponent<LeftMenuCtor>().data = new ClientMeunData();
                fac.GetComponent<LeftMenuCtor>().data.Level = 0;
                fac.transform.Find("Image1").GetComponent<Image>().sprite = FactoryIcon;                 //显示正常状态图标 
                fac.transform.Find("mask").GetComponent<Image>().sprite = FactorySelectedIcon;           //选中状态默认不选中白色

                fac.GetComponent<Button>().onClick.AddListener(() => { OnClickFactory(fac); });
            }
            // Both branches use the same prefab. Text-titled entries also have LeftMenuCtor.Close
            // called on them.
            if (clientMenuData[i].TitleDisplayType == 1)
            {
                go = Instantiate(btnType[0]);

            }
            else
            {
                go = Instantiate(btnType[0]);
                go.GetComponent<LeftMenuCtor>().Close();
            }

            if (contentArr[0] == null)
            {
                continue;
            }
            go.transform.SetParent(contentArr[0].transform);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            go.SetActive(true);
            // LanguageValue wins over Title whenever it is not empty.
            go.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(clientMenuData[i].LanguageValue) ? clientMenuData[i].LanguageValue : clientMenuData[i].Title;
            //拼花菜单暂时屏蔽
            if (clientMenuData[i].Title.Equals(MultilingualController.GetLocalizationStringByKey("拼花")) || clientMenuData[i].Title.Equals(MultilingualController.GetLocalizationStringByKey("拼 花"))
                || clientMenuData[i].Title.Equals("拼花") || clientMenuData[i].Title.Equals("拼 花"))
            {
                go.SetActive(false);
            }
            else
            {
                firGo = go;
            }
            go.GetComponent<LeftMenuCtor>().data = clientMenuData[i];
            go.GetComponent<LeftMenuCtor>().selectState = false;
            // Image-titled entries download both icons at 156 by 156. The others take the default
            // sprites.
            if (go.GetComponent<LeftMenuCtor>().data.TitleDisplayType == 1)
            {
                DownLoadUIManger.Instance.DownLoadTexture(go.GetComponent<LeftMenuCtor>().data.TitleImageUrl, go.transform.Find("Image1").GetComponent<Image>(), new Vector2(156, 156), "", false, null);
                DownLoadUIManger.Instance.DownLoadTexture(go.GetComponent<LeftMenuCtor>().data.TitleSelectedImageUrl
                    , go.transform.Find("mask").GetComponent<Image>(), new Vector2(156, 156), "", false, null);
            }
            else
            {
                go.transform.Find("Image1").GetComponent<Image>().sprite = DefaultIcon;                 //显示正常状态图标 
                go.transform.Find("mask").GetComponent<Image>().sprite = DefaultSelectedIcon;           //选中状态默认不选中白色
            }
            go.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel1(go); });
        }

        ShareMethods.shareMethods.AddLogStrMessage("displayResultData 222");
        if (firGo != null && firGo.transform.Find("line") != null && firGo.transform.Find("line").gameObject != null)
        {
            firGo.transform.Find("line").gameObject.SetActive(false);
        }
        ShareMethods.shareMethods.AddLogStrMessage("displayResultData end");
    }
    #endregion

    #region Level
    /// <summary>
    /// Shows all favorite groups. With isFavrioutZuhe set, PageIndexChange takes the group branch
    /// unless an earlier branch applies: replace mode, personal menu, an applied filter or an open
    /// search.
    /// </summary>
    void clickFavGroup()
    {
        twoOrThreePanel.SetActive(false);
        RecordText.text = null;
        isFavrioutZuhe = true;
        DestroyExitPrefab();
        PageCount = 1;
        curDisplayPage = 1;
        text.text = MultilingualController.GetLocalizationStringByKey("收藏组合");
    }
    /// <summary>
    /// Fills the second column for a level-one entry, or collapses it when the same entry is
    /// clicked again. Containers above data.Level are emptied first, so an entry of Level 0 clears
    /// columns 1 and 2.
    /// </summary>
    public void clickedMenuLevel1(GameObject item)
    {
        ClientMeunData data = item.GetComponent<LeftMenuCtor>().data;
        if (data.Level + 1 < contentArr.Length)
        {
            for (int i = data.Level + 1; i < contentArr.Length; i++)
            {
                for (int j = contentArr[i].transform.childCount - 1; j >= 0; j--)
                {
                    Destroy(contentArr[i].transform.GetChild(j).gameObject);
                }
            }
        }

        // Column width starts at 100 and grows to the widest label plus 31 units of padding. A
        // 120-unit label makes it 151.
        float maxLength = 100;
        float xMin = 31;



        curLeftMenuLevel2 = null;
        curLeftMenuLevel3 = null;

        // A second click on the selected entry deselects it, hides the panels and still resizes
        // the column.
        if (curLeftMenuLevel1 != null && curLeftMenuLevel1.data != null && curLeftMenuLevel1.data.ID == data.ID)
        {
            curLeftMenuLevel1 = null;
            item.GetComponent<LeftMenuCtor>().selectState = false;
            HidePanel();
            if (gameObject.activeSelf)
            {
                StartCoroutine(refreshContentTwo(maxLength));
            }
            return;
        }

        HidePanel();

        twoOrThreePanel.SetActive(true);
        if (curLeftMenuLevel1 != null)
        {
            curLeftMenuLevel1.selectState = false;
        }

        curLeftMenuLevel1 = item.GetComponent<LeftMenuCtor>();

        curLeftMenuLevel1.selectState = true;
        GameObject firGo = null;
        //收藏类型
        if (isClickFavriout)
        {
			GameObject go = Instantiate(btnType[1]);
            go.transform.SetParent(contentArr[1].transform);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = "group";
            go.SetActive(true);
            go.GetComponentInChildren<Text>().text = MultilingualController.GetLocalizationStringByKey("全部组合");
            if (maxLength < CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin)
            {
                maxLength = CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin;
            }
            // Null data marks the group button. The firGo checks below skip such buttons.
            go.GetComponent<LeftMenuCtor>().data = null;
            go.GetComponent<Button>().onClick.AddListener(() => { clickFavGroup(); });

            //添加收藏单品按钮
            ClientMeunData aNewDataAllPro = new ClientMeunData();
            aNewDataAllPro.ID = 0;//品类ID，若当条数据是子菜单，则取自对应的数据服ProductCategory的SN
            aNewDataAllPro.Title = MultilingualController.GetLocalizationStringByKey("全部单品");// (原字段Category2.EnName)标题，多语言支持，直接从本字段传入key查询语言缓存表
            aNewDataAllPro.TitleDisplayType = 0;        //左菜单标题显示方式，0  ：文本显示；1  ：图片显示
            aNewDataAllPro.TitleImageUrl = null;      //（原字段Category2.BannerUrl）      Unselected_IconUrl：非选中状态图标地址（非选中状态默认 #FF9800 ）
            aNewDataAllPro.TitleSelectedImageUrl = null;  //Selected_IconUrl：选中状态图标地址（  选中状态默认 #000000 

            aNewDataAllPro.IsForZXQ = false;              //菜单项，是否在装修器/模型师显示   （原字段Category2.IsForEmployee）
            aNewDataAllPro.IsShowFactoryFilter = false;   // (原字段Category2.IsForFactoryFilter)菜单项子级，是否只显示当前厂家的数据（若无子菜单，则此字段为Null，若为True，则查询产品的时候只算品牌SN=当前客户SN的品牌）

            aNewDataAllPro.Scope = 2;                     //显示范围，1（默认）：3D和2D 两个视图下都显示，  2 : 只在2D 裁图显示 ，3 : 只在3D 装修显示
            aNewDataAllPro.Type = 1;                     //字段与下面的best菜单进行区别
            aNewDataAllPro.ProcessType = 0;               //菜单类型，0 :  菜单项数据（原字段Category2.ProcessType） 
            aNewDataAllPro.Level = 2;                     //菜单等级   1：一级菜单       2：二级菜单
            aNewDataAllPro.Sequence = 0;                  //排序号
            aNewDataAllPro.SubMenus = null;               //子菜单

            aNewDataAllPro.SubCategorys = new List<ClientMeunData>();

            GameObject allProObj = Instantiate(btnType[1]);
            allProObj.transform.SetParent(contentArr[1].transform);
            allProObj.transform.localEulerAngles = Vector3.zero;
            allProObj.transform.localScale = Vector3.one;
            allProObj.name = "allSinglePro";
            allProObj.SetActive(true);
            allProObj.GetComponentInChildren<Text>().text = MultilingualController.GetLocalizationStringByKey("全部单品");
            if (maxLength < CalcTextWidth(allProObj.GetComponentInChildren<Text>()) + xMin)
            {
                maxLength = CalcTextWidth(allProObj.GetComponentInChildren<Text>()) + xMin;
            }
            allProObj.GetComponent<LeftMenuCtor>().data = aNewDataAllPro;
            allProObj.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel2(allProObj, true); });


            if (data.SubCategorys != null && data.SubCategorys.Count > 0)
            {
                for (int i = 0; i < data.SubCategorys.Count; i++)
                {
                    GameObject go1 = Instantiate(btnType[1]);
                    go1.transform.SetParent(contentArr[1].transform);
                    go1.transform.localEulerAngles = Vector3.zero;
                    go1.transform.localScale = Vector3.one;
                    go1.name = i.ToString();
                    go1.SetActive(true);
                    // Labels prefer the localized category name from PCDatabase. They fall back to
                    // the menu entry's LanguageValue or Title when the category is unknown or
                    // stored as null.
                    if (PCDatabase.allD3ProductCategoryDic.ContainsKey(data.SubCategorys[i].ID.ToString()))
                    {
                        if (PCDatabase.allD3ProductCategoryDic[data.SubCategorys[i].ID.ToString()] != null)
                        {
                            ProductCategoryABCs abc = PCDatabase.allD3ProductCategoryDic[data.SubCategorys[i].ID.ToString()];
                            go1.GetComponentInChildren<Text>().text = string.IsNullOrEmpty(abc.LanguageValue) ? abc.Value : abc.LanguageValue;
                        }
                        else
                        {
                            go1.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
                        }
                    }
                    else
                    {
                        go1.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
                    }
                    if (maxLength < CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin)
                    {
                        maxLength = CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin;
                    }
                    go1.GetComponent<LeftMenuCtor>().data = data.SubCategorys[i];
                    go1.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel2(go1, true); });
                }
            }
        }
        else if (isClickPersonal)
        {
            if (data != null && data.SubCategorys != null && data.SubCategorys.Count > 0)
            {
				for (int i = 0; i < data.SubCategorys.Count; i++)
				{
					GameObject go1 = Instantiate(btnType[1]);
					go1.transform.SetParent(contentArr[1].transform);
					go1.transform.localEulerAngles = Vector3.zero;
					go1.transform.localScale = Vector3.one;
					go1.name = i.ToString();
					go1.SetActive(true);
					if (PCDatabase.allD3ProductCategoryDic.ContainsKey(data.SubCategorys[i].ID.ToString()))
					{
						if (PCDatabase.allD3ProductCategoryDic[data.SubCategorys[i].ID.ToString()] != null)
						{
							ProductCategoryABCs abc = PCDatabase.allD3ProductCategoryDic[data.SubCategorys[i].ID.ToString()];
							go1.GetComponentInChildren<Text>().text = string.IsNullOrEmpty(abc.LanguageValue) ? abc.Value : abc.LanguageValue;
						}
						else
						{
							go1.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
						}
					}
					else
					{
						go1.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
					}
					if (maxLength < CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin)
					{
						maxLength = CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin;
					}
					go1.GetComponent<LeftMenuCtor>().data = data.SubCategorys[i];
					go1.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel2(go1, true); });
					if (i == 0)
					{
						firGo = go1;
					}
				}
            }

            else
			{
                // Shows the placeholder when the personal menu has no subcategories.
                if (data == null || data.SubCategorys == null || data.SubCategorys.Count == 0)
				{
					GameObject mine = Instantiate(MineNoBtn);
					mine.transform.SetParent(contentArr[1].transform);
					mine.transform.localEulerAngles = Vector3.zero;
					mine.transform.localScale = Vector3.one;

				}
			}
		}
        else
        {
            // Regular menus use SubMenus, not SubCategorys, and their entries pass
            // displayCategoryABC false, so labels come from the menu data alone.
            for (int i = 0; i < data.SubMenus.Count; i++)
            {
                GameObject go1 = Instantiate(btnType[1]);
                go1.transform.SetParent(contentArr[1].transform);
                go1.transform.localEulerAngles = Vector3.zero;
                go1.transform.localScale = Vector3.one;
                go1.name = i.ToString();
                go1.SetActive(true);
                go1.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubMenus[i].LanguageValue) ? data.SubMenus[i].LanguageValue : data.SubMenus[i].Title;
                if (maxLength < CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin)
                {
                    maxLength = CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin;
                }
                go1.GetComponent<LeftMenuCtor>().data = data.SubMenus[i];
                go1.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel2(go1, false); });
                if (i == 0)
                {
                    firGo = go1;
                }
            }
        }

        // The first second-level entry becomes curLeftMenuLevel2 without a highlight when it is
        // not a group. Its ID then feeds the personal request as CategoryBID. threePanel stays
        // closed either way until a group is clicked.
        if (firGo != null && firGo.GetComponent<LeftMenuCtor>() != null && firGo.GetComponent<LeftMenuCtor>().data != null)
        {
            if (firGo.GetComponent<LeftMenuCtor>().data.ProcessType == 1)
            {
                threePanel.SetActive(false);
            }
            else
            {
                curLeftMenuLevel2 = firGo.GetComponent<LeftMenuCtor>();
                threePanel.SetActive(false);
            }
        }
        // StartCoroutine needs an active object, so an inactive panel keeps its old width.
        if (gameObject.activeSelf)
        {
            StartCoroutine(refreshContentTwo(maxLength));

        }
    }

    /// <summary>
    /// Preferred width of the label's text in canvas units: the generator's width in pixels divided
    /// by pixelsPerUnit.
    /// </summary>
    private float CalcTextWidth(Text text)
    {
        TextGenerator textGenerator = text.cachedTextGeneratorForLayout;
        TextGenerationSettings generationSettings = text.GetGenerationSettings(Vector2.zero);
        return textGenerator.GetPreferredWidth(text.text, generationSettings) / text.pixelsPerUnit;
    }

    /// <summary>
    /// Waits until the end of the frame so that the new buttons are part of the layout. It then
    /// sets the column width and hands the same value to the third panel's PanelMoveXEvent as
    /// moveX, so the third column opens right beside the second.
    /// </summary>
    IEnumerator refreshContentTwo(float maxLength)
    {
        yield return new WaitForEndOfFrame();
        float maxLength1 = maxLength;
        LayoutRebuilder.ForceRebuildLayoutImmediate(twoOrThreePanel.GetComponent<RectTransform>());

        twoOrThreePanel.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxLength1, twoOrThreePanel.transform.GetComponent<RectTransform>().sizeDelta.y);
        if (threePanel.activeSelf == true)
        {
            threePanel.SetActive(false);
        }
        threePanel.transform.GetComponent<PanelMoveXEvent>().moveX = maxLength1;

    }
    /// <summary>
    /// Fills the third column for a group entry. It returns at once when the same entry (same ID)
    /// is already selected. Personal and favorite menus read SubCategorys; other menus, or entries
    /// without subcategories, read SubMenus. LeftMenuCtor.Level is the highlight flag of
    /// second-level buttons.
    /// </summary>
    public void clickedMenuLevel2(GameObject item, bool displayCategoryABC)
    {
        threePanel.SetActive(true);
        ClientMeunData data = item.GetComponent<LeftMenuCtor>().data;
        float maxLength = 100;
        float xMin = 31;
        if (curLeftMenuLevel2 != null && data != null && curLeftMenuLevel2.data.ID == data.ID)
        {
            return;
        }
        curLeftMenuLevel3 = null;
        if (data.Level + 1 < contentArr.Length)
        {
            for (int i = data.Level + 1; i < contentArr.Length; i++)
            {
                for (int j = contentArr[i].transform.childCount - 1; j >= 0; j--)
                {
                    Destroy(contentArr[i].transform.GetChild(j).gameObject);
                }
            }
        }

        if (curLeftMenuLevel2 != null)
        {
            curLeftMenuLevel2.Level = false;
        }

        curLeftMenuLevel2 = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel2.Level = true;
        threePanel.SetActive(true);
        if ((isClickPersonal || isClickFavriout) && data.SubCategorys != null && data.SubCategorys.Count > 0)
        {
            for (int i = 0; i < data.SubCategorys.Count; i++)
            {
                GameObject go = Instantiate(btnType[2]);
                go.transform.SetParent(contentArr[2].transform);
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.name = i.ToString();
                go.SetActive(true);
                go.GetComponentInChildren<Text>().fontSize = 18;
                if (displayCategoryABC)
                {
                    if (PCDatabase.allD3ProductCategoryDic.ContainsKey(data.SubCategorys[i].ID.ToString()))
                    {
                        ProductCategoryABCs abc = PCDatabase.allD3ProductCategoryDic[data.SubCategorys[i].ID.ToString()];
                        if (abc != null)
                        {
                            go.GetComponentInChildren<Text>().text = string.IsNullOrEmpty(abc.LanguageValue) ? abc.Value : abc.LanguageValue;
                        }
                        else
                        {
                            go.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
                        }
                    }
                    else
                    {
                        go.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
                    }
                }
                else
                {
                    go.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubCategorys[i].LanguageValue) ? data.SubCategorys[i].LanguageValue : data.SubCategorys[i].Title;
                }
                if (maxLength < CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin)
                {
                    maxLength = CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin;
                }
                go.GetComponent<LeftMenuCtor>().data = data.SubCategorys[i];
                go.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel3(go, displayCategoryABC); });
            }
        }
        else
        {
            for (int i = 0; i < data.SubMenus.Count; i++)
            {
                GameObject go = Instantiate(btnType[2]);
                go.transform.SetParent(contentArr[2].transform);
                go.transform.localEulerAngles = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.name = i.ToString();
                go.SetActive(true);
                go.GetComponentInChildren<Text>().fontSize = 18;
                go.GetComponentInChildren<Text>().text = !string.IsNullOrEmpty(data.SubMenus[i].LanguageValue) ? data.SubMenus[i].LanguageValue : data.SubMenus[i].Title;
                if (maxLength < CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin)
                {
                    maxLength = CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin;

                }
                go.GetComponent<LeftMenuCtor>().data = data.SubMenus[i];
                go.GetComponent<Button>().onClick.AddListener(() => { OnClickLevel3(go, displayCategoryABC); });
            }
        }

        if (gameObject.activeSelf)
        {
            StartCoroutine(refreshContentThree(maxLength));

        }
    }

    /// <summary>
    /// Fills the third column with a brand's series. Only column 2 is emptied. The brand button
    /// gets fresh data with ProcessType 1, so showBtn later reopens the third panel for it.
    /// </summary>
    public void clickedBrands(GameObject item, string brand, int brandID, Dictionary<int, string> series)
    {
        threePanel.SetActive(true);
        float maxLength = 100;
        float xMin = 31;
        curLeftMenuLevel3 = null;
        for (int i = contentArr[2].transform.childCount - 1; i >= 0; i--)
        {
            Destroy(contentArr[2].transform.GetChild(i).gameObject);
        }

        if (curLeftMenuLevel2 != null)
        {
            curLeftMenuLevel2.Level = false;
        }

        curLeftMenuLevel2 = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel2.Level = true;
        curLeftMenuLevel2.data = new ClientMeunData();
        curLeftMenuLevel2.data.ProcessType = 1;
        threePanel.SetActive(true);
        List<int> list = series.Keys.ToList<int>();
        for (int i = 0; i < list.Count; i++)
        {
            GameObject go = Instantiate(btnType[2]);
            go.transform.SetParent(contentArr[2].transform);
            go.transform.localEulerAngles = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.name = i.ToString();
            go.SetActive(true);
            go.GetComponentInChildren<Text>().fontSize = 18;
            go.GetComponentInChildren<Text>().text = series[list[i]];
            if (maxLength < CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin)
            {
                maxLength = CalcTextWidth(go.GetComponentInChildren<Text>()) + xMin;
            }
            // The series ID is copied into tempi because the for variable i is shared by every
            // closure created in this loop, and would read list.Count once the loop ends.
            int tempi = list[i];
            go.GetComponent<Button>().onClick.AddListener(() => { OnClickSeries(go, brand, brandID, go.GetComponentInChildren<Text>().text, tempi); });

        }

        if (gameObject.activeSelf)
        {
            StartCoroutine(refreshContentThree(maxLength));

        }
    }
    /// <summary>
    /// Lists products of one brand series. Data ID -1 sends PageIndexChange to the series request
    /// and ProductCallBack to its series check. Setting SurefiltBrand puts the listing on the
    /// filtered branch, and the brand and series IDs go into the request through filtBrandID and
    /// filtSeriesID.
    /// </summary>
    public void OnClickSeries(GameObject item, string brand, int brandID, string series, int seriesID)
    {

        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        filtBtn.gameObject.SetActive(false);
        showBtn.gameObject.SetActive(true);
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel3 = item.GetComponent<LeftMenuCtor>();
        currentLeftMenu.data = new ClientMeunData();
        currentLeftMenu.data.ID = -1;
        currentLeftMenu.data.Level = 2;
        currentLeftMenu.data.ProcessType = 1;
        SurefiltBrand = brand;
        filtBrand = brand;
        filtSeries = series;
        filtBrandID = brandID;
        filtSeriesID = seriesID;

        // Both branches end the same way: load page 1 and show the list. The if only turns a
        // pending 全部 choice into an empty filter first.
        if (!filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
        {
            filtMaterail = filtMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtMaterail;
            filtStyle = filtStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtStyle;
            if (filtExtra.Count > 0)
            {
                filtExtra = filtExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? null : filtExtra;
            }
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        else
        {
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        text.text = series;
    }

    /// <summary>
    /// Same end-of-frame resize as refreshContentTwo, for the third column only.
    /// </summary>
    IEnumerator refreshContentThree(float maxLength)
    {
        yield return new WaitForEndOfFrame();
        float maxLength1 = maxLength;
        LayoutRebuilder.ForceRebuildLayoutImmediate(threePanel.GetComponent<RectTransform>());
        threePanel.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxLength1, threePanel.transform.GetComponent<RectTransform>().sizeDelta.y);

    }
    #endregion

    #region 替换
    /// <summary>
    /// Enters replace mode for one category. The top and right-bottom windows and the back button
    /// are hidden, and the whole menu is reduced to one disabled button named after the category
    /// (localized "替 换" when the name is empty). The category's products are then listed.
    /// </summary>
    public void displayReplaceViewByCategoryID(int categoryID)
    {
        ReplaceBtnPanel.gameObject.SetActive(true);
        exitReplaceBtn.gameObject.SetActive(true);
        backBtn.gameObject.SetActive(false);
        UIBaseManger.GetWindow<TopOpratePanel>().gameObject.SetActive(false);
        UIBaseManger.GetWindow<RightBottomPanel>().gameObject.SetActive(false);
        replaceProOperateType = 0;
        replaceProCategoryID = categoryID;
        isDisplayReplace = true;

        for (int i = 0; i < contentArr.Length; i++)
        {
            if (contentArr[i] == null)
            {
                continue;
            }
            for (int j = contentArr[i].transform.childCount - 1; j >= 0; j--)
            {
                if (contentArr[i].transform.GetChild(j) == null)
                {
                    continue;
                }
                Destroy(contentArr[i].transform.GetChild(j).gameObject);
            }
        }
        string categoryCN = CSencesController.Instance.fnGetCategoryCNameWithID(categoryID);
        if (string.IsNullOrEmpty(categoryCN))
        {
            categoryCN = MultilingualController.GetLocalizationStringByKey("替 换");
        }
        //加载第一级菜单
        GameObject go = Instantiate(btnType[0]);
        go.transform.SetParent(contentArr[0].transform);
        go.transform.localEulerAngles = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.name = "Replace";
        go.SetActive(true);
        go.GetComponentInChildren<Text>().text = categoryCN;

        go.transform.Find("Image1").GetComponent<Image>().sprite = ReplaceIcon;
        go.transform.Find("mask").GetComponent<Image>().sprite = ReplaceSelectIcon;
        go.GetComponent<Button>().enabled = false;

        // isDisplayReplace and replaceProCategoryID are already set, so the page 1 load inside
        // goes down the replace branch.
        displayReplaceProductList(categoryCN);
    }

    /// <summary>
    /// ClearFilter empties every filt value, so the condition below is false and the else branch
    /// runs. Both branches end by loading page 1 and showing the list.
    /// </summary>
    public void displayReplaceProductList(string categoryName)
    {
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        filtBtn.gameObject.SetActive(false);
        showBtn.gameObject.SetActive(false);
        ClearFilter();

        if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
        {
            filtBrand = filtBrand.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtBrand;
            filtMaterail = filtMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtMaterail;
            filtStyle = filtStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtStyle;
            if (filtExtra.Count > 0)
            {
                filtExtra = filtExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? null : filtExtra;
            }
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        else
        {
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }

        text.text = categoryName;
    }
    /// <summary>
    /// Applies the remembered replace mode. Mode 0 asks the user first.
    /// </summary>
    private void clickReplaceProductItem(int itemID)
    {
        switch (replaceProOperateType)
        {
            case 0:
                showReplaceProductAlert(itemID);
                break;
            case 1:
                CUserInterface.userInterface.fnReplaceProduct(itemID.ToString());
                break;
            case 2:
                CUserInterface.userInterface.fnReplaceAllIdenticalProduct(itemID.ToString());
                break;
        }

    }

    /// <summary>
    /// A true answer replaces only the clicked scene item and remembers mode 1; false replaces
    /// every identical item and remembers mode 2. The second callback resets the mode to 0 when it
    /// reports false, so the question is asked again next time.
    /// </summary>
    private void showReplaceProductAlert(int itemID)
    {
        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("只替换该物品还是场景内所有同款物品?"),
                                        MultilingualController.GetLocalizationStringByKey("替换所有同款"),
                                        MultilingualController.GetLocalizationStringByKey("只替换该物品"),
                                        "",
                                        (n) =>
                                        {
                                            if (n)
                                            {
                                                replaceProOperateType = 1;
                                                CUserInterface.userInterface.fnReplaceProduct(itemID.ToString());
                                            }
                                            else
                                            {
                                                replaceProOperateType = 2;
                                                CUserInterface.userInterface.fnReplaceAllIdenticalProduct(itemID.ToString());
                                            }
                                        }, false, (n) =>
                                        {
                                            if (!n)
                                            {
                                                replaceProOperateType = 0;
                                            }
                                        }, MultilingualController.GetLocalizationStringByKey("记住我的选项,对该物品不再提醒."));
    }
    /// <summary>
    /// A true answer leads to closeReplaceView(true), false to closeReplaceView(false).
    /// </summary>
    public void showExitAlert()
    {
        GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("已经替换家具,是否保存?"),
                                 MultilingualController.GetLocalizationStringByKey("不保存"),
                                 MultilingualController.GetLocalizationStringByKey("保存"),
                                 "",
                                 (n) =>
                                 {
                                     if (n)
                                     {
                                         closeReplaceView(true);
                                     }
                                     else
                                     {
                                         closeReplaceView(false);
                                     }
                                 });
    }
    /// <summary>
    /// Leaves replace mode: the flags are reset, the hidden windows and the back button return, and
    /// the full menu is rebuilt from myClientMenuData. Only then is CUserInterface told to save or
    /// discard. An IOException during the rebuild is uploaded as diagnosis A03 and does not stop
    /// the save call.
    /// </summary>
    public void closeReplaceView(bool isSave)
    {
        replaceProOperateType = 0;
        isDisplayReplace = false;
        exitReplaceBtn.gameObject.SetActive(false);
        ReplaceBtnPanel.gameObject.SetActive(false);
        backBtn.gameObject.SetActive(true);
        UIBaseManger.GetWindow<TopOpratePanel>().gameObject.SetActive(true);
        UIBaseManger.GetWindow<RightBottomPanel>().gameObject.SetActive(true);
        HidePanel();
        try
        {
            displayResultData(myClientMenuData, ShareMethods.is3D);
        }
        catch (IOException ex)
        {
            new PCExampleClass().UploadAppDiagnosisForError("closeReplaceView A03 displayResultData try catch ex.Message: " + ex.Message);
        }

        if (isSave)
        {
            CUserInterface.userInterface.fnSaveAndCloseReplaceProduct();
        }
        else
        {
            CUserInterface.userInterface.fnDontSaveAndCloseReplaceProduct();
        }
    }
    #endregion

    /// <summary>
    /// Responses that arrive in scene 0 are ignored. On success, the whole response is saved with
    /// ZFTools.SaveLeftMenuTxt before the menu is drawn. On failure the server's ErrorMessage is
    /// shown.
    /// </summary>
    void Callback(bool state, GetClientMeunMateResponseData data)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            ZFTools.SaveLeftMenuTxt(JsonConvert.SerializeObject(data));
            try
            {
                displayResultData(data.Result, ShareMethods.is3D);
            }
            catch (IOException ex)
            {
                PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("列表数据错误A04,请重新尝试"));
                new PCExampleClass().UploadAppDiagnosisForError("closeReplaceView A04 displayResultData try catch ex.Message: " + ex.Message);
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
        }
    }

    #region 筛选

    #region 一级菜单
    /// <summary>
    /// Handles a level-one click. curDisplayPage = 0 clears both page caches through the setter,
    /// and all mode flags reset. Groups (ProcessType 1), the personal menu and favorites (Type 1)
    /// open the second column. Any other entry toggles like a leaf: Type 0 opens search, Type 2
    /// opens the AI room panel, Type 3 does nothing, and other types list products.
    /// </summary>
    public void OnClickLevel1(GameObject item)
    {
        curDisplayPage = 0;
        loadData.Clear();
        loadCompletePages.Clear();
        RecordText.text = "";
        isClickPersonal = false;//是否是个人选项
        isClickFavriout = false;
        isFavrioutZuhe = false;
        isClickModelTest = false;
        if (BiggerShow.activeSelf)
        {
            BiggerShow.GetComponent<BigShowEnterOrExit>().EnterIn = false;
            BiggerShow.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        //设置显示的主按钮的状态
        showBtn.gameObject.SetActive(true);
        filtBtn.gameObject.SetActive(true);

        text.gameObject.SetActive(true);
        searchBtn.gameObject.SetActive(false);
        searchInput.gameObject.SetActive(false);

        if (ScanImagePanel.gameObject.activeSelf)
        {
            ScanImagePanel.Close();
        }
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();

        // The personal menu is recognised by its title, 我的 or 我 的, in raw or localized form.
        if (currentLeftMenu.data.Title.Equals(MultilingualController.GetLocalizationStringByKey("我 的")) || currentLeftMenu.data.Title.Equals(MultilingualController.GetLocalizationStringByKey("我的"))
           || currentLeftMenu.data.Title.Equals("我 的") || currentLeftMenu.data.Title.Equals("我的"))
        {
            isClickPersonal = true;
        }
        if (currentLeftMenu.data.Type == 1)
        {
            isClickFavriout = true;
            filtBtn.gameObject.SetActive(false);
        }
        if (item.GetComponent<LeftMenuCtor>().data.ProcessType == 1 || isClickPersonal || currentLeftMenu.data.Type == 1)
        {
            clickedMenuLevel1(item);
            favrioutGroBtn.gameObject.SetActive(false);
            favrioutProBtn.gameObject.SetActive(false);
            favGreenLine.gameObject.SetActive(false);
        }
        else
        {
            if (curLeftMenuLevel1 != null)
            {
                // Selecting a different leaf moves the highlight. Clicking the selected one again
                // deselects it and hides the list.
                if (curLeftMenuLevel1 != currentLeftMenu)
                {
                    currentLeftMenu.selectState = true;
                    curLeftMenuLevel1.selectState = false;
                    curLeftMenuLevel1 = currentLeftMenu;
                    CloseAllSinglePanel();
                }
                else
                {
                    currentLeftMenu.selectState = false;
                    curLeftMenuLevel1 = null;
                    HideOthers();
                    CloseAllSinglePanel();
                }
            }
            else
            {
                curLeftMenuLevel1 = currentLeftMenu;
                currentLeftMenu.selectState = true;
            }

            if (curLeftMenuLevel1 != null)
            {
                filtBtn.gameObject.SetActive(true);
                showBtn.gameObject.SetActive(true);
                if (currentLeftMenu.data.Type == 0)
                {
                    ShowSearchPanel();
                }
                else if (currentLeftMenu.data.Type == 2)
                {
                    HidePanel();
                    OpenSinglePanel<AIRoomPanel>().Open();
                }
                else if (currentLeftMenu.data.Type == 3)
                {
                }
                else
                {
                    twoOrThreePanel.SetActive(true);
                    showItem.SetActive(true);
                    pagePanel.SetActive(true);
                    filtBtn.gameObject.SetActive(true);
                    showBtn.gameObject.SetActive(true);
                    text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
                    currentLeftMenu = item.GetComponent<LeftMenuCtor>();
                    // The filter survives only when the user comes back to the entry it was
                    // confirmed for.
                    if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
                    {
                        ClearFilter();
                    }
                    if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
                    {
                        filtBrand = filtBrand.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtBrand;
                        filtMaterail = filtMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtMaterail;
                        filtStyle = filtStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtStyle;
                        if (filtExtra.Count > 0)
                        {
                            filtExtra = filtExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? null : filtExtra;
                        }
                    }
                    CloseAllSinglePanel();

                    // PageCount is reset before curDisplayPage so that page 1 is inside the range
                    // check and starts a load.
                    PageCount = 1;
                    curDisplayPage = 1;
                }
            }
        }
    }

    #endregion
    #region 工厂品牌
    /// <summary>
    /// Opens the factory menu, one second-column button per brand in localBrandDatas. It refuses
    /// with a message while GetFacList has not filled the list. Selection toggles the same way as
    /// level-one leaves, and a second click collapses the menu.
    /// </summary>
    public void OnClickFactory(GameObject item)
    {
        if (localBrandDatas.Count == 0)
        {

            PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("正在获取品牌数据,请稍后再试!"));
            return;
        }
        curDisplayPage = 0;
        loadData.Clear();
        loadCompletePages.Clear();
        RecordText.text = "";
        isClickPersonal = false;//是否是个人选项
        isClickFavriout = false;
        isFavrioutZuhe = false;
        isClickModelTest = false;
        if (BiggerShow.activeSelf)
        {
            BiggerShow.GetComponent<BigShowEnterOrExit>().EnterIn = false;
            BiggerShow.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        //设置显示的主按钮的状态
        showBtn.gameObject.SetActive(true);
        filtBtn.gameObject.SetActive(true);

        text.gameObject.SetActive(true);
        searchBtn.gameObject.SetActive(false);
        searchInput.gameObject.SetActive(false);
        if (ScanImagePanel.gameObject.activeSelf)
        {
            ScanImagePanel.Close();
        }
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();

        if (curLeftMenuLevel1 != null)
        {
            if (curLeftMenuLevel1 != currentLeftMenu)
            {
                currentLeftMenu.selectState = true;
                curLeftMenuLevel1.selectState = false;
                curLeftMenuLevel1 = currentLeftMenu;
                CloseAllSinglePanel();
            }
            else
            {
                currentLeftMenu.selectState = false;
                curLeftMenuLevel1 = null;
                HideOthers();
                CloseAllSinglePanel();
            }
        }
        else
        {
            curLeftMenuLevel1 = currentLeftMenu;
            currentLeftMenu.selectState = true;
        }

        if (curLeftMenuLevel1 != null)
        {
            // Columns 1 and above are emptied, so the brand buttons replace whatever the second
            // column showed.
            for (int i = 1; i < contentArr.Length; i++)
            {
                for (int j = contentArr[i].transform.childCount - 1; j >= 0; j--)
                {
                    Destroy(contentArr[i].transform.GetChild(j).gameObject);
                }
            }
            curLeftMenuLevel2 = null;
            curLeftMenuLevel3 = null;
            HidePanel();

            twoOrThreePanel.SetActive(true);

            float maxLength = 100;
            float xMin = 31;

            int num = 0;
            foreach (var item1 in localBrandDatas)
            {
                GameObject go1 = Instantiate(btnType[1]);
                go1.transform.SetParent(contentArr[1].transform);
                go1.transform.localEulerAngles = Vector3.zero;
                go1.transform.localScale = Vector3.one;
                go1.name = num.ToString();
                go1.SetActive(true);
                go1.GetComponentInChildren<Text>().text = item1.brandName;
                if (maxLength < CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin)
                {
                    maxLength = CalcTextWidth(go1.GetComponentInChildren<Text>()) + xMin;
                }
                go1.GetComponent<Button>().onClick.AddListener(() => { OnClickBrands(go1, item1.brandName, item1.brandID, item1.series); });
                num++;
            }

            if (gameObject.activeSelf)
            {
                StartCoroutine(refreshContentTwo(maxLength));

            }
        }

    }

    /// <summary>
    /// Builds the factory brand list from category meta data. Brands created by the current
    /// customer are left out, and empty names are skipped. A name seen twice keeps its first entry
    /// and that entry's CustomerID. The result is ordered by CompanySequence, highest first;
    /// OrderByDescending keeps input order for equal values.
    /// </summary>
    public List<localBrandData> getLocalBrandsByServiceData(CategoryMetaReponseResultData data)
    {
        List<localBrandData> localBrandDatasTemp = new List<localBrandData>();
        int cstID = ZFTools.GetCustomerID();

        List<string> localBrandName = new List<string>();
        foreach (BrandNamesData item in data.BrandNames)
        {
            if (item.CustomerID != cstID)          //不是自己创建才显示
            {
                foreach (string str in item.Names)
                {
                    if (!string.IsNullOrEmpty(str))
                    {
                        if (!localBrandName.Contains(str))
                        {
                            localBrandData local = new localBrandData();
                            local.brandName = str;
                            local.CustomerID = item.CustomerID;
                            if (data.BrandSequences != null)
                            {
                                //每条Name可能出现多条BrandSequences数据
                                foreach (BrandSequencesData item1 in data.BrandSequences)
                                {
                                    if (item1.Name == str)
                                    {
                                        local.CompanySequence = item1.CompanySequence;
                                        local.Sequence = item1.Sequence;
                                        break;

                                    }
                                }
                            }
                            localBrandDatasTemp.Add(local);
                            localBrandName.Add(str);
                        }
                    }
                }
            }
        }
        // Two brands with CompanySequence 5 and 9 come out as 9 first, then 5.
        localBrandDatasTemp = localBrandDatasTemp.OrderByDescending(p => p.CompanySequence).ToList();
        return localBrandDatasTemp;
    }
    #endregion

    #region 点击品牌
    /// <summary>
    /// A brand with series opens the third column. A brand without series is listed directly:
    /// SurefiltBrand puts the listing on the filtered branch, with the brand name and ID as
    /// filters. curDisplayPage = 0 clears the page caches first.
    /// </summary>
    public void OnClickBrands(GameObject item, string brand, int brandID, Dictionary<int, string> series)
    {
        loadData.Clear();
        loadCompletePages.Clear();

        curDisplayPage = 0;
        LeftMenuCtor leftMenuCtor = item.GetComponent<LeftMenuCtor>();
        leftMenuCtor.data = new ClientMeunData();
        leftMenuCtor.data.Level = 1;
        //如果此品牌有相关系列
        if (series.Count > 0)
        {
            clickedBrands(item, brand, brandID, series);
            curLeft22 = null;
        }
        //如果系列为空
        else
        {
            filtBtn.gameObject.SetActive(!isClickPersonal);
            showBtn.gameObject.SetActive(true);
            PageCount = 1;

            if (curLeftMenuLevel2 != null)
            {
                curLeftMenuLevel2.Level = false;
                leftMenuCtor.Level = true;
                curLeftMenuLevel2 = leftMenuCtor;
            }
            else
            {
                curLeftMenuLevel2 = leftMenuCtor;
                leftMenuCtor.Level = true;
            }
            threePanel.SetActive(false);
            currentLeftMenu = item.GetComponent<LeftMenuCtor>();
            if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
            {
                // ClearFilter runs before the brand values are set, so the brand chosen here
                // survives it.
                ClearFilter();
            }

            SurefiltBrand = brand;
            filtBrand = brand;
            filtBrandID = brandID;
            curDisplayPage = 1;
            text.text = item.name;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
    }
    #endregion

    #region 二级菜单
    /// <summary>
    /// A group entry (ProcessType 1) expands into the third column. Any other entry lists its
    /// products: it clears the caches and tiles, moves the highlight, keeps or clears the filter,
    /// loads page 1 and sets the title.
    /// </summary>
    public void OnClickLevel2(GameObject item, bool displayCategoryABC)
    {
        loadData.Clear();
        loadCompletePages.Clear();
        curDisplayPage = 0;
        LeftMenuCtor leftMenuCtor = item.GetComponent<LeftMenuCtor>();
        if (item.GetComponent<LeftMenuCtor>() != null && item.GetComponent<LeftMenuCtor>().data != null && item.GetComponent<LeftMenuCtor>().data.ProcessType == 1)
        {
            clickedMenuLevel2(item, displayCategoryABC);
            curLeft22 = null;
        }
        else
        {
            // A new list gets new tiles: a tile filled for the last list keeps that list's ID and state.
            DestroyExitPrefab();
            if (item.name == "allSinglePro")
            {
                twoOrThreePanel.SetActive(false);
            }
            // The filter button is hidden for the personal menu, whose requests take no filters.
            filtBtn.gameObject.SetActive(!isClickPersonal);
            showBtn.gameObject.SetActive(true);
            PageCount = 1;

            if (curLeftMenuLevel2 != null)
            {
                curLeftMenuLevel2.Level = false;
                leftMenuCtor.Level = true;
                curLeftMenuLevel2 = leftMenuCtor;
            }
            else
            {
                curLeftMenuLevel2 = leftMenuCtor;
                leftMenuCtor.Level = true;
            }
            threePanel.SetActive(false);
            currentLeftMenu = item.GetComponent<LeftMenuCtor>();
            if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
            {
                ClearFilter();
            }

            curDisplayPage = 1;
            if (displayCategoryABC)
            {
                if (PCDatabase.allD3ProductCategoryDic.ContainsKey(item.GetComponent<LeftMenuCtor>().data.ID.ToString()))
                {
                    ProductCategoryABCs abc = PCDatabase.allD3ProductCategoryDic[item.GetComponent<LeftMenuCtor>().data.ID.ToString()];
                    if (abc != null)
                    {
                        text.text = string.IsNullOrEmpty(abc.LanguageValue) ? abc.Value : abc.LanguageValue;
                    }
                    else
                    {
                        text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
                    }
                }
                else
                {
                    text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
                }
            }
            else
            {
                text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
            }
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
    }
    #endregion

    #region 三级菜单
    /// <summary>
    /// Lists the products of a third-column entry. Both columns are closed, and the filter button
    /// is hidden in the personal and favorite menus. The title prefers the localized category name
    /// when displayCategoryABC is set.
    /// </summary>
    public void OnClickLevel3(GameObject item, bool displayCategoryABC)
    {
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        if (isClickPersonal || isClickFavriout)
        {
            filtBtn.gameObject.SetActive(false);
        }
        else
        {
            filtBtn.gameObject.SetActive(true);
        }
        showBtn.gameObject.SetActive(true);
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        curLeftMenuLevel3 = item.GetComponent<LeftMenuCtor>();
        if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
        {
            ClearFilter();
        }
        if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
        {
            filtBrand = filtBrand.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtBrand;
            filtMaterail = filtMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtMaterail;
            filtStyle = filtStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtStyle;
            if (filtExtra.Count > 0)
            {
                filtExtra = filtExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? null : filtExtra;
            }
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        else
        {
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }

        if (displayCategoryABC)
        {
            if (PCDatabase.allD3ProductCategoryDic.ContainsKey(item.GetComponent<LeftMenuCtor>().data.ID.ToString()))
            {
                ProductCategoryABCs abc = PCDatabase.allD3ProductCategoryDic[item.GetComponent<LeftMenuCtor>().data.ID.ToString()];
                if (abc != null)
                {
                    text.text = string.IsNullOrEmpty(abc.LanguageValue) ? abc.Value : abc.LanguageValue;
                }
                else
                {
                    text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
                }
            }
            else
            {
                text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
            }
        }
        else
        {
            text.text = !string.IsNullOrEmpty(item.GetComponent<LeftMenuCtor>().data.LanguageValue) ? item.GetComponent<LeftMenuCtor>().data.LanguageValue : item.GetComponent<LeftMenuCtor>().data.Title;
        }

    }
    #endregion

    #region 质检菜单
    /// <summary>
    /// 刷新——模型师质检页面
    /// </summary>
    public void RefreshModelTest()
    {
        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();
        curDisplayPage = 1;
    }
    /// <summary>
    /// 模型师质检
    /// </summary>
    /// <param name="item"></param>
    public void OnClickModelTest(GameObject item)
    {
        isClickPersonal = false; //是否是个人选项
        isClickFavriout = false;
        isFavrioutZuhe = false;
        isClickModelTest = true;
        HidePanel();

        if (curLeftMenuLevel1 != null && curLeftMenuLevel1 == item.GetComponent<LeftMenuCtor>())
        {
            curLeftMenuLevel1 = null;
            item.GetComponent<LeftMenuCtor>().selectState = false;
            return;
        }
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();

        if (curLeftMenuLevel1 != null)
        {
            if (curLeftMenuLevel1 != currentLeftMenu)
            {
                currentLeftMenu.selectState = true;
                curLeftMenuLevel1.selectState = false;
                curLeftMenuLevel1 = currentLeftMenu;
                CloseAllSinglePanel();
            }
            else
            {
                currentLeftMenu.selectState = false;
                curLeftMenuLevel1 = null;
                HideOthers();
                CloseAllSinglePanel();
            }
        }
        else
        {
            curLeftMenuLevel1 = currentLeftMenu;
            currentLeftMenu.selectState = true;
        }


        DestroyExitPrefab();
        PageCount = 1;
        loadData.Clear();
        loadCompletePages.Clear();

        filtBtn.gameObject.SetActive(false);
        showBtn.gameObject.SetActive(false);
        favrioutGroBtn.gameObject.SetActive(false);
        favrioutProBtn.gameObject.SetActive(false);
        favGreenLine.gameObject.SetActive(false);
        text.gameObject.SetActive(true);
        searchBtn.gameObject.SetActive(false);
        searchInput.gameObject.SetActive(false);
        text.text = MultilingualController.GetLocalizationStringByKey("质 检");
        currentLeftMenu = item.GetComponent<LeftMenuCtor>();
        if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
        {
            ClearFilter();
        }

        if (!filtBrand.Equals("") || !filtMaterail.Equals("") || !filtStyle.Equals("") || filtExtra.Count > 0)
        {
            filtBrand = filtBrand.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtBrand;
            filtMaterail = filtMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtMaterail;
            filtStyle = filtStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtStyle;
            if (filtExtra.Count > 0)
            {
                filtExtra = filtExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? null : filtExtra;
            }
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }
        else
        {
            curDisplayPage = 1;
            showItem.SetActive(true);
            pagePanel.SetActive(true);
        }

    }
    #endregion

    #region 输入内容
    /// <summary>
    /// 搜索按钮显示，组合和单品按钮消失
    /// </summary>
    void ShowSearchPanel()
    {
        HidePanel();
        twoOrThreePanel.SetActive(false);
        showItem.SetActive(true);
        searchBtn.gameObject.SetActive(true);
        searchInput.gameObject.SetActive(true);
        showBtn.gameObject.SetActive(false);
        filtBtn.gameObject.SetActive(false);
        text.gameObject.SetActive(false);
        favrioutGroBtn.gameObject.SetActive(false);
        favrioutProBtn.gameObject.SetActive(false);
        favGreenLine.gameObject.SetActive(false);
    }
    #endregion

    #region 按键搜索
    /// <summary>
    /// 筛选产品
    /// </summary>
    void SearchInputEnd(string value)
    {
        DestroyExitPrefab();
        PageCount = 1;
        curDisplayPage = 1;

    }
    #endregion

    #region 产品回调
    /// <summary>
    /// Draws a page of search results. userInfoStr starts with the page number, before an optional
    /// "_" suffix. Only the first response for a still-registered page is drawn, and that response
    /// marks the page done. Afterwards loadOtherData starts the next missing page.
    /// </summary>
    void SearchCallback(bool state, GetProductDetailsResponseData data)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        if (data != null && data.Result != null && data.Result.Products != null && data.Result.Products.Count > 0)
        {
            haveResult = true;
        }
        if (proLoadingImageGObj != null)
        {
            proLoadingImageGObj.SetActive(false);
        }
        RecorMsg(haveResult ? 1 : 0);
        string userInfoPageNum = "0";
        if (data != null && !string.IsNullOrEmpty(data.userInfoStr))
        {
            string[] ss = data.userInfoStr.Split(new char[1] { '_' }, StringSplitOptions.None);
            if (ss.Length >= 2)
            {
                userInfoPageNum = ss[0];
                string userInfoTimeStamps = ss[1];
            }
            else
            {
                userInfoPageNum = ss[0];
            }
        }

        // Page 1 tiles are created here, because PageIndexChange skips page 1. An empty
        // userInfoStr gives page 0.
        if (int.Parse(userInfoPageNum) <= 1)
        {
            createDefGObj(int.Parse(userInfoPageNum));
        }
        if (state && data != null && data.IsOperationSuccess && data.Result.Products.Count >= 0)
        {
            if (!loadCompletePages.Contains(userInfoPageNum) && loadData.ContainsKey(userInfoPageNum) && loadData[userInfoPageNum] != null)
            {
                loadCompletePages.Add(userInfoPageNum);
                if (pagePanel != null)
                {
                    pagePanel.SetActive(true);
                }

                // 25 records give 3 pages, at 10 products per page.
                PageCount = Mathf.CeilToInt((float)data.Result.RecordCount / 10);
                PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);

                bool DisplayLogoOnDesign = true;
                DisplayLogoOnDesign = PCController.DisplayLogoOnDesign;
                try
                {
                    // Tiles exist for slots 0 to 9, so Find returns null for 10 and 11 and those
                    // slots are skipped. Slots past the product count are hidden.
                    for (int i = 0; i < 12; i++)
                    {
                        GameObject go = null;
                        if (ProductParent.Find(userInfoPageNum + "_" + i.ToString()) != null)
                        {
                            go = ProductParent.Find(userInfoPageNum + "_" + i.ToString()).gameObject;
                            if (i >= data.Result.Products.Count)
                            {
                                go.SetActive(false);
                            }
                            else
                            {
                                Transform recordIDTF = go.transform.Find("recordID");
                                if (recordIDTF != null)
                                {
                                    Transform IDTF = recordIDTF.Find("ID");
                                    if (IDTF != null)
                                    {
                                        // The child named "ID" under "recordID" is renamed to the
                                        // product ID, and "ButtonImageUrl" to the image URL. After
                                        // the first fill these names no longer match, so a reused
                                        // tile keeps its first values.
                                        IDTF.name = data.Result.Products[i].ID.ToString();
                                    }
                                    if (!string.IsNullOrEmpty(data.Result.Products[i].ButtonImageUrl))
                                    {
                                        Transform ButtonImageUrlTF = recordIDTF.Find("ButtonImageUrl");
                                        if (ButtonImageUrlTF != null)
                                        {
                                            ButtonImageUrlTF.name = data.Result.Products[i].ButtonImageUrl;
                                        }
                                    }

                                }

                                Transform TF = go.transform.Find("Image");
                                if (TF != null)
                                {
                                    Image im = TF.GetComponent<Image>();
                                    if (!string.IsNullOrEmpty(data.Result.Products[i].ButtonImageUrl)
                                       && gameObject.activeSelf)
                                    {
                                        DownLoadUIManger.Instance.DownLoadTexture(data.Result.Products[i].ButtonImageUrl, im, new Vector2(156, 156), data.Result.Products[i].ID.ToString(), false, null);
                                    }
                                }
                                //获取logo
                                if (DisplayLogoOnDesign)
                                {
                                    string logoPath = ZFTools.GetLogoPath(data.Result.Products[i].ProductCompanyID.ToString());
                                    if (!string.IsNullOrEmpty(logoPath) && ZFTools.isExit(logoPath))
                                    {
                                        Transform logoTemp = go.transform.Find("logo").Find("logo");
                                        logoTemp.gameObject.SetActive(true);
                                        Texture texture = ZFTools.ReadTexture(logoPath);
                                        if (texture != null)
                                        {
                                            logoTemp.GetComponent<RawImage>().texture = texture;
                                            texture.filterMode = FilterMode.Trilinear;
                                            int width = texture.width;
                                            int height = texture.height;
                                            float W0 = 72;      //最大宽
                                            float H0 = 20;     //最大高
                                            // Fits the logo into a 72 by 20 box and keeps its
                                            // aspect ratio. A 200 by 100 logo would be 36 high at
                                            // width 72, so it becomes 40 by 20. A 300 by 50 logo
                                            // becomes 72 by 12.
                                            if ((W0 / width * height) > H0)
                                            {
                                                logoTemp.GetComponent<RectTransform>().sizeDelta = new Vector2(H0 / height * width, H0);
                                            }
                                            else
                                            {
                                                logoTemp.GetComponent<RectTransform>().sizeDelta = new Vector2(W0, W0 / width * height);
                                            }

                                        }
                                    }
                                    else
                                    {
                                        go.transform.Find("logo").gameObject.SetActive(false);
                                    }
                                }
                                else
                                {
                                    go.transform.Find("logo").gameObject.SetActive(false);
                                }
                                GameObject mutiMat = go.transform.Find("mutiMat").gameObject;
                                mutiMat.SetActive(false);
                                if (data.Result.Products[i].IsMiniVersion)
                                {
                                    mutiMat.SetActive(true);
                                }
                                DragProductItem tempdrag = go.GetComponent<DragProductItem>();
                                if (tempdrag == null)
                                {
                                    tempdrag = go.AddComponent<DragProductItem>();
                                }
                                tempdrag.ID = data.Result.Products[i].ID;
                                tempdrag.CategoryID = data.Result.Products[i].CategoryID;
                                tempdrag.canShow = data.Result.Products[i].CanShow;
                                tempdrag.guid = "";
                                // Products the customer cannot show are tinted grey, 143/255 on
                                // each channel.
                                go.transform.Find("Image").GetComponent<Image>().color = tempdrag.canShow ? new Color(1f, 1f, 1f, 1f) : new Color(
                    143f / 255f,
                    143f / 255f,
                    143f / 255f,
                    1f);
                                go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;

                                string brandtemp = null;
                                string pricetemp = null;
                                string sizetemp = (MultilingualController.GetLocalizationStringByKey("尺寸") + " : " + MultilingualController.GetLocalizationStringByKey("无"));
                                string materialtemp = (MultilingualController.GetLocalizationStringByKey("材质说明") + ": " + MultilingualController.GetLocalizationStringByKey("无"));
                                if (!string.IsNullOrEmpty(data.Result.Products[i].BrandName))
                                {
                                    brandtemp = MultilingualController.GetLocalizationStringByKey("品牌") + ":" + data.Result.Products[i].BrandName;
                                }
                                if (data.Result.Products[i].DefaultFinallyPrice > 0)
                                {
                                    pricetemp = "¥" + data.Result.Products[i].DefaultFinallyPrice.ToString();
                                }
                                if (data.Result.Products[i].ModelLength >= 0 && data.Result.Products[i].ModelWidth >= 0 && data.Result.Products[i].ModelHeight >= 0)
                                {
                                    sizetemp = string.Format("{0}: {1}*{2}*{3}", MultilingualController.GetLocalizationStringByKey("尺寸"), data.Result.Products[i].ModelLength, data.Result.Products[i].ModelWidth, data.Result.Products[i].ModelHeight);
                                }
                                if (!string.IsNullOrEmpty(data.Result.Products[i].MeterialDescription))
                                {
                                    materialtemp = MultilingualController.GetLocalizationStringByKey("材质说明") + ":" + data.Result.Products[i].MeterialDescription;
                                }
                                bool ModelQCStatus = data.Result.Products[i].ModelQCStatus == 0;
                                if (ZFTools.IsProductModerTester && ModelQCStatus && go.transform.GetComponent<ShowProductTip>() != null)
                                {
                                    go.transform.GetComponent<ShowProductTip>().showTestBtn = true;
                                }

                                DateTime pDate;
                                // The new tag is shown when the publish date is within 30 days.
                                // Items with ModelQCStatus 0 are not checked, and their tag keeps
                                // its prefab state.
                                if (!ModelQCStatus && DateTime.TryParse(data.Result.Products[i].PublishDate, out pDate))
                                {
                                    TimeSpan tempSpan = System.DateTime.Now - pDate;
                                    go.transform.GetComponent<ShowProductTip>().ShowNewTag = tempSpan.TotalDays <= 30 ? true : false;
                                    go.transform.GetComponent<ShowProductTip>().NewTag.SetActive(tempSpan.TotalDays <= 30 ? true : false);
                                }


                                go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = data.Result.Products[i].ImageURL;
                                go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.Result.Products[i].ID.ToString(), data.Result.Products[i].Name, brandtemp, pricetemp, sizetemp, materialtemp);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // An exception while filling tiles shows data.ErrorMessage and uploads the
                    // exception message. The rest of the callback still runs.
                    PCController.pcController.showAlertMessage(data.ErrorMessage);
                    new PCExampleClass().UploadAppDiagnosisForError("LeftMenuManger - SearchCallback try catch ex.Message: " + e.Message);
                }


            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage);
            new PCExampleClass().UploadAppDiagnosisForError("LeftMenuManger - SearchCallback ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        // beginLoad is cleared before loadOtherData so that the next page can start.
        beginLoad = false;
        if (state && data != null && data.IsOperationSuccess)
        {
            loadOtherData(userInfoPageNum);
        }
    }
    #region 收藏组合
    /// <summary>
    /// Draws every favorite group from one response. Pages 1 to PageCount are all marked done, and
    /// their tiles are created hidden. Each group then fills and shows its own tile. No
    /// loadOtherData call follows, because no page is left to fetch.
    /// </summary>
    public void FavrioutZuHeCallBack(bool state, GetFavoriteGroupsReponseResultData data)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        if (state && data.ActionResult.Result == "Success")
        {
            string userInfoPageNum = "1";
            loadCompletePages.Add(userInfoPageNum);
            showItem.SetActive(true);
            pagePanel.SetActive(true);
            RecorMsg(data.FavoriteGroupRelation.Count);
            if (data.FavoriteGroupRelation.Count > 0)
            {
                // 23 groups give 3 pages, and tiles 1_0 to 3_9 are created.
                PageCount = Mathf.CeilToInt((float)data.FavoriteGroupRelation.Count / 10);
                for (int p = 0; p < PageCount; p++)
                {
                    string tempLoadPageNum = (p + 1).ToString();
                    if (!loadCompletePages.Contains(tempLoadPageNum))
                    {
                        loadCompletePages.Add(tempLoadPageNum);
                    }
                    createDefGObj(p + 1, true);
                }
            }
            else
            {
                // With no groups, the page 1 tiles are hidden and a single empty page remains.
                for (int l = 0; l < ProductParent.childCount; l++)
                {
                    if (ProductParent.Find("1_" + l.ToString()) != null)
                    {
                        ProductParent.Find("1_" + l.ToString()).gameObject.SetActive(false);
                    }
                }
                PageCount = 1;
            }

            for (int i = 0; i < data.FavoriteGroupRelation.Count; i++)
            {
                // Works out the group's tile: slot i % 10 on page i / 10 + 1. For i = 9: ceil(0.9)
                // = 1, slot 9. For i = 10: ceil(1.0) = 1, plus one because the slot is 0, so 2_0.
                // For i = 15: 2_5.
                int type = i % 10;
                int num = 1;
                if (i > 0)
                {
                    num = Mathf.CeilToInt((float)i / 10);
                }
                if (type == 0 && i > 0)
                {
                    num++;
                }
                GameObject go;
                if (ProductParent.Find(num.ToString() + "_" + type.ToString()) != null)
                {
                    go = ProductParent.Find(num.ToString() + "_" + type.ToString()).gameObject;
                    go.SetActive(true);
                    go.transform.Find("recordID").GetChild(0).name = data.FavoriteGroupRelation[i].ImageURL;
                    Image im = go.transform.Find("Image").GetComponent<Image>();
                    if (!string.IsNullOrEmpty(data.FavoriteGroupRelation[i].ImageURL)
                       && gameObject.activeSelf)
                    {
                        StartCoroutine(DownLoadButtonUrl(data.FavoriteGroupRelation[i].ImageURL, im));
                    }

                    string tempStr = data.FavoriteGroupRelation[i].GUID.ToString();
                    go.transform.Find("logo").GetComponentInChildren<Image>().gameObject.SetActive(false);
                    go.transform.Find("mutiMat").gameObject.SetActive(false);
                    DragProductItem tempdrag = go.GetComponent<DragProductItem>();
                    if (tempdrag == null)
                    {
                        tempdrag = go.AddComponent<DragProductItem>();
                    }

                    tempdrag.canShow = true;
                    // Groups are told apart from products by a non-empty guid. The product
                    // callbacks set it to "".
                    tempdrag.guid = tempStr;
                    if (go.transform.GetComponent<ShowProductTip>() != null)
                    {
                        go.transform.GetComponent<ShowProductTip>().ShowFavBtn = false;
                    }

                    go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
                    go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.FavoriteGroupRelation[i].ID.ToString(), "", "", "", "", "");
                }

            }
        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage);
            new PCExampleClass().UploadAppDiagnosisForError("LeftMenuManger - FavrioutZuHeCallBack ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        beginLoad = false;
    }
    #endregion

    /// <summary>
    /// Clears the tiles and hides every product-side panel and both menu columns, for a leaf that
    /// is deselected.
    /// </summary>
    void HideOthers()
    {
        DestroyExitPrefab();
        showItem.SetActive(false);
        pagePanel.SetActive(false);
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        HideProdcutView();
    }
    /// <summary>
    /// 数据获取
    /// </summary>
    /// <param name="data"></param>
    /// <param name="IsProduct"></param>
    public void personGetProducts(GetProductsRequestData data, bool IsProduct)
    {
        if (ProductParent.transform.childCount == 0)
        {
            proLoadingImageGObj.SetActive(true);
        }
        if (IsProduct)
        {
            ExecutionLogID = 0;
            RecorMsg(1);
            PCController.pcController.personGetProducts(data, ProductCallBack);
        }
        else
        {
            ExecutionLogID = 0;
            data.IsOnlyPendingProductModelTest = null;
            RecorMsg(1);
            PCController.pcController.personGetProducts(data, SearchCallback);
        }
    }
    /// <summary>
    /// Reset to 0 before each request. ProductCallBack ends the execution log only when this is
    /// non-zero.
    /// </summary>
    int ExecutionLogID = 0;

    /// <summary>
    /// Parses userInfoStr as "page_id_seriesID" and drops responses that no longer match the
    /// selection. In a normal menu, an id that is a non-zero number other than the current menu ID
    /// is dropped: with menu 12, "2_15" is dropped while "2_12" and "2_0" are drawn. In the series
    /// view (ID -1), a numeric id is dropped, and so is a series ID other than filtSeriesID.
    /// </summary>
    void ProductCallBack(bool state, GetProductDetailsResponseData data)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        string userInfoPageNum = "0";
        string userInfoBrandSerisId = "0";
        int userInfoMiniSeriesSericeID = 0;
        if (!string.IsNullOrEmpty(data.userInfoStr))
        {
            string[] ss = data.userInfoStr.Split(new char[1] { '_' }, StringSplitOptions.None);
            if (ss.Length >= 2)
            {
                userInfoPageNum = ss[0];
                userInfoBrandSerisId = ss[1];
                if (ss.Length >= 3 && !string.IsNullOrEmpty(ss[2]))
                {
                    userInfoMiniSeriesSericeID = int.Parse(ss[2]);
                }

            }
            else
            {
                userInfoPageNum = ss[0];
            }
        }

        if (proLoadingImageGObj != null)
        {
            proLoadingImageGObj.SetActive(false);
        }
        // Page 1 tiles are created here, as in SearchCallback, because PageIndexChange leaves page
        // 1 to the callback.
        if (int.Parse(userInfoPageNum) <= 1)
        {
            createDefGObj(int.Parse(userInfoPageNum));
        }
        if (state && data.IsOperationSuccess)
        {
            bool doIt = true;
            int TempUserInfoBrandSerisId;
            if (currentLeftMenu != null && currentLeftMenu.data != null)
            {
                if (currentLeftMenu.data.ID == -1)
                {
                    if (int.TryParse(userInfoBrandSerisId, out TempUserInfoBrandSerisId))
                    {
                        doIt = false;
                    }
                    else if (userInfoMiniSeriesSericeID != 0 && userInfoMiniSeriesSericeID != filtSeriesID)
                    {
                        doIt = false;
                    }
                }
                else if (int.TryParse(userInfoBrandSerisId, out TempUserInfoBrandSerisId) && TempUserInfoBrandSerisId != 0 && TempUserInfoBrandSerisId != currentLeftMenu.data.ID)
                {
                    doIt = false;
                }
            }
            if (doIt)
            {
                ProductCallBack_reloadUI(userInfoPageNum, data);
            }

        }
        else
        {
            PCController.pcController.showAlertMessage(data.ErrorMessage);
            new PCExampleClass().UploadAppDiagnosisForError("LeftMenuManger - ProductCallBack ErrorMessage: " + data.ErrorMessage);
        }
        SetPageIndex();
        if (LoadingPanel.loadingPanel != null)
        {
            LoadingPanel.loadingPanel.closeLoading();
        }
        if (ExecutionLogID != 0)
        {
            PCController.pcController.personExecutionLogEnd(ExecutionLogID, personExecutionLogEndcallback);
        }

        beginLoad = false;
        // Chains to the next missing page, with beginLoad already cleared.
        if (state && data.IsOperationSuccess)
        {
            loadOtherData(userInfoPageNum);
        }

    }

    /// <summary>
    /// 刷新产品数据
    /// </summary>
    /// <param name="userInfoPageNum"></param>
    /// <param name="data"></param>
    void ProductCallBack_reloadUI(string userInfoPageNum, GetProductDetailsResponseData data)
    {
        ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI");
        if (!loadCompletePages.Contains(userInfoPageNum) && loadData.ContainsKey(userInfoPageNum) && loadData[userInfoPageNum] != null)
        {
            if (!ZFTools.IsCurrentScene(1))
            {
                //场景已切换
                return; 
            }
            loadCompletePages.Add(userInfoPageNum);
            if (showItem != null)
            {
                showItem.SetActive(true);
            }
            if (pagePanel != null)
            {
                pagePanel.SetActive(true);
            }
            ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 222");


            if (data != null && data.Result != null)
            {
                // Page 0 or 1 also shows the page bar, in case it was hidden by a reset.
                if (userInfoPageNum == "0" || userInfoPageNum == "1")
                {
                    pagePanel.SetActive(true);
                }

                PageCount = Mathf.CeilToInt((float)data.Result.RecordCount / 10f);
                if (int.Parse(userInfoPageNum) <= 1)
                {
                    RecorMsg(0);
                    if (data.Result.Products != null && data.Result.Products.Count > 0)
                    {
                        RecorMsg(1);
                    }
                }

                ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 3333");
                if (data.Result.Products != null && data.Result.Products.Count > 0 && data.Result.RecordCount > 0)
                {
                    PCDatabase.pcDatabase.insertProductByServiceResponseDatas(data.Result.Products);
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 4444");
                    bool DisplayLogoOnDesign = true;
                    DisplayLogoOnDesign = PCController.DisplayLogoOnDesign;
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 5555");
                    for (int i = 0; i < 10; i++)
                    {
                        if (ProductParent.Find(userInfoPageNum + "_" + i.ToString()) != null)
                        {
                            GameObject go = ProductParent.Find(userInfoPageNum + "_" + i.ToString()).gameObject;
                            if (go != null)
                            {
                                if (i < data.Result.Products.Count && data.Result.Products[i] != null)
                                {
                                    Transform recordIDTF = go.transform.Find("recordID");
                                    if (recordIDTF != null)
                                    {
                                        Transform IDTF = recordIDTF.Find("ID");
                                        if (IDTF != null)
                                        {
                                            IDTF.name = data.Result.Products[i].ID.ToString();
                                        }
                                        if (!string.IsNullOrEmpty(data.Result.Products[i].ButtonImageUrl))
                                        {
                                            Transform ButtonImageUrlTF = recordIDTF.Find("ButtonImageUrl");
                                            if (ButtonImageUrlTF != null)
                                            {
                                                ButtonImageUrlTF.name = data.Result.Products[i].ButtonImageUrl;
                                            }
                                        }

                                    }

                                    Transform TF = go.transform.Find("Image");
                                    if (TF != null)
                                    {
                                        Image im = TF.GetComponent<Image>();
                                        if (!string.IsNullOrEmpty(data.Result.Products[i].ButtonImageUrl)
                                           && gameObject.activeSelf)
                                        {
                                            DownLoadUIManger.Instance.DownLoadTexture(data.Result.Products[i].ButtonImageUrl, im, new Vector2(156, 156), data.Result.Products[i].ID.ToString(), false, null);
                                        }
                                    }

                                    string logoPath = ZFTools.GetLogoPath(data.Result.Products[i].ProductCompanyID.ToString());

                                    Transform mutiMatTF = go.transform.Find("mutiMat");
                                    if (mutiMatTF != null)
                                    {
                                        GameObject mutiMatGObj = mutiMatTF.gameObject;
                                        if (mutiMatGObj != null)
                                        {
                                            mutiMatGObj.SetActive(false);
                                            // The multi-material mark shows only for products that
                                            // can be shown and come as a mini version.
                                            if (data.Result.Products[i].CanShow && data.Result.Products[i].IsMiniVersion)
                                            {
                                                mutiMatGObj.SetActive(true);
                                            }
                                        }
                                    }
                                    ProductCallBack_reloadUILogo(DisplayLogoOnDesign, logoPath, go);
                                    ProductCallBack_reloadUIDrag(go, data, i);
                                    ProductCallBack_reloadUITip(go, data, i);

                                }
                                else
                                {
                                    go.SetActive(false);
                                }
                            }
                        }
                    }

                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 6666");
                }
                else
                {
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 7777");
                    for (int i = 0; i < 10; i++)
                    {
                        if (ProductParent.Find(userInfoPageNum + "_" + i.ToString()) != null)
                        {
                            GameObject go = ProductParent.Find(userInfoPageNum + "_" + i.ToString()).gameObject;
                            if (go != null)
                            {
                                go.SetActive(false);
                            }
                        }
                    }
                    PageCount = 1;
                    ShareMethods.shareMethods.AddLogStrMessage("ProductCallBack_reloadUI 8888");
                }


            }

        }
    }


    /// <summary>
    /// Shows the product company's logo inside the same 72 by 20 box as in SearchCallback. The logo
    /// area is hidden when logos are turned off or no logo file exists for the company.
    /// </summary>
    private void ProductCallBack_reloadUILogo(bool DisplayLogoOnDesign, string logoPath, GameObject go)
    {
        if (DisplayLogoOnDesign)
        {
            if (!string.IsNullOrEmpty(logoPath) && ZFTools.isExit(logoPath))
            {
                Transform logoTemp = go.transform.Find("logo").Find("logo");
                if (logoTemp != null)
                {
                    logoTemp.gameObject.SetActive(true);
                    Texture texture = ZFTools.ReadTexture(logoPath);
                    if (texture != null)
                    {
                        logoTemp.GetComponent<RawImage>().texture = texture;
                        texture.filterMode = FilterMode.Trilinear;
                        int width = texture.width;
                        int height = texture.height;
                        float W0 = 72;      //最大宽
                        float H0 = 20;     //最大高
                        if ((W0 / width * height) > H0)
                        {
                            logoTemp.GetComponent<RectTransform>().sizeDelta = new Vector2(H0 / height * width, H0);
                        }
                        else
                        {
                            logoTemp.GetComponent<RectTransform>().sizeDelta = new Vector2(W0, W0 / width * height);
                        }

                    }
                }
            }
            else
            {
                if (go.transform.Find("logo") != null && go.transform.Find("logo").gameObject != null)
                {
                    go.transform.Find("logo").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            if (go.transform.Find("logo") != null && go.transform.Find("logo").gameObject != null)
            {
                go.transform.Find("logo").gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Attaches or updates the tile's DragProductItem. A product the customer cannot show is tinted
    /// grey, gets the Vip mark, and loses its tip and drag components. A click on it then opens the
    /// VIP request panel. Destroy takes effect at the end of the frame, so the assignments below
    /// still reach the component this frame.
    /// </summary>
    private void ProductCallBack_reloadUIDrag(GameObject go, GetProductDetailsResponseData data, int i)
    {

        DragProductItem tempdrag = go.GetComponent<DragProductItem>();
        if (tempdrag == null)
        {
            tempdrag = go.AddComponent<DragProductItem>();
        }
        tempdrag.ID = data.Result.Products[i].ID;
        tempdrag.CategoryID = data.Result.Products[i].CategoryID;
        tempdrag.canShow = data.Result.Products[i].CanShow;
        tempdrag.guid = "";
        tempdrag.isDisplayReplace = isDisplayReplace;
        if (!tempdrag.canShow)
        {
            Transform logoTemp = go.transform.Find("logo").Find("logo");
            if (logoTemp.gameObject.activeSelf)
            {
                go.transform.Find("logo").GetComponent<Image>().color = new Color(
                      143f / 255f,
                     143f / 255f,
                     143f / 255f,
                     1f);
                logoTemp.GetComponent<RawImage>().color = new Color(
                    143f / 255f,
                     143f / 255f,
                     143f / 255f,
                     1f);
            }
            go.transform.Find("Image").GetComponent<Image>().color = new Color(
                   143f / 255f,
                     143f / 255f,
                     143f / 255f,
                     1f);
            go.transform.Find("Vip").gameObject.SetActive(true);
            if (go.transform.GetComponent<ShowProductTip>() != null)
            {
                Destroy(go.GetComponent<ShowProductTip>());
            }
            Destroy(go.GetComponent<DragProductItem>());
            go.transform.GetComponent<Button>().onClick.AddListener(() => {
                VipRequestPanel.Instance.Open();
            });

        }
        //替换状态下不支持拖拽，保持原事件支持
        if (isDisplayReplace)
        {
            tempdrag.enabled = false;
            if (tempdrag.canShow)
            {
                go.transform.GetComponent<Button>().onClick.AddListener(() =>
                {
                    clickReplaceProductItem(data.Result.Products[i].ID);
                });
            }

        }
        else
        {
            tempdrag.enabled = true;
        }
    }

    /// <summary>
    /// Fills the hover tip with brand, price, size and material. The price shows only when above 0.
    /// The size appears when all three dimensions are 0 or more, otherwise the localized "none"
    /// text stays. Model testers get the test button on items whose ModelQCStatus is 0.
    /// </summary>
    private void ProductCallBack_reloadUITip(GameObject go, GetProductDetailsResponseData data, int i)
    {
        if (go.transform.GetComponent<ShowProductTip>() != null)
        {
            go.transform.GetComponent<ShowProductTip>().SetFavSprite(data.Result.Products[i].IsCustomerFavorite);
            go.transform.GetComponent<ShowProductTip>().ID = data.Result.Products[i].ID;
        }

        string brandtemp = null;
        string pricetemp = null;
        string sizetemp = (MultilingualController.GetLocalizationStringByKey("尺寸") + ": " + MultilingualController.GetLocalizationStringByKey("无"));
        string materialtemp = (MultilingualController.GetLocalizationStringByKey("材质说明") + ": " + MultilingualController.GetLocalizationStringByKey("无"));
        if (!string.IsNullOrEmpty(data.Result.Products[i].BrandName))
        {
            brandtemp = MultilingualController.GetLocalizationStringByKey("品牌") + ": " + data.Result.Products[i].BrandName;
        }
        if (data.Result.Products[i].DefaultFinallyPrice > 0)
        {
            pricetemp = "¥" + data.Result.Products[i].DefaultFinallyPrice.ToString();
        }
        if (data.Result.Products[i].ModelLength >= 0 && data.Result.Products[i].ModelWidth >= 0 && data.Result.Products[i].ModelHeight >= 0)
        {
            sizetemp = string.Format("{0}: {1}*{2}*{3}", MultilingualController.GetLocalizationStringByKey("尺寸"), data.Result.Products[i].ModelLength, data.Result.Products[i].ModelWidth, data.Result.Products[i].ModelHeight);
        }
        if (!string.IsNullOrEmpty(data.Result.Products[i].MeterialDescription))
        {
            materialtemp = MultilingualController.GetLocalizationStringByKey("材质说明") + ":" + data.Result.Products[i].MeterialDescription;
        }
        bool ModelQCStatus = data.Result.Products[i].ModelQCStatus == 0;
        if (ZFTools.IsProductModerTester)
        {
            if (ModelQCStatus && go.transform.GetComponent<ShowProductTip>() != null)
            {
                go.transform.GetComponent<ShowProductTip>().showTestBtn = true;
            }
        }

        DateTime pDate;
        if (!ModelQCStatus && DateTime.TryParse(data.Result.Products[i].PublishDate, out pDate))
        {
            TimeSpan tempSpan = System.DateTime.Now - pDate;
            go.transform.GetComponent<ShowProductTip>().ShowNewTag = tempSpan.TotalDays <= 30 ? true : false;
            go.transform.GetComponent<ShowProductTip>().NewTag.SetActive(tempSpan.TotalDays <= 30 ? true : false);
        }


        if (go.transform.Find("Tip") != null && go.transform.Find("Tip").GetComponent<MouseEnterOrExit>() != null)
        {
            go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().ShowObject = BiggerShow;
            go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().imageUrl = data.Result.Products[i].ImageURL;
            go.transform.Find("Tip").GetComponent<MouseEnterOrExit>().SetObj(data.Result.Products[i].ID.ToString(), data.Result.Products[i].Name, brandtemp, pricetemp, sizetemp, materialtemp);
        }
    }

    /// <summary>
    /// Starts at most one request per call, in this order: current page, next page, previous page,
    /// then any other registered page not yet drawn. Each callback calls it again, so every
    /// registered page is fetched in turn. From page 1 of 3, page 2 is next. On page 2 of 3 the
    /// next check fails (3 &lt; 3 is false), so page 1, then other keys, are tried.
    /// </summary>
    void loadOtherData(string loadedPageNum)
    {
        if (loadData.Count <= 0)
        {
            return;
        }
        //加载当前页
        if (!loadCompletePages.Contains(curDisplayPage.ToString()))
        {
            PageIndexChange(curDisplayPage);
        }

        //加载下一页
        else if (!loadCompletePages.Contains((curDisplayPage + 1).ToString()) && curDisplayPage + 1 < PageCount)
        {
            PageIndexChange(curDisplayPage + 1);
        }
        //加载上一页
        else if (curDisplayPage - 1 > 0 && !loadCompletePages.Contains((curDisplayPage - 1).ToString()))
        {
            PageIndexChange(curDisplayPage - 1);
        }
        //加载其他页
        else
        {
            foreach (var item in loadData.Keys)
            {
                if (!string.IsNullOrEmpty(item) && !loadCompletePages.Contains(item))
                {
                    PageIndexChange(int.Parse(item));
                    return;
                }
            }

        }
    }

    void personExecutionLogEndcallback(bool isSuceess, ExecutionLogEndResponseResultData data)
    {

    }

    #endregion
    #region 销毁
    /// <summary>
    /// Resets the listing. Running coroutines stop, both page caches are cleared, and the scroll
    /// returns to the top. Setting curDisplayPage to 0 sends the setter down its clearing branch.
    /// Tiles use DestroyImmediate, because callers create tiles with the same names in the same
    /// frame and ProductParent.Find would otherwise still find the old ones.
    /// </summary>
    void DestroyExitPrefab()
    {
        StopAllCoroutines();
        beginLoad = false;
        loadData.Clear();
        loadCompletePages.Clear();
        parent.localPosition = new Vector3(parent.localPosition.x, 0, parent.localPosition.z);
        curDisplayPage = 0;

        if (ProductParent.childCount > 0)
        {
            for (int i = ProductParent.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(ProductParent.GetChild(i).gameObject);
            }

        }

        for (int i = parent.GetChild(0).childCount - 1; i >= 0; i--)
        {
            Destroy(parent.GetChild(0).GetChild(i).gameObject);
        }

        // Chip objects are destroyed only while FilterNodes still lists nodes. The node list is
        // then emptied.
        if (FilterNodes.Count > 0)
        {
            for (int i = showFilteTextParent.childCount - 1; i >= 0; i--)
            {
                Destroy(showFilteTextParent.GetChild(i).gameObject);
            }
            FilterNodes.Clear();
        }
        ScrollRect.transform.localPosition = new Vector3(0, 0, 0);

    }

    #endregion

    #region 面板生成
    /// <summary>
    /// 筛选得出界面
    /// </summary>
    void ShowFiltButton()
    {
        if (!SurefiltBrand.Equals(""))
        {
            CreateFiltButon(SurefiltBrand, filtType.filtBrand);
        }
        if (!SurefiltMaterail.Equals(""))
        {
            CreateFiltButon(SurefiltMaterail, filtType.filtMaterail);
        }
        if (!SurefiltStyle.Equals(""))
        {
            CreateFiltButon(SurefiltStyle, filtType.filtStyle);
        }
        if (SurefiltExtra.Count > 0)
        {
            CreateFiltButon(SurefiltExtra[0].Values[0], filtType.filtExtra);
        }
    }
    /// <summary>
    /// 创建筛选得出的显示状态
    /// </summary>
    /// <param name="name"></param>
    /// <param name="type"></param>
    void CreateFiltButon(string name, filtType type)
    {
        if (!string.IsNullOrEmpty(name) && name != MultilingualController.GetLocalizationStringByKey("全部") && name != "全部")
        {
            LeftMenuFilterNode node;
            foreach (var item in FilterNodes)
            {
                if (item.name == name && item.type == (int)type)
                {
                    return;
                }
                else if (item.name != name && item.type == (int)type)
                {
                    Destroy(item.obj);
                    FilterNodes.Remove(item);
                    break;
                }
            }
            GameObject obj = Instantiate(filtShowButton);
            node = obj.transform.GetComponent<LeftMenuFilterNode>();
            obj.name = name;
            obj.transform.SetParent(showFilteTextParent, false);
            obj.GetComponentInChildren<Text>().text = name;
            obj.transform.localEulerAngles = Vector3.zero;
            obj.transform.localScale = Vector3.one;
            node.obj = obj;
            node.name = name;
            node.type = (int)type;
            // Deleting a chip clears that pending filter and resets its button highlights.
            // Invoking sureBtn then runs FilterSearch, which reloads page 1 with the remaining
            // filters.
            node.DeleteBtn.onClick.AddListener(() =>
            {
                switch ((filtType)node.type)
                {
                    case filtType.filtBrand:
                        filtBrand = "";
                        filtBrandID = 0;
                        ResetFilterBrand();
                        break;
                    case filtType.filtMaterail:
                        filtMaterail = "";
                        ResetFilterMaterial();
                        break;
                    case filtType.filtStyle:
                        filtStyle = "";
                        ResetFilterStyle();
                        break;
                    case filtType.filtExtra:
                        filtExtra.Clear();
                        ResetFilterExtra();
                        break;
                    default:
                        break;
                }
                Destroy(node.obj);
                FilterNodes.Remove(node);
                sureBtn.onClick.Invoke();
            });
            FilterNodes.Add(node);
        }

    }

    /// <summary>
    /// Slides the product list closed and hides the page bar and the filter panel.
    /// </summary>
    private void HideProdcutView()
    {
        showItem.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
        pagePanel.SetActive(false);
        FilterView = false;
    }

    /// <summary>
    /// Builds a sprite from the whole texture, pivot at the center, and draws it at 156 by 156. It
    /// is used for favorite group images.
    /// </summary>
    IEnumerator DownLoadButtonUrl(string str, Image image)
    {
        WWW www = new WWW(str);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D texture = www.texture;
            Sprite spriteNo = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
            if (image != null)
            {
                RectTransform rect = (RectTransform)image.transform;
                if (rect != null)
                {
                    rect.sizeDelta = new Vector2(156, 156);
                    rect.localPosition = Vector3.zero;
                    image.sprite = spriteNo;
                }
            }
        }
    }

    [Obsolete("Instead DownLoadUIManger")]
    IEnumerator DownTitleImageUrl(LeftMenuCtor obj)
    {
        WWW www = new WWW(obj.data.TitleImageUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error) && obj != null)
        {
            Texture2D texture = www.texture;
            Sprite spriteNo = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
            obj.spriteNo = spriteNo;
            obj.selectState = false;
        }
    }
    /// <summary>
    /// Stores the downloaded selected-state icon on the menu button as spriteYes.
    /// </summary>
    IEnumerator DownTitleSelectedImageUrl(LeftMenuCtor obj)
    {
        WWW www = new WWW(obj.data.TitleSelectedImageUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error) && obj != null)
        {
            Texture2D texture = www.texture;
            Sprite spriteYes = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
            obj.spriteYes = spriteYes;
        }
    }

    #endregion

    #region Button点击
    /// <summary>
    /// 重置筛选值
    /// </summary>
    void ResetFilter()
    {
        filtBrand = "";
        filtBrandID = 0;
        filtSeries = "";
        filtBrandID = 0;
        filtSeriesID = 0;
        filtMaterail = "";
        filtStyle = "";
        filtExtra.Clear();
        tempMenuCtor = null;
        ResetFilterBrand();
        ResetFilterMaterial();
        ResetFilterStyle();
        ResetFilterExtra();
    }
    /// <summary>
    /// The first button, the inserted 全部 entry, gets the green selected look and the others the
    /// unselected look.
    /// </summary>
    void ResetFilterBrand()
    {
        if (_BrandNode.Count > 0)
        {
            for (int i = 0; i < _BrandNode.Count; i++)
            {
                if (_BrandNode[i] != null && _BrandNode[i].item != null && _BrandNode[i].item.GetComponent<Image>() != null && _BrandNode[i].item.GetComponentInChildren<Text>() != null)
                {
                    if (i == 0)
                    {
                        _BrandNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                        _BrandNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                    }
                    else
                    {
                        _BrandNode[i].item.GetComponent<Image>().color = Color.white;
                        _BrandNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
                    }
                }
            }
        }
    }
    void ResetFilterMaterial()
    {
        if (_materialNode.Count > 0)
        {
            for (int i = 0; i < _materialNode.Count; i++)
            {
                if (_materialNode[i] != null && _materialNode[i].item != null && _materialNode[i].item.GetComponent<Image>() != null && _materialNode[i].item.GetComponentInChildren<Text>() != null)
                {
                    if (i == 0)
                    {
                        _materialNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                        _materialNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                    }
                    else
                    {
                        _materialNode[i].item.GetComponent<Image>().color = Color.white;
                        _materialNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
                    }
                }
            }
        }
    }
    void ResetFilterStyle()
    {
        if (_styleNode.Count > 0)
        {
            for (int i = 0; i < _styleNode.Count; i++)
            {
                if (_styleNode[i] != null && _styleNode[i].item != null && _styleNode[i].item.GetComponent<Image>() != null && _styleNode[i].item.GetComponentInChildren<Text>() != null)
                {
                    if (i == 0)
                    {
                        _styleNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                        _styleNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                    }
                    else
                    {
                        _styleNode[i].item.GetComponent<Image>().color = Color.white;
                        _styleNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
                    }
                }
            }
        }
    }
    void ResetFilterExtra()
    {
        if (_extraNode.Count > 0)
        {
            for (int i = 0; i < _extraNode.Count; i++)
            {
                if (_extraNode[i] != null && _extraNode[i].item != null && _extraNode[i].item.GetComponent<Image>() != null && _extraNode[i].item.GetComponentInChildren<Text>() != null)
                {
                    if (i == 0)
                    {
                        _extraNode[i].item.GetComponent<Image>().color = PCController.textGreenColor;
                        _extraNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                    }
                    else
                    {
                        _extraNode[i].item.GetComponent<Image>().color = Color.white;
                        _extraNode[i].item.GetComponentInChildren<Text>().color = Color.black;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Ignored in scene 0. Every group is handled the same way: empty values are removed, 全部 is
    /// inserted at index 0, buttons are built, and the inserted entry is removed again, so the
    /// lists left in the response match the server data. The extra group also drops entries equal
    /// to 全部 before inserting its own.
    /// </summary>
    void getFilterDataCallback(bool isSucess, GetFilterDataResponseData resultData)
    {
        if (ZFTools.IsCurrentScene(0))
        {
            return;
        }
        filterPanel.transform.Find("FilterLoadingAlert").gameObject.SetActive(false);
        if (isSucess && resultData.IsOperationSuccess)
        {
            List<string> BrandNames = resultData.Result.BrandNames;
            List<string> Materials = resultData.Result.Materials;
            List<string> Styles = resultData.Result.Styles;
            List<ClientMeunFilterProductExtraData> ProductExtra = resultData.Result.ProductExtraData;
            // Kept for ClickBrand, which maps a chosen brand name to its ID.
            curFilterBrandSeries = resultData.Result.BrandSeries;
            //Brand
            _BrandNode.Clear();
            if (BrandNames.Count > 0)
            {
                for (int i = BrandNames.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(BrandNames[i]))
                    {
                        BrandNames.RemoveAt(i);
                    }
                }
                BrandNames.Insert(0, MultilingualController.GetLocalizationStringByKey("全部"));
                CreateBrand(MultilingualController.GetLocalizationStringByKey("品牌"), BrandNames);
                if (BrandNames.Count > 0)
                {
                    BrandNames.RemoveAt(0);
                }
            }
            //Material
            _materialNode.Clear();
            if (Materials.Count > 0)
            {
                for (int i = Materials.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(Materials[i]))
                    {
                        Materials.RemoveAt(i);
                    }

                }
                Materials.Insert(0, MultilingualController.GetLocalizationStringByKey("全部"));
                CreateMaterial(MultilingualController.GetLocalizationStringByKey("材质"), Materials);
                if (Materials.Count > 0)
                {
                    Materials.RemoveAt(0);
                }
            }
            //Styles
            _styleNode.Clear();

            _extraNode.Clear();
            if (ProductExtra.Count > 0)
            {
                for (int i = ProductExtra.Count - 1; i >= 0; i--)
                {
                    if (string.IsNullOrEmpty(ProductExtra[i].Value) || ProductExtra[i].Value.Equals(MultilingualController.GetLocalizationStringByKey("全部")) || ProductExtra[i].Value.Equals("全部"))
                    {
                        ProductExtra.RemoveAt(i);
                    }
                }
                ProductExtra.Insert(0, new ClientMeunFilterProductExtraData() { ConfID = 0, ConfDescription = MultilingualController.GetLocalizationStringByKey("类别"), Value = MultilingualController.GetLocalizationStringByKey("全部") });
                CreateExtraData(MultilingualController.GetLocalizationStringByKey("类别"), ProductExtra);
                if (ProductExtra.Count > 0)
                {
                    ProductExtra.RemoveAt(0);
                }
            }

        }
        else
        {
            PCController.pcController.toServerErrorAlert(resultData, "GetFilterData");
        }
    }
    #endregion

    #region Filter自动
    /// <summary>
    /// Opening needs a selected menu. Each opening destroys the previous filter groups, shows the
    /// loading alert and requests the filter data for currentLeftMenu's ID again. Closing only
    /// hides the panel and keeps the pending choices.
    /// </summary>
    bool filterView;
    bool FilterView
    {
        get
        {
            return filterView;
        }
        set
        {
            filterView = value;
            filtBtnImage.sprite = value ? filterSprite : unfilterSprite;
            if (filterView)
            {
                RecorMsg(1);
                if (currentLeftMenu != null)
                {
                    filterPanel.SetActive(true);
                    if (filtParent.childCount > 0)
                    {
                        for (int i = filtParent.childCount - 1; i >= 0; i--)
                        {
                            Destroy(filtParent.GetChild(i).gameObject);
                        }
                    }
                    filterPanel.transform.Find("FilterLoadingAlert").gameObject.SetActive(true);
                    PCController.pcController.getFilterData(currentLeftMenu.data.ID, getFilterDataCallback);
                }
                else
                {
                    PCController.pcController.showAlertMessage(MultilingualController.GetLocalizationStringByKey("请先选择类别"));
                }

            }
            else
            {
                filterPanel.SetActive(false);
            }
        }
    }
    #endregion

    #region 筛选界面生成
    /// <summary>
    /// Builds the brand buttons, each named by its index, because ClickBrand parses the name back
    /// into a list index. Names over 28 characters are rebuilt from 25-character slices taken every
    /// 28 characters, with a newline between slices. A filter confirmed for this menu is restored
    /// by highlighting; otherwise the first button is selected.
    /// </summary>
    void CreateBrand(string title, List<string> tempMaterila)
    {
        GameObject tempGrame = tempFilterGame(title);
        for (int i = 0; i < tempMaterila.Count; i++)
        {
            GameObject tempFilter = Instantiate(filtButton) as GameObject;
            tempFilter.name = i.ToString();
            tempFilter.transform.SetParent(tempGrame.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            //名称过长时换行显示
            string str = tempMaterila[i];
            if (str.Length > 28)
            {
                StringBuilder sb = new StringBuilder();
                for (var j = 0; j < str.Length; j += 28)
                {
                    var length = Math.Min(25, str.Length - j);
                    sb.Append(str.Substring(j, length));
                    if (j + 27 < str.Length)
                    {
                        sb.Append("\n");
                    }
                }
                str = sb.ToString();
            }
            tempFilter.transform.Find("Text").GetComponent<Text>().text = str;
            tempFilter.transform.GetComponent<Button>().onClick.AddListener(() => { ClickBrand(tempFilter); });
            MaterialButtonNode node = new MaterialButtonNode();
            node.item = tempFilter;
            node.value = tempMaterila[i];
            _BrandNode.Add(node);
            // The restore runs after each new button, so its last call covers the whole group.
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                ClickDefaultBrand();
            }
            else if (i == 0)
            {
                ClickBrand(tempFilter);
            }
        }
    }
    void ClickDefaultBrand()
    {
        foreach (MaterialButtonNode item in _BrandNode)
        {
            if (item.value.Equals(filtBrand) || (string.IsNullOrEmpty(filtBrand) && (item.value.Equals(MultilingualController.GetLocalizationStringByKey("全部")) || item.value.Equals("全部"))))
            {

                item.item.GetComponent<Image>().color = PCController.textGreenColor;
                item.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                item.item.GetComponent<Image>().color = Color.white;
                item.item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }
    /// <summary>
    /// Highlights the clicked button and makes its value the pending brand. filtBrandID comes from
    /// the first brand in curFilterBrandSeries with that name, or stays 0 when none matches.
    /// </summary>
    void ClickBrand(GameObject go)
    {
        int index = int.Parse(go.name);
        for (int i = 0; i < _BrandNode.Count; i++)
        {
            if (index == i)
            {
                _BrandNode[i].item.GetComponent<Image>().color = FilterBlackColor;
                _BrandNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                filtBrand = _BrandNode[i].value;
                filtBrandID = 0;
                foreach (var item in curFilterBrandSeries)
                {
                    if (item.Name == filtBrand)
                    {
                        filtBrandID = item.ID;
                        break;
                    }
                }
            }
            else
            {
                _BrandNode[i].item.GetComponent<Image>().color = Color.white;
                _BrandNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }
    /// <summary>
    /// Same pattern as CreateBrand for materials, without the line wrapping.
    /// </summary>
    void CreateMaterial(string title, List<string> tempMaterila)
    {
        GameObject tempGrame = tempFilterGame(title);
        for (int i = 0; i < tempMaterila.Count; i++)
        {
            GameObject tempFilter = Instantiate(filtButton) as GameObject;
            tempFilter.name = i.ToString();
            tempFilter.transform.SetParent(tempGrame.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempMaterila[i];
            tempFilter.transform.GetComponent<Button>().onClick.AddListener(() => { ClickMaterail(tempFilter); });
            MaterialButtonNode node = new MaterialButtonNode();
            node.item = tempFilter;
            node.value = tempMaterila[i];
            _materialNode.Add(node);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                ClickDefaultMaterial();
            }
            else if (i == 0)
            {
                ClickMaterail(tempFilter);
            }
        }
    }
    void ClickDefaultMaterial()
    {
        foreach (MaterialButtonNode item in _materialNode)
        {
            if (item.value.Equals(filtMaterail) || (string.IsNullOrEmpty(filtMaterail) && (item.value.Equals(MultilingualController.GetLocalizationStringByKey("全部")) || item.value.Equals("全部"))))
            {
                item.item.GetComponent<Image>().color = FilterBlackColor;
                item.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                item.item.GetComponent<Image>().color = Color.white;
                item.item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }

    }
    /// <summary>
    /// Highlights the clicked material and makes it the pending material. The 全部 choice is turned
    /// into an empty string later, by FilterSearch or a menu click.
    /// </summary>
    void ClickMaterail(GameObject go)
    {
        int index = int.Parse(go.name);
        for (int i = 0; i < _materialNode.Count; i++)
        {
            if (index == i)
            {
                _materialNode[i].item.GetComponent<Image>().color = FilterBlackColor;
                _materialNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                filtMaterail = _materialNode[i].value;
            }
            else
            {
                _materialNode[i].item.GetComponent<Image>().color = Color.white;
                _materialNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }
    /// <summary>
    /// 风格
    /// </summary>
    /// <param name="title"></param>
    /// <param name="tempStyle"></param>
    void CreateStyle(string title, List<string> tempStyle)
    {
        GameObject tempGrame = tempFilterGame(title);
        for (int i = 0; i < tempStyle.Count; i++)
        {
            GameObject tempFilter = Instantiate(filtButton) as GameObject;
            tempFilter.name = i.ToString();
            tempFilter.transform.SetParent(tempGrame.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempStyle[i];
            tempFilter.transform.GetComponent<Button>().onClick.AddListener(() => { ClickStyle(tempFilter); });
            StyleButtonNode node = new StyleButtonNode();
            node.item = tempFilter;
            node.value = tempStyle[i];
            _styleNode.Add(node);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu)
            {
                ClickDefaultStyle();
            }
            else if (i == 0)
            {
                ClickStyle(tempFilter);
            }
        }
    }
    void ClickDefaultStyle()
    {
        foreach (StyleButtonNode item in _styleNode)
        {
            if (item.value.Equals(filtStyle) || (string.IsNullOrEmpty(filtStyle) && (item.value.Equals(MultilingualController.GetLocalizationStringByKey("全部")) || item.value.Equals("全部"))))
            {
                item.item.GetComponent<Image>().color = FilterBlackColor;
                item.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                item.item.GetComponent<Image>().color = Color.white;
                item.item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }
    void ClickStyle(GameObject go)
    {
        int index = int.Parse(go.name);
        for (int i = 0; i < _styleNode.Count; i++)
        {
            if (index == i)
            {
                _styleNode[i].item.GetComponent<Image>().color = FilterBlackColor;
                _styleNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                filtStyle = _styleNode[i].value;
            }
            else
            {
                _styleNode[i].item.GetComponent<Image>().color = Color.white;
                _styleNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }

    /// <summary>
    /// Restores a confirmed extra choice only when filtExtra holds one. Otherwise the first button
    /// (全部) is selected, which empties filtExtra.
    /// </summary>
    void CreateExtraData(string title, List<ClientMeunFilterProductExtraData> tempExtra)
    {
        GameObject tempGrame = tempFilterGame(title);
        for (int i = 0; i < tempExtra.Count; i++)
        {
            GameObject tempFilter = Instantiate(filtButton) as GameObject;
            tempFilter.name = i.ToString();
            tempFilter.transform.SetParent(tempGrame.transform);
            tempFilter.transform.localEulerAngles = Vector3.zero;
            tempFilter.transform.localScale = Vector3.one;
            tempFilter.transform.Find("Text").GetComponent<Text>().text = tempExtra[i].Value;
            tempFilter.transform.GetComponent<Button>().onClick.AddListener(() => { ClickExtraData(tempFilter); });
            ExtraButtonNode node = new ExtraButtonNode();
            node.item = tempFilter;
            node.value = tempExtra[i].Value;
            node.id = tempExtra[i].ConfID;
            _extraNode.Add(node);
            if (tempMenuCtor != null && tempMenuCtor == currentLeftMenu && filtExtra.Count > 0)
            {
                ClickDefaultExtraData();
            }
            else if (i == 0)
            {
                ClickExtraData(tempFilter);
            }
        }
    }
    /// <summary>
    /// Reads filtExtra[0], so it runs only while filtExtra has an entry, as CreateExtraData checks.
    /// </summary>
    void ClickDefaultExtraData()
    {
        foreach (ExtraButtonNode item in _extraNode)
        {
            if (item.value.Equals(filtExtra[0].Values[0]) || (string.IsNullOrEmpty(filtExtra[0].Values[0]) && (item.value.Equals(MultilingualController.GetLocalizationStringByKey("全部")) || item.value.Equals("全部"))))
            {
                item.item.GetComponent<Image>().color = FilterBlackColor;
                item.item.GetComponentInChildren<Text>().color = Color.white;
            }
            else
            {
                item.item.GetComponent<Image>().color = Color.white;
                item.item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }
    /// <summary>
    /// Index 0 is the inserted 全部 entry and leaves no extra filter. Any other button becomes the
    /// single ExtraValue, carrying the button's ConfID and value.
    /// </summary>
    void ClickExtraData(GameObject go)
    {
        if (filtExtra.Count > 0)
        {
            filtExtra.Clear();
        }
        int index = int.Parse(go.name);
        for (int i = 0; i < _extraNode.Count; i++)
        {
            if (index == i)
            {
                _extraNode[i].item.GetComponent<Image>().color = FilterBlackColor;
                _extraNode[i].item.GetComponentInChildren<Text>().color = Color.white;
                if (index == 0)
                {
                    filtExtra.Clear();
                }
                else
                {
                    ExtraValue extraValue = new ExtraValue();
                    extraValue.ExtraConfID = _extraNode[i].id;
                    string[] values = { _extraNode[i].value };
                    extraValue.Values = values;
                    filtExtra.Add(extraValue);
                }

            }
            else
            {
                _extraNode[i].item.GetComponent<Image>().color = Color.white;
                _extraNode[i].item.GetComponentInChildren<Text>().color = FilterBlackColor;
            }
        }
    }
    /// <summary>
    /// Adds a title label and an empty button container under filtParent and returns the container.
    /// A group's buttons go into it in list order.
    /// </summary>
    GameObject tempFilterGame(string title)
    {
        GameObject tempGrame = Instantiate(filtTitleText) as GameObject;
        tempGrame.GetComponent<Text>().text = title;
        tempGrame.transform.SetParent(filtParent);
        tempGrame.transform.localEulerAngles = Vector3.zero;
        tempGrame.transform.localScale = Vector3.one;
        GameObject contentPanel = Instantiate(filterContentPanel) as GameObject;
        contentPanel.transform.SetParent(filtParent);
        contentPanel.transform.localEulerAngles = Vector3.zero;
        contentPanel.transform.localScale = Vector3.one;
        return contentPanel;
    }
    #endregion


    #region 界面筛选
    /// <summary>
    /// 进行筛选
    /// </summary>
    void FilterSearch()
    {
        DestroyExitPrefab();
        filtBrand = filtBrand.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtBrand;
        filtMaterail = filtMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtMaterail;
        filtStyle = filtStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filtStyle;

        SurefiltBrand = filtBrand;
        SurefiltMaterail = filtMaterail;
        SurefiltStyle = filtStyle;
        if (filtExtra.Count > 0)
        {
            SurefiltExtra = filtExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? null : filtExtra;
        }
        FilterView = false;
        pagePanel.SetActive(false);
        curDisplayPage = 1;
        // Remembers the menu this filter belongs to, so that reopening the panel restores these
        // highlights.
        if (tempMenuCtor == null || tempMenuCtor != currentLeftMenu)
        {
            tempMenuCtor = currentLeftMenu;
        }

    }
    /// <summary>
    /// Drops both selected and applied filters and forgets the chip nodes. The chip objects
    /// themselves are destroyed here as well.
    /// </summary>
    void ClearFilter()
    {
        filtBrand = "";
        filtBrandID = 0;
        filtSeries = "";
        filtBrandID = 0;
        filtSeriesID = 0;
        filtMaterail = "";
        filtStyle = "";
        filtExtra.Clear();
        foreach (var node in FilterNodes)
        {
            Destroy(node.obj);
        }
        FilterNodes.Clear();
        SurefiltBrand = "";
        SurefiltMaterail = "";
        SurefiltStyle = "";
        SurefiltExtra.Clear();
    }

    /// <summary>
    /// Short overloads: no filters, and the favorites flag off in the first form.
    /// </summary>
    private GetProductsRequestData GetData(int? searchId, string key, int pageIndex)
    {
        return GetData(searchId, key, pageIndex, false);
    }
    private GetProductsRequestData GetData(int? serachId, string key, int pageIndex, bool isFavriout)
    {
        return GetData(serachId, key, pageIndex, isFavriout, "", 0, "", 0, "", "", null);
    }
    /// <summary>
    /// Request for the personal menu, 10 per page, matching the 10 tiles created per page.
    /// </summary>
    private GetCustomerMiniProductsRequestData GetMiniData(int CategoryBID, int CategoryCID, int pageIndex)
    {
        return new GetCustomerMiniProductsRequestData()
        {
            CustomerID = ZFTools.GetCustomerID(),
            CategoryBID = CategoryBID,
            CategoryCID = CategoryCID,
            PageIndex = pageIndex,
            PageSize = 10
        };
    }

    /// <summary>
    /// 获取输入数据
    /// </summary>
    /// <param name="searchId"></param>
    /// <param name="key"></param>
    /// <returns></returns>
    private GetProductsRequestData GetData(int? searchId, string key, int pageIndex, bool isFavriout, string brand, int brandID, string series, int seriesID, string material, string style, List<ExtraValue> value)
    {
        GetProductsRequestData data = new GetProductsRequestData();
        data.CustomerID = ZFTools.GetCustomerID();
        data.IsProductPortal = false;
        data.PurposeType = 0;
        data.SearchKey = key;
        data.BrandName = brand;
        data.SeriesName = series;
        if (seriesID != 0)
        {
            if (brandID != 0)
            {
                data.BrandID = brandID;
            }
            data.SeriesID = seriesID;
            data.BrandName = null;
            data.SeriesName = null;
        }
        else
        {
            if (brandID != 0)
            {
                data.BrandID = brandID;
                data.BrandName = null;
                data.SeriesName = null;
            }
        }
        data.Meterial = material;
        data.Style = style;
        data.ProdutExtraValues = value;
        data.PageIndex = pageIndex;
        data.PageSize = 10;
        data.OrderByType = 2;
        data.isShowIn3D = true;
        data.IsOlnyCustomerFavorite = isFavriout;
        data.IsOnlyPendingProductModelTest = false;
        if (isFavriout)
        {
            data.ClientMenuID = null;
            if (searchId.HasValue && searchId.Value != 0)
            {
                data.ProductCategoryCIDs = new List<int>();
                data.ProductCategoryCIDs.Add(searchId.Value);
            }
        }
        else
        {
            if (searchId.HasValue && searchId.Value == -1)
            {
                data.ClientMenuID = null;
            }
            else
            {
                data.ClientMenuID = searchId;
            }
        }
        data.IsDescending = !isClickModelTest;
        return data;
    }

    /// <summary>
    /// Forgets the current menu and resets paging. PageCount is set before curDisplayPage so that
    /// page 1 passes the setter's range check.
    /// </summary>
    private void Destroy()
    {
        currentLeftMenu = null;
        PageCount = 1;
        curDisplayPage = 1;
        loadData.Clear();
        loadCompletePages.Clear();
    }

    /// <summary>
    /// A count of 0 or less shows the localized no-data text. Any positive count clears it.
    /// </summary>
    void RecorMsg(int count)
    {
        if (RecordText != null)
        {
            if (count <= 0)
            {
                RecordText.text = MultilingualController.GetLocalizationStringByKey("目前暂无数据");
            }
            else
            {
                RecordText.text = "";
            }
        }
    }

    #endregion
    /// <summary>
    /// Collapses the open level-one entry by clicking it again through the matching handler: the
    /// model-test button is found by its name "tester", everything else goes through
    /// clickedMenuLevel1. HidePanel then closes whatever is still open.
    /// </summary>
    public void CloseActivityPanel()
    {
        if (curLeftMenuLevel1 != null)
        {
            if (curLeftMenuLevel1.gameObject.name == "tester")
            {
                OnClickModelTest(curLeftMenuLevel1.gameObject);
            }
            else
            {
                clickedMenuLevel1(curLeftMenuLevel1.gameObject);
            }
        }
        HidePanel();
    }
    /// <summary>
    /// Clears the listing and hides both columns, the product list, the page bar, the filter panel
    /// and every single panel. It does not change the level-one highlight.
    /// </summary>
    void HidePanel()
    {
        DestroyExitPrefab();
        twoOrThreePanel.SetActive(false);
        threePanel.SetActive(false);
        pagePanel.SetActive(false);
        showItem.SetActive(false);
        FilterView = false;
        CloseAllSinglePanel();
        RecordText.text = "";

    }
    /// <summary>
    /// After the base close, coroutines stop and the load lock is released so a later reopen can
    /// load again. The open level-one entry is then collapsed.
    /// </summary>
    public override void Close()
    {
        base.Close();
        StopAllCoroutines();
        beginLoad = false;
        CloseActivityPanel();
    }
    /// <summary>
    /// Stops any downloads and page loads still running when the object goes away.
    /// </summary>
    void OnDestroy()
    {
        beginLoad = false;
        StopAllCoroutines();
    }

}
#endregion
