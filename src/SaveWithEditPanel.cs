/*
 * Shows a dialog for naming a house layout solution, choosing its main photo and saving it. Open
 * reads the solution from JSON into dto, fills the name field and grows a reusable pool of
 * thumbnail items. It then shows the solution's textures as thumbnails, taking each image from an
 * in-memory cache or from a download coroutine. Clicking a thumbnail stores its GUID in recorGUID
 * and moves the selection mask to it. SaveClickHandle writes the name and the main-photo flags
 * into both dto and ShareMethods.currentProgramData before calling the save. Close stops any
 * pending downloads, puts back the placeholder sprites and clears the selection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using System.IO;
using DestMath;

public class SaveWithEditPanel : UIBase
{
    public Button CloseBtn;

    public Button SaveBtn;

    public InputField NameField;

    public Transform content;

    public GameObject imagePrefab;

    public PictureLibraryPage PageCtr;

    public ScrollRect imageScrollRect;

    public Sprite PicLoad;

    /// <summary>
    /// Pool items are never destroyed, only reused. Each item's GameObject name is its index in
    /// this list, and ClickCallBack relies on that to find the node.
    /// </summary>
    private List<MainImageNode> _imagePool;

    /// <summary>
    /// GUID of the thumbnail chosen as the main photo. Open sets it from the texture flagged
    /// isMainPhoto, and a click replaces it. SaveClickHandle only rewrites the flags when it is
    /// non-empty.
    /// </summary>
    string recorGUID = string.Empty;
    /// <summary>
    /// Holds every download coroutine started by Open, so that Close can stop them.
    /// </summary>
    public List<IEnumerator> Coroutines = new List<IEnumerator>();

    ClientsResponseData clientData
    {
        get;
        set;
    }

    HouseLayoutSolutionDto dto
    {
        get;
        set;
    }

    public class MainImageNode
    {
        public GameObject item;

        public string guid;

        public Image image;

        public GameObject mask;

        public Text TypeText;
    }

    public override void Init()
    {
        // Scene 0 is loaded only when a design or new-build flag is set and saveStatus is 0. In
        // that case both flags are cleared first. The panel closes in every case.
        CloseBtn.onClick.AddListener(delegate
        {
            if (PCController.isDesignBtnClick || PCController.isNewBuildBtnClick)
            {
                if (PCController.saveStatus == 0)
                {

                    PCController.isNewBuildBtnClick = false;
                    PCController.isDesignBtnClick = false;
                    SceneSwitchEventHandler.CallSwitchScenes(0);
                }

            }
            Close();
        });

        SaveBtn.onClick.AddListener(SaveClickHandle);

        // Four thumbnail items are created ahead of time, so a later Open only instantiates items
        // beyond the fourth.
        CreateImage(4);
    }

    public override void Open(string str)
    {
        base.Open(str);
        if (UIBaseManger.GetWindow<RightBottomPanel>().menu2dPanel.activeSelf)
        {
            UIBaseManger.GetWindow<RightBottomPanel>().menu2dPanel.GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }

        dto = JsonConvert.DeserializeObject<HouseLayoutSolutionDto>(str);

        if (string.IsNullOrEmpty(dto.name))
        {
            NameField.text = $"{ShareMethods.GetHouseLayoutSolutionDefName()}";

        }
        else
        {
            NameField.text = dto.name;
        }

        // CreateImage hides every pool item, so only the thumbnails re-enabled below are shown.
        // The loop is skipped when no prefab is assigned.
        if (CreateImage(dto.solutionTextures.Count))
        {
            if (dto.solutionTextures.Count > 3)
            {
                // The list scrolls only when there are more than three textures.
                imageScrollRect.vertical = true;
            }
            else
            {
                imageScrollRect.vertical = false;
            }
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                // Textures of type 7, 8 or 9 are skipped entirely. A texture is made visible only
                // when its cloud render progress is 100 or its type is 0. Other textures still get
                // a GUID, an image and a click handler, but their item stays hidden.
                if (dto.solutionTextures[i].Type != 7 && dto.solutionTextures[i].Type != 8 && dto.solutionTextures[i].Type != 9)
                {
                    if (dto.solutionTextures[i].CloudRenderProgress == 100 || dto.solutionTextures[i].Type == 0)
                    {
                        _imagePool[i].item.SetActive(true);
                        _imagePool[i].TypeText.text = ZFTools.ReturnImageType(dto.solutionTextures[i].Type);
                        if (dto.solutionTextures[i].isMainPhoto)
                        {
                            _imagePool[i].mask.SetActive(true);
                            recorGUID = dto.solutionTextures[i].gUID;
                        }
                        else
                        {
                            _imagePool[i].mask.SetActive(false);
                        }
                    }

                    _imagePool[i].guid = dto.solutionTextures[i].gUID;

                    string pictureName = Path.GetFileName(dto.solutionTextures[i].SmallImageUrl);

                    // A cached cut image is copied pixel by pixel into a new texture, so the
                    // sprite does not use the cached texture object. On a cache miss the image is
                    // downloaded instead.
                    if (!string.IsNullOrEmpty(pictureName) && PCController.pcController.pcPictureLibaryCutImageDic.ContainsKey(pictureName))
                    {
                        Texture2D texture = new Texture2D(PCController.pcController.pcPictureLibaryCutImageDic[pictureName].width, PCController.pcController.pcPictureLibaryCutImageDic[pictureName].height);
                        texture.SetPixels(PCController.pcController.pcPictureLibaryCutImageDic[pictureName].GetPixels());
                        texture.Apply();
                        Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
                        _imagePool[i].image.sprite = sprite;

                        Vector2 imgSize = new Vector2(243, 154);

                        // The size fits the image into a 243 by 154 box by its longer side. For
                        // example, a 486x200 texture gets 243 by (243/486)*200 = 100, and a
                        // 100x200 texture gets (154/200)*100 = 77 by 154.
                        if (texture.width > texture.height)
                        {
                            imgSize = new Vector2(243, (int)((243f / texture.width) * texture.height));
                        }
                        else
                        {
                            imgSize = new Vector2((int)((154f / texture.height) * texture.width), 154);
                        }

                        _imagePool[i].image.rectTransform.sizeDelta = imgSize;
                    }
                    else
                    {
                        Coroutines.Add(SaveWithEditPanelLoadSprite(dto.solutionTextures[i].SmallImageUrl, _imagePool[i].image));
                        StartCoroutine(Coroutines[(Coroutines.Count) - 1]);
                    }


                    EventTriggerListener.Get(_imagePool[i].item).onClick = ClickCallBack;
                }

            }
        }
        if (this.PageCtr != null && this.PageCtr.gameObject != null && this.PageCtr.enabled)
        {
            this.PageCtr.ChangePage(1);
        }

        // When no client is selected, a new client record with a fresh GUID is used, so the save
        // always receives a client.
        clientData = ZFTools.GetCurSelectClientDataJsonStr();

        if (clientData == null)
        {
            clientData = new ClientsResponseData();
            clientData.GUID = Guid.NewGuid().ToString();
        }
    }

    void ClickCallBack(GameObject go)
    {
        int idx;
        if (int.TryParse(go.name, out idx))
        {
            recorGUID = _imagePool[idx].guid;
            foreach (MainImageNode item in _imagePool)
            {
                if (item.guid == recorGUID)
                {
                    item.mask.SetActive(true);
                }
                else
                {
                    item.mask.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Grows the pool to at least count items and never shrinks it. It then hides every item and
    /// returns true. It returns false, with nothing created, if no prefab is assigned. Each new
    /// item must contain a "BGMask" child whose first child holds the Image, and a "select" child
    /// that is used as the mask.
    /// </summary>
    bool CreateImage(int count)
    {
        if (this.imagePrefab == null)
        {
            return false;
        }

        if (_imagePool == null)
        {
            _imagePool = new List<MainImageNode>();
        }

        for (int i = _imagePool.Count; i < count; i++)
        {
            GameObject item = GameObject.Instantiate(imagePrefab);
            item.name = i.ToString();
            item.transform.SetParent(content);
            item.transform.localEulerAngles = Vector3.zero;
            item.transform.localScale = Vector3.one;

            MainImageNode node = new MainImageNode();
            node.item = item;
            node.image = item.transform.Find("BGMask").GetChild(0).GetComponent<Image>();
            node.mask = item.transform.Find("select").transform.gameObject;

            node.TypeText = item.transform.Find("BGMask").GetComponentInChildren<Text>();
            _imagePool.Add(node);
        }

        for (int i = 0; i < _imagePool.Count; i++)
        {
            _imagePool[i].item.SetActive(false);
        }
        return true;
    }

    /// <summary>
    /// Does nothing for an empty URL or a null image. On a failed download the image keeps its
    /// current sprite. The request is disposed in both cases.
    /// </summary>
    IEnumerator SaveWithEditPanelLoadSprite(string url, Image image)
    {
        if (!string.IsNullOrEmpty(url) && image != null)
        {
            WWW www = new WWW(url);
            yield return www;
            if (www.isDone && string.IsNullOrEmpty(www.error))
            {
                Texture2D texture = www.texture;
                Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(.5f, .5f));
                image.sprite = sprite;

                Vector2 imgSize = new Vector2(243, 154);

                if (texture.width > texture.height)
                {
                    imgSize = new Vector2(243, (int)((243f / texture.width) * texture.height));
                }
                else
                {
                    imgSize = new Vector2((int)((154f / texture.height) * texture.width), 154);
                }

                image.rectTransform.sizeDelta = imgSize;
            }
            www.Dispose();
        }
    }

    void SaveClickHandle()
    {
        PCController.isDesignBtnClick = false;
        dto.name = NameField.text;
        if (!string.IsNullOrEmpty(recorGUID))
        {
            // The index that matches in dto.solutionTextures is also used for
            // ShareMethods.currentProgramData.solutionTextures. This relies on the two lists
            // lining up index for index, with the second list at least as long as the first.
            for (int i = 0; i < dto.solutionTextures.Count; i++)
            {
                if (dto.solutionTextures[i].gUID == recorGUID)
                {
                    dto.solutionTextures[i].isMainPhoto = true;
                    ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = true;
                }
                else
                {
                    dto.solutionTextures[i].isMainPhoto = false;
                    ShareMethods.currentProgramData.solutionTextures[i].isMainPhoto = false;

                }
            }
        }

        // The loading overlay is shown before the save call.
        LoadingPanel.loadingPanel.openLoading();

        ShareMethods.currentProgramData.name = dto.name;
        PCController.effectName = dto.name;
        PCController.pcController.saveHouseLayoutSolution(dto, clientData, null);
    }

    public override void Close()
    {
        foreach (IEnumerator co in Coroutines)
        {
            StopCoroutine(co);
        }
        Coroutines.Clear();
        // While the panel is active, closing goes through the close animation. Otherwise
        // base.Close runs directly.
        if (gameObject.activeSelf == true)
        {
            GetComponent<UiappearAnmiEvent>().CloseWithAnmi();
        }
        else
        {
            base.Close();
        }
        ClearPoolImage();
      
        recorGUID = string.Empty;
    }

    public void ClearPoolImage()
    {
        foreach (MainImageNode item in _imagePool)
        {
            item.image.sprite = PicLoad;
        }
    }
}
