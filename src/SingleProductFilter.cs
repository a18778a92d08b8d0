/*
 * Builds and runs a product filter bar with dropdown pops for colour, material, category, brand
 * and series, and sends the chosen values to the ShowSingleProduct panel. Category metadata is
 * requested from PCController when none is cached, when the range type changes or when a licence
 * change is flagged. The callback stores the result in MetaDataItem, whose setter rebuilds the
 * colour, material and brand lists and empties the series list. Each generated item's toggle
 * handler writes one private filter field, restyles its button, resends the whole filter set
 * through SetFilterData and closes its pop. Picking a brand rebuilds the series list for that
 * brand, and IsFiltered decides whether a refresh redraws the cached lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Filter bar view; Init must run before any button works, and lists only appear after metadata has
/// arrived and been assigned to MetaDataItem.
/// </summary>
public class SingleProductFilter : UIView
{
    /// <summary>
    /// Shown only for the zh-hans language and moved beside the category button by
    /// changeCallCyleLixParentAnchoredPosition after each layout change.
    /// </summary>
    public GameObject callCyleLixParent;
    public Button callCyleLixBtn;

    /// <summary>
    /// Layout container of the filter buttons; it is rebuilt immediately whenever the series button
    /// is shown or hidden, so the other buttons close or open the gap.
    /// </summary>
    public RectTransform FilterBtnPartent;

    /// <summary>
    /// Swatch on the colour button: ColorSprite tinted with the chosen colour, or otherColorSprite
    /// untinted for the 其他 entry.
    /// </summary>
    public Image colorImage;
    public Sprite ColorSprite;
    public Sprite otherColorSprite;

    public Button ColorBtn;
    public Button MatBtn;
    public Button categoryBtn;
    public Button BrandBtn;
    public Button SeriesBtn;
    public Toggle IsOnlyCustomerCreateTog;
    public Toggle IsShowIn3DTog;

    //pop
    public GameObject pop;
    public GameObject ColorPop;
    public GameObject MatPop;
    public GameObject CatePop;
    public GameObject BrandPop;
    public GameObject SeriesPop;

    //加载转圈转
    public GameObject BrandLoadingObj;

    //箭头
    public GameObject ColorPopCurse;
    public GameObject MatPopCurse;
    public GameObject CatePopCurse;
    public GameObject BrandPopCurse;
    public GameObject SeriesPopCurse;

    /// <summary>
    /// The category pop builds its own list and reports a pick through CateProductOnSelected
    /// instead of through the toggle handlers below.
    /// </summary>
    public CategorySelectPop CatePopCtl;


    //content
    public Transform ColorContent;
    public Transform MatContent;
    public Transform BrandContent;
    public Transform SeriesContent;


    //Prefab
    public GameObject ColorPrefab;
    public GameObject FilterPrefab;
    public GameObject BrandLine;

    /// <summary>
    /// Used to skip duplicates while building. Colours are keyed by ID string, the others by name,
    /// and each catch-all entry by the localized 全部 text.
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> ColorfilterItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> MatfilterItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> BrandfilterItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> SeriesfilterItems = new Dictionary<string, SingleProductFilterItem>();

    /// <summary>
    /// Current selection sent to ShowSingleProduct; null text or an ID of 0 means that criterion is
    /// unset.
    /// </summary>
    private string color;
    private string brand;
    private string material;
    private string series;
    private int brandID;
    private int seriesID;

    private CategoryMetaReponseResultData metaDataItem;
    /// <summary>
    /// Assigning this, even the same object again, destroys and rebuilds the generated lists
    /// through UpdateMetaItem.
    /// </summary>
    public CategoryMetaReponseResultData MetaDataItem
    {
        get
        {
            return metaDataItem;
        }
        private set
        {
            metaDataItem = value;
            UpdateMetaItem(value);
        }
    }
    
    /// <summary>
    /// Clears IsFiltered so that the next RefreshData with cached metadata redraws the lists.
    /// </summary>
    public void setIsFiltered() {
        IsFiltered = false;
    }

    /// <summary>
    /// Set true by any specific item pick; cleared by setIsFiltered, or by ShowHidePop when no
    /// criterion is set and both toggles are off.
    /// </summary>
    public bool IsFiltered = false;
    /// <summary>
    /// Starts at -1; the first Open passes this same value, but the fetch still happens because
    /// MetaDataItem is null then.
    /// </summary>
    private int CurShowRangeType = -1;
    /// <summary>
    /// Wires each filter button to its pop; the two toggles resend the full filter set whenever
    /// they change.
    /// </summary>
    public override void Init()
    {
        ColorBtn.onClick.AddListener(() =>
        {
            ColorBtnClick();
        });
        MatBtn.onClick.AddListener(() =>
        {
            MatBtnClick();
        });
        categoryBtn.onClick.AddListener(() => {
            CategoryBtnClick();
        });
        BrandBtn.onClick.AddListener(() =>
        {
            BrandBtnClick();
        });

        SeriesBtn.onClick.AddListener(() =>
        {
            SeriesBtnClick();
        });
        IsOnlyCustomerCreateTog.onValueChanged.AddListener((bool a) =>
        {
            SetFilterData();
        });
        IsShowIn3DTog.onValueChanged.AddListener((bool a) =>
        {
            SetFilterData();
        });
    }

    void SeriesBtnClick()
    {
        ShowHidePop(SeriesPop, SeriesPopCurse, !SeriesPop.activeSelf, SeriesBtn.transform);
    }
    /// <summary>
    /// If the brand list has not been built yet, the spinner stays up until UpdateMetaItem hides
    /// it.
    /// </summary>
    public void BrandBtnClick()
    {
        ShowHidePop(BrandPop, BrandPopCurse, !BrandPop.activeSelf, BrandBtn.transform);

        if (BrandPop.activeSelf)
        {
            if (BrandContent.childCount == 0)
            {
                BrandLoadingObj.SetActive(true);
            }
        }
    }

    void CategoryBtnClick()
    {
        ShowHidePop(CatePop, CatePopCurse, !CatePop.activeSelf, categoryBtn.transform);
    }

    void MatBtnClick()
    {
        ShowHidePop(MatPop, MatPopCurse, !MatPop.activeSelf, MatBtn.transform);

    }

    void ColorBtnClick()
    {
        ShowHidePop(ColorPop, ColorPopCurse, !ColorPop.activeSelf, ColorBtn.transform);
    }
    /// <summary>
    /// Shows or hides the backdrop and the given pop together and moves the arrow under trans. Any
    /// exception is logged through ShareMethods and swallowed, so the steps after the failing one
    /// are skipped.
    /// </summary>
    public void ShowHidePop(GameObject obj, GameObject curse, bool Show, Transform trans)
    {


        try
        {
            if (pop != null)
            {
                pop.SetActive(Show);
            }

            // The arrow takes the button's world x and keeps its own y.
            curse.transform.position = new Vector2(trans.position.x, curse.transform.position.y);
            if (obj != null)
            {
                obj.SetActive(Show);
            }


            // Checked on every pop open or close, so IsFiltered drops back to false once every
            // criterion has been reset to its catch-all.
            if (color == null && material == null && brand == null && series == null && !IsOnlyCustomerCreateTog.isOn && !IsShowIn3DTog.isOn)
            {
                IsFiltered = false;
            }

        }
        catch (Exception ex)
        {
            ShareMethods.shareMethods.AddLogStrMessage("ShowHidePop catch error = " + ex.Message, false);
        }
    }

    #region metaData

    /// <summary>
    /// Listeners are added on each Open and never removed, so after N opens one click on
    /// callCyleLixBtn runs the handler N times.
    /// </summary>
    public override void Open()
    {
        // Passing the stored range type means a fetch happens only when nothing is cached;
        // otherwise RefreshData may redraw from the cache.
        base.Open();
        this.RefreshData(CurShowRangeType);
        CatePopCtl.Open(CateProductOnSelected);

        //call cylelix 中文通过外部显示
        if (CSencesController.curLanguageStr.ToLower() == "zh-hans")
        {
            // The delayed reposition lets the filter button layout settle first.
            callCyleLixParent.SetActive(true);
            StartCoroutine(changeCallCyleLixParentAnchoredPosition());
        }
        else
        {
            callCyleLixParent.SetActive(false);
        }
    
        callCyleLixBtn.onClick.AddListener(() => {
            UIManger.Instance.OpenPanel<ShowCyleLixQRPanel>().Open(MultilingualController.GetLocalizationStringByKey("喜云合作微信"), false);
        });
    }


    /// <summary>
    /// Closes the category pop, marks the category button as selected with the picked name and
    /// hands the ID and name straight to ShowSingleProduct, bypassing SetFilterData and IsFiltered.
    /// </summary>
    public void CateProductOnSelected(int id, string name) {

        ShowHidePop(CatePop, CatePopCurse, false, categoryBtn.transform);
        SetBtnBlockAndText(categoryBtn, name, false);
        UIManger.Instance.OpenPanel<ShowSingleProduct>().InitCategoryIDS(id, name);
    }

    //createCustomerBrandOrSeries System Method
    public void createCustomerBrandOrSeriesEndRefreshData() {
        // Refetches brand metadata after a customer creates a brand or series; this callback
        // rebuilds the lists but does not notify CreateProductPanel.
        PCController.pcController.personCategoryMeta(CategoryPathLevel.BRAND, false, null, MetaCallBackWithAdd);
    }


    /// <summary>
    /// Fetches when there is no cache, the range type differs or IsChangeLicneces is set. Otherwise
    /// it redraws from the cache only while nothing is filtered, so a chosen brand survives
    /// reopening. For example, opening twice with the same type after picking a brand rebuilds
    /// nothing. The range type is stored but not passed to the request.
    /// </summary>
    public void RefreshData(int curShowRangeType,bool IsChangeLicneces = false)
    {
        if ((MetaDataItem == null || curShowRangeType != CurShowRangeType) || IsChangeLicneces)
        {
            CurShowRangeType = curShowRangeType;

            PCController.pcController.personCategoryMeta(CategoryPathLevel.BRAND, false, null, this.MetaCallBack);
            return;
        }

        if (!IsFiltered) {
            UpdateMetaItem(MetaDataItem);
        }
       
    }
    //获取分类属性
    void MetaCallBack(bool state, CategoryMetaReponseData data)
    {
        // Unity's overloaded equality makes this true when the component was destroyed before the
        // response arrived.
        if (this == null)
        {
            return;
        }
        // Responses that arrive after leaving the Main scene are dropped.
        if (ZFTools.IsCurrentScene(SceneNames.Main))
        {
            if (state && data.IsOperationSuccess)
            {
                // This assignment rebuilds the lists; the same result is then passed to the
                // CreateProductPanel obtained through UIManger.
                MetaDataItem = data.Result;
                UIManger.Instance.OpenPanel<CreateProductPanel>().FilterCallBack(data.Result);
            }
            else
            {
                // On failure the error message is read from data, so data itself is expected to be
                // non-null here.
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
            }
        }
    }

    void MetaCallBackWithAdd(bool state, CategoryMetaReponseData data)
    {
        if (this == null)
        {
            return;
        }
        if (ZFTools.IsCurrentScene(SceneNames.Main))
        {
            if (state && data.IsOperationSuccess)
            {
                MetaDataItem = data.Result;
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage);
            }
        }
    }
    
    /// <summary>
    /// Orders brands for the brand list. Other customers' brands are collected first and sorted by
    /// CompanySequence, highest first; then the current user's brands are each inserted at the
    /// front. A name already collected is skipped, so a name shared by the user and another
    /// customer is listed only once, under the other customer. Returns an empty list when
    /// BrandNames is null.
    /// </summary>
    public List<localBrandData> getLocalBrandsByServiceData(CategoryMetaReponseResultData data) {
        List<localBrandData> localBrands = new List<localBrandData>();
        int curUserID = ZFTools.GetCustomerID();
        List<string> brandNameStrs = new List<string>();
        if (data.BrandNames != null)
        {
            foreach (var item in data.BrandNames)
            {
                if (item.CustomerID != curUserID)
                {
                    for (int i = 0; i < item.Names.Count; i++)
                    {
                        string strName = item.Names[i];

                        if (!string.IsNullOrEmpty(strName))
                        {
                            if (!brandNameStrs.Contains(strName))
                            {

                                localBrandData bra = new localBrandData();
                                bra.brandName = strName;
                                bra.CustomerID = item.CustomerID;

                                // Takes the sequences of the first BrandSequences entry with the
                                // same name; without a match both stay 0.
                                if (data.BrandSequences != null)
                                {
                                    foreach (var m in data.BrandSequences)
                                    {
                                        if (m.Name == strName)
                                        {
                                            bra.CompanySequence = m.CompanySequence;
                                            bra.Sequence = m.Sequence;
                                            break;
                                        }
                                    }
                                }
                              


                                // brandID comes from the first brand of that name across the
                                // BrandSeries groups and stays 0 if none matches.
                                foreach (var a in data.BrandSeries)
                                {
                                    bool IsFinded = false;
                                    foreach (var b in a.Brands)
                                    {
                                        if (b.Name == bra.brandName)
                                        {
                                            bra.brandID = b.ID;
                                            IsFinded = true;
                                            break;
                                        }
                                    }

                                    if (IsFinded)
                                    {
                                        break;
                                    }

                                }

                               localBrands.Add(bra);
                               brandNameStrs.Add(strName);
                            }
                        }
                    }
                }
            }

            // OrderByDescending is stable, so brands with equal CompanySequence keep their
            // collection order.
            localBrands = localBrands.OrderByDescending(p => p.CompanySequence).ToList();

            // This second pass assigns sequences but no brandID, so the user's own brands keep
            // brandID 0.
            foreach (var item in data.BrandNames)
            {
                if (item.CustomerID == curUserID)
                {
                    for (int i = 0; i < item.Names.Count; i++)
                    {
                        string strName = item.Names[i];
                        if (!string.IsNullOrEmpty(strName))
                        {
                            if (!brandNameStrs.Contains(strName))
                            {
                                localBrandData bra = new localBrandData();
                                bra.brandName = strName;
                                bra.CustomerID = item.CustomerID;
                                if (data.BrandSequences != null)
                                {
                                    foreach (var m in data.BrandSequences)
                                    {
                                        if (m.Name == strName)
                                        {
                                            bra.CompanySequence = m.CompanySequence;
                                            bra.Sequence = m.Sequence;
                                            break;
                                        }
                                    }
                                }
                                // Inserting at index 0 puts own brands first and in reverse: names
                                // [A, B] give [B, A, then the sorted others].
                                localBrands.Insert(0, bra);
                                brandNameStrs.Add(strName);
                            }
                        }
                    }
                }
            }

        }
        return localBrands;
    
    }

    /// <summary>
    /// With null data it shows the network tip and leaves the existing lists in place. Otherwise it
    /// clears all four dictionaries and contents, then builds a catch-all entry plus one item per
    /// value for colour, material and brand. The series list stays empty until a brand is picked.
    /// </summary>
    private void UpdateMetaItem(CategoryMetaReponseResultData data)
    {
        //ColorfilterItems 
        if (data == null) {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("当前网络不佳，获取产品分类失败"));
            return;
        }
        ColorfilterItems.Clear();
        MatfilterItems.Clear();
        BrandfilterItems.Clear();
        SeriesfilterItems.Clear();
        List<Transform> parents = new List<Transform>()
        {
            ColorContent,
             MatContent,
             BrandContent,
             SeriesContent
        };
        // Children are destroyed immediately, so childCount is already 0 when the brand separator
        // check counts children below.
        DestroyParentChild(parents);

        #region 色系
        // The colour catch-all entry; its text is set before ColorHEX because the item's setter
        // chooses the swatch colour by its label.
        GameObject ColorClone = GameObject.Instantiate(ColorPrefab, ColorContent);
        ColorClone.name = MultilingualController.GetLocalizationStringByKey("全部");
        SingleProductFilterItem AllcolorFilter = ColorClone.transform.GetComponent<SingleProductFilterItem>();
        AllcolorFilter.tex.text = MultilingualController.GetLocalizationStringByKey("全部");
        AllcolorFilter.tog.group = ColorContent.GetComponent<ToggleGroup>();
        AllcolorFilter.ColorHEX = "";
        // Acts only when the entry turns on: clears color, resets the swatch to untinted
        // ColorSprite and shows the neutral button label.
        AllcolorFilter.tog.onValueChanged.AddListener((bool a) =>
        {
            if (true)
            {
                if (AllcolorFilter.tog.isOn)
                {
                    color = null;
                    colorImage.sprite = ColorSprite;
                    colorImage.color = Color.white;
                    SetBtnBlockAndText(ColorBtn, MultilingualController.GetLocalizationStringByKey("色系"), true);
                    SetFilterData();
                    ShowHidePop(ColorPop, ColorPopCurse, false, ColorBtn.transform);
                }
            }
        });
        ColorfilterItems.Add(MultilingualController.GetLocalizationStringByKey("全部"), AllcolorFilter);


        // Colours are deduplicated by ID; the catch-all key is the localized text, so it cannot
        // collide with an ID string.
        foreach (var item in data.CompanyColors)
        {
            if (!ColorfilterItems.ContainsKey(item.ID.ToString()))
            {
                GameObject clone = GameObject.Instantiate(ColorPrefab, ColorContent);
                clone.name = item.ColorName;
                SingleProductFilterItem colorFilter = clone.transform.GetComponent<SingleProductFilterItem>();

                colorFilter.tex.text = item.ColorName;
                colorFilter.tog.group = ColorContent.GetComponent<ToggleGroup>();
                colorFilter.ColorHEX = item.ColorHEX;
                colorFilter.tog.onValueChanged.AddListener((bool a) =>
                {
                    if (true)
                    {
                        if (colorFilter.tog.isOn)
                        {
                            IsFiltered = true;
                            {
                                // The 其他 entry shows otherColorSprite untinted; 白色 and 全部 use
                                // light grey (0.8) so they stay visible; any other colour is
                                // tinted from its hex.
                                if (colorFilter.tex.text == MultilingualController.GetLocalizationStringByKey("其他"))
                                {
                                    colorImage.sprite = otherColorSprite;
                                    colorImage.color =  Color.white;
                                }
                                else
                                {
                                    colorImage.sprite = ColorSprite; //色块

                                    if (colorFilter.tex.text == MultilingualController.GetLocalizationStringByKey("白色") || colorFilter.tex.text == MultilingualController.GetLocalizationStringByKey("全部"))
                                    {
                                        colorImage.color = new Color(0.8f, 0.8f, 0.8f);
                                    }
                                    else {
                                        colorImage.color = ZFTools.HexToColor(colorFilter.ColorHEX);
                                    }
                                }

                            }

                            // The filter value is the displayed colour name, not its ID or hex.
                            color = colorFilter.tex.text;
                            SetBtnBlockAndText(ColorBtn, color, false);
                            SetFilterData();
                            ShowHidePop(ColorPop, ColorPopCurse, false, ColorBtn.transform);
                        }
                    }
                });
                ColorfilterItems.Add(item.ID.ToString(), colorFilter);
            }
        }
        #endregion


        #region 材质
        GameObject MatClone = GameObject.Instantiate(FilterPrefab, MatContent);
        
   
        MatClone.name = MultilingualController.GetLocalizationStringByKey("全部");
        SingleProductFilterItem AllMatFilter = MatClone.transform.GetComponent<SingleProductFilterItem>();
        AllMatFilter.tex.text = MultilingualController.GetLocalizationStringByKey("全部");
        AllMatFilter.tog.group = MatContent.GetComponent<ToggleGroup>();
        AllMatFilter.tog.onValueChanged.AddListener((bool a) =>
        {
            if (true)
            {
                if (AllMatFilter.tog.isOn)
                {
                    material = null;
                    SetBtnBlockAndText(MatBtn, MultilingualController.GetLocalizationStringByKey("材质"), true);
                    SetFilterData();
                    ShowHidePop(MatPop, MatPopCurse, false, MatBtn.transform);
                }
            }
        });
        MatfilterItems.Add(MultilingualController.GetLocalizationStringByKey("全部"), AllMatFilter);

        // With no Materials only the catch-all entry exists; names are deduplicated across all
        // groups and empty names are skipped.
        if (data.Materials != null)
        {
            foreach (var item in data.Materials)
            {
                foreach (var a in item.Names)
                {
                    if (!string.IsNullOrEmpty(a))
                    {
                        if (!MatfilterItems.ContainsKey(a))
                        {
                            GameObject clone = GameObject.Instantiate(FilterPrefab, MatContent);
                            clone.name = a;
                            SingleProductFilterItem MatFilter = clone.transform.GetComponent<SingleProductFilterItem>();
                            MatFilter.tex.text = a;
                            MatFilter.tog.group = MatContent.GetComponent<ToggleGroup>();
                            MatFilter.tog.onValueChanged.AddListener((bool isOn) =>
                            {
                                if (MatFilter.tog.isOn)
                                {
                                    IsFiltered = true;
                                    material = MatFilter.tex.text;
                                    SetBtnBlockAndText(MatBtn, material, false);
                                    SetFilterData();
                                    ShowHidePop(MatPop, MatPopCurse, false, MatBtn.transform);
                                }
                            });
                            MatfilterItems.Add(a, MatFilter);
                        }
                    }
                }
            }
        }
            #endregion


            #region 品牌
            // Brands are about to be built, so the spinner shown by BrandBtnClick can go.
            BrandLoadingObj.SetActive(false);
        GameObject BrandClone = GameObject.Instantiate(FilterPrefab, BrandContent);
        BrandClone.name = MultilingualController.GetLocalizationStringByKey("全部");
        SingleProductFilterItem AllBrandFilter = BrandClone.transform.GetComponent<SingleProductFilterItem>();
        AllBrandFilter.tex.text = MultilingualController.GetLocalizationStringByKey("全部");
        AllBrandFilter.tog.group = BrandContent.GetComponent<ToggleGroup>();
        AllBrandFilter.tog.onValueChanged.AddListener((bool a) =>
        {
            if (true)
            {
                // Picking all brands also clears the series, hides the series button, reflows the
                // button row, empties the series list and resets both button labels before
                // resending the filter.
                if (AllBrandFilter.tog.isOn)
                {
                    brand = null;
                    brandID = 0;
                    SeriesBtn.gameObject.SetActive(false);
                    LayoutRebuilder.ForceRebuildLayoutImmediate(FilterBtnPartent);

                    series = null;
                    seriesID = 0;
                    UpdateSeries(null);
                    SetBtnBlockAndText(BrandBtn, MultilingualController.GetLocalizationStringByKey("品牌"), true);
                    SetBtnBlockAndText(SeriesBtn, MultilingualController.GetLocalizationStringByKey("系列"), true);
                    SetFilterData();
                    ShowHidePop(BrandPop, BrandPopCurse, false, BrandBtn.transform);
                    StartCoroutine(changeCallCyleLixParentAnchoredPosition());
                }
            }
        });
        BrandfilterItems.Add(MultilingualController.GetLocalizationStringByKey("全部"), AllBrandFilter);


        int curUserID = ZFTools.GetCustomerID();
        // One separator goes before the first other-customer brand, but only if own brands already
        // follow the catch-all (childCount above 1). Own [M], others [X, Y] gives 全部, 我的-M,
        // separator, X, Y; with no own brands it gives 全部, X, Y.
        bool LineTips = false;
        var bdata = getLocalBrandsByServiceData(data);

        foreach (var itemBrand in bdata)
        {

            string strName = itemBrand.brandName;

            if (!string.IsNullOrEmpty(strName))
            {
                if (!BrandfilterItems.ContainsKey(strName))
                {

                    if (itemBrand.CustomerID != curUserID)
                    {
                        //不是当前用户 分割线
                        if (!LineTips)
                        {
                            if (BrandContent.childCount > 1)
                            {
                                GameObject brandClone = GameObject.Instantiate(BrandLine, BrandContent);
                            }
                           

                            LineTips = true;
                        }
                    }


                    GameObject clone = GameObject.Instantiate(FilterPrefab, BrandContent);
                    clone.name = strName;
                    SingleProductFilterItem BrandFilter = clone.transform.GetComponent<SingleProductFilterItem>();

                    if (itemBrand.CustomerID != curUserID)
                    {
                        BrandFilter.tex.text = strName;
                    }
                    else
                    {
                        // Own brands are labelled with the localized 我的- prefix; the handler
                        // strips it again to get the raw brand name.
                        BrandFilter.tex.text = MultilingualController.GetLocalizationStringByKey("我的-") + strName;
                    }

                    BrandFilter.brandID = itemBrand.brandID;
                    BrandFilter.tog.group = BrandContent.GetComponent<ToggleGroup>();
                    BrandFilter.tog.onValueChanged.AddListener((bool a) =>
                    {
                        if (true)
                        {
                            if (BrandFilter.tog.isOn)
                            {
                                IsFiltered = true;
                                string StrMy = MultilingualController.GetLocalizationStringByKey("我的-");
                                // The empty-prefix guard matters because string.Replace throws
                                // when the value to replace is empty.
                                if (!string.IsNullOrEmpty(StrMy) && BrandFilter.tex.text.Contains(StrMy)){
                                    brand = BrandFilter.tex.text.Replace(StrMy, "");
                                }
                                else{
                                    brand = BrandFilter.tex.text;
                                }
                                brandID = BrandFilter.brandID;
                                // brand is already set at this point, which UpdateSeries needs
                                // because it matches series by brand name. Any earlier series
                                // choice is then cleared.
                                SeriesBtn.gameObject.SetActive(true);
                                LayoutRebuilder.ForceRebuildLayoutImmediate(FilterBtnPartent);

                                UpdateSeries(MetaDataItem);

                                SetBtnBlockAndText(BrandBtn, brand, false);

                                series = null;
                                seriesID = 0;
                                SetBtnBlockAndText(SeriesBtn, MultilingualController.GetLocalizationStringByKey("系列"), true);

                                SetFilterData();
                                ShowHidePop(BrandPop, BrandPopCurse, false, BrandBtn.transform);
                                StartCoroutine(changeCallCyleLixParentAnchoredPosition());

                            }
                        }
                    });
                    BrandfilterItems.Add(strName, BrandFilter);

                }

            }




        }

        #endregion

        // Forces the brand list to be measured now, so its size fits the new items.
        LayoutRebuilder.ForceRebuildLayoutImmediate(BrandContent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// Waits 0.15 s so layout rebuilds settle, then puts the call panel 970 units left of the
    /// category button's anchored x, keeping its own y.
    /// </summary>
    System.Collections.IEnumerator changeCallCyleLixParentAnchoredPosition() {
        yield return new WaitForSeconds(0.15f);
        callCyleLixParent.transform.GetComponent<RectTransform>().anchoredPosition = new Vector2(categoryBtn.transform.GetComponent<RectTransform>().anchoredPosition.x - 970, callCyleLixParent.transform.GetComponent<RectTransform>().anchoredPosition.y);
    }

    /// <summary>
    /// Always empties the series list; null data leaves it empty. Otherwise it adds a catch-all
    /// plus every series of every brand named brand across all BrandSeries groups, where the first
    /// series of a given name wins. If none is found, it hides the series button.
    /// </summary>
    private void UpdateSeries(CategoryMetaReponseResultData data)
    {
        List<Transform> parents = new List<Transform>()
        {
         SeriesContent
        };
        DestroyParentChild(parents);
        SeriesfilterItems.Clear();

        if (data == null)
        {
            return;
        }

        GameObject SeriesClone = GameObject.Instantiate(FilterPrefab, SeriesContent);
        SeriesClone.name = MultilingualController.GetLocalizationStringByKey("全部");
        SingleProductFilterItem AllSeriesFilter = SeriesClone.transform.GetComponent<SingleProductFilterItem>();
        AllSeriesFilter.tex.text = MultilingualController.GetLocalizationStringByKey("全部");
        AllSeriesFilter.tog.group = SeriesContent.GetComponent<ToggleGroup>();
        AllSeriesFilter.tog.onValueChanged.AddListener((bool a) =>
        {
            if (true)
            {
                if (AllSeriesFilter.tog.isOn)
                {
                    // The series catch-all also zeroes brandID, while the brand name stays
                    // selected.
                    series = null;
                    seriesID = 0;
                    brandID = 0;
                    SetBtnBlockAndText(SeriesBtn, MultilingualController.GetLocalizationStringByKey("系列"), true);
                    SetFilterData();
                    ShowHidePop(SeriesPop, SeriesPopCurse, false, SeriesBtn.transform);
                }
            }
        });
        SeriesfilterItems.Add(MultilingualController.GetLocalizationStringByKey("全部"), AllSeriesFilter);

        bool IsSeriesNull = true;

        foreach (var a in data.BrandSeries)
        {
            foreach (var b in a.Brands)
            {
                if (b.Name == brand)
                {
                    foreach (var item in b.Series)
                    {
                        if (!SeriesfilterItems.ContainsKey(item.Name))
                        {
                            IsSeriesNull =false;
                            GameObject clone = GameObject.Instantiate(FilterPrefab, SeriesContent);
                            clone.name = item.Name;
                            SingleProductFilterItem SeriesFilter = clone.transform.GetComponent<SingleProductFilterItem>();
                            SeriesFilter.tex.text = item.Name;
                            SeriesFilter.tog.group = SeriesContent.GetComponent<ToggleGroup>();
                            // Each series item carries the ID of the brand entry it came from;
                            // picking it overwrites brandID with that ID.
                            SeriesFilter.brandID = b.ID;
                            SeriesFilter.SeriesID = item.ID;
                            // Stores the series name, series ID and brand ID, then resends the
                            // filter and closes the pop.
                            SeriesFilter.tog.onValueChanged.AddListener((bool isOn) =>
                            {
                                {
                                    IsFiltered = true;
                                    series = SeriesFilter.tex.text;
                                    seriesID = SeriesFilter.SeriesID;
                                    brandID = SeriesFilter.brandID;
                                    SetBtnBlockAndText(SeriesBtn, series, false);
                                    SetFilterData();
                                    ShowHidePop(SeriesPop, SeriesPopCurse, false, SeriesBtn.transform);
                                }
                            });
                            SeriesfilterItems.Add(item.Name, SeriesFilter);
                        }
                    }
                }
            }

        }
        LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesContent.GetComponent<RectTransform>());
        // Still true when the brand has no series, leaving only the catch-all entry, so the button
        // is hidden and the call panel repositioned.
        if (IsSeriesNull) {
            SeriesBtn.gameObject.SetActive(false);
            StartCoroutine(changeCallCyleLixParentAnchoredPosition());
        } 
    }

    /// <summary>
    /// Sends every criterion on each call, with null or 0 for unset ones, so ShowSingleProduct
    /// always receives the full current state.
    /// </summary>
    private void SetFilterData()
    {
        UIManger.Instance.OpenPanel<ShowSingleProduct>().ShowFilterData(color, material, brand,brandID,series,seriesID, IsOnlyCustomerCreateTog.isOn,IsShowIn3DTog.isOn);
    }

    /// <summary>
    /// Acts only when the backdrop and at least one pop are visible, then hides all of them
    /// together.
    /// </summary>
    public void CheckPopClose()
    {
        if (pop.activeSelf)
        {
            if (ColorPop.activeSelf || MatPop.activeSelf || CatePop.activeSelf ||BrandPop.activeSelf|| SeriesPop.activeSelf)
            {
                pop.SetActive(false);
                ColorPop.SetActive(false);
                MatPop.SetActive(false);
                CatePop.SetActive(false);
                BrandPop.SetActive(false);
                SeriesPop.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Null or empty text leaves both label and colours unchanged. IsAll paints the normal state
    /// grey, otherwise BrandGreen. The label's parent layout is rebuilt so the button width fits
    /// the new text.
    /// </summary>
    public void SetBtnBlockAndText(Button setBtn, String showText, bool IsAll)
    {
        Color BtnBlockNormal = new Color(94.0f / 255.0f, 94.0f / 255.0f, 94.0f / 255.0f);//居中点击后
        Color BtnBlockHightLight = new Color(58.0f / 255.0f, 122.0f / 255.0f, 44.0f / 255.0f);//高亮 选中
        if (!string.IsNullOrEmpty(showText))
        {
            Text txt = setBtn.transform.GetComponentInChildren<Text>();
            if (txt != null)
            {
                txt.text = showText;
                LayoutRebuilder.ForceRebuildLayoutImmediate(txt.transform.parent.GetComponent<RectTransform>());
            }

            ColorBlock cb = setBtn.colors;
            if (IsAll)
            {
                cb.normalColor = BtnBlockNormal;
            }
            else
            {
                cb.normalColor = ZFTools.BrandGreen;
            }
            cb.highlightedColor = BtnBlockHightLight;
            cb.pressedColor = ZFTools.BrandGreen;
            cb.colorMultiplier = 1;
            setBtn.colors = cb;

        }
    }

    void DestroyParentChild(List<Transform> titleParents)
    {
        foreach (var item in titleParents)
        {
            if (item.childCount > 0)
            {
                // Iterates backwards because each immediate destroy shifts the remaining child
                // indices.
                for (int i = item.childCount - 1; i >= 0; i--)
                {
                    GameObject.DestroyImmediate(item.GetChild(i).gameObject);
                }
            }
        }
    }

    #endregion
}
/// <summary>
/// Flattened brand entry built by getLocalBrandsByServiceData; CompanySequence is its sort key and
/// CustomerID separates own brands from others.
/// </summary>
public class localBrandData
{
    public int brandID { get; set; }
    public string brandName { get; set; }

    public int Sequence { get; set; }
    public double CompanySequence { get; set; }
    public int CustomerID { get; set; }
}
