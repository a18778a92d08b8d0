/*
 * Shows a paged list of house layout solutions, 15 per page, fetched through
 * personGetHouseAuditing with the search box text. Opening or searching asks for page 1; that
 * response rebuilds the pager, whose page callback requests other pages. Each response replaces
 * the active list items and starts a thumbnail download for each item. Clicking an item opens the
 * details panel and requests that solution's details. The details callback uses the id stored at
 * the click.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using Newtonsoft.Json;

public class HouseAuditPanel : UIView
{
    public PageManager pageController;
    /// <summary>
    /// The page being shown, counted from 1; page 1 is what makes the response rebuild the pager.
    /// </summary>
    private int curIndex;
    private int pageCount;
    /// <summary>
    /// Thumbnail coroutines that the pager callback stops before it requests another page.
    /// </summary>
    private List<Coroutine> _coroutines = new List<Coroutine>();
    public GameObject MaskBG;

    public Image tipImage;
    public Button backBtn;
    public Button searchBtn;

    public InputField mKeyInput;
    public Transform SolutionsParent;
    public GameObject SolutionPrefab;
    GetHouseLayoutSolutionsRequestData requestData = new GetHouseLayoutSolutionsRequestData();
    /// <summary>
    /// SolutionID of the last clicked item, read by GetSolutionLayoutDetialCallBack.
    /// </summary>
    private int id;

    ClientsResponseData clientData
    {
        get;
        set;
    }
    /// <summary>
    /// Deserialised again on every read; null when no stored login string exists.
    /// </summary>
    public MutilDeviceLoginReponseResultData D3UserData
    {
        get
        {
            string data = ZFTools.GetLoginD3UserDataJsonStr();
            if (string.IsNullOrEmpty(data)) return null;
            return JsonConvert.DeserializeObject<MutilDeviceLoginReponseResultData>(data);
        }
    }


    public override void Init()
    {
        base.Init();
        searchBtn.onClick.AddListener(() =>
        {
            // A search always restarts at page 1, so the pager is rebuilt for the new result
            // count.
            curIndex = 1;
            PCController.pcController.personGetHouseAuditing(mKeyInput.text, curIndex, 15, GetSolutionLayoutCallBack);
        });
        backBtn.onClick.AddListener(() =>
        {
            Close();
        });
    }


    public override void Open()
    {
        base.Open();
        curIndex = 1;
        PCController.pcController.personGetHouseAuditing(mKeyInput.text, curIndex, 15, GetSolutionLayoutCallBack);
    }

    private void GetSolutionLayoutCallBack(bool state, GetHouseLayoutSolutionResponseResultData data)
    {
        // Unity's == treats a destroyed object as null, so a response arriving after the panel was
        // destroyed or hidden is ignored.
        if (this == null || gameObject == null || !gameObject.activeSelf)
        {
            return;
        }
        if (ZFTools.IsCurrentScene(0) == false)
        {
            return;
        }
        if (data.IsOperationSuccess)
        {
            if (tipImage != null && tipImage.gameObject != null && MaskBG != null)
            {
                MaskBG.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
                tipImage.gameObject.SetActive(false);
            }
            if (data.Result == null)
            {
                return;
            }
            // Records are split into pages of 15: 31 records give ceil(2.07) = 3 pages.
            pageCount = Mathf.CeilToInt((float)data.Result.RecordCount / 15f);
            if (curIndex == 1)
            {
                pageController.ResetPageControllerState();
                pageController.RefreshPageState(pageCount, (n) =>
                {
                    requestData.PageIndex = n;
                    curIndex = n;
                    foreach (Coroutine cor in _coroutines)
                    {
                        StopCoroutine(cor);
                    }
                    _coroutines.Clear();
                    MaskBG.SetActive(true);
                    tipImage.gameObject.SetActive(true);
                    PCController.pcController.personGetHouseAuditing(mKeyInput.text, curIndex, 15, GetSolutionLayoutCallBack);
                });
            }
            else
            {
                pageController.SetPageControllerState();
            }
            // Children are removed from the end because DestroyImmediate removes each one at once
            // and shifts later indices; inactive children are kept.
            for (int i = SolutionsParent.childCount - 1; i >= 0; i--)
            {
                if (SolutionsParent.transform.GetChild(i) != null)
                {
                    if (SolutionsParent.transform.GetChild(i).gameObject.activeSelf)
                    {
                        DestroyImmediate(SolutionsParent.transform.GetChild(i).gameObject);
                    }
                }
            }
            StopAllCoroutines();

            foreach (GetHouseLayoutMutiData Solution in data.Result.Solutions)
            {
                SolutionStoreItemNode clone = Instantiate(SolutionPrefab, SolutionsParent).transform.GetComponent<SolutionStoreItemNode>();
                clone.name.text = Solution.SolutionName;
                if (string.IsNullOrEmpty(Solution.SmallImageFullName) == false)
                {
                    if (this != null && gameObject != null && gameObject.activeSelf)
                    {
                        _coroutines.Add(StartCoroutine(SolutionStorePanelLoadTexture(Solution.SmallImageFullName, clone.image, clone.LoadingObj)));
                    }
                }
                clone.DePrice.text = "";
                clone.Price.text = "";
                // A zero or missing amount leaves its price text empty; the Price object is shown
                // even when its text is empty.
                if (Solution.FurnitureAmount.HasValue)
                {
                    if (Solution.FurnitureAmount.Value != 0)
                    {
                        clone.DePrice.text = "¥ " + Solution.FurnitureAmount.Value.ToString();
                    }
                }
                if (Solution.CorssedFurnitureAmount.HasValue)
                {
                    if (Solution.CorssedFurnitureAmount.Value != 0)
                    {
                        clone.Price.text = "¥ " + Solution.CorssedFurnitureAmount.Value.ToString();
                    }
                }
                clone.Price.gameObject.SetActive(true);

                // The lambda captures the loop variable, which C# makes fresh on each foreach
                // pass, so each button opens its own solution.
                clone.clickBtn.onClick.AddListener(() =>
                {
                    UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Open();
                    PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), Solution.SolutionGUID, GetSolutionLayoutDetialCallBack);
                    id = Solution.SolutionID;
                });
            }
        }
    }

    private void GetSolutionLayoutDetialCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        // Results are handled only while ZFTools.IsCurrentScene(0) holds; on every path the
        // loading panel is closed.
        if (ZFTools.IsCurrentScene(0))
        {
            if (data.IsOperationSuccess)
            {
                if (data.Result == null)
                {
                    AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"), 2);
                    ZFTools.CloseLoadingPanel();
                    return;
                }

                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, id, false, false, true);
            }
            else
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3);
            }
        }
        ZFTools.CloseLoadingPanel();
    }

    IEnumerator SolutionStorePanelLoadTexture(string url, RawImage rawImage, GameObject LoadingObj)
    {
        WWW w = new WWW(url);
        yield return w;//等待
        // After the download, the texture is dropped if the panel is gone or hidden or if
        // ZFTools.IsCurrentScene(1) holds.
        if (this == null || gameObject == null || gameObject.activeSelf == false || ZFTools.IsCurrentScene(1))
        {
            yield break;
        }
        if (w.isDone && string.IsNullOrEmpty(w.error))
        {
            Texture2D texture = ZFTools.SetTextureUseMipMap(w.texture);
            rawImage.texture = texture;
            Vector2 defaultMaxSize = new Vector2(315, 195);
            Vector2 finalSize = defaultMaxSize;
            // The image is scaled to cover the 315 by 195 box. A 300 by 200 image first becomes
            // 292.5 by 195; that is too narrow, so it ends up 315 by 210.
            if (texture.width > texture.height)
            {
                finalSize = new Vector2(texture.width * defaultMaxSize.y / texture.height, defaultMaxSize.y);
                if (finalSize.x < defaultMaxSize.x)
                {
                    finalSize = new Vector2(defaultMaxSize.x, finalSize.y * defaultMaxSize.x / finalSize.x);
                }
            }
            else
            {
                // A portrait or square image is first made 315 wide: 200 by 400 becomes 315 by
                // 630, which already covers the height.
                finalSize = new Vector2(defaultMaxSize.x, defaultMaxSize.x * texture.height / texture.width);
                if (finalSize.y < defaultMaxSize.y)
                {
                    finalSize = new Vector2(finalSize.x * defaultMaxSize.y / finalSize.y, defaultMaxSize.y);
                }
            }
            rawImage.GetComponent<RectTransform>().sizeDelta = finalSize;
            if (LoadingObj != null)
            {
                LoadingObj.SetActive(false);
            }
        }
        // Runs after every download, whether or not it succeeded.
        Resources.UnloadUnusedAssets();
    }

    public override void Close()
    {
        // While active, the panel only plays its slide-out animation; base.Close runs only when
        // the panel is already inactive.
        if (gameObject.activeSelf)
        {
            transform.GetComponent<PanelMoveXEvent>().CloseWithAnmi();
            return;
        }
        base.Close();
    }
}
