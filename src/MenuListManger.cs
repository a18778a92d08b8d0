/*
 * Drives a product menu window built on UIBase. Init fills previousParent with a pool of five
 * placeholder menu buttons. LoadProduct asks PCController for a page of products and sends either
 * a filtered request or a plain request for the current first-level menu. The three RequestData
 * overloads chain down to the seven-argument one, which fills a GetProductsRequestData with fixed
 * paging and ordering values. Filter state lives in filterMaterail, filterStyle and filterExtra
 * and is read by LoadProduct, where a localized "all" value counts as no filter.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuListManger : UIBase {
    #region 弹窗

    /// <summary>
    /// 菜单非最后一级时，弹窗菜单活动窗口
    /// </summary>
    public GameObject twoMenuPanel;
    /// <summary>
    /// 菜单为最后一级时，弹窗菜单活动窗口
    /// </summary>
    public GameObject threeMenuPanel;
    /// <summary>
    /// 商品列表的活动窗口
    /// </summary>
    public GameObject displayPanel;
    /// <summary>
    /// 第二级菜单的父节点
    /// </summary>
    public Transform previousParent;
    /// <summary>
    /// 菜单非最后一级时，弹窗菜单的父节点
    /// </summary>
    public Transform twoMenuParent;
    /// <summary>
    /// 菜单为最后一级时，弹窗菜单的父节点
    /// </summary>
    public Transform threeMenuParent;
    /// <summary>
    /// 商品的父节点
    /// </summary>
    public Transform productParent;
    #endregion
    #region 筛选面板
    /// <summary>
    /// 第二级菜单
    /// </summary>
    private LeftMenuCtor curLeftMenuLevel1, curLeftMenuLevel2;
    private LeftMenuCtor currentLeftMenu, tempMenuCtor;
    /// <summary>
    /// The empty default means "no filter". If both strings stay empty and filterExtra is empty,
    /// LoadProduct takes its plain, unfiltered branch.
    /// </summary>
    private string filterMaterail = string.Empty;
    private string filterStyle = string.Empty;
    /// <summary>
    /// Any entry here sends LoadProduct down the filtered branch. The list is replaced by a new
    /// empty list when the first value of its first entry is the localized "all".
    /// </summary>
    private List<ExtraValue> filterExtra = new List<ExtraValue>();
    /// <summary>
    /// 材料节点列表
    /// </summary>
    private List<MaterialButtonNode> materialNodeList = new List<MaterialButtonNode>();
    /// <summary>
    /// 风格节点列表
    /// </summary>
    private List<StyleButtonNode> styleNodeList = new List<StyleButtonNode>();
    /// <summary>
    /// 筛选节点列表
    /// </summary>
    private List<ExtraButtonNode> extraNodeList = new List<ExtraButtonNode>();

    /// <summary>
    /// Pairs a material filter button with the value that goes into the request's Meterial field.
    /// </summary>
    private class MaterialButtonNode
    {
        public GameObject item;
        public string value;
    }
    private class StyleButtonNode
    {
        public GameObject item;
        public Text text;
        public string value;
    }
    /// <summary>
    /// Unlike the material and style nodes, this class is public and carries an id alongside its
    /// value.
    /// </summary>
    public class ExtraButtonNode
    {
        public GameObject item;

        public Text text;

        public string value;

        public int id;
    }

    /// <summary>
    /// 筛选菜单
    /// </summary>
    public GameObject filterPanel;
   
    /// <summary>
    /// 确定筛选节点
    /// </summary>
    public Button filterSureBtn;
    /// <summary>
    /// 重置筛选按钮
    /// </summary>
    public Button filterResetBtn;
    /// <summary>
    /// 筛选父窗口标题
    /// </summary>
    public Text filterTitleText;
    #endregion
    #region 分页菜单
    /// <summary>
    /// 分页菜单
    /// </summary>
    public GameObject pageNumPanel;
    /// <summary>
    /// 跳转活动菜单
    /// </summary>
    public GameObject jumpMenuPanel;
    /// <summary>
    /// 跳转确定按钮
    /// </summary>
    public Button sureJumpBtn;
    /// <summary>
    /// 跳转输入框
    /// </summary>
    public InputField sureJumpInput;
    /// <summary>
    /// 下一页按钮
    /// </summary>
    public Button nextBtn;
    /// <summary>
    /// 上一页按钮
    /// </summary>
    public Button previousBtn;
    /// <summary>
    /// 页码显示
    /// </summary>
    public Text pageNumText;

    #endregion

    #region 搜索活动框
    /// <summary>
    /// 搜索活动框
    /// </summary>
    public GameObject searchPanel;
    /// <summary>
    /// 搜索按钮
    /// </summary>
    public Button searchBtn;
    /// <summary>
    /// 搜索输入框
    /// </summary>
    public InputField searchInput;
    #endregion

    /// <summary>
    /// These are Resources paths, loaded through LoadPrefab.
    /// </summary>
    private const string previouseMenuMixPrefab = "PreviousMenuMixPrefab";
    private const string previousMenuTextPrefab = "PreviousMenuTextPrefab";
    private const string subMenuPrefab = "SubMenuPrefab";
    private const string threeMenuPrefab = "ThreeMenuPrefab";
    private const string filterContentPanelPrefab = "FilterContentPanelPrefab";
    private const string filterContentPrefab = "FilterContentPrefab";
    private const string displayPrefab = "DisplayPrefab";
   
    /// <summary>
    /// 返回设计按钮
    /// </summary>
    public Button backBtn;
    /// <summary>
    /// 显示记录数
    /// </summary>
    public Text reocrText;

    private List<ClientMeunData> myClientMenuData { get; set; }

    /// <summary>
    /// Instantiates count copies of "MenuPreviousPrefab" under previousParent and names each by its
    /// index, so Init's call of 5 yields children named "0" to "4". The prefab must have "mask" and
    /// "Text" children; if either is missing, Find returns null and the SetActive call throws.
    /// </summary>
    private void CrateButtonPool(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject t = GameObject.Instantiate(LoadPrefab("MenuPreviousPrefab"));
            t.transform.SetParent(previousParent);
            // SetParent keeps world orientation and scale by default, so local rotation and scale
            // are reset to make each copy match its parent.
            t.transform.localEulerAngles = Vector3.zero;
            t.transform.localScale = Vector3.one;
            t.name = i.ToString();
            t.transform.Find("mask").gameObject.SetActive(false);
            t.transform.Find("Text").gameObject.SetActive(false);
            t.SetActive(true);
        }
    }

    /// <summary>
    /// 代替自身Start方法
    /// </summary>
    /// <param name="str"></param>
    public override void Open(string str)
    {
        base.Open(str);
    }

    public override void Init()
    {
        base.Init();
        CrateButtonPool(5);
        searchInput.onEndEdit.AddListener((v =>
        {
        }));
    }

    /// <summary>
    /// The flag is set before the leave call, so it is already true while fnClickHomepageLeave3D
    /// runs.
    /// </summary>
    private void backBtnAction()
    {
        PCController.backExitDesign = true;
        CUserInterface.userInterface.fnClickHomepageLeave3D();
    }

    /// <summary>
    /// Deletes the temporary file at pcTemporaryPath if it exists, then closes the loading panel.
    /// If Delete throws, the panel stays open.
    /// </summary>
    public void LoadScene()
    {
        System.IO.FileInfo tmp = new System.IO.FileInfo(PCController.pcController.pcTemporaryPath);
        if (tmp.Exists)
        {
            tmp.Delete();
        }
        ZFTools.CloseLoadingPanel();
    }
    public override void Close()
    {
        base.Close();
    }

    #region 二级菜单
    /// <summary>
    /// Only the filtered branch uses productID and pageIndex. Otherwise the request is always page
    /// 1 of curLeftMenuLevel1's menu ID, which must then be non-null.
    /// </summary>
    private void LoadProduct(int productID, int pageIndex)
    {
        if (!filterMaterail.Equals("") || !filterStyle.Equals("") || filterExtra.Count > 0)
        {
            // The normalized values are written back into the fields, so a cleared "all" stays
            // cleared for later calls.
            filterMaterail = filterMaterail.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filterMaterail;
            filterStyle = filterStyle.Equals(MultilingualController.GetLocalizationStringByKey("全部")) ? "" : filterStyle;
            if (filterExtra.Count > 0)
            {
                // Only the first value of the first extra filter is checked; if it is "all", the
                // whole extra list becomes empty.
                filterExtra = (filterExtra[0].Values[0].Equals(MultilingualController.GetLocalizationStringByKey("全部"))) ? new List<ExtraValue>() : filterExtra;
            }
            // For example, productID 7, pageIndex 3 and material "wood" gives ClientMenuID 7,
            // PageIndex 3 and Meterial "wood", with IsOlnyCustomerFavorite false and an empty
            // search key.
            GetProductsRequestData request = RequestData(productID, "", pageIndex, false, filterMaterail, filterStyle,
                filterExtra);
            PCController.pcController.personGetProducts(request, LoadProductBack);
        }
        else
        {
            PCController.pcController.personGetProducts(RequestData(curLeftMenuLevel1.data.ID, "", 1),
                LoadProductBack);

        }
        // The loading panel opens only after the request has been handed to personGetProducts.
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在加载，请稍候..."));

    }

    private void LoadProductBack(bool state, GetProductDetailsResponseData data)
    {
    }

    public void CloseActivityPanel()
    {

    }


    /// <summary>
    /// Stops every coroutine started on this component, so none keeps running once it is destroyed.
    /// </summary>
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
    #endregion

    #region   测试数据

    /// <summary>
    /// Shorthand for a non-favorite, unfiltered request. It chains to the four-argument overload
    /// and then to the full one with empty material and style and a null extra list.
    /// </summary>
    private GetProductsRequestData RequestData(int? searchId, string key, int pageIndex)
    {
        return RequestData(searchId, key, pageIndex, false);
    }
    private GetProductsRequestData RequestData(int? serachId, string key, int pageIndex, bool isFavriout)
    {
        return RequestData(serachId, key, pageIndex, isFavriout, "", "", null);
    }
    /// <summary>
    /// 获取搜寻数据
    /// </summary>
    /// <param name="searchId"></param>
    /// <param name="key"></param>
    /// <param name="pageIndex"></param>
    /// <param name="isFavriout"></param>
    /// <returns></returns>
    private GetProductsRequestData RequestData(int? searchId, string key, int pageIndex, bool isFavriout,
        string material,
        string style, List<ExtraValue> value)
    {

        // Every request uses a page size of 10, descending order, OrderByType 2 and the current
        // customer ID. ClientMenuID is nullable and passes searchId through unchanged.
        return new GetProductsRequestData
        {
            CustomerID = ZFTools.GetCustomerID(),
            IsProductPortal = false,
            PurposeType = 0,
            SearchKey = key,
            Meterial = material,
            Style = style,
            ProdutExtraValues = value,
            PageIndex = pageIndex,
            PageSize = 10,
            OrderByType = 2,
            isShowIn3D = true,
            IsOlnyCustomerFavorite = isFavriout,
            IsOnlyPendingProductModelTest = false,
            ClientMenuID = searchId,
            IsDescending = true
        };
    }
    #endregion
    /// <summary>
    /// Resources.Load returns null when no prefab exists at the path, and instantiating that null
    /// then fails in the caller.
    /// </summary>
    GameObject LoadPrefab(string path)
    {
        return Resources.Load<GameObject>(path);
    }

    private class FirstMenuNode
    {
        public GameObject item;
        public Image image;
        public Image maskImage;
        public Text text;
    }

    private class MenuNode
    {
        public GameObject item;
        public Text text;
    }





}
