/*
 * Shows the products under a set of customer series and lets the user delete them all at once.
 * ShowProducts stores the caller's series table, title and completion callback. It then either
 * fetches products for every series ID, or renders product data passed in directly and marks the
 * panel as series mode. getProuctsCallback builds one row per series with product thumbnails, each
 * loaded by the LoadTexture coroutine. The clear button asks for confirmation and sends every
 * series ID to the delete call; on success ClearProductCallback runs the stored callback and
 * closes. Close destroys the rows and resets all stored state.
 */
using System.Collections;
using System.Collections.Generic;
using Ju.Localization;
using UnityEngine;
using UnityEngine.UI;

public class DeleteSeriesProductPanel : UIView
{

    public delegate void ClearfinishCallback();
    public Button cancelBtn;
    public Button ClearAllBtn;
    public Text TitleText;
    public GameObject SeriesPrefab;
    public GameObject ProductPrefab;
    public Transform Content;
    /// <summary>
    /// Keys are series IDs, cast to int when enumerated. Values become row titles through ToString.
    /// </summary>
    private Hashtable Series = new Hashtable();
    /// <summary>
    /// Thumbnail size limits used by LoadTexture: 200 wide for landscape images, 150 tall
    /// otherwise.
    /// </summary>
    private Vector2 maxVec = new Vector2(200f, 150f);

    public override void Init()
    {
        base.Init();
        cancelBtn.onClick.AddListener(delegate
        {
            Close();
        });
        ClearAllBtn.onClick.AddListener(delegate 
        {
            // Series mode warns that the series' products will be cleared; otherwise it warns that
            // the brand's series and products will be. The delete call receives !isSeries as its
            // flag.
            string tip = isSeries ? MultilingualController.GetLocalizationStringByKey("清空后将无法恢复，您确定要清空该系列下的所有产品？") : MultilingualController.GetLocalizationStringByKey("清空后将无法恢复，您确定要清空该品牌下的所有系列和产品？");
            GlobalAlterPanel.Instance.Open(tip, MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), MultilingualController.GetLocalizationStringByKey("全部清空"), delegate (bool n)
            {
                if (n)
                {
                    List<int> ids = new List<int>();
                    foreach (int key in Series.Keys)
                    {
                        ids.Add(key);
                    }
                    ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在删除..."));
                    PCController.pcController.personDeleteCustomerSeriesAndProduct(ZFTools.GetCustomerID(), ids, !isSeries, ClearProductCallback);
                }
            });
        });
    }
    public void ClearProductCallback(bool isSuceess, defaultData data)
    {
        ZFTools.CloseLoadingPanel();
        // On failure the panel stays open with its rows, so the user can try again.
        if (isSuceess && data.IsOperationSuccess)
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除成功"), 1f);
            if (clearfinishCallback != null)
            {
                clearfinishCallback();
            }
            Close();
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("删除失败，请重新尝试"), 1f);
        }
    }
    ClearfinishCallback clearfinishCallback;
    bool isSeries;
    /// <summary>
    /// The loading panel opened here is closed by getProuctsCallback, including on the
    /// preloaded-data path, which calls it synchronously.
    /// </summary>
    public void ShowProducts(string Name, Hashtable series, ClearfinishCallback callback, ProductSummariesReponseData data = null)
    {
        base.Open();
        ZFTools.OpenLoadingPanel(MultilingualController.GetLocalizationStringByKey("正在加载,请稍候..."));
        clearfinishCallback = callback;
        TitleText.text = Name;
        Series = series;
        if (data == null)
        {
            isSeries = false;
            List<int> ids = new List<int>();
            foreach (int key in Series.Keys)
            {
                ids.Add(key);
            }
            PCController.pcController.personGetAllCustomerProduceBySeriesIDs(ZFTools.GetCustomerID(), ids, getProuctsCallback);
        }
        else
        {
            isSeries = true;
            getProuctsCallback(true, data);
        }
    }

    private void getProuctsCallback(bool isSuceess, ProductSummariesReponseData data)
    {
        ZFTools.CloseLoadingPanel();
        if (isSuceess && data.IsOperationSuccess && data.Result != null)
        {
            // Hashtable enumeration order is unspecified, so series rows may not follow the order
            // in which the caller inserted them.
            foreach (int key in Series.Keys)
            {
                GameObject item = GameObject.Instantiate(SeriesPrefab, Content);
                Text Title = item.GetComponentInChildren<Text>();
                if (Title != null)
                {
                    Title.text = Series[key].ToString();
                }

                if (data.Result.Products.Count > 0)
                {
                    Transform imageContent = item.GetComponentInChildren<GridLayoutGroup>().transform;
                    if (imageContent != null)
                    {
                        foreach (var product in data.Result.Products)
                        {
                            // Products are matched to a row by SeriesID, scanning the whole
                            // product list once per series.
                            if (product.SeriesID == key)
                            {
                                GameObject Temp = GameObject.Instantiate(ProductPrefab, imageContent);
                                Image image = Temp.GetComponentInChildren<Image>();
                                //发送获取商品图片
                                StartCoroutine(LoadTexture(product.MiddleImageURL, image));
                            }
                        }
                    }
                }
            }
        }
        else
        {
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("产品信息获取失败，请重试"), 1f);
        }
    }

    /// <summary>
    /// 获取图片
    /// </summary>
    /// <param name="url"></param>
    /// <param name="img"></param>
    /// <returns></returns>
    IEnumerator LoadTexture(string url, Image img)
    {
        WWW www = new WWW(url);
        yield return www;
        if (string.IsNullOrEmpty(www.error) && www.isDone)
        {
            if (www.bytes.Length > 0)
            {
                // The 1x1 size is a placeholder; LoadImage resizes the texture to the decoded
                // image.
                Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                texture.LoadImage(www.bytes);
                texture.Apply();
                // Close may have destroyed the Image while the download was pending.
                if (img != null)
                {
                    img.sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
                    // Keeps the aspect ratio: a 400x100 image becomes 200x50, and a 100x300 image
                    // becomes 50x150.
                    if (texture.width > texture.height)
                    {
                        img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(maxVec.x, texture.height * maxVec.x / texture.width);
                    }
                    else
                    {
                        img.transform.GetComponent<RectTransform>().sizeDelta = new Vector2(texture.width * maxVec.y / texture.height, maxVec.y);
                    }
                }
            }
        }
    }

    public override void Close()
    {
        // Series is the caller's own Hashtable, not a copy, so this also empties the table that
        // was passed to ShowProducts.
        Series.Clear();
        clearfinishCallback = null;
        isSeries = false;
        if (Content.childCount > 0)
        {
            // Iterates backwards because DestroyImmediate removes each child at once, shrinking
            // childCount.
            for (int i = Content.childCount - 1; i >= 0; i--)
            {
                GameObject.DestroyImmediate(Content.GetChild(i).gameObject);
            }
        }
        base.Close();
    }

}
