/*
 * Drives the tablet panel for swapping materials on the selected mini model, where four tabs
 * switch between a category browser, favourites, the user's own items and a search view, each
 * backed by a ChangeMatPadPageCtl. Initialize wires every listener, and Open loads the chosen
 * product's ID, company and sell flag before showing the panel. Category lists come from the local
 * store on an offline iPad, or else from a server request whose replies are cached back into that
 * store. Choosing a top-level category loads its subcategories, and choosing a subcategory fills
 * the materials page. Cancel and complete both end in the same teardown, which resets every view
 * and hides the panel.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using zFrame.UI;

/// <summary>
/// 功能描述：替换PAD端材质总面板
/// </summary>
public class ChangeMatPadPanel : MonoBehaviour
{
    public Button CancelBtn;

    #region 按钮总状态
    //常规
    public Toggle MatsTog;
    public Image MatsTogImage;
    public Text MatTogText;
    //收藏
    public Toggle FavTog;
    public Image FavTogImage;
    public Text FavText;
    //我的
    public Toggle MineTog;
    public Image MineTogImage;
    public Text MineText;
    //搜索
    public Toggle SearchTog;
    public Image SearchTogImage;
    public Text SearchText;
    #endregion

    #region 按钮点击子面板
    /// <summary>
    /// 总分类panel
    /// </summary>
    public GameObject MatsCatePanel;
    /// <summary>
    /// 子分类panel
    /// </summary>
    public GameObject MatCateSubPanel;
    /// <summary>
    /// 总材质panel
    /// </summary>
    public ChangeMatPadPageCtl MatsCtl;
    /// <summary>
    /// 子材质panel
    /// </summary>
    public GameObject MatsPanel;
    public Button MatsCancelBtn;
    public Text MatsTitleText;
    public Transform MatCateContentTrans;
    public Transform MatCateSubContentTrans;
    public Transform MatsContentTrans;
    public GameObject CatePrefabs;

    ///收藏
    public GameObject FavPanel;
    public Transform FavContentTrans;
    public ChangeMatPadPageCtl FavCtl;

    //我的
    public GameObject MinePanel;
    public Transform MineContentTrans;
    public ChangeMatPadPageCtl MineCtl;
    /// 搜索
    public GameObject SearchPanel;
    public Transform SearchContentTrans;
    public InputField SearchInput;
    public Button SearchCloseBtn;
    public ChangeMatPadPageCtl SearchCtl;
    public string SearchString;
    #endregion

    public Button completeBtn;
    public Button ResetBtn;

    /// <summary>
    /// Mid grey, about 0.51 per channel, used for the labels of unselected tabs.
    /// </summary>
    private Color TextBlack = new Color(131f / 255f, 131f / 255f, 131f / 255f);
    private Color CateBlack = new Color(151f / 255f, 151f / 255f, 151f / 255f);

    #region Data
    [HideInInspector]
    public long? productID;
    [HideInInspector]
    public int CompanyID;
    private bool CanSell;
    /// <summary>
    /// ID of the top-level category last switched on. Subcategory entries with ID 0 fall back to
    /// it, and Close resets it to 0.
    /// </summary>
    private int CurMateCateID;
    #endregion

    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            // Deserialized anew from the stored login JSON on every read, and null when nothing is
            // stored.
            string json = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(json))
            {
                return null;
            }
            return JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(json);
        }
    }

    /// <summary>
    /// True only when a user is logged in, that user's company equals CompanyID and the product is
    /// sellable. Before any product is loaded, CanSell is false, so the result is false.
    /// </summary>
    public bool LoadProductOrMaterails
    {
        get
        {
            bool result = false;
            if (D3UserData == null)
            {
                return result;
            }
            if (D3UserData.CompanyID == CompanyID && CanSell)
            {
                result = true;
            }
            return result;
        }
    }

    public void Initialize()
    {
        // When the mini model has unsaved material edits, the user is asked first and the dialog's
        // choice is handed to closeMiniModelChangeMat before teardown. Otherwise teardown runs
        // directly.
        CancelBtn.onClick.AddListener(() =>
        {
            if (ShareMethods.shareMethods.miniModelChangMaterial.getMiniModelIsModified())
            {
                GlobalAlterPanel.Instance.Open(
                  MultilingualController.getMultilingualByKey("是否保存修改"),
                  MultilingualController.getMultilingualByKey("取消"),
                  MultilingualController.getMultilingualByKey("确定"),
                  "", (n) =>
                  {
                      ShareMethods.shareMethods.miniModelChangMaterial.closeMiniModelChangeMat(n);
                      EndMiniMaterialsChange();
                  });
            }
            else
            {
                EndMiniMaterialsChange();

            }
        });

        #region 按钮状态改变
        //常规状态改变
        MatsTog.onValueChanged.AddListener((n) =>
        {
            SwitchMainTog(MatsTogImage, MatTogText, n);
            if (n)
            {
                // Each time the tab is selected, the materials list is closed, the top-level
                // category panel is shown and its entries are reloaded.
                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.SetActive(true); Debug.Log(" MatsTog.onValueChanged");
                GetCategory();
            }
            else
            {
                // Leaving the tab resets the materials pager and closes all three stacked panels.
                MatsCtl.CloseResetPageCtl();
                MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            }
        });
        // Goes back from a materials list to the category panels, which are reactivated rather
        // than rebuilt, so the earlier category entries remain.
        MatsCancelBtn.onClick.AddListener(() =>
        {
            MatsCtl.CloseResetPageCtl();
            MatsPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            MatsCatePanel.SetActive(true);
            MatCateSubPanel.SetActive(true);
        });
        //收藏状态改变
        FavTog.onValueChanged.AddListener((n) =>
        {
            // Favourites, mine and search need a connection. Offline, only a toast is shown, and
            // the tab's colours and panels are left as they were.
            if (ZFTools.IsConnectInternet())
            {
                SwitchMainTog(FavTogImage, FavText, n);
                if (n)
                {
                    FavCtl.SetPageState(0, 20, 6);
                }
                else
                {
                    FavCtl.CloseResetPageCtl();
                    FavPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请联网使用该功能", 0);

            }
        });
        //我的状态改变
        MineTog.onValueChanged.AddListener((n) =>
        {
            if (ZFTools.IsConnectInternet())
            {
                SwitchMainTog(MineTogImage, MineText, n);
                if (n)
                {
                    MineCtl.SetPageState(0, 20, 7);
                }
                else
                {
                    MineCtl.CloseResetPageCtl();
                    MinePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请联网使用该功能", 0);

            }
        });
        //搜索状态改变
        SearchTog.onValueChanged.AddListener((n) =>
        {
            if (ZFTools.IsConnectInternet())
            {

                SwitchMainTog(SearchTogImage, SearchText, n);
                if (n)
                {
                    // Selecting search only shows the panel, and results wait for submitted text.
                    SearchPanel.SetActive(true);
                }
                else
                {
                    // Clearing the tab wipes both the remembered query and the field, so the next
                    // submitted text always reloads.
                    SearchString = null;
                    SearchInput.text = null;
                    SearchCtl.CloseResetPageCtl();
                    SearchCloseBtn.gameObject.SetActive(false);
                    SearchPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                }
            }
            else
            {
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("请联网使用该功能", 0);

            }
        });
        SearchInput.onEndEdit.AddListener((a) =>
        {
            if (!string.IsNullOrEmpty(SearchInput.text))
            {

                // Only a changed query reloads. Submitting "oak" twice queries once, while "oak"
                // then "oaks" queries twice.
                if (SearchString != SearchInput.text)
                {
                    SearchString = SearchInput.text;
                    SearchCtl.SetPageState(0, 20, 0, SearchInput.text);
                    SearchCloseBtn.gameObject.SetActive(true);
                }
            }
            else
            {
                SearchString = null;
                SearchCtl.CloseResetPageCtl();
                SearchCloseBtn.gameObject.SetActive(false);
            }
        });

        // Clears the query the same way the tab's off branch does, but leaves the search tab
        // selected.
        SearchCloseBtn.onClick.AddListener(() =>
        {

            SearchString = null;
            SearchInput.text = null;
            SearchCtl.CloseResetPageCtl();
            SearchCloseBtn.gameObject.SetActive(false);
        });
        #endregion
        completeBtn.onClick.AddListener(() =>
        {

            EndMiniMaterialsChange();
        });
        ResetBtn.onClick.AddListener(() =>
        {
            // Restores the default materials, then reopens the editing session on the current
            // product so MiniMatNodePanel receives fresh material data.
            ShareMethods.shareMethods.miniModelChangMaterial.restoreDefault();
            HouseUIManger.Instance.MiniMatNodePanel.MiniMaterialData = ShareMethods.shareMethods.miniModelChangMaterial.openMiniModelChangeMat(CHouse3D.cHouse3D.currentChooseProduct);
        });

        // Sizes the reset button to its localized label. A label measuring 80 units gives a 120 by
        // 55 button.
        float textPadding = 40;
        var width = CalcTextWidth(ResetBtn.GetComponentInChildren<Text>()) + textPadding;
        ResetBtn.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(width, 55);
    }

    float CalcTextWidth(Text text)
    {

        // Measures with the layout generator and zero extents, which gives the unwrapped preferred
        // width in pixels. Dividing by pixelsPerUnit converts that to rect units, so 160 px at 2
        // pixels per unit gives 80.
        TextGenerator generator = text.cachedTextGeneratorForLayout;

        TextGenerationSettings settings = text.GetGenerationSettings(Vector2.zero);

        return generator.GetPreferredWidth(text.text, settings) / text.pixelsPerUnit;

    }

    /// <summary>
    /// ”常规“ 收藏”我的“ 搜索” 按钮状态切换
    /// </summary>
    /// <param name="image"></param>
    /// <param name="text"></param>
    /// <param name="n"></param>
    private void SwitchMainTog(Image image, Text text, bool n)
    {
        // Selected tabs get a white image and a white label, and unselected ones get the brand
        // green image and a grey label.
        image.color = n ? UnityEngine.Color.white : ShareMethods.shareMethods.BrandGreen;
        text.color = n ? Color.white : TextBlack;
    }

    public void ProductData()
    {
        // Looks up the room product by the selected object's name, then reads the product's
        // details. When nothing is found, the previous productID, CompanyID and CanSell stay in
        // place.
        if (CHouse3D.cHouse3D != null && CHouse3D.cHouse3D.currentChooseProduct != null)
        {
            Dictionary<int, Products> rps;
            Products rp = null;
            //产品
            RoomProductDto data = ShareMethods.GetProductDataByGUID(CHouse3D.cHouse3D.currentChooseProduct.name);
            if (data != null)
            {
                CSencesController.Instance.GetProductInfoByProducts(data.productID, out rps);
                if (rps.Count > 0 && !string.IsNullOrEmpty(data.productID))
                {
                    // The returned dictionary is keyed by the integer form of the product ID
                    // string.
                    rp = rps[int.Parse(data.productID)];
                    productID = long.Parse(rp.ID);
                    CompanyID = rp.ProductCompanyID;
                    CanSell = rp.CanSell;
                }
            }
        }
    }

    public void Open()
    {
        // Product data is read before activation so that category requests from the panel carry
        // the current product ID.
        ProductData();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// 撤销材质选中的对象
    /// </summary>
    public void unSelect()
    {

    }

    void GetCategory()
    {
        // Offline on an iPad, categories come from the local store filled by earlier online loads.
        // Otherwise they are requested with parent -1, and the reply is built as the top-level
        // list.
        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
        {
            var gateroys = CSencesController.Instance.getMaterialCategoriesData();

            if (gateroys != null && gateroys.Count > 0)
            {

                CreateCaterogyBtnList(gateroys);
            }
            else
            {
                DestroyTransPrefab(MatCateContentTrans);
                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("未找到离线数据", 0);
            }
        }
        else
        {
            MobileController.Instance.personGetMaterialCategories(productID, -1, MaterialCategorysCallBack);
        }
    }
    void MaterialCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
    {
        // Success builds the top-level list, and failure empties it and shows the server's error
        // message.
        if (state && data.IsOperationSuccess)
        {
            CreateCaterogyBtnList(data.Result);
        }
        else
        {
            DestroyTransPrefab(MatCateContentTrans);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    void MaterialSbuCategorysCallBack(bool state, MaterialCategoryReponseResultData data, string userinfo)
    {
        if (state && data.IsOperationSuccess)
        {
            // The parent category ID travels in the request's userinfo string and is parsed back
            // here to build that parent's subcategory list.
            CreateCaterogyBtnList(data.Result, int.Parse(userinfo));
        }
        else
        {
            DestroyTransPrefab(MatCateSubContentTrans);
            CSencesController.Instance.fnNewAlertCommonToast3DToIOS(data.ErrorMessage, 0);
        }
    }

    /// <summary>
    /// parentID 0 builds the top-level list into MatCateContentTrans, and any other value builds
    /// that parent's subcategory list into MatCateSubContentTrans.
    /// </summary>
    void CreateCaterogyBtnList(List<MaterialCategoriesData> cateroys, int parentID = 0)
    {
        // Online on an iPad, every received list is written to the local store under its parent
        // ID, where the offline branches read it back.
        if (ZFTools.IsConnectInternet() && ShareMethods.curDeviceType == MyDeviceType.iPad)
        {
            CSencesController.Instance.insertMaterialCategoriesData(cateroys, parentID);
        }

        Transform contentTrans = MatCateContentTrans;
        if (parentID != 0) contentTrans = MatCateSubContentTrans;
        // Old entries are removed before building, so repeated loads never stack duplicates.
        DestroyTransPrefab(contentTrans);
        foreach (var _cate in cateroys)
        {
            GameObject _catePrefab = GameObject.Instantiate(CatePrefabs, contentTrans);
            var toggle = _catePrefab.GetComponent<Toggle>();
            // Entries share the content's ToggleGroup, so selecting one clears the others.
            toggle.group = contentTrans.GetComponent<ToggleGroup>();
            var text = _catePrefab.GetComponentInChildren<Text>();
            // Outside simplified Chinese, the translated name is shown, falling back to Name when
            // the translation is empty.
            if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
            {
                text.text = string.IsNullOrEmpty(_cate.LanguageValue) ? _cate.Name : _cate.LanguageValue;
            }
            else
            {
                text.text = _cate.Name;
            }

            if (parentID != 0)
            {
                //电器按钮选择逻辑
                toggle.onValueChanged.AddListener((a) =>
                {
                    if (toggle.isOn)
                    {
                        // Subcategory entries switch themselves back off at once. That re-fires
                        // this listener with isOn false, which does nothing, so the entries act as
                        // buttons and can be tapped again.
                        toggle.isOn = false;
                        MatsCatePanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        if (CSencesController.curLanguageStr.ToLower() != "zh-hans")
                        {
                            MatsTitleText.text = string.IsNullOrEmpty(_cate.LanguageValue) ? _cate.Name : _cate.LanguageValue;
                        }
                        else
                        {
                            MatsTitleText.text = _cate.Name;
                        }
                        // An entry with ID 0 loads its parent instead, so under parent 12 it calls
                        // SetPageState(12, 20, 0).
                        if (_cate.ID != 0)
                        {
                            MatsCtl.SetPageState(_cate.ID, 20, 0);
                        }
                        else
                        {
                            MatsCtl.SetPageState(CurMateCateID, 20, 0);
                        }

                    }
                });
            }
            else
            {


                //“电器”按钮选择逻辑
                toggle.onValueChanged.AddListener((a) =>
                {
                    if (toggle.isOn)
                    {
                        // Recorded before loading so that a subcategory with ID 0 can refer back
                        // to it.
                        CurMateCateID = _cate.ID;
                        MatCateSubPanel.SetActive(true);
                        if (ShareMethods.curDeviceType == MyDeviceType.iPad && !ZFTools.IsConnectInternet())
                        {
                            var gateroys = CSencesController.Instance.getMaterialCategoriesData(_cate.ID);

                            if (gateroys != null && gateroys.Count > 0)
                            {

                                CreateCaterogyBtnList(gateroys, _cate.ID);
                            }
                            else
                            {
                                DestroyTransPrefab(MatCateSubContentTrans);
                                MatCateSubPanel.SetActive(false);
                                CSencesController.Instance.fnNewAlertCommonToast3DToIOS("未找到离线数据", 0);
                            }
                        }
                        else
                        {
                            MobileController.Instance.personGetMaterialCategories(productID, _cate.ID, MaterialSbuCategorysCallBack);
                        }
                    }
                    else
                    {
                        // A group switch turns the new toggle on before turning the old one off.
                        // The subcategory panel therefore closes only when the selection is
                        // cleared, not when it moves to another category.
                        if (!toggle.group.AnyTogglesOn())
                        {
                            MatCateSubPanel.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
                        }
                    }
                });
            }
        }
    }

    /// <summary>
    /// 材质修改完成做的清理工作
    /// </summary>
    void EndMiniMaterialsChange()
    {
        //清空暂存点击材质
        EditSculptureFurredCeiling.Instance.saveCurClickEdit();
        //移除选中材质反光球
        ShareMethods.shareMethods.miniModelChangMaterial.ResetLightState();
        //仅仅关闭我改的页面
        CUserInterface.fnMiniModelMaterialComplete();
        // Close runs last, after the edit state is saved and the highlight is removed.
        Close();
    }

    /// <summary>
    /// 仅关闭自己改的一套
    /// </summary>
    public void Close()
    {

        // Turning each tab off fires its listener, so each tab's own off branch runs as well. Tabs
        // that are already off fire nothing.
        MatsTog.isOn = false;
        FavTog.isOn = false;
        MineTog.isOn = false;
        SearchTog.isOn = false;


        MatsCtl.CloseResetPageCtl();
        FavCtl.CloseResetPageCtl();
        MineCtl.CloseResetPageCtl();
        SearchCtl.CloseResetPageCtl();

        SearchInput.text = null;
        SearchString = null;
        SearchCloseBtn.gameObject.SetActive(false);
        gameObject.SetActive(false);


        // Category entries are destroyed so the next visit to the tab rebuilds them from a fresh
        // load.
        DestroyTransPrefab(MatCateContentTrans);
        DestroyTransPrefab(MatCateSubContentTrans);

        CurMateCateID = 0;
        // Unloads assets no longer referenced and forces a collection once the views and category
        // entries are released.
        Resources.UnloadUnusedAssets();
        GC.Collect();
        // The node panel is closed only when it exists and is showing.
        if (HouseUIManger.Instance != null
            && HouseUIManger.Instance.MiniMatNodePanel != null
            && HouseUIManger.Instance.MiniMatNodePanel.gameObject.activeSelf
            )
        {
            HouseUIManger.Instance.MiniMatNodePanel.Close();
        }

    }

    public void DestroyTransPrefab(Transform trans)
    {
        if (trans.childCount >= 1)
        {
            // Walks backwards because DestroyImmediate removes each child at once and shifts the
            // later indices. Immediate destruction also keeps old entries from being counted
            // alongside new ones built in the same frame.
            for (int i = trans.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(trans.GetChild(i).gameObject);
            }
        }
    }
}
