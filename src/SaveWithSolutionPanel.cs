/*
 * Shows a save dialog for a house layout solution. Init wires the buttons and prebuilds four
 * hidden image slots. Open fills the name field and one slot per solution image, loading
 * thumbnails in coroutines, and a click on a slot picks the main image by GUID. Saving downloads
 * the solution JSON, writes it to a local file, applies the entered name and main-image choice,
 * and hands it to the PC controller. Result must be set before each Open, because Close clears it
 * along with the chosen GUID, the running loads and the slot sprites.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;

public class SaveWithSolutionPanel : UIView
{
    public Button CloseBtn;
    public Button SaveBtn;
    public InputField NameField;
    public Transform content;
    public GameObject imagePrefab;
    public Sprite PicLoad;
    //图片孔位的列表集合
    List<MainImageNode> _imagePool;
    //解决方案数据
    public GetHouseLayoutSolutionDetailReponseData Result { get; set; }
    //主图的GUID
    private string recorGUID = string.Empty;
    /// <summary>
    /// Holds each thumbnail load that Open starts, so that Close can stop the same enumerator
    /// instances.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    public override void Init()
    {
        CloseBtn.onClick.AddListener(() =>
        {
            // The flag reset and scene switch happen only when the dialog came from the design or
            // new-build button and saveStatus is Pass; the dialog closes in every case.
            if (PCController.isDesignBtnClick || PCController.isNewBuildBtnClick)
            {
                if (PCController.saveStatus == PCController.SavePopupType.Pass)
                {
                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    SceneSwitchEventHandler.CallSwitchScenes(0, false);
                }
            }
            Close();
        });
        SaveBtn.onClick.AddListener(SaveClickHandle);
        // Prebuilds four slots so the pool exists before the first Open; Open grows it if the
        // solution has more images.
        CreateImage(4);
    }

    public override void Open()
    {
        base.Open();
        //有名字用名字，没有用默认的
        if (string.IsNullOrEmpty(Result.Name))
        {
            NameField.text = ShareMethods.GetHouseLayoutSolutionDefName();
        }
        else
        {
            NameField.text = Result.Name;
        }
        // CreateImage hides every slot first, so slots left over from an earlier open stay hidden;
        // it returns false only when there is no prefab, and then no slot is filled.
        if (CreateImage(Result.Images.Count))
        {
            for (int i = 0; i < Result.Images.Count; i++)
            {
                _imagePool[i].item.SetActive(true);
                string Title = ZFTools.ReturnImageType(Result.Images[i].Type);
                _imagePool[i].TypeText.text = Title;

                // If several images are flagged as main, the last one sets recorGUID, though each
                // keeps its mask shown.
                if (Result.Images[i].IsMainImage)
                {
                    recorGUID = Result.Images[i].GUID;
                    _imagePool[i].mask.SetActive(true);
                }
                else
                {
                    _imagePool[i].mask.SetActive(false);
                }

                _imagePool[i].guid = Result.Images[i].GUID;
                // Started from the stored list entry so that StopCoroutine in Close receives the
                // same enumerator.
                Coroutines.Add(SaveWithSolutionPanelLoadSprite(Result.Images[i].SmallImageURL, _imagePool[i].image));
                StartCoroutine(Coroutines[Coroutines.Count - 1]);

                EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;
            }
        }
    }

    /// <summary>
    /// 点击图片设为主图
    /// </summary>
    private void ClickCallBack(GameObject go)
    {
        int index;
        // CreateImage names each slot by its pool index, so the name parses back to that index; a
        // non-numeric name is ignored.
        if (int.TryParse(go.name, out index))
        {
            recorGUID = _imagePool[index].guid;

            // Masks are matched by GUID, not by index, so all slots that share the chosen GUID
            // show as selected.
            foreach (MainImageNode node in _imagePool)
            {
                if (node.guid == recorGUID)
                {
                    node.mask.SetActive(true);
                }
                else
                {
                    node.mask.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// 创建图片对象
    /// </summary>
    /// <param name="count">个数</param>
    /// <returns>是否创建成功</returns>
    private bool CreateImage(int count)
    {
        if (imagePrefab == null)
            return false;

        if (_imagePool == null)
            _imagePool = new List<MainImageNode>();

        // Starts at the current pool size, so the pool only grows. For example, with 4 slots and a
        // count of 6, indices 4 and 5 are created; with a count of 3, nothing is created.
        for (int i = _imagePool.Count; i < count; i++)
        {
            GameObject itemGo = Instantiate(imagePrefab) as GameObject;
            itemGo.name = i.ToString();
            itemGo.transform.SetParent(content);
            itemGo.transform.localEulerAngles = Vector3.zero;
            itemGo.transform.localScale = Vector3.one;

            MainImageNode node = new MainImageNode();
            node.item = itemGo;
            // Expects the prefab to have a BGMask child whose first child holds the thumbnail
            // Image and the label, and a select child that serves as the selection mask.
            node.image = itemGo.transform.Find("BGMask").GetChild(0).GetComponent<Image>();
            node.mask = itemGo.transform.Find("select").transform.gameObject;
            node.TypeText = itemGo.transform.Find("BGMask").GetComponentInChildren<Text>();

            _imagePool.Add(node);
        }

        for (int i = 0; i < _imagePool.Count; i++)
        {

            _imagePool[i].item.SetActive(false);
        }

        return true;
    }

    IEnumerator SaveWithSolutionPanelLoadSprite(string url, Image image)
    {
        WWW www = new WWW(url);
        yield return www;

        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            Texture2D tx = www.texture;
            Sprite sp = Sprite.Create(tx, new Rect(0, 0, tx.width, tx.height), new Vector2(0.5f, 0.5f));
            image.sprite = sp;
            // Fits the thumbnail inside 243x154 and keeps its aspect ratio. For example, a 486x200
            // texture is wider than tall, so it becomes 243 by (int)(243/486*200) = 100.
            Vector2 Butlerize = new Vector2(243, 154);
            if (tx.width > tx.height)
            {
                Butlerize = new Vector2(243, (int)(243 * 1.0f / tx.width * tx.height));
            }
            else
            {
                Butlerize = new Vector2((int)(154 * 1.0f / tx.height * tx.width), 154);
            }

            image.rectTransform.sizeDelta = Butlerize;
        }
    }

    /// <summary>
    /// 保存方案
    /// </summary>
    private void SaveClickHandle()
    {
        StartCoroutine(saveHouse());

    }

    IEnumerator saveHouse()
    {
        LoadingPanel.loadingPanel.openLoading();
        WWW www = new WWW(Result.JsonUrl);
        yield return www;
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string boxStr = www.text;
            HouseLayoutSolutionDto dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(boxStr);

            //拼接方案的路径
            var path = ShareMethods.ReturnChoosePath(dto.gUID + ".txt", "0");
            // On macOS players and the editor, the panorama path helper builds the path instead.
            if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
                path = ShareMethods.ReturnPanoramaChoosePath(dto.gUID + ".txt", "0");

            // The downloaded text is written unchanged, before the name and main-photo changes
            // below are applied to the dto.
            ShareMethods.CreateU3dLogFile(path, boxStr, 0);
            List<string> path1 = new List<string>();
            path1.Add(path);

            dto.name = NameField.text;

            // When no GUID has been picked, the main-photo flags from the JSON are left as they
            // are.
            if (!string.IsNullOrEmpty(recorGUID))
            {
                for (int i = 0; i < dto.solutionTextures.Count; i++)
                {
                    if (dto.solutionTextures[i].gUID == recorGUID)
                    {
                        dto.solutionTextures[i].isMainPhoto = true;
                    }
                    else
                    {
                        dto.solutionTextures[i].isMainPhoto = false;
                    }
                }
            }

            ClientsResponseData clientsResponseData = new ClientsResponseData();
            clientsResponseData.GUID = Result.SolutionUserGUID;
            clientsResponseData.ID = 1;
            PCController.pcController.saveHouseLayoutSolution(dto, clientsResponseData, path1, 0);
        }
        else
        {
            // On a failed download the loading panel and the dialog are closed here; the success
            // path closes neither in this method.
            ZFTools.AlertTips(MultilingualController.GetLocalizationStringByKey("数据获取失败,请重试"), 1);
            LoadingPanel.loadingPanel.closeLoading();
            Close();
        }
    }

    /// <summary>
    /// 关闭保存方案的弹窗
    /// </summary>
    public override void Close()
    {
        foreach (IEnumerator corText in Coroutines)
        {
            StopCoroutine(corText);
        }
        Coroutines.Clear();
        ClearPoolImage();
        recorGUID = string.Empty;
        // Open reads Result.Name and Result.Images, so a new Result must be assigned before the
        // dialog opens again.
        Result = null;
        GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
    }

    /// <summary>
    /// 清空图片池的图片
    /// </summary>
    public void ClearPoolImage()
    {
        // Resets every slot to the PicLoad placeholder, so the next Open does not show stale
        // thumbnails while the new ones load.
        foreach (MainImageNode node in _imagePool)
        {
            node.image.sprite = PicLoad;
        }
    }

    /// <summary>
    /// One pooled slot: its GameObject, the GUID of the image it shows, the thumbnail Image, the
    /// selection mask and the type label.
    /// </summary>
    public class MainImageNode
    {
        public GameObject item;
        public string guid;
        public Image image;
        public GameObject mask;
        public Text TypeText;
    }
}
