/*
 * Runs a form for creating a product or editing an existing one. The user adds up to ten photos,
 * picks a category, sub-category, brand, series, material and color from popup lists, and types a
 * name, code, price, size and material notes. FilterCallBack builds the popup lists from server
 * data: it fills colors and materials and passes brands to UpdateBrands, and picking a brand makes
 * UpdateSeries rebuild the series list for it. Each pick writes into the panel's id and name
 * fields, which CreateProduct checks in a fixed order before it sends one request through
 * PCController. Close resets all fields, photos and toggles so the next Open or EditProductOpen
 * starts blank. EditProductOpen selects existing toggles by name or id, so the filter lists must
 * already be filled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using Newtonsoft.Json;
using DG.Tweening;

/// <summary>
/// Public fields hold the form state: toggle listeners write them and CreateProduct reads them.
/// Init attaches the button and toggle listeners once, while popup item listeners are attached
/// again each time their list is rebuilt.
/// </summary>
public class CreateProductPanel : UIView
{
    #region UI
    public Button CancelBtn;
    public Button SaveBtn;

    public RectTransform MainContent;
    public RectTransform ProductDetailsContent;

    public Button AddPhotoBtn;
    public Transform PhotoContent;
    public GameObject photoPrefab;

    #region FilterUIList
    public Button CatBtn;
    public Button abcCatBtn;
    public Button BrandBtn;
    public Button MatBtn;
    public Button SeriesBtn;
    public Button ColorBtn;

    public Text CatText;
    public Text abcCatText;
    public Text BrandText;
    public Text MatText;
    public Text SeriesText;
    public Text ColorText;

    public GameObject pop;
    public GameObject abcCategoryPop;
    public GameObject ColorPop;
    public GameObject MatPop;
    public GameObject BrandPop;
    public GameObject SeriesPop;

    public Transform abcCatPopContent;
    public Transform ColorPopContent;
    public Transform MatPopContent;
    public Transform BrandPopContent;
    public Transform SeriesPopContent;

    public Toggle BrandAddTog;
    public Toggle BrandEditTog;
    public Toggle SeriesAddTog;
    public Toggle SeriesEditTog;

    public InputField BrandAddInput;
    public InputField SeriesAddInput;

    public Button BrandAddSureBtn;
    public Button SeriesAddSureBtn;

    /// <summary>
    /// Popup items by key: colors are keyed by color ID as text, and materials, brands and series
    /// by display name. Building a list skips a key that is already present, so a duplicate name or
    /// ID shows only once.
    /// </summary>
    public Dictionary<string, SingleProductFilterItem> ColorItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> MatItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> BrandItems = new Dictionary<string, SingleProductFilterItem>();
    public Dictionary<string, SingleProductFilterItem> SeriesItems = new Dictionary<string, SingleProductFilterItem>();

    public GameObject SelectPrefab;
    public GameObject ColorSelectPrefab;
    /// <summary>
    /// Swatch next to the color button. A color toggle sets its sprite and tint, and Close sets it
    /// back to a faint black.
    /// </summary>
    public Image colorImage;
    public Sprite ColorSprite;
    public Sprite otherColorSprite;
    #endregion

    public InputField NameInput;
    public InputField productCodeInput;
    public InputField priceInput;
    public InputField LengthInput;
    public InputField WidthInput;
    public InputField HeightInput;
    public InputField matDetailInput;
    #endregion

    /// <summary>
    /// Zero makes CreateProduct create a new product. EditProductOpen sets it to the edited
    /// product's ID, which switches the loading text, the alerts and the refresh after saving.
    /// Close sets it back to zero.
    /// </summary>
    public int productID;//产品编号
    public int DefaultPriceID;
    /// <summary>
    /// Only checked while CatBtn is interactable. EditProductOpen disables that button and leaves
    /// this at zero.
    /// </summary>
    public int catID;//分类
    public int abcID;//abc分类
    /// <summary>
    /// Name of the selected brand. UpdateSeries lists only series of the brand with exactly this
    /// name, and UpdateBrands uses it to reselect the item after a rebuild.
    /// </summary>
    public string brand;//品牌
    /// <summary>
    /// Set only when a series is picked, from the brand entry that owns that series, and reset to
    /// zero whenever the brand changes. A brand therefore counts as chosen for saving only once a
    /// series is chosen too.
    /// </summary>
    public int brandID;
    public string series;//系类
    public int seriesID;
    public string material;//材料
    /// <summary>
    /// Display text of the picked color, sent as the color description together with colorID.
    /// </summary>
    public string color;//颜色
    public int colorID;

    public List<Photo> Photos = new List<Photo>();

    /// <summary>
    /// One thumbnail in PhotoContent. url holds either the generated file name of a locally picked
    /// image or the download URL of an image loaded for editing. SetMainPhoto keeps IsMain on one
    /// entry at a time.
    /// </summary>
    public class Photo
    {
        public GameObject Item;
        public Texture2D texture;
        public bool IsMain;
        public string url;
    }

    /// <summary>
    /// Width and height of the box that thumbnails are scaled to fit.
    /// </summary>
    private Vector2 maxVec = new Vector2(156.31f, 115.49f);

    /// <summary>
    /// Set after a brand or series is created or deleted. Close reads it to refresh
    /// ShowSingleProduct once and then clears it.
    /// </summary>
    bool changeBrandSeries = false;

    #region Init
    /// <summary>
    /// Attaches the panel's listeners. The add and edit toggles of each popup exclude each other.
    /// When one listener switches the other toggle off, the other toggle's listener also runs and
    /// restores its own state.
    /// </summary>
    public override void Init()
    {
        CancelBtn.onClick.AddListener(() =>
        {
            Close();
        });

        AddPhotoBtn.onClick.AddListener(() =>
        {
            // Counts every child of PhotoContent. Close treats AddPhotoBtn's transform as one of
            // those children, so with the button present, 11 children are ten thumbnails.
            if (PhotoContent.childCount == 11)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("您上传的图片已达10张上限"));
            }
            else
            {
                // The picker calls AddPictureBack with a texture, a path and a flag. Only a true
                // flag adds a thumbnail.
                SelectPicturePanel.Instance.OpenDiaogBack(AddPictureBack);
            }
        });


        #region Filter

        #region abc
        CatBtn.onClick.AddListener(() =>
        {
            // The category panel reports the pick through SelectCategoryAction, which then loads
            // the sub-category list.
            UIManger.Instance.OpenPanel<CategorySelectPanel>().Open(SelectCategoryAction);
        });

        abcCatBtn.onClick.AddListener(() =>
        {
            ShowHidePop(abcCategoryPop, !abcCategoryPop.activeSelf, abcCatBtn.transform);
        });
        #endregion

        ColorBtn.onClick.AddListener(() =>
        {
            // The color, material, brand and series popups are anchored to the first Image under
            // their button. The sub-category popup is anchored to its button's own transform.
            ShowHidePop(ColorPop, !ColorPop.activeSelf, ColorBtn.transform.GetComponentInChildren<Image>().transform);
        });

        MatBtn.onClick.AddListener(() =>
        {
            ShowHidePop(MatPop, !MatPop.activeSelf, MatBtn.transform.GetComponentInChildren<Image>().transform);
        });

        BrandBtn.onClick.AddListener(() =>
        {
            ShowHidePop(BrandPop, !BrandPop.activeSelf, BrandBtn.transform.GetComponentInChildren<Image>().transform);
        });

        SeriesBtn.onClick.AddListener(() =>
        {

            ShowHidePop(SeriesPop, !SeriesPop.activeSelf, SeriesBtn.transform.GetComponentInChildren<Image>().transform);
        });

        BrandAddTog.onValueChanged.AddListener((a) =>
        {
            // Entering add mode leaves edit mode. The edit toggle's listener then makes the items
            // selectable again and hides their delete buttons.
            if (BrandAddTog.isOn == true && BrandEditTog.isOn == true)
            {
                BrandEditTog.isOn = false;
            }

            BrandAddInput.transform.parent.gameObject.SetActive(BrandAddTog.isOn);
            // Showing or hiding the input row changes the popup's height. The layout is rebuilt at
            // once so the new size applies now, and the content's parent is moved back to its
            // origin.
            LayoutRebuilder.ForceRebuildLayoutImmediate(BrandPopContent.transform.parent.GetComponent<RectTransform>());
            BrandPopContent.transform.parent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        });

        SeriesAddTog.onValueChanged.AddListener((a) =>
        {
            if (SeriesAddTog.isOn == true && SeriesEditTog.isOn == true)
            {
                SeriesEditTog.isOn = false;
            }

            SeriesAddInput.transform.parent.gameObject.SetActive(SeriesAddTog.isOn);
            LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesPopContent.transform.parent.GetComponent<RectTransform>());
            SeriesPopContent.transform.parent.GetComponent<RectTransform>().localPosition = Vector3.zero;
        });

        BrandEditTog.onValueChanged.AddListener((a) =>
        {
            if (BrandEditTog.isOn == true && BrandAddTog.isOn == true)
            {
                BrandAddTog.isOn = false;
            }
            // The toggle's label switches between the done and edit texts to match its state.
            BrandEditTog.GetComponentInChildren<Text>().text = BrandEditTog.isOn ? MultilingualController.GetLocalizationStringByKey("完成") : MultilingualController.GetLocalizationStringByKey("编辑");

            foreach (var item in BrandItems)
            {
                // While editing, items cannot be selected. Delete buttons appear only on
                // unselected items, so the brand currently chosen never offers a delete button.
                item.Value.tog.interactable = !BrandEditTog.isOn;

                if (!item.Value.tog.isOn)
                {
                    item.Value.deleteBtn.gameObject.SetActive(BrandEditTog.isOn);
                }
            }
        });

        SeriesEditTog.onValueChanged.AddListener((a) =>
        {
            if (SeriesEditTog.isOn == true && SeriesAddTog.isOn == true)
            {
                SeriesAddTog.isOn = false;
            }

            SeriesEditTog.GetComponentInChildren<Text>().text = SeriesEditTog.isOn ? MultilingualController.GetLocalizationStringByKey("完成") : MultilingualController.GetLocalizationStringByKey("编辑");
            foreach (var item in SeriesItems)
            {
                item.Value.tog.interactable = !SeriesEditTog.isOn;

                if (!item.Value.tog.isOn)
                {
                    item.Value.deleteBtn.gameObject.SetActive(SeriesEditTog.isOn);
                }
            }
        });

        BrandAddSureBtn.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(BrandAddInput.text))
            {
                // An exact match with an existing name selects that brand instead of creating a
                // duplicate, and add mode closes. The comparison is plain string equality, so a
                // difference in case or spaces counts as a new name.
                bool isExit = false;

                foreach (var item in BrandItems)
                {
                    if (BrandAddInput.text == item.Value.tex.text)
                    {
                        isExit = true;
                        item.Value.tog.isOn = true;

                        BrandAddTog.isOn = false;
                        break;
                    }
                }

                if (!isExit)
                {
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在创建"));
                    // Creates a brand with an empty series name. CreateBrandCallback then rebuilds
                    // the list and selects the new brand.
                    PCController.pcController.personCreateBrandSeries(ZFTools.GetCustomerID(), BrandAddInput.text, "", CreateBrandCallback);
                }
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请正确输入品牌名称"));
            }
        });

        SeriesAddSureBtn.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(SeriesAddInput.text))
            {
                bool isExit = false;

                foreach (var item in SeriesItems)
                {
                    if (SeriesAddInput.text == item.Value.tex.text)
                    {
                        isExit = true;
                        item.Value.tog.isOn = true;

                        SeriesAddTog.isOn = false;
                        break;
                    }
                }

                if (!isExit)
                {
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在创建"));
                    // The new series is created under the currently selected brand name. SeriesBtn
                    // only becomes interactable once a brand toggle is on.
                    PCController.pcController.personCreateBrandSeries(ZFTools.GetCustomerID(), brand, SeriesAddInput.text, CreateSeriesCallback);
                }
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请正确输入系列名称"));
            }
        });

        #endregion

        SaveBtn.onClick.AddListener(() =>
        {
            CreateProduct();
        });
    }

    #region PlugCallBack
    /// <summary>
    /// Receives the chosen file's details as JSON, reads its path and file name, and loads the
    /// image in a coroutine. Nothing is shown to the user until the load finishes.
    /// </summary>
    public void FileDialogResult(string JsFileInfoStr)
    {
        JSFileInfo js_file_info = JsonConvert.DeserializeObject<JSFileInfo>(JsFileInfoStr);
        StartCoroutine(LoadLocalImageData(js_file_info));
    }

    private IEnumerator LoadLocalImageData(JSFileInfo jsFileInfo)
    {
        // The path is handed directly to UnityWebRequestTexture, so the texture is decoded by the
        // download handler.
        UnityWebRequest request = UnityWebRequestTexture.GetTexture(jsFileInfo.Path);
        yield return request.SendWebRequest();
        if (request.result == UnityWebRequest.Result.Success)
        {
            Texture2D texture = DownloadHandlerTexture.GetContent(request);
            // The photo gets a new GUID name that keeps only the original extension: a picked file
            // named shelf.png becomes the GUID followed by .png. CreateProduct later sends this
            // name as the image name.
            AddPictureBack(texture, Guid.NewGuid().ToString() + System.IO.Path.GetExtension(jsFileInfo.FileName), true);
        }
        else
        {
            // A failed load is only logged. No thumbnail is added and no alert is shown.
            Debug.Log(request.error);
        }
    }
    #endregion

    /// <summary>
    /// 创建产品
    /// </summary>
    public void CreateProduct()
    {
        // The checks run in this order and stop at the first one that fails, each with its own
        // alert: photo, name, category, sub-category, brand, series, material, color and product
        // code. Nothing is sent until all of them pass.
        if (Photos.Count == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请上传产品图片"));
            return;
        }

        if (string.IsNullOrEmpty(NameInput.text))
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请输入产品名称"));
            return;
        }

        // In edit mode CatBtn is disabled and catID stays zero, so this check is skipped. The
        // sub-category loaded from the product stands in for it.
        if (CatBtn.interactable && catID == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择产品分类"));
            return;
        }

        if (abcID == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择产品子分类"));
            return;
        }

        // brandID is nonzero only after a series is chosen. This check therefore also fails when a
        // brand is picked but no series is.
        if (brandID == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择产品品牌"));
            return;
        }

        if (seriesID == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择产品系列"));
            return;
        }

        // material stays null until a material toggle is turned on, and Close sets it back to
        // null. An empty string would pass this check.
        if (material == null)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择产品材质"));
            return;
        }

        if (colorID == 0)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请选择产品色系"));
            return;
        }

        if (string.IsNullOrEmpty(productCodeInput.text))
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("请输入产品编码"));
            return;
        }

        // productID only changes the loading text here. The same request serves both creating and
        // editing.
        if (productID == 0)
        {
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在创建产品"));
        }
        else
        {
            ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在修改产品"));
        }

        // ImageData and Images are filled in the same loop, so entry i of each describes
        // Photos[i], in list order.
        List<string> ImageData = new List<string>();//最终图片的全路径

        CreateOrEditCustomerProductRequestData requestData = new CreateOrEditCustomerProductRequestData();
        #region 图片
        List<CreateOrEditCustomerProductImageRequestData> Images = new List<CreateOrEditCustomerProductImageRequestData>();

        #region GetImagePath
        foreach (var item in Photos)
        {
            ImageData.Add(item.url);

            CreateOrEditCustomerProductImageRequestData image = new CreateOrEditCustomerProductImageRequestData();
            // Only the last segment of the stored url is sent as ImageName. For a local pick this
            // is the GUID name itself.
            System.IO.FileInfo path = new System.IO.FileInfo(item.url);
            image.ImageName = path.Name;

            // The main flag comes from SetMainPhoto, or from being the first photo added through
            // AddPictureBack.
            image.isMain = item.IsMain;
            Images.Add(image);
        }
        #endregion
        requestData.Images = Images;
        #endregion

        requestData.CustomerID = ZFTools.GetCustomerID();

        requestData.ProductID = productID;

        requestData.ProductName = NameInput.text;
        // The sub-category ID is sent as the category. catID itself is not part of the request.
        requestData.CategoryCID = abcID;
        requestData.BrandID = brandID;
        requestData.SerieID = seriesID;
        requestData.MaterialName = material;
        requestData.ColorID = colorID;
        requestData.ColorDescription = color;
        requestData.ProductCode = productCodeInput.text;

        #region size
        string Length = LengthInput.text;
        string Width = WidthInput.text;
        string Height = HeightInput.text;
        // A blank dimension or one of exactly 0 becomes 1, so length 120, a blank width and height
        // 0 give 120*1*1. Other text, such as 0.0, is passed through unchanged.
        if (string.IsNullOrEmpty(Length) || Length == "0")
        {
            Length = "1";
        }

        if (string.IsNullOrEmpty(Width) || Width == "0")
        {
            Width = "1";
        }

        if (string.IsNullOrEmpty(Height) || Height == "0")
        {
            Height = "1";
        }

        requestData.Size = string.Format("{0}*{1}*{2}", Length, Width, Height);
        #endregion

        #region Peice
        decimal Price = 0;
        // TryParse leaves Price at zero when it cannot read the text, so abc or a blank field
        // sends 0, while 12.5 sends 12.5. Parsing follows the current culture.
        decimal.TryParse(priceInput.text, out Price);
        requestData.Price = Price;
        #endregion


        requestData.DefaultPriceID = DefaultPriceID;
        requestData.MeterialDescription = matDetailInput.text;

        // The image urls go along with the request so the controller can reach the images.
        // CreateProductCallback runs when the server answers.
        PCController.pcController.CreateOrEditCustomerProduct(requestData, ImageData, CreateProductCallback);
    }

    public void CreateProductCallback(bool isSuccess, defaultData resultData)
    {
        // The loading panel opened by CreateProduct is closed on both paths before anything else
        // happens.
        ZFTools.CloseLoadingPanel();
        if (isSuccess && resultData.IsOperationSuccess)
        {
            // productID is read before Close runs, because Close resets it to zero.
            if (productID == 0)
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("已成功创建产品"));
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("已成功修改产品"));
                // After an edit, the detail view of the changed product is reloaded as well as the
                // list.
                UIManger.Instance.OpenPanel<SingleDetailItem>().Reload();
            }

            // The product list is refreshed before Close resets this panel's fields.
            UIManger.Instance.OpenPanel<ShowSingleProduct>().DeleteCusRefresh();

            Close();
        }
        else
        {
            if (productID == 0)
            {
                // The server's error message is appended directly after the localized failure
                // text. The panel stays open so the user can retry.
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建失败，请重试.") + resultData.ErrorMessage);
            }
            else
            {
                ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("修改失败，请重试.") + resultData.ErrorMessage);
            }
        }
    }

    /// <summary>
    /// 创建品牌回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    public void CreateBrandCallback(bool isSuceess, CategoryMetaReponseData data)
    {
        // Closes the loading panel opened by the brand add button. The result is only used when
        // the call succeeded and returned data.
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.Result != null)
        {
            //页面刷新 品牌数据刷新
            UIManger.Instance.OpenPanel<SingleProductFilter>().createCustomerBrandOrSeriesEndRefreshData();

            // Turning add mode off hides the input row through the toggle's listener. The typed
            // name is still read on the next line, before the field is cleared.
            BrandAddTog.isOn = false;
            // Rebuilding with the typed name selects the new brand. That selection fires its
            // listener, which rebuilds the series list for the brand and clears any series choice.
            UpdateBrands(data.Result, BrandAddInput.text);
            BrandAddInput.text = "";
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建成功"));
            // Marks the product view for a refresh when this panel closes.
            changeBrandSeries = true;
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建失败，请重试."));
        }
    }

    /// <summary>
    /// 创建系列回调
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    public void CreateSeriesCallback(bool isSuceess, CategoryMetaReponseData data)
    {
        // Works like CreateBrandCallback but for the series popup. The new series is found under
        // the currently selected brand.
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.Result != null)
        {
            //刷新页面数据
            UIManger.Instance.OpenPanel<SingleProductFilter>().createCustomerBrandOrSeriesEndRefreshData();
            SeriesAddTog.isOn = false;
            // Passing the typed name selects the new series. Its listener sets brandID and
            // seriesID and closes the popup.
            UpdateSeries(data.Result, SeriesAddInput.text);
            SeriesAddInput.text = "";

            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建成功"));
            changeBrandSeries = true;
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("创建失败，请重试."));
        }
    }

    /// <summary>
    /// 图片添加回调
    /// </summary>
    /// <param name="texture"></param>
    /// <param name="ImagePath"></param>
    private void AddPictureBack(Texture2D texture, string ImagePath, bool flag)
    {
        // A false flag adds nothing.
        if (flag)
        {
            // The thumbnail is created first so that its RawImage can be sized to the texture.
            GameObject go = Instantiate(photoPrefab, PhotoContent);
            RawImage img = go.transform.GetChild(0).GetComponentInChildren<RawImage>();
            if (img != null)
            {
                img.texture = texture;

                RectTransform rectTransform = img.transform.GetComponent<RectTransform>();
                // A ratio above 1 means a landscape image.
                float textureRadio = (float)texture.width / (float)texture.height;
                Vector2 maxRect = Vector2.zero;

                if (texture.width > texture.height)
                {
                    // Landscape images fill the box width and scale the height, capped at the box
                    // height. For example, 400 by 200 gives 156.31 by 78.155.
                    maxRect = new Vector2(maxVec.x, Mathf.Min(((float)texture.height * maxVec.x / (float)texture.width), maxVec.y));
                }
                else
                {
                    // Portrait or square images fill the box height and scale the width, capped at
                    // the box width. For example, 200 by 400 gives 57.745 by 115.49.
                    maxRect = new Vector2(Mathf.Min(((float)texture.width * maxVec.y / (float)texture.height), maxVec.x), maxVec.y);
                }

                // When the landscape height hit the cap, the width is recomputed from the box
                // height so the aspect ratio holds. For example, 300 by 250 first gives 156.31 by
                // 115.49 and then 138.588 by 115.49.
                if (textureRadio > 1.0f && maxRect.y == maxVec.y)
                {
                    maxRect = new Vector2(((float)texture.width * maxVec.y / (float)texture.height), maxVec.y);
                }
                else if (textureRadio <= 1.0f && maxRect.x == maxVec.x)
                {
                    maxRect = new Vector2(maxVec.x, ((float)texture.height * maxVec.x / (float)texture.width));
                }

                rectTransform.sizeDelta = maxRect;
            }


            Photo photo = new Photo();
            photo.Item = go;
            photo.texture = texture;
            photo.url = ImagePath;
            // The first photo added becomes the main one.
            if (Photos.Count == 0)
            {
                photo.IsMain = true;
            }
            Photos.Add(photo);
            // The index is looked up at click time, so it stays correct after deletions or after
            // RefreshPhotoIndex reorders the list.
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                UIManger.Instance.OpenPanel<ShowImagesPanel>().OpenPhotoDetail(Photos.IndexOf(photo));
            });
        }
    }

    /// <summary>
    /// 删除图片
    /// </summary>
    /// <param name="index"></param>
    public void DeletePhoto(int index)
    {
        // index must be a valid position in Photos. The thumbnail is destroyed at once, so
        // PhotoContent's child count, which the add button checks, drops right away.
        DestroyImmediate(Photos[index].Item);
        Photos.RemoveAt(index);

    }

    /// <summary>
    /// 设置为主图
    /// </summary>
    /// <param name="index"></param>
    public void SetMainPhoto(int index)
    {
        // Shows the success tip for 2.5 seconds before the flags change.
        AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("主图设置成功"), 2.5f);
        for (int i = 0; i < Photos.Count; i++)
        {
            // Every other photo loses the flag, so after a valid index exactly one photo is main.
            // The thumbnails are not moved here; RefreshPhotoIndex does that.
            Photos[i].IsMain = i == index ? true : false;
        }
    }

    /// <summary>
    /// 刷新主图位置
    /// </summary>
    public void RefreshPhotoIndex()
    {
        //刷新主图位置
        for (int i = 0; i < Photos.Count; i++)
        {
            // Only the first main photo found past index 0 is moved. If the main photo is already
            // first, nothing changes.
            if (Photos[i].IsMain && i > 0)
            {
                // The thumbnail goes to sibling index 1, leaving sibling 0 to whatever sits first
                // in PhotoContent. For example, Photos A, B, C with C main: Insert gives C, A, B,
                // C, and RemoveAt(3) leaves C, A, B.
                Photos[i].Item.transform.SetSiblingIndex(1);
                Photos.Insert(0, Photos[i]);
                Photos.RemoveAt(i + 1);
                break;
            }
        }
    }

    /// <summary>
    /// 筛选分类器
    /// </summary>
    public void SelectCategoryAction(int ID, string name)
    {
        // catID is set and abcID cleared here; abcID is set again when the sub-category callback
        // selects its first entry.
        CatText.text = string.Format("{0}-{1}", MultilingualController.GetLocalizationStringByKey(PCController.getCurrentRangeTypeString()), name);
        // CatText shows the current range type and the picked name joined by a dash.
        catID = ID;
        abcID = 0;
        abcCatText.text = "";
        // The sub-category row stays hidden until abcCategoryCallBack has rebuilt its list.
        abcCatBtn.transform.parent.gameObject.SetActive(false);
        // Asks the server for the sub-categories of the picked category. The reply arrives in
        // abcCategoryCallBack.
        PCController.pcController.personGetMenuRelationalProperty(ZFTools.GetCustomerID(), ID, abcCategoryCallBack);
        LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.GetComponent<RectTransform>());
    }

    /// <summary>
    /// abc类型筛选
    /// </summary>
    /// <param name="isSuceess"></param>
    /// <param name="data"></param>
    public void abcCategoryCallBack(bool isSuceess, GetMenuRelationalPropertyReponseData data)
    {
        // An empty result leaves the previous sub-category list as it was; abcID was already
        // cleared when the category was picked.
        if (isSuceess && data.IsOperationSuccess && data.Result.Count > 0)
        {
            // Old sub-category items are destroyed before new ones are made, so the ToggleGroup
            // holds only the current list.
            List<Transform> titleParents = new List<Transform>();

            titleParents.Add(abcCatPopContent);
            DestroyParentChild(titleParents);

            bool IsFirst = true;
            foreach (var item in data.Result)
            {
                GameObject go = Instantiate(SelectPrefab, abcCatPopContent);

                SingleProductFilterItem filter = go.transform.GetComponent<SingleProductFilterItem>();
                // The localized path is preferred and falls back to the plain path, with each >>
                // replaced by a dash, so A>>B reads A-B.
                filter.tex.text = string.IsNullOrEmpty(item.LanguagePathDescription) ? item.PathDescription.Replace(">>", "-") : item.LanguagePathDescription.Replace(">>", "-");
                filter.abcID = item.ID;
                // The shared ToggleGroup keeps one sub-category selected at a time.
                filter.tog.group = abcCatPopContent.GetComponent<ToggleGroup>();


                // The listener is attached before any item is turned on, so selecting an item
                // always records it and closes the popup.
                filter.tog.onValueChanged.AddListener((a) =>
                {
                    if (filter.tog.isOn)
                    {
                        abcID = filter.abcID;
                        abcCatText.text = filter.tex.text;
                        LayoutRebuilder.ForceRebuildLayoutImmediate(abcCatBtn.GetComponent<RectTransform>());
                        ShowHidePop(abcCategoryPop, false, abcCatBtn.transform);
                    }
                });
                // Turning the first item on after its listener is attached runs that listener.
                // abcID therefore gets a value at once and the popup closes.
                if (IsFirst)
                {
                    filter.tog.isOn = true;
                    IsFirst = false;
                }
            }

            // The row is shown only now, once it holds items.
            abcCatBtn.transform.parent.gameObject.SetActive(true);
            // Layouts are rebuilt from the inner groups to the outer content, so each container
            // measures children that are already resized.
            LayoutRebuilder.ForceRebuildLayoutImmediate(abcCatBtn.transform.parent.parent.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.parent.parent.GetComponent<RectTransform>());
            LayoutRebuilder.ForceRebuildLayoutImmediate(ProductDetailsContent);
            LayoutRebuilder.ForceRebuildLayoutImmediate(MainContent);
        }
    }

    /// <summary>
    /// 拿到筛选器参数
    /// </summary>
    /// <param name="data"></param>
    public void FilterCallBack(CategoryMetaReponseResultData data)
    {
        // A null result leaves all lists and selections as they were.
        if (data == null)
        {
            return;
        }
        //让原来的item失效
        ColorItems.Clear();


        MatItems.Clear();

        SeriesItems.Clear();

        // The four popup contents are emptied here. UpdateBrands clears BrandItems and
        // BrandPopContent again at the end.
        List<Transform> titleParents = new List<Transform>();
        titleParents.Add(ColorPopContent);
        titleParents.Add(MatPopContent);
        titleParents.Add(BrandPopContent);
        titleParents.Add(SeriesPopContent);
        DestroyParentChild(titleParents);
        #region 颜色赋值
        foreach (var item in data.CompanyColors)
        {
            // Colors are keyed by ID, so a repeated ID in the data yields a single item.
            if (!ColorItems.ContainsKey(item.ID.ToString()))
            {
                GameObject go = Instantiate(ColorSelectPrefab, ColorPopContent);
                go.name = item.LanguageValue;
                SingleProductFilterItem ColorFilter = go.transform.GetComponent<SingleProductFilterItem>();
                ColorFilter.tex.text = item.LanguageValue;
                ColorFilter.tog.group = ColorPopContent.GetComponent<ToggleGroup>();
                ColorFilter.ColorHEX = item.ColorHEX;
                ColorFilter.tog.onValueChanged.AddListener((a) =>
                {
                    if (ColorFilter.tog.isOn)
                    {
                        // The other color uses its own sprite untinted, because it has no single
                        // hex value.
                        if (ColorFilter.tex.text == MultilingualController.GetLocalizationStringByKey("其他"))
                        {
                            colorImage.sprite = otherColorSprite;
                            colorImage.color = Color.white;
                        }
                        else
                        {
                            colorImage.sprite = ColorSprite;

                            // White and all are tinted light gray so the swatch stays visible.
                            // Every other color uses its hex value.
                            if ((ColorFilter.tex.text == MultilingualController.GetLocalizationStringByKey("白色")) || (ColorFilter.tex.text == MultilingualController.GetLocalizationStringByKey("全部")))
                            {
                                colorImage.color = new Color(0.8f, 0.8f, 0.8f);
                            }
                            else
                            {
                                colorImage.color = ZFTools.HexToColor(ColorFilter.ColorHEX);
                            }
                        }



                        // The color text and ID are stored together. CreateProduct sends both.
                        color = ColorFilter.tex.text;
                        colorID = item.ID;
                        ColorText.text = color;
                        ShowHidePop(ColorPop, false, ColorBtn.transform);
                    }
                });
                ColorItems.Add(item.ID.ToString(), ColorFilter);
            }
        }
        #endregion

        #region 材质赋值
        // Materials are optional in the data. Without them the material popup stays empty, and
        // CreateProduct stops at the material check.
        if (data.Materials != null)
        {
            //材质名称
            foreach (var item1 in data.Materials)
            {

                foreach (var item in item1.Names)
                {
                    // Names are flattened across all material groups. Blank names are skipped, and
                    // a name shared by two groups appears once.
                    if (!string.IsNullOrEmpty(item) && !MatItems.ContainsKey(item))
                    {
                        GameObject go = Instantiate(SelectPrefab, MatPopContent);
                        go.name = item;
                        SingleProductFilterItem MatFilter = go.transform.GetComponent<SingleProductFilterItem>();
                        MatFilter.tex.text = item;
                        MatFilter.tog.group = MatPopContent.GetComponent<ToggleGroup>();
                        MatFilter.tog.onValueChanged.AddListener((a) =>
                        {
                            if (MatFilter.tog.isOn)
                            {
                                material = MatFilter.tex.text;
                                MatText.text = material;
                                ShowHidePop(MatPop, false, MatBtn.transform);
                            }
                        });
                        MatItems.Add(item, MatFilter);
                    }
                }
            }
        }
        #endregion
        // Brands are built last from the same data, and the series list is built from it later
        // when a brand is picked.
        UpdateBrands(data);
    }

    /// <summary>
    /// 更新品牌数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="createbrand">新建品牌，自动选中</param>
    private void UpdateBrands(CategoryMetaReponseResultData data, string createbrand = null)
    {
        // Rebuilds the brand popup from data. The item listeners keep that same data, so later
        // series rebuilds and deletions read and change the one object.
        BrandItems.Clear();
        List<Transform> titleParents = new List<Transform>();
        titleParents.Add(BrandPopContent);
        DestroyParentChild(titleParents);
        int customerID = ZFTools.GetCustomerID();
        if (data.BrandNames == null)
        {
            return;
        }
        foreach (var item in data.BrandNames)
        {
            // Only brands belonging to the current customer are listed.
            if (item.CustomerID == customerID)
            {
                foreach (var item1 in item.Names)
                {
                    if (!string.IsNullOrEmpty(item1) && !BrandItems.ContainsKey(item1))
                    {
                        GameObject go = Instantiate(SelectPrefab, BrandPopContent);
                        go.name = item1;
                        SingleProductFilterItem BrandFilter = go.transform.GetComponent<SingleProductFilterItem>();
                        BrandFilter.tex.text = item1;
                        BrandFilter.tog.group = BrandPopContent.GetComponent<ToggleGroup>();

                        // Setting isOn before the listener below is attached restores the
                        // selection without running it. The current series choice is therefore
                        // kept across a rebuild.
                        if (brand == item1)
                        {
                            BrandFilter.tog.isOn = true;
                        }

                        // A rebuild during edit mode applies the same rules as BrandEditTog's
                        // listener: no selection, and delete buttons only on unselected items.
                        if (BrandEditTog.isOn)
                        {
                            BrandFilter.tog.interactable = false;
                            if (!BrandFilter.tog.isOn)
                            {
                                BrandFilter.deleteBtn.gameObject.SetActive(true);
                            }
                        }

                        BrandFilter.tog.onValueChanged.AddListener((a) =>
                        {
                            if (BrandFilter.tog.isOn)
                            {
                                // Picking a brand enables the series button and rebuilds its list.
                                // brandID and seriesID are cleared because brandID is only known
                                // once a series is chosen.
                                SeriesBtn.interactable = true;
                                brand = BrandFilter.tex.text;

                                BrandText.text = brand;
                                UpdateSeries(data);
                                series = null;
                                brandID = 0;
                                seriesID = 0;
                                SeriesText.text = MultilingualController.GetLocalizationStringByKey("请选择系列");
                                LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
                                ShowHidePop(BrandPop, false, BrandBtn.transform);
                            }
                            else
                            {
                                // The off branch also runs when a brand is deselected or Close
                                // turns the toggles off. It empties the series list and restores
                                // both placeholder texts.
                                SeriesBtn.interactable = false;
                                brand = null;
                                series = null;
                                brandID = 0;
                                seriesID = 0;
                                UpdateSeries(null);
                                BrandText.text = MultilingualController.GetLocalizationStringByKey("请选择品牌");
                                SeriesText.text = MultilingualController.GetLocalizationStringByKey("请选择系列");
                                LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
                                LayoutRebuilder.ForceRebuildLayoutImmediate(BrandBtn.transform.GetComponent<RectTransform>());
                            }
                        });

                        BrandFilter.deleteBtn.onClick.AddListener(() =>
                        {
                            //判断品牌下是否有系列
                            Hashtable seriesIDs = new Hashtable();//key-id ,value-name
                            // Collects the series under this brand name across all BrandSeries
                            // groups, to decide whether the brand can be deleted now.
                            foreach (var item3 in data.BrandSeries)
                            {
                                foreach (var item4 in item3.Brands)
                                {
                                    if (item4.Name == item1)
                                    {
                                        foreach (var item2 in item4.Series)
                                        {
                                            seriesIDs.Add(item2.ID, item2.Name);
                                        }
                                    }
                                }
                            }
                            if (seriesIDs.Count > 0)
                            {
                                // A brand with series cannot be deleted directly. The dialog
                                // instead offers to open the panel that removes its series and
                                // products.
                                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("该品牌下设有系列，请先清空该品牌下所有的系列和产品，再删除该品牌"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("前往删除"), MultilingualController.GetLocalizationStringByKey("删除品牌"), (n) =>
                                {
                                    if (n)
                                    {
                                        UIManger.Instance.OpenPanel<DeleteSeriesProductPanel>().ShowProducts(item1, seriesIDs, () =>
                                        {
                                            foreach (var item3 in data.BrandSeries)
                                            {
                                                foreach (var item4 in item3.Brands)
                                                {
                                                    if (item4.Name == item1)
                                                    {
                                                        // Once that panel reports completion, the brand's
                                                        // series are emptied in the local data too, so a
                                                        // second delete press goes straight to the server
                                                        // call.
                                                        item4.Series.Clear();
                                                    }
                                                }
                                            }
                                            changeBrandSeries = true;
                                        });
                                    }
                                });
                            }
                            else
                            {
                                // A brand is deleted by name, with series ID 0.
                                PCController.pcController.personDeleteCustomerBrandSeries(ZFTools.GetCustomerID(), item1, 0, (isSucess, result) =>
                                 {
                                     if (isSucess && result.IsOperationSuccess)
                                     {
                                         // The name is removed from the local data before the
                                         // rebuild, so the list matches the server without
                                         // reloading it.
                                         item.Names.Remove(item1);
                                         UpdateBrands(data);
                                         ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除成功"));
                                         changeBrandSeries = true;
                                     }
                                     else
                                     {
                                         ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除失败，请重新尝试"));
                                     }
                                 });
                            }
                        });


                        BrandItems.Add(item1, BrandFilter);

                        // The auto-selection for a new brand comes after the listener is attached,
                        // so it fires and rebuilds the series list.
                        if (!string.IsNullOrEmpty(createbrand) && createbrand == item1)
                        {
                            BrandFilter.tog.isOn = true;
                        }
                    }
                }
            }
        }

        // Rebuilds the popup layout once after all items are added.
        LayoutRebuilder.ForceRebuildLayoutImmediate(BrandPopContent.transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 更新系列数据
    /// </summary>
    /// <param name="data"></param>
    /// <param name="createSeries">新建系列，自动选中</param>
    private void UpdateSeries(CategoryMetaReponseResultData data, string createSeries = null)
    {
        // A null data only empties the list. The brand off branch uses this.
        SeriesItems.Clear();
        List<Transform> titleParents = new List<Transform>();
        titleParents.Add(SeriesPopContent);
        DestroyParentChild(titleParents);
        if (data == null)
        {
            return;
        }
        foreach (var item in data.BrandSeries)
        {
            foreach (var brands in item.Brands)
            {
                // Only series of the brand whose name equals the current brand are listed.
                if (brands.Name == brand)
                {
                    foreach (var item1 in brands.Series)
                    {
                        if (!SeriesItems.ContainsKey(item1.Name))
                        {
                            GameObject go = Instantiate(SelectPrefab, SeriesPopContent);
                            go.name = item1.Name;
                            SingleProductFilterItem SeriesFilter = go.transform.GetComponent<SingleProductFilterItem>();
                            SeriesFilter.tex.text = item1.Name;
                            SeriesFilter.tog.group = SeriesPopContent.GetComponent<ToggleGroup>();

                            // As in UpdateBrands, the previous series is reselected before its
                            // listener exists, so brandID and seriesID keep their values.
                            if (series == item1.Name)
                            {
                                SeriesFilter.tog.isOn = true;
                            }
                            if (SeriesEditTog.isOn)
                            {
                                SeriesFilter.tog.interactable = false;
                                if (!SeriesFilter.tog.isOn)
                                {
                                    SeriesFilter.deleteBtn.gameObject.SetActive(true);
                                }
                            }

                            SeriesFilter.tog.onValueChanged.AddListener((a) =>
                            {
                                if (SeriesFilter.tog.isOn)
                                {
                                    // brandID comes from the brand entry that owns this series.
                                    // This is the only place it is set.
                                    brandID = brands.ID;
                                    seriesID = item1.ID;
                                    series = SeriesFilter.tex.text;

                                    SeriesText.text = series;

                                    ShowHidePop(SeriesPop, false, SeriesBtn.transform);
                                }
                                else
                                {
                                    // Deselecting a series keeps brandID, but seriesID returns to
                                    // zero, so CreateProduct stops at the series check.
                                    seriesID = 0;
                                    series = null;
                                    SeriesText.text = MultilingualController.GetLocalizationStringByKey("请选择系列");
                                    LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
                                }
                            });

                            SeriesFilter.deleteBtn.onClick.AddListener(() =>
                            {
                                //判断该系列下是否有产品数据

                                #region 获取系列下产品  弹窗告诉客户需要先清空系列下产品

                                List<int> SeriesIDs = new List<int>();

                                SeriesIDs.Add(item1.ID);

                                // Before deleting, the server is asked for the products in this
                                // series. A series with products is not deleted.
                                PCController.pcController.personGetAllCustomerProduceBySeriesIDs(ZFTools.GetCustomerID(), SeriesIDs, (isSucess, result) =>
                                 {
                                     if (isSucess && result.IsOperationSuccess)
                                     {
                                         if (result.Result != null && result.Result.Products != null && result.Result.Products.Count > 0)
                                         {
                                             // The dialog opens the product-removal panel for this
                                             // one series and passes it the product list just
                                             // fetched.
                                             GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("该系列下设有产品，请先清空该系列的所有产品，再删除该系列"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("前往删除"), MultilingualController.GetLocalizationStringByKey("删除系列"), (n) =>
                                             {
                                                 if (n)
                                                 {
                                                     Hashtable seriesIds = new Hashtable();//key-id ,value-name
                                                     seriesIds.Add(item1.ID, item1.Name);
                                                     UIManger.Instance.OpenPanel<DeleteSeriesProductPanel>().ShowProducts(item1.Name, seriesIds, () =>
                                                     {
                                                         changeBrandSeries = true;
                                                     }, result);
                                                 }

                                             }, false);
                                         }
                                         else
                                         {
                                             // A series is deleted by ID, with a null brand name.
                                             PCController.pcController.personDeleteCustomerBrandSeries(ZFTools.GetCustomerID(), null, item1.ID, (deleteSuccess, deleteResult) =>
                                             {
                                                 if (deleteSuccess && deleteResult.IsOperationSuccess)
                                                 {
                                                     // The series is removed from the local data and the
                                                     // list is rebuilt from it, without a new server
                                                     // request.
                                                     brands.Series.Remove(item1);
                                                     UpdateSeries(data);
                                                     ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除成功"));
                                                     changeBrandSeries = true;
                                                 }
                                                 else
                                                 {
                                                     ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除失败，请重新尝试"));
                                                 }
                                             });
                                         }
                                     }
                                     else
                                     {
                                         ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("系列信息获取失败，请重新尝试"));
                                     }
                                 });
                                #endregion
                            });

                            SeriesItems.Add(item1.Name, SeriesFilter);

                            // Like the brand case, the new series is selected after its listener
                            // is attached, so brandID and seriesID are set.
                            if (!string.IsNullOrEmpty(createSeries) && createSeries == item1.Name)
                            {
                                SeriesFilter.tog.isOn = true;
                            }
                        }
                    }
                }
            }
        }

        LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesPopContent.transform.parent.GetComponent<RectTransform>());
    }

    /// <summary>
    /// 创建一个产品
    /// </summary>
    public override void Open()
    {
        // Opens blank for a new product. The fields were reset by the last Close.
        base.Open();
    }

    /// <summary>
    /// 编辑某个产品
    /// </summary>
    /// <param name="data"></param>
    public void EditProductOpen(ServiceResponseProductData data)
    {
        // Fills the form from an existing product. The filter lists must already be built, because
        // brand, series, material and color are selected through their existing toggles.
        base.Open();

        foreach (var item in data.ProductImages)
        {
            GameObject go = Instantiate(photoPrefab, PhotoContent);
            RawImage img = go.transform.GetChild(0).GetComponentInChildren<RawImage>();
            if (img != null)
            {
                Photo photo = new Photo();
                photo.Item = go;

                if (!string.IsNullOrEmpty(item.ImageUrl))
                {
                    // Images download in the background. A Photo enters Photos only when its
                    // download succeeds, so the list follows completion order, and none of these
                    // photos is marked main.
                    StartCoroutine(LoadTexture(item.ImageUrl, img, photo));
                }
            }
        }

        productID = data.ID;
        DefaultPriceID = data.DefaultPriceID;
        // Only the sub-category is known here. CatText shows its name, and catID stays zero.
        abcID = data.CategoryID;
        CatText.text = PCDatabase.pcDatabase.fnGetCategoryCNameWithID(abcID);
        LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.GetComponent<RectTransform>());

        // The category cannot be changed while editing. This also lets CreateProduct skip the
        // catID check.
        CatBtn.interactable = false;


        if (BrandItems.ContainsKey(data.BrandName))
        {

            // The toggle is switched off and then on so its listener runs even if the brand was
            // already selected. The listener rebuilds the series list that the next lookup needs.
            BrandItems[data.BrandName].tog.isOn = false;
            BrandItems[data.BrandName].tog.isOn = true;
        }

        if (SeriesItems.ContainsKey(data.SeriesName))
        {
            // The series list now belongs to the product's brand. Selecting the series sets
            // brandID and seriesID through its listener.
            SeriesItems[data.SeriesName].tog.isOn = true;
        }

        if (MatItems.ContainsKey(data.Meterial))
        {
            MatItems[data.Meterial].tog.isOn = true;
        }

        // colorID is set directly as well, so it holds the product's color even when no matching
        // color toggle exists.
        colorID = data.ColorID;

        if (ColorItems.ContainsKey(data.ColorID.ToString()))
        {
            ColorItems[data.ColorID.ToString()].tog.isOn = true;
        }

        NameInput.text = data.Name;
        productCodeInput.text = data.DefaultProductCode;
        // The size is only filled when it splits into exactly three parts, such as 120*60*45.
        // Otherwise the fields stay blank from Close.
        string[] size = data.DefaultSpecification.Split('*', StringSplitOptions.None);
        if (size.Length == 3)
        {
            LengthInput.text = size[0];
            WidthInput.text = size[1];
            HeightInput.text = size[2];
        }

        // The price is shown with the default ToString formatting of the product's final price.
        priceInput.text = data.DefaultFinallyPrice.ToString();
        matDetailInput.text = data.MeterialDescription;
    }

    /// <summary>
    /// 展示隐藏筛选产品Pop
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="Show"></param>
    public void ShowHidePop(GameObject obj, bool Show, Transform trans)
    {
        // The anchor's layout is rebuilt first so its position is current before the popup is
        // moved onto it.
        LayoutRebuilder.ForceRebuildLayoutImmediate(trans.GetComponent<RectTransform>());
        // pop is one overlay shared by all popups and follows the show flag.
        pop.SetActive(Show);
        obj.transform.position = trans.position;
        obj.SetActive(Show);
    }

    /// <summary>
    /// 删除子物体
    /// </summary>
    /// <param name="titleParents"></param>
    private void DestroyParentChild(List<Transform> titleParents)
    {
        foreach (var item in titleParents)
        {
            if (item.childCount > 0)
            {
                // Children are destroyed in reverse, because DestroyImmediate removes each one at
                // once and shifts the later indexes.
                for (int i = item.childCount - 1; i >= 0; i--)
                {
                    DestroyImmediate(item.GetChild(i).gameObject);
                }
            }
        }
    }

    /// <summary>
    /// 根据图片url下载图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="img"></param>
    /// <param name="photo"></param>
    /// <returns></returns>
    private IEnumerator LoadTexture(string url, RawImage img, Photo photo)
    {
        // Downloads with the legacy WWW class and waits until it finishes.
        WWW www = new WWW(url);
        yield return www;

        if (string.IsNullOrEmpty(www.error) && www.isDone && www.bytes.Length > 0)
        {
            // The 1 by 1 texture is only a starting point. LoadImage replaces its size and pixels
            // with the decoded image.
            Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            ImageConversion.LoadImage(texture, www.bytes);
            texture.Apply();

            if (img != null)
            {
                img.texture = texture;

                // Fits the width for landscape images and the height otherwise, without a cap: 400
                // by 200 gives 156.31 by 78.155.
                if (texture.width > texture.height)
                {
                    img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, (float)texture.height * maxVec.x / (float)texture.width);
                }
                else
                {
                    img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2((float)texture.width * maxVec.y / (float)texture.height, maxVec.y);
                }
            }

            if (photo != null && photo.Item != null)
            {
                photo.texture = texture;
                photo.url = url;

                photo.Item.GetComponent<Button>().onClick.AddListener(() =>
                {
                    UIManger.Instance.OpenPanel<ShowImagesPanel>().OpenPhotoDetail(Photos.IndexOf(photo));
                });

                // The photo joins Photos only after a successful download, and its click handler
                // finds its position at click time.
                Photos.Add(photo);
            }
        }
    }
    #endregion

    /// <summary>
    /// 关闭
    /// </summary>
    public override void Close()
    {

        // Thumbnails that are still downloading are not in Photos; they are destroyed with the
        // remaining children of PhotoContent below.
        for (int i = Photos.Count - 1; i >= 0; i--)
        {
            // Thumbnails are destroyed immediately, so the child scan below sees only what is
            // left.
            DestroyImmediate(Photos[i].Item);
        }

        Photos.Clear();

        for (int i = PhotoContent.childCount - 1; i >= 0; i--)
        {
            // Every remaining child except the add button is removed, including thumbnails still
            // waiting for a download.
            if (PhotoContent.GetChild(i) != AddPhotoBtn.transform)
            {
                DestroyImmediate(PhotoContent.GetChild(i).gameObject);
            }
        }

        // All ids and names go back to their empty values, which CreateProduct reads as nothing
        // selected.
        DefaultPriceID = 0;

        productID = 0;
        catID = 0;
        abcID = 0;
        brand = null;
        series = null;
        material = null;
        color = null;
        colorID = 0;

        //clear all filter toggle

        foreach (var item in MatItems)
        {
            // Turning toggles off runs their listeners. For brands this also empties the series
            // list and disables SeriesBtn.
            item.Value.tog.isOn = false;
        }

        foreach (var item in ColorItems)
        {
            item.Value.tog.isOn = false;
        }

        foreach (var item in SeriesItems)
        {
            item.Value.tog.isOn = false;
        }

        foreach (var item in BrandItems)
        {
            item.Value.tog.isOn = false;
        }

        CatText.text = MultilingualController.GetLocalizationStringByKey("请选择商品类别");

        abcCatText.text = "";

        BrandText.text = MultilingualController.GetLocalizationStringByKey("请选择品牌");
        SeriesText.text = MultilingualController.GetLocalizationStringByKey("请选择系列");
        MatText.text = MultilingualController.GetLocalizationStringByKey("请选择材质");
        ColorText.text = MultilingualController.GetLocalizationStringByKey("请选择色系");

        LayoutRebuilder.ForceRebuildLayoutImmediate(CatBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(BrandBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(SeriesBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(ColorBtn.transform.GetComponent<RectTransform>());
        LayoutRebuilder.ForceRebuildLayoutImmediate(MatBtn.transform.GetComponent<RectTransform>());

        // The product view is refreshed once for all brand and series changes made while the panel
        // was open.
        if (changeBrandSeries)
        {
            UIManger.Instance.OpenPanel<ShowSingleProduct>().ChangedLogo = true;
            UIManger.Instance.OpenPanel<ShowSingleProduct>().Open();

            UIManger.Instance.OpenPanel<ShowSingleProduct>().RefreshCurCustomer();
            changeBrandSeries = false;
        }
        colorImage.sprite = ColorSprite;
        // A faint black swatch shows that no color is chosen.
        colorImage.color = new Color(0f, 0f, 0f, 0.1f);
        CatBtn.interactable = true;
        // Leaving add mode through the toggles also hides their input rows.
        BrandAddTog.isOn = false;
        SeriesAddTog.isOn = false;

        SeriesBtn.interactable = false;
        BrandAddInput.text = null;
        SeriesAddInput.text = null;
        NameInput.text = null;
        productCodeInput.text = null;
        priceInput.text = null;
        LengthInput.text = null;
        WidthInput.text = null;
        HeightInput.text = null;
        matDetailInput.text = null;

        abcCatBtn.transform.parent.gameObject.SetActive(false);
        // Hiding happens last, through the closing animation, after all state has been reset.
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }
}
