/*
 * Shows the signed-in user's saved house-layout solutions ten per page, reusing a pool of button
 * nodes instead of rebuilding them on each load. GetHouseSolution builds a fresh request, stops
 * pending thumbnail downloads and resets every node to a loading state. Its response callback
 * either shows the empty tip or passes the page to RefreshHouseLayout, which fills the nodes and
 * starts GetSprite downloads tracked in _coroutines. Loading page 1 also rebuilds the page
 * controller, whose callback re-enters GetHouseSolution. Clicks go to ClickSolution and then
 * GetCallBack. Selections gathered by SelectCallBack feed ClickDelect, which waits for every
 * delete to answer before reloading page 1.
 */
using System;
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;
using System.IO;
using UnityEngine.UI;
using DG.Tweening;
using Newtonsoft.Json.Linq;
using System.Linq;

public class PersonSoluionPanel : MonoBehaviour
{
    /// <summary>
    /// Node i always shows item i of the current page. Nodes are only hidden, never destroyed, so
    /// the pool only grows.
    /// </summary>
    List<SolutionButtonNode> solutionButonPool = new List<SolutionButtonNode>();
    /// <summary>
    /// Set by ClickSolution, then read by GetCallBack when it passes the solution ID to the details
    /// panel.
    /// </summary>
    int id;
    public GameObject noRecord;
    public GameObject solutionPrefab;
    public Transform solutionParent;
    public InputField mInput;
    public Button NewSolutionBtn;
    public Button SearchBtn;
    public Sprite PicLoad;

    /// <summary>
    /// Cleared by the first RefreshHouseLayout. OnEnable loads only while it is true, and
    /// RefreshCurrentPage only once it is false.
    /// </summary>
    [HideInInspector]
    public bool IsFirstLoad = true;//设置当前的方案是第一次加载

    public PageManager pageController;

    /// <summary>
    /// Holds node indices into houseLayoutMutiDataItems for the current page. It is cleared on page
    /// change and after a delete, because the indices mean nothing for another page.
    /// </summary>
    List<int> solutionIndex = new List<int>();//記錄選中的方案索引。

    /// <summary>
    /// Base thumbnail rect. GetSprite resets to this size before scaling so that each image covers
    /// it.
    /// </summary>
    Vector2 SolutionSize = new Vector2(314.77f, 224.64f);

    bool selctionState;
    /// <summary>
    /// Thumbnail downloads for the current page. They are stopped before each new request so that a
    /// late image is not written onto a node that now shows another solution.
    /// </summary>
    List<Coroutine> _coroutines = new List<Coroutine>();

    /// <summary>
    /// Data for the page on screen. ClickSolution and ClickDelect index it with node indices.
    /// </summary>
    List<GetHouseLayoutMutiData> houseLayoutMutiDataItems { get; set; }

    private void Awake()
    {
        // Ten nodes match the PageSize of 10 in ShowSolutionLayout.
        CreateSolutionPool(10);
        // Ending an edit searches whatever text is there, empty included. The search button skips
        // empty text.
        mInput.onEndEdit.AddListener((string n) =>
        {
            GetHouseSolution(mInput.text, 1);
        });
        SearchBtn.onClick.AddListener(() =>
        {
            if (!string.IsNullOrEmpty(mInput.text))
            {
                GetHouseSolution(mInput.text, 1);
            }
        });
        NewSolutionBtn.onClick.AddListener(() =>
        {
            var homePanel = UIManger.Instance.OpenPanel<PersonHomePanel>();
            homePanel.designBtn.isOn = true;
        });
    }
    private void OnEnable()
    {
        if (IsFirstLoad)
        {
            GetHouseSolution(mInput.text, 1);
        }
    }
    /// <summary>
    /// 获取方案
    /// </summary>
    /// <param name="key"></param>
    /// <param name="index"></param>
    public void GetHouseSolution(string key, int index)
    {
        // The property getter builds a new request on every read, so setting the name and page
        // here changes no shared object.
        GetHouseLayoutSolutionsRequestData request = ShowSolutionLayout;
        request.SolutionName = key;
        request.PageIndex = index;
        // Rebuilds the pool if it is empty. CreateSolutionPool adds nothing while solutionPrefab
        // is null.
        if (solutionButonPool.Count == 0)
        {
            CreateSolutionPool(10);
        }
        foreach (var item in _coroutines)
        {
            StopCoroutine(item);
        }
        _coroutines.Clear();
        // Every node is reset to the loading sprite with empty texts. Nodes stay visible until the
        // response calls CreateSolutionPool, which hides them all.
        foreach (var item in solutionButonPool)
        {
            item.ImageShow.sprite = PicLoad;
            item.Loading.SetActive(true);
            item.nameText.text = null;
            item.timerText.text = null;
        }
        PCController.pcController.personGetHouseLayoutSolutions(request, "PERSON", (n, data) =>
        {
            // Unity's overloaded equality makes `this == null` true once the component is
            // destroyed. The response can arrive after that, so it is dropped.
            if (this == null || gameObject == null)
            {
                return;
            }
            if (n && data.IsOperationSuccess)
            {
                
                // While the panel is inactive, only the solution count is updated and no nodes are
                // filled.
                if (gameObject.activeSelf)
                {
                    //如果当前为空
                    if (data.Result == null || data.Result.Solutions == null || data.Result.Solutions.Count == 0 || data.Result.RecordCount == 0)
                    {
                        // With count 0 no nodes are added, but every existing node is hidden.
                        CreateSolutionPool(0);
                        noRecord.GetComponent<Image>().sprite = MultilingualController.GetLocalizationSpriteByKey("none_tip");
                        noRecord.gameObject.SetActive(true);
                        pageController.RefreshPageState(0, null);
                        ZFTools.setSolutionNum(0);
                        return;
                    }
                    ZFTools.setSolutionNum(data.Result.RecordCount);
                    noRecord.gameObject.SetActive(false);
                    //获取此处的 根据Page Index 获取到的
                    RefreshHouseLayout(data.Result.Solutions);
                    // Only page 1 rebuilds paging. The page count is RecordCount/10 rounded up, so
                    // 23 records give ceil(2.3) = 3 pages.
                    if (index == 1)
                    {
                        pageController.ResetPageControllerState();
                        pageController.RefreshPageState(Mathf.CeilToInt((data.Result.RecordCount) / 10f), (int page) =>
                        {
                            // This page-change callback stops running downloads, drops the
                            // selection and pushes SelectionState to each node again before the
                            // requested page loads.
                            if (this == null || gameObject == null || !gameObject.activeSelf)
                            {
                                return;
                            }
                            foreach (var item in _coroutines)
                            {
                               
                                StopCoroutine(item);
                            }
                            _coroutines.Clear();
                            solutionIndex.Clear();
                            foreach (var node in solutionButonPool)
                            {
                                node.SelectImageState(SelectionState);
                            }
                            GetHouseSolution(mInput.text, page);
                        });
                    }
                    else
                    {
                        pageController.SetPageControllerState();
                    }
                }
                else//如果是在首页页面的情况下 小部分不需要打开
                {
                    if (data.Result == null || data.Result.RecordCount == 0)
                    {
                        ZFTools.setSolutionNum(0);
                        return;
                    }
                    ZFTools.setSolutionNum(data.Result.RecordCount);
                }
            }
            else
            {
                // On a failed request or operation, an alert offers a retry, which reloads page 1.
                GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("别紧张，试试刷新一下页面~"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("刷新"), MultilingualController.GetLocalizationStringByKey("竟然刷新失败了"), (reload) =>
                {
                    if (reload)
                    {
                        GetHouseSolution(mInput.text, 1);
                    }
                }, isExit: false);
            }
        });
    }

    /// <summary>
    /// 刷新当前页的方案
    /// </summary>
    public void RefreshCurrentPage()
    {
        if (!IsFirstLoad)
        {
            // Reloads the page the controller currently shows. It does nothing before the first
            // successful load.
            GetHouseSolution(mInput.text, pageController.CurrentIndex);
        }

    }

    /// <summary>
    /// Grows the pool to at least count nodes, then hides every node. Callers must reactivate the
    /// ones they need. It returns false only when solutionPrefab is null. With 10 nodes and a count
    /// of 3, nothing is added and all 10 are hidden; with a count of 12, nodes named "11" and "12"
    /// are added.
    /// </summary>
    bool CreateSolutionPool(int count)
    {
        if (solutionPrefab == null)
        {
            return false;
        }
        if (solutionButonPool == null)
        {
            solutionButonPool = new List<SolutionButtonNode>();
        }
        for (int i = solutionButonPool.Count; i < count; i++)
        {
            GameObject go = Instantiate(solutionPrefab);
            go.name = (i + 1).ToString();
            Transform trans = go.transform;
            // The parent is set with world position kept, so rotation and scale are reset to local
            // identity right after.
            trans.SetParent(solutionParent, true);
            trans.localEulerAngles = Vector3.zero;
            trans.localScale = Vector3.one;
            SolutionButtonNode node = go.GetComponent<SolutionButtonNode>();
            if (node == null)
            {
                node = go.AddComponent<SolutionButtonNode>();
            }
            node.index = i;
            node.item = go;
            solutionButonPool.Add(node);
        }
        for (int i = 0; i < solutionButonPool.Count; i++)
        {
            if (solutionButonPool[i].item != null)
            {
                solutionButonPool[i].item.SetActive(false);
            }
        }
        return true;
    }


    /// <summary>
    /// 刷新方案列表
    /// </summary>
    /// <param name="data"></param>
    void RefreshHouseLayout(List<GetHouseLayoutMutiData> data)
    {
        if (IsFirstLoad)
        {
            IsFirstLoad = false;
        }
        // Nodes are filled only when ZFTools.IsCurrentScene(0) holds. IsFirstLoad is still cleared
        // either way.
        if (ZFTools.IsCurrentScene(0))
        {
            houseLayoutMutiDataItems = data;
            // The pool now has at least data.Count nodes, all hidden. The loop reactivates exactly
            // the first data.Count.
            if (CreateSolutionPool(data.Count))
            {
                bool n = false;
                // The remaining-trial label appears only for users who are not VIP and whose
                // identity is not YeZhu.
                n = !ZFTools.IsVip && ZFTools.PersonIdentity != CustomerIdentity.YeZhu;
                for (int i = 0; i < data.Count; i++)
                {
                    if (solutionButonPool[i] != null)
                    {
                        solutionButonPool[i].item.SetActive(true);
                        // The update time is shown when present; otherwise the creation time is.
                        if (!string.IsNullOrEmpty(data[i].UpdatedOn))
                        {
                            solutionButonPool[i].timerText.text = data[i].UpdatedOn;
                        }
                        else
                        {
                            solutionButonPool[i].timerText.text = data[i].CreatedOn;
                        }
                        if (n)
                        {
                            int time = data[i].TimeRemaining;
                            solutionButonPool[i].TimeRemaingObj.SetActive(true);
                            if (time > 0)
                            {
                                // English puts the number before the localized text. Other
                                // languages place it between that text and the day suffix, so a
                                // time of 5 becomes "5"+text or text+"5"+suffix.
                                if (CSencesController.curLanguageStr == "en")
                                {
                                    solutionButonPool[i].TimeRemaingText.text = time.ToString() + MultilingualController.GetLocalizationStringByKey("体验余");
                                }
                                else
                                {
                                    solutionButonPool[i].TimeRemaingText.text = MultilingualController.GetLocalizationStringByKey("体验余") + time.ToString() + MultilingualController.GetLocalizationStringByKey("天");
                                }
                            }
                            else
                            {
                                solutionButonPool[i].TimeRemaingText.text = MultilingualController.GetLocalizationStringByKey("体验已过期");
                            }
                        }
                        else
                        {
                            solutionButonPool[i].TimeRemaingObj.SetActive(false);
                        }
                        solutionButonPool[i].nameText.text = data[i].SolutionName;
                        // Range type 0 picks one localized label; any other value picks the other.
                        solutionButonPool[i].rangeText.text = data[i].SolutionRangeType == 0 ? MultilingualController.GetLocalizationStringByKey(" 办 公") : MultilingualController.GetLocalizationStringByKey(" 民 用");
                        //获取方案的缩略图
                        if (!string.IsNullOrEmpty(data[i].SmallImageFullName))
                        {
                            // Tracked so that the next request or page change can stop it.
                            _coroutines.Add(StartCoroutine(GetSprite(data[i].SmallImageFullName, solutionButonPool[i].ImageShow, solutionButonPool[i].Loading)));
                        }
                        else
                        {
                            solutionButonPool[i].ImageShow.sprite = null;
                            solutionButonPool[i].Loading.SetActive(false);
                        }

                        // Handlers are removed before being added, so each reused node keeps
                        // exactly one subscription of each across refreshes.
                        solutionButonPool[i].CallBack -= ClickSolution;
                        solutionButonPool[i].SelectCallBack -= SelectCallBack;
                        solutionButonPool[i].CallBack += ClickSolution;
                        solutionButonPool[i].SelectCallBack += SelectCallBack;
                    }
                }
            }
        }
    }



    /// <summary>
    /// 选中方案列表中的某个方案
    /// </summary>
    /// <param name="index"></param>
    void ClickSolution(int index)
    {
        // index is a node index into the current page. A type mismatch opens an alert whose
        // confirm button runs CallBack.
        if (houseLayoutMutiDataItems[index].SolutionRangeType != PCController.CurrentRangeType)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("选择的类型不匹配，无法操作，如果查看请切换类型"), MultilingualController.GetLocalizationStringByKey("取消"), MultilingualController.GetLocalizationStringByKey("确定"), "", CallBack, isExit: false);
            return;
        }

        // ProviderVersion 2 only gets an informational alert, and no details are requested.
        if (houseLayoutMutiDataItems[index].ProviderVersion == 2)
        {
            GlobalAlterPanel.Instance.Open(MultilingualController.GetLocalizationStringByKey("电脑端暂时不支持查看精准量房方案，请使用iPad进行查看"), "", MultilingualController.GetLocalizationStringByKey("确定"), "", (a) =>
            {

            }, isExit: false);
            return;
        }
        // The details panel opens before the request so that it is visible while the data loads.
        UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Open();
        PCController.pcController.personGetHouseLayoutSolutionDetails(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[index].SolutionGUID, GetCallBack);
        id = houseLayoutMutiDataItems[index].SolutionID;
    }
    void CallBack(bool state)
    {
        // Only the confirm answer leaves this panel for the home panel.
        if (state)
        {
            Close();
            var Obj = UIManger.Instance.OpenPanel<PersonHomePanel>();
            Obj.Open();
            Obj.ClickBaic();
        }
    }
    private void Close()
    {
        gameObject.SetActive(false);
    }
    void GetCallBack(bool state, GetHouseLayoutSolutionDetailReponseResultData data)
    {
        // Each path ends by closing the loading panel: a null result and a thrown exception return
        // after closing it, while success and failure reach the final call. An exception also
        // uploads a diagnostic with the house ID and GUID when the result exists.
        if (data.IsOperationSuccess)
        {
            if (data.Result == null)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"), 2f);
                ZFTools.CloseLoadingPanel();
                return;
            }
            try
            {
                UIManger.Instance.OpenPanel<ViewSolutionsDetailsPanel>().Initialize(data.Result, id, true);
            }
            catch (Exception e)
            {
                AlertGlobalTipPanel.Instance.ShowTipsMessgae(MultilingualController.GetLocalizationStringByKey("没有正确加载到样板间"), 2f);
                string errormessage = "个人方案列表点击进入方案详情 : " + e.Message;
                if (data != null && data.Result != null)
                {
                    errormessage += " houseID : " + data.Result.ID.ToString() + " houseGUID : " + data.Result.GUID;
                }
                PCExampleClass pcCC = new PCExampleClass();
                pcCC.UploadAppDiagnosisForError(errormessage);
                // The loading panel is closed here, the same as in the null-result case.
                ZFTools.CloseLoadingPanel();
                return;
            }
        }
        else
        {
            AlertGlobalTipPanel.Instance.ShowTipsMessgae(data.ErrorMessage, 3f);
        }


        ZFTools.CloseLoadingPanel();

    }
    #region  全选和删除的状态设置
    /// <summary>
    /// The setter does nothing when the value is unchanged; otherwise it pushes the new state to
    /// every pooled node.
    /// </summary>
    public bool SelectionState
    {
        get
        {
            return selctionState;
        }
        set
        {
            if (selctionState == value)
            {
                return;
            }
            selctionState = value;
            for (int i = 0; i < solutionButonPool.Count; i++)
            {
                solutionButonPool[i].SelectImageState(value);
            }
        }
    }

    /// <summary>
    /// Toggles selection mode and deletes every selected plan; the list is reloaded once the
    /// deletes have answered.
    /// </summary>
    void ClickDelect()
    {
        // Each call flips selection mode. With nothing selected, deleting becomes 0, and Wait just
        // reloads page 1.
        SelectionState = !SelectionState;
        if (solutionIndex != null)
        {
            // The counter is set before any request is sent, so callbacks can only lower it. Wait
            // holds the reload until it reaches 0.
            deleting = solutionIndex.Count;
            for (int i = 0; i < solutionIndex.Count; i++)
            {
                // The GUID is read from the page data as the request is made, so clearing
                // solutionIndex afterwards does not affect it.
                PCController.pcController.personDeleteHouseLayoutSolution(ZFTools.GetCustomerID(), houseLayoutMutiDataItems[solutionIndex[i]].SolutionGUID, (n, data) =>
                {
                    deleting--;
                    if (!n || !data.IsOperationSuccess)
                    {
                        PCController.pcController.showAlertMessage(data.ErrorMessage, 3f);
                    }
                });
            }
            solutionIndex.Clear();
            // Runs on CoroutineRunner, so the wait continues even if this panel is disabled
            // meanwhile.
            CoroutineRunner.Instance.StartCoroutine(Wait());
        }
    }
    int deleting;
    IEnumerator Wait()
    {
        while (deleting > 0) yield return null;
        yield return new WaitForEndOfFrame();
        GetHouseSolution(mInput.text, 1);
    }
    public void SelectCallBack(int index, bool flag)
    {
        // true adds the node index and false removes it. List.Remove drops only the first matching
        // entry.
        if (flag)
        {
            solutionIndex.Add(index);
        }
        else
        {
            solutionIndex.Remove(index);
        }
    }

    #endregion

    /// <summary>
    /// 获取缩率图图片
    /// </summary>
    /// <param name="str"></param>
    /// <param name="image"></param>
    /// <returns></returns>
    IEnumerator GetSprite(string str, Image image, GameObject loading)
    {
        // Downloads the thumbnail. Failure clears the sprite and ends the coroutine before the
        // loading object is reached. If the image is gone, the loading object is still hidden.
        WWW www = new WWW(str);
        yield return www;
        if (image != null)
        {
            if (string.IsNullOrEmpty(www.error) && www.isDone)
            {
                Texture2D t = www.texture;
                Sprite s = Sprite.Create(t, new Rect(0, 0, t.width, t.height), new Vector2(0.5f, 0.5f));
                image.sprite = s;
                // Resetting to the base size first makes the rect read below independent of the
                // previous thumbnail.
                image.rectTransform.sizeDelta = SolutionSize;
                Vector2 size = image.rectTransform.rect.size;
                Vector2 newSize = size;
                // The image is scaled to cover the base rect with its aspect ratio kept. For
                // 300x250, the width is first 300*224.64/250 = 269.57, which is under 314.77, so
                // it becomes 314.77 with height 224.64*314.77/269.57 = 262.31.
                if (t.width > t.height)
                {
                    newSize = new Vector2(t.width * size.y / t.height, size.y);
                    if (newSize.x < size.x)
                    {
                        newSize = new Vector2(size.x, newSize.y * size.x / newSize.x);
                    }
                }
                else
                {
                    // Square and portrait images fit the width first. For 100x100 the size is
                    // 314.77x314.77, whose height already covers 224.64.
                    newSize = new Vector2(size.x, size.x * t.height / t.width);
                    if (newSize.y < size.y)
                    {
                        newSize = new Vector2(newSize.x * size.y / newSize.y, size.y);
                    }
                }
                image.rectTransform.sizeDelta = newSize;
            }
            else
            {
                image.sprite = null;
                yield break;
            }
        }
        if (loading != null)
        {
            loading.SetActive(false);
        }
    }


    #region 获取个人方案接口请求
    /// <summary>
    /// 个人中心用户方案
    /// </summary>
    GetHouseLayoutSolutionsRequestData ShowSolutionLayout
    {
        get
        {
            // Page size 10 here matches the pool size and the divisor in the page-count formula.
            GetHouseLayoutSolutionsRequestData Request = new GetHouseLayoutSolutionsRequestData();
            Request.LoginCustomerID = ZFTools.GetCustomerID();
            Request.SolutionAuthorityTypes = new int[1] { 0 };// 0 为装修        1  为样板间
            Request.Status = new int[] { 1, 2, 3, 4, 5, 6, 7 };//用户方案列表，更改让后台返回所有的方案。
            Request.OrderBy = 8;
            Request.IsOrderByDescending = true;
            Request.IsOlnyCustomerFavorite = false; //查看当前用户收藏夹方案   true  为是，false为否
            Request.IsListCustomerAllSolutions = true;//改为  查看用户的装修方案
            Request.PageSize = 10;
            return Request;
        }
    }
    #endregion
}
